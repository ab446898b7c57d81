/*
 * Drives the level-select menu. Awake sizes the camera and the menu rect for the screen shape.
 * Each frame, Update turns the vertical scroll of menuHolderTransform into a chapter index, passes
 * it to the level button manager, and brightens or dims the three scroll shortcut icons. Chapter
 * one sits at y 271 and each further chapter 464 higher; ToTop, ToCurrentLevel and ToBottom ease
 * toward those positions and give up while the primary mouse button is held. SetUp must run before
 * Play, because it loads the data, picks the next level from saved progress and fills levelData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour, ICleanable, OnBack {
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened menu.
    /// </summary>
    public static MenuController Instance;
    private Transform _transform;

    [SerializeField]
    private Text totalMedalText;

    [SerializeField]
    private Text currentLevelText;

    [SerializeField]
    private LevelButtonManager levelButtonManager;

    [SerializeField]
    private Exit exit;

    [SerializeField]
    private Rate rate;

    [SerializeField]
    private Transform menuHolderTransform;

    [SerializeField]
    private RectTransform rectTransform;

    private LevelData levelData;
    private int currentLevel = 1;

    [SerializeField]
    private Image startButtonImage;

    [SerializeField]
    private Transform currentLevelTransform;

    /// <summary>
    /// Alpha 0.6 marks a shortcut icon as useful at the current scroll; 0.2 marks it as not.
    /// </summary>
    private Color shown = new Color(1f, 1f, 1f, .6f), hidden = new Color(1f, 1f, 1f, .2f);

    [SerializeField]
    private Image backToTOpImage;

    [SerializeField]
    private Image toLevelImage;

    [SerializeField]
    private Image toBottomImage;

    [SerializeField]
    private GameObject noAdButton;

    [SerializeField]
    private GameObject premiumButton;

    [SerializeField]
    private PremiumPanel premiumPanel;

    /// <summary>
    /// Decremented on each SetUp while DID_SHOW_PREMIUM is unsaved: 4, 3, 2, 1, 0, so the premium
    /// offer comes on the fourth SetUp of this instance.
    /// </summary>
    private int countTilShowPremium = 4;

    private int currentChapter = 0;
    private bool didShowPremium;
    private bool didRate;

    /// <summary>
    /// Starting at -1 makes the first Update call ShowChapter unless the holder sits below y -193,
    /// which also computes -1.
    /// </summary>
    private int current = -1;
    /// <summary>
    /// Only the first ShowMenu waits 1.5 s before sliding in.
    /// </summary>
    private bool first = true;

    private void Awake() {
        Application.targetFrameRate = 60;
        Instance = this;
        _transform = transform;
        // Registers this menu as the handler that BackButton calls via OnBack.
        BackButton.Instance.SetUp(this);

        // Match the screen ratio against known phone shapes within 0.02 (1:2 within 0.01, as 18.5:9
        // lies 0.0135 from it) and pick a camera size and map width for each. For example 1080x1920
        // gives 0.5625, which hits 9:16.
        float ratio = (float) Screen.width / Screen.height;
        Vector2 size = new Vector2(345, 314);
        float cameraSize = 5f;

        if (Mathf.Abs(ratio - (9f / 16f)) < 0.02f) {
            cameraSize = 5f;
            size.x = 337.15f;
        } else if (Mathf.Abs(ratio - (10f / 16f)) < 0.02f) {
            cameraSize = 5;
            size.x = 374.11f;
        } else if (Mathf.Abs(ratio - (1f / 2f)) < 0.01f) {
            cameraSize = 5.8f;
            size.x = 300f;
        } else if (Mathf.Abs(ratio - (9f / 18.5f)) < 0.02f) {
            cameraSize = 6.2f;
            size.x = 295;
        } else if (Mathf.Abs(ratio - (9f / 19.5f)) < 0.02f) {
            cameraSize = 6.5f;
            size.x = 277.1f;
        } else if (Mathf.Abs(ratio - (9f / 21f)) < 0.02f) {
            cameraSize = 6.7f;
            size.x = 257;
        } else if (Mathf.Abs(ratio - (12f / 16f)) < 0.02f) {
            cameraSize = 5;
            size.x = 400;
        } else {
            cameraSize = 7f;
            size.x = 257f;
        }
        // Needs a camera tagged MainCamera in the scene.
        Camera.main.orthographicSize = cameraSize;
        rectTransform.sizeDelta = size;
    }

    private void Update() {
        float posY = menuHolderTransform.localPosition.y;
        // The cast truncates toward zero: y 271 gives 0 and y 735 gives 1, but so does everything
        // from -193 up to just under 735 give 0.
        int chapter = (int) ((posY - 271) / 464f);

        if (current != chapter) {
            current = chapter;
            levelButtonManager.ShowChapter(current);
        }

        // The back-to-top icon lights up once the holder has scrolled past y 400.
        if (posY > 400) {
            backToTOpImage.color = shown;
        } else {
            backToTOpImage.color = hidden;
        }

        // (currentLevel - 1) / totalLevelPerChapter is integer division and gives the zero-based
        // chapter of the current level. With 20 levels per chapter and level 45, that is chapter 2
        // at y 1199, so the icon lights up outside 999 to 1399.
        if (posY < (271 + (currentLevel - 1) / Controller.totalLevelPerChapter * 464) - 200 || posY > (271 + (currentLevel - 1) / Controller.totalLevelPerChapter * 464) + 200) {
            toLevelImage.color = shown;
        } else {
            toLevelImage.color = hidden;
        }

        // Lit until the holder is within 200 below the last chapter's y.
        if (posY < 271 + (Controller.totalChapter - 1) * 464 - 200) {
            toBottomImage.color = shown;
        } else {
            toBottomImage.color = hidden;
        }
    }

    public void BackToTop() {
        StartCoroutine(ToTop());
    }

    public void GoToBottom() {
        StartCoroutine(ToBottom());
    }

    public void ToCurrent() {
        StartCoroutine(ToCurrentLevel());
    }

    private IEnumerator ToTop() {
        // Each frame moves 30% of the remaining distance, then snaps once within 1 unit; a held
        // press leaves the holder wherever it stopped.
        while (menuHolderTransform.localPosition.y > 1f) {
            if (Input.GetMouseButton(0)) {
                yield break;
            }
            menuHolderTransform.localPosition = Vector3.Lerp(menuHolderTransform.localPosition, Vector3.zero, 0.3f);
            yield return null;
        }
        menuHolderTransform.localPosition = Vector3.zero;
    }

    private IEnumerator ToCurrentLevel() {
        // Target chapter is 1-based: finished levels divided by levels per chapter plus one,
        // clamped to 1..totalChapter. With 20 per chapter and 20 finished, it targets chapter 2.
        int currentChapter = Mathf.Clamp(PrefInfo.GetTotalFinishedLevel() / Controller.totalLevelPerChapter + 1, 1, Controller.totalChapter);
        float to = 271 + 464 * (currentChapter - 1);
        Vector3 toPos = new Vector3(menuHolderTransform.localPosition.x, to);
        while (Mathf.Abs(menuHolderTransform.localPosition.y - to) > 1f) {
            if (Input.GetMouseButton(0)) {
                yield break;
            }
            menuHolderTransform.localPosition = Vector3.Lerp(menuHolderTransform.localPosition, toPos, 0.3f);
            yield return null;
        }
        menuHolderTransform.localPosition = toPos;
    }

    private IEnumerator ToBottom() {
        // Bottom means the last chapter's y, using the same 271 + 464 spacing as Update.
        int currentChapter = Controller.totalChapter;
        float to = 271 + 464 * (currentChapter - 1);
        Vector3 toPos = new Vector3(menuHolderTransform.localPosition.x, to);
        while (Mathf.Abs(menuHolderTransform.localPosition.y - to) > 1f) {
            if (Input.GetMouseButton(0)) {
                yield break;
            }
            menuHolderTransform.localPosition = Vector3.Lerp(menuHolderTransform.localPosition, toPos, 0.3f);
            yield return null;
        }
        menuHolderTransform.localPosition = toPos;
    }

    /// <summary>
    /// The start button plays the next level to play.
    /// </summary>
    public void Play() {
        // Uses levelData as filled by the latest SetUp.
        GameController.Instance.Play(levelData);
        Hide();
    }

    public void HotStart() {
        ToCurrent();
    }

    public void SetUp() {
        // Clean first sets the ad buttons from the ad flag; the premium branch below may then
        // override them.
        Clean();
        // Until the offer has been shown once, count down; at zero, save the flag and open the
        // panel if ads are on, otherwise hide both buttons. Once saved, every later SetUp shows
        // the premium button after Clean has run.
        if (PlayerPrefs.GetInt("DID_SHOW_PREMIUM", 0) == 0) {
            countTilShowPremium--;
            if (!didShowPremium && countTilShowPremium <= 0) {
                didShowPremium = true;
                PlayerPrefs.SetInt("DID_SHOW_PREMIUM", 1);
                if (PrefInfo.IsUsingAd()) {
                    premiumPanel.Active();
                    premiumButton.active = true;
                } else {
                    premiumButton.active = false;
                    noAdButton.active = false;
                }
            }
        } else {
            premiumButton.active = true;
        }
        Data data = DataLoader.Instance.Load();
        // The next level is the finished count plus one, capped at totalLevel, so with every level
        // done it stays on the last one.
        currentLevel = PrefInfo.GetTotalFinishedLevel() + 1;
        if (currentLevel > Controller.totalLevel) {
            currentLevel = Controller.totalLevel;
        }
        // Zero-based, unlike the chapter computed in ToCurrentLevel.
        currentChapter = (currentLevel - 1) / Controller.totalLevelPerChapter;
        levelData = data.Get(currentLevel);
        startButtonImage.color = Controller.Instance.themeMaterials[(currentLevel - 1) / Controller.totalLevelPerChapter].color;
        levelButtonManager.SetUp(data);
        totalMedalText.text = PrefInfo.GetTotalStar().ToString();
        currentLevelText.text = currentLevel + "/" + Controller.totalLevel;
    }

    public void Clean() {
        if (!PrefInfo.IsUsingAd()) {
            noAdButton.active = false;
            premiumButton.active = false;
        } else {
            noAdButton.active = true;
        }
    }

    public void Hide() {
        // Checked because a coroutine cannot be started on an inactive GameObject.
        if (gameObject.active) {
            StartCoroutine(HideMenu());
        }

    }

    public void Show() {
        // Activated first for the same reason, so ShowMenu can run.
        Active();
        StartCoroutine(ShowMenu());
    }

    private IEnumerator HideMenu() {
        Vector2 to = new Vector2(-550, 0);
        // Aims at -550 but stops once past -500 and snaps there, so the easing finishes in a
        // finite number of frames before the object is deactivated.
        while (_transform.localPosition.x > -500) {
            _transform.localPosition = Vector3.Lerp(_transform.localPosition, to, 0.3f);
            yield return null;
        }
        _transform.localPosition = new Vector3(-500, 0);
        Deactive();
    }

    private IEnumerator ShowMenu() {
        Vector2 from = new Vector2(-500f, 0f);
        // Aims at 50 so the easing actually crosses 0, then snaps to exactly 0.
        Vector2 to = new Vector2(50, 0);
        _transform.localPosition = from;
        if (first) {
            first = false;
            yield return new WaitForSeconds(1.5f);
        }
        while (_transform.localPosition.x < 0) {
            _transform.localPosition = Vector3.Lerp(_transform.localPosition, to, 0.3f);
            yield return null;
        }
        _transform.localPosition = new Vector3(0, 0);
    }

    public void Active() {
        gameObject.active = true;
    }

    public void Deactive() {
        gameObject.active = false;
    }

    public void OnBack() {
        // Once "Rate" is saved, Back opens the Exit dialog; before that it opens Rate in its exit
        // form.
        BackButton.Instance.canPress = true;
        if (PlayerPrefs.GetInt("Rate", 0) == 1) {
            exit.Active();
        } else {
            rate.Active(true);
        }
    }

    /// <summary>
    /// Hides both ad buttons regardless of the ad flag.
    /// </summary>
    public void CleanAdButton() {
        noAdButton.active = false;
        premiumButton.active = false;
    }

    public void RemoveAds() {
        MasterControl.Instance.BuyNoAds();
    }

    public void Premium() {
        premiumPanel.Active();
    }

    public void ShowLeaderBoard() {
        MasterControl.Instance.ShowLeaderBoard();
    }
}
