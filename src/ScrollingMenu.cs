/*
 * Moves a screen's vertical offset, position.Y, back up toward zero. It moves when the player
 * holds the left stick down past -0.5, or by itself once a one-second pause after the screen was
 * shown has passed. Both scroll speeds are per update step and are scaled by conversionRate.Y when
 * content loads. AdditionalOnShow records the show time that the pause is measured from.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;

namespace adrift
{        
    public class ScrollingMenu : MenuScreen
    {
        static float scrollPauseInMillisec = 1000.0f; //1 second
        static float autoScrollSpeed = 0.1f; //pixels a milisec
        static float userScrollSpeed = 1.0f; //pixels a milisec

        float showTime;
        Vector2 position;

        public ScrollingMenu(string ImageFileName) : base()
        {
            position = Vector2.Zero;
        }

        public override void Initialize()
        {
            onB = ActionType.goToPreviousMenu;
            defaultDraw = false;
            showTime = 0.0f;
        }

        public override void AdditionalLoad(Game game)
        {
            position.Y = 0.0f;

            // The speeds are set from their base rates, so loading again does not scale them twice.
            autoScrollSpeed = 0.1f * conversionRate.Y;
            userScrollSpeed = 1.0f * conversionRate.Y;
        }

        public override void AdditionalDraw()
        {
        }

        public override void AdditionalOnWaterDraw()
        {
        }

        public override void AdditionalUpdate(GameTime gameTime)
        {
            // Ignores stick input while the system Guide overlay is open.
            if (Guide.IsVisible)
                return;
            Vector2 dir = localUsers[0].GetLeftStick();
            if (dir.Y > 0.5f)
            {
            }
            else if (dir.Y < -0.5f)
            {
                // Math.Min stops the offset exactly at zero. For example, at -0.05 with a speed of
                // 0.1, it adds 0.05 and lands on 0.
                if (position.Y < 0.0f)
                    position.Y += Math.Min(userScrollSpeed, -position.Y);
            }
            else
                if (gameTime.TotalGameTime.TotalMilliseconds > showTime + scrollPauseInMillisec)
                    if (position.Y < 0.0f)
                        position.Y += Math.Min(autoScrollSpeed,-position.Y);
        }

        public override void AdditionalOnShow(GameTime gameTime)
        {
            showTime = (float)gameTime.TotalGameTime.TotalMilliseconds;
        }
    }
}
