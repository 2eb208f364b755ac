using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Carries the frog's imported skeleton, atlas and state data on the scene object "LoadedData".
/// Empty data gives a frog without bones that still plays: every animation ends at once.
/// </summary>
public class XMLHolder : MonoBehaviour
{
	public SkeletonData skeletonData = new SkeletonData();
	public ListedDictionary<string, TextureAtlas> atlases = new ListedDictionary<string, TextureAtlas>();
	public List<FroggyObjectTriad> triads = new List<FroggyObjectTriad>();
	public DataStateDictionary dataStates = new DataStateDictionary();
}
