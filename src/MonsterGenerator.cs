using UnityEngine;

/// <summary>
/// Rolls which monster to spawn, creates it over Photon so every client in the room gets it, and
/// applies table stats scaled by stage and difficulty.
/// </summary>
public class MonsterGenerator : MonoBehaviour
{

    public byte spawnLength;    //소환할 몬스터의 갯수
    public byte baseChance;     //일반 몬스터 소환 확률
    public byte bossChance;     //보스 몬스터 소환 확률
    public bool bigBoss;    //빅 보스몬스터 소환 여부
    public float health; //스폰하는 몬스터의 체력 배율

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so GetRandomValue adds one to return 1 to
    /// 100 inclusive.
    /// </summary>
    int minValue = 1;
    int maxValue = 100;

    /// <summary>
    /// 각 스테이지 별 스폰될 몬스터의 정보를 초기화 한 후 생성될 몬스터의 성향을 결정
    /// </summary>
    public void Initialize()
    {
        // Spawn reads baseChance and MonsterUpgrade reads health, so this must run for the
        // selected stage before any spawn.
        int stageNumber = Singleton<DataManager>.Instance.selectStage.stageIdx;

        DefineStage tempData = Singleton<DBTableManager>.Instance.defineStage[stageNumber];

        spawnLength = tempData.spawnLength; //소환할 몬스터의 갯수
        baseChance = tempData.baseChance; //일반 몬스터 소환 확률
        bossChance = tempData.bossChance; //보스 몬스터 소환 확률
        bigBoss = tempData.bigBoss;     //빅 보스몬스터 소환 여부
        health = tempData.health; //스폰하는 몬스터의 체력 배율
    }
    public void SpawnTutorial(Transform trans, bool actionMode)
    {
        // The tutorial always spawns the first regular monster, with no stage or difficulty
        // scaling.
        int Key = Singleton<DBTableManager>.Instance.monsterRate[0].baseMonster[0]; //r몬스터 키 값
        DefineMonster data = Singleton<DBTableManager>.Instance.defineMonster[Key]; //데이터 테이블에 있는 몬스터 스텟을 오브젝트에 적용하기 위한 데이터

        string strName = data.objName; //몬스터 이름
        // objName is passed as the prefab name, so it must match a prefab Photon can load.
        GameObject obj = PhotonNetwork.Instantiate(strName, trans.position, trans.rotation, 0); //소환
        Monster monster = obj.GetComponent<Monster>();
        // In action mode neither targets nor table stats are applied; the monster keeps the stats
        // it spawned with.
        if (actionMode)
        {
            monster.actionMode = actionMode;
        }
        else
        {
            monster.SetTargets(Singleton<GameManager>.Instance.targets);
            MonsterDataInit(monster, data); //초기 스텟 설정
        }
    }
    public void Spawn(Transform trans, bool bigBoss)
    {
        // The parameter decides this, not the bigBoss field filled by Initialize.
        if (bigBoss)
        {
            int Key = Singleton<DBTableManager>.Instance.monsterRate[0].bigBossMonster[0]; //r몬스터 키 값
            DefineMonster data = Singleton<DBTableManager>.Instance.defineMonster[Key]; //데이터 테이블에 있는 몬스터 스텟을 오브젝트에 적용하기 위한 데이터

            string strName = data.objName; //몬스터 이름
            GameObject obj = PhotonNetwork.Instantiate(strName, trans.position, trans.rotation, 0); //소환
            Monster monster = obj.GetComponent<Monster>();
            monster.SetTargets(Singleton<GameManager>.Instance.targets);
            monster.alreadyFind = true; //전투 처음부터

            MonsterDataInit(monster, data); //초기 스텟 설정
            MonsterUpgrade(monster); //스테이지에 따른 스텟 배율 부여
            Singleton<GameManager>.Instance.ShowEffectFX("JambaHowl");
        }
        else
        {
            // baseChance is a percentage against a 1-100 roll: 70 gives 70% regular and 30% boss;
            // 0 always spawns a boss, 100 never does.
            int randValue = GetRandomValue();
            if (randValue <= baseChance && randValue >= 1)
            { // 일반몬스터 
                // A fresh roll picks the type: 1-40, 41-80 and 81-100 give 40%, 40% and 20% for
                // entries 0, 1 and 2.
                randValue = GetRandomValue();
                if (randValue <= 40 && randValue >= 1)
                {
                    int Key = Singleton<DBTableManager>.Instance.monsterRate[0].baseMonster[0]; //r몬스터 키 값
                    DefineMonster data = Singleton<DBTableManager>.Instance.defineMonster[Key]; //데이터 테이블에 있는 몬스터 스텟을 오브젝트에 적용하기 위한 데이터

                    string strName = data.objName; //몬스터 이름
                    GameObject obj = PhotonNetwork.Instantiate(strName, trans.position, trans.rotation, 0); //소환
                    Monster monster = obj.GetComponent<Monster>();
                    monster.SetTargets(Singleton<GameManager>.Instance.targets);
                    monster.alreadyFind = true; //전투 처음부터

                    MonsterDataInit(monster, data); //초기 스텟 설정
                    MonsterUpgrade(monster); //스테이지에 따른 스텟 배율 부여
                }
                else if (randValue <= 80 && randValue >= 41)
                {
                    int Key = Singleton<DBTableManager>.Instance.monsterRate[0].baseMonster[1]; //r몬스터 키 값
                    DefineMonster data = Singleton<DBTableManager>.Instance.defineMonster[Key]; //데이터 테이블에 있는 몬스터 스텟을 오브젝트에 적용하기 위한 데이터

                    string strName = data.objName; //몬스터 이름
                    GameObject obj = PhotonNetwork.Instantiate(strName, trans.position, trans.rotation, 0); //소환
                    Monster monster = obj.GetComponent<Monster>();
                    monster.SetTargets(Singleton<GameManager>.Instance.targets);
                    monster.alreadyFind = true;//전투 처음부터

                    MonsterDataInit(monster, data); //초기 스텟 설정
                    MonsterUpgrade(monster); //스테이지에 따른 스텟 배율 부여
                }
                else if (randValue <= 100 && randValue >= 81)
                {
                    int Key = Singleton<DBTableManager>.Instance.monsterRate[0].baseMonster[2]; //r몬스터 키 값
                    DefineMonster data = Singleton<DBTableManager>.Instance.defineMonster[Key]; //데이터 테이블에 있는 몬스터 스텟을 오브젝트에 적용하기 위한 데이터

                    string strName = data.objName; //몬스터 이름
                    GameObject obj = PhotonNetwork.Instantiate(strName, trans.position, trans.rotation, 0); //소환
                    Monster monster = obj.GetComponent<Monster>();
                    monster.SetTargets(Singleton<GameManager>.Instance.targets);
                    monster.alreadyFind = true;//전투 처음부터

                    MonsterDataInit(monster, data); //초기 스텟 설정
                    MonsterUpgrade(monster); //스테이지에 따른 스텟 배율 부여
                }
            }
            else
            { // 보스몬스터
                // Fresh roll again: 1-34, 35-67 and 68-100 give 34%, 33% and 33%; the warning
                // panel prefab index matches the boss entry.
                randValue = GetRandomValue();
                if (randValue <= 34 && randValue >= 1)
                { // 타이탄
                    int Key = Singleton<DBTableManager>.Instance.monsterRate[0].bossMonster[0]; //r몬스터 키 값
                    DefineMonster data = Singleton<DBTableManager>.Instance.defineMonster[Key]; //데이터 테이블에 있는 몬스터 스텟을 오브젝트에 적용하기 위한 데이터

                    string strName = data.objName; //몬스터 이름
                    GameObject obj = PhotonNetwork.Instantiate(strName, trans.position, trans.rotation, 0); //소환
                    Monster monster = obj.GetComponent<Monster>();
                    monster.SetTargets(Singleton<GameManager>.Instance.targets);
                    monster.alreadyFind = true; //전투 처음부터

                    MonsterDataInit(monster, data); //초기 스텟 설정
                    MonsterUpgrade(monster); //스테이지에 따른 스텟 배율 부여

                    GameObject panel = Instantiate(Singleton<GameManager>.Instance.panelWarning.prefab[0]);
                    // Setting parent keeps the world position, so local position and scale are
                    // reset to sit centred at unit scale under the warning root.
                    panel.transform.parent = RootWarningUI.tr;
                    panel.transform.localPosition = Vector3.zero;
                    panel.transform.localScale = Vector3.one;
                    Singleton<GameManager>.Instance.ShowEffectFX("Warning");
                }
                else if (randValue <= 67 && randValue >= 35)
                { // 사령관
                    int Key = Singleton<DBTableManager>.Instance.monsterRate[0].bossMonster[1]; //r몬스터 키 값
                    DefineMonster data = Singleton<DBTableManager>.Instance.defineMonster[Key]; //데이터 테이블에 있는 몬스터 스텟을 오브젝트에 적용하기 위한 데이터

                    string strName = data.objName; //몬스터 이름
                    GameObject obj = PhotonNetwork.Instantiate(strName, trans.position, trans.rotation, 0); //소환
                    Monster monster = obj.GetComponent<Monster>();
                    monster.SetTargets(Singleton<GameManager>.Instance.targets);
                    monster.alreadyFind = true;//전투 처음부터

                    MonsterDataInit(monster, data); //초기 스텟 설정
                    MonsterUpgrade(monster); //스테이지에 따른 스텟 배율 부여
                    GameObject panel = Instantiate(Singleton<GameManager>.Instance.panelWarning.prefab[1]);
                    panel.transform.parent = RootWarningUI.tr;
                    panel.transform.localPosition = Vector3.zero;
                    panel.transform.localScale = Vector3.one;
                    Singleton<GameManager>.Instance.ShowEffectFX("Warning");
                }
                else if (randValue <= 100 && randValue >= 68)
                { // 자가 힐러
                    int Key = Singleton<DBTableManager>.Instance.monsterRate[0].bossMonster[2]; //r몬스터 키 값
                    DefineMonster data = Singleton<DBTableManager>.Instance.defineMonster[Key]; //데이터 테이블에 있는 몬스터 스텟을 오브젝트에 적용하기 위한 데이터

                    string strName = data.objName; //몬스터 이름
                    GameObject obj = PhotonNetwork.Instantiate(strName, trans.position, trans.rotation, 0); //소환
                    Monster monster = obj.GetComponent<Monster>();
                    monster.SetTargets(Singleton<GameManager>.Instance.targets);
                    monster.alreadyFind = true;//전투 처음부터

                    MonsterDataInit(monster, data); //초기 스텟 설정
                    MonsterUpgrade(monster); //스테이지에 따른 스텟 배율 부여

                    GameObject panel = Instantiate(Singleton<GameManager>.Instance.panelWarning.prefab[2]);
                    panel.transform.parent = RootWarningUI.tr;
                    panel.transform.localPosition = Vector3.zero;
                    panel.transform.localScale = Vector3.one;
                    Singleton<GameManager>.Instance.ShowEffectFX("Warning");
                }
            }
        }
    }
    void MonsterDataInit(Monster target, DefineMonster defineData)
    {
        target.monsterData.exp = defineData.exp;
        target.monsterData.health = defineData.health;
        target.monsterData.damage = defineData.damage;
        target.monsterData.gold = defineData.gold;
    }
    void MonsterUpgrade(Monster monster) //선택한 스테이지에 따른 스텟 배율 부여
    {
        // Health is scaled by stage, then difficulty: 100 × stage 1.5 × difficulty 2 = 300. Damage
        // gets only the difficulty factor.
        monster.monsterData.health *= health;

        byte curdif = Singleton<DataManager>.Instance.selectStage.difficult;
        monster.monsterData.damage *= Singleton<DBTableManager>.Instance.defineDifficult[curdif].attack; //선택한 난이도에 따른 몬스터 스텟 배율 부여
        monster.monsterData.health *= Singleton<DBTableManager>.Instance.defineDifficult[curdif].health;
        // The gold and exp factors are applied before truncating: 10 × 1.5 = 15.
        monster.monsterData.gold = (int)(monster.monsterData.gold * Singleton<DBTableManager>.Instance.defineDifficult[curdif].gold);
        monster.monsterData.exp = (int)(monster.monsterData.exp * Singleton<DBTableManager>.Instance.defineDifficult[curdif].exp);
    }
    int GetRandomValue()
    {
        return UnityEngine.Random.Range(minValue, maxValue + 1);
    }
}
