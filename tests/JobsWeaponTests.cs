/*
 * Tests the weapons depot through its UI: an account is given a b1010 building with uid suffix
 * "_8", the city is loaded, and the depot's btn26 menu entry opens the weapon system. One test
 * buys a weapon in the shop and strengthens it; the other arms a slot, takes everything off and
 * breaks a weapon down. Each step waits for a label that only the next screen has, then checks
 * screen labels against the Account's ArmsExp and Weapons.
 */
using GameServerStandIn;
using Xunit;

// The weapons depot's production: the armoury's shop makes a weapon, the strengthen tab levels it up.
[Collection("Engine")]
public class JobsWeaponTests
{
    /// <summary>
    /// Path prefix of the weapon system's panels; it ends in a slash, so the sub-paths appended to
    /// it have none.
    /// </summary>
    const string Weapon = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/WeaponSystem/";

    // Depot (level 2) → 生产 → the shop's first goods bought with galaxy coins → strengthen tab, warehouse →
    // the weapon strengthened to level 2 for the development points its level needs.
    [Fact]
    public void ADepotWeaponIsMadeAndStrengthened()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("armourer", "secret");
            // A level 2 depot, as the shop-and-strengthen flow in this test uses.
            account.Buildings.Add(new Building { Uid = account.Uid + "_8", Type = "b1010", Level = 2, X = 10, Y = 45 });
            game.LoginToCity("armourer");
            game.Click("/ScriptContainer/CityBuildingCtrl/" + account.Uid + "_8");
            game.RunUntil(s => s.Contains("btn26"));
            game.Click("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/BuildingMenu/Container/btn26/Main");
            // LabelPrice exists only once the shop's goods are listed, so it marks the shop as
            // ready.
            game.RunUntil(s => s.Contains("LabelPrice"));
            game.Click(Weapon + "WeaponShop/GoodsGrid/Item0/Forhead/NotBuy/BtnBuy");
            game.RunUntil(s => s.Contains("HaveBuy"));
            // After the purchase, the shop's galaxy coin label reads 450.
            Assert.Equal("450", game.Label(Weapon + "WeaponShop/Bottom/Money/LabelMoney"));

            game.Click(Weapon + "BtnStrengthen");
            game.Click(Weapon + "WeaponStrengthen/Sheet/Warehouse");
            game.Settle();
            game.Click(Weapon + "WeaponStrengthen/Weapons/Item0/Confirm");
            // LabelNeedExp appears when the strengthen dialog opens for the chosen warehouse
            // weapon.
            game.RunUntil(s => s.Contains("LabelNeedExp"));
            // Going from level 1 to 2 needs 100 development points.
            Assert.Equal("100", game.Label(Weapon + "WeaponStrengthenExecute/Content/LabelNeedExp"));
            game.Click(Weapon + "WeaponStrengthenExecute/Bottom/BtnConfirm");
            // The confirm has gone through once the left level label reads 2.
            game.RunUntil(s => s.Contains("LabelValueLevelLeft \"2\""));
            Assert.Equal("100", game.Label(Weapon + "WeaponStrengthenExecute/Content/LabelHaveExp"));
            // The server's ArmsExp agrees with the 100 shown as LabelHaveExp.
            Assert.Equal(100, account.ArmsExp);
        }
    }

    // Depot (level 1: one slot open) with two rifles → 装配: the locked slot 2 refused, slot 1 armed →
    // the tab's take-off-all → 仓库: break down with nothing chosen refused, then one rifle for its points.
    [Fact]
    public void AWeaponIsArmedTakenOffAndBrokenDown()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("fitter", "secret");
            // At depot level 1 only slot 1 is open, which is why Pos2 is refused below.
            account.Buildings.Add(new Building { Uid = account.Uid + "_8", Type = "b1010", Level = 1, X = 10, Y = 45 });
            // Each weapon is an object array; the asserts below use index 2 as the armed flag, 0
            // before arming and 1 after.
            account.Weapons["r1"] = new object[] { "w1", 1, 0 };
            account.Weapons["r2"] = new object[] { "w1", 2, 0 };
            game.LoginToCity("fitter");
            game.Click("/ScriptContainer/CityBuildingCtrl/" + account.Uid + "_8");
            game.RunUntil(s => s.Contains("btn26"));
            game.Click("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/BuildingMenu/Container/btn26/Main");
            game.RunUntil(s => s.Contains("LabelPrice"));
            game.Click(Weapon + "BtnArm");
            game.Click(Weapon + "WeaponArm/Arm/Pos2");
            // A tap on a locked slot shows a message and opens no chooser.
            Assert.Contains("这个位置还没有开放，请升级军械库", game.Settle());
            game.Click(Weapon + "WeaponArm/Arm/Pos1");
            game.Settle();
            // Choosing Item1 arms r1, as the flag check on the next lines shows.
            game.Click(Weapon + "WeaponArmChoose/Weapons/Item1/Confirm");
            game.RunUntil(s => s.Contains("Lv.1"));
            Assert.Equal(1, (int)account.Weapons["r1"][2]);
            game.Click(Weapon + "WeaponArm/Arm/TakeOffAll");
            // After take-off-all the slot shows as free again, and r1's flag returns to 0.
            game.RunUntil(s => s.Contains("可装配"));
            Assert.Equal(0, (int)account.Weapons["r1"][2]);

            game.Click(Weapon + "BtnLib");
            game.Click(Weapon + "WeaponLib/WarehousePanel/BtnBreakDown");
            game.Click(Weapon + "WeaponLib/BreakDownPanel/BtnConfirm");
            // Confirming a breakdown with no weapon ticked is refused with a message.
            Assert.Contains("请选择要分解的配件", game.Settle());
            // Ticking CbChoose1 and confirming breaks down r1: the weapon is removed and ArmsExp
            // reaches 300.
            game.Click(Weapon + "WeaponLib/BreakDownPanel/CbChoose1");
            game.Click(Weapon + "WeaponLib/BreakDownPanel/BtnConfirm");
            game.RunUntil(s => s.Contains("分解成功"));
            Assert.False(account.Weapons.ContainsKey("r1"));
            Assert.Equal(300, account.ArmsExp);
        }
    }
}
