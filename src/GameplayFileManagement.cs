/// <summary>
/// Which of a game's two teams plays offense: a career's own team (team type 0) when Team2 is one, else Team1.
/// </summary>
public class GameplayFileManagement
{
	public static int GetOffensiveTeam(GT_Game game)
	{
		return (new GT_Team(game.Team2).TeamType == 0) ? game.Team2 : game.Team1;
	}

	public static int GetDefensiveTeam(GT_Game game)
	{
		return (new GT_Team(game.Team2).TeamType == 0) ? game.Team1 : game.Team2;
	}
}
