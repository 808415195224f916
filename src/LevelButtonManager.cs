using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu's level buttons, 20 a chapter container.
/// </summary>
public class LevelButtonManager : MonoBehaviour
{
    [SerializeField] GameObject buttonPrefab;
    [SerializeField] Transform[] chapters;
    private List<LevelButton> buttons = new List<LevelButton>();

    /// <summary>
    /// The buttons are made on the first call; every call refreshes their stars and locks. A level
    /// is open when it or the one before it is finished.
    /// </summary>
    public void SetUp(Data data)
    {
        if (buttons.Count == 0)
        {
            for (int level = 1; level <= data.Count(); level++)
            {
                GameObject button = Instantiate(buttonPrefab, chapters[(level - 1) / Controller.totalLevelPerChapter]);
                button.name = "Level" + level;
                button.SetActive(true);
                buttons.Add(button.GetComponent<LevelButton>());
            }
        }
        for (int level = 1; level <= buttons.Count; level++)
        {
            bool open = level == 1 || PrefInfo.IsThisLevelFinished(level) || PrefInfo.IsThisLevelFinished(level - 1);
            buttons[level - 1].SetUp(data.Get(level), PrefInfo.GetTotalStarForLevel(level), open);
        }
    }
}
