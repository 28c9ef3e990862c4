#region File Description
//-----------------------------------------------------------------------------
// DisplayDocks.cs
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
    /// Keeps, for each of four user indices, up to dockLimit dock markers sorted nearest first, and
    /// draws them as textured quads with the dock shader.
    /// </summary>
    public class DockingLocation
    {
        /// <summary>
        /// Markers per user; it also sizes the vertex array at six vertices (two triangles) per
        /// marker.
        /// </summary>
        public const int dockLimit = 3;
        Texture2D texture;
        public string fileName;
        /// <summary>
        /// Indexed as docks[user][slot]; a distance of -1 marks a free slot, and used slots stay
        /// packed at the front in ascending distance.
        /// </summary>
        public Dock[][] docks;

        Effect dockEffect;
        EffectParameter effectWorldParameter;

        /// <summary>
        /// One shared vertex array, rewritten on every myDraw call for whichever user is being
        /// drawn.
        /// </summary>
        DockVertex[] particles;

        public DockingLocation(Game game)
        {
            fileName = "textures\\docking_location";
            texture = game.Content.Load<Texture2D>(fileName);

            particles = new DockVertex[dockLimit * 6];

            int ind = 0;
            // Each marker gets two triangles with texture corners (0,0),(1,0),(1,1) and
            // (0,0),(1,1),(0,1); myDraw later gives all six the same position, so only these
            // coordinates tell the corners apart.
            for (int i = 0; i < dockLimit; i++)
            {
                particles[ind] = new DockVertex();
                particles[ind].Color = new Vector4();
                particles[ind].Position = new Vector3();
                particles[ind++].TexCoord = new Vector2(0, 0);
                particles[ind] = new DockVertex();
                particles[ind].Color = new Vector4();
                particles[ind].Position = new Vector3();
                particles[ind++].TexCoord = new Vector2(1, 0);
                particles[ind] = new DockVertex();
                particles[ind].Color = new Vector4();
                particles[ind].Position = new Vector3();
                particles[ind++].TexCoord = new Vector2(1, 1);

                particles[ind] = new DockVertex();
                particles[ind].Color = new Vector4();
                particles[ind].Position = new Vector3();
                particles[ind++].TexCoord = new Vector2(0, 0);

                particles[ind] = new DockVertex();
                particles[ind].Color = new Vector4();
                particles[ind].Position = new Vector3();
                particles[ind++].TexCoord = new Vector2(1, 1);

                particles[ind] = new DockVertex();
                particles[ind].Color = new Vector4();
                particles[ind].Position = new Vector3();
                particles[ind++].TexCoord = new Vector2(0, 1);
            }

            dockEffect = game.Content.Load<Effect>("shaders\\dockBBEffect");

            dockEffect.CurrentTechnique = dockEffect.Techniques["DockTech"];
            effectWorldParameter = dockEffect.Parameters["xWorldViewProjection"];
            dockEffect.Parameters["xTexture"].SetValue(texture);

            // One row per user index 0 to 3; an index outside that range throws in AddDock and
            // myDraw.
            docks = new Dock[4][];
            for (int i = 0; i < 4; i++)
            {
                docks[i] = new Dock[dockLimit];
                for (int j = 0; j < dockLimit; j++)
                {
                    docks[i][j] = new Dock();
                    docks[i][j].distance = -1;
                }
            }
        }

        /// <summary>
        /// Sorted insertion: the first slot that is free or farther than Distance takes the new
        /// dock. With distances [100, 400, free], adding 250 moves 400 to slot 2 and puts 250 in
        /// slot 1. With a full row [100, 200, 300], adding 500 finds no slot and is dropped, while
        /// adding 50 pushes 300 off the end.
        /// </summary>
        public void AddDock(Vector2 Location, float Radius, float Distance, Vector4 vColor, int UserIndex)
        {
            for (int i = 0; i < dockLimit; i++)
            {
                // Reaching a free slot means every earlier slot is nearer, so the dock goes at the
                // end of the packed list.
                if (docks[UserIndex][i].distance == -1.0f)
                {
                    docks[UserIndex][i].distance = Distance;
                    docks[UserIndex][i].radius = Radius;
                    docks[UserIndex][i].location = Location;
                    // Opacity fades linearly with distance and is clamped: 0 gives 1, 250 gives
                    // 0.75, 1000 or more gives 0. vColor is a struct parameter, so setting W
                    // leaves the caller's value unchanged.
                    float alpha = Distance / 1000.0f;
                    alpha = 1.0f - alpha;
                    if (alpha < 0) alpha = 0;
                    if (alpha > 1) alpha = 1;
                    vColor.W = alpha;
                    docks[UserIndex][i].color = vColor;
                    return;
                }
                if (docks[UserIndex][i].distance > Distance)
                {
                    // Shifts entries one slot toward the end, starting from the last so nothing is
                    // overwritten before it is copied; the last entry is discarded. Fields are
                    // copied rather than Dock references, so no two slots share an object.
                    for (int j = dockLimit - 1; j > i; j--)
                    {
                        docks[UserIndex][j].distance = docks[UserIndex][j - 1].distance;
                        docks[UserIndex][j].radius = docks[UserIndex][j - 1].radius;
                        docks[UserIndex][j].location = docks[UserIndex][j - 1].location;
                        docks[UserIndex][j].color = docks[UserIndex][j - 1].color;
                    }
                    docks[UserIndex][i].distance = Distance;
                    docks[UserIndex][i].radius = Radius;
                    docks[UserIndex][i].location = Location;
                    float alpha = Distance / 1000.0f;
                    alpha = 1.0f - alpha;
                    if (alpha < 0) alpha = 0;
                    if (alpha > 1) alpha = 1;
                    vColor.W = alpha;
                    docks[UserIndex][i].color = vColor;
                    return;
                }
            }
        }

        /// <summary>
        /// Marks every slot free; the other fields keep stale values, but AddDock and myDraw look
        /// only at distance.
        /// </summary>
        public void ClearDocks()
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < dockLimit; j++)
                {
                    docks[i][j].distance = -1;
                }
            }
        }

        /// <summary>
        /// Builds one quad per used slot of the given user, then draws them all in a single call
        /// per shader pass.
        /// </summary>
        public void myDraw(Matrix transform, GraphicsDevice gd, 
            Matrix view, Matrix proj, int UserIndex)
        {
            int particleCount = 0;
            Vector3 position = new Vector3();

            for (int i = 0; i < dockLimit; i++)
            {
                if (docks[UserIndex][i].distance >= 0)
                {
                    // The 2D location maps X to world Z and Y to world X; the height is the radius
                    // times 2.8, so a radius of 10 puts the marker at Y = 28.
                    position.X = docks[UserIndex][i].location.Y;
                    position.Z = docks[UserIndex][i].location.X;
                    position.Y = docks[UserIndex][i].radius * 2.8f;
                    for (int j = 0; j < 6; j++)
                    {
                        particles[particleCount * 6 + j].Position = position;
                        particles[particleCount * 6 + j].Color = docks[UserIndex][i].color;
                    }
                    particleCount++;
                }
            }

            if (particleCount > 0)
            {
                // Combines the caller's transform with view and projection into the one matrix the
                // shader takes.
                effectWorldParameter.SetValue(transform * view * proj);

                for (int i = 0; i < dockEffect.CurrentTechnique.Passes.Count; i++)
                {
                    dockEffect.CurrentTechnique.Passes[i].Apply();
                    // Draws two triangles per marker, so only the first particleCount × 6 vertices
                    // are used and stale vertices after them are ignored.
                    gd.DrawUserPrimitives<DockVertex>(
                            PrimitiveType.TriangleList, particles, 0, particleCount * 2);
                }
            }
        }
    }

    /// <summary>
    /// One marker slot; DockingLocation reuses these objects and flags free ones through distance.
    /// </summary>
    public class Dock
    {
        public Vector2 location;
        public float radius;
        public float distance;
        public Vector4 color;
    }
}
