/*
 * Shows a settings screen with six stacked buttons: music on/off, music volume, sound-effect
 * volume, a controls picture, a how-to-play column and a credits column. Initialize builds the
 * buttons and AdditionalLoad loads the textures and lays out the panels. AdditionalUpdate and
 * AdditionalDraw both branch on the selected button index (currentControl), so the order of the
 * buttons and the index tests must stay in step. Volumes are held by sounds; the screen copies
 * them into musicVol and seVol only so it can draw them. While their button is selected, the
 * how-to-play and credits columns scroll back and forth between two computed offsets.
 */
using System;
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
    public class OptionsMenu: MenuScreen
    {
        /// <summary>
        /// Amount added to or taken from a volume on each left or right press.
        /// </summary>
        private const float volChange = 0.1f;
        /// <summary>
        /// Used as the last index, not as a length: the how-to-play arrays hold htpImageCount + 1 =
        /// 8 images, indexed 0 to 7.
        /// </summary>
        private const int htpImageCount = 7;
        /// <summary>
        /// Gap between stacked images in the how-to-play and credits columns, in design units until
        /// AdditionalLoad scales it by conversionRate.Y.
        /// </summary>
        private float htpDistance = 40f;
        /// <summary>
        /// Automatic scroll speed in units per second. Initialize also uses it as the X offset of
        /// every button.
        /// </summary>
        private const float htpScrollSpeed = 50f;

        Texture2D circle;
        Vector2 circleSize;
        Vector2 musicCircleLocation;
        Vector2 seCircleLocation;
        Texture2D volStone;
        Vector2 volStoneSize;
        Vector2 musicVolStoneLocation;
        Vector2 seVolStoneLocation;
        /// <summary>
        /// Offset added to the music or sound-effect button's location to place the volume stone
        /// beside it.
        /// </summary>
        Vector2 volStoneRelativeLocation;
        Vector2 circleRelativeLocation;

        Texture2D mStop;
        Texture2D mPlay;

        /// <summary>
        /// Copies of the volumes read from sounds; AdditionalDraw uses them to fill the volume
        /// circles.
        /// </summary>
        float musicVol;
        float seVol;

        Texture2D[] htpImage;
        Vector2[] htpSize;
        Vector2[] htpLocation;
        /// <summary>
        /// Only Y changes; the same offset is added to every image so the whole column moves
        /// together.
        /// </summary>
        Vector2 htpCurrentOffset;
        float htpMaxOffset;
        float htpMinOffset;

        Texture2D[] credits;
        Vector2[] creditsSize;
        Vector2[] creditsLocation;
        Vector2 creditsCurrentOffset;
        float creditsMaxOffset;
        float creditsMinOffset;

        Texture2D controlsImage;
        Vector2 controlsImageSize;
        Vector2 controlsImageLocation;
        /// <summary>
        /// Either 1 or -1. Flipped when the offset hits a bound, so an untouched column bounces
        /// between its min and max offsets.
        /// </summary>
        float htpDirection = 1;
        float creditsDirection = 1;

        public OptionsMenu()
        {
            

        }

        public override void Initialize()
        {
            stoneLocation.X = 90;
            stoneLocation.Y = 70;

            headLocation.X = 60;
            headLocation.Y = 500;
            headFilename = "screens\\m_h_options";

            // List order sets the currentControl index: 0 music on/off, 1 music volume, 2
            // sound-effect volume, 3 controls, 4 how-to-play, 5 credits. X is htpScrollSpeed (50)
            // and Y steps by 65, from 360 down to 35. Every action is nothing because
            // AdditionalUpdate handles each button itself.
            controls.Add(new Button("screens\\b_music_stop", stoneLocation, new Vector2(htpScrollSpeed, 360), ActionType.nothing));
            controls.Add(new Button("screens\\b_music_volume", stoneLocation, new Vector2(htpScrollSpeed, 295), ActionType.nothing));
            controls.Add(new Button("screens\\b_se_volume", stoneLocation, new Vector2(htpScrollSpeed, 230), ActionType.nothing));
            controls.Add(new Button("screens\\b_controls", stoneLocation, new Vector2(htpScrollSpeed, 165), ActionType.nothing));
            controls.Add(new Button("screens\\b_how_to_play", stoneLocation, new Vector2(htpScrollSpeed, 100), ActionType.nothing));
            controls.Add(new Button("screens\\b_credits", stoneLocation, new Vector2(htpScrollSpeed, 035), ActionType.nothing));
            onB = ActionType.goToPreviousMenu;

            // The two volume buttons skip the menu click; AdditionalUpdate plays
            // sounds.PlayMenuEffect itself each time it changes a volume.
            controls[1].playMenuClick = false;
            controls[2].playMenuClick = false;
        }

        public override void AdditionalLoad(Game game)
        {
            circle = menu.LoadImage("particles\\textures\\progress2");
            circleSize = new Vector2(circle.Width, circle.Height) * conversionRate;
            // The circle is drawn at half the image size.
            circleSize *= 0.5f;

            volStone = menu.LoadImage("screens\\m_vol_stone");
            volStoneSize = new Vector2(volStone.Width, volStone.Height) * conversionRate;
            // The volume stone is drawn at 300 by 300 design units scaled by conversionRate,
            // whatever the texture's own size.
            volStoneSize = new Vector2(300, 300) * conversionRate;
            volStoneRelativeLocation = new Vector2(350, -127)*conversionRate;
            circleRelativeLocation = new Vector2(436, -41) * conversionRate;

            mStop = menu.LoadImage("screens\\b_music_stop");
            mPlay = menu.LoadImage("screens\\b_music_play");

            // Scaled once here so both column layouts and their offset bounds work in screen
            // units.
            htpDistance *= conversionRate.Y;

            // Eight entries each, matching the loop below that runs from 0 to htpImageCount
            // inclusive.
            htpImage = new Texture2D[htpImageCount + 1];
            htpSize = new Vector2[htpImageCount + 1];
            htpLocation = new Vector2[htpImageCount + 1];
            htpImage[0] = menu.LoadImage("screens\\htp_hud");
            htpImage[1] = menu.LoadImage("screens\\htp_help");
            htpImage[2] = menu.LoadImage("screens\\htp_fix");
            htpImage[3] = menu.LoadImage("screens\\htp_capture");
            htpImage[4] = menu.LoadImage("screens\\htp_dpad1");
            htpImage[5] = menu.LoadImage("screens\\htp_dpad2");
            htpImage[6] = menu.LoadImage("screens\\htp_dpad3");
            htpImage[7] = menu.LoadImage("screens\\htp_tube");
            // Image 0 is anchored at (660, 0) scaled. Each later image is placed below the one
            // before it by its own height plus the gap. For example, with conversionRate (1,1) and
            // a 200-tall image 1, htpLocation[1].Y = 0 - (200 + 40) = -240.
            for (int i = 0; i <= htpImageCount; i++)
            {
                htpSize[i] = new Vector2(htpImage[i].Width, htpImage[i].Height) * conversionRate;
                if (i == 0)
                    htpLocation[0] = new Vector2(660, 0) * conversionRate;
                else
                    htpLocation[i] = htpLocation[i - 1] - new Vector2(0, htpSize[i].Y + htpDistance);
            }
            // The column can scroll until the last image's negative Y is cancelled plus two gaps.
            // The lower bound is 720 minus the first image's height and two gaps; for a 300-tall
            // first image at rate 1 that is 720 - 380 = 340. Scrolling starts at that lower bound.
            htpMaxOffset = Math.Abs(htpLocation[htpImageCount].Y) + htpDistance * 2f;
            htpMinOffset = 720f - (htpSize[0].Y + htpDistance * 2f);
            htpCurrentOffset = new Vector2(0, htpMinOffset);

            // Same layout as how-to-play, but with a fixed count of five credit images and the
            // same htpDistance gap.
            credits = new Texture2D[5];
            creditsLocation = new Vector2[5];
            creditsSize = new Vector2[5];
            credits[0] = menu.LoadImage("screens\\m_credits1");
            credits[1] = menu.LoadImage("screens\\m_credits2");
            credits[2] = menu.LoadImage("screens\\m_credits3");
            credits[3] = menu.LoadImage("screens\\m_credits4");
            credits[4] = menu.LoadImage("screens\\m_credits5");
            for (int i = 0; i < 5; i++)
            {
                creditsSize[i] = new Vector2(credits[i].Width, credits[i].Height) * conversionRate;
                if (i == 0)
                    creditsLocation[0] = new Vector2(660, 0) * conversionRate;
                else
                    creditsLocation[i] = creditsLocation[i - 1] - new Vector2(0, creditsSize[i].Y + htpDistance);
            }
            // Bounds come from the last credit image (index 4) and the first one, as for
            // how-to-play, and the credits also start at the lower bound.
            creditsMaxOffset = Math.Abs(creditsLocation[4].Y) + htpDistance * 2f;
            creditsMinOffset = 720f - (creditsSize[0].Y + htpDistance * 2f);
            creditsCurrentOffset = new Vector2(0, creditsMinOffset);

            controlsImage = menu.LoadImage("screens\\m_controls");
            controlsImageSize = new Vector2(controlsImage.Width, controlsImage.Height) * conversionRate;
            controlsImageLocation = new Vector2(650, 105)*conversionRate;

            //wishing
            currentWordImage = 3;
            // Unlike the other positions here, this location is not scaled by conversionRate.
            wordImageLocation[3] = new Vector2(160, 120);
        }

        public override void AdditionalUpdate(GameTime gameTime)
        {
            #region music
            // Runs before the Guide check, so the icon keeps tracking the music state while the
            // Guide is open: the stop image while music plays, the play image while it is off.
            bool musicOn = sounds.GetMusicOnOff();
            if (musicOn)
                controls[0].image = mStop;
            else
                controls[0].image = mPlay;
            #endregion

            #region htp
            // Scrolling also runs before the Guide check. The base step is htpScrollSpeed times
            // elapsed seconds; a 16.67 ms frame gives about 0.83 units. Right stick Y above 0.5
            // doubles the step forward and below -0.5 doubles it backward, without changing
            // htpDirection. Otherwise the step follows htpDirection.
            if (currentControl == 4)
            {
                float changeAmount = htpScrollSpeed * (float)gameTime.ElapsedGameTime.TotalMilliseconds / 1000f;
                Vector2 direction = localUsers[0].GetRightStick();
                if (direction.Y > 0.5f)
                    changeAmount *= 2f;
                else if (direction.Y < -0.5f)
                    changeAmount *= -2f;
                else
                    changeAmount *= htpDirection;
                htpCurrentOffset.Y += changeAmount;
                // Both bounds are checked after the move, so the offset is clamped to the exact
                // bound and the direction points back into range.
                if (htpCurrentOffset.Y > htpMaxOffset)
                {
                    htpCurrentOffset.Y = htpMaxOffset;
                    htpDirection = -1;
                }
                if (htpCurrentOffset.Y < htpMinOffset)
                {
                    htpCurrentOffset.Y = htpMinOffset;
                    htpDirection = 1;
                }
            }
            // Same scroll, clamp and bounce as how-to-play, using the credits bounds and
            // creditsDirection.
            if (currentControl == 5)
            {
                float changeAmount = htpScrollSpeed * (float)gameTime.ElapsedGameTime.TotalMilliseconds / 1000f;
                Vector2 direction = localUsers[0].GetRightStick();
                if (direction.Y > 0.5f)
                    changeAmount *= 2f;
                else if (direction.Y < -0.5f)
                    changeAmount *= -2f;
                else
                    changeAmount *= creditsDirection;
                creditsCurrentOffset.Y += changeAmount;
                if (creditsCurrentOffset.Y > creditsMaxOffset)
                {
                    creditsCurrentOffset.Y = creditsMaxOffset;
                    creditsDirection = -1;
                }
                if (creditsCurrentOffset.Y < creditsMinOffset)
                {
                    creditsCurrentOffset.Y = creditsMinOffset;
                    creditsDirection = 1;
                }
            }
            #endregion

            // Inputs below are ignored while the Guide is showing, but the icon and scrolling
            // above keep updating.
            if (Guide.IsVisible) return;

            // Uses the state read at the top of this frame; the button icon shows the new state on
            // the next frame.
            if (currentControl == 0 && localUsers[0].PressedA())
                sounds.MusicOnOff(!musicOn);

            #region volmusic

            // Recomputed every frame from the buttons' current locations, so the stones and
            // circles follow the buttons.
            musicVolStoneLocation = controls[1].location + volStoneRelativeLocation;
            musicCircleLocation = controls[1].location + circleRelativeLocation;
            seVolStoneLocation = controls[2].location + volStoneRelativeLocation;
            seCircleLocation = controls[2].location + circleRelativeLocation;

            // Volumes are read again each frame, and each press sends the read value plus or minus
            // 0.1 to sounds; any limit on the range is left to sounds. If left and right are both
            // pressed in one frame, both calls run with the same old value, so the right press
            // wins.
            musicVol = sounds.GetMusicVolume();
            seVol = sounds.GetSeVolume();
            if (currentControl == 1 && localUsers[0].PressedMenuLeft())
            {
                sounds.ChangeMusicVolume(musicVol - volChange);
                sounds.PlayMenuEffect();
            }
            if (currentControl == 1 && localUsers[0].PressedMenuRight())
            {
                sounds.ChangeMusicVolume(musicVol + volChange);
                sounds.PlayMenuEffect();
            }
            if (currentControl == 2 && localUsers[0].PressedMenuLeft())
            {
                sounds.ChangeSeVolume(seVol - volChange);
                sounds.PlayMenuEffect();
            }
            if (currentControl == 2 && localUsers[0].PressedMenuRight())
            {
                sounds.ChangeSeVolume(seVol + volChange);
                sounds.PlayMenuEffect();
            }

            #endregion
        }
        /// <summary>
        /// Loads the volumes when the screen appears, so a draw before the first update still shows
        /// current values.
        /// </summary>
        public override void AdditionalOnShow(GameTime gameTime)
        {
            musicVol = sounds.GetMusicVolume();
            seVol = sounds.GetSeVolume();
        }

        /// <summary>
        /// Draws only the panel for the selected button; index 0 (music on/off) adds nothing beyond
        /// the default drawing.
        /// </summary>
        public override void AdditionalDraw()
        {
            if (currentControl == 1)
            {
                draw2d.DrawImage(volStone, musicVolStoneLocation, volStoneSize);
                draw2d.DrawVolumeCircle(circle, musicCircleLocation, circleSize, musicVol);
            }
            if (currentControl == 2)
            {
                draw2d.DrawImage(volStone, seVolStoneLocation, volStoneSize);
                draw2d.DrawVolumeCircle(circle, seCircleLocation, circleSize, seVol);
            }
            if(currentControl == 3)
            {
                draw2d.DrawImage(controlsImage, controlsImageLocation, controlsImageSize);
            }
            if (currentControl == 4)
            {
                // Each image is drawn at its laid-out location plus the shared scroll offset.
                for (int i = 0; i <= htpImageCount; i++)
                {
                    draw2d.DrawImage(htpImage[i], htpLocation[i] + htpCurrentOffset, htpSize[i]);
                }
            }
            if (currentControl == 5)
            {
                for (int i = 0; i < 5; i++)
                {
                    draw2d.DrawImage(credits[i], creditsLocation[i] + creditsCurrentOffset, creditsSize[i]);
                }
            }
            
        }

        /// <summary>
        /// Nothing is drawn for this screen in the water pass.
        /// </summary>
        public override void AdditionalOnWaterDraw()
        {

        }

    }
}
