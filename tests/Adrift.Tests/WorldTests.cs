using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static adrift.Tests.GameDriver;

namespace adrift.Tests
{
    /// <summary>
    /// The world of a story mission as it is played (trial mode loads the demo mission): orders,
    /// special weapons, crates, docks, islands and the map's edges, waves, particles, HUD and map.
    /// </summary>
    public class WorldTests
    {
        /// <summary>
        /// Main menu, story mode, start mission (A each), then A through the three help screens.
        /// </summary>
        static GameDriver StartMission()
        {
            var game = new GameDriver();
            game.ToMainMenu();
            game.Press(Keys.Space);
            game.Frames(2);
            game.Press(Keys.Space);
            game.Frames(3);
            for (int i = 0; i < 3; i++)
                game.Press(Keys.Space);
            game.Frames(1);
            return game;
        }

        static VesselControl Vessels(GameDriver game) { return (VesselControl)game.Service<IVesselInterface>(); }

        static VesselGroup UserGroup(GameDriver game)
        {
            foreach (VesselGroup g in Vessels(game).groups)
                if (g.controlledByUserIndex == 0)
                    return g;
            return null;
        }

        static Vessel UserBoat(GameDriver game) { return UserGroup(game).vessels[Vessels(game).localUsers[0].vessel]; }

        static DisplayUserHud Hud(GameDriver game) { return Field<DisplayUserHud[]>(game.Service<IDraw2DInterface>(), "huds")[0]; }

        static void Place(Vessel boat, Vector2 position, float direction)
        {
            boat.position = position;
            boat.direction = direction;
            boat.speed = 0;
            boat.UpdateSpheres();
        }

        [Fact]
        public void DpadGivesTheGroupItsOrders()
        {
            using (var game = StartMission())
            {
                VesselGroup group = UserGroup(game);
                Vessel boat = UserBoat(game);
                DisplayUserHud hud = Hud(game);

                game.Press(Keys.I);
                Assert.Equal(CommandType.wanderTarget, group.command.commandType);
                Assert.Equal(DpadState.up, hud.dpadState);
                game.Press(Keys.J);
                Assert.Equal(CommandType.pickUpDropOff, group.command.commandType);
                game.Press(Keys.K);
                Assert.Equal(CommandType.wanderVector, group.command.commandType);
                Assert.Equal(DpadState.down, hud.dpadState);

                // Take over: the own pilot ship lies within reach at the start; far from every
                // mother ship the group sits still instead.
                game.Press(Keys.L);
                Assert.Equal(CommandType.takeOver, group.command.commandType);
                Assert.NotEqual(-1, group.command.target[0]);
                Place(boat, new Vector2(80, 920), 0);
                game.Press(Keys.L);
                Assert.Equal(CommandType.sitStill, group.command.commandType);
                Assert.Equal(DpadState.none, hud.dpadState);
            }
        }

        [Fact]
        public void BumpersChooseTheSpecialWeaponAndTriggersFireIt()
        {
            using (var game = StartMission())
            {
                Vessel boat = UserBoat(game);
                DisplayUserHud hud = Hud(game);
                LinkedList<SpecialWeapon> fired = ((SpecialWeaponControl)game.Service<ISpecialWeaponInterface>()).GetSpecialWeapons();
                // The demo mission arms the player with two guided rockets (3) and two guided
                // torpedoes (5). The trial drop by the spawn can reach the boat in its first
                // frames and fill other slots: the boat leaves it with the demo's loadout.
                Assert.Equal(3, boat.swCurrent);
                Place(boat, new Vector2(150, 800), 0);
                UserGroup(game).type.perBoatSpecialWeapons.CopyTo(boat.swList, 0);

                game.Press(Keys.E);
                Assert.Equal(5, boat.swCurrent);
                Assert.Equal(5, hud.specialWeapon.imgIndex);
                game.Press(Keys.Q);
                Assert.Equal(3, boat.swCurrent);
                Assert.Equal(3, hud.specialWeapon.imgIndex);

                // Weapons load for their reload time from the start: the trigger fires nothing yet.
                game.Press(Keys.Z);
                Assert.Equal(2, boat.swList[3]);
                Func<bool> usersWeaponOut = () =>
                {
                    foreach (SpecialWeapon w in fired)
                        if (w.userIndex == 0)
                            return true;
                    return false;
                };
                Assert.False(usersWeaponOut());

                while (game.Now() < boat.swLoadStart + boat.swReloadTime)
                    game.Frames(1);
                game.Press(Keys.Z);
                Assert.Equal(1, boat.swList[3]);
                Assert.True(usersWeaponOut());
                // Reloading again: the right trigger fires nothing.
                game.Press(Keys.C);
                Assert.Equal(1, boat.swList[3]);
            }
        }

