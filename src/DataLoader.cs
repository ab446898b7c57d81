using UnityEngine;

public class DataLoader : MonoBehaviour {
    public static DataLoader Instance;

    /// <summary>
    /// One map prefab per level, level 1 first.
    /// </summary>
    [SerializeField]
    private GameObject[] levelMaps;

    private Data data;

    private void Awake() {
        Instance = this;
    }

    public Data Load() {
        if (data == null) {
            data = gameObject.AddComponent<Data>();
            for (int i = 0; i < levelMaps.Length; i++) {
                data.Add(new LevelData { level = i + 1, map = levelMaps[i] });
            }
        }
        return data;
    }
}
