using UnityEngine;

/// <summary>
/// Reads the level list from Resources/Levels.txt, one level a line: MODE GOAL SLICES [TYPE].
/// </summary>
public class DataLoader : MonoBehaviour
{
    public static DataLoader Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Levels are numbered from 1 in line order, and Data.Add links each to the next.
    /// </summary>
    public Data Load()
    {
        Data data = new Data();
        string[] lines = Resources.Load<TextAsset>("Levels").text.Trim().Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            data.Add(new LevelData(i + 1, (Mode)(int.Parse(lines[i].Split(' ')[0]) - 1)));
        }
        return data;
    }
}
