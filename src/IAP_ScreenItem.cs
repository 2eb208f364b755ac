/*
 * Fills one card for a single package: its name, the store's localized price or a "No connection"
 * text, and its cash amount coloured by pack type. It also shows the small or normal pack sprite
 * when the card is one of those. Init stores the package, wires the buy button, places the sprites
 * and then fills the labels, while ReInit only refills the labels. The buy button acts only for
 * the facebook and watch-video packages, and the facebook cash is granted once, guarded by a flag
 * in the save data.
 */
using Assets.Scripts.Heatsaver;
using UnityEngine;

public class IAP_ScreenItem : MonoBehaviour
{
    public UIButton btn_bgr;

    public UIButton btn_buy;

    public SpriteText lbl_iap_name;
    public SpriteText lbl_iap_realValue;
    public SpriteText lbl_iap_cashPlus;

    public PackedSprite ps_pack_small;
    public PackedSprite ps_pack_normal;
    public PackedSprite ps_pack_big;
    public PackedSprite ps_pack_giant;
    public PackedSprite ps_save_15;
    public PackedSprite ps_save_20;
    public PackedSprite ps_save_30;
    public PackedSprite ps_save_50;
    public PackedSprite ps_kred;

    /// <summary>
    /// Set by Init and read by SetLabels, SetPackComponent and the buy handler, so Init must run
    /// before ReInit or any tap.
    /// </summary>
    private IAPPackage iapPackage;

    public void Init(IAPPackage iapPackage_)
    {
        iapPackage = iapPackage_;
        InitButtons();

        SetPackComponent();

        ReInit();
    }

    public void ReInit()
    {
        SetLabels();
    }

    /// <summary>
    /// Init all buttons
    /// </summary>
    private void InitButtons()
    {
        btn_buy.SetInputDelegate(OnBtn_Buy_Input);
    }

    public void SetEZGUIImmune()
    {
        lbl_iap_name.gameObject.layer = LayerMask.NameToLayer("EZGUI Immune");
        lbl_iap_cashPlus.gameObject.layer = LayerMask.NameToLayer("EZGUI Immune");
        lbl_iap_realValue.gameObject.layer = LayerMask.NameToLayer("EZGUI Immune");
    }

    private void SetLabels()
    {
        lbl_iap_name.SetText(iapPackage.Name);

        // Unlike IAP_Screen, this shows the price whenever the store price is known, with no
        // reachability check.
        if (PluginManager.LocalizedIAPs.ContainsKey(iapPackage.ID))
        {
            lbl_iap_realValue.SetText(Smile.FONT_COLOR_IAP_REALVALUE + string.Empty + PluginManager.LocalizedIAPs[iapPackage.ID]);
        }
        else
        {
            lbl_iap_realValue.SetText("No connection");
        }

        // The amount is the raw number, not passed through Util.GetCash, behind a colour tag
        // chosen by ID. A CashPlus of 0 or less leaves the label empty; for example, giantPack
        // shows its tag followed by 300000.
        switch (iapPackage.ID)
        {
            case eIAP_Item.bigPack:
                lbl_iap_cashPlus.SetText(iapPackage.CashPlus > 0 ? "[#EB7C15]" + iapPackage.CashPlus : string.Empty);
                break;
            case eIAP_Item.giantPack:
                lbl_iap_cashPlus.SetText(iapPackage.CashPlus > 0 ? "[#ff0000]" + iapPackage.CashPlus : string.Empty);
                break;
            default:
                lbl_iap_cashPlus.SetText(iapPackage.CashPlus > 0 ? Smile.FONT_COLOR_IAP_DATA + string.Empty + iapPackage.CashPlus : string.Empty);
                break;
        }
    }

    private void SetPackComponent()
    {
        // Both sprites are parked at z 10000, then only the matching one is moved to (6, -14, -1).
        // Other IDs leave both sprites where the template put them.
        if (iapPackage.ID == eIAP_Item.smallPack || iapPackage.ID == eIAP_Item.normalPack)
        {
            ps_pack_small.transform.localPosition = new Vector3(0, 0, 10000);
            ps_pack_normal.transform.localPosition = new Vector3(0, 0, 10000);
            switch (iapPackage.ID)
            {
                case eIAP_Item.smallPack:
                    ps_pack_small.transform.localPosition = new Vector3(6, -14, -1f);
                    break;
                case eIAP_Item.normalPack:
                    ps_pack_normal.transform.localPosition = new Vector3(6, -14, -1f);
                    break;
            }
        }
    }

    #region ButtonCallback
    private void OnBtn_Buy_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (((UIButton)ptr.targetObj).IsReleaseEnabled == false)
                {
                    return;
                }
                switch (iapPackage.ID)
                {
                    case eIAP_Item.facebook:
                        // The page opens on every online tap, but the reward is paid only while
                        // IsShowFacebookPage is false.
                        if (Application.internetReachability != NetworkReachability.NotReachable)
                        {
                            OpenFacebookPage();
                            if (Gamelogic.Me.saveData.IsShowFacebookPage == false)
                            {
                                // Cash and the flag are updated before the refresh calls, so those
                                // calls read the new balance; for example, 500 cash becomes 2500.
                                Gamelogic.Me.saveData.Cash += iapPackage.CashPlus;
                                Gamelogic.Me.saveData.IsShowFacebookPage = true;
                                GUIPopUpLayer.Instance.ReInitUpgrade();
                                GUIPopUpLayer.Instance.RefreshIAP_Screen();

                                // The HUD is refreshed only when a game mode and its HUD both
                                // exist.
                                if (Gamelogic.GameMode != null && Gamelogic.GameMode.hud != null)
                                {
                                    Gamelogic.GameMode.hud.UpdateCoins();
                                    Gamelogic.GameMode.hud.ReInitFreeGems();
                                }
                            }
                        }
                        else
                        {
                            Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowPopupOK(Localization.Localize("POPUP_check_internet")));
                        }
                        break;
                    case eIAP_Item.watchVideo:
                        if (Application.internetReachability == NetworkReachability.NotReachable)
                        {
                            Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowPopupOK(Localization.Localize("POPUP_check_internet")));
                        }
                        else
                        {
                            // This only requests a video ad; no cash is added in this handler.
                            PluginManager.Instance.ShowVideoAd();
                        }
                        break;
                    // Paid packs do nothing from this button.
                    default:
                        break;
                }
                break;
        }
    }

    private void OpenFacebookPage()
    {
        Application.OpenURL("http://www.facebook.com/examplestudio");
    }
    #endregion
}
