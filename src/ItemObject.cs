/*
 * Moves a dropped item in two phases: a short hop over 0.3 seconds, then an accelerating flight to
 * a point fixed in Init. At the end it reports the drop to DataManager, removes itself from the
 * item list, destroys itself and shows a HUD effect with a sound. Update starts the flight on the
 * first frame, and FastGetItem can start it sooner. AchievementFlag selects a bigger random hop
 * and NGUI coordinate conversion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DefineEnum;

public class ItemObject : MonoBehaviour
{
    //트랜스폼
    public Transform m_transform;
    private float time;
    //방향값
    public Vector2 DirectionValue;
    private bool Complete;
    public float m_fGold;

    public int m_nItemIndex;
    public int m_nMonsterIndex;
    public bool AchievementFlag;

    /// <summary>
    /// Arrival point from Init via getResolutionX(200) and getResolutionY(1000); Init must run
    /// before the first Update, which captures them.
    /// </summary>
    private float getPosition;
    private float getPositionY;

    public void Init(int ItemIndex, int MonsterIndex, bool boss = false)
    {
        m_nItemIndex = ItemIndex;
        m_transform = transform;
        m_nMonsterIndex = MonsterIndex;
        getPosition = Util.instance.getResolutionX(200f);
        getPositionY = Util.instance.getResolutionY(1000f);
    }

    void Update()
    {
        time += Time.deltaTime;
        // Complete makes Update and FastGetItem start the flight at most once between them.
        if (!Complete)
        {
            Complete = true;
            StartCoroutine(NoPhysicsReward(1f, 0.7f, new Vector3(getPosition, getPositionY, gameObject.transform.localPosition.z)));
        }
    }
    public void FastGetItem()
    {
        if (!Complete)
        {
            Complete = true;
            // An early pickup gets a random flight duration of 0.5 to 1 second instead of Update's
            // 0.7.
            StartCoroutine(NoPhysicsReward(1f, Random.Range(0.5f, 1f), new Vector3(getPosition, getPositionY, gameObject.transform.localPosition.z)));
        }
    }
    public IEnumerator NoPhysicsReward(float rndValue, float CompleteTime, Vector3 ArrivalPos)
    {
        float m_dMovingTime = 0.0f;
        float fRand = 0f;
        float fXRand = 0f;
        float percent = 0f;
        System.DateTime StartTime = System.DateTime.UtcNow;
        Vector3 StartLocation = gameObject.transform.localPosition;
        // Achievement items hop higher with sideways drift. Others get no drift, because the int
        // Random.Range(0, 0) returns 0, and only a tiny hop.
        if(AchievementFlag)
        {
            fXRand = Random.Range(-0.7f, 0.7f);
            fRand = Random.Range(0.5f, 1f);
        }
        else
        {
            fXRand = Random.Range(0, 0);
            fRand = Random.Range(0.001f, 0.003f);
        }
        while (percent < 1)
        {

            percent = (float)Util.instance.GetTimePercent(StartTime, 0.3f);
            if (percent > 1)
                m_dMovingTime = 1.0f * 60;
            else
                m_dMovingTime = percent * 1.0f * 60;
            // Hop height is sin(percent·π) × fRand × percent·60: with fRand 0.002 at percent 0.5
            // that is 0.06 above the start, returning near zero at the end.
            double fY = System.Math.Sin((100 * percent / 100) * System.Math.PI) * (fRand * m_dMovingTime);
            float fX = (float)fY * fXRand;
            gameObject.transform.localPosition = new Vector3(StartLocation.x + fX, StartLocation.y + (float)fY, StartLocation.z);
            yield return null;
        }
        percent = 0f;
        StartLocation = Util.instance.UnityToUserPosition(gameObject.transform.localPosition);

        Vector3 ArrivalLocation = ArrivalPos;
        if(AchievementFlag)
        {
            StartLocation = Util.instance.NguiToUserPosition(gameObject.transform.localPosition);
            ArrivalLocation = ArrivalPos;
        }

        Vector3 Gap = ArrivalLocation - StartLocation;

        StartTime = System.DateTime.UtcNow;
        Vector3 acc = Vector3.zero;
        Vector3 accelRate = Vector3.zero;

        while (percent < 1)
        {
            percent = (float)Util.instance.GetTimePercent(StartTime, CompleteTime);
            if (percent > 1)
                m_dMovingTime = 1.0f * 60;
            else
                m_dMovingTime = percent * 1.0f * 60;

            // Each axis offset is accelRate raised to percent·60, signed by the gap direction. It
            // uses the rate from the previous iteration, because accelRate is updated afterwards.
            acc.x = Mathf.Pow(accelRate.x, m_dMovingTime);
            accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1f);
            acc.x = Gap.x > 0f ? acc.x : acc.x * -1f;

            acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
            accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1f);
            acc.y = Gap.y > 0f ? acc.y : acc.y * -1f;
            if (AchievementFlag)
            {
                gameObject.transform.localPosition = Util.instance.UserToNguiPosition(new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));
            }
            else
            {
                gameObject.transform.localPosition = Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));
            }

            yield return null;
        }
        // Destroy takes effect after the current frame, so the HUD effect and sound below still
        // run.
        int itemCount = DataManager.instance.GetDropItem(m_nMonsterIndex);
        if (DataManager.instance.m_vItemObjectList.Contains(this))
        {
            DataManager.instance.m_vItemObjectList.Remove(this);
        }
        Destroy(gameObject);
        EffectManager.instance.ItemGetHudEffect(DataManager.instance.HeroManager[0].transform, m_nItemIndex, itemCount);
        HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.Sound_ItemGet);

    }
}
