using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh data folder (GAME_DATA_PATH) and an engine with no objects, time at zero.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string DataPath;

	protected GameTest()
	{
		DataPath = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataPath);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
		Simulation.Reset();
	}

	/// <summary>Runs frames of simulated time.</summary>
	protected static void Run(float seconds)
	{
		Simulation.Run(seconds);
	}

	public void Dispose()
	{
		Simulation.Reset();
		try { Directory.Delete(DataPath, true); } catch (IOException) { }
	}
}
