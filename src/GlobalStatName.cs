/// <summary>
/// Names the statistics that are tracked across all games rather than per level.
/// </summary>
public enum GlobalStatName
{
    TotalKills,
    TotalGamesFinished
}
