using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hint pop-up offering a stored hint or more hints.
/// </summary>
public class HintPanel : MonoBehaviour, OnBack, ICleanable
{
    [SerializeField] Image buttonPanel;

    [SerializeField] Text priceText;

    public void Clean()
    {

    }

    public void Deactive()
    {
        BackButton.Instance.Done();
        gameObject.SetActive(false);
    }

    public void Active()
    {
        SoundManager.Instance.PlaySFX(SFX.popUpOpen, 1f);
        BackButton.Instance.SetUp(this);
        gameObject.SetActive(true);
        Init();
    }
    public void Init()
    {
        // Shows the store price for product index 0, tinted by the selected level's chapter.
        priceText.text = MasterControl.Instance.GetPrice(0);
        int currentLevel = PrefInfo.GetSelectedLevel();
        this.buttonPanel.color = Controller.Instance.themeMaterials[(currentLevel - 1) / Controller.totalLevelPerChapter].color;
    }
    public void Back()
    {
        GetComponent<Animator>().SetTrigger("Close");
        SoundManager.Instance.PlaySFX(SFX.popUpClose, 1f);
    }
    public void Close()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);
        Back();
        BackButton.Instance.Back();
    }
    public void OnBack()
    {
        Back();
    }

    public void GetMoreHint()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);
        Close();
        GameController.Instance.ui.GetMoreHint();
    }

    public void UseHint()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);
        Close();
        GameController.Instance.ui.Hint();
    }
}
