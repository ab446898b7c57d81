/*
 * Base for pooled effects: by default an effect counts as in use while its object is on, and
 * Active(pos) places it and turns it on.
 */
using UnityEngine;

public abstract class EffectAbstract : MonoBehaviour
{
    public virtual bool IsActive ()
    {
        return gameObject.activeSelf;
    }

    public abstract void Active (Vector3 pos, Color color);

    public void Deactive ()
    {
        gameObject.SetActive(false);
    }

    public virtual void Active (Vector3 pos)
    {
        transform.position = pos;
        gameObject.SetActive(true);
    }
}
