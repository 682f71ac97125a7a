/*
 * An axis-aligned box used by the physics manager. It keeps its corners as offsets from a
 * position, and Move places it in the world by adding the offsets to a new position. The world
 * corners min and max answer point tests, and RayIntersect tells through which face a move
 * entered the box: 0, 1 and 2 are the max faces on X, Y and Z, 3, 4 and 5 the min faces.
 */
using Microsoft.Xna.Framework;

namespace Pelravo.Game
{
    /// <summary>
    /// Axis-aligned box given as offsets from a position. The corners are inclusive, so a point
    /// lying on a face counts as inside.
    /// </summary>
    public class CollisionBox
    {
        /// <summary>
        /// World corner with the smallest coordinates; set by Move.
        /// </summary>
        public Vector3 min;
        /// <summary>
        /// World corner with the largest coordinates; set by Move.
        /// </summary>
        public Vector3 max;

        Vector3 minOffset;
        Vector3 maxOffset;

        bool isDynamic = false;

        /// <summary>
        /// True for boxes that move every frame, so a grounded player is carried with their top.
        /// </summary>
        public bool IsDynamic
        {
            get { return isDynamic; }
            set { isDynamic = value; }
        }

        /// <summary>
        /// Creates a box whose corners lie at minOffset and maxOffset from position.
        /// </summary>
        public CollisionBox(Vector3 minOffset, Vector3 maxOffset, Vector3 position)
        {
            this.minOffset = minOffset;
            this.maxOffset = maxOffset;
            Move(position);
        }

        /// <summary>
        /// Places the box with its offsets around the given world position.
        /// </summary>
        public void Move(Vector3 position)
        {
            min = position + minOffset;
            max = position + maxOffset;
        }

        /// <summary>
        /// True when the point lies within the box, faces included.
        /// </summary>
        public bool PointInside(Vector3 point)
        {
            return point.X >= min.X && point.X <= max.X
                && point.Y >= min.Y && point.Y <= max.Y
                && point.Z >= min.Z && point.Z <= max.Z;
        }

        /// <summary>
        /// True when the point lies over the top face: within the box on X and Z, at or above max.Y.
        /// </summary>
        public bool HoveringAbove(Vector3 point)
        {
            return point.X >= min.X && point.X <= max.X
                && point.Z >= min.Z && point.Z <= max.Z
                && point.Y >= max.Y;
        }

        /// <summary>
        /// Casts the move from origin to origin + ray against the box (a slab test). Returns the
        /// face the move entered through, 0 to 2 for the max faces on X, Y and Z and 3 to 5 for
        /// the min faces, or -1 when the move does not enter the box within its length, including
        /// when it starts inside. enter and exit are the fractions of the ray at which it enters
        /// and leaves the box.
        /// </summary>
        public int RayIntersect(Vector3 origin, Vector3 ray, out float enter, out float exit)
        {
            enter = float.NegativeInfinity;
            exit = float.PositiveInfinity;
            int face = -1;

            float[] start = { origin.X, origin.Y, origin.Z };
            float[] step = { ray.X, ray.Y, ray.Z };
            float[] low = { min.X, min.Y, min.Z };
            float[] high = { max.X, max.Y, max.Z };

            for (int axis = 0; axis < 3; axis++)
            {
                if (step[axis] == 0)
                {
                    // A move parallel to this slab can only hit the box if it runs inside it.
                    if (start[axis] < low[axis] || start[axis] > high[axis])
                    {
                        return -1;
                    }
                    continue;
                }

                // Moving in the negative direction enters through the max face, and the other way
                // through the min face.
                float tHigh = (high[axis] - start[axis]) / step[axis];
                float tLow = (low[axis] - start[axis]) / step[axis];
                float tIn = step[axis] < 0 ? tHigh : tLow;
                float tOut = step[axis] < 0 ? tLow : tHigh;

                if (tIn > enter)
                {
                    enter = tIn;
                    face = step[axis] < 0 ? axis : axis + 3;
                }
                if (tOut < exit)
                {
                    exit = tOut;
                }
            }

            // No entry inside the move: it starts inside, misses, or stops short of the box.
            if (face == -1 || enter > exit || enter < 0 || enter > 1)
            {
                return -1;
            }
            return face;
        }
    }
}
