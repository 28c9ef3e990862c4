/*
 * Declares mission loading and unloading, plus two flags that turn game-state updating and drawing
 * on or off.
 */
namespace adrift
{
    public interface IGameStateInterface
    {
        void LoadMission(MissionProgress playersProgress, Microsoft.Xna.Framework.GameTime gt);
        void UnloadMission();

        void ChangeIsUpdating(bool IsUpdating);
        void ChangeIsDrawing(bool IsDrawing);
    }
}
