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
		Console.SetOut(_log);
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

	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	public void Dispose()
	{
		EngineLoop.Quit();
		Console.SetOut(_out);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
		if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
	}
}
