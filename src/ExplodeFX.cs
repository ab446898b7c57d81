/*
 * Particle effect whose IsActive follows the particle system rather than the object, so once
 * playback stops the pooled copy is free again while its object is still on.
 */
using UnityEngine;

public class ExplodeFX : EffectAbstract
{

    private ParticleSystem ps;

    private void Awake()
    {
        ps = GetComponent<ParticleSystem>();
    }

    public override bool IsActive()
    {
        // Fetched here too in case IsActive is called before Awake has run.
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
