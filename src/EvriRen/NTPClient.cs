/*
 * 게임이 쓰는 실제 시각. 여기서는 기기 시계(엔진이 주는 시각)가 곧 실제 시각이라 따로 받아올 것이 없다.
 */
using System;

namespace EvriRen
{
	public static class NTPClient
	{
		// 시작할 때 실제 시각을 받아 두는 자리: 기기 시계를 그대로 쓰므로 할 일이 없다.
		public static void LoadRealTime()
		{
		}

		public static DateTime CurrentTime()
		{
			return UnityEngine.Engine.Now();
		}
	}
}
