/*
 * Declares the menu contract for quitting, pausing and ending missions, moving between missions,
 * loading images, handling save data for a chosen player, and tracking the selected team and user
 * disconnects.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace adrift
{
    public interface IMenuInterface
    {
        void ExitGame();
        void ShowPause(Mission Mission);
        void MissionEnd(Mission mission);

        Texture2D LoadImage(string FileName);
        void SetUserPressedStart();
        void ExecuteAction(ActionType action);
        void RemoveTopScreen();
        /// <summary>
        /// The three navigation calls take no arguments, so the implementer must hold the current
        /// mission position itself.
        /// </summary>
        void GoToNextMission();
        void GoToPreviousMission();
        void GoToFirstLockedMission();
        MissionProgress GetCurrentProgress();
        Mission GetMission();
        void DrawOnWater(GameTime gameTime);

        // Save / Load
        void SetSaveDevicePlayer(Microsoft.Xna.Framework.PlayerIndex player);
        void LoadGame();
        void SaveGame();
        void CreateNewProgressAndSave();
        void CreateTrialProgress();
        PlayerSaveDevice GetPlayerSaveDevice();

        int[] GetSelectedTeam();
        void Disconnected(int UserIndex);
        int GetWaitForUserIndex();
    }
}
