// Stand-in for the Unity Ads service (UnityEngine.Advertisements). No ad network is reached:
// an ad is ready once the service is initialized, and showing one prints a line and reports
// it finished at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;
		public static bool isShowing => false;
		public static void Initialize(string gameId, bool testMode) => initialized = true;
		public static bool IsReady() => initialized;
		public static bool IsReady(string placementId) => initialized;
		public static void Show() => Show(null, null);
		public static void Show(string placementId, ShowOptions options)
		{
			Engine.Out.WriteLine("[ad] a video ad was shown");
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
