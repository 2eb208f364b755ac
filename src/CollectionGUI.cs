/*
 * Collection popup: Init sets the title and fills each slot from
 * Gamelogic.Instance.collectionItems by index. Start stretches the background button to the
 * screen, pins the back button near the bottom-left corner and tracks the screen view. Both the
 * back button and the close button run BackToMainMenu.
 */
using UnityEngine;
using System.Collections;

public class CollectionGUI : GUIPopUp
{
    public UIButton btn_bgr;
    public GameObject collectibleContainer;
    public CollectibleGUI[] collectibles;
    public UIButton btn_back;
    	
    public SpriteText lbl_title;	
	static int debug_collection_index_counter = 0;
	
    void Start ()
    {
        btn_bgr.SetSize(GfxSettings.Instance().GetScreenWidth(),GfxSettings.Instance().GetScreenHeight());
        
        btn_back.SetInputDelegate(OnBtn_Back);
        
        // Ipad
        positionIOS();

        PluginManager.Instance.TrackEvent(eEvent.Collection_Screen);
    }
    
    public void Init()
    {
        InitLablels();
        InitPictures();

        BlockGUIBehind();
        InitCloseButton(() => {Gamelogic.Instance.StartCoroutine(BackToMainMenu());} );
    }
        
     void InitLablels()
    {
        lbl_title.SetGUITextColor(Smile.COLOR_GENERAL);
        lbl_title.SetText(Localization.Localize("COLLECTION_collectibles"));
    }
    
    void InitPictures()
    {
        // Expects collectionItems to have at least as many entries as collectibles; slot n shows
        // item n, and its picture is hidden while the count is zero.
        for (int n = 0; n < collectibles.Length; n++)
        {
            collectibles[n].SetCount(Gamelogic.Instance.collectionItems[n].count);
            if (Gamelogic.Instance.collectionItems[n].count > 0)
                collectibles[n].ShowPicture(true);
            else
                collectibles[n].ShowPicture(false);
        }
    }
    
    void positionIOS()
	{
		float screenWidthHalf = GfxSettings.Instance().GetScreenWidth()/2f;
        float screenHeightHalf = GfxSettings.Instance().GetScreenHeight()/2f;
		
		// Measured from the screen centre, this puts the button 70 units right of the left edge
		// and 60 up from the bottom.
		btn_back.transform.localPosition = new Vector3(-screenWidthHalf+70,-screenHeightHalf+60,-20);
	}
    
    void OnBtn_Back(ref POINTER_INFO ptr)
    {        
        switch( ptr.evt )
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if( ((UIButton)ptr.targetObj).IsReleaseEnabled == false )
                    return;
				// Only the back button sets this flag; the close button path skips it.
				HUD.isClearedMainMenu = true;
                Gamelogic.Instance.StartCoroutine(BackToMainMenu());
            break;
        }
    }
    
    IEnumerator BackToMainMenu()
    {
        Time.timeScale = 1; // make game go on to allow the sounds to cease
        // Waits for the popup to close before starting the launcher beeps, whose handle is kept on
        // the game mode.
        yield return Gamelogic.Instance.StartCoroutine (GUIPopUpLayer.Instance.CloseActivePopUp());
        Gamelogic.GameMode.laucherBeepSound = SoundManager.Instance.Play(SoundManager.SoundClips.launcher_beeps, 0);
    }   
}
