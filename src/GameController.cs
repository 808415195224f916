/*
 * Runs one level session: it sets up the level through the level generator, handles slicing,
 * finishing, retrying, skipping and leaving, and slides the game view in and out. The counters
 * countTilAd, countTilNextLevelAd and countHint are shared by NextLevel, Retry, CheckAd,
 * WaitUseHint and OnFinished. Together they space out interstitial ads, rating prompts and the
 * stuck-hint panel. Level changes go through coroutines that wait for a rate or hint panel to
 * close, flash the screen, and after 0.2 s ask Controller to prepare the level. Awake starts the
 * object inactive, so Show or Active must run before any coroutine can start.
 */
using UnityEngine;
using System.Collections;
public class GameController : MonoBehaviour, IOnLevelFinished, ICleanable, OnBack
{
	/// <summary>
	/// Set in Awake so that GameUI and other classes reach the controller through this static.
	/// </summary>
	public static GameController Instance;
	[SerializeField] private Transform gameUI;
	public LevelGenerator levelGenerator;
	public LevelData selectedLevelData;
	public GameUI ui;
	Transform _transform;
	[SerializeField] Collector collector;
	[SerializeField] Rate rate;
	bool canBack = false;
	bool isUsingHint = false;

	/// <summary>
	/// NextLevel decrements this and the ad branch of Retry increments it. After an interstitial,
	/// NextLevel resets it to 3, 4 or 5.
	/// </summary>
	int countTilNextLevelAd = 7;
	int countTilRate = 9;
	/// <summary>
	/// Number of retries left before the stuck-hint panel opens. OnFinished, OnBack, Close,
	/// WaitUseHint and Retry each reset it to a random value.
	/// </summary>
	public int countHint = 10;
	/// <summary>
	/// Retry and CheckAd decrement this ad countdown. NextLevel and WaitUseHint add 2 to it, which
	/// pushes the next interstitial further away.
	/// </summary>
	public int countTilAd = 5;

	void Awake()
	{
		_transform = transform;
		Instance = this;
		// The game view stays hidden until Show or Active enables it. Unity can only start
		// coroutines on an active object.
		gameObject.active = false;
	}

	public void DoSlice()
	{
		SoundManager.Instance.PlaySFX(SFX.slice, 1f);
        levelGenerator.selectedLevelMap.DoSlice();
        // Runs after the slice so the requirement is computed from the map as it stands after the
        // cut.
        levelGenerator.selectedLevelMap.SetRequirement();
    } 

    public void SetUp(LevelData levelData)
    {
    	selectedLevelData = levelData;
    	levelGenerator.SetUp(this, levelData);
    	// Read after levelGenerator.SetUp, so the collector gets whatever map that call left
    	// selected.
    	collector.selectedLevelMap = levelGenerator.selectedLevelMap;
    }

    public void OnFinished(LevelMap levelMap, int totalStar = 0)
    {
    	PrefInfo.SetLevelFinished(levelMap.levelData.level);
    	ui.ShowResult(levelMap.levelData.level, totalStar);

		// Random.Range with ints excludes the upper bound, so countHint becomes 5, 6 or 7.
		countHint = Random.Range(5, 8);
    }

