using GameServerStandIn;
using Xunit;

// The exercise, challenge and replay jobs from the city.
[Collection("Engine")]
public class JobsFightMoreTests
{
    const string Panels = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/";

    // HQ → Exercise: the player's own base and army (read before the city is cleared) → "退出战斗" → the city.
    [Fact]
    public void AnExerciseOpensOnTheOwnBaseAndLeavesForTheCity()
    {
        using (GameSession game = new GameSession())
        {
            Account player = game.Server.CreateAccount("trainee", "secret");
            JobsFightTests.Troops(player, 5);
            game.LoginToCity("trainee");
            game.RunUntil(s => s.Contains("\"5/20\""));
            Assert.True(game.Click("/ScriptContainer/CityBuildingCtrl/" + player.Buildings.Find(b => b.Type == "b1001").Uid));
            game.RunUntil(s => s.Contains("btn23\n"));
            game.Click(Panels + "BuildingMenu/Container/btn23/Main");
            string screen = game.RunUntil(s => s.Contains("FightCommonUI") && s.Contains("[b]5") && !s.Contains("LoadingPanel"));
            Assert.Contains("退出战斗", screen);

            game.Click(Panels + "FightCommonUI/returnbutton");
            game.Click(Panels + "FightCommonUI/returnbutton");
            screen = game.RunUntil(s => s.Contains("InfoPanel") && !s.Contains("LoadingPanel"));
            Assert.DoesNotContain("FightCommonUI", screen);
        }
    }
}
