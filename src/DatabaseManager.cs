/*
 * Plain data records for a save game. They hold dug item types with quantities, soils with their
 * dug items and positions, each level's hole prefab paths and positions, and a SaveData root. The
 * root also carries the inventory, game-state flags, the previous and current level and the
 * player's last position. NewSaveData builds a fresh root with empty collections and both levels
 * set to Undefined.
 */
using UnityEngine;
using DLib;
using System.Collections.Generic;
using SimpleJSON;

public class DugItemSaveInfo {
    public ItemType item;
    public int Quantity;
}

public class SoilSaveInfo {
    public List<DugItemSaveInfo> DugItems;
    public List<Vector3> DugItemPositions;
}

public class LevelInfo {
    public List<string> HolePaths;
    public List<Vector3> HolePositions;
    public List<SoilSaveInfo> Soils;
}

public class SaveData
{
    public string Version = "1.0";
    public string DialoguerSaveData;

    public int SaveSlot;

    public THSLevel previousLevel;
    public THSLevel currentLevel;
    
    public Vector3 lastPlayerPosition;

    public Dictionary<THSLevel, LevelInfo> sceneInfos;

    public Inventory inventory;
    public Dictionary<GameState, bool> gameStates;

    public static SaveData NewSaveData() {
        var save = new SaveData();
        save.inventory = new Inventory();
        save.lastPlayerPosition = new Vector3();
        save.previousLevel = THSLevel.Undefined;
        save.currentLevel = THSLevel.Undefined;
        save.sceneInfos = new Dictionary<THSLevel, LevelInfo>();
        save.gameStates = new Dictionary<GameState, bool>();

        // Every GameState enum value gets an explicit false entry, so a fresh save has a key for
        // each state.
        foreach(GameState gameState in System.Enum.GetValues(typeof(GameState)))
        {
            save.gameStates[gameState] = false;
        }

        return save;
    }
}
