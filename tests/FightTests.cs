using System;
using System.Collections.Generic;
using System.IO;
using Sword;
using UnityEngine;
using Xunit;

// The fight runtime as StaterEnterFight sets it up: FightCtrl with its FightLogic, buildings from
// FBManager, attackers from SoldierUtil, units started by the fight model's state; every fixed step
// runs the soldier's order (MoveToAttackBuild) and action (AttackBuildAction). The game's models are
// not in the repository, so the test loads bare prefabs of the same names from a temporary folder.
[Collection("Engine")]
public class FightTests
{
    static readonly string[] Prefabs =
    {
        "Role/firebat", "Building/b1022", "Building/buildBase", "UI/Panels/Fight/direnxinxi",
        "Effect/Fight/gun_fire", "Effect/Fight/laser", "Effect/Fight/explode", "Effect/Fight/hit",
        "Effect/Fight/missile_fire", "Effect/Fight/big_hit",
    };

    static void WritePrefab(string dir, string path, string json)
    {
        string file = Path.Combine(dir, "Resources", path + ".prefab");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, json);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    // Runs body with the bare models loaded in place of the game's art, and the fight state cleared after.
    static void WithModels(Action body)
    {
        EngineLoop.Reset();
        string assets = Application.dataPath;
        string dir = Path.Combine(Path.GetTempPath(), "fight-" + Guid.NewGuid().ToString("N"));
        foreach (string path in Prefabs)
            WritePrefab(dir, path, "{\"name\":\"" + Path.GetFileName(path) + "\"}");
        WritePrefab(dir, "Colliders/Sphere", "{\"name\":\"Sphere\",\"components\":[\"SphereCollider\"]}");
        string bar = "{\"name\":\"bar\",\"children\":[{\"name\":\"slider\",\"components\":[\"UISlider\"]}]}";
        WritePrefab(dir, "Effect/SoldierHpBarAttack", bar);
        WritePrefab(dir, "Effect/HPBar", bar);
        Application.SetPaths(dir, null);
        try
        {
            body();
        }
        finally
        {
            FightCtrl.instance = null;
            FBManager.Clear();
            SoldierUtil.Clear();
            FightModel.Instance.unitState = UnitState.StateIdle;
            Application.SetPaths(assets, null);
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void AFirebatOrderedToAttackABuildingLowersItsHpAndAtZeroItIsRemovedAndFreesTheWay()
    {
        WithModels(() =>
        {
            new GameObject("Scene");
            new GameObject("SoldierParent");
            Child(Child(new GameObject("ALL_UI"), "3dUiRoot"), "3dUiPanel");
            FightLogic logic = new FightLogic();
            logic.InitFightSync();
            FightCtrl.instance = new GameObject("FightCtrl").AddComponent<FightCtrl>();
            FightCtrl.instance.Init(logic);
            FightModel.Instance.unitState = UnitState.StateStart;

            FightBuilding fb = FBManager.Instance().NewFightBuilding("bld1", "b1022", 1, 10, 10); // cells 10..12
            Soldier firebat = SoldierUtil.NewAttackSoldier("sol1", "s002", 1, 90, new Vector2(5f, 11f));
            EngineLoop.RunFrame();
            firebat.GiveAttackBuildOrder(fb, true);
            for (int i = 0; i < 300 && fb.Hp == fb.MaxHp; i++)
                EngineLoop.RunFrame();
            Assert.Equal(400 - 14, fb.Hp); // b1022_01 hp, s002_01 ground damage

            for (int i = 0; i < 3000 && FBManager.Instance().fightBuildingMap.ContainsKey(fb.Id); i++)
                EngineLoop.RunFrame();
            EngineLoop.RunFrame();
            Assert.Equal(0, fb.hp);
            Assert.False(FBManager.Instance().fightBuildingMap.ContainsKey(fb.Id));
            Assert.True(fb == null);
            Assert.Single(SimplePathFinder.Instance().FindPath(new Vector2(9.5f, 11.5f), new Vector2(13.5f, 11.5f)).vectorPath);
        });
    }

    static Dictionary<string, object> Building(string id, string type, long x, long y)
    {
        return new Dictionary<string, object> { ["id"] = id, ["type"] = type, ["level"] = 1L, ["pos"] = new List<object> { x, y } };
    }

    // The defender's buildings and stock come with the fight-start message (FightLogic.InitDefense);
    // the loot grows with the share of lootable hp destroyed (OnBuildHpChange feeds the RobManagers)
    // and the UI shows a gain once it reaches a twentieth of the stock.
    [Fact]
    public void LootFollowsTheShareOfLootableHpDestroyedAndIsShownInTwentieths()
    {
        WithModels(() =>
        {
            FightLogic logic = new FightLogic();
            logic.InitDefense(new Dictionary<string, object>
            {
                ["soldierList"] = new List<object>(),
                ["buildingList"] = new List<object> { Building("1", "b1004", 0, 0), Building("2", "b1001", 5, 5), Building("3", "b1022", 10, 10) },
                ["cash"] = 1000L, ["maxCash"] = 5000L, ["mine"] = 600L, ["maxMine"] = 5000L, ["name"] = "defender",
            });
            RobManager cash = logic.cashRobManager;

            cash.SubHp(250, "b1004"); // of 500 + 2000 lootable hp
            cash.SubHp(400, "b1022"); // a mine holds no stock
            Assert.Equal(100, cash.GetRobAmount());
            Assert.True(cash.IsShow());
            cash.Show();
            cash.SubHp(100, "b1001");
            Assert.Equal(140, cash.GetRobAmount());
            Assert.False(cash.IsShow());
        });
    }
}
