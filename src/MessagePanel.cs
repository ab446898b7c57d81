/*
 * A popup with three views: a plain message, a new-mode tutorial and a chapter congratulation.
 * SetUp, Mode2Tut and Congrat each leave exactly one of them active. Active registers the panel
 * with BackButton and Deactive releases it. Back only fires the Animator "Close" trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagePanel : MonoBehaviour, OnBack, ICleanable {
    [SerializeField]
    private Text header, body, footer;

    #region CONGRAT
    [SerializeField]
    private GameObject messagePanel;

    [SerializeField]
    private GameObject tutPanel;

    [SerializeField]
    private GameObject congratPanel;

    [SerializeField]
    private Text header2, body2, footer2;
    #endregion CONGRAT

    [SerializeField]
    private Text sliceText, massText;

    [SerializeField]
    private Image blockImage, blockImage2;

    public void Clean() {

    }

    private void Start() {
    }

    public void Deactive() {
        BackButton.Instance.Done();
        gameObject.active = false;
    }

    public void Active() {
        BackButton.Instance.SetUp(this);
        gameObject.active = true;
    }

    private static string HexConverter(Color c) {
        return "#" + ColorUtility.ToHtmlStringRGBA(c);
    }

    public void Mode2Tut(int max, Color color) {
        // The percentage is tinted with the theme of the chapter of the saved selected level,
        // while the color argument tints the two block images.
        sliceText.text = "<size=10>new mode</size>\ndrop <color=" + HexConverter(Controller.Instance.themeMaterials[(PrefInfo.GetSelectedLevel() - 1) / Controller.totalLevelPerChapter].color) + ">" + max + "%</color> of";
        blockImage2.color = color;
        blockImage.color = color;
        massText.text = "0/" + max;

        messagePanel.active = false;
        tutPanel.active = true;
        congratPanel.active = false;
    }

    public void Congrat() {
        messagePanel.active = false;
        tutPanel.active = false;
        congratPanel.active = true;
    }

    public void SetUp(string header = "", string body = "", string footer = "...") {
        // Writes the same strings into both the message and congratulation views, so calling
        // Congrat after SetUp shows this text.
        header2.text = this.header.text = header;
        body2.text = this.body.text = body;
        footer2.text = this.footer.text = footer;

        messagePanel.active = true;
        tutPanel.active = false;
        congratPanel.active = false;
    }

    public void Back() {
        GetComponent<Animator>().SetTrigger("Close");
    }

    public void Close() {
        SoundManager.Instance.PlaySFX(SFX.clickSFX);
        Back();
        // Besides the close animation, Close tells BackButton to go back with false.
        BackButton.Instance.Back(false);
    }

    public void OnBack() {
        Back();
    }
}
