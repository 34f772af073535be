/*
 * 분석용 로그: 화면 이동, 이벤트, 값 보고를 한 줄씩 Debug.Log 로 남긴다.
 */
using UnityEngine;

/// <summary>
/// Singleton logger. Each of its three report kinds writes one Debug.Log line tagged "HDLogger
/// Screen", "HDLogger Event" or "HDLogger Value", so the kinds can be filtered apart in the log.
/// </summary>
public class HDLogger
{
	static HDLogger pInstance = null;
	public static HDLogger Instance
	{
		get
		{
			if (pInstance == null)
			{
				pInstance = new HDLogger();
			}
			return pInstance;
		}
	}

	public void Screen(string name)
	{
		Debug.Log("HDLogger Screen : " + name);
	}

	/// <summary>
	/// With detail left null, string.Format prints an empty third field, e.g. "HDLogger Event :
	/// DEAD REVIVE ".
	/// </summary>
	public void Event(LogEventCategory category, LogEventItem item, string detail = null)
	{
		Debug.Log(string.Format("HDLogger Event : {0} {1} {2}", category, item, detail));
	}

	public void Event(LogEventCategory category, LogEventItem item, LogEventDetail detail, int value)
	{
		Debug.Log(string.Format("HDLogger Event : {0} {1} {2} {3}", category, item, detail, value));
	}

	public void Value(LogValues key, int value)
	{
		Debug.Log(string.Format("HDLogger Value : {0} {1}", key, value));
	}
}
