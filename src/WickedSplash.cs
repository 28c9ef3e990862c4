/*
 * Runs a timed splash that fades a head image in over a black background, then fades in a text
 * image, holds both, and fades everything out. The menu then moves on to the second splash screen.
 * AdditionalOnShow zeroes startTime so the next AdditionalUpdate restarts the timeline. mState
 * then moves through four phases: 0–2000 ms, 2000–4000 ms, a hold until 6000 ms and a fade-out
 * from 6000 to 8000 ms. During the first three phases, if the guide is hidden and
 * users.FindUserOne returns true, the screen jumps to the fade-out and requests the next screen at
 * once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace adrift
{
    public class WickedSplash : MenuScreen
    {
      /// <summary>
      /// Length of each fade phase, in milliseconds.
      /// </summary>
      const float fadeDuration = 2000;
      Texture2D text;
      Vector2 textLocation;
      Vector2 textSize;
      float headAlpha, textAlpha;
      float bgAlpha;
      Texture2D background;
      Vector2 bgSize;
      Vector2 bgLocation;
      double startTime = 0;
      int mState;
		public WickedSplash()
      {
			
      }

      public override void Initialize()
      {
        onB = ActionType.nothing;
      }

      public override void AdditionalLoad(Game game)
      {
        background = menu.LoadImage("screens\\m_wicked_black");
        // The background is fixed at 1280x720, while the head and text sizes and locations are
        // scaled by conversionRate.
        bgSize = new Vector2(1280, 720);
        bgLocation = Vector2.Zero;
        head = menu.LoadImage("screens\\m_wicked_head");
        text = menu.LoadImage("screens\\m_wicked_text");
        headSize = new Vector2(head.Width, head.Height) * conversionRate;
        textSize = new Vector2(text.Width, text.Height) * conversionRate;
        headLocation = new Vector2(490, 275) * conversionRate;
        textLocation = new Vector2(490, 145) * conversionRate;
        headAlpha = 1f;
        textAlpha = 1f;
        bgAlpha = 1f;
        startTime = 0;
        defaultDraw = false;
        currentWordImage = -1;
		}

		public override void AdditionalUpdate(GameTime gameTime)
      {
        // A zero startTime means the screen was just shown, so the timeline restarts from the
        // current game time.
        if (startTime == 0)
        {
          bgAlpha = 1f;
          headAlpha = 0f;
          textAlpha = 0f;
          mState = 0;
          startTime = gameTime.TotalGameTime.TotalMilliseconds;
        }
        double t = gameTime.TotalGameTime.TotalMilliseconds;
        float percentage = 0;
        switch (mState)
        {
          case 0:
            // Elapsed time is measured from startTime, so 1000 ms in gives a head alpha of 0.5.
            percentage = (float)(t - startTime) / fadeDuration;
            textAlpha = 0f;
            headAlpha =  percentage;
            // The phase advances only once the fade is over 1, but the skip check below can
            // override it in the same update.
            if (percentage > 1) mState++;
            if (!Guide.IsVisible && users.FindUserOne())
            {
              mState = 3;
              // Backdating startTime by 6000 ms drops straight into the fade-out phase at its start,
              // so a skip still fades rather than cutting.
              startTime = t - 6000;
              menu.ExecuteAction(ActionType.toSplashScreen2);
            }
            break;
          case 1:
            // This phase is measured from the end of the first fade, so at 3000 ms elapsed the
            // text alpha is 0.5.
            percentage = (float)(t - (startTime + fadeDuration)) / fadeDuration;
            textAlpha = percentage;
            headAlpha = 1f;
            if (percentage > 1) mState++;
            if (!Guide.IsVisible && users.FindUserOne())
            {
              mState = 3;
              startTime = t - 6000;
              menu.ExecuteAction(ActionType.toSplashScreen2);
            }
            break;
          case 2:
            textAlpha = 1f;
            headAlpha = 1f;
            // The hold lasts until 6000 ms after startTime, which is where the fade-out phase
            // takes its origin.
            if (t > startTime + 6000) mState++;
            if (!Guide.IsVisible && users.FindUserOne())
            {
              mState = 3;
              startTime = t - 6000;
              menu.ExecuteAction(ActionType.toSplashScreen2);
            }
            break;
          case 3:
            // Example: at t = startTime + 7000 the percentage is 0.5, so every alpha is 0.5; past 8000 ms
            // the screen advances.
            percentage = (float)(t - (startTime + 6000)) / fadeDuration;
            if (percentage > 1) menu.ExecuteAction(ActionType.toSplashScreen2);
            // The percentage is inverted, so all three alphas fall from 1 toward 0 over the
            // fade-out.
            percentage = 1 - percentage;
            textAlpha = percentage;
            headAlpha = percentage;
            bgAlpha = percentage;
            break;
        }
      }

		public override void AdditionalOnShow(GameTime gameTime)
		{
        // Resets startTime so the next update restarts the fade sequence from scratch.
        startTime = 0;
		}

      public override void AdditionalDraw()
      {
        // Layers are drawn from back to front: background, then head, then text, so the text ends
        // up on top.
        draw2d.DrawImage(background, bgLocation, bgSize, bgAlpha);
        draw2d.DrawImage(head, headLocation, headSize, headAlpha);
        draw2d.DrawImage(text, textLocation, textSize, textAlpha);
      }

      /// <summary>
      /// Nothing is drawn during the water pass.
      /// </summary>
      public override void AdditionalOnWaterDraw()
      {

      }
    }
}
