/*
 * Plays menu and gameplay music through MediaPlayer and positional sound effects through an XACT
 * audio engine, wave bank and sound bank. Effects, vessel engines and special weapons each draw
 * from a pool of 20 reusable cue wrappers held in linked lists; a Play call moves a wrapper from
 * its inactive list to an active list, and Update disposes stopped cues and moves their nodes
 * back. Map positions become 3D offsets from a listener placed at the camera's look-at point. A
 * single story cue and a single interject cue run outside the pools.
 */
#region Using Statements
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace adrift {
    public class SoundControl : DrawableGameComponent, ISoundInterface {
        #region Fields
        /// <summary>
        /// When false, Update stops every playing gameplay, engine and special-weapon cue instead
        /// of repositioning it; menu, story and interject cues are not affected.
        /// </summary>
        bool isUpdating;

        /// <summary>
        /// InterjectTypes values cast to int index arrays of this length, so every value passed in
        /// must be below 11.
        /// </summary>
        const int interjectTypeCount = 11;
        /// <summary>
        /// Size of each of the three pools; once a pool is empty, the matching Play2D method
        /// returns without playing anything.
        /// </summary>
        static int inactiveCuesNo = 20;
        /// <summary>
        /// MediaPlayer volume is this times songVolume: with the default 0.6 it is 0.4 × 0.6 =
        /// 0.24.
        /// </summary>
        static float baseMusicVolume = 0.4f;

        AudioListener listener = new AudioListener();
        /// <summary>
        /// One emitter is shared by every Apply2D method and overwritten on each call, so its
        /// values are valid only for the Apply3D that follows.
        /// </summary>
        AudioEmitter emitter = new AudioEmitter();
        ICameraInterface camera;
        IDraw2DInterface draw2d;

        /// <summary>
        /// Each allows one story cue and one interject at a time; Update clears them once the cue
        /// has stopped.
        /// </summary>
        bool storyPlaying = false, interjectPlaying = false;

        Song songMenu, songGame;
        bool playSong;
        /// <summary>
        /// Both stay within 0..1 through clamping; seVolume is scaled to 0..100 for the cue's
        /// "volume" variable.
        /// </summary>
        float songVolume, seVolume;
        /// <summary>
        /// Kept even while music is off, so MusicOnOff(true) can restart the right song.
        /// </summary>
        MusicTypes currentSong;

        AudioEngine audioEngine;
        WaveBank waveBank;
        SoundBank soundBank;
        /// <summary>
        /// Both draw from inactiveCues; menu cues are only recycled by Update, never repositioned
        /// or stopped by it.
        /// </summary>
        LinkedList<Cue2D> activeCues, activeMenuCues;
        LinkedList<Cue2DVessel> activeEngines;
        LinkedList<Cue2DSW> activeSW;

        LinkedList<Cue2D> inactiveCues;
        LinkedList<Cue2DVessel> inactiveEngines;
        LinkedList<Cue2DSW> inactiveSW;
        Cue2D storyCue, interject;

        //aden * russian cars * adaeze
        String[][] interjectCueNames;
        /// <summary>
        /// For each interject type, the game time in milliseconds before which that type may not
        /// play again.
        /// </summary>
        float[] nextInterjects;

        public float blah1;

        /// <summary>
        /// Random source for the interject speaker and the cooldown jitter.
        /// </summary>
        Random r = new Random();
        #endregion

        #region Methods
        public SoundControl(Game game)
            : base(game) {
            game.Components.Add(this);
            game.Services.AddService(typeof(ISoundInterface), this);

            isUpdating = false;
            songVolume = 0.6f;
            // Defaults for the music and effect volume settings, both within the 0..1 range the
            // setters clamp to.
            seVolume = 0.7f;
            playSong = true;
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        public override void Initialize() {
            base.Initialize();
        }

        /// <summary>
        /// Releases unmanaged resources and optionally releases managed
        /// resources.
        /// </summary>
        /// <param name="disposing">
        /// True to release both managed and unmanaged resources; false to
        /// release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing) {
            // The sound bank and wave bank are disposed before the audio engine they were created
            // from; base.Dispose runs in finally even if one of them throws.
            try {
                if (disposing) {
                    // Release managed resources
                    if (soundBank != null)
                        soundBank.Dispose();
                    if (waveBank != null)
                        waveBank.Dispose();
                    if (audioEngine != null)
                        audioEngine.Dispose();
                }
            } finally {
                // Release unmanaged resources
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Load your graphics content.
        /// </summary>
        protected override void LoadContent() {
            camera = (ICameraInterface)Game.Services.GetService(typeof(ICameraInterface));
            draw2d = (IDraw2DInterface)Game.Services.GetService(typeof(IDraw2DInterface));

            // The engine must exist before the banks, which are created from it.
            audioEngine = new AudioEngine(@"Content\soundeffects\sounds.xgs");
            waveBank = new WaveBank(audioEngine, @"Content\soundeffects\Wave Bank.xwb");
            soundBank = new SoundBank(audioEngine, @"Content\soundeffects\Sound Bank.xsb");

            songGame = Game.Content.Load<Song>(@"music\Gameplay music");
            songMenu = Game.Content.Load<Song>(@"music\Menu music");

            // Starts menu music at load; PlayMusic uses none of the pools created below.
            PlayMusic(MusicTypes.menu);

            inactiveCues = new LinkedList<Cue2D>();
            activeCues = new LinkedList<Cue2D>();
            activeMenuCues = new LinkedList<Cue2D>();
            storyCue = new Cue2D();

            // Three pools of 20 wrappers each, allocated once here and reused for the rest of the
            // game.
            for (int i = 0; i < inactiveCuesNo; i++)
                inactiveCues.AddLast(new Cue2D());

            inactiveEngines = new LinkedList<Cue2DVessel>();
            activeEngines = new LinkedList<Cue2DVessel>();
            for (int i = 0; i < inactiveCuesNo; i++)
                inactiveEngines.AddLast(new Cue2DVessel());

            inactiveSW = new LinkedList<Cue2DSW>();
            activeSW = new LinkedList<Cue2DSW>();
            for (int i = 0; i < inactiveCuesNo; i++)
                inactiveSW.AddLast(new Cue2DSW());

            interject = new Cue2D();

            interjectCueNames = new String[interjectTypeCount][];
            nextInterjects = new float[interjectTypeCount];
            // Builds three cue names per type, one per speaker index 0..2 as returned by
            // GetInterjectPerson; for capture they are "capture_aden", "capture_russian" and
            // "capture_adaeze".
            for (int i = 0; i < interjectTypeCount; i++) {
                interjectCueNames[i] = new String[3];
                interjectCueNames[i][0] = GetCueName((InterjectTypes)i) + "_aden";
                interjectCueNames[i][1] = GetCueName((InterjectTypes)i) + "_russian";
                interjectCueNames[i][2] = GetCueName((InterjectTypes)i) + "_adaeze";
                nextInterjects[i] = 0f;
            }

            // The ILoadingMessage service must be registered by now, or the call on a null
            // reference throws.
            ILoadingMessage loadingMessage = (ILoadingMessage)Game.Services.GetService(typeof(ILoadingMessage));
            loadingMessage.ReportLoadComplete(Config.LMSoundControl);

            base.LoadContent();
        }

        public String GetCueName(InterjectTypes intType) {
            String s;
            // dead and any value without its own case both give "dead".
            switch (intType) {
                case InterjectTypes.capture:
                    s = "capture";
                    break;
                case InterjectTypes.drop:
                    s = "drop";
                    break;
                case InterjectTypes.fire:
                    s = "fire";
                    break;
                case InterjectTypes.flee:
                    s = "flee";
                    break;
                case InterjectTypes.money:
                    s = "money";
                    break;
                case InterjectTypes.power:
                    s = "power";
                    break;
                case InterjectTypes.sw:
                    s = "sw";
                    break;
                case InterjectTypes.wave:
                    s = "wave";
                    break;
                case InterjectTypes.kill:
                    s = "kill";
                    break;
                case InterjectTypes.dead:
                default:
                    s = "dead";
                    break;
            }

            return s;
        }

        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime) {
            // The XACT engine is advanced once per frame, before any cue state is read.
            audioEngine.Update();
            // The listener sits at the camera's look-at point with fixed axes; every emitter is
            // placed as an offset from it.
            listener.Position = camera.GetTrueLookAt(0);
            listener.Up = Vector3.Up;
            listener.Forward = Vector3.UnitX;
            listener.Velocity = Vector3.Zero;

            // Once the story cue stops it is disposed and the flag cleared, so Play2DMissionStory
            // can start another.
            if (storyPlaying && storyCue.Cue.IsStopped) {
                storyPlaying = false;
                storyCue.Cue.Dispose();
            }

            LinkedListNode<Cue2D> cueNode = activeMenuCues.First;
            LinkedListNode<Cue2D> nextNode;
            while (cueNode != null) {
                if (cueNode.Value.Cue.IsStopped) {
                    cueNode.Value.Cue.Dispose();
                    // Next is read before Remove, which clears the node's links; the freed node
                    // goes to the front of the pool while Play2D methods take from the back.
                    nextNode = cueNode.Next;
                    activeMenuCues.Remove(cueNode);
                    inactiveCues.AddFirst(cueNode);
                    cueNode = nextNode;
                } else
                    cueNode = cueNode.Next;
            }

            if (interjectPlaying && interject.Cue.IsStopped) {
                interject.Cue.Dispose();
                interjectPlaying = false;
            }

            // Playing effects follow their position while updating; otherwise they are stopped now
            // and recycled by the stopped check on the next Update.
            cueNode = activeCues.First;
            while (cueNode != null) {
                if (cueNode.Value.Cue.IsStopped) {
                    cueNode.Value.Cue.Dispose();
                    nextNode = cueNode.Next;
                    activeCues.Remove(cueNode);
                    inactiveCues.AddFirst(cueNode);
                    cueNode = nextNode;
                } else {
                    if (isUpdating)
                        Apply2D(cueNode.Value);
                    else
                        cueNode.Value.Cue.Stop(AudioStopOptions.Immediate);
                    cueNode = cueNode.Next;
                }
            }

            LinkedListNode<Cue2DVessel> cueNodeVessel = activeEngines.First;
            LinkedListNode<Cue2DVessel> nextNodeVessel;
            while (cueNodeVessel != null) {
                if (cueNodeVessel.Value.Cue.IsStopped) {
                    cueNodeVessel.Value.Cue.Dispose();
                    nextNodeVessel = cueNodeVessel.Next;
                    activeEngines.Remove(cueNodeVessel);
                    inactiveEngines.AddFirst(cueNodeVessel);
                    cueNodeVessel = nextNodeVessel;
                } else {
                    if (isUpdating) {
                        // 300 acts as a start value above any onWater entry. The loop picks the
                        // listenerIndex with the smallest value.
                        float smallestOnWater = 300;
                        int listenerIndex = 0;
                        for (int i = 0; i < 4; i++)
                            if (cueNodeVessel.Value.emitter.onWater[i] < smallestOnWater) {
                                smallestOnWater = cueNodeVessel.Value.emitter.onWater[i];
                                listenerIndex = i;
                            }
                        cueNodeVessel.Value.listenerIndex = listenerIndex;
                        // An engine is silenced when its vessel has no health, has speed 0, or its
                        // smallest onWater is above Config.EngineOnWater; the stopped cue is
                        // recycled on the next Update.
                        if (cueNodeVessel.Value.emitter.health <= 0 || cueNodeVessel.Value.emitter.speed == 0 || smallestOnWater > Config.EngineOnWater)
                            cueNodeVessel.Value.Cue.Stop(AudioStopOptions.Immediate);
                        else
                            Apply2DEngine(cueNodeVessel.Value);
                    } else
                        cueNodeVessel.Value.Cue.Stop(AudioStopOptions.Immediate);
                    cueNodeVessel = cueNodeVessel.Next;
                }
            }

            // Same recycling, listener choice and silencing rules as the engine loop, applied to
            // special-weapon cues.
            LinkedListNode<Cue2DSW> cueNodeSW = activeSW.First;
            LinkedListNode<Cue2DSW> nextNodeSW;
            while (cueNodeSW != null) {
                if (cueNodeSW.Value.Cue.IsStopped) {
                    cueNodeSW.Value.Cue.Dispose();
                    nextNodeSW = cueNodeSW.Next;
                    activeSW.Remove(cueNodeSW);
                    inactiveSW.AddFirst(cueNodeSW);
                    cueNodeSW = nextNodeSW;
                } else {
                    if (isUpdating) {
                        float smallestOnWater = 300;
                        int listenerIndex = 0;
                        for (int i = 0; i < 4; i++)
                            if (cueNodeSW.Value.emitter.onWater[i] < smallestOnWater) {
                                smallestOnWater = cueNodeSW.Value.emitter.onWater[i];
                                listenerIndex = i;
                            }
                        cueNodeSW.Value.listenerIndex = listenerIndex;
                        // The special weapon's health, speed and smallest onWater are tested
                        // against the same limits as an engine's.
                        if (cueNodeSW.Value.emitter.health <= 0 || cueNodeSW.Value.emitter.speed == 0 || smallestOnWater > Config.EngineOnWater)
                            cueNodeSW.Value.Cue.Stop(AudioStopOptions.Immediate);
                        else
                            Apply2DSW(cueNodeSW.Value);
                    } else
                        cueNodeSW.Value.Cue.Stop(AudioStopOptions.Immediate);
                    cueNodeSW = cueNodeSW.Next;
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Positional one-shot. listenerIndex is the index of the smallest of the four onWater values,
        /// and an unknown type falls back to "gun_s".
        /// </summary>
        public void PlayEffect(SoundEffectTypes Type, Vector2 emitter, float[] onWater, GameTime gt) {
            switch (Type) { 
                case SoundEffectTypes.gun_m:
                    Play2DCue("gun_m", emitter, FindSmallestOnWater(onWater)); break;
                case SoundEffectTypes.gun_l:
                    Play2DCue("gun_l", emitter, FindSmallestOnWater(onWater)); break;
                case SoundEffectTypes.gun_xl:
                    Play2DCue("gun_xl", emitter, FindSmallestOnWater(onWater)); break;
                case SoundEffectTypes.explosion1:
                    Play2DCue("explosion1", emitter, FindSmallestOnWater(onWater)); break;
                case SoundEffectTypes.gun_s:
                default:
                    Play2DCue("gun_s", emitter, FindSmallestOnWater(onWater)); break;
            }
        }

        /// <summary>
        /// Needs at least four entries; ties keep the earlier index because the comparison is
        /// strict, so {3, 1, 1, 2} gives 1.
        /// </summary>
        int FindSmallestOnWater(float[] onWater) {
            int index = 0;
            float smallest = onWater[0];
            for (int i = 1; i < 4; i++)
                if (onWater[i] < smallest) {
                    index = i;
                    smallest = onWater[i];
                }
            return index;
        }

        public void PlayEngine(Vessel Emitter, int listenerIndex) {
            // A vessel whose vesselID already has an active engine cue gets no second one; an
            // unlisted engineNoise falls back to "engine_s".
            for (LinkedListNode<Cue2DVessel> cueNode = activeEngines.First; cueNode != null; cueNode = cueNode.Next)
                if (Emitter.vesselID == cueNode.Value.emitter.vesselID)
                    return;

            switch (Emitter.type.engineNoise) { 
                case SoundEffectTypes.engine_m:
                    Play2DEngine("engine_m", Emitter, listenerIndex); break;
                case SoundEffectTypes.engine_l:
                    Play2DEngine("engine_l", Emitter, listenerIndex); break;
                case SoundEffectTypes.engine_xl:
                    Play2DEngine("engine_xl", Emitter, listenerIndex); break;
                case SoundEffectTypes.engine_jetski:
                    Play2DEngine("engine_jetski", Emitter, listenerIndex); break;
                case SoundEffectTypes.engine_s:
                default:
                    Play2DEngine("engine_s", Emitter, listenerIndex); break;
            }
        }

        public void PlaySW(SpecialWeapon Emitter, int listenerIndex) {
            // Same one-cue-per-emitter rule keyed on specialWeaponID; engineNoise values without a
            // case play nothing.
            foreach (Cue2DSW cue in activeSW)
                if (Emitter.specialWeaponID == cue.emitter.specialWeaponID)
                    return;

            switch (Emitter.type.engineNoise) { 
                case SoundEffectTypes.engine_s:
                    Play2DSW("engine_s", Emitter, listenerIndex); break;
                case SoundEffectTypes.rpg:
                    Play2DSW("engine_rpg", Emitter, listenerIndex); break;
                case SoundEffectTypes.torpedo:
                    Play2DSW("engine_torpedo", Emitter, listenerIndex); break;
                case SoundEffectTypes.engine_jetski:
                    Play2DSW("engine_jetski", Emitter, listenerIndex); break;
            }
        }

        public void PlayMusic(MusicTypes Type) {
            // Stored before the playSong check, so a song asked for while music is off plays once
            // music is turned back on.
            currentSong = Type;

            if (!playSong)
                return;

            switch (Type) { 
                case MusicTypes.game:
                    // Both songs loop, at baseMusicVolume times songVolume.
                    MediaPlayer.Play(songGame);
                    MediaPlayer.Volume = baseMusicVolume * songVolume;
                    MediaPlayer.IsRepeating = true; 
                    break;
                case MusicTypes.menu:
                default:
                    MediaPlayer.Play(songMenu);
                    // note: base song volume * song's volume;
                    MediaPlayer.Volume = baseMusicVolume * songVolume;
                    MediaPlayer.IsRepeating = true;
                    break;
            }
        }

        public void PlayMenuEffect() {
            Play2DMenu(false);
        }

        public void PlayCoinEffect() {
            Play2DMenu(true);
        }

        public void PlayMissionStory(int missionNo) {
            Play2DMissionStory(missionNo);
        }

        public void PlayInterjectGlobal(InterjectTypes intType, GameTime gt) {
            float curr = (float)gt.TotalGameTime.TotalMilliseconds;
            int interjectNo = (int)intType;

            // Plays only if no interject is playing and this type's cooldown has passed; the
            // speaker is one of three chosen at random.
            if (!interjectPlaying && nextInterjects[interjectNo] < curr) {
                int personNo = GetInterjectPerson(interjectNo);
                String cueName = interjectCueNames[interjectNo][personNo];

                draw2d.AddNoteInterject(personNo, (float)gt.TotalGameTime.TotalMilliseconds);

                // Placed 10 units off the listener and computed against listenerIndex 0, so it is heard as
                // a fixed voice near the camera rather than at a map position.
                interject.Cue = soundBank.GetCue(cueName);
                interject.position = new Vector2(listener.Position.Z, listener.Position.X + 10);
                Apply2D(interject);

                interject.Cue.Play();

                if (intType != InterjectTypes.wave) {
                    interjectPlaying = true;
                    // Non-wave types wait 120 s × 0.7–1.3, that is 84 to 156 s; wave waits 5 s ×
                    // the same factor, 3.5 to 6.5 s.
                    nextInterjects[interjectNo] = curr + 120000 * GetInterjectTimeMultiplier();
                } else {
                    interjectPlaying = true;
                    nextInterjects[interjectNo] = curr + 5000 * GetInterjectTimeMultiplier();
                }
            }
        }

        public void PlayInterjectPlayer(InterjectTypes intType, int UserIndex, GameTime gt) {
            float curr = (float)gt.TotalGameTime.TotalMilliseconds;
            int interjectNo = (int)intType;

            // Same gate and speaker choice as the global interject, but the note is tied to
            // UserIndex and every type, wave included, gets the 120 s cooldown.
            if (!interjectPlaying && nextInterjects[interjectNo] < curr) {
                int personNo = GetInterjectPerson((int)intType);
                String cueName = interjectCueNames[(int)intType][personNo];

                draw2d.AddNoteInterject(UserIndex, personNo, (float)gt.TotalGameTime.TotalMilliseconds);

                interject.Cue = soundBank.GetCue(cueName);
                interject.position = new Vector2(listener.Position.Z, listener.Position.X + 10);
                Apply2D(interject);

                interject.Cue.Play();
                interjectPlaying = true;
                nextInterjects[interjectNo] = curr + 120000 * GetInterjectTimeMultiplier();
            }
        }

        int GetInterjectPerson(int interjectNo) {
            // interjectNo does not affect the choice; the result is 0, 1 or 2.
            return r.Next(3);
        }

        float GetInterjectTimeMultiplier() {
            // NextDouble is in [0, 1), so the factor is in [0.7, 1.3).
            return 0.7f + (float)r.NextDouble() * 0.6f;
        }

        public void ResetInterjectTimers(GameTime gt) {
            float curr = (float)gt.TotalGameTime.TotalMilliseconds;

            // Wave becomes available 3.5 to 6.5 s from now; every other type 42 to 78 s from now.
            for (int i = 0; i < interjectTypeCount; i++)
                if (i == (int)InterjectTypes.wave)
                    nextInterjects[i] = curr + 5000 * GetInterjectTimeMultiplier();
                else
                    nextInterjects[i] = curr + 60000 * GetInterjectTimeMultiplier();
        }

        public void StopMissionStory() {
            // Acts only while a story is playing and not yet stopped; a story that ended by itself
            // is disposed in Update instead.
            if (storyPlaying && !storyCue.Cue.IsStopped) {
                storyPlaying = false;
                storyCue.Cue.Stop(AudioStopOptions.Immediate);
                storyCue.Cue.Dispose();
            }
            return;
        }

        public void ChangeIsUpdating(bool IsUpdating) {
            isUpdating = IsUpdating;
        }

        public void MusicOnOff(bool OnOff) {
            playSong = OnOff;

            // Turning music on restarts currentSong through PlayMusic; turning it off stops the
            // MediaPlayer.
            if (OnOff)
                PlayMusic(currentSong);
            else
                MediaPlayer.Stop();
        }

        public bool GetMusicOnOff() {
            return playSong;
        }

        public void ChangeMusicVolume(float Volume) {
            // Out-of-range input is clamped, so 1.5 becomes 1 and the player volume 0.4 × 1 = 0.4.
            songVolume = MathHelper.Clamp(Volume, 0f, 1f);
            MediaPlayer.Volume = baseMusicVolume * songVolume;
        }

        public float GetMusicVolume() {
            return songVolume;
        }

        public void ChangeSeVolume(float Volume) {
            // Reaches playing gameplay cues on their next Apply2D call in Update; cues not
            // reapplied keep their old volume.
            seVolume = MathHelper.Clamp(Volume, 0f, 1f);
        }

        public float GetSeVolume() {
            return seVolume;
        }

        #region Cue Methods
        public void Play2DMenu(bool coin) {
            // Takes the pool's last node; with an empty pool no sound plays. The node moves to
            // activeMenuCues only after Play.
            LinkedListNode<Cue2D> cueNode = inactiveCues.Last;
            if (cueNode == null)
                return;

            if (coin)
                cueNode.Value.Cue = soundBank.GetCue("coin");
            else
                cueNode.Value.Cue = soundBank.GetCue("menu1");
            cueNode.Value.position = new Vector2(listener.Position.Z, listener.Position.X + 1);
            Apply2D(cueNode.Value);

            cueNode.Value.Cue.Play();

            inactiveCues.RemoveLast();
            activeMenuCues.AddLast(cueNode);
        }

        public void Play2DMissionStory(int missionNo) {
            // Only one story plays at a time; a second request while one is playing is ignored.
            if (storyPlaying) return;

            // A negative mission number plays the shop cue; otherwise mission 0 plays "m1",
            // mission 1 "m2", and so on.
            if (missionNo < 0)
                storyCue.Cue = soundBank.GetCue("shop");
            else
                storyCue.Cue = soundBank.GetCue("m" + (missionNo + 1));
            storyCue.position = new Vector2(listener.Position.Z, listener.Position.X + 1);
            Apply2D(storyCue);

            storyCue.Cue.Play();
            storyPlaying = true;
        }

        public void Play2DCue(string cueName, Vector2 emitter, int listenerIndex) {
            // Takes the pool's last node and sets cue, position and listenerIndex before Apply2D,
            // so the first Apply3D already uses the new values.
            LinkedListNode<Cue2D> cueNode = inactiveCues.Last;
            if (cueNode == null)
                return;

            cueNode.Value.Cue = soundBank.GetCue(cueName);
            cueNode.Value.position = emitter;
            cueNode.Value.listenerIndex = listenerIndex;
            Apply2D(cueNode.Value);

            cueNode.Value.Cue.Play();

            inactiveCues.RemoveLast();
            activeCues.AddLast(cueNode);
        }

        public void Play2DEngine(string cueName, Vessel emitter, int listenerIndex) {
            // Same pooling as Play2DCue; the wrapper keeps a reference to the vessel, so later
            // Updates read its current position, speed and health.
            LinkedListNode<Cue2DVessel> cueNode = inactiveEngines.Last;
            if (cueNode == null)
                return;

            cueNode.Value.Cue = soundBank.GetCue(cueName);
            cueNode.Value.emitter = emitter;
            cueNode.Value.listenerIndex = listenerIndex;
            Apply2DEngine(cueNode.Value);

            cueNode.Value.Cue.Play();

            inactiveEngines.RemoveLast();
            activeEngines.AddLast(cueNode);
        }

        public void Play2DSW(string cueName, SpecialWeapon emitter, int listenerIndex) {
            // Same pooling as Play2DEngine, holding a reference to the special weapon.
            LinkedListNode<Cue2DSW> cueNode = inactiveSW.Last;
            if (cueNode == null)
                return;

            cueNode.Value.Cue = soundBank.GetCue(cueName);
            cueNode.Value.emitter = emitter;
            cueNode.Value.listenerIndex = listenerIndex;
            Apply2DSW(cueNode.Value);

            cueNode.Value.Cue.Play();

            inactiveSW.RemoveLast();
            activeSW.AddLast(cueNode);
        }

        private void Apply2D(Cue2D cue2D) {
            // Map X becomes 3D Z and map Y becomes 3D X: a cue at (110, 50) with an on-map
            // position of (100, 50) gives onMap (10, 0) and an emitter 10 units along Z from the
            // listener.
            Vector2 onMap = cue2D.position - camera.GetOnMapPosition(cue2D.listenerIndex);
            emitter.Position = listener.Position + new Vector3(onMap.Y, 0, onMap.X);

            emitter.Forward = Vector3.UnitX;
            emitter.Up = Vector3.Up;
            emitter.Velocity = Vector3.Zero;

            // seVolume 0.7 sets the cue's "volume" variable to 70.
            cue2D.Cue.SetVariable("volume", seVolume * 100);
            cue2D.Cue.Apply3D(listener, emitter);
        }

        private void Apply2DEngine(Cue2DVessel cue2D) {
            Vector2 onMap = cue2D.emitter.position - camera.GetOnMapPosition(cue2D.listenerIndex);
            emitter.Position = listener.Position + new Vector3(onMap.Y, 0, onMap.X);
            
            emitter.Forward = Vector3.UnitX;
            emitter.Up = Vector3.Up;
            emitter.Velocity = Vector3.Zero;

            // Speed as a share of maxSpeed drives both pitch and volume: half speed gives 50 pitch
            // and, with seVolume 0.7, volume 35.
            float amount = 100 * (cue2D.emitter.speed / cue2D.emitter.type.maxSpeed);
            cue2D.Cue.SetVariable("pitch", amount);
            cue2D.Cue.SetVariable("volume", amount * seVolume);

            cue2D.Cue.Apply3D(listener, emitter);
        }

        private void Apply2DSW(Cue2DSW cue2D) {
            Vector2 onMap = cue2D.emitter.position - camera.GetOnMapPosition(cue2D.listenerIndex);
            emitter.Position = listener.Position + new Vector3(onMap.Y, 0, onMap.X);

            emitter.Forward = Vector3.UnitX;
            emitter.Up = Vector3.Up;
            emitter.Velocity = Vector3.Zero;

            // Same speed-based pitch and volume as an engine, using the special weapon's speed and
            // its type's maxSpeed.
            float amount = 100 * (cue2D.emitter.speed / cue2D.emitter.type.maxSpeed);
            cue2D.Cue.SetVariable("pitch", amount);
            cue2D.Cue.SetVariable("volume", amount * seVolume);

            cue2D.Cue.Apply3D(listener, emitter);
        }
        #endregion
        #endregion
    }
}
