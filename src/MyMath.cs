/*
 * Static float helpers for clamping to one bound, taking a vector's angle, wrapping an angle into
 * the range of -pi to pi, and offsetting a position along an angle.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace adrift
{
    class MyMath
    {
        public static float ClampMin(float value, float min)
        {
            return value < min ? min : value;
        }

        public static float ClampMax(float value, float max)
        {
            return value > max ? max : value;
        }

        public static float VectorAngle(float X, float Y)
        {
            // Atan2 takes Y first, so X 0 and Y 1 give pi/2.
            return (float)Math.Atan2(Y, X);
        }

        public static float VectorAngle(Vector2 vector)
        {
            return (float)Math.Atan2(vector.Y, vector.X);
        }

        public static float WrapAngle(float angle)
        {
            // Only one turn of 2*pi is added or removed, so inputs within 3*pi of zero land in
            // range; e.g. 4 becomes about -2.28.
            if (angle > MathHelper.Pi)
            {
                angle -= MathHelper.TwoPi;
            }
            else if (angle < -MathHelper.Pi)
            {
                angle += MathHelper.TwoPi;
            }
            return angle;
        }

        public static Vector2 CalcPos(Vector2 Pos, float baseAngle, float Distance)
        {
            // Subtracting pi points the offset opposite baseAngle, so angle 0 and distance 10 from
            // the origin give (-10, 0).
            return new Vector2(Pos.X + (float)Math.Cos(baseAngle - MathHelper.Pi) * Distance,
            Pos.Y + (float)Math.Sin(baseAngle - MathHelper.Pi) * Distance);
        }

    }

}
