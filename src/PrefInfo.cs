/*
 * A static layer over PlayerPrefs holding the ad flag, hint and skip counts, the selected level,
 * per-level finish flags and per-level best stars. Levels and chapters are 1-based. Totals are
 * recomputed by reading every key on each call. TEST_MODE makes every level count as finished and
 * every hint as used.
 */
using UnityEngine;

public class PrefInfo {
    /// <summary>
    /// Every member is static, so this lazily made instance carries no state of its own.
    /// </summary>
    public static PrefInfo Instance;

    public static PrefInfo GetInstance() {
        if (Instance == null) {
            Instance = new PrefInfo();
        }
        return Instance;
    }

    public static bool IsUsingAd() {
        // Defaults to 1, so ads are on until SetAd(false) is stored.
        return PlayerPrefs.GetInt("Ads", 1) == 1;
    }

    public static void SetAd(bool use) {
        PlayerPrefs.SetInt("Ads", use ? 1 : 0);
    }

    public static void SetLevelHint(int level) {
        PlayerPrefs.SetInt("Hint_Level" + level, 1);
    }

    public static bool IsHintUsedForThisLevel(int level) {
        if (Controller.TEST_MODE) {
            return true;
        }
        // These levels report their hint as already used without reading PlayerPrefs.
        if (level == 1 || level == 2 || level == 18 || level == 22 || level == 33 || level == 215 || level == 265) {
            return true;
        }
        return PlayerPrefs.GetInt("Hint_Level" + level, 0) == 1;
    }

    public static int GetTotalHint() {
        // Both hints and skips default to 1 when nothing is saved.
        return PlayerPrefs.GetInt("TotalHint", 1);
    }

    public static void SetTotalHint(int total) {
        PlayerPrefs.SetInt("TotalHint", total);
    }

    public static int GetTotalSkip() {
        return PlayerPrefs.GetInt("TotalSkip", 1);
    }

    public static int GetTotalFinishedLevel() {
        // Counts finish flags rather than finding the highest level, so finishing levels 1 and 3
        // gives 2; it costs totalLevel reads per call.
        int count = 0;
        for (int i = 1; i <= Controller.totalLevel; i++) {
            if (IsThisLevelUnlocked(i)) {
                count++;
            }
        }
        return count;
    }

    public static void SetTotalSkip(int total) {
        PlayerPrefs.SetInt("TotalSkip", total);
    }

    public static bool IsThisLevelUnlocked(int level) {
        if (Controller.TEST_MODE) {
            return true;
        }
        return PlayerPrefs.GetInt("Finish_Level" + level, 0) == 1;
    }

    public static int GetTotalStarForLevel(int level) {
        return PlayerPrefs.GetInt("TotalStar_Level" + level, 0);
    }

    public static int GetTotalStarForChapter(int chapter) {
        int total = 0;
        for (int i = 1; i <= Controller.totalLevelPerChapter; i++) {
            // With n levels per chapter, chapter c sums levels (c-1)*n+1 through c*n.
            total += GetTotalStarForLevel((chapter - 1) * Controller.totalLevelPerChapter + i);
        }
        return total;
    }

    public static int GetTotalStar() {
        int total = 0;
        for (int i = 1; i <= Controller.totalChapter; i++) {
            total += GetTotalStarForChapter(i);
        }
        return total;
    }

    public static void SetSelectedLevel(int level) {
        PlayerPrefs.SetInt("SelectedLevel", level);
    }

    public static int GetSelectedLevel() {
        return PlayerPrefs.GetInt("SelectedLevel", 1);
    }

    public static void SetLevelFinished(int level) {
        PlayerPrefs.SetInt("Finish_Level" + level, 1);
    }

    public static void SetTotalStarForLevel(int level, int total) {
        int old = GetTotalStarForLevel(level);
        // Only raises the stored value, so it keeps the best result.
        if (old < total) {
            PlayerPrefs.SetInt("TotalStar_Level" + level, total);
        }
    }
}
