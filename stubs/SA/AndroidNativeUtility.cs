// Stand-in for Stan's Assets AndroidNativeUtility: the device's internal storage is a folder "InternalStorage" under Application.persistentDataPath, reported the next frame.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class AndroidNativeUtility : SA.Common.Pattern.Singleton<AndroidNativeUtility>
{
	public static event Action<string> InternalStoragePathLoaded = delegate { };

	public void GetInternalStoragePath()
	{
		StartCoroutine(Report());
	}

	IEnumerator Report()
	{
		yield return null;
		string path = Path.Combine(Application.persistentDataPath, "InternalStorage");
		Directory.CreateDirectory(path);
		InternalStoragePathLoaded(path);
	}
}
