using System;

/// <summary>
/// The frog's data states by name.
/// </summary>
[Serializable]
public class DataStateDictionary : ListedDictionary<string, FroggyObjectDataState>
{
}
