using UnityEngine;

[System.Serializable]
public class LevelData {
    public int level;
    public LevelData next;

    /// <summary>
    /// The prefab GameController copies to play this level.
    /// </summary>
    public GameObject map;
}
