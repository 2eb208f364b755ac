// Stands in for the rewarded-video and offer-wall plug-ins: they have nothing to show, so no coins are earned.
using UnityEngine;

public static class RewardedAds
{
	public static int ShowVideo()
	{
		Debug.Log("Rewarded video: nothing to show");
		return 0;
	}

	public static int ShowOfferWall()
	{
		Debug.Log("Offer wall: nothing to show");
		return 0;
	}
}
