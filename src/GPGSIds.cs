/// <summary>
/// Gathers fourteen achievement identifiers and one leaderboard identifier as string constants, so
/// other code can name each one through a field instead of repeating the literal string.
/// </summary>
public static class GPGSIds {
	/// <summary>
	/// Being const, each value is copied into calling code at compile time, so callers in other
	/// assemblies must be rebuilt before an edited value reaches them.
	/// </summary>
	public const string achievement_100x = "ACHIEVEMENT_100X_ID";
	public const string achievement_zero_hour = "ACHIEVEMENT_ZERO_HOUR_ID";
	public const string achievement_consistent = "ACHIEVEMENT_CONSISTENT_ID";
	/// <summary>
	/// This is the only leaderboard entry; every other field is an achievement.
	/// </summary>
	public const string leaderboard_leaderboard = "LEADERBOARD_LEADERBOARD_ID";
	public const string achievement_1000x = "ACHIEVEMENT_1000X_ID";
	public const string achievement_warpmaster = "ACHIEVEMENT_WARPMASTER_ID";
	public const string achievement_comet_hunter = "ACHIEVEMENT_COMET_HUNTER_ID";
	public const string achievement_3x_better = "ACHIEVEMENT_3X_BETTER_ID";
	public const string achievement_hard_braker = "ACHIEVEMENT_HARD_BRAKER_ID";
	public const string achievement_speed_up = "ACHIEVEMENT_SPEED_UP_ID";
	public const string achievement_harry_nooooo = "ACHIEVEMENT_HARRY_NOOOOO_ID";
	public const string achievement_500x = "ACHIEVEMENT_500X_ID";
	public const string achievement_full_garage = "ACHIEVEMENT_FULL_GARAGE_ID";
	public const string achievement_pedal_to_the_metal = "ACHIEVEMENT_PEDAL_TO_THE_METAL_ID";
	public const string achievement_take_my_money = "ACHIEVEMENT_TAKE_MY_MONEY_ID";
}
