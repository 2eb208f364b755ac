// Stands in for the Unity engine: built-in components and assets; they keep their state, nothing is drawn or heard.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;

		public static Camera main
		{
			get
			{
				foreach (var g in Player.objects)
				{
					if (g.tag == "MainCamera" && g.Live && g.GetComponent<Camera>() is Camera c && c.enabled)
					{
						return c;
					}
				}
				return null;
			}
		}

		float HalfWidth => orthographicSize * Screen.width / Screen.height;

		/// <summary>
		/// This always maps as an orthographic camera, whatever its projection, whereas Unity also
		/// maps perspective cameras.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = transform.rotation.Inverse() * (position - transform.position);
			return new Vector3((v.x / HalfWidth + 1) * 0.5f * Screen.width, (v.y / orthographicSize + 1) * 0.5f * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 v = new Vector3((position.x / Screen.width * 2 - 1) * HalfWidth, (position.y / Screen.height * 2 - 1) * orthographicSize, position.z);
			return transform.position + transform.rotation * v;
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> clips = new List<AnimationState>();
		readonly Dictionary<string, float> playingUntil = new Dictionary<string, float>();

		public void AddClip(string name, float length) => clips.Add(new AnimationState { name = name, length = length });

		public bool Play() => clips.Count > 0 && Play(clips[0].name);

		/// <summary>
		/// Other clips keep playing here, and a clip counts as playing only until its length has
		/// passed, whereas Unity's Play stops the other clips in the same layer by default.
		/// </summary>
		public bool Play(string animation)
		{
			var clip = clips.Find(c => c.name == animation);
			if (clip == null)
			{
				return false;
			}
			playingUntil[animation] = Time.time + clip.length;
			return true;
		}

		public void Stop() => playingUntil.Clear();
		public bool IsPlaying(string name) => playingUntil.TryGetValue(name, out float until) && Time.time < until;
		public IEnumerator GetEnumerator() => clips.GetEnumerator();
	}

	public sealed class AnimationState
	{
		public string name { get; set; }
		internal float length;
	}

	public sealed class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool mute { get; set; }
		/// <summary>
		/// isPlaying stays true until Stop is called, whereas in Unity it turns false once a clip
		/// that does not loop has ended.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public enum CollisionFlags { None = 0 }

	public sealed class CharacterController : Collider
	{
		/// <summary>
		/// The motion is added to the position without any collision check, so this always returns
		/// None, whereas Unity stops and slides on colliders.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			return CollisionFlags.None;
		}
	}

	public sealed class ControllerColliderHit
	{
		public GameObject gameObject { get; }
	}

	public enum ForceMode { Impulse = 1 }

	public sealed class Rigidbody : Component
	{
		public Vector3 angularVelocity { get; set; }

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
		}
	}

	public class Renderer : Component
	{
		[System.NonSerialized]
		Material instance;

		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }

		public Material material
		{
			get
			{
				if (instance == null || instance != sharedMaterial)
				{
					instance = sharedMaterial == null ? new Material() : (Material)Object.Instantiate(sharedMaterial);
					sharedMaterial = instance;
				}
				return instance;
			}
			set => sharedMaterial = instance = value;
		}
	}

	public sealed class TrailRenderer : Renderer
	{
		public float time { get; set; }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public float emissionRate { get; set; }
		public float startSpeed { get; set; }
		public void Play() => Play(true);
		public void Play(bool withChildren) => SetPlaying(true, withChildren);
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) => SetPlaying(false, withChildren);
		/// <summary>
		/// This leaves the system playing, whereas Unity's Simulate fast-forwards the system and
		/// then pauses it.
		/// </summary>
		public void Simulate(float t, bool withChildren, bool restart) => SetPlaying(true, withChildren);

		void SetPlaying(bool value, bool withChildren)
		{
			foreach (var p in withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>() : new[] { this })
			{
				p.isPlaying = value;
			}
		}
	}

	public class Material : Object
	{
		public Color color { get; set; }
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
	}

	public sealed class Shader : Object
	{
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public sealed class Texture2D : Texture
	{
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public Vector3[] normals { get; set; }
		public Vector2[] uv { get; set; }
		public int[] triangles { get; set; }
	}
}
