using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level on the menu: its number, best stars and lock.
/// </summary>
public class LevelButton : MonoBehaviour
{
    [SerializeField] Text levelText;
    [SerializeField] Image[] stars;
    [SerializeField] GameObject lockImage;
    private LevelData levelData;
    private bool open;

    public void SetUp(LevelData levelData, int totalStar, bool open)
    {
        this.levelData = levelData;
        this.open = open;
        levelText.text = levelData.level.ToString();
        lockImage.SetActive(!open);
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(i < totalStar);
        }
    }

    /// <summary>
    /// A locked level does nothing.
    /// </summary>
    public void OnClick()
    {
        if (!open)
        {
            return;
        }
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);
        Controller.Instance.PrepareGame(levelData);
    }
}
