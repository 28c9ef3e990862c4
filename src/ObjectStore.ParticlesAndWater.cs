#region File Description
//-----------------------------------------------------------------------------
// Class that handles the storage of objects
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
#endregion

namespace adrift
{
    public partial class ObjectStore : Microsoft.Xna.Framework.DrawableGameComponent, IObjectStoreInterface
    {
        /// <summary>
        /// Maps a PSType to a newly constructed ParticleSettings preset, passing every value by
        /// position, so each number's meaning is fixed only by the ParticleSettings constructor
        /// order; reordering or inserting a constructor parameter would silently shift every preset
        /// here. Because the method is static, inactiveSpheresCount, which the water presets read,
        /// must be a static member or a constant.
        /// </summary>
        public static ParticleSettings CreateParticleSettings(PSType type)
        {
            // Every branch, default included, assigns ps, which is why the compiler accepts the
            // unconditional return below; a new case that forgets to assign it will not compile.
            ParticleSettings ps;
            switch (type)
            {
                // Explosion, fire and gunFlash pair Blend.SourceAlpha with Blend.One, which is
                // additive blending, so overlapping particles brighten whatever lies behind them;
                // every other preset uses SourceAlpha with InverseSourceAlpha, ordinary alpha
                // blending. The value after 0.8f is written as 1 - 0.8f, so both literals must
                // change together to keep that pair summing to 1; fire does the same with 0.5f.
                case PSType.explosion:
                    ps = new ParticleSettings("particles\\textures\\explosion", "particles\\textures\\explosion",
                        -1, 1, 8, 12, 1, 1.5f, -0.5f, 0.5f, 2, 3, 0, 1,
                        0.8f, 1 - 0.8f, 500, false, Blend.SourceAlpha, Blend.One,
                        new Color(169, 169, 169, 255), new Color(128, 128, 128, 255), new Vector3(0, 0, 0));
                    break;
                // Passes the same path in both texture slots, as most presets do; only waterSplash
                // and waterExplosion give two different paths, one for day and one for night.
                case PSType.explosionSmoke:
                    ps = new ParticleSettings("particles\\textures\\smoke",
                        "particles\\textures\\smoke", -2, 2, 10, 20, 0f, 3f,
                        -1, 5, 1f, 1f, 0, 1f, 2f, 0f, 500, false, Blend.SourceAlpha, Blend.InverseSourceAlpha,
                        new Color(211, 211, 211, 255), new Color(255, 255, 255, 255), new Vector3(0, -2, 0));
                    break;
                case PSType.waterMist:
                    // Unlike the fixed counts used by the other presets, the two water presets
                    // take their count from inactiveSpheresCount. Changing that store value
                    // changes how many mist and splash particles these presets allow.
                    ps = new ParticleSettings("particles\\textures\\water_splash_mist",
                        "particles\\textures\\water_splash_mist", -3, 3, 5, 10, 1.5f, 4, 20, 30, 1.5f, 2f, 0.75f, 1f,
                        1.7f, 0f, inactiveSpheresCount, true, Blend.SourceAlpha, Blend.InverseSourceAlpha,
                        new Color(118, 197, 177, 255), new Color(118, 197, 177, 255), new Vector3(0, -55, 0));
                    break;
                // Apart from its textures and white colours, this repeats waterMist, except that
                // 35, 45 replace 20, 30 and 1f replaces 0.75f; keep the two presets in step when
                // tuning their shared values.
                case PSType.waterSplash:
                    ps = new ParticleSettings("particles\\textures\\water_splash_day",
                        "particles\\textures\\water_splash_night", -3, 3, 5, 10, 1.5f, 4, 35, 45, 1.5f, 2f, 1f, 1f,
                        1.7f, 0f, inactiveSpheresCount, true, Blend.SourceAlpha, Blend.InverseSourceAlpha,
                        new Color(255, 255, 255, 255), new Color(255, 255, 255, 255), new Vector3(0, -55, 0));
                    break;
                // Uses the -4 to 4 pair, as the chip and islandChip presets do, with 1000 in the
                // integer slot, the third largest fixed value after fire's 3400 and smokePlume's
                // 1200.
                case PSType.projectileTrail:
                    ps = new ParticleSettings("particles\\textures\\smoke", "particles\\textures\\smoke", -4, 4,
                        10, 15, 0f, 1, -1, 1, 2f, 4f, 1f, 0.1f, 1f, 0.2f, 1000, false, Blend.SourceAlpha, Blend.InverseSourceAlpha,
                        new Color(64, 96, 128, 255), new Color(255, 255, 255, 255), new Vector3(0, 0, 0));
                    break;
                case PSType.smokePlume:
                    ps = new ParticleSettings("particles\\textures\\smoke", "particles\\textures\\smoke", -2, 2, 10,
                        20, 0, 1, 15, 20, 3f, 8f, 0.75f, 1f, 1f, 0.5f, 1200, false, Blend.SourceAlpha, Blend.InverseSourceAlpha,
                        new Color(192, 235, 255, 255), new Color(192, 235, 255, 255), new Vector3(0, -5, 0));
                    break;
                // Shares the day and night splash textures and the true flag with the other water
                // presets, but passes a fixed 500 instead of inactiveSpheresCount, so its limit
                // does not follow that store value.
                case PSType.waterExplosion:
                    ps = new ParticleSettings("particles\\textures\\water_splash_day", "particles\\textures\\water_splash_night", -3, 3,
                        5, 20, 3.5f, 4.5f, 9, 10, 1.5f, 2f, 1f, 1f, 1.7f, 0f, 500, true, Blend.SourceAlpha, Blend.InverseSourceAlpha,
                        new Color(255, 255, 255, 255), new Color(255, 255, 255, 255), new Vector3(0, -19, 0));
                    break;
                // Passes 0, 0 where most presets pass a symmetric pair such as -2, 2, and uses
                // 3400, the largest integer in this method.
                case PSType.fire:
                    ps = new ParticleSettings("particles\\textures\\fire",
                        "particles\\textures\\fire", 0, 0, 10, 10, 0f, 1, -5, 5, 1f, 2f, 1f, 1f,
                        0.5f, 1f - 0.5f, 3400, false, Blend.SourceAlpha, Blend.One,
                        new Color(169, 169, 169, 255), new Color(128, 128, 128, 255), new Vector3(0, 5, 0));
                    break;
                // Zeros fill both pairs after 6, 6, and 0.1f, 0f stand where explosion has 0.8f
                // and its complement; note that 0.1f and 0f do not sum to 1 as those pairs do.
                case PSType.gunFlash:
                    ps = new ParticleSettings("particles\\textures\\gun_flash",
                        "particles\\textures\\gun_flash", 0, 0, 6, 6, 0f, 0f, 0, 0, 1f, 2f, 1f, 1f,
                        0.1f, 0f, 100, false, Blend.SourceAlpha, Blend.One,
                        new Color(169, 169, 169, 255), new Color(128, 128, 128, 255), new Vector3(0, 0, 0));
                    break;
                // Passes water_chip_day in both texture slots, so unlike waterSplash there is no
                // separate night texture.
                case PSType.waterChip:
                    ps = new ParticleSettings("particles\\textures\\water_chip_day", "particles\\textures\\water_chip_day", -1, 1,
                        10, 15, 0, 0, 0, 0, 3, 3, 1, 1, 0.15f, 0, 100, false, Blend.SourceAlpha, Blend.InverseSourceAlpha,
                        new Color(211, 211, 211, 255), new Color(255, 255, 255, 255), new Vector3(0, -5f, 0));
                    break;
                // Any PSType value without its own case, including an integer cast to PSType that
                // matches no member, gets these chip settings; islandChip below still reaches its
                // own branch, since C# switch matching does not depend on where default is
                // written.
                case PSType.chip:
                default:
                    ps = new ParticleSettings("particles\\textures\\chip", "particles\\textures\\chip", -4, 4,
                        10, 10, 0, 0, 0, 0, 3, 3, 1, 1, 0.15f, 0, 100, false, Blend.SourceAlpha, Blend.InverseSourceAlpha,
                        new Color(211, 211, 211, 255), new Color(255, 255, 255, 255), new Vector3(0, 0, 0));
                    break;
                // Identical to chip except for its texture and the final Vector3 (0, -5, 0), which
                // it shares with waterChip.
                case PSType.islandChip:
                    ps = new ParticleSettings("particles\\textures\\island_chip", "particles\\textures\\island_chip", -4, 4,
                        10, 10, 0, 0, 0, 0, 3, 3, 1, 1, 0.15f, 0, 100, false, Blend.SourceAlpha, Blend.InverseSourceAlpha,
                        new Color(211, 211, 211, 255), new Color(255, 255, 255, 255), new Vector3(0, -5f, 0));
                    break;
            }
            return ps;
        }

