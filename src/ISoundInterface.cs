/*
 * Declares sound playback and settings: effects take a 2D emitter and an on-water array, while
 * engine and PlaySW sounds take an emitter object and a listener index. Interjections go either
 * globally or to one user index, and music and effect volumes each pair a setter with a getter.
 */
using System;
using Microsoft.Xna.Framework;

namespace adrift
{
    public interface ISoundInterface
    {
        void PlayEffect(SoundEffectTypes Type, Vector2 emitter, float[] onWater, GameTime gt);
        void PlayMusic(MusicTypes Type);
        void PlayEngine(Vessel emitter, int listenerIndex);
        void PlaySW(SpecialWeapon Emitter, int listenerIndex);
        void PlayMenuEffect();
        void PlayCoinEffect();
        void PlayInterjectGlobal(InterjectTypes intType, GameTime gt);
        void PlayInterjectPlayer(InterjectTypes intType, int UserIndex, GameTime gt);
        void PlayMissionStory(int missionNo);
        void StopMissionStory();

        void MusicOnOff(bool OnOff);
        bool GetMusicOnOff();
        void ChangeMusicVolume(float Volume);
        float GetMusicVolume();
        void ChangeSeVolume(float Volume);
        float GetSeVolume();
    }
}
