/*
 * Star-collection mode: each Check counts one collected star, updates the UI and finishes the
 * level once all stars are in, scoring by how many slices were used beyond the allowance.
 */
using UnityEngine;

public class LevelMap_Mode1 : LevelMap {

	public int totalStar = 1;
	public int totalPossibleSlice = 1;

	public int currentTotalSlice;
	public int currentTotalStar;

	public override void CalculateMedal ()
	{
		var star = 3;

		// Extra slices beyond the allowance cost one star each, capped at two. For example, with
		// an allowance of 2 and 5 slices the difference of 3 clamps to 2, leaving 1 star.
		var sliceDif = Mathf.Clamp (currentTotalSlice - totalPossibleSlice, 0, 2);

		star -= sliceDif;

		// Missing any star overrides the slice score with 0.
		if (currentTotalStar < totalStar) {
			star = 0;
		}
		totalEarnedStar = star;
		PrefInfo.SetTotalStarForLevel (levelData.level, star);
	}

	public override void Check ()
	{
        currentTotalStar++;
        SoundManager.Instance.PlaySFX (SFX.star, 1f);
        SetRequirement ();
		// The medal is computed and saved before Finish, so the score is stored when the level
		// ends.
		if (currentTotalStar >= totalStar) {
			CalculateMedal ();
			Finish ();
		}
	}

	public override void DoSlice ()
	{
		currentTotalSlice++;
	}

	public override void OnBlockDestroyed (Block block, float mass)
	{
	}

	public override void OnClean ()
	{
		currentTotalSlice = 0;
		currentTotalStar = 0;
	}

	public override void OnStarBoxDestroyed (StarBox starBox)
	{
    }

	public override void SetRequirement ()
	{
		GameController.Instance.ui.SetRequirement_Mode1 (currentTotalSlice, totalPossibleSlice, currentTotalStar, totalStar);
	}
}
