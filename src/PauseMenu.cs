/*
 * Shows the pause screen over a running mission: a stone panel with five buttons, a controls
 * picture and a scrolling how-to-play column. Initialize fixes the button order. AdditionalDraw
 * and AdditionalUpdate act on the selected index (0 resume, 1 restart, 2 exit mission, 3 controls,
 * 4 how to play), not on the buttons' own actions. AdditionalLoad must run before drawing, since
 * it loads the images and computes the column layout and scroll bounds. Resume and restart are put
 * off through two flags until the next update, while exit mission acts at once.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace adrift {
    public class PauseMenu : MenuScreen {
        /// <summary>
        /// Highest index into the how-to-play arrays, which hold htpImageCount + 1 = 8 images.
        /// </summary>
        const int htpImageCount = 7;
        /// <summary>
        /// Scroll rate per second; AdditionalUpdate multiplies it by elapsed milliseconds / 1000.
        /// </summary>
        const float htpScrollSpeed = 50f;

        private Texture2D moreStone;
        private Vector2 moreStoneSize;

        private Texture2D[] htpImage;
        private Vector2[] htpSize;
        private Vector2[] htpLocation;
        private Vector2 htpCurrentOffset;
        private float htpMaxOffset;
        private float htpMinOffset;
        /// <summary>
        /// Gap between stacked images, scaled in place by conversionRate.Y in AdditionalLoad, so
        /// each call of that method scales it again.
        /// </summary>
        private float htpDistance = 40f;
        /// <summary>
        /// Auto-scroll sign, +1 or -1, flipped at each scroll bound so the column moves back and
        /// forth.
        /// </summary>
        private float htpDirection = 1f;

        private Texture2D controlsImage;
        private Vector2 controlsImageSize;
        private Vector2 controlsImageLocation;

        /// <summary>
        /// Set by an A press and consumed on the next AdditionalUpdate, so the action runs one
        /// update after the press.
        /// </summary>
        private bool skipUpdateContinue = false;
        private bool skipUpdateRestart = false;

        public PauseMenu() {

        }

        public override void Initialize() {
            onB = ActionType.goBackToGame;

            stoneLocation = new Vector2(170, 240f);
            headLocation = new Vector2(369, 500f);
            defaultDraw = false;

            // Every button carries ActionType.nothing; its list position is the index that
            // AdditionalUpdate and AdditionalDraw test. Offsets step down by 45, from 240 to 60.
            controls.Add(new Button("screens\\b_resume", stoneLocation, new Vector2(50f, 240f), ActionType.nothing, 0));
            controls.Add(new Button("screens\\b_restart", stoneLocation, new Vector2(50f, 195), ActionType.nothing, 0));
            controls.Add(new Button("screens\\b_exit_mission", stoneLocation, new Vector2(50f, 150), ActionType.nothing, 0));
            controls.Add(new Button("screens\\b_controls", stoneLocation, new Vector2(50f, 105), ActionType.nothing, 0));
            controls.Add(new Button("screens\\b_how_to_play", stoneLocation, new Vector2(50f, 60), ActionType.nothing, 0));
        }

        public override void AdditionalLoad(Game game) {
            moreStone = menu.LoadImage("screens\\m_stone_240");
            moreStoneSize = new Vector2(moreStone.Width, moreStone.Height) * conversionRate;
            // Height is fixed at 320 before scaling, replacing the texture height taken on the
            // line above.
            moreStoneSize = new Vector2(moreStone.Width, 320f) * conversionRate;

            htpDistance *= conversionRate.Y;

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

            // Image 0 sits at (660, 0) scaled; each later one moves up by its own height plus the
            // gap. For example, with a 100-high image and a 40 gap, image 1 lands at Y -140.
            for (int i = 0; i <= htpImageCount; ++i) {
                htpSize[i] = new Vector2(htpImage[i].Width, htpImage[i].Height) * conversionRate;
                if (i == 0) {
                    htpLocation[0] = new Vector2(660f, 0f) * conversionRate;
                } else {
                    htpLocation[i] = htpLocation[i - 1] - new Vector2(0f, htpSize[i].Y + htpDistance);
                }
            }

            // At the max offset the last image ends up at Y = 2 * htpDistance; at the min offset
            // image 0's top is 720 minus its height minus two gaps.
            htpMaxOffset = Math.Abs(htpLocation[htpImageCount].Y) + htpDistance * 2f;
            htpMinOffset = 720f - (htpSize[0].Y + htpDistance * 2f);
            // Scrolling starts at the min bound, and AdditionalOnShow does not reset it.
            htpCurrentOffset = new Vector2(0f, htpMinOffset);

            // Controls screen
            controlsImage = menu.LoadImage("screens\\m_controls");
            controlsImageSize = new Vector2(controlsImage.Width, controlsImage.Height) * conversionRate;
            controlsImageLocation = new Vector2(650f, 105f) * conversionRate;
        }

        public override void AdditionalDraw() {
            draw2d.DrawImage(moreStone, stoneLocation, moreStoneSize, fadeInAlpha);

            for (int buttonIndex = 0; buttonIndex < controls.Count; ++buttonIndex) {
                if (buttonIndex == currentControl) {
                    draw2d.DrawImage(selection, controls[buttonIndex].location + selectionLocationOffset, selectionSize, MenuScreen.selectionFade * fadeInAlpha);
                }

                controls[buttonIndex].Draw(draw2d, fadeInAlpha);
            }
            draw2d.DrawImage(selectBack, selectBackLocation, selectBackSize, fadeInAlpha);

            // Index 4 shows the how-to-play column, moved by the current scroll offset.
            if (currentControl == 4) {
                for (int i = 0; i <= htpImageCount; ++i) {
                    draw2d.DrawImage(htpImage[i], htpLocation[i] + htpCurrentOffset, htpSize[i]);
                }
            }

            if (currentControl == 3) {
                draw2d.DrawImage(controlsImage, controlsImageLocation, controlsImageSize);
            }
        }

        public override void AdditionalOnWaterDraw() {

        }

        public override void AdditionalUpdate(GameTime gameTime) {
            // Input is ignored while the system guide overlay is visible.
            if (Guide.IsVisible)
                return;

            // The flags are checked before input, so a press in one update runs its action in the
            // next.
            if (skipUpdateRestart)
            {
                skipUpdateRestart = false;
                menu.ExecuteAction(ActionType.restartMission);
                menu.RemoveTopScreen();
            }

            if (skipUpdateContinue)
            {
                System.GC.Collect();
                skipUpdateContinue = false;
                menu.ExecuteAction(ActionType.goBackToGame);
            }

            if (currentControl == 0 && localUsers[0].PressedA())
            {
                skipUpdateContinue = true;
            }

            if (currentControl == 1 && localUsers[0].PressedA()) {
                skipUpdateRestart = true;
            }

            // Exit mission acts at once: it leaves the menu, ends the mission with winningSide -1
            // and switches to menu music.
            if (currentControl == 2 && localUsers[0].PressedA()) {
                menu.ExecuteAction(ActionType.goToPreviousMenu);
                Mission last = menu.GetMission();
                last.winningSide = -1;
                menu.MissionEnd(last);
                sounds.PlayMusic(MusicTypes.menu);
            }

            if (currentControl == 4) {
                // Distance for this update is 50 per second times elapsed time, so 16.7 ms gives
                // about 0.83.
                float push = (float)(htpScrollSpeed * gameTime.ElapsedGameTime.TotalMilliseconds / 1000);

                // Stick Y beyond ±0.5 scrolls at double speed in that direction; otherwise the
                // column auto-scrolls along htpDirection.
                Vector2 direction = localUsers[0].GetRightStick();
                if (direction.Y > 0.5f) {
                    push *= 2f;
                } else if (direction.Y < -0.5f) {
                    push *= -2f;
                } else {
                    push *= htpDirection;
                }

                htpCurrentOffset.Y += push;
                // Clamping at either bound reverses the auto-scroll direction.
                if (htpCurrentOffset.Y > htpMaxOffset) {
                    htpCurrentOffset.Y = htpMaxOffset;
                    htpDirection = -1f;
                }
                if (htpCurrentOffset.Y < htpMinOffset) {
                    htpCurrentOffset.Y = htpMinOffset;
                    htpDirection = 1f;
                }
            }
        }

        public override void AdditionalOnShow(GameTime gameTime) {
            // Each showing starts with Resume selected.
            currentControl = 0;
        }
    }
}
