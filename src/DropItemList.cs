/*
 * Rolls loot at this object's position for its target monster: for each key in dropItems it draws
 * two values from 1 to 100 and spawns that entry's prefab only if both are within the entry's
 * rarity and chance limits. It then sets the spawned item's amount according to the prefab name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DropItemList : MonoBehaviour
{
    public Monster target = null;
    private int minValue = 0;
    private int maxValue = 0;

    public List<byte> dropItems = new List<byte>();

    private void Awake()
    {
        // Together with the inclusive draw below, rolls cover 1 to 100.
        minValue = 1;
        maxValue = 100;
    }

    public void Drop()
    {
        StartCoroutine("DropCoroutine");
    }

    IEnumerator DropCoroutine()
    {
        int count = 0;
        int dropItemsCount = dropItems.Count;

        while (count < dropItemsCount) {
            int rarity = GetRandomValue();
            int chance = GetRandomValue();

            byte key = dropItems[count];
            DefineDropRate data = Singleton<DBTableManager>.Instance.defineDropRate[key];

            // Example: with data.rarity 30 and data.chance 50, rolls of 25 and 60 spawn nothing
            // because both must be at or under their limits; the lower bounds are always met.
            if (1 <= rarity && rarity <= data.rarity && 1 <= chance && chance <= data.chance) {
                string objName = data.objName;
                GameObject dropItem = Instantiate(RSC.Get(objName), this.transform.position, Quaternion.identity) as GameObject;
                SetItemValue(objName, dropItem);
            }
            count++;
        }
        yield return null;
    }

    void SetItemValue(string name, GameObject item)
    {
        if (name == "Money") {
            // Money takes the target monster's gold, so target must be set when a money drop can
            // occur.
            item.GetComponent<DropItem>().SetValue((int)target.monsterData.gold);
        }
        else if (name == "Gem") {
            item.GetComponent<DropItem>().SetValue(1);
        }
        else if (name == "Bullet") {
            // The integer Random.Range excludes its upper bound, so the amount runs from 3 to one
            // less than the current weapon's clip size.
            int value = Random.Range(3, (int)Singleton<GameManager>.Instance.controller.currentWeapon.bulletPerClip);
            item.GetComponent<DropItem>().SetValue(value);
        }
        else if (name == "Heart") {
            item.GetComponent<DropItem>().SetValue(200);
        }
        else if (name == "Upgrade Scroll") {
            item.GetComponent<DropItem>().SetValue(1);
        }
    }

    int GetRandomValue()
    {
        // Adding one makes maxValue itself reachable, since the integer overload excludes the
        // upper bound.
        return Random.Range(minValue, maxValue + 1);
    }
}
