// Stand-in for NGUI's helpers BetterList<T>, RealTime and NGUIMath: a list, the unscaled frame time and a frame-rate independent spring step.
using System.Collections.Generic;
using UnityEngine;

public class BetterList<T> : List<T>
{
}

public static class RealTime
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public static class NGUIMath
{
	// strength 가 클수록 빨리 다가가는 감쇠: 남은 거리가 초당 e^-strength 배로 준다.
	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return Vector3.Lerp(from, to, 1f - Mathf.Exp(-strength * Mathf.Min(deltaTime, 1f)));
	}
}
