/// <summary>
/// The score of the level played and whether its last prize was taken.
/// </summary>
public class LevelStats
{
    public int scores;
    public bool getLastPrize;
}
