/*
 * Runs an in-game editor on top of the vessel control game state. The user switches between
 * ordinary play and an edit mode, where the vessel they control or an island is shown on its own.
 * In edit mode its display scale, water height, collision sphere lists and gun mounts can be tuned
 * from the keyboard. Update first follows which vessel local user 0 controls and rebinds to it
 * through ResetAll, then runs UpdateEdit, and lets the base game update run only in play mode. The
 * draw overrides replace the normal vessel passes with the editor's own model, sphere and gun
 * drawing, and DrawText lays a key legend over the scene. SaveAll hands the edited lists to the
 * object store by swapping them into the shared type for the call, then swapping the type's own
 * lists back.
 */
namespace adrift
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using System;
    using System.Collections.Generic;
    using System.Linq;


    /// <summary>
    /// Derives from VesselControl and reuses its vessels, islands, camera, sphere renderer, object
    /// store and draw passes. It overrides Update and the four vessel draw methods so edit mode can
    /// change what they show.
    /// </summary>
    public class ObjectEditor : VesselControl
    {
        /// <summary>
        /// Sprite batch owned by the editor and used only by DrawText for the overlay.
        /// </summary>
        SpriteBatch spriteBatch;
        /// <summary>
        /// Keyboard state from the previous UpdateEdit call. Testing IsKeyDown on the current state
        /// together with IsKeyUp here makes a key act once per press instead of every frame. Keys
        /// tested without it, such as T, G, U, J and the camera keys, repeat every frame while
        /// held.
        /// </summary>
        KeyboardState preks;

        /// <summary>
        /// Extra model rotation counted in quarter turns per axis. DrawModelRot and DrawIslandModel
        /// multiply each component by PiOver2, and DrawText shows it times 90 as degrees. For
        /// example, X = 3 draws a 270 degree pitch. It is used only for drawing, SaveAll does not
        /// write it, and ResetAll clears it.
        /// </summary>
        public Vector3 rotation;
        /// <summary>
        /// vesselID of the vessel local user 0 last controlled, held in a float. It is -1 until
        /// Update first finds a controlled vessel, and it is compared against vesselID to detect a
        /// switch.
        /// </summary>
        public float userChangedToVessel;
        /// <summary>
        /// Index into vessels of the vessel being edited, located by ResetAll from
        /// userChangedToVessel. -1 means no vessel has matched yet.
        /// </summary>
        public int currentVessel;
        /// <summary>
        /// The edited vessel type's modelDraw flag as it was when ResetAll chose that vessel.
        /// Entering edit mode clears the type's flag, and leaving edit mode, ResetAll and SaveAll
        /// put this value back. DrawUsersVessel also reads it to decide whether to draw the hull
        /// model.
        /// </summary>
        public bool modelDrawOriginal;

        /// <summary>
        /// Either edit or gamePlay. Key 3 toggles it, and it decides whether the base update and
        /// the base vessel draw passes run.
        /// </summary>
        public EditStates currentState;
        /// <summary>
        /// Current option page, cycled with keys 5 and 6 over the EditOption values before none.
        /// The same letter keys edit different fields depending on this page.
        /// </summary>
        public EditOption currentOption;
        /// <summary>
        /// Which kind of object is edited, cycled with keys 8 and 9 between vessels and islands.
        /// </summary>
        public EditItem currentItem;

        /// <summary>
        /// Index of the selected list within the edited object's spheres, a list of sphere lists.
        /// </summary>
        public int sphereList;
        /// <summary>
        /// Shared selection index. On the spheres page it selects a sphere in list sphereList, and
        /// on the shoots page it selects a gun mount. For this reason, changing page or item resets
        /// it to 0.
        /// </summary>
        public int sphere;
        /// <summary>
        /// Index into myIslands of the island being edited. Enter cycles it and wraps it to 0.
        /// </summary>
        public int currentIsland;
        /// <summary>
        /// Font for the overlay, loaded in LoadContent.
        /// </summary>
        SpriteFont font;

        


        /// <summary>
        /// Gun type fetched once in LoadContent. DrawUsersIsland uses its model, scale and
        /// gunHeight to preview island mounts, while vessel mounts are drawn with their own
        /// gunType.
        /// </summary>
        public GunType testGun;


        /// <summary>
        /// Only forwards the game and state manager to the base class. Every editor field is given
        /// its value in LoadContent.
        /// </summary>
        public ObjectEditor(Game game, GameStateManager GPM)
            : base(game, GPM)
        {
            
        }

        /// <summary>
        /// Starts in play mode on the vessels item and the display page, with no vessel bound (-1).
        /// The first Update that sees a controlled vessel therefore always finds a different ID and
        /// calls ResetAll.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Font for the legend, loaded through the game's content manager.
            font = Game.Content.Load<SpriteFont>("fonts\\GameFont");
            currentState = EditStates.gamePlay;
            currentOption = EditOption.displayProperties;
            currentItem = EditItem.vessels;
            rotation = Vector3.Zero;
            // -1 is never a vesselID that Update stores, so the first comparison in Update always
            // differs.
            userChangedToVessel = -1;
            currentVessel = -1;
            currentIsland = 0;
            sphereList = 0;
            sphere = 0;
            base.LoadContent();

            // Looked up after base.LoadContent has run, from the same object store the mount
            // editing uses later.
            testGun = objectStore.GetGunType(GType.m249);
        }

        /// <summary>
        /// The order of steps matters. The vessel is rebound first, so edit input acts on the right
        /// object. UpdateEdit runs in both modes. The base game update is skipped entirely while in
        /// edit mode.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            
            // localUsers[0].vessel is an index into the controlling group's vessels list, and -1
            // means none. In that case the editor keeps whatever binding it had.
            if (localUsers[0].vessel != -1)
            {
                // Scans every group for the one controlled by user index 0 and converts the local
                // index into that vessel's global vesselID.
                for (int i = 0; i < groups.Count; i++)
                {
                    if (groups[i].controlledByUserIndex == 0)
                    {
                        int newID = groups[i].vessels[localUsers[0].vessel].vesselID;
                        // Rebinds only when the controlled vessel changes. For example, going from
                        // vessel ID 4 to 7 stores 7, and ResetAll restores vessel 4's draw flag
                        // before finding ID 7 in vessels.
                        if (newID != userChangedToVessel)
                        {
                            userChangedToVessel = newID;
                            ResetAll();
                            
                        }
                    }
                 }
            }

            // Runs even in play mode, so key 3 can still switch into edit mode.
            UpdateEdit();
          
            if (currentState == EditStates.gamePlay)
                base.Update(gameTime);
        }


        /// <summary>
        /// Reads the keyboard once, handles the mode toggle, then, only in edit mode, handles item
        /// and option navigation, save and reset, camera moves and the editing keys for the current
        /// item and page. It stores the state in preks at the end, so the next call compares
        /// against this frame.
        /// </summary>
        public void UpdateEdit ()
        {
            // One snapshot, so every test in this call sees the same key states.
            KeyboardState ks = Keyboard.GetState();
            //switch between edit and game
            if (ks.IsKeyDown(Keys.D3) && preks.IsKeyUp(Keys.D3))
            {
                // Leaving edit mode turns user updating back on. The existing comment below covers
                // the draw flag.
                if (currentState == EditStates.edit)
                {
                    currentState = EditStates.gamePlay;
                    users.ChangeIsUpdating(true);
                    // Returning to play restores the vessel's original draw flag, which edit mode
                    // may have cleared; with no vessel matched there is none to restore.
                    if (currentVessel != -1)
                        vessels[currentVessel].type.modelDraw = modelDrawOriginal;
                }
                else
                {
                    // Entering edit mode stops user updating. modelDrawOriginal is only set inside
                    // ResetAll's match branch, which also sets currentVessel, so when it is true
                    // the index used below is one ResetAll matched.
                    currentState = EditStates.edit;
                    users.ChangeIsUpdating(false);
                    if (modelDrawOriginal)
                        vessels[currentVessel].type.modelDraw = false;
                }
            }

            //current vessel in edit mode
            if (currentState == EditStates.edit)
            {
                
                //switch between items
                if (ks.IsKeyDown(Keys.D8) && preks.IsKeyUp(Keys.D8))
                {
                    // Key 8 steps backward, wrapping from vessels to islands, the last value
                    // before none. For example, vessels becomes islands, and islands becomes
                    // vessels by the decrement.
                    if (currentItem == EditItem.vessels)
                        currentItem = EditItem.islands;
                    else 
                        currentItem--;

                    // On arriving at islands, the camera jumps to the current island and its
                    // mounts are recomputed from its position and direction, so they are placed
                    // correctly when drawn.
                    if (currentItem == EditItem.islands)
                    {
                        camera.MoveUserCamera(0, myIslands[currentIsland].position);
                        myIslands[currentIsland].type.UpdateShoots(myIslands[currentIsland].position, myIslands[currentIsland].direction);
                    }

                    // On arriving at vessels, the camera jumps to the bound vessel.
                    if (currentItem == EditItem.vessels)
                        camera.MoveUserCamera(0, vessels[currentVessel].position);

                    // The selection indices belonged to the previous object's lists, so they
                    // restart at the first list and entry.
                    sphereList = 0;
                    sphere = 0;

                }


                // Key 9 steps forward. Reaching the none sentinel wraps back to vessels, so only
                // the two real items are visited.
                if (ks.IsKeyDown(Keys.D9) && preks.IsKeyUp(Keys.D9))
                {
                    // Enum arithmetic. For example, islands plus one gives none, which the next
                    // check turns into vessels.
                    currentItem++;
                    if (currentItem == EditItem.none)
                        currentItem = EditItem.vessels;

                    if (currentItem == EditItem.islands)
                    {
                        camera.MoveUserCamera(0, myIslands[currentIsland].position);
                        myIslands[currentIsland].type.UpdateShoots(myIslands[currentIsland].position, myIslands[currentIsland].direction);
                    }

                    if (currentItem == EditItem.vessels)
                        camera.MoveUserCamera(0, vessels[currentVessel].position);

                    sphereList = 0;
                    sphere = 0;
                }


                //switch between options
                if (ks.IsKeyDown(Keys.D6) && preks.IsKeyUp(Keys.D6))
                {
                    // Key 6 advances the page, wrapping from the none sentinel to
                    // displayProperties. Arriving on spheres resets both indices, and arriving on
                    // shoots resets sphere, because sphere means a different thing on each page.
                    currentOption++;
                    if (currentOption == EditOption.none)
                        currentOption = EditOption.displayProperties;

                    if (currentOption == EditOption.spheres)
                    {
                        sphereList = 0;
                        sphere = 0;
                    }

                    if (currentOption == EditOption.shoots)
                        sphere = 0;
                }


                // Key 5 goes back a page, wrapping from displayProperties to moveCamera, the last
                // value before none.
                if (ks.IsKeyDown(Keys.D5) && preks.IsKeyUp(Keys.D5))
                {
                    if (currentOption == EditOption.displayProperties)
                        currentOption = EditOption.moveCamera;
                    else
                        currentOption--;
                    if (currentOption == EditOption.spheres)
                    {
                        sphereList = 0;
                        sphere = 0;
                    }

                    if (currentOption == EditOption.shoots)
                        sphere = 0;
                }

                // On the save page Q saves and A resets, while on the display page the same keys
                // rotate. ResetAll here clears rotation, restores the draw flag and reselects the
                // vessel, but it leaves sphere and mount edits as they are.
                if (currentOption == EditOption.save)
                {
                    if (ks.IsKeyDown(Keys.Q) && preks.IsKeyUp(Keys.Q))
                        SaveAll();

                    if (ks.IsKeyDown(Keys.A) && preks.IsKeyUp(Keys.A))
                        ResetAll();
                }


                // Camera keys are tested without preks, so they move the camera 0.5 units every
                // frame they are held.
                if (currentOption == EditOption.moveCamera)
                {
                    const float posInc = 0.5f;
                    if (ks.IsKeyDown(Keys.J))
                        camera.MovePositionOffset(new Vector3(0, 0, -posInc));

                    if (ks.IsKeyDown(Keys.L))
                        camera.MovePositionOffset(new Vector3(0, 0, posInc));

                    if (ks.IsKeyDown(Keys.K))
                        camera.MovePositionOffset(new Vector3(-posInc, 0, 0));

                    if (ks.IsKeyDown(Keys.I))
                        camera.MovePositionOffset(new Vector3(posInc, 0, 0));

                    if (ks.IsKeyDown(Keys.U))
                        camera.MovePositionOffset(new Vector3(0, -posInc, 0));

                    if (ks.IsKeyDown(Keys.O))
                        camera.MovePositionOffset(new Vector3(0, posInc, 0));

                    // F, H, G and T shift the camera's map position by 0.5 on the map's x and y
                    // axes. Each frame reads the current map position and adds the step to it.
                    if (ks.IsKeyDown(Keys.F))
                        camera.MoveUserCamera(0, camera.GetOnMapPosition(0) + new Vector2(-posInc, 0));

                    if (ks.IsKeyDown(Keys.H))
                        camera.MoveUserCamera(0, camera.GetOnMapPosition(0) + new Vector2(posInc, 0));

                    if (ks.IsKeyDown(Keys.G))
                        camera.MoveUserCamera(0, camera.GetOnMapPosition(0) + new Vector2(0, -posInc));

                    if (ks.IsKeyDown(Keys.T))
                        camera.MoveUserCamera(0, camera.GetOnMapPosition(0) + new Vector2(0, posInc));
                }
                

                // Vessel editing. Display properties change the vessel's shared type, while
                // spheres and mounts change the vessel instance's own lists, which SaveAll later
                // swaps into the type.
                if (currentItem == EditItem.vessels)
                {
                    


                    //DISPLAY PROPERTIES MENU
                    if (currentOption == EditOption.displayProperties)
                    {
                        //rotations
                        if (ks.IsKeyDown(Keys.Q) && preks.IsKeyUp(Keys.Q))
                            rotation.X++;

                        // Each press turns the model a quarter turn about one axis. Q and A
                        // control X, W and S control Y, and E and D control Z.
                        if (ks.IsKeyDown(Keys.A) && preks.IsKeyUp(Keys.A))
                            rotation.X--;

                        if (ks.IsKeyDown(Keys.W) && preks.IsKeyUp(Keys.W))
                            rotation.Y++;

                        if (ks.IsKeyDown(Keys.S) && preks.IsKeyUp(Keys.S))
                            rotation.Y--;

                        if (ks.IsKeyDown(Keys.E) && preks.IsKeyUp(Keys.E))
                            rotation.Z++;

                        if (ks.IsKeyDown(Keys.D) && preks.IsKeyUp(Keys.D))
                            rotation.Z--;

                        // T and G change the scale by 0.1 every frame they are held, while Y and H
                        // change it once per press. The 0.1 floor stops the model reaching zero or
                        // negative scale. For example, 0.15 minus 0.1 gives 0.05, which is clamped
                        // to 0.1.
                        if (ks.IsKeyDown(Keys.T))
                            vessels[currentVessel].type.modelScale += 0.1f;

                        if (ks.IsKeyDown(Keys.G))
                        {
                            vessels[currentVessel].type.modelScale -= 0.1f;
                            if (vessels[currentVessel].type.modelScale < 0.1f)
                                vessels[currentVessel].type.modelScale = 0.1f;
                        }

                        if (ks.IsKeyDown(Keys.Y) && preks.IsKeyUp(Keys.Y))
                            vessels[currentVessel].type.modelScale += 0.1f;

                        if (ks.IsKeyDown(Keys.H) && preks.IsKeyUp(Keys.H))
                        {
                            vessels[currentVessel].type.modelScale -= 0.1f;

                            if (vessels[currentVessel].type.modelScale < 0.1f)
                                vessels[currentVessel].type.modelScale = 0.1f;
                        }



                        if (ks.IsKeyDown(Keys.U))
                            vessels[currentVessel].type.waterY += 0.1f;

                        if (ks.IsKeyDown(Keys.J))
                            vessels[currentVessel].type.waterY -= 0.1f;

                        if (ks.IsKeyDown(Keys.I) && preks.IsKeyUp(Keys.I))
                            vessels[currentVessel].type.waterY += 0.1f;

                        if (ks.IsKeyDown(Keys.K) && preks.IsKeyUp(Keys.K))
                            vessels[currentVessel].type.waterY -= 0.1f;
                    }


                    //SPHERES MENU
                    if (currentOption == EditOption.spheres)
                    {
                        //choose sphera list
                        if (ks.IsKeyDown(Keys.Q) && preks.IsKeyUp(Keys.Q))
                        {
                            // Q and A cycle through the sphere lists with wraparound. With 3
                            // lists, Q moves 2 to 0 and A moves 0 to 2. The sphere index restarts
                            // because the new list may be shorter.
                            sphereList++;
                            if (sphereList == vessels[currentVessel].spheres.Count)
                                sphereList = 0;
                            sphere = 0;
                        }

                        if (ks.IsKeyDown(Keys.A) && preks.IsKeyUp(Keys.A))
                        {
                            sphereList--;
                            if (sphereList < 0)
                                sphereList = vessels[currentVessel].spheres.Count - 1;
                            sphere = 0;
                        }


                        if (ks.IsKeyDown(Keys.Z) && preks.IsKeyUp(Keys.Z))
                        {
                            // Z appends a list that already holds one default Sphere(0, 0, 1) and
                            // selects it, so the sphere selection has an entry to point at.
                            vessels[currentVessel].spheres.Add(new List<Sphere>());
                            sphereList = vessels[currentVessel].spheres.Count - 1;
                            vessels[currentVessel].spheres[sphereList].Add(new Sphere(0, 0, 1));
                            sphere = 0;
                        }

                        if (ks.IsKeyDown(Keys.C) && preks.IsKeyUp(Keys.C))
                        {
                            // C removes the selected list. If it was the last list, the selection
                            // wraps to 0. Otherwise the following list moves into the same index
                            // and stays selected.
                            vessels[currentVessel].spheres.RemoveAt(sphereList);
                            if (sphereList == vessels[currentVessel].spheres.Count)
                                sphereList = 0;
                            sphere = 0;
                        }


                        //choose sphere
                        if (ks.IsKeyDown(Keys.W) && preks.IsKeyUp(Keys.W))
                        {
                            // W and S cycle through spheres in the current list with the same
                            // wraparound as the lists.
                            sphere++;
                            if (sphere == vessels[currentVessel].spheres[sphereList].Count)
                                sphere = 0;
                        }

                        if (ks.IsKeyDown(Keys.S) && preks.IsKeyUp(Keys.S))
                        {
                            sphere--;
                            if (sphere < 0)
                                sphere = vessels[currentVessel].spheres[sphereList].Count - 1;
                        }


                        if (ks.IsKeyDown(Keys.X) && preks.IsKeyUp(Keys.X))
                        {
                            // X appends a default sphere to the current list and selects it.
                            vessels[currentVessel].spheres[sphereList].Add(new Sphere(0, 0, 1));
                            sphere = vessels[currentVessel].spheres[sphereList].Count - 1;
                        }

                        if (ks.IsKeyDown(Keys.V) && preks.IsKeyUp(Keys.V))
                        {
                            // V removes the selected sphere. The selection wraps to 0 when the
                            // removed sphere was the last one.
                            vessels[currentVessel].spheres[sphereList].RemoveAt(sphere);
                            if (sphere == vessels[currentVessel].spheres[sphereList].Count)
                                sphere = 0;
                        }

                        // E and D change the radius by 1, and R and F by 0.1, each once per press.
                        // Both decreases floor the radius at 0.
                        if (ks.IsKeyDown(Keys.E) && preks.IsKeyUp(Keys.E))
                            vessels[currentVessel].spheres[sphereList][sphere].radius++;

                        if (ks.IsKeyDown(Keys.D) && preks.IsKeyUp(Keys.D))
                        {
                            vessels[currentVessel].spheres[sphereList][sphere].radius--;

                            if (vessels[currentVessel].spheres[sphereList][sphere].radius < 0)
                                vessels[currentVessel].spheres[sphereList][sphere].radius = 0;
                        }

                        if (ks.IsKeyDown(Keys.R) && preks.IsKeyUp(Keys.R))
                            vessels[currentVessel].spheres[sphereList][sphere].radius += 0.1f;

                        if (ks.IsKeyDown(Keys.F) && preks.IsKeyUp(Keys.F))
                        {
                            vessels[currentVessel].spheres[sphereList][sphere].radius -= 0.1f;

                            if (vessels[currentVessel].spheres[sphereList][sphere].radius < 0)
                                vessels[currentVessel].spheres[sphereList][sphere].radius = 0;
                        }

                        //choose angle
                        if (ks.IsKeyDown(Keys.T))
                        {
                            // T and G step the angle by 0.05 every frame they are held. Crossing
                            // plus or minus pi jumps to the opposite end, which keeps the angle in
                            // [-pi, pi]. For example, 3.12 + 0.05 = 3.17 is above pi and becomes
                            // -pi.
                            vessels[currentVessel].spheres[sphereList][sphere].angle += 0.05f;

                            if (vessels[currentVessel].spheres[sphereList][sphere].angle > (float)Math.PI)
                                vessels[currentVessel].spheres[sphereList][sphere].angle = -(float)Math.PI;
                        }

                        if (ks.IsKeyDown(Keys.G))
                        {
                            vessels[currentVessel].spheres[sphereList][sphere].angle -= 0.05f;

                            if (vessels[currentVessel].spheres[sphereList][sphere].angle < -(float)Math.PI)
                                vessels[currentVessel].spheres[sphereList][sphere].angle = (float)Math.PI;
                        }

                        // Y and H make the same 0.05 angle step, but once per press, for fine
                        // placement.
                        if (ks.IsKeyDown(Keys.Y) && preks.IsKeyUp(Keys.Y))
                        {
                            vessels[currentVessel].spheres[sphereList][sphere].angle += 0.05f;

                            if (vessels[currentVessel].spheres[sphereList][sphere].angle > (float)Math.PI)
                                vessels[currentVessel].spheres[sphereList][sphere].angle = -(float)Math.PI;
                        }

                        if (ks.IsKeyDown(Keys.H) && preks.IsKeyUp(Keys.H))
                        {
                            vessels[currentVessel].spheres[sphereList][sphere].angle -= 0.05f;

                            if (vessels[currentVessel].spheres[sphereList][sphere].angle < -(float)Math.PI)
                                vessels[currentVessel].spheres[sphereList][sphere].angle = (float)Math.PI;
                        }




                        

                        //choose distance
                        if (ks.IsKeyDown(Keys.U))
                            vessels[currentVessel].spheres[sphereList][sphere].distance += 0.1f;

                        if (ks.IsKeyDown(Keys.J))
                        {
                            vessels[currentVessel].spheres[sphereList][sphere].distance -= 0.1f;
                            if (vessels[currentVessel].spheres[sphereList][sphere].distance < 0)
                                vessels[currentVessel].spheres[sphereList][sphere].distance = 0;
                        }

                        if (ks.IsKeyDown(Keys.I) && preks.IsKeyUp(Keys.I))
                            vessels[currentVessel].spheres[sphereList][sphere].distance += 0.1f;

                        if (ks.IsKeyDown(Keys.K) && preks.IsKeyUp(Keys.K))
                        {
                            vessels[currentVessel].spheres[sphereList][sphere].distance -= 0.1f;

                            if (vessels[currentVessel].spheres[sphereList][sphere].distance < 0)
                                vessels[currentVessel].spheres[sphereList][sphere].distance = 0;
                        }

                        //choose shoot point
                        if (ks.IsKeyDown(Keys.B) && preks.IsKeyUp(Keys.B))
                        {
                            // B cycles shoot1 through the mount indices and then -1. With 2 mounts
                            // the sequence is -1, 0, 1, -1. A value of -1 means no linked mount,
                            // and DrawUsersVessel checks for it before drawing.
                            vessels[currentVessel].spheres[sphereList][sphere].shoot1++;
                            if (vessels[currentVessel].spheres[sphereList][sphere].shoot1 >= vessels[currentVessel].shoots.Count)
                                vessels[currentVessel].spheres[sphereList][sphere].shoot1 = -1;
                        }

                        if (ks.IsKeyDown(Keys.N) && preks.IsKeyUp(Keys.N))
                        {
                            // N cycles shoot2 in the same way, giving the sphere a second linked
                            // mount.
                            vessels[currentVessel].spheres[sphereList][sphere].shoot2++;
                            if (vessels[currentVessel].spheres[sphereList][sphere].shoot2 >= vessels[currentVessel].shoots.Count)
                                vessels[currentVessel].spheres[sphereList][sphere].shoot2 = -1;
                        }

                        //choose capatan stays here
                        if (ks.IsKeyDown(Keys.M) && preks.IsKeyUp(Keys.M))
                        {
                            // M flips the sphere's captian flag.
                            vessels[currentVessel].spheres[sphereList][sphere].captian = !vessels[currentVessel].spheres[sphereList][sphere].captian;
                        }

                        // Called every frame this page is open, after all of the edits above.
                        vessels[currentVessel].UpdateSpheres();
                    }//end spheres


                    //SHOOTS EDITING
                    if (currentOption == EditOption.shoots)
                    {
                        // On this page sphere indexes the vessel's shoots list. Q and A cycle it
                        // with wraparound.
                        if (ks.IsKeyDown(Keys.Q) && preks.IsKeyUp(Keys.Q))
                        {
                            sphere++;
                            if (sphere == vessels[currentVessel].shoots.Count)
                                sphere = 0;
                        }

                        if (ks.IsKeyDown(Keys.A) && preks.IsKeyUp(Keys.A))
                        {
                            sphere--;
                            if (sphere < 0)
                                sphere = vessels[currentVessel].shoots.Count - 1;
                        }

                        if (ks.IsKeyDown(Keys.Z) && preks.IsKeyUp(Keys.Z))
                        {
                            // Z adds a zeroed m249 mount and selects it, then sets its gunType
                            // from the object store, because the drawing code reads the model and
                            // heights from gunType.
                            vessels[currentVessel].shoots.Add(new ShootingPosition(0, 0, 0, 0, 0, GType.m249));
                            sphere = vessels[currentVessel].shoots.Count - 1;
                            vessels[currentVessel].shoots[sphere].gunType = objectStore.GetGunType(GType.m249);
                        }


                        if (ks.IsKeyDown(Keys.X) && preks.IsKeyUp(Keys.X))
                        {
                            vessels[currentVessel].shoots.RemoveAt(sphere);
                            // Sphere links to the removed mount are cleared, and links past it
                            // move down with the mounts.
                            foreach (List<Sphere> list in vessels[currentVessel].spheres)
                                foreach (Sphere s in list)
                                {
                                    // For example, removing mount 1 when the spheres link to
                                    // mounts 1 and 3 turns those links into -1 and 2.
                                    if (s.shoot1 == sphere) s.shoot1 = -1; else if (s.shoot1 > sphere) s.shoot1--;
                                    if (s.shoot2 == sphere) s.shoot2 = -1; else if (s.shoot2 > sphere) s.shoot2--;
                                }
                            // If the removed mount was the last one, the selection wraps to 0.
                            if (sphere == vessels[currentVessel].shoots.Count)
                                sphere = 0;
                        }

                        // W and S raise and lower the mount by 0.1 per press, with no bound.
                        if (ks.IsKeyDown(Keys.W) && preks.IsKeyUp(Keys.W))
                        {
                            vessels[currentVessel].shoots[sphere].height += 0.1f;
                        }

                        if (ks.IsKeyDown(Keys.S) && preks.IsKeyUp(Keys.S))
                        {
                            vessels[currentVessel].shoots[sphere].height -= 0.1f;
                        }

                        // E and D move the left limit, and R and F move the right limit, by 0.05
                        // per press. Unlike angle, these clamp at plus or minus pi instead of
                        // wrapping.
                        if (ks.IsKeyDown(Keys.E) && preks.IsKeyUp(Keys.E))
                        {
                            vessels[currentVessel].shoots[sphere].left += 0.05f;
                            if (vessels[currentVessel].shoots[sphere].left > (float)Math.PI)
                                vessels[currentVessel].shoots[sphere].left = (float)Math.PI;
                        }

                        if (ks.IsKeyDown(Keys.D) && preks.IsKeyUp(Keys.D))
                        {
                            vessels[currentVessel].shoots[sphere].left -= 0.05f;
                            if (vessels[currentVessel].shoots[sphere].left < -(float)Math.PI)
                                vessels[currentVessel].shoots[sphere].left = -(float)Math.PI;
                        }

                        if (ks.IsKeyDown(Keys.R) && preks.IsKeyUp(Keys.R))
                        {
                            vessels[currentVessel].shoots[sphere].right += 0.05f;
                            if (vessels[currentVessel].shoots[sphere].right > (float)Math.PI)
                                vessels[currentVessel].shoots[sphere].right = (float)Math.PI;
                        }

                        if (ks.IsKeyDown(Keys.F) && preks.IsKeyUp(Keys.F))
                        {
                            vessels[currentVessel].shoots[sphere].right -= 0.05f;
                            if (vessels[currentVessel].shoots[sphere].right < -(float)Math.PI)
                                vessels[currentVessel].shoots[sphere].right = -(float)Math.PI;
                        }

                        //choose angle
                        if (ks.IsKeyDown(Keys.T))
                        {
                            // Mount angle steps by 0.05 and wraps at plus or minus pi to the
                            // opposite end. T and G act while held, and Y and H act per press.
                            vessels[currentVessel].shoots[sphere].angle += 0.05f;

                            if (vessels[currentVessel].shoots[sphere].angle > (float)Math.PI)
                                vessels[currentVessel].shoots[sphere].angle = -(float)Math.PI;
                        }

                        if (ks.IsKeyDown(Keys.G))
                        {
                            vessels[currentVessel].shoots[sphere].angle -= 0.05f;

                            if (vessels[currentVessel].shoots[sphere].angle < -(float)Math.PI)
                                vessels[currentVessel].shoots[sphere].angle = (float)Math.PI;
                        }

                        if (ks.IsKeyDown(Keys.Y) && preks.IsKeyUp(Keys.Y))
                        {
                            vessels[currentVessel].shoots[sphere].angle += 0.05f;

                            if (vessels[currentVessel].shoots[sphere].angle > (float)Math.PI)
                                vessels[currentVessel].shoots[sphere].angle = -(float)Math.PI;
                        }

                        if (ks.IsKeyDown(Keys.H) && preks.IsKeyUp(Keys.H))
                        {
                            vessels[currentVessel].shoots[sphere].angle -= 0.05f;

                            if (vessels[currentVessel].shoots[sphere].angle < -(float)Math.PI)
                                vessels[currentVessel].shoots[sphere].angle = (float)Math.PI;
                        }

                        //choose distance
                        if (ks.IsKeyDown(Keys.U))
                            vessels[currentVessel].shoots[sphere].distance += 0.1f;

                        // Mount distance is floored at 0 when lowered.
                        if (ks.IsKeyDown(Keys.J))
                        {
                            vessels[currentVessel].shoots[sphere].distance -= 0.1f;
                            if (vessels[currentVessel].shoots[sphere].distance < 0)
                                vessels[currentVessel].shoots[sphere].distance = 0;
                        }

                        if (ks.IsKeyDown(Keys.I) && preks.IsKeyUp(Keys.I))
                            vessels[currentVessel].shoots[sphere].distance += 0.1f;

                        if (ks.IsKeyDown(Keys.K) && preks.IsKeyUp(Keys.K))
                        {
                            vessels[currentVessel].shoots[sphere].distance -= 0.1f;

                            if (vessels[currentVessel].shoots[sphere].distance < 0)
                                vessels[currentVessel].shoots[sphere].distance = 0;
                        }

                        //choose gun type
                        if (ks.IsKeyDown(Keys.M) && preks.IsKeyUp(Keys.M))
                        {
                            // M advances the gun type enum. Reaching the none sentinel wraps it to
                            // m249. gunType is then fetched again so the drawn model and heights
                            // match the new type.
                            vessels[currentVessel].shoots[sphere].gType++;

                            if (vessels[currentVessel].shoots[sphere].gType == GType.none)
                                vessels[currentVessel].shoots[sphere].gType = GType.m249;

                            vessels[currentVessel].shoots[sphere].gunType = 
                                objectStore.GetGunType(vessels[currentVessel].shoots[sphere].gType);
                        }

                        // Called every frame the mount page is open, after the mount edits above.
                        vessels[currentVessel].UpdateSpheres();
                    }

                }//end vessel editing




                

                
                //island editing ///////////////////////////////////////////////////////////////////
                if (currentItem == EditItem.islands)
                {
                        // Enter moves to the next island, wrapping to 0 after the last, then moves
                        // the camera and recomputes that island's mounts. sphereList and sphere
                        // are not reset here.
                        if (ks.IsKeyDown(Keys.Enter) && preks.IsKeyUp(Keys.Enter))
                        {
                            currentIsland++;
                            if (currentIsland >= myIslands.Count)
                                currentIsland = 0;

                            camera.MoveUserCamera(0, myIslands[currentIsland].position);
                            myIslands[currentIsland].type.UpdateShoots(myIslands[currentIsland].position, myIslands[currentIsland].direction);
                        }


                        // The same rotation, scale and water height controls as for vessels, but
                        // writing to the current island's type.
                        if (currentOption == EditOption.displayProperties)
                        {
                            //rotations
                            if (ks.IsKeyDown(Keys.Q) && preks.IsKeyUp(Keys.Q))
                                rotation.X++;

                            if (ks.IsKeyDown(Keys.A) && preks.IsKeyUp(Keys.A))
                                rotation.X--;

                            if (ks.IsKeyDown(Keys.W) && preks.IsKeyUp(Keys.W))
                                rotation.Y++;

                            if (ks.IsKeyDown(Keys.S) && preks.IsKeyUp(Keys.S))
                                rotation.Y--;

                            if (ks.IsKeyDown(Keys.E) && preks.IsKeyUp(Keys.E))
                                rotation.Z++;

                            if (ks.IsKeyDown(Keys.D) && preks.IsKeyUp(Keys.D))
                                rotation.Z--;

                            if (ks.IsKeyDown(Keys.T))
                                myIslands[currentIsland].type.modelScale += 0.1f;

                            if (ks.IsKeyDown(Keys.G))
                            {
                                myIslands[currentIsland].type.modelScale -= 0.1f;
                                if (myIslands[currentIsland].type.modelScale < 0.1f)
                                    myIslands[currentIsland].type.modelScale = 0.1f;
                            }

                            if (ks.IsKeyDown(Keys.Y) && preks.IsKeyUp(Keys.Y))
                                myIslands[currentIsland].type.modelScale += 0.1f;

                            if (ks.IsKeyDown(Keys.H) && preks.IsKeyUp(Keys.H))
                            {
                                myIslands[currentIsland].type.modelScale -= 0.1f;

                                if (myIslands[currentIsland].type.modelScale < 0.1f)
                                    myIslands[currentIsland].type.modelScale = 0.1f;
                            }



                            if (ks.IsKeyDown(Keys.U))
                                myIslands[currentIsland].type.waterY += 0.1f;

                            if (ks.IsKeyDown(Keys.J))
                                myIslands[currentIsland].type.waterY -= 0.1f;

                            if (ks.IsKeyDown(Keys.I) && preks.IsKeyUp(Keys.I))
                                myIslands[currentIsland].type.waterY += 0.1f;

                            if (ks.IsKeyDown(Keys.K) && preks.IsKeyUp(Keys.K))
                                myIslands[currentIsland].type.waterY -= 0.1f;
                        }


                        //SPHERES MENU
                        if (currentOption == EditOption.spheres)
                        {

                            //choose sphera list
                            if (ks.IsKeyDown(Keys.Q) && preks.IsKeyUp(Keys.Q))
                            {
                                // Island sphere lists are edited on the island instance, with the
                                // same keys and wraparound as for vessels.
                                sphereList++;
                                if (sphereList == myIslands[currentIsland].spheres.Count)
                                    sphereList = 0; 
                                sphere = 0;
                            }

                            if (ks.IsKeyDown(Keys.A) && preks.IsKeyUp(Keys.A))
                            {
                                sphereList--;
                                if (sphereList < 0)
                                    sphereList = myIslands[currentIsland].spheres.Count - 1;
                                sphere = 0;
                            }


                            if (ks.IsKeyDown(Keys.Z) && preks.IsKeyUp(Keys.Z))
                            {
                                myIslands[currentIsland].spheres.Add(new List<Sphere>());
                                sphereList = myIslands[currentIsland].spheres.Count - 1;
                                myIslands[currentIsland].spheres[sphereList].Add(new Sphere(0, 0, 1));
                                sphere = 0;
                            }

                            if (ks.IsKeyDown(Keys.C) && preks.IsKeyUp(Keys.C))
                            {
                                myIslands[currentIsland].spheres.RemoveAt(sphereList);
                                if (sphereList == myIslands[currentIsland].spheres.Count)
                                    sphereList = 0;
                                sphere = 0;
                            }


                            //choose sphere
                            if (ks.IsKeyDown(Keys.W) && preks.IsKeyUp(Keys.W))
                            {
                                sphere++;
                                if (sphere == myIslands[currentIsland].spheres[sphereList].Count)
                                    sphere = 0;
                            }

                            if (ks.IsKeyDown(Keys.S) && preks.IsKeyUp(Keys.S))
                            {
                                sphere--;
                                if (sphere < 0)
                                    sphere = myIslands[currentIsland].spheres[sphereList].Count - 1;
                            }


                            if (ks.IsKeyDown(Keys.X) && preks.IsKeyUp(Keys.X))
                            {
                                // Unlike the vessel version, a new island sphere copies angle,
                                // distance and radius from sphere 0 of its list, so it starts on
                                // top of that sphere instead of at the default.
                                myIslands[currentIsland].spheres[sphereList].Add(new Sphere(0, 0, 1));
                                sphere = myIslands[currentIsland].spheres[sphereList].Count - 1;
                                myIslands[currentIsland].spheres[sphereList][sphere].angle = myIslands[currentIsland].spheres[sphereList][0].angle;
                                myIslands[currentIsland].spheres[sphereList][sphere].distance = myIslands[currentIsland].spheres[sphereList][0].distance;
                                myIslands[currentIsland].spheres[sphereList][sphere].radius = myIslands[currentIsland].spheres[sphereList][0].radius;
                            }

                            if (ks.IsKeyDown(Keys.V) && preks.IsKeyUp(Keys.V))
                            {
                                myIslands[currentIsland].spheres[sphereList].RemoveAt(sphere);
                                if (sphere == myIslands[currentIsland].spheres[sphereList].Count)
                                    sphere = 0;
                            }

                            if (ks.IsKeyDown(Keys.E) && preks.IsKeyUp(Keys.E))
                                myIslands[currentIsland].spheres[sphereList][sphere].radius++;

                            if (ks.IsKeyDown(Keys.D) && preks.IsKeyUp(Keys.D))
                            {
                                myIslands[currentIsland].spheres[sphereList][sphere].radius--;

                                if (myIslands[currentIsland].spheres[sphereList][sphere].radius < 0)
                                    myIslands[currentIsland].spheres[sphereList][sphere].radius = 0;
                            }

                            if (ks.IsKeyDown(Keys.R) && preks.IsKeyUp(Keys.R))
                                myIslands[currentIsland].spheres[sphereList][sphere].radius += 0.1f;

                            if (ks.IsKeyDown(Keys.F) && preks.IsKeyUp(Keys.F))
                            {
                                myIslands[currentIsland].spheres[sphereList][sphere].radius -= 0.1f;

                                if (myIslands[currentIsland].spheres[sphereList][sphere].radius < 0)
                                    myIslands[currentIsland].spheres[sphereList][sphere].radius = 0;
                            }

                            //choose angle
                            if (ks.IsKeyDown(Keys.T))
                            {
                                // Island angles step by 0.01, five times finer than the 0.05 used
                                // for vessels, and they wrap at plus or minus pi in the same way.
                                myIslands[currentIsland].spheres[sphereList][sphere].angle += 0.01f;

                                if (myIslands[currentIsland].spheres[sphereList][sphere].angle > (float)Math.PI)
                                    myIslands[currentIsland].spheres[sphereList][sphere].angle = -(float)Math.PI;
                            }

                            if (ks.IsKeyDown(Keys.G))
                            {
                                myIslands[currentIsland].spheres[sphereList][sphere].angle -= 0.01f;

                                if (myIslands[currentIsland].spheres[sphereList][sphere].angle < -(float)Math.PI)
                                    myIslands[currentIsland].spheres[sphereList][sphere].angle = (float)Math.PI;
                            }

                            if (ks.IsKeyDown(Keys.Y) && preks.IsKeyUp(Keys.Y))
                            {
                                myIslands[currentIsland].spheres[sphereList][sphere].angle += 0.01f;

                                if (myIslands[currentIsland].spheres[sphereList][sphere].angle > (float)Math.PI)
                                    myIslands[currentIsland].spheres[sphereList][sphere].angle = -(float)Math.PI;
                            }

                            if (ks.IsKeyDown(Keys.H) && preks.IsKeyUp(Keys.H))
                            {
                                myIslands[currentIsland].spheres[sphereList][sphere].angle -= 0.01f;

                                if (myIslands[currentIsland].spheres[sphereList][sphere].angle < -(float)Math.PI)
                                    myIslands[currentIsland].spheres[sphereList][sphere].angle = (float)Math.PI;
                            }

                            //choose distance
                            if (ks.IsKeyDown(Keys.U))
                                myIslands[currentIsland].spheres[sphereList][sphere].distance += 0.1f;

                            if (ks.IsKeyDown(Keys.J))
                            {
                                myIslands[currentIsland].spheres[sphereList][sphere].distance -= 0.1f;
                                if (myIslands[currentIsland].spheres[sphereList][sphere].distance < 0)
                                    myIslands[currentIsland].spheres[sphereList][sphere].distance = 0;
                            }

                            if (ks.IsKeyDown(Keys.I) && preks.IsKeyUp(Keys.I))
                                myIslands[currentIsland].spheres[sphereList][sphere].distance += 0.1f;

                            if (ks.IsKeyDown(Keys.K) && preks.IsKeyUp(Keys.K))
                            {
                                myIslands[currentIsland].spheres[sphereList][sphere].distance -= 0.1f;

                                if (myIslands[currentIsland].spheres[sphereList][sphere].distance < 0)
                                    myIslands[currentIsland].spheres[sphereList][sphere].distance = 0;
                            }

                            // Called every frame the island spheres page is open, after the edits
                            // above.
                            myIslands[currentIsland].UpdateSpheres(); 
                        }


                        //USER DEFINED SHOOTS

                        if (currentOption == EditOption.shoots)
                        {
                            // Island mounts live on the island's type, not on the instance, so
                            // these edits change the type directly and SaveAll needs no swap for
                            // them.
                            if (ks.IsKeyDown(Keys.Q) && preks.IsKeyUp(Keys.Q))
                            {
                                sphere++;
                                if (sphere == myIslands[currentIsland].type.shoots.Count)
                                    sphere = 0;
                            }

                            if (ks.IsKeyDown(Keys.A) && preks.IsKeyUp(Keys.A))
                            {
                                sphere--;
                                if (sphere < 0)
                                    sphere = myIslands[currentIsland].type.shoots.Count - 1;
                            }

                            if (ks.IsKeyDown(Keys.Z) && preks.IsKeyUp(Keys.Z))
                            {
                                myIslands[currentIsland].type.shoots.Add(new ShootingPosition(0, 0, 0, 0, 0, GType.m249));
                                sphere = myIslands[currentIsland].type.shoots.Count - 1;
                                myIslands[currentIsland].type.shoots[sphere].gunType = objectStore.GetGunType(GType.m249);
                            }


                            if (ks.IsKeyDown(Keys.X) && preks.IsKeyUp(Keys.X))
                            {
                                // Removes the selected mount. The selection wraps to 0 when the
                                // removed mount was the last one.
                                myIslands[currentIsland].type.shoots.RemoveAt(sphere);
                                if (sphere == myIslands[currentIsland].type.shoots.Count)
                                    sphere = 0;
                            }

                            if (ks.IsKeyDown(Keys.W) && preks.IsKeyUp(Keys.W))
                            {
                                myIslands[currentIsland].type.shoots[sphere].height += 0.1f;
                            }

                            if (ks.IsKeyDown(Keys.S) && preks.IsKeyUp(Keys.S))
                            {
                                myIslands[currentIsland].type.shoots[sphere].height -= 0.1f;
                            }

                            // Left and right limits step by 0.05 per press and are not clamped on
                            // islands.
                            if (ks.IsKeyDown(Keys.E) && preks.IsKeyUp(Keys.E))
                            {
                                myIslands[currentIsland].type.shoots[sphere].left += 0.05f;
                            }

                            if (ks.IsKeyDown(Keys.D) && preks.IsKeyUp(Keys.D))
                            {
                                myIslands[currentIsland].type.shoots[sphere].left -= 0.05f;
                            }

                            if (ks.IsKeyDown(Keys.R) && preks.IsKeyUp(Keys.R))
                            {
                                myIslands[currentIsland].type.shoots[sphere].right += 0.05f;
                            }

                            if (ks.IsKeyDown(Keys.F) && preks.IsKeyUp(Keys.F))
                            {
                                myIslands[currentIsland].type.shoots[sphere].right -= 0.05f;
                            }

                            //choose angle
                            if (ks.IsKeyDown(Keys.T))
                            {
                                // Mount angle steps by 0.01 and wraps at plus or minus pi. T and G
                                // act while held, and Y and H act per press.
                                myIslands[currentIsland].type.shoots[sphere].angle += 0.01f;

                                if (myIslands[currentIsland].type.shoots[sphere].angle > (float)Math.PI)
                                    myIslands[currentIsland].type.shoots[sphere].angle = -(float)Math.PI;
                            }

                            if (ks.IsKeyDown(Keys.G))
                            {
                                myIslands[currentIsland].type.shoots[sphere].angle -= 0.01f;

                                if (myIslands[currentIsland].type.shoots[sphere].angle < -(float)Math.PI)
                                    myIslands[currentIsland].type.shoots[sphere].angle = (float)Math.PI;
                            }

                            if (ks.IsKeyDown(Keys.Y) && preks.IsKeyUp(Keys.Y))
                            {
                                myIslands[currentIsland].type.shoots[sphere].angle += 0.01f;

                                if (myIslands[currentIsland].type.shoots[sphere].angle > (float)Math.PI)
                                    myIslands[currentIsland].type.shoots[sphere].angle = -(float)Math.PI;
                            }

                            if (ks.IsKeyDown(Keys.H) && preks.IsKeyUp(Keys.H))
                            {
                                myIslands[currentIsland].type.shoots[sphere].angle -= 0.01f;

                                if (myIslands[currentIsland].type.shoots[sphere].angle < -(float)Math.PI)
                                    myIslands[currentIsland].type.shoots[sphere].angle = (float)Math.PI;
                            }

                            //choose distance
                            if (ks.IsKeyDown(Keys.U))
                                myIslands[currentIsland].type.shoots[sphere].distance += 0.1f;

                            // Mount distance is floored at 0 when lowered.
                            if (ks.IsKeyDown(Keys.J))
                            {
                                myIslands[currentIsland].type.shoots[sphere].distance -= 0.1f;
                                if (myIslands[currentIsland].type.shoots[sphere].distance < 0)
                                    myIslands[currentIsland].type.shoots[sphere].distance = 0;
                            }

                            if (ks.IsKeyDown(Keys.I) && preks.IsKeyUp(Keys.I))
                                myIslands[currentIsland].type.shoots[sphere].distance += 0.1f;

                            if (ks.IsKeyDown(Keys.K) && preks.IsKeyUp(Keys.K))
                            {
                                myIslands[currentIsland].type.shoots[sphere].distance -= 0.1f;

                                if (myIslands[currentIsland].type.shoots[sphere].distance < 0)
                                    myIslands[currentIsland].type.shoots[sphere].distance = 0;
                            }

                            // The mount positions are recomputed from the island's position and
                            // direction every frame this page is open, so the drawing follows the
                            // edits.
                            myIslands[currentIsland].type.UpdateShoots(myIslands[currentIsland].position, myIslands[currentIsland].direction);
                        }




                }//end island menu

            }//end edit state

            // Stored after every handler has run, so all the press tests in this call compared
            // against the previous frame.
            preks = ks;

        }//end update state


        /// <summary>
        /// Clears rotation, gives the previously bound vessel back its original draw flag, then
        /// looks up the vessel whose vesselID equals userChangedToVessel and binds to it, resetting
        /// the selections.
        /// </summary>
        public void ResetAll()
        {
            //reseting vessel which was changed last time
            rotation = Vector3.Zero;
            // Restoring the flag before rebinding keeps a vessel that is left in edit mode from
            // keeping a cleared modelDraw.
            if (currentVessel != -1)
            {
                vessels[currentVessel].type.modelDraw = modelDrawOriginal;
            }

            // Linear scan. If several vessels share the ID, the last match wins. If none matches,
            // currentVessel, the selections and modelDrawOriginal keep their old values.
            for (int i = 0; i < vessels.Count; i++)
            {
                if (vessels[i].vesselID == userChangedToVessel)
                {
                    // Records the flag now, before entering edit mode can clear it.
                    modelDrawOriginal = vessels[i].type.modelDraw;
                    currentVessel = i;
                    sphereList = 0;
                    sphere = 0;
                }
            }//end reseting vessels 
        }


        /// <summary>
        /// Writes the currently selected item through the object store. For a vessel, the
        /// instance's sphere and mount lists are placed on the type only for the duration of the
        /// serialize call.
        /// </summary>
        public void SaveAll()
        {
            //saving current item in the editor
            List<List<Sphere>> spheresMy;

            if (currentItem == EditItem.vessels)
            {
                // The original draw flag is put back first, so the serialized type carries it and
                // not the cleared edit-mode value.
                vessels[currentVessel].type.modelDraw = modelDrawOriginal;

                // Swap pattern: the type's lists are kept in locals, the vessel's edited lists are
                // assigned to the type, the type is serialized, and the locals are assigned back.
                // Afterwards the type refers to its previous lists again, while the vessel keeps
                // the edited ones.
                spheresMy = vessels[currentVessel].type.spheres;
                vessels[currentVessel].type.spheres = vessels[currentVessel].spheres;
                List<ShootingPosition> shootsMy = vessels[currentVessel].type.shoots;
                vessels[currentVessel].type.shoots = vessels[currentVessel].shoots;
                objectStore.SerializeVesselType(vessels[currentVessel].type);
                vessels[currentVessel].type.spheres = spheresMy;
                vessels[currentVessel].type.shoots = shootsMy;
            }

            // For an island only the spheres are swapped, because its mounts already live on the
            // type and are serialized as edited.
            if (currentItem == EditItem.islands)
            {
                spheresMy = myIslands[currentIsland].type.spheres;
                myIslands[currentIsland].type.spheres = myIslands[currentIsland].spheres;
                objectStore.SerializeIslandType(myIslands[currentIsland].type);
                myIslands[currentIsland].type.spheres = spheresMy;
            }
        }



        /// <summary>
        /// In edit mode with vessels selected, only the editor's view of the bound vessel is drawn.
        /// With islands selected, the island view is drawn in both modes. The text overlay is drawn
        /// last in this pass.
        /// </summary>
        public override void DrawVessels(int userIndex, Matrix transformMatrix)
        {
            if (currentItem == EditItem.vessels)
            {
                if (currentState == EditStates.edit)
                    DrawUsersVessel();
                else
                    base.DrawVessels(userIndex, transformMatrix);
            }

            if (currentItem == EditItem.islands)
                DrawUsersIsland();

            DrawText();
            
        }

        /// <summary>
        /// Reflection is drawn only in play mode with vessels selected, so the edit views do not
        /// show stray reflections.
        /// </summary>
        public override void DrawVesselsReflection(int userIndex, Matrix transformMatrix)
        {
            if (currentState != EditStates.edit && currentItem == EditItem.vessels)
                base.DrawVesselsReflection(userIndex, transformMatrix);
        }

        /// <summary>
        /// Refraction with clipping follows the same rule as the reflection pass.
        /// </summary>
        public override void DrawVesselsRefractionWithClip(int userIndex)
        {
            if (currentState != EditStates.edit && currentItem == EditItem.vessels)
                base.DrawVesselsRefractionWithClip(userIndex);
            
        }


        /// <summary>
        /// Refraction without clipping follows the same rule as the reflection pass.
        /// </summary>
        public override void DrawVesselsRefractionWithNoClip(int userIndex)
        {
            if (currentState != EditStates.edit && currentItem == EditItem.vessels)
                base.DrawVesselsRefractionWithNoClip(userIndex);
        }


        /// <summary>
        /// Draws the current island according to the page: its model on the display page, gun
        /// previews on the shoots page, and spheres and mount markers on every page.
        /// </summary>
        public void DrawUsersIsland()
        {
           //draw model

           if (currentOption == EditOption.displayProperties)
           {
               // The island model is drawn with the editor rotation and an identity extra
               // transform.
               DrawIslandModel(myIslands[currentIsland].type.model, myIslands[currentIsland].type.modelScale,
                   myIslands[currentIsland].position, myIslands[currentIsland].type.waterY, myIslands[currentIsland].direction,
                    Matrix.Identity, rotation);
           }

           // Draws testGun three times at the selected mount. The first is at the mount's current
           // direction and height above waterY. The other two show the left and right limits at a
           // fixed height of 15 plus the gun height. Side -1 leaves the guns untinted.
           if (currentOption == EditOption.shoots)
           {
               int sh = sphere;

               DrawModelRot(testGun.model, testGun.modelScale,
                  myIslands[currentIsland].type.shoots[sh].spherePosition,
                  myIslands[currentIsland].type.waterY + myIslands[currentIsland].type.shoots[sh].height + testGun.gunHeight,
                  myIslands[currentIsland].direction + myIslands[currentIsland].type.shoots[sh].currentDirection, 0, 0, 0, -1, Vector3.Zero);

               DrawModelRot(testGun.model, testGun.modelScale,
                  myIslands[currentIsland].type.shoots[sh].spherePosition,
                  15 + testGun.gunHeight,
                  myIslands[currentIsland].direction + myIslands[currentIsland].type.shoots[sh].left, 0, 0, 0, -1, Vector3.Zero);

               DrawModelRot(testGun.model, testGun.modelScale,
                  myIslands[currentIsland].type.shoots[sh].spherePosition,
                  15 + testGun.gunHeight,
                  myIslands[currentIsland].direction + myIslands[currentIsland].type.shoots[sh].right, 0, 0, 0, -1, Vector3.Zero);
           }


           //draw spheres
           if (currentOption == EditOption.spheres)
           {
               // On the spheres page, every mount marker is purple and only the selected list is
               // drawn, with the selected sphere in red and the others in black.
               for (int j = 0; j < myIslands[currentIsland].type.shoots.Count; j++)
               {
                   sphereRenderer.DrawShoot(myIslands[currentIsland].type.shoots[j], Color.Purple);
               }

               for (int j = 0; j < myIslands[currentIsland].spheres[sphereList].Count; j++)
               {
                   if (j == sphere)
                       sphereRenderer.Draw(myIslands[currentIsland].spheres[sphereList][j], Color.Red);
                   else
                       sphereRenderer.Draw(myIslands[currentIsland].spheres[sphereList][j], Color.Black);
               }

           }
           else
           {
               // On other pages, every sphere of every list is purple. The shoots page highlights
               // the selected mount in red, and other pages draw all mounts in brown.
               for (int i = 0; i < myIslands[currentIsland].spheres.Count; i++)
               {
                   for (int j = 0; j < myIslands[currentIsland].spheres[i].Count; j++)
                   {
                       sphereRenderer.Draw(myIslands[currentIsland].spheres[i][j], Color.Purple);
                   }
               }

               if (currentOption == EditOption.shoots) //user shoots
               {
                   for (int j = 0; j < myIslands[currentIsland].type.shoots.Count; j++)
                   {
                       if (j == sphere)
                           sphereRenderer.DrawShoot(myIslands[currentIsland].type.shoots[j], Color.Red);
                       else
                          sphereRenderer.DrawShoot(myIslands[currentIsland].type.shoots[j], Color.Black);
                   }
               }
               else //shoots
               {
                   for (int j = 0; j < myIslands[currentIsland].type.shoots.Count; j++)
                   {
                       sphereRenderer.DrawShoot(myIslands[currentIsland].type.shoots[j], Color.Brown);
                   }
               }
           }



        }


        /// <summary>
        /// Draws the bound vessel in edit mode: boards, spheres, the hull when its original flag
        /// was on, guns according to the page, and the big crate if one is present. Nothing is
        /// drawn when no vessel is bound.
        /// </summary>
        public void DrawUsersVessel()
        {
            //draw model
            int myVessel = currentVessel;
            if (myVessel != -1)
            {
                // Passes the editor rotation only to the hull draw. Guns and the crate use
                // Vector3.Zero.
                Vector3 rot = rotation;


                // Board spheres are always drawn in black, on every page.
                for (int j = 0; j < vessels[myVessel].boards.Count; j++)
                {
                    sphereRenderer.Draw(vessels[myVessel].boards[j], Color.Black);
                }

                // Outside the spheres page, all lists are drawn in purple. On that page only the
                // selected list is drawn, with the selected sphere in red.
                if (currentOption != EditOption.spheres)
                {
                    for (int i = 0; i < vessels[myVessel].spheres.Count; i++)
                    {
                        for (int j = 0; j < vessels[myVessel].spheres[i].Count; j++)
                        {
                            sphereRenderer.Draw(vessels[myVessel].spheres[i][j], Color.Purple);
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < vessels[myVessel].spheres[sphereList].Count; j++)
                    {
                        if (j == sphere)
                        {
                            sphereRenderer.Draw(vessels[myVessel].spheres[sphereList][j], Color.Red);
                        }
                        else
                        {
                            sphereRenderer.Draw(vessels[myVessel].spheres[sphereList][j], Color.Black);
                        }
                    }
                        
                }

               


                // The hull height adds the instance's waterdY to the type's waterY. This matches
                // the guns, which are drawn relative to the same sum.
                if (modelDrawOriginal)
                    DrawModelRot(vessels[myVessel].type.model, vessels[myVessel].type.modelScale,
                    vessels[myVessel].position, vessels[myVessel].type.waterY + vessels[myVessel].waterdY,
                    vessels[myVessel].direction, vessels[myVessel].side, vessels[myVessel].faction, vessels[myVessel].captainHealth,
                    vessels[myVessel].type.initialCaptainHealth, rot);



                //testing shoots
                if (currentOption == EditOption.shoots)
                {
                    // On the shoots page, the selected mount's own gun is drawn three times, 5
                    // units above its normal height: at its current direction and at its left and
                    // right limits.
                    int sh = sphere;
                    

                    DrawModelRot(vessels[myVessel].shoots[sh].gunType.model, vessels[myVessel].shoots[sh].gunType.modelScale,
                        vessels[myVessel].shoots[sh].spherePosition,
                        vessels[myVessel].type.waterY + vessels[myVessel].waterdY +
                        vessels[myVessel].shoots[sh].height + vessels[myVessel].shoots[sh].gunType.gunHeight + 5,
                        vessels[myVessel].direction + vessels[myVessel].shoots[sh].currentDirection,
                        vessels[myVessel].side, vessels[myVessel].faction, vessels[myVessel].captainHealth,
                        vessels[myVessel].type.initialCaptainHealth, Vector3.Zero);

                    DrawModelRot(vessels[myVessel].shoots[sh].gunType.model, vessels[myVessel].shoots[sh].gunType.modelScale,
                        vessels[myVessel].shoots[sh].spherePosition,
                        vessels[myVessel].type.waterY + vessels[myVessel].waterdY +
                        vessels[myVessel].shoots[sh].height + vessels[myVessel].shoots[sh].gunType.gunHeight + 5,
                        vessels[myVessel].direction + vessels[myVessel].shoots[sh].left,
                        vessels[myVessel].side, vessels[myVessel].faction, vessels[myVessel].captainHealth,
                        vessels[myVessel].type.initialCaptainHealth, Vector3.Zero);

                    DrawModelRot(vessels[myVessel].shoots[sh].gunType.model, vessels[myVessel].shoots[sh].gunType.modelScale,
                        vessels[myVessel].shoots[sh].spherePosition,
                        vessels[myVessel].type.waterY + vessels[myVessel].waterdY +
                        vessels[myVessel].shoots[sh].height + vessels[myVessel].shoots[sh].gunType.gunHeight + 5,
                        vessels[myVessel].direction + vessels[myVessel].shoots[sh].right,
                        vessels[myVessel].side, vessels[myVessel].faction, vessels[myVessel].captainHealth,
                        vessels[myVessel].type.initialCaptainHealth, Vector3.Zero);
                }

                else
                {
                    if (currentOption == EditOption.spheres)
                    {
                        // On the spheres page, only the guns linked by the selected sphere's
                        // shoot1 and shoot2 are drawn, and a link of -1 is skipped.
                        int sh = vessels[myVessel].spheres[sphereList][sphere].shoot1;
                        if (sh != -1)
                        {
                            DrawModelRot(vessels[myVessel].shoots[sh].gunType.model, vessels[myVessel].shoots[sh].gunType.modelScale,
                            vessels[myVessel].shoots[sh].spherePosition,
                            vessels[myVessel].type.waterY + vessels[myVessel].waterdY +
                            vessels[myVessel].shoots[sh].height + vessels[myVessel].shoots[sh].gunType.gunHeight + 5,
                            vessels[myVessel].direction + vessels[myVessel].shoots[sh].currentDirection,
                            vessels[myVessel].side, vessels[myVessel].faction, vessels[myVessel].captainHealth,
                            vessels[myVessel].type.initialCaptainHealth, Vector3.Zero);
                        }

                        sh = vessels[myVessel].spheres[sphereList][sphere].shoot2;
                        if (sh != -1)
                        {
                            DrawModelRot(vessels[myVessel].shoots[sh].gunType.model, vessels[myVessel].shoots[sh].gunType.modelScale,
                            vessels[myVessel].shoots[sh].spherePosition,
                            vessels[myVessel].type.waterY + vessels[myVessel].waterdY +
                            vessels[myVessel].shoots[sh].height + vessels[myVessel].shoots[sh].gunType.gunHeight + 5,
                            vessels[myVessel].direction + vessels[myVessel].shoots[sh].currentDirection,
                            vessels[myVessel].side, vessels[myVessel].faction, vessels[myVessel].captainHealth,
                            vessels[myVessel].type.initialCaptainHealth, Vector3.Zero);
                        }
                    }
                    else
                    {
                        // On other pages, every mount with health above 0 is drawn at its normal
                        // height, without the +5 lift, at its current direction.
                        for (int i = 0; i < vessels[myVessel].shoots.Count; i++)
                        {
                            if (vessels[myVessel].shoots[i].health > 0)
                                DrawModelRot(vessels[myVessel].shoots[i].gunType.model, vessels[myVessel].shoots[i].gunType.modelScale,
                                    vessels[myVessel].shoots[i].spherePosition,
                                    vessels[myVessel].type.waterY + vessels[myVessel].waterdY + vessels[myVessel].shoots[i].height +
                                    vessels[myVessel].shoots[i].gunType.gunHeight,
                                    vessels[myVessel].direction + vessels[myVessel].shoots[i].currentDirection,
                                    vessels[myVessel].side, vessels[myVessel].faction, vessels[myVessel].captainHealth,
                                    vessels[myVessel].type.initialCaptainHealth, Vector3.Zero);
                        }
                    }
                }

                // The crate sits at wakeDistance1 along the vessel's heading, at half scale and at
                // the height of the first mount. Side and faction -1 leave it untinted.
                if (vessels[myVessel].bigCratePresent)
                    DrawModelRot(crateBigMoney.model, crateBigMoney.modelScale*0.5f, MyMath.CalcPos(
                    vessels[myVessel].position, vessels[myVessel].direction, vessels[myVessel].type.wakeDistance1),
                    vessels[myVessel].type.waterY + vessels[myVessel].waterdY + vessels[myVessel].shoots[0].height,
                    vessels[myVessel].direction, -1, -1, 0, 0, Vector3.Zero);
                
            }
        }//end DrawUsersVessel()




        /// <summary>
        /// Sets the colour, lighting and world matrices on every effect of each mesh, then draws
        /// the mesh. The effects must expose the named x parameters.
        /// </summary>
        private void DrawModelRot(Model model, float scale, Vector2 position,
            float height, float direction, int side, int faction, float captainHealth, float initialCaptainHealth, Vector3 Rot)
        {

            // Ambient is 1 when GetDayOrNight returns true and 0 otherwise.
            float ambient = 0;
            if (water.GetDayOrNight())
                ambient = 1;
          
                foreach (ModelMesh mesh in model.Meshes)
                {
                    foreach (Effect currentEffect in mesh.Effects)
                    {
                        // Map coordinates are swapped into world space: map Y becomes world X,
                        // height becomes world Y, and map X becomes world Z. For example, position
                        // (10, 20) at height 3 gives the translation (20, 3, 10).
                        Matrix worldMatrix = Matrix.CreateTranslation(position.Y, height  , position.X);

                        //applying color from 'sides'
                        if ((captainHealth <= 0 && initialCaptainHealth > 0)
                            || (side == -1))
                        {
                            //captain dead or no side
                            currentEffect.Parameters["xTargetColor"].SetValue(new Vector4(1, 1, 1, 1));
                        }
                        else
                        {
                            // Reached only when side is not -1 and either the captain is alive or
                            // the type starts with captain health 0 or less. The colour comes from
                            // the faction inside the given side.
                            currentEffect.Parameters["xTargetColor"].SetValue(sides[side].factions[faction].color);
                        }


                        currentEffect.Parameters["xAmbient"].SetValue(ambient);
                        currentEffect.Parameters["xLightDirection"].SetValue(water.GetSunDirection());
                        currentEffect.Parameters["xLightColor"].SetValue(lightColor);
                        // The configured blend factor applies unless side is -1, where it is set
                        // to 0, so untinted models get no faction colour.
                        currentEffect.Parameters["xBlendFactor"].SetValue(Config.SideBlendFactor);
                        if (side == -1)
                        {
                            currentEffect.Parameters["xBlendFactor"].SetValue(0);
                        }

                        // Matrices apply left to right: first the editor rotation in quarter
                        // turns, then the yaw by direction, then scale, then translation. For
                        // example, Rot (1, 0, 0) pitches the model 90 degrees before it is turned
                        // to its heading.
                        Matrix world = Matrix.CreateFromYawPitchRoll(Rot.Y * MathHelper.PiOver2, Rot.X * MathHelper.PiOver2, Rot.Z * MathHelper.PiOver2) * Matrix.CreateRotationY(direction)
                        * Matrix.CreateScale(scale) * worldMatrix;
                        currentEffect.Parameters["xWorld"].SetValue(world);
                        // The view and projection come from the camera at draw time.
                        currentEffect.Parameters["xWorldViewProjection"].SetValue(world * camera.GetView() * camera.GetProjection());
                        
                    }
                    mesh.Draw();
                }
        }


        /// <summary>
        /// Works like DrawModelRot but without faction colour: the blend factor is always 0, and an
        /// extra transform is multiplied after the translation. DrawUsersIsland passes Identity for
        /// it.
        /// </summary>
        private void DrawIslandModel(Model model, float scale, Vector2 position, float height, float direction, Matrix transform,
             Vector3 Rot)
        {

            float ambient = 0;
            if (water.GetDayOrNight())
                ambient = 1;
          
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect currentEffect in mesh.Effects)
                {
                    // Uses the same axis swap as DrawModelRot: map Y becomes world X and map X
                    // becomes world Z.
                    Matrix worldMatrix = Matrix.CreateTranslation(position.Y, height, position.X);

                    currentEffect.Parameters["xAmbient"].SetValue(ambient);
                    currentEffect.Parameters["xLightDirection"].SetValue(water.GetSunDirection());
                    currentEffect.Parameters["xLightColor"].SetValue(lightColor);
                    currentEffect.Parameters["xBlendFactor"].SetValue(0);


                    // Rotation, heading, scale and translation, then the extra transform last.
                    Matrix world = Matrix.CreateFromYawPitchRoll(Rot.Y * MathHelper.PiOver2, Rot.X * MathHelper.PiOver2, Rot.Z * MathHelper.PiOver2) * Matrix.CreateRotationY(direction)
                    * Matrix.CreateScale(scale) * worldMatrix * transform;
                    currentEffect.Parameters["xWorld"].SetValue(world);
                    currentEffect.Parameters["xWorldViewProjection"].SetValue(world * camera.GetView() * camera.GetProjection());
                    
                }
                mesh.Draw();
            }
        }


        /// <summary>
        /// Draws the key legend for the current mode, item and page at fixed screen positions, 20
        /// pixels apart vertically.
        /// </summary>
        private void DrawText()
        {
            // Saving the states that the batch changes and setting them back after it keeps the
            // 3D device state in place for rendering after the text.
            BlendState oldBlendState = GraphicsDevice.BlendState;
            DepthStencilState oldDepthStencilState = GraphicsDevice.DepthStencilState;
            RasterizerState oldRasterizerState = GraphicsDevice.RasterizerState;
            SamplerState oldSamplerState = GraphicsDevice.SamplerStates[0];
            // Deferred sorting with non-premultiplied alpha for the yellow text.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            // The mode line is always shown, even in play mode, so the user can see how to enter
            // edit mode.
            spriteBatch.DrawString(font, "editor mode:" + currentState.ToString() + "; 3 - change",
            new Vector2(40, 40), Color.Yellow);
            
            // Everything below describes edit mode only.
            if (currentState == EditStates.edit)
            {
                if (currentItem == EditItem.vessels)
                    spriteBatch.DrawString(font, "item: " + currentItem.ToString() + "; 8 - 9",
                        new Vector2(40, 60), Color.Yellow);

                if (currentItem == EditItem.islands)
                    spriteBatch.DrawString(font, "item: " + currentItem.ToString() + "; 8 - 9; enter chg island",
                        new Vector2(40, 60), Color.Yellow);

                spriteBatch.DrawString(font, "option: " + currentOption.ToString() + "; 5 - 6",
                    new Vector2(40, 80), Color.Yellow);

                if (currentOption == EditOption.save)
                {
                    spriteBatch.DrawString(font, "save : q",
                    new Vector2(40, 100), Color.Yellow);

                    spriteBatch.DrawString(font, "reset : a",
                    new Vector2(40, 120), Color.Yellow);
                }

                if (currentOption == EditOption.moveCamera)
                {
                    spriteBatch.DrawString(font, "look at : f-g-t-h",
                    new Vector2(40, 100), Color.Yellow);

                    spriteBatch.DrawString(font, "height: u - o",
                    new Vector2(40, 120), Color.Yellow);

                    spriteBatch.DrawString(font, "position: j-k-i-l",
                    new Vector2(40, 140), Color.Yellow);
                }

                
                // The vessel display page needs a bound vessel, because it reads the type's scale
                // and water height. Rotation is shown times 90, as degrees.
                if (currentItem == EditItem.vessels && currentVessel != -1)
                {
                    //DISPLAY PROPERTIES MENU
                    if (currentOption == EditOption.displayProperties)
                    {
                        spriteBatch.DrawString(font, "x:" + (rotation.X * 90).ToString()  + "; q - a",
                            new Vector2(40, 100), Color.Yellow);
                        spriteBatch.DrawString(font, "y:" + (rotation.Y * 90).ToString() + "; w - s",
                            new Vector2(40, 120), Color.Yellow);
                        spriteBatch.DrawString(font, "z:" + (rotation.Z * 90).ToString() + "; e - d",
                            new Vector2(40, 140), Color.Yellow);

                        spriteBatch.DrawString(font, "size:" + vessels[currentVessel].type.modelScale.ToString() + "; t - g / y - h",
                            new Vector2(40, 160), Color.Yellow);

                        spriteBatch.DrawString(font, "height:" + vessels[currentVessel].type.waterY.ToString() + "; u - j / i - k",
                            new Vector2(40, 180), Color.Yellow);

                    }//end if options - properties
                }

                //SPHERES MENU
                if (currentItem == EditItem.vessels)
                {
                    // The spheres legend reads the selected sphere's fields, so sphereList and
                    // sphere must be valid indexes whenever this page is open.
                    if (currentOption == EditOption.spheres)
                    {
                        spriteBatch.DrawString(font, "list:" + sphereList.ToString() + "; q - a; new z, del c",
                            new Vector2(40, 100), Color.Yellow);
                        spriteBatch.DrawString(font, "sphere:" + sphere.ToString() + "; w - s; new x, del v",
                            new Vector2(40, 120), Color.Yellow);
                        spriteBatch.DrawString(font, "size:" + vessels[currentVessel].spheres[sphereList][sphere].radius.ToString() + "; e - d /r - f",
                            new Vector2(40, 140), Color.Yellow);
                        spriteBatch.DrawString(font, "angle:" + vessels[currentVessel].spheres[sphereList][sphere].angle.ToString() + "; t - g /y - h",
                            new Vector2(40, 160), Color.Yellow);
                        spriteBatch.DrawString(font, "distance:" + vessels[currentVessel].spheres[sphereList][sphere].distance.ToString() + "; u - j /i - k",
                            new Vector2(40, 180), Color.Yellow);
                        spriteBatch.DrawString(font, "shoot1:" + vessels[currentVessel].spheres[sphereList][sphere].shoot1.ToString() + "; b",
                            new Vector2(40, 200), Color.Yellow);

                        spriteBatch.DrawString(font, "shoot2:" + vessels[currentVessel].spheres[sphereList][sphere].shoot2.ToString() + "; n",
                            new Vector2(40, 220), Color.Yellow);
                        spriteBatch.DrawString(font, "captain:" + vessels[currentVessel].spheres[sphereList][sphere].captian.ToString() + "; m",
                           new Vector2(40, 240), Color.Yellow);
                    }//end - if option spheres

                //SHOOTS MENU
                    if (currentOption == EditOption.shoots)
                    {
                        // The shoots legend reads the selected mount's fields, including the gun
                        // type enum name.
                        spriteBatch.DrawString(font, "shoot:" + sphere.ToString() + "; q - a; new z, del x",
                            new Vector2(40, 100), Color.Yellow);
                        spriteBatch.DrawString(font, "height:" + vessels[currentVessel].shoots[sphere].height.ToString() + "; w - s",
                            new Vector2(40, 120), Color.Yellow);
                        spriteBatch.DrawString(font, "angle:" + vessels[currentVessel].shoots[sphere].angle.ToString() + "; t - g /y - h",
                            new Vector2(40, 140), Color.Yellow);
                        spriteBatch.DrawString(font, "distance:" + vessels[currentVessel].shoots[sphere].distance.ToString() + "; u - j /i - k",
                            new Vector2(40, 160), Color.Yellow);
                        spriteBatch.DrawString(font, "left:" + vessels[currentVessel].shoots[sphere].left.ToString() + "; e - d",
                            new Vector2(40, 180), Color.Yellow);
                        spriteBatch.DrawString(font, "right:" + vessels[currentVessel].shoots[sphere].right.ToString() + "; r - f",
                            new Vector2(40, 200), Color.Yellow);

                        spriteBatch.DrawString(font, "gun type:" + vessels[currentVessel].shoots[sphere].gType.ToString() + "; m",
                            new Vector2(40, 220), Color.Yellow);
                        
                    }//end - if option shoots
                }

                //EDITING ISLANDS
                if (currentItem == EditItem.islands)
                {
                    //DISPLAY PROPERTIES MENU
                    if (currentOption == EditOption.displayProperties)
                    {
                        // The island display legend has the same layout as the vessel one, reading
                        // the current island's type.
                        spriteBatch.DrawString(font, "x:" + (rotation.X * 90).ToString() + "; q - a",
                            new Vector2(40, 100), Color.Yellow);
                        spriteBatch.DrawString(font, "y:" + (rotation.Y * 90).ToString() + "; w - s",
                            new Vector2(40, 120), Color.Yellow);
                        spriteBatch.DrawString(font, "z:" + (rotation.Z * 90).ToString() + "; e - d",
                            new Vector2(40, 140), Color.Yellow);

                        spriteBatch.DrawString(font, "size:" + myIslands[currentIsland].type.modelScale.ToString() + "; t - g / y - h",
                            new Vector2(40, 160), Color.Yellow);

                        spriteBatch.DrawString(font, "height:" + myIslands[currentIsland].type.waterY.ToString() + "; u - j / i - k",
                            new Vector2(40, 180), Color.Yellow);

                    }//end if options - properties


                    //SPHERES MENU
                    if (currentOption == EditOption.spheres)
                    {
                        // The island spheres legend shows size, angle and distance. There are no
                        // shoot or captain rows because the island page does not edit those
                        // fields.
                        spriteBatch.DrawString(font, "list:" + sphereList.ToString() + "; q - a; new z, del c",
                            new Vector2(40, 100), Color.Yellow);
                        spriteBatch.DrawString(font, "sphere:" + sphere.ToString() + "; w - s; new x, del v",
                            new Vector2(40, 120), Color.Yellow);
                        spriteBatch.DrawString(font, "size:" + myIslands[currentIsland].spheres[sphereList][sphere].radius.ToString() + "; e - d /r - f",
                            new Vector2(40, 140), Color.Yellow);
                        spriteBatch.DrawString(font, "angle:" + myIslands[currentIsland].spheres[sphereList][sphere].angle.ToString() + "; t - g /y - h",
                            new Vector2(40, 160), Color.Yellow);
                        spriteBatch.DrawString(font, "distance:" + myIslands[currentIsland].spheres[sphereList][sphere].distance.ToString() + "; u - j /i - k",
                            new Vector2(40, 180), Color.Yellow);


                    }//end - if option spheres

                      //USER SHOOTS MENU
                    if (currentOption == EditOption.shoots)
                    {
                        // The island shoots legend reads the mount from the island's type. It has
                        // no gun type row, because that key is only handled for vessels.
                        spriteBatch.DrawString(font, "shoot:" + sphere.ToString() + "; q - a; new z, del x",
                            new Vector2(40, 100), Color.Yellow);
                        spriteBatch.DrawString(font, "height:" + myIslands[currentIsland].type.shoots[sphere].height.ToString() + "; w - s",
                            new Vector2(40, 120), Color.Yellow);
                        spriteBatch.DrawString(font, "angle:" + myIslands[currentIsland].type.shoots[sphere].angle.ToString() + "; t - g /y - h",
                            new Vector2(40, 140), Color.Yellow);
                        spriteBatch.DrawString(font, "distance:" + myIslands[currentIsland].type.shoots[sphere].distance.ToString() + "; u - j /i - k",
                            new Vector2(40, 160), Color.Yellow);
                        spriteBatch.DrawString(font, "left:" + myIslands[currentIsland].type.shoots[sphere].left.ToString() + "; e - d",
                            new Vector2(40, 180), Color.Yellow);
                        spriteBatch.DrawString(font, "right:" + myIslands[currentIsland].type.shoots[sphere].right.ToString() + "; r - f",
                            new Vector2(40, 200), Color.Yellow);


                    }//end - if option shoots
                }

            }
            
            // Ends the batch, then restores the four saved device states.
            spriteBatch.End();
            GraphicsDevice.BlendState = oldBlendState;
            GraphicsDevice.DepthStencilState = oldDepthStencilState;
            GraphicsDevice.RasterizerState = oldRasterizerState;
            GraphicsDevice.SamplerStates[0] = oldSamplerState;
        }
    }

    /// <summary>
    /// The mode of the editor. Only edit and gamePlay are assigned in this class.
    /// </summary>
    public enum EditStates { edit, gamePlay, none };
    /// <summary>
    /// The order sets the cycle order for keys 5 and 6, and none serves as the wrap sentinel.
    /// </summary>
    public enum EditOption { displayProperties, spheres, shoots, save, moveCamera, none };
    /// <summary>
    /// The order sets the cycle order for keys 8 and 9, and none serves as the wrap sentinel.
    /// </summary>
    public enum EditItem { vessels, islands, none };
}
