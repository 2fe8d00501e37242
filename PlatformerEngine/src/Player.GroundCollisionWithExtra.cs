/*
 * Part of Player that probes points around the player's collision rectangle against level geometry
 * and turns the hits into movement-state changes. TestGroundCollisionWithExtra builds a fresh
 * probe list from m_WorldPosition and _rectangleOrigin, walks every geom for wall stops, rope
 * grabs and floor contact, then checks inRopeList, and finally settles on jump, idle or climb;
 * several branches return early, so later checks run only when no turn or grab happened. Geometry
 * kinds are told apart by comparing the text of each geom's CollisionCategories with the category
 * string fields. SetFriction and CheckLedge work on the same shared fields (playerPosition as the
 * movement vector, playerInAir, playerIsClimbing, ropeGeom), and the public methods let other
 * objects stop, pause or launch the player, or put it in the lock state.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using GameLibraries;
using Soopah.Xna.Input;

namespace PlatformerEngine
{
    public partial class Player : ScreenObject
    {

        #region Methods

        /// <summary>
        /// Runs the ground, wall and rope checks for one step. The order matters: flags are reset,
        /// the turn check may return first, walk or run is chosen from the movement vector, and
        /// geometry hits can then override that with idle, climb or jump. Any successful rope grab
        /// returns at once, so nothing after it can set jump or idle in the same call.
        /// </summary>
        private void TestGroundCollisionWithExtra(List<Geom> geomList, List<Geom> inRopeList, IInputHandler input)
        {

            // testPoints2 is rebuilt on every call and read by index below, so the order of the
            // Add calls fixes what each index means: 0-2 are the front side, 3-5 are below the
            // feet, and 6 and 7 are further below the centre.
            testPoints2.Clear();
            // floorHit becomes true only in the loop, when a probe under the feet touches
            // floor-like geometry; if it stays false, the player goes into the jump state near the
            // end.
            floorHit = false;
            WasWallRunning = false;

            if (ringGeom != null)
            {

                // Once the player rectangle no longer overlaps the ring's bounding box, the
                // down-press flag is cleared so it does not carry over to the next ring contact.
                if (!AABB.Intersect(ref ringGeom.AABB, ref _rectangleGeom.AABB))
                {
                    playerDownButtonPressed = false;
                 }
            }


            // A direction change while running starts the turn and skips all collision checks for
            // this call; in any other state the direction change falls through.
            if (playerDirection != oldPlayerDirection)
            {
                if (currentPlayerState == Player.PlayerState.run)
                {
                    if (currentPlayerState != Player.PlayerState.turn)
                    {
                        PlayerTurn();
                        return;
                    }
                }
            }

            // Non-zero horizontal movement means walking, unless a turn is playing or the player
            // already walks; the running check below can raise this to run in the same call.
            if (playerPosition.X != 0)
            {
                if (currentPlayerState != Player.PlayerState.walk)
                {
                    if (currentPlayerState != Player.PlayerState.turn)
                    {
                        ChangeState(Player.PlayerState.walk);
                    }
                }
            }

            // Running takes precedence over the walk state chosen just above, except while a turn
            // plays.
            if (playerRunning == true)
            {
                if (currentPlayerState != Player.PlayerState.turn)
                {
                    ChangeState(Player.PlayerState.run);
                }
            }

            // Check collisions for various possible collision points   

            if (playerDirection == true)
            {
                // Facing true puts the three side probes at the +X edge, 18 units inside it, at
                // the top, middle and bottom of the rectangle. Example: world (100, 200) and
                // origin (24, 32) give X = 106 and Y = 168, 200 and 232.
                testPoints2.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X - 18, m_WorldPosition.Y - _rectangleOrigin.Y));
                testPoints2.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X - 18, m_WorldPosition.Y));
                testPoints2.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X - 18, m_WorldPosition.Y + _rectangleOrigin.Y));
                // The three foot probes sit 16 units below the rectangle's bottom edge, 17 units
                // in from each side and at the centre; with the example numbers they are (93,
                // 248), (100, 248) and (107, 248). They are the same for both facings.
                testPoints2.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X + 17, m_WorldPosition.Y + _rectangleOrigin.Y + 16));
                testPoints2.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y + 16));
                testPoints2.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X - 17, m_WorldPosition.Y + _rectangleOrigin.Y + 16));
            }
            else
            {
                // Facing false mirrors the side probes to the -X edge, 18 units inside it; with
                // the example numbers X = 94.
                testPoints2.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X + 18, m_WorldPosition.Y - _rectangleOrigin.Y));
                testPoints2.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X + 18, m_WorldPosition.Y));
                testPoints2.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X + 18, m_WorldPosition.Y + _rectangleOrigin.Y));

                testPoints2.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X + 17, m_WorldPosition.Y + _rectangleOrigin.Y + 16));
                testPoints2.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y + 16));
                testPoints2.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X - 17, m_WorldPosition.Y + _rectangleOrigin.Y + 16));
            }

            // Index 6 lies three half-heights below the centre, one full rectangle height under
            // the bottom edge.
            testPoints2.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + (_rectangleOrigin.Y * 3)));



            // Index 7 lies one unit below the rectangle's bottom edge.
            testPoints2.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + (_rectangleOrigin.Y + 1)));



            // Each geom is tested against the probes in turn. Flags set by one geom, such as
            // floorHit, are not cleared by later ones, while ropeGeom can be cleared on any pass.
            for (int i = 0; i < geomList.Count; i++)
            {





                // A hit on any front side probe by solid geometry counts as a wall, so horizontal
                // movement stops and the player goes idle and grounded. Geoms in the listed
                // categories (ropes, rings, ledges, switches, hazards, bubbles and doors) do not
                // stop the player.
                if (geomList.ElementAt(i).Collide(testPoints2.ElementAt(0)) ||
                    geomList.ElementAt(i).Collide(testPoints2.ElementAt(1))  ||
                    geomList.ElementAt(i).Collide(testPoints2.ElementAt(2)))
                {
                    if (geomList.ElementAt(i).CollisionCategories.ToString() != ropeCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != ropeHeadCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != ropeBreakCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != ringCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != thinLedgeCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != pressureSwitchCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != plugSwitchCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != thornCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != shootingCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != bearTrapCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != crushingBGCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != bubbleCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != doorCat)
                    {
                        // Zeroing the movement here also lets the idle check near the end hold, as
                        // long as there is no vertical movement.
                        playerPosition.X = 0;

                        ChangeState(PlayerState.idle);

                        playerInAir = false;
                    }
                }

                // Only the centre point decides rope grabs. The switch compares the text of the
                // category value, so it matches only geoms whose CollisionCategories is exactly
                // one of these two names.
                if (geomList.ElementAt(i).Collide(m_WorldPosition))
                {
                    category = geomList.ElementAt(i).CollisionCategories.ToString();
                    switch (category)
                    {
                        case "Cat6":
                            {

                                // A grab is tried only when not already climbing. The rope fields
                                // are written before RopeRingLedgeGrab is called, so they stay set
                                // even when it returns false.
                                if (!playerIsClimbing)
                                {


                                    ropeGeom = geomList.ElementAt(i);
                                    ropePosition = geomList.ElementAt(i).Body.Position;
                                    climbObject= true;
                                    playerShiftRope = false;

                                    if (RopeRingLedgeGrab(input))
                                    {

                                        playerIsClimbing = true;
                                        playerInAir = false;
                                        playerPosition = Vector2.Zero;

                                        if (playerShiftRope == false)
                                        {
                                            // Together the two lines set X to the rope body's X
                                            // and leave Y alone. Example: X 100, origin X 24, rope
                                            // X 140: 100 becomes 124, then 124 - (124 - 140) =
                                            // 140.
                                            m_WorldPosition = new Vector2(_rectangleOrigin.X + m_WorldPosition.X, m_WorldPosition.Y);
                                            m_WorldPosition = m_WorldPosition - new Vector2(m_WorldPosition.X - ropePosition.X, 0);
                                        }

                                        playerShiftRope = true;

                                        ChangeState(PlayerState.climb);
                                        ResetFallDistance();
                                        // Returning here keeps the climb state from being replaced
                                        // by the wall, floor or idle checks further down.
                                        return;
                                    }

                                }

                                break;
                            }

                        case "Cat7":
                            {


                                // Uses the same grab steps as the case above, for the second rope
                                // category.
                                if (!playerIsClimbing)
                                {

                                    
                                    ropeGeom = geomList.ElementAt(i);
                                    ropePosition = geomList.ElementAt(i).Body.Position;
                                    climbObject = true;
                                    playerShiftRope = false;

                                    if (RopeRingLedgeGrab(input))
                                    {

                                        playerIsClimbing = true;
                                        playerInAir = false;
                                        playerPosition = Vector2.Zero;

                                        if (playerShiftRope == false)
                                        {
                                            m_WorldPosition = new Vector2(_rectangleOrigin.X + m_WorldPosition.X, m_WorldPosition.Y);
                                            m_WorldPosition = m_WorldPosition - new Vector2(m_WorldPosition.X - ropePosition.X, 0);
                                        }

                                        playerShiftRope = true;

                                        ChangeState(PlayerState.climb);
                                        ResetFallDistance();
                                        return;
                                    }
                                }

                                break;
                            }

                        default:
                            break;

                    }
                }

                if (ropeGeom != null)
                {

                    // Leaving the rope's bounding box ends climbing and forgets the rope. This
                    // runs on every pass of the loop, so later passes see ropeGeom as null.
                    if (!AABB.Intersect(ref ropeGeom.AABB, ref _rectangleGeom.AABB))
                    {
                        playerIsClimbing = false;
                        ropeGeom = null;
                    }
                }

                // Probe 4 is the foot probe under the centre. When it stands on solid geometry
                // while a rope or tight ledge is remembered, the stored position is refreshed from
                // that geom, or the climb or ledge flag is dropped once the player no longer
                // overlaps it.
                if (geomList.ElementAt(i).Collide(testPoints2.ElementAt(4)))
                {
                    if (geomList.ElementAt(i).CollisionCategories.ToString() != spikesCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != springCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != bubbleCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != ropeCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != ropeHeadCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != ropeBreakCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != ringCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != thinLedgeCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != pressureSwitchCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != plugSwitchCat && 
                        geomList.ElementAt(i).CollisionCategories.ToString() != thornCat && 
                        geomList.ElementAt(i).CollisionCategories.ToString() != shootingCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != bearTrapCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != crushingBGCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != bubbleCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != doorCat)
                    {

                        if (ropeGeom != null)
                        {
                            if (!AABB.Intersect(ref ropeGeom.AABB, ref _rectangleGeom.AABB))
                            {
                                playerIsClimbing = false;
                                
                            } 
                            else
                            {
                                // While the player still overlaps the rope, its current position
                                // is stored and climbObject is set again.
                                ropePosition = ropeGeom.Position;
                                climbObject = true;
                            
                                playerShiftRope = false;
                            }
                        }
                        else if (tightLedgeGeom != null)
                        {
                            
                            // Checked only when no rope is remembered; the tight ledge is handled
                            // the same way as the rope above.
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
                    }
                }

                // Any of the three foot probes touching geometry other than thin ledges or spikes
                // counts as floor. Ropes, switches and the other categories excluded by the wall
                // test still count here.
                if (geomList.ElementAt(i).Collide(testPoints2.ElementAt(3)) || geomList.ElementAt(i).Collide(testPoints2.ElementAt(4)) || geomList.ElementAt(i).Collide(testPoints2.ElementAt(5)))
                {
                    if (geomList.ElementAt(i).CollisionCategories.ToString() != thinLedgeCat &&
                        geomList.ElementAt(i).CollisionCategories.ToString() != spikesCat)
                    {
                        
                        floorHit = true;
                    }
                }
            }

            // Uses the same grab steps as the Cat6 and Cat7 cases, and returns after a grab as
            // they do, so the idle check below does not undo it. The break stops the search at the
            // first rope the centre point touches when no grab happens.
            for (int i = 0; i < inRopeList.Count; i++)
            {
                if (inRopeList.ElementAt(i).Collide(m_WorldPosition))
                {
                    if (!playerIsClimbing)
                    {
                       

                        ropeGeom = inRopeList.ElementAt(i);
                        ropePosition = inRopeList.ElementAt(i).Body.Position;
                        climbObject = true;
                        playerShiftRope = false;

                        if (RopeRingLedgeGrab(input))
                        {

                            playerIsClimbing = true;
                            playerInAir = false;
                            playerPosition = Vector2.Zero;

                            if (playerShiftRope == false)
                            {
                                m_WorldPosition = new Vector2(_rectangleOrigin.X + m_WorldPosition.X, m_WorldPosition.Y);
                                m_WorldPosition = m_WorldPosition - new Vector2(m_WorldPosition.X - ropePosition.X, 0);
                            }

                            playerShiftRope = true;

                            ChangeState(PlayerState.climb);
                            ResetFallDistance();
                            return;
                        }

                    }

                    break;
                }
            }

            // No floor under the feet starts a fall in the jump state, unless the player is
            // climbing or has just left the climb state. The return keeps the idle check below
            // from landing the player again.
            if (!floorHit)
            {
                if (!playerIsClimbing)
                {
                   
                    if (previousPlayerState != Player.PlayerState.climb)
                    {
                        ChangeState(PlayerState.jump);

                        playerInAir = true;
                        return;
                    }
                }
            }
            
            // Zero horizontal movement with floor underfoot settles into idle, except during a
            // turn.
            if (playerPosition.X == 0)
            {
                if (currentPlayerState != Player.PlayerState.idle)
                {
                    if (currentPlayerState != Player.PlayerState.turn)
                    {
                        ChangeState(PlayerState.idle);
                        playerInAir = false;
                    }
                }
            }

            // Any vertical movement switches to jump even after the idle change above, so a launch
            // or fall in progress overrides idle; a climbing player is left alone.
            if (playerPosition.Y != 0)
            {
                if (!playerIsClimbing)
                {
                   
                    ChangeState(PlayerState.jump);
                    playerInAir = true;
                    
                }
            }

        }

        /// <summary>
        /// Slows the horizontal movement by playerFriction per call and snaps it to zero instead of
        /// letting it pass through zero. Example with friction 0.5: 1.2 goes to 0.7, 0.2, then 0,
        /// and -1.2 goes to -0.7, -0.2, then 0. Values exactly equal to plus or minus the friction
        /// also become zero.
        /// </summary>
        private void SetFriction()
        {
            if (playerPosition.X > 0)
            {
                if (playerPosition.X > playerFriction)
                {
                    playerPosition.X -= playerFriction;
                }
                else
                {
                    playerPosition.X = 0;
                }

            }
            else if (playerPosition.X < -playerFriction)
            {
                playerPosition.X += playerFriction;
            }
            else
            {
                playerPosition.X = 0;
            }
        }

        /// <summary>
        /// Returns false while the turn, ledge, ledgejump or flipup state plays, and true for every
        /// other state.
        /// </summary>
        private bool CheckProperStateForDirection()
        {
            bool result = true;

            switch (currentPlayerState)
            {
                case Player.PlayerState.turn:
                    {
                        result = false;
                        break;
                    }

                case Player.PlayerState.ledge:
                    {
                        result = false;
                        break;
                    }

                case Player.PlayerState.ledgejump:
                    {
                        result = false;
                        break;
                    }

                case Player.PlayerState.flipup:
                    {
                        result = false;
                        break;
                    }

                default:
                    {
                        break;
                    }
            }


            return result;

        }

        /// <summary>
        /// Tries to hang the player on a ledge of inGeom at inPoint. It acts only when the point
        /// lies outside the geom and the facing agrees with the sign of the horizontal movement:
        /// facing true with movement above zero, or facing false with movement at zero or below.
        /// </summary>
        private bool CheckLedge(Geom inGeom, Vector2 inPoint, int inGeomNumber, List<Geom> inGeomList)
        {
            // The added vector is zero, so the test point is inPoint itself.
            Vector2 ledgeTestPoint = inPoint + new Vector2(0, 0);

            if (!inGeom.Collide(ledgeTestPoint))
            {

                if (playerDirection == playerPosition.X > 0)
                {
                    // Excludes categories the player cannot hang from, such as ropes, rings,
                    // gates, springs, hazards, doors and falling or crushing blocks.
                    if (inGeom.CollisionCategories.ToString() != ropeCat &&
                        inGeom.CollisionCategories.ToString() != ropeHeadCat &&
                        inGeom.CollisionCategories.ToString() != ropeBreakCat &&
                        inGeom.CollisionCategories.ToString() != ringCat &&
                        inGeom.CollisionCategories.ToString() != gateCat &&
                        inGeom.CollisionCategories.ToString() != thinLedgeCat &&
                        inGeom.CollisionCategories.ToString() != bearTrapCat &&
                        inGeom.CollisionCategories.ToString() != springCat &&
                        inGeom.CollisionCategories.ToString() != bubbleCat &&
                        inGeom.CollisionCategories.ToString() != spikesCat &&
                        inGeom.CollisionCategories.ToString() != springCat &&
                        inGeom.CollisionCategories.ToString() != doorCat &&
                        inGeom.CollisionCategories.ToString() != fallingCat &&
                        inGeom.CollisionCategories.ToString() != crushingBGCat &&
                        inGeom.CollisionCategories.ToString() != crushingBlockCat &&
                        inGeom.CollisionCategories.ToString() != narrowLedgeObjectTileCat)
                    {

                        // SetLedge decides whether a ledge is really found; only then does the
                        // ledge state start, movement stop and the geom's index get kept in
                        // animationLJumpGeom.
                        if (SetLedge(inGeomList, inGeom, ledgeTestPoint))
                        {
                            ChangeState(PlayerState.ledge);

                            playerInAir = false;
                            playerPosition = Vector2.Zero;
                            animationLJumpGeom = inGeomNumber;
                        }
                        // The result is true for any geom that passes the category filter, even
                        // when SetLedge returns false. False means the point was inside the geom,
                        // the facing did not match, or the category was excluded.
                        return true;
                    }
                }



            }

            return false;

        }

        /// <summary>
        /// Clears only horizontal movement; vertical movement and the state stay as they are.
        /// </summary>
        public void StopPlayer()
        {
            playerPosition.X = 0;
            
        }

        /// <summary>
        /// m_IsPaused simply takes the argument's value.
        /// </summary>
        public void SetGamePause(bool isPaused)
        {
            if (isPaused == true)
            {
                m_IsPaused = true;
            }
            else
            {
                m_IsPaused = false;
            }
        }

        /// <summary>
        /// Launches the player from a spring unless in the death state. The fall distance is reset
        /// first, and movement is zeroed before it is passed to m_PlayerJump.SpringJump, so the
        /// launch does not add to the previous speed.
        /// </summary>
        public void SpringJump()
        {
            if (currentPlayerState != Player.PlayerState.death)
            {

                ResetFallDistance();

                PauseScreen.SoundManager.Play("FX - Jump");
                playerPosition = Vector2.Zero;

                ChangeState(PlayerState.jump);

                playerInAir = true;




                playerPosition = m_PlayerJump.SpringJump(playerPosition);


            }


        }

        /// <summary>
        /// Follows the same launch steps as SpringJump, but calls m_PlayerJump.BubbleJump and plays
        /// no jump sound.
        /// </summary>
        public void BubbleJump()
        {
            if (currentPlayerState != Player.PlayerState.death)
            {

                ResetFallDistance();
                playerPosition = Vector2.Zero;
                ChangeState(PlayerState.jump);

                playerInAir = true;

                playerPosition = m_PlayerJump.BubbleJump(playerPosition);
            }


        }

        /// <summary>
        /// Enters the openlock state and sets m_OpenLock.
        /// </summary>
        public void OpenLock()
        {
            ChangeState(PlayerState.openlock);
            m_OpenLock = true;
        }

        /// <summary>
        /// Enters the openlock state like OpenLock but leaves m_OpenLock unchanged.
        /// </summary>
        public void UseLock()
        {
            ChangeState(PlayerState.openlock);
        }

        #endregion
    }
}
