// Stands in for the Unity engine: GameObject, its components, activation and lookup.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool asset;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			Player.objects.Add(this);
		}

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public Camera camera => GetComponent<Camera>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Animation animation => GetComponent<Animation>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

		internal bool IsAsset => transform.Root.go.asset;
		internal bool Live => !destroyed && activeInHierarchy && !IsAsset;

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.go.activeInHierarchy);
		public bool active { get => activeInHierarchy; set => SetActive(value); }

		public void SetActive(bool value)
		{
			if (activeSelf != value)
			{
				Player.ChangeActivation(this, () => activeSelf = value);
			}
		}

		public void SetActiveRecursively(bool state) => Player.ChangeActivation(this, () =>
		{
			foreach (var g in transform.Subtree())
			{
				g.activeSelf = state;
			}
		});

		public Component GetComponent(Type type) => components.Find(c => type.IsInstanceOfType(c));
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var list = new List<T>();
			foreach (var g in transform.Subtree())
			{
				if (g.activeInHierarchy)
				{
					foreach (var c in g.components)
					{
						if (c is T t)
						{
							list.Add(t);
						}
					}
				}
			}
			return list.ToArray();
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			// Here only Awake runs, and only when the object is live; Unity also calls OnEnable
			// right after Awake for an enabled behaviour.
			if (c is MonoBehaviour mb && Live)
			{
				Player.Awake(mb);
			}
			return c;
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb)
			{
				Player.behaviours.Add(mb);
			}
		}

		/// <summary>
		/// A name containing '/' is compared whole here, while Unity reads it as a path down the
		/// hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Player.objects.Find(g => g.name == name && g.Live);
	}
}
