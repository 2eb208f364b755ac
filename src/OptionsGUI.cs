/*
 * Options popup for music and sound toggles, language, Game Center views, credits, about and
 * progress reset. Init wires the buttons, sets labels, syncs the toggle buttons with save data,
 * registers the close button and only then sets Inited and tracks a visit. Every input handler
 * acts only on RELEASE or TAP, only when the button's release is enabled, and only once Inited is
 * true. Music and sound each use a pair of buttons of which only the one matching the saved flag
 * is active; pressing it flips the flag, re-syncs the pair and mutes or unmutes audio. Back and
 * close both go through OnBack, and Refresh re-syncs toggles and labels.
 */
using UnityEngine;
using System;

/// <summary>
/// Options: music, sounds, language, Game Center, credits, about and progress reset.
/// </summary>
public class OptionsGUI : GUIPopUp
{
    public UIButton btn_gamecenter_achievements;
    public UIButton btn_gamecenter_leaderboards;
    public UIButton btn_music_on;
    public UIButton btn_music_off;
    public UIButton btn_voice_on;
    public UIButton btn_voice_off;
    public UIButton btn_back;
    public UIButton btn_gamecredits;
    public UIButton btn_resetprogress;

    public UIButton btn_lang_eng;
    public UIButton btn_lang_fr;
    public UIButton btn_lang_ita;
    public UIButton btn_lang_de;
    public UIButton btn_lang_esp;
    public UIButton btn_lang_por;
    public UIButton btn_lang_rus;
    public UIButton btn_lang_kor;
    public UIButton btn_lang_chn;
    public UIButton btn_lang_jap;
    public UIButton btn_about;

    public SpriteText lbl_voice;
    public SpriteText lbl_music;
    public SpriteText lbl_choose_lang;

    /// <summary>
    /// Stays false until Init has finished, so handlers ignore input during setup.
    /// </summary>
    bool Inited = false;

    public void Init()
    {
        InitButtons();
        InitLabels();
        ReInitMusicButtons();
        BlockGUIBehind();
        BlackGUIBehind();
        // The close button calls OnBack directly, without the Inited check that the Back handler
        // performs.
        InitCloseButton(delegate() { OnBack(); });
        // Set last so no handler acts on a half-built popup.
        Inited = true;
        PluginManager.Instance.TrackEvent(eEvent.Options_Visit);
    }

    private void InitLabels()
    {
        // About's delegate is registered here rather than in InitButtons, so Refresh registers it
        // again.
        btn_about.SetInputDelegate(OnBtn_About_Input);
        // The language buttons' text children are hidden.
        btn_lang_eng.spriteText.gameObject.SetActive(false);
        btn_lang_fr.spriteText.gameObject.SetActive(false);
        btn_lang_ita.spriteText.gameObject.SetActive(false);
        btn_lang_de.spriteText.gameObject.SetActive(false);
        btn_lang_esp.spriteText.gameObject.SetActive(false);
        btn_lang_por.spriteText.gameObject.SetActive(false);
        btn_lang_rus.spriteText.gameObject.SetActive(false);
        btn_lang_kor.spriteText.gameObject.SetActive(false);
        btn_lang_chn.spriteText.gameObject.SetActive(false);
        btn_lang_jap.spriteText.gameObject.SetActive(false);
        btn_resetprogress.spriteText.SetText(Localization.Localize("OPTIONS_reset_progress"));
        btn_gamecredits.spriteText.SetText(Localization.Localize("OPTIONS_credits"));
        // Long credit captions get a smaller font: 14 or more characters use size 15, shorter ones
        // 21, e.g. a 16-character translation uses 15.
        if (btn_gamecredits.spriteText.GetText().Length >= 14)
        {
            btn_gamecredits.spriteText.SetCharacterSize(15f);
        }
        else
        {
            btn_gamecredits.spriteText.SetCharacterSize(21f);
        }
        btn_about.spriteText.SetText(Localization.Localize("OPTIONS_about"));
        
        lbl_choose_lang.SetText(Smile.FONT_COLOR_GENERAL_TEXT + Localization.Localize("OPTIONS_choose_language"));
    }

