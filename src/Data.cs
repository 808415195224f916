/*
 * Keeps the levels in order and links each new level to the one added before it through next. Get
 * counts levels from 1, so level 3 reads data[2], and a level above Count returns null.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Data : MonoBehaviour {

    public List<LevelData> data;

    public Data(){
        data = new List<LevelData>();
    }

    public void Add(LevelData levelData){
        if(Count() >= 1){
            data[Count() - 1].next = levelData;
        }
        data.Add(levelData);
    }

    public LevelData Get(int level){
        if (data.Count < level){
            return null;
        }
        return data[level - 1];
    }

    public int Count(){
        return data.Count;
    }
}
