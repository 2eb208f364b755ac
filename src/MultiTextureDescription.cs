/*
 * Serializable catalogue entry that pairs a material with its texture name for each resolution, a
 * compression flag, and switches for the medium and low versions.
 */
using System;
using UnityEngine;
/// <summary>
/// a multi texture description entry
/// a material using the same textures more times with different resolutions
/// </summary>
[System.Serializable]
public class MultiTextureDescription
{
	public Material	material;
	public string	TextureHigh;
	public string	TextureLow;
	public string	TextureMed;
	public bool		Compressed;
	
	public bool		MediumTextureEnabled = true;
	public bool		LowTextureEnabled		= true;
}
