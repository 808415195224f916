/*
 * A purchase popup for premium. Active plays the open sound, claims the back button, shows the
 * panel and fills in the price that MasterControl returns for index 3. GetPremium closes the panel
 * first, then checks the connection and starts the purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class PremiumPanel : MonoBehaviour, OnBack, ICleanable
{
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
        priceText.text = MasterControl.Instance.GetPrice(3);
    }
    public void Back()
    {
        // Only animates; the back button is stepped back by Close, not here.
        GetComponent<Animator>().SetTrigger("Close");
        SoundManager.Instance.PlaySFX(SFX.popUpClose, 1f);
    }
    public void Close()
    {
        Back();
        BackButton.Instance.Back();
    }
    public void OnBack()
    {
        Back();
    }

    public void GetPremium()
    {
        Close();
        MasterControl.Instance.CheckConnection();
        MasterControl.Instance.BuyPremium();
    }
}
