/*
 * Wraps a ParticleSystem as an effect: Active moves it, enables it and plays it, and IsActive
 * stays true until the system stops.
 */
using my;
using UnityEngine;

public class ParticleFireWorkEffect : EffectAbstract {
    private ParticleSystem ps;
    private BlockType type;

    private void Awake() {
        ps = GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// Fetched lazily because IsActive may be called before Awake has run on an inactive object.
    /// </summary>
    public override bool IsActive() {
        if (ps == null) {
            ps = GetComponent<ParticleSystem>();
        }
        return !ps.isStopped;
    }

    public override void Active(Vector3 pos) {
        gameObject.active = true;
        transform.position = pos;
        ps.Play();
    }

    public override void Active(Vector3 pos, Color c) {
        Active(pos);
        this.type = type;
        // The colour applies only to particles emitted from now on.
        ps.startColor = c;
    }
}
