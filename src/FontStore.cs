using UnityEngine;

public static class FontStore
{
	private static SpriteFont[] fonts = new SpriteFont[0];
	
	public static SpriteFont GetFont(TextAsset fontDef)
	{
		if(fontDef == null)
		{
			return null;
		}
		
		for(int i = 0; i < fonts.Length; i++)
		{
			if(fonts[i].fontDef == fontDef)
			{
				#if !UNITY_APPLICATION
				if(!Application.isPlaying)
				{
					//if not playing you need to load the font again because of changes in the atlases
					fonts[i] = new SpriteFont(fontDef);
				}
				#endif
				return fonts[i];
			}
		}
		SpriteFont fontObj = new SpriteFont(fontDef);
		AddFont(fontObj);
		return fontObj;
	}
	
	private static void AddFont(SpriteFont f)
	{
		SpriteFont[] newArray = new SpriteFont[fonts.Length + 1];
		fonts.CopyTo(newArray, 0);	
		newArray[fonts.Length] = f;		
		fonts = newArray;
	}
}
