/*
 * Drives a ragdolled frog. It picks random face animations, applies explosion impulses capped in
 * strength, and shows a star effect for a set number of seconds.
 */
using UnityEngine;

public class FroggyRagdoll : MonoBehaviour {
	
	public PackedSprite head;
	public PackedSprite eyes;
	
	private Rigidbody[] bodies;
	
	public PackedSprite ps_stars;
	private float remainingStarTime;
	private bool isStarActive;
	
	public FroggyRagdoll()
	{
	}
	
	public void Start()
	{
		// GetComponentsInChildren includes this object's own Rigidbody, so the root also gets the
		// weaker child force in AddForce.
		bodies = GetComponentsInChildren<Rigidbody>();

		remainingStarTime = 0;
		isStarActive = false;
		if(ps_stars != null)
			ps_stars.gameObject.SetActive(false);
	}
	
	void Update()
	{
		if (ps_stars != null) {

			// ShowStars sets the timer. While it is positive, the stars are shown and the timer
			// counts down by the frame time; once it runs out, they are hidden.
			if (remainingStarTime > 0) {
				if(isStarActive == false) {
					isStarActive = true;
					ps_stars.gameObject.SetActive(true);
				}
					
				remainingStarTime -= Time.deltaTime;
			} else if (isStarActive || ps_stars.gameObject.active) {
				isStarActive = false;
				ps_stars.gameObject.SetActive(false);
			}
		}
	}
	
	public void RandomFace(bool happy)
	{
		if (happy)
		{
			// Integer Random.Range excludes its upper bound. Happy faces use eye animations 0–2
			// and head 0–3; unhappy faces use eyes 3–7 and head 4–6.
			eyes.PlayAnim(Random.Range(0, 3));
			head.PlayAnim(Random.Range(0, 4));
		}
		else {
			eyes.PlayAnim(Random.Range(3, 8));
			head.PlayAnim(Random.Range(4, 7));
		}
	}

	public void AddForce(float force, Vector3 pos, float rad, float r)
	{
		if (rigidbody == null)
			return;
		
		// The force is capped at 500000. Child bodies get a fifth of it, so the cap gives them
		// 100000, applied in the default force mode.
		if (force > 500000)
			force = 500000;

		rigidbody.AddExplosionForce(force, pos, rad, r, ForceMode.Impulse);

		if (bodies != null) {
			foreach (Rigidbody rb in bodies) {
				rb.AddExplosionForce (force / 5, pos, rad, r);
			}
		}
	}
	
	public void ShowStars(float time)
	{
		remainingStarTime = time;
	}
}
