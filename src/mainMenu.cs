/*
 * Runs the title menu: it lays out a button column, drives a set of overlay panels from the first
 * local user's input each frame, and draws whichever panels are open. Initialize builds five
 * buttons in trial mode, including a buy button, or four otherwise. AdditionalLoad loads the
 * overlay images and scales them by conversionRate. AdditionalOnShow fetches the save device that
 * AdditionalUpdate polls. Story mode opens a sub-menu to start a new game, which asks for
 * overwrite confirmation, or to continue, which waits on a load. Buy leads to the marketplace or a
 * sign-in prompt.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace adrift
{
    public class MainMenu : MenuScreen
    {
        /// <summary>
        /// Cleared on each exit from the save path; while true together with confirmActive,
        /// AdditionalUpdate waits on the save device and reads no other input.
        /// </summary>
        bool saveStarted = false;
        /// <summary>
        /// True from the moment Continue is chosen until the save device reports that the load
        /// ended; while set with moreMenuActive, AdditionalUpdate reads no input.
        /// </summary>
        bool loadStarted = false;

        const int msCount = 2;
        Texture2D moreStone;
        Vector2 moreStoneSize, moreStoneLocation;
        /// <summary>
        /// Sub-menu entries: index 0 starts a new game, index 1 continues; msCurrent selects
        /// between them.
        /// </summary>
        Texture2D[] moreSelection;
        Vector2[] moreSelectionLocation, moreSelectionSize;
        /// <summary>
        /// Index into moreSelection, 0 or 1; reset to 0 whenever the sub-menu closes into story
        /// mode.
        /// </summary>
        int msCurrent;
        /// <summary>
        /// While true the button column is disabled and currentControl is -1, so the story-mode
        /// check at the top of AdditionalUpdate cannot fire again.
        /// </summary>
        bool moreMenuActive;

        /// <summary>
        /// Top-left of the panel shared by the overwrite, failed-load and sign-in prompts; their
        /// text and OK button sit at scaled offsets from it.
        /// </summary>
        Vector2 confirmStoneLocation;
        Texture2D confirmButton;
        Vector2 confirmButtonSize, confirmButtonLocation;
        Texture2D confirmText;
        Vector2 confirmTextSize, confirmTextLocation;
        bool confirmActive;

        Texture2D confirmLoadText;
        Vector2 confirmLoadTextSize, confirmLoadTextLocation;
        /// <summary>
        /// Shown when a load ends without a game loaded; it sits over the sub-menu, which stays
        /// open.
        /// </summary>
        bool confirmLoadActive;

        bool loginToLiveActive;
        Texture2D loginToLiveText;
        Vector2 loginToLiveTextSize;
        /// <summary>
        /// Set when the sign-in guide is opened, so the first update after the guide closes
        /// re-reads the profile.
        /// </summary>
        bool signInStarted;

        PlayerSaveDevice psd;
        
        /// <summary>
        /// Trial state seen last; a change from trial to full runs SwitchToComplete once.
        /// </summary>
        bool currentTrialState;

        public MainMenu()
        {
        }

        public override void Initialize()
        {
            stoneLocation = new Vector2(406f, 70f);
            headLocation = new Vector2(369f, 500);

            // Trial layout has five buttons 65 units apart, with buy at index 3; story mode and
            // buy carry ActionType.nothing because AdditionalUpdate handles them by index.
            if (Guide.IsTrialMode)
            {
                controls.Add(new Button("screens\\b_story_mode", stoneLocation, new Vector2(50, 295), ActionType.nothing));
                controls.Add(new Button("screens\\b_party_mode", stoneLocation, new Vector2(50, 230), ActionType.goToPartyMode));
                controls.Add(new Button("screens\\b_options", stoneLocation, new Vector2(50, 165), ActionType.goToOptions));
                controls.Add(new Button("screens\\b_buy", stoneLocation, new Vector2(50, 100), ActionType.nothing));
                controls.Add(new Button("screens\\b_exit", stoneLocation, new Vector2(50, 35), ActionType.exitGame));
            }
            else
            {
                // Full layout drops buy and moves the upper three down by 65, so exit keeps the
                // same offset.
                controls.Add(new Button("screens\\b_story_mode", stoneLocation, new Vector2(50, 230), ActionType.nothing));
                controls.Add(new Button("screens\\b_party_mode", stoneLocation, new Vector2(50, 165), ActionType.goToPartyMode));
                controls.Add(new Button("screens\\b_options", stoneLocation, new Vector2(50, 100), ActionType.goToOptions));
                controls.Add(new Button("screens\\b_exit", stoneLocation, new Vector2(50, 35), ActionType.exitGame));
            }

            onB = ActionType.nothing;

            currentTrialState = Guide.IsTrialMode;
        }

        public override void AdditionalLoad(Game game)
        {
            moreStone = menu.LoadImage("screens\\m_stone_240");
            // Sizes and positions are given in base units and multiplied by conversionRate, e.g.
            // the sub-menu panel at (800, 135) times that rate.
            moreStoneSize = conversionRate * new Vector2(moreStone.Width, moreStone.Height);
            moreStoneLocation = new Vector2(800, 135) * conversionRate;
            moreSelection = new Texture2D[2];
            moreSelectionSize = new Vector2[2];
            moreSelectionLocation = new Vector2[2];
            moreSelection[0] = menu.LoadImage("screens\\b_start_new_game");
            moreSelection[1] = menu.LoadImage("screens\\b_continue_game");
            for (int i = 0; i < 2; i++)
                moreSelectionSize[i] = conversionRate * new Vector2(moreSelection[i].Width, moreSelection[i].Height);
            moreSelectionLocation[0] = new Vector2(850, 265) * conversionRate;
            moreSelectionLocation[1] = new Vector2(850, 200) * conversionRate;
            moreMenuActive = false;
            msCurrent = 0;

            confirmStoneLocation = new Vector2(500, 200) * conversionRate;
            confirmText = menu.LoadImage("screens\\b_overwrite");
            confirmTextSize = conversionRate * new Vector2(confirmText.Width, confirmText.Height);
            // Offsets such as (50, 113) are scaled first and then added to the already scaled
            // panel anchor.
            confirmTextLocation = new Vector2(50, 113) * conversionRate + confirmStoneLocation;

            confirmLoadText = menu.LoadImage("screens\\b_bad_load");
            confirmLoadTextSize = conversionRate * new Vector2(confirmLoadText.Width, confirmLoadText.Height);
            confirmLoadTextLocation = new Vector2(50, 120) * conversionRate + confirmStoneLocation;

            confirmButton = menu.LoadImage("screens\\b_ok");
            confirmButtonSize = conversionRate * new Vector2(confirmButton.Width, confirmButton.Height);
            confirmButtonLocation = new Vector2(50, 50) * conversionRate + confirmStoneLocation;

            confirmLoadActive = false;
            confirmActive = false;

            loginToLiveActive = false;
            loginToLiveText = menu.LoadImage("screens\\b_live_profile");
            loginToLiveTextSize = new Vector2(loginToLiveText.Width, loginToLiveText.Height);
            signInStarted = false;

            currentWordImage = 1;
            wordImageLocation[1] = new Vector2(120, 110+20);
        }

        public override void  AdditionalUpdate(GameTime gameTime)
        {
            // While the platform guide is on screen it owns input, so nothing changes; this also
            // holds back the sign-in follow-up below until the guide closes.
            if (Guide.IsVisible)
                return;

            // During a load every frame returns here; success resets the sub-menu and enters story
            // mode, failure keeps the sub-menu open and shows the failed-load prompt.
            if (moreMenuActive && loadStarted)
            {
                if (psd.GameLoadEnded)
                {
                    if (psd.GameLoaded)
                    {
                        moreMenuActive = false;
                        controlsEnabled = true;
                        msCurrent = 0;
                        currentControl = 0;
                        loadStarted = false;
                        menu.ExecuteAction(ActionType.goToStoryMode);
                    }
                    else
                    {
                        loadStarted = false;
                        confirmLoadActive = true;
                    }
                }
                return;
            }
            
            // currentControl is -1 while an overlay owns input, so this fires only from the button
            // column.
            if (currentControl == 0 && localUsers[0].PressedA())
            {
                // Trial players go straight into story mode with trial progress; full players get
                // the new/continue sub-menu.
                if (Guide.IsTrialMode)
                {
                    sounds.PlayMenuEffect();
                    controlsEnabled = true;
                    currentControl = 0;
                    menu.CreateTrialProgress();
                    menu.ExecuteAction(ActionType.goToStoryMode);
                }
                else
                {
                    moreMenuActive = true;
                    controlsEnabled = false;
                    currentControl = -1;
                }
            }
            else if (confirmLoadActive && (localUsers[0].PressedB() || localUsers[0].PressedA()))
            {
                // Tested ahead of the sub-menu's B branch, so B here closes only this prompt.
                confirmLoadActive = false;
                sounds.PlayMenuEffect();
            }
            else if (moreMenuActive && !confirmActive && localUsers[0].PressedB())
            {
                // Closing the sub-menu hands input back to the button column at story mode.
                sounds.PlayMenuEffect();
                moreMenuActive = false;
                controlsEnabled=true;
                currentControl = 0;
                
            }
            else
            {
                // With two entries, either direction toggles between 0 and 1.
                if (moreMenuActive && !confirmActive && !confirmLoadActive && (localUsers[0].PressedMenuDown() || localUsers[0].PressedMenuUp()))
                {
                    if (msCurrent == 0)
                        msCurrent = 1;
                    else
                        msCurrent = 0;
                }

                // When this or the next branch takes an A press, the else block is skipped for the
                // frame, so the same press cannot also confirm the new prompt.
                if (moreMenuActive && !confirmActive && !confirmLoadActive && msCurrent == 0 && localUsers[0].PressedA())
                {
                    sounds.PlayMenuEffect();
                    confirmActive = true;
                }
                else if (moreMenuActive && !confirmActive && !confirmLoadActive && msCurrent == 1 && localUsers[0].PressedA())
                {
                    sounds.PlayMenuEffect();
                    // menu.LoadGame starts the load; the loadStarted check at the top of
                    // AdditionalUpdate waits for its outcome.
                    loadStarted = true;
                    menu.LoadGame();
                }
                else
                {
                    // While a save is flagged in progress, returns every frame and leaves the
                    // prompt only once the device reports a successful save.
                    if (confirmActive && saveStarted)
                    {
                        if (psd.GameSaveEnded)
                        {
                            if (psd.GameSaved)
                            {
                                saveStarted = false; 
                                confirmActive = false;
                                moreMenuActive = false;
                                controlsEnabled = true;
                                msCurrent = 0;
                                currentControl = 0;

                                menu.ExecuteAction(ActionType.goToStoryMode);
                            }

                        }

                        return;
                    }

                    // B is tested before A, so a B press clears confirmActive and the A check
                    // below sees false in the same frame.
                    if (confirmActive && localUsers[0].PressedB())
                    {
                        confirmActive = false;
                        sounds.PlayMenuEffect();
                    }

                    // Confirming resets all overlay state before creating fresh progress, saving
                    // it and entering story mode.
                    if (confirmActive && localUsers[0].PressedA())
                    {
                        saveStarted = false;
                        confirmActive = false;
                        moreMenuActive = false;
                        controlsEnabled = true;
                        msCurrent = 0;
                        currentControl = 0;

                        sounds.PlayMenuEffect();
                        menu.CreateNewProgressAndSave();
                        menu.ExecuteAction(ActionType.goToStoryMode);
                    }

                    // Buy is index 3 only in trial mode; after SwitchToComplete index 3 is exit,
                    // and the IsTrialMode test keeps this branch off it.
                    if (!confirmActive && !moreMenuActive && currentControl == 3 && localUsers[0].PressedA() && Guide.IsTrialMode)
                    {
                        if (localUsers[0].profile != null && localUsers[0].profile.Privileges.AllowPurchaseContent)
                        {
                            Guide.ShowMarketplace(localUsers[0].controller);
                        }
                        else
                        {
                            // Without a profile allowed to buy, the sign-in panel takes over
                            // input; returning skips the sign-in handling below for this frame.
                            loginToLiveActive = true;

                            controlsEnabled = false;
                            currentControl = -1;
                            
                            return;
                        }
                    }

                    // Runs on the first update after the sign-in guide closes; without purchase
                    // rights the panel stays up with signInStarted cleared, so A retries and B
                    // dismisses.
                    if(loginToLiveActive && signInStarted)
                    {
                        signInStarted = false;
                        localUsers[0].profile = Gamer.SignedInGamers[localUsers[0].controller];
                        if (localUsers[0].profile != null && localUsers[0].profile.Privileges.AllowPurchaseContent)
                        {
                            loginToLiveActive = false;
                            controlsEnabled = true;
                            currentControl = 3;
                            Guide.ShowMarketplace(localUsers[0].controller);
                            
                        }
                    }
                    else
                    {
                        if (loginToLiveActive && localUsers[0].PressedA())
                        {
                            // Opens the sign-in guide with one pane, limited to online profiles.
                            Guide.ShowSignIn(1, true);
                            signInStarted = true;
                            
                        }

                        if (loginToLiveActive && localUsers[0].PressedB())
                        {
                            loginToLiveActive = false;
                            controlsEnabled = true;
                            currentControl = 3;
                        }

                        // Trial state can change while this screen is open; only a change to the
                        // full version rebuilds the buttons.
                        if (Guide.IsTrialMode != currentTrialState)
                        {
                            currentTrialState = Guide.IsTrialMode;
                            if (!currentTrialState)
                                SwitchToComplete();
                        }
                      
                    }
                }

            }

        }

        /// <summary>
        /// Turns the trial layout into the full one: the 65-unit shift, scaled by conversionRate.Y,
        /// is the gap between trial and full offsets in Initialize (story mode 295 to 230), and
        /// removing index 3 drops buy so exit becomes index 3.
        /// </summary>
        public void SwitchToComplete()
        {
            controls[0].location.Y -= 65 * conversionRate.Y;
            controls[1].location.Y -= 65 * conversionRate.Y;
            controls[2].location.Y -= 65 * conversionRate.Y;
            controls.RemoveAt(3);
            currentControl = 0;
        }

        public override void AdditionalOnShow(GameTime gameTime)
        {
            // Re-fetched on each show, before updates poll its load and save flags.
            psd = menu.GetPlayerSaveDevice();
        }

        public override void AdditionalDraw()
        {
            // Panels draw in order, so the overwrite, failed-load and sign-in panels cover the
            // sub-menu.
            if (moreMenuActive)
            {
                draw2d.DrawImage(moreStone, moreStoneLocation, moreStoneSize);
                // The highlight leaves the sub-menu while the overwrite prompt is open, and is
                // drawn before the entries so they sit on top.
                if (!confirmActive)
                    draw2d.DrawImage(selection, moreSelectionLocation[msCurrent] + selectionLocationOffset, selectionSize, selectionFade);

                for(int i=0;i<2;i++)
                    draw2d.DrawImage(moreSelection[i], moreSelectionLocation[i], moreSelectionSize[i]);
            }

            if (confirmActive)
            {
                // Each prompt reuses the sub-menu stone at the shared anchor and has one OK
                // button, which always carries the highlight.
                draw2d.DrawImage(moreStone, confirmStoneLocation, moreStoneSize);
                draw2d.DrawImage(confirmText, confirmTextLocation, confirmTextSize);
                draw2d.DrawImage(selection, confirmButtonLocation + selectionLocationOffset, selectionSize, selectionFade);
                draw2d.DrawImage(confirmButton, confirmButtonLocation, confirmButtonSize);
            }

            if (confirmLoadActive)
            {
                draw2d.DrawImage(moreStone, confirmStoneLocation, moreStoneSize);
                draw2d.DrawImage(confirmLoadText, confirmLoadTextLocation, confirmLoadTextSize);
                draw2d.DrawImage(selection, confirmButtonLocation + selectionLocationOffset, selectionSize, selectionFade);
                draw2d.DrawImage(confirmButton, confirmButtonLocation, confirmButtonSize);
            }

            if(loginToLiveActive)
            {
                draw2d.DrawImage(moreStone, confirmStoneLocation, moreStoneSize);
                // The sign-in message shares the overwrite text position.
                draw2d.DrawImage(loginToLiveText, confirmTextLocation, loginToLiveTextSize);
                draw2d.DrawImage(selection, confirmButtonLocation + selectionLocationOffset, selectionSize, selectionFade);
                draw2d.DrawImage(confirmButton, confirmButtonLocation, confirmButtonSize);

            }
        }

        /// <summary>
        /// This screen adds nothing to the water pass.
        /// </summary>
        public override void AdditionalOnWaterDraw()
        {
           
        }
    }
}