    private void InitButtons()
    {
        btn_gamecenter_achievements.SetInputDelegate(OnBtn_GamecenterAchievements_Input);
        btn_gamecenter_leaderboards.SetInputDelegate(OnBtn_GamecenterLeaderboards_Input);

        // The four bottom buttons form a row at y -225, spaced 120 apart: x -165, -45, 75, 195.
        btn_gamecenter_achievements.transform.localPosition = new Vector3(-165f, -225f, -2f);
        btn_gamecenter_leaderboards.transform.localPosition = new Vector3(-45f, -225f, -2f);
        btn_gamecredits.transform.localPosition = new Vector3(75f, -225f, -2f);
        btn_resetprogress.transform.localPosition = new Vector3(195f, -225f, -2f);
        // Only the achievements button is explicitly activated here.
        btn_gamecenter_achievements.gameObject.SetActive(true);
        
        btn_gamecredits.SetInputDelegate(OnBtn_GameCredits_Input);
        btn_resetprogress.SetInputDelegate(OnBtn_ResetProgress_Input);
        btn_music_on.SetInputDelegate(OnBtn_MusicOn_Input);
        btn_music_off.SetInputDelegate(OnBtn_MusicOff_Input);
        btn_voice_on.SetInputDelegate(OnBtn_VoiceOn_Input);
        btn_voice_off.SetInputDelegate(OnBtn_VoiceOff_Input);
        btn_back.SetInputDelegate(OnBtn_Back_Input);

        btn_lang_eng.SetInputDelegate(OnBtn_ENG_Input);
        btn_lang_fr.SetInputDelegate(OnBtn_FR_Input);
        btn_lang_ita.SetInputDelegate(OnBtn_ITA_Input);
        btn_lang_de.SetInputDelegate(OnBtn_DE_Input);
        btn_lang_esp.SetInputDelegate(OnBtn_ESP_Input);
        btn_lang_por.SetInputDelegate(OnBtn_POR_Input);
        btn_lang_rus.SetInputDelegate(OnBtn_RUS_Input);
        btn_lang_kor.SetInputDelegate(OnBtn_KOR_Input);
        btn_lang_chn.SetInputDelegate(OnBtn_CHN_Input);
        btn_lang_jap.SetInputDelegate(OnBtn_JAP_Input);
    }

    private void ReInitMusicButtons()
    {
        // The "on" button is visible while the feature is enabled, so pressing it turns the
        // feature off, and the reverse for "off".
        btn_music_on.gameObject.SetActive(Gamelogic.Me.saveData.IsMusicEnabled);
        btn_music_off.gameObject.SetActive(!Gamelogic.Me.saveData.IsMusicEnabled);

        btn_voice_on.gameObject.SetActive(Gamelogic.Me.saveData.IsVoiceEnabled);
        btn_voice_off.gameObject.SetActive(!Gamelogic.Me.saveData.IsVoiceEnabled);

        lbl_music.SetText(Smile.FONT_COLOR_GENERAL_TEXT + (Gamelogic.Me.saveData.IsMusicEnabled ? Localization.Localize("OPTIONS_music_on") : Localization.Localize("OPTIONS_music_off")));
        lbl_voice.SetText(Smile.FONT_COLOR_GENERAL_TEXT + (Gamelogic.Me.saveData.IsVoiceEnabled ? Localization.Localize("OPTIONS_sounds_on") : Localization.Localize("OPTIONS_sounds_off")));

        // The labels are filled and then deactivated, so their text is not shown.
        lbl_music.gameObject.SetActive(false);
        lbl_voice.gameObject.SetActive(false);
    }

    /// <summary>
    /// Re-reads the saved flags and re-localizes labels without rewiring InitButtons,
    /// re-registering the close button or tracking another visit.
    /// </summary>
    public void Refresh()
    {
        ReInitMusicButtons();
        InitLabels();
    }

