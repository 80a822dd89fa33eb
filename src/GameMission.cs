/*
 * Reads the selected stage's mission type from the stage table on Awake, lights the matching
 * marker in the mission-type panel and shows the panel; Start, which runs after every Awake, logs
 * an error if the type is still Empty.
 */
using UnityEngine;
    
public class GameMission : MonoBehaviour {
    
    public MissionType missionType = MissionType.Empty; //미션 타입.
    public int enemyLength;
    
    /// <summary>
    /// Order matters: InitMissionTypeUI switches on missionType, so Initialize must fill it from
    /// the table first.
    /// </summary>
    void Awake() {
        Initialize();
        InitMissionTypeUI();
    }
    
    // Use this for initialization
    void Start () {
        if(missionType == MissionType.Empty) Debug.LogError("미션타입이 설정되지 않았습니다.");
    }
    
    // Update is called once per frame
    void Update () {
        CheckMissions();
    }
    
    void Initialize() {
        SelectStage tempSelectStage = DataManager.Instance.selectStage;
        DefineStage tempDefineStage = DBTableManager.Instance.defineStage[tempSelectStage.stageIdx];

        // The table number is cast without a range check, so a value outside Attack, Defense and
        // Rescue lights no marker, though the panel below is still shown.
        missionType = (MissionType)tempDefineStage.missionType;
    }
    
    void CheckTime() {
    
    }
    
    void CheckLive() {
    
    }
    
    void InitMissionTypeUI() {
        switch(missionType) {
            case MissionType.Attack:
            GameManager.Instance.panelMissionType.missionType1.SetActive(true);
            break;
            
            case MissionType.Defense:
            GameManager.Instance.panelMissionType.missionType2.SetActive(true);
            break;
            
            case MissionType.Rescue:
            GameManager.Instance.panelMissionType.missionType3.SetActive(true);
            break;
        }
        GameManager.Instance.panelMissionType.panel.SetActive(true);
    }
    
    void CheckMissions() {
        switch(missionType) {
            case MissionType.Attack:
            break;
            
            case MissionType.Defense:
            break;
            
            case MissionType.Rescue:
            break;
        }
    }
}
