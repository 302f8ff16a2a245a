using GameServerStandIn;
using Xunit;

// The weapons depot's production: the armoury's shop makes a weapon, the strengthen tab levels it up.
[Collection("Engine")]
public class JobsWeaponTests
{
    const string Weapon = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/WeaponSystem/";

    // Depot (level 2) → 生产 → the shop's first goods bought with galaxy coins → strengthen tab, warehouse →
    // the weapon strengthened to level 2 for the development points its level needs.
    [Fact]
    public void ADepotWeaponIsMadeAndStrengthened()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("armourer", "secret");
            account.Buildings.Add(new Building { Uid = account.Uid + "_8", Type = "b1010", Level = 2, X = 10, Y = 45 });
            game.LoginToCity("armourer");
            game.Click("/ScriptContainer/CityBuildingCtrl/" + account.Uid + "_8");
            game.RunUntil(s => s.Contains("btn26"));
            game.Click("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/BuildingMenu/Container/btn26/Main");
            game.RunUntil(s => s.Contains("LabelPrice"));
            game.Click(Weapon + "WeaponShop/GoodsGrid/Item0/Forhead/NotBuy/BtnBuy");
            game.RunUntil(s => s.Contains("HaveBuy"));
            Assert.Equal("450", game.Label(Weapon + "WeaponShop/Bottom/Money/LabelMoney"));

            game.Click(Weapon + "BtnStrengthen");
            game.Click(Weapon + "WeaponStrengthen/Sheet/Warehouse");
            game.Settle();
            game.Click(Weapon + "WeaponStrengthen/Weapons/Item0/Confirm");
            game.RunUntil(s => s.Contains("LabelNeedExp"));
            Assert.Equal("100", game.Label(Weapon + "WeaponStrengthenExecute/Content/LabelNeedExp"));
            game.Click(Weapon + "WeaponStrengthenExecute/Bottom/BtnConfirm");
            game.RunUntil(s => s.Contains("LabelValueLevelLeft \"2\""));
            Assert.Equal("100", game.Label(Weapon + "WeaponStrengthenExecute/Content/LabelHaveExp"));
            Assert.Equal(100, account.ArmsExp);
        }
    }
}
