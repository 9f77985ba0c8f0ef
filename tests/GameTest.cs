using System;
using System.Globalization;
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

	/// <summary>The component of the scene's panel of that name ("Panel-&lt;name&gt;"), shown or not.</summary>
	protected static T Controller<T>(string panelName) where T : Component
	{
		return PanelController2.Instance.FetchPanelGameObject(panelName).GetComponent<T>();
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
	/// Boots the host's scene (random numbers seeded) with a new career whose roster is full (a QB and three receivers) and launches its
	/// tournament game of the round from the tournament screen (earlier rounds won with the bracket's advance
	/// button); runs the loading screen and the intro to the first play
	/// selection.
	/// </summary>
	protected static GT_Game StartStandardGame(int seed = 5, int round = 1)
	{
		UnityEngine.Random.InitState(seed);
		Boot();
		Career.Instance.CreateNewCareer(1, false);
		Do("send Panel-MainMenu HideAndShowRight GameModes", "wait 1", "send Panel-GameModes ChangeBracket 1");
		for (int r = 1; r < round; r++)
			Do("send Panel-GameModes/Bracket AdvanceRound");
		Do("send Panel-GameModes/Bracket LaunchTournament");
		RunUntil(() => GameplayController_Base.Instance != null && GameplayController_Base.Instance.CurrentState == GameplayController_Base.GameplayStates.PlaySelection, 15f);
		Run(0.5f);
		return SceneScript_Base.Instance.ActiveGame;
	}

	/// <summary>Runs <paramref name="run"/> as on a device whose decimal separator is a comma (and group separator a point).</summary>
	protected static void WithCommaDecimals(Action run)
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try { run(); }
		finally { CultureInfo.CurrentCulture = culture; }
	}

	/// <summary>
	/// Picks the first short play in the in-game playbook (X on a flat, Y on an out, Z on a go route) and snaps it
	/// with a tap; returns where the tap was.
	/// </summary>
	protected static Vector2 PickPlayAndSnap()
	{
		Do("send Play1 PlayPressed", "wait 0.5");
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
