/*
 * Builds the row of soldier-selection buttons for a fight and tracks which soldier id the player
 * picked. Init must run before AddSoldier, because it creates the container and the soldiers map
 * that AddSoldier writes to. Each added button is cloned from the pathfinding singleton's prefab,
 * labelled "id-amount" and wired to OnSoldierClick. That handler stores the clicked id in
 * SelectedSolider and recolours the row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Seldenor.Pathfinding;

using Sword;


public class FightUi : MonoBehaviour
{
    GameObject soldierSelectionContainer;

    Dictionary<string, Transform> soldiers;

    public FightLogic Logic { get; private set; }

    /// <summary>
    /// 选中的兵
    /// </summary>
    public string SelectedSolider { get; protected set; }

    public void Init(FightLogic fightLogic)
    {
        Logic = fightLogic;
        InitSoldierSelectionContainer();
    }

    /// <summary>
    /// 显示进度条的百分比
    /// </summary>
    /// <param name="percentage"></param>
    public void UpdateDamageProgressPercentage(int percentage)
    {
    }

    /// <summary>
    /// 显示进度条的星星数
    /// </summary>
    /// <param name="star"></param>
    public void UpdateDamageProgressStar(int star)
    {
    }

    public void AddSoldier(string id, int amount)
    {
        GameObject soldierPrefab = AssetManager.Clone(AstarPath.Instance.SoldierSelection);
        soldierPrefab.name = id;
        soldierPrefab.transform.parent = soldierSelectionContainer.transform;

        soldierPrefab.transform.localScale = Vector3.one;
        // Buttons sit 115 units apart in insertion order: the third soldier, added when two are
        // already present, lands at x = 230.
        soldierPrefab.transform.localPosition = new Vector3(115 * soldiers.Count, 0, 0);

        soldierPrefab.GetComponent<UIEventListener>().onClick = OnSoldierClick;
        soldierPrefab.GetComponentInChildren<UILabel>().text = string.Format("{0}-{1}", id, amount);

        // Dictionary.Add throws ArgumentException on a repeated id, after the clone has already
        // been created and parented.
        soldiers.Add(id, soldierPrefab.transform);
    }

    private void OnSoldierClick(GameObject go)
    {
        UtilLog.LogNormal(string.Format("{0} clicked.", go.name));
        // AddSoldier named the GameObject after the soldier id, so the name serves as the
        // selection key.
        this.SelectedSolider = go.name;
        foreach (var key in soldiers.Keys)
        {
            UISprite spr = soldiers[key].GetComponent<UISprite>();
            // Only the clicked button ends up green; every other button is reset to white.
            spr.color = string.Equals(key, go.name) ? Color.green : Color.white;
        }
    }

    void InitSoldierSelectionContainer()
    {
        soldierSelectionContainer = new GameObject("Soldier Selection");
        soldierSelectionContainer.transform.parent = AstarPath.Instance.SoldierSelectionContainer;
        soldierSelectionContainer.transform.localScale = Vector3.one;
        soldierSelectionContainer.transform.localPosition = new Vector3(-540, -290, 0);

        soldiers = new Dictionary<string, Transform>();
    }
}
