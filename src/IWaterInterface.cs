/*
 * Declares water queries: height and a Vector3 result at a position and time, on-water values
 * written by ref into an array the caller supplies, per-user water size, center and position, and
 * the sun direction and day-or-night flag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
    public interface IWaterInterface
    {
        float GetY(GameTime gameTime, Vector2 pos);
        Vector3 GetYn(GameTime gameTime, Vector2 pos);
        void OnWater(Vector2 position, ref float[] ret);
        float OnWaterSingle(int userIndex, Vector2 position);

        float GetWaterSize(int userIndex);
        Vector2 GetWaterCenter(int userIndex);
        Vector2 GetWaterPosition(int userIndex);
        Vector3 GetSunDirection();
        bool GetDayOrNight();
    }
}
