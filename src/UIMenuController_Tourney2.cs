/*
 * Shows one tournament bracket for the current career and launches or resets its games. Once
 * TourneyLevel is set, UpdateTourneyDisplay does the main work. It loads the level's tournament ID
 * and games from the database into tourneyGameList and checks them with GamesAndBracketsAreValid.
 * It then fills the bracket slots, round bonus labels, start button and round highlight. If the
 * check fails, it starts ResetTourney_CR, which resets the level through TourneyFileManager and
 * redraws. CheckAndLaunchTournament uses the same game list and the stored tournament status to
 * mark one game active and open the loading panel, or to reset a finished bracket.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class UIMenuController_Tourney2 : MonoBehaviour {

	/// <summary>
	/// Slot views gathered from the children in hierarchy order; UpdateTourneyDisplay indexes them
	/// 0 to 6, so child order decides which slot shows which game.
	/// </summary>
	private UI_TourneySlot2 [] _tourneySlots;
	
	/// <summary>
	/// _tourneyLevel selects the bracket; _tourneyID and _tourneyRound are refreshed from it by
	/// LoadTourneyGames on each display update.
	/// </summary>
	protected int _tourneyLevel;
	protected int _tourneyID;
	protected int _tourneyRound;

	public TextMeshProUGUI RoundLabel_1;
	public TextMeshProUGUI RoundValueLabel_1;
	public TextMeshProUGUI RoundLabel_2;
	public TextMeshProUGUI RoundValueLabel_2;
	public TextMeshProUGUI RoundLabel_3;
	public TextMeshProUGUI RoundValueLabel_3;

	public TextMeshProUGUI tourneyLevelLabel;
    public TextMeshProUGUI tourneyLevelLabelDesc;
    public TextMeshProUGUI tourneyLevelAndRound;
	public TextMeshProUGUI tourneyGameValue;
    public Button startButton;

	public GameObject roundHighlight1;
	public GameObject roundHighlight2;
	public GameObject roundHighlight3;
	
	/// <summary>
	/// Games of the loaded tournament in the order the query returns them; entry i is drawn in slot
	/// i, and the last entry's bracket slot decides the expected round.
	/// </summary>
	private List<GT_Game> tourneyGameList;

	public GameObject debugAdvanceButton;
	public GameObject debugResetButton;
	public GameObject GameModesController;

	/// <summary>
	/// Outside the editor the debug advance and reset buttons are hidden unless this is set.
	/// </summary>
	public bool ShowDebugButtons = false;

	public GameObject NextBracketButton;
	public GameObject PreviousBracketButton;


	void Awake(){
		tourneyGameList = new List<GT_Game>();
		CheckAndSpawnTourneySlots();
	}

	IEnumerator Start(){
		if( Application.isEditor == false && ShowDebugButtons == false){
			debugAdvanceButton.SetActive(false);
			debugResetButton.SetActive(false);
		}

		yield return null;
	}

	void OnEnable(){
        // A level of 0 means none has been assigned yet, so enabling the panel before TourneyLevel
        // is set draws nothing.
        if (TourneyLevel != 0)
        {
            UpdateTourneyDisplay();
        }
	}

	void CheckAndSpawnTourneySlots(){
		// Only the first call searches the children; later calls keep the cached array.
		if(_tourneySlots == null){
			_tourneySlots = GetComponentsInChildren<UI_TourneySlot2>();
		}
	}

	void OnDisable(){
	}

	void UpdateTourneyIDAndRound(){
		_tourneyID = TourneyFileManager.TourneyID(_tourneyLevel);
		_tourneyRound = TourneyFileManager.DetermineTourneyRound(_tourneyID);
	}

	/// <summary>
	/// Rebuilds tourneyGameList from scratch: the tournament ID comes from the Tourneys table for
	/// this career and level, and each nGameID row of that tournament becomes a GT_Game loaded by
	/// its ID. With no tournament row the query runs with ID 0.
	/// </summary>
	void LoadTourneyGames(){
		if(tourneyGameList == null){
			tourneyGameList = new List<GT_Game>();
		}
		// Cleared so a redraw never appends to the games of an earlier load.
		tourneyGameList.Clear();

		_tourneyID = GetTourneyIDFromDB();
		_tourneyRound = TourneyFileManager.DetermineTourneyRound(_tourneyID);


		string sqlCommand = "SELECT nGameID FROM Games WHERE nTourneyID = " + _tourneyID;
		SQLiteQuery queryFetchGames = new SQLiteQuery(DB.Instance.db, sqlCommand);
		while(queryFetchGames.Step()){
			int gameID = queryFetchGames.GetInteger("nGameID");
			GT_Game gameObj = new GT_Game(gameID);
			tourneyGameList.Add(gameObj);
		}
		queryFetchGames.Release();

	}

	/// <summary>
	/// Returns false, after logging the reason, when the loaded games can't form a bracket;
	/// UpdateTourneyDisplay then resets the tournament instead of drawing.
	/// </summary>
	bool GamesAndBracketsAreValid(){
		
		//Determine if the tournament level is larger than the CAREER Level
		//Determine the Expected Round of the Tournament
		if(_tourneyLevel <= Career.Instance.CareerLevel  && tourneyGameList.Count == 0){
			Debug.LogError("The tournament was zero:" + _tourneyLevel + " Career Level: "  + Career.Instance.CareerLevel);
			return false;
		}
		
		int expectedRound = 0;
		int tourneyGameCount = tourneyGameList.Count;
		
		if(tourneyGameCount > 0){

			GT_Game lastGame = tourneyGameList[tourneyGameCount - 1];
			int bracketSlot = lastGame.TourneyBracketSlot;
			
			// Slots below 4 are round 1, slots 4 and 5 round 2 and slot 6 the final; for example a
			// last game in slot 5 needs at least 6 games loaded. Any slot above 6 leaves
			// expectedRound at 0 and fails.
			if(bracketSlot < 4 ){
				expectedRound = 1;
			}else if(bracketSlot == 4 || bracketSlot == 5){
				expectedRound = 2;
			}
			else if(bracketSlot == 6){
				expectedRound = 3;
			}
			
			if(expectedRound == 0){
				Debug.LogError(" Expecting Round is 0 = " + tourneyGameCount);
				return false;
			}

		}//end if tourney game greater than 0


		//Make sure we have enough games for game round 1
		if(expectedRound == 1 && tourneyGameCount < 4){
			Debug.LogError(" There aren't Enough Games...Num = " + tourneyGameCount);
			return false;
		}
		
		//Make sure we have enough games for game round 2
		if(expectedRound == 2 && tourneyGameCount < 6){
			Debug.LogError(" There aren't Enough Games...Num = " + tourneyGameCount);
			return false;
		}
		
		//Make sure we have enough games for game round 3
		if(expectedRound == 3 && tourneyGameCount < 7){
			Debug.LogError(" There aren't Enough Games...Num = " + tourneyGameCount);
			return false;
		}
		

		
		//Check each game to make sure we have valid Data
		foreach( GT_Game game in tourneyGameList){
			//Check the Teams
			if(game.Team1 <= 0 || game.Team2 <= 0){
				Debug.LogError("One of the Teams was  not initialized");
				return false;
			}
			
			if(game.TourneyID <= 0){
				Debug.LogError("Tourney Not Initialized");
				return false;
			}
			
			if(game.CareerID <= 0){
				Debug.LogError("Career Not Initialized");
				return false;
			}
			
			if(game.GameType <= 0){
				Debug.LogError("GameType Not Initialized");
				return false;
			}
		}//end foreach loop
		
		
		return true;
	}

	IEnumerator ResetAndReloadTourney(){
		//Update the Tournament Status
		Debug.Log("Reloading the Tournament due to error");
		// Waits until the reset coroutine has finished, including the redraw it does itself.
		yield return StartCoroutine("ResetTourney_CR");


	}

	/// <summary>
	/// Needs TourneyLevel set first. A failed check returns early and leaves labels and slots as
	/// they were until the reset redraws them.
	/// </summary>
	public void UpdateTourneyDisplay(){
		LoadTourneyGames();

		if(!GamesAndBracketsAreValid()){
			Debug.Log("Tourney Bracket Transform Name: " + transform.name);
			Debug.Log("This Bracket is Visible: " + gameObject.activeSelf);
			StartCoroutine("ResetAndReloadTourney");
			return;
		}

		// ID of the game to highlight as active; compared with the GameID of each unplayed game
		// below.
		int initializedGameID = TourneyFileManager.DetermineActiveGame(TourneyLevel, Career.Instance.CareerID, Career.Instance.CareerTeamID);

		tourneyLevelLabel.text = (TourneyFileManager.GetLevelName(TourneyLevel) + string.Empty).ToUpper();
	 	tourneyLevelAndRound.text = "Level " + _tourneyLevel + "/Round " + _tourneyRound;
				
		// Bonus amounts are shown only until the level has been won once; after that every round
		// shows $0. The level's Bonuses rows are read in query order, first row for round 1,
		// second for round 2 and third for round 3.
		int timesWon = TourneyFileManager.GetTourneyInt("nTimesWon", TourneyLevel);
		if(timesWon < 1){
		
			string sqlCommand = "SELECT * FROM Bonuses WHERE nLevel = " + TourneyLevel;
			SQLiteQuery queryFetchBonuses = new SQLiteQuery(DB.Instance.db, sqlCommand);
			queryFetchBonuses.Step();
			RoundValueLabel_1.text = "$" + queryFetchBonuses.GetInteger("nWinBonus");
			
			queryFetchBonuses.Step();
			RoundValueLabel_2.text = "$" + queryFetchBonuses.GetInteger("nWinBonus");
			
			queryFetchBonuses.Step();
			RoundValueLabel_3.text = "$" + queryFetchBonuses.GetInteger("nWinBonus");
			
			queryFetchBonuses.Release();
		
			// tourneyGameValue shows the current round's bonus without the dollar sign, so "$500"
			// becomes "500"; the round here comes from the game count, not from _tourneyRound.
			if(TourneyRound == 1){
				tourneyGameValue.text = RoundValueLabel_1.text.Replace("$",string.Empty);
			}
			if(TourneyRound == 2){
                tourneyGameValue.text = RoundValueLabel_2.text.Replace("$", string.Empty);
			}
			if(TourneyRound == 3){
				tourneyGameValue.text = RoundValueLabel_3.text.Replace("$",string.Empty);
			}
		}else{
			RoundValueLabel_1.text = "$0";
			RoundValueLabel_2.text = "$0";
			RoundValueLabel_3.text = "$0";
			tourneyGameValue.text = "0";
		}
		
		UpdateStartButton(TourneyStatus);
		bool isCareer = false;
		// One team object serves both teams of every game; reassigning TeamID comes before reading
		// its name and uniform.
		GT_Team teamObj = new GT_Team();
		// Seven slots: four round-1 games, two round-2 games and the final. _tourneySlots needs at
		// least seven entries, and slots past the loaded games are hidden. Every slot's highlight is
		// cleared first, so only the active game ends up highlighted.
		for(int i = 0; i < 7; i++){
			_tourneySlots[i].SetNormalMode();
			if(i < tourneyGameList.Count){
				_tourneySlots[i].DisplaySlotContent(true);
				
				teamObj.TeamID = tourneyGameList[i].Team1;
				_tourneySlots[i].SetTeamName(UI_TourneySlot2.SlotTypes.Top, teamObj.TeamName);
				
				isCareer = (teamObj.TeamType == 0) ? true : false;
				GT_Uniform uniObj = GT_Uniform.LoadUniform(teamObj.Uniform);
				_tourneySlots[i].SetHelmetColor(UI_TourneySlot2.SlotTypes.Top, uniObj);
				
				teamObj.TeamID = tourneyGameList[i].Team2;
				_tourneySlots[i].SetTeamName(UI_TourneySlot2.SlotTypes.Bottom, teamObj.TeamName);
				isCareer = (teamObj.TeamType == 0) ? true : false;
				
				uniObj = GT_Uniform.LoadUniform(teamObj.Uniform);
				_tourneySlots[i].SetHelmetColor(UI_TourneySlot2.SlotTypes.Bottom, uniObj);
				
				// GameWinner 0 marks an unplayed game, so only the active one is highlighted and
				// the others are cleared; 1 or 2 marks the top or bottom team as winner after both
				// scores are shown.
				if(tourneyGameList[i].GameWinner == 0){
					if(tourneyGameList[i].GameID == initializedGameID){
						_tourneySlots[i].SetActiveGameMode();
					}else{
						_tourneySlots[i].SetWinner(UI_TourneySlot2.SlotTypes.None);
						_tourneySlots[i].SetScore(UI_TourneySlot2.SlotTypes.None, 0);
					}
				}else{//displaye the winning score
					_tourneySlots[i].SetScore(UI_TourneySlot2.SlotTypes.Top, tourneyGameList[i].Team1Score);
					_tourneySlots[i].SetScore(UI_TourneySlot2.SlotTypes.Bottom, tourneyGameList[i].Team2Score);
					
					if(tourneyGameList[i].GameWinner == 1){
						_tourneySlots[i].SetWinner(UI_TourneySlot2.SlotTypes.Top);
					}else if(tourneyGameList[i].GameWinner == 2){
						_tourneySlots[i].SetWinner(UI_TourneySlot2.SlotTypes.Bottom);
					}
				}
			}else{
				_tourneySlots[i].DisplaySlotContent(false);
			}
		
		}//end for loop of the tourney games count
		
		UpdateBracketButtons();
		UpdateHighlightBackground();
		
	}
	
	private void UpdateHighlightBackground(){
		
		// The highlighted round follows the number of loaded games, not the stored tournament
		// round.
		int round = DetermineTourneyRound();
		roundHighlight1.SetActive(false);
		roundHighlight2.SetActive(false);
		roundHighlight3.SetActive(false);
		
		switch(round){
		case 1:
			roundHighlight1.SetActive(true);
			break;
		case 2:
			roundHighlight2.SetActive(true);
			break;
		case 3:
			roundHighlight3.SetActive(true);
			break;
		default:
		break;
		}
		
	}
	
	/// <summary>
	/// Status 0 hides the button, 1 offers to play and 2 offers a retry; any other value leaves the
	/// button as it was.
	/// </summary>
	private void UpdateStartButton(int tourneyStatus){
		
		if(tourneyStatus == 0){
			startButton.gameObject.SetActive(false);
		}
		
		if(tourneyStatus == 1){
			startButton.gameObject.SetActive(true);
			startButton.GetComponentInChildren<TextMeshProUGUI>().text = "PLAY NOW!";
			
		}
		
		if(tourneyStatus == 2){
			startButton.gameObject.SetActive(true);
			startButton.GetComponentInChildren<TextMeshProUGUI>().text = "TRY AGAIN!";
		}
	}
	
	public void UpdateBracketButtons(){

	}

	
	public int TourneyLevel{
		get{return _tourneyLevel;}
		set{_tourneyLevel = value;}
	}
	
	/// <summary>
	/// Read and written through TourneyFileManager for the current level on every access; nothing
	/// is cached here.
	/// </summary>
	public int TourneyStatus{
		get{return TourneyFileManager.GetTourneyInt("nTourneyStatus", TourneyLevel);}
		set{
			
			TourneyFileManager.SetTourneyInt("nTourneyStatus", value, TourneyLevel);
		}
	}
	
	
	public void LaunchTournament(){
		CheckAndLaunchTournament();
	}
	
	/// <summary>
	/// The game panels change only when CheckForActiveGame has already marked a game active;
	/// without energy the recharge panel opens and that game stays marked.
	/// </summary>
	public void CheckAndLaunchTournament(){
		if(CheckForActiveGame()){
			if(EnergyController.Instance.CanPlay()){
			
				PanelController2.Instance.ShowPanel("GameLoading");
				PanelController2.Instance.HidePanel("GameModes");
                AudioController.Play("play_now");
			}else{
				PanelController2.Instance.ShowPanel("Recharge");		
			}
		}
	}
	
	/// <summary>
	/// An empty list starts a reset. Status 1 deactivates all games, then finds the level's active
	/// game, saves it with GameStatus 1 and returns true. If no game is found, the status is
	/// recomputed, the bracket redrawn and the game modes object asked to check its bracket. Status
	/// 2 resets the tournament. Every other path returns false.
	/// </summary>
	private bool CheckForActiveGame(){
		if(tourneyGameList.Count == 0){
			StartCoroutine("ResetAndReloadTourney");
			return false;
		}
				
		if(TourneyStatus == 1){
			TourneyFileManager.DeactivateAllGames();
			
			int gameID = TourneyFileManager.DetermineActiveGame(_tourneyLevel);
			
			if(gameID == -1){
				Debug.LogError("No Active Game - Attempt to update tournament");
				
				TourneyFileManager.UpdateTourneyStatus(TourneyLevel, Career.Instance.CareerID, Career.Instance.CareerTeamID);
				UpdateTourneyDisplay();
				
				if(GameModesController != null){
					GameModesController.SendMessage("CheckCorrectTourneyBracket");
				}
				return false;
			}
			
			GT_Game gameObj = new GT_Game(gameID);
			gameObj.GameStatus = 1;
			gameObj.DBSave();
			
			return true;
			
		}else if(TourneyStatus == 2){
			//Reset TourneyStatus
			ResetTourney();
		}
		
		return false;
	}
	
	private void DeactivateAllGames(){
		// Clears the active flag on every game of the current career.
		string sqlCommand = "Update Games SET nGameStatus = 0 WHERE nGameStatus = 1 AND nCareerID = " + Career.Instance.CareerID;
		SQLiteQuery queryDeactivate = new SQLiteQuery(DB.Instance.db, sqlCommand);
		queryDeactivate.Step();
		queryDeactivate.Release();
	}
	
	public void AdvanceRound(){
		// Simulates the player's pending game, recomputes the tournament status, then redraws so
		// the bracket shows the new result.
		TourneyFileManager.SimulatePlayerGame(TourneyLevel, Career.Instance.CareerTeamID);
		TourneyFileManager.UpdateTourneyStatus(TourneyLevel, Career.Instance.CareerID, Career.Instance.CareerTeamID);

		
		UpdateTourneyDisplay();
	}
	
	public void ResetTourney(){
		StartCoroutine( ResetTourney_CR());

	}

	/// <summary>
	/// Blocks all panel input and shows the activity view for the reset, yielding a frame between
	/// steps so each change can be drawn. After the reset and redraw, it refreshes the level and
	/// round label of the UIMenuController_GameModes2 under the same root, which must exist, and
	/// then restores input.
	/// </summary>
	public IEnumerator ResetTourney_CR(){
		PanelController2.Instance.DisableAllInteractivity(true);
		yield return null;
		GT_ActivityView.ShowBezelActivityViewWithLabel("Resetting Brackets");
		yield return null;

		Debug.Log("Trying to Reset TourneyLeval: " + TourneyLevel);
		TourneyFileManager.ResetTourney(TourneyLevel);
		UpdateTourneyDisplay();
		transform.root.gameObject.GetComponentInChildren<UIMenuController_GameModes2>().SetLevelRoundLabel();

		yield return null;
		GT_ActivityView.HideActivityView();
		PanelController2.Instance.DisableAllInteractivity(false);
	}
	
	/// <summary>
	/// Round from game count alone: up to 4 games is round 1, 5 or 6 is round 2, and 7 or more is
	/// round 3.
	/// </summary>
	private int DetermineTourneyRound(){
		if(tourneyGameList.Count < 5){
			return 1;
		}
		if(tourneyGameList.Count < 7){
			return 2;
		}
		return 3;
	}

	public int TourneyRound{
		get{return DetermineTourneyRound();}
	}
	
	/// <summary>
	/// Gets the tourney ID from DB.
	/// 
	/// Dependant on the tourneyLevel being set
	/// </summary>
	/// <returns>The tourney ID from DB.</returns>
	public int GetTourneyIDFromDB(){
		// Stays 0 when the career has no tournament row for this level.
		int tourneyID = 0;
		string sqlString = "SELECT nTourneyID FROM Tourneys WHERE nCareerID = " + Career.Instance.CareerID + " AND nTourneyLevel = " + TourneyLevel;
		SQLiteQuery queryGetID = new SQLiteQuery(DB.Instance.db, sqlString);
		
		if(queryGetID.Step()){
			tourneyID = queryGetID.GetInteger("nTourneyID");
		}
		queryGetID.Release();
		return tourneyID;
	}
	
}
