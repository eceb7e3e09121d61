// Stand-in for Unity Ads (UnityEngine.Advertisements): no video ad is ever ready.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }

		public static void Initialize(string appId, bool testMode)
		{
			isInitialized = true;
		}

		public static bool IsReady()
		{
			return false;
		}

		// Nothing is ever ready, so nothing is shown and the ad fails.
		public static void Show(string placementId, ShowOptions showOptions)
		{
			Engine.Print("ad video " + placementId + " not ready");
			if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Failed);
		}
	}
}
