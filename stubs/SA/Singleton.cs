// Stand-in for Stan's Assets SA.Common.Pattern.Singleton<T>: the component is made on its own kept object on first use.
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T s_Instance;

		public static T Instance
		{
			get
			{
				if (s_Instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					s_Instance = go.AddComponent<T>();
				}
				return s_Instance;
			}
		}
	}
}

namespace SA.Android.AndroidUltilities
{
	// DataManager.cs 가 이 네임스페이스를 가져오기만 한다.
	static class Namespace
	{
	}
}
