// Stand-in for the Naver Cafe SDK (GameLabsInc.GLink): there is no cafe to open, so each call is recorded in a public list.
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

		public void executeHome()
		{
			Calls.Add("executeHome");
		}

		public void setShowWidgetWhenUnloadSDK(bool show)
		{
			Calls.Add("setShowWidgetWhenUnloadSDK " + show);
		}
	}
}
