/*
 * Places a pickup box at a free field item spawn point on a repeating countdown of duration
 * seconds. Each time the countdown ends, the first spawn point with no children gets a health or
 * bullet box.
 */
using UnityEngine;

public class FieldItemSpawner : MonoBehaviour
{
    private float rateTime = 0.0f;
    public float duration = 30;

    private SpawnPointFieldItem[] spawnPointFieldItem = null;
    private int spawnPointLength = 0;

    /// <summary>
    /// Must run before the first countdown ends; until then the point count stays zero and nothing
    /// spawns.
    /// </summary>
    public void Initialize()
    {
        spawnPointFieldItem = FindObjectsOfType<SpawnPointFieldItem>();
        spawnPointLength = spawnPointFieldItem.Length;
    }
       
    void Awake() 
    {
        rateTime = duration;
    }

    void Update()
    {
        rateTime -= Time.deltaTime;
        if (rateTime <= 0) {

            rateTime = duration;

            for (int i = 0; i < spawnPointLength; i++) {
                if (spawnPointFieldItem[i].trans.childCount == 0) {
                    Spawn(spawnPointFieldItem[i].trans);
                    // Only one box is placed per cycle, and occupied points are skipped until
                    // their box is removed.
                    break;
                }
            }
        }
    }

    void Spawn(Transform trans)
    {
        // 0 or 1 gives each box an even chance. A defence mission always gets bullet boxes.
        int rand = Random.Range(0, 2);
        string name = string.Empty;

        if (rand == 1) {
            name = "FieldItem_Healthbox";
        }
        else {
            name = "FieldItem_Bulletbox";
        }

        if (Singleton<GameManager>.Instance.defineStage.missionType == (byte)MissionType.Defense) {
            name = "FieldItem_Bulletbox";
        }

        GameObject item = RSC.Instance(name);
        item.transform.parent = trans;
        item.transform.localPosition = Vector3.zero;
    }
}
