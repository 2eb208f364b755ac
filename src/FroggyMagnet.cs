/*
 * While the player's magnet is active, marks this moving object as magnetised once it comes close
 * enough, and reports a collected star.
 */
using UnityEngine;



public class FroggyMagnet : MonoBehaviour
{
	private IngameMovingObject imo;

	void Awake()
	{
		imo = GetComponent<IngameMovingObject>();

	}


	// Update is called once per frame
	void Update()
	{
		if(Gamelogic.Instance.Froggy == null || !Gamelogic.Instance.Froggy.isMagnetInUse() || imo.isInMagnet)
		{
			return;
		}



		Vector3 objPos = transform.position;

		// This is the squared distance, so the test against 40000 means within 200 units without
		// taking a square root. Once isInMagnet is set, the early return skips this object.
		float dist2 = Mathf.Pow(objPos.x - Gamelogic.Instance.Froggy.GetPosX(), 2) + Mathf.Pow(objPos.y - Gamelogic.Instance.Froggy.GetPosY(), 2);

		if(dist2 <= 40000)
		{
			imo.isInMagnet = true;
			
			Gamelogic.GameMode.OnStarCollected();
		}
	}
}
