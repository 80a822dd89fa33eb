/*
 * Two plain serializable records. GameOption holds player settings: sensitivity, control toggles,
 * language, display flags and audio volumes. SelectStage holds the chosen stage index, episode,
 * stage and difficulty.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class GameOption
{
    public float sensitivity;
    public bool autoFire;
    public bool leftControl;
    public bool invertCam;
    public string language;
    public bool showBlood;
    public bool showDamage;
    public float volumeSFX;
    public float volumeBGM;
}

[System.Serializable]
public class SelectStage
{

    public int stageIdx;
    public byte episode;
    public byte stage;
    public byte difficult;
}
