/*
 * Keeps five cameras: indices 0 to 3 belong to local users and index 4 is an extra camera that
 * starts active and is updated every frame whatever the user state. The constructor registers the
 * component and the ICameraInterface service. Initialize then fetches the user and 2D-draw
 * services, and both must exist before the first Update. Each Update either relays out the user
 * cameras after a user change or updates the active ones. The projection and view getters read
 * currentCamIndex, which only the constructor sets here (to 0).
 */
using System;using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
    public class CameraControl : GameComponent, ICameraInterface
    {
        public List<Camera> userCams;
        Viewport defaultViewport;
        IUserInterface users;
        IDraw2DInterface draw2d;

        public int currentCamIndex;

        public CameraControl(Game game, GraphicsDeviceManager GDM) : base(game)
        {
            game.Components.Add(this);
            game.Services.AddService(typeof(ICameraInterface), this);

            GraphicsDeviceManager gdm = GDM;

            defaultViewport = gdm.GraphicsDevice.Viewport;
            userCams = new List<Camera>();

            // Each camera is built from the same device manager; camera 4 is the only one active
            // before any user is processed.
            for (int i = 0; i < 5; i++) userCams.Add(new Camera(gdm));
            userCams[4].active = true;

            currentCamIndex = 0;
        }

        public override void Initialize()
        {
            users = (IUserInterface)Game.Services.GetService(typeof(IUserInterface));
            draw2d = (IDraw2DInterface)Game.Services.GetService(typeof(IDraw2DInterface));
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            // On a frame with a user change the per-user cameras are reconfigured instead of
            // updated, so they skip their Update for that frame.
            if (users.GetUserChange())
                ProcessUserChange();
            else
            {
                for (int i = 0; i < 4; i++) if (userCams[i].active) userCams[i].Update();
            }
            userCams[4].Update();

            base.Update(gameTime);
        }

        void ProcessUserChange()
        {
            // The active-user count goes to every active camera, so each can lay itself out
            // against the total, such as user 1 of 2.
            int noUsers = users.GetNoActiveLocalUsers();
            for (int i = 0; i < 4; i++)
            {
                if (users.GetUserActiveStatus(i))
                {
                    userCams[i].active = true;
                    userCams[i].ChangeCameraType(i, noUsers);
                }
                else
                {
                    userCams[i].active = false;
                }
            }
            // The draw service receives the whole list, inactive cameras included, after every
            // camera's flag has been set.
            draw2d.UpdateUsersMap(userCams);
        }

        public void LoadMission(Mission myMission)
        {
            // Cameras are activated and laid out first, so the spawn placement below works on
            // their final configuration.
            ProcessUserChange();

            for (int i = 0; i < myMission.groups.Count; i++)
                if (myMission.groups[i].controlledByUserIndex != -1)
                {
                    userCams[myMission.groups[i].controlledByUserIndex].SetCameraLocation(myMission.groups[i].spawnCenter);
                    userCams[myMission.groups[i].controlledByUserIndex].cameraMoved = true;
                    // Update is called at once, after cameraMoved is set, so the camera is
                    // refreshed within this call instead of on the next frame.
                    userCams[myMission.groups[i].controlledByUserIndex].Update();
                }
        }

        public void MoveUserCamera(int userIndex, Vector2 position)
        {
            userCams[userIndex].MoveCamera(position);
        }


        //### INTERFACE
        public bool isActive(int userIndex) { return userCams[userIndex].active; }

        public Matrix GetProjection() { return userCams[currentCamIndex].projection; }
        public Matrix GetView() { return userCams[currentCamIndex].view; }
        public Vector3 GetTruePosition(int userIndex) { return userCams[userIndex].truePosition; }
        public Vector2 GetOnMapPosition(int userIndex) { return userCams[userIndex].mapPosition2D; }
        public Vector3 GetTrueLookAt(int userIndex) { return userCams[userIndex].mapPosition3D; }
        public bool GetCameraMoved(int userIndex) { return userCams[userIndex].cameraMoved; }
        public Viewport GetViewport(int userIndex)
        {
            // A negative index returns the device viewport captured in the constructor rather than
            // a user camera's viewport.
            return userIndex < 0 ? defaultViewport : userCams[userIndex].viewport;
        }
        public void ChangePosition(int userIndex)
        {
            userCams[userIndex].ChangePosition();
            userCams[userIndex].cameraMoved = true;
        }
        public CameraType GetCameraType(int userIndex) { return userCams[userIndex].type; }
        public CameraType GetCurrentCameraType() { return userCams[currentCamIndex].type; }

        /// <summary>
        /// Always acts on camera 0 alone and recomputes its matrices straight away instead of
        /// waiting for Update.
        /// </summary>
        public void MovePositionOffset(Vector3 Move)
        {
            userCams[0].positionOffset += Move;
            userCams[0].CalcMatrices();
        }

        public void ConfigMenuCamera()
        {
            userCams[4].SetMenuCamera();
        }
    }
}
