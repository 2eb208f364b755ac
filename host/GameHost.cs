// The start: does Unity's part for the game. Builds the scene (Scene.cs), runs frames and executes typed
// commands, one a line: press/hold/release NAME [N], key NAME, wait SECONDS, screen, quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public class GameHost
{
	public const int FramesAfterCommand = 5;
	// the tutorial trigger stands across the seagull's whole flight height
	public const float SeagullTriggerWidth = 200;

	readonly string prefsFolder;
	readonly bool online;
	readonly int seed;
	bool reload;
	HashSet<Collider> touching = new HashSet<Collider>();

	/// <summary>True once the game called Application.Quit (the quit command does so too).</summary>
	public bool Ended { get; private set; }

	public static string DefaultPrefsFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".frog-game");

	/// <summary>Starts a fresh game: builds the scene and runs startSeconds of frames (the loading popup and the
	/// day counter come and go in the first two seconds).</summary>
	public GameHost(string prefsFolder = null, bool online = true, int seed = 1, float startSeconds = 2)
	{
		this.prefsFolder = prefsFolder ?? DefaultPrefsFolder;
		this.online = online;
		this.seed = seed;
		FreshStatics();
		Load();
		Wait(startSeconds);
	}

	public bool Online
	{
		get => Engine.Reachability != NetworkReachability.NotReachable;
		set => Engine.Reachability = value ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
	}

	static Dictionary<FieldInfo, object> initialStatics;

	/// <summary>A new program starts with the game's static fields as they first were; a scene reload keeps them.</summary>
	static void FreshStatics()
	{
		if (initialStatics != null)
		{
			foreach (var field in initialStatics)
			{
				field.Key.SetValue(null, field.Value);
			}
			return;
		}
		initialStatics = typeof(Gamelogic).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
	}

	void Load()
	{
		Engine.Reset();
		Engine.SetScreen(1024, 768);
		Engine.SetPlayerPrefsFolder(prefsFolder);
		Online = online;
		Engine.Seed(seed);
		Engine.Quit += () => Ended = true;
		Engine.LoadLevel += level => reload = true;
		touching.Clear();
		Scene.Build();
	}

	public void RunFrames(int frames)
	{
		for (int i = 0; i < frames && !Ended; i++)
		{
			Engine.RunFrame();
			Contacts();
			if (reload)
			{
				reload = false;
				Load();
			}
		}
	}

	/// <summary>Unity's trigger contacts for the frog, which the engine stand-in moves without physics: the water
	/// (or lava) fills the world below its surface, an ice wall is a band reaching its hit radius to either side, a seagull tutorial trigger one SeagullTriggerWidth wide, any other
	/// collider a circle in the screen plane (the frog flies in front of the world). Entering sends OnTriggerEnter, staying OnTriggerStay.</summary>
	void Contacts()
	{
		var frog = Gamelogic.Instance == null ? null : Gamelogic.Instance.Froggy;
		if (frog == null || !frog.enabled || !frog.gameObject.activeInHierarchy)
		{
			touching.Clear();
			return;
		}
		var now = new HashSet<Collider>(Engine.SceneObjects<Collider>().Where(c => c.enabled && !(c is CharacterController) && c.gameObject.activeInHierarchy && Touches(c, frog.transform.position)));
		foreach (var c in now)
		{
			try
			{
				typeof(Frog).GetMethod(touching.Contains(c) ? "OnTriggerStay" : "OnTriggerEnter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frog, new object[] { c });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}
		touching = now;
	}

	static bool Touches(Collider c, Vector3 frog)
	{
		var o = c.GetComponent<IngameObject>();
		var at = c.transform.position;
		switch (o == null ? IngameObject.Type.MAX : o.type)
		{
			case IngameObject.Type.water:
			case IngameObject.Type.lava:
				return frog.y <= at.y + Water.Height;
			case IngameObject.Type.seagull_trigger:
				return Math.Abs(frog.x - at.x) <= SeagullTriggerWidth / 2;
			case IngameObject.Type.icewall:
				return Math.Abs(frog.x - at.x) <= o.colliderRadius;
			default:
				return (frog.x - at.x) * (frog.x - at.x) + (frog.y - at.y) * (frog.y - at.y) <= 150 * 150;
		}
	}

	/// <summary>Runs frames for that many seconds of frame time (frames at the game's frame rate).</summary>
	public void Wait(float seconds)
	{
		int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
		RunFrames((int)Math.Ceiling(seconds * rate));
	}

	/// <summary>Executes one command and runs a few frames so that the game reacts; returns its output.</summary>
	public string Run(string commandLine)
	{
		string[] words = (commandLine ?? "").Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return "";
		}
		string arg = words.Length > 1 ? words[1].Trim() : "";
		// NAME N: the Nth visible button of that name, as screen numbers them
		string[] named = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string name = arg;
		int place = 0;
		if (named.Length == 2 && int.TryParse(named[1], out place))
		{
			name = named[0];
		}
		string result = "";
		switch (words[0].ToLowerInvariant())
		{
			case "press":
				result = EZGUIInput.Press(name, place) ? "" : "cannot press " + arg;
				break;
			case "hold":
				result = EZGUIInput.Hold(name, place) || SetKey(arg, true) ? "" : "cannot hold " + arg;
				break;
			case "release":
				result = EZGUIInput.Release(name, place) || SetKey(arg, false) ? "" : "cannot release " + arg;
				break;
			case "key":
				if (!SetKey(arg, true))
				{
					return "unknown key " + arg;
				}
				RunFrames(1);
				SetKey(arg, false);
				break;
			case "wait":
				if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds))
				{
					return "wait needs seconds";
				}
				Wait(seconds);
				break;
			case "screen":
				return Screen();
			case "quit":
				Application.Quit();
				return "";
			default:
				return "unknown command " + words[0] + " (press, hold, release, key, wait, screen, quit)";
		}
		RunFrames(FramesAfterCommand);
		return result;
	}

	static bool SetKey(string name, bool down)
	{
		if (!Enum.TryParse(name, true, out KeyCode key) || key == KeyCode.None)
		{
			return false;
		}
		Engine.SetKey(key, down);
		return true;
	}

	/// <summary>The open popups (top last), every visible label with its text (a button's label is named after
	/// the button), the visible buttons (with their place where several share a name) and progress bars.</summary>
	public string Screen()
	{
		var text = new StringBuilder("popups:");
		foreach (var popup in OpenPopups())
		{
			text.Append(' ').Append(popup.GetType().Name);
		}
		text.AppendLine();
		foreach (var label in EZGUIInput.Visible<SpriteText>())
		{
			if (label.text.Length > 0)
			{
				text.AppendLine("label " + label.name + ": " + Flat(label.PlainText));
			}
		}
		var buttons = EZGUIInput.Visible<UIButton>().Select(b => b.name).ToList();
		var seen = new Dictionary<string, int>();
		foreach (var name in buttons)
		{
			seen[name] = seen.GetValueOrDefault(name) + 1;
			text.AppendLine("button " + name + (buttons.Count(b => b == name) > 1 ? " " + seen[name] : ""));
		}
		foreach (var bar in EZGUIInput.Visible<UIProgressBar>())
		{
			text.AppendLine("bar " + bar.name + ": " + bar.Value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
		}
		return text.ToString().TrimEnd();
	}

	public static IEnumerable<GUIPopUp> OpenPopups()
	{
		var layer = GUIPopUpLayer.Instance;
		var open = layer == null ? null : (List<GUIPopUp>)typeof(GUIPopUpLayer).GetField("activePopups", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(layer);
		return open == null ? Enumerable.Empty<GUIPopUp>() : open.Where(p => p != null).ToList();
	}

	static string Flat(string s) => s.Replace("\r", "").Replace("\n", " / ");

	/// <summary>Options: --prefs FOLDER (PlayerPrefs), --offline, --seed N. Reads commands from standard input.</summary>
	public static int Main(string[] args)
	{
		string prefs = null;
		bool online = true;
		int seed = 1;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--prefs": prefs = args[++i]; break;
				case "--offline": online = false; break;
				case "--seed": seed = int.Parse(args[++i]); break;
				default:
					Console.Error.WriteLine("usage: Host [--prefs FOLDER] [--offline] [--seed N] < commands");
					return 2;
			}
		}
		var host = new GameHost(prefs, online, seed);
		string line;
		while (!host.Ended && (line = Console.ReadLine()) != null)
		{
			string output = host.Run(line);
			if (output.Length > 0)
			{
				Console.WriteLine(output);
			}
		}
		if (!host.Ended)
		{
			Application.Quit();
		}
		return 0;
	}
}
