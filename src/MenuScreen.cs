/*
 * Abstract base for the menu screens. The constructor calls the subclass's Initialize to fill
 * controls and positions in design coordinates. Load then fetches the game services, scales those
 * positions by conversionRate and loads the shared textures before calling AdditionalLoad. Update
 * drives the fade-in, the pulsing selection highlight and the B, A and up/down input. Draw and
 * OnWaterDraw render the shared art and then call the subclass hooks. Load must run before Update
 * or Draw, because localUsers, menu, sounds and draw2d are only assigned there.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// the base clase that the other screens can inherit
    /// </summary>
    public abstract class MenuScreen
    {
        #region FOR MULTI-THREAD ART
        /// <summary>
        /// Number of word images loaded as screens\at_00 to at_04; currentWordImage chooses which one
        /// is drawn on the water.
        /// </summary>
        public const int wordImageCount = 5;
        /// <summary>
        /// Index into wordImages that OnWaterDraw shows; a value outside 0 to wordImageCount - 1
        /// draws no word image.
        /// </summary>
        public int currentWordImage = 0;
        public Texture2D[] wordImages;
        public Vector2[] wordImageSize;
        public Vector2[] wordImageLocation;



        #endregion

        #region ANIMATE SELECTION
        /// <summary>
        /// Rates are per millisecond: the highlight climbs 0.0005 per ms, so going from changeMin
        /// 0.2 to 1 takes about 1600 ms, and the fade-in at 0.001 per ms reaches full alpha in 1000
        /// ms.
        /// </summary>
        public const float changeSpeed = .0005f;
        public const float changeMin = .2f;
        public const float changeMax = 1.0f;
        public const float fadeInSpeed = .001f;
        /// <summary>
        /// Static, so every screen shares one highlight pulse, and constructing any screen resets
        /// it for all of them.
        /// </summary>
        public static float selectionFade;
        public static float changeDirection;
        #endregion

        #region Member Variables For Menu Screen
        public Texture2D selection;
        public Vector2 selectionSize;
        public Vector2 selectionLocationOffset;

        public Texture2D stone;
        public Vector2 stoneLocation;
        public Vector2 stoneSize;

        /// <summary>
        /// Alpha from 0 to 1 that multiplies every image drawn by this screen; OnShow sets it back
        /// to 0.
        /// </summary>
        public float fadeInAlpha;

        public Texture2D head;
        public Vector2 headLocation;
        public Vector2 headSize;
        public string headFilename;

        /// <summary>
        /// When false, up/down input is ignored but A and B still act.
        /// </summary>
        public bool controlsEnabled;

        public ActionType selectedAction;

        /// <summary>
        /// all the buttons that will be used on the screen
        /// </summary>
        public List<Button> controls;

        /// <summary>
        /// index for the controls
        /// </summary>
        public int currentControl;

        /// <summary>
        /// Action run by the menu when user 0 presses B.
        /// </summary>
        public ActionType onB;

        public List<User> localUsers;

        /// <summary>
        /// When false, Draw skips the stone, head, buttons and select-back and only calls
        /// AdditionalDraw.
        /// </summary>
        public bool defaultDraw;
        #endregion

        #region All Screens
        /// <summary>
        /// Multiplier from design coordinates to screen coordinates, applied to positions and sizes
        /// in Load.
        /// </summary>
        public Vector2 conversionRate;

        public IMenuInterface menu;

        public IUserInterface users;

        public ISoundInterface sounds;

        public IGameStateInterface gpm;

        public IDraw2DInterface draw2d;

        public Texture2D selectBack;
        public Vector2 selectBackLocation;
        public Vector2 selectBackSize;
        #endregion

        #region Abstract Functions. Virtual Function that Every Class Inherits
        /// <summary>
        /// Put initalizaiton code that will be specific to the child class here
        /// </summary>
        public abstract void Initialize();

        /// <summary>
        /// any addition information that need to be loaded
        /// </summary>
        public abstract void AdditionalLoad(Game game);

        public abstract void AdditionalUpdate(GameTime gameTime);

        public abstract void AdditionalOnShow(GameTime gameTime);

        public abstract void AdditionalDraw();

        public abstract void AdditionalOnWaterDraw();
        #endregion

        /// <summary>
        /// Constructor. Inherit this function through a child class
        /// </summary>
        public MenuScreen()
        {
            controlsEnabled = true;

            controls = new List<Button>();

            defaultDraw = true;

            // Set before Initialize so a subclass can replace the head image name there.
            headFilename = "screens\\m_h_adrift";

            // Runs before the derived constructor's body, so a subclass must set up its own state
            // inside Initialize rather than relying on its constructor body.
            Initialize();



            // With no controls, -1 marks that nothing is selected; Update and Draw then skip the A
            // action and the highlight.
            if (controls.Count > 0)
            {
                currentControl = 0;
            }
            else
                currentControl = -1;

            selectionFade = changeMin;
            changeDirection = 1;
            fadeInAlpha = 0;

        }

        /// <summary>
        /// load the data for the m_menu
        /// </summary>
        public void Load(Game game, Vector2 ConversionRate)
        {
            conversionRate = ConversionRate;

            users = (IUserInterface)game.Services.GetService(typeof(IUserInterface));
            gpm = (IGameStateInterface)game.Services.GetService(typeof(IGameStateInterface));
            sounds = (ISoundInterface)game.Services.GetService(typeof(ISoundInterface));
            menu = (IMenuInterface)game.Services.GetService(typeof(IMenuInterface));
            draw2d = (IDraw2DInterface)game.Services.GetService(typeof(IDraw2DInterface));

            localUsers = users.GetUsers();

            //load the controls
            for (int i = 0; i < controls.Count; i++)
                controls[i].Load(menu, conversionRate);

            //load the stone data
            stone = menu.LoadImage("screens\\m_stone");
            stoneSize = new Vector2(stone.Width, stone.Height) * conversionRate;
            // Scales in place the value set in Initialize, so calling Load a second time would
            // scale it again.
            stoneLocation *= conversionRate;

            //load the head data
            head = menu.LoadImage(headFilename);
            headSize = new Vector2(head.Width, head.Height) * conversionRate;
            headLocation *= conversionRate;

            //load the selection data
            selection = menu.LoadImage("screens\\b_current");
            selectionSize = new Vector2(selection.Width, selection.Height) * conversionRate;
            // Highlight offset from each button's location, in design units before scaling.
            selectionLocationOffset = new Vector2(-65, 9) * conversionRate;

            //load the word image data
            wordImages = new Texture2D[wordImageCount];
            wordImageSize = new Vector2[wordImageCount];
            wordImageLocation = new Vector2[wordImageCount];

            for (int i = 0; i < wordImageCount; i++)
            {
                wordImages[i] = menu.LoadImage("screens\\at_0" + i);
                wordImageSize[i] = new Vector2(wordImages[i].Width, wordImages[i].Height);
                wordImageLocation[i] = new Vector2(150, 150);
            }

            selectBack =       menu.LoadImage("screens\\b_select_back");
            selectBackSize =   new Vector2(selectBack.Width, selectBack.Height) * conversionRate;
            // Uses stoneLocation after it was scaled above, so this line must stay below that one.
            selectBackLocation = new Vector2(242, 0) * conversionRate + stoneLocation;

            // Runs last so the subclass sees loaded textures and scaled positions.
            AdditionalLoad(game);
        }

        /// <summary>
        /// update the data for the m_menu
        /// </summary>
        public void Update(GameTime gameTime)
        {
            //fade in
            if (fadeInAlpha < 1.0f)
            {
                // Example: a 16 ms frame adds 0.016, and the clamp below stops it at exactly 1.
                fadeInAlpha += (float)gameTime.ElapsedGameTime.TotalMilliseconds * fadeInSpeed;

                if (fadeInAlpha > 1.0f)
                    fadeInAlpha = 1;
            }

            // changeDirection is +1 or -1, so the highlight alpha rises and falls between about
            // 0.2 and just over 1.
            selectionFade += (float)gameTime.ElapsedGameTime.TotalMilliseconds * changeSpeed*
                    changeDirection;

            if (selectionFade > 1)
                changeDirection = -1;

            if (selectionFade < changeMin)
                changeDirection = 1;


            // Input is ignored while the system guide overlay is shown.
            if (!Guide.IsVisible)
            {

                #region B Button
                if (localUsers[0].PressedB())
                {
                    sounds.PlayMenuEffect();
                    menu.ExecuteAction(onB);
                }
                #endregion

                #region A Button
                // Both checks are needed: currentControl can be -1 even when controls exist, after
                // the up/down search below gives up.
                if (controls.Count > 0 && currentControl >= 0)
                    if (localUsers[0].PressedA())
                    {
                        controls[currentControl].Action(menu, sounds);
                    }
                #endregion

                #region Arrow Controls
                if (controls.Count > 0 && controlsEnabled)
                    if (localUsers[0].PressedMenuUp())
                    {
                        // Counts extra steps; moving skips every control whose userControl is not
                        // 0. Example: three controls with userControl 0, 1, 0 and currentControl
                        // 0: up wraps to 2 and stops; down goes to 1, skips it, and stops at 2.
                        int i = 0;
                        GoUp();

                        while (controls[currentControl].userControl != 0)
                        {
                            i++;
                            GoUp();

                            // After eleven extra steps with no control having userControl 0,
                            // selection is cleared to -1 instead of looping forever.
                            if (i > 10)
                            {
                                currentControl = -1;
                                break;
                            }
                        }
                    }

                //down
                if (controls.Count > 0 && controlsEnabled)
                    if (localUsers[0].PressedMenuDown())
                    {
                        int i = 0;
                        GoDown();

                        while (controls[currentControl].userControl != 0)
                        {
                            i++;
                            GoDown();

                            if (i > 10)
                            {
                                currentControl = -1;
                                break;
                            }
                        }
                    }
                #endregion

            }
            AdditionalUpdate(gameTime);
        }

        /// <summary>
        /// if the screen should perform any operations when is turned on use this function
        /// </summary>
        public void OnShow(GameTime gameTime)
        {
            fadeInAlpha = 0;
            AdditionalOnShow(gameTime);
        }

        /// <summary>
        /// Menu control is set to go up
        /// </summary>
        private void GoUp()
        {
            // Wraps from the first control to the last; starting from -1 it also lands on the
            // last.
            currentControl--;

            if (currentControl < 0)
                currentControl = controls.Count - 1;
        }

        /// <summary>
        /// Menu control is set to go down
        /// </summary>
        private void GoDown()
        {
            currentControl++;

            // Wraps past the last control back to 0; starting from -1 it lands on 0.
            if (currentControl == controls.Count)
                currentControl = 0;
        }


        /// <summary>
        /// Draw the menu screen here
        /// </summary>
        public void Draw()
        {
            if (defaultDraw)
            {
                draw2d.DrawImage(stone, stoneLocation, stoneSize , fadeInAlpha);
                draw2d.DrawImage(head, headLocation, headSize , fadeInAlpha);

                for (int i = 0; i < controls.Count; i++)
                {
                    // The highlight is drawn before the button and its alpha combines both fades,
                    // for example 0.6 × 0.5 = 0.3.
                    if (i == currentControl)
                        draw2d.DrawImage(selection,
                            controls[i].location + selectionLocationOffset,
                            selectionSize,
                            selectionFade * fadeInAlpha);

                    controls[i].Draw(draw2d,fadeInAlpha);

                }

                 
                draw2d.DrawImage(selectBack, selectBackLocation, selectBackSize , fadeInAlpha);
            }
            // Called even when defaultDraw is false.
            AdditionalDraw();

           
        }

        /// <summary>
        /// Draw the menu screen here
        /// </summary>
        public void OnWaterDraw()
        {


            // Guards the array index; wordImages is null until Load has run.
            if (currentWordImage >= 0 && currentWordImage < wordImageCount)
                draw2d.DrawOnWaterImage(wordImages[currentWordImage], wordImageLocation[currentWordImage], wordImageSize[currentWordImage], fadeInAlpha);

            AdditionalOnWaterDraw();
        }

    }
}
