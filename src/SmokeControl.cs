#region File Description
//-----------------------------------------------------------------------------
// SmokeControl.cs
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace adrift
{
    /// <summary>
    /// Owns twelve particle systems, one per effect type, and registers itself as ISmokeInterface
    /// so other components can request effects through the Add methods. GameStateManager calls
    /// DrawSmokeParticles once for each active camera viewport.
    /// </summary>
    public class SmokeControl : Microsoft.Xna.Framework.DrawableGameComponent, ISmokeInterface
    {
        ParticleSystem explosionParticles; //also bullet hits
        ParticleSystem explosionSmokeParticles; //also bullet hits
        ParticleSystem waterSplashParticles; //running bullets
        ParticleSystem waterMistParticles;
        ParticleSystem waterExplosionParticles;
        ParticleSystem projectileTrailParticles;
        ParticleSystem smokePlumeParticles; //moving vessels and for mines 
        ParticleSystem fireParticles;
        ParticleSystem gunFlashParticles;
        ParticleSystem chipParticles;
        ParticleSystem waterChipParticles;
        ParticleSystem islandChipParticles;


        Game gameInstance;

        public SmokeControl(Game game)
            : base(game)
        {
            // Add this to the services repository so other components can
            // find it.
            game.Components.Add(this);
            // The game's service container accepts only one provider per type, so a second
            // SmokeControl would throw here.
            game.Services.AddService(typeof(ISmokeInterface), this);
            gameInstance = game;

            //Setup the particle systems


            explosionParticles = new ParticleSystem(gameInstance, PSType.explosion);
            // Each system is built from its PSType, which selects its settings.
            explosionSmokeParticles = new ParticleSystem(gameInstance, PSType.explosionSmoke);
            waterMistParticles = new ParticleSystem(gameInstance, PSType.waterMist);
            waterSplashParticles = new ParticleSystem(gameInstance, PSType.waterSplash); 
            waterExplosionParticles = new ParticleSystem(gameInstance, PSType.waterExplosion);
            projectileTrailParticles = new ParticleSystem(gameInstance, PSType.projectileTrail);
            smokePlumeParticles = new ParticleSystem(gameInstance, PSType.smokePlume);
            fireParticles = new ParticleSystem(gameInstance, PSType.fire);
            gunFlashParticles = new ParticleSystem(gameInstance, PSType.gunFlash);
            chipParticles = new ParticleSystem(gameInstance, PSType.chip);
            waterChipParticles = new ParticleSystem(gameInstance, PSType.waterChip);
            islandChipParticles = new ParticleSystem(gameInstance, PSType.islandChip);
        }

        /// <summary>
        /// Adds no per-frame work beyond the base component update.
        /// </summary>
        public override void Update(GameTime gameTime)
        {        
            base.Update(gameTime);
        }

        /// <summary>
        /// Draws every system with the same transform in a fixed order: chips and smoke first, then
        /// water effects, then explosion, fire and gun flash last. Changing the order changes which
        /// blended particles are drawn over which.
        /// </summary>
        public void DrawSmokeParticles(GameTime gameTime, Matrix trans)
        {
            waterChipParticles.DrawPS(gameTime, trans);
            islandChipParticles.DrawPS(gameTime, trans);
            chipParticles.DrawPS(gameTime, trans);
            smokePlumeParticles.DrawPS(gameTime, trans);
            explosionSmokeParticles.DrawPS(gameTime, trans);
            waterMistParticles.DrawPS(gameTime, trans);
            waterSplashParticles.DrawPS(gameTime, trans);
            waterExplosionParticles.DrawPS(gameTime, trans);
            projectileTrailParticles.DrawPS(gameTime, trans);
            explosionParticles.DrawPS(gameTime, trans);
            fireParticles.DrawPS(gameTime, trans);
            gunFlashParticles.DrawPS(gameTime, trans);
        }

        public void ChangeSmokeColor(Color minColor, Color maxColor)
        {
            // All three smoke-like systems get the same colour range, and the third argument is
            // always true for them.
            smokePlumeParticles.ChangeColor(minColor, maxColor, true);
            projectileTrailParticles.ChangeColor(minColor, maxColor, true);
            explosionSmokeParticles.ChangeColor(minColor, maxColor, true);
        }

        public void ChangeWaterColor(Color minColor, Color maxColor, bool dayOrNight)
        {
            // Only the mist takes the given colours; splash, water explosion and water chips are
            // fixed to white but still receive the dayOrNight flag.
            waterMistParticles.ChangeColor(minColor, maxColor, dayOrNight);
            waterSplashParticles.ChangeColor(Color.White, Color.White, dayOrNight);
            waterExplosionParticles.ChangeColor(Color.White, Color.White, dayOrNight);
            waterChipParticles.ChangeColor(Color.White, Color.White, dayOrNight);
        }

        public void AddExplosion(float size, Vector2 position)
        {
            // A 2D map position (x, y) becomes world (y, height, x), the same axis swap
            // DockingLocation uses; land explosions sit at height 9.
            Vector3 pos = new Vector3(position.Y, 9, position.X);
            //add several particles for more spectacle, parameters are size scaler and speed scaler
            for (int i = 0; i < size * 15; i++)
                explosionParticles.AddParticle(pos, Vector3.Zero, size, 1.0f);

            // Smoke count is 40 per unit of size against 15 for flame. The loop compares against a
            // float, so size 0.5 gives 8 flame and 20 smoke particles, and a size of 0 or less
            // gives none.
            for (int i = 0; i < size * 40; i++)
                explosionSmokeParticles.AddParticle(pos, Vector3.Zero, size, 1.0f);
        }

        /// <summary>
        /// A water explosion is the land explosion plus a water burst, placed slightly lower at
        /// height 8.
        /// </summary>
        public void AddWaterExplosion(float size, Vector2 position)
        {
            Vector3 pos = new Vector3(position.Y, 8, position.X);
            // 20 water-burst particles per unit of size, each scaled by size.
            for (int i = 0; i < size * 20; i++)
                waterExplosionParticles.AddParticle(pos, Vector3.Zero, size, 1.0f);

            for (int i = 0; i < size * 15; i++)
                explosionParticles.AddParticle(pos, Vector3.Zero, size, 1.0f);

            for (int i = 0; i < size * 40; i++)
                explosionSmokeParticles.AddParticle(pos, Vector3.Zero, size, 1.0f);
        }

        public void AddWaterSplash(float size, Vector2 position)
        {
            // Splashes sit lowest at height 4. Mist and splash particle counts grow with size
            // while each particle keeps a scale of 1; only the water-burst particles are scaled.
            Vector3 pos = new Vector3(position.Y, 4, position.X);
            for (int i = 0; i < size * 20; i++)
                waterExplosionParticles.AddParticle(pos, Vector3.Zero, size, 1.0f);

            for (int i = 0; i < size * 30; i++)
                waterMistParticles.AddParticle(pos, Vector3.Zero, 1f, 1.0f);

            for (int i = 0; i < size * 40; i++)
                waterSplashParticles.AddParticle(pos, Vector3.Zero, 1f, 1.0f);
        }

        /// <summary>
        /// Unlike the area effects, the single-particle methods take a world Vector3 with no axis
        /// swap and add one particle per call.
        /// </summary>
        public void AddFire(Vector3 position)
        {
            fireParticles.AddParticle(position, Vector3.Zero, 1f, 1.0f);
        }

        public void AddGunFlash(Vector3 position)
        {
            // Gun flash is the only effect added with a size and speed of 0 rather than 1.
            gunFlashParticles.AddParticle(position, Vector3.Zero, 0f, 0f);
        }

        public void AddChip(Vector3 position)
        {
            chipParticles.AddParticle(position, Vector3.Zero, 1f, 1.0f);
        }

        public void AddWaterChip(Vector3 position)
        {
            waterChipParticles.AddParticle(position, Vector3.Zero, 1f, 1.0f);
        }
        public void AddIslandChip(Vector3 position)
        {
            islandChipParticles.AddParticle(position, Vector3.Zero, 1f, 1.0f);
        }

        /// <summary>
        /// Used for moving vessels and mines, per the field's note; one plume particle per call.
        /// </summary>
        public void AddSmoke(Vector3 position)
        {
            smokePlumeParticles.AddParticle(position, Vector3.Zero, 1f, 1.0f);
        }

        public void AddSmokeTrail(Vector3 position)
        {
            // One trail particle per call, so the trail's density depends on how often the caller
            // calls this.
            projectileTrailParticles.AddParticle(position, Vector3.Zero, 1f, 1.0f);
        }

    }
}