        [Fact]
        public void CratesArePickedUpBySailingIntoThem()
        {
            using (var game = StartMission())
            {
                Vessel boat = UserBoat(game);
                DisplayUserHud hud = Hud(game);
                CrateControl crateControl = (CrateControl)game.Service<ICrateInterface>();
                LinkedList<Crate> crates = Field<LinkedList<Crate>>(crateControl, "crates");

                // Trial mode drops special weapon and orb crates by the player's boat as it is
                // created; the same drop, away from the other boats.
                Place(boat, new Vector2(150, 800), 0);
                ((ICrateInterface)crateControl).TrialModeDropCrate(boat.position);
                Crate swCrate = null, orbCrate = null;
                foreach (Crate c in crates)
                    if (Vector2.Distance(c.position, boat.position) < 80)
                    {
                        if (c.type.type == CType.special_weapon && swCrate == null) swCrate = c;
                        if ((c.type.type == CType.nitro || c.type.type == CType.shield) && orbCrate == null) orbCrate = c;
                    }
                Assert.NotNull(swCrate);
                Assert.NotNull(orbCrate);

                int swType = swCrate.value;
                Place(boat, swCrate.position - new Vector2(12, 0), 0);
                Assert.True(game.Hold(Keys.Right, 2000, () => !crates.Contains(swCrate)));
                Assert.Equal(1, boat.swList[swType]);
                Assert.True(hud.notes[0].active || hud.notes[1].active);

                int orb = orbCrate.type.type == CType.nitro ? 1 : 2;
                Place(boat, orbCrate.position - new Vector2(12, 0), 0);
                Assert.True(game.Hold(Keys.Right, 2000, () => !crates.Contains(orbCrate)));
                Assert.True(boat.orbActive[orb]);
                Assert.True(hud.orbActive[orb]);

                // A health crate mends a damaged boat. It drops beside the boat unless a crate
                // lies there, so the boat waits still, away from the rest of the trial drop.
                Place(boat, new Vector2(150, 700), 0);
                boat.health = boat.type.initialHealth / 2;
                crateControl.DropCrateHealthAndMoneyHelper(CType.health, 50, boat.spheres, 5f, 1f);
                game.FramesUntil(2000, () => boat.health > boat.type.initialHealth / 2);
                Assert.True(boat.health > boat.type.initialHealth / 2);
                Assert.Equal(1f * boat.health / boat.type.initialHealth, hud.healthCurrent, 3);

                // The flag is carried as a big crate.
                ((ICrateInterface)crateControl).LooseFlagCrate(boat.position + new Vector2(12, 0));
                Assert.True(game.Hold(Keys.Right, 2000, () => boat.flagPresent));
                Assert.True(boat.bigCratePresent);
            }
        }

        [Fact]
        public void MoneyNoteIsShownThenExpires()
        {
            using (var game = StartMission())
            {
                Vessel boat = UserBoat(game);
                DisplayUserHud hud = Hud(game);

                // Away from the other boats, a money crate just ahead.
                Place(boat, new Vector2(150, 800), 0);
                game.Service<ICrateInterface>().LooseBigMoneyCrate(boat.position + new Vector2(12, 0), 1234);
                Assert.True(game.Hold(Keys.Right, 2000, () => boat.moneyOnBoard > 0));
                Assert.Equal(1234, boat.moneyOnBoard);
                DisplayNote note = hud.notes[0];
                Assert.True(note.active);
                Assert.Equal(new[] { 1, 2, 3, 4 }, note.digits[..note.digitCount]);

                // Notes show for three seconds of game time.
                float shown = note.startTime;
                while (game.Now() <= shown + 3000)
                {
                    Assert.True(note.active);
                    game.Frames(1);
                }
                Assert.False(note.active);
            }
        }

