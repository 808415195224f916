/*
 * A pipe with a spinning blade. Each frame it casts a ray along its right axis and stretches its
 * box collider to the hit. The box is centred halfway along that length, and the light particles'
 * lifetime is scaled to match. A point effector whose strength comes from power pushes on whatever
 * enters the box.
 */
using UnityEngine;

public class Pipe : MonoBehaviour
{
    private Transform _transform, blade;
    private SpriteRenderer pipeSprite;

    private ParticleSystem lightPS;
    [SerializeField] private BlockType type;

    private BoxCollider2D bc;

    private PointEffector2D pointEffector2D;

    private bool isActivated = true;

    private float length = 10f;

    [SerializeField] [Range(1f, 10f)] private float power = 5f;

    private Vector2 size = new Vector2(0, 0.5f), offset = new Vector2(0f, 0f);

    [SerializeField] private Vector3 rotateSpeed = new Vector3(0f, 0f, 0f);

    private void Start()
    {
        _transform = transform;
        // Expects children in this order: 0 is the pipe sprite, 1 is the blade and 2 is the light
        // particles.
        blade = _transform.GetChild(1);
        pipeSprite = transform.GetChild(0).GetComponent<SpriteRenderer>();
        lightPS = transform.GetChild(2).GetComponent<ParticleSystem>();
        pointEffector2D = GetComponent<PointEffector2D>();
        bc = GetComponent<BoxCollider2D>();
        // Power 5 gives a force of 10 and a blade spin of 10 degrees per frame, replacing the
        // serialized rotateSpeed.
        pointEffector2D.forceMagnitude = power * 2f;
        rotateSpeed = new Vector3(0, 0, power * 2f);
    }

    private void Update()
    {
        // The ray reaches 100 units; when nothing is hit, the box keeps its last size.
        RaycastHit2D hit = Physics2D.Raycast(_transform.position, _transform.right, 100f);
        if (hit)
        {
            length = hit.distance;
            size.x = length;
            bc.size = size;

            offset.x = length / 2f;
            bc.offset = offset;

            // For example, a hit 4 units away gives a lifetime of 0.8 seconds.
            lightPS.startLifetime = 0.2f * length;
        }

        // Added once per frame, so the spin speed follows the frame rate.
        blade.localEulerAngles += rotateSpeed;
    }
}
