/*
 * Holds Google Play Games identifiers as constants: one leaderboard, which Gplay reports scores
 * to, and five achievements.
 */
namespace DraroVio {
	public static class GPGSIds {
		public const string leaderboard_crazy_cat = "LEADERBOARD_ID_PLACEHOLDER";
		public const string achievement_crazy_cat_1 = "ACHIEVEMENT_1_ID_PLACEHOLDER";
		public const string achievement_crazy_cat_2 = "ACHIEVEMENT_2_ID_PLACEHOLDER";
		public const string achievement_crazy_cat_3 = "ACHIEVEMENT_3_ID_PLACEHOLDER";
		public const string achievement_crazy_cat_4 = "ACHIEVEMENT_4_ID_PLACEHOLDER";
		public const string achievement_crazy_cat_5 = "ACHIEVEMENT_5_ID_PLACEHOLDER";
	}
}
