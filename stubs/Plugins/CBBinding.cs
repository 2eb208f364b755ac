// Stands in for the ad and cross-promotion plug-in: no interstitial, no more-games page, no badge; it never takes the Back key.
using UnityEngine;

namespace Chartboost
{
	public static class CBBinding
	{
		public static bool onBackPressed()
		{
			return false;
		}

		public static void cacheInterstitial()
		{
			Debug.Log("Ads: no interstitial to cache");
		}

		public static void showInterstitial(string location)
		{
			Debug.Log("Ads: no interstitial to show at " + location);
		}

		public static void showMoreApps()
		{
			Debug.Log("Ads: no more-games page to show");
		}

		public static int moreAppsBadgeCount()
		{
			return 0;
		}
	}
}