        [Fact]
        public void DockingAtTheOwnMotherShipBanksTheMoney()
        {
            using (var game = StartMission())
            {
                VesselControl vessels = Vessels(game);
                Vessel boat = UserBoat(game);
                User user = vessels.localUsers[0];
                Vessel pilot = null;
                foreach (Vessel m in vessels.motherShips)
                    if (m.side == boat.side)
                        pilot = m;

                // Away from the other boats, a money crate just ahead.
                Place(boat, new Vector2(150, 800), 0);
                game.Service<ICrateInterface>().LooseBigMoneyCrate(boat.position + new Vector2(12, 0), 500);
                Assert.True(game.Hold(Keys.Right, 2000, () => boat.moneyOnBoard > 0));
                int shipMoney = pilot.moneyOnBoard;

                // Sail onto the pilot ship's first board and stay there five seconds. The ship
                // spawns with a random heading; facing +X it has that board on its +Y side, so
                // the boat comes to it over open water rather than into the hull.
                pilot.direction = 0;
                pilot.UpdateSpheres();
                Place(boat, pilot.boards[0].spherePosition + new Vector2(0, 20), -MathHelper.PiOver2);
                Assert.True(game.Hold(Keys.Down, 1500, () => boat.boardStartTime != -1));
                DockingLocation docks = Field<DockingLocation>(vessels, "docks");
                Assert.True(docks.docks[0][0].distance >= 0);

                // Boarding takes five seconds of game time, the boat held still on the board.
                float boarded = boat.boardStartTime;
                while (game.Now() <= boarded + 5000)
                {
                    Assert.Equal(0, user.money);
                    boat.speed = 0;
                    game.Frames(1);
                }
                game.Frames(1);
                Assert.Equal(500, user.money);
                Assert.Equal(0, boat.moneyOnBoard);
                Assert.False(boat.bigCratePresent);
                Assert.Equal(shipMoney + 500, pilot.moneyOnBoard);
                Assert.True(Hud(game).notes[0].active);
            }
        }

        [Fact]
        public void IslandsAndTheMapsEdgeKeepTheBoatOut()
        {
            using (var game = StartMission())
            {
                Vessel boat = UserBoat(game);

                // The left edge of the map is x = 0: sailing west into it for three seconds.
                Place(boat, new Vector2(20, 550), MathHelper.Pi);
                game.Hold(Keys.Left, 3000, () => false);
                Assert.InRange(boat.position.X, 0f, 12f);

                Island island = game.Service<IIslandInterface>().GetIslands()[0];
                float start = island.position.X - 55;
                Place(boat, new Vector2(start, island.position.Y), 0);
                game.Hold(Keys.Right, 3000, () => false);
                Assert.InRange(boat.position.X, start + 5, island.position.X - 20);

                // An island just off the bow with the heading near pi: the turn round it is the
                // short one, whichever side of it the course passes.
                Vector2 heading = new Vector2((float)Math.Cos(3), (float)Math.Sin(3)), port = new Vector2(-heading.Y, heading.X);
                Sphere outline = island.spheres[0][0];
                foreach (float offset in new[] { 0.5f, -0.5f })
                {
                    Place(boat, outline.spherePosition - heading * (outline.radius + 10) + port * offset, 3);
                    float nearest = float.MaxValue, turn = 0;
                    Assert.True(boat.CheckIslandAvoidance(island, heading, ref nearest, ref turn));
                    Assert.InRange(turn * Math.Sign(offset), 0.1f, MathHelper.PiOver2);
                }
            }
        }

        [Fact]
        public void ShotsEndAtTheIslandTheyFlyInto()
        {
            using (var game = StartMission())
            {
                Vessel boat = UserBoat(game);
                IIslandInterface islands = game.Service<IIslandInterface>();
                Island island = islands.GetIslands()[0];
                ParticleSystem islandChips = Field<ParticleSystem>(game.Service<ISmokeInterface>(), "islandChipParticles");
                ParticleSystem waterChips = Field<ParticleSystem>(game.Service<ISmokeInterface>(), "waterChipParticles");
                Func<ParticleSystem, int, Vector3> chip = (chips, index) =>
                {
                    object particle = Field<Array>(chips, "particles").GetValue(index);
                    return (Vector3)particle.GetType().GetField("Position").GetValue(particle);
                };
                int added = Field<int>(islandChips, "firstFreeParticle");

                // West of the island, the right stick aims east across it: the shot ends in the
                // island, on its near side.
                Place(boat, new Vector2(island.position.X - 40, island.position.Y), 0);
                Assert.True(game.Hold(Keys.D, 3000, () => Field<int>(islandChips, "firstFreeParticle") != added));
                // A chip scatters up to a unit across the water from where its shot ended.
                Vector3 end = chip(islandChips, added);
                Assert.Contains(island.spheres, part => part.Skip(1).Any(s =>
                    Vector2.Distance(new Vector2(end.Z, end.X), s.spherePosition) <= s.radius + 1.01f));
                Assert.True(end.Z < island.position.X);

                // A gun that stands on the island fires out of it: its shot ends on the water (a chip
                // scatters by up to a unit).
                int splashes = Field<int>(waterChips, "firstFreeParticle");
                BulletState shot = new BulletState { startV = island.position, directionV = -Vector2.UnitX, length = 60 };
                game.Service<IBulletInterface>().AddBulletNew(shot, false, 5, 5, 0, 0, 0, new GameTime());
                Vector3 water = new Vector3(island.position.Y, 5, island.position.X - 60);
                Func<bool> splashed = () =>
                {
                    for (int i = splashes; i != Field<int>(waterChips, "firstFreeParticle"); i = (i + 1) % Field<Array>(waterChips, "particles").Length)
                        if (Vector3.Distance(chip(waterChips, i), water) <= 1.01f)
                            return true;
                    return false;
                };
                game.FramesUntil(1000, splashed);
                Assert.True(splashed());
            }
        }

