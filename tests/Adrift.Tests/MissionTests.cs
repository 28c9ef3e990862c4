using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static adrift.Tests.GameDriver;

namespace adrift.Tests
{
    /// <summary>
    /// Story mode from the main menu: the mission select, a mission sailed, fought and ended, its
    /// end screen, and the shots and world sounds that a mission rests on.
    /// </summary>
    public class MissionTests
    {
        /// <summary>
        /// Main menu, A on story mode, A on start mission: the trial's mission, its help still up.
        /// </summary>
        static void StartMission(GameDriver game)
        {
            game.ToMainMenu();
            game.Press(Keys.Space);
            game.Frames(2);
            game.Press(Keys.Space);
            game.Frames(3);
        }

        /// <summary>
        /// The trial shows three pages of help, each passed with A.
        /// </summary>
        static void CloseHelp(GameDriver game)
        {
            for (int i = 0; i < 3; i++)
            {
                game.Press(Keys.Space);
                game.Frames(1);
            }
        }

        /// <summary>
        /// Sinks every boat not on the players' side each frame, as player one's shots would, and
        /// sends wrecks to the bottom so that the vessel pool lasts, until the end screen shows.
        /// </summary>
        static void WinByWinCondition(GameDriver game, VesselControl vessels)
        {
            LinkedList<Vessel> wrecks = Field<LinkedList<Vessel>>(vessels, "deadVessels");
            var clock = Stopwatch.StartNew();
            while (!(game.Screen is EndOfMission) && clock.ElapsedMilliseconds < 60000)
            {
                foreach (Vessel boat in vessels.vessels)
                    if (boat.side != 0)
                    {
                        boat.health = 0;
                        boat.lastBulletHit = 0;
                    }
                foreach (Vessel wreck in wrecks)
                    wreck.deadWaterY = -60;
                game.Frames(1);
            }
        }

        static void WaitForEndScreen(GameDriver game)
        {
            var clock = Stopwatch.StartNew();
            while (!(game.Screen is EndOfMission) && clock.ElapsedMilliseconds < 30000)
                game.Frames(1);
            // The menu skips the frame in which the screen is pushed.
            game.Frames(1);
        }

        [Fact]
        public void StoryModeSelectsUnlockedMissionsTellsTheStoryAndStartsTheMission()
        {
            using (var game = new GameDriver())
            {
                game.ToMainMenu();
                game.Press(Keys.Space);
                Assert.IsType<StoryMission>(game.Screen);
                MissionProgress progress = game.Menu.GetCurrentProgress();

                // Nothing beaten: the next mission is locked, and there is none before the first.
                game.Press(Keys.E);
                game.Press(Keys.Q);
                Assert.Equal(0, progress.currentMission);

                // With mission 0 beaten, mission 1 opens and mission 2 stays locked.
                progress.lastBeatMission = 0;
                game.Press(Keys.E);
                game.Press(Keys.E);
                Assert.Equal(1, progress.currentMission);
                double before = Field<GameTime>(game.Menu, "currentTime").TotalGameTime.TotalMilliseconds;
                game.Press(Keys.Q);
                Assert.Equal(0, progress.currentMission);

                // The story of the shown mission is told a second after the screen shows again.
                MenuScreen story = game.Screen;
                float shown = Field<float>(story, "showTime");
                Assert.True(shown > before);
                Assert.False(Field<bool>(story, "isPlaying"));
                var clock = Stopwatch.StartNew();
                while (!Field<bool>(story, "isPlaying") && clock.ElapsedMilliseconds < 5000)
                    game.Frames(1);
                Assert.True(Field<GameTime>(game.Menu, "currentTime").TotalGameTime.TotalMilliseconds >= shown + 1000);
                Cue2D told = Field<Cue2D>(game.Service<ISoundInterface>(), "storyCue");
                Assert.Equal("m1", told.Cue.Name);

                // A on start mission loads the trial's mission and hands the screen to it.
                game.Press(Keys.Space);
                game.Frames(2);
                var world = (GameStateManager)game.Service<IGameStateInterface>();
                var vessels = (VesselControl)game.Service<IVesselInterface>();
                Assert.False(game.Menu.menuActive);
                Assert.True(world.isDrawing && world.isUpdating);
                Assert.Same(game.Service<IObjectStoreInterface>().GetMission(Config.DemoMission), vessels.mission);
                Assert.Equal(0, game.Service<IUserInterface>().GetUsers()[0].vessel);
            }
        }

