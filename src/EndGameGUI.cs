/*
 * Results screen of a round: each figure (distance, height, speed, stars) with its coins and the
 * best before this round, the mission level bonus and the total. Continue starts the next round
 * as PauseGUI's Retry does, rank-up included; Shop closes this screen and opens the upgrade shop,
 * whose Continue starts the next round; More games opens the plugin's list, with its badge. The
 * friends' scores and the challenge result arrive later, from the plugin callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndGameGUI : GUIPopUp
{
	public SpriteText lbl_title;
	
	public SpriteText lbl_frog_distance;
	public SpriteText lbl_distance_cash;
	public SpriteText lbl_last_frog_distance;
	public SpriteText lbl_frog_height;
	public SpriteText lbl_height_cash;
	public SpriteText lbl_last_frog_height;
	public SpriteText lbl_frog_speed;
	public SpriteText lbl_speed_cash;
	public SpriteText lbl_last_frog_speed;
	public SpriteText lbl_stars;
	public SpriteText lbl_stars_cash;
	public SpriteText lbl_last_stars;
	public SpriteText lbl_level;
	public SpriteText lbl_level_cash;
	public SpriteText lbl_total;
	public SpriteText lbl_cash;
	public SpriteText lbl_challenge;
	
	public UIButton btn_continue;
	public UIButton btn_shop;
	public UIButton btn_moregames;
	
	public UIScrollList scr_friends;
	public EndGameGUIFriend endGameGUIFriendPrefab;
	
	public NotificationButton more_games_notification_prefab;
	NotificationButton more_games_notification;
	
	/// <summary>
	/// Set once Continue or Shop has run, so the next round is not started twice.
	/// </summary>
	bool pressed = false;
	
	public IEnumerator Init (GameResult result)
	{
		PluginManager.Instance.TrackEvent(eEvent.ResultScreen);
		
		InitLabels(result);
		InitButtons();
		SetMoreGamesNotification();
		BlackGUIBehind();
		
		// The close button does the same thing as Continue.
		InitCloseButton(OnContinue);
		
		yield return Gamelogic.Instance.StartCoroutine(PlayShowAnimation());
	}
	
	void InitLabels (GameResult result)
	{
		// JumpAttempts already counts the throw of this round, so it is the day just played.
		lbl_title.SetText(string.Format(Localization.Localize("HUD_day"), Gamelogic.Me.saveData.JumpAttempts));
		
		lbl_frog_distance.SetText(string.Format(Localization.Localize("ENDGAME_distance"), (int)result.frog_distance));
		lbl_distance_cash.SetText("+" + result.distance_cash);
		lbl_last_frog_distance.SetText(string.Format(Localization.Localize("HUD_best_distance"), (int)result.last_frog_distance));
		
		lbl_frog_height.SetText(string.Format(Localization.Localize("ENDGAME_height"), result.frog_height.ToString("F1")));
		lbl_height_cash.SetText("+" + result.height_cash);
		lbl_last_frog_height.SetText(string.Format(Localization.Localize("ENDGAME_best"), result.last_frog_height.ToString("F1")));
		
		lbl_frog_speed.SetText(string.Format(Localization.Localize("ENDGAME_speed"), (int)result.frog_speed));
		lbl_speed_cash.SetText("+" + result.speed_cash);
		lbl_last_frog_speed.SetText(string.Format(Localization.Localize("ENDGAME_best"), (int)result.last_frog_speed));
		
		lbl_stars.SetText(string.Format(Localization.Localize("ENDGAME_stars"), result.stars));
		lbl_stars_cash.SetText("+" + result.stars_cash);
		lbl_last_stars.SetText(string.Format(Localization.Localize("ENDGAME_best"), result.last_stars));
		
		// levelPercent is 0..1; rounded to the nearest whole percent.
		lbl_level.SetText(string.Format(Localization.Localize("ENDGAME_level"), (int)(result.levelPercent * 100 + .5f)));
		lbl_level_cash.SetText("+" + result.level_cash);
		
		lbl_total.SetText(Localization.Localize("ENDGAME_total"));
		lbl_cash.SetText(string.Empty + result.cash);
		
		lbl_challenge.SetText(string.Empty);
		
		btn_continue.spriteText.SetText(Localization.Localize("ENDGAME_continue"));
		btn_shop.spriteText.SetText(Localization.Localize("ENDGAME_shop"));
		btn_moregames.spriteText.SetText(Localization.Localize("GENERAL_more_games"));
	}
	
	void InitButtons ()
	{
		btn_continue.SetInputDelegate(OnBtn_Continue_Input);
		btn_shop.SetInputDelegate(OnBtn_Shop_Input);
		btn_moregames.SetInputDelegate(OnBtn_MoreGames_Input);
	}
	
	/// <summary>
	/// Fills the friends list with one row per score, in the order given.
	/// </summary>
	public void OnScoresLoaded (List<Friend> scores)
	{
		scr_friends.ClearList(true);
		if (scores == null) return;
		
		foreach (Friend friend in scores)
		{
			EndGameGUIFriend row = Instantiate(endGameGUIFriendPrefab) as EndGameGUIFriend;
			row.Init(friend.name, (int)friend.score);
			scr_friends.AddItem(row.GetComponent<UIListItemContainer>());
		}
	}
	
	public void RefreshChallengeResult (int playerCount)
	{
		lbl_challenge.SetText(string.Format(Localization.Localize("ENDGAME_challenge_result"), playerCount));
	}
	
	/// <summary>
	/// Puts the badge on the more-games button at zero, then lets the plugin's answer set it, as the
	/// HUD does for its own button.
	/// </summary>
	public void SetMoreGamesNotification ()
	{
		if (more_games_notification == null)
		{
			more_games_notification = Instantiate(more_games_notification_prefab) as NotificationButton;
			more_games_notification.transform.parent = btn_moregames.transform;
			more_games_notification.transform.localPosition = new Vector3(35, 45, -1);
			more_games_notification.SetNotification(0);
		}
		PluginManager.OnMoreGamesBadge = more_games_notification.SetNotification;
		PluginManager.Instance.RequestMoreGamesBadge();
	}
	
	/// <summary>
	/// The badge goes with this screen; the HUD sets its own callback again on its next Init.
	/// </summary>
	void OnDestroy ()
	{
		PluginManager.OnMoreGamesBadge = null;
	}
	
	void OnBtn_Continue_Input (ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if (!(ptr.targetObj as UIButton).IsReleaseEnabled) return;
				
				OnContinue();
				break;
		}
	}
	
	void OnBtn_Shop_Input (ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if (!(ptr.targetObj as UIButton).IsReleaseEnabled) return;
				if (pressed) return;
				
				pressed = true;
				Gamelogic.Instance.StartCoroutine(Shop_OnClick());
				break;
		}
	}
	
	void OnBtn_MoreGames_Input (ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if (!(ptr.targetObj as UIButton).IsReleaseEnabled) return;
				
				if (Application.internetReachability == NetworkReachability.NotReachable)
				{
					Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowPopupOK(Localization.Localize("POPUP_check_internet")));
				}
				else
				{
					PluginManager.Instance.ShowMoreGames();
				}
				break;
		}
	}
	
	void OnContinue ()
	{
		if (pressed) return;
		
		pressed = true;
		Gamelogic.Instance.StartCoroutine(PauseGUI.Retry_OnClick());
	}
	
	IEnumerator Shop_OnClick ()
	{
		// This screen closes first: the shop's Continue closes only the top popup before the new
		// round starts.
		yield return Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.CloseActivePopUp());
		yield return Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowUpgradeGUI(UpgradeGUI.eContinueType.startNewGameMode));
	}
}
