using UnityEngine;

/// <summary>
/// Plays one level at a time: a fresh copy of its map prefab under this object.
/// </summary>
public class GameController : MonoBehaviour {
    public static GameController Instance;

    public UIManager ui;

    private LevelMap levelMap;

    private void Awake() {
        Instance = this;
    }

    public void Play(LevelData levelData) {
        if (levelMap != null) {
            Destroy(levelMap.gameObject);
        }
        levelMap = Instantiate(levelData.map, transform).GetComponent<LevelMap>();
        levelMap.levelData = levelData;
        PrefInfo.SetSelectedLevel(levelData.level);
        levelMap.OnClean();
        levelMap.SetRequirement();
        FireBaseManager.Instance.LogLevel(levelData.level);
    }

    /// <summary>
    /// After the last level there is no next one, so the menu comes back.
    /// </summary>
    public void NextLevel() {
        AdsManager.Instance.ShowInterstitial();
        LevelData next = levelMap.levelData.next;
        if (next == null) {
            MenuController.Instance.SetUp();
            MenuController.Instance.Show();
        } else {
            Play(next);
        }
    }

    public void Retry() {
        FireBaseManager.Instance.RetryLevel(levelMap.levelData.level);
        Play(levelMap.levelData);
    }

    /// <summary>
    /// Each release of the touch while a level is in play is one slice.
    /// </summary>
    private void Update() {
        if (levelMap != null && Input.GetMouseButtonUp(0) && !MenuController.Instance.gameObject.activeSelf && !Controller.Instance.resultPanel.gameObject.activeSelf) {
            levelMap.DoSlice();
            levelMap.SetRequirement();
        }
    }
}
