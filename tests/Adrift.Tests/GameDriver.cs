using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace adrift.Tests
{
    /// <summary>
    /// Runs the real game a frame at a time, as Program does, and presses controller one's keys
    /// through MonoGame's own keyboard state (the keys that stand in for the gamepad).
    /// </summary>
    public sealed class GameDriver : IDisposable
    {
        public readonly Game1 Game;

        public GameDriver()
        {
            Game = new Game1();
            Frames(2);
        }

        public void Dispose()
        {
            Game.Dispose();
            // Disposing a Game closes OpenAL but leaves MonoGame's sound system marked as started
            // and its pooled instances on the closed device, so the next Game in this process
            // would play no sound: mark it unstarted and empty the pool.
            Assembly mg = typeof(Game1).BaseType.Assembly;
            Type effect = mg.GetType("Microsoft.Xna.Framework.Audio.SoundEffect");
            FieldInfo state = effect.GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
            state.SetValue(null, Enum.ToObject(state.FieldType, 0));
            Type pool = mg.GetType("Microsoft.Xna.Framework.Audio.SoundEffectInstancePool");
            foreach (string list in new[] { "_playingInstances", "_pooledInstances" })
                ((System.Collections.IList)pool.GetField(list, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Game.RunOneFrame();
        }

        /// <summary>
        /// The keys that MonoGame's keyboard state holds down now.
        /// </summary>
        public static List<Keys> KeysDown
        {
            get
            {
                return (List<Keys>)typeof(Keyboard)
                    .GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            }
        }

        /// <summary>
        /// A field of the game's own, public or not.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
                .GetValue(owner);
        }

        /// <summary>
        /// Holds the keys down for one frame, then lets them go for another.
        /// </summary>
        public void Press(params Keys[] keys)
        {
            Hold(1, keys);
        }

        /// <summary>
        /// Holds the keys down for the given number of frames, then lets them go for another.
        /// </summary>
        public void Hold(int frames, params Keys[] keys)
        {
            KeysDown.AddRange(keys);
            Frames(frames);
            foreach (Keys key in keys)
                KeysDown.Remove(key);
            Frames(1);
        }

        /// <summary>
        /// Game time in milliseconds, as the last frame handed it to the game's components.
        /// </summary>
        public float Now()
        {
            return (float)((GameTime)typeof(Game1).BaseType.GetField("_gameTime", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(Game)).TotalGameTime.TotalMilliseconds;
        }

        /// <summary>
        /// Runs frames until the condition holds or that many milliseconds of game time have passed.
        /// </summary>
        public void FramesUntil(float milliseconds, Func<bool> until)
        {
            float end = Now() + milliseconds;
            while (Now() <= end && !until())
                Frames(1);
        }

        /// <summary>
        /// Holds the key until the condition holds or that many milliseconds of game time have
        /// passed, then lets it go for a frame; returns the condition.
        /// </summary>
        public bool Hold(Keys key, float milliseconds, Func<bool> until)
        {
            KeysDown.Add(key);
            try { FramesUntil(milliseconds, until); }
            finally { KeysDown.Remove(key); }
            Frames(1);
            return until();
        }

        public T Service<T>()
        {
            return (T)Game.Services.GetService(typeof(T));
        }

        public MenuManager Menu { get { return (MenuManager)Service<IMenuInterface>(); } }

        /// <summary>
        /// The screen that the menus show now.
        /// </summary>
        public MenuScreen Screen
        {
            get
            {
                return ((Stack<MenuScreen>)typeof(MenuManager)
                    .GetField("activeScreens", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(Menu)).Peek();
            }
        }

        /// <summary>
        /// Controller two plugged in on a screen that players join: its A was answered with the
        /// sign-in guide, which closed with nobody signed in; the join that the press raised is
        /// retried for three frames. Returns controller two's user.
        /// </summary>
        public User JoinPadTwoAfterCancelledSignIn(MenuScreen screen)
        {
            User two = Service<IUserInterface>().GetUsers()[1];
            two.active = true;
            Field<SignedInGamer[]>(Gamer.SignedInGamers, "gamers")[(int)two.controller] = null;
            Field<bool[]>(screen, "playerWantsIn")[0] = true;
            Frames(3);
            return two;
        }

        /// <summary>
        /// From the start through both splash screens and press start to the main menu.
        /// </summary>
        public void ToMainMenu()
        {
            Press(Keys.Enter);
            Frames(2);
            Press(Keys.Enter);
            Frames(2);
        }
    }
}
