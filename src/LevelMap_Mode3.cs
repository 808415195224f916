using UnityEngine;
using System.Collections;

/// <summary>
/// Star-box level: each destroyed box counts after a 1.7 s delay unless the level is cleaned
/// meanwhile.
/// </summary>
public class LevelMap_Mode3 : LevelMap {

	public int totalStarBox = 1;
	public int totalPossibleSlice;

	public int currentTotalSlice;
	public int currentTotalStarBox;

	private int cleanCount;

	public override void CalculateMedal ()
	{
		var star = 3;

		var sliceDif = Mathf.Clamp (currentTotalSlice - totalPossibleSlice, 0, 2);

		star -= sliceDif;

		if (currentTotalStarBox < totalStarBox) {
			star = 0;
		}
		totalEarnedStar = star;
		PrefInfo.SetTotalStarForLevel (levelData.level, star);
	}

	public override void Check ()
	{
		currentTotalStarBox++;
		SetRequirement ();
		if (currentTotalStarBox >= totalStarBox) {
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
		// The count cancels any pending Checking coroutine so a box destroyed before a reset is not
		// counted afterward.
		cleanCount++;
		currentTotalSlice = 0;
		currentTotalStarBox = 0;
	}

	public override void SetRequirement ()
	{
		GameController.Instance.ui.SetRequirement_Mode3 (currentTotalSlice, totalPossibleSlice, currentTotalStarBox, totalStarBox);
	}

	public override void OnBlockDestroyed (Block block, float mass)
	{}

	public override void OnStarBoxDestroyed (StarBox starBox)
	{
		StartCoroutine (Checking ());
	}

	IEnumerator Checking ()
	{
		// Each destroyed box starts its own coroutine and adds one, unless a reset comes before.
		int count = cleanCount;
		// Delay lets the box break apart before the count and a possible finish happen.
		float timer = 1.7f;
		while (timer > 0) {
			if (cleanCount != count) {
				yield break;
			}

			timer -= Time.deltaTime;
			yield return null;
		}
		Check ();
	}
}
