// Stand-in for the Naver Cafe SDK (GameLabsInc.GLink): there is no cafe to open, so each call is recorded in a public list; opening the cafe pauses and resumes the app.
using System.Collections.Generic;

namespace GameLabsInc
{
	public class GLink
	{
		static GLink s_Instance;
		public List<string> Calls = new List<string>();

		public static GLink sharedInstance()
		{
			if (s_Instance == null) s_Instance = new GLink();
			return s_Instance;
		}

		// The cafe screen lies outside the game: the game is paused meanwhile and comes back.
		public void executeHome()
		{
			Calls.Add("executeHome");
			UnityEngine.Engine.s_NextFrame.Add(delegate { UnityEngine.Engine.Pause(true); UnityEngine.Engine.Pause(false); });
		}

		public void setShowWidgetWhenUnloadSDK(bool show)
		{
			Calls.Add("setShowWidgetWhenUnloadSDK " + show);
		}
	}
}
