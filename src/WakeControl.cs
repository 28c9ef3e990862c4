/*
 * A game component, registered as the IWakeInterface service, that owns four sets of wake, impact
 * and explosion particle systems, one per user index. Each Add method takes an onWater array of
 * four values and spawns particles only into the sets whose value is below Config.OnWater, so one
 * event can reach some sets and not others. DrawWakes renders only the set for the given user. The
 * water service is looked up in LoadContent.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace adrift
{
    public class WakeControl : Microsoft.Xna.Framework.DrawableGameComponent, IWakeInterface
    {
        WakeStorage[] ws;

        IWaterInterface water;

        public WakeControl(Game game)
            : base(game)
        {
            // The constructor registers itself with the game's components and services, so callers
            // only need to create it.
            game.Components.Add(this);
            game.Services.AddService(typeof(IWakeInterface), this);

            // Four storage sets, each holding six particle systems built with different settings;
            // index i matches the user index DrawWakes receives.
            ws = new WakeStorage[4];
            for (int i = 0; i < 4; i++)
            {
                ws[i] = new WakeStorage();
                ws[i].wakeParticles = new WakeParticleSystem(game,
                    true, true, 700, 700.0f, 1000.0f, 1700.0f);

                ws[i].bigWakeParticles = new WakeParticleSystem(game,
                    true, true, 300, 1300.0f, 1000.0f, 2300.0f);

                ws[i].impactParticles = new WakeParticleSystem(game,
                    false, true, 30, 300.0f, 1000.0f, 1500.0f);

                ws[i].explosion1Particles = new WakeParticleSystem(game,
                    true, false, 20, 600.0f, 100.0f, 800.0f);

                ws[i].explosion2Particles = new WakeParticleSystem(game,
                    false, true, 20, 800.0f, 900.0f, 1700.0f);

                ws[i].explosion3Particles = new WakeParticleSystem(game,
                    false, true, 20, 1700.0f, 800.0f, 2500.0f);

            }
        }
        public override void Initialize()
        {
            base.Initialize();
        }
        protected override void LoadContent()
        {
            // water stays null until LoadContent runs.
            water = (IWaterInterface)Game.Services.GetService(typeof(IWaterInterface));

        }


        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public void AddWake(float[] onWater, float Size, Vector2 Position, float relSpeed, GameTime gm)
        {
            // onWater needs at least four entries; each index i decides whether set i receives the
            // particle.
            for (int i = 0; i < 4; i++)
                if (onWater[i] < Config.OnWater)
                    ws[i].wakeParticles.AddParticle(Size, Position, relSpeed, gm);
        }

        public void AddBigWake(float[] onWater, float Size, Vector2 Pos1, Vector2 Pos2, float relSpeed, GameTime gm)
        {
            for (int i = 0; i < 4; i++)
                if (onWater[i] < Config.OnWater)
                {
                    // A big wake adds two particles with the same size and speed, one at each of
                    // the two positions.
                    ws[i].bigWakeParticles.AddParticle(Size, Pos1, relSpeed, gm);
                    ws[i].bigWakeParticles.AddParticle(Size, Pos2, relSpeed, gm);
                }
        }

        public void AddExplosion(float[] onWater, float Size, Vector2 Position,
             GameTime gm)
        {
            for (int i = 0; i < 4; i++)
                if (onWater[i] < Config.OnWater)
                {
                    // An explosion is layered from three systems, each given the same size and
                    // position with a fixed relative speed of 1.
                    ws[i].explosion1Particles.AddParticle(Size, Position, 1.0f, gm);
                    ws[i].explosion2Particles.AddParticle(Size, Position, 1.0f, gm);
                    ws[i].explosion3Particles.AddParticle(Size, Position, 1.0f, gm);
                }
        }

        public void AddImpact(float[] onWater, float Size, Vector2 Position,
             GameTime gm)
        {
            for (int i = 0; i < 4; i++)
                if (onWater[i] < Config.OnWater)
                    ws[i].impactParticles.AddParticle(Size, Position, 1.0f, gm);
        }

        public void DrawWakes(int userIndex, GameTime gameTime, Vector3 waterCenter)
        {
            // userIndex must be 0 to 3; the six systems are drawn in a fixed order, wakes first
            // and the three explosion layers last.
            ws[userIndex].wakeParticles.DrawPS(userIndex, gameTime);
            ws[userIndex].bigWakeParticles.DrawPS(userIndex, gameTime);
            ws[userIndex].impactParticles.DrawPS(userIndex, gameTime);
            ws[userIndex].explosion1Particles.DrawPS(userIndex, gameTime);
            ws[userIndex].explosion2Particles.DrawPS(userIndex, gameTime);
            ws[userIndex].explosion3Particles.DrawPS(userIndex, gameTime);


        }
    }
}
