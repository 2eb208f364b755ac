// Stands in for the Unity engine: the object model (Object, Component, Behaviour, MonoBehaviour).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static void Destroy(Object obj) => Player.Destroy(obj, false);
		public static void DestroyImmediate(Object obj) => Player.Destroy(obj, true);
		public static Object Instantiate(Object original) => Player.Instantiate(original);

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.destroyed;
			bool yNull = (object)y == null || y.destroyed;
			return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) => !(x == y);

		internal Object Clone() => (Object)MemberwiseClone();
	}

	public class Component : Object
	{
		internal GameObject go;

		public override string name { get => go.name; set => go.name = value; }
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public Rigidbody rigidbody => go.rigidbody;
		public Animation animation => go.animation;
		public Renderer renderer => go.renderer;
		public Collider collider => go.collider;
		public ParticleSystem particleSystem => go.particleSystem;
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponent<T>() where T : Component => go.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() where T : Component => go.GetComponentsInChildren<T>();
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				// Setting enabled to true sends no OnEnable here, whereas Unity calls OnEnable
				// when a behaviour on an active object becomes enabled.
				if (!value && this is MonoBehaviour mb)
				{
					Player.Disable(mb);
				}
				isEnabled = value;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void Invoke(string methodName, float time) => Player.invokes.Add(new Player.Invocation { owner = this, method = methodName, at = Time.time + time });
		public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Player.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Player.StartCoroutine(this, (IEnumerator)m.Invoke(this, value == null ? null : new[] { value }), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (var c in Player.coroutines.ToArray())
			{
				if (c.owner == this && c.methodName == methodName)
				{
					Player.Stop(c);
				}
			}
		}
	}
}
