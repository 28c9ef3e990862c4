/*
 * Tests of story-mode progress, driven through the game's menus by GameDriver: buying upgrades and
 * seeing them on the player's vessel, saving a new game and continuing it in a second game
 * instance, missing or bad saves, and the end of the story. Tests that touch saves first call
 * NewSaveFolder so the save lands in a fresh temp folder, turn trial mode off, and in finally set
 * trial mode back to true and delete the folder. Money, mission numbers and multipliers are
 * written straight onto the MissionProgress from GetCurrentProgress, and the menu presses that
 * follow act on that same object.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace adrift.Tests
{
    public class ProgressTests
    {
        /// <summary>
        /// Builds a unique folder name per call (a GUID in "N" form: 32 hex digits, no hyphens) and
        /// sets XDG_DATA_HOME to it for the whole process, so this test's saves end up where
        /// SaveFile looks; the folder itself is not created here.
        /// </summary>
        static string NewSaveFolder()
        {
            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "adrift-progress-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
            return dir;
        }

        /// <summary>
        /// Player one's progress file under the given folder; tests check that it appears after a
        /// new game and overwrite it to stand for a bad save.
        /// </summary>
        static string SaveFile(string dir)
        {
            return System.IO.Path.Combine(dir, "SavedGames", "Adrift Save Game", "Player1", "progress.xml");
        }

        [Fact]
        public void UpgradeBoughtIsAppliedToPlayersVesselInNextMission()
        {
            using (var game = new GameDriver())
            {
                game.ToMainMenu();
                game.Press(Keys.Space);
                game.Frames(2);
                Assert.IsType<StoryMission>(game.Screen);
                // The money is set on the screen's own progress object, so the two speed levels
                // below, 10000 and 20000, use it up exactly.
                game.Menu.GetCurrentProgress().currentMoney = 30000;
                game.Press(Keys.Down);
                game.Press(Keys.Space);
                game.Frames(2);
                Assert.IsType<UpgradeMenu>(game.Screen);
                game.Press(Keys.Space);   // speed level 1 for 10000
                game.Press(Keys.Space);   // speed level 2 for 20000
                game.Press(Keys.Space);   // level 3 costs 30000: not enough left
                MissionProgress progress = game.Menu.GetCurrentProgress();
                Assert.Equal(0, progress.currentMoney);
                // A speed level n gives 1 + n/10 * 0.3, so level 2 is 1 + 0.2 * 0.3 = 1.06,
                // compared to three decimals.
                Assert.Equal(1.06f, progress.multipliers.speed, 3);
                game.Press(Keys.Escape);
                Assert.IsType<StoryMission>(game.Screen);
                // Up leads back to the start-mission entry, one place above upgrades.
                game.Press(Keys.Up);
                game.Press(Keys.Space);
                game.Frames(4);
                Vessel player = game.Service<IVesselInterface>().GetVessels().Single(v => v.userIndex == 0);
                // The bought multiplier is carried onto the player's vessel; health was never
                // bought, so it stays at 1.
                Assert.Equal(1.06f, player.multipliers.speed, 3);
                Assert.Equal(1f, player.multipliers.health, 3);
            }
        }

        [Fact]
        public void UpgradeGoesOnFromLoadedLevelAndStopsAtTen()
        {
            using (var game = new GameDriver())
            {
                game.ToMainMenu();
                game.Press(Keys.Space);
                MissionProgress progress = game.Menu.GetCurrentProgress();
                progress.currentMoney = 1000000;
                // 1 + 0.9 * 0.3 = 1.27; the menu has to work out the current level from this
                // value, as it would from a loaded save.
                progress.multipliers.speed = 1 + 9 / 10f * 0.3f;   // speed level 9, as loaded
                game.Press(Keys.Down);
                game.Press(Keys.Space);
                game.Press(Keys.Space);   // speed level 10 for 100000
                game.Press(Keys.Space);   // no level 11
                // 1000000 - 100000 = 900000: only one level was bought, and the press at level ten
                // cost nothing; the speed is then 1 + 10/10 * 0.3 = 1.3.
                Assert.Equal(900000, progress.currentMoney);
                Assert.Equal(1.3f, progress.multipliers.speed, 3);
            }
        }

        [Fact]
        public void NewGameIsSavedAndContinuedInNextGame()
        {
            string dir = NewSaveFolder();
            // Story saves are made only with trial mode off here; the flag is static, so finally
            // turns it back on.
            Guide.SimulateTrialMode = false;
            try
            {
                using (var game = new GameDriver())
                {
                    game.ToMainMenu();
                    game.Press(Keys.Space);   // story mode: new game / continue
                    game.Press(Keys.Space);   // start new game: overwrite?
                    game.Press(Keys.Escape);  // no
                    // Turning down the overwrite leaves no save file behind.
                    Assert.False(File.Exists(SaveFile(dir)));
                    game.Press(Keys.Space);
                    game.Press(Keys.Space);   // OK
                    game.Frames(2);
                    Assert.IsType<StoryMission>(game.Screen);
                    Assert.True(File.Exists(SaveFile(dir)));

                    // These values are set after the new game and saved, so the second GameDriver
                    // below can only get them by reading the file.
                    MissionProgress progress = game.Menu.GetCurrentProgress();
                    progress.lastBeatMission = 4;
                    progress.currentMission = 2;
                    progress.currentMoney = 1234;
                    progress.totalMoney = 56789;
                    progress.multipliers.health = 1.5f;
                    game.Menu.SaveGame();
                    game.Frames(2);
                }

                using (var game = new GameDriver())
                {
                    game.ToMainMenu();
                    game.Press(Keys.Space);
                    game.Press(Keys.Down);    // continue game
                    game.Press(Keys.Space);
                    game.Frames(2);
                    Assert.IsType<StoryMission>(game.Screen);
                    MissionProgress progress = game.Menu.GetCurrentProgress();
                    Assert.Equal(4, progress.lastBeatMission);
                    // Continue gives currentMission as lastBeatMission + 1, which is 5, not the
                    // saved 2.
                    Assert.Equal(5, progress.currentMission);
                    Assert.Equal(1234, progress.currentMoney);
                    Assert.Equal(56789, progress.totalMoney);
                    Assert.Equal(1.5f, progress.multipliers.health);
                    // Speed was never changed and loads as 1.
                    Assert.Equal(1f, progress.multipliers.speed);
                }
            }
            finally
            {
                Guide.SimulateTrialMode = true;
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ContinueWithNoOrBadSaveShowsBadLoadAndStaysOnMainMenu()
        {
            string dir = NewSaveFolder();
            Guide.SimulateTrialMode = false;
            try
            {
                using (var game = new GameDriver())
                {
                    game.ToMainMenu();
                    // The save device is kept for its two load flags, read after each attempt.
                    PlayerSaveDevice psd = game.Menu.GetPlayerSaveDevice();
                    game.Press(Keys.Space);
                    game.Press(Keys.Down);
                    game.Press(Keys.Space);   // continue with no save
                    game.Frames(2);
                    Assert.IsType<MainMenu>(game.Screen);
                    // GameLoadEnded true with GameLoaded false means the load finished but failed,
                    // and the menu stays on MainMenu.
                    Assert.True(psd.GameLoadEnded);
                    Assert.False(psd.GameLoaded);
                    game.Press(Keys.Space);   // OK on the bad load notice

                    // A file with the wrong root element stands for a save that exists but is no
                    // progress.
                    File.WriteAllText(SaveFile(dir), "<NotProgress />");
                    game.Press(Keys.Space);   // continue again, the file is no progress
                    game.Frames(2);
                    Assert.IsType<MainMenu>(game.Screen);
                    Assert.True(psd.GameLoadEnded);
                    Assert.False(psd.GameLoaded);
                    // -1 shows that the failed load did not replace the current progress.
                    Assert.Equal(-1, game.Menu.GetCurrentProgress().lastBeatMission);
                }
            }
            finally
            {
                Guide.SimulateTrialMode = true;
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void BeatingLastMissionLeadsToEndOfStoryAndBackToMainMenu()
        {
            string dir = NewSaveFolder();
            Guide.SimulateTrialMode = false;
            try
            {
                using (var game = new GameDriver())
                {
                    game.ToMainMenu();
                    MissionProgress progress = game.Menu.GetCurrentProgress();
                    // Progress set to just before the fifteenth mission, so the next win is the
                    // last of the story.
                    progress.lastBeatMission = 14;
                    progress.currentMission = 15;
                    game.Menu.ExecuteAction(ActionType.goToStoryMode);
                    game.Frames(2);
                    game.Press(Keys.Space);   // start mission
                    game.Frames(4);
                    Mission mission = game.Service<IObjectStoreInterface>().GetMission(15);
                    // Side 0 wins, and MissionEnd is called directly instead of playing the
                    // mission out.
                    mission.winningSide = 0;
                    ((GameStateManager)game.Service<IGameStateInterface>()).MissionEnd(mission);
                    game.Frames(2);
                    Assert.IsType<EndOfMission>(game.Screen);
                    game.Press(Keys.Space);   // continue
                    game.Frames(2);
                    Assert.IsType<EndStoryMode>(game.Screen);
                    Assert.Equal(15, game.Menu.GetCurrentProgress().lastBeatMission);
                    // The total is drawn with commas: nine digits take eleven places.
                    typeof(EndStoryMode).GetField("displayTotal", BindingFlags.NonPublic | BindingFlags.Instance)
                        .SetValue(game.Screen, 123456789f);
                    // Frames are run so EndStoryMode draws with the large total before it is left.
                    game.Frames(2);
                    game.Press(Keys.Space);
                    game.Frames(2);
                    Assert.IsType<MainMenu>(game.Screen);
                }
            }
            finally
            {
                Guide.SimulateTrialMode = true;
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
        }
    }
}
