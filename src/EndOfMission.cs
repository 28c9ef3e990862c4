/*
 * Shows the end-of-mission results. When it appears, it reads the finished mission and the
 * player's progress, works out a score or trophies, animates the score counting up and draws
 * everything over a stone backdrop. Initialize must run before AdditionalLoad, because it
 * allocates the arrays that AdditionalLoad fills with textures and positions. AdditionalOnShow
 * sets the mission, the per-stat totals and the stage counter; AdditionalUpdate then advances that
 * counter each frame and AdditionalDraw reads all of it. Single-player games earn money from six
 * weighted stats and move the campaign on, while multiplayer games mark which local seats get a
 * trophy.
 */
#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace adrift
{
    /// <summary>
    /// Results screen built on MenuScreen's button list. Most fields are a texture with a size and
    /// location scaled by conversionRate. The stat arrays share one index order: kills, deaths,
    /// damage inflicted, accuracy, money, captures.
    /// </summary>
    public class EndOfMission : MenuScreen
    {
        const float upperTimeLimit = 10000; //if time is longer, we speed up
        const float lowerTimeLimit = 2000; //if time is shorter, we slow down
        /// <summary>
        /// In milliseconds: during the count-up a coin sound plays at most once every 50 ms.
        /// </summary>
        const float coinSoundFreq = 50; //this number will be time diff between coin sounds
        Texture2D numberTexture;
        Vector2 snFontSize;
        /// <summary>
        /// Weight for each stat, in the same index order as values; set once in Initialize.
        /// </summary>
        float[] multipliers;//we keep multipliers in an array
        /// <summary>
        /// Indices 0 to 5 hold value times multiplier and index 6 holds their sum; these are the
        /// targets the count-up moves toward.
        /// </summary>
        float[] subtotals;//we also keep subtotals
        /// <summary>
        /// What is actually drawn: each entry climbs from 0 toward its subtotal in
        /// AdditionalUpdate, and index 6 gathers every step so it follows the running sum.
        /// </summary>
        float[] displaySubtotals;
        /// <summary>
        /// Sums over all playing local users, rebuilt in AdditionalOnShow before the subtotals are
        /// computed.
        /// </summary>
        float[] values;//current values

        Vector2[] subtotalsPosition;//position of all nubmers

        //speed is the rate at which the subtotals are counted up
        float speed;//points per miliesecond
        //we want to skip to next stage after certain amount of time
        float nextActionTime;
        //currentStage shows us what is currently going on
        int stage;

        Texture2D moreStone;
        Vector2 moreStoneSize;
        Vector2 moreStoneLocation;
        Texture2D bars;
        Vector2 barLocation;
        Vector2 barSize;
        Texture2D multi;
        Vector2 multiLocation;
        Vector2 multiSize;
        Texture2D trophy;
        Vector2 trophySize;
        Vector2[] trophyLocations;

        bool[] trophyDecision;//truth if user/side has trophy
        Texture2D[] playerImages;//small player img
        Vector2[] playerImagePosition;
        Vector2 playerImageSize;
        Vector2[] statsPosition;//relative to playerImagePosition
        Texture2D[] sideNames;//names of all sides but random
        Vector2 snPosition;
        Vector2 snSize;
        Vector2 snValuePosition;
        Texture2D[] winLose;
        Vector2 wlSize;
        Vector2 wlLocation;
        int wlIndex;//index for win loose index.  1 is loose, 0 is win

        /// <summary>
        /// Fetched from the menu in AdditionalOnShow; AdditionalDraw reads its multiplayer flag,
        /// win condition and sides, so the screen must be shown before it is drawn.
        /// </summary>
        Mission mission;//we store mission here when we exit this menu
        Texture2D[] caImages;//capture the area images, i do this because best way i saw atleast
        Vector2 caPosition;
        Vector2 caSize;
        /// <summary>
        /// Index into caImages, or -1 for no capture image; only ownsTarget missions set it to 0 or
        /// 1.
        /// </summary>
        int caCurrent;//for deteriming which one to show
        /// <summary>
        /// Set when a win advanced currentMission, so that a restart first steps it back and
        /// replays the mission just finished.
        /// </summary>
        bool singlePlayerGoBackOne;

        /// <summary>
        /// Campaign progress from the menu; this screen adds money to it and may advance its
        /// mission counters before saving.
        /// </summary>
        MissionProgress playersProgress;
        /// <summary>
        /// Set when restart is pressed, then acted on and cleared at the start of the next
        /// AdditionalUpdate call.
        /// </summary>
        bool skipUpdateRestart = false;

        public EndOfMission()
        {
        }

        /// <summary>
        /// Adds the two buttons and allocates the fixed-size arrays. The restart button's action is
        /// nothing because AdditionalUpdate checks for currentControl 1 itself.
        /// </summary>
        public override void Initialize()
        {
            onB = ActionType.goToPreviousMenu;
            defaultDraw = false;
            controls.Add(new Button("screens\\b_continue", Vector2.Zero, new Vector2(340, 70), ActionType.goToPreviousMenu));
            controls.Add(new Button("screens\\b_restart_35", Vector2.Zero, new Vector2(340, 120), ActionType.nothing));
            sideNames = new Texture2D[6];
            playerImages = new Texture2D[4];
            caImages = new Texture2D[2];
            // Score per unit of each stat: a kill is worth 1000, a death costs 100, each damage
            // point gives 1.5, each accuracy percentage point gives 100, money counts one to one
            // and a capture gives 5000.
            multipliers = new float[6];
            multipliers[0] = 1000;
            multipliers[1] = -100;
            multipliers[2] = 1.5f;
            multipliers[3] = 100;
            multipliers[4] = 1;
            multipliers[5] = 5000;
            // Seven slots: the six stat subtotals plus the grand total in index 6.
            subtotals = new float[7];
            displaySubtotals = new float[7];
            values = new float[6]; //kill deats inflicted accuracy money capures
            trophyDecision = new bool[4];
            trophyLocations = new Vector2[4];
        }

        /// <summary>
        /// Loads every texture and lays out positions in reference units, multiplying each size and
        /// position by conversionRate.
        /// </summary>
        public override void AdditionalLoad(Microsoft.Xna.Framework.Game game)
        {
            winLose = new Texture2D[2];
            winLose[0] = menu.LoadImage(@"screens\m_h_win");
            winLose[1] = menu.LoadImage(@"screens\m_h_loose");
            wlSize = new Vector2(winLose[0].Width, winLose[0].Height) * conversionRate;
            wlLocation = new Vector2(410f, 600f) * conversionRate;
            wlIndex = 1;//this is looser image

            // Indexed by side id, which AdditionalDraw uses directly; slot 4 gets no texture.
            sideNames[0] = menu.LoadImage(@"screens\tn_aden");//actually all same but for flexibility i do this
            sideNames[3] = menu.LoadImage(@"screens\tn_qalaafe");//fisrt load all these
            sideNames[1] = menu.LoadImage(@"screens\tn_jijigga");
            sideNames[2] = menu.LoadImage(@"screens\tn_gode");
            sideNames[5] = menu.LoadImage(@"screens\tn_navy");
            snPosition = new Vector2(400, 520) * conversionRate;
            snSize = new Vector2(sideNames[0].Width, sideNames[0].Height) * conversionRate;
            snValuePosition = new Vector2(600, 526) * conversionRate;

            //load capture the area images
            caImages[0] = menu.LoadImage(@"screens\m_mec_f");
            caImages[1] = menu.LoadImage(@"screens\m_mec_s");
            caSize = new Vector2(caImages[0].Width, caImages[0].Height) * conversionRate;
            caPosition = new Vector2(300, 470) * conversionRate;

            playerImages[0] = menu.LoadImage(@"screens\m_men_p1");
            playerImages[1] = menu.LoadImage(@"screens\m_men_p2");
            playerImages[2] = menu.LoadImage(@"screens\m_men_p3");
            playerImages[3] = menu.LoadImage(@"screens\m_men_p4");
            playerImageSize = new Vector2(playerImages[0].Width, playerImages[0].Height) * conversionRate;

            // AdditionalOnShow replaces these rows, moving x to 300 and choosing the row spacing
            // by game mode.
            playerImagePosition = new Vector2[4];

            playerImagePosition[0] = new Vector2(295, 360) * conversionRate;
            playerImagePosition[1] = new Vector2(295, 325) * conversionRate;
            playerImagePosition[2] = new Vector2(295, 290) * conversionRate;
            playerImagePosition[3] = new Vector2(295, 255) * conversionRate;

            // Column offsets, one per stat, added to each player's image position so every row
            // reuses them.
            statsPosition = new Vector2[6]; //kills, deaths, inflicted, accuracy money captures
            statsPosition[0] = new Vector2(120, 6) * conversionRate;
            statsPosition[1] = new Vector2(195, 6) * conversionRate;
            statsPosition[2] = new Vector2(248, 6) * conversionRate;
            statsPosition[3] = new Vector2(355, 6) * conversionRate;
            statsPosition[4] = new Vector2(413, 6) * conversionRate;
            statsPosition[5] = new Vector2(535, 6) * conversionRate;

            // Seven columns: the six weighted subtotals, then the grand total at the far right.
            subtotalsPosition = new Vector2[7];
            subtotalsPosition[0] = new Vector2(415, 206) * conversionRate;
            subtotalsPosition[1] = new Vector2(495, 206) * conversionRate;
            subtotalsPosition[2] = new Vector2(548, 206) * conversionRate;
            subtotalsPosition[3] = new Vector2(640, 206) * conversionRate;
            subtotalsPosition[4] = new Vector2(713, 206) * conversionRate;
            subtotalsPosition[5] = new Vector2(815, 206) * conversionRate;
            subtotalsPosition[6] = new Vector2(880, 206) * conversionRate;
            
            numberTexture = menu.LoadImage(@"screens\m_numbers");
            // Glyph size passed to every DrawMenuNumber call; the six subtotal columns draw at 0.8
            // of it.
            snFontSize = new Vector2(18f, 23.4f) * conversionRate;//values of number cube

            moreStone = menu.LoadImage(@"screens\m_stone_90");
            moreStoneSize = new Vector2(moreStone.Width, moreStone.Height) * conversionRate;
            moreStoneLocation = new Vector2(290, 30) * conversionRate;
            selectBackLocation = new Vector2(532, 30) * conversionRate;

            bars = menu.LoadImage(@"screens\m_eom_bars");
            barSize = new Vector2(bars.Width, bars.Height) * conversionRate;
            barLocation = new Vector2(405, 120) * conversionRate;

            multi = menu.LoadImage(@"screens\m_eom_multipliers");
            multiSize = new Vector2(multi.Width, multi.Height) * conversionRate;
            multiLocation = new Vector2(415, 235) * conversionRate;

            // One trophy slot per seat, 50 units apart, so they line up with the multiplayer
            // player rows set in AdditionalOnShow.
            trophyLocations[0] = new Vector2(385, 355) * conversionRate;
            trophyLocations[1] = new Vector2(385, 305) * conversionRate;
            trophyLocations[2] = new Vector2(385, 255) * conversionRate;
            trophyLocations[3] = new Vector2(385, 205) * conversionRate;
            trophy = menu.LoadImage(@"screens\m_eom_trophy");
            trophySize = new Vector2(trophy.Width, trophy.Height) * conversionRate;
        }

        /// <summary>
        /// Draws, in order, the stone, the buttons, an optional side or capture summary and the
        /// per-player stat rows. It then draws either the animated subtotals (single player) or the
        /// trophies (multiplayer). Every layer except the stone fades with fadeInAlpha.
        /// </summary>
        public override void AdditionalDraw()
        {
            //draw first stone and button
            draw2d.DrawImage(moreStone, moreStoneLocation, moreStoneSize);
            int i;
            //draw buttons
            for (i = 0; i < controls.Count; i++)
            {
                // Only the focused control gets the highlight, shifted by selectionLocationOffset.
                if (i == currentControl)
                    draw2d.DrawImage(selection, controls[i].location + selectionLocationOffset,
                        selectionSize, MenuScreen.selectionFade * fadeInAlpha);
                controls[i].Draw(draw2d, fadeInAlpha);
            }
            draw2d.DrawImage(selectBack, selectBackLocation, selectBackSize, fadeInAlpha);

            if (!mission.multiplayer)
            {
                //draw win screen
                draw2d.DrawImage(winLose[wlIndex], wlLocation, wlSize, fadeInAlpha);

                // Each side row sits 40 reference units above the one before, so side i is drawn
                // at snPosition minus i times this offset.
                float offsetLocation = 40f * conversionRate.Y;

                //draw n of sides
                if (mission.winCondition == WinCondition.moreMoney)
                {
                    for (i = 0; i < mission.sides.Count; i++)
                    {
                        // sideId indexes sideNames directly, so each side id reaching this loop
                        // needs a loaded texture.
                        draw2d.DrawImage(sideNames[mission.sides[i].sideId],
                        snPosition - new Vector2(0, offsetLocation * i), snSize, fadeInAlpha);

                        draw2d.DrawMenuNumber(mission.sides[i].totalMoney, snValuePosition
                        - new Vector2(0, offsetLocation * i), snFontSize, numberTexture, fadeInAlpha);
                    }
                }
                else if (mission.winCondition == WinCondition.moreHealth)
                {
                    for (i = 0; i < mission.sides.Count; i++)
                    {
                        draw2d.DrawImage(sideNames[mission.sides[i].sideId], snPosition - new Vector2(0, offsetLocation * i), snSize, fadeInAlpha);
                        draw2d.DrawMenuNumber((int)mission.sides[i].totalHealth, snValuePosition - new Vector2(0, offsetLocation * i), snFontSize, numberTexture, fadeInAlpha);
                    }
                }
                else //other information we must draw
                {
                    // Any other win condition shows the capture image chosen in AdditionalOnShow,
                    // or nothing when caCurrent is -1.
                    if (caCurrent >= 0)
                        draw2d.DrawImage(caImages[caCurrent], caPosition, caSize, fadeInAlpha);
                }
            }

            draw2d.DrawImage(bars, barLocation, barSize, fadeInAlpha);

            // Only seats marked playing get a row, and seat i always uses row i, so rows for
            // absent seats stay empty.
            for (i = 0; i < 4; i++)
                if (localUsers[i].playing)
                {
                    //player information
                    draw2d.DrawImage(playerImages[i], playerImagePosition[i], playerImageSize, fadeInAlpha);
                    draw2d.DrawMenuNumber(localUsers[i].kills, playerImagePosition[i] + statsPosition[0], snFontSize, numberTexture, fadeInAlpha);
                    draw2d.DrawMenuNumber(localUsers[i].deaths, playerImagePosition[i] + statsPosition[1], snFontSize, numberTexture, fadeInAlpha);
                    draw2d.DrawMenuNumber((int)localUsers[i].damageInflicted, playerImagePosition[i] + statsPosition[2], snFontSize, numberTexture, fadeInAlpha);
                    // Accuracy is hits as a whole percentage of shots, or 0 if nothing was fired:
                    // 30 hits from 120 shots draws 25.
                    draw2d.DrawMenuNumber(localUsers[i].bulletsShot > 0 ? (int)(100f * localUsers[i].bulletsHit / localUsers[i].bulletsShot) : 0, playerImagePosition[i] + statsPosition[3], snFontSize, numberTexture, fadeInAlpha);
                    draw2d.DrawMenuNumber(localUsers[i].money, playerImagePosition[i] + statsPosition[4], snFontSize, numberTexture, fadeInAlpha);
                    draw2d.DrawMenuNumber(localUsers[i].captures, playerImagePosition[i] + statsPosition[5], snFontSize, numberTexture, fadeInAlpha);
                }

            if (!mission.multiplayer)
            {
                //draw multipliers
                draw2d.DrawImage(multi, multiLocation, multiSize, fadeInAlpha);
                for (i = 0; i < 6; i++)
                {
                    // Reads the animated values, not the targets, so the numbers visibly climb
                    // while stage is 1.
                    draw2d.DrawMenuNumber((int)displaySubtotals[i], subtotalsPosition[i], snFontSize * 0.8f, numberTexture, fadeInAlpha);
                }
                draw2d.DrawMenuNumber((int)displaySubtotals[6], subtotalsPosition[6], snFontSize, numberTexture, fadeInAlpha);
            }
            else //multiplayer trophy display
            {
                // Horde-survival games show no trophies, even though AdditionalOnShow still fills
                // trophyDecision for them.
                if (mission.winCondition != WinCondition.userSurvivesHorde)
                    for (i = 0; i < 4; i++)
                        if (trophyDecision[i])
                            draw2d.DrawImage(trophy, trophyLocations[i], trophySize, fadeInAlpha);
            }
        }

        public override void AdditionalOnWaterDraw()
        {
        }

        /// <summary>
        /// Carries out a pending restart, arms a new one when the restart button is pressed, and
        /// runs the count-up: stage 0 waits, stage 1 counts, and stages 2 and -1 do nothing.
        /// </summary>
        public override void AdditionalUpdate(GameTime gameTime)
        {
            // Nothing advances while the system guide overlay is open, so both input and the
            // count-up pause.
            if (Guide.IsVisible)
                return;

            // Runs one call after the press was seen. Stepping currentMission back first undoes
            // the advance made on a win, so the mission just played is the one restarted.
            if (skipUpdateRestart)
            {
                skipUpdateRestart = false;
                if (singlePlayerGoBackOne)
                    playersProgress.currentMission--;
                menu.ExecuteAction(ActionType.restartMission);
                menu.RemoveTopScreen();
            }

            // Only the first local user's A press on the second button triggers a restart; the
            // rest of this call still runs.
            if (currentControl == 1 && localUsers[0].PressedA()) //restart mission
                skipUpdateRestart = true;

                // Same clock that AdditionalOnShow used to set nextActionTime, so the two can be
                // compared.
                float totalmm = (float)gameTime.TotalGameTime.TotalMilliseconds;
                float adder;
                float steps;
                bool allDone;
                int i;

                switch (stage)
                {
                    case 0: //this is delay present betwen moving numbers
                        // Holds the numbers at zero until the 5000 ms delay set on show has
                        // passed.
                        if (totalmm > nextActionTime)
                            stage = 1;
                        break;
                    case 1:
                        // The first frame of stage 1 always plays a coin, because nextActionTime
                        // still holds the expired delay; later coins wait coinSoundFreq after the
                        // one before.
                        if (totalmm > nextActionTime)
                        {
                            sounds.PlayCoinEffect();
                            nextActionTime = totalmm + coinSoundFreq;
                        }
                        // Step per frame, independent of frame rate: with speed 2.5 points per ms
                        // and a 16 ms frame, each subtotal may rise by 40.
                        adder = speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                        allDone = true;
                        for (i = 0; i < 6; i++)
                        {
                            // Clamping to the remaining gap stops a count from overshooting. For a
                            // negative target such as the deaths subtotal, the gap is below adder,
                            // so the target is reached in one step.
                            steps = Math.Min(adder, subtotals[i] - displaySubtotals[i]);
                            displaySubtotals[i] += steps;
                            if (subtotals[i] > displaySubtotals[i])
                                allDone = false;
                            // Adding every step to index 6 keeps the drawn total following the sum
                            // of the six drawn subtotals.
                            displaySubtotals[6] += steps;
                        }
                        // Stage 2 has no case, so the numbers stay at their final values.
                        if (allDone)
                            stage = 2;
                        break;
                }

        }

        /// <summary>
        /// Prepares the screen each time it appears. It resets the buttons, reads the finished
        /// mission and progress, and computes either the single-player payout or the multiplayer
        /// trophies. It also changes and saves campaign progress.
        /// </summary>
        public override void AdditionalOnShow(GameTime gameTime)
        {
            currentControl = 0; //We start with first button
            // Restores the continue button's default target, since a win on the last campaign
            // mission redirects it to the story ending.
            controls[0].action = ActionType.goToPreviousMenu;
            onB = ActionType.goToPreviousMenu;
            mission = menu.GetMission();
            playersProgress = menu.GetCurrentProgress();

            // Side 0 is taken as the player's side.
            if (mission.winningSide == 0) //the player is winner
                wlIndex = 0; //win image
            else
                wlIndex = 1; //loose image

            //load names of winer and info
            caCurrent = -1;//for not drawing
            // Only ownsTarget missions show a capture image. caCurrent stays -1 otherwise, and the
            // draw skips it.
            if (mission.winCondition == WinCondition.ownsTarget && wlIndex == 1)
                caCurrent = 0; //first, get selected
            if (mission.winCondition == WinCondition.ownsTarget && wlIndex == 0)
                caCurrent = 1; //second, get unselected

            // Cleared before the win logic decides whether this result advanced the mission.
            singlePlayerGoBackOne = false;


            //after we load names, we need to know what to show
            stage = -1;

            if (!mission.multiplayer) //we are in single player mode so we must count money
            {
                int i;
                // Clears the stat sums and the animated display, so each showing counts up from
                // zero.
                for (i = 0; i < 6; i++)
                {
                    values[i] = 0;
                    displaySubtotals[i] = 0;
                }
                displaySubtotals[6] = 0;
                for (i = 0; i < 4; i++)
                    if (localUsers[i].playing)
                    {
                        values[0] += localUsers[i].kills;
                        values[1] += localUsers[i].deaths;
                        values[2] += localUsers[i].damageInflicted;
                        // Each player adds their own accuracy percentage, so two players at 50%
                        // and 70% give 120, worth 12000 after the multiplier.
                        if (localUsers[i].bulletsShot > 0)
                            values[3] += (int)(100f * localUsers[i].bulletsHit / localUsers[i].bulletsShot);
                        values[4] += localUsers[i].money;
                        values[5] += localUsers[i].captures;
                    }

                // The longest count starts at 1, so the speed below stays positive even when every
                // subtotal is zero or negative.
                subtotals[6] = 0;
                float longestTime = 1;//setting in Miliseconds
                speed = 1; //we speed up or slow down if it is longer or shorter

                for (i = 0; i < 6; i++)
                {
                    // Worked numbers: 3 kills give 3000, 2 deaths give -200 and 2 captures give
                    // 10000, with index 6 adding up each one.
                    subtotals[i] = values[i] * multipliers[i];
                    subtotals[6] += subtotals[i];
                    // The largest subtotal decides how long the count-up lasts, because all
                    // subtotals rise at the same speed.
                    if (subtotals[i] > longestTime)
                        longestTime = subtotals[i];
                }

                // The payout goes into both money totals at once, before the trial check, but
                // SaveGame only writes it out when not in trial mode.
                playersProgress.totalMoney += (int)subtotals[6];
                playersProgress.currentMoney += (int)subtotals[6];

                // Scales speed so the largest subtotal takes between 2 and 10 seconds. A target of
                // 25000 gives speed 2.5 and lasts 10 s, a target of 500 gives 0.25 and lasts 2 s,
                // and anything in between keeps 1 point per ms.
                if (longestTime * speed > upperTimeLimit)
                {
                    speed = longestTime / upperTimeLimit;
                }
                else if (longestTime * speed < lowerTimeLimit)
                {
                    speed = longestTime / lowerTimeLimit;
                }

                // Counting starts 5 seconds after the screen is shown; stage 0 waits for this
                // time.
                nextActionTime = (float)gameTime.TotalGameTime.TotalMilliseconds + 5000;
                stage = 0;

                // Trial mode neither advances nor saves campaign progress.
                if (!Guide.IsTrialMode)
                {
                    if (mission.winningSide == 0)//we won
                    {
                        // Records the current mission as beaten when it is beyond the best so far;
                        // lastBeatMission never rises past 16.
                        if (playersProgress.currentMission > playersProgress.lastBeatMission && playersProgress.lastBeatMission < 16)
                        {
                            playersProgress.lastBeatMission++;
                        }
                        // Winning mission 15 sends both the continue button and B to the story
                        // ending instead of the previous menu.
                        if (playersProgress.currentMission == 15)
                        {
                            controls[0].action = ActionType.goToEndStoryMode;
                            onB = ActionType.goToEndStoryMode;
                        }
                        // Earlier missions move the campaign to the next one; the flag lets a
                        // restart undo this step.
                        if (playersProgress.currentMission < 15)
                        {
                            playersProgress.currentMission++;
                            singlePlayerGoBackOne = true;
                        }
                    }

                    menu.SaveGame();
                }
            }
            else
            {
                //we add stuff for trophy
                int i;
                // Capture modes: the playing seat with strictly the most captures gets the trophy.
                // Ties go to the lowest seat, and if nobody captured anything no trophy is given.
                if (mission.winCondition == WinCondition.kingOfTheHill || mission.winCondition == WinCondition.captureTheFlag)
                {
                    int mMax = 0;
                    int maxind = -1;
                    for (i = 0; i < 4; i++)
                        if (localUsers[i].playing)
                            if (localUsers[i].captures > mMax)
                            {
                                mMax = localUsers[i].captures;
                                maxind = i;
                            }
                    for (i = 0; i < 4; i++)
                        trophyDecision[i] = false;
                    if (maxind != -1)
                        trophyDecision[maxind] = true;
                }
                else if (mission.winCondition == WinCondition.moreHealth)
                {
                    // Finds the highest kill count over all sides, starting at 0; if no side has
                    // kills, every seat on a side ties.
                    int mMax = 0;
                    for (i = 0; i < mission.sides.Count; i++)
                        if (mission.sides[i].kills >= mMax)
                        {
                            mMax = mission.sides[i].kills;
                        }
                    // Every seat whose side ties for the most kills gets a trophy, so several
                    // sides can share it; seats with a negative side get none.
                    for (i = 0; i < 4; i++)
                        if (localUsers[i].side >= 0)
                        {
                            if (mission.sides[localUsers[i].side].kills == mMax)
                                trophyDecision[i] = true;
                            else
                                trophyDecision[i] = false;
                        }
                        else
                            trophyDecision[i] = false;
                }
                else
                {
                    // Other modes give a trophy to playing seats whose selected team, stored as
                    // side plus one, matches winningSide: a team value of 3 matches winningSide 2.
                    int[] sides = menu.GetSelectedTeam();//0 - nobody, otherwise side + 1
                    for (i = 0; i < 4; i++)
                        trophyDecision[i] = localUsers[i].playing && (sides[i] - 1 == mission.winningSide);
                }
            }

            //set a position for images with and without trophy
            if (mission.multiplayer)
            {
                // Multiplayer rows are 50 units apart, matching trophyLocations, so each trophy
                // sits beside its player.
                playerImagePosition[0] = new Vector2(300, 360) * conversionRate;
                playerImagePosition[1] = new Vector2(300, 310) * conversionRate;
                playerImagePosition[2] = new Vector2(300, 260) * conversionRate;
                playerImagePosition[3] = new Vector2(300, 210) * conversionRate;
            }
            else
            {
                // Single-player rows keep the 35-unit spacing from AdditionalLoad but sit 5 units
                // further right.
                playerImagePosition[0] = new Vector2(300, 360) * conversionRate;
                playerImagePosition[1] = new Vector2(300, 325) * conversionRate;
                playerImagePosition[2] = new Vector2(300, 290) * conversionRate;
                playerImagePosition[3] = new Vector2(300, 255) * conversionRate;
            }
        }
    }

    /// <summary>
    /// Value type grouping a SpecialWeapon with an on-water float and a listener index, all set
    /// together by its one constructor.
    /// </summary>
    public struct NearSWSounds
    {
        public SpecialWeapon sw;
        public float onWaterValue;
        public int listenerIndex;

        public NearSWSounds(SpecialWeapon SW, float OnWaterValue, int ListenerIndex )
        {
            sw = SW;
            onWaterValue = OnWaterValue;
            listenerIndex = ListenerIndex;
        }
    }
}
