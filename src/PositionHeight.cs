using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
    #region PositionHeight

    public struct PositionHeight
    {
        public Vector2 position;
        public float height;

        //to more easily find where to look for ship's height
        public Vector2 normal;

        public PositionHeight(Vector2 Position, float Height)
        {
            position = Position;
            height = Height;
            normal = Vector2.Zero;
        }

    }
    #endregion

}
