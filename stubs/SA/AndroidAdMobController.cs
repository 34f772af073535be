// Stand-in for Stan's Assets AndroidAdMobController (AdMob interstitials): a load always has an ad ready the next frame; Show opens it and closes it again a frame later, as a watched ad.
using System;
using System.Collections;
using UnityEngine;

public class AndroidAdMobController : SA.Common.Pattern.Singleton<AndroidAdMobController>
{
	public event Action OnInterstitialLoaded = delegate { };
	public event Action OnInterstitialFailedLoading = delegate { };
	public event Action OnInterstitialOpened = delegate { };
	public event Action OnInterstitialClosed = delegate { };
	public event Action OnInterstitialLeftApplication = delegate { };

	string mUnitId;
	bool mLoaded;

	public void Init(string adUnitId)
	{
		mUnitId = adUnitId;
	}

	public void LoadInterstitialAd()
	{
		StartCoroutine(Load());
	}

	IEnumerator Load()
	{
		yield return null;
		if (string.IsNullOrEmpty(mUnitId)) { OnInterstitialFailedLoading(); yield break; }
		mLoaded = true;
		OnInterstitialLoaded();
	}

	public void ShowInterstitialAd()
	{
		if (!mLoaded) return;
		mLoaded = false;
		StartCoroutine(Show());
	}

	IEnumerator Show()
	{
		OnInterstitialOpened();
		yield return null;
		OnInterstitialClosed();
	}
}
