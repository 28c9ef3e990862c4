/*
 * Shows the briefing screen for the current story mission: an illustration, the mission picture,
 * the money stash, join markers for players 2 to 4, and buttons to start the mission or open
 * upgrades. With default drawing off, AdditionalDraw paints the stone, buttons and selection
 * itself, all faded by fadeInAlpha. AdditionalOnShow loads the progress, chooses the illustration
 * and records the show time. It must run before drawing, because playersProgress is used there.
 * AdditionalUpdate handles bumper mission changes, joining and leaving for local users 1 to 3, a
 * button sequence that sets lastBeatMission, and starting the mission narration after a pause.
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
    public class StoryMission : MenuScreen
    {
        /// <summary>
        /// Total game time in milliseconds when the screen was last shown; the narration delay
        /// counts from here.
        /// </summary>
        float showTime;
        static float playStoryPauseInMillisec = 1000;
        /// <summary>
        /// Set once the narration has been started, so it starts only once per showing, even after
        /// A or B stops it.
        /// </summary>
        bool isPlaying = false;

        #region cheat

        /// <summary>
        /// Progress flags for the button sequence read in AdditionalUpdate; ClearCheat resets them.
        /// </summary>
        bool[] unlock;
        
        #endregion

        #region players

        /// <summary>
        /// Entry i of these arrays stands for localUsers[i + 1], that is players 2 to 4.
        /// </summary>
        Texture2D[] playerN;
        Vector2 playerNSize;
        Vector2[] playerNLocation;
        bool[] playerConnected;
        bool[] playerIsIn;
        Texture2D[] inOut;
        Vector2 inOutSize;
        Vector2 inOutLocation;



        /// <summary>
        /// Set while a join is waiting for a sign-in attempt; while it is set, the join toggle runs
        /// again on every update.
        /// </summary>
        bool[] playerWantsIn;

        Texture2D playerIM;
        Vector2 playerIMSize;
        Vector2 playerIMLocation;

        #endregion

        #region stash

        Texture2D stash;
        Vector2 stashSize;
        Vector2 stashLocation;

        Vector2 moneySize;
        Vector2 moneyLocation;

        Texture2D numberTexture;

        /// <summary>
        /// Fetched from the menu in AdditionalOnShow; currentMission chooses the mission picture,
        /// narration and illustration, and currentMoney is shown in the stash.
        /// </summary>
        MissionProgress playersProgress;

        #endregion

        #region mission

        Texture2D[] missionScreens;
        Vector2 missionScreenSize;
        Vector2 missionScreenLocation;

        #endregion

        #region illos

        Texture2D[] illos;
        Vector2 illoSize;
        Vector2 illoLocation;
        /// <summary>
        /// Chosen in AdditionalOnShow from the current mission.
        /// </summary>
        int currentIllo = 0;

        #endregion

        public StoryMission()
        {

        }

        public override void Initialize()
        {
            onB = ActionType.goToPreviousMenu;
            stoneLocation.X = 350;
            stoneLocation.Y = 70;

            headLocation.X = 369;
            headLocation.Y = 500;

            isPlaying = false;
            defaultDraw = false;

            controls.Add(new Button("screens\\b_start_mission", stoneLocation, new Vector2(50, 50), ActionType.startStoryMission));
            controls.Add(new Button("screens\\b_upgrades", stoneLocation, new Vector2(50, 100), ActionType.goToUpgrade));
        }

        public override void AdditionalLoad(Game game)
        {
            // Created before ClearCheat runs, because ClearCheat writes all four entries.
            unlock = new bool[4];
            ClearCheat();
            // One picture per mission, loaded as m_mission1 up to m_missionN for array indices 0
            // to N-1. All are drawn at the size of the first.
            missionScreens = new Texture2D[ObjectStore.MissionCount];
            for (int i = 0; i < ObjectStore.MissionCount; i++)
            {
                missionScreens[i] = menu.LoadImage("screens\\m_mission" + (i + 1));
            }
            missionScreenSize = new Vector2(missionScreens[0].Width, missionScreens[0].Height) * conversionRate;
            // Offsets here are scaled and then added to stoneLocation, which is set unscaled in
            // Initialize.
            missionScreenLocation = new Vector2(50, 400) * conversionRate + stoneLocation;

            #region illos
            illos = new Texture2D[4];
            for (int i = 0; i < 4; i++)
            {
                illos[i] = menu.LoadImage("screens\\m_illos_" + i);
            }
            illoSize = new Vector2(illos[0].Width, illos[0].Height) * conversionRate;
            illoLocation = new Vector2(0, 0);
            currentIllo = 0;
            #endregion

            playerN = new Texture2D[3];
            playerNLocation = new Vector2[3];
            playerConnected = new bool[3];
            playerIsIn = new bool[3];
            playerWantsIn = new bool[3];
            for (int i = 0; i < 3; i++)
            {
                // Labels use file suffixes 2 to 4 to match players 2 to 4. Every player starts
                // disconnected, out and not waiting.
                playerN[i] = menu.LoadImage("screens\\m_men_p" + (i + 2));
                playerConnected[i] = false;
                playerIsIn[i] = false;
                playerWantsIn[i] = false;
            }
            playerNSize = new Vector2(playerN[0].Width, playerN[0].Height) * conversionRate;
            // Rows are 40 design units apart, with player 2 at the highest Y.
            playerNLocation[0] = new Vector2(50, 330) * conversionRate + stoneLocation;
            playerNLocation[1] = new Vector2(50, 290) * conversionRate + stoneLocation;
            playerNLocation[2] = new Vector2(50, 250) * conversionRate + stoneLocation;

            playerIM = menu.LoadImage("screens\\b_im");
            playerIMSize = new Vector2(playerIM.Width, playerIM.Height) * conversionRate;
            // Both offsets are relative to a row; AdditionalDraw adds the row's location, and the
            // in/out marker sits a further (48, 1) past the playerIM image.
            playerIMLocation = new Vector2(85, 0) * conversionRate;

            inOut = new Texture2D[2];
            inOut[0] = menu.LoadImage("screens\\tn_out");
            inOut[1] = menu.LoadImage("screens\\tn_in");
            inOutSize = new Vector2(inOut[0].Width, inOut[0].Height) * conversionRate;
            inOutLocation = new Vector2(48, 1) * conversionRate + playerIMLocation;

            stash = menu.LoadImage("screens\\b_stash");
            stashSize = new Vector2(stash.Width, stash.Height) * conversionRate;
            stashLocation = new Vector2(50, 150) * conversionRate + stoneLocation;

            numberTexture = menu.LoadImage("screens\\m_numbers");
            // The numbers texture and moneySize are passed to DrawMenuNumber to render
            // currentMoney.
            moneyLocation = new Vector2(230, 153) * conversionRate + stoneLocation;
            moneySize = new Vector2(20, 26) * conversionRate;

            //wishing
            currentWordImage = 4;
            wordImageLocation[4] = new Vector2(150, 110);
        }

        public override void AdditionalDraw()
        {
            #region illos
            draw2d.DrawImage(illos[currentIllo], illoLocation, illoSize, fadeInAlpha);
            #endregion

            draw2d.DrawImage(stone, stoneLocation, stoneSize, fadeInAlpha);
            // currentMission indexes missionScreens, so it must lie between 0 and MissionCount -
            // 1.
            draw2d.DrawImage(missionScreens[playersProgress.currentMission], missionScreenLocation, missionScreenSize, fadeInAlpha);

            #region draw players
            for (int i = 0; i < 3; i++)
            {
                // Only connected players get a row; inOut[1] marks a player who is in and inOut[0]
                // one who is out.
                if (playerConnected[i])
                {
                    draw2d.DrawImage(playerN[i], playerNLocation[i], playerNSize, fadeInAlpha);
                    draw2d.DrawImage(playerIM, playerIMLocation + playerNLocation[i], playerIMSize, fadeInAlpha);
                    if (playerIsIn[i])
                        draw2d.DrawImage(inOut[1], inOutLocation + playerNLocation[i], inOutSize, fadeInAlpha);
                    else
                        draw2d.DrawImage(inOut[0], inOutLocation + playerNLocation[i], inOutSize, fadeInAlpha);
                }
            }
            #endregion

            for (int i = 0; i < controls.Count; i++)
            {
                // The selection highlight multiplies its own pulse (selectionFade) by the screen
                // fade.
                if (i == currentControl)
                    draw2d.DrawImage(selection, controls[i].location + selectionLocationOffset, selectionSize, selectionFade * fadeInAlpha);
                controls[i].Draw(draw2d, fadeInAlpha);
            }

            draw2d.DrawImage(selectBack, selectBackLocation, selectBackSize, fadeInAlpha);

            #region Stash
            draw2d.DrawImage(stash, stashLocation, stashSize, fadeInAlpha);
            draw2d.DrawMenuNumber(playersProgress.currentMoney, moneyLocation, moneySize, numberTexture, fadeInAlpha);
            #endregion

        }

        public override void AdditionalOnWaterDraw()
        {

        }

        public override void AdditionalUpdate(GameTime gameTime)
        {
            // While the Guide is open, nothing here runs, including the narration start.
            if (Guide.IsVisible) return;
           
            // The sequence is X, then Y three times: X sets unlock[0], and each Y moves one stage
            // further. The Y checks run from the last stage to the first, so one press advances
            // only one stage. On the third Y, lastBeatMission becomes 15 and the flags clear. Any
            // listed button or a stick push past 0.5 resets the sequence; X and Y are not in that
            // list.
            if (!Guide.IsTrialMode)
            {
                Vector2 newInput = localUsers[0].GetRightStick();
                if (Math.Abs(newInput.X) > 0.5 || Math.Abs(newInput.Y) > 0.5 || localUsers[0].PressedMenuDown()
                    || localUsers[0].PressedMenuUp() || localUsers[0].PressedMenuLeft() || localUsers[0].PressedMenuRight()
                    || localUsers[0].PressedRightBumper() || localUsers[0].PressedRightTrigger()
                    || localUsers[0].PressedLeftBumper() || localUsers[0].PressedLeftTrigger()
                    || localUsers[0].PressedStart() || localUsers[0].PressedBack()
                    || localUsers[0].PressedA() || localUsers[0].PressedB())
                    ClearCheat();

                if (localUsers[0].PressedX())
                    unlock[0] = true;
                if (localUsers[0].PressedY() && unlock[2])
                {
                    playersProgress.lastBeatMission = 15;
                    sounds.PlayMenuEffect();
                    ClearCheat();
                }
                if (localUsers[0].PressedY() && unlock[1])
                    unlock[2] = true;
                if (localUsers[0].PressedY() && unlock[0])
                    unlock[1] = true;

            }


            // The mission number is saved before the menu call, and narration is stopped and the
            // story screen reloaded only if the number actually changed; otherwise the press has
            // no further effect.
            if (localUsers[0].PressedLeftBumper())
            {
                int cmission = playersProgress.currentMission;
                menu.GoToPreviousMission();
                if (cmission != playersProgress.currentMission)
                {
                    sounds.StopMissionStory();
                    sounds.PlayMenuEffect();
                    menu.ExecuteAction(ActionType.reloadStoryMode);
                }
            }
            if (localUsers[0].PressedRightBumper())
            {
                int cmission = playersProgress.currentMission;
                menu.GoToNextMission();
                if (cmission != playersProgress.currentMission)
                {
                    sounds.StopMissionStory();
                    sounds.PlayMenuEffect();
                    menu.ExecuteAction(ActionType.reloadStoryMode);
                }
            }

            #region checkingplayers
            // Local users 1 to 3 map to array index i - 1. A user who disconnects while in is
            // taken out and stops playing.
            for (int i = 1; i < 4; i++)
            {
                playerConnected[i - 1] = localUsers[i].active;
                if (!playerConnected[i - 1] && playerIsIn[i - 1])
                {
                    playerIsIn[i - 1] = false;
                    localUsers[i].playing = false;
                }
                // A or Start toggles that player in or out and copies the result into
                // localUsers[i].playing.
                if (localUsers[i].PressedA() || localUsers[i].PressedStart() || playerWantsIn[i -1])
                {
                    playerIsIn[i - 1] = !playerIsIn[i - 1];
                    localUsers[i].playing = playerIsIn[i - 1];
                    // A profile is looked up only when joining without one already held, using the
                    // user's controller index into the signed-in gamers.
                    if (localUsers[i].playing && localUsers[i].profile == null)
                    {
                        localUsers[i].profile = Gamer.SignedInGamers[localUsers[i].controller];
                        // With no signed-in profile, the join toggle is undone and the sign-in
                        // guide opens. playerWantsIn makes the join try again once the guide has
                        // closed; a retry that still finds no profile (the guide was cancelled)
                        // clears it instead of opening the guide again.
                        if (localUsers[i].profile == null)
                        {
                            playerIsIn[i - 1] = !playerIsIn[i - 1];
                            localUsers[i].playing = playerIsIn[i - 1];
                            if (!playerWantsIn[i - 1])
                                Guide.ShowSignIn(4, false);
                            playerWantsIn[i - 1] = !playerWantsIn[i - 1];
                        }
                        else
                        {
                            // Uses the same presence mode that AdditionalOnShow sets for active
                            // users.
                            localUsers[i].profile.Presence.PresenceMode = (GamerPresenceMode)19;
                            playerWantsIn[i - 1] = false;
                        }
                    }
                }
            }
            #endregion
            // Narration for the current mission starts once, 1000 ms after the screen is shown.
            // For example, if showTime is 5000, it starts on the first unblocked update after
            // 6000.
            if (gameTime.TotalGameTime.TotalMilliseconds > showTime + playStoryPauseInMillisec && !isPlaying)
            {
                isPlaying = true;
                sounds.PlayMissionStory(playersProgress.currentMission);
            }
            // Player 1's A or B stops the narration; it does not restart until the screen is shown
            // again.
            if (localUsers[0].PressedA() || localUsers[0].PressedB())
                sounds.StopMissionStory();
        }

        /// <summary>
        /// Resets all four sequence flags; called on load, after the sequence completes, and
        /// whenever another input breaks the sequence.
        /// </summary>
        public void ClearCheat()
        {
            for (int i = 0; i < 4; i++)
                unlock[i] = false;
        }

        /// <summary>
        /// Restarts the narration delay, marks player 1 as playing and fetches the progress that
        /// Draw and Update use.
        /// </summary>
        public override void AdditionalOnShow(GameTime gameTime)
        {
            showTime = (float)gameTime.TotalGameTime.TotalMilliseconds;
            isPlaying = false;
            localUsers[0].playing = true;
            playersProgress = menu.GetCurrentProgress();


            // Only mission 5 passes false to ResetCanGiveOrders; every other mission passes true.
            if (playersProgress.currentMission == 5)
                users.ResetCanGiveOrders(false);
            else
                users.ResetCanGiveOrders(true);

            // Every active user who has a profile gets the same presence mode set.
            for (int i = 0; i < 4; i++)
                if (localUsers[i].active)
                    if (localUsers[i].profile != null)
                        localUsers[i].profile.Presence.PresenceMode = (GamerPresenceMode)19;

            // Missions 2, 3, 8, 10 and 14 use illustration 1, and missions 4, 9 and 12 use
            // illustration 3; all others keep 0. For example, mission 9 gives 3.
            currentIllo = 0;
            if (playersProgress.currentMission == 2 ||
                playersProgress.currentMission == 3 ||
                playersProgress.currentMission == 8 ||
                playersProgress.currentMission == 10 ||
                playersProgress.currentMission == 14)
                currentIllo = 1;
            if (playersProgress.currentMission == 4 ||
                playersProgress.currentMission == 9 ||
                playersProgress.currentMission == 12)
                currentIllo = 3;
        }
    }

}
