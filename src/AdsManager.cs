/*
 * Shows video ads through interchangeable sources behind the abstract AdsWrapper, with AdsManager
 * as a scene singleton that picks a source and relays the result. Start publishes the instance and
 * builds the source list, and a coroutine then retries initialization every 30 seconds for any
 * source that is not ready. ShowAd stores the chosen source and the caller's callback. The
 * source's result handler calls AdsManager.Instance.Finished, which runs and clears that callback.
 * Application pause and resume go to the source last used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using System;
using System.Security.Cryptography;




public abstract class AdsWrapper
{
    /// <summary>
    /// Number of ads this source has started; only subclasses raise it, and PlayCount exposes it
    /// read-only.
    /// </summary>
    protected int m_playCount;
    public int PlayCount { get { return m_playCount; } }
    public abstract void InitAds(string Version);
    public abstract bool IsAvailable(AdsManager.ADProducts product);
    public abstract bool TryShow(AdsManager.ADProducts product);
    public abstract void onPause();
    public abstract void onResume();
    public abstract string getName();

}

public class UnityAdsWrapper : AdsWrapper
{
    ShowOptions _ShowOpt = new ShowOptions();
    public override void InitAds(string Version)
    {
        // The InitAds coroutine calls this again every 30 seconds while no ad is ready, so this
        // guard keeps Initialize from running again.
        if (Advertisement.isInitialized == false)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        }

    }
    public override bool IsAvailable(AdsManager.ADProducts product)
    {
        // The product is ignored; this is the readiness of the default placement, which is also
        // what Show(null, ...) plays.
        return Advertisement.IsReady();
    }

    public override void onPause()
    {

    }

    public override void onResume()
    {

    }

    void OnResultCallBack(ShowResult result)
    {

        // Reports true only for ShowResult.Finished, so a skipped or failed ad reaches the caller
        // as false.
        AdsManager.Instance.Finished(result == ShowResult.Finished);
    }
    public override bool TryShow(AdsManager.ADProducts product)
    {
        if (IsAvailable(product))
        {
            ++m_playCount;
            _ShowOpt.resultCallback = new System.Action<ShowResult>(OnResultCallBack);
            Advertisement.Show(null, _ShowOpt);
            return true;
        }
        return false;
    }

    public override string getName()
    {
        return "UnityAds Wrapper";
    }
}



public class AdsManager : MonoBehaviour
{
    public enum ADProducts
    {
        AutoSkill,
        AutoHeal,
        AutoAttack,
        Speed2X,
        Gold2X,
        DontCare,
    }
    static AdsManager m_instance = null;
    public delegate void AdsResultCallback(bool succeed);
    public static AdsManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    List<AdsWrapper> m_adsSources;

    /// <summary>
    /// Kept after the ad ends, so pause and resume keep going to the last source used.
    /// </summary>
    AdsWrapper m_currentPlayingAds;
    /// <summary>
    /// Only one callback is pending at a time; a new ShowAd replaces it, and Finished clears it.
    /// </summary>
    AdsResultCallback m_currentCallback;

    private string Version = "0.1";

    // Use this for initialization
    void Start()
    {
        // Instance stays null until this runs, so wrappers and callers need Start to have happened
        // first.
        m_instance = this;

        initSources();
    }




    void initSources()
    {
        m_adsSources = new List<AdsWrapper>();
        // List order is priority order: ShowAd takes the first source that reports itself
        // available.
        m_adsSources = new List<AdsWrapper>(new AdsWrapper[]
        {
            new UnityAdsWrapper()
        });

        StartCoroutine(InitAds());
    }

    IEnumerator InitAds()
    {
        // Polls forever; a source's exception is logged and the loop moves on, so one failing
        // source does not stop retries for the rest.
        while (true)
        {
            for (int i = 0; i < m_adsSources.Count; ++i)
            {
                var source = m_adsSources[i];
                try
                {
                    if (source.IsAvailable(ADProducts.DontCare) == false)
                    {
                        source.InitAds(Version);
                    }
                }
                catch (Exception e)
                {
                    HDLogger.Instance.Event(LogEventCategory.ERROR_REPORT, LogEventItem.NONE, e.StackTrace);
                }
            }
            yield return new WaitForSeconds(30);
        }

    }

    string getUUID()
    {
        return Util.instance.GetUniqueID();
    }

    IEnumerator WaitForLogRequest(WWW www)
    {
        while (!www.isDone)
            yield return www;
    }
    /// <summary>
    /// Sends the URL-escaped message as a query parameter of a GET request and never reads the
    /// reply.
    /// </summary>
    public void log(string message)
    {
        var encodeStr = WWW.EscapeURL(message);
        string requestStr = "http://203.0.113.10:8000/log?message=" + encodeStr;
       
        WWW www = new WWW(requestStr);
        StartCoroutine(WaitForLogRequest(www));
    }

    /// <summary>
    /// Stops at the first available source and returns its TryShow result without trying later
    /// sources. An exception from a source is logged and returns false at once. When no source is
    /// available, a NO_ADS event is logged.
    /// </summary>
    public bool ShowAd(ADProducts product = ADProducts.DontCare, AdsResultCallback callback = null)
    {
        
        for (int i = 0; i < m_adsSources.Count; ++i)
        {
            var source = m_adsSources[i];

            try
            {
                if (source.IsAvailable(product))
                {
                    // Stored before showing so that Finished and OnApplicationPause find the
                    // matching callback and source.
                    m_currentPlayingAds = source;
                    m_currentCallback = callback;
                    return source.TryShow(product);
                }
            }
            catch (Exception e)
            {
                HDLogger.Instance.Event(LogEventCategory.ERROR_REPORT, LogEventItem.NONE, e.StackTrace);
                return false;
            }
        }
        HDLogger.Instance.Event(LogEventCategory.NO_ADS, LogEventItem.NONE);
        return false;

    }

    public void Finished(bool succeed)
    {
        try
        {
            if (m_currentCallback != null)
                m_currentCallback(succeed);
        }
        catch (Exception e)
        {
            HDLogger.Instance.Event(LogEventCategory.ERROR_REPORT, LogEventItem.NONE, e.StackTrace);
        }
        finally
        {
            // Cleared in finally, even if the callback throws, so each stored callback runs at
            // most once.
            m_currentCallback = null;
        }
    }

    public void ShowButton()
    {
        ShowAd(callback: (succeed) => log(string.Format("result = {0}", succeed)));
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (m_currentPlayingAds != null)
        {
            if (pauseStatus == true)
            {
                m_currentPlayingAds.onPause();
            }
            else
            {
               m_currentPlayingAds.onResume();
            }
        }
    }
}
