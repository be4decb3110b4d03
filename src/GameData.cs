/*
 * Serializable save snapshot: version tag, last save time, resource counts and the placed
 * buildings, each stored as a type name, level and 2D position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class GameData
{
    public string version = "1.0";
    public DateTime lastSaveTime;
    public int coins;
    public int wood;
    public int stone;
    public int iron;
    public int processedStone;
    public int processedIron;
    public int tree;
    /// <summary>
    /// Initialised inline so a new instance starts with an empty list instead of null.
    /// </summary>
    public List<BuildingSaveData> buildingsData = new List<BuildingSaveData>();
}

[System.Serializable]
public class BuildingSaveData
{
    public string buildingType;
    public int level;
    public Vector2 position;
}
