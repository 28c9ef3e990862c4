using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace adrift
{
    /// <summary>
    /// shows all incoming messages ( X passed TYRESIAS' line / getting too close to TYRESIAS' line )
    /// </summary>
    public class DisplayNote
    {
        const float noteShowTime = 3000.0f;

        /// <summary>
        /// Notice slot. Its alpha fades over noteShowTime milliseconds, and the slot goes inactive
        /// once the fade runs out.
        /// </summary>
        public int imgIndex;
        public float startTime;
        public Vector4 currentColor;
        private Vector4 colorDay;
        private Vector4 colorNight;

        public Boolean active;
        public Boolean showDigits;
        public int[] digits;
        public int digitCount;
        public float offsetY;
        public Vector2 conversionRate;
        public Boolean dpad;

        public Vector2 position;
        public Vector2 size;
        public Vector2 currentSize;
        public Vector2 fontPosition;
        public Vector2 fontSize;


        /// <summary>
        /// one of messages shown on screen
        /// </summary>
        public DisplayNote(Vector2 ConversionRate, Vector2 Size)
        {
            imgIndex = 0;
            startTime = 0;
            currentColor = Color.Black.ToVector4();
            colorDay = Color.Black.ToVector4();
            colorNight = Color.DarkGray.ToVector4();
            active = false;
            digits = new int[10];
            showDigits = false;
            digitCount = 0;
            conversionRate = ConversionRate;
            size = Size;
            dpad = true;
        }
        /// <summary>
        /// initiates new displaynote
        /// </summary>
        /// <param name="DayOrNight"></param>
        public void Reset(Boolean DayOrNight)
        {
            active = false;
            if (DayOrNight)
                currentColor = colorDay;
            else
                currentColor = colorNight;
        }
        /// <summary>
        /// copies important aspects of another notification.
        /// </summary>
        /// <param name="other"></param>
        public void Copy(DisplayNote other)
        {
            active = other.active;
            if (active)
            {
                imgIndex = other.imgIndex;
                // Starts 100 ms older than the source, so a copied note fades slightly ahead of
                // it.
                startTime = other.startTime - 100;
                currentColor.W = other.currentColor.W;
                showDigits = other.showDigits;
                if (showDigits)
                {
                    digitCount = other.digitCount;
                    // Copies only digitCount entries. The digits array holds 10, and SetDigits
                    // never needs more than 6.
                    for (int i = 0; i < digitCount; i++)
                        digits[i] = other.digits[i];
                }
                dpad = other.dpad;
            }
        }
        /// <summary>
        /// updates matches transparency to the time.
        /// </summary>
        /// <param name="currentTime"></param>
        public void Update(float currentTime)
        {
            // Alpha stays at 1 for the first half of the 3000 ms, then falls linearly to 0. For
            // example, at 2250 ms it is (1-0.75)*2 = 0.5.
            float left = currentTime - startTime;
            left /= noteShowTime;
            left = 1.0f - left;
            left *= 2;
            if (left > 1)
                left = 1;
            // Once the time is past, the note is deactivated and its last alpha is left as it was.
            if (left < 0)
                active = false;
            else
                currentColor.W = left;

        }
        /// <summary>
        /// translates data into digits
        /// </summary>
        /// <param name="NumberToDisplay"></param>
        public void SetDigits(int NumberToDisplay)
        {
            showDigits = true;
            // Clamped to 6 digits, and zero or negative values show as a single 0.
            if (NumberToDisplay > 999999)
                NumberToDisplay = 999999;
            digitCount = 1;
            if (NumberToDisplay < 1)
            {
                digits[0] = 0;
                digitCount = 1;
            }
            else
            {
                // The +0.1 makes exact powers of ten round up. For example, 100 gives ceil(2.0004)
                // = 3 digits, and 9 gives 1 digit.
                digitCount = (int)Math.Ceiling(Math.Log10(NumberToDisplay + 0.1));

                // Fills the digits from least significant at the end, so digits[0] holds the most
                // significant digit.
                for (int i = digitCount - 1; i >= 0; i--)
                {
                    digits[i] = NumberToDisplay % 10;
                    NumberToDisplay /= 10;
                }
            }
        }
        /// <summary>
        /// part of Note that needs to keep track on positions.
        /// </summary>
        /// <param name="hudPosition">in split screen is is center of upper quadrant</param>
        /// <param name="multiplier"></param>
        /// <param name="i">index of each notification var. 0 is the first one</param>
        /// <param name="length">Amount of notifications</param>
        public void SetPositionSize(Vector2 hudPosition, float multiplier, int i, int length)
        {
            float noteScale = 1.0f;
            float baseOffsetY = -180f;
            // A multiplier below 1 means a split-screen view, so notes are scaled to 0.7 and sit a
            // little lower.
            if (multiplier < 1) //we are playing 2 or more players
            {
                noteScale = 0.7f;
                baseOffsetY = -160f;
            }

            position = hudPosition + new Vector2(-10, baseOffsetY * noteScale) * multiplier;
            // Each note index moves the note down 50 units. Index 1 has no offset, and index 0
            // sits above it.
            position.Y += 50 * (i - 1) * multiplier * noteScale;
            position *= conversionRate;

            fontPosition = position;
            Vector2 fontOffset = new Vector2(180, 20) * 0.5f * multiplier * conversionRate * noteScale;
            fontSize = new Vector2(60, 80) * 0.5f * multiplier * conversionRate * noteScale;
            currentSize = size * 0.5f * multiplier * conversionRate * noteScale;
            fontPosition += fontOffset;
        }
    }
}
