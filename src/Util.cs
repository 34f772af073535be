/*
 * 게임 전체의 도우미. 좌표계는 셋이다.
 *  - 사용자 좌표(User): 720 x 1280 디자인 해상도의 픽셀, 왼쪽 아래가 (0, 0), 화면 폭은 720 * FixedRatio.
 *  - 유니티 좌표(Unity): 직교 카메라(세로 2 유닛)의 월드 단위, 화면 가운데가 (0, 0), 640 픽셀이 1 유닛.
 *  - NGUI 좌표: 높이 1280 고정 UIRoot 의 픽셀, 화면 가운데가 (0, 0).
 * FixedRatio 는 화면 가로세로비를 디자인(720:1280)에 견준 값이다 (넓은 화면일수록 크다).
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class Util : MonoBehaviour
{
	private static Util _instance;
	public static Util instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<Util>();
				if (_instance == null)
				{
					GameObject go = new GameObject("Util");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<Util>();
				}
			}
			return _instance;
		}
	}

	const float DesignWidth = 720f;
	const float DesignHeight = 1280f;
	const float UnitPixel = 640f;			// 유니티 1 유닛의 픽셀 수.
	const float ShieldAreaLineX = 554f;		// 방패 공격이 닿는 선 (GameMain 의 ShieldAreaLine).

	public float FixedRatio = 1f;

	void Awake()
	{
		FixedRatio = ((float)Screen.width / Screen.height) / (DesignWidth / DesignHeight);
	}

	public void setPosition(GameObject go, Vector3 pos)
	{
		go.transform.localPosition = UserToUnityPosition(pos);
	}

	public void setScale(GameObject go, Vector3 scale)
	{
		go.transform.localScale = scale;
	}

	public Vector3 UserToUnityPosition(Vector3 p)
	{
		return new Vector3(p.x / UnitPixel - DesignWidth * 0.5f * FixedRatio / UnitPixel, p.y / UnitPixel - DesignHeight * 0.5f / UnitPixel, p.z);
	}

	public Vector3 UnityToUserPosition(Vector3 p)
	{
		return new Vector3(p.x * UnitPixel + DesignWidth * 0.5f * FixedRatio, p.y * UnitPixel + DesignHeight * 0.5f, p.z);
	}

	public Vector3 UserToNguiPosition(Vector3 p)
	{
		return new Vector3(p.x - DesignWidth * 0.5f * FixedRatio, p.y - DesignHeight * 0.5f, p.z);
	}

	public Vector3 NguiToUserPosition(Vector3 p)
	{
		return new Vector3(p.x + DesignWidth * 0.5f * FixedRatio, p.y + DesignHeight * 0.5f, p.z);
	}

	// 유니티 월드 위치 -> NGUI 위치 (말풍선을 요정 위에 띄울 때).
	public Vector3 UbpToUsp(Vector3 p)
	{
		return UserToNguiPosition(UnityToUserPosition(p));
	}

	// 디자인 해상도의 값을 지금 화면에 맞춘 사용자 좌표로.
	public float getResolutionX(float x)
	{
		return x * FixedRatio;
	}

	public float getResolutionY(float y)
	{
		return y;
	}

	// rate 의 (60 * time) 제곱이 distance 가 되는 비율: 60 프레임 동안 가속하며 distance 만큼 간다.
	public float getAccelRate(float distance, float time)
	{
		return Mathf.Pow(distance, 1f / (60f * time));
	}

	public double GetTimePercent(DateTime startTime, float duration)
	{
		return (DateTime.UtcNow - startTime).TotalSeconds / duration;
	}

	public void PlaySpineAnimation(SkeletonAnimation anim, string name, bool loop, float timeScale = 1f)
	{
		anim.timeScale = timeScale;
		anim.state.SetAnimation(0, name, loop);
	}

	public void SpineSkinChange(SkeletonAnimation anim, string skinName)
	{
		anim.skeleton.SetSkin(skinName);
		anim.skeleton.SetSlotsToSetupPose();
	}

	public void WaitAfterCallback(float time, Action callback)
	{
		StartCoroutine(WaitAfterCallbackProcess(time, callback));
	}

	IEnumerator WaitAfterCallbackProcess(float time, Action callback)
	{
		yield return new WaitForSeconds(time);
		callback();
	}

	// rect 는 유니티 좌표의 (왼쪽, 아래, 오른쪽, 위).
	// 전부 화면 안에 있을 때.
	public bool isObjectInScreen(Vector4 rect)
	{
		Vector4 screen = ScreenRect();
		return rect.x >= screen.x && rect.y >= screen.y && rect.z <= screen.z && rect.w <= screen.w;
	}

	// 조금이라도 화면에 걸쳐 있을 때.
	public bool isObjectInScreenForAll(Vector4 rect)
	{
		return getRectCollisionCheckForUnity(rect, ScreenRect());
	}

	// 화면 안, 방패 공격선 안쪽에 걸쳐 있을 때.
	public bool isObjectInScreenForSkill(Vector4 rect)
	{
		Vector4 screen = ScreenRect();
		screen.z = UserToUnityPosition(new Vector3(ShieldAreaLineX, 0, 0)).x;
		return getRectCollisionCheckForUnity(rect, screen);
	}

	public bool getRectCollisionCheckForUnity(Vector4 a, Vector4 b)
	{
		return a.x <= b.z && a.z >= b.x && a.y <= b.w && a.w >= b.y;
	}

	Vector4 ScreenRect()
	{
		Vector3 min = UserToUnityPosition(Vector3.zero);
		Vector3 max = UserToUnityPosition(new Vector3(DesignWidth * FixedRatio, DesignHeight, 0));
		return new Vector4(min.x, min.y, max.x, max.y);
	}

	// 서버가 준 UUID (PlayerPrefs "UUID"), 없으면 세이브의 UniqueID.
	public string GetUniqueID()
	{
		return PlayerPrefs.GetString("UUID", DataManager.instance.UniqueID);
	}

	public void FileDelete(string fileName)
	{
		File.Delete(Path.Combine(Application.persistentDataPath, fileName));
	}

	public static Dictionary<string, object> parseJson(string jsonString)
	{
		return EvriRen.Util.parseJson(jsonString);
	}
}
