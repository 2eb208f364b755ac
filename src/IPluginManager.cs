/*
 * Contract for platform services: initialization, in-app purchases, fullscreen, video and
 * offer-wall ads, leaderboards, achievements, review prompts, and event and purchase tracking.
 * LauchMachine calls CacheFullscreenAd and TrackEvent on it through PluginManager.Instance.
 */
using UnityEngine;

public interface IPluginManager
{
	void Init();
	void PurchaseIAP_Item(eIAP_Item iapId);
	void CacheFullscreenAd();
	void ShowFullscreenAd(ePlacement placement);
	void ShowMoreGames();
	void ShowLeaderboards();
	void ShowLeaderboard(eLeaderboardId leaderboardId);
	void ReportScore(eLeaderboardId leaderboardId, int score);
	void RequestMoreGamesBadge();
	void ShowVideoAd();
	void ReportAchievement(eAchievement aId, float percent);
	void ChallengeFriend(eLeaderboardId leaderboardId, int score, string msg);
	void AskForReview();
	void ShowOfferWall();

	void TrackEvent(eEvent e);
	void TrackEvent(eEvent e, string param);

	void TrackIAP(float dollar);
	bool IsLoggedIn ();
}
