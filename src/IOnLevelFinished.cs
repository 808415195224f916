/// <summary>
/// Told by a LevelMap when its goal is reached.
/// </summary>
public interface IOnLevelFinished
{
    void OnFinished(LevelMap levelMap, int totalStar = 0);
}
