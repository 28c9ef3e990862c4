/*
 * An ordered list of waypoints, appended one at a time with AddWayPoint.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace adrift
{
    public class Path
    {
        public List<Vector2> wayPoints;

        public Path()
        {
            wayPoints = new List<Vector2>();
        }
       
        public void AddWayPoint(Vector2 wayPoint)
        {
            wayPoints.Add(wayPoint);
        }
    }
}
