/*
 * The end-of-level panel. SetUp resets the medals and shows the watch-ad button for fewer than
 * three stars. It then picks a random congratulation line, animates one medal per star and tints
 * the button panel with the chapter colour. NextLevel and Retry each act only once until Clean
 * re-arms them, and they set press, which stops the medal sequence. The back button is locked by
 * Active and freed by Deactive, and a back press counts as NextLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultPanel : MonoBehaviour, OnBack, ICleanable
{
    [SerializeField] Image[] medalImages, medalImages2;

    [SerializeField] Sprite claimedSprite, defaultSprite;

    [SerializeField] Image buttonPanel;

    [SerializeField] Text congratText;

    /// <summary>
    /// Set by NextLevel or Retry; PrepareMedal checks it between medals to stop early.
    /// </summary>
    bool press;
    int currentLevel;

    [SerializeField] GameObject watchAdButton;
    /// <summary>
    /// Blocks a second NextLevel or Retry until Clean runs again.
    /// </summary>
    private bool canPress = true;



    public void Clean()
    {
        canPress = true;
        press = false;
        // Needs at least three entries in medalImages2; each is hidden, made opaque and set to
        // unit scale so a replay starts fresh.
        for (int i = 0; i < 3; i++)
        {
            medalImages2[i].gameObject.SetActive(false);
            medalImages2[i].color = new Color(1f, 1f, 1f, 1f);
            medalImages2[i].transform.localScale = Vector3.one;
        }
    }

    public void WatchAd3Star()
    {
        MasterControl.Instance.ShowRewardedAd(RewardType.Star);
    }

    public void OnWatchAd()
    {
        Clean();
        watchAdButton.SetActive(false);
        // Replays three medals and stores three stars for the level; currentLevel comes from the
        // last SetUp.
        StartCoroutine(PrepareMedal(3));
        PrefInfo.SetTotalStarForLevel(currentLevel, 3);
    }

    public void NextLevel()
    {
        if (!canPress)
        {
            return;
        }
        canPress = false;
        
        GameController.Instance.NextLevel();
        Close();
        press = true;
    }

    public void Retry()
    {
        if (!canPress)
        {
            return;
        }
        canPress = false;
        GameController.Instance.Retry();
        Close();
        press = true;
    }
    public void SetUp(int level, int totalStar)
    {
        Clean();

        if(totalStar < 3)
        {
            watchAdButton.SetActive(true);
        }else
        {
            watchAdButton.SetActive(false);
        }

        // The int overload excludes the upper bound, so the index is 0 to 4.
        int randomIndex = Random.Range(0, 5);

        congratText.text = "Try again later";

        // Zero stars keeps the fallback text; otherwise row totalStar - 1 of the table is used,
        // and a lookup outside the table falls back to the same text.
        if (totalStar != 0)
        {
            try
            {
                congratText.text = Controller.congratTexts[totalStar - 1, randomIndex].ToUpper();
            }
            catch
            {
                congratText.text = "Try again later";
            }
        }
        StartCoroutine(PrepareMedal(totalStar));
        this.currentLevel = level;

        this.buttonPanel.color = Controller.Instance.themeMaterials[(level - 1) / Controller.totalLevelPerChapter].color;
    }

    IEnumerator MedalPop(int i)
    {
        Transform medal = medalImages2[i].transform;
        Image image = medalImages2[i];
        medal.gameObject.SetActive(true);
        // The medal starts transparent at double size. Each frame it moves 20% of the way toward
        // unit scale and full alpha, and it snaps once scale x is within 1.02.
        Color c = image.color;
        c.a = 0f;
        image.color = c;
        c.a = 1f;

        medal.localScale = new Vector3(2f, 2f, 1f);
        while (medal.localScale.x > 1.02f)
        {
            medal.localScale = Vector3.Lerp(medal.localScale, new Vector3(1f, 1f), 0.2f);
            image.color = Color.Lerp(image.color, c, 0.2f);
            yield return null;
        }
        medal.localScale = Vector3.one;
        c.a = 1f;
        image.color = c;
    }

    IEnumerator PrepareMedal(int totalStar)
    {
        // Sound effects use consecutive enum values from medal1, one per medal: medal1, medal2,
        // medal3 for three stars.
        int sfx = (int)SFX.medal1;
        // A short pause before the first medal.
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < totalStar; i++)
        {
            SoundManager.Instance.PlaySFX((SFX)sfx, 1f);
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(MedalPop(i));
            sfx++;
            // Waits about 0.3 seconds between medals and checks press every frame, so leaving the
            // panel stops further medals; medals already popping finish on their own.
            float timer = 0.3f;
            while (timer > 0f)
            {
                if (press)
                {
                    yield break;
                }

                timer -= Time.deltaTime;
                yield return null;
            }
        }
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    public void Deactive()
    {
        // Frees the back button that Active locked.
        BackButton.Instance.canPress = true;
        gameObject.SetActive(false);
    }

    public void Active()
    {
        BackButton.Instance.canPress = false;
        gameObject.SetActive(true);
    }
    public void Back()
    {
        GetComponent<Animator>().SetTrigger("Close");
    }
    public void Close()
    {
        Back();
        Debug.Log("BACK");
    }

    public void OnBack()
    {
        // A back press continues to the next level.
        NextLevel();
    }
}
