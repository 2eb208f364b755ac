/*
 * Numeric badge that hides itself by pushing its sprites to z 10000 and shows them by moving them
 * to negative z. Count 0 hides everything. One-digit counts use the single sprite, and counts of
 * 10 or more use the double one. For 12, the double sprite shows with the label "12" after the
 * white colour code.
 */
using UnityEngine;


public class NotificationButton : MonoBehaviour {
	
	public PackedSprite ps_notification_single;
	public PackedSprite ps_notification_double;
	public SpriteText lbl_notification;
	
	
	public void SetNotification(int count){
		if (count == 0){
			ps_notification_double.transform.localPosition = new Vector3(0,0,10000);
			ps_notification_single.transform.localPosition = new Vector3(0,0,10000);
			lbl_notification.transform.localPosition = new Vector3(0,0,10000);
			return;
		} else {
			if (count<10){
				ps_notification_double.transform.localPosition = new Vector3(0,0,10000);
				ps_notification_single.transform.localPosition = new Vector3(0,0,-1);
			} else {
				ps_notification_double.transform.localPosition = new Vector3(0,0,-1);
				ps_notification_single.transform.localPosition = new Vector3(0,0,10000);
			}
			lbl_notification.transform.localPosition = new Vector3(0,0,-2);
			lbl_notification.SetText(Smile.FONT_COLOR_WHITE + ""+count);
		}
	
	}

}