    public void NextLevel()
    {
        countTilNextLevelAd--;
        // Advances only when a later level exists. On the last level the else branch closes the
        // game and shows the end message.
        if(selectedLevelData.level < Controller.totalLevel) 
        {
        	FireBaseManager.Instance.LogLevel(selectedLevelData.level);
        	bool rateShown = false;
        	// The rating prompt appears only while the "Rate" pref is 0. Each milestone level
        	// shows it at most once, tracked by its own DidRateAtLevel_ key; for example, first
        	// finishing level 50 sets DidRateAtLevel_50 and opens the panel.
        	if(PlayerPrefs.GetInt("Rate", 0) == 0) {
        		int[] rateLevels = {10, 50, 100, 150, 200};
        		for(int i = 0; i < rateLevels.Length; i++) {
        			if(selectedLevelData.level == rateLevels[i] && PlayerPrefs.GetInt("DidRateAtLevel_" + rateLevels[i], 0) == 0) {
        				PlayerPrefs.SetInt("DidRateAtLevel_" + rateLevels[i], 1);
        				rate.Active(false);
        				rateShown = true;
        				break;
        			}
        		}
        	}

        	// No ad is shown when the rate panel opened. The countdown then stays at or below
        	// zero, so the ad comes on the next NextLevel instead.
        	if(!rateShown && countTilNextLevelAd <= 0) {
        		countTilNextLevelAd = Random.Range(3, 6);
        		MasterControl.Instance.ShowInterstitialAd();
        		countTilAd += 2;
        	}

	        // Advanced before the coroutine starts, because WaitForRatePanel reads
	        // selectedLevelData after its wait.
	        selectedLevelData = selectedLevelData.next;
			StartCoroutine(WaitForRatePanel());
        } else {
        	Close();
        	Controller.Instance.messagePanel.SetUp("Thank you for playing this game", "We're working on more levels for a future update.", "...");
        	Controller.Instance.messagePanel.Active();
        }
    }

    IEnumerator WaitForRatePanel()
    {
    	yield return null;
    	// Polls every frame until the rate panel closes, so the next level does not load
    	// underneath it.
    	while(rate.IsActive()) {
    		yield return null;
    	}

	    SoundManager.Instance.PlaySFX(SFX.nextLevel, 1f);
        Flash.Instance.Active();
        StartCoroutine(WaitForPrepareGame(selectedLevelData));
    }

    public void Clean()
    {
    	ui.StopWaitForResult();
        levelGenerator.Clean();
        ui.Clean();
        collector.Clean();
    }

    public void Hide()
    {
        // Checked first because a coroutine cannot start on an inactive object.
        if(gameObject.active)
        {
            StartCoroutine(HideGame());
        }
    }

    public void Show()
    {
    	// Enables the object first so the ShowGame coroutine can start.
    	Active();
        if(gameObject.active)
        {
            StartCoroutine(ShowGame());
        }
    }

    IEnumerator HideGame()
    {
        // The target 8.1 lies past the 8 stop threshold. Each frame moves 30% of the remaining
        // gap, so the loop ends in a finite number of frames (from 0: 2.43, 4.13, ...), and x is
        // then snapped to exactly 8.
        Vector2 to = new Vector2(8.1f, 0);

        while(_transform.localPosition.x < 8f)
        {
            _transform.localPosition = Vector3.Lerp(_transform.localPosition, to, 0.3f);
            yield return null;
        }

        _transform.localPosition = new Vector3(8, 0);
        Deactive();
    }

    IEnumerator ShowGame()
    {
    	canBack = false;
    	BackButton.Instance.canPress = false;
        Vector2 from = new Vector2(8f, 0);
        // Aims at -0.1 so that x actually drops below 0 and the loop ends. Back input stays
        // blocked until 0.1 s after x is snapped to 0.
        Vector2 to = new Vector2(-0.1f, 0);
        _transform.localPosition = from;

        while(_transform.localPosition.x > 0)
        {
            _transform.localPosition = Vector3.Lerp(_transform.localPosition, to, 0.3f);
            yield return null;
        }

        _transform.localPosition = new Vector3(0, 0);
        yield return new WaitForSeconds(0.1f);
        canBack = true;
        BackButton.Instance.canPress = true;
    }

    public void Active()
    {
    	// Registers with BackButton only when the object goes from inactive to active, so repeated
    	// calls do not register twice.
    	if(!gameObject.active) {
    		gameObject.active = true;
    		BackButton.Instance.SetUp(this);
    	}
    }

    public void Deactive()
    {
    	gameObject.active = false;
    	// Releases the BackButton registration made in Active.
    	BackButton.Instance.Done();
    }

    public void WaitUseHint()
    {
    	countTilAd += 2;
    	// Sets countHint to 8 or 9, then triggers the hint after 0.9 s.
    	countHint = Random.Range(8, 10);
    	StartCoroutine(WaitingForHint());
    }

