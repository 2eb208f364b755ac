/*
 * Describes one game object's kind, collision circle and optional hit effect. PlayParticle spawns
 * a copy of the particle system and parents it either to Froggy at particleLocalPos or to the
 * camera at this object's position plus that offset. It then hides the object when hideWithHit is
 * set. IngameMovingObject reads the type, radius and offset for its own distance test.
 */
using UnityEngine;

public class IngameObject : MonoBehaviour
{
	public enum Type
	{
		water = 0,
		lava = 1,
		star = 2,
		star_gold = 3,
		waterlily = 4,
		beachball = 5,
		bird = 6,
		faronk = 7,
		barrel = 8,
		akna = 9,
		bouy = 10,
		bubble = 11,
		chicken = 12,
		mystery_box = 13,
		mysterx_box_blue = 14,
		wingsuit = 15,
		surf = 16,
		magnet = 17,
		yacht = 18,
		lava_stone = 19,
		collection_box = 20,
		best_distance_marker = 21,
		mission_line_red = 22,
		mission_line_green = 23,
		vehicle = 24,
		seagull_sample = 25,
		icewall = 26,
		slowmo_trigger = 27,
		icecube = 28,
		seagull_trigger = 29,
                /// <summary>
                /// Given to moving objects that have no IngameObject.
                /// </summary>
                MAX = 30
	};

	public Type type = Type.water;

	public ParticleSystem particle;
	public Vector3 particleLocalPos = Vector3.zero;

	public bool hideWithHit = false;
	
	/// <summary>
	/// Squared by IngameMovingObject; 0 turns its distance test off.
	/// </summary>
	public float colliderRadius = 0;
	public Vector2 colliderOffset = Vector2.zero; // a gameobject és a collider közötti eltérés (x,y) míg pozíciók esetén (z)

	public bool isAttachedToFroggy = true;

	public void PlayParticle() {
		if(particle != null) {
			ParticleSystem fp = Instantiate(particle) as ParticleSystem;

			if(isAttachedToFroggy) {
				fp.transform.parent = Gamelogic.Instance.Froggy.transform;
				fp.transform.localPosition = particleLocalPos;
			}else {
				fp.transform.parent = Camera.main.transform;
				fp.transform.position = particleLocalPos + transform.position;
			}
			
			fp.Play(true);
		}
		if(hideWithHit) {
			gameObject.SetActive(false);
		}
	}
}
