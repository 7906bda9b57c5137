// Stand-in for the Unity Ads service (UnityEngine.Advertisements), not the service: no ad is fetched;
// Show logs the zone and answers that the ad finished.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static bool isReady (string zone) { return true; }

		public static void Show (string zone, ShowOptions options) {
			Debug.Log("ad shown: " + zone);
			options.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
