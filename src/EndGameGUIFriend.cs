/*
 * Fills one friend row on the end-of-game screen: Init stores a name and score, then sets both
 * labels' color, clip bounds and text, and resizes the row's PackedSprite.
 */
using UnityEngine;

public class EndGameGUIFriend : MonoBehaviour {

    public SpriteText lbl_name;
    public SpriteText lbl_score;

    private string _name;
    private int _score;

    public void Init( string name , int score ) {
        _name = name;
        _score = score;

        InitLabels();
    }

    void InitLabels() {

		

        lbl_name.SetGUITextColor( Smile.COLOR_GENERAL );
		lbl_name.topClipPosition = new Vector3( 0 , 160 , 0 );
		lbl_name.bottomClipPosition = new Vector3( 0 , -60 , 0 );
		
		lbl_score.topClipPosition = new Vector3( 0 , 160 , 0 );
		lbl_score.bottomClipPosition = new Vector3( 0 , -60 , 0 );

        lbl_name.SetText( _name ); 
        // A score of 120 shows as the end-game base color prefix followed by "120 M".
        lbl_score.SetText(  Smile.FONT_COLOR_ENDGAME_BASE +""+ _score+" M" );

        GetComponent<PackedSprite>().SetSize(0 , 25 );
    }

}
