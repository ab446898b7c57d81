using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {
    [SerializeField]
    private Text levelText;

    [SerializeField]
    private Image[] medalImages;

    [SerializeField]
    private Image buttonImage;

    private Color locked = new Color(164f / 255, 164f / 255, 164f / 255);

    private LevelData levelData;
    private bool playable;

    /// <summary>
    /// Shows the level's number, its best medals, and the chapter's colour when playable.
    /// </summary>
    public void SetUp(LevelData levelData, bool playable) {
        this.levelData = levelData;
        this.playable = playable;
        levelText.text = levelData.level.ToString();
        int totalStar = PrefInfo.GetTotalStarForLevel(levelData.level);
        for (int i = 0; i < medalImages.Length; i++) {
            medalImages[i].gameObject.SetActive(i < totalStar);
        }
        buttonImage.color = playable ? Controller.Instance.themeMaterials[(levelData.level - 1) / Controller.totalLevelPerChapter].color : locked;
    }

    public void Press() {
        if (!playable) {
            return;
        }
        SoundManager.Instance.PlaySFX(SFX.clickSFX);
        GameController.Instance.Play(levelData);
        MenuController.Instance.Hide();
    }
}
