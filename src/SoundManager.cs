using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the sound effects. Each play gets its own AudioSource on a new child object, which the
/// caller may stop and destroy. The clips are blank placeholders of CLIP_LENGTH seconds.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public enum SoundClips
	{
		Bomb,
		Froggy_launch,
		Rock_smash,
		Slowmotion,
		balljump,
		bouy_jump,
		bubbles,
		buy_upgrade,
		collection_box,
		duck_impact,
		extra_jump,
		faronk_jump,
		froggy_02,
		froggy_08,
		froggy_09,
		froggy_10,
		froggy_12,
		froggy_14,
		froggy_23,
		froggy_26,
		froggy_28,
		froggy_29,
		froggy_30,
		froggy_31,
		froggy_33,
		froggy_35,
		froggy_36,
		froggy_37,
		froggy_39,
		froggy_40,
		froggy_41,
		froggy_42,
		froggy_43,
		froggy_44,
		froggy_45,
		icecube_jump,
		icewall_break,
		icewall_fail,
		jetpack_loop,
		jetpack_shutdown,
		jetpack_start,
		jump_whoosh,
		launcher_beeps,
		level_up_gui,
		magnet_loop,
		max_power,
		meteorhit,
		mission_complete,
		mystery_box,
		mystery_box_gui,
		mystery_box_open,
		nuclearjetpack_loop,
		nuclearjetpack_shutdown,
		nuclearjetpack_start,
		picks,
		red_star,
		settings_gui,
		splash_big,
		splash_low,
		splash_med,
		surf_loop,
		ufo_loop,
		use_shield,
		vehicle_start,
		word_amazing,
		word_awesome,
		word_nice,
		word_whooo,
		yacht_jump,
		yellow_star
	}

	public static SoundManager Instance;

	public const float CLIP_LENGTH = 1f;

	void Awake()
	{
		Instance = this;
	}

	public AudioSource Play(SoundClips clip)
	{
		return Play(clip, 1, 1f);
	}

	public AudioSource Play(SoundClips clip, int loops)
	{
		return Play(clip, loops, 1f);
	}

	/// <summary>
	/// loops 0 plays until stopped; otherwise the source is removed once it has played that many
	/// times (a higher pitch plays faster). Sounds start muted while the sounds setting is off.
	/// </summary>
	public AudioSource Play(SoundClips clip, int loops, float pitch)
	{
		GameObject go = new GameObject(clip.ToString());
		go.transform.parent = transform;

		AudioSource source = go.AddComponent<AudioSource>();
		source.mute = !Gamelogic.Me.saveData.IsVoiceEnabled;
		source.Play();

		if (loops > 0)
		{
			StartCoroutine(RemoveWhenPlayed(source, loops * CLIP_LENGTH / pitch));
		}
		return source;
	}

	private IEnumerator RemoveWhenPlayed(AudioSource source, float length)
	{
		yield return new WaitForSeconds(length);

		// The caller may have destroyed it already.
		if (source != null)
		{
			Destroy(source.gameObject);
		}
	}
}
