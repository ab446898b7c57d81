/*
 * A blower-like pipe. Each frame it casts a ray up to 100 units along its local right axis and
 * stretches its box collider and the lifetime of its light particles to the hit distance. It also
 * spins the blade child. Start finds children by index (0 sprite, 1 blade, 2 light particles), so
 * the hierarchy order matters.
 */
using my;
using UnityEngine;

public class Pipe : MonoBehaviour {
    private Transform _transform;
    private Transform blade;
    private SpriteRenderer pipeSprite;
    [SerializeField]
    private BlockType type;
    private ParticleSystem lightPS;
    private BoxCollider2D bc;
    private PointEffector2D pointEffector2D;
    private bool isActivated = true;
    private float length = 10f;
    [SerializeField]
    [Range(1, 10)]
    private float power = 5f;

    private Vector2 size = new Vector2(0, 0.5f);
    private Vector2 offset = new Vector2(0, 0);

    [SerializeField]
    private Vector3 rotateSpeed;

    // Use this for initialization
    private void Start() {
        _transform = transform;
        blade = _transform.GetChild(1);
        pipeSprite = transform.GetChild(0).GetComponent<SpriteRenderer>();
        lightPS = transform.GetChild(2).GetComponent<ParticleSystem>();
        pointEffector2D = GetComponent<PointEffector2D>();
        bc = GetComponent<BoxCollider2D>();

        // power 5 gives force magnitude 10 and a blade spin of 10 degrees per frame; the
        // serialized rotateSpeed is overwritten here.
        pointEffector2D.forceMagnitude = power * 2;
        rotateSpeed = new Vector3(0, 0, power * 2);
    }

    // Update is called once per frame
    private void Update() {
        RaycastHit2D hit = Physics2D.Raycast(_transform.position, _transform.right, 100);
        // On a miss, the collider and particles keep the sizes from the last hit.
        if (hit) {
            length = hit.distance;
            size.x = length;
            bc.size = size;
            // Offsetting by half the length makes the 0.5-high box start at the pipe and reach the
            // hit point; a 4-unit hit gives particle lifetime 0.8 s.
            offset.x = length / 2;
            bc.offset = offset;
            lightPS.startLifetime = 0.2f * length;
        }
        blade.localEulerAngles += rotateSpeed;
    }
}
