using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace adrift
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class DisplayFPS : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// Frames-per-second overlay; the counters only run while gather is set and text only shows
        /// while show is set.
        /// </summary>
        SpriteBatch spriteBatch;
        KeyboardState preKeyboardState;
        GamePadState preGamePadState;
        bool gather = false;
        bool show = false;
        
        float totalTime;
        float numFrames;
        float fps;
        float average;
        float count;

        public float blah1 = 0;
        public float blah2 = 0;
        public float blah3 = 0;
        public float blah4 = 0;

        string [] digitStrings;
        int shownDigit;

        SpriteFont font;


        public DisplayFPS(Game game) : base(game)
        {
            // Adds itself to the game's components, so callers must not add it again.
            Game.Components.Add(this);
        }

        /// <summary>
        /// Allows the game component to perform any initialization it needs to before starting
        /// to run.  This is where it can query for any required services and load content.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = Game.Content.Load<SpriteFont>(@"fonts\GameFont");
            base.LoadContent();

            digitStrings = new string[10];
            shownDigit = 0;
            digitStrings[0] = "0";
            digitStrings[1] = "1";
            digitStrings[2] = "2";
            digitStrings[3] = "3";
            digitStrings[4] = "4";
            digitStrings[5] = "5";
            digitStrings[6] = "6";
            digitStrings[7] = "7";
            digitStrings[8] = "8";
            digitStrings[9] = "9";


        }

        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            if (show)
            {
                DrawText();
            }
            if (gather)
            {
                totalTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                numFrames++;
                if (totalTime > 1f)
                {
                    fps = numFrames / totalTime;

                    totalTime = 0;
                    numFrames = 0;
                    
                    // Running mean over completed one-second windows, e.g. averages of 50 and 60
                    // give 55.
                    average = (average * count + fps) / (count + 1);
                    count++;
                }
            }

        }

        /// <summary>
        /// Steps the shown digit 0 through 9 and wraps back to 0.
        /// </summary>
        public void Change()
        {
            shownDigit ++;
            if (shownDigit > 9)
                shownDigit = 0;
        }

        private void DrawText()
        {

            // The device states that the batch changes are saved and put back after it, so the
            // game's 3D drawing is not disturbed.
            BlendState oldBlendState = GraphicsDevice.BlendState;
            DepthStencilState oldDepthStencilState = GraphicsDevice.DepthStencilState;
            RasterizerState oldRasterizerState = GraphicsDevice.RasterizerState;
            SamplerState oldSamplerState = GraphicsDevice.SamplerStates[0];
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            spriteBatch.DrawString(font, digitStrings[shownDigit],
                new Vector2(100, 80), Color.Yellow);

            spriteBatch.End();
            GraphicsDevice.BlendState = oldBlendState;
            GraphicsDevice.DepthStencilState = oldDepthStencilState;
            GraphicsDevice.RasterizerState = oldRasterizerState;
            GraphicsDevice.SamplerStates[0] = oldSamplerState;
        }
    }
}
