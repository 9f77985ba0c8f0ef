/*
 * Holds string identifiers for sixteen leaderboards, one per level from 1 to 16, and thirty-six
 * achievements, each as a public constant. Nothing here runs. A caller who misspells a constant's
 * name gets a compile error, which a mistyped literal string would not give. Each value repeats
 * its field name in upper case behind an ACHIEVEMENT_ID_ or LEADERBOARD_ID_ prefix. Entries appear
 * in no particular order.
 */
namespace welsarix2 {
    /// <summary>
    /// Because these are const fields, the C# compiler copies each value into every assembly that
    /// reads it, so a changed value takes effect there only after that assembly is rebuilt.
    /// </summary>
    public static class GPGSIds {
        /// <summary>
        /// One of three passing-game achievements, for 100, 200 and 300 yards; the other two sit
        /// further down.
        /// </summary>
        public const string achievement_300_yd_passing_game = "ACHIEVEMENT_ID_300_YD_PASSING_GAME";
        /// <summary>
        /// Leaderboard field names put a double underscore between the level number and the tier,
        /// but the values use a single one: leaderboard_level_10__pro_finals maps to
        /// LEADERBOARD_ID_LEVEL_10_PRO_FINALS, so plain upper-casing of a name does not give its
        /// value.
        /// </summary>
        public const string leaderboard_level_10__pro_finals = "LEADERBOARD_ID_LEVEL_10_PRO_FINALS";
        /// <summary>
        /// Wins, scorer, rusher and qb achievements exist for exactly four tiers: rookie, allstar,
        /// pro and hall_of_fame.
        /// </summary>
        public const string achievement_rookie_wins = "ACHIEVEMENT_ID_ROOKIE_WINS";
        public const string achievement_hall_of_fame_qb = "ACHIEVEMENT_ID_HALL_OF_FAME_QB";
        public const string leaderboard_level_9__starter_finals = "LEADERBOARD_ID_LEVEL_9_STARTER_FINALS";
        public const string achievement_senior_tournament = "ACHIEVEMENT_ID_SENIOR_TOURNAMENT";
        public const string leaderboard_level_16__hall_of_fame_finals = "LEADERBOARD_ID_LEVEL_16_HALL_OF_FAME_FINALS";
        public const string achievement_allamerican_tournament = "ACHIEVEMENT_ID_ALLAMERICAN_TOURNAMENT";
        public const string leaderboard_level_14__champion_finals = "LEADERBOARD_ID_LEVEL_14_CHAMPION_FINALS";
        public const string achievement_allstar_scorer = "ACHIEVEMENT_ID_ALLSTAR_SCORER";
        /// <summary>
        /// training_camp is the only achievement with no tier or statistic in its name.
        /// </summary>
        public const string achievement_training_camp = "ACHIEVEMENT_ID_TRAINING_CAMP";
        public const string achievement_pro_tournament = "ACHIEVEMENT_ID_PRO_TOURNAMENT";
        /// <summary>
        /// Each of the sixteen tournament achievements shares its tier word with one leaderboard,
        /// as freshman_tournament does with leaderboard_level_1__freshman_finals.
        /// </summary>
        public const string achievement_freshman_tournament = "ACHIEVEMENT_ID_FRESHMAN_TOURNAMENT";
        public const string achievement_pro_scorer = "ACHIEVEMENT_ID_PRO_SCORER";
        public const string achievement_allstar_wins = "ACHIEVEMENT_ID_ALLSTAR_WINS";
        public const string achievement_junior_tournament = "ACHIEVEMENT_ID_JUNIOR_TOURNAMENT";
        public const string achievement_rookie_rusher = "ACHIEVEMENT_ID_ROOKIE_RUSHER";
        public const string achievement_pro_qb = "ACHIEVEMENT_ID_PRO_QB";
        public const string achievement_hall_of_fame_rusher = "ACHIEVEMENT_ID_HALL_OF_FAME_RUSHER";
        public const string leaderboard_level_11__veteran_finals = "LEADERBOARD_ID_LEVEL_11_VETERAN_FINALS";
        public const string leaderboard_level_2__sophomore_finals = "LEADERBOARD_ID_LEVEL_2_SOPHOMORE_FINALS";
        public const string achievement_allpro_tournament = "ACHIEVEMENT_ID_ALLPRO_TOURNAMENT";
        public const string achievement_rookie_qb = "ACHIEVEMENT_ID_ROOKIE_QB";
        public const string leaderboard_level_13__franchise_finals = "LEADERBOARD_ID_LEVEL_13_FRANCHISE_FINALS";
        public const string achievement_pro_wins = "ACHIEVEMENT_ID_PRO_WINS";
        public const string leaderboard_level_3__junior_finals = "LEADERBOARD_ID_LEVEL_3_JUNIOR_FINALS";
        public const string achievement_200_yd_passing_game = "ACHIEVEMENT_ID_200_YD_PASSING_GAME";
        public const string achievement_rookie_tournament = "ACHIEVEMENT_ID_ROOKIE_TOURNAMENT";
        public const string leaderboard_level_6__redshirt_finals = "LEADERBOARD_ID_LEVEL_6_REDSHIRT_FINALS";
        public const string leaderboard_level_12__allpro_finals = "LEADERBOARD_ID_LEVEL_12_ALLPRO_FINALS";
        public const string achievement_hall_of_fame_tournament = "ACHIEVEMENT_ID_HALL_OF_FAME_TOURNAMENT";
        public const string achievement_starter_tournament = "ACHIEVEMENT_ID_STARTER_TOURNAMENT";
        public const string achievement_redshirt_tournament = "ACHIEVEMENT_ID_REDSHIRT_TOURNAMENT";
        public const string leaderboard_level_15__legend_finals = "LEADERBOARD_ID_LEVEL_15_LEGEND_FINALS";
        /// <summary>
        /// Level numbers give the tier order that field order does not: 1 freshman, 2 sophomore, 3
        /// junior, 4 senior, 5 bluechip, 6 redshirt, 7 allamerican, 8 rookie, 9 starter, 10 pro, 11
        /// veteran, 12 allpro, 13 franchise, 14 champion, 15 legend, 16 hall_of_fame.
        /// </summary>
        public const string leaderboard_level_1__freshman_finals = "LEADERBOARD_ID_LEVEL_1_FRESHMAN_FINALS";
        public const string achievement_hall_of_fame_wins = "ACHIEVEMENT_ID_HALL_OF_FAME_WINS";
        public const string leaderboard_level_5__bluechip_finals = "LEADERBOARD_ID_LEVEL_5_BLUECHIP_FINALS";
        public const string leaderboard_level_8__rookie_finals = "LEADERBOARD_ID_LEVEL_8_ROOKIE_FINALS";
        public const string achievement_champion_tournament = "ACHIEVEMENT_ID_CHAMPION_TOURNAMENT";
        public const string leaderboard_level_7__allamerican_finals = "LEADERBOARD_ID_LEVEL_7_ALLAMERICAN_FINALS";
        public const string achievement_allstar_rusher = "ACHIEVEMENT_ID_ALLSTAR_RUSHER";
        public const string leaderboard_level_4__senior_finals = "LEADERBOARD_ID_LEVEL_4_SENIOR_FINALS";
        public const string achievement_pro_rusher = "ACHIEVEMENT_ID_PRO_RUSHER";
        public const string achievement_allstar_qb = "ACHIEVEMENT_ID_ALLSTAR_QB";
        public const string achievement_franchise_tournament = "ACHIEVEMENT_ID_FRANCHISE_TOURNAMENT";
        public const string achievement_100_yd_passing_game = "ACHIEVEMENT_ID_100_YD_PASSING_GAME";
        public const string achievement_legend_tournament = "ACHIEVEMENT_ID_LEGEND_TOURNAMENT";
        public const string achievement_sophomore_tournament = "ACHIEVEMENT_ID_SOPHOMORE_TOURNAMENT";
        public const string achievement_hall_of_fame_scorer = "ACHIEVEMENT_ID_HALL_OF_FAME_SCORER";
        public const string achievement_veteran_tournament = "ACHIEVEMENT_ID_VETERAN_TOURNAMENT";
        public const string achievement_rookie_scorer = "ACHIEVEMENT_ID_ROOKIE_SCORER";
        /// <summary>
        /// No two constants in this class share a value.
        /// </summary>
        public const string achievement_bluechip_tournament = "ACHIEVEMENT_ID_BLUECHIP_TOURNAMENT";
    }
}
