using System;
using System.Collections.Generic;

/// <summary>
/// Dictionary kept as two parallel lists, so that it can be stored with the scene data.
/// </summary>
[Serializable]
public class ListedDictionary<TKey, TValue>
{
	public List<TKey> keys = new List<TKey>();
	public List<TValue> values = new List<TValue>();

	public void Clear()
	{
		keys.Clear();
		values.Clear();
	}

	public bool ContainsKey(TKey key)
	{
		return keys.Contains(key);
	}

	public TValue Get(TKey key)
	{
		return values[keys.IndexOf(key)];
	}
}
