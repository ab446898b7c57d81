/*
 * Mass mode: OnBlockDestroyed takes the reported mass for blocks of the level's type, and Check
 * finishes the level once that mass reaches totalMass. isWon makes it finish only once until
 * OnClean resets it. SetRequirement updates the UI and, the first time on a device, opens a
 * tutorial panel.
 */
using my;
using UnityEngine;

public class LevelMap_Mode2 : LevelMap
{
    public int totalMass = 100;
    public int totalPossibleSlice;
    public int currentTotalSlice;
    public float currentTotalMass;
    public BlockType type;

    private bool isWon;

    public override void CalculateMedal()
    {
        int number = 3;
        int sliceAmountSub = Mathf.Clamp(currentTotalSlice - totalPossibleSlice, 0, 2);
        number -= sliceAmountSub;
        // The mass is truncated before comparing, so 99.9 against 100 counts as short and gives 0.
        if ((int)currentTotalMass < totalMass) number = 0;
        totalEarnedStar = number;
        PrefInfo.SetTotalStarForLevel(levelData.level, number);
    }

    public override void Check()
    {
        SetRequirement();

        if (currentTotalMass >= totalMass && !isWon)
        {
            isWon = true;
            CalculateMedal();
            Finish();
        }
    }

    public override void DoSlice()
    {
        currentTotalSlice++;
    }

    public override void OnClean()
    {
        isWon = false;
        currentTotalSlice = 0;
        currentTotalMass = 0.0f;
    }

    public override void SetRequirement()
    {
        // set UI left X and total mass
        GameController.Instance.ui.SetRequirement_Mode2(currentTotalSlice, totalPossibleSlice, currentTotalMass, totalMass, type);

        if (PlayerPrefs.GetInt("DidShowMode2Tut", 0) == 0)
        {
            // Any exception skips the panel and leaves the flag unset, so the tutorial is tried
            // again on the next call.
            try
            {
                Color c = Controller.Instance.themeMaterials[(int)type].color;

                if (type.Equals(BlockType.None))
                {
                    // For BlockType.None the colour comes from the level's chapter instead: with a
                    // chapter size of 10, level 25 uses material (25-1)/10 = 2.
                    c = Controller.Instance.themeMaterials[(levelData.level - 1) / Controller.totalLevelPerChapter].color;
                }

                Controller.Instance.messagePanel.Mode2Tut(totalMass, c);
                Controller.Instance.messagePanel.Active();
                PlayerPrefs.SetInt("DidShowMode2Tut", 1);
            }
            catch { }
        }
    }

    public override void OnBlockDestroyed(Block block, float mass)
    {
        if (block.type == type)
        {
            // The stored mass is replaced by the given value, not added to it.
            currentTotalMass = mass;

            // for effect
            SoundManager.Instance.PlaySFX(SFX.dust, 0.4f);

            Check();
        }
    }

    public override void OnStarBoxDestroyed(StarBox starBox)
    {
        // not using
    }
}
