/*
 * Forwards the game's purchase, ad, game-service and tracking requests to the platform plug-ins,
 * and reports purchase and ad results through static events. Purchases and rewarded ads report
 * back at once: the return value of the plug-in call decides which event fires. Instance makes the
 * component on a new GameObject the first time it is read. OnDestroy clears every event, so
 * listeners from a scene that has gone are not called. Init must run before LocalizedIAPs holds
 * any prices.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Hands the game's store, ad, game-service and tracking calls to the platform plug-ins and turns
/// their answers into the static events. Made on first use; it goes with the scene, and so do the
/// listeners of its events.
/// </summary>
public class PluginManager : MonoBehaviour, IPluginManager
{
	public static event Action<eIAP_Item> OnPurchaseSuccess;
	public static event Action<string> OnPurchaseFailed;
	public static event Action<int> OnAdEarned;
	/// <summary>
	/// A plain delegate field rather than an event, so any code may assign or invoke it; OnDestroy
	/// resets it along with the events.
	/// </summary>
	public static Action<int> OnMoreGamesBadge;
	
	/// <summary>
	/// Empty until Init replaces it with the store's price table.
	/// </summary>
	public static Dictionary<eIAP_Item, string> LocalizedIAPs = new Dictionary<eIAP_Item, string>();
	
	static PluginManager instance;
	
	public static PluginManager Instance
	{
		get
		{
			// Unity's overloaded == treats a destroyed component as null, so the first access
			// after the scene unloads makes a new object.
			if (instance == null)
			{
				instance = new GameObject("PluginManager").AddComponent<PluginManager>();
			}
			return instance;
		}
	}
	
	GameServices gameServices = new GameServices();
	
	void OnDestroy()
	{
		OnPurchaseSuccess = null;
		OnPurchaseFailed = null;
		OnAdEarned = null;
		OnMoreGamesBadge = null;
	}
	
	public void Init()
	{
		LocalizedIAPs = Store.Current.GetPrices();
	}
	
	#region store
	
	public void PurchaseIAP_Item(eIAP_Item iapId)
	{
		string failure = Store.Current.Purchase(iapId);
		// A null result means the purchase went through; any other string is the failure message.
		// If no listener is attached, the outcome is dropped.
		if (failure == null)
		{
			if (OnPurchaseSuccess != null) OnPurchaseSuccess(iapId);
		}
		else if (OnPurchaseFailed != null)
		{
			OnPurchaseFailed(failure);
		}
	}
	
	public void AskForReview()
	{
		Debug.Log("Store: no review page to open");
	}
	
	#endregion
	
	#region ads
	
	public void CacheFullscreenAd()
	{
		Chartboost.CBBinding.cacheInterstitial();
	}
	
	public void ShowFullscreenAd(ePlacement placement)
	{
		Chartboost.CBBinding.showInterstitial(placement.ToString());
	}
	
	public void ShowMoreGames()
	{
		Chartboost.CBBinding.showMoreApps();
	}
	
	public void RequestMoreGamesBadge()
	{
		if (OnMoreGamesBadge != null) OnMoreGamesBadge(Chartboost.CBBinding.moreAppsBadgeCount());
	}
	
	public void ShowVideoAd()
	{
		EarnCoins(RewardedAds.ShowVideo());
	}
	
	public void ShowOfferWall()
	{
		EarnCoins(RewardedAds.ShowOfferWall());
	}
	
	void EarnCoins(int coins)
	{
		// A coin count of zero or less fires nothing.
		if (coins > 0 && OnAdEarned != null) OnAdEarned(coins);
	}
	
	#endregion
	
	#region game services
	
	public bool IsLoggedIn()
	{
		return gameServices.IsSignedIn;
	}
	
	public void ReportAchievement(eAchievement aId, float percent)
	{
		gameServices.ReportAchievement(aId.ToString(), percent);
	}
	
	public void ReportScore(eLeaderboardId leaderboardId, int score)
	{
		gameServices.ReportScore(leaderboardId.ToString(), score);
	}
	
	public void ShowAchievements()
	{
		gameServices.Show("achievements");
	}
	
	public void ShowLeaderboards()
	{
		gameServices.Show("leaderboards");
	}
	
	public void ShowLeaderboard(eLeaderboardId leaderboardId)
	{
		gameServices.Show("leaderboard " + leaderboardId);
	}
	
	public void ChallengeFriend(eLeaderboardId leaderboardId, int score, string msg)
	{
		gameServices.Show("a challenge on " + leaderboardId);
	}
	
	#endregion
	
	#region tracking
	
	// Event names are the enum names in lower case, as Gamelogic ends the timed FirstSession event
	public void TrackEvent(eEvent e)
	{
		FlurryAndroid.logEvent(e.ToString().ToLower(), null, false);
	}
	
	public void TrackEvent(eEvent e, string param)
	{
		FlurryAndroid.logEvent(e.ToString().ToLower(), param, false);
	}
	
	public void TrackEvent(eEvent e, bool timed)
	{
		FlurryAndroid.logEvent(e.ToString().ToLower(), null, timed);
	}
	
	public void TrackIAP(float dollar)
	{
		// Invariant culture always writes the decimal point as ".", so 4.99 never becomes "4,99"
		// on devices set to other locales.
		FlurryAndroid.logEvent("iap", dollar.ToString(System.Globalization.CultureInfo.InvariantCulture), false);
	}
	
	#endregion
}
