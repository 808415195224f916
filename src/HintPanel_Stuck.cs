using UnityEngine;

/// <summary>
/// Offered after many retries: a free hint, or closing restarts the level.
/// </summary>
public class HintPanel_Stuck : MonoBehaviour, OnBack, ICleanable
{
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

    /// <summary>
    /// GameController is told first, so that the level is not restarted when the panel closes.
    /// </summary>
    public void UseHint()
    {
        GameController.Instance.StopWaitingForStuckHintPanel();
        GameController.Instance.WaitUseHint();
        Close();
    }
}
