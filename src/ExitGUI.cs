/*
 * Confirms quitting the game. Init must run first: it fills the localized labels, hooks both
 * buttons, dims the screen behind and makes the close button act as No. Yes disables itself and
 * quits after half a second. No, like close, asks the popup layer to close the active popup.
 */
using System;
using UnityEngine;
using System.Collections;

public class ExitGUI : GUIPopUp {
    public UIButton btn_yes;
    public UIButton btn_no;

    public SpriteText lbl_title;
    public SpriteText lbl_desc;
    public SpriteText lbl_no;
    public SpriteText lbl_yes;


    public void Init() {

        InitLabels();
        InitButtons();

        BlackGUIBehind();
        // Closing the popup takes the same path as pressing No.
        InitCloseButton( delegate {
            OnNo();        
        } );
    }

    
    void InitLabels() {
        lbl_title.SetGUITextColor( Util.HexToColor( "251601" ) );
        lbl_desc.SetGUITextColor( Util.HexToColor( "251601" ) );

        lbl_title.SetText( Localization.Localize( "EXIT_title" ) );
        lbl_desc.SetText( Localization.Localize( "EXIT_desc" ) );

        lbl_yes.SetText( Localization.Localize( "GENERAL_yes" ) );
        lbl_no.SetText( Localization.Localize( "GENERAL_no" ) );
    }

    void InitButtons() {
        btn_yes.SetInputDelegate( OnBtn_Yes_Input );
        btn_no.SetInputDelegate( OnBtn_No_Input );
    }

     // ================================================================================
    // Action Button Delegates
    // ================================================================================
    
    void OnBtn_Yes_Input( ref POINTER_INFO ptr ){
        switch( ptr.evt ){
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                // Both TAP and RELEASE reach here, so the release-enabled check decides whether
                // this event counts as a press.
                if( !( ptr.targetObj as UIButton ).IsReleaseEnabled )
                    return;

                // The coroutine runs on Gamelogic's instance, so it is not tied to this popup
                // object.
                Gamelogic.Instance.StartCoroutine( OnYes() );
            break;

        } // end switch
    }

    IEnumerator OnYes() {
        btn_yes.SetControlState( UIButton.CONTROL_STATE.DISABLED );
        yield return new WaitForSeconds( 0.5f ); // prevent multiple press so always exit always
        
        Application.Quit();
    }

    void OnBtn_No_Input( ref POINTER_INFO ptr ) {
        switch( ptr.evt ) {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if( !( ptr.targetObj as UIButton ).IsReleaseEnabled )
                    return;

                OnNo();
            break;            
        }
    }
        
    
    void OnNo() {
        // Started on Gamelogic's instance because the coroutine closes this popup, which would
        // otherwise be hosting its own closing.
        Gamelogic.Instance.StartCoroutine( GUIPopUpLayer.Instance.CloseActivePopUp() );
    }
    
    
}
