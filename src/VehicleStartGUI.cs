/*
 * Short splash telling which ride starts. Frog shows it at time scale 0.1 and waits for it before
 * going back to normal speed, so Init closes the popup itself once timeToDestroy seconds of scaled
 * time have passed (0.2 at scale 0.1 is two real seconds).
 */
using UnityEngine;
using System.Collections;

public class VehicleStartGUI : GUIPopUp
{
	public enum eType
	{
		joyRide,
		surf
	}
	
	public SpriteText lbl_vehicle;
	public PackedSprite ps_joyride;
	public PackedSprite ps_surf;
	
	public IEnumerator Init (eType type, float timeToDestroy)
	{
		ps_joyride.gameObject.SetActive(type == eType.joyRide);
		ps_surf.gameObject.SetActive(type == eType.surf);
		lbl_vehicle.SetText(Localization.Localize(type == eType.joyRide ? "VEHICLESTART_joyride" : "VEHICLESTART_surf"));
		
		yield return new WaitForSeconds(timeToDestroy);
		
		// A popup opened above it (the pause) closes first; one that closed this popup already
		// leaves nothing to do.
		while (this != null && GUIPopUpLayer.Instance.GetTopPopup() != this)
		{
			yield return null;
		}
		if (this != null)
		{
			yield return Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.CloseActivePopUp());
		}
	}
}
