using UnityEngine;

/// <summary>
/// The touch effect, whose look follows the world: of its children only the one named after the
/// current theme type is active.
/// </summary>
public class CursorEffects : MonoBehaviour
{
	public static CursorEffects Instance;

	void Awake()
	{
		Instance = this;
	}

	public void SetTheme(IngameTheme.eIngameThemeType type)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform effect = transform.GetChild(i);
			effect.gameObject.SetActive(effect.name == type.ToString());
		}
	}
}