        [Fact]
        public void SignInCancelledOnAJoiningPadIsNotAskedAgain()
        {
            using (var game = new GameDriver())
            {
                game.ToMainMenu();
                game.Press(Keys.Space);
                StoryMission story = Assert.IsType<StoryMission>(game.Screen);
                User two = game.JoinPadTwoAfterCancelledSignIn(story);
                Assert.False(Field<bool[]>(story, "playerWantsIn")[0]);
                Assert.False(two.playing);
                Assert.Null(Gamer.SignedInGamers[two.controller]);
            }
        }

        /// <summary>
        /// The groups of the later story missions: waves scaled for more players, and islands
        /// that each get their turrets once.
        /// </summary>
        [Fact]
        public void LateMissionsScaleTheirOwnGroupsAndListEachIslandOnce()
        {
            using (var game = new GameDriver())
            {
                var store = game.Service<IObjectStoreInterface>();
                Func<int, VType, GroupDefinition> group = (mission, type) =>
                    store.GetMission(mission).groups.Find(g => g.elements[0].type == type);
                float[] scaled = { 1f, 1.2f, 1.4f, 1.6f }, none = { 1f, 1f, 1f, 1f };

                Assert.Equal(scaled, group(14, VType.S2P_improvised).multipliers);
                Assert.Equal(none, group(14, VType.L7N_FFG).multipliers);
                foreach (VType wave in new[] { VType.M1P_barka, VType.M2P_cabinFive, VType.M3P_redSpeed })
                    Assert.Equal(scaled, group(15, wave).multipliers);
                GroupDefinition poles = group(15, VType.ID2_pole);
                Assert.Equal(none, poles.multipliers);
                Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, poles.islands);
                int[] turrets = group(10, VType.ID1_empty).islands;
                Assert.Equal(turrets.Length, new HashSet<int>(turrets).Count);
            }
        }

