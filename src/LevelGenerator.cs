using UnityEngine;

/// <summary>
/// Builds the selected level under itself from its line in Levels.txt: MODE GOAL SLICES [TYPE].
/// </summary>
public class LevelGenerator : MonoBehaviour, ICleanable {

	public LevelMap selectedLevelMap;

	public void SetUp (IOnLevelFinished listener, LevelData levelData)
	{
		string[] line = Resources.Load<TextAsset> ("Levels").text.Split ('\n') [levelData.level - 1].Trim ().Split (' ');
		int goal = int.Parse (line [1]);
		int slices = int.Parse (line [2]);

		GameObject level = new GameObject ("LevelMap" + levelData.level);
		level.transform.SetParent (transform);
		if (levelData.mode == Mode.Mode1) {
			LevelMap_Mode1 map = level.AddComponent<LevelMap_Mode1> ();
			map.totalStar = goal;
			map.totalPossibleSlice = slices;
			selectedLevelMap = map;
		} else if (levelData.mode == Mode.Mode2) {
			LevelMap_Mode2 map = level.AddComponent<LevelMap_Mode2> ();
			map.totalMass = goal;
			map.totalPossibleSlice = slices;
			map.type = (BlockType)int.Parse (line [3]);
			selectedLevelMap = map;
		} else {
			LevelMap_Mode3 map = level.AddComponent<LevelMap_Mode3> ();
			map.totalStarBox = goal;
			map.totalPossibleSlice = slices;
			selectedLevelMap = map;
		}

		selectedLevelMap.levelData = levelData;
		selectedLevelMap.listener = listener;
		selectedLevelMap.hint = new GameObject ("Hint");
		selectedLevelMap.hint.transform.SetParent (level.transform);
		selectedLevelMap.hint.SetActive (false);
		selectedLevelMap.SetRequirement ();
	}

	public void Clean ()
	{
		if (selectedLevelMap != null) {
			selectedLevelMap.Clean ();
			Destroy (selectedLevelMap.gameObject);
			selectedLevelMap = null;
		}
	}
}
