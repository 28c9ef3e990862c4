using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
    /// <summary>
    /// One player's heads-up display in that player's part of the screen: health ring and kills,
    /// the selected special weapon with its ammunition and reload, the orbs, the notes that pop
    /// up for pick-ups, waves and speakers, the d-pad order, the arrow help, the win bar, the
    /// main clock and the minimap. Positions are in the 1280x720 virtual screen with y up, as
    /// Display2D draws them.
    /// </summary>
    public class DisplayUserHud
    {
        private const int noteCount = 3;
        // Note images: money, health, flag, wave, then one a speaker, then one a special weapon.
        private const int noteMoney = 0;
        private const int noteHealth = 1;
        private const int noteFlag = 2;
        private const int noteWave = 3;
        private const int noteSpeaker = 4;
        private const int speakerCount = 3;
        private const int noteSW = noteSpeaker + speakerCount;
        private const int swCount = 8;
        private const int orbCount = 4;
        // The d-pad order shows this long, then fades out over dpadFadeTime (ms).
        private const float dpadShowTime = 3000f;
        private const float dpadFadeTime = 1000f;

        private static readonly Vector2 noteSize = new Vector2(160f, 80f);
        private static readonly Vector2 swSize = new Vector2(128f, 128f);

        private int userIndex;
        private ClockDisplay clock;
        private Vector2 conversionRate;
        private float currentTime;
        private Vector4 textColor;

        /// <summary>
        /// Health of the player's vessel, 0 to 1.
        /// </summary>
        public float healthCurrent;
        public int kills;
        private int[] killDigits;
        private int killDigitCount;

        public DisplaySpecialWeapon specialWeapon;
        public bool[] orbActive;
        public float[] orbStartTime;
        /// <summary>
        /// Newest note first; adding a note pushes the older ones down a slot.
        /// </summary>
        public DisplayNote[] notes;

        public DpadState dpadState;
        private DpadState dpadDirection;
        private float dpadStart;
        private float dpadAlpha;

        public bool arrowHelp;
        private float arrowHelpStart;
        private float arrowHelpAlpha;
        private int arrowHelpGoal;

        /// <summary>
        /// Centre of the minimap and its radius, in screen pixels, for DisplayMap.
        /// </summary>
        public Vector2 hudMapPosition;
        public float hudMapSize;
        private Vector2 bigMapPosition;
        private float bigMapSize;

        private float multiplier;
        private Vector2 topCenter;
        private Vector2 healthPosition;
        private Vector2 healthSize;
        private Vector2 killsPosition;
        private Vector2 killsFontSize;
        private Vector2[] orbPosition;
        private Vector2 orbSize;
        private Vector2 dpadPosition;
        private Vector2 dpadSize;
        private Vector2 arrowHelpPosition;
        private Vector2 arrowHelpSize;

        private Texture2D healthImage;
        private Texture2D[] noteImages;
        private Texture2D[] orbImages;
        private Texture2D dpadImage;
        private Texture2D dpadArrowImage;
        private Texture2D arrowHelpImage;

        public DisplayUserHud(int UserIndex, ClockDisplay MainClock)
        {
            userIndex = UserIndex;
            clock = MainClock;
            conversionRate = Vector2.One;
            textColor = Color.Black.ToVector4();
            killDigits = new int[10];
            specialWeapon = new DisplaySpecialWeapon(conversionRate, swSize);
            orbActive = new bool[orbCount];
            orbStartTime = new float[orbCount];
            orbPosition = new Vector2[orbCount];
            notes = new DisplayNote[noteCount];
            for (int i = 0; i < noteCount; i++)
                notes[i] = new DisplayNote(conversionRate, noteSize);
            dpadState = DpadState.off;
            dpadDirection = DpadState.none;
            SetPositionSize(CameraType.whole);
            Reset(true);
        }

        public void Load(IMenuInterface menu)
        {
            healthImage = menu.LoadImage(@"textures\hud_health");

            noteImages = new Texture2D[noteSW + swCount];
            noteImages[noteMoney] = menu.LoadImage(@"textures\hud_note_money");
            noteImages[noteHealth] = menu.LoadImage(@"textures\hud_note_health");
            noteImages[noteFlag] = menu.LoadImage(@"textures\hud_note_flag");
            noteImages[noteWave] = menu.LoadImage(@"textures\hud_note_wave");
            // Speakers in SoundControl's order: aden, russian, adaeze.
            noteImages[noteSpeaker + 0] = menu.LoadImage(@"textures\hud_speaker_aden");
            noteImages[noteSpeaker + 1] = menu.LoadImage(@"textures\hud_speaker_russian");
            noteImages[noteSpeaker + 2] = menu.LoadImage(@"textures\hud_speaker_adaeze");
            // Special weapons in SWType order; the selected weapon shows the same icon.
            noteImages[noteSW + 0] = menu.LoadImage(@"textures\hud_sw_mine");
            noteImages[noteSW + 1] = menu.LoadImage(@"textures\hud_sw_mine_guided");
            noteImages[noteSW + 2] = menu.LoadImage(@"textures\hud_sw_rpg");
            noteImages[noteSW + 3] = menu.LoadImage(@"textures\hud_sw_rpg_guided");
            noteImages[noteSW + 4] = menu.LoadImage(@"textures\hud_sw_torpedo");
            noteImages[noteSW + 5] = menu.LoadImage(@"textures\hud_sw_torpedo_guided");
            noteImages[noteSW + 6] = menu.LoadImage(@"textures\hud_sw_tube");
            noteImages[noteSW + 7] = menu.LoadImage(@"textures\hud_sw_kawasaki");

            // Orbs in Vessel's order: bullet, nitro, shield, ram.
            orbImages = new Texture2D[orbCount];
            orbImages[0] = menu.LoadImage(@"textures\hud_orb_bullet");
            orbImages[1] = menu.LoadImage(@"textures\hud_orb_nitro");
            orbImages[2] = menu.LoadImage(@"textures\hud_orb_shield");
            orbImages[3] = menu.LoadImage(@"textures\hud_orb_ram");

            dpadImage = menu.LoadImage(@"textures\hud_dpad");
            dpadArrowImage = menu.LoadImage(@"textures\hud_dpad_arrow");
            arrowHelpImage = menu.LoadImage(@"textures\hud_arrow_help");
        }

        /// <summary>
        /// Clears the hud for a new mission. Notes are written black by day and dark gray by
        /// night.
        /// </summary>
        public void Reset(bool DayOrNight)
        {
            for (int i = 0; i < noteCount; i++)
                notes[i].Reset(DayOrNight);
            textColor = DayOrNight ? Color.Black.ToVector4() : Color.DarkGray.ToVector4();
            specialWeapon.Reset();
            for (int i = 0; i < orbCount; i++)
                orbActive[i] = false;
            healthCurrent = 1f;
            kills = 0;
            killDigitCount = FillDigits(killDigits, 0);
            dpadState = DpadState.off;
            dpadDirection = DpadState.none;
            arrowHelp = false;
        }

        /// <summary>
        /// Lays the hud out in the part of the screen the camera type covers: health, weapon and
        /// orbs at the bottom left, the d-pad beside them, the minimap at the bottom right, the
        /// win bar, clock and notes from the top centre down. Split screens draw it smaller.
        /// </summary>
        public void SetPositionSize(CameraType type)
        {
            Vector2 areaPosition;
            Vector2 areaSize;
            switch (type)
            {
                case CameraType.leftHalf:
                    areaPosition = new Vector2(0, 0); areaSize = new Vector2(640, 720); multiplier = 0.75f; break;
                case CameraType.rightHalf:
                    areaPosition = new Vector2(640, 0); areaSize = new Vector2(640, 720); multiplier = 0.75f; break;
                case CameraType.upperLeft:
                    areaPosition = new Vector2(0, 360); areaSize = new Vector2(640, 360); multiplier = 0.5f; break;
                case CameraType.upperRight:
                    areaPosition = new Vector2(640, 360); areaSize = new Vector2(640, 360); multiplier = 0.5f; break;
                case CameraType.lowerLeft:
                    areaPosition = new Vector2(0, 0); areaSize = new Vector2(640, 360); multiplier = 0.5f; break;
                case CameraType.lowerRight:
                    areaPosition = new Vector2(640, 0); areaSize = new Vector2(640, 360); multiplier = 0.5f; break;
                default:
                    areaPosition = new Vector2(0, 0); areaSize = new Vector2(1280, 720); multiplier = 1f; break;
            }
            float m = multiplier;
            topCenter = areaPosition + new Vector2(areaSize.X * 0.5f, areaSize.Y);

            healthPosition = (areaPosition + new Vector2(20, 20) * m) * conversionRate;
            healthSize = new Vector2(160, 160) * m * conversionRate;
            killsFontSize = new Vector2(24, 32) * m * conversionRate;
            killsPosition = healthPosition + new Vector2(healthSize.X * 0.5f - killsFontSize.X, healthSize.Y * 0.5f - killsFontSize.Y * 0.5f);

            specialWeapon.SetPositionSize(areaPosition + new Vector2(80, 60) * m, m);

            orbSize = new Vector2(36, 36) * m * conversionRate;
            for (int i = 0; i < orbCount; i++)
                orbPosition[i] = (areaPosition + new Vector2(195 + 40 * i, 130) * m) * conversionRate;

            dpadPosition = (areaPosition + new Vector2(380, 20) * m) * conversionRate;
            dpadSize = new Vector2(96, 96) * m * conversionRate;

            arrowHelpPosition = (areaPosition + new Vector2(20, 190) * m) * conversionRate;
            arrowHelpSize = new Vector2(256, 64) * m * conversionRate;

            Vector2 corner = areaPosition + new Vector2(areaSize.X, 0);
            hudMapPosition = corner + new Vector2(-100, 100) * m;
            hudMapSize = Config.MapRadiusInPixels * m;
            // The bigger map of zoom2 grows away from the corner by the map's zoom factor.
            bigMapPosition = corner + new Vector2(-100, 100) * m / Config.MapZoom2;
            bigMapSize = hudMapSize / Config.MapZoom2;

            for (int i = 0; i < noteCount; i++)
                notes[i].SetPositionSize(topCenter, m, i, noteCount);

            clock.ChangeSizeMultiplier(m);
        }

        public void Update(GameTime gameTime, int Kills)
        {
            currentTime = (float)gameTime.TotalGameTime.TotalMilliseconds;

            if (Kills != kills)
            {
                kills = Kills;
                killDigitCount = FillDigits(killDigits, kills);
            }

            for (int i = 0; i < noteCount; i++)
                if (notes[i].active)
                    notes[i].Update(currentTime);

            if (specialWeapon.active)
                specialWeapon.Update(currentTime);

            for (int i = 0; i < orbCount; i++)
                if (orbActive[i] && orbStartTime[i] + Config.OrbLength < currentTime)
                    orbActive[i] = false;

            if (dpadState != DpadState.off)
            {
                float shown = currentTime - dpadStart;
                if (shown > dpadShowTime + dpadFadeTime)
                    dpadState = DpadState.off;
                else if (shown > dpadShowTime)
                {
                    dpadState = DpadState.fading;
                    dpadAlpha = 1f - (shown - dpadShowTime) / dpadFadeTime;
                }
                else
                    dpadAlpha = 1f;
            }

            if (arrowHelp)
            {
                // Full for the first half of the arrows' time, then fading out, like a note.
                float left = 1f - (currentTime - arrowHelpStart) / Config.ArrowTimer;
                if (left < 0)
                    arrowHelp = false;
                else
                    arrowHelpAlpha = Math.Min(1f, left * 2f);
            }
        }

        public void Draw(Display2D d2d, HudZoomLevel mapZoom, IDisplayMapInterface map, GraphicsDevice gd, WinBar winBar)
        {
            // The editor and the player's zoom button can turn the whole hud off.
            if (mapZoom == HudZoomLevel.noHud)
                return;

            BlendState oldBlend = gd.BlendState;
            DepthStencilState oldDepth = gd.DepthStencilState;
            gd.BlendState = BlendState.NonPremultiplied;
            gd.DepthStencilState = DepthStencilState.None;

            d2d.DrawHealth(healthImage, healthPosition, healthSize, healthCurrent);
            d2d.DrawDigitArray(killDigits, killDigitCount, killsPosition, killsFontSize, textColor);

            if (specialWeapon.active)
            {
                // A weapon still pulled by the vessel shows gray until it is let go.
                Vector4 color = specialWeapon.swAttached ? specialWeapon.colorGray : specialWeapon.currentColor;
                d2d.DrawImage(noteImages[noteSW + specialWeapon.imgIndex], specialWeapon.position, specialWeapon.currentSize);
                d2d.DrawDigitArrayAlphaVertical(specialWeapon.digits, specialWeapon.digitCount, specialWeapon.fontPosition, specialWeapon.fontSize, color, specialWeapon.loadLevel);
            }

            // Each orb empties from full as its time runs out.
            for (int i = 0; i < orbCount; i++)
                if (orbActive[i])
                {
                    float left = 1f - (currentTime - orbStartTime[i]) / Config.OrbLength;
                    d2d.DrawImageAlphaHorizontal(orbImages[i], orbPosition[i], orbSize, MathHelper.Clamp(left, 0f, 1f));
                }

            if (dpadState != DpadState.off)
            {
                d2d.DrawImage(dpadImage, dpadPosition, dpadSize, dpadAlpha);
                Vector2 arrowSize = dpadSize / 3f;
                Vector2 offset = Vector2.Zero;
                bool arrow = true;
                switch (dpadDirection)
                {
                    case DpadState.up: offset = new Vector2(1, 2); break;
                    case DpadState.down: offset = new Vector2(1, 0); break;
                    case DpadState.left: offset = new Vector2(0, 1); break;
                    case DpadState.right: offset = new Vector2(2, 1); break;
                    default: arrow = false; break;
                }
                if (arrow)
                    d2d.DrawImage(dpadArrowImage, dpadPosition + offset * arrowSize, arrowSize, dpadAlpha);
            }

            if (arrowHelp)
            {
                d2d.DrawImage(arrowHelpImage, arrowHelpPosition, arrowHelpSize, arrowHelpAlpha);
                if (arrowHelpGoal >= 0)
                    d2d.DrawImage(noteImages[arrowHelpGoal], arrowHelpPosition + new Vector2(arrowHelpSize.X, 0),
                        new Vector2(arrowHelpSize.Y * 2f, arrowHelpSize.Y), arrowHelpAlpha);
            }

            for (int i = 0; i < noteCount; i++)
                if (notes[i].active)
                {
                    d2d.DrawImage(noteImages[notes[i].imgIndex], notes[i].position, notes[i].currentSize, notes[i].currentColor.W);
                    if (notes[i].showDigits)
                        d2d.DrawDigitArray(notes[i].digits, notes[i].digitCount, notes[i].fontPosition, notes[i].fontSize, notes[i].currentColor);
                }

            if (winBar.show)
                winBar.Draw(d2d, topCenter - new Vector2(0, 10) * multiplier, multiplier);

            if (clock.show)
                d2d.DrawDigitArray(clock.digits, clock.digits.Length, topCenter + new Vector2(0, -50 * multiplier) + clock.onScreenPosition,
                    clock.onScreenFontSize, clock.displayColor);

            // The zoomed map is bigger and sits further from the corner.
            if (mapZoom == HudZoomLevel.zoom2)
                map.UpdateMapOnScreenPositionAndSize(userIndex, bigMapPosition, bigMapSize);
            else
                map.UpdateMapOnScreenPositionAndSize(userIndex, hudMapPosition, hudMapSize);
            map.DrawPS(userIndex);

            gd.BlendState = oldBlend;
            gd.DepthStencilState = oldDepth;
        }

        private DisplayNote AddNote(int imgIndex, float time)
        {
            for (int i = noteCount - 1; i > 0; i--)
                notes[i].Copy(notes[i - 1]);
            DisplayNote note = notes[0];
            note.active = true;
            note.imgIndex = imgIndex;
            note.startTime = time;
            note.showDigits = false;
            note.currentColor.W = 1f;
            return note;
        }

        public void AddNoteMoney(int amount, float time)
        {
            AddNote(noteMoney, time).SetDigits(amount);
        }

        public void AddNoteHealth(int amount, float time)
        {
            AddNote(noteHealth, time).SetDigits(amount);
        }

        public void AddNoteFlag(float time)
        {
            AddNote(noteFlag, time);
        }

        public void AddNoteWave(int wave, float time)
        {
            AddNote(noteWave, time).SetDigits(wave);
        }

        /// <summary>
        /// type is the special weapon picked up (SWType order), amount how many.
        /// </summary>
        public void AddNoteSW(int type, int amount, float time)
        {
            AddNote(noteSW + type, time).SetDigits(amount);
        }

        /// <summary>
        /// Shows who is speaking: 0 aden, 1 russian, 2 adaeze.
        /// </summary>
        public void AddNoteInterject(int speaker, float time)
        {
            AddNote(noteSpeaker + speaker, time);
        }

        public void SetSpecialOrb(int Orb, float StartTime)
        {
            orbActive[Orb] = true;
            orbStartTime[Orb] = StartTime;
        }

        public void SetAllOrbs(bool[] active, float[] startTime)
        {
            for (int i = 0; i < orbCount; i++)
            {
                orbActive[i] = active[i];
                orbStartTime[i] = startTime[i];
            }
        }

        /// <summary>
        /// The vessel is lost: no orbs and no special weapon until the next one.
        /// </summary>
        public void TurnOffAllExtras()
        {
            for (int i = 0; i < orbCount; i++)
                orbActive[i] = false;
            specialWeapon.Reset();
        }

        /// <summary>
        /// Shows the selected special weapon (-1 for none), how many are left and its reload,
        /// which started at StartTime and takes ReloadTime (ms of game time).
        /// </summary>
        public void ChangeSpecialWeapon(int newSelection, int amount, float StartTime, float ReloadTime, bool swAttached)
        {
            specialWeapon.swAttached = swAttached;
            if (newSelection < 0)
            {
                specialWeapon.active = false;
                return;
            }
            specialWeapon.active = true;
            specialWeapon.imgIndex = newSelection;
            specialWeapon.SetDigits(amount);
            specialWeapon.startTime = StartTime;
            specialWeapon.startReloadTime = StartTime;
            specialWeapon.reloadTime = ReloadTime;
            specialWeapon.loaded = false;
        }

        /// <summary>
        /// Time that passed while the game stood still does not count against the reload or the
        /// orbs, as on the vessel.
        /// </summary>
        public void ExtendReloadTime(float time)
        {
            specialWeapon.startReloadTime += time;
            for (int i = 0; i < orbCount; i++)
                orbStartTime[i] += time;
        }

        /// <summary>
        /// Shows the d-pad with the order just given, then lets it fade.
        /// </summary>
        public void SetState(DpadState State, GameTime gt)
        {
            dpadState = State;
            if (State != DpadState.fading && State != DpadState.off)
            {
                dpadDirection = State;
                dpadStart = (float)gt.TotalGameTime.TotalMilliseconds;
                dpadAlpha = 1f;
            }
        }

        /// <summary>
        /// Shows, while the help arrows are up, what they point to for this mission's goal.
        /// </summary>
        public void SetArrowHelp(WinCondition missionType, GameTime gt)
        {
            arrowHelp = true;
            arrowHelpStart = (float)gt.TotalGameTime.TotalMilliseconds;
            arrowHelpAlpha = 1f;
            switch (missionType)
            {
                case WinCondition.moreMoney: arrowHelpGoal = noteMoney; break;
                case WinCondition.captureTheFlag:
                case WinCondition.kingOfTheHill: arrowHelpGoal = noteFlag; break;
                case WinCondition.userSurvivesHorde: arrowHelpGoal = noteWave; break;
                default: arrowHelpGoal = -1; break;
            }
        }

        /// <summary>
        /// Most significant digit first; values below 1 show as a single 0.
        /// </summary>
        private static int FillDigits(int[] digits, int number)
        {
            if (number < 1)
            {
                digits[0] = 0;
                return 1;
            }
            number = Math.Min(number, 999999);
            int count = (int)Math.Ceiling(Math.Log10(number + 0.1));
            for (int i = count - 1; i >= 0; i--)
            {
                digits[i] = number % 10;
                number /= 10;
            }
            return count;
        }
    }
}
