using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays through the real gameplay classes of a standard game launched from the host's scene.
/// </summary>
public class GameplayTests : GameTest
{
	#region Helpers
	static void LineUp()
	{
		PickPlayAndSnap();
		Run(0.2f);
	}

	/// <summary>
	/// Swipes from the bottom of the screen so the ball is thrown toward the field spot.
	/// </summary>
	static void SwipePassTo(Vector3 spot)
	{
		Vector3 offset = (spot - Team_Offense.Instance.QB.transform.position) * (Screen.height / InputController.Instance.yardsPerScreenHeight);
		Vector2 from = new Vector2(Screen.width * 0.5f, Screen.height * 0.05f);
		Input.Swipe(from, from + new Vector2(offset.x, offset.z), 0.2f);
	}

	/// <summary>
	/// The receiver farthest from his nearest defender.
	/// </summary>
	static FP_Controller_Base OpenReceiver()
	{
		FP_Controller_Base open = null;
		float openBy = -1f;
		foreach (FP_Controller_Base receiver in new[] { Team_Offense.Instance.X_Receiver, Team_Offense.Instance.Y_Receiver, Team_Offense.Instance.Z_Receiver })
		{
			float nearest = float.MaxValue;
			foreach (FP_Controller_Base defender in Team_Defense.Instance.AvailablePlayers())
				nearest = Mathf.Min(nearest, Vector3.Distance(receiver.transform.position, defender.transform.position));
			if (nearest > openBy)
			{
				open = receiver;
				openBy = nearest;
			}
		}
		return open;
	}

	static DownAndDistanceController Field
	{
		get { return DownAndDistanceController.Instance; }
	}

	/// <summary>
	/// The ball carrier goes down at field z, as when he is tackled there.
	/// </summary>
	static void DownedAt(float z)
	{
		FP_Controller_Base carrier = Team_Offense.Instance.QB;
		carrier.transform.position = new Vector3(0f, 0f, z);
		Messenger.ReportBallCarrierEvent(Messenger.BallCarrierEvents.Down, carrier);
	}
	#endregion

	/// <summary>
	/// Passes to the open receiver, play after play (a pass can still be broken up), until one is caught; runs until
	/// the ball is dead. Returns the catcher, with the down, the distance and the line of scrimmage of that play.
	/// </summary>
	static FP_Controller_Base CatchAPass(out int down, out float distance, out float lineOfScrimmage)
	{
		FP_Controller_Base catcher = null;
		Messenger.BallCarrierEventOccurred += (carrierEvent, player) => catcher = carrierEvent == Messenger.BallCarrierEvents.Catch ? player : catcher;
		GameplayController_Base play = GameplayController_Base.Instance;
		down = 0;
		distance = lineOfScrimmage = 0f;
		for (int attempt = 0; attempt < 4 && catcher == null; attempt++)
		{
			RunUntil(() => play.CurrentState == GameplayController_Base.GameplayStates.PlaySelection, 10f);
			down = Field.Down;
			distance = Field.Distance;
			lineOfScrimmage = Field.LineOfScrimmage;
			LineUp();
			Assert.Equal(GameplayController_Base.GameplayStates.PlayRunning, play.CurrentState);
			Run(0.8f);
			FP_Controller_Base open = OpenReceiver();
			SwipePassTo(open.transform.position + open.Motor.CurrentVelocity * 0.8f);
			Run(0.5f);
			Assert.Equal(GameplayController_Base.PlayRunningStates.BallInAir, play.PlayRunningState);
			RunUntil(() => catcher != null || play.CurrentState != GameplayController_Base.GameplayStates.PlayRunning, 6f);
		}
		Assert.NotNull(catcher);
		Assert.Equal("OffensivePlayer", catcher.tag);
		Assert.Same(catcher, GameBallController_Base.Instance.BallCarrier);
		Assert.Equal(1, StatsTracker.Instance.QB.completions);
		RunUntil(() => play.CurrentState != GameplayController_Base.GameplayStates.PlayRunning, 40f);
		Assert.Equal(GameplayController_Base.GameplayStates.PlaySelection, play.CurrentState);
		return catcher;
	}

