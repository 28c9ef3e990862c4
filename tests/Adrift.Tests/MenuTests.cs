/*
 * Drives the real game through its main menu, options, pause menu and sound system by pressing
 * controller one's keys through GameDriver (Space as A, Escape as B, Enter as start, arrows as the
 * stick) and reading private fields by reflection. Each test builds its own GameDriver in a using
 * block, so every test starts from the splash screens and MonoGame's sound system is reset when it
 * ends. Tests that change the static Guide.SimulateTrialMode put it back in a finally block,
 * because the other tests expect the trial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;
using static adrift.Tests.GameDriver;

namespace adrift.Tests
{
    /// <summary>
    /// Main menu, options, pause and sound, driven through controller one's keys.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// Reads a private field by name and casts it to the non-generic ICollection, so the same
        /// helper counts lists and linked lists of any element type.
        /// </summary>
        static int Count(object owner, string list)
        {
            return ((ICollection)Field<object>(owner, list)).Count;
        }

        /// <summary>
        /// Each Press holds the key for one frame and releases it for another, so three presses
        /// take six frames.
        /// </summary>
        static void Presses(GameDriver game, Keys key, int count)
        {
            for (int i = 0; i < count; i++)
                game.Press(key);
        }

        /// <summary>
        /// Story mode from the main menu, then its start mission button, as a player does.
        /// </summary>
        static void StartStoryMission(GameDriver game)
        {
            game.ToMainMenu();
            // The first A opens story mode's mission select and the second presses its start
            // mission button; the two frames after that let the mission load before the caller
            // looks at it.
            game.Press(Keys.Space);
            game.Press(Keys.Space);
            game.Frames(2);
        }

        [Fact]
        public void MainMenuOpensEachScreenBuysNothingAndExits()
        {
            using (var game = new GameDriver())
            {
                bool exiting = false;
                // The flag is set only by the Exiting event, so the test can check that buy did
                // not quit and that exit did.
                game.Game.Exiting += (s, e) => exiting = true;
                game.ToMainMenu();
                MenuScreen main = game.Screen;
                // The trial's main menu has five buttons, reached in order by the presses below:
                // story, party, options, buy, exit.
                Assert.Equal(5, main.controls.Count);

                game.Press(Keys.Space);
                Assert.IsType<StoryMission>(game.Screen);
                game.Press(Keys.Escape);
                Assert.Same(main, game.Screen);

                // The selection stays on story mode after B, so one Down reaches party mode.
                game.Press(Keys.Down);
                game.Press(Keys.Space);
                Assert.IsType<PartyMode>(game.Screen);
                game.Press(Keys.Escape);

                game.Press(Keys.Down);
                game.Press(Keys.Space);
                Assert.IsType<OptionsMenu>(game.Screen);
                game.Press(Keys.Escape);
                Assert.Same(main, game.Screen);

                // Buy: the marketplace sells nothing, so the game stays a trial with its buy button.
                game.Press(Keys.Down);
                game.Press(Keys.Space);
                // The extra frame gives the menu time to react to the empty marketplace before the
                // screen and layout are checked.
                game.Frames(1);
                Assert.Same(main, game.Screen);
                Assert.True(Guide.IsTrialMode);
                Assert.Equal(5, main.controls.Count);
                Assert.False(exiting);

                game.Press(Keys.Down);
                game.Press(Keys.Space);
                Assert.True(exiting);
            }
        }

        [Fact]
        public void BuyAsksForSignInAndBoughtGameDropsBuyButton()
        {
            using (var game = new GameDriver())
            {
                // SimulateTrialMode is static and outlives this game, so it is restored even when
                // an assertion fails.
                try
                {
                    game.ToMainMenu();
                    MainMenu main = (MainMenu)game.Screen;
                    User one = game.Service<IUserInterface>().GetUsers()[0];
                    // Three Downs from story mode reach the buy button, at index 3.
                    Presses(game, Keys.Down, 3);

                    // No profile allowed to buy: the sign-in prompt takes the input; B closes it.
                    one.profile = null;
                    game.Press(Keys.Space);
                    Assert.True((bool)Field<object>(main, "loginToLiveActive"));
                    game.Press(Keys.Down);
                    // While the sign-in prompt is open, currentControl reads -1 and Down moves
                    // nothing; after B the selection returns to 3.
                    Assert.Equal(-1, main.currentControl);
                    game.Press(Keys.Escape);
                    Assert.False((bool)Field<object>(main, "loginToLiveActive"));
                    Assert.Equal(3, main.currentControl);
                    Assert.Same(main, game.Screen);

                    // A in the prompt signs in; the profile read again opens the marketplace.
                    game.Press(Keys.Space);
                    // The first A opens the prompt again, and the second is the A inside the
                    // prompt.
                    game.Press(Keys.Space);
                    Assert.False((bool)Field<object>(main, "loginToLiveActive"));
                    Assert.NotNull(one.profile);
                    Assert.Equal(3, main.currentControl);

                    // Once bought, the menu notices it and takes the full layout: no buy button,
                    // exit takes its place.
                    float storyY = main.controls[0].location.Y;
                    Guide.SimulateTrialMode = false;
                    game.Frames(1);
                    Assert.Equal(4, main.controls.Count);
                    Assert.Equal(0, main.currentControl);
                    // The full layout places story mode 65 higher, so if it stood at 300 it now
                    // stands at 235; the selection resets to 0, and exit takes index 3.
                    Assert.Equal(storyY - 65, main.controls[0].location.Y);
                    Assert.Equal(ActionType.exitGame, main.controls[3].action);
                }
                finally
                {
                    Guide.SimulateTrialMode = true;
                }
            }
        }

        [Fact]
        public void OptionsSwitchMusicSetVolumesAndShowPages()
        {
            using (var game = new GameDriver())
            {
                SoundControl sounds = (SoundControl)game.Service<ISoundInterface>();
                game.ToMainMenu();
                MenuScreen main = game.Screen;
                // Two Downs from story mode reach options.
                Presses(game, Keys.Down, 2);
                game.Press(Keys.Space);
                OptionsMenu options = Assert.IsType<OptionsMenu>(game.Screen);
                // The music button's image is kept so the test can see it swap when music goes off
                // and come back when it goes on.
                var playImage = options.controls[0].image;

                game.Press(Keys.Space);
                Assert.False(sounds.GetMusicOnOff());
                Assert.Equal(MediaState.Stopped, MediaPlayer.State);
                Assert.NotSame(playImage, options.controls[0].image);
                game.Press(Keys.Space);
                Assert.True(sounds.GetMusicOnOff());
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.Same(playImage, options.controls[0].image);

                game.Press(Keys.Down);
                game.Press(Keys.Left);
                // The player's volume and MediaPlayer's differ: MediaPlayer gets 0.4 of the
                // setting, so 0.5 becomes 0.2. The third argument compares to three decimal
                // places, which absorbs float rounding.
                Assert.Equal(0.5f, sounds.GetMusicVolume(), 3);
                Assert.Equal(0.2f, MediaPlayer.Volume, 3);

                game.Press(Keys.Down);
                game.Press(Keys.Right);
                Assert.Equal(0.8f, sounds.GetSeVolume(), 3);

                // Controls, then how to play and credits, whose columns scroll on their own.
                game.Press(Keys.Down);
                // Index 3 is the controls page. The next Down opens how to play, whose offset must
                // grow within three frames without any input, and the Down after that does the
                // same for credits.
                Assert.Equal(3, options.currentControl);
                game.Press(Keys.Down);
                float htp = ((Vector2)Field<object>(options, "htpCurrentOffset")).Y;
                game.Frames(3);
                Assert.True(((Vector2)Field<object>(options, "htpCurrentOffset")).Y > htp);
                game.Press(Keys.Down);
                float credits = ((Vector2)Field<object>(options, "creditsCurrentOffset")).Y;
                game.Frames(3);
                Assert.True(((Vector2)Field<object>(options, "creditsCurrentOffset")).Y > credits);

                // B leaves options for the same main menu instance that opened them.
                game.Press(Keys.Escape);
                Assert.Same(main, game.Screen);
            }
        }

        [Fact]
        public void PauseResumesRestartsShowsPagesAndExitsMission()
        {
            using (var game = new GameDriver())
            {
                GameStateManager state = (GameStateManager)game.Service<IGameStateInterface>();
                StartStoryMission(game);
                // The world updates during the mission, and the pause menu must stop it.
                Assert.True(state.isUpdating);

                game.Press(Keys.Enter);
                PauseMenu pause = Assert.IsType<PauseMenu>(game.Screen);
                Assert.False(state.isUpdating);
                // Three Downs reach index 3; the fourth opens the how to play page at index 4,
                // which scrolls on its own.
                Presses(game, Keys.Down, 3);
                Assert.Equal(3, pause.currentControl);
                game.Press(Keys.Down);
                float htp = ((Vector2)Field<object>(pause, "htpCurrentOffset")).Y;
                game.Frames(2);
                Assert.True(((Vector2)Field<object>(pause, "htpCurrentOffset")).Y > htp);

                // Four Ups return to resume at index 0.
                Presses(game, Keys.Up, 4);
                game.Press(Keys.Space);
                Assert.True(state.isUpdating);
                Assert.IsType<StoryMission>(game.Screen);

                // The mission's start time is kept so a restart can be recognised by a later one.
                Mission mission = (Mission)Field<object>(state, "mission");
                float started = mission.missionStartTime;
                game.Press(Keys.Enter);
                Assert.Equal(0, game.Screen.currentControl);
                game.Press(Keys.Down);
                // Index 1 of the pause menu restarts the mission.
                game.Press(Keys.Space);
                Assert.True(state.isUpdating);
                Assert.IsType<StoryMission>(game.Screen);
                Assert.True(((Mission)Field<object>(state, "mission")).missionStartTime > started);

                game.Press(Keys.Enter);
                // Index 2 leaves the mission: the end screen shows with no winner (-1), the world
                // stops drawing and the menu music returns.
                Presses(game, Keys.Down, 2);
                game.Press(Keys.Space);
                Assert.IsType<EndOfMission>(game.Screen);
                Assert.Equal(-1, game.Menu.GetMission().winningSide);
                Assert.False(state.isDrawing);
                Assert.Equal("Menu music", MediaPlayer.Queue.ActiveSong.Name);
            }
        }

        [Fact]
        public void SoundPlaysClicksEnginesGunsInterjectionsAndMusic()
        {
            using (var game = new GameDriver())
            {
                SoundControl sounds = (SoundControl)game.Service<ISoundInterface>();
                game.ToMainMenu();
                Assert.Equal("Menu music", MediaPlayer.Queue.ActiveSong.Name);

                // The click of story mode's button, seen before the next frame recycles it, once
                // the clicks of press start have ended.
                game.FramesUntil(5000, () => Count(sounds, "activeMenuCues") == 0);
                // Space is added without the release frame that Press would run, so the cue count
                // is read before the next frame can recycle the click.
                KeysDown.Add(Keys.Space);
                game.Frames(1);
                Assert.Equal(2, Count(sounds, "activeMenuCues"));
                KeysDown.Clear();
                game.Frames(1);

                // A on start mission loads the mission; after two frames the gameplay music plays.
                game.Press(Keys.Space);
                game.Frames(2);
                Assert.Equal("Gameplay music", MediaPlayer.Queue.ActiveSong.Name);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);

                // The trial's help pages, then sail and fire.
                Presses(game, Keys.Space, 3);
                bool engine = false, gun = false;
                // Up sails and W fires. The loop checks every frame because engine and gun cues
                // can end and be recycled between checks; |= keeps a sighting once it is seen. The
                // loop gives up after 3000 ms of game time.
                KeysDown.AddRange(new[] { Keys.Up, Keys.W });
                float until = game.Now() + 3000;
                while (game.Now() <= until && !(engine && gun))
                {
                    game.Frames(1);
                    engine |= Count(sounds, "activeEngines") > 0;
                    gun |= Count(sounds, "activeCues") > 0;
                }
                KeysDown.Clear();
                Assert.True(engine);
                Assert.True(gun);

                // A total game time of one hour is passed to the interjection, which then plays.
                sounds.PlayInterjectGlobal(InterjectTypes.wave, new GameTime(TimeSpan.FromHours(1), TimeSpan.Zero));
                Assert.True((bool)Field<object>(sounds, "interjectPlaying"));
            }
        }

        [Fact]
        public void SoundPoolsCooldownsVolumesAndMusicSwitch()
        {
            using (var game = new GameDriver())
            {
                SoundControl sounds = (SoundControl)game.Service<ISoundInterface>();
                game.ToMainMenu();

                // Twenty effects and clicks sound at once; more are dropped. Out of a mission
                // effects are stopped and given back to the pool.
                game.FramesUntil(5000, () => Count(sounds, "activeMenuCues") == 0);
                // Twenty-five requests are made, but only twenty cues play and the rest are
                // dropped.
                for (int i = 0; i < 25; i++)
                    sounds.PlayEffect(SoundEffectTypes.gun_s, Vector2.Zero, new float[4], null);
                Assert.Equal(20, Count(sounds, "activeCues"));
                // Outside a mission, two frames stop all twenty cues and return them to the
                // inactive pool.
                game.Frames(2);
                Assert.Equal(0, Count(sounds, "activeCues"));
                Assert.Equal(20, Count(sounds, "inactiveCues"));

                // One interjection at a time, and each type waits for its own cooldown.
                GameTime hour = new GameTime(TimeSpan.FromHours(1), TimeSpan.Zero);
                sounds.PlayInterjectGlobal(InterjectTypes.wave, hour);
                Cue2D interject = (Cue2D)Field<object>(sounds, "interject");
                Cue wave = interject.Cue;
                // Kill is refused while wave plays, so the interjection still holds wave's cue.
                sounds.PlayInterjectGlobal(InterjectTypes.kill, hour);
                Assert.Same(wave, interject.Cue);
                game.FramesUntil(5000, () => !(bool)Field<object>(sounds, "interjectPlaying"));
                Assert.False((bool)Field<object>(sounds, "interjectPlaying"));
                GameTime later = new GameTime(TimeSpan.FromHours(1) + TimeSpan.FromSeconds(1), TimeSpan.Zero);
                // One second later, wave is still within its own cooldown and stays silent, while
                // kill, never played, starts on a new cue.
                sounds.PlayInterjectGlobal(InterjectTypes.wave, later);
                Assert.False((bool)Field<object>(sounds, "interjectPlaying"));
                sounds.PlayInterjectGlobal(InterjectTypes.kill, later);
                Assert.True((bool)Field<object>(sounds, "interjectPlaying"));
                Assert.NotSame(wave, interject.Cue);

                // Volumes stay within 0..1.
                sounds.ChangeMusicVolume(1.3f);
                Assert.Equal(1f, sounds.GetMusicVolume());
                Assert.Equal(0.4f, MediaPlayer.Volume, 3);
                sounds.ChangeSeVolume(-0.2f);
                Assert.Equal(0f, sounds.GetSeVolume());

                // With music off a song asked for is kept and starts when music is back on.
                sounds.MusicOnOff(false);
                sounds.PlayMusic(MusicTypes.game);
                Assert.Equal(MediaState.Stopped, MediaPlayer.State);
                sounds.MusicOnOff(true);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.Equal("Gameplay music", MediaPlayer.Queue.ActiveSong.Name);
            }
        }
    }
}
