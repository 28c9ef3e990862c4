// Keyboard map. There is no gamepad on these machines, so the keyboard stands in for controller
// one (a real gamepad on PlayerIndex.One is used instead while it is connected):
//   Arrow keys      left stick (steer; menu up/down/left/right)
//   W A S D         right stick (aim and shoot; scroll text)
//   I J K L         D-pad up/left/down/right (orders to the group)
//   Space           A
//   Escape          B (hold for help in a mission)
//   X               X
//   Y               Y
//   Enter           Start
//   Backspace       Back
//   Q / E           left / right bumper
//   Z / C           left / right trigger
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace adrift
{
    /// <summary>
    /// Holds the four local users and reads their controllers once a frame.
    /// </summary>
    public class UserControl : Microsoft.Xna.Framework.GameComponent, IUserInterface
    {
        List<User> users;

        bool userChange;
        bool isUpdating = true;

        public UserControl(Game game)
            : base(game)
        {
            game.Components.Add(this);
            game.Services.AddService(typeof(IUserInterface), this);

            users = new List<User>();
            users.Add(new User(PlayerIndex.One));
            users.Add(new User(PlayerIndex.Two));
            users.Add(new User(PlayerIndex.Three));
            users.Add(new User(PlayerIndex.Four));
        }

        public override void Update(GameTime gameTime)
        {
            // A controller joining or dropping is reported for this one frame only.
            userChange = false;
            for (int i = 0; i < 4; i++)
            {
                User user = users[i];
                GamePadState state = ReadController(user.controller);
                if (state.IsConnected != user.connected)
                {
                    user.connected = state.IsConnected;
                    user.active = state.IsConnected;
                    userChange = true;
                }
                // While updating is off (the object editor's edit mode) every user reads as
                // touching nothing.
                user.UpdateInput(isUpdating ? state : new GamePadState(), gameTime);
            }

            base.Update(gameTime);
        }

        static GamePadState ReadController(PlayerIndex index)
        {
            GamePadState state = GamePad.GetState(index);
            if (index != PlayerIndex.One || state.IsConnected)
                return state;

            KeyboardState k = Keyboard.GetState();
            Buttons buttons = 0;
            if (k.IsKeyDown(Keys.Space)) buttons |= Buttons.A;
            if (k.IsKeyDown(Keys.Escape)) buttons |= Buttons.B;
            if (k.IsKeyDown(Keys.X)) buttons |= Buttons.X;
            if (k.IsKeyDown(Keys.Y)) buttons |= Buttons.Y;
            if (k.IsKeyDown(Keys.Enter)) buttons |= Buttons.Start;
            if (k.IsKeyDown(Keys.Back)) buttons |= Buttons.Back;
            if (k.IsKeyDown(Keys.Q)) buttons |= Buttons.LeftShoulder;
            if (k.IsKeyDown(Keys.E)) buttons |= Buttons.RightShoulder;
            if (k.IsKeyDown(Keys.I)) buttons |= Buttons.DPadUp;
            if (k.IsKeyDown(Keys.K)) buttons |= Buttons.DPadDown;
            if (k.IsKeyDown(Keys.J)) buttons |= Buttons.DPadLeft;
            if (k.IsKeyDown(Keys.L)) buttons |= Buttons.DPadRight;

            // Stick Y is positive up, as on a gamepad.
            Vector2 left = Axis(k, Keys.Left, Keys.Right, Keys.Down, Keys.Up);
            Vector2 right = Axis(k, Keys.A, Keys.D, Keys.S, Keys.W);

            return new GamePadState(left, right,
                k.IsKeyDown(Keys.Z) ? 1f : 0f, k.IsKeyDown(Keys.C) ? 1f : 0f, buttons);
        }

        static Vector2 Axis(KeyboardState k, Keys left, Keys right, Keys down, Keys up)
        {
            Vector2 v = Vector2.Zero;
            if (k.IsKeyDown(left)) v.X -= 1f;
            if (k.IsKeyDown(right)) v.X += 1f;
            if (k.IsKeyDown(down)) v.Y -= 1f;
            if (k.IsKeyDown(up)) v.Y += 1f;
            return v;
        }

        //### INTERFACE

        /// <summary>
        /// True in the frame in which a player presses Start or A; that player's controller
        /// becomes user one (index 0), trading places with whoever held it.
        /// </summary>
        public bool FindUserOne()
        {
            for (int i = 0; i < 4; i++)
                if (users[i].PressedStart() || users[i].PressedA())
                {
                    User found = users[i];
                    users[i] = users[0];
                    users[0] = found;
                    return true;
                }
            return false;
        }

        public List<User> GetUsers() { return users; }

        /// <summary>
        /// A user takes part in the view when its controller is connected and it plays.
        /// </summary>
        public bool GetUserActiveStatus(int UserIndex)
        {
            return users[UserIndex].active && users[UserIndex].playing;
        }

        public int GetNoActiveLocalUsers()
        {
            int count = 0;
            for (int i = 0; i < 4; i++)
                if (GetUserActiveStatus(i))
                    count++;
            return count;
        }

        public bool GetUserChange() { return userChange; }

        /// <summary>
        /// Allows or forbids the D-pad orders to the group for every user.
        /// </summary>
        public void ResetCanGiveOrders(bool CanGiveOrders)
        {
            for (int i = 0; i < 4; i++)
                users[i].canGiveOrders = CanGiveOrders;
        }

        public void ChangeIsUpdating(bool IsUpdating)
        {
            isUpdating = IsUpdating;
        }

        /// <summary>
        /// Going to a menu stops any rumble still running from the mission.
        /// </summary>
        public void ChangeIsInMenu(bool IsInMenu)
        {
            if (IsInMenu)
                for (int i = 0; i < 4; i++)
                    users[i].StopAlert();
        }
    }
}