	static PlayerGameStats ReceiverStats(FP_Controller_Base receiver)
	{
		Team_Offense offense = Team_Offense.Instance;
		return receiver == offense.X_Receiver ? StatsTracker.Instance.xWR : receiver == offense.Y_Receiver ? StatsTracker.Instance.yWR : StatsTracker.Instance.zWR;
	}

	/// <summary>The receiver is tackled short of the goal line: the next down follows from where he went down.</summary>
	[Fact]
	public void SwipePassIsCaughtThenTackled()
	{
		StartStandardGame(1);
		FP_Controller_Base catcher = CatchAPass(out int down, out float distance, out float lineOfScrimmage);

		float gained = Field.BallFieldPosition - lineOfScrimmage;
		Assert.InRange(Field.BallFieldPosition, lineOfScrimmage + 0.1f, Field.goalLine - 0.1f);
		Assert.Equal(0, ScoreKeeper_Base.Instance.CurrentScore);
		Assert.Equal(gained >= distance ? 1 : down + 1, Field.Down);
		Assert.Equal(gained >= distance ? Mathf.Min(10f, Field.goalLine - Field.BallFieldPosition) : distance - gained, Field.Distance, 3);
		Assert.Equal(Field.BallFieldPosition, Field.LineOfScrimmage);
		Assert.Equal(1, ReceiverStats(catcher).receptions);
		Assert.Equal(gained, ReceiverStats(catcher).receivingYards, 2);
	}

	/// <summary>
	/// The receiver outruns the defense into the end zone: a touchdown, then the conversion try. The reaction camera
	/// films the scorer, and the beaten defenders react and gather in front of their end zone.
	/// </summary>
	[Fact]
	public void SwipePassIsCaughtAndRunInForATouchdown()
	{
		StartStandardGame(5);
		FP_Controller_Base catcher = CatchAPass(out int down, out float distance, out float lineOfScrimmage);

		Assert.Equal(6, ScoreKeeper_Base.Instance.CurrentScore);
		Assert.Equal(Field.goalLine - 3f, Field.LineOfScrimmage);
		Assert.Equal(1, ReceiverStats(catcher).receptions);
		Assert.Equal(Field.goalLine - lineOfScrimmage, ReceiverStats(catcher).receivingYards, 2);
		Run(6f);
		Assert.NotNull(GameObject.Find("Cameras/ReactionCameraRig/Pivot/CamMovement/ReactionCamera"));
		foreach (FP_Controller_Base defender in Team_Defense.Instance.AvailablePlayers())
		{
			Assert.Equal((int)ReactionController.ReactionTypes.BadGeneric, defender.GetComponentInChildren<Animator>().GetInteger("Reaction"));
			Assert.InRange(defender.transform.position.z, 40f, 42f);
		}
		Do("send Play1 PlayPressed", "wait 1");
		Assert.NotNull(Camera.main); // the game's camera is back after the reaction shot
	}

	[Fact]
	public void PassThatHitsTheGroundIsIncomplete()
	{
		StartStandardGame();
		bool incomplete = false, caught = false;
		Messenger.BallEventOccurred += (ballEvent, football) => incomplete |= ballEvent == Messenger.BallEvents.Incomplete;
		Messenger.BallCarrierEventOccurred += (carrierEvent, player) => caught |= carrierEvent == Messenger.BallCarrierEvents.Catch;
		LineUp();
		Run(0.5f);
		SwipePassTo(new Vector3(35f, 0f, -30f));
		RunUntil(() => incomplete, 5f);
		Assert.True(incomplete);
		Assert.False(caught);
		RunUntil(() => GameplayController_Base.Instance.CurrentState != GameplayController_Base.GameplayStates.PlayRunning, 5f);
		Assert.Equal(2, Field.Down);
		Assert.Equal(10f, Field.Distance);
		Assert.Equal(-40f, Field.LineOfScrimmage);
		Assert.Equal(1, StatsTracker.Instance.QB.attempts);
		Assert.Equal(0, StatsTracker.Instance.QB.completions);
	}

