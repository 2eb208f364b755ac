/*
 * A waiting popup shown during a store purchase. Init subscribes to PluginManager's static
 * purchase failed and success events, and whichever fires first unsubscribes both and closes the
 * popup only if it is still on top. OnDestroy also unsubscribes, and resuming the app is handled
 * as a failed purchase.
 */
using EZGUI.Localization;

public class IAP_ScreenLoading : GUIPopUp
{
    public UIButton btn_bgr;
    public SpriteText lbl_text;

    private static dOnClose dy;

    public void Init()
    {
        PluginManager.OnPurchaseFailed += OnPurchaseFailed;
        PluginManager.OnPurchaseSuccess += OnPurchaseSuccess;

        lbl_text.SetText(Localization.Localize("IAPSCREEN_loading_purchase"));
        // The close action passed here is empty.
        InitCloseButton(delegate
        {
        });
    }

    private void OnPurchaseFailed(string message)
    {
        PluginManager.OnPurchaseFailed -= OnPurchaseFailed;
        PluginManager.OnPurchaseSuccess -= OnPurchaseSuccess;

        if (GUIPopUpLayer.Instance.GetTopPopup() is IAP_ScreenLoading)
        {
            GUIPopUpLayer.Instance.CloseActivePopUpInstant();
        }
    }

    private void OnPurchaseSuccess(eIAP_Item iapId)
    {
        PluginManager.OnPurchaseFailed -= OnPurchaseFailed;
        PluginManager.OnPurchaseSuccess -= OnPurchaseSuccess;

        if (GUIPopUpLayer.Instance.GetTopPopup() is IAP_ScreenLoading)
        {
            GUIPopUpLayer.Instance.CloseActivePopUpInstant();
        }
    }

    void OnDestroy()
    {
        PluginManager.OnPurchaseFailed -= OnPurchaseFailed;
        PluginManager.OnPurchaseSuccess -= OnPurchaseSuccess;
    }

    void OnApplicationPause(bool pause)
    {
        if (pause == false)
        {
            OnPurchaseFailed(string.Empty);
        }
    }
}