        [Fact]
        public void MissionIsSailedFoughtWonAndLostThenContinuedAndRestarted()
        {
            using (var game = new GameDriver())
            {
                StartMission(game);
                CloseHelp(game);
                var vessels = (VesselControl)game.Service<IVesselInterface>();
                User player = game.Service<IUserInterface>().GetUsers()[0];
                MissionProgress progress = game.Menu.GetCurrentProgress();
                Vessel boat = vessels.vessels.Find(v => v.userIndex == 0);

                // Up sails the boat up the map (+Y), left turns it to face -X. The boat spawns
                // with a random heading; facing +X it has to turn, and get under way, to face up.
                boat.direction = 0;
                Vector2 start = boat.position;
                var clock = Stopwatch.StartNew();
                KeysDown.Add(Keys.Up);
                while (Math.Abs(boat.direction - MathHelper.PiOver2) > 0.05f && clock.ElapsedMilliseconds < 10000)
                    game.Frames(1);
                KeysDown.Remove(Keys.Up);
                Assert.True(boat.speed > 0);
                Assert.True(boat.position.Y > start.Y);
                Assert.InRange(boat.direction, MathHelper.PiOver2 - 0.05f, MathHelper.PiOver2 + 0.05f);
                start = boat.position;
                KeysDown.Add(Keys.Left);
                clock.Restart();
                while ((boat.direction <= MathHelper.PiOver2 + 0.05f || boat.position.X >= start.X) && clock.ElapsedMilliseconds < 10000)
                    game.Frames(1);
                KeysDown.Remove(Keys.Left);
                Assert.True(boat.direction > MathHelper.PiOver2 + 0.05f);
                Assert.True(boat.position.X < start.X);

                // The right stick fires the guns.
                KeysDown.Add(Keys.W);
                clock.Restart();
                while (player.bulletsShot == 0 && clock.ElapsedMilliseconds < 10000)
                    game.Frames(1);
                KeysDown.Remove(Keys.W);
                Assert.True(player.bulletsShot > 0);

                // No enemy left: more health on the players' side, a win.
                WinByWinCondition(game, vessels);
                WaitForEndScreen(game);
                Assert.Equal(0, vessels.mission.winningSide);
                Assert.Equal(0, Field<int>(game.Screen, "wlIndex"));
                // The money is the statistics times their multipliers.
                float[] stats = { player.kills, player.deaths, player.damageInflicted,
                    player.bulletsShot > 0 ? (int)(100f * player.bulletsHit / player.bulletsShot) : 0,
                    player.money, player.captures };
                float[] multipliers = Field<float[]>(game.Screen, "multipliers");
                float bonus = 0;
                for (int i = 0; i < 6; i++)
                    bonus += stats[i] * multipliers[i];
                Assert.True(player.kills > 0);
                Assert.Equal((int)bonus, progress.currentMoney);

                // Continue goes back to the mission select, whose A starts the mission again.
                game.Press(Keys.Space);
                game.Frames(1);
                Assert.IsType<StoryMission>(game.Screen);
                Assert.True(game.Menu.menuActive);
                Assert.Empty(vessels.vessels);

                // Out of time with less health than an enemy side: a loss.
                game.Service<IObjectStoreInterface>().GetMission(Config.DemoMission).timeOutTime = 1;
                game.Press(Keys.Space);
                game.Frames(2);
                Assert.False(game.Menu.menuActive);
                WaitForEndScreen(game);
                Assert.NotEqual(0, vessels.mission.winningSide);
                Assert.Equal(1, Field<int>(game.Screen, "wlIndex"));

                // Restart plays the mission again from its start.
                game.Service<IObjectStoreInterface>().GetMission(Config.DemoMission).timeOutTime = 0;
                game.Press(Keys.Down);
                game.Press(Keys.Space);
                game.Frames(2);
                Assert.False(game.Menu.menuActive);
                Assert.IsType<StoryMission>(game.Screen);
                Assert.Equal(-1, vessels.mission.winningSide);
                Assert.Equal(0, player.vessel);
                Assert.Equal(0, player.kills);
            }
        }

