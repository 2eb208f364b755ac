using System;

/// <summary>
/// The frog's data states by name.
/// </summary>
[Serializable]
public class ListedDictionary7 : ListedDictionary<string, FroggyObjectDataState>
{
}
