using UnityEngine;

/// <summary>
/// A level's map: its blocks, star boxes and pipes sit under it. Each mode sets its own goal and
/// medal rule.
/// </summary>
public abstract class LevelMap : MonoBehaviour {
    public LevelData levelData;
    public int totalEarnedStar;

    public abstract void CalculateMedal();

    public abstract void Check();

    public abstract void DoSlice();

    public abstract void OnBlockDestroyed(Block block, float mass);

    public abstract void OnClean();

    public abstract void OnStarBoxDestroyed(StarBox starBox);

    public abstract void SetRequirement();

    /// <summary>
    /// Saves the level as finished and opens the result panel with the medals already calculated.
    /// </summary>
    public void Finish() {
        PrefInfo.SetLevelFinished(levelData.level);
        EffectAbstract firework = EffectManager.Instance.GetEffect(EffectType.ExplodeFirework);
        if (firework != null) {
            firework.Active(transform.position, Controller.Instance.themeMaterials[(levelData.level - 1) / Controller.totalLevelPerChapter].color);
        }
        Controller.Instance.resultPanel.Active();
        Controller.Instance.resultPanel.SetUp(levelData.level, totalEarnedStar);
    }

    /// <summary>
    /// Called once a block has left the screen and been deactivated. The mass of its kind dropped
    /// so far, as a percentage of that kind's mass in the level, goes to OnBlockDestroyed.
    /// </summary>
    public void OnBlockDropped(Block block) {
        float total = 0, dropped = 0;
        foreach (Block b in GetComponentsInChildren<Block>(true)) {
            if (b.type == block.type) {
                total += b.mass;
                if (!b.gameObject.activeSelf) {
                    dropped += b.mass;
                }
            }
        }
        OnBlockDestroyed(block, dropped / total * 100);
    }
}