        [Fact]
        public void FullGameUnlocksByTheSequenceAdvancesOnAWinAndRestartReplaysTheWonMission()
        {
            string saves = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "adrift-mission-" + Guid.NewGuid());
            string oldSaves = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", saves);
            Guide.SimulateTrialMode = false;
            try
            {
                using (var game = new GameDriver())
                {
                    // Story mode, start new game, OK: fresh progress, saved.
                    game.ToMainMenu();
                    game.Press(Keys.Space);
                    game.Press(Keys.Space);
                    game.Press(Keys.Space);
                    Assert.IsType<StoryMission>(game.Screen);
                    MissionProgress progress = game.Menu.GetCurrentProgress();

                    // X, Y, Y, Y opens every mission; a broken sequence opens none.
                    game.Press(Keys.X);
                    game.Press(Keys.Y);
                    game.Press(Keys.Down);
                    game.Press(Keys.Y);
                    game.Press(Keys.Y);
                    Assert.Equal(-1, progress.lastBeatMission);
                    game.Press(Keys.X);
                    game.Press(Keys.Y);
                    game.Press(Keys.Y);
                    game.Press(Keys.Y);
                    Assert.Equal(15, progress.lastBeatMission);

                    // Mission 3 is the next one to beat; the bought game plays the chosen mission.
                    progress.lastBeatMission = 2;
                    for (int i = 0; i < 4; i++)
                        game.Press(Keys.E);
                    Assert.Equal(3, progress.currentMission);
                    // Down above moved the selection to upgrades; back up to start mission.
                    game.Press(Keys.Up);
                    game.Press(Keys.Space);
                    game.Frames(2);
                    var vessels = (VesselControl)game.Service<IVesselInterface>();
                    var world = (GameStateManager)game.Service<IGameStateInterface>();
                    Mission third = game.Service<IObjectStoreInterface>().GetMission(3);
                    Assert.Same(third, vessels.mission);

                    // A win beats mission 3, moves on to mission 4 and saves.
                    vessels.mission.winningSide = 0;
                    world.MissionEnd(vessels.mission);
                    game.Frames(2);
                    Assert.IsType<EndOfMission>(game.Screen);
                    Assert.Equal(3, progress.lastBeatMission);
                    Assert.Equal(4, progress.currentMission);
                    game.Frames(2);
                    string saved = System.IO.File.ReadAllText(System.IO.Directory.GetFiles(saves, "*.xml", System.IO.SearchOption.AllDirectories)[0]);
                    Assert.Contains("<lastBeatMission>3</lastBeatMission>", saved);

                    // Restart plays mission 3 again, not mission 4.
                    game.Press(Keys.Down);
                    game.Press(Keys.Space);
                    game.Frames(2);
                    Assert.Equal(3, progress.currentMission);
                    Assert.Same(third, vessels.mission);

                    // A loss moves nothing on.
                    vessels.mission.winningSide = 1;
                    world.MissionEnd(vessels.mission);
                    game.Frames(2);
                    Assert.Equal(3, progress.lastBeatMission);
                    Assert.Equal(3, progress.currentMission);
                }
            }
            finally
            {
                Guide.SimulateTrialMode = true;
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldSaves);
            }
        }

        [Fact]
        public void PlayersShotTravelsEndsAndItsDamageIsCreditedToThePlayer()
        {
            using (var game = new GameDriver())
            {
                StartMission(game);
                CloseHelp(game);
                var vessels = (VesselControl)game.Service<IVesselInterface>();
                var bullets = (BulletControl)game.Service<IBulletInterface>();
                User player = game.Service<IUserInterface>().GetUsers()[0];
                Vessel boat = vessels.vessels.Find(v => v.userIndex == 0);

                // An enemy ship right ahead of the aim, up the map, and the bow turned to it: a gun
                // does not turn into the blocked arc behind it.
                Vessel enemy = vessels.vessels.Find(v => v.side != 0 && v.type.bigOrSmall && !v.isIslandShoot);
                enemy.position = boat.position + new Vector2(0, 30);
                enemy.UpdateSpheres();
                boat.direction = MathHelper.PiOver2;
                boat.speed = 0;
                float health = enemy.health;
                KeysDown.Add(Keys.W);
                game.FramesUntil(5000, () => player.bulletsHit > 0);
                KeysDown.Remove(Keys.W);

                Assert.True(player.bulletsHit > 0);
                Assert.True(enemy.health < health);
                Assert.True(player.damageInflicted > 0);

                // The shot that hit flies yet: bullets move before the vessels fire. With every
                // gun held, the shots in flight reach their length and end.
                Assert.True(Field<int>(bullets, "noBullets") > 0);
                vessels.ChangeIsUpdating(false);
                ((SpecialWeaponControl)game.Service<ISpecialWeaponInterface>()).ChangeIsUpdating(false);
                var clock = Stopwatch.StartNew();
                while (Field<int>(bullets, "noBullets") > 0 && clock.ElapsedMilliseconds < 5000)
                    game.Frames(1);
                Assert.Equal(0, Field<int>(bullets, "noBullets"));
            }
        }

        [Fact]
        public void WorldEffectTakesACueFromThePoolAndReturnsIt()
        {
            using (var game = new GameDriver())
            {
                // While the help is up nobody fires, so only this test's effects sound.
                StartMission(game);
                var sounds = (SoundControl)game.Service<ISoundInterface>();
                var idle = Field<LinkedList<Cue2D>>(sounds, "inactiveCues");
                var playing = Field<LinkedList<Cue2D>>(sounds, "activeCues");
                Vessel boat = ((VesselControl)game.Service<IVesselInterface>()).vessels.Find(v => v.userIndex == 0);
                int pool = idle.Count;

                sounds.PlayEffect(SoundEffectTypes.gun_s, boat.position, boat.onWater, new GameTime());
                Assert.Equal(pool - 1, idle.Count);
                LinkedListNode<Cue2D> cue = playing.Last;
                var clock = Stopwatch.StartNew();
                while (cue.List != idle && clock.ElapsedMilliseconds < 5000)
                    game.Frames(1);
                Assert.Same(idle, cue.List);
            }
        }
    }
}
