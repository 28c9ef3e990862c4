using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace adrift
{
    /// <summary>
    /// One local player on one controller: its input this frame and the last, its place in the
    /// running mission and the statistics the end-of-mission screen shows.
    /// </summary>
    public class User
    {
        // A stick pushed past this counts as one menu step or one trigger press.
        const float pressThreshold = 0.5f;
        // How long AlertUser rumbles the controller.
        const double alertMillisec = 250.0;

        public PlayerIndex controller;
        public bool active;
        public bool playing;
        public SignedInGamer profile;

        // Index of the boat this user steers in its group, -1 for none.
        public int vessel = -1;
        // Side of the group this user controls, -1 for none.
        public int side = -1;
        public bool groupAlive;

        public int kills;
        public int deaths;
        public float damageInflicted;
        public int bulletsShot;
        public int bulletsHit;
        public int money;
        public int captures;

        public bool displayHelp;
        public float displayHelpStart;
        public float displayHelpAlpha;

        public HudZoomLevel mapZoom = HudZoomLevel.zoom1;

        // False while the mission forbids giving orders to the group; the D-pad then reads as up.
        public bool canGiveOrders = true;

        // Whether the controller was connected at the last update, so changes can be told apart.
        public bool connected;

        GamePadState current;
        GamePadState previous;
        double alertEnd = -1;

        public User(PlayerIndex Controller)
        {
            controller = Controller;
        }

        /// <summary>
        /// Takes this frame's controller state; the previous one is kept to find the frame in
        /// which a button goes down. Also ends a rumble whose time is up.
        /// </summary>
        public void UpdateInput(GamePadState State, GameTime gameTime)
        {
            previous = current;
            current = State;

            if (alertEnd >= 0 && gameTime.TotalGameTime.TotalMilliseconds > alertEnd)
                StopAlert();
        }

        /// <summary>
        /// Clears what one mission counted for this user.
        /// </summary>
        public void ResetStats()
        {
            kills = 0;
            deaths = 0;
            damageInflicted = 0;
            bulletsShot = 0;
            bulletsHit = 0;
            money = 0;
            captures = 0;
            side = -1;
            displayHelp = false;
        }

        /// <summary>
        /// Steps the map to the next zoom level: zoom1, zoom2, no hud, then zoom1 again.
        /// </summary>
        public void ChangeMapZoom()
        {
            mapZoom = (HudZoomLevel)(((int)mapZoom + 1) % 3);
        }

        /// <summary>
        /// A short rumble, for a special weapon that hit this user's boat.
        /// </summary>
        public void AlertUser(GameTime gameTime)
        {
            GamePad.SetVibration(controller, 0.5f, 0.5f);
            alertEnd = gameTime.TotalGameTime.TotalMilliseconds + alertMillisec;
        }

        public void StopAlert()
        {
            if (alertEnd < 0) return;
            GamePad.SetVibration(controller, 0f, 0f);
            alertEnd = -1;
        }

        #region input

        public Vector2 GetLeftStick() { return current.ThumbSticks.Left; }
        public Vector2 GetRightStick() { return current.ThumbSticks.Right; }

        public bool HoldsB() { return current.IsButtonDown(Buttons.B); }

        public bool PressedA() { return Pressed(Buttons.A); }
        public bool PressedB() { return Pressed(Buttons.B); }
        public bool PressedX() { return Pressed(Buttons.X); }
        public bool PressedY() { return Pressed(Buttons.Y); }
        public bool PressedStart() { return Pressed(Buttons.Start); }
        public bool PressedBack() { return Pressed(Buttons.Back); }
        public bool PressedLeftBumper() { return Pressed(Buttons.LeftShoulder); }
        public bool PressedRightBumper() { return Pressed(Buttons.RightShoulder); }

        public bool PressedLeftTrigger()
        {
            return current.Triggers.Left > pressThreshold && !(previous.Triggers.Left > pressThreshold);
        }

        public bool PressedRightTrigger()
        {
            return current.Triggers.Right > pressThreshold && !(previous.Triggers.Right > pressThreshold);
        }

        // Menus step once per press of the D-pad or once per push of the left stick past the
        // threshold; holding either does not repeat.
        public bool PressedMenuUp() { return MenuUp(current) && !MenuUp(previous); }
        public bool PressedMenuDown() { return MenuDown(current) && !MenuDown(previous); }
        public bool PressedMenuLeft() { return MenuLeft(current) && !MenuLeft(previous); }
        public bool PressedMenuRight() { return MenuRight(current) && !MenuRight(previous); }

        // The D-pad alone gives the group its orders.
        public bool PressedDigitalUp() { return canGiveOrders && Pressed(Buttons.DPadUp); }
        public bool PressedDigitalDown() { return canGiveOrders && Pressed(Buttons.DPadDown); }
        public bool PressedDigitalLeft() { return canGiveOrders && Pressed(Buttons.DPadLeft); }
        public bool PressedDigitalRight() { return canGiveOrders && Pressed(Buttons.DPadRight); }

        bool Pressed(Buttons button)
        {
            return current.IsButtonDown(button) && previous.IsButtonUp(button);
        }

        static bool MenuUp(GamePadState s)
        {
            return s.DPad.Up == ButtonState.Pressed || s.ThumbSticks.Left.Y > pressThreshold;
        }

        static bool MenuDown(GamePadState s)
        {
            return s.DPad.Down == ButtonState.Pressed || s.ThumbSticks.Left.Y < -pressThreshold;
        }

        static bool MenuLeft(GamePadState s)
        {
            return s.DPad.Left == ButtonState.Pressed || s.ThumbSticks.Left.X < -pressThreshold;
        }

        static bool MenuRight(GamePadState s)
        {
            return s.DPad.Right == ButtonState.Pressed || s.ThumbSticks.Left.X > pressThreshold;
        }

        #endregion
    }
}
