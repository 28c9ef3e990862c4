/*
 * Shows a waiting screen for a controller to come back. When the screen is shown, AdditionalOnShow
 * asks the menu which local user to wait for. Every unblocked update then checks that user and
 * removes the screen once they are active again. It draws only its own stone and text, and B does
 * nothing, so the screen can only close when that user returns.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;

namespace adrift
{
    public class ReconnectScreen : MenuScreen
    {
        
        Texture2D moreStone;
        Vector2 moreStoneSize;
        Vector2 moreStoneLocation;
        Texture2D reconnectText;
        Vector2 reconnectTextSize;
        Vector2 reconnectTextLocation;

        /// <summary>
        /// Index into localUsers of the user being waited for; set fresh each time the screen is
        /// shown.
        /// </summary>
        int reconnectWaitForUserIndex = 0;

        public ReconnectScreen()
        {
        }

        public override void Initialize()
        {
            stoneLocation.X = 406;
            // The default stone and header positions are far off screen, and default drawing is
            // turned off below, so only the stone drawn in AdditionalDraw is visible.
            stoneLocation.Y = -1500;

            headLocation.X = -500;
            headLocation.Y = -500;

            // B is disabled, so this screen cannot be dismissed by backing out.
            onB = ActionType.nothing;

            defaultDraw = false;
        }

        public override void AdditionalLoad(Game game)
        {
            moreStone = menu.LoadImage("screens\\m_stone_240");
            moreStoneSize = new Vector2(moreStone.Width, moreStone.Height) * conversionRate;
            moreStoneLocation = new Vector2(406, 270) * conversionRate;
            reconnectText = menu.LoadImage("screens\\b_reconnect");
            reconnectTextSize = new Vector2(reconnectText.Width, reconnectText.Height) * conversionRate;
            reconnectTextLocation = new Vector2(500, 370) * conversionRate;
            //wishing
            currentWordImage = 0;
            wordImageLocation[0] = new Vector2(125, 130);
        }

        public override void AdditionalDraw()
        {
            draw2d.DrawImage(moreStone, moreStoneLocation, moreStoneSize);
            draw2d.DrawImage(reconnectText, reconnectTextLocation, reconnectTextSize);
        }

        public override void AdditionalOnWaterDraw()
        {

        }

        public override void AdditionalUpdate(GameTime gameTime)
        {
            if (Guide.IsVisible) return;

            // Removes itself from the top of the menu stack as soon as the awaited user is active
            // again; nothing happens while the Guide is visible.
            if (localUsers[reconnectWaitForUserIndex].active)
                menu.RemoveTopScreen();
        }

        public override void AdditionalOnShow(GameTime gameTime)
        {
            // Read on every show, so each appearance can wait on a different user.
            reconnectWaitForUserIndex = menu.GetWaitForUserIndex();
        }

    }
}
