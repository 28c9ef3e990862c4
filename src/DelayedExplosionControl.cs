/*
 * Queues explosions that go off at a later game time and, when each one fires, hands it to the
 * smoke, wake and sound services. Entries are preallocated DelayedExplosion objects held in
 * linked-list nodes that move between an inactive pool and the pending list, so queuing and firing
 * allocate nothing. AddDelayedExplosion takes a pooled node, Update fires the due ones and returns
 * their nodes, and LoadMission returns every pending node at once. ChangeIsUpdating selects
 * whether Update fires explosions or only shifts their trigger times.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace adrift {
    public class DelayedExplosion {
        public float[] onWater;
        public float radius;
        public Vector2 position;
        public float time;

        public DelayedExplosion() {
            radius = 1;
            position = Vector2.Zero;
            time = 0f;

            // Four entries, each starting at 3; AddDelayedExplosion overwrites all four before an
            // entry is queued.
            onWater = new float[4];
            for (int i = 0; i < 4; i++)
                onWater[i] = 3;
        }
    }

    public class DelayedExplosionControl : DrawableGameComponent, IDelayedExplosion {
        ISmokeInterface smoke;
        IWakeInterface wakes;
        ISoundInterface sounds;

        LinkedList<DelayedExplosion> delayedExplosions, inactiveExplosions;
        bool isUpdating;

        public DelayedExplosionControl(Game game)
            : base(game) {
            // Registers as a component and as the IDelayedExplosion service; the smoke, wake and
            // sound services looked up in LoadContent must be registered before it runs.
            game.Components.Add(this);
            game.Services.AddService(typeof(IDelayedExplosion), this);
        }

        protected override void LoadContent() {
            smoke = (ISmokeInterface)Game.Services.GetService(typeof(ISmokeInterface));
            wakes = (IWakeInterface)Game.Services.GetService(typeof(IWakeInterface));
            sounds = (ISoundInterface)Game.Services.GetService(typeof(ISoundInterface));
            isUpdating = false;

            delayedExplosions = new LinkedList<DelayedExplosion>();
            inactiveExplosions = new LinkedList<DelayedExplosion>();
            // A fixed pool of 25, so at most 25 explosions can be pending at once.
            for (int i = 0; i < 25; i++)
                inactiveExplosions.AddFirst(new DelayedExplosion());

            base.LoadContent();
        }

        public override void Update(GameTime gt) {
            LinkedListNode<DelayedExplosion> node = delayedExplosions.First;
            if (isUpdating) {
                float currTime = (float)gt.TotalGameTime.TotalMilliseconds;
                while (node != null) {
                    // Strict comparison with total game time, so an explosion fires on the first
                    // Update whose total time has passed its trigger time.
                    if (node.Value.time < currTime) {
                        smoke.AddWaterExplosion(node.Value.radius * Config.SphereRadiusToExplosionSize, node.Value.position);
                        wakes.AddExplosion(node.Value.onWater, node.Value.radius * Config.SphereRadiusToWakeImpactSize, node.Value.position, gt);
                        sounds.PlayEffect(SoundEffectTypes.explosion1, node.Value.position, node.Value.onWater, gt);
                        
                        // Next is read before Remove, which detaches the node and clears its
                        // links; the same node object then goes back to the pool for reuse.
                        LinkedListNode<DelayedExplosion> tempNode = node.Next;
                        delayedExplosions.Remove(node);
                        inactiveExplosions.AddLast(node);
                        node = tempNode;
                    } else
                        node = node.Next;
                }
            } else {
                float dt;
                // While updating is off, each trigger time moves forward by the frame's elapsed
                // milliseconds, so the time left is kept: one due 500 ms after pausing still fires
                // about 500 ms after updating resumes.
                while (node != null) {
                    dt = (float)gt.ElapsedGameTime.TotalMilliseconds;
                    node.Value.time += dt;
                    node = node.Next;
                }
            }
        }


        public void LoadMission() {
            LinkedListNode<DelayedExplosion> node = delayedExplosions.First;
            while (node != null) {
                // Always removes the head and rereads First, so the loop ends once the pending
                // list is empty and every node is back in the pool.
                delayedExplosions.RemoveFirst();
                inactiveExplosions.AddLast(node);
                node = delayedExplosions.First;
            }
        }

        public void ChangeIsUpdating(bool IsUpdating) {
            isUpdating = IsUpdating;
        }

        /// <summary>
        /// TriggerTime is the absolute trigger time in milliseconds. OnWater must hold at least four
        /// values, which are copied rather than referenced. When the pool is empty the explosion is
        /// dropped.
        /// </summary>
        public void AddDelayedExplosion(float Radius, Vector2 Position, float[] OnWater, float TriggerTime) {
            LinkedListNode<DelayedExplosion> node = inactiveExplosions.First;
            if (node == null) return;

            node.Value.radius = Radius;
            node.Value.position = Position;
            for (int i = 0; i < 4; i++)
                node.Value.onWater[i] = OnWater[i];
            node.Value.time = TriggerTime;
            
            inactiveExplosions.RemoveFirst();
            delayedExplosions.AddLast(node);
        }
    }
}
