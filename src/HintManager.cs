using UnityEngine;

/// <summary>
/// Spends hints and skips. A hint already paid for on a level, or on a fixed free level, is
/// shown again for free.
/// </summary>
public class HintManager : MonoBehaviour
{
    public static HintManager Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// True only when a hint was spent, so that the caller refreshes the count.
    /// </summary>
    public bool UseHint(LevelMap levelMap)
    {
        if (PrefInfo.IsHintUsedForThisLevel(levelMap.levelData.level))
        {
            OnHint(false);
            return false;
        }
        if (PrefInfo.GetTotalHint() <= 0)
        {
            return false;
        }
        OnHint(true);
        return true;
    }

    public void OnHint(bool paid)
    {
        LevelMap levelMap = GameController.Instance.levelGenerator.selectedLevelMap;
        int level = levelMap.levelData.level;
        levelMap.hint.SetActive(true);
        if (paid)
        {
            PrefInfo.SetTotalHint(PrefInfo.GetTotalHint() - 1);
            PrefInfo.SetLevelHint(level);
            FireBaseManager.Instance.LogUseHint(level);
        }
        else
        {
            FireBaseManager.Instance.LogFreeHint();
        }
    }

    /// <summary>
    /// With no skip left, a rewarded video pays for the skip instead.
    /// </summary>
    public bool UseSkip(LevelMap levelMap)
    {
        int skip = PrefInfo.GetTotalSkip();
        if (skip <= 0)
        {
            MasterControl.Instance.ShowRewardedAd(RewardType.Skip);
            return false;
        }
        PrefInfo.SetTotalSkip(skip - 1);
        FireBaseManager.Instance.LogUseSkip(levelMap.levelData.level);
        GameController.Instance.SkipLevel();
        return true;
    }
}
