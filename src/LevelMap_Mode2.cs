/*
 * Mass mode: destroying blocks of the chosen type reports a mass, and the level finishes once that
 * mass reaches totalMass, with the same slice-based star score as the other modes.
 */
using UnityEngine;

public class LevelMap_Mode2 : LevelMap {

	public int totalMass = 100;

	public int totalPossibleSlice;

	public int currentTotalSlice;
	public float currentTotalMass;

	public BlockType type;

	public override void CalculateMedal ()
	{
		var star = 3;

		var sliceDif = Mathf.Clamp (currentTotalSlice - totalPossibleSlice, 0, 2);

		star -= sliceDif;

		// Check only calls this once the mass is at least totalMass, so truncating with the cast
		// cannot drop it below the target; 100.4 becomes 100.
		if ((int)currentTotalMass < totalMass) {
			star = 0;
		}
		totalEarnedStar = star;
		PrefInfo.SetTotalStarForLevel (levelData.level, star);
	}

	public override void Check ()
	{
		SetRequirement ();
		if (currentTotalMass >= totalMass) {
			CalculateMedal ();
			Finish ();
		}
	}

	public override void DoSlice ()
	{
		currentTotalSlice++;
	}

	public override void OnClean ()
	{
		currentTotalSlice = 0;
		currentTotalMass = 0;
	}

	public override void SetRequirement ()
	{
		GameController.Instance.ui.SetRequirement_Mode2 (currentTotalSlice, totalPossibleSlice, currentTotalMass, totalMass, type);
	}

	public override void OnBlockDestroyed (Block block, float mass)
	{
		if (block.type == type) {
			// The reported mass replaces the stored value instead of adding to it.
			currentTotalMass = mass;
			Check ();
		}
	}

	public override void OnStarBoxDestroyed (StarBox starBox)
	{
	}
}
