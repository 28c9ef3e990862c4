/*
 * Declares the 2D overlay drawing contract: a main clock, win bars for different mission kinds, a
 * wave counter, and per-user HUD state such as notes, orbs, special-weapon selection and D-pad,
 * plus plain image and number drawing helpers. Most per-user calls take an int user index, and
 * many timed ones take a GameTime or float timestamps. An implementer therefore has to keep
 * separate state for each user index it is given.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
    public interface IDraw2DInterface
    {
        void HideMainClock();
        void SetMainClock(float BlinkTime, float ShowTillTimeStamp);
        void SetArrowHelp(int UserIndex, WinCondition missionType, GameTime gt);

        /// <summary>
        /// Four of the five win-bar setters take a GrayAmount along with the sides list, while
        /// SetWinBarHealth takes only the sides.
        /// </summary>
        void SetWinBarKills(List<Side> sides, int GrayAmount);
        void SetWinBarHealth(List<Side> sides);
        void SetWinBarMoney(List<Side> sides, int GrayAmount);
        void SetWinBarFlag(List<Side> sides, int GrayAmount);
        void SetWinBarKOTH(List<Side> sides, int GrayAmount);
        void HideWinBar();

        void ShowWaveCounter(int CurrentWave, GameTime gt);

        void SetDpad(int userIndex, DpadState State, GameTime gt);

        /// <summary>
        /// DrawImage and DrawOnWaterImage each come as a pair of overloads, one with an Alpha
        /// argument and one without.
        /// </summary>
        void DrawImage(Microsoft.Xna.Framework.Graphics.Texture2D Image, Vector2 OnScreenLocation, Vector2 PictureSize, float Alpha);
        void DrawImage(Microsoft.Xna.Framework.Graphics.Texture2D Image, Vector2 OnScreenLocation, Vector2 PictureSize);
        void DrawOnWaterImage(Microsoft.Xna.Framework.Graphics.Texture2D Image, Vector2 OnScreenLocation, Vector2 PictureSize);
        void DrawOnWaterImage(Microsoft.Xna.Framework.Graphics.Texture2D Image, Vector2 OnScreenLocation, Vector2 PictureSize, float Alpha);
        void DrawVolumeCircle(Microsoft.Xna.Framework.Graphics.Texture2D Image, Vector2 OnScreenLocation, Vector2 PictureSize, float xPercentage);
        void DrawMenuNumber(int NumberToDisplay, Vector2 Location, Vector2 FontSize, Microsoft.Xna.Framework.Graphics.Texture2D TexSS, float Alpha);
        void DrawMenuNumberWithComma(int NumberToDisplay, Vector2 Location, Vector2 FontSize, Microsoft.Xna.Framework.Graphics.Texture2D TexSS, float Alpha);

        void SetBackRenderStates(GraphicsDevice device);
        void SetRenderStates(GraphicsDevice device);

        void UpdateUsersMap(List<Camera> uc);
        void UpdateUsersHud(int UserIndex, float Health);

        void AddNoteSW(int userIndex, int type, int amount, float time);
        void SetSpecialOrb(int userIndex, int Orb, float StartTime);

        /// <summary>
        /// Takes the on/off flags and the start times as two separate arrays for one user index.
        /// </summary>
        void SetAllOrbs(int userIndex, bool[] active, float[] startTime);
        void TurnOffAllExtras(int userIndex);

        void AddNoteMoney(int userIndex, int amount, float time);
        void AddNoteHealth(int userIndex, int amount, float time);
        /// <summary>
        /// Overloaded: this form takes a user index, while the next takes only a speaker.
        /// </summary>
        void AddNoteInterject(int userIndex, int speaker, float time);
        void AddNoteInterject(int speaker, float time);

        void AddNoteFlag(int userIndex, float time);

        void ChangeSpecialWeapon(int userIndex, int newSelection, int amount, float StartTime, float ReloadTime, bool swAttached);
        void ExtendReloadTime(int userIndex, float time);

        void SetDisplayHelpState(int newState);
        void RemoveDisplayHelp();
    }
}
