/*
 * Declares the camera service, with per-user views. CameraType lists the whole screen and the half
 * and quarter splits a user's view can take. DisplayMap reads GetOnMapPosition for each user when
 * it draws the minimap.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
    public enum CameraType
    {
        whole, leftHalf, rightHalf, upperLeft, lowerLeft, upperRight, lowerRight
    }
    public interface ICameraInterface
    {
        Viewport GetViewport(int userIndex);
        Matrix GetProjection();
        Matrix GetView();
        Vector3 GetTruePosition(int userIndex);
        Vector3 GetTrueLookAt(int userIndex);
        Vector2 GetOnMapPosition(int userIndex);
        Boolean GetCameraMoved(int userIndex);
        void MoveUserCamera(int userIndex, Vector2 position);
        void ChangePosition(int userIndex);
        CameraType GetCameraType(int userIndex);
        CameraType GetCurrentCameraType();
        void MovePositionOffset(Vector3 Move);
    }
}
