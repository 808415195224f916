/*
 * A particle effect: Active moves it to a position and plays it, optionally tinting the particle
 * start colour, and IsActive is true until the particle system stops.
 */
using UnityEngine;
public class ParticleFireWorkEffect : EffectAbstract
{
    ParticleSystem ps;
    private BlockType type;

    private void Awake()
    {
        ps = GetComponent<ParticleSystem>();
    }


    public override bool IsActive()
    {
        // Fetches the component here as well, in case IsActive is called before Awake.
        if (ps == null)
            ps = GetComponent<ParticleSystem>();
        return !ps.isStopped;
    }

    public override void Active(Vector3 pos)
    {
        gameObject.SetActive(true);
        transform.position = pos;
        ps.Play();
    }

    public override void Active(Vector3 pos, Color c)
    {
        Active(pos);
        this.type = type;
        ps.startColor = c;
    }

}
