/// <summary>
/// Leaderboard identifiers the plugin interface uses for scores, display and challenges.
/// </summary>
public enum eLeaderboardId {
    reachvulcano,
    distance,
    playcount
}
