using UnityEngine;

/// <summary>
/// Sets the game going and moves between the menu and a level.
/// </summary>
public class Controller : MonoBehaviour
{
    public static Controller Instance;
    public static bool TEST_MODE = false;
    public static int totalLevelPerChapter = 20;
    public static int totalChapter = 3;
    public static int totalLevel = 60;

    /// <summary>
    /// One row a result: 1, 2 and 3 stars.
    /// </summary>
    public static string[,] congratTexts =
    {
        { "Cleared", "Not bad", "Good", "Done", "Nice try" },
        { "Great", "Very good", "Well done", "Nice cut", "Sweet" },
        { "Perfect", "Excellent", "Amazing", "Brilliant", "Genius" }
    };

    public Material[] themeMaterials;
    public MessagePanel messagePanel;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        PrepareMenu();
    }

    /// <summary>
    /// The game and its HUD are shown before they are cleaned and set up, as both start
    /// coroutines.
    /// </summary>
    public void PrepareGame(LevelData levelData)
    {
        PrefInfo.SetSelectedLevel(levelData.level);
        MenuController.Instance.Hide();
        GameController.Instance.Show();
        GameController.Instance.ui.Show();
        GameController.Instance.Clean();
        GameController.Instance.SetUp(levelData);
    }

    public void PrepareMenu()
    {
        GameController.Instance.Hide();
        GameController.Instance.ui.Hide();
        MenuController.Instance.SetUp();
        MenuController.Instance.Show();
        MenuController.Instance.HotStart();
    }
}
