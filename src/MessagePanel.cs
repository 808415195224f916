/*
 * A popup with a three-line message. SetUp fills the header, body and footer, and Active plays the
 * open sound, claims the back button and shows the panel. Back and OnBack only start the Close
 * animation. Close also steps the back button back, and Deactive releases it and hides the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagePanel : MonoBehaviour, OnBack, ICleanable
{
    [SerializeField] Text header, body, footer;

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
    }
    /// <summary>
    /// By default the header and body are empty and the footer is an ellipsis.
    /// </summary>
    public void SetUp(string header = "", string body = "", string footer = "...")
    {
        this.header.text = header;
        this.body.text = body;
        this.footer.text = footer;
    }
    public void Back()
    {
        // Needs an Animator on this object with a Close trigger.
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
}
