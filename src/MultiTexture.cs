/*
 * Swaps a renderer's shared material texture for the high, medium or low version named in
 * Textures, loaded from Resources under multiResourcesPath. Awake sets the static CurrentResLevel
 * once from the screen size, then LoadTexture picks a name with GetTextureName and assigns it to
 * the shared material, so every renderer using that material sees the swap.
 */
using UnityEngine;

public class MultiTexture : MonoBehaviour 
{
	public const string multiResourcesPath = "Textures/Multi/";

	//[0] high texture
	//[1] medium texture
	//[2] low texture
	public string[] Textures;			

	/// <summary>
	/// Shared by all instances, so only the first Awake computes it; initResLevel only ever sets
	/// med or low, never high.
	/// </summary>
	public static MultiTextureDict.TextureResLevel CurrentResLevel = MultiTextureDict.TextureResLevel.undefined; 
	
	void Awake () 
	{
		if(CurrentResLevel == MultiTextureDict.TextureResLevel.undefined)
		{
			initResLevel();
		}				
			
		LoadTexture(renderer);		
	}
	
	public void LoadTexture(Renderer r)
	{
		if (r != null && r.sharedMaterial != null && r.sharedMaterial.mainTexture != null)
		{						
			// A texture whose name starts with multitexture is replaced without unloading; any
			// other texture is replaced only when its name differs from the chosen one, and is
			// then unloaded.
			if(IsMultitexture(r.sharedMaterial.mainTexture.name))
			{
				string textureName = GetTextureName(CurrentResLevel);
				if(textureName != string.Empty)
				{
					LoadTexture(textureName, r);
				}	
			}
			else
			{
				string textureName = GetTextureName(CurrentResLevel);
				if(textureName != string.Empty && r.sharedMaterial.mainTexture.name != textureName)
				{
					Debug.Log("kaka volt " + r.gameObject.name);
					Texture oldTexture = r.sharedMaterial.mainTexture;
					
					LoadTexture(textureName, r);
					
					Resources.UnloadAsset(oldTexture);
				}
			}
		}		
	}

	public void LoadTexture(string textureName, Renderer r)
	{
		r.sharedMaterial.mainTexture = Resources.Load(multiResourcesPath + textureName) as Texture;	
	}

	public string GetTextureName(MultiTextureDict.TextureResLevel resLevel)
	{
		string textureName = string.Empty;
		// Each level falls back to the next higher non-empty name: with Textures {"h", "", ""},
		// low resolves to "h". For undefined no case matches, so string.Empty is returned and
		// callers load nothing.
		switch(resLevel)
		{
		case MultiTextureDict.TextureResLevel.low:
			
			if(Textures[2] != string.Empty)
			{
				textureName = Textures[2];	
			}
			else if(Textures[1] != string.Empty)
			{
				textureName = Textures[1];
			}
			else
			{
				textureName = Textures[0];
			}		
			
			break;
		case MultiTextureDict.TextureResLevel.med:
			if(Textures[1] != string.Empty)
			{
				textureName = Textures[1];
			}
			else
			{
				textureName = Textures[0];
			}
			
			break;
		case MultiTextureDict.TextureResLevel.high:
			
			//we always expect to have here the 'high' textures
			textureName = Textures[0];
			
			break;
		}	
		return textureName;
	}

	public static bool IsMultitexture(string textureName)
	{
		return (textureName.Length>12 && textureName.Substring(0,12) == "multitexture")?true:false;
	}
	
	private void initResLevel()
	{
		// Either side reaching 800 gives med: 1280x720 is med, 480x320 is low.
		if(Screen.width >= 800 || Screen.height >= 800)
		{
			CurrentResLevel = MultiTextureDict.TextureResLevel.med;			
		}
		else
		{
			CurrentResLevel = MultiTextureDict.TextureResLevel.low;			
		}		
		
		Debug.Log("Texture resolution initalized: " + CurrentResLevel);
	}
}
