/*
 * Two sessions share one server, so both players' accounts live in the same world. The first
 * player founds an alliance and the second joins it. The first player then opens a PvE fight
 * through a building's star map. Accounts are shaped directly on the server objects before login.
 * Everything after that runs through UI clicks and waits on the rendered screen text.
 */
using GameServerStandIn;
using Xunit;

// Help soldiers: a fight opens with the soldiers the player's alliance members lend.
[Collection("Engine")]
public class JobsHelpSoldiersTests
{
    const string Panels = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/";
    const string Alliance = Panels + "AllianceMainPanel";

    // alice founds an open alliance, bobby (3 marines at home) joins it; alice's PvE fight asks for help
    // soldiers as it opens: bobby's marines fill the support list, one of the day's three times.
    [Fact]
    public void AllianceMembersLendTheirSoldiersInAFight()
    {
        using (GameSession alice = new GameSession())
        using (GameSession bobby = new GameSession(alice.Server))
        {
            Account president = JobsSocialTests.Veteran(alice.Server, "alice");
            Account member = JobsSocialTests.Veteran(alice.Server, "bobby");
            president.TaskId = 2;
            president.PveStars[1] = 3;
            president.PveCur = 2;
            president.Buildings.Add(new Building { Uid = president.Uid + "_2", Type = "b1011", Level = 1, X = 30, Y = 20 });
            // The president gets one soldier to fight with and the member gets three to lend, so
            // the 3 checked at the end can only be the member's count.
            JobsFightTests.Troops(president, 1);
            JobsFightTests.Troops(member, 3);
            alice.LoginToCity("alice");
            JobsSocialTests.OpenAlliance(alice, president, "btn09");
            alice.Click(Alliance + "/MidPart/Alliance List/CreationBtn");
            alice.Type(Alliance + "/MidPart/Create Alliance/Inputs/Name", "Starfleet");
            alice.Type(Alliance + "/MidPart/Create Alliance/Inputs/QQ", "123456");
            // A merit limit of 0 lets the member join without meeting any merit requirement.
            alice.Type(Alliance + "/MidPart/Create Alliance/Inputs/JungongLimit", "0");
            alice.Click(Alliance + "/MidPart/Create Alliance/CreateBtn");
            alice.Settle();
            bobby.LoginToCity("bobby");
            JobsSocialTests.OpenAlliance(bobby, member, "btn10");
            bobby.Click(Alliance + "/MidPart/Alliance List/List/Alliance Item 0");
            bobby.Click(Alliance + "/MidPart/Alliance List Info/Infos/ApplyBtn");
            bobby.Settle();
            // This check alone would also pass if neither player had an alliance, since both would
            // be -1; the next assertion rules that out.
            Assert.Equal(member.AllianceId, president.AllianceId);
            Assert.NotEqual(-1, president.AllianceId);

            // The alliance panel is closed so that the tap on the building reaches the city.
            alice.Click(Alliance + "/RightPart/CloseBtn");
            alice.Settle();
            alice.Click("/ScriptContainer/CityBuildingCtrl/" + president.Uid + "_2");
            alice.RunUntil(s => s.Contains("btn31\n"));
            alice.Click(Panels + "BuildingMenu/Container/btn31/Main");
            alice.RunUntil(s => s.Contains("star_root"));
            alice.Click(Panels + "SciencePanel/ScienceView(Clone)/star_root/star1");
            alice.RunUntil(s => s.Contains("PvePanel"));
            alice.Click(Panels + "PvePanel/PvePanel/content/1");
            // The predicate never holds, so this simply runs ten steps before the stage is tapped
            // again.
            alice.RunUntil(s => false, 10);
            alice.Click(Panels + "PvePanel/PvePanel/content/1");
            // RunUntil returns the screen text, which must carry the lent count 3 in the num
            // label.
            Assert.Contains("num \"[b]3\"", alice.RunUntil(s => s.Contains("FightCommonUI") && s.Contains("[b]3")));
            Assert.Equal(1, president.HelpUsed);
        }
    }
}
