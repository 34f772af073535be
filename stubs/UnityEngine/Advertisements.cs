// Stand-in for UnityEngine.Advertisements (Unity Ads): an ad is ready once initialised, and showing one reports it watched on the next frame.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }
		public static void Initialize(string gameId, bool testMode = false) { isInitialized = true; }
		public static bool IsReady() { return isInitialized; }
		public static void Show(string placementId, ShowOptions showOptions)
		{
			Engine.s_NextFrame.Add(delegate
			{
				if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Finished);
			});
		}
	}
}
