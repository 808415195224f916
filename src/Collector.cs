using UnityEngine;

/// <summary>
/// The zone that pieces fall into: it counts them for the level, plays their effect and destroys
/// them.
/// </summary>
public class Collector : MonoBehaviour, ICleanable {

	public LevelMap selectedLevelMap;

	/// <summary>
	/// Running mass collected, by BlockType.
	/// </summary>
	private float[] totalMass = new float[4];

	void OnTriggerEnter2D (Collider2D other)
	{
		Block block = other.GetComponent<Block> ();
		StarBox starBox = other.GetComponent<StarBox> ();
		EffectType effect = EffectType.StarPopUp;
		if (block != null) {
			totalMass [(int)block.type] += block.GetComponent<Rigidbody2D> ().mass;
			selectedLevelMap.OnBlockDestroyed (block, totalMass [(int)block.type]);
			effect = EffectType.Explode;
		} else if (starBox != null) {
			selectedLevelMap.OnStarBoxDestroyed (starBox);
			effect = EffectType.ExplodeFirework;
		} else if (other.GetComponent<Star> () != null) {
			selectedLevelMap.Check ();
		} else {
			return;
		}

		// Every pooled effect of the type may be busy; the piece then goes without one.
		EffectAbstract fx = EffectManager.Instance.GetEffect (effect);
		if (fx != null) {
			fx.Active (other.transform.position);
		}
		Destroy (other.gameObject);
	}

	public void Clean ()
	{
		totalMass = new float[4];
	}
}
