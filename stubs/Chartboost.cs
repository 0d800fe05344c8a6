// Stand-in for the Chartboost SDK (ChartboostSDK). There is no ad network here: a cached
// interstitial is there only while the host switches fill on; a shown one is watched and used up.
using System;

namespace ChartboostSDK {

	public class CBLocation {
		public static readonly CBLocation Default = new CBLocation ();
	}

	public static class Chartboost {

		public static bool fill;
		internal static bool cached;

		public static void cacheInterstitial (CBLocation location) {
			cached = true;
		}

		public static bool hasInterstitial (CBLocation location) {
			return cached && fill;
		}

		public static void showInterstitial (CBLocation location) {
			if (!hasInterstitial (location))
				return;
			cached = false;
			Console.WriteLine ("[ad] chartboost interstitial");
		}
	}
}