    private void OnBtn_GamecenterAchievements_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    return;
                if (Inited)
                {
                    // Both Game Center buttons track the same Options_GC event.
                    PluginManager.Instance.ShowAchievements();
                    PluginManager.Instance.TrackEvent(eEvent.Options_GC);
                }
                break;
        }
    }

    private void OnBtn_GamecenterLeaderboards_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    return;
                if (Inited)
                {
                    PluginManager.Instance.ShowLeaderboards();
                    PluginManager.Instance.TrackEvent(eEvent.Options_GC);
                }
                break;
        }
    }

    private void OnBtn_ResetProgress_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    return;
                if (Inited)
                {
                    // Opened as a coroutine on Gamelogic.Instance rather than on this popup.
                    Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowResetPopup());
                }
                break;
        }
    }

    private void OnBtn_GameCredits_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    return;
                if (Inited)
                {
                    // Also started on Gamelogic.Instance, like the reset popup.
                    Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowGameCreditsGUI());
                }
                break;
        }
    }

    private void OnBtn_MusicOn_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    return;
                if (Inited)
                {
                    // The flag is saved first so ReInitMusicButtons shows the "off" button. The
                    // background source is found by the object name "BGMusic" and muted, not
                    // stopped, so it keeps playing silently.
                    Gamelogic.Me.saveData.IsMusicEnabled = false;
                    ReInitMusicButtons();
                    GameObject.Find("BGMusic").audio.mute = true;
                }
                break;
        }
    }

    private void OnBtn_MusicOff_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    return;
                if (Inited)
                {
                    // Mirrors the music-on handler: the flag is set, the "on" button is shown, and
                    // the "BGMusic" source is unmuted.
                    Gamelogic.Me.saveData.IsMusicEnabled = true;
                    ReInitMusicButtons();
                    GameObject.Find("BGMusic").audio.mute = false;
                }
                break;
        }
    }

    private void OnBtn_VoiceOn_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    return;
                if (Inited)
                {
                    // Mutes every AudioSource except the background music's.
                    // Resources.FindObjectsOfTypeAll also returns sources on inactive objects, so
                    // those are muted too.
                    Gamelogic.Me.saveData.IsVoiceEnabled = false;
                    ReInitMusicButtons();
                    UnityEngine.Object[] AudioObjects = UnityEngine.Resources.FindObjectsOfTypeAll(typeof(AudioSource));
                    foreach (var audio in AudioObjects)
                    {
                        // Excluding "BGMusic" keeps the sound toggle from overriding the music
                        // toggle. The music object is looked up again on each iteration.
                        if (audio as AudioSource != GameObject.Find("BGMusic").audio)
                        {
                            (audio as AudioSource).mute = true;
                        }
                    }
                }
                break;
        }
    }

    private void OnBtn_About_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    return;
                if (Inited)
                {
                    // The About popup is started through the popup layer like credits and reset.
                    Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowAboutGUI());
                }
                break;
        }
    }

    private void OnBtn_VoiceOff_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    return;
                if (Inited)
                {
                    // Mirror of the voice-off handler: unmutes every source except "BGMusic",
                    // leaving music as the music toggle set it.
                    Gamelogic.Me.saveData.IsVoiceEnabled = true;
                    ReInitMusicButtons();
                    UnityEngine.Object[] AudioObjects = UnityEngine.Resources.FindObjectsOfTypeAll(typeof(AudioSource));
                    foreach (var audio in AudioObjects)
                    {
                        if (audio as AudioSource != GameObject.Find("BGMusic").audio)
                        {
                            (audio as AudioSource).mute = false;
                        }
                    }
                }
                break;
        }
    }

    private void OnBtn_Back_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    return;
                if (Inited)
                {
                    // OnBack is the only place where this popup closes itself.
                    OnBack();
                }
                break;
        }
    }

    /// <summary>
    /// Closes without the close animation, then starts the launcher beep (or a new round when Pause
    /// -> Main menu ended the last one) and flags the main menu as cleared.
    /// </summary>
    private void OnBack()
    {
        GUIPopUpLayer.Instance.CloseActivePopUpInstant();
        // A null GameMode means no round is running, so a new one is started as a coroutine.
        // Otherwise the returned beep handle is stored on the game mode.
        if (Gamelogic.GameMode == null)
            Gamelogic.Instance.StartCoroutine(Gamelogic.Instance.StartNewGameMode());
        else
            Gamelogic.GameMode.laucherBeepSound = SoundManager.Instance.Play(SoundManager.SoundClips.launcher_beeps, 0);
        // Set on both branches, after the popup is already closed.
        HUD.isClearedMainMenu = true;
    }

    #region Languages selection
    private void OnBtn_ENG_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    return;
                if (Inited)
                {
                    // Each language handler changes the language, then tracks the enum name as
                    // text, e.g. "English".
                    Localization.Instance.ChangeLanguage(Language.eLanguage.English);
                    PluginManager.Instance.TrackEvent(eEvent.Options_Language, Language.eLanguage.English.ToString());
                }
                break;
        }
    }

    private void OnBtn_FR_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    return;
                if (Inited)
                {
                    // Nothing in this handler calls Refresh. Any relabelling of this popup depends
                    // on what ChangeLanguage does.
                    Localization.Instance.ChangeLanguage(Language.eLanguage.French);
                    PluginManager.Instance.TrackEvent(eEvent.Options_Language, Language.eLanguage.French.ToString());
                }
                break;
        }
    }

    private void OnBtn_ITA_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    return;
                if (Inited)
                {
                    // Same pattern as the other language handlers, for Italian.
                    Localization.Instance.ChangeLanguage(Language.eLanguage.Italian);
                    PluginManager.Instance.TrackEvent(eEvent.Options_Language, Language.eLanguage.Italian.ToString());
                }
                break;
        }
    }

    private void OnBtn_DE_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    return;
                if (Inited)
                {
                    // The tracked value is "German". MysteryBoxGUI maps this language to the code
                    // "DE".
                    Localization.Instance.ChangeLanguage(Language.eLanguage.German);
                    PluginManager.Instance.TrackEvent(eEvent.Options_Language, Language.eLanguage.German.ToString());
                }
                break;
        }
    }

    private void OnBtn_ESP_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    return;
                if (Inited)
                {
                    // Spanish is tracked as "Spanish". MysteryBoxGUI maps it to the asset code
                    // "SP".
                    Localization.Instance.ChangeLanguage(Language.eLanguage.Spanish);
                    PluginManager.Instance.TrackEvent(eEvent.Options_Language, Language.eLanguage.Spanish.ToString());
                }
                break;
        }
    }

    private void OnBtn_POR_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    return;
                if (Inited)
                {
                    // The enum member is named Portugal, so that is the tracked text.
                    // MysteryBoxGUI maps it to "PO".
                    Localization.Instance.ChangeLanguage(Language.eLanguage.Portugal);
                    PluginManager.Instance.TrackEvent(eEvent.Options_Language, Language.eLanguage.Portugal.ToString());
                }
                break;
        }
    }

    private void OnBtn_RUS_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    return;
                if (Inited)
                {
                    // Same pattern as the other language handlers, for Russian.
                    Localization.Instance.ChangeLanguage(Language.eLanguage.Russian);
                    PluginManager.Instance.TrackEvent(eEvent.Options_Language, Language.eLanguage.Russian.ToString());
                }
                break;
        }
    }

    private void OnBtn_KOR_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    return;
                if (Inited)
                {
                    // Same pattern as the other language handlers, for Korean.
                    Localization.Instance.ChangeLanguage(Language.eLanguage.Korean);
                    PluginManager.Instance.TrackEvent(eEvent.Options_Language, Language.eLanguage.Korean.ToString());
                }
                break;
        }
    }

    private void OnBtn_CHN_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    return;
                if (Inited)
                {
                    // Chinese is tracked as "Chinese". MysteryBoxGUI maps it to "CH".
                    Localization.Instance.ChangeLanguage(Language.eLanguage.Chinese);
                    PluginManager.Instance.TrackEvent(eEvent.Options_Language, Language.eLanguage.Chinese.ToString());
                }
                break;
        }
    }

    private void OnBtn_JAP_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    return;
                if (Inited)
                {
                    // The last language button: tracked as "Japanese" and mapped to "JP" by
                    // MysteryBoxGUI.
                    Localization.Instance.ChangeLanguage(Language.eLanguage.Japanese);
                    PluginManager.Instance.TrackEvent(eEvent.Options_Language, Language.eLanguage.Japanese.ToString());
                }
                break;
        }
    }
    #endregion
}
