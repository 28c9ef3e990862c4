/*
 * Counts down to an end timestamp in game-time milliseconds and turns the time left into minute
 * and second digits for an MM:SS readout. SetClock arms it with that timestamp and a blink
 * threshold in seconds, and Update then rewrites digits and displayColor on each call while show
 * is set. Inside the threshold the color pulses from red back to black once per second.
 * ChangeSizeMultiplier widens the glyphs and moves onScreenPosition left and up from
 * centerOfOnScreenPosition, so that a five-glyph row is centered on that point.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
  public class ClockDisplay
  {
    Vector2 centerOfOnScreenPosition = Vector2.Zero;
    Vector2 conversionRate;
    public Vector2 onScreenPosition = Vector2.Zero;
    Vector2 fontSize = new Vector2(18, 24);
    public Vector2 onScreenFontSize;
    public float sizeMultiplier;
    public bool show = false;
    float blinkTime = 0;
    float showTillTimeStamp = 0;
    public Vector4 displayColor;

    Vector4 clockColor = Color.Black.ToVector4();
    Vector4 blinkColor = Color.Red.ToVector4();

    /// <summary>
    /// Slots 0 and 1 hold minutes and slots 3 and 4 hold seconds; Update never writes slot 2, so it
    /// keeps the separator value set in the constructor.
    /// </summary>
    public int[] digits = new int[5];

    public ClockDisplay()
    {
      digits[2] = 12; //12:34
      conversionRate = new Vector2(1f, 1f);
             clockColor = Color.Black.ToVector4();
             blinkColor = Color.Red.ToVector4();
            sizeMultiplier = 1f;
    }

    public void ChangeSizeMultiplier(float multiplier)
    {
      sizeMultiplier = multiplier;
      onScreenFontSize = fontSize;
      // Only the width is scaled. With a multiplier of 2 the font becomes 36x24, and the position
      // moves 90 left and 12 up.
      onScreenFontSize.X *= sizeMultiplier;
      onScreenPosition = centerOfOnScreenPosition;
      onScreenPosition.X -= 2.5f * onScreenFontSize.X;
      onScreenPosition.Y -= 0.5f * onScreenFontSize.Y;
    }

    public void SetClock(float BlinkTime, float ShowTillTimeStamp)
    {
      blinkTime = BlinkTime;
      showTillTimeStamp = ShowTillTimeStamp;
      show = true;
    }

    private void CalculateOnScreenPositionOld(float size)
    {
      onScreenFontSize = fontSize;
      onScreenFontSize.X *= size * sizeMultiplier;
      onScreenFontSize.X *= sizeMultiplier;
      onScreenPosition = centerOfOnScreenPosition;
      onScreenPosition.X -= 2.5f * onScreenFontSize.X;
      onScreenPosition.Y -= 0.5f * onScreenFontSize.Y;
    }

    public void Update(GameTime gt)
    {
      if (!show) return;

      int sec;
      // Once the game time passes the end timestamp, the readout shows 00:00, displayColor keeps
      // its last value and show stays true.
      if (showTillTimeStamp < gt.TotalGameTime.TotalMilliseconds)
      {
        digits[0] = 0;
        digits[1] = 0;
        digits[3] = 0;
        digits[4] = 0;
      }
      else
      {
        // The time left is truncated to whole seconds, so 65,400 ms gives 65.
        sec = (int)((showTillTimeStamp - (float)gt.TotalGameTime.TotalMilliseconds) / 1000);
        float p;
        if (sec <= blinkTime)
        {
          p = showTillTimeStamp - (float)gt.TotalGameTime.TotalMilliseconds;
          p /= 1000f;
          // p keeps only the fraction of the current second. With 4.9 s left, p is 0.9 and the
          // lerp weight is 0.1, which is mostly red; the color nears black as p falls toward 0.
          p -= (int)p;
          displayColor = Vector4.Lerp(blinkColor, clockColor, 1f - p);
        }
        else
          displayColor = clockColor;
        int min = sec / 60;
        sec %= 60;
        // Minutes are capped at 99 to fit two digits. For example, 65 s gives min 1 and sec 5, so
        // the digits read 0,1,_,0,5.
        if (min > 99) min = 99;
        digits[0] = min / 10 % 10;
        digits[1] = min % 10;
        digits[3] = sec / 10 % 10;
        digits[4] = sec % 10;
      }
    }
  }
}
