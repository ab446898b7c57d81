/*
 * A dialog with two modes. In exit mode it shows the exit panel, "EXIT NOW", and Quit ends the
 * app. In rate mode it shows a five-star picker, "No thanks", and Quit just closes it. Submit logs
 * the chosen rating and sends a five-star choice to the store. OnApplicationFocus then thanks the
 * player and saves the "Rate" flag, which MenuController.OnBack reads.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Rate : MonoBehaviour, OnBack {
    [SerializeField]
    private Text exitText;

    [SerializeField]
    private Text rateText;

    /// <summary>
    /// Gold marks chosen stars and grey the rest.
    /// </summary>
    private Color selectedColor = new Color(1f, 212f / 255, 0f), notSelectedColor = new Color(164f / 255, 164f / 255, 164f / 255);

    private bool isTypeOfExit = false;

    /// <summary>
    /// Indexed by star index 0 to 4.
    /// </summary>
    private string[] rateTexts = new string[] { "BAD", "NOT THAT BAD", "NOT THAT GOOD", "OK", "EXCELLENT!!!" };

    [SerializeField]
    private Image[] stars;

    [SerializeField]
    private GameObject ratePanel, exitPanel;

    [SerializeField]
    private Image submitButtn;

    [SerializeField]
    private Sprite selectedSprite, notSelectedSprite;

    /// <summary>
    /// -1 means no star is chosen.
    /// </summary>
    private int selectedIndex = -1;

    /// <summary>
    /// default(DateTime) means no store visit is pending.
    /// </summary>
    private DateTime openRateTime;

    // Use this for initialization
    private void Start() {
    }

    public void Deactive() {
        BackButton.Instance.Done();
        gameObject.active = false;
    }

    public void Active(bool isTypeOfExit = true) {
        SoundManager.Instance.PlaySFX(SFX.popUpOpen);
        BackButton.Instance.SetUp(this);
        gameObject.active = true;
        try {
            // Any exception from SelectStar is swallowed so the dialog still opens.
            SelectStar(-1);
        } catch {
        }
        // Set after SelectStar(-1), whose label lookup at index -1 fails and changes nothing.
        rateText.text = "VOTE ME!";
        this.selectedIndex = -1;
        this.isTypeOfExit = isTypeOfExit;
        if (isTypeOfExit) {
            exitText.text = "EXIT NOW";
            exitPanel.active = true;
            ratePanel.active = false;
        } else {
            exitText.text = "No thanks";
            exitPanel.active = false;
            ratePanel.active = true;
        }
    }

    public void Back() {
        GetComponent<Animator>().SetTrigger("Close");
        SoundManager.Instance.PlaySFX(SFX.popUpClose);
    }

    public bool IsActive() {
        return gameObject.active;
    }

    public void OnBack() {
        Back();
    }

    public void Close() {
        SoundManager.Instance.PlaySFX(SFX.clickSFX);
        Back();
        BackButton.Instance.Back(false);
    }

    public void Quit() {
        if (isTypeOfExit) {
            Application.Quit();
        } else {
            Close();
        }
    }

    public void RateUs() {
        OpenRate();
    }

    /// <param name="index">star from 0 to 4, -1 for none</param>
    public void SelectStar(int index) {
        if(index == -1) {
            submitButtn.sprite = notSelectedSprite;
        }else {
            submitButtn.sprite = selectedSprite;
        }
        selectedIndex = index;
        try {
            rateText.text = rateTexts[index];
        } catch {
        }

        // Index 2 colours stars 0 to 2 gold and 3 to 4 grey; -1 greys all of them.
        for (int i = 0; i <= index; i++) {
            stars[i].color = selectedColor;
        }

        for (int i = index + 1; i < stars.Length; i++) {
            stars[i].color = notSelectedColor;
        }
    }

    public void Submit() {
        if (selectedIndex != -1) {
            // Only the fifth star (index 4) opens the store, but every choice is logged as 1 to 5.
            if (selectedIndex >= 4) {
                OpenRate();
            }
            FireBaseManager.Instance.LogRateStar(selectedIndex + 1);
        }
    }

    public void OpenRate() {
        MasterControl.Instance.ToStore();
        // Stamps the time that OnApplicationFocus compares against.
        openRateTime = DateTime.Now;
    }

    /// <summary>
    /// Regaining focus after OpenRate means the player came back from the store. A return within
    /// 2 s is not counted as a rating. Either way the dialog closes, and the visit is used up.
    /// </summary>
    private void OnApplicationFocus(bool focus) {
        if (IsActive() && focus && openRateTime != default(DateTime)) {
            if (DateTime.Now.Subtract(openRateTime).TotalSeconds < 2) {
                //invalid
            } else {
                try {
                    Controller.Instance.messagePanel.SetUp("THANKS FOR RATING", "YOUR REVIEW MEANS A LOT", "...");
                    Controller.Instance.messagePanel.Active();
                } catch {
                }
                // Once saved, MenuController.OnBack opens Exit instead of this dialog.
                PlayerPrefs.SetInt("Rate", 1);
            }
            openRateTime = default(DateTime);
            Close();
        }
    }
}
