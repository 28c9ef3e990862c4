using Microsoft.Xna.Framework;

namespace adrift
{
    /// <summary>
    /// One minimap or edge-arrow icon entry. side and faction identify the owner, and userIndex
    /// picks the viewer.
    /// </summary>
    public struct ArrowIconItem
    {
        public Vector2 position;
        public Vector4 color;
        public int type;
        public int side;
        public int faction;
        public int userIndex;
    }
    public interface IArrowInterface
    {
        void AddDollar(Vector2 position);
        void AddExclamation(Vector2 position);
        void AddAnchor(Vector2 position, int side, int faction, Vector4 color);
        void AddPlayer(Vector2 position, int side, int faction, Vector4 color, int userIndex);
        void AddFlag(Vector2 position, int side, int faction, Vector4 color, int userIndex);
        /// <summary>
        /// The one-argument overloads carry no side or colour, unlike the player and anchor
        /// entries.
        /// </summary>
        void AddFlag(Vector2 position);

    }
}
