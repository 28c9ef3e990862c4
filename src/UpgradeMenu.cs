/*
 * Runs the upgrade screen, where the player spends money on four stat levels, one row per button:
 * speed, shield, rate of fire and bullet damage. On show it fetches the current progress and turns
 * each stored multiplier back into a level from 0 to 10. Pressing A on a row calls ValueAdd, which
 * charges money and rewrites that multiplier in playersProgress. AdditionalDraw needs
 * playersProgress, which is set only in AdditionalOnShow, and AdditionalUpdate needs unlock, which
 * is created only in AdditionalLoad.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
    public class UpgradeMenu : MenuScreen
    {
        private static float playStoryPauseInMillisec = 1000f;
        private const float startValue = 1f;
        /// <summary>
        /// Each Max is the gain at level 10 in multiplier = 1 + level / 10 * Max, so speed runs
        /// from 1.0 to 1.3 and health from 1.0 to 2.0.
        /// </summary>
        private const float speedMax = 0.3f;
        private const float healthMax = 1f;
        private const float rateOfFireMax = 0.5f;
        private const float bulletDamageMax = 0.5f;
        /// <summary>
        /// Reaching level n costs n * basicCost, so level 1 costs 10000 and level 10 costs 100000.
        /// </summary>
        private const int basicCost = 10000;
        private float showTime;
        private bool isPlaying;
        /// <summary>
        /// Stage flags for an X, Y, Y, Y input sequence: X sets index 0, and successive Y presses
        /// set 1 and 2.
        /// </summary>
        private bool[] unlock;          // cheat unlock
        private Texture2D illo;
        private Vector2 illoSize;
        private Vector2 illoLocation;
        private Texture2D vBar;
        private Vector2 vBarSize;
        private Vector2 vBarLocation;
        private Texture2D stash;
        private Vector2 stashSize;
        private Vector2 stashLocation;
        private Vector2 moneySize;
        private Vector2 moneyLocation;
        private Texture2D numberTexture;
        private Vector2[] costLocation;
        private Vector2[] levelLocation;
        private MissionProgress playersProgress;
        /// <summary>
        /// Current level per row, from 0 to 10, in the same order as controls; refilled from the
        /// multipliers on each show.
        /// </summary>
        private int[] values;

        public UpgradeMenu()
            : base()
        {
        }

        public override void Initialize()
        {
            onB = ActionType.goToPreviousMenu;

            stoneLocation = new Vector2(500, 70);
            headLocation = new Vector2(350, 520);
            defaultDraw = false;

            headFilename = "screens\\m_h_upgrades";

            // Button order fixes the row index shared by values, costLocation and levelLocation: 0
            // speed, 1 shield, 2 rate of fire, 3 bullet damage. The action is nothing because
            // AdditionalUpdate does the buying.
            controls.Add(new Button("screens\\b_speed", stoneLocation, new Vector2(10, 350), ActionType.nothing, 0));
            controls.Add(new Button("screens\\b_shield", stoneLocation, new Vector2(10, 300), ActionType.nothing, 0));
            controls.Add(new Button("screens\\b_rof", stoneLocation, new Vector2(10, 250), ActionType.nothing, 0));
            controls.Add(new Button("screens\\b_bullet_d", stoneLocation, new Vector2(10, 200), ActionType.nothing, 0));
            controls[0].playMenuClick = false;
            controls[1].playMenuClick = false;
            controls[2].playMenuClick = false;
            controls[3].playMenuClick = false;
            values = new int[4];
        }

        public override void AdditionalLoad(Game game)
        {
            // unlock is created here and not in Initialize, so ClearCheat and the sequence checks
            // depend on this load having run.
            unlock = new bool[4];
            ClearCheat();

            illo = menu.LoadImage("screens\\m_illos_3");
            illoSize = new Vector2(illo.Width, illo.Height);
            illoLocation = new Vector2(930, 0) * conversionRate;

            selectionLocationOffset = new Vector2(-25, 9) * conversionRate;

            vBar = menu.LoadImage("screens\\m_upgrade_bars");
            vBarSize = new Vector2(vBar.Width, vBar.Height);
            vBarLocation = new Vector2(180, 100) * conversionRate + stoneLocation;

            stash = menu.LoadImage("screens\\b_stash");
            stashSize = new Vector2(stash.Width, stash.Height) * conversionRate;
            stashLocation = new Vector2(50, 50) * conversionRate + stoneLocation;
            numberTexture = menu.LoadImage("screens\\m_numbers");
            moneyLocation = new Vector2(230, 53) * conversionRate + stoneLocation;
            moneySize = new Vector2(20, 26) * conversionRate;

            costLocation = new Vector2[4];
            levelLocation = new Vector2[4];
            // Row heights 356, 306, 256 and 206 follow the button offsets 350 to 200 shifted by 6,
            // so index i lines up with controls[i]; costs sit at x 180 and levels at x 380.
            costLocation[0] = new Vector2(180, 356) * conversionRate + stoneLocation;
            costLocation[1] = new Vector2(180, 306) * conversionRate + stoneLocation;
            costLocation[2] = new Vector2(180, 256) * conversionRate + stoneLocation;
            costLocation[3] = new Vector2(180, 206) * conversionRate + stoneLocation;
            levelLocation[0] = new Vector2(380, 356) * conversionRate + stoneLocation;
            levelLocation[1] = new Vector2(380, 306) * conversionRate + stoneLocation;
            levelLocation[2] = new Vector2(380, 256) * conversionRate + stoneLocation;
            levelLocation[3] = new Vector2(380, 206) * conversionRate + stoneLocation;

            currentWordImage = 2;
            wordImageLocation[2] = new Vector2(80, 130);
        }

        public override void AdditionalDraw()
        {
            draw2d.DrawImage(illo, illoLocation, illoSize, fadeInAlpha);
            draw2d.DrawImage(stone, stoneLocation, stoneSize, fadeInAlpha);
            draw2d.DrawImage(vBar, vBarLocation, vBarSize, fadeInAlpha);

            draw2d.DrawImage(head, headLocation, headSize, fadeInAlpha);
            for (int i = 0; i < controls.Count; i++)
            {
                if (i == currentControl)
                    draw2d.DrawImage(selection, controls[i].location + selectionLocationOffset, selectionSize, selectionFade * fadeInAlpha);

                controls[i].Draw(draw2d, fadeInAlpha);
            }

            draw2d.DrawImage(selectBack, selectBackLocation, selectBackSize, fadeInAlpha);

            draw2d.DrawImage(stash, stashLocation, stashSize, fadeInAlpha);
            draw2d.DrawMenuNumber(playersProgress.currentMoney, moneyLocation, moneySize, numberTexture, fadeInAlpha);

            for (int i = 0; i < 4; i++)
            {
                // Shows the price of the next level, which is the amount ValueAdd charges: at
                // level 2 it shows 30000.
                draw2d.DrawMenuNumber((values[i] + 1) * basicCost, costLocation[i], moneySize, numberTexture, fadeInAlpha);
                draw2d.DrawMenuNumber(values[i], levelLocation[i], moneySize, numberTexture, fadeInAlpha);
            }
        }

        public override void AdditionalOnWaterDraw()
        {
        }

        public override void AdditionalUpdate(GameTime gameTime)
        {
            // While the Guide overlay is visible, input, purchases and the story timer are all
            // skipped for this frame.
            if (Guide.IsVisible)
                return;

            if (!Guide.IsTrialMode)
            {
                Vector2 movement = localUsers[0].GetRightStick();
                // Any listed input, including a stick push past 0.5, resets the sequence; X and Y
                // are not listed, so they can advance it.
                if (Math.Abs(movement.X) > 0.5f || Math.Abs(movement.Y) > 0.5f ||
                    localUsers[0].PressedMenuDown() || localUsers[0].PressedMenuUp() ||
                    localUsers[0].PressedMenuLeft() || localUsers[0].PressedMenuRight() ||
                    localUsers[0].PressedRightBumper() || localUsers[0].PressedRightTrigger() ||
                    localUsers[0].PressedLeftBumper() || localUsers[0].PressedLeftTrigger() || localUsers[0].PressedStart() ||
                    localUsers[0].PressedBack() || localUsers[0].PressedA() || localUsers[0].PressedB())
                    ClearCheat();

                if (localUsers[0].PressedX()) unlock[0] = true;

                // The Y checks run from the last stage down, so each press advances one stage
                // only. On the third Y the money is added and the flags are cleared, and the lower
                // checks then find nothing set. Trace: X sets unlock[0], Y sets unlock[1], Y sets
                // unlock[2], Y adds 100000.
                if (localUsers[0].PressedY() && unlock[2])
                {
                    playersProgress.currentMoney += 100000;
                    sounds.PlayMenuEffect();
                    ClearCheat();
                }

                if (localUsers[0].PressedY() && unlock[1]) unlock[2] = true;
                if (localUsers[0].PressedY() && unlock[0]) unlock[1] = true;
            }

            if (currentControl >= 0 && currentControl < 4)
                if (localUsers[0].PressedA()) ValueAdd(currentControl);

            // check time, if long enough, do the sound
            if (gameTime.TotalGameTime.TotalMilliseconds > (showTime + playStoryPauseInMillisec) && !isPlaying)
            {
                isPlaying = true;
                sounds.PlayMissionStory(-1);
            }

            if (localUsers[0].PressedB()) sounds.StopMissionStory();
        }

        public void ClearCheat()
        {
            for (int i = 0; i < 4; i++) unlock[i] = false;
        }

        /// <summary>
        /// Steps a row down one level and refunds the price of the removed level: from 3 to 2 it
        /// adds 30000 and sets the multiplier from level 2. At level 0 it restores 0 and changes
        /// nothing else.
        /// </summary>
        public void ValueRem(int i)
        {
            values[i]--;

            if (values[i] < 0)
            {
                values[i] = 0;
            }
            else
            {
                playersProgress.currentMoney += (values[i] + 1) * basicCost;
                sounds.PlayMenuEffect();
                if (i == 0) playersProgress.multipliers.speed = 1 + values[0] / 10f * speedMax;
                if (i == 1) playersProgress.multipliers.health = 1 + values[1] / 10f * healthMax;
                if (i == 2) playersProgress.multipliers.rateOfFire = 1 + values[2] / 10f * rateOfFireMax;
                if (i == 3) playersProgress.multipliers.bulletDamage = 1 + values[3] / 10f * bulletDamageMax;
            }
        }

        /// <summary>
        /// Raises a row by one level only if the result is at most 10 and affordable; otherwise it
        /// undoes the increment. For speed going from 2 to 3 it charges 30000 and sets 1 + 3 / 10 *
        /// 0.3 = 1.09.
        /// </summary>
        public void ValueAdd(int i)
        {
            values[i]++;

            if (values[i] > 10)
            {
                values[i] = 10;
            }
            else if (values[i] * basicCost > playersProgress.currentMoney)
            {
                values[i]--;
            }
            else
            {
                // Charging after the increment makes the price match the one AdditionalDraw showed
                // before the press.
                playersProgress.currentMoney -= values[i] * basicCost;
                
                if (i == 0) playersProgress.multipliers.speed = 1 + values[0] / 10f * speedMax;
                if (i == 1) playersProgress.multipliers.health = 1 + values[1] / 10f * healthMax;
                if (i == 2) playersProgress.multipliers.rateOfFire = 1 + values[2] / 10f * rateOfFireMax;
                if (i == 3) playersProgress.multipliers.bulletDamage = 1 + values[3] / 10f * bulletDamageMax;

                sounds.PlayCoinEffect();
                sounds.PlayCoinEffect();
            }
        }

        /// <summary>
        /// Records the show time for the story delay and reloads the levels from the progress the
        /// menu returns.
        /// </summary>
        public override void AdditionalOnShow(GameTime gameTime)
        {
            showTime = (float)gameTime.TotalGameTime.TotalMilliseconds;
            isPlaying = false;
            playersProgress = menu.GetCurrentProgress();
            ConvertValues();
        }

        /// <summary>
        /// Inverts the multiplier formula and rounds to the nearest level: 1.09 for speed gives
        /// 0.09 / 0.3 * 10 = 3. Multipliers outside 1 to 1 + Max give levels outside 0 to 10, and
        /// these are not clamped.
        /// </summary>
        private void ConvertValues()
        {
            values[0] = (int)Math.Round((playersProgress.multipliers.speed - 1) / speedMax * 10f);
            values[1] = (int)Math.Round((playersProgress.multipliers.health - 1) / healthMax * 10f);
            values[2] = (int)Math.Round((playersProgress.multipliers.rateOfFire - 1) / rateOfFireMax * 10f);
            values[3] = (int)Math.Round((playersProgress.multipliers.bulletDamage - 1) / bulletDamageMax * 10f);
        }
    }
}
