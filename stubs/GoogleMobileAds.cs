// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api). There is no ad network here: a
// requested ad is loaded only while the host switches fill on; a shown ad is watched to the end and
// is used up until it is requested again.
using System;

namespace GoogleMobileAds.Api {

	public class AdRequest {
		public static bool fill;
	}

	public class InterstitialAd {

		bool requested;

		public event EventHandler<EventArgs> OnAdClosed;

		public void LoadAd (AdRequest request) {
			requested = true;
		}

		public bool IsLoaded () {
			return requested && AdRequest.fill;
		}

		public void Show () {
			if (!IsLoaded ())
				return;
			requested = false;
			Console.WriteLine ("[ad] admob " + GetType ().Name);
			Watched ();
			OnAdClosed?.Invoke (this, EventArgs.Empty);
		}

		protected virtual void Watched () {
		}
	}

	public class RewardBasedVideoAd : InterstitialAd {

		public event EventHandler<EventArgs> OnAdRewarded;

		protected override void Watched () {
			OnAdRewarded?.Invoke (this, EventArgs.Empty);
		}
	}
}
