/*
 * Shows the in-level HUD: requirement counters for three level modes, hint and skip labels, the
 * slice pointer ends and the level number. It also opens the result panel. A counter text briefly
 * scales up ("pops") when its value changes, and all counters share one isPopping flag. Button
 * handlers forward to GameController, HintManager and MasterControl. They do nothing while
 * canPress is false, which ShowResult sets and Clean clears. The result panel opens after a 0.7 s
 * wait that StopWaitForResult can cancel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class GameUI : MonoBehaviour, ICleanable
{
	[SerializeField] Transform bottomPanel;
    [SerializeField] Text totalSliceText;
    [SerializeField] Text totalStarText;
    [SerializeField] Text totalMassText;
    [SerializeField] Image hintButtonPanel, skipButtonPanel;
    [SerializeField] Sprite buttonEmptySprite, buttonDefaultSprite;
    [SerializeField] Sprite starSprite, boxSprite;
    [SerializeField] Text hintButtonText;
    [SerializeField] Text skipButtonText;
    public HintPanel_Stuck hintPanel_Stuck;
    public HintPanel hintPanel;
    public SkipPanel skipPanel;
    Transform _transform;
    public ResultPanel result;
    public Transform startPosPointer;
    public Transform endPosPointer;
    /// <summary>
    /// Shared by all counters, so a pop requested while another runs is dropped, not queued.
    /// StartCoroutine runs to the first yield at once, so in Mode1, when both values change, only
    /// the star text pops.
    /// </summary>
    bool isPopping = false;
    /// <summary>
    /// Set by StopWaitForResult. It is cleared either by the waiting coroutine when it consumes the
    /// flag, or by ResetStop 0.1 s later.
    /// </summary>
    bool stopWaiting = false;
    public bool canPress = true;
    [SerializeField] Text currentLevelText;

    void Start()
    {
        
    }

    public void UpdatePointer(Vector2 s, Vector2 e)
    {
        startPosPointer.localPosition = s;
        endPosPointer.localPosition = e;
    }

    public void UpdateHintAndSkipInfo()
    {
        int hint = PrefInfo.GetTotalHint();
        int skip = PrefInfo.GetTotalSkip();

        hintButtonText.text = "HINT";
        skipButtonText.text = "SKIP";

        // A count of zero shows plain HINT or SKIP; otherwise the count appears in parentheses,
        // e.g. 3 hints show "HINT(3)".
        if(hint != 0){
            hintButtonText.text = "HINT(" + hint + ")";
        }
        if(skip != 0){
            skipButtonText.text = "SKIP(" + skip + ")";
        }
    }

    public void SetRequirement_Mode1(int currentCut, int totalCut, int currentStar, int totalStar)
    {
        totalStarText.gameObject.active = true;
        totalSliceText.gameObject.active = true;
        totalMassText.gameObject.active = false;
        // Compares the old text with the new value before overwriting it, so a text pops only when
        // its displayed value changes.
        if(!totalStarText.text.Equals(currentStar + "/" + totalStar)){
            StartCoroutine(Poppop(totalStarText.transform));
        }
        if(!totalSliceText.text.Equals(currentCut + "/" + totalCut)){
            StartCoroutine(Poppop(totalSliceText.transform));
        }
        totalSliceText.text = currentCut + "/" + totalCut;
        totalStarText.text = currentStar + "/" + totalStar;
    }

    public void SetRequirement_Mode2(int currentCut, int totalCut, float currentMass, int totalMass, BlockType type)
    {
        totalStarText.gameObject.active = false;
        totalSliceText.gameObject.active = true;
        totalMassText.gameObject.active = true;

        // Mass is cast to int for both the comparison and the display. For example, 12.8 shows as
        // 12, and changes within the same whole number cause no pop.
        if(!totalMassText.text.Equals((int)currentMass + "/" + totalMass)){
            StartCoroutine(Poppop(totalMassText.transform));
        }
        if(!totalSliceText.text.Equals(currentCut + "/" + totalCut)){
            StartCoroutine(Poppop(totalSliceText.transform));
        }
        totalSliceText.text = currentCut + "/" + totalCut;
        totalMassText.text = (int)currentMass + "/" + totalMass;

        totalMassText.GetComponentInChildren<Image>().sprite = boxSprite;
        // A non-default block type picks its color at themeMaterials[type - 1]. Otherwise the
        // chapter color is used, where chapter = (selected level - 1) / totalLevelPerChapter in
        // integer division; with 20 levels per chapter, level 21 gives chapter 1.
        if(type != default(BlockType)) {
            totalMassText.GetComponentInChildren<Image>().color = Controller.Instance.themeMaterials[(int)type - 1].color;
        } else {
            int currentChapter = (PrefInfo.GetSelectedLevel() - 1)/Controller.totalLevelPerChapter;
            totalMassText.GetComponentInChildren<Image>().color = Controller.Instance.themeMaterials[currentChapter].color;
        }
    }

    IEnumerator Poppop(Transform obj)
    {
        // Returns at once while another pop is running.
        if(isPopping) yield break;

        isPopping = true;
        Vector3 defScale = obj.localScale;
        // Grows by 0.1 on x and y, closing half the gap each frame until within 0.01, then snaps.
        // The shrink back works the same way.
        Vector3 toScale = defScale + new Vector3(0.1f, 0.1f);

        while(obj.localScale.x < toScale.x - 0.01f) {
            obj.localScale = Vector3.Lerp(obj.localScale, toScale, 0.5f);
            yield return null;
        }

        obj.localScale = toScale;

        while(obj.localScale.x > defScale.x + 0.01f) {
            obj.localScale = Vector3.Lerp(obj.localScale, defScale, 0.5f);
            yield return null;
        }

        obj.localScale = defScale;
        isPopping = false;
    }

    public void SetRequirement_Mode3(int currentCut, int totalCut, int currentBox, int totalBox)
    {
        // Same layout as Mode1, but the star text shows box counts.
        totalStarText.gameObject.active = true;
        totalSliceText.gameObject.active = true;
        totalMassText.gameObject.active = false;
        if(!totalStarText.text.Equals(currentBox + "/" + totalBox)){
            StartCoroutine(Poppop(totalStarText.transform));
        }
        if(!totalSliceText.text.Equals(currentCut + "/" + totalCut)){
            StartCoroutine(Poppop(totalSliceText.transform));
        }
        totalSliceText.text = currentCut + "/" + totalCut;
        totalStarText.text = currentBox + "/" + totalBox;
    }

    public void Hide()
    {
        // Cached on first use, since this class has no Awake.
        if(_transform == null) _transform = transform;
        if(gameObject.active) {
            StartCoroutine(HideUI());
        }
    }

    public void Show()
    {
    	Active();
    	if(_transform == null) _transform = transform;
        if(gameObject.active) {
            StartCoroutine(ShowUI());
        }
    }

    IEnumerator HideUI()
    {
        // The 501 target lies past the 500 threshold, so the lerp loop ends. The UI then snaps to
        // 500 and deactivates; ShowUI aims at -1 for the same reason.
        Vector2 to = new Vector2(501, 0);

        while(_transform.localPosition.x < 500f) {
            _transform.localPosition = Vector3.Lerp(_transform.localPosition, to, 0.3f);
            yield return null;
        }

        _transform.localPosition = new Vector3(500, 0);
        Deactive();
    }

    IEnumerator ShowUI()
    {
        Vector2 from = new Vector2(500f, 0);
        Vector2 to = new Vector2(-1f, 0);
        _transform.localPosition = from;

        while(_transform.localPosition.x > 0) {
            _transform.localPosition = Vector3.Lerp(_transform.localPosition, to, 0.3f);
            yield return null;
        }

        _transform.localPosition = new Vector3(0, 0);
    }

    public void Active()
    {
        gameObject.active = true;
    }

    public void Deactive()
    {
        gameObject.active = false;
    }

    public void Back()
    {
    	if(!canPress) return;
        GameController.Instance.Close();
    }

    public void Retry()
    {
    	if(!canPress) return;
        GameController.Instance.Retry();
    }

    public void ShowHintPanel()
    {
    	if(!canPress) return;
        hintPanel.Active();
    }

    public void ShowSkipPanel()
    {
    	if(!canPress) return;
        skipPanel.Active();
    }

    public void Hint()
    {
        // Labels are refreshed only when UseHint reports success.
        if(HintManager.Instance.UseHint(GameController.Instance.levelGenerator.selectedLevelMap))
            UpdateHintAndSkipInfo();
    }

    public void HintStuck()
    {
    	hintPanel_Stuck.Active();
    }

    public void Skip()
    {
        if(HintManager.Instance.UseSkip(GameController.Instance.levelGenerator.selectedLevelMap))
            UpdateHintAndSkipInfo();
    }

    public void GetMoreSkip()
    {
        MasterControl.Instance.BuySkip();
    }

    public void GetMoreHint()
    {   
        MasterControl.Instance.BuyHint();
    }

	public void Tut()
	{
                
	}

    public void ShowResult(int level, int totalStar)
    {
    	// Buttons stay blocked until Clean sets canPress back to true.
    	canPress = false;
        StartCoroutine(WaitShowResult(level, totalStar));
    }

    public void StopWaitForResult()
    {
    	stopWaiting = true;
    	// The flag is lowered 0.1 s later so that an unused stop request does not cancel a later
    	// result wait.
    	Invoke("ResetStop", 0.1f);
    }

    void ResetStop()
    {
    	stopWaiting = false;
    }

    /// <summary>
    /// Counts down 0.7 s by frame time and checks for a stop request each frame. A stop consumes
    /// the flag, and no result panel opens.
    /// </summary>
    IEnumerator WaitShowResult(int level, int totalStar)
    {
    	float timer = 0.7f;

    	while(timer > 0) {
    		timer -= Time.deltaTime;

    		if(stopWaiting) {
    			stopWaiting = false;
    			yield break;
    		}
    		yield return null;
    	}

	    result.Active();
	    result.SetUp(level, totalStar);
    }

    public void Clean()
    {
    	canPress = true;
    	UpdateHintAndSkipInfo();
    	// The bottom panel sits at y = 125 when ads are on and at y = 75 otherwise.
    	if(PrefInfo.IsUsingAd())
    		bottomPanel.localPosition = new Vector3(0.0f, 125.0f);
    	else
    		bottomPanel.localPosition = new Vector3(0.0f, 75.0f);

    	SpriteRenderer sr = endPosPointer.GetComponent<SpriteRenderer>();
        // Uses the chapter color of the selected level, with the same formula as the Mode2
        // fallback.
        Color color = Controller.Instance.themeMaterials[(PrefInfo.GetSelectedLevel() - 1)/Controller.totalLevelPerChapter].color;
        
        startPosPointer.GetComponent<SpriteRenderer>().color = color;
        sr.color = color;

        currentLevelText.text = "LEVEL " + PrefInfo.GetSelectedLevel();
    }
}
