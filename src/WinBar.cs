using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
    /// <summary>
    /// The bar across the top of each hud that shows how the sides stand against the mission's
    /// win condition: one segment per side, in its first faction's colour, and a gray segment
    /// for what no side holds yet. VesselControl sets it every frame through one of the
    /// SetWinBar variants, which shows it until HideWinBar.
    /// </summary>
    public class WinBar
    {
        private static readonly Vector2 barSize = new Vector2(400f, 16f);
        private static readonly Vector4 grayColor = Color.Gray.ToVector4();
        /// <summary>
        /// Milliseconds the drawn segments take to catch up with a change of the shares.
        /// </summary>
        private const float followTime = 250f;

        public bool show;
        /// <summary>
        /// Number of sides in the last list given.
        /// </summary>
        public int count;
        /// <summary>
        /// Each side's share of the bar (0 to 1), in the order of the sides list.
        /// </summary>
        public float[] shares;
        /// <summary>
        /// The part of the bar that no side holds yet.
        /// </summary>
        public float grayShare;
        private float[] values;
        private float[] drawnShares;
        private Vector4[] colors;

        private Texture2D frame;
        private Texture2D white;

        public WinBar()
        {
            show = false;
            count = 0;
            shares = new float[6];
            values = new float[6];
            drawnShares = new float[6];
            colors = new Vector4[6];
            grayShare = 1f;
        }

        public void Load(IMenuInterface menu, Game game)
        {
            frame = menu.LoadImage(@"textures\hud_winbar");
            // The segments are a plain white texel tinted with each side's colour.
            white = new Texture2D(game.GraphicsDevice, 1, 1);
            white.SetData(new Color[] { Color.White });
        }

        public void Update(GameTime gameTime)
        {
            if (!show)
                return;
            float step = Math.Min(1f, (float)gameTime.ElapsedGameTime.TotalMilliseconds / followTime);
            for (int i = 0; i < count; i++)
                drawnShares[i] += (shares[i] - drawnShares[i]) * step;
        }

        /// <summary>
        /// Kills of each side; GrayAmount is the number of kills in all that ends the mission.
        /// </summary>
        public void SetWinBarKills(List<Side> sides, int GrayAmount)
        {
            TakeSides(sides);
            for (int i = 0; i < count; i++)
                values[i] = sides[i].kills;
            SetShares(Math.Max(0f, GrayAmount - SumValues()));
        }

        /// <summary>
        /// Health afloat of each side; all of it belongs to some side.
        /// </summary>
        public void SetWinBarHealth(List<Side> sides)
        {
            TakeSides(sides);
            for (int i = 0; i < count; i++)
                values[i] = sides[i].totalHealth;
            SetShares(0f);
        }

        /// <summary>
        /// Money each side holds; GrayAmount is the money still left to pick up.
        /// </summary>
        public void SetWinBarMoney(List<Side> sides, int GrayAmount)
        {
            TakeSides(sides);
            for (int i = 0; i < count; i++)
                values[i] = sides[i].totalMoney;
            SetShares(Math.Max(0, GrayAmount));
        }

        /// <summary>
        /// Flags each side captured; GrayAmount is the flags still left to pick up.
        /// </summary>
        public void SetWinBarFlag(List<Side> sides, int GrayAmount)
        {
            TakeSides(sides);
            for (int i = 0; i < count; i++)
                values[i] = sides[i].captures;
            SetShares(Math.Max(0, GrayAmount));
        }

        /// <summary>
        /// Captures of each side; GrayAmount is the number of take-overs that ends the mission.
        /// </summary>
        public void SetWinBarKOTH(List<Side> sides, int GrayAmount)
        {
            TakeSides(sides);
            for (int i = 0; i < count; i++)
                values[i] = sides[i].captures;
            SetShares(Math.Max(0f, GrayAmount - SumValues()));
        }

        private void TakeSides(List<Side> sides)
        {
            count = sides.Count;
            if (shares.Length < count)
            {
                Array.Resize(ref shares, count);
                Array.Resize(ref values, count);
                Array.Resize(ref drawnShares, count);
                Array.Resize(ref colors, count);
            }
            for (int i = 0; i < count; i++)
                colors[i] = sides[i].factions.Count > 0 ? sides[i].factions[0].color : grayColor;
        }

        private float SumValues()
        {
            float sum = 0;
            for (int i = 0; i < count; i++)
                sum += values[i];
            return sum;
        }

        private void SetShares(float gray)
        {
            float total = SumValues() + gray;
            for (int i = 0; i < count; i++)
                shares[i] = total > 0 ? values[i] / total : 0f;
            grayShare = total > 0 ? gray / total : 1f;
            show = true;
        }

        /// <summary>
        /// Draws the bar centred under topCenter (screen pixels, y up), scaled by multiplier.
        /// </summary>
        public void Draw(Display2D d2d, Vector2 topCenter, float multiplier)
        {
            Vector2 size = barSize * multiplier;
            Vector2 location = topCenter - new Vector2(size.X * 0.5f, size.Y);
            float x = location.X;
            for (int i = 0; i < count; i++)
            {
                float width = drawnShares[i] * size.X;
                if (width > 0)
                    d2d.DrawImage(white, new Vector2(x, location.Y), new Vector2(width, size.Y), colors[i]);
                x += width;
            }
            // Whatever the sides do not cover, gray share included, stays gray.
            if (location.X + size.X > x)
                d2d.DrawImage(white, new Vector2(x, location.Y), new Vector2(location.X + size.X - x, size.Y), grayColor);
            d2d.DrawImage(frame, location, size);
        }
    }
}
