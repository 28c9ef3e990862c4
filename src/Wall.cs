/*
 * Represents straight boundary walls as rows of buoy positions spaced buoyDistance apart, running
 * from position along direction. Each subclass constructor sets its direction and then calls
 * CreatePosition. For an object with a radius, IsClose tests whether it is within the wall's span
 * and near its line. IsBehind and GetDistance measure how far it reaches across the line,
 * GetImpact returns a fixed axis vector, and FindCloseSphere picks the nearest buoy index.
 */
using Microsoft.Xna.Framework;

namespace adrift
{
    internal abstract class Wall
    {
        protected const float sphereRadius = 2.8f;
        protected const float buoyDistance = 60f;

        public Vector2 position;
        public float length;
        public Vector2 direction;
        public PositionHeight[] positions;
        public int noPositions;
        public int modLast;

        public abstract int FindCloseSphere(Vector2 pos);
        public abstract bool IsClose(Vector2 objectPosition, float radius);
        public abstract float IsBehind(Vector2 objectPosition, float radius);
        public abstract Vector2 GetImpact();
        public abstract float GetDistance(Vector2 objectPosition, float radius);

        public Wall(Vector2 Start, float Length)
        {
            direction = Vector2.UnitX;

            length = Length;
            position = Start;
            // modLast lowers the upper bound in FindCloseSphere to noPositions - 1 - modLast.
            modLast = 1;
        }

        public void RecreateWall(Vector2 Start, float Length)
        {
            // Exact float comparison; an unchanged wall keeps its existing positions array.
            if (length == Length && position == Start) return;

            length = Length;
            position = Start;

            CreatePosition();
        }

        protected void CreatePosition()
        {
            // One buoy per full spacing plus the start: length 300 gives 6 buoys at offsets 0 to
            // 300, while length 100 gives 2, at 0 and 60.
            noPositions = (int)(length / buoyDistance) + 1;

            positions = new PositionHeight[noPositions];

            for (int i = 0; i < noPositions; i++)
                positions[i] = new PositionHeight(position + i * direction * buoyDistance, 0f);
        }
    }

    internal class LeftWall : Wall
    {
        public LeftWall(Vector2 Start, float Length)
            : base(Start, Length)
        {
            direction = Vector2.UnitY;
            CreatePosition();
        }

        public override int FindCloseSphere(Vector2 pos)
        {
            // Adding half a spacing before dividing rounds to the nearest buoy, and the clamp runs
            // before truncation: an offset of 100 gives (100 + 30) / 60 = 2.17, so buoy 2.
            return (int)MathHelper.Clamp((pos.Y - position.Y + buoyDistance / 2f) / buoyDistance, 0, noPositions - 1 - modLast);
        }

        public override bool IsClose(Vector2 objectPosition, float radius)
        {
            if (objectPosition.Y < position.Y) return false;
            if (objectPosition.Y > position.Y + length) return false;
            // Only the far side is bounded, by radius plus the buoy sphere radius; any smaller X
            // within the Y span counts as close.
            if (objectPosition.X > position.X + radius + sphereRadius) return false;

            return true;
        }

        public override float IsBehind(Vector2 objectPosition, float radius)
        {
            // Passed through MyMath.ClampMin with 0: for a wall at X 0, radius 5 and an object at
            // X 1, the raw value is 0 - 2.8 - 1 + 5 = 1.2.
            return MyMath.ClampMin(position.X - sphereRadius - objectPosition.X + radius, 0);
        }

        public override Vector2 GetImpact()
        {
            return Vector2.UnitX;
        }

        public override float GetDistance(Vector2 objectPosition, float radius)
        {
            // Not clamped: 1 on the wall line, 0 one radius toward +X, and negative beyond that.
            return 1f - (objectPosition.X - position.X) / radius;
        }
    }

    internal class RightWall : Wall
    {
        public RightWall(Vector2 Start, float Length)
            : base(Start, Length)
        {
            // Runs downward in Y, so the span is position.Y - length to position.Y, and indices
            // count down from the start.
            direction = -Vector2.UnitY;
            CreatePosition();
        }

        public override int FindCloseSphere(Vector2 pos)
        {
            return (int)MathHelper.Clamp((position.Y - pos.Y + buoyDistance / 2f) / buoyDistance, 0, noPositions - 1 - modLast);
        }

        public override bool IsClose(Vector2 objectPosition, float radius)
        {
            if (objectPosition.Y < position.Y - length) return false;
            if (objectPosition.Y > position.Y) return false;
            if (objectPosition.X < position.X - radius - sphereRadius) return false;

            return true;
        }

        public override float IsBehind(Vector2 objectPosition, float radius)
        {
            return MyMath.ClampMin(objectPosition.X + radius - position.X - sphereRadius, 0);
        }

        public override Vector2 GetImpact()
        {
            return -Vector2.UnitX;
        }

        public override float GetDistance(Vector2 objectPosition, float radius)
        {
            return 1f - (position.X - objectPosition.X) / radius;
        }
    }

    internal class BottomWall : Wall
    {
        public BottomWall(Vector2 Start, float Length)
            : base(Start, Length)
        {
            // Runs toward -X, so the span is position.X - length to position.X.
            direction = -Vector2.UnitX;
            CreatePosition();
        }

        public override bool IsClose(Vector2 objectPosition, float radius)
        {
            if (objectPosition.X < position.X - length) return false;
            if (objectPosition.X > position.X) return false;
            if (objectPosition.Y > position.Y + radius + sphereRadius) return false;

            return true;
        }

        public override int FindCloseSphere(Vector2 pos)
        {
            return (int)MathHelper.Clamp((position.X - pos.X + buoyDistance / 2f) / buoyDistance, 0, noPositions - 1 - modLast);
        }
        public override float IsBehind(Vector2 objectPosition, float radius)
        {
            return MyMath.ClampMin(position.Y - sphereRadius - objectPosition.Y + radius, 0);
        }

        public override Vector2 GetImpact()
        {
            return Vector2.UnitY;
        }

        public override float GetDistance(Vector2 objectPosition, float radius)
        {
            return 1f - (objectPosition.Y - position.Y) / radius;
        }
    }

    internal class TopWall : Wall
    {
        public TopWall(Vector2 Start, float Length)
            : base(Start, Length)
        {
            // Matches the base default, but it must be set before CreatePosition, which the base
            // constructor does not call.
            direction = Vector2.UnitX;
            CreatePosition();
        }

        public override int FindCloseSphere(Vector2 pos)
        {
            return (int)MathHelper.Clamp((pos.X - position.X + buoyDistance / 2f) / buoyDistance, 0, noPositions - 1 - modLast);
        }

        public override bool IsClose(Vector2 objectPosition, float radius)
        {
            if (objectPosition.X < position.X) return false;
            if (objectPosition.X > position.X + length) return false;
            if (objectPosition.Y < position.Y - radius - sphereRadius) return false;

            return true;
        }

        public override float IsBehind(Vector2 objectPosition, float radius)
        {
            return MyMath.ClampMin(objectPosition.Y + radius - position.Y - sphereRadius, 0);
        }

        public override Vector2 GetImpact()
        {
            return -Vector2.UnitY;
        }

        public override float GetDistance(Vector2 objectPosition, float radius)
        {
            return 1f - (position.Y - objectPosition.Y) / radius;
        }
    }
}
