/*
 * Service that DisplayMap registers under. SetLastIslandParticle also rewinds the point count, so
 * icons added before it are dropped.
 */
using Microsoft.Xna.Framework;

namespace adrift
{
    public interface IDisplayMapInterface
    {
        void AddDot(Vector2 position, float radius, Vector4 color);
        void AddDollar(Vector2 position);
        void AddExclamation(Vector2 position);
        void AddAnchor(Vector2 position);
        void AddFlag(Vector2 position);
        void SetLastIslandParticle(int LastIslandParticle);
        void UpdateMapOnScreenPositionAndSize(int userIndex, Vector2 newPosition, float multiplier);
        void UpdateParticleSize(float PS);
        void DrawPS(int userIndex);
    }
}
