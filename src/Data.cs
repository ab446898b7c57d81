/*
 * Holds levels in order; Add sets the current last level's next to the new one, so the levels form
 * a chain. Get takes a 1-based level: Get(1) is data[0], and a level above Count() returns null.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Data : MonoBehaviour
{
    public List<LevelData> data = new List<LevelData>();

    public void Add(LevelData levelData)
    {
        if (Count() >= 1)
        {
            data[Count() - 1].next = levelData;
        }
        data.Add(levelData);
    }

    public LevelData Get(int level)
    {
        if (data.Count < level)
        {
            return null;
        }
        return data[level - 1];
    }

    public int Count()
    {
        return data.Count;
    }
}
