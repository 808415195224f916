/*
 * Holds a level number and its mode, with next linking to the level that follows in Data.
 */
using UnityEngine;

[System.Serializable]
public class LevelData : MonoBehaviour {

    public int level;
    public Mode mode;
    public LevelData next;

    public LevelData(int level, Mode mode = Mode.Mode1){
        this.level = level;
        this.mode = mode;
    }
}
