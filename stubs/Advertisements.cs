// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements). There is no ad network here: nothing
// is ready until the host switches fill on, and a shown ad is watched to the end.
using System;

namespace UnityEngine.Advertisements {

	public enum ShowResult {
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {

		public static bool fill;

		public static bool IsReady (string placementId = null) {
			return fill;
		}

		public static void Show (string placementId, ShowOptions options = null) {
			if (fill)
				Console.WriteLine ("[ad] unity " + placementId);
			options?.resultCallback?.Invoke (fill ? ShowResult.Finished : ShowResult.Failed);
		}
	}
}
