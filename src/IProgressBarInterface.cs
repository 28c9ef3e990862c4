/*
 * Declares calls that place markers at a Vector2 position: a timed progress bar, player and group
 * icons tinted with a Vector4 color, and exclamation, anchor, flag and orb markers.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace adrift
{
    public interface IProgressBarInterface
    {
        void AddProgressBar(Vector2 position, float startTime, GameTime gt);
        void AddPlayer(Vector2 position, int UserIndex, Vector4 color);
        void AddPlayersGroup(Vector2 position, int UserIndex, Vector4 color, int imageIndex);
        void AddExclamation(Vector2 position);
        void AddAnchor(Vector2 position, Vector4 color);
        void AddPlayerFlag(Vector2 position, int UserIndex, Vector4 color);
        void AddOrb(Vector2 position, int UserIndex, int Orb, bool Docking);
    }
}
