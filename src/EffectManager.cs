/*
 * Pools effects by type: Start makes 15 inactive copies each of Explode, ExplodeFirework and
 * StarPopUp under this object. GetEffect hands out the first copy whose IsActive is false, or null
 * when all 15 are busy. Nothing returns a copy to the pool explicitly; it becomes free again once
 * its IsActive turns false.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : MonoBehaviour
{

    public static EffectManager Instance { set; get; }

    [SerializeField] GameObject[] effectPrefabs;

    [SerializeField] Dictionary<EffectType, List<EffectAbstract>> effectList = new Dictionary<EffectType, List<EffectAbstract>>();

    Transform _transform;

    void Start ()
    {
        Instance = this;
        _transform = transform;

        Init();
    }

    public EffectAbstract GetEffect (EffectType type)
    {
        // Throws for any type that Init did not pool.
        List<EffectAbstract> effectListOfType = effectList[type];

        for (int i = 0; i < effectListOfType.Count; i++)
        {
            if (!effectListOfType[i].IsActive())
            {
                return effectListOfType[i];
            }
        }
        return null;
    }

    

    private void Init ()
    {
        InstantiateEffect(EffectType.Explode);
        InstantiateEffect(EffectType.ExplodeFirework);
        InstantiateEffect(EffectType.StarPopUp);
    }

    void InstantiateEffect (EffectType type)
    {
        List<EffectAbstract> listOfType = new List<EffectAbstract>();

        for (int i = 0; i < 15; i++)
        {
            // The prefab is picked by the enum's integer value, so effectPrefabs must be ordered
            // to match EffectType.
            var fx = Instantiate(effectPrefabs[(int)type], _transform);

            EffectAbstract effect = fx.GetComponent<EffectAbstract>();

            listOfType.Add(effect);

            fx.SetActive(false);
        }

        effectList.Add(type, listOfType);
    }
}
