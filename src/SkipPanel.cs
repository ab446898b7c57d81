/*
 * Popup for skipping a level. Active plays the open sound, registers with BackButton, shows the
 * panel and fills it through Init. Back only starts the Close animation, while Deactive tells
 * BackButton it is done and hides the object. Both action buttons close the panel before passing
 * the action to the game UI.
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

    void Start ()
    {
        
    }

    public void Deactive ()
    {
        BackButton.Instance.Done();
        this.gameObject.SetActive(false);
    }

    public void Active ()
    {
        SoundManager.Instance.PlaySFX(SFX.popUpOpen);
        BackButton.Instance.SetUp(this);
        this.gameObject.SetActive(true);
        Init();
    }

    public void Init()
    {
        // The watch-video icon shows only when the player has no skips left.
        if (PrefInfo.GetTotalSkip() > 0)
        {
            watchVideoIcon.gameObject.SetActive(false);
        } else
        {
            watchVideoIcon.gameObject.SetActive(true);
        }

        priceText.text = MasterControl.Instance.GetPrice(MasterControl.SKIP);

        int level = PrefInfo.GetSelectedLevel();

        // Tints the panel with the material of the selected level's chapter.
        buttonPanel.color = Controller.Instance.themeMaterials[(level - 1) / Controller.totalLevelPerChapter].color;
        
    }
    
    public void Back ()
    {
        GetComponent<Animator>().SetTrigger("Close");
        SoundManager.Instance.PlaySFX(SFX.popUpClose);
    }

    public void Close()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX );
        Back();
        // Close also calls BackButton.Back(false), which the OnBack path does not.
        BackButton.Instance.Back(false);
    }

    public void OnBack()
    {
        Back();
    }

    public void GetMoreSkip ()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX);
        Close();
        GameController.Instance.ui.GetMoreSkip();
    }

    public void UseSkip ()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX);
        Close();
        GameController.Instance.ui.Skip();
    }
}
