using UnityEngine;

/// <summary>
/// Icon prefab of an upgrade card; type tells which upgrade it shows.
/// </summary>
public class UpgradeIcon : MonoBehaviour
{
	public Upgrade.Type type;
}
