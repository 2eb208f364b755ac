/*
 * Extends the EZ GUI button so that each input event first sets the UI manager's ray state and
 * then runs the normal button handling. Deleted buttons ignore input entirely, while disabled or
 * hidden ones go straight to the base handling without the ray change. With repeat on, the ray is
 * Constant while the control is ACTIVE and Inactive otherwise. With repeat off, only the event
 * matching whenToInvoke sets it to Momentary, and other events leave it unchanged. Two static
 * helpers build a new GameObject holding the button.
 */
using UnityEngine;

/// <summary>
/// Action buttons are a special type of UIButton:
/// Action Buttons=
/// 	have its own input function. While repeat is on, the ray stays active only
/// 	as long as the button is active; otherwise the ray is made momentary on the
/// 	event given by whenToInvoke.
/// 	
/// </summary>
/// 
[AddComponentMenu("EZ GUI/Controls/Action Button")]
public class UIActionBtn : UIButton {
	  
	/// <summary>
    /// keeps everything the same except for the OnInput function
    /// it will implement a variation of the base's OnInput
    /// </summary>
    /// <param name="ptr"></param>
    public override void OnInput( ref POINTER_INFO ptr ) {
        // bail if we've been deleted
		if ( deleted ) return;

		// if disabled, we just forward the press actions to base version of ptr and get out
		if ( !m_controlIsEnabled || IsHidden() ) {
			// Disabled or hidden buttons leave RayActive as it was.
			base.OnInput( ref ptr );
			return;
		}
        
        // Normally, the button allows only a user input at a time
        // However, if repeat is on, user input is ignored and the input doesn't shift in the time gaps of repeats.
		if ( repeat )
			UIManager.instance.RayActive = controlState == CONTROL_STATE.ACTIVE ? 
                        UIManager.RAY_ACTIVE_STATE.Constant : UIManager.RAY_ACTIVE_STATE.Inactive; // do not take any button
        
        else if( ptr.evt == whenToInvoke ) 
            UIManager.instance.RayActive = UIManager.RAY_ACTIVE_STATE.Momentary;
		
        // Forward ptr input function to base
		base.OnInput( ref ptr );
        
    }


    // Begin constructor helpers -----------------------------------------------------

    // these can be used to easily create a new button

    /// <summary>
    /// Create the specified empty gameObject with Action Button component attached
    /// </summary>
    /// <param name="name">gameObject name</param>
    /// <param name="pos">position of the gameObject</param>
    /// <returns>the gameObject reference</returns>
    public static UIActionBtn Create(string name, Vector3 pos)
    {
        GameObject go = new GameObject(name);
        go.transform.position = pos;
        // Returns the added component, not the GameObject; the name and position are set before
        // the component is attached.
        return (UIActionBtn)go.AddComponent(typeof(UIActionBtn));
    }
    
    /// <summary>
    /// Create the specified empty gameObject with Action Button component attached
    /// Also specifies a rotation value
    /// </summary>
    /// <param name="name">gameObject name</param>
    /// <param name="pos">position of the gameObject</param>
    /// <param name="rotation">rotation for the gameObject</param>
    /// <returns>the gameObject reference</returns>
    public static UIActionBtn Create(string name, Vector3 pos, Quaternion rotation)
    {
        GameObject go = new GameObject(name);
        go.transform.position = pos;
        // Same as the two-argument helper, but it also sets the rotation before the component is
        // added.
        go.transform.rotation = rotation;
        return (UIActionBtn)go.AddComponent(typeof(UIActionBtn));
    }    // End constructor helpers -----------------------------------------------------
}
