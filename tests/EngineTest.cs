using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a new run of the player: its own save folder, a captured log, no objects.</summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "unity-tests-" + Guid.NewGuid().ToString("N"));
	private readonly StringWriter _log = new StringWriter();
	private readonly TextWriter _out = Console.Out;

	protected EngineTest()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
		// The ad server's login goes to a closed port on this machine unless a test answers it.
		Environment.SetEnvironmentVariable("UNITY_WWW_HOSTS", "ads.example=http://127.0.0.1:9");
		Console.SetOut(_log);
		UnityEngine.Advertisements.Advertisement.StandInReset();
		AdColony.StandInReset();
		Social.StandInReset();
		AndroidJavaObject.StandInAnswer = null;
		Scenes.Register();
	}

	protected string Log { get { return _log.ToString(); } }

	/// <summary>The first scene, run until Home is open.</summary>
	protected void Boot()
	{
		Scenes.Boot();
		EngineLoop.RunFrame();
		EngineLoop.RunFrame();
	}

	protected static void Frames(float seconds) { EngineLoop.RunSeconds(seconds); }

	/// <summary>Opens a scene straight away, as a scene load at the end of a frame does.</summary>
	protected static void Open(string scene)
	{
		Application.LoadLevel(scene);
		EngineLoop.RunFrame();
		EngineLoop.RunFrame();
	}

	/// <summary>A level as Core opens it (0-based level), past its first frames.</summary>
	protected static void OpenLevel(int level)
	{
		Core.Instance.SetGameLevel(level);
		Open("Game_" + (level + 1));
	}

	protected static void Tap(string name) { Assert.True(Pointer.Tap(name), "no active " + name); }

	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	public void Dispose()
	{
		EngineLoop.Quit();
		Console.SetOut(_out);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
		if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
	}
}
