/// <summary>
/// Holds one player's statistics for a single game, which PlayerCareerStats.AddGameStats sums into
/// career totals; YPC gives rushing yards per attempt, or 0 with no attempts.
/// </summary>
public class PlayerGameStats
{
	
	public FP_Controller_Base player;
	public int completions;
	public int attempts;
	public int interceptions;
	public float passingYards;
	public int passingTDs;
	public int receptions;
	public float receivingYards;
	public int receivingTDs;
	public float longestReception;
	public float yardsAfterCatch;
	public int rushingAttempts;
	public float longestRush;
	public float rushingYards;
	public float rushingTDs;

	public PlayerGameStats() { }

	public float YPC
	{
		get {
			if(rushingAttempts < 1)
				return 0;
			return (rushingYards / rushingAttempts);
		}
	}
}
