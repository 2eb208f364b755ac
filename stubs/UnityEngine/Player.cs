// Stands in for the Unity engine's player loop: messages, coroutines, invokes, instantiation and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object wait;
		internal int frame;
		internal float until;
		internal bool done;
	}

	static class Player
	{
		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float at;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static void ResetState()
		{
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			toDestroy.Clear();
			Resources.registered.Clear();
			Input.Clear(true);
			Input.mousePosition = Input.acceleration = Vector3.zero;
			Time.frameTime = Time.frameDelta = Time.fixedTime = Time.realtimeSinceStartup = Time.levelLoadTime = 0;
			Time.inFixedUpdate = false;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			Time.frameCount = 0;
			Application.targetFrameRate = -1;
			Application.loadedLevel = 0;
			Application.pendingLevel = -1;
			Engine.SetScreen(1024, 768);
			Engine.Seed(0);
			if (PlayerPrefs.dirty)
			{
				PlayerPrefs.Save();
			}
			PlayerPrefs.Load();
		}

		internal static void DestroyAll(bool assets)
		{
			foreach (var g in objects.ToArray())
			{
				if (g.transform.parent == null && (assets || !g.IsAsset))
				{
					Destroy(g, true);
				}
			}
		}

		internal static void RunFrame()
		{
			// Each frame advances by a fixed step, and realtimeSinceStartup moves by the same
			// step, while Unity measures the real time that has passed. With targetFrameRate 60
			// the step is 1/60, about 0.0167 s. When targetFrameRate is unset (-1) the step is
			// 1/30 s, and frameDelta is that step times timeScale.
			float step = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			Time.frameCount++;
			Time.frameDelta = step * Time.timeScale;
			Time.frameTime += Time.frameDelta;
			Time.realtimeSinceStartup += step;
			StartPass();
			while (Time.fixedDeltaTime > 0 && Time.fixedTime + Time.fixedDeltaTime <= Time.frameTime)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.inFixedUpdate = true;
				SendAll("FixedUpdate");
				ResumeAll(c => c.wait is WaitForFixedUpdate);
				Time.inFixedUpdate = false;
			}
			SendAll("Update");
			foreach (var i in invokes.ToArray())
			{
				if (i.at <= Time.time)
				{
					invokes.Remove(i);
					if (!i.owner.destroyed)
					{
						Call(i.owner, FindMethod(i.owner.GetType(), i.method, 0), null);
					}
				}
			}
			ResumeAll(c => c.frame < Time.frameCount && !(c.wait is WaitForFixedUpdate || c.wait is WaitForEndOfFrame)
				&& (!(c.wait is WaitForSeconds) || Time.time >= c.until) && (!(c.wait is Coroutine sub) || sub.done));
			SendAll("LateUpdate");
			DestroyPending();
			ResumeAll(c => c.wait is WaitForEndOfFrame);
			DestroyPending();
			if (Application.pendingLevel >= 0)
			{
				int level = Application.pendingLevel;
				Application.pendingLevel = -1;
				// Every root scene object that is not an asset is destroyed and no scene content
				// is loaded; the host only gets the LoadLevel event. Unity keeps objects marked
				// DontDestroyOnLoad, builds the new scene and sends OnLevelWasLoaded.
				DestroyAll(false);
				Application.loadedLevel = level;
				Time.levelLoadTime = Time.frameTime;
				Engine.RaiseLoadLevel(level);
			}
			Input.Clear(false);
			if (PlayerPrefs.dirty)
			{
				PlayerPrefs.Save();
			}
		}

		static void StartPass()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (var mb in behaviours.ToArray())
				{
					if (!mb.started && mb.awoken && mb.enabled && mb.go.Live)
					{
						any = mb.started = true;
						if (Send(mb, "Start") is IEnumerator routine)
						{
							StartCoroutine(mb, routine, null);
						}
					}
				}
			}
		}

		static void SendAll(string message)
		{
			foreach (var mb in behaviours.ToArray())
			{
				if (mb.started && mb.enabled && !mb.destroyed && mb.go.Live)
				{
					Send(mb, message);
				}
			}
		}

		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			if (!methods.TryGetValue((type, name, args), out var found))
			{
				for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				{
					foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length == args)
						{
							found = m;
							break;
						}
					}
				}
				methods[(type, name, args)] = found;
			}
			return found;
		}

		internal static object Send(MonoBehaviour mb, string message, params object[] args) => Call(mb, FindMethod(mb.GetType(), message, args.Length), args);

		static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				return m?.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		internal static void Disable(MonoBehaviour mb)
		{
			if (mb.awoken && mb.enabled && mb.go.Live)
			{
				Send(mb, "OnDisable");
			}
		}

		internal static void Awake(MonoBehaviour mb)
		{
			mb.awoken = true;
			Send(mb, "Awake");
		}

		internal static void ChangeActivation(GameObject root, Action change)
		{
			var list = root.transform.Subtree();
			var before = list.ConvertAll(g => g.Live);
			change();
			for (int i = 0; i < list.Count; i++)
			{
				if (before[i] && !list[i].Live)
				{
					foreach (var mb in Behaviours(list[i]))
					{
						if (mb.awoken && mb.enabled)
						{
							Send(mb, "OnDisable");
						}
						StopAll(mb);
					}
				}
				else if (!before[i] && list[i].Live)
				{
					AwakeAll(list[i]);
				}
			}
		}

		static void AwakeAll(GameObject g)
		{
			foreach (var mb in Behaviours(g))
			{
				if (!mb.awoken && g.Live)
				{
					Awake(mb);
				}
			}
		}

		static List<MonoBehaviour> Behaviours(GameObject g) => g.components.FindAll(c => c is MonoBehaviour).ConvertAll(c => (MonoBehaviour)c);

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.go.Live)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				more = false;
			}
			if (!more)
			{
				Stop(c);
				foreach (var waiter in coroutines.ToArray())
				{
					if (ReferenceEquals(waiter.wait, c) && !waiter.done)
					{
						Step(waiter);
					}
				}
				return;
			}
			c.wait = c.routine.Current;
			c.frame = Time.frameCount;
			if (c.wait is WaitForSeconds w)
			{
				c.until = Time.time + w.seconds;
			}
		}

		internal static void Stop(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
		}

		static void StopAll(MonoBehaviour mb)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.owner == mb)
				{
					Stop(c);
				}
			}
		}

		static void ResumeAll(Predicate<Coroutine> ready)
		{
			foreach (var c in coroutines.FindAll(ready))
			{
				if (c.done)
				{
					continue;
				}
				if (c.owner.destroyed || !c.owner.go.Live)
				{
					Stop(c);
				}
				else
				{
					Step(c);
				}
			}
		}

		internal static void Destroy(Object obj, bool now)
		{
			if (obj == null)
			{
				return;
			}
			if (!now)
			{
				toDestroy.Add(obj);
			}
			else if (obj is GameObject g)
			{
				DestroyObject(g);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			}
			else if (obj is Component c)
			{
				DestroyComponent(c, true);
				c.go.components.Remove(c);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		static void DestroyPending()
		{
			while (toDestroy.Count > 0)
			{
				var o = toDestroy[0];
				toDestroy.RemoveAt(0);
				Destroy(o, true);
			}
		}

		static void DestroyObject(GameObject root)
		{
			var list = root.transform.Subtree();
			foreach (var g in list)
			{
				foreach (var mb in Behaviours(g))
				{
					Disable(mb);
				}
			}
			foreach (var g in list)
			{
				foreach (var c in g.components.ToArray())
				{
					DestroyComponent(c, false);
				}
			}
			root.transform.SetParent(null);
			foreach (var g in list)
			{
				g.destroyed = true;
				objects.Remove(g);
			}
		}

		static void DestroyComponent(Component c, bool disable)
		{
			if (c.destroyed)
			{
				return;
			}
			if (c is MonoBehaviour mb)
			{
				if (disable)
				{
					Disable(mb);
				}
				if (mb.awoken)
				{
					Send(mb, "OnDestroy");
				}
				StopAll(mb);
				invokes.RemoveAll(i => i.owner == mb);
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		internal static Object Instantiate(Object original)
		{
			if (!(original is GameObject || original is Component))
			{
				return original.Clone();
			}
			var source = original is Component oc ? oc.gameObject : (GameObject)original;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copy = CopyObject(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			copy.transform.localRotation = source.transform.rotation;
			foreach (var pair in new List<KeyValuePair<object, object>>(map))
			{
				if (pair.Key is Component from && !(from is Transform))
				{
					CopyFields(from, (Component)pair.Value, from.GetType(), map);
				}
			}
			copy.transform.Subtree().ForEach(AwakeAll);
			return (Object)map[original];
		}

		static GameObject CopyObject(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
			map[source] = g;
			map[source.transform] = g.transform;
			g.transform.SetParent(parent);
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			g.transform.localScale = source.transform.localScale;
			foreach (var c in source.components)
			{
				if (!(c is Transform))
				{
					var copy = (Component)Activator.CreateInstance(c.GetType(), true);
					if (c is Behaviour b)
					{
						((Behaviour)copy).enabled = b.enabled;
					}
					g.Attach(copy);
					map[c] = copy;
				}
			}
			foreach (var child in source.transform.children)
			{
				CopyObject(child.go, g.transform, map);
			}
			return g;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Every instance field not marked NonSerialized is copied, private ones
					// included, and dictionaries and delegates are carried over too. Unity's
					// Instantiate copies only serialized fields, so private fields without
					// SerializeField, dictionaries and delegates are not kept there.
					if (!f.IsDefined(typeof(NonSerializedAttribute)))
					{
						f.SetValue(to, CopyValue(f.GetValue(from), map));
					}
				}
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType)
			{
				return value;
			}
			if (map.TryGetValue(value, out var mapped))
			{
				return mapped;
			}
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			var type = value.GetType();
			if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (var item in list)
				{
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				return Activator.CreateInstance(type, value);
			}
			if (value is Delegate d && d.Target != null && map.ContainsKey(d.Target))
			{
				Delegate result = null;
				foreach (var single in d.GetInvocationList())
				{
					result = Delegate.Combine(result, single.Target != null && map.TryGetValue(single.Target, out var target) ? Delegate.CreateDelegate(type, target, single.Method) : single);
				}
				return result;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is Object) && type.Assembly != typeof(object).Assembly && type.GetConstructor(Type.EmptyTypes) != null)
			{
				var copy = Activator.CreateInstance(type);
				map[value] = copy;
				CopyFields(value, copy, type, map);
				return copy;
			}
			return value;
		}
	}
}
