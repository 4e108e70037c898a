/*
 * Builds a generated leaderboard. InitItem destroys the previous rows and creates new ones from
 * the item resource. The first row gets the player's time and bike, and each later row gets a time
 * drifting randomly from the one before. The rows are then sorted by time, numbered, and parented
 * under the object tagged ItemParent. CleanItem removes every Item found under that parent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Rank : MonoBehaviour
{
    Transform itemParent;
    List<Item> items = new List<Item>();
    Item itemPrefab;
    GameController gc = new GameController();
    /// <summary>
    /// Creates amount - 1 rows, so an amount of 1 or less gives an empty board. Each later time is
    /// the previous time plus a value in [-0.5, 0.5], for example 30.0, then 29.8, then 30.1, so
    /// times wander around selfTime. Bike numbers run from 1 to 9 because the int maximum is
    /// excluded.
    /// </summary>
    public void InitItem(int amount,float selfTime)
    {
        for (int i=0;i<items.Count;i++)
        {
            items[i].transform.SetParent(null);
            UnityEngine.Object.Destroy(items[i].gameObject);
        }
        items.Clear();
        Debug.Log("清理");
        itemPrefab = Resources.Load("item", typeof(Item)) as Item;
        itemParent = GameObject.FindGameObjectWithTag("ItemParent").transform;
        for (int i=0;i<amount-1;i++)
        {
            Item itemInst = Instantiate(itemPrefab);
            items.Add(itemInst);
            if (i>=1)
            {
                        items[i].Timer = items[i - 1].Timer + UnityEngine.Random.Range(-0.5f, 0.5f);
                    items[i].BikeName ="bike"+ UnityEngine.Random.Range(1,10);
            }
            else
            {
                items[0].Timer = selfTime;
                items[0].BikeName ="bike"+ Game.userData.bikeId;
                items[0].Change = "self";
            }
        }
        // Sorts ascending by Timer with a swap-based selection sort. After pass i, slot i holds
        // the smallest remaining time, so the fastest row gets rank 1.
        for (int i=0;i<items.Count-1;i++)
        {
            for (int j = i; j < items.Count; j++)
            {
                if (items[i].Timer>items[j].Timer)
                {
                    Item temp = items[i];
                    items[i] = items[j];
                    items[j] = temp;
                }
            }
        }
        for (int i=0;i<items.Count;i++)
        {
            Debug.Log("rank");
            items[i].Rank = (i + 1);
            // Rows are parented only after sorting, so sibling order follows rank. Scale is then
            // reset to one under the new parent.
            items[i].transform.parent = itemParent;
            items[i].transform.localScale = Vector3.one;
        }

    }
    /// <summary>
    /// Finds rows through the hierarchy, including inactive ones, rather than through the items
    /// list, so it also works on a freshly created Rank.
    /// </summary>
    public void CleanItem()
    {
        itemParent = GameObject.FindGameObjectWithTag("ItemParent").transform;
        Item[] itemCol = itemParent.GetComponentsInChildren<Item>(true);
        for (int i = 0; i < itemCol.Length; i++)
        {
            itemCol[i].transform.SetParent(null);
            UnityEngine.Object.Destroy(itemCol[i].gameObject);
        }
        Debug.Log("清理");
    }
}
