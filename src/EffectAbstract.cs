/*
 * Base for pooled visual effects: an object counts as free when IsActive is false, Active places
 * and shows it, and Deactive hides it again.
 */
using UnityEngine;

public abstract class EffectAbstract : MonoBehaviour {

    public abstract void Active(Vector3 pos, Color color);

    /// <summary>
    /// Subclasses override this check to follow particle playback instead of object visibility.
    /// </summary>
    public virtual bool IsActive(){
        return gameObject.active;
    }

    public void Deactive(){
        gameObject.active = false;
    }

    public virtual void Active(Vector3 pos){
        transform.position = pos;
        gameObject.active = true;
    }
}