        [Fact]
        public void NextWaveComesWhenAWaveIsSunk()
        {
            using (var game = StartMission())
            {
                VesselControl vessels = Vessels(game);
                VesselGroup wave0 = null, wave1 = null;
                foreach (VesselGroup g in vessels.groups)
                {
                    if (g.type.wave == 0) wave0 = g;
                    if (g.type.wave == 1) wave1 = g;
                }
                Assert.True(wave0.created);
                Assert.False(wave1.created);

                foreach (Vessel v in wave0.vessels)
                    v.health = 0;
                for (int i = 0; i < 20 && !wave1.created; i++)
                    game.Frames(1);

                Assert.DoesNotContain(wave0, vessels.groups);
                Assert.True(wave1.created);
                Assert.NotEmpty(wave1.vessels);
                foreach (VesselGroup g in vessels.groups)
                    if (g.type.wave > 1 && g.type.wave < 100)
                        Assert.False(g.created);
                // The HUD tells of the next wave, counted from one.
                DisplayNote note = Hud(game).notes[0];
                Assert.True(note.active);
                Assert.Equal(2, note.digits[0]);
            }
        }

        [Fact]
        public void WaveThatThePoolCannotHoldSpawnsNoEmptyBoats()
        {
            using (var game = StartMission())
            {
                VesselControl vessels = Vessels(game);
                int wave = vessels.groups.FindIndex(g => g.type.wave == 1);
                Field<List<Vessel>>(vessels, "inactiveVessels").Clear();

                vessels.InitialCreate(wave, new GameTime());
                Assert.DoesNotContain(null, vessels.groups[wave].vessels);
                game.Frames(2);
            }
        }

        /// <summary>
        /// A gun's hit lands on the sphere it hit: every inner sphere of the target carries the
        /// target's first gun, and the outer ones carry none.
        /// </summary>
        [Fact]
        public void GunHitsDamageTheGunOfTheSphereTheyHit()
        {
            using (var game = StartMission())
            {
                Vessel boat = UserBoat(game);
                Vessel enemy = Vessels(game).vessels.Find(v => v.side != 0 && !v.type.bigOrSmall && !v.isIslandShoot && v.shoots.Count > 0);
                var weapons = (SpecialWeaponControl)game.Service<ISpecialWeaponInterface>();
                float now = game.Now();
                Func<int, GameTime> at = step => new GameTime(TimeSpan.FromMilliseconds(now + step * 50), TimeSpan.FromMilliseconds(50));
                Func<float, Vector2> ahead = direction => new Vector2((float)Math.Cos(direction), (float)Math.Sin(direction)) * 10;
                Func<Vessel, Func<bool>> linkFirstGun = target =>
                {
                    foreach (List<Sphere> level in target.spheres)
                        for (int j = 0; j < level.Count; j++)
                        {
                            level[j].shoot1 = j == 0 ? -1 : 0;
                            level[j].shoot2 = -1;
                        }
                    float health = target.shoots[0].health;
                    return () => target.shoots[0].health < health;
                };

                // An enemy boat's guns, with the player's boat ahead of it.
                Place(boat, enemy.position + ahead(enemy.direction), boat.direction);
                Func<bool> hit = linkFirstGun(boat);
                for (int step = 1; step < 400 && !hit(); step++)
                    enemy.UpdateAIShoot(new List<Vessel> { enemy, boat }, new LinkedList<SpecialWeapon>(), at(step));
                Assert.True(hit());

                // The player's jet ski, with the enemy boat ahead of it.
                boat.swList[(int)SWType.sw_kawasaki] = 1;
                boat.swCurrent = (int)SWType.sw_kawasaki;
                weapons.AddSpecialWeapon(boat, 0, 0, at(400));
                SpecialWeapon ski = weapons.GetSpecialWeapons().Last.Value;
                Place(enemy, ski.position + ahead(ski.direction), enemy.direction);
                hit = linkFirstGun(enemy);
                for (int step = 401; step < 800 && !hit(); step++)
                    ski.UpdateAIShoot(new List<Vessel> { enemy }, game.Service<IBulletInterface>(), at(step), game.Service<ISoundInterface>());
                Assert.True(hit());
            }
        }

