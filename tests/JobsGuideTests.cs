using GameServerStandIn;
using Xunit;

// The newbie guide as a new player meets it: the story, a name, each step tapped and saved to the end.
[Collection("Engine")]
public class JobsGuideTests
{
    [Fact]
    public void JobsGuideNewAccountToItsEnd()
    {
        using (GameSession game = new GameSession())
        {
            System.IO.StringWriter log = game.GameLog();
            game.RunUntil(s => s.Contains("LoginBt"));
            game.Type(GameSession.LoginControl + "/Name", "newbie");
            game.Type(GameSession.LoginControl + "/Password", "secret");
            game.Click(GameSession.LoginControl + "/LoginBt");
            game.RunUntil(s => s.Contains("BeginGameBtn"));
            game.Click(GameSession.BeginGame);
            Assert.Contains("DramaType", game.RunUntil(s => s.Contains("人类到达了查尔星球\"")));
            game.RunUntil(s => s.Contains("lbl_name \"指挥官"));
            string offered = game.Label(GameSession.NameConfirm.Replace("btn_confirm", "lbl_name"));
            game.Click(GameSession.NameConfirm);
            game.RunUntil(s => s.Contains("点击主基地"));
            Account account = game.Server.FindAccount("newbie");
            Assert.Equal(offered, account.Nickname);
            Assert.Equal("10001", account.GuideStep);
            // the army's reply (1004), asked during the story before the city exists, is taken without a fault
            Assert.DoesNotContain("Exception", log.ToString());

            game.Click(GameSession.DialogTouch);
            game.RunUntil(s => !s.Contains("BtnTouch"));
            game.Click("/ScriptContainer/CityBuildingCtrl/" + account.Buildings[0].Uid);
            game.RunUntil(s => s.Contains("点击建造按钮"));
            Assert.Equal("10002", account.GuideStep);

            // a relogin resumes at the saved step, without the story or the name
            using (GameSession again = new GameSession(game.Server))
            {
                string screen = again.Login("newbie");
                Assert.Contains("点击建造按钮", screen);
                Assert.DoesNotContain("ChangeNamePanel", screen);
                again.Click(GameSession.DialogTouch);
                again.RunUntil(s => !s.Contains("BtnTouch"));
                again.Click(GameSession.InfoPanel + "/CreateBtn");
                screen = again.RunUntil(s => s.Contains("BuildingShopPanel"));
                Assert.Equal("10501", account.GuideStep);
                Assert.DoesNotContain("点击", screen);
            }
            // the guide done, the city opens with no guide step; the profile shows the name chosen in the guide
            using (GameSession done = new GameSession(game.Server))
            {
                string screen = done.Login("newbie");
                Assert.DoesNotContain("DialogPanel", screen);
                Assert.DoesNotContain("点击", screen);
                done.Click(GameSession.InfoPanel + "/PlayerInfoBtn");
                done.RunUntil(s => s.Contains("AccountInformation"));
                Assert.Equal(offered, done.Label("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AccountInformation/nickname"));
            }
        }
    }
}
