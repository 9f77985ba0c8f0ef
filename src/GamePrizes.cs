using UnityEngine;
using System.Collections;

/// <summary>
/// Works out post-game cash rewards. At game start it loads bonus values: tournament games
/// (GameType 1) read them from the Bonuses table by tourney level and bracket round, and type 2
/// games use fixed amounts. At GameOver it adds the sum of the win/loss, QB rating, yard and
/// touchdown bonuses to the account.
/// </summary>
public class GamePrizes : MessengerEnabledBehavior
{
	public int winBonusValue;
	public int lossBonusValue;
	public int QBRatingBonusValue;
	
	/// <summary>
	/// Both multipliers are set only for game types 1 and 2; for any other type they keep their
	/// current value, 0 at first, which makes the yard and touchdown bonuses 0.
	/// </summary>
	private float _passingYardBonusMultiplier;
	private float _touchDownBonusMultiplier;
	

    #region PropertiesSingleton
    private static GamePrizes _instance;
    
	#endregion
	#region Data Bits
	void GetBonusValuesFromDB()
	{
		
		GT_Game theGame = new GT_Game(SceneScript_Base.Instance.ActiveGame.GameID);
		
		if (theGame.GameType == 1)
		{
			int tourneyLevel = TourneyFileManager.GetTourneyLevelFromID(theGame.TourneyID);
			int round;
			// Bracket slots 0 to 3 count as round 1, slots 4 and 5 as round 2, and any higher slot
			// as round 3.
			if (theGame.TourneyBracketSlot < 4)
			{
				round = 1;
			}
			else if (theGame.TourneyBracketSlot < 6)
			{
				round = 2;
			}
			else
				round = 3;
			
			int timesWon = TourneyFileManager.GetTourneyInt("nTimesWon", tourneyLevel);
			string sqlCommand = "SELECT * FROM Bonuses Where nLevel = ? AND nRound = ?";
			
			SQLiteQuery query = new SQLiteQuery(DB.Instance.db, sqlCommand);
			query.Bind(tourneyLevel);
			query.Bind(round);
			
			
				if(query.Step())
				{
					// Once the tourney has been won at least once, the win and loss bonuses become
					// 0, but the QB rating bonus is still read.
					lossBonusValue = ((timesWon < 1) ? query.GetInteger("nLossBonus"): 0);
					winBonusValue = ((timesWon < 1) ? query.GetInteger("nWinBonus") : 0);
					QBRatingBonusValue = query.GetInteger("nQBRatingBonus");
				}
				else
				{
					// If no row is found, the three bonus values keep whatever they held before.
					print("WE DIDN't FIND IT");
				}
			query.Release();
			_passingYardBonusMultiplier = 1;
			_touchDownBonusMultiplier = 1;
		}
		else if (theGame.GameType == 2)
		{
			print ("This would be another type of game");
			lossBonusValue = 100;
			winBonusValue = 150;
			QBRatingBonusValue = 100;
			_passingYardBonusMultiplier = 1;
			_touchDownBonusMultiplier = 1;
			
		}
	}
	#endregion
	#region PrizeCalculations
	public int PostGameCashBonus()
	{
		// Only a strictly higher score counts as a win, so a tie pays the loss bonus.
		if (ScoreKeeper_Base.Instance.CurrentScore > ScoreKeeper_Base.Instance.ScoreToBeat)
		{
			return PostGameCashBonus(true);
		}
		else
			return PostGameCashBonus(false);
		
	}
	public int PostGameCashBonus(bool didWin)
	{
		if (didWin)
		{
			return winBonusValue;
		}
		return lossBonusValue;
	}

	public int QBRatingBonus()
	{
		return QBRatingBonus(StatsTracker.Instance.QBRating());
	}

	public int QBRatingBonus(float qbRating)
	{
		// The threshold is inclusive: a rating of exactly 100 earns the bonus.
		if (qbRating >= 100)
		{
			return QBRatingBonusValue;
		}
		return 0;
		
	}
	
	public int YardBonus()
	{
		// The int casts drop fractional yards before the sum is taken.
		return YardBonus((int)StatsTracker.Instance.QB.passingYards, (int)StatsTracker.Instance.QB.rushingYards);
	}
	
	public int YardBonus(float passingYards, float rushingYards)
	{
		float totalYards = passingYards + rushingYards;
		// 210 passing and 35 rushing yards with a multiplier of 1 give 245.
		return ((int)(totalYards * _passingYardBonusMultiplier));
	}
	
	public int TouchdownBonus()
	{
		int totalTouchdowns = StatsTracker.Instance.PassingTouchDowns + StatsTracker.Instance.RushingTouchdowns;
		return TouchdownBonus(totalTouchdowns);
	}
	
	public int TouchdownBonus(int touchDowns)
	{
		float multiplier = 25;
		// Three touchdowns at 25 each with a multiplier of 1 give 75.
		return ((int)(touchDowns * multiplier * _touchDownBonusMultiplier));
	}
	
	public int BalancedAttackBonus()
	{
		int minReceptions = 3;
		int bonusValue = RCPrefs.GetEncryptedInt("BalancedAttackBonus", 250);
		
		bool successfulAttack = true;
		// All three receivers need at least 3 receptions each; if any one falls short, the bonus
		// is 0.
		if (StatsTracker.Instance.xWR.receptions < minReceptions)
		{
			successfulAttack = false;
		}
		if (StatsTracker.Instance.yWR.receptions < minReceptions)
		{
			successfulAttack = false;
		}
		if (StatsTracker.Instance.zWR.receptions < minReceptions)
		{
			successfulAttack = false;
		}
		if (!successfulAttack)
		{
			bonusValue = 0;
		}
		
		return bonusValue;
	}
	
	public int TotalBonus()
	{
		// BalancedAttackBonus is not part of this sum.
		return PostGameCashBonus() + QBRatingBonus() + YardBonus() + TouchdownBonus();
	}
	#endregion
	
	#region Non Overriden Methods
	public void AddWinningsToAccount()
	{
		AccountController.Instance.AddCash( TotalBonus() );
	}
	#endregion
	
	#region Overriden Methods
    protected override IEnumerator GameStartedFromSS()
    {
		GetBonusValuesFromDB();
		yield return base.GameStartedFromSS();
    }
	
	protected override IEnumerator GameOver()
	{
        // The payout waits one frame after the GameOver message arrives.
        yield return null;
		AddWinningsToAccount();
	}
	
	#endregion
    #region PropertiesSingleton
    public static GamePrizes Instance
    {
        get
        {
            if (!_instance)
            {
                // First we try to find any active instances of this, in the event that there
                // are any active instances, we pull one of them and set it to our _instance
                GamePrizes[] managers = FindObjectsOfType(typeof(GamePrizes)) as GamePrizes[];

                if (managers.Length > 0)
                {
                    _instance = managers[0];
                }
            }
            if (_instance == null) // If our instance is stil null, then we add it to the scene manually.
            {
                GameObject gameManagerControllerParent = new GameObject();
                _instance = gameManagerControllerParent.AddComponent<GamePrizes>();
                gameManagerControllerParent.name = ("__GameplayControllers");
            }

            return _instance;
        }
    }
    #endregion
}