	/// <summary>
	/// Starts a play, throws toward the X receiver and returns the ball while it is in the air.
	/// </summary>
	static Football ThrowToX()
	{
		RunUntil(() => GameplayController_Base.Instance.CurrentState == GameplayController_Base.GameplayStates.PlaySelection, 15f);
		LineUp();
		Run(0.5f);
		SwipePassTo(Team_Offense.Instance.X_Receiver.transform.position + new Vector3(0f, 0f, 10f));
		Run(0.5f);
		return GameBallController_Base.Instance.ActiveBall;
	}

	[Fact]
	public void CatchRules()
	{
		StartStandardGame();
		FP_Controller_Base dropper = null;
		bool intercepted = false;
		Messenger.BallCarrierEventOccurred += (carrierEvent, player) => dropper = carrierEvent == Messenger.BallCarrierEvents.Dropped ? player : dropper;
		Messenger.BallEventOccurred += (ballEvent, football) => intercepted |= ballEvent == Messenger.BallEvents.Intercepted;
		CatchDecider decider = CatchDecider.Instance;
		FP_Controller_Base receiver = Team_Offense.Instance.X_Receiver;
		FP_Controller_Base defender = Team_Defense.Instance.X_DB;
		foreach (FP_Controller_Base player in Object.FindObjectsOfType<FP_Controller_Base>())
			player.Attributes.Catch = player.Attributes.Strength = player == receiver ? 100f : 0f;

		// The players chasing the ball rank by distance to the point asked about.
		Football ball = ThrowToX();
		List<Transform> pursuers = ball.PursuersInstance.SortedPursuerList();
		Transform farthest = pursuers[pursuers.Count - 1];
		Assert.Same(farthest, ball.PursuersInstance.ClosestPursuer(farthest.position));

		// Drop mode: the first player to reach the ball drops it once; it is tipped back into play.
		Settings.Instance.CatchMode = Settings.CatchingModes.Drop;
		decider.AddPlayerToCompetingPlayers(receiver, ball);
		Assert.Same(receiver, dropper);
		Assert.True(ball.IsTipped && ball.BallIsLive);
		Assert.Equal(Settings.CatchingModes.Weighted, Settings.Instance.CatchMode);

		// A second tip on the same play pushes the ball more gently: at most 4 across, 2 up and a fifth of its speed back.
		Rigidbody body = ball.GetComponent<Rigidbody>();
		Vector3 before = body.velocity;
		Settings.Instance.CatchMode = Settings.CatchingModes.Drop;
		decider.AddPlayerToCompetingPlayers(receiver, ball);
		Vector3 push = Quaternion.Inverse(ball.transform.rotation) * (body.velocity - before) * body.mass;
		Assert.NotEqual(Vector3.zero, push);
		Assert.InRange(push.x, -4.01f, 4.01f);
		Assert.InRange(push.y, -1.01f, 2.01f);
		Assert.InRange(Mathf.Abs(push.z), 0f, 0.2f * Mathf.Abs(before.z) + 0.01f);

		// The first player to reach the ball holds it for the catch window (0.15 s), then has the catch and carries
		// the ball; a player with Catch and Strength 100 cannot lose a battle to one with 0 in that window.
		Settings.Instance.CatchMode = Settings.CatchingModes.Catch;
		decider.AddPlayerToCompetingPlayers(receiver, ball);
		Assert.NotSame(receiver, GameBallController_Base.Instance.BallCarrier);
		Run(0.2f);
		Assert.Same(receiver, GameBallController_Base.Instance.BallCarrier);
		Assert.Equal(1, StatsTracker.Instance.QB.completions);

		// Contested: both reach the ball inside the window. The first roll favours the first player by 25% of
		// his Catch; Strength plus Catch then decides whether the winner holds on.
		ball = ThrowToX();
		decider.AddPlayerToCompetingPlayers(defender, ball);
		decider.AddPlayerToCompetingPlayers(receiver, ball);
		Assert.Same(receiver, GameBallController_Base.Instance.BallCarrier);
		Assert.False(ball.BallIsLive);

		// The same battle won by a stronger defender is an interception.
		defender.Attributes.Catch = defender.Attributes.Strength = 100f;
		receiver.Attributes.Catch = receiver.Attributes.Strength = 0f;
		ball = ThrowToX();
		decider.AddPlayerToCompetingPlayers(receiver, ball);
		decider.AddPlayerToCompetingPlayers(defender, ball);
		Assert.True(intercepted);
		Assert.NotSame(receiver, GameBallController_Base.Instance.BallCarrier);
	}

