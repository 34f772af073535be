/*
 * Shows or hides a busy indicator object through a lazily found singleton.
 */
using UnityEngine;

public class Indicator : MonoBehaviour {
	private static Indicator _instance;
	public GameObject MyGameObject;

    public bool m_bIndicatorFlag = false;
	
	public static Indicator instance
	{
		get
		{
			// Reuses an Indicator already in the scene; otherwise creates one on a new object that
			// survives scene loads.
			if(_instance == null)
			{
				_instance = FindObjectOfType<Indicator>();
				
				if(_instance == null)
				{
					GameObject go = new GameObject("Indicator");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<Indicator>();
				}
			}
			
			return _instance;
		}
	}
	// Use this for initialization
	void Awake () {
	}
	
	public void SetIndicator(bool flag) 
	{
        m_bIndicatorFlag = flag;

		// GameObject.Find returns only active objects, so IndicatorObject must be active at the
		// first call.
		if(MyGameObject == null)
		{
			MyGameObject = GameObject.Find("IndicatorObject");
		}
		
		MyGameObject.SetActive(flag);
		
	}

}
