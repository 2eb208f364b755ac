using UnityEngine;

/// <summary>
/// The splash screen left from the start; it goes once the game is ready.
/// </summary>
public class Splash : MonoBehaviour
{
	public static Splash instance;

	void Awake()
	{
		instance = this;
	}

	public void ReadyToFaeOut()
	{
		Destroy(gameObject);
	}
}
