/*
 * Builds a stage select screen for episode 1: twenty buttons, with only those up to
 * openStageEpisode1 clickable. A click passes the button's name to SelectStage, which stores the
 * stage and its table index in DataManager.selectStage, moves the highlight and refreshes the
 * title, description, preview and reward. SelectDifficultLevel stores difficulty 1 to 3 and its
 * reward. StartStage looks up the scene, changes the music, opens an offline Photon room and loads
 * LoadScene. Initialize must run before SelectStage, which indexes the built button list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WorldManager : MonoBehaviour {
    public GameObject stageButton;
    public Transform root;
    public UILabel labelStage;
    public UILocalize labelDesc;
    public UITexture texturePreview;
    public UILabel labelReward;

    private UIButton lastSelectButton;

    /// <summary>
    /// Button for stage n sits at index n-1.
    /// </summary>
    List<GameObject> stageList = new List<GameObject>();

    System.Text.StringBuilder sb = new System.Text.StringBuilder();

	public void Initialize() {
        DataManager.Instance.selectStage.episode = 1;

        for(int i=1 ; i<=20 ; i++)
            OnDrawStageButton(i);

        root.GetComponent<UIGrid>().repositionNow = true;
	    // Preselects the highest opened stage.
	    SelectStage(DataManager.Instance.gameData.userStageInfo.openStageEpisode1.ToString());
	}

    public void DisableWorld() {
        for(int i=0 ; i<stageList.Count ; i++)
            Destroy(stageList[i]);

        // Clears the list so a later Initialize rebuilds from an empty list.
        stageList.Clear();
    }

    public void SelectStage(string button) {
        Debug.Log("SelectStage : " + button);

        // Button names are "1" to "20"; Byte.Parse throws on any other text or a value over 255.
        byte stage = System.Byte.Parse(button);
        DataManager.Instance.selectStage.stage = stage;

        // Episode 1 stage 5 gives 10105.
        int stageIdx = GetStageIdx(1, DataManager.Instance.selectStage.episode, DataManager.Instance.selectStage.stage);
        DataManager.Instance.selectStage.stageIdx = stageIdx;

        if(lastSelectButton != null)
            lastSelectButton.normalSprite = "btn_round_Normal";

        UIButton selectButton = stageList[stage-1].GetComponent<UIButton>();
        selectButton.normalSprite = "btn_round_Selected";
        lastSelectButton = selectButton;

        UpdateStagePanel();
    }

    public void SelectDifficultLevel(bool state, string button) {
        // Ignores the call when the toggle turns off, so only the newly chosen button acts.
        if(!state) return;

        Debug.Log("SelectDifficultLevel : " + button);
        int idx = GetStageIdx(1, DataManager.Instance.selectStage.episode, DataManager.Instance.selectStage.stage);

        if(button == "Button_Easy") {
            DataManager.Instance.selectStage.difficult = 1;
            labelReward.text = DBTableManager.Instance.defineStage[idx].reward1.ToString();
        } else if(button == "Button_Normal") {
            DataManager.Instance.selectStage.difficult = 2;
            labelReward.text = DBTableManager.Instance.defineStage[idx].reward2.ToString();
        } else if(button == "Button_Hard") {
            DataManager.Instance.selectStage.difficult = 3;
            labelReward.text = DBTableManager.Instance.defineStage[idx].reward3.ToString();
        }
    }

    void OnDrawStageButton(int stageNum) {
        GameObject go = Instantiate(stageButton);
        go.transform.parent = root;
        go.transform.localScale = Vector3.one;
        go.name = stageNum.ToString();
        go.transform.FindChild("Label").GetComponent<UILabel>().text = stageNum.ToString();

        if(stageNum <= DataManager.Instance.gameData.userStageInfo.openStageEpisode1) {
            // The parameter is bound to the button transform's name, so clicking button 7 calls
            // SelectStage("7").
            EventDelegate ev = new EventDelegate(this, "SelectStage");
            ev.parameters[0].obj = go.transform;
            ev.parameters[0].field = "name";
            go.GetComponent<UIButton>().onClick.Add(ev);
        } else {
            // Locked stages still get a button but it is disabled.
            go.GetComponent<UIButton>().isEnabled = false;
        }

        stageList.Add(go);
    }

    void UpdateStagePanel() {
        sb.Length = 0;
        sb.Append("STAGE ");
        sb.Append(DataManager.Instance.selectStage.stage.ToString());
        labelStage.text = sb.ToString();

        int stageIdx = DataManager.Instance.selectStage.stageIdx;
        DefineStage defineStage = DBTableManager.Instance.defineStage[stageIdx];

        labelDesc.key = defineStage.desc;
        labelDesc.value = Localization.Get(defineStage.desc);

        sb.Length = 0;
        sb.Append("preview/");
        sb.Append(defineStage.sceneName);
        // Loads "preview/" plus the scene name from Resources; a missing file leaves the texture
        // null.
        Texture previewTexture = Resources.Load<Texture>(sb.ToString());
        texturePreview.mainTexture = previewTexture;

        SelectStage selectStage = DataManager.Instance.selectStage;
        if(selectStage.difficult == 1)
            labelReward.text = DBTableManager.Instance.defineStage[stageIdx].reward1.ToString();
        else if(selectStage.difficult == 2)
            labelReward.text = DBTableManager.Instance.defineStage[stageIdx].reward2.ToString();
        else if(selectStage.difficult == 3)
            labelReward.text = DBTableManager.Instance.defineStage[stageIdx].reward3.ToString();
    }

    int GetStageIdx(int gameType, int episode, int stageNum) {
        // Packs type, episode and stage into one key; this only stays unique while stageNum is
        // below 100 and episode below 100.
        return gameType * 10000 + episode * 100 + stageNum;
    }

    public void StartStage() {
        int stageIdx = GetStageIdx(1, DataManager.Instance.selectStage.episode, DataManager.Instance.selectStage.stage);
        DataManager.Instance.nextScene = DBTableManager.Instance.defineStage[stageIdx].sceneName;

        // Random.Range with integers excludes 8, giving track index 0 to 7.
        BGMManager.Instance.CrossInOut(null, BGMManager.Instance.BGM_InGame[UnityEngine.Random.Range(0, 8)]);
        // Offline mode lets CreateRoom succeed locally before the load.
        PhotonNetwork.offlineMode = true;
        PhotonNetwork.CreateRoom("OfflineMode");
        Application.LoadLevel("LoadScene");
    }
}
