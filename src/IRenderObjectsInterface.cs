/*
 * Declares draw passes used with water: wakes on the water, object reflection with a given matrix,
 * refraction with or without clip planes, and matching menu passes.
 */
using Microsoft.Xna.Framework;

namespace adrift
{
    public interface IRenderObjectsInterface
    {
        void DrawWakesOnWater(GameTime gameTime, Vector3 waterCenter);
        void DrawObjectsReflection(Matrix reflMatrix, GameTime gameTime);
        void DrawObjectsRefractionWithClipPlanes(GameTime gameTime);
        void DrawObjectsRefractionWithNoClipPlanes(GameTime gameTime);

        void DrawMenuReflection(GameTime gameTime);
        void DrawMenuRefraction(GameTime gameTime);
    }
}
