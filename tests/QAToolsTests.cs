/*
 * Presses the QA and menu debug buttons by name with send commands and checks the attributes,
 * labels and platform records they change.
 */
using UnityEngine;
using Xunit;

public class QAToolsTests : GameTest
{
	[Fact]
	public void DebugButtonsChangeLevelsCatchHeightAndAttributes()
	{
		StartStandardGame();
		// OverallChange sets the QB's speed to 100, and the name plate's meters show his
		// attributes as fractions of 100.
		Do("send QA ShowPanel Balance", "wait 0.5", "send Panel-Balance OverallChange");
		Assert.Equal(100f, Team_Offense.Instance.QB.Attributes.Speed);
		UI_NamePlateController plate = GameObject.Find("NamePlate").GetComponent<UI_NamePlateController>();
		Assert.Equal(Team_Offense.Instance.QB.Attributes.LastName.ToUpper(), plate.nameLabel.text);
		Assert.Equal(1f, plate.speedMeter.valueFill.fillAmount);
		Assert.Equal(Team_Offense.Instance.QB.Attributes.Strength / 100f, plate.strengthMeter.valueFill.fillAmount, 3);
		// The four buttons run in order; LoadInitialPlayer puts the speed back to 60 after the
		// balance change.
		Do("send __MenuControllers IncreaseOffense", "send __MenuControllers DecreaseDefense", "send __MenuControllers IncreaseHeight", "send QA LoadInitialPlayer");
		Assert.Equal("6", GameObject.Find("OffenseLevel").GetComponent<UILabel>().text);
		Assert.Equal(60f, Team_Offense.Instance.QB.Attributes.Speed);
		Assert.Equal("4", GameObject.Find("DefenseLevel").GetComponent<UILabel>().text);
		Assert.Equal(1.5f, InputController.Instance.CatchHeight, 3);
		Assert.StartsWith("1.5", GameObject.Find("HeightLabel").GetComponent<UILabel>().text);
		Assert.Contains("OVR", GameObject.Find("PlayerName").GetComponent<UILabel>().text);
	}

	[Fact]
	public void TestAchievementAndLeaderboardReportTheTypedNumber()
	{
		Boot();
		// The number typed into QA/DirectoryName is what both the test achievement's steps and the
		// leaderboard score report.
		Do("send Panel-MainMenu HideAndShowRight AndroidSignIn", "wait 1", "send Panel-AndroidSignIn AndroidSignIn",
			"type QA/DirectoryName 250", "send QA TestAchievement", "send QA TestLeaderboard");
		Assert.Equal(250, GooglePlayGames.PlayGamesPlatform.Instance.GetSteps("gt2_ac_qb_rookie"));
		Assert.Equal(new long[] { 250 }, GooglePlayGames.PlayGamesPlatform.Instance.GetScores("gt2_lb_01"));
	}
}
