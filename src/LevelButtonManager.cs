using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level map's buttons, one per level under its chapter's holder.
/// </summary>
public class LevelButtonManager : MonoBehaviour {
    [SerializeField]
    private GameObject levelButtonPrefab;

    [SerializeField]
    private Transform[] chapterHolders;

    private List<LevelButton> levelButtons = new List<LevelButton>();

    /// <summary>
    /// Makes the buttons the first time, then refreshes them. A level is playable up to one past
    /// the finished count.
    /// </summary>
    public void SetUp(Data data) {
        if (levelButtons.Count == 0) {
            for (int level = 1; level <= data.Count(); level++) {
                Transform holder = chapterHolders[(level - 1) / Controller.totalLevelPerChapter];
                levelButtons.Add(Instantiate(levelButtonPrefab, holder).GetComponent<LevelButton>());
            }
        }
        int playable = PrefInfo.GetTotalFinishedLevel() + 1;
        for (int i = 0; i < levelButtons.Count; i++) {
            levelButtons[i].SetUp(data.Get(i + 1), i + 1 <= playable);
        }
    }

    /// <summary>
    /// Only the chapter in view and its neighbours are shown.
    /// </summary>
    public void ShowChapter(int chapter) {
        for (int i = 0; i < chapterHolders.Length; i++) {
            chapterHolders[i].gameObject.SetActive(Mathf.Abs(i - chapter) <= 1);
        }
    }
}
