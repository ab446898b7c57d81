/*
 * Star-collecting level mode: each Check counts one collected star, refreshes the UI and finishes
 * the level once the star total is reached. The medal starts at 3 and loses one per slice beyond
 * totalPossibleSlice, losing at most two.
 */
using UnityEngine;

public class LevelMap_Mode1 : LevelMap
{
    public int totalStar = 1;
    public int totalPossibleSlice = 1;
    public int currentTotalSlice;

    public int currentTotalStar;

    public override void CalculateMedal()
    {
        int number = 3;
        // With totalPossibleSlice 2, two slices keep 3 stars, three give 2, and five or more give
        // 1; too few collected stars give 0.
        int sliceAmountSub = Mathf.Clamp(currentTotalSlice - totalPossibleSlice, 0, 2);
        number -= sliceAmountSub;
        if (currentTotalStar < totalStar) number = 0;
        totalEarnedStar = number;
        PrefInfo.SetTotalStarForLevel(levelData.level, number);
    }

    public override void Check()
    {
        currentTotalStar++;
        SoundManager.Instance.PlaySFX(SFX.star);
        
        SetRequirement();

        if (currentTotalStar >= totalStar)
        {
            CalculateMedal();
            Finish();
        }
    }

    public override void DoSlice()
    {
        currentTotalSlice++;
    }

    public override void OnBlockDestroyed(Block block, float mass)
    {
        // not using
    }

    public override void OnClean()
    {
        currentTotalSlice = 0;
        currentTotalStar = 0;
    }

    public override void OnStarBoxDestroyed(StarBox starBox)
    {
    }

    public override void SetRequirement()
    {
        GameController.Instance.ui.SetRequirement_Mode1(currentTotalSlice, totalPossibleSlice, currentTotalStar, totalStar);
    }
}
