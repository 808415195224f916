/*
 * A popup offering to skip the current level. Active plays the open sound, claims the back button
 * and runs Init. Init shows the watch-video icon only when no skips are left, sets the price
 * MasterControl returns for index 1 and tints the button panel by the selected level's chapter.
 * UseSkip and GetMoreSkip close the panel before passing control to the game UI.
 */
using UnityEngine;
using UnityEngine.UI;
public class SkipPanel : MonoBehaviour, OnBack, ICleanable
{
    [SerializeField] Image watchVideoIcon;
    [SerializeField] Image buttonPanel;

    [SerializeField] Text priceText;

    public void Clean()
    {

    }

    // Start is called before the first frame update
    void Start()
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
        // With skips left the icon is hidden; at 0 or below it appears.
        if (PrefInfo.GetTotalSkip() > 0)
        {
            watchVideoIcon.gameObject.SetActive(false);
        }
        else
        {
            watchVideoIcon.gameObject.SetActive(true);

        }

        priceText.text = MasterControl.Instance.GetPrice(1);


        int currentLevel = PrefInfo.GetSelectedLevel();
        // Levels 1 to totalLevelPerChapter map to theme 0, the next block to theme 1, and so on.
        this.buttonPanel.color = Controller.Instance.themeMaterials[(currentLevel - 1) / Controller.totalLevelPerChapter].color;

    }
    public void Back()
    {
        GetComponent<Animator>().SetTrigger("Close");
        SoundManager.Instance.PlaySFX(SFX.popUpClose, 1f);
    }
    public void Close()
    {
        // Plays a click, starts the close animation and steps the back button back; OnBack only
        // animates.
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);
        Back();
        BackButton.Instance.Back();
    }
    public void OnBack()
    {
        Back();
    }

    public void GetMoreSkip()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);
        Close();
        GameController.Instance.ui.GetMoreSkip();
    }

    public void UseSkip()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);
        Close();
        GameController.Instance.ui.Skip();
    }

}
