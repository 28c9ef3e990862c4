/*
 * Tracks the on-screen state of one special weapon: reload progress and color, a number split into
 * decimal digits, and scaled screen positions and sizes. Update calls SetReloadColor each frame
 * until the weapon is loaded, which switches currentColor from colorLoading to colorLoaded once
 * startReloadTime plus reloadTime has passed. SetDigits fills digits and digitCount for drawing a
 * number, and SetPositionSize derives position, font placement and sizes from a base position, a
 * multiplier and conversionRate.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
    public class DisplaySpecialWeapon
    {
        public int imgIndex;
        public float startTime; //current time when special weapon was accquired
        public Vector4 colorLoading;
        public Vector4 colorLoaded;
        public Vector4 currentColor;
        public Vector4 colorGray;
        public float loadLevel;
        public bool active; //true when assigned specialWeapon is in the game
        public int[] digits;
        public int digitCount;
        public float offsetY;
        public Vector2 conversionRate;

        public bool loaded;
        public float startReloadTime;
        public float reloadTime;
        public Vector2 position;
        public Vector2 size;
        public Vector2 currentSize;
        public Vector2 fontPosition;
        public Vector2 fontSize;
        public bool swAttached; //true if attached to any usable weapon

        public DisplaySpecialWeapon(Vector2 ConversionRate, Vector2 Size)
        {
            imgIndex = 0;
            startTime = 0;
            colorLoaded = new Vector4(0, 1, 0, 1);
            colorLoading = new Vector4(1, 0, 0, 1);
            colorGray = Color.Gray.ToVector4();
            currentColor = Color.Black.ToVector4();
            loadLevel = 0;
            active = false;
            digits = new int[10];
            digitCount = 0;
            conversionRate = ConversionRate;
            size = Size;
        }

        public void Reset()
        {
            active = false;
            swAttached = false;
        }

        public void Update(float currentTime)
        {
            // Once loaded is true this stops; nothing in this class clears loaded again, so a new
            // reload needs loaded and startReloadTime set from outside.
            if (loaded == false) SetReloadColor(currentTime);
        }

        public void SetReloadColor(float currentTime)
        {
            if (startReloadTime + reloadTime < currentTime)
            {
                loaded = true;
                currentColor = colorLoaded;
                loadLevel = 1;
            }
            else
            {
                loaded = false;
                // loadLevel is the elapsed fraction of reloadTime scaled by 0.95, so it stays
                // below 0.95 while reloading and becomes 1 only when loaded; e.g. reloadTime 4, 2
                // seconds in, gives 0.5 * 0.95 = 0.475.
                loadLevel = currentTime - startReloadTime;
                loadLevel /= reloadTime;
                loadLevel *= 0.95f;
                currentColor = colorLoading;
            }
        }

        public void SetDigits(int NumberToDisplay)
        {
            // Values are capped at six digits, within the ten-slot digits array; zero and
            // negatives show as a single 0.
            if (NumberToDisplay > 999999)
                NumberToDisplay = 999999;

            digitCount = 1;
            if (NumberToDisplay < 1)
            {
                digits[0] = 0;
                digitCount = 1;
                return;
            }
            else
            {
                // The ceiling of Log10 of the number plus 0.1 counts its digits: 1000 gives
                // log10(1000.1), just above 3, so 4, while 999 gives just below 3, so 3. Digits
                // are then written most significant first.
                digitCount = (int)Math.Ceiling(Math.Log10(NumberToDisplay+0.1));
                for (int i = digitCount - 1; i >= 0; i--)
                {
                    digits[i] = NumberToDisplay % 10;
                    NumberToDisplay /= 10;
                }
            }

            return;
        }

        public void SetPositionSize(Vector2 Position, float multiplier)
        {
            // The multiplier is halved first; with multiplier 2 the position shifts by (230, -40)
            // and the font is 60 by 80 before conversionRate scales everything.
            multiplier *= 0.5f;
            position = Position + new Vector2(230, -40) * multiplier;
            // Offsets are added before conversionRate applies, so Position is given in the same
            // units as the offsets, not in converted units.
            position *= conversionRate;
            fontPosition = position;
            Vector2 offset = new Vector2(180, 20);
            fontSize = new Vector2(60, 80);
            fontSize *= multiplier;
            currentSize = size;
            offset *= multiplier;
            offset *= conversionRate;
            fontPosition += offset;
            fontSize *= conversionRate;
            currentSize *= multiplier;
            currentSize *= conversionRate;
        }

    }
}
