// Stand-in for the game's network time client (EvriRen.NTPClient): there is no time server to ask here, so the real time is the engine's clock (Engine.Now).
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
