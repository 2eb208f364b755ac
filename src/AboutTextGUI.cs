/*
 * Sets up one text row of the About list. Init stores the string, and then InitLabels shows it in
 * lbl_text and resizes the row's PackedSprite so that the row's height follows the number of
 * wrapped lines.
 */
using UnityEngine;

public class AboutTextGUI : MonoBehaviour
{
	public SpriteText lbl_text;

	private string _text;

	public void Init(string text)
	{
		this._text = text;

		InitLabels();
		InitButtons();
	}

	/// <summary>
	/// Inits the labels.
	/// </summary>
	private void InitLabels()
	{
		// Same clip bounds as the label in HyperLinkGUI.
		lbl_text.topClipPosition = new Vector3(0f, 250f, 0f);
		lbl_text.bottomClipPosition = new Vector3(0f, -180f, 0f);
		lbl_text.SetText(this._text);
		
		if (lbl_text.GetNumberOfLines() > 0)
		{
			// The height is 40 per line; for example, 3 lines give 120, and a width of 0 is passed
			// as given.
			gameObject.GetComponent<PackedSprite>().SetSize(0f, lbl_text.GetNumberOfLines() * 40);
		}
		else
		{
			// A label with no lines still gets a row 20 high.
			gameObject.GetComponent<PackedSprite>().SetSize(0f, 20f);
		}
	}
	
	/// <summary>
	/// Inits the buttons.
	/// </summary>
	private void InitButtons()
	{
		
	}
}
