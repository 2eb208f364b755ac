using System;
using UnityEngine;

/// <summary>
/// One collectible of the collection. The count is saved by User under "Collection_" + ID.
/// </summary>
[Serializable]
public class CollectionItem
{
	public int ID;
	public int count;
	public Texture texture;
}
