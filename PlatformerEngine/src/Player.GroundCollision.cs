/*
 * Works out, once per call, whether the player is standing, blocked by a wall, grabbing a rope or
 * falling, and moves the player's state machine to match. It builds a fresh set of probe points
 * around the player's world position, using the collision rectangle's origin and the facing
 * direction. It then tests each geometry in geomList against them: side probes stop horizontal
 * motion, the centre point can start a climb, and the bottom-middle probe sets floorHit. A second
 * pass over inRopeList can also start a climb. A climb start or a turn ends the call early;
 * otherwise the final checks pick jump or idle, or leave the state alone, reading the shared
 * fields floorHit, playerIsClimbing, playerInAir and ropeGeom.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameLibraries;
using EasyStorage;

using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;

namespace PlatformerEngine
{
    //Class for the player variables and data
    public partial class Player : ScreenObject
    {
        /// <summary>
        /// geomList is tested against every probe, while inRopeList is tested only against the
        /// centre world position. input is handed on to RopeRingLedgeGrab, which decides whether a
        /// grab actually happens.
        /// </summary>
        private void TestGroundCollision(List<Geom> geomList, List<Geom> inRopeList, GameLibraries.IInputHandler input)
        {
            // Per-call results are cleared first so the probe list and floorHit describe this call
            // only; without the Clear, the fixed indexes read below would point at the previous
            // call's probes.
            testPoints2.Clear();
            floorHit = false;
            WasWallRunning = false;

            //If the ring has been unhit and the player is outside of it
            if (ringGeom != null)
            {
                // Once the player's bounding box no longer overlaps the ring's box, the down-press
                // flag is released, so the flag lasts only while the player is inside the ring.
                if (!AABB.Intersect(ref ringGeom.AABB, ref _rectangleGeom.AABB))
                {
                    playerDownButtonPressed = false;
                }
            }

            // A direction change while running hands off to PlayerTurn and skips all collision for
            // this call, so the fall check further down does not run either.
            if (playerDirection != oldPlayerDirection && currentPlayerState == PlayerState.run
                && currentPlayerState != PlayerState.turn)
            {
                PlayerTurn();
                return;
            }

            if (playerPosition.X != 0.0f && currentPlayerState != PlayerState.walk
                && currentPlayerState != PlayerState.turn)
            {
                ChangeState(PlayerState.walk);
            }

            if (playerRunning && currentPlayerState != PlayerState.turn)
            {
                // This is checked after the walk check, so a running player ends in run rather
                // than walk for this call; neither change applies during a turn.
                ChangeState(PlayerState.run);
            }

            if (playerDirection)
            {
                // Facing this way, probes 0–2 sit 18 units inside the rectangle's edge on the
                // facing side, at Y minus origin Y, at the centre and at Y plus origin Y; probes
                // 3–5 sit origin Y + 16 from the centre on Y. Example: world (200,300) and origin
                // (20,40) put probes 0–2 at X 202 and probe 4 at (200,356).
                testPoints2.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X - 18, m_WorldPosition.Y - _rectangleOrigin.Y)); //right down
                testPoints2.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X - 18, m_WorldPosition.Y)); //right middle
                testPoints2.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X - 18, m_WorldPosition.Y + _rectangleOrigin.Y - 0)); //right up
                testPoints2.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X + 18, m_WorldPosition.Y + _rectangleOrigin.Y + 16)); //left up
                testPoints2.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y + 16)); //bottom middle
                testPoints2.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X - 18, m_WorldPosition.Y + _rectangleOrigin.Y + 16)); // right up
            }
            else
            {
                // This is the mirror image: probes 0–2 move to X minus origin X plus 18, on the
                // other side of the rectangle. Probes 3–5 match the other branch, so the floor
                // probe does not depend on direction.
                testPoints2.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X + 18, m_WorldPosition.Y - _rectangleOrigin.Y)); //left down
                testPoints2.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X + 18, m_WorldPosition.Y)); //left middle
                testPoints2.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X + 18, m_WorldPosition.Y + _rectangleOrigin.Y)); //left up
                testPoints2.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X + 18, m_WorldPosition.Y + _rectangleOrigin.Y + 16)); //left up
                testPoints2.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y + 16)); //bottom middle
                testPoints2.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X - 18, m_WorldPosition.Y + _rectangleOrigin.Y + 16)); // right up
            }

            // Bottom two points for object collision
            testPoints2.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + (_rectangleOrigin.Y * 3))); // First hit point
            // These are appended as indexes 6 and 7; the loops in this method read only indexes
            // 0–2 and 4, so the order of the Add calls above must be kept.
            testPoints2.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + (_rectangleOrigin.Y + 1))); // Second hit point

            ////////////////////////
            //////Floor Objects////
            //////////////////////
            for (int i = 0; i < geomList.Count; i++)
            {
                //If the player's side colides with a wall, stop them from running
                if (geomList.ElementAt(i).Collide(testPoints2.ElementAt(0)) ||
                    geomList.ElementAt(i).Collide(testPoints2.ElementAt(1)) ||
                    geomList.ElementAt(i).Collide(testPoints2.ElementAt(2)))
                {
                    // Category names come from the category value's ToString and are compared with
                    // the string fields. A side hit on any listed category is ignored, while any
                    // other category zeroes horizontal motion, forces idle and clears playerInAir.
                    if (geomList.ElementAt(i).CollisionCategories.ToString() != ropeCat
                        && geomList.ElementAt(i).CollisionCategories.ToString() != ropeHeadCat
                        && geomList.ElementAt(i).CollisionCategories.ToString() != ropeBreakCat
                        && geomList.ElementAt(i).CollisionCategories.ToString() != ringCat
                        && geomList.ElementAt(i).CollisionCategories.ToString() != thinLedgeCat
                        && geomList.ElementAt(i).CollisionCategories.ToString() != pressureSwitchCat
                        && geomList.ElementAt(i).CollisionCategories.ToString() != plugSwitchCat
                        && geomList.ElementAt(i).CollisionCategories.ToString() != thornCat
                        && geomList.ElementAt(i).CollisionCategories.ToString() != shootingCat
                        && geomList.ElementAt(i).CollisionCategories.ToString() != bearTrapCat
                        && geomList.ElementAt(i).CollisionCategories.ToString() != crushingBGCat
                        && geomList.ElementAt(i).CollisionCategories.ToString() != bubbleCat
                        && geomList.ElementAt(i).CollisionCategories.ToString() != doorCat)
                    {
                        //Stop running and switch to idle
                        playerPosition.X = 0.0f;
                        ChangeState(PlayerState.idle);
                        playerInAir = false;
                    }
                }

                // Only the world-position point itself is tested here, so a grab needs the
                // player's centre inside the geometry, not just an overlap of boxes.
                if (geomList.ElementAt(i).Collide(m_WorldPosition))
                {
                    //Gets the catregory (type) of the object the player is colliding with
                    category = geomList.ElementAt(i).CollisionCategories.ToString();

                    //check for the rope category and whether or not the player is already climbing it
                    switch (category)
                    {
                        // The two literal category names share one branch; the switch has no other
                        // case, so every other category passes through untouched.
                        case "Cat6":
                        case "Cat7":
                            {
                                if (playerIsClimbing == false)
                                {
                                    ropeGeom = geomList.ElementAt(i);
                                    ropePosition = geomList.ElementAt(i).Body.Position;
                                    climbObject = true;

                                    playerShiftRope = false;

                                    // On a successful grab the player stops, is moved onto the
                                    // rope, and the method returns at once, skipping the remaining
                                    // geometries, the inRopeList pass and the fall check.
                                    if (RopeRingLedgeGrab(input))
                                    {
                                        playerIsClimbing = true;
                                        playerInAir = false;
                                        // Motion is zeroed before the shift below, which leaves X
                                        // exactly at ropePosition.X whatever the offset: X 100
                                        // with origin X 16 gives 116, then 116 minus (116 − 250)
                                        // gives 250. Y is unchanged.
                                        playerPosition = Vector2.Zero;

                                        //Does the shift to the center if the player hasn't done it yet
                                        if (!playerShiftRope)
                                        {
                                            //Adjusts the player for the original x offset
                                            m_WorldPosition = new Vector2(_rectangleOrigin.X + m_WorldPosition.X, m_WorldPosition.Y);
                                            //Moves the player to the proper x position, based on the rope
                                            m_WorldPosition -= new Vector2(m_WorldPosition.X - ropePosition.X, 0.0f);
                                        }

                                        playerShiftRope = true;
                                        ChangeState(PlayerState.climb);
                                        ResetFallDistance();
                                        return;
                                    }
                                }
                            }
                            break;

                    }
                }

                //if the player has stopped colliding with the rope, the player isn't climbing
                if (ropeGeom != null)
                {
                    // This runs inside the loop for every geometry, so the rope reference is
                    // dropped as soon as the player's box stops overlapping the rope's box, and
                    // climbing ends with it.
                    if (!AABB.Intersect(ref ropeGeom.AABB, ref _rectangleGeom.AABB))
                    {
                        playerIsClimbing = false;
                        ropeGeom = null;
                    }
                }

                //ground and other object collisions
                if (geomList.ElementAt(i).Collide(testPoints2.ElementAt(4))
                    && geomList.ElementAt(i).CollisionCategories.ToString() != spikesCat
                    && geomList.ElementAt(i).CollisionCategories.ToString() != springCat
                    && geomList.ElementAt(i).CollisionCategories.ToString() != bubbleCat
                    && geomList.ElementAt(i).CollisionCategories.ToString() != ropeCat
                    && geomList.ElementAt(i).CollisionCategories.ToString() != ropeHeadCat
                    && geomList.ElementAt(i).CollisionCategories.ToString() != ropeBreakCat
                    && geomList.ElementAt(i).CollisionCategories.ToString() != ringCat
                    && geomList.ElementAt(i).CollisionCategories.ToString() != thinLedgeCat
                    && geomList.ElementAt(i).CollisionCategories.ToString() != pressureSwitchCat
                    && geomList.ElementAt(i).CollisionCategories.ToString() != plugSwitchCat
                    && geomList.ElementAt(i).CollisionCategories.ToString() != thornCat
                    && geomList.ElementAt(i).CollisionCategories.ToString() != shootingCat
                    && geomList.ElementAt(i).CollisionCategories.ToString() != bearTrapCat
                    && geomList.ElementAt(i).CollisionCategories.ToString() != crushingBGCat
                    && geomList.ElementAt(i).CollisionCategories.ToString() != bubbleCat
                    && geomList.ElementAt(i).CollisionCategories.ToString() != doorCat)
                {
                    // Only a hit by probe 4 (bottom middle) on a category outside this second list
                    // counts as floor; unlike the side check, this list also excludes spikes and
                    // springs. While standing, an overlapping rope refreshes ropePosition and
                    // resets the shift flag; otherwise a tight ledge is handled the same way with
                    // its own fields.
                    if (ropeGeom != null)
                    {
                        if (!AABB.Intersect(ref ropeGeom.AABB, ref _rectangleGeom.AABB))
                        {
                            playerIsClimbing = false;
                        }

                        else
                        {
                            ropePosition = ropeGeom.Position;
                            climbObject = true;
                            playerShiftRope = false;
                        }
                    }

                    else if (tightLedgeGeom != null)
                    {
                        if (!AABB.Intersect(ref tightLedgeGeom.AABB, ref _rectangleGeom.AABB))
                        {
                            playerIsOnTightLedge = false;
                        }

                        else
                        {
                            tightLedgePosition = tightLedgeGeom.Position;
                            playerShiftTightLedge = false;
                        }
                    }

                    // floorHit is set by any single geometry and is not cleared inside the loop,
                    // so one floor contact anywhere in geomList is enough.
                    floorHit = true;
                }
            }

            // Collision for the progressing animation
            for (int b = 0; b < inRopeList.Count; b++)
            {
                // The first rope piece containing the centre ends this loop whether or not a grab
                // happens, so later entries in inRopeList are not tested in that call.
                if (inRopeList.ElementAt(b).Collide(m_WorldPosition))
                {
                    if (playerIsClimbing == false)
                    {
                        ropeGeom = inRopeList.ElementAt(b);
                        ropePosition = inRopeList.ElementAt(b).Body.Position;
                        climbObject = true;

                        playerShiftRope = false;

                        //Does nothing if the grab was false
                        if (!RopeRingLedgeGrab(input))
                        {
                            // A refused grab still leaves ropeGeom, ropePosition and climbObject
                            // set from this rope piece.
                            break;
                        }

                        playerIsClimbing = true;
                        playerInAir = false;
                        playerPosition = Vector2.Zero;

                        //Does the shift to the center if the player hasn't done it yet
                        if (!playerShiftRope)
                        {
                            //Adjusts the player for the original x offset
                            m_WorldPosition = new Vector2(_rectangleOrigin.X + m_WorldPosition.X, m_WorldPosition.Y);
                            //Moves the player to the proper x position, based on the rope
                            m_WorldPosition -= new Vector2(m_WorldPosition.X - ropePosition.X, 0.0f);
                        }

                        playerShiftRope = true;
                        ChangeState(PlayerState.climb);
                        ResetFallDistance();
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            //Detects player falls
            if (floorHit == false && playerIsClimbing == false && previousPlayerState != PlayerState.climb)
            {
                // Nothing underfoot and no climb means the player is falling, so jump is requested
                // and the return skips the idle and vertical-motion checks. Because of the
                // previous-state test, the first call after leaving a climb does not fall here.
                ChangeState(PlayerState.jump);
                playerInAir = true;
                return;
            }

            //Restart player idle animation loop after returning to the ground
            if (playerPosition.X == 0 && currentPlayerState != PlayerState.idle &&
            currentPlayerState != PlayerState.turn && playerIsClimbing == false)
            {
                // Zero horizontal motion returns the player to idle unless a turn or a climb is in
                // progress.
                ChangeState(PlayerState.idle);
                playerInAir = false;
            }

            //Keep the jump state while the player moves vertically
            if (playerPosition.Y != 0 && playerIsClimbing == false)
            {
                // This check comes last, so any vertical motion while not climbing overrides the
                // idle chosen just above; with Y at 0 the state stays as set earlier.
                ChangeState(PlayerState.jump);
                playerInAir = true;
            }
        }
    }
}
