/*
 * "Mission completed" banner. The HUD parks it above the top edge; Show drops it into view with
 * the text given to ReInit, and it hides itself after SHOW_TIME seconds of real time, so slow
 * motion does not hold it on screen.
 */
using UnityEngine;
using System.Collections;

public class MissionCompleteGUI : MonoBehaviour
{
	private const float SHOW_TIME = 3f;
	/// <summary>
	/// How far Show moves the banner down from where it is at Init.
	/// </summary>
	private const float BANNER_DROP = 100f;
	
	public PackedSprite ps_bgr;
	public SpriteText lbl_mission_complete;
	public SpriteText lbl_mission;
	
	float hiddenY;
	
	public void Init ()
	{
		hiddenY = transform.localPosition.y;
		lbl_mission_complete.SetText(Localization.Localize("MISSIONCOMPLETE_title"));
		SetVisible(false);
	}
	
	public void ReInit (string text)
	{
		lbl_mission.SetText(text);
	}
	
	/// <summary>
	/// A second Show while the banner is up restarts its time.
	/// </summary>
	public void Show ()
	{
		SetVisible(true);
		StopCoroutine("HideAfterShowTime");
		StartCoroutine("HideAfterShowTime");
	}
	
	IEnumerator HideAfterShowTime ()
	{
		float hideTime = Time.realtimeSinceStartup + SHOW_TIME;
		while (Time.realtimeSinceStartup < hideTime)
		{
			yield return null;
		}
		SetVisible(false);
	}
	
	void SetVisible (bool visible)
	{
		transform.localPosition = new Vector3(transform.localPosition.x, visible ? hiddenY - BANNER_DROP : hiddenY, transform.localPosition.z);
		ps_bgr.gameObject.SetActive(visible);
		lbl_mission_complete.gameObject.SetActive(visible);
		lbl_mission.gameObject.SetActive(visible);
	}
}
