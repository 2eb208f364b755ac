/*
 * Popup that reveals a MysteryBox reward in two stages. Init loads the "tap" title sprite for the
 * current language and shows the closed box icon. Tapping that icon MAX_TAP_TO_OPEN times marks
 * the box accepted, swaps in the reward icon and description and the OK button, plays the opening
 * sound and advances the mystery-box achievement. OK or the close button then credits the reward
 * to save data or the collection and closes the popup. Before the box is opened, OnOk does
 * nothing. The two stages share MBox and tapCounter.
 */
using UnityEngine;

/// <summary>
/// Once present to the player as a gift.
/// </summary>
public class MysteryBoxGUI : GUIPopUp
{
    public UIButton btn_ok;
    public SpriteText lbl_description;
    public PackedSprite ps_title_click;
    public PackedSprite ps_title_tap;

    public UIButton btn_base_icon;
    public UIButton btn_coin;
    public UIButton btn_power;
    public UIButton btn_double_stars;
    public UIButton btn_second_chance;
    public PackedSprite ps_collection;

    MysteryBox MBox;
    /// <summary>
    /// Taps counted on the closed box; gates both opening the box and OnOk.
    /// </summary>
    int tapCounter;

    /// <summary>
    /// Language code of the currently loaded tap sprite. It starts empty, so the first InitTapLabel
    /// replaces whatever ps_title_tap held.
    /// </summary>
    string lan = string.Empty;
    /// <summary>
    /// With the value 1, a single tap opens the box.
    /// </summary>
    private static int MAX_TAP_TO_OPEN = 1;

    void InitTapLabel()
    {
        string language = string.Empty;
        // The two-letter code forms the resource name "MysteryTap_" + code, so each code must
        // match an asset name. Languages not listed fall back to "EN".
        switch (Localization.Instance.CurrentLanguageId)
        {
            case Language.eLanguage.English:
                language = "EN";
                break;
            case Language.eLanguage.French:
                language = "FR";
                break;
            case Language.eLanguage.German:
                language = "DE";
                break;
            case Language.eLanguage.Italian:
                language = "IT";
                break;
            case Language.eLanguage.Spanish:
                language = "SP";
                break;
            case Language.eLanguage.Portugal:
                language = "PO";
                break;
            case Language.eLanguage.Russian:
                language = "RU";
                break;
            case Language.eLanguage.Korean:
                language = "KO";
                break;
            case Language.eLanguage.Chinese:
                language = "CH";
                break;
            case Language.eLanguage.Japanese:
                language = "JP";
                break;
            default:
                language = "EN";
                break;
        }

        // Discards the old sprite when the language changed since it was loaded, so the reload
        // below fetches the right one.
        if (language != lan && ps_title_tap != null)
        {
            Destroy(ps_title_tap.gameObject);
            ps_title_tap = null;
        }

        lan = language;

        if (ps_title_tap == null)
        {
            // The new sprite takes ps_title_click's parent and local position, so it appears in
            // the click title's place.
            ps_title_tap = Instantiate(UnityEngine.Resources.Load("MysteryTap_" + lan.ToString(), typeof(PackedSprite)) as PackedSprite) as PackedSprite;
            ps_title_tap.transform.parent = this.ps_title_click.transform.parent;
            ps_title_tap.transform.localPosition = this.ps_title_click.transform.localPosition;
        }
    }

    public void Init(MysteryBox mBox)
    {
        // Must run before InitButtons and SetIconVisible, which both dereference ps_title_tap.
        InitTapLabel();
        MBox = mBox;
        InitButtons();
        BlackGUIBehind();
        SetIconVisible(true);
        InitCloseButton(delegate() { OnOk(); });
    }

    private void InitButtons()
    {
        btn_ok.SetInputDelegate(OnBtn_Ok_Input);
        btn_base_icon.SetInputDelegate(OnBtn_BaseIcon_Input);
        lbl_description.SetText(string.Empty);

        // Fixed at true, so the tap title is always shown and the click title hidden.
        bool IS_EXCLAMATION_MARK_HIDED = true;

        ps_title_click.gameObject.SetActive(!IS_EXCLAMATION_MARK_HIDED);
        ps_title_tap.gameObject.SetActive(IS_EXCLAMATION_MARK_HIDED);
    }

    private void SetLabels()
    {
        lbl_description.SetGUITextColor(Util.HexToColor("962E00"));
        switch (MBox.Type)
        {
            case MysteryBox.eType.extra_coin:
                // Coins show as a plus sign and the amount, e.g. PlusCoin 50 shows "+50". Types
                // without a case show their enum name.
                lbl_description.SetText("+" + MBox.PlusCoin + string.Empty);
                break;
            case MysteryBox.eType.second_chance:
                lbl_description.SetText(Localization.Localize("MYSTERYBOX_second_chance"));
                break;
            case MysteryBox.eType.double_stars:
                lbl_description.SetText(Localization.Localize("MYSTERYBOX_double_stars"));
                break;
            case MysteryBox.eType.extra_throwing_power:
                lbl_description.SetText(Localization.Localize("MYSTERYBOX_extra_power"));
                break;
            case MysteryBox.eType.collection_item:
                lbl_description.SetText(Localization.Localize("MYSTERYBOX_collection"));
                break;
            case MysteryBox.eType.empty:
                lbl_description.SetText(Localization.Localize("MYSTERYBOX_nothing"));
                break;
            default:
                lbl_description.SetText(string.Empty + MBox.Type.ToString());
                break;
        }
    }

