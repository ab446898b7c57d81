using UnityEngine;

/// <summary>
/// A star a block must reach in mode 1.
/// </summary>
public class StarBox : MonoBehaviour {
    private void OnTriggerEnter2D(Collider2D other) {
        if (other.GetComponent<Block>() == null) {
            return;
        }
        EffectAbstract popUp = EffectManager.Instance.GetEffect(EffectType.StarPopUp);
        if (popUp != null) {
            popUp.Active(transform.position);
        }
        LevelMap levelMap = GetComponentInParent<LevelMap>();
        levelMap.OnStarBoxDestroyed(this);
        levelMap.Check();
        gameObject.SetActive(false);
    }
}
