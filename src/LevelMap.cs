using UnityEngine;

/// <summary>
/// One level in play. Each mode counts its own goal and medals; Finish tells the listener once.
/// </summary>
public abstract class LevelMap : MonoBehaviour, ICleanable {

	public LevelData levelData;
	public int totalEarnedStar;

	/// <summary>
	/// The level's hint art, hidden until HintManager shows it.
	/// </summary>
	public GameObject hint;

	public IOnLevelFinished listener;
	private bool finished;

	public abstract void CalculateMedal ();

	public abstract void Check ();

	public abstract void DoSlice ();

	public abstract void OnBlockDestroyed (Block block, float mass);

	public abstract void OnClean ();

	public abstract void OnStarBoxDestroyed (StarBox starBox);

	public abstract void SetRequirement ();

	/// <summary>
	/// A piece collected after the goal is reached does not finish the level again.
	/// </summary>
	public void Finish ()
	{
		if (finished) {
			return;
		}
		finished = true;
		listener.OnFinished (this, totalEarnedStar);
	}

	public void Clean ()
	{
		OnClean ();
	}
}
