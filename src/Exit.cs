using UnityEngine;

/// <summary>
/// Exit confirmation, opened by the menu's back once the game is rated.
/// </summary>
public class Exit : MonoBehaviour, OnBack
{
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

    public void Quit()
    {
        Application.Quit();
        Close();
    }
}
