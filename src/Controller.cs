using UnityEngine;

/// <summary>
/// Holds the game's constants and the shared panels, and opens the menu when the game starts.
/// </summary>
public class Controller : MonoBehaviour {
    public static Controller Instance;

    public static bool TEST_MODE = false;
    public const int totalLevelPerChapter = 20;
    public const int totalChapter = 14;
    public const int totalLevel = totalLevelPerChapter * totalChapter;

    /// <summary>
    /// One row per medal count, five lines each.
    /// </summary>
    public static string[,] congratTexts = {
        { "Good", "Not bad", "You did it", "Nice", "Well done" },
        { "Great", "Awesome", "Cool", "Super", "Brilliant" },
        { "Perfect", "Excellent", "Amazing", "Fantastic", "Incredible" }
    };

    public MessagePanel messagePanel;
    public ResultPanel resultPanel;

    /// <summary>
    /// One colour a chapter, also indexed by BlockType.
    /// </summary>
    public Material[] themeMaterials;

    private void Awake() {
        Instance = this;
    }

    private void Start() {
        MenuController.Instance.SetUp();
        MenuController.Instance.Show();
    }
}
