using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace adrift
{
    /// <summary>
    /// Main component that handles the creation and general updates for all the SpecialWeapons, as
    /// well as rendering them.
    /// </summary>
    public class SpecialWeaponControl : DrawableGameComponent, ISpecialWeaponInterface
    {
        //count of available SW objects
        const int inactiveSWCount = 65;
        bool isUpdating;
        
        //Special weapon storage
        LinkedList<SpecialWeapon> inactiveSW;
        LinkedList<SpecialWeapon> specialWeapons;

        //References to all the currently available vessels
        List<Vessel> vessels;
        List<Side> sides;

        //reference to key interface
        ICameraInterface camera;
        IWaterInterface water;
        IWakeInterface wakes;
        ISphereDrawInterface sphereRenderer;
        IObjectStoreInterface objectStore;
        IBulletInterface bullets;
        ISoundInterface sounds;
        ISmokeInterface smoke;
        IUserInterface users;
        IIslandInterface islands;

        List<SpecialWeaponType> specialWeaponTypes;
        List<User> localUsers;

        const int nearSoundsNo = 4;
        NearSWSounds[] nearSounds;

        //if the sw can update the user, this is set to true when mission is over
        //which wont allow the update to do anything but clear the sw
        bool missionEnd;

        public static Vector3 lightColor = new Vector3(1f, 1f, 1f);
        private Random r = new Random();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="game"></param>
        public SpecialWeaponControl(Game game)
            : base(game)
        {
            //Add ourselves to the game loop
            game.Components.Add(this);

            //Create our instance as a service for other components to get the interface
            game.Services.AddService(typeof(ISpecialWeaponInterface), this);

            //flag used to disable updating when paused
            isUpdating = false;
            specialWeapons = new LinkedList<SpecialWeapon>();
        }
        protected override void LoadContent()
        {

            camera = (ICameraInterface)Game.Services.GetService(typeof(ICameraInterface));
            water = (IWaterInterface)Game.Services.GetService(typeof(IWaterInterface));
            objectStore = (IObjectStoreInterface)Game.Services.GetService(typeof(IObjectStoreInterface));
            wakes = (IWakeInterface)Game.Services.GetService(typeof(IWakeInterface));
            bullets = (IBulletInterface)Game.Services.GetService(typeof(IBulletInterface));
            sounds = (ISoundInterface)Game.Services.GetService(typeof(ISoundInterface));
            smoke = (ISmokeInterface)Game.Services.GetService(typeof(ISmokeInterface));
            users = (IUserInterface)Game.Services.GetService(typeof(IUserInterface));
            IVesselInterface vi = (IVesselInterface)Game.Services.GetService(typeof(IVesselInterface));
            vessels = vi.GetVessels();
            islands = (IIslandInterface)Game.Services.GetService(typeof(IIslandInterface));

            //make inactive pool of sw objects
            inactiveSW = new LinkedList<SpecialWeapon>();
            for (int i = 0; i < inactiveSWCount; i++)
                inactiveSW.AddFirst(new SpecialWeapon(i, wakes, r));

            nearSounds = new NearSWSounds[nearSoundsNo];

            specialWeaponTypes = objectStore.GetAllSpecialWeaponTypes();
            localUsers = users.GetUsers();
        }

        public override void Update(GameTime gameTime)
        {
            //make sure we only update when the RenderLoop is free, so we should not
            //interject mid-update into another update (useless)
            if (!isUpdating)
            {
                // Elapsed time is in milliseconds here, matching the units of startTime and
                // maxTime.
                float deltaTime = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                LinkedListNode<SpecialWeapon> node = specialWeapons.First;
                while (node != null)
                {
                    SpecialWeapon sw = node.Value;
                    // While paused, each weapon's start time is pushed forward by the frame time,
                    // so time spent paused never counts toward its lifetime check.
                    sw.startTime += deltaTime;
                    UpdateOnWater(sw);
                    UpdateWaterHeight(sw, gameTime);
                    UpdateFireAndSmoke(sw, gameTime);
                    node = node.Next;
                }
            }
            else
            {
                //clear our nearsounds slate ready for computation
                for (int i = 0; i < nearSoundsNo; i++) nearSounds[i].sw = null;
                

                // Kept weapons advance via Next, while removed ones take Next before the node
                // moves to the pool, so the walk never follows a node into the inactive list.
                LinkedListNode<SpecialWeapon> node = specialWeapons.First;
                while (node != null)
                {
                    SpecialWeapon sw = node.Value;
                    bool disconnect = false;
                    
                    // A maxTime of zero or less means the weapon has no time limit. Lifetime, shot
                    // damage and island collision are checked in that order, so only one reason
                    // can end a weapon in a frame.
                    if(sw.type.maxTime > 0 && gameTime.TotalGameTime.TotalMilliseconds > sw.startTime + sw.type.maxTime) 
                        //disconnect if life is up
                        disconnect = true;
                    else if(sw.health < 0) { 
                        //shot damage
                        disconnect = true;
                        // A lastBulletHit of -1 means no user fired the last hit, so no kill is
                        // credited. Any other value must be a valid index into localUsers.
                        if (sw.lastBulletHit != -1) //give killer to whoever fired the shot
                            localUsers[sw.lastBulletHit].kills++;
                    }
                    else if (sw.type.checkIslandCollision) { 
                        //island collision
                        if (islands.CheckSWCollision(sw, gameTime))
                            if (!sw.type.bounceOfIsland)
                                disconnect = true;
                    }

                    if (disconnect)
                    {
                        // Explode first, while type and isOnWater still hold the weapon's state.
                        // The reset below clears type, and DisconnectAndExplode reads it.
                        DisconnectAndExplode(sw, gameTime);
                        // place back in pool as new object
                        sw.type = null;
                        sw.speed = 0;
                        sw.health = -1;
                        // The same LinkedListNode object moves into the inactive list, so nothing
                        // is allocated when it is reused.
                        sw.shoots.gunType = null;
                        LinkedListNode<SpecialWeapon> t = node.Next;
                        specialWeapons.Remove(node);
                        inactiveSW.AddFirst(node);
                        node = t;
                    }
                    else
                    {
                        //update our height and normals
                        UpdateOnWater(sw);
                        UpdateWaterHeight(sw, gameTime);

                        // Once the mission has ended, shooting and damage totals stop, but
                        // movement, smoke and removal still run.
                        if (!missionEnd)
                        {
                            //update shooting AI and reduce damage
                            float damageInflicted = sw.UpdateAIShoot(vessels, bullets, sounds, gameTime);
                            if (sw.userIndex != -1) localUsers[sw.userIndex].damageInflicted += damageInflicted;
                        }
                        
                        //update AI
                        sw.UpdateAI(vessels, gameTime);
                        
                        //update associated fire and smoke lines
                        UpdateFireAndSmoke(sw, gameTime);

                        //see if the engine was close to the user, if so then add the sound effect
                        CheckSWNoise(sw);
                        node = node.Next;
                    }
                }

                //add the nearest 4 sounds to the queue, sorted by distance
                for (int i = 0; i < nearSoundsNo; i++)
                    if (nearSounds[i].sw == null) i = nearSoundsNo;
                    else sounds.PlaySW(nearSounds[i].sw, nearSounds[i].listenerIndex);
           }
            base.Update(gameTime);
        }

        /// <summary>
        /// render method
        /// </summary>
        /// <param name="transformMatrix"></param>
        public void Draw3D(int userIndex, Matrix transformMatrix)
        {
            LinkedListNode<SpecialWeapon> node = specialWeapons.First;

            while (node != null)
            {
                SpecialWeapon sw = node.Value;

                // Types with draw3d off, such as sunk weapons, are skipped. Only active weapons
                // are in this list, so type is never null here.
                if (sw.type.draw3d)
                {
                    DrawModel(sw.type.model, sw.type.modelScale, sw.position,
                                sw.type.waterY + sw.waterdY, sw.direction, sw.normalX, sw.normalZ, sw.side, sw.faction,
                                transformMatrix);

                    // The mounted gun is drawn at its own sphere position, raised by its height,
                    // and turned by the hull direction plus the gun's own direction.
                    if (sw.shoots.gunType != null)
                        DrawModel(sw.shoots.gunType.model, sw.shoots.gunType.modelScale,
                            sw.shoots.spherePosition,
                            sw.type.waterY + sw.waterdY + sw.shoots.height, sw.direction + sw.shoots.currentDirection, sw.normalX, sw.normalZ,
                            sw.side, sw.faction,
                            transformMatrix);

                }
                node = node.Next;
            }

            
        }

        public void DrawReflection(int userIndex, Matrix transformMatrix)
        {

        }

        public void DrawRefraction(int userIndex, Matrix transformMatrix)
        {
            LinkedListNode<SpecialWeapon> node = specialWeapons.First;

            while (node != null)
            {
                SpecialWeapon sw = node.Value;

                if (sw.type.refraction)
                {
                    // The refraction pass uses the bare type height without the wave offset
                    // waterdY.
                    DrawModel(sw.type.model, sw.type.modelScale, sw.position,
                                sw.type.waterY, sw.direction,
                                sw.normalX, sw.normalZ,
                                sw.side, sw.faction,
                                transformMatrix);
                }

                node = node.Next;
            }
        }

        /// <summary>
        /// Internal render function
        /// </summary>
        /// <param name="model"></param>
        /// <param name="scale"></param>
        /// <param name="position"></param>
        /// <param name="height"></param>
        /// <param name="direction"></param>
        /// <param name="transform"></param>
        private void DrawModel(Model model, float scale, Vector2 position, float height, float direction, float normalX, float normalZ, int Side, int Faction, Matrix transform)
        {
            float Ambient = 0;
            // Ambient is 1 when GetDayOrNight returns true and 0 otherwise.
            if (water.GetDayOrNight()) Ambient = 1f;

            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect currentEffect in mesh.Effects)
                {
                    // Game positions are 2D with X and Y swapped into world Z and X, so (x, y)
                    // maps to world (y, height, x). The same swap appears wherever a 3D point is
                    // built.
                    Matrix translation = Matrix.CreateTranslation(position.Y, height, position.X);
                    // A side of -1 means no side: the tint is white with a blend of 0, so no team
                    // colour is applied.
                    if (Side == -1)
                    {
                        currentEffect.Parameters["xTargetColor"].SetValue(new Vector4(1f, 1f, 1f, 1f));
                        currentEffect.Parameters["xBlendFactor"].SetValue(0);
                    }
                    else
                    {
                        // For any other side, sides must already be set by LoadMap and must hold
                        // this side and faction index.
                        currentEffect.Parameters["xTargetColor"].SetValue(sides[Side].factions[Faction].color);
                        currentEffect.Parameters["xBlendFactor"].SetValue(Config.SideBlendFactor);
                    }
                    currentEffect.Parameters["xAmbient"].SetValue(Ambient);
                    currentEffect.Parameters["xLightDirection"].SetValue(water.GetSunDirection());
                    currentEffect.Parameters["xLightColor"].SetValue(lightColor);

                    // Rotate, then scale, then translate, then apply the pass transform, in
                    // row-vector order. Yaw is the heading, while pitch and roll come from the
                    // water normal.
                    Matrix world = Matrix.CreateFromYawPitchRoll(direction, normalX, normalZ) * Matrix.CreateScale(scale) * translation * transform;
                    currentEffect.Parameters["xWorld"].SetValue(world);
                    currentEffect.Parameters["xWorldViewProjection"].SetValue(world * camera.GetView() * camera.GetProjection());

                }
                mesh.Draw();
            }
        }


        #region other private updates
        private void UpdateWaterHeight(SpecialWeapon sw, GameTime gt)
        {
            //for sink type weapons like naval mines
            if (!sw.isOnWater) return;
            

            if (sw.type.moveUpAndDown) 
                sw.waterdY = water.GetY(gt, sw.position);
            else if(sw.type.staticWakes) {
                Vector3 normal = water.GetYn(gt, sw.position);
                sw.waterdY = normal.Y; //apply water height
                // The wave normal is scaled by 2.5 and clamped to ±0.4 radians, so steep waves
                // tilt the craft but cannot flip it. For example, a normal X of 0.1 gives 0.25,
                // and 0.3 gives 0.4.
                normal.Z = MathHelper.Clamp(normal.Z * 2.5f, -0.4f, 0.4f);
                normal.X = MathHelper.Clamp(normal.X * 2.5f, -0.4f, 0.4f);
                sw.normalX = normal.X;
                sw.normalZ = normal.Z; //apply water normals

                //update wake
                float ct = (float)gt.TotalGameTime.TotalMilliseconds;
                if (sw.nextWake < ct)
                {
                    wakes.AddWake(sw.onWater, sw.type.wakeSize, sw.position, 1, gt);
                    // The next wake is due in 800 to 1200 ms, and the random spread keeps nearby
                    // craft from making wakes in step.
                    sw.nextWake = ct + 1000 * (0.8f + (float)r.NextDouble() * 0.4f);
                }
            }
        }

        /// <summary>
        /// Sets isOnWater if any point of the sw is currently onWater, also caches the var onWater
        /// </summary>
        /// <param name="sw"></param>
        private void UpdateOnWater(SpecialWeapon sw) { 
            sw.isOnWater = false;
            water.OnWater(sw.position, ref sw.onWater);
            // onWater holds four sample heights. One sample below Config.OnWater is enough to
            // count the weapon as on the water.
            for (int i = 0; i < 4; i++) if(sw.onWater[i] < Config.OnWater) sw.isOnWater =true; 
        }

        public void UpdateFireAndSmoke(SpecialWeapon sw, GameTime gameTime)
        {
            if (!sw.type.smokeTrail) return; //stop if no fire

            // One smoke puff is made per 1/160 s of game time, whatever the frame rate.
            float timeStep = 1f / 160f;            
            float seconds = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Paused or zero-length frames add no smoke and leave the leftover time unchanged.
            if (seconds > 0)
            {
                Vector2 direction = (sw.position - sw.previousPosition) / seconds;
                Vector3 direction3 = new Vector3(direction.Y, 0, direction.X);
                // Time left over from the last frame carries forward. For example, at 60 fps with
                // no leftover, 2 puffs are made and about 0.0042 s carries over.
                float remainingTime = sw.timeLeftOver + seconds;
                float delta = -sw.timeLeftOver;
                while (remainingTime > timeStep)
                {
                    //loop until we have filled gap since last time(160 x / sec)
                    //works on low frame rate
                    delta += timeStep;
                    remainingTime -= timeStep;

                    if (sw.isOnWater)
                    {
                        // The puff sits wakeDistance behind or ahead along the heading, at the
                        // type's water height.
                        Vector3 thePos = new Vector3(sw.position.Y + (float)Math.Sin(sw.direction) * sw.type.wakeDistance, sw.type.waterY, sw.position.X + (float)Math.Cos(sw.direction) * sw.type.wakeDistance);
                        smoke.AddSmokeTrail(thePos);
                    }
                }
                // The remainder below one step is kept, so the puff rate holds over several
                // frames.
                sw.timeLeftOver = remainingTime;
            }
        }

        private void CheckSWNoise(SpecialWeapon boat)
        {
            if (boat.type.engineNoise == SoundEffectTypes.none) return;

            float h = 300f;
            int listenerIndex = 0;
            // h starts at 300 as a sentinel above any real sample, so the loop finds the lowest
            // sample height and its index.
            for (int i = 0; i < 4; i++) if (boat.onWater[i] < h) { h = boat.onWater[i]; listenerIndex = i; }

            // Only moving craft close enough to the water are counted for engine sound.
            if (boat.speed > 0 && h < Config.EngineOnWater)
            {
                // This is an insertion into a list of up to four entries sorted by height. When a
                // new entry is inserted, the last one falls off.
                for (int i = 0; i < nearSoundsNo; i++)
                {
                    if (nearSounds[i].sw == null)
                    {
                        nearSounds[i].sw = boat;
                        nearSounds[i].onWaterValue = h;
                        nearSounds[i].listenerIndex = listenerIndex;
                        i = nearSoundsNo;
                    }
                    else if (h < nearSounds[i].onWaterValue)
                    {
                        for (int j = nearSoundsNo - 1; j > i; j--)
                        {
                            nearSounds[j].sw = nearSounds[j - 1].sw;
                            nearSounds[j].onWaterValue = nearSounds[j - 1].onWaterValue;
                            nearSounds[j].listenerIndex = nearSounds[j - 1].listenerIndex;
                        }
                        nearSounds[i].sw = boat;
                        nearSounds[i].onWaterValue = h;
                        nearSounds[i].listenerIndex = listenerIndex;
                        i = nearSoundsNo;
                    }
                }
            }
        }
        #endregion

        #region Interface
        /// <summary>
        /// stops updates on the sw
        /// </summary>
        public void SetMissionEnd() { 
            missionEnd = true;
        }
        public LinkedList<SpecialWeapon> GetSpecialWeapons() { return specialWeapons; }
        /// <summary>
        /// When this is false, Update runs the paused path.
        /// </summary>
        public void ChangeIsUpdating(bool IsUpdating) { isUpdating = IsUpdating; }

        public void LoadMap(Map map, Mission mission) {
            // Every active weapon goes back to the pool, with its node reused. The fields are not
            // reset; ReConstruct sets them when a node is reused.
            LinkedListNode<SpecialWeapon> node = specialWeapons.First;
            while (node != null)
            {
                specialWeapons.RemoveFirst();
                inactiveSW.AddFirst(node);
                node = specialWeapons.First;
            }


            sides = mission.sides;

            missionEnd = false;
        }

        public float GetReloadTime(int sw) { return specialWeaponTypes[sw].reloadTime; }

        public DropType GetDropType(int sw) { return specialWeaponTypes[sw].drop; }


        /// <summary>
        /// Adds a new SW based on the type defined, also stroes the owner and damage multipler of the original shooter
        /// </summary>
        /// <param name="boat"></param>
        /// <param name="UserIndex"></param>
        /// <param name="gt"></param>
        /// <returns></returns>
        public bool AddSpecialWeapon(Vessel boat, int UserIndex, int shootIndex, GameTime gt) { 
            bool ret = false;
            // swCurrent must be a valid index into specialWeaponTypes.
            SpecialWeaponType swt = specialWeaponTypes[boat.swCurrent];
            GunType gunType = null;
            if (swt.shootType != GType.none) gunType = objectStore.GetGunType(swt.shootType);

            //drop a gun in loop
            for (int i = 0; i < swt.dropCount; i++)
            {
                // If the pool is empty, the drop stops early. Weapons already placed in this call
                // stay active.
                LinkedListNode<SpecialWeapon> node = inactiveSW.First;
                if (node == null)
                {
                    return ret;
                }
                // The result is true only if at least one weapon was placed and the type is pulled
                // by a friendly vessel. It is false if the pool was empty at the start.
                ret = swt.swCommand == SpecialWeaponCommand.pulledByFriendly;
                float angle = boat.direction + swt.dropAngle + i * swt.dropAngleOffset;
                Vector2 position = boat.position;
                // Weapons dropped while shooting start from the chosen gun's position and aim.
                // shootIndex must be valid for boat.shoots.
                if (swt.drop == DropType.dropWhenShooting)
                {
                    angle += boat.shoots[shootIndex].currentDirection;
                    position = boat.shoots[shootIndex].spherePosition;
                }
                if (swt.shootType == GType.none)
                    node.Value.ReConstruct(swt, position, angle, boat.side, boat.faction, UserIndex, boat.multipliers.bulletDamage, gt);
                else 
                    node.Value.ReConstruct(swt, position, angle, boat.side, boat.faction, UserIndex, boat.multipliers.bulletDamage, gunType, gt);


                node.Value.attachToVesselId = boat.vesselID;
                inactiveSW.RemoveFirst();
                // The node moves from the pool to the end of the active list.
                specialWeapons.AddLast(node);
                if (node.Value.type.splashAtStart)
                    smoke.AddWaterSplash(node.Value.sphere.radius, node.Value.position);
            }

            return ret;

        }

        /// <summary>
        /// Boat has gone, so disconnect from any associated sw
        /// </summary>
        /// <param name="VesselID"></param>
        public void DisconnectPulledBy(int VesselID) {
            LinkedListNode<SpecialWeapon> node = specialWeapons.First;
            while (node != null)
            {
                SpecialWeapon sw = node.Value;
                // A value of -1 marks a weapon that is no longer attached to any vessel.
                if (sw.attachToVesselId == VesselID)
                    sw.attachToVesselId = -1;
                node = node.Next;
            }
        }

        /// <summary>
        /// checks to see if the one of the currently powered special weapons has damaged the player
        /// </summary>
        /// <param name="boat"></param>
        /// <param name="crates"></param>
        /// <param name="gt"></param>
        public void CheckSpecialWeaponCollision(Vessel boat, ICrateInterface crates, GameTime gt)
        {
            // This value is never read; each weapon's own result is used instead.
            HitByUser info = new HitByUser(false, -1, 0, false);
            for (LinkedListNode<SpecialWeapon> node = specialWeapons.First; node != null; node = node.Next)
            {
                SpecialWeapon sw = node.Value;

                //if we have collided with a user boat
                HitByUser result = sw.CheckCollision(boat, gt);
                if (result.hit)
                {
                    // Hits of less than 0.1 damage still remove the weapon, but without an
                    // explosion or credit.
                    if (result.damage < 0.1) { result.hit = false; }
                    else
                    {
                        //kill the projectile
                        DisconnectAndExplode(sw, gt);

                        //increment damage
                        if (sw.userIndex != -1) localUsers[sw.userIndex].damageInflicted += result.damage;
                        if (boat.userIndex != -1)
                        {
                            localUsers[boat.userIndex].AlertUser(gt);
                        }
                    }
                    sw.health = -1;
                    sw.type = null;
                    sw.shoots.gunType = null;

                    //remove from active
                    specialWeapons.Remove(node);
                    inactiveSW.AddFirst(node);
                    // At most one weapon is handled per call. Returning right away also avoids
                    // using node after it has moved to the inactive list.
                    return;
                }
            }
        }

        /// <summary>
        /// Explodes given SW and deactivates associated boats
        /// </summary>
        /// <param name="sw"></param>
        /// <param name="gameTime"></param>
        public void DisconnectAndExplode(SpecialWeapon sw, GameTime gameTime)
        {
            if (sw.type.swCommand == SpecialWeaponCommand.pulledByFriendly)
            {
                // Releasing a pulled weapon clears swAttached on the vessel that pulled it, so
                // that vessel can take another weapon.
                for (int i = 0; i < vessels.Count; i++)
                    if (vessels[i].vesselID == sw.attachToVesselId)
                        vessels[i].swAttached = false;
            }
            // Weapons that are off the water are removed without a visible or audible explosion.
            if (sw.isOnWater)
            {
                smoke.AddWaterExplosion(sw.sphere.radius, sw.position);
                sounds.PlayEffect(SoundEffectTypes.explosion1, sw.position, sw.onWater, gameTime);
            }
        }

        #endregion

    }

    
}
