/*
 * Holds the shared catalogue of multi-resolution texture descriptions and a resolution level
 * derived from the screen size. Instance finds or loads the single component on first use and sets
 * its level; Awake also registers itself and recomputes the level.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiTextureDict : MonoBehaviour 
{
	public enum TextureResLevel
	{
		undefined	= 0	,
		low			= 1	,
		med			= 2	,
		high		= 3	,	
	}
	
	public const string Path = "Assets/Resources/Textures/Multi/MultiTextureDict.prefab";	
	
	public Shader SeparateAlphaShader;
	public List<MultiTextureDescription> list;	
	public List<string> originalTextures;	
	public List<string> buildTextures;	
	public TextureResLevel CurrentTextureResLevel = TextureResLevel.med;

	private static MultiTextureDict instance = null;
	
	public void Awake()
	{
		instance = this;
		
		//WARNING will be called more than once when starting game with new scene
		initResLevel();
	}
	
	public static MultiTextureDict Instance 
	{
		get 
		{ 
			// Looks first for a scene object named MultiTextureDict and otherwise loads the prefab
			// from Resources; either way the level is recomputed once.
			if(instance==null)
 			{
 				GameObject go = GameObject.Find("MultiTextureDict");
 				if(go != null)
 				{
 					instance = go.GetComponent<MultiTextureDict>();
 				}
 				else
 				{
	 				instance        = (Resources.Load("Textures/Multi/" + "MultiTextureDict") as GameObject).GetComponent<MultiTextureDict>();
 				}
				instance.initResLevel();
 			}
			return instance;
		}
	}
	
	private void initResLevel()
	{
		// One side must be at least 1024 and the other at least 600: 1024x600 is med, 800x800 is
		// low.
		if((Screen.width >= 600  && Screen.height >= 1024) || (Screen.width >= 1024 && Screen.height >= 600))
		{
			CurrentTextureResLevel = TextureResLevel.med;			
		}
		else
		{
			CurrentTextureResLevel = TextureResLevel.low;			
		}
	}
}
