using System;
using Microsoft.Xna.Framework;

namespace Pelravo.Helpers
{
    class Vector3Helper
    {
        /// <summary>
        /// Gets the angle of between two vector3's.
        /// </summary>
        /// <param name="vec1">the first vector</param>
        /// <param name="vec2">the second vector</param>
        /// <returns>angle between the vectors</returns>
        public static float GetAngleBetweenVectors(Vector3 vec1, Vector3 vec2)
        {
            // Result is in radians, from 0 to pi. It is the true angle only for unit vectors. A
            // dot product outside the range -1 to 1 makes Acos return NaN.
            return (float)(Math.Acos(Vector3.Dot(vec1, vec2)));
        }

        /// <summary>
        /// Gets the distance of a point from a line
        /// </summary>
        /// <param name="point">Position of the point in question</param>
        /// <param name="linePos1">One position of the line</param>
        /// <param name="linePos2">Another position of the line</param>
        /// <returns>The shortest distance of the point to the line</returns>
        public static float DistanceToLine(Vector3 point, Vector3 linePos1, Vector3 linePos2)
        {
            Vector3 linev = (linePos2 - linePos1);
            Vector3 ptv = (linePos1 - point);
            Vector3 cross = (Vector3.Cross(linev, ptv));
            // This is the distance to the infinite line, not a segment. For example, the point
            // (0,1,0) and a line through (0,0,0) and (1,0,0) give a cross product of length 1, so
            // the distance is 1. Equal line points give 0/0, which is NaN.
            return cross.Length() / linev.Length();
        }


        /// <summary>
        /// Gets the shortest distance of a point to a plane
        /// </summary>
        /// <param name="point">Point being calculated</param>
        /// <param name="planePosition">A point on the plane</param>
        /// <param name="planeNormal">The normal of the plane</param>
        /// <returns>The distance of the point from the plane</returns>
        public static float SignedDistanceToPlane(Vector3 point, Vector3 planePosition, Vector3 planeNormal)
        {
            Vector3 toPlane = planePosition - point;
            // The sign is positive when the point is on the opposite side of the normal. For
            // example, a plane through the origin with normal (0,1,0) and the point (0,2,0) give
            // -2. This is a true distance only for a unit normal.
            float distance = Vector3.Dot(planeNormal, toPlane);
            return distance;
        }
    }
}
