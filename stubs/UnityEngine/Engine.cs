// Stands in for the Unity player's host side: what the host and the tests call to drive the engine stand-in.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Engine
	{
		public static string ResourcesFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static NetworkReachability Reachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool QuitRequested { get; private set; }
		public static event Action Quit;
		public static event Action<int> LoadLevel;

		public static void Reset()
		{
			Player.DestroyAll(true);
			Player.ResetState();
			Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			QuitRequested = false;
			Quit = null;
			LoadLevel = null;
		}

		public static void RunFrame() => Player.RunFrame();

		public static void MakeAsset(GameObject go)
		{
			var root = go.transform.Root.go;
			Player.ChangeActivation(root, () => root.asset = true);
		}

		public static void RegisterResource(string path, Object asset)
		{
			if (asset is GameObject || asset is Component)
			{
				MakeAsset(asset is Component c ? c.gameObject : (GameObject)asset);
			}
			Resources.registered[path] = asset;
		}

		public static void SetPlayerPrefsFolder(string folder)
		{
			Directory.CreateDirectory(folder);
			PlayerPrefs.file = Path.Combine(folder, "PlayerPrefs.json");
			PlayerPrefs.Load();
		}

		public static void SetKey(KeyCode key, bool down) => Input.Set(key, down);
		public static void SetMousePosition(Vector3 p) => Input.mousePosition = p;
		public static void SetAcceleration(Vector3 a) => Input.acceleration = a;

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static void Seed(int seed) => Random.rng = new System.Random(seed);

		public static IEnumerable<T> SceneObjects<T>() where T : Component
		{
			foreach (var g in Player.objects.ToArray())
			{
				if (!g.destroyed && !g.IsAsset)
				{
					foreach (var c in g.components.ToArray())
					{
						if (c is T t)
						{
							yield return t;
						}
					}
				}
			}
		}

		internal static void RaiseQuit()
		{
			QuitRequested = true;
			Quit?.Invoke();
		}

		internal static void RaiseLoadLevel(int level) => LoadLevel?.Invoke(level);
	}
}
