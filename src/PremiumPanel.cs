/*
 * A purchase popup for premium. Active plays a sound, registers with BackButton, shows the panel
 * and fills in the price from MasterControl. GetPremium closes the panel before checking the
 * connection and starting the purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class PremiumPanel : MonoBehaviour, OnBack, ICleanable {
    [SerializeField]
    private Text priceText;

    public void Clean() {

    }

    private void Start() {
    }

    public void Deactive() {
        BackButton.Instance.Done();
        gameObject.active = false;
    }

    public void Active() {
        SoundManager.Instance.PlaySFX(SFX.popUpOpen);
        BackButton.Instance.SetUp(this);
        gameObject.active = true;
        Init();
    }

    public void Init() {
        priceText.text = MasterControl.Instance.GetPrice(MasterControl.PREMIUM);
    }

    public void Back() {
        GetComponent<Animator>().SetTrigger("Close");
        SoundManager.Instance.PlaySFX(SFX.popUpClose);
    }

    public void Close() {
        Back();
        // Close, unlike the plain Back, also notifies BackButton.
        BackButton.Instance.Back(false);
    }

    public void OnBack() {
        Back();
    }

    public void GetPremium() {
        Close();
        MasterControl.Instance.CheckConnection();
        MasterControl.Instance.BuyPremium();
    }
}
