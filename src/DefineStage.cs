/*
 * Serializable stage definition: byte codes for game type, episode, stage and spawning, a bigBoss
 * flag, float health, three int rewards, a required stage and a scene name.
 */
using System;

[Serializable]
public class DefineStage {
	public byte gameType;
	public byte episode;
	public byte stageNum;
	public byte missionType;
	public byte generation;
	public byte spawnLength;
	public byte baseChance;
	public byte bossChance;
	public bool bigBoss;
	public float health;
	public int reward1;
	public int reward2;
	public int reward3;
	public byte reqStage;
	public string sceneName;
	public string desc;
};
