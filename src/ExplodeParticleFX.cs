/*
 * Same behavior as ExplodeFX: counted as in use while its particle system plays, the component is
 * fetched lazily if needed, and the colour overload does nothing.
 */
using UnityEngine;

public class ExplodeParticleFX : EffectAbstract
{
    ParticleSystem ps;

    private void Awake()
    {
        ps = GetComponent<ParticleSystem>();
    }

    public override bool IsActive()
    {
        if (ps == null) ps = GetComponent<ParticleSystem>();
        return !ps.isStopped ;
    }

    public override void Active(Vector3 pos)
    {
        gameObject.SetActive(true);
        transform.position = pos;
        ps.Play();
    }

    public override void Active(Vector3 pos, Color color)
    {
        // no use anymore
    }
}
