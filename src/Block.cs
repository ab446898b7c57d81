using my;
using UnityEngine;

public class Block : MonoBehaviour {
    public BlockType type;
    public float mass = 1;

    /// <summary>
    /// A block that falls off the screen is gone: it bursts there and its level counts the drop.
    /// </summary>
    private void OnBecameInvisible() {
        LevelMap levelMap = GetComponentInParent<LevelMap>();
        gameObject.SetActive(false);
        EffectAbstract explode = EffectManager.Instance.GetEffect(EffectType.Explode);
        if (explode != null) {
            explode.Active(transform.position);
        }
        levelMap.OnBlockDropped(this);
    }
}