    private void SetIconVisible(bool isBase)
    {
        // isBase true shows the closed box and tap prompt and hides OK. False does the reverse and
        // enables only the icon for MBox.Type. The empty type has no case, so it shows no icon,
        // only its label.
        btn_base_icon.gameObject.SetActive(isBase);
        btn_ok.gameObject.SetActive(!isBase);
        ps_title_tap.gameObject.SetActive(isBase);
        btn_coin.gameObject.SetActive(false);
        btn_power.gameObject.SetActive(false);
        btn_second_chance.gameObject.SetActive(false);
        btn_double_stars.gameObject.SetActive(false);
        ps_collection.gameObject.SetActive(false);

        if (!isBase)
        {
            switch (MBox.Type)
            {
                case MysteryBox.eType.extra_coin:
                    btn_coin.gameObject.SetActive(true);
                    break;
                case MysteryBox.eType.extra_throwing_power:
                    btn_power.gameObject.SetActive(true);
                    break;
                case MysteryBox.eType.second_chance:
                    btn_second_chance.gameObject.SetActive(true);
                    break;
                case MysteryBox.eType.double_stars:
                    btn_double_stars.gameObject.SetActive(true);
                    break;
                case MysteryBox.eType.collection_item:
                    ps_collection.gameObject.SetActive(true);
                    // CollectionItemId is zero-based while the file number is one-based with two
                    // digits, e.g. id 4 loads "collection/collection_05".
                    ps_collection.renderer.material.mainTexture = (UnityEngine.Texture2D)UnityEngine.Resources.Load("collection/collection_" + string.Format("{0:00}", MBox.CollectionItemId + 1), typeof(UnityEngine.Texture2D));
                    // Maps the whole loaded texture onto the sprite.
                    ps_collection.SetUVs(new Rect(0, 0, 1, 1));
                    break;

            }
            SetLabels();
        }
    }

    private void OnBtn_Ok_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    return;
                OnOk();
                break;
        }
    }

    private void OnOk()
    {
        // Rewards are credited only once the box is open. Double stars and throwing power add one
        // to their counters, coins add PlusCoin to Cash, second chance is set to 1 rather than
        // added, and a collection item raises that item's count. The empty type grants nothing but
        // still closes.
        if (tapCounter >= MAX_TAP_TO_OPEN)
        {
            switch (MBox.Type)
            {
                case MysteryBox.eType.double_stars:
                    Gamelogic.Me.saveData.Mysterybox_DoubleStars++;
                    break;
                case MysteryBox.eType.extra_coin:
                    Gamelogic.Me.saveData.Cash += MBox.PlusCoin;
                    break;
                case MysteryBox.eType.extra_throwing_power:
                    Gamelogic.Me.saveData.Mysterybox_ExtraThrowingPower++;
                    break;
                case MysteryBox.eType.second_chance:
                    Gamelogic.Me.saveData.Mysterybox_SecondChance = 1;
                    break;
                case MysteryBox.eType.collection_item:
                    Gamelogic.Instance.collectionItems[MBox.CollectionItemId].count++;
                    // Reports the overall collection percentage after the count changes.
                    PluginManager.Instance.ReportAchievement(eAchievement.FS_COLLECTIONS, Gamelogic.Instance.GetCollectionPercent());
                    break;
            }

            Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.CloseActivePopUp());
        }
    }

    private void OnBtn_BaseIcon_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                // Once the counter reaches the limit, further taps are ignored, so the reveal runs
                // once.
                if (tapCounter < MAX_TAP_TO_OPEN)
                {
                    tapCounter++;
                    if (tapCounter == MAX_TAP_TO_OPEN)
                    {
                        // The box is flagged accepted at the reveal, before OK is pressed.
                        MBox.IsAccepted = true;
                        SetIconVisible(false);
                        SoundManager.Instance.Play(SoundManager.SoundClips.mystery_box_open, 1);

                        // The opening counter stops at 30. Progress is the count over 30 times
                        // 100, e.g. the 15th opening reports 50. After the 30th opening nothing
                        // more is reported.
                        if (Gamelogic.Me.saveData.GameCenter_OpenMysterBox < 30)
                        {
                            Gamelogic.Me.saveData.GameCenter_OpenMysterBox++;
                            PluginManager.Instance.ReportAchievement(eAchievement.FS_MYSTERYBOX, Mathf.Min(100.0f, Gamelogic.Me.saveData.GameCenter_OpenMysterBox / 30f) * 100);
                        }
                    }
                }
                break;
        }
    }
}
