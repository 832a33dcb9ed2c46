/// <summary>
/// Groups string constants naming one leaderboard and six achievements, so callers refer to these
/// identifiers by field instead of repeating the literal text.
/// </summary>
public static class DashFleetID
{
    /// <summary>
    /// As a const, this value is compiled into each caller, so changing it requires rebuilding
    /// them.
    /// </summary>
    public const string leaderboard_dash_fleet = "LEADERBOARD_ID_DASH_FLEET";

    public const string achievement_silver_pilot = "ACHIEVEMENT_ID_SILVER_PILOT";
    public const string achievement_bronze_pilot = "ACHIEVEMENT_ID_BRONZE_PILOT";
    public const string achievement_carbon_pilot = "ACHIEVEMENT_ID_CARBON_PILOT";
    public const string achievement_platinum_pilot = "ACHIEVEMENT_ID_PLATINUM_PILOT";
    public const string achievement_meteor_dodger = "ACHIEVEMENT_ID_METEOR_DODGER";
    public const string achievement_gold_pilot = "ACHIEVEMENT_ID_GOLD_PILOT";
}
