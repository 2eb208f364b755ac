// Starts the game as the host does, in a temporary PlayerPrefs folder that is deleted at the end.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public sealed class Play : IDisposable
{
	public readonly string Folder = Path.Combine(Path.GetTempPath(), "frog-test-" + Guid.NewGuid().ToString("N"));
	readonly bool online;
	readonly int seed;
	readonly float startSeconds;

	public GameHost Host { get; private set; }

	public Play(bool online = true, int seed = 1, float startSeconds = 3)
	{
		this.online = online;
		this.seed = seed;
		this.startSeconds = startSeconds;
		Host = new GameHost(Folder, online, seed, startSeconds);
	}

	/// <summary>Starts the program again on the same saved progress.</summary>
	public GameHost Restart() => Host = new GameHost(Folder, online, seed, startSeconds);

	/// <summary>Runs the commands in turn; returns the output of the last.</summary>
	public string Run(params string[] commands) => commands.Aggregate("", (_, c) => Host.Run(c));

	public string Screen() => Host.Screen();

	/// <summary>Runs frames until done (or the time runs out); returns done.</summary>
	public bool Until(Func<bool> done, float seconds = 30)
	{
		for (int i = 0; i < seconds * 30 && !done(); i++)
		{
			Host.RunFrames(1);
		}
		return done();
	}

	public static string[] Popups() => GameHost.OpenPopups().Select(p => p.GetType().Name).ToArray();

	public void Dispose()
	{
		Engine.Reset();
		Directory.Delete(Folder, true);
	}
}
