/*
 * Builds a horizontal row of cards, one per package, cloning the facebook, watch-video or generic
 * cash card template according to the package ID. Init destroys the cards from any earlier call
 * before cloning, so calling it again replaces the row. ReInit refreshes the card labels, and
 * SetEZGUIImmune moves the background and the card labels to the "EZGUI Immune" layer.
 */
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Heatsaver;
using Assets.Scripts.Heatsaver.Factories;
using UnityEngine;

public class IAP_ScreenEmb : MonoBehaviour
{
    public UIButton btn_bgr;

    public IAP_ScreenItem i_card_Facebook;

    public IAP_ScreenItem i_card_WatchVideo;

    public IAP_ScreenItem i_card_Cash;

    public IAP_ScreenItem i_card_Upgrade;

    private List<IAPPackage> _iapPackages;

    public UIListItemContainer listItemContainer;

    private List<IAP_ScreenItem> upgradeCardList = new List<IAP_ScreenItem>();

    public void Init(List<IAPPackage> iapPackages)
    {
        positionIOS();
        _iapPackages = iapPackages;

        foreach (IAP_ScreenItem card in upgradeCardList)
        {
            Destroy(card.gameObject);
        }
        upgradeCardList.Clear();

        if (iapPackages != null)
        {
            for (int i = 0; i < iapPackages.Count; i++)
            {
                IAP_ScreenItem card = null;
                switch (iapPackages[i].ID)
                {
                    case eIAP_Item.facebook:
                        card = Instantiate(i_card_Facebook) as IAP_ScreenItem;
                        break;
                    case eIAP_Item.watchVideo:
                        card = Instantiate(i_card_WatchVideo) as IAP_ScreenItem;
                        break;
                    default:
                        // Every ID other than the two free ones, including all the paid packs,
                        // gets the generic cash card.
                        card = Instantiate(i_card_Cash) as IAP_ScreenItem;
                        break;
                }

                card.Init(iapPackages[i]);
                listItemContainer.MakeChild(card.gameObject);
                // Cards sit 215 apart starting at x -215: index 0 is at -215, index 1 at 0 and
                // index 2 at 215, so a sixth card lands at 860.
                float startPos = -215;
                float incrementPos = 215;
                float uprPos = 0;
                card.transform.localPosition = new Vector3((startPos + i * incrementPos), uprPos, -0.01f);
                upgradeCardList.Add(card);
            }
        }
    }

    public void ReInit()
    {
        if (upgradeCardList != null)
        {
            foreach (IAP_ScreenItem card in upgradeCardList)
            {
                if (card != null)
                {
                    card.ReInit();
                }
            }
        }
    }

    public void SetEZGUIImmune()
    {
        btn_bgr.gameObject.layer = LayerMask.NameToLayer("EZGUI Immune");
        if (upgradeCardList != null)
        {
            foreach (IAP_ScreenItem card in upgradeCardList)
            {
                if (card != null)
                {
                    card.SetEZGUIImmune();
                }
            }
        }
    }

    private void positionIOS()
    {
        // The background size is fixed at 650 by 640 regardless of screen size.
        btn_bgr.SetSize(650, 640);
    }
}
