using my;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game bar: slices against par and the level's goal, and the skip button.
/// </summary>
public class UIManager : MonoBehaviour {
    [SerializeField]
    private Text sliceText, starText, massText;

    [SerializeField]
    private Image blockImage;

    public void SetRequirement_Mode1(int slice, int totalSlice, int star, int totalStar) {
        sliceText.text = slice + "/" + totalSlice;
        starText.text = star + "/" + totalStar;
    }

    public void SetRequirement_Mode2(int slice, int totalSlice, float mass, int totalMass, BlockType type) {
        sliceText.text = slice + "/" + totalSlice;
        massText.text = (int)mass + "/" + totalMass;
        int colorIndex = (int)type;
        if (type == BlockType.None) {
            colorIndex = (PrefInfo.GetSelectedLevel() - 1) / Controller.totalLevelPerChapter;
        }
        blockImage.color = Controller.Instance.themeMaterials[colorIndex].color;
    }

    /// <summary>
    /// A stored skip finishes the level at once. With none left, a rewarded video earns one.
    /// </summary>
    public void Skip() {
        int totalSkip = PrefInfo.GetTotalSkip();
        if (totalSkip > 0) {
            int level = PrefInfo.GetSelectedLevel();
            PrefInfo.SetTotalSkip(totalSkip - 1);
            FireBaseManager.Instance.LogUseSkip(level);
            PrefInfo.SetLevelFinished(level);
            GameController.Instance.NextLevel();
        } else {
            MasterControl.Instance.ShowRewardedAd(RewardType.Skip);
        }
    }

    public void GetMoreSkip() {
        MasterControl.Instance.BuySkip();
    }
}
