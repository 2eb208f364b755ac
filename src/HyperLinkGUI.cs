/*
 * Builds one link row of the About list. Init stores the link and its alias, shows the alias in
 * lbl_text, sizes the button to the wrapped text and hooks up the button's input. A tap or release
 * on an enabled button then opens the stored link through Application.OpenURL. Init must run
 * before any input arrives, since the handler reads _link.
 */
using UnityEngine;

public class HyperLinkGUI : MonoBehaviour
{
	public UIButton btn_link;
	public SpriteText lbl_text;

	private string _link;
	private string _alias;

	public void Init(string link, string alias)
	{
		this._link = link;
		this._alias = alias;

		InitLabels();
		InitButtons();
	}

	/// <summary>
	/// Inits the labels.
	/// </summary>
	private void InitLabels()
	{
		lbl_text.topClipPosition = new Vector3(0f, 250f, 0f);
		lbl_text.bottomClipPosition = new Vector3(0f, -180f, 0f);
		lbl_text.SetText(this._alias);
		
		if (lbl_text.GetNumberOfLines() > 0)
		{
			// The button keeps its width and gets a height of 50 per line; for example, 2 lines
			// give 100.
			btn_link.SetSize(btn_link.width, lbl_text.GetNumberOfLines() * 50);
		}
		else
		{
			// A label with no lines still gets a button 50 high.
			btn_link.SetSize(btn_link.width, 50);
		}
	}
	
	/// <summary>
	/// Inits the buttons.
	/// </summary>
	private void InitButtons()
	{
		btn_link.SetInputDelegate(OnBtn_Link_Input);
	}

	/// <summary>
	/// Raises the btn link input event.
	/// </summary>
	/// <param name="ptr">Ptr.</param>
	private void OnBtn_Link_Input(ref POINTER_INFO ptr)
	{
		switch(ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.TAP:
		case POINTER_INFO.INPUT_EVENT.RELEASE:
			// When the target button's release is disabled, the event is ignored and the link is
			// not opened.
			if (((UIButton)ptr.targetObj).IsReleaseEnabled == false)
			{
				break;
			}

			// Opens the link exactly as it was passed to Init.
			Application.OpenURL(this._link);
			
			break;
		}
	}
}
