/*
 * Groups four user records (game data, mount info, inventory and stage info) into one serializable
 * object.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[System.Serializable]
public class GameData
{
    [SerializeField]
    public UserGameData userGameData;

    [SerializeField]
    public UserMountInfo userMountInfo;

    [SerializeField]
    public UserInventory userInventory;

    [SerializeField]
    public UserStageInfo userStageInfo;
}
