using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static adrift.Tests.GameDriver;

namespace adrift.Tests
{
    /// <summary>
    /// Party mode from the main menu, the split screen it starts, and a controller that drops
    /// mid-mission.
    /// </summary>
    public class PartyTests
    {
        /// <summary>
        /// Main menu, party mode (second button in the full game, as in the trial's one), and
        /// controller two plugged in and joining. Controller two has no device here: the test
        /// marks its user active as a plugged-in pad would, and raises the join that its A press
        /// raises (PartyMode retries it each frame until the player is signed in).
        /// </summary>
        static PartyMode ToPartyModeWithPlayerTwo(GameDriver game)
        {
            game.ToMainMenu();
            game.Press(Keys.Down);
            game.Press(Keys.Space);
            PartyMode party = Assert.IsType<PartyMode>(game.Screen);
            game.Service<IUserInterface>().GetUsers()[1].active = true;
            Field<bool[]>(party, "playerWantsIn")[0] = true;
            game.Frames(3);
            return party;
        }

        static Vessel VesselOf(GameDriver game, int user)
        {
            return game.Service<IVesselInterface>().GetVessels().Find(v => v.userIndex == user);
        }

        [Fact]
        public void TwoPlayersSplitTheScreenIntoViewsThatFollowTheirOwnVessels()
        {
            Guide.SimulateTrialMode = false;
            try
            {
                using (var game = new GameDriver())
                {
                    ToPartyModeWithPlayerTwo(game);
                    Assert.True(game.Service<IUserInterface>().GetUsers()[1].playing);

                    // Map: Port Knox; two boats each; cabin fives; loadout 3; no motherships.
                    for (int i = 0; i < 5; i++)
                    {
                        game.Press(Keys.Down);
                        game.Press(Keys.Space);
                    }
                    game.Press(Keys.Down);
                    game.Press(Keys.Down);      // start mission
                    game.Press(Keys.Space);
                    game.Frames(3);
                    Assert.False(game.Menu.menuActive);

                    Assert.Equal(Mtype.PortKnoxMulitplayer,
                        game.Service<IObjectStoreInterface>().GetMission(-100).mapType);
                    var vessels = game.Service<IVesselInterface>().GetVessels();
                    Assert.DoesNotContain(vessels, v => v.type.type == VType.L2P_craneTrawler);
                    var players = vessels.FindAll(v => v.side <= 1 && v.type.type == VType.M2P_cabinFive);
                    Assert.Equal(4, players.Count);
                    Assert.All(players, v => Assert.Equal(2, v.swList[(int)SWType.sw_mine_guided]));

                    CameraControl cams = (CameraControl)game.Service<ICameraInterface>();
                    Assert.Equal(new Rectangle(0, 0, 640, 720), cams.GetViewport(0).Bounds);
                    Assert.Equal(new Rectangle(640, 0, 640, 720), cams.GetViewport(1).Bounds);
                    Assert.False(cams.isActive(2) || cams.isActive(3));

                    // Each view is moved to its boat in the users' loop. A team-mate's boat, pushed
                    // off later in the same frame, moves a boat by half their overlap: at most one
                    // inner sphere's radius (2) for two cabin fives, which can spawn overlapping.
                    const float push = 2f;
                    Vessel one = VesselOf(game, 0), two = VesselOf(game, 1);
                    Assert.True(Vector2.Distance(one.position, cams.GetOnMapPosition(0)) <= push);
                    Assert.True(Vector2.Distance(two.position, cams.GetOnMapPosition(1)) <= push);

                    // Player one sails further than a view left behind could pass for a push; its
                    // view goes along, player two's stays on its own boat.
                    Vector2 start = one.position;
                    Assert.True(game.Hold(Keys.Right, 3000, () => Vector2.Distance(start, one.position) > 2 * push));
                    for (int user = 0; user < 2; user++)
                    {
                        Vector2 onMap = cams.GetOnMapPosition(user);
                        Assert.True(Vector2.Distance(VesselOf(game, user).position, onMap) <= push);
                        Assert.Equal(Matrix.CreateLookAt(cams.GetTruePosition(user),
                            new Vector3(onMap.Y, 0, onMap.X), Vector3.Up), cams.userCams[user].view);
                    }
                }
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void DroppedControllerShowsReconnectScreenAndPlayGoesOnWhenItIsBack()
        {
            using (var game = new GameDriver())
            {
                // Death match; the trial plays it on its demo mission.
                ToPartyModeWithPlayerTwo(game);
                game.Press(Keys.Up);
                game.Press(Keys.Space);
                game.Frames(3);
                for (int i = 0; i < 3; i++)
                    game.Press(Keys.Space); // through the trial's three help screens
                User two = game.Service<IUserInterface>().GetUsers()[1];

                // Controller two unplugged: UserControl, which saw it connected, now reads it gone.
                two.connected = true;
                game.Frames(2);
                Assert.False(two.active);
                Assert.Equal(CameraType.whole, game.Service<ICameraInterface>().GetCameraType(0));
                Assert.IsType<ReconnectScreen>(game.Screen);
                Assert.True(game.Menu.menuActive);

                two.active = true;      // and plugged back in
                game.Frames(2);
                Assert.IsType<PauseMenu>(game.Screen);
                game.Press(Keys.Space); // resume

                Assert.False(game.Menu.menuActive);
                Vessel one = VesselOf(game, 0);
                Vector2 start = one.position;
                Assert.True(game.Hold(Keys.Right, 3000, () => Vector2.Distance(start, one.position) > 1f));
            }
        }

        [Fact]
        public void TeamMissionStartsOnlyWithTwoTeamsAndPutsEachPlayerOnItsTeamsSide()
        {
            Guide.SimulateTrialMode = false;
            try
            {
                using (var game = new GameDriver())
                {
                    PartyMode party = ToPartyModeWithPlayerTwo(game);
                    game.Press(Keys.E);         // team death match: both players on team 1
                    game.Press(Keys.Up);
                    game.Press(Keys.Space);
                    Assert.True(Field<bool>(party, "confirmActive"));
                    game.Frames(3);
                    Assert.True(game.Menu.menuActive);
                    game.Press(Keys.Space);     // OK
                    Assert.False(Field<bool>(party, "confirmActive"));

                    game.Press(Keys.Up);        // player one's team: 2
                    game.Press(Keys.Space);
                    game.Press(Keys.Down);
                    game.Press(Keys.Space);
                    game.Frames(3);
                    Assert.False(game.Menu.menuActive);
                    var users = game.Service<IUserInterface>().GetUsers();
                    Assert.Equal(1, users[0].side);
                    Assert.Equal(0, users[1].side);
                }
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void UnpluggedPlayerLeavesThePartyAndOneAloneCanOnlyPlayHorde()
        {
            Guide.SimulateTrialMode = false;
            try
            {
                using (var game = new GameDriver())
                {
                    PartyMode party = ToPartyModeWithPlayerTwo(game);
                    User two = game.Service<IUserInterface>().GetUsers()[1];
                    two.active = false;
                    game.Frames(1);
                    Assert.False(two.playing);

                    game.Press(Keys.Up);        // death match alone: the one-player box
                    game.Press(Keys.Space);
                    Assert.True(Field<bool>(party, "confirmActive"));
                    game.Press(Keys.Space);

                    for (int i = 0; i < 4; i++)
                        game.Press(Keys.E);     // horde
                    game.Press(Keys.Space);
                    game.Frames(3);
                    Assert.False(game.Menu.menuActive);
                    CameraControl cams = (CameraControl)game.Service<ICameraInterface>();
                    Assert.Equal(CameraType.whole, cams.GetCameraType(0));
                    Assert.False(cams.isActive(1));
                }
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void SignInCancelledOnAJoiningPadIsNotAskedAgain()
        {
            using (var game = new GameDriver())
            {
                game.ToMainMenu();
                game.Press(Keys.Down);
                game.Press(Keys.Space);
                PartyMode party = Assert.IsType<PartyMode>(game.Screen);
                User two = game.JoinPadTwoAfterCancelledSignIn(party);
                Assert.False(Field<bool[]>(party, "playerWantsIn")[0]);
                Assert.False(two.playing);
                Assert.Null(Gamer.SignedInGamers[two.controller]);
            }
        }

        [Fact]
        public void DeathMatchEndGivesNoTrophyToASlotThatDidNotPlay()
        {
            Guide.SimulateTrialMode = false;
            try
            {
                using (var game = new GameDriver())
                {
                    ToPartyModeWithPlayerTwo(game);
                    game.Press(Keys.Up);    // death match
                    game.Press(Keys.Space);
                    game.Frames(3);
                    Assert.Equal(-1, game.Service<IUserInterface>().GetUsers()[2].side);

                    // Slot three won a trophy in an earlier match; it sits this one out.
                    var screens = Field<Dictionary<ActionType, MenuScreen>>(game.Menu, "screens");
                    bool[] trophies = Field<bool[]>(screens[ActionType.goToMissionEnd], "trophyDecision");
                    trophies[2] = true;
                    Mission mission = ((VesselControl)game.Service<IVesselInterface>()).mission;
                    Assert.Equal(WinCondition.moreHealth, mission.winCondition);
                    ((GameStateManager)game.Service<IGameStateInterface>()).MissionEnd(mission);
                    game.Frames(2);
                    Assert.IsType<EndOfMission>(game.Screen);
                    Assert.True(trophies[0] && trophies[1]);
                    Assert.False(trophies[2]);
                }
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void ControllerOneDroppedInTheMenusIsWaitedFor()
        {
            using (var game = new GameDriver())
            {
                game.ToMainMenu();
                User one = game.Service<IUserInterface>().GetUsers()[0];
                one.active = false;
                game.Frames(2);
                Assert.IsType<ReconnectScreen>(game.Screen);
                one.active = true;
                game.Frames(2);
                Assert.IsType<MainMenu>(game.Screen);
            }
        }

        [Fact]
        public void HeldKeyStepsTheMenuOnce()
        {
            using (var game = new GameDriver())
            {
                game.ToMainMenu();
                game.Hold(10, Keys.Down);
                Assert.Equal(1, game.Screen.currentControl);
                game.Press(Keys.Space);
                PartyMode party = Assert.IsType<PartyMode>(game.Screen);
                game.Hold(10, Keys.E);  // right bumper: next mission type
                Assert.Equal(1, Field<int>(party, "mtCurrent"));
                game.Press(Keys.Down);
                game.Press(Keys.Down);
                Assert.Equal(2, party.currentControl);
            }
        }
    }
}
