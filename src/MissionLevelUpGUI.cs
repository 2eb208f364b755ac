/*
 * Rank-up popup: Init records the previous rank, wires the OK button, fills the level and reward
 * labels from the current mission rank, embeds a MissionInfoGUI built for that previous rank, and
 * sends a LevelUp analytics event. Start hides the OK button, and a coroutine shows it and
 * registers the close button only after three seconds. Both the OK button and the close button end
 * in OnOk, which refreshes the HUD theme buttons and closes the active popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows reward after finishing all missions.
/// </summary>
public class MissionLevelUpGUI : GUIPopUp
{
    public UIButton btn_ok;
    public UIButton btn_levelup;
    public SpriteText lbl_oldLevel;
    public SpriteText lbl_reward;
    public MissionInfoGUI missionInfoGUIPrefab;
    MissionInfoGUI missionInfoGUI;
    /// <summary>
    /// Rank passed to Init; it is handed unchanged to the embedded MissionInfoGUI.
    /// </summary>
    Rank _lastRank;

    private void Start()
    {
        btn_ok.gameObject.SetActive(false);
        StartCoroutine(WaitAndPlaceOKButton());
    }

    public void Init(Rank lastRank)
    {
        _lastRank = lastRank;
        InitButtons();
        InitLabels();
        InitMissionInfo();
        BlackGUIBehind();
        // The event value is the current rank info's number minus one, e.g. rank 5 reports "4".
        // When GetCurrentRankInfo returns null the value is "MAXED".
        if (Gamelogic.Me != null && Gamelogic.Me.missions != null)
        {
            Rank rank = Gamelogic.Me.missions.GetCurrentRankInfo();
            if (rank != null)
                PluginManager.Instance.TrackEvent(eEvent.LevelUp, (rank.rank - 1).ToString());
            else
                PluginManager.Instance.TrackEvent(eEvent.LevelUp, "MAXED");
        }
    }

    IEnumerator WaitAndPlaceOKButton()
    {
        // Until this wait ends neither the OK button nor the close button can dismiss the popup.
        yield return new WaitForSeconds(3.0f);
        btn_ok.gameObject.SetActive(true);
        InitCloseButton(delegate() { OnOk(); });
    }

    private void InitButtons()
    {
        btn_ok.SetInputDelegate(OnBtn_Ok_Input);
    }

    private void InitLabels()
    {
        // missions.rank is the new level and fills the format's {0}; the old-level label shows one
        // less, e.g. rank 7 shows 6 here and 7 on btn_levelup.
        lbl_reward.SetText(Smile.FONT_COLOR_BLACK + "+" + string.Format(Localization.Localize("LEVELUP_cashbonus"), Gamelogic.Me.missions.rank));
        lbl_oldLevel.SetText((Gamelogic.Me.missions.rank - 1) + string.Empty);
        btn_levelup.spriteText.SetText(Gamelogic.Me.missions.rank + string.Empty);
    }

    void InitMissionInfo()
    {
        if (this != null)
        {
            float width = GfxSettings.Instance().GetScreenWidth() / 2f;
            float height = GfxSettings.Instance().GetScreenHeight() / 2f;

            // The instance is parented to this popup and placed half a screen height plus 28 units
            // above its centre, at z -10 in front of it.
            missionInfoGUI = Instantiate(missionInfoGUIPrefab) as MissionInfoGUI;
            missionInfoGUI.transform.parent = this.transform;
            missionInfoGUI.transform.localPosition = new Vector3(0f, (height + 28f), -10f);
            missionInfoGUI.Init(true, _lastRank);
            missionInfoGUI.SetDontHide(true);
            missionInfoGUI.SetBgr2LocalPos(new Vector3(0f, -1000f, -1));
            missionInfoGUI.Show();
            missionInfoGUI.HideSkipComponents();
        }
    }

    private void OnBtn_Ok_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                // Ignores the event while the button's release is disabled.
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    return;
                OnOk();
                break;
        }
    }

    private void OnOk()
    {
        if (Gamelogic.GameMode != null && Gamelogic.GameMode.hud != null)
        {
            Gamelogic.GameMode.hud.ReInitThemeButtons();
        }
        // The close coroutine runs on Gamelogic.Instance, so it is not stopped when this popup's
        // own object goes away.
        Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.CloseActivePopUp());
    }
}
