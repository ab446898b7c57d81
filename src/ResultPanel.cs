/*
 * The end-of-level panel. SetUp resets it, offers an ad for three stars when fewer were earned,
 * picks a random congratulation and starts the medal animation. PrepareMedal pops one medal per
 * star, 0.3 s apart, with rising sounds, and aborts once press is set. NextLevel and Retry act
 * once per showing because of canPress. On a chapter's last level, NextLevel shows the chapter
 * congratulation through Controller's messagePanel and advances only after it closes.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ResultPanel : MonoBehaviour, OnBack, ICleanable {
    [SerializeField]
    private Image[] medalImages;

    [SerializeField]
    private Image[] medalImages2;

    [SerializeField]
    private Sprite claimedSprite, defaultSprite;

    [SerializeField]
    private Image buttonPanel;

    [SerializeField]
    private Text congratText;

    /// <summary>
    /// Set when the player leaves, which stops PrepareMedal.
    /// </summary>
    private bool press = false;

    private int currentLevel;

    [SerializeField]
    private GameObject watchAdButton;

    private bool canPress = true;

    public void Clean() {
        canPress = true;
        press = false;
        // Resets the first three medals, so medalImages2 needs at least three entries.
        for (int i = 0; i < 3; i++) {
            medalImages2[i].gameObject.active = false;
            medalImages2[i].color = new Color(1, 1, 1, 1);
            medalImages2[i].transform.localScale = Vector3.one;
        }
    }

    public void WatchAd3Star() {
        MasterControl.Instance.ShowRewardedAd(RewardType.Star);
    }

    /// <summary>
    /// Ad reward: replays the medals for three stars and stores 3, which only raises the saved
    /// best.
    /// </summary>
    public void OnWatchAd() {
        Clean();
        watchAdButton.active = false;
        StartCoroutine(PrepareMedal(3));
        PrefInfo.SetTotalStarForLevel(currentLevel, 3);
    }

    public void NextLevel() {
        if (!canPress) {
            return;
        }
        canPress = false;
        // A level that is a multiple of the chapter size, such as 40 with 20 per chapter, ends its
        // chapter.
        if (currentLevel % Controller.totalLevelPerChapter == 0) {
            StartCoroutine(WaitForMessage());
        } else {
            GameController.Instance.NextLevel();
            Close();
            press = true;
        }
    }

    public void Retry() {
        if (!canPress) {
            return;
        }
        canPress = false;
        GameController.Instance.Retry();
        Close();
        press = true;
    }

    public void SetUp(int level, int totalStar) {
        Clean();
        if (totalStar < 3) {
            watchAdButton.active = true;
        } else {
            watchAdButton.active = false;
        }
        // The integer Range excludes its upper bound, giving column 0 to 4 of congratTexts; the
        // row is totalStar - 1.
        int random = UnityEngine.Random.Range(0, 5);

        congratText.text = "Try again later";
        // Zero stars, or a failed lookup, keeps "Try again later".
        if(totalStar != 0) {
            try {
                congratText.text = Controller.congratTexts[totalStar - 1, random].ToUpper();
            } catch {
                congratText.text = "Try again later";
            }
        }
        StartCoroutine(PrepareMedal(totalStar));
        currentLevel = level;
        // Zero-based chapter picks the theme colour.
        buttonPanel.color = Controller.Instance.themeMaterials[(level - 1) / Controller.totalLevelPerChapter].color;
    }

    private IEnumerator MedalPop(int i) {
        Transform medal = medalImages2[i].transform;
        Image image = medalImages2[i];
        medal.gameObject.active = true;
        var c = image.color;
        c.a = 0;
        image.color = c;
        c.a = 1;
        // Starts doubled and transparent, then each frame moves 20% toward size 1 and full alpha
        // until the scale drops below 1.02, then snaps.
        medal.localScale = new Vector3(2, 2, 1);
        while (medal.localScale.x > 1.02f) {
            medal.localScale = Vector3.Lerp(medal.localScale, new Vector3(1, 1), 0.2f);
            image.color = Color.Lerp(image.color, c, .2f);
            yield return null;
        }
        medal.localScale = Vector3.one;
        c.a = 1;
        image.color = c;
    }

    private IEnumerator PrepareMedal(int totalStar) {
        // Adds one per star, so the star sounds must sit consecutively after starnew1 in SFX.
        int sfx = (int)SFX.starnew1;
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < totalStar; i++) {
            SoundManager.Instance.PlaySFX((SFX)sfx);
            yield return new WaitForSeconds(.1f);
            StartCoroutine(MedalPop(i));
            sfx++;
            float timer = 0.3f;
            // The 0.3 s gap is counted frame by frame so a press can stop it at once.
            while (timer > 0) {
                if (press) {
                    yield break;
                }
                timer -= Time.deltaTime;
                yield return null;
            }
        }
    }

    private void Start() {

    }

    public void Deactive() {
        BackButton.Instance.canPress = true;
        gameObject.active = false;
    }

    public void Active() {
        // Blocks BackButton presses while the panel is up; Deactive re-enables them.
        BackButton.Instance.canPress = false;
        gameObject.active = true;
    }

    public void Back() {
        GetComponent<Animator>().SetTrigger("Close");
    }

    public void Close() {
        Back();
        Debug.Log("BACK");
    }

    public void OnBack() {
        NextLevel();
    }

    private static string HexConverter(Color c) {
        return "#" + ColorUtility.ToHtmlStringRGBA(c);
    }

    private IEnumerator WaitForMessage() {
        // Zero-based here, while GetTotalStarForChapter takes 1-based, hence chapter + 1 below.
        int chapter = (currentLevel - 1) / Controller.totalLevelPerChapter;
        string chapterColor = "<color=" + HexConverter(Controller.Instance.themeMaterials[chapter].color) + ">" + (chapter + 1) + "</color>";
        int totalMedal = PrefInfo.GetTotalStarForChapter(chapter + 1);
        // Three medals per level is the maximum for a chapter.
        int totalMedalInThisChapter = Controller.totalLevelPerChapter * 3;
        string s = string.Empty;
        try {
            // The welcome line appears only before the last chapter; the next theme lookup is
            // guarded by try.
            if (chapter + 1 != Controller.totalChapter) {
                s += "\n<size=15>Welcome to chapter</size> <size=17><color=" + HexConverter(Controller.Instance.themeMaterials[chapter + 1].color) + ">" + (chapter + 2) + "</color></size>";
            }
        } catch {
        }

        SoundManager.Instance.PlaySFX(SFX.win, .5f);
        Controller.Instance.messagePanel.SetUp("CONGRATULATION",
            "YOU FINISHED CHAPTER <size=15>" + chapterColor + "</size> WITH",
            "<size=20>" + totalMedal + "/" + totalMedalInThisChapter + " MEDALS</size>" + s);

        Controller.Instance.messagePanel.Congrat();
        Controller.Instance.messagePanel.Active();
        GameObject messagePanel = Controller.Instance.messagePanel.gameObject;
        // Polls each frame until the message panel is deactivated, then waits one more frame
        // before advancing.
        while (messagePanel.active) {
            yield return null;
        }
        yield return null;
        GameController.Instance.NextLevel();
        Close();
        press = true;
    }
}
