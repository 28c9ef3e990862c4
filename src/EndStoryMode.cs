/*
 * Runs the end-of-story screen. Credits images scroll on one side while a money counter counts up
 * from zero to the player's total, and up to three trophies light as the counter passes fixed
 * thresholds; the end story audio starts once, after a pause. AdditionalLoad lays out the textures
 * once. AdditionalOnShow must run at each showing to reset the stage, start time, counter and
 * trophy alphas that AdditionalUpdate and AdditionalDraw read. Pressing A or B at any time stops
 * the audio and returns to the previous menu.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace adrift
{
    public class EndStoryMode : MenuScreen
    {
        /// <summary>
        /// Counter speed in money per millisecond: a 16.7 ms frame adds about 5000, so reaching
        /// synolin takes about 3.7 seconds.
        /// </summary>
        const float speed = 300.0f;
        /// <summary>
        /// The three trophy thresholds. Passing synolin lights trophy 2, zenvelio lights trophy 1,
        /// and norvira lights trophy 0.
        /// </summary>
        const float synolin = 1109278.0f;
        const float zenvelio = 825481.0f;
        const float norvira = 580347.0f;

        /// <summary>
        /// Minimum gap in milliseconds between coin sounds. At most one plays per frame, so frames
        /// longer than this play fewer sounds.
        /// </summary>
        const float coinSoundFreq = 50.0f;
        /// <summary>
        /// Delay after the screen is shown before both the story audio and the counter start.
        /// </summary>
        static float playStoryPauseInMillisec = 2000.0f;
        const float creditsScrollSpeed = 50.0f;
        float creditsSpacing = 40.0f;

        Texture2D trophy;
        Vector2 trophySize;
        Vector2[] trophyLocations;

        /// <summary>
        /// Per-trophy alpha: 0.3 while unearned and 1.0 once lit. It is multiplied by fadeInAlpha
        /// when drawn.
        /// </summary>
        float[] trophyAlpha;


        Texture2D stash;
        Vector2 stashSize;
        Vector2 stashLocation;
        Vector2 moneySize;
        Vector2 moneyLocation;
        Texture2D numberTexture;
        float displayTotal;
        float nextActionTime;

        /// <summary>
        /// 0 waits for the pause, 1 counts money, and 2 means the counter has reached the total,
        /// after which only the credits move.
        /// </summary>
        int stage;

        MissionProgress playersProgress;

        Texture2D[] credits;
        Vector2[] creditsSize;
        Vector2[] creditsLocation;
        Vector2 creditsCurrentOffset;
        float creditsMaxOffset;
        float creditsMinOffset;
        /// <summary>
        /// Automatic scroll direction for the credits, +1 or -1. It flips whenever the offset is
        /// clamped at either limit.
        /// </summary>
        float creditsDirection = 1.0f;

        float showTime;
        Boolean isPlaying;


        public EndStoryMode()
        {

        }
        public override void Initialize()
        {

            stoneLocation = new Vector2(90, 70);
            headLocation = new Vector2(60, 500);
            headFilename = @"screens\m_h_win";

            // B is handled in AdditionalUpdate together with A, and both leave through
            // goToPreviousMenu.
            onB = ActionType.nothing;

        }
        public override void AdditionalLoad(Game game)
        {

            stash = menu.LoadImage(@"screens\b_end_stash");
            stashSize = new Vector2(stash.Width, stash.Height) * conversionRate;
            stashLocation = new Vector2(50, 100) * conversionRate + stoneLocation;

            numberTexture = menu.LoadImage(@"screens\m_numbers");

            moneyLocation = new Vector2(237, 343) * conversionRate + stoneLocation;
            moneySize = new Vector2(20, 26) * conversionRate;

            trophyAlpha = new float[3];
            trophyAlpha[0] = 0.3f;
            trophyAlpha[1] = 0.3f;
            trophyAlpha[2] = 0.3f;

            trophyLocations = new Vector2[3];
            trophyLocations[0] = new Vector2(100, 270) * conversionRate + stoneLocation;
            trophyLocations[1] = new Vector2(180, 270) * conversionRate + stoneLocation;
            trophyLocations[2] = new Vector2(260, 270) * conversionRate + stoneLocation;
            trophy = menu.LoadImage(@"screens\m_eom_trophy");
            trophySize = new Vector2(trophy.Width, trophy.Height) * conversionRate;

            credits = new Texture2D[5];
            creditsLocation = new Vector2[5];
            creditsSize = new Vector2[5];
            credits[0] = menu.LoadImage(@"screens\m_credits1");
            credits[1] = menu.LoadImage(@"screens\m_credits2");
            credits[2] = menu.LoadImage(@"screens\m_credits3");
            credits[3] = menu.LoadImage(@"screens\m_credits4");
            credits[4] = menu.LoadImage(@"screens\m_credits5");
            for (int i = 0; i < 5; i++)
            {
                creditsSize[i] = new Vector2(credits[i].Width, credits[i].Height) * conversionRate;
                // Image 0 sits at the top of the column. Each later image is stacked above the
                // previous one, with its bottom creditsSpacing above that image's top, so
                // locations 1 to 4 have negative Y.
                if (i == 0)
                    creditsLocation[0] = new Vector2(660, 0) * conversionRate;
                else
                    creditsLocation[i] = creditsLocation[i - 1] - new Vector2(0, creditsSize[i].Y + creditsSpacing);

            }
            // Upper scroll limit: at this offset the last image's top sits creditsSpacing*2 below
            // the top edge of the screen.
            creditsMaxOffset = Math.Abs(creditsLocation[4].Y) + creditsSpacing * 2;
            // Lower scroll limit, chosen so the first image sits creditsSpacing*2 above the bottom of
            // the 720 screen.
            creditsMinOffset = 720 - (creditsSize[0].Y + creditsSpacing * 2);
            // Set only at load, so the scroll position carries over between showings.
            creditsCurrentOffset = new Vector2(0, creditsMinOffset);

            // Sets the location for slot 3 while currentWordImage is temporarily 3, then sets it back
            // to 1.
            currentWordImage = 3;
            wordImageLocation[3] = new Vector2(160, 120);
            currentWordImage = 1;

        }
        public override void AdditionalUpdate(GameTime gameTime)
        {
            // Scroll step for this frame at 50 units per second, for example 0.83 at 16.7 ms. The
            // right stick pushed past half doubles the step forward or backward; otherwise the
            // step follows creditsDirection.
            float adv = creditsScrollSpeed * (float)gameTime.ElapsedGameTime.TotalMilliseconds / 1000.0f;
            Vector2 rightStick = localUsers[0].GetRightStick();
            if (rightStick.Y > 0.5f)
                adv *= 2;
            else if (rightStick.Y < -0.5f)
                adv *= -2;
            else
                adv *= creditsDirection;

            creditsCurrentOffset.Y += adv;
            // Clamping at a limit also reverses the automatic direction, so with the stick
            // released the credits bounce between the two limits.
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

            float current = (float)gameTime.TotalGameTime.TotalMilliseconds;
            // isPlaying makes the story audio start only once per showing.
            if (current > showTime + playStoryPauseInMillisec && !isPlaying)
            {
                isPlaying = true;
                sounds.PlayMissionStory(16); // end
            }
            // Stops the story audio before returning to the previous menu; the stage switch below
            // still runs in this frame.
            if (localUsers[0].PressedA() || localUsers[0].PressedB())
            {
                sounds.StopMissionStory();
                sounds.PlayMenuEffect();
                menu.ExecuteAction(ActionType.goToPreviousMenu);
            }
            switch (stage)
            {
                case 0:
                    if (current > showTime + playStoryPauseInMillisec)
                        stage = 1;
                    break;
                case 1:
                    // nextActionTime starts at 0, so the first counting frame always plays a coin
                    // sound.
                    if (current > nextActionTime)
                    {
                        sounds.PlayCoinEffect();
                        nextActionTime = current + coinSoundFreq;
                    }
                    displayTotal += speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    // The counter is clamped to totalMoney, so only trophies whose threshold the
                    // real total exceeds can light. With a total of 900000, trophies 0 and 1 light
                    // and trophy 2 stays dim.
                    if (displayTotal > playersProgress.totalMoney)
                    {
                        displayTotal = playersProgress.totalMoney;
                        stage = 2;
                    }
                    if (displayTotal > synolin)
                        trophyAlpha[2] = 1.0f;
                    if (displayTotal > zenvelio)
                        trophyAlpha[1] = 1.0f;
                    if (displayTotal > norvira)
                        trophyAlpha[0] = 1.0f;
                    break;
                default:
                    break;
            }
        }
        public override void AdditionalOnShow(GameTime gameTime)
        {
            // Start time for the pause that gates stage 1 and the story audio.
            showTime = (float)gameTime.TotalGameTime.TotalMilliseconds;

            stage = 0;
            isPlaying = false;
            // Progress is fetched at each showing, so the counter targets the current total.
            playersProgress = menu.GetCurrentProgress();
            trophyAlpha[0] = 0.3f;
            trophyAlpha[1] = 0.3f;
            trophyAlpha[2] = 0.3f;
            nextActionTime = 0.0f;
            displayTotal = 0;
        }
        public override void AdditionalDraw()
        {
            // Credits draw at full opacity, while the stash, counter and trophies fade in with
            // fadeInAlpha.
            for (int i = 0; i < 5; i++)
                draw2d.DrawImage(credits[i], creditsLocation[i] + creditsCurrentOffset, creditsSize[i]);

            draw2d.DrawImage(stash, stashLocation, stashSize, fadeInAlpha);
            // Stage 1 adds to displayTotal, which every showing starts again from 0.
            draw2d.DrawMenuNumberWithComma((int)displayTotal, moneyLocation, moneySize, numberTexture, fadeInAlpha);

            for (int i = 0; i < 3; i++)
                draw2d.DrawImage(trophy, trophyLocations[i], trophySize, fadeInAlpha * trophyAlpha[i]);



        }
        public override void AdditionalOnWaterDraw()
        {

        }
    }
}
