/*
 * Explosion effect that counts as busy while its ParticleSystem is playing and restarts it on
 * activation.
 */
using UnityEngine;

public class ExplodeFX : EffectAbstract {

    private ParticleSystem ps;

    void Awake(){
        ps = GetComponent<ParticleSystem>();
    }

    public override bool IsActive()
    {
        if(ps == null){
            ps = GetComponent<ParticleSystem>();
        }
        // Free once the particles stop, even though the object itself stays active.
        return !ps.isStopped;
    }

    public override void Active(Vector3 pos)
    {
        gameObject.active = true;
        transform.position = pos;
        ps.Play();
    }

    public override void Active(Vector3 pos, Color color){

    }
}
