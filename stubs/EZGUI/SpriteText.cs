// Stands in for EZ GUI's SpriteText (with the project's SetText/GetText/SetGUITextColor/GetNumberOfLines/clip additions) and SpriteFont.
using System.Text.RegularExpressions;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	const float CharWidth = 0.5f;

	public string text = "";
	public Color color = Color.white;
	public float characterSize = 20f;
	public float maxWidth;
	public float maxHeight;
	public Vector3 topClipPosition;
	public Vector3 bottomClipPosition;

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}

	public void SetText(string t)
	{
		Text = t;
	}

	public string GetText()
	{
		return text;
	}

	public void SetGUITextColor(Color c)
	{
		color = c;
	}

	public void SetCharacterSize(float size)
	{
		characterSize = size;
	}

	public string PlainText
	{
		get { return Regex.Replace(text, @"\[#[0-9A-Fa-f]{6}\]", ""); }
	}

	public int GetNumberOfLines()
	{
		string plain = PlainText;
		if (plain.Length == 0) return 0;
		int lines = 0;
		// Wrapping at maxWidth takes every character as half the character size wide, whereas EZ
		// GUI's SpriteText wraps by each glyph's width in the font.
		int perLine = maxWidth > 0f ? Mathf.Max(1, (int)(maxWidth / (characterSize * CharWidth))) : int.MaxValue;
		foreach (string line in plain.Split('\n'))
		{
			lines++;
			int used = 0;
			foreach (string word in line.Split(' '))
			{
				int len = used == 0 ? word.Length : used + 1 + word.Length;
				if (used > 0 && len > perLine)
				{
					lines++;
					len = word.Length;
				}
				for (; len > perLine; len -= perLine) lines++;
				used = len;
			}
		}
		if (maxHeight > 0f) lines = Mathf.Min(lines, Mathf.Max(1, (int)(maxHeight / characterSize)));
		return lines;
	}
}

public class SpriteFont
{
	public TextAsset fontDef;

	public SpriteFont(TextAsset def)
	{
		fontDef = def;
	}
}