    IEnumerator WaitingForHint()
    {
    	yield return new WaitForSeconds(0.9f);
    	HintManager.Instance.OnHint(false);
    }

    public void Retry()
    {
    	FireBaseManager.Instance.RetryLevel(selectedLevelData.level);
    	
    	// Each retry decrements both counters. The stuck-hint panel wins over an ad: with both
    	// counters at 1, the panel opens and countTilAd stays at 0, so the next retry takes the ad
    	// branch.
    	countHint--;
    	countTilAd--;

    	if(countHint <= 0) {
    		countHint = Random.Range(10, 15);
    		StartCoroutine(WaitForStuckHintPanel());
    	} else if(countTilAd <= 0) {
            // No interstitial on levels 1 to 5, though the countdown still resets.
            if(selectedLevelData.level > 5) {
                MasterControl.Instance.ShowInterstitialAd();
            }
            
        	countTilAd = Random.RandomRange(4, 7);
        	// Delays NextLevel's ad by one level, since an ad may just have been shown here.
        	countTilNextLevelAd++;
        	Flash.Instance.Active();
        	StartCoroutine(WaitForPrepareGame(selectedLevelData));
    	} 
        else {
    		Flash.Instance.Active();
    		StartCoroutine(WaitForPrepareGame(selectedLevelData));
    	}
    }

	public void CheckAd()
	{
		countTilAd--;
		// Ads appear only above level 15. The countdown resets to 6 up to level 50, to 5 up to
		// level 100, and to 4 or 5 after that.
		if(countTilAd <= 0) {
			if(selectedLevelData.level > 15) { 
				Debug.Log("SHOW AD");
				MasterControl.Instance.ShowInterstitialAd();
			}
			
			if(selectedLevelData.level <= 50) {
				countTilAd = 6;
			} else if(selectedLevelData.level <= 100) {
				countTilAd = 5;
			} else {
				countTilAd = Random.RandomRange(4, 6);
			}
		}
	}

	public void StopWaitingForStuckHintPanel()
	{
		// WaitForStuckHintPanel reads this flag when the panel closes. When it is set, the player
		// took a hint and the level is not reloaded.
		isUsingHint = true;
	}

	IEnumerator WaitForStuckHintPanel()
	{
		ui.hintPanel_Stuck.Active();
		GameObject panel = ui.hintPanel_Stuck.gameObject;
		while(panel.active) {
			yield return null;
		}

		// Reloads only if the panel closed without a hint, then clears the flag for the next
		// panel.
		if(!isUsingHint) {
			Flash.Instance.Active();
			StartCoroutine(WaitForPrepareGame(selectedLevelData));
		}
		isUsingHint = false;
	}

    IEnumerator WaitForPrepareGame(LevelData levelData)
    {
    	yield return new WaitForSeconds(0.2f);
		
        SoundManager.Instance.PlaySFX(SFX.restart, 1f);
        PrepareGame(levelData);
    }

    public void PrepareGame(LevelData levelData)
    {
        Controller.Instance.PrepareGame(levelData);
    }

    public void OnBack()
    {
    	// Ignored until ShowGame has finished sliding in.
    	if(!canBack) return;
    	SoundManager.Instance.PlaySFX(SFX.backhome, 1f);
    	countHint = Random.Range(5, 8);
        Controller.Instance.PrepareMenu();
    }

    public void Close()
    {
        SoundManager.Instance.PlaySFX(SFX.backhome, 1f);
    	countHint = Random.Range(5, 8);
        // Unlike OnBack, this ignores canBack and also pops the back stack through
        // BackButton.Back(false).
        BackButton.Instance.Back(false);
        Controller.Instance.PrepareMenu();
    }

    public void SkipLevel()
    {
    	// Uses the normal finish path with zero stars, so the level is marked finished and the
    	// result panel appears.
    	OnFinished(levelGenerator.selectedLevelMap, 0);
    }
}
