/// <summary>
/// In-app purchase item identifiers for PurchaseIAP_Item; max equals 6, the item count.
/// </summary>
public enum eIAP_Item {
    smallPack,
    normalPack,
    bigPack,
    giantPack,
    facebook,
    watchVideo,
    max
}
