using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
    /// <summary>
    /// One view of the world: the part of the back buffer it covers and a fixed-heading camera
    /// that looks down on a point of the water from behind and above. Map positions are (x, z):
    /// the map's Y runs along world X and the map's X along world Z, as the vessels are drawn.
    /// The camera faces world +X (the listener's Forward), so the map's X runs to the right of
    /// the screen and the map's Y away from the viewer.
    /// </summary>
    public class Camera
    {
        private const float fieldOfView = MathHelper.PiOver4;
        private const float nearPlane = 1f;
        private const float farPlane = 1000f;

        /// <summary>
        /// The camera distances ChangePosition steps through, as offsets of the eye from the
        /// look-at point. The steepness stays the same, so the view never reaches past the
        /// water grid (150 along world X, 225 along world Z) that follows the look-at point.
        /// </summary>
        private static readonly Vector3[] distances =
        {
            new Vector3(-30f, 60f, 0f),
            new Vector3(-40f, 80f, 0f),
            new Vector3(-20f, 40f, 0f)
        };
        private static readonly Vector3 menuOffset = new Vector3(-30f, 50f, 0f);

        private GraphicsDeviceManager gdm;
        private int distanceIndex;

        public bool active;
        public CameraType type;
        public Viewport viewport;
        public Matrix view;
        public Matrix projection;
        /// <summary>
        /// The look-at point on the map, (x, z).
        /// </summary>
        public Vector2 mapPosition2D;
        /// <summary>
        /// The look-at point in the world, on the water level.
        /// </summary>
        public Vector3 mapPosition3D;
        /// <summary>
        /// The eye in the world: mapPosition3D + positionOffset.
        /// </summary>
        public Vector3 truePosition;
        public Vector3 positionOffset;
        /// <summary>
        /// True while the look-at point has moved since the last MoveCamera call that did not
        /// move it; the water follows the camera on those frames.
        /// </summary>
        public bool cameraMoved;

        public Camera(GraphicsDeviceManager GDM)
        {
            gdm = GDM;
            active = false;
            distanceIndex = 0;
            positionOffset = distances[0];
            type = CameraType.whole;
            viewport = CalcViewport(type);
            SetCameraLocation(Vector2.Zero);
            CalcMatrices();
        }

        /// <summary>
        /// Picks this camera's part of the screen from its user index and the number of users
        /// sharing the screen: one takes the whole, two take halves (user 0 on the left), three
        /// or four take quarters in reading order.
        /// </summary>
        public void ChangeCameraType(int index, int noUsers)
        {
            if (noUsers <= 1)
                type = CameraType.whole;
            else if (noUsers == 2)
                type = index == 0 ? CameraType.leftHalf : CameraType.rightHalf;
            else
            {
                switch (index)
                {
                    case 0: type = CameraType.upperLeft; break;
                    case 1: type = CameraType.upperRight; break;
                    case 2: type = CameraType.lowerLeft; break;
                    default: type = CameraType.lowerRight; break;
                }
            }
            viewport = CalcViewport(type);
            CalcMatrices();
        }

        private Viewport CalcViewport(CameraType cameraType)
        {
            PresentationParameters pp = gdm.GraphicsDevice.PresentationParameters;
            int w = pp.BackBufferWidth;
            int h = pp.BackBufferHeight;
            int hw = w / 2;
            int hh = h / 2;
            switch (cameraType)
            {
                case CameraType.leftHalf: return new Viewport(0, 0, hw, h);
                case CameraType.rightHalf: return new Viewport(hw, 0, w - hw, h);
                case CameraType.upperLeft: return new Viewport(0, 0, hw, hh);
                case CameraType.upperRight: return new Viewport(hw, 0, w - hw, hh);
                case CameraType.lowerLeft: return new Viewport(0, hh, hw, h - hh);
                case CameraType.lowerRight: return new Viewport(hw, hh, w - hw, h - hh);
                default: return new Viewport(0, 0, w, h);
            }
        }

        /// <summary>
        /// Places the look-at point on a map position at once; the matrices follow on the next
        /// CalcMatrices.
        /// </summary>
        public void SetCameraLocation(Vector2 position)
        {
            mapPosition2D = position;
            mapPosition3D = new Vector3(position.Y, 0f, position.X);
            truePosition = mapPosition3D + positionOffset;
        }

        /// <summary>
        /// Follows a vessel: moves the look-at point to its map position and recomputes the view
        /// at once, so the water and the view agree within the frame.
        /// </summary>
        public void MoveCamera(Vector2 position)
        {
            if (position != mapPosition2D)
            {
                SetCameraLocation(position);
                CalcMatrices();
                cameraMoved = true;
            }
            else
                cameraMoved = false;
        }

        /// <summary>
        /// Steps to the next camera distance.
        /// </summary>
        public void ChangePosition()
        {
            distanceIndex = (distanceIndex + 1) % distances.Length;
            positionOffset = distances[distanceIndex];
        }

        public void CalcMatrices()
        {
            truePosition = mapPosition3D + positionOffset;
            view = Matrix.CreateLookAt(truePosition, mapPosition3D, Vector3.Up);
            projection = Matrix.CreatePerspectiveFieldOfView(fieldOfView, viewport.AspectRatio, nearPlane, farPlane);
        }

        /// <summary>
        /// The fixed full-screen camera over the menu's water, which WaterControl places at
        /// Config.MenuWaterPosition (X on world X, Y on world Z).
        /// </summary>
        public void SetMenuCamera()
        {
            type = CameraType.whole;
            viewport = CalcViewport(type);
            positionOffset = menuOffset;
            SetCameraLocation(new Vector2(Config.MenuWaterPosition.Y, Config.MenuWaterPosition.X));
            CalcMatrices();
            cameraMoved = true;
        }

        public void Update()
        {
            if (cameraMoved)
                CalcMatrices();
        }
    }
}
