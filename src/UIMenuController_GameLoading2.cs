/*
 * Shows the pre-match loading screen: both team names and helmet colours for the active game, plus
 * a gameplay tip. After a short wait it switches the game mode and hands over to the scene's
 * GameLoading state. Game and tip data come from SQLite queries. The PlayerPrefs key GameTip
 * carries a tip chosen in the main menu to the next loading screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class UIMenuController_GameLoading2 : UIMenuController_Base
{
	public TextMeshProUGUI teamOneLabel;
	public TextMeshProUGUI teamTwoLabel;
	public TextMeshProUGUI gamePlayTipLabel;
	
	public Helmet2 teamHelmet1;
	public Helmet2 teamHelmet2;
	
    private bool _started;
	// Use this for initialization
	void Start ()
	{
		// Unity calls OnEnable before Start, so Start runs the first launch and OnEnable repeats
		// it only after Start has set _started.
		StartOrEnable();
	}
	
	void OnEnable()
	{
	    if (_started)
	    {
	        StartOrEnable();
	    }
	}
	
	private void StartOrEnable()
	{
	    _started = true;
		LaunchTournament();
	}
	
	public void LaunchTournament()
	{
		UpdateUI();
		StartCoroutine(LaunchTournament_CR());
	}
	
	public IEnumerator LaunchTournament_CR()
	{
		EnergyController.Instance.IncrementDrain();
		// The scene state changes about three seconds after launch: one second before the mode
		// switch and two more after the music stop.
		yield return new WaitForSeconds(1.0f);
        GT_GameModeController.Instance.ChangeMode(GT_GameModeController.GameModes.StandardGame);
		PanelController2.Instance.SetMenuBarVisible(false);

	    AudioController.StopMusic(3.0f);
		yield return new WaitForSeconds(2.0f);
		
		SceneScript_Base.Instance.CurrentState = SceneScript_Base.SceneStates.GameLoading;
		yield return null;
	}
	
	private void UpdateUI()
	{
		UpdateTeamAndHelmetUI();
		UpdateTipUI();
	}
	
	private void UpdateTeamAndHelmetUI()
	{
		var gameID = GetActiveGame();
		if (gameID == -1)
		{
			return;
		}
        var game = new GT_Game(gameID);
		if (game.GameID < 1)
		{
			return;
		}
		
		var team1 = new GT_Team(game.Team1);
		GT_Uniform uniform = null;
		teamOneLabel.text = team1.TeamName.ToUpper();
        uniform = GT_Uniform.LoadUniform(team1.Uniform);
        teamHelmet1.SetHelmetColorsFromUniform(uniform);
		
		// The same GT_Team object is pointed at the second team to fill the second label and
		// helmet.
		team1.TeamID = game.Team2;
		uniform = GT_Uniform.LoadUniform(team1.Uniform);
		teamTwoLabel.text = team1.TeamName.ToUpper();
        teamHelmet2.SetHelmetColorsFromUniform(uniform);
	}

    private void UpdateTipUI()
    {
        // A stored value of 0 means no tip is pending, so a random one is picked; a stored ID is
        // shown once and then reset to 0.
        if (PlayerPrefs.GetInt("GameTip") == 0)
        {
            gamePlayTipLabel.text = GetRandomTip();
        }
        else
        {
            gamePlayTipLabel.text = GetGameTipByID(PlayerPrefs.GetInt("GameTip"));
            PlayerPrefs.SetInt("GameTip", 0);
        }
    }


    private string GetRandomTip()
    {
        var sql = "SELECT * FROM GameTips";

        var q = new SQLiteQuery(DB.Instance.db, sql);

        var tipIDList = new List<int>();
        while (q.Step() != false)
        {
            tipIDList.Add(q.GetInteger("nGameTipID"));
        }
        q.Release();

        var tipID = 1;
        if (tipIDList.Count > 0)
        {
            // Falls back to tip 1 when the table is empty.
            tipID = tipIDList[Random.Range(0,tipIDList.Count)];
        }

        var GameTip = "LEAD YOUR RECEIVERS WITH THE PASS";

        GameTip = GetGameTipByID(tipID);

        // The chosen ID is saved only in the main menu scene, so the next loading screen shows
        // that same tip.
        if (Application.loadedLevelName == Settings.MainMenu)
        {
            PlayerPrefs.SetInt("GameTip", tipID);
        }

        return GameTip;
    }

    private string AddReturnToCapitalizedTip(string gameTipString)
    {
        // The *n marker is swapped for a placeholder before ToUpper so it does not become *N; for
        // example, "Pass early*nscore" becomes "PASS EARLY", a line break, then "SCORE".
        gameTipString = gameTipString.Replace("*n", "!REPLACETHIS!");
        gameTipString = gameTipString.ToUpper();
        gameTipString = gameTipString.Replace("!REPLACETHIS!", "\n");
        return gameTipString;
    }

    private string GetGameTipByID(int gameTipID)
    {
        var sql = "SELECT * FROM Gametips WHERE nGameTipID = " + gameTipID;
        var q = new SQLiteQuery(DB.Instance.db, sql);

        var GameTip = "LEAD YOUR RECEIVERS WITH THE PASS";

        if (q.Step())
        {
            GameTip = q.GetString("sGameTip");
        }
        q.Release();

        GameTip = AddReturnToCapitalizedTip(GameTip);

        return GameTip;
    }
    
	private int GetActiveGame()
	{
		// Takes the first game with status 1, or -1 when there is none; the caller then leaves the
		// labels unchanged.
		var sql = "SELECT nGameID FROM Games WHERE nGameStatus = 1";
		var q = new SQLiteQuery(DB.Instance.db, sql);
		
		var gameID = -1;
		if (q.Step() != false)
		{
			gameID = q.GetInteger("nGameID");			
		}
		q.Release();
		return gameID;
	}

}
