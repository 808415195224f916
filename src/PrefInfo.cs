/*
 * Static wrappers around PlayerPrefs for the ad flag, hints, skips, level completion, stars and
 * the selected level. Per-level keys append the level number, as in Finish_Level5. The finished
 * and star totals are recomputed from those keys on each call. Test mode treats every level as
 * finished and every hint as used.
 */
using UnityEngine;

public class PrefInfo 
{
    public static PrefInfo Instance;
    /// <summary>
    /// Creates the instance on the first call and returns that same one afterwards.
    /// </summary>
    public static PrefInfo GetInstance()
    {
        if (Instance == null)
        {
            Instance = new PrefInfo();
        }
        return Instance;
    }

    public static bool IsUsingAd()
    {
        // Ads count as on (1) until SetAd(false) stores 0.
        return PlayerPrefs.GetInt("Ads", 1) == 1;
    }

    public static void SetAd(bool use)
    {
        PlayerPrefs.SetInt("Ads", use ? 1 : 0);
    }

    public static void SetLevelHint(int level)
    {
        PlayerPrefs.SetInt("Hint_Level" + level, 1);
    }

    public static bool IsHintUsedForThisLevel(int level)
    {
        if (Controller.TEST_MODE) return true;
        // Apart from test mode, these fixed levels and any level whose hint was paid for return true.
        if (level == 1 || level == 2 || level == 22 || level == 33)
        {
            return true;
        }
        return PlayerPrefs.GetInt("Hint_Level" + level, 0) == 1;
    }

    public static int GetTotalHint()
    {
        // Hints and skips both start at 1 when nothing is stored.
        return PlayerPrefs.GetInt("TotalHint", 1);
    }

    public static void SetTotalHint(int total)
    {
        PlayerPrefs.SetInt("TotalHint", total);
    }

    public static int GetTotalSkip()
    {
        return PlayerPrefs.GetInt("TotalSkip", 1);
    }

    public static int GetTotalFinishedLevel()
    {
        // A count, not the highest level finished: with levels 1, 2 and 5 finished it returns 3.
        int total = 0;
        for(int i = 1; i <= Controller.totalLevel; i++)
        {
            if (IsThisLevelFinished(i))
            {
                total++;
            }
        }
        return total;
    }

    public static void SetTotalSkip(int total)
    {
        PlayerPrefs.SetInt("TotalSkip", total);
    }

    public static bool IsThisLevelFinished(int level)
    {
        if (Controller.TEST_MODE) return true;
        return PlayerPrefs.GetInt("Finish_Level" + level, 0) == 1;
    }

    public static int GetTotalStarForLevel(int level)
    {
        return PlayerPrefs.GetInt("TotalStar_Level" + level, 0);
    }

    public static int GetTotalStarForChapter(int chapter)
    {
        int total = 0;
        for(int i = 1; i <= Controller.totalLevelPerChapter; i++)
        {
            // Levels are numbered from 1 across chapters, so chapter 2 at 10 per chapter covers
            // levels 11 to 20.
            total += GetTotalStarForLevel((chapter - 1) * Controller.totalLevelPerChapter + i);
        }
        return total;
    }
    public static int GetTotalStar()
    {
        int total = 0;
        // Only levels up to totalChapter * totalLevelPerChapter are added.
        for (int i = 1; i <= Controller.totalChapter; i++)
        {
            total += GetTotalStarForChapter(i);
        }
        return total;
    }

    public static void SetSelectedLevel(int level)
    {
        PlayerPrefs.SetInt("SelectedLevel", level);
    }

    public static int GetSelectedLevel()
    {
        return PlayerPrefs.GetInt("SelectedLevel", 1);
    }

    #region ========= SET ==================
    public static void SetLevelFinished(int level)
    {
        PlayerPrefs.SetInt("Finish_Level" + level, 1);
    }

    public static void SetTotalStarForLevel(int level, int total)
    {
        // Keeps the best result: storing 2 over an existing 3 changes nothing.
        int current = GetTotalStarForLevel(level);
        if(current < total)
        {
            PlayerPrefs.SetInt("TotalStar_Level" + level, total);
        }
    }
    #endregion
}
