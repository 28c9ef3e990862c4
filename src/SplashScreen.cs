/*
 * Press-start screen built on MenuScreen: it shows a single button and moves to the main menu once
 * user 0 has a signed-in profile. AdditionalUpdate calls CheckUser0ForProfile when the user
 * service finds user one, and keeps calling it every frame while a sign-in it opened is pending.
 * That check either opens the system sign-in or, with a profile, registers the player and runs
 * goToMainMenu.
 */
#region Using Statements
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
    /// shows image the press start image
    /// </summary>
    public class SplashScreen : MenuScreen
    {
        /// <summary>
        /// True between opening the sign-in guide and finding a profile; drives the repeated check
        /// in AdditionalUpdate.
        /// </summary>
        private bool signInStarted;

        public SplashScreen()
            : base()
        {
        }

        public override void Initialize()
        {

            stoneLocation = new Vector2(406, -500);

            headLocation = new Vector2(-500, -500);

            onB = ActionType.nothing;

            //press start sign
            controls.Add(new Button("screens\\b_press_start", stoneLocation, new Vector2(50, 565),
                        ActionType.nothing, 0));

            controls[0].playMenuClick = false;

            signInStarted = false;
        }

        public override void AdditionalLoad(Game game)
        {
            currentWordImage = 0;
            wordImageLocation[0] = new Vector2(125, 170);
        }

        public override void AdditionalUpdate(GameTime gameTime)
        {
            if (!Guide.IsVisible)
                if (users.FindUserOne())
                    CheckUser0ForProfile();

                // Separate from the check above despite the indentation, so it runs whether or not
                // FindUserOne succeeded.
                if (!Guide.IsVisible)
                    if (signInStarted)
                        CheckUser0ForProfile();         
        }

        public void CheckUser0ForProfile()
        {

            // Indexed by the controller assigned to user 0; the result is null when no profile is
            // signed in on it.
            localUsers[0].profile = Gamer.SignedInGamers[localUsers[0].controller];

            if (localUsers[0].profile == null)
            {
                    // Opens the guide with one sign-in pane and without requiring online profiles.
                    Guide.ShowSignIn(1, false);
                    signInStarted = true;
            }
            else
            {
                signInStarted = false;
                localUsers[0].profile.Presence.PresenceMode = GamerPresenceMode.InMultiplayerMenu;
                menu.SetSaveDevicePlayer(localUsers[0].profile.PlayerIndex);
                menu.SetUserPressedStart();
                sounds.PlayMenuEffect();
                menu.ExecuteAction(ActionType.goToMainMenu);
            }
        }

        public override void AdditionalOnShow(GameTime gameTime)
        {
            // Cleared so a return to this screen does not resume an earlier pending sign-in.
            signInStarted = false;
        }

        public override void AdditionalDraw()
        {
        }

        public override void AdditionalOnWaterDraw()
        {
        }
    }
}
