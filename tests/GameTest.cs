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

	/// <summary>Boots the host's scene as the start does and runs until the menu is up.</summary>
	protected static void Boot()
	{
		Program.Boot("GT_Loader");
		Run(3f);
	}

	/// <summary>Carries out the host's command lines, as a user types them.</summary>
	protected static void Do(params string[] lines)
	{
		foreach (string line in lines)
			Program.Execute(line);
	}

	/// <summary>Runs frames of simulated time.</summary>
	protected static void Run(float seconds)
	{
		Simulation.Run(seconds);
	}

	/// <summary>Runs frames until <paramref name="done"/> holds or the time is up; tells whether it holds.</summary>
	protected static bool RunUntil(Func<bool> done, float seconds)
	{
		for (float t = 0f; !done() && t < seconds; t += Simulation.DefaultFrameTime)
			Simulation.Frame();
		return done();
	}

	/// <summary>
	/// Picks a play as the play screen does (X wide left on a go route, Y in the slot on a flat, Z wide right on a
	/// curl) and snaps it with a tap; returns where the tap was.
	/// </summary>
	protected static Vector2 PickPlayAndSnap()
	{
		OffensivePlay play = new OffensivePlay();
		play.XRoute = 9;
		play.YRoute = 1;
		play.ZRoute = 4;
		play.XRouteStartPos = new Vector3(-12f, 0f, 0f);
		play.YRouteStartPos = new Vector3(-5f, 0f, 1f);
		play.ZRouteStartPos = new Vector3(12f, 0f, 0f);
		play.QBStartPos = new Vector3(0f, 0f, 3f);
		Team_Offense.Instance.SetPlay(play);
		GameplayController_Base.Instance.PassSelected();
		Run(0.5f);
		Vector2 tap = new Vector2(Screen.width * 0.5f, Screen.height * 0.05f);
		Input.Tap(tap);
		return tap;
	}

	public void Dispose()
	{
		Simulation.Reset();
		try { Directory.Delete(DataPath, true); } catch (IOException) { }
	}
}
