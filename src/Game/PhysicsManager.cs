    /*
     * Keeps a list of collision boxes, each with min and max corners, and resolves the player
     * against them each step. PlayerWorldIntersection casts the player's move from oldPosition to
     * position into the first box that contains the new position, then pushes the player out
     * through the face that was hit. A hit on axis 1 counts as a landing and records that box's
     * index. PlayerDynamicWorldIntersection reads the recorded index to keep a grounded player on
     * top of a dynamic box as it moves. Boxes are added with RegisterPhysicalObject and removed
     * only all at once by Clear.
     */
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;

    namespace Pelravo.Game
    {
        public class PhysicsManager
        {
            List<CollisionBox> collisionObjects = new List<CollisionBox>();

            /// <summary>
            /// Index of the box the player last landed on; it is written by the axis-1 case of
            /// PlayerWorldIntersection, and Clear puts it back to none.
            /// </summary>
            int lastCollisionIndex= -10;

            /// <summary>
            /// How far past a face the player is put, so that they end up outside the box, whose
            /// faces count as inside.
            /// </summary>
            const float Separation = 0.01f;
            public PhysicsManager()
            {
            }

            public void Clear()
            {
                collisionObjects.Clear();
                lastCollisionIndex = -10;
            }

            public void RegisterPhysicalObject(CollisionBox box)
            {
                collisionObjects.Add(box);
            }


            public void PlayerDynamicWorldIntersection(Player player)
            {
                // Acts only while the player is grounded on a recorded landing box that is dynamic.
                // The player is put back on the box's top face either when the box has moved up
                // into them or when HoveringAbove reports them over it.
                if (player.IsOnGround && lastCollisionIndex >= 0 && collisionObjects[lastCollisionIndex].IsDynamic)
                {
                    CollisionBox collObj = collisionObjects[lastCollisionIndex];

                    if (collObj.PointInside(player.position))
                    {
                        player.position.Y = collObj.max.Y + Separation;
                    }
                    else if (collObj.HoveringAbove(player.position))
                    {
                        player.position.Y = collObj.max.Y + Separation;
                    }
                }
                
            }

            public bool PlayerWorldIntersection(Player player, out int collisionIndex)
            {
                // The ray is the whole move for this step, cast from oldPosition, so that
                // RayIntersect can tell which face the player came through.
                Vector3 ray = player.position - player.oldPosition;
                for (int i = 0; i < collisionObjects.Count; i++)
                {
                    CollisionBox coll = collisionObjects[i];
                    if (coll.PointInside(player.position))
                    {
                        float enter;
                        float exit;
                        int axis = coll.RayIntersect(player.oldPosition, ray, out enter, out exit);
                        // A result of -1 means no face was found, and the loop goes on to the next
                        // box.
                        if (axis != -1)
                        {
                            // Axes 0 to 2 push the player past the max face on X, Y or Z, and axes
                            // 3 to 5 past the min face. For example, axis 4 sets Y just below
                            // min.Y, so a jump into a box's underside stops there.
                            switch (axis)
                            {
                                case 0:
                                    player.position.X = coll.max.X + Separation;
                                    break;
                                // Only a top-face hit returns true. It records the box for
                                // PlayerDynamicWorldIntersection and zeroes the camera velocity,
                                // which needs player.Camera to be a ChaseCamera or the cast
                                // throws.
                                case 1:
                                    player.position.Y = coll.max.Y + Separation;
                                    collisionIndex = i;
                                    lastCollisionIndex = i;
                                    ((ChaseCamera)player.Camera).Velocity = Vector3.Zero;
                                    return true;
                                case 2:
                                    player.position.Z = coll.max.Z + Separation;
                                    break;
                                case 3:
                                    player.position.X = coll.min.X - Separation;
                                    break;
                                case 4:
                                    player.position.Y = coll.min.Y - Separation;
                                    break;
                                case 5:
                                    player.position.Z = coll.min.Z - Separation;
                                    break;

                            }

                            // Side and bottom hits stop the loop at the first resolved box, report
                            // no landing and leave IsOnGround unchanged.
                            collisionIndex = -1;
                            return false;
                        }
                    }

                }
                // Reached only when no box both contains the player and yields a face, so the
                // player is treated as airborne.
                player.IsOnGround = false;
                collisionIndex = -1;
                return false;
            }

        }
    }
