/*
 * Drives the main menu. On wake it sizes the camera and the menu panel to the screen's aspect
 * ratio. SetUp fills in the level counter, star total and ad buttons, and caches the data of the
 * next level for PlayGame. Buttons scroll the chapter list through coroutines that ease toward a
 * target and stop as soon as the primary mouse button is held. Update dims the scroll shortcut
 * icons from the list's position. Show and Hide slide the whole menu between x = -500 and 0, and
 * Hide deactivates the object once it gets there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour, ICleanable, OnBack
{
    public static MenuController Instance;
    [SerializeField] private Text totalMedalText, currentLevelText;
    [SerializeField] private LevelButtonManager levelButtonManager;
    /// <summary>
    /// Cached root transform, moved by ShowMenu and HideMenu.
    /// </summary>
    private Transform _transform;
    [SerializeField] Exit exit;
    [SerializeField] Rate rate;
    /// <summary>
    /// Scrolled content; its local y is what Update and the three scroll coroutines read and set.
    /// </summary>
    [SerializeField] private Transform menuHolderTransform;
    [SerializeField] private RectTransform rectTransform;
    /// <summary>
    /// Data of the next level to play, set by SetUp and read by PlayGame; null until SetUp has run.
    /// </summary>
    private LevelData levelData;
    [SerializeField] private Image startButtonImage;

    [SerializeField] private Transform currentLevelTransform;

    /// <summary>
    /// Scroll shortcut icons; Update sets each to alpha 0.6 when its jump would move the list
    /// noticeably and to 0.2 otherwise.
    /// </summary>
    [SerializeField] private Image backToTOpImage, toLevelImage, toBottomImage;

    [SerializeField] private GameObject noAdButton, premiumButton;

    [SerializeField] PremiumPanel premiumPanel;

    /// <summary>
    /// Set together with the DID_SHOW_PREMIUM pref when the premium prompt appears, so this
    /// instance never prompts twice.
    /// </summary>
    bool didShowPremium;

    /// <summary>
    /// Counts SetUp calls down while the prompt has never been shown; the fourth call takes it from
    /// 1 to 0 and triggers the prompt.
    /// </summary>
    int countTilShowPremium = 4;

    /// <summary>
    /// True until the first ShowMenu, which then waits 1.5 seconds before sliding in.
    /// </summary>
    bool first = true;

    private bool didRate = false;

    private void Awake()
    {
        Application.targetFrameRate = 60;
        Instance = this;
        _transform = transform;
        // Hands this menu to the back button as its OnBack handler.
        BackButton.Instance.SetUp(this);
        // Each branch matches one aspect ratio within 0.02; 8:16 only when nearer to it than to
        // 0.4865, which lies within 0.02 of it. For example, 1080x1920 gives 0.5625
        // (9:16), so orthographic size is 5 and width is 345 - 7.85 = 337.15.
        float ratio = (float)Screen.width / Screen.height;
        // Starting values only; every branch below overwrites both, so these never reach the
        // camera or panel.
        Vector2 newSizeDelta = new Vector2(345f, 314f);
        float newSize = 5f;
        if (Mathf.Abs(ratio - (9f / 16f)) < 0.02f)
        {
            newSize = 5f;
            newSizeDelta.x = 345f - 7.85f;
        }
        else if (Mathf.Abs(ratio - (10f / 16f)) < 0.02f)
        {
            newSize = 5f;
            newSizeDelta.x = 345f + 29.11f;
        }
        else if (Mathf.Abs(ratio - (8f / 16f)) < 0.02f && Mathf.Abs(ratio - (8f / 16f)) < Mathf.Abs(ratio - 0.4864865f))
        {
            newSize = 5.8f;
            newSizeDelta.x = 300f;

        }
        else if (Mathf.Abs(ratio - 0.4864865f) < 0.02f)
        {
            newSize = 6.2f;
            newSizeDelta.x = 295f;

        }
        else if (Mathf.Abs(ratio - 0.46153846f) < 0.02f)
        {
            newSize = 6.5f;
            newSizeDelta.x = 277.1f;

        }else if(Mathf.Abs(ratio - 0.42857143f) < 0.02f)
        {
            newSize = 6.7f;
            newSizeDelta.x = 257f;

        }
        else if (Mathf.Abs(ratio - (12f / 16f)) < 0.02f)
        {
            newSize = 5f;
            newSizeDelta.x = 400f;

        }else
        {
            newSize = 7f;
            newSizeDelta.x = 257f;

        }


        // Camera.main needs a camera tagged MainCamera, or this line throws.
        Camera.main.orthographicSize = newSize;
        rectTransform.sizeDelta = newSizeDelta;

    }

    /// <summary>
    /// Jumps to the current chapter without rebuilding the menu's contents.
    /// </summary>
    public void HotStart()
    {
        ToCurrent();
    }

    public void SetUp()
    {
        // Runs first so the ad buttons match the stored Ads flag before the premium block below
        // may switch premiumButton again.
        Clean();
        // Until the prompt has been shown once, premiumButton keeps whatever Clean left; after
        // that, it is switched on here whatever the Ads flag says.
        if (PlayerPrefs.GetInt("DID_SHOW_PREMIUM", 0) == 0)
        {
            countTilShowPremium--;
            if (!didShowPremium && countTilShowPremium <= 0)
            {
                didShowPremium = true;
                PlayerPrefs.SetInt("DID_SHOW_PREMIUM", 1);
                // With ads on, the panel opens and its button appears; with ads off, both purchase
                // buttons are hidden.
                if (PrefInfo.IsUsingAd())
                {
                    premiumPanel.Active();
                    premiumButton.SetActive(true);
                }
                else
                {
                    premiumButton.SetActive(false);
                    noAdButton.SetActive(false);
                }
            }
        }
        else
        {
            premiumButton.SetActive(true);
        }
        Data _data = DataLoader.Instance.Load();

        // The count of finished levels plus one, capped at the last level: with 40 levels and all
        // 40 finished, 41 becomes 40.
        int currentLevel = PrefInfo.GetTotalFinishedLevel() + 1;
        if (currentLevel > Controller.totalLevel)
        {
            currentLevel = Controller.totalLevel;
        }

        levelData = _data.Get(currentLevel);

        // Integer division picks the chapter's theme: with 10 levels per chapter, level 10 gives
        // index 0 and level 11 gives index 1.
        startButtonImage.color = Controller.Instance.themeMaterials[(currentLevel - 1) / Controller.totalLevelPerChapter].color;

        levelButtonManager.SetUp(_data);

        totalMedalText.text = PrefInfo.GetTotalStar().ToString();

        // Cleared and then rebuilt as current/total, for example 12/40.
        currentLevelText.text = string.Empty;

        currentLevelText.text += currentLevel + "/" + Controller.totalLevel;
    }

    private void Update()
    {
        // Uses the same layout as the scroll coroutines, where chapter n (counted from 0) sits at
        // y = 271 + 464n.
        float y = menuHolderTransform.localPosition.y;
        if (y > 400f)
        {
            backToTOpImage.color = new Color(1f, 1f, 1f, 0.6f);
        }
        else
        {
            backToTOpImage.color = new Color(1f, 1f, 1f, 0.2f);
        }
        // Chapter index from the finished count, clamped to a valid index. For example, 25
        // finished at 10 per chapter gives chapter 2 at 271 + 928 = 1199, so this icon is faint
        // between y 999 and 1399.
        int currentChapter = Mathf.Clamp(PrefInfo.GetTotalFinishedLevel() / Controller.totalLevelPerChapter, 0, Controller.totalChapter - 1);
        if (y < 271 + currentChapter * 464 - 200 || y > 271 + currentChapter * 464 + 200)
        {
            toLevelImage.color = new Color(1f, 1f, 1f, 0.6f);
        }
        else
        {
            toLevelImage.color = new Color(1f, 1f, 1f, 0.2f);
        }
        // Bright while the list is more than 200 short of the last chapter's position.
        if (y < 271 + (Controller.totalChapter - 1) * 464 - 200)
        {
            toBottomImage.color = new Color(1f, 1f, 1f, 0.6f);
        }
        else
        {
            toBottomImage.color = new Color(1f, 1f, 1f, 0.2f);
        }

    }

    /// <summary>
    /// Button entry points; each one starts one of the scroll coroutines below.
    /// </summary>
    public void BackToTop()
    {
        StartCoroutine(ToTop());
    }
    public void GoToBottom()
    {
        StartCoroutine(ToBottom());
    }
    public void ToCurrent()
    {
        StartCoroutine(ToCurrentLevel());
    }
    IEnumerator ToTop()
    {
        // Moves 30% of the remaining distance each frame and snaps once within 1 unit. Holding the
        // primary mouse button ends the coroutine at once, so the user's own drag takes over. At y
        // of 1 or less nothing moves.
        while (menuHolderTransform.localPosition.y > 1f)
        {
            if (Input.GetMouseButton(0))
            {
                yield break;
            }
            menuHolderTransform.localPosition = Vector3.Lerp(menuHolderTransform.localPosition, Vector3.zero, 0.3f);
            yield return null;
        }
        menuHolderTransform.localPosition = Vector3.zero;
    }

    IEnumerator ToCurrentLevel()
    {
        // Chapter number counted from 1, for example 25 finished at 10 per chapter gives 3 and a
        // target of 271 + 464 * 2 = 1199, the same position Update uses for chapter index 2.
        int currentChapter = Mathf.Clamp((PrefInfo.GetTotalFinishedLevel() / Controller.totalLevelPerChapter) + 1, 1, Controller.totalChapter);
        float to = 271 + 464 * (currentChapter - 1);
        // The two-argument constructor keeps x and sets z to 0.
        Vector3 toPos = new Vector3(menuHolderTransform.localPosition.x, to);
        // Same easing and press-to-cancel as ToTop, but it settles within 1 unit on either side of
        // the target.
        while (Mathf.Abs(menuHolderTransform.localPosition.y - to) > 1f)
        {
            if (Input.GetMouseButton(0))
            {
                yield break;
            }
            menuHolderTransform.localPosition = Vector3.Lerp(menuHolderTransform.localPosition, toPos, 0.3f);
            yield return null;
        }
        menuHolderTransform.localPosition = toPos;
    }
    IEnumerator ToBottom()
    {
        // Targets the last chapter's slot, using the same formula as ToCurrentLevel.
        int currentChapter = Controller.totalChapter;
        float to = 271 + 464 * (currentChapter - 1);
        Vector3 toPos = new Vector3(menuHolderTransform.localPosition.x, to);
        while (Mathf.Abs(menuHolderTransform.localPosition.y - to) > 1f)
        {
            if (Input.GetMouseButton(0))
            {
                yield break;
            }
            menuHolderTransform.localPosition = Vector3.Lerp(menuHolderTransform.localPosition, toPos, 0.3f);
            yield return null;
        }
        menuHolderTransform.localPosition = toPos;
    }

    /// <summary>
    /// With ads off, both purchase buttons are hidden; with ads on, only the no-ad button is shown
    /// and premiumButton is left as it was.
    /// </summary>
    public void Clean()
    {
        if (!PrefInfo.IsUsingAd())
        {
            noAdButton.SetActive(false);
            premiumButton.SetActive(false);
        }
        else
        {
            noAdButton.SetActive(true);
        }

    }

    public void Hide()
    {
        // StartCoroutine cannot start on an inactive object, so an already hidden menu is left
        // alone.
        if (gameObject.activeSelf)
            StartCoroutine(HideMenu());
    }

    public void Show()
    {
        // Activates first, because the coroutine below cannot start on an inactive object.
        Active();
        StartCoroutine(ShowMenu());
    }
    IEnumerator HideMenu()
    {
        // Aims one unit past -500 so the easing crosses the loop bound; aiming at -500 itself
        // would only creep toward it.
        Vector2 to = new Vector2(-501f, 0);
        while (_transform.localPosition.x > -500f)
        {
            _transform.localPosition = Vector3.Lerp(_transform.localPosition, to, 0.3f);
            yield return null;
        }
        _transform.localPosition = new Vector3(-500f, 0f);
        Deactive();
    }
    IEnumerator ShowMenu()
    {
        // Likewise aims at x = 1 so the loop's x < 0 test is passed.
        Vector2 from = new Vector2(-500f, 0f), to = new Vector2(1f, 0f);
        _transform.localPosition = from;
        if (first)
        {
            first = false;
            yield return new WaitForSeconds(1.5f);
        }
        while (_transform.localPosition.x < 0)
        {
            _transform.localPosition = Vector3.Lerp(_transform.localPosition, to, 0.3f);
            yield return null;
        }
        _transform.localPosition = new Vector3(0f, 0f);
    }
    public void Active()
    {
        gameObject.SetActive(true);
    }
    public void Deactive()
    {
        gameObject.SetActive(false);
    }

    public void OnBack()
    {
        BackButton.Instance.canPress = true;
        // The Rate pref becomes 1 in Rate.OnApplicationFocus. Before that, the Rate dialog opens
        // with its default isTypeOfExit of true, which shows its exit panel.
        if(PlayerPrefs.GetInt("Rate", 0) == 1)
        {
            exit.Active();
        }
        else
        {
            rate.Active();
        }
        
    }

    /// <summary>
    /// Hides both purchase buttons whatever the Ads flag says.
    /// </summary>
    public void CleanAdButton()
    {
        noAdButton.SetActive(false);
        premiumButton.SetActive(false);
    }

    public void RemoveAds()
    {
      MasterControl.Instance.BuyNoAds();
    }
    public void Premium()
    {
        premiumPanel.Active();
    }

    public void ShowLeaderBoard()
    {
        MasterControl.Instance.ShowLeaderBoard();
    }

    /// <summary>
    /// The start button plays the current level.
    /// </summary>
    public void PlayGame()
    {
        // Uses the level cached by SetUp, so SetUp must have run before the start button is
        // pressed.
        Controller.Instance.PrepareGame(levelData);
    }

}