        /// <summary>
        /// Maps a WaterType to a new EnvironmentOptions built from positional vectors, so as with
        /// the particle presets each argument's meaning comes from the constructor order. The
        /// entries copy most of their vectors from one another, so a change meant for every water
        /// type has to be repeated in each case.
        /// </summary>
        public static EnvironmentOptions CreateWaterEnv(WaterType type)
        {
            EnvironmentOptions env;
            switch (type)
            {
                // s1, n0 and menu pass the same three Vector2 values; (1, -0.5) has length about
                // 1.118 and (1, -0.7) about 1.221, so these are not unit vectors.
                case WaterType.s1:
                    env = new EnvironmentOptions(new Vector3(1f, 0.9f, 0.6f),
                        new Vector4(0.5f, 0.79f, 0.75f, 1.0f), 90,
                        new Vector3(0.75f, 0.95f, 0.5f),
                        new Vector4(0.7f, 0.9f, 1.0f, 1.0f), new Vector3(1.0f, 2.0f, 0.5f),
                        new Vector3(0.7f, 0.3f, 0.1f), new Vector3(10.0f, 5f, 10.0f),
                        new Vector2(1.0f, 0.0f), new Vector2(1.0f, -0.5f), new Vector2(1.0f, -0.7f), true);
                    break;
                // Differs from s1 in the 30, the (0.1, 0.95, 0.1) vector, the (1.3, 2.0, 0.8)
                // vector and three Vector2 values whose y component is -1.
                case WaterType.s2:
                    env = new EnvironmentOptions(new Vector3(1f, 0.9f, 0.6f),
                                            new Vector4(0.5f, 0.79f, 0.75f, 1.0f), 30,
                                            new Vector3(0.1f, 0.95f, 0.1f),
                                            new Vector4(0.7f, 0.9f, 1.0f, 1.0f), new Vector3(1.3f, 2.0f, 0.8f),
                                            new Vector3(0.7f, 0.3f, 0.1f), new Vector3(10.0f, 5f, 10.0f),
                                            new Vector2(0.0f, -1.0f), new Vector2(0.5f, -1.0f), new Vector2(0.7f, -1.0f), true);
                    break;
                // Mirrors the signs of s2's Vector2 values; -0.0f compares equal to 0f, so the
                // first one behaves as (0, 1).
                case WaterType.s3:
                    env = new EnvironmentOptions(new Vector3(1f, 0.9f, 0.6f),
                                            new Vector4(0.5f, 0.79f, 0.75f, 1.0f), 20,
                                            new Vector3(1.7f, 0.95f, 0),
                                            new Vector4(0.7f, 0.9f, 1.0f, 1.0f), new Vector3(1.3f, 2.0f, 0.8f),
                                            new Vector3(0.7f, 0.3f, 0.1f), new Vector3(10.0f, 5f, 10.0f),
                                            new Vector2(-0.0f, 1.0f), new Vector2(-0.5f, 1.0f), new Vector2(-0.7f, 1.0f), true);
                    break;
                // Repeats s1 except for the dimmer (0.7, 0.7, 0.7) first vector, an all-black (0,
                // 0, 0, 1) in place of (0.7, 0.9, 1, 1), and false as the last flag; n0 and n1 are
                // the only entries passing false.
                case WaterType.n0:
                    env = new EnvironmentOptions(new Vector3(0.7f, 0.7f, 0.7f),
                        new Vector4(0.5f, 0.79f, 0.75f, 1.0f), 90,
                        new Vector3(0.75f, 0.95f, 0.5f),
                        new Vector4(0.0f, 0.0f, 0.0f, 1.0f), new Vector3(1.0f, 2.0f, 0.5f),
                        new Vector3(0.7f, 0.3f, 0.1f), new Vector3(10.0f, 5f, 10.0f),
                        new Vector2(1.0f, 0.0f), new Vector2(1.0f, -0.5f), new Vector2(1.0f, -0.7f), false);
                    break;
                // Takes n0's first vectors and false flag, but s3's (1.3, 2.0, 0.8) vector and its
                // three Vector2 values.
                case WaterType.n1:
                    env = new EnvironmentOptions(new Vector3(0.7f, 0.7f, 0.7f),
                                            new Vector4(0.5f, 0.79f, 0.75f, 1.0f), 90,
                                            new Vector3(0.75f, 0.95f, 0.5f),
                                            new Vector4(0.0f, 0.0f, 0.0f, 1.0f), new Vector3(1.3f, 2.0f, 0.8f),
                                            new Vector3(0.7f, 0.3f, 0.1f), new Vector3(10.0f, 5f, 10.0f),
                                            new Vector2(-0.0f, 1.0f), new Vector2(-0.5f, 1.0f), new Vector2(-0.7f, 1.0f), false);
                    break;
                // Has the dimmest first vector (0.3 in each channel), 40, a grey Vector4, and
                // (0.9, 0.4, 0.2) where every other entry passes (0.7, 0.3, 0.1).
                case WaterType.menu:
                    env = new EnvironmentOptions(new Vector3(0.3f, 0.3f, 0.3f),
                        new Vector4(0.5f, 0.79f, 0.75f, 1.0f), 40,
                        new Vector3(1f, 0.95f, -0.5f),
                        new Vector4(0.2f, 0.2f, 0.2f, 1.0f), new Vector3(1.0f, 2.0f, 0.5f),
                        new Vector3(0.9f, 0.4f, 0.2f), new Vector3(10.0f, 5f, 10.0f),
                        new Vector2(1.0f, 0.0f), new Vector2(1.0f, -0.5f), new Vector2(1.0f, -0.7f), true);
                    break;
                // Any WaterType without its own case, including an undefined value cast to
                // WaterType, gets these settings; its 300 is far above the 20 to 90 used
                // elsewhere, and its Vector2 values have x = -1.
                default:
                    env = new EnvironmentOptions(new Vector3(1f, 0.8f, 0.4f),
                    new Vector4(0.5f, 0.79f, 0.75f, 1.0f), 300,
                    new Vector3(0.75f, 0.95f, -0.5f),
                    new Vector4(0.7f, 0.9f, 1.0f, 1.0f), new Vector3(1.0f, 2.0f, 0.5f),
                    new Vector3(0.7f, 0.3f, 0.1f), new Vector3(10.0f, 5f, 10.0f),
                    new Vector2(-1.0f, 0.0f), new Vector2(-1.0f, 0.5f), new Vector2(-1.0f, 0.7f), true);
                    break;
            }
            return env;
        }
    }



}