        [Fact]
        public void ExplosionParticlesLiveForTheirPresetsDuration()
        {
            using (var game = StartMission())
            {
                ParticleSystem explosion = Field<ParticleSystem>(game.Service<ISmokeInterface>(), "explosionParticles");
                ParticleSettings preset = Field<ParticleSettings>(explosion, "settings");
                Func<float> now = () => Field<float>(explosion, "currentTime");
                // Whether all of the ring's slots [from, from + count) lie in its active range.
                Func<int, int, bool> alive = (from, count) =>
                {
                    int size = preset.maxParticles;
                    int first = Field<int>(explosion, "firstActiveParticle"), free = Field<int>(explosion, "firstFreeParticle");
                    int active = (free - first + size) % size;
                    int offset = (from - first + size) % size;
                    return offset + count <= active;
                };

                int added = Field<int>(explosion, "firstFreeParticle");
                game.Service<ISmokeInterface>().AddExplosion(2f, UserBoat(game).position);
                float at = now();
                // Size 2 makes 15 particles a unit of size.
                Assert.Equal((added + 30) % preset.maxParticles, Field<int>(explosion, "firstFreeParticle"));

                while (now() < at + preset.duration - 0.2f)
                {
                    game.Frames(1);
                    if (now() < at + preset.duration)
                        Assert.True(alive(added, 30));
                }
                while (now() < at + preset.duration + 0.05f)
                    game.Frames(1);
                Assert.False(alive(added, 1));
                Assert.False(alive(added + 29, 1));
            }
        }

        [Fact]
        public void HudAndMapFollowTheMission()
        {
            using (var game = StartMission())
            {
                VesselControl vessels = Vessels(game);
                User user = vessels.localUsers[0];
                Vessel boat = UserBoat(game);
                DisplayUserHud hud = Hud(game);
                IDisplayMapInterface map = game.Service<IDisplayMapInterface>();
                WinBar winBar = Field<WinBar>(game.Service<IDraw2DInterface>(), "winBar");

                // The map holds a dot for each island and then, each frame, the vessels.
                int islandDots = Field<int>(map, "lastIslandParticle");
                Assert.True(islandDots > 0);
                Assert.True(Field<int>(map, "lastActiveParticle") > islandDots + vessels.vessels.Count / 2);

                boat.health = boat.type.initialHealth / 4;
                game.Frames(1);
                Assert.Equal(0.25f, hud.healthCurrent, 3);

                // Y steps the map's zoom, and past the bigger map turns the HUD off.
                Assert.Equal(HudZoomLevel.zoom1, user.mapZoom);
                game.Press(Keys.Y);
                Assert.Equal(HudZoomLevel.zoom2, user.mapZoom);
                game.Press(Keys.Y);
                Assert.Equal(HudZoomLevel.noHud, user.mapZoom);
                game.Press(Keys.Y);

                // Holding B points arrows at what matters.
                KeysDown.Add(Keys.Escape);
                game.Frames(2);
                KeysDown.Remove(Keys.Escape);
                Assert.True(user.displayHelp);
                Assert.True(hud.arrowHelp);
                Assert.True(Field<int>(game.Service<IArrowInterface>(), "noActiveItem") > 0);

                // The demo mission is won by health: the bar gives each side its share of it.
                Assert.True(winBar.show);
                float total = 0;
                foreach (Side s in vessels.sides)
                    total += s.totalHealth;
                Assert.Equal(vessels.sides[0].totalHealth / total, winBar.shares[0], 3);

                // Counted by kills, the shares follow the sides' kills out of all that end it.
                List<Side> sides = vessels.sides;
                sides[0].kills = 3;
                sides[1].kills = 6;
                sides[2].kills = 0;
                winBar.SetWinBarKills(sides, 15);
                Assert.Equal(0.2f, winBar.shares[0], 3);
                Assert.Equal(0.4f, winBar.shares[1], 3);
                Assert.Equal(0.4f, winBar.grayShare, 3);
            }
        }
    }
}
