/*
 * One dialog that works as either the exit prompt or the rating prompt. With isTypeOfExit true it
 * shows the exit panel and EXIT NOW; with false it shows the star panel and No thanks. Submit
 * shows a thank-you message, opens the store for five stars and closes for fewer. Whenever the app
 * regains focus while the dialog is up, it closes and stores Rate = 1, unless OpenRate ran less
 * than 2 seconds earlier.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Rate : MonoBehaviour, OnBack
{
    [SerializeField] Text exitText;
    bool isTypeOfExit = false;

    [SerializeField] Image[] stars;
    [SerializeField] GameObject ratePanel, exitPanel;
    [SerializeField] Image submitButtn;

    [SerializeField] Sprite selectedSprite, notSelectedSprite;

    /// <summary>
    /// Time of the last store opening; before any opening it holds DateTime's default value, so a
    /// focus event comes long after it.
    /// </summary>
    DateTime openRateTime;
    

    Color selectedColor = new Color(255f / 255f, 212f / 255f, 0f / 255f, 1f);
    Color notSelectedColor = new Color(164f / 255f, 164f / 255f, 164f / 255f);

    /// <summary>
    /// Index of the chosen star, counted from 0; -1 means none, and Submit then does nothing.
    /// </summary>
    int selectedIndex = -1;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void Deactive()
    {
        BackButton.Instance.Done();
        gameObject.SetActive(false);
    }

    public void Active(bool isTypeOfExit = true)
    {
        SoundManager.Instance.PlaySFX(SFX.popUpOpen, 1f);
        BackButton.Instance.SetUp(this);
        gameObject.SetActive(true);
        // Resets the star display; any exception here is swallowed so the panel still opens.
        try
        {
            submitButtn.sprite = notSelectedSprite;
            SelectStar(-1);
        }
        catch
        {

        }

        selectedIndex = -1;

        this.isTypeOfExit = isTypeOfExit;

        if (isTypeOfExit)
        {
            exitText.text = "EXIT NOW";
            exitPanel.SetActive(true);
            ratePanel.SetActive(false);
        }
        else
        {
            exitText.text = "No thanks";
            exitPanel.SetActive(false);
            ratePanel.SetActive(true);
        }
    }
    public void Back()
    {
        GetComponent<Animator>().SetTrigger("Close");
        SoundManager.Instance.PlaySFX(SFX.popUpClose, 1f);
    }
    public bool IsActive()
    {
        return gameObject.activeSelf;
    }
    public void OnBack()
    {

        Back();
    }
    public void Close()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);
        Back();
        BackButton.Instance.Back();
    }

    public void Quit()
    {
        // In exit mode the button quits the app; in rating mode it only closes the dialog.
        if (isTypeOfExit)
        {
            Application.Quit();

        }
        else
        {
            Close();
        }
    }

    public void RateUs()
    {

        OpenRate();
    }
    public void SelectStar(int index)
    {
        // Index 2 colours stars 0 to 2 and greys the rest; -1 greys them all and shows the
        // unselected submit sprite. The index must be below stars.Length.
        submitButtn.sprite = index == -1 ? notSelectedSprite : selectedSprite;


        selectedIndex = index;
        for (int i = 0; i <= index; i++)
        {
            stars[i].color = selectedColor;
        }

        for (int i = index + 1; i < stars.Length; i++)
        {
            stars[i].color = notSelectedColor;
        }
    }

    public void Submit()
    {
        if (selectedIndex != -1)
        {
            Controller.Instance.messagePanel.SetUp("THANKS FOR RATING", "YOUR REVIEW MEANS A LOT", "...");
            Controller.Instance.messagePanel.Active();

            // Index 4 is the fifth star, so only a five-star choice opens the store and leaves the
            // dialog up until focus returns.
            if (selectedIndex >= 4)
            {
                OpenRate();
            }
            else
            {
                Close();
            }

            // Sends the star count counted from 1, so index 4 is logged as 5.
            FireBaseManager.Instance.LogRateStar(selectedIndex + 1);
        }
    }

    public void OpenRate()
    {
        MasterControl.Instance.ToStore();
        openRateTime = DateTime.Now;
    }

    private void OnApplicationFocus(bool focus)
    {
        if (IsActive() && focus)
        {
            // Focus events within 2 seconds of OpenRate are ignored; later ones close the dialog
            // and store Rate = 1.
            if (DateTime.Now.Subtract(openRateTime).TotalSeconds < 2)
            {
                return;
            }
            else
            {
                Close();
                PlayerPrefs.SetInt("Rate", 1);
            }

        }
        else
        {
        }
    }
}
