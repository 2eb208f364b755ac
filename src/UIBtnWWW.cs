/*
 * A button that runs its normal handling and then, when the invoke event arrives, opens its URL.
 * The open is scheduled by name with Invoke after delay seconds. Connectivity is checked only when
 * DoURL runs, so a press while offline does nothing beyond the base behavior. Copy also carries
 * the URL across when the source is the same type.
 */
using UnityEngine;

/// <summary>
/// This is a special button that will check for internet connection 
/// if internet is enabled, set and launch the URL
/// if internet is disabled, it will just do the default button function
/// </summary>
[AddComponentMenu("EZ GUI/Controls/Weblink Button")]
public class UIBtnWWW : UIButton {
    /// <summary>
    /// Passed as is to Application.OpenURL; nothing here checks its form.
    /// </summary>
    public string URL;      // the URL that this button will point to
	
	
	
    /// <summary>
    /// Go to the URL and 
    /// Handles the pointer events.  See UIButton for details
    /// </summary>
    /// <param name="ptr">the pointer info of the input event</param>
	public override void OnInput( ref POINTER_INFO ptr ) {
        // bail if we've been deleted
		if ( deleted ) return;
				
		// Base handling runs first and for every event, even when the button is disabled or
		// hidden.
		base.OnInput( ref ptr );    // handle base functions

        // if disabled, or hidden, we're done.
		if ( !m_controlIsEnabled || IsHidden() ) return;
		
        // check what kind of inputs 
		if ( ptr.evt == whenToInvoke ) 
            Invoke( "DoURL" , delay ); // will launch the URL from within a delay
    }   // end OnInput

    /// <summary>
    /// Does the actual URL envoking
    /// </summary>
    protected void DoURL() {
        // Checked at call time, so a connection lost during the delay stops the open.
        if( Application.internetReachability != NetworkReachability.NotReachable  ) {
            Application.OpenURL( URL );
        }
    }
	
	// copy across.  The clone might be a UI button, or a SpriteRoot.
	public override void Copy( SpriteRoot s ) {
		// Delegates with all flags, so the URL is copied along with every base setting.
		Copy( s , ControlCopyFlags.All );		// just do all if no flags specified
	}
	
	public override void Copy( SpriteRoot s, ControlCopyFlags flags ) {
		base.Copy( s, flags );
		
		// copy if it's a UIBtnWWW
		if (!(s is UIBtnWWW)) return;
		UIBtnWWW btn = (UIBtnWWW)s;
		
		// copy the button settings, if requested
		if ((flags & ControlCopyFlags.Settings) == ControlCopyFlags.Settings) {
			// Only copied when the flags include every bit of Settings; a source of another type
			// gets just the base copy.
			URL = btn.URL;
		}

	}


            // Begin constructor helpers -----------------------------------------------------
    
    // these can be used to easily create a new button
    
    public static UIBtnWWW Create(string name, Vector3 pos) {
        GameObject go = new GameObject(name);
        go.transform.position = pos;
        return (UIBtnWWW)go.AddComponent(typeof(UIBtnWWW));
    }
    public static UIBtnWWW Create(string name, Vector3 pos, Quaternion rotation) {
        GameObject go = new GameObject(name);
        go.transform.position = pos;
        go.transform.rotation = rotation;
        return (UIBtnWWW)go.AddComponent(typeof(UIBtnWWW));
    }    // End constructor helpers -----------------------------------------------------
}
