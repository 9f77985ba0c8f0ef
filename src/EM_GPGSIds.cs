/// <summary>
/// Each constant holds the identifier passed to the games services, and its trailing comment gives
/// the title players see. Achievements and leaderboards are mixed together and not sorted, so
/// search by name rather than position.
/// </summary>
public static class EM_GPGSIds
{
			/// <summary>
			/// The passing-game achievements come in 100, 200 and 300 yard steps.
			/// </summary>
			public const string achievement_300_yd_passing_game = "placeholder_achievement_300_yd_passing_game";	//300 YARD PASSING GAME!
	/// <summary>
	/// Leaderboards run from level 1 to 16, one per tier's finals. Each name embeds the level
	/// number and tier, with a double underscore after the number.
	/// </summary>
	public const string leaderboard_level_10__pro_finals = "placeholder_leaderboard_level_10__pro_finals";	//LEVEL 10 - PRO FINALS
			/// <summary>
			/// Wins, rusher, scorer and QB achievements each come in rookie, pro, all-star and hall
			/// of fame grades. Tournament achievements follow the same tier names as the
			/// leaderboard levels, plus training camp.
			/// </summary>
			public const string achievement_rookie_wins = "placeholder_achievement_rookie_wins";	//ROOKIE WINS!
			public const string achievement_hall_of_fame_qb = "placeholder_achievement_hall_of_fame_qb";	//HALL OF FAME QB!
	public const string leaderboard_level_9__starter_finals = "placeholder_leaderboard_level_9__starter_finals";	//LEVEL 9 - STARTER FINALS
			public const string achievement_senior_tournament = "placeholder_achievement_senior_tournament";	//SENIOR TOURNAMENT!
	public const string leaderboard_level_16__hall_of_fame_finals = "placeholder_leaderboard_level_16__hall_of_fame_finals";	//LEVEL 16 - HALL OF FAME FINALS
			public const string achievement_allamerican_tournament = "placeholder_achievement_allamerican_tournament";	//ALLAMERICAN TOURNAMENT!
	public const string leaderboard_level_14__champion_finals = "placeholder_leaderboard_level_14__champion_finals";	//LEVEL 14 - CHAMPION FINALS
			public const string achievement_allstar_scorer = "placeholder_achievement_allstar_scorer";	//ALL-STAR SCORER!
			public const string achievement_training_camp = "placeholder_achievement_training_camp";	//TRAINING CAMP
			public const string achievement_pro_tournament = "placeholder_achievement_pro_tournament";	//PRO TOURNAMENT!
			public const string achievement_freshman_tournament = "placeholder_achievement_freshman_tournament";	//FRESHMAN TOURNAMENT!
			public const string achievement_pro_scorer = "placeholder_achievement_pro_scorer";	//PRO SCORER!
			public const string achievement_allstar_wins = "placeholder_achievement_allstar_wins";	//ALL-STAR WINS!
			public const string achievement_junior_tournament = "placeholder_achievement_junior_tournament";	//JUNIOR TOURNAMENT!
			public const string achievement_rookie_rusher = "placeholder_achievement_rookie_rusher";	//ROOKIE RUSHER!
			public const string achievement_pro_qb = "placeholder_achievement_pro_qb";	//PRO QB!
			public const string achievement_hall_of_fame_rusher = "placeholder_achievement_hall_of_fame_rusher";	//HALL OF FAME RUSHER!
	public const string leaderboard_level_11__veteran_finals = "placeholder_leaderboard_level_11__veteran_finals";	//LEVEL 11 - VETERAN FINALS
	public const string leaderboard_level_2__sophomore_finals = "placeholder_leaderboard_level_2__sophomore_finals";	//LEVEL 2 - SOPHOMORE FINALS
			public const string achievement_allpro_tournament = "placeholder_achievement_allpro_tournament";	//ALLPRO TOURNAMENT!
			public const string achievement_rookie_qb = "placeholder_achievement_rookie_qb";	//ROOKIE QB!
	public const string leaderboard_level_13__franchise_finals = "placeholder_leaderboard_level_13__franchise_finals";	//LEVEL 13 - FRANCHISE FINALS
			public const string achievement_pro_wins = "placeholder_achievement_pro_wins";	//PRO WINS!
	public const string leaderboard_level_3__junior_finals = "placeholder_leaderboard_level_3__junior_finals";	//LEVEL 3 - JUNIOR FINALS
			public const string achievement_200_yd_passing_game = "placeholder_achievement_200_yd_passing_game";	//200 YARD PASSING GAME!
			public const string achievement_rookie_tournament = "placeholder_achievement_rookie_tournament";	//ROOKIE TOURNAMENT!
	public const string leaderboard_level_6__redshirt_finals = "placeholder_leaderboard_level_6__redshirt_finals";	//LEVEL 6 - REDSHIRT FINALS
	public const string leaderboard_level_12__allpro_finals = "placeholder_leaderboard_level_12__allpro_finals";	//LEVEL 12 - ALLPRO FINALS
			public const string achievement_hall_of_fame_tournament = "placeholder_achievement_hall_of_fame_tournament";	//HALL OF FAME TOURNAMENT!
			public const string achievement_starter_tournament = "placeholder_achievement_starter_tournament";	//STARTER TOURNAMENT!
			public const string achievement_redshirt_tournament = "placeholder_achievement_redshirt_tournament";	//REDSHIRT TOURNAMENT!
	public const string leaderboard_level_15__legend_finals = "placeholder_leaderboard_level_15__legend_finals";	//LEVEL 15 - LEGEND FINALS!
	public const string leaderboard_level_1__freshman_finals = "placeholder_leaderboard_level_1__freshman_finals";	//LEVEL 1 - FRESHMAN FINALS
			public const string achievement_hall_of_fame_wins = "placeholder_achievement_hall_of_fame_wins";	//HALL OF FAME WINS!
	public const string leaderboard_level_5__bluechip_finals = "placeholder_leaderboard_level_5__bluechip_finals";	//LEVEL 5 - BLUECHIP FINALS
	public const string leaderboard_level_8__rookie_finals = "placeholder_leaderboard_level_8__rookie_finals";	//LEVEL 8 - ROOKIE FINALS
			public const string achievement_champion_tournament = "placeholder_achievement_champion_tournament";	//CHAMPION TOURNAMENT!
	public const string leaderboard_level_7__allamerican_finals = "placeholder_leaderboard_level_7__allamerican_finals";	//LEVEL 7 - ALLAMERICAN FINALS
			public const string achievement_allstar_rusher = "placeholder_achievement_allstar_rusher";	//ALL-STAR RUSHER!
	public const string leaderboard_level_4__senior_finals = "placeholder_leaderboard_level_4__senior_finals";	//LEVEL 4 - SENIOR FINALS
			public const string achievement_pro_rusher = "placeholder_achievement_pro_rusher";	//PRO RUSHER!
			public const string achievement_allstar_qb = "placeholder_achievement_allstar_qb";	//ALLSTAR QB!
			public const string achievement_franchise_tournament = "placeholder_achievement_franchise_tournament";	//FRANCHISE TOURNAMENT!
			public const string achievement_100_yd_passing_game = "placeholder_achievement_100_yd_passing_game";	//100 YARD PASSING GAME!
			public const string achievement_legend_tournament = "placeholder_achievement_legend_tournament";	//LEGEND TOURNAMENT!
			public const string achievement_sophomore_tournament = "placeholder_achievement_sophomore_tournament";	//SOPHOMORE TOURNAMENT!
			public const string achievement_hall_of_fame_scorer = "placeholder_achievement_hall_of_fame_scorer";	//HALL OF FAME SCORER!
			public const string achievement_veteran_tournament = "placeholder_achievement_veteran_tournament";	//VETERAN TOURNAMENT!
			public const string achievement_rookie_scorer = "placeholder_achievement_rookie_scorer";	//ROOKIE SCORER!
			public const string achievement_bluechip_tournament = "placeholder_achievement_bluechip_tournament";	//BLUECHIP TOURNAMENT!
}