	[Fact]
	public void DownAndDistanceRules()
	{
		StartStandardGame();
		ScoreKeeper_Base score = ScoreKeeper_Base.Instance;
		Assert.Equal(-40f, Field.LineOfScrimmage);

		DownedAt(-35f);
		Assert.Equal(2, Field.Down);
		Assert.Equal(5f, Field.Distance);
		Assert.Equal(-35f, Field.LineOfScrimmage);

		// First down: past the line to gain.
		DownedAt(-29f);
		Assert.Equal(1, Field.Down);
		Assert.Equal(10f, Field.Distance);
		Assert.Equal(-29f, Field.LineOfScrimmage);

		// Turnover on downs after four incomplete passes: the opponent's score to beat goes up by 3 and a new
		// drive starts.
		int toBeat = score.ScoreToBeat;
		for (int i = 0; i < 4; i++)
			Messenger.ReportBallEvent(Messenger.BallEvents.Incomplete, null);
		Assert.True(Field.TurnOverOnDowns);
		Assert.Equal(toBeat + 3, score.ScoreToBeat);
		Assert.Equal(1, Field.Down);
		Assert.Equal(-40f, Field.LineOfScrimmage);
		Assert.Equal(-40f, Field.BallFieldPosition);

		// Touchdown, then the conversion try from 3 yards out; a good try scores 2 and a new drive starts.
		DownedAt(51f);
		Run(0.1f);
		Assert.Equal(6, score.CurrentScore);
		Assert.Equal(47f, Field.LineOfScrimmage);
		Assert.Equal(3f, Field.Distance);
		DownedAt(50.5f);
		Run(0.1f);
		Assert.Equal(8, score.CurrentScore);
		Assert.Equal(-40f, Field.LineOfScrimmage);

		// Safety: downed behind his own goal line, the score to beat goes up by 2.
		Messenger.ReportGameplayEvent(Messenger.GameplayEvents.PreSnapStart);
		Run(0.1f);
		toBeat = score.ScoreToBeat;
		DownedAt(-50.5f);
		Assert.Equal(toBeat + 2, score.ScoreToBeat);
		Assert.Equal(1, Field.Down);
		Assert.Equal(-40f, Field.LineOfScrimmage);

		// A fourth down that gains but falls short is a turnover, though the new drive starts ahead of that snap:
		// the failed conversion shows, no first down.
		for (int i = 0; i < 4; i++)
		{
			RunUntil(() => GameplayController_Base.Instance.CurrentState == GameplayController_Base.GameplayStates.PlaySelection, 10f);
			LineUp();
			DownedAt(i < 3 ? -45f : -43f);
		}
		Assert.True(Field.TurnOverOnDowns);
		TextMeshProUGUI upper = PanelController2.Instance.FetchPanelGameObject("OnScreenText").transform.Find("UpperText").GetComponent<TextMeshProUGUI>();
		List<string> shown = new List<string>();
		Assert.True(RunUntil(() => { shown.Add(upper.text); return upper.text == "FAILED CONVERSION"; }, 3f));
		Assert.DoesNotContain("FIRST DOWN!", shown);
	}
}
