/// <summary>
/// Fullscreen ad placements passed to ShowFullscreenAd in the plugin interface.
/// </summary>
public enum ePlacement {
    advert_cb,
    results_advert_cb
}
