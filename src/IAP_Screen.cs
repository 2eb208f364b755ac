/*
 * Defines the six free or paid cash packages and the popup that sells four of them, showing each
 * pack's cash amount, its store price and the player's coin balance. Init tracks an open event,
 * wires the buy and continue buttons, fills the labels, calls BlockGUIBehind, places the controls
 * and routes the close button to OnBack. A price label shows the store's localized price only when
 * PluginManager.LocalizedIAPs has the pack and the network is reachable; otherwise it shows a
 * not-connected text. After the app resumes, CheckNet watches reachability for about ten seconds
 * and asks GUIPopUpLayer to refresh the screen if it changes. A buy tap opens the loading popup
 * and starts the store purchase.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Heatsaver;
using Assets.Scripts.Heatsaver.Factories;
using EZGUI.Localization;
using UnityEngine;

public class IAPPackage
{
    public eIAP_Item ID;
    public string Name;
    public int CashPlus;
    public float RealValue;
    public IAPPackage(eIAP_Item id, string name, int cashPlus, float realValue)
    {
        ID = id;
        Name = name;
        CashPlus = cashPlus;
        RealValue = realValue;
    }

    /// <summary>
    /// Each read builds a new list and localizes every name again, so callers get fresh objects.
    /// Changes made to a returned package are not seen by later reads. The facebook and watchVideo
    /// entries carry a RealValue of 0.
    /// </summary>
    public static List<IAPPackage> iapPackages
    {
        get
        {
            List<IAPPackage> packTemp = new List<IAPPackage>();
            packTemp.Add(new IAPPackage(eIAP_Item.facebook, Localization.Localize("IAPSCREEN_pack_facebook_name"), 2000, 0));
            packTemp.Add(new IAPPackage(eIAP_Item.watchVideo, Localization.Localize("IAPSCREEN_pack_watchvideo_name"), 100, 0));
            packTemp.Add(new IAPPackage(eIAP_Item.smallPack, Localization.Localize("IAPSCREEN_pack_smallpack_name"), 20000, 0.99f));
            packTemp.Add(new IAPPackage(eIAP_Item.normalPack, Localization.Localize("IAPSCREEN_pack_normalpack_name"), 50000, 1.99f));
            packTemp.Add(new IAPPackage(eIAP_Item.bigPack, Localization.Localize("IAPSCREEN_pack_bigpack_name"), 140000, 4.99f));
            packTemp.Add(new IAPPackage(eIAP_Item.giantPack, Localization.Localize("IAPSCREEN_pack_giantpack_name"), 300000, 9.99f));
            return packTemp;
        }
    }

    /// <summary>
    /// This is a linear search by ID that returns the first match. An ID that is not in the list
    /// yields null, which OnBtn_IAPPack_Input ignores.
    /// </summary>
    public static IAPPackage GetIAPPackage(eIAP_Item id)
    {
        if (iapPackages != null)
        {
            foreach (IAPPackage iapPack in iapPackages)
            {
                if (iapPack != null && iapPack.ID == id)
                {
                    return iapPack;
                }
            }
        }
        return null;
    }
}
public class IAP_Screen : GUIPopUp
{
    public PackedSprite ps_bgr;

    public UIButton btn_continue;

    public SpriteText lbl_pack1_cash;
    public SpriteText lbl_pack1_realcash;
    public UIButton btn_pack_1_buy;

    public SpriteText lbl_pack2_cash;
    public SpriteText lbl_pack2_realcash;
    public UIButton btn_pack_2_buy;

    public SpriteText lbl_pack3_cash;
    public SpriteText lbl_pack3_realcash;
    public UIButton btn_pack_3_buy;

    public SpriteText lbl_pack4_cash;
    public SpriteText lbl_pack4_realcash;
    public UIButton btn_pack_4_buy;
    public SpriteText lbl_coins;

    public PackedSprite ps_coin_comp;

    private bool isInternetreachable = false;
    private List<IAP_ScreenItem> listEmb = new List<IAP_ScreenItem>();
    /// <summary>
    /// ReInit repeats InitLabels and also sets the coin balance, which is why reopening can call
    /// ReInit alone. The close button and the continue button both end in OnBack, but only the
    /// continue button also sets HUD.isClearedMainMenu.
    /// </summary>
    public void Init()
    {
        PluginManager.Instance.TrackEvent(eEvent.IAPGui);
        // This is only an opening snapshot; InitLabels and the buy handler read reachability again
        // themselves.
        isInternetreachable = Application.internetReachability != NetworkReachability.NotReachable;
        InitButtons();
        InitLabels();
        ReInit();
        BlockGUIBehind();

        positionThis();
        InitCloseButton(delegate
        {
            OnBack();
        });
    }

    /// <summary>
    /// Init all buttons once
    /// </summary>
    private void InitButtons()
    {
        btn_continue.SetInputDelegate(OnBtn_Continue_Input);
        btn_pack_1_buy.SetInputDelegate(OnBtn_Pack1_Input);
        btn_pack_2_buy.SetInputDelegate(OnBtn_Pack2_Input);
        btn_pack_3_buy.SetInputDelegate(OnBtn_Pack3_Input);
        btn_pack_4_buy.SetInputDelegate(OnBtn_Pack4_Input);
        // The background is stretched to the full screen size reported by GfxSettings.
        ps_bgr.SetSize(GfxSettings.Instance().GetScreenWidth(), GfxSettings.Instance().GetScreenHeight());
    }

    /// <summary>
    /// Called every time somebody is opening this window. (Used for continues reopening)
    /// </summary>
    public void ReInit()
    {
        InitLabels();
        UpdateLabels();
    }

    public void UpdateLabels()
    {
        // Concatenating with string.Empty turns the cash number into plain text, without the
        // formatting Util.GetCash gives the pack labels.
        lbl_coins.SetText(string.Empty + Gamelogic.Me.saveData.Cash);
    }

    void OnApplicationPause(bool pause)
    {
        // This runs only on resume (pause false). Stopping first keeps a single CheckNet running;
        // the string overload is required because StopCoroutine by name only stops coroutines that
        // were started by name.
        if (pause == false)
        {
            StopCoroutine("CheckNet");
            StartCoroutine("CheckNet");
        }
    }

    IEnumerator CheckNet()
    {
        // The state at resume is the baseline, and a change in either direction triggers exactly
        // one refresh.
        NetworkReachability nr = Application.internetReachability;
        float timer = 10f;
        while (timer > 0)
        {
            if (Application.internetReachability != nr)
            {
                GUIPopUpLayer.Instance.RefreshIAP_Screen();
                break;
            }

            // Time.deltaTime adds up frame time, so checking stops after roughly ten seconds
            // (about 600 frames at 60 fps) and the coroutine ends without a refresh if nothing
            // changed.
            timer -= Time.deltaTime;
            yield return 0;
        }
    }


    /// <summary>
    /// Init all labels for all initialized items (checks if  the item is initialized)
    /// </summary>
	public void InitLabels()
    {
        // All four cash amounts use the general colour; the price labels get their colour from the
        // FONT_COLOR_IAP_REALVALUE prefix added to their text instead.
        Color color = Smile.COLOR_GENERAL;
        lbl_pack1_cash.SetGUITextColor(color);
        lbl_pack2_cash.SetGUITextColor(color);
        lbl_pack3_cash.SetGUITextColor(color);
        lbl_pack4_cash.SetGUITextColor(color);

        bool isInternetReachable = Application.internetReachability != NetworkReachability.NotReachable;

        string fontColor_pound = Smile.FONT_COLOR_IAP_REALVALUE;
        // Only the four paid IDs have a case, each bound to a fixed slot: smallPack to pack1,
        // normalPack to pack2, bigPack to pack3 and giantPack to pack4. The facebook and
        // watchVideo entries are skipped.
        foreach (IAPPackage iap in IAPPackage.iapPackages)
        {
            if (iap != null)
            {
                switch (iap.ID)
                {
                    case eIAP_Item.smallPack:
                        // For example, smallPack shows "+" followed by Util.GetCash(20000).
                        lbl_pack1_cash.SetText("+" + Util.GetCash(iap.CashPlus));
                        // A known store price and a reachable network are both needed. A known
                        // price while offline still gives the not-connected text, drawn at size 20
                        // instead of 30.
                        if (PluginManager.LocalizedIAPs.ContainsKey(iap.ID) && isInternetReachable)
                        {
                            lbl_pack1_realcash.SetCharacterSize(30);
                            lbl_pack1_realcash.SetText(fontColor_pound + PluginManager.LocalizedIAPs[iap.ID]);
                        }
                        else
                        {
                            lbl_pack1_realcash.SetCharacterSize(20);
                            lbl_pack1_realcash.SetText(fontColor_pound + Localization.Localize("IAPSCREEN_notconnected"));
                        }
                        break;
                    case eIAP_Item.normalPack:
                        lbl_pack2_cash.SetText("+" + Util.GetCash(iap.CashPlus));
                        if (PluginManager.LocalizedIAPs.ContainsKey(iap.ID) && isInternetReachable)
                        {
                            lbl_pack2_realcash.SetCharacterSize(30);
                            lbl_pack2_realcash.SetText(fontColor_pound + PluginManager.LocalizedIAPs[iap.ID]);
                        }
                        else
                        {
                            lbl_pack2_realcash.SetCharacterSize(20);
                            lbl_pack2_realcash.SetText(fontColor_pound + Localization.Localize("IAPSCREEN_notconnected"));
                        }
                        break;
                    case eIAP_Item.bigPack:
                        lbl_pack3_cash.SetText("+" + Util.GetCash(iap.CashPlus));
                        if (PluginManager.LocalizedIAPs.ContainsKey(iap.ID) && isInternetReachable)
                        {
                            lbl_pack3_realcash.SetCharacterSize(30);
                            lbl_pack3_realcash.SetText(fontColor_pound + PluginManager.LocalizedIAPs[iap.ID]);
                        }
                        else
                        {
                            lbl_pack3_realcash.SetCharacterSize(20);
                            lbl_pack3_realcash.SetText(fontColor_pound + Localization.Localize("IAPSCREEN_notconnected"));
                        }
                        break;
                    case eIAP_Item.giantPack:
                        lbl_pack4_cash.SetText("+" + Util.GetCash(iap.CashPlus));
                        if (PluginManager.LocalizedIAPs.ContainsKey(iap.ID) && isInternetReachable)
                        {
                            lbl_pack4_realcash.SetCharacterSize(30);
                            lbl_pack4_realcash.SetText(fontColor_pound + PluginManager.LocalizedIAPs[iap.ID]);
                        }
                        else
                        {
                            lbl_pack4_realcash.SetCharacterSize(20);
                            lbl_pack4_realcash.SetText(fontColor_pound + Localization.Localize("IAPSCREEN_notconnected"));
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Position the close button and the coin display relative to the screen size.
    /// </summary>
    private void positionThis()
    {
        // Offsets from the half sizes place the continue button 70 right of the left edge and 60
        // above the bottom, and the coin display 140 left of the right edge and 40 below the top.
        // For a 1280 by 720 screen this gives (-570, -300) and (500, 320).
        float screenWidth_div_2 = (float)GfxSettings.Instance().GetScreenWidth() / 2;
        float screenHeight_div_2 = (float)GfxSettings.Instance().GetScreenHeight() / 2;

        btn_continue.transform.localPosition = new Vector3(-screenWidth_div_2 + 70f, -screenHeight_div_2 + 60f, -2f);
        ps_coin_comp.transform.localPosition = new Vector3(screenWidth_div_2 - 140f, screenHeight_div_2 - 40f, -2f);
    }

    #region ButtonCallback
    private void OnBtn_Continue_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            // RELEASE and TAP are handled alike, and a button with release disabled ignores both.
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (((UIButton)ptr.targetObj).IsReleaseEnabled == false)
                {
                    return;
                }

                HUD.isClearedMainMenu = true;

                OnBack();
                break;
        }
    }

    private void OnBack()
    {
        // PlayerPrefs returns 0 when the FirstIAP key is missing, so the exit event and a
        // fullscreen ad fire on every close until that key holds a non-zero value.
        if (PlayerPrefs.GetInt("FirstIAP", 0) == 0)
        {
            PluginManager.Instance.TrackEvent(eEvent.ExitIAP);
            PluginManager.Instance.ShowFullscreenAd(ePlacement.advert_cb);
        }

        // The close coroutine runs on Gamelogic's instance rather than on this popup.
        Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.CloseActivePopUp());
        // The launcher beep plays only when the active popup count is exactly 1. Its handle is
        // kept in GameMode.laucherBeepSound.
        if (GUIPopUpLayer.Instance.GetActivePopupCounts() == 1)
        {
            Gamelogic.GameMode.laucherBeepSound = SoundManager.Instance.Play(SoundManager.SoundClips.launcher_beeps, 0);
        }
    }

    private void OnBtn_Pack1_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (((UIButton)ptr.targetObj).IsReleaseEnabled == false)
                {
                    return;
                }
                // Each buy button is bound to one fixed package, and this slot mapping must match
                // InitLabels so that a button buys the pack its labels show.
                OnBtn_IAPPack_Input(IAPPackage.GetIAPPackage(eIAP_Item.smallPack));
                break;
        }
    }

    private void OnBtn_Pack2_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (((UIButton)ptr.targetObj).IsReleaseEnabled == false)
                {
                    return;
                }
                OnBtn_IAPPack_Input(IAPPackage.GetIAPPackage(eIAP_Item.normalPack));
                break;
        }
    }

    private void OnBtn_Pack3_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (((UIButton)ptr.targetObj).IsReleaseEnabled == false)
                {
                    return;
                }
                OnBtn_IAPPack_Input(IAPPackage.GetIAPPackage(eIAP_Item.bigPack));
                break;
        }
    }

    private void OnBtn_Pack4_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                if (((UIButton)ptr.targetObj).IsReleaseEnabled == false)
                {
                    return;
                }
                OnBtn_IAPPack_Input(IAPPackage.GetIAPPackage(eIAP_Item.giantPack));
                break;
        }
    }

    private void OnBtn_IAPPack_Input(IAPPackage iapPackage)
    {
        // A null package, which comes from an ID that GetIAPPackage does not find, does nothing.
        if (iapPackage == null)
        {
            return;
        }

        // Reachability is read again at tap time. The loading popup is started before the purchase
        // request, and IAP_ScreenLoading subscribes to the purchase result events. When offline,
        // only an OK popup asking the player to check the connection appears.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowIAP_ScreenLoading());
            PluginManager.Instance.PurchaseIAP_Item(iapPackage.ID);
        }
        else
        {
            Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowPopupOK(Localization.Localize("POPUP_check_internet")));
        }
    }

    #endregion
}
