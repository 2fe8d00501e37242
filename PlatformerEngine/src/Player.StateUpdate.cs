/*
 * Advances one player's state machine by one frame. It rebuilds probe points around the body,
 * ticks timers, moves each live rope projectile against player ropes and level geometry, then runs
 * the branch for currentPlayerState. Each branch point-tests geomList, filters hits by category
 * string, snaps m_WorldPosition, sets the velocity held in playerPosition and calls ChangeState.
 * Fields carry results across frames: shootRopeSpace from the shootrope branch sizes the rope
 * built when a projectile sticks, and m_CurrentWallHitDelayTime, set when a run stops at a wall,
 * lets a later jump start a wall run. Early returns skip the closing gate and crushing-block
 * damage check.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using GameLibraries;
using LevelLibrary;
#endregion

namespace PlatformerEngine
{
    public partial class Player : ScreenObject
    {
        /// <summary>
        /// Called once per frame. geomList is the level geometry used for point tests, inRopeList
        /// holds the ropes already hanging in the level, and input is read by the grab, assist and
        /// roll checks. The method returns nothing and works only by changing fields. Each branch
        /// reads testPoints.ElementAt by position, so indices depend on the exact order in which
        /// that branch adds its points. Adding, removing or reordering a point shifts every later
        /// index in that branch.
        /// </summary>
        private void StateUpdate(GameTime inGameTime, IInputHandler input, List<Geom> geomList, List<Geom> inRopeList)
        {
            // Wall-hit timer. Once it is positive (the run branch sets it to 200), it grows by the
            // frame's elapsed milliseconds: 200 becomes 216.7 after a 16.7 ms frame. Zero or
            // negative values are pinned to 0. The jump branch treats any positive value as
            // permission to start a wall run and sets it back to 0 when it does. Until then it
            // only increases.
            if (m_CurrentWallHitDelayTime > 0)
            {
                m_CurrentWallHitDelayTime += inGameTime.ElapsedGameTime.TotalMilliseconds;
            }
            else
            {
                m_CurrentWallHitDelayTime = 0;
            }
            #region Update Check Points
            // Fixed probes, rebuilt from the current position before any branch reads them. Points
            // 1 to 3 sit below the feet at 16, 48 and 84 units past _rectangleOrigin.Y. Points 4
            // and 5 are 32 and 31 units above center, and point 6 is 84 units above the top edge.
            // Points 7 to 9 repeat the heights of 4 to 6, and 10 to 12 repeat those of 1 to 3.
            // Example: position (100, 200) and origin (16, 32) put checkPoint1 at (100, 248) and
            // checkPoint6 at (100, 84).
            checkPoint1.X = m_WorldPosition.X;
            checkPoint1.Y = m_WorldPosition.Y + _rectangleOrigin.Y + 16;
            checkPoint2.X = m_WorldPosition.X;
            checkPoint2.Y = m_WorldPosition.Y + _rectangleOrigin.Y + 48;
            checkPoint3.X = m_WorldPosition.X;
            checkPoint3.Y = m_WorldPosition.Y + _rectangleOrigin.Y + 84;
            checkPoint4.X = m_WorldPosition.X;
            checkPoint4.Y = m_WorldPosition.Y - 32;
            checkPoint5.X = m_WorldPosition.X;
            checkPoint5.Y = m_WorldPosition.Y - 31;
            checkPoint6.X = m_WorldPosition.X;
            checkPoint6.Y = m_WorldPosition.Y - _rectangleOrigin.Y - 84;
            checkPoint7.X = m_WorldPosition.X;
            checkPoint7.Y = m_WorldPosition.Y - 32;
            checkPoint8.X = m_WorldPosition.X;
            checkPoint8.Y = m_WorldPosition.Y - 31;
            checkPoint9.X = m_WorldPosition.X;
            checkPoint9.Y = m_WorldPosition.Y - _rectangleOrigin.Y - 84;
            checkPoint10.X = m_WorldPosition.X;
            checkPoint10.Y = m_WorldPosition.Y + _rectangleOrigin.Y + 16;
            checkPoint11.X = m_WorldPosition.X;
            checkPoint11.Y = m_WorldPosition.Y + _rectangleOrigin.Y + 48;
            checkPoint12.X = m_WorldPosition.X;
            checkPoint12.Y = m_WorldPosition.Y + _rectangleOrigin.Y + 84;
            #endregion
            // Kept on the instance for members that need this frame's geometry. The loops in this
            // method still index the geomList parameter directly.
            m_GeomList = geomList;
            // Per-frame reset. testPoints is emptied so each branch's indices refer only to points
            // it adds this frame. floorHit and playerCloseToWall start false and are set only by
            // probes that find floor or a nearby wall. wallSlideEnable and ledgeClimbEnable start
            // true and are cleared by probes that find blocking geometry. wallRunEnable starts
            // false, and only the jump and wallJumpJump branches turn it on.
            testPoints.Clear();
            floorHit = false;
            xOffset = 16;
            playerCloseToWall = false;
            wallSlideEnable = true;
            wallRunEnable = false;
            ledgeClimbEnable = true;
            // Facing decides which probes move to the front edge. Points 4 to 6 and 10 to 12 shift
            // by _rectangleOrigin.X toward the facing side, while 1 to 3 and 7 to 9 stay on the
            // center line. With X 100 and origin.X 16, facing right puts checkPoint4 at X 116 and
            // facing left at X 84. xOffset takes the same sign, so the jump branches' wall probe
            // is 16 units from center toward the facing side.
            if (playerDirection == false)
            {
                xOffset = -xOffset;
                checkPoint4.X = m_WorldPosition.X - _rectangleOrigin.X;
                checkPoint5.X = m_WorldPosition.X - _rectangleOrigin.X;
                checkPoint6.X = m_WorldPosition.X - _rectangleOrigin.X;
                checkPoint10.X = m_WorldPosition.X - _rectangleOrigin.X;
                checkPoint11.X = m_WorldPosition.X - _rectangleOrigin.X;
                checkPoint12.X = m_WorldPosition.X - _rectangleOrigin.X;
            }
            else
            {
                checkPoint4.X = m_WorldPosition.X + _rectangleOrigin.X;
                checkPoint5.X = m_WorldPosition.X + _rectangleOrigin.X;
                checkPoint6.X = m_WorldPosition.X + _rectangleOrigin.X;
                checkPoint10.X = m_WorldPosition.X + _rectangleOrigin.X;
                checkPoint11.X = m_WorldPosition.X + _rectangleOrigin.X;
                checkPoint12.X = m_WorldPosition.X + _rectangleOrigin.X;
            }
            // Invincibility has its own counter. timeSinceLastUpdate3 adds timeElapsed every frame
            // while the flag is set. Once the counter passes m_InvincibleTime, the flag drops and
            // the counter returns to 0, ready for the next grant. The two values are compared
            // directly, so they must use the same unit.
            if (m_Invincible == true)
            {
                timeSinceLastUpdate3 += timeElapsed;
                if (timeSinceLastUpdate3 > m_InvincibleTime)
                {
                    m_Invincible = false;
                    timeSinceLastUpdate3 = 0;
                }
            }
            // Health at or below zero forces the death state. The state guard stops
            // ChangeState(death) from being called again on every later frame while health stays
            // low.
            if (currentPlayerState != PlayerState.death && playerHealth <= 0)
                ChangeState(PlayerState.death);
            
            // Rope projectiles are stepped before the state switch. ropePosition is a shared
            // field: it is overwritten here with the projectile's position, and the rope-grab code
            // later in the frame reassigns it before using it.
            for (int i = 0; i < ropeProjectile.Count; i++)
            {
                if (ropeProjectile.ElementAt(i) != null)
                {
                    ropePosition = ropeProjectile.ElementAt(i).ProjectilePosition;
                    // When DeflectEnd reports true, a sound plays and the projectile is destroyed
                    // and removed. The break leaves the projectile loop at once, so any
                    // projectiles after it wait until the next frame.
                    if (ropeProjectile.ElementAt(i).DeflectEnd())
                    {
                        PauseScreen.SoundManager.Play("RopeBounceOff");
                        ropeProjectile.ElementAt(i).Destroy();
                        ropeProjectile.ElementAt(i).Equals(null);
                        ropeProjectile.Remove(ropeProjectile.ElementAt(i));
                        break;
                    }
                    #region CheckCollisionWithRope
                    // A projectile touching any existing player rope is deflected. The return
                    // exits the whole method, so no state branch and no damage check run this
                    // frame.
                    for (int j = 0; j < inRopeList.Count; j++)
                    {
                        if (inRopeList.ElementAt(j).Collide(ropePosition))
                        {
                            ropeProjectile.ElementAt(i).Deflect();
                            return;
                        }
                    }
                    #endregion
                    for (int geom = 0; geom < geomList.Count; geom++)
                    {
                        // For each geometry containing the projectile's point, the category string
                        // decides the outcome. A plain tile anchors a new rope. Crumbling tiles,
                        // gates and crushing blocks deflect the projectile. Any other category
                        // lets it keep flying.
                        if (geomList.ElementAt(geom).Collide(ropePosition))
                        {
                            if (geomList.ElementAt(geom).CollisionCategories.ToString() == tileCat)
                            {
                                // The rope's size depends on the drop below the hit point, read
                                // through DistanceFromGround. Beyond 256 units, RopeItem gets 8.
                                // Otherwise it gets one per full 32 units plus the space measured
                                // when the rope was thrown, capped at 8. Example: distance 100 and
                                // shootRopeSpace 2 give (int)(100 / 32) + 2 = 3 + 2 = 5. Distance
                                // 250 and space 2 give 7 + 2 = 9, which is clamped to 8. Either
                                // way the rope joins ropeList, ropeCount goes up by one and the
                                // attach sound plays.
                                if (ropeProjectile.ElementAt(i).DistanceFromGround() > 256)
                                {
                                    // Besides the physics simulator, the animation manager and the
                                    // camera offset, each new rope is passed one more than the
                                    // number of ropes in inRopeList and this player's number.
                                    ropeItem = new RopeItem(ropePosition, ref m_PhysicSimulator, m_AnimationManager, m_Camera.Offset, 8.0f, inRopeList.Count + 1, playerNo);
                                    ropeList.Add(ropeItem);
                                    ropeCount += 1;
                                    PauseScreen.SoundManager.Play("RopeAttach");
                                }
                                else
                                {
                                    int numOfRopes = (int)(ropeProjectile.ElementAt(i).DistanceFromGround() / 32) + shootRopeSpace;
                                    if (numOfRopes > 8)
                                    {
                                        numOfRopes = 8;
                                    }
                                    ropeItem = new RopeItem(ropePosition, ref m_PhysicSimulator, m_AnimationManager, m_Camera.Offset, numOfRopes, inRopeList.Count + 1, playerNo);
                                    ropeList.Add(ropeItem);
                                    ropeCount += 1;
                                    PauseScreen.SoundManager.Play("RopeAttach");
                                }
                                // Inside this branch the category already equals tileCat, so this
                                // test passes. A projectile that anchored a rope is therefore
                                // destroyed and removed, and break leaves the geometry loop so the
                                // removed entry is not read again.
                                if (geomList.ElementAt(geom).CollisionCategories.ToString() == crumblingTileCat || geomList.ElementAt(geom).CollisionCategories.ToString() == tileCat || geomList.ElementAt(geom).CollisionCategories.ToString() == disappearingTileCat)
                                {
                                    ropeProjectile.ElementAt(i).Destroy();
                                    ropeProjectile.ElementAt(i).Equals(null);
                                    ropeProjectile.Remove(ropeProjectile.ElementAt(i));
                                    break;
                                }
                            }
                            else
                            {
                                // Outside plain tiles, only crumbling tiles, gates and crushing
                                // blocks deflect. Every other category neither stops nor removes
                                // the projectile.
                                if (geomList.ElementAt(geom).CollisionCategories.ToString() == crumblingTileCat || geomList.ElementAt(geom).CollisionCategories.ToString() == gateCat || geomList.ElementAt(geom).CollisionCategories.ToString() == crushingBlockCat)
                                    ropeProjectile.ElementAt(i).Deflect();
                            }
                        }
                        else
                        {
                            // When this geometry does not contain the point, the projectile is
                            // retired once ProjectileDistanceExceed reports that it has gone past
                            // its range. That check runs for each geometry that misses, and the
                            // first true result removes the projectile and breaks out.
                            if (ropeProjectile.ElementAt(i).ProjectileDistanceExceed())
                            {
                                ropeProjectile.ElementAt(i).Destroy();
                                ropeProjectile.ElementAt(i).Equals(null);
                                ropeProjectile.Remove(ropeProjectile.ElementAt(i));
                                break;
                            }
                        }
                    }
                }
            }
            switch (currentPlayerState)
            {
                // Lock-opening state. While m_OpenLock is false, any horizontal velocity cancels
                // into walk and any vertical velocity cancels into jump, each returning at once.
                // Otherwise the state waits: for the tutorial screen to close when isTutorial is
                // set, or for animation frame 2 when isSwitch is set, before returning to idle.
                case PlayerState.openlock:
                    {
                        if ((playerPosition.X != 0 && !m_OpenLock))
                        {
                            ChangeState(PlayerState.walk);
                            return;
                        }
                        if ((playerPosition.Y != 0 && !m_OpenLock))
                        {
                            ChangeState(PlayerState.jump);
                            return;
                        }
                        // The tutorial flag is cleared together with the change to idle, so the
                        // change happens once per tutorial.
                        if (!PauseScreen.GetTutorialScreen && isTutorial)
                        {
                            ChangeState(PlayerState.idle);
                            isTutorial = false;
                        }

                        // For a switch, the hold lasts until animationFrame reaches 2; isSwitch is
                        // cleared with the change to idle so the check does not repeat.
                        if (isSwitch)
                        {
                            if (animationFrame == 2)
                            {
                                ChangeState(PlayerState.idle);
                                isSwitch = false;
                            }
                        }
                        PlayerAnimation(inGameTime);
                        break;
                    }
                // This case and the ones that follow up to initiateassist share one pattern.
                // Velocity is zeroed every frame and only the animation advances. None of these
                // branches calls ChangeState itself.
                case PlayerState.doorspawn:
                    {
                        playerPosition = Vector2.Zero;
                        PlayerAnimation(inGameTime);
                        break;
                    }
                case PlayerState.respawn:
                    {
                        playerPosition = Vector2.Zero;
                        PlayerAnimation(inGameTime);
                        break;
                    }
                case PlayerState.faintstart:
                    {
                        playerPosition = Vector2.Zero;
                        PlayerAnimation(inGameTime);
                        break;
                    }
                case PlayerState.faintend:
                    {
                        playerPosition = Vector2.Zero;
                        PlayerAnimation(inGameTime);
                        break;
                    }
                case PlayerState.bounce:
                    {
                        playerPosition = Vector2.Zero;
                        PlayerAnimation(inGameTime);
                        break;
                    }
                case PlayerState.doh:
                    {
                        playerPosition = Vector2.Zero;
                        PlayerAnimation(inGameTime);
                        break;
                    }
                case PlayerState.nice:
                    {
                        playerPosition = Vector2.Zero;
                        PlayerAnimation(inGameTime);
                        break;
                    }
                case PlayerState.victory:
                    {
                        playerPosition = Vector2.Zero;
                        PlayerAnimation(inGameTime);
                        break;
                    }
                case PlayerState.finishgrab:
                    {
                            playerPosition = Vector2.Zero;
                            PlayerAnimation(inGameTime);
                            break;
                    }
                case PlayerState.door:
                    {
                        playerPosition = Vector2.Zero;
                        PlayerAnimation(inGameTime);
                        break;
                    }
                case PlayerState.initiateassist:
                    {
                        playerPosition = Vector2.Zero;
                        PlayerAnimation(inGameTime);
                        break;
                    }
                // Helper hanging at a ledge for the partner. m_IsAssist stays true while in this
                // state and velocity is held at zero. If a grab press succeeds while
                // m_NextPlayer.GrabbingPlayer() is false, the helper returns to the ledge state
                // and LedgeJump runs. Otherwise a positive code from AssistLedgeInput picks an
                // exit, and any other code leaves the helper in place.
                case PlayerState.assistledge:
                    {
                        {
                            m_IsAssist = true;
                            // AssistLedgeInput is called every frame before the grab test, whether
                            // or not the grab path is taken.
                            int next = AssistLedgeInput(input);
                            playerPosition = Vector2.Zero;
                            if (RopeRingLedgeGrab(input) && m_NextPlayer.GrabbingPlayer()==false)
                            {
                                ChangeState(PlayerState.ledge);
                                // LedgeJump runs with the camera offset added to m_WorldPosition.
                                // The offset is removed right after, so the stored position stays
                                // in the frame that the point tests against geomList use.
                                // m_IsAssist is cleared once the helper is back on the ledge.
                                m_WorldPosition += m_Camera.Offset;
                                LedgeJump(geomList);
                                m_WorldPosition -= m_Camera.Offset;
                                m_IsAssist = false;
                            }
                            else if(next>0)
                            {
                                switch (next)
                                {
                                    // Code 1 drops off the ledge. The body shifts by
                                    // animationLedgeOffset.X away from the facing side (left when
                                    // facing right), is marked airborne and falls in the jump
                                    // state.
                                    case 1:
                                        if (playerDirection == true)
                                        {
                                            m_WorldPosition -= new Vector2(animationLedgeOffset.X + 0, 0);
                                        }
                                        else
                                        {
                                            m_WorldPosition += new Vector2(animationLedgeOffset.X + 0, 0);
                                        }
                                        playerInAir = true;
                                        ChangeState(PlayerState.jump);
                                        break;
                                    // Code 2 wall-jumps away. It does nothing while the partner is
                                    // in playergrab or pull, so the helper stays put during those
                                    // partner states.
                                    case 2:
                                        //Jump Off
                                        if (m_NextPlayer.currentPlayerState != PlayerState.playergrab && m_NextPlayer.currentPlayerState != PlayerState.pull)
                                            WallJump();
                                        break;
                                    default:
                                        break;
                                }
                            }
                            PlayerAnimation(inGameTime);
                            break;
                        }
                    }
                // Pulling clears m_IsAssist and freezes the player while the animation plays.
                case PlayerState.pull:
                    {
                        {
                            m_IsAssist = false;
                            playerPosition = Vector2.Zero;
                            PlayerAnimation(inGameTime);
                            break;
                        }
                    }
                // While in this state the player copies the partner's facing every frame, so a
                // partner turning turns this player too. This player's own velocity is held at
                // zero.
                case PlayerState.playergrab:
                    {
                        playerDirection = m_NextPlayer.GetPlayerDirection;
                        playerPosition = Vector2.Zero;
                        PlayerAnimation(inGameTime);
                        break;
                    }
                // Rope throw. The animation advances first, then six probes are placed 16 and 32
                // units past the front edge, at center height and at 8 units above and below it.
                case PlayerState.shootrope:
                    {
                        {
                            PlayerAnimation(inGameTime);
                            if (playerDirection == true)
                            {
                                testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X + 16, m_WorldPosition.Y));
                                testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X + 32, m_WorldPosition.Y));
                                testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X + 16, m_WorldPosition.Y + 8));
                                testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X + 32, m_WorldPosition.Y + 8));
                                testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X + 16, m_WorldPosition.Y - 8));
                                testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X + 32, m_WorldPosition.Y - 8));
                            }
                            else
                            {
                                testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X - 16, m_WorldPosition.Y));
                                testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X - 32, m_WorldPosition.Y));
                                testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X - 16, m_WorldPosition.Y + 8));
                                testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X - 32, m_WorldPosition.Y + 8));
                                testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X - 16, m_WorldPosition.Y - 8));
                                testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X - 32, m_WorldPosition.Y - 8));
                            }
                            // If any geometry, of any category, contains one of the six probes,
                            // there is no room to throw. The state returns to idle and the
                            // RopePickup item is restored to the inventory. break stops at the
                            // first blocking geometry, so the item is restored at most once per
                            // frame.
                            for (int i = 0; i < geomList.Count; i++)
                            {
                                if (geomList.ElementAt(i).Collide(testPoints.ElementAt(0))
                                    || geomList.ElementAt(i).Collide(testPoints.ElementAt(1))
                                    || geomList.ElementAt(i).Collide(testPoints.ElementAt(2))
                                    || geomList.ElementAt(i).Collide(testPoints.ElementAt(3))
                                    || geomList.ElementAt(i).Collide(testPoints.ElementAt(4))
                                    || geomList.ElementAt(i).Collide(testPoints.ElementAt(5)))
                                {
                                    ChangeState(PlayerState.idle);
                                    m_Inventory.RestoreItem("RopePickup");
                                    break;
                                }
                            }
                            // The projectile is created once per throw, on animation frame 4.
                            // m_ThrownRope latches to true so later frames on the same animation
                            // do not spawn more.
                            if (!m_ThrownRope && animationFrame == 4)
                            {
                                m_ThrownRope = true;
                                #region SpaceChecker
                                if (playerDirection == true)
                                {
                                    // SpaceChecker is measured from the launch point 16 units past
                                    // the front edge, and its result, cast to int, is stored in
                                    // shootRopeSpace. The projectile loop reads that value when
                                    // this projectile later sticks to a tile, adding it to the
                                    // rope count.
                                    shootRopeSpace = (int)SpaceChecker(new Vector2(m_WorldPosition.X + _rectangleOrigin.X + 16, m_WorldPosition.Y), geomList);
                                }
                                else
                                {
                                    shootRopeSpace = (int)SpaceChecker(new Vector2(m_WorldPosition.X - _rectangleOrigin.X - 16, m_WorldPosition.Y), geomList);
                                }
                                #endregion
                                // The camera offset is added to m_WorldPosition only while the
                                // projectile is constructed at 16 units past the front edge. It is
                                // subtracted again right after, so the player's stored position is
                                // unchanged.
                                m_WorldPosition += m_Camera.Offset;
                                {
                                    if (playerDirection == true)
                                    {
                                        ropeProjectile.Add(new RopeProjectile(new Vector2(m_WorldPosition.X + _rectangleOrigin.X + 16, m_WorldPosition.Y), ref m_PhysicSimulator, m_AnimationManager, ref m_Camera));
                                    }
                                    else
                                    {
                                        ropeProjectile.Add(new RopeProjectile(new Vector2(m_WorldPosition.X - _rectangleOrigin.X - 16, m_WorldPosition.Y), ref m_PhysicSimulator, m_AnimationManager, ref m_Camera));
                                    }
                                
                                }
                                m_WorldPosition -= m_Camera.Offset;
                            }
                            // The thrower cannot move sideways. If any vertical velocity remains,
                            // TestGroundCollision handles landing or falling.
                            playerPosition.X = 0;
                            if (playerPosition.Y != 0)
                            {
                                TestGroundCollision(geomList, inRopeList, input);
                            }
                            break;
                        }
                    }
                // The three balloon float states share one branch. ResetFallDistance runs every
                // frame in these states.
                case PlayerState.balloonstart:
                case PlayerState.balloon:
                case PlayerState.balloonend:
                    {
                        ResetFallDistance();
                        #region testPoints
                        // Horizontal drift is clamped to the range -0.14 to 0.14; for example 0.3
                        // becomes 0.14 and -0.2 becomes -0.14.
                        if (playerPosition.X > 0.14f)
                        {
                            playerPosition.X = 0.14f;
                        }
                        else if (playerPosition.X < -0.14f)
                        {
                            playerPosition.X = -0.14f;
                        }
                        // Vertical speed outside 0 to 0.05 becomes 0.05. An upward -0.3 and a fast
                        // 0.4 both turn into a slow 0.05 descent, while 0.02 is kept.
                        if (playerPosition.Y > 0.05f || playerPosition.Y < 0.0f)
                        {
                            playerPosition.Y = 0.05f;
                        }
                        // Two side probes go on the edge toward the direction of travel, at the
                        // top and bottom; the left edge is used when X velocity is zero or
                        // negative. Three probes then go below center at 48, 32 and 16 units past
                        // the bottom edge, followed by the same three heights 16 units to each
                        // side. The loop below reads indices 0 to 4.
                        if (playerPosition.X > 0)
                        {
                            testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X, m_WorldPosition.Y - _rectangleOrigin.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X, m_WorldPosition.Y + _rectangleOrigin.Y));
                        }
                        else
                        {
                            testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X, m_WorldPosition.Y - _rectangleOrigin.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X, m_WorldPosition.Y + _rectangleOrigin.Y));
                        }
                        testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y + 48));
                        testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y + 32));
                        testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y + 16));
                        testPoints.Add(new Vector2(m_WorldPosition.X + 16, m_WorldPosition.Y + _rectangleOrigin.Y + 48));
                        testPoints.Add(new Vector2(m_WorldPosition.X + 16, m_WorldPosition.Y + _rectangleOrigin.Y + 32));
                        testPoints.Add(new Vector2(m_WorldPosition.X + 16, m_WorldPosition.Y + _rectangleOrigin.Y + 16));
                        testPoints.Add(new Vector2(m_WorldPosition.X - 16, m_WorldPosition.Y + _rectangleOrigin.Y + 48));
                        testPoints.Add(new Vector2(m_WorldPosition.X - 16, m_WorldPosition.Y + _rectangleOrigin.Y + 32));
                        testPoints.Add(new Vector2(m_WorldPosition.X - 16, m_WorldPosition.Y + _rectangleOrigin.Y + 16));
                        #endregion

                        #region collisionTest
                        for (int i = 0; i < geomList.Count; i++)
                        {
                            // A side probe inside solid geometry stops horizontal drift. The
                            // category list leaves out ropes, rope heads and breaks, rings, thin
                            // ledges, plug switches, shooters, crushing backgrounds and bear
                            // traps, so those never block the float.
                            if (geomList.ElementAt(i).Collide(testPoints.ElementAt(0)) || geomList.ElementAt(i).Collide(testPoints.ElementAt(1)))
                            {
                                if (geomList.ElementAt(i).CollisionCategories.ToString() != ropeCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeHeadCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeBreakCat && geomList.ElementAt(i).CollisionCategories.ToString() != ringCat && geomList.ElementAt(i).CollisionCategories.ToString() != thinLedgeCat && geomList.ElementAt(i).CollisionCategories.ToString() != plugSwitchCat && geomList.ElementAt(i).CollisionCategories.ToString() != shootingCat && geomList.ElementAt(i).CollisionCategories.ToString() != crushingBGCat && geomList.ElementAt(i).CollisionCategories.ToString() != bearTrapCat && geomList.ElementAt(i).CollisionCategories.ToString() != crushingBGCat)
                                {
                                    playerPosition.X = 0.0f;
                                }
                            }
                            // Probes 2 to 4 lie below the feet at 48, 32 and 16 units, so ground
                            // is detected before the body reaches it.
                            if (geomList.ElementAt(i).Collide(testPoints.ElementAt(2))
                                || geomList.ElementAt(i).Collide(testPoints.ElementAt(3))
                                || geomList.ElementAt(i).Collide(testPoints.ElementAt(4)))
                            {
                                if (geomList.ElementAt(i).CollisionCategories.ToString() != ropeCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeHeadCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeBreakCat && geomList.ElementAt(i).CollisionCategories.ToString() != ringCat && geomList.ElementAt(i).CollisionCategories.ToString() != thinLedgeCat && geomList.ElementAt(i).CollisionCategories.ToString() != plugSwitchCat && geomList.ElementAt(i).CollisionCategories.ToString() != shootingCat && geomList.ElementAt(i).CollisionCategories.ToString() != crushingBGCat && geomList.ElementAt(i).CollisionCategories.ToString() != bearTrapCat && geomList.ElementAt(i).CollisionCategories.ToString() != crushingBGCat)
                                {
                                    // Ground below ends the float. During balloonstart or balloon,
                                    // m_Respawn is cleared, the state becomes balloonend and the
                                    // method returns at once. Once already in balloonend, vertical
                                    // motion simply stops so the player settles on the surface.
                                    if (currentPlayerState == PlayerState.balloonstart || currentPlayerState == PlayerState.balloon && currentPlayerState != PlayerState.balloonend)
                                    {
                                        m_Respawn = false;
                                        ChangeState(PlayerState.balloonend);
                                        return;
                                    }
                                    else if (currentPlayerState == PlayerState.balloonend)
                                    {
                                        playerPosition.Y = 0.0f;
                                    }
                                }

                            }
                        }
                        #endregion

                        PlayerAnimation(inGameTime);
                        break;
                    }
                case PlayerState.death:
                    {
                        // Death clears invincibility and stops sideways motion, while vertical
                        // motion continues until the ground check below.
                        m_Invincible = false;
                        PlayerAnimation(inGameTime);
                        playerPosition.X = 0.0f;
                        for (int geom = 0; geom < geomList.Count; geom++)
                        {
                            // Any geometry containing the bottom center point freezes all motion.
                            // The player keeps falling until that point is inside something.
                            if (geomList.ElementAt(geom).Collide(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y)))
                            {
                                playerPosition = Vector2.Zero;
                                // On animation frame 9 while grounded, one skull is recorded at
                                // the position plus the camera offset. m_playerIsDead latches to
                                // true so later frames and other grounded geometry add no more.
                                if (animationFrame == 9 && !m_playerIsDead)
                                {
                                    m_playerIsDead = true;
                                    m_SkullList.Add(m_WorldPosition + m_Camera.Offset);
                                }
                            }
                        }
                        break;
                    }
                // Damage knock-back. climbObject is cleared and the animation advances. Each
                // geometry other than a crushing block is then tested against the body and its
                // center.
                case PlayerState.damage:
                    {
                        climbObject = false;
                        PlayerAnimation(inGameTime);
                        for (int geom = 0; geom < geomList.Count; geom++)
                        {
                            if (geomList.ElementAt(geom).CollisionCategories.ToString() != crushingBlockCat)
                            {
                                // While airborne, any overlap between this geometry and the body
                                // rectangle stops sideways motion.
                                if (playerInAir && geomList.ElementAt(geom).Collide(_rectangleGeom))
                                {
                                    playerPosition.X = 0.0f;
                                }
                                // The bottom center point inside geometry stops vertical motion,
                                // which ends the knock-back fall on the ground.
                                if (geomList.ElementAt(geom).Collide(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y)))
                                {
                                    playerPosition.Y = 0.0f;
                                }
                                // When CheckCollision2 reports the center inside geometry,
                                // sideways motion stops and the body is moved out along X. Facing
                                // right uses GetNewXFromRight and facing left uses
                                // GetNewXFromLeft, keeping the current Y.
                                if (CheckCollision2(geomList.ElementAt(geom), new Vector2(m_WorldPosition.X, m_WorldPosition.Y)))
                                {
                                    playerPosition.X = 0.0f;
                                    if (playerDirection)
                                    {
                                        m_WorldPosition = new Vector2(GetNewXFromRight(geomList.ElementAt(geom), m_WorldPosition, _rectangleOrigin), m_WorldPosition.Y);
                                    }
                                    else
                                    {
                                        m_WorldPosition = new Vector2(GetNewXFromLeft(geomList.ElementAt(geom), m_WorldPosition, _rectangleOrigin), m_WorldPosition.Y);
                                    }
                                }
                            }

                        }
                        break;
                    }
                // Hanging from a ring. Three side probes (top, middle, bottom) go on the edge
                // toward X motion, the left edge when not moving right. Ropes are skipped
                // entirely, and only plain, crumbling and disappearing tiles stop sideways swing.
                case PlayerState.ring:
                    {
                        #region ringstate
                        PlayerAnimation(inGameTime);
                        if (playerPosition.X > 0)
                        {
                            testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X, m_WorldPosition.Y - _rectangleOrigin.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X, m_WorldPosition.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X, m_WorldPosition.Y + _rectangleOrigin.Y));
                        }
                        else
                        {
                            testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X, m_WorldPosition.Y - _rectangleOrigin.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X, m_WorldPosition.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X, m_WorldPosition.Y + _rectangleOrigin.Y));
                        }
                        for (int i = 0; i < geomList.Count; i++)
                        {
                            if (geomList.ElementAt(i).CollisionCategories.ToString() != ropeCat)
                            {
                                if (geomList.ElementAt(i).Collide(testPoints.ElementAt(0)) || geomList.ElementAt(i).Collide(testPoints.ElementAt(1)) || geomList.ElementAt(i).Collide(testPoints.ElementAt(2)))
                                {
                                    if (geomList.ElementAt(i).CollisionCategories.ToString() == tileCat || geomList.ElementAt(i).CollisionCategories.ToString() == crumblingTileCat || geomList.ElementAt(i).CollisionCategories.ToString() == disappearingTileCat)
                                    {
                                        playerPosition.X = 0.0f;
                                    }
                                }
                            }
                        }
                        // Drifting out of ringGeom's bounding box, or pressing down, drops the
                        // player into jump and clears playerIsOnRing so the jump branch can grab a
                        // ring again. ringGeom is read without a null check; every entry into the
                        // ring state in this method assigns it first.
                        if (!AABB.Intersect(ref ringGeom.AABB, ref _rectangleGeom.AABB) || playerDownButtonPressed)
                        {
                            ChangeState(PlayerState.jump);
                            playerInAir = true;
                            animationToggled = false;
                            playerIsOnRing = false;
                        }
                        break;
                        #endregion
                    }
                // Hanging from a thin ledge while moving along it. Side probes are placed as in
                // the ring state.
                case PlayerState.tightledge:
                    {
                        #region tightledgestate
                        PlayerAnimation(inGameTime);
                        if (playerPosition.X > 0)
                        {
                            testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X, m_WorldPosition.Y - _rectangleOrigin.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X, m_WorldPosition.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X, m_WorldPosition.Y + _rectangleOrigin.Y));
                        }
                        else
                        {
                            testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X, m_WorldPosition.Y - _rectangleOrigin.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X, m_WorldPosition.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X, m_WorldPosition.Y + _rectangleOrigin.Y));
                        }
                        // Ledge climbing is allowed only if none of checkPoint4, 5, 7 and 8 is
                        // inside any geometry. These points are 31 to 32 units above center, at
                        // the front edge and on the center line.
                        for (int i = 0; i < geomList.Count; i++)
                        {
                            if (geomList.ElementAt(i).Collide(checkPoint4) || geomList.ElementAt(i).Collide(checkPoint5) || geomList.ElementAt(i).Collide(checkPoint8) || geomList.ElementAt(i).Collide(checkPoint7))
                            {
                                ledgeClimbEnable = false;
                                break;
                            }
                        }
                        for (int i = 0; i < geomList.Count; i++)
                        {
                            if (geomList.ElementAt(i).CollisionCategories.ToString() != ropeCat)
                            {
                                if (geomList.ElementAt(i).Collide(testPoints.ElementAt(0)) || geomList.ElementAt(i).Collide(testPoints.ElementAt(1)) || geomList.ElementAt(i).Collide(testPoints.ElementAt(2)))
                                {
                                    // When climbing is allowed, a side hit first lets CheckLedge
                                    // start a ledge move. A true result means it took over, so the
                                    // method returns. Otherwise, or when climbing is blocked,
                                    // sideways motion stops.
                                    if (ledgeClimbEnable)
                                    {
                                        if (CheckLedge(geomList.ElementAt(i), testPoints.ElementAt(0), i, geomList))
                                        {
                                            return;
                                        }
                                        playerPosition.X = 0.0f;
                                    }
                                    else
                                    {
                                        playerPosition.X = 0.0f;
                                    }
                                }
                                //tight ledge
                                if (geomList.ElementAt(i).Collide(_rectangleGeom))
                                {
                                    // Any thin ledge overlapping the body becomes tightLedgeGeom.
                                    // Moving onto a neighbouring thin-ledge piece therefore keeps
                                    // the hang alive in the release test below.
                                    if (geomList.ElementAt(i).CollisionCategories.ToString() == thinLedgeCat)
                                    {
                                        tightLedgeGeom = geomList.ElementAt(i);
                                    }
                                }
                            }
                        }
                        // Leaving tightLedgeGeom's bounding box, or pressing down, drops the
                        // player into jump and clears playerIsOnTightLedge. tightLedgeGeom is read
                        // without a null check; entries into this state in this method assign it
                        // first.
                        if (!AABB.Intersect(ref tightLedgeGeom.AABB, ref _rectangleGeom.AABB) || playerDownButtonPressed)
                        {
                            ChangeState(PlayerState.jump);
                            playerIsOnTightLedge = false;
                            playerInAir = true;
                        }
                        break;
                        #endregion
                    }
                case PlayerState.climb:
                    {
                        #region climbstate
                        // Climbing a rope, with climbObject held true. Probes sit at X+8, center
                        // and X-8 on the top and bottom edges, added in top, bottom order, so
                        // indices 0, 2 and 4 are top points and 1, 3 and 5 are bottom points.
                        PlayerAnimation(inGameTime);
                        climbObject = true;
                        testPoints.Add(new Vector2(m_WorldPosition.X + 8, m_WorldPosition.Y - _rectangleOrigin.Y));
                        testPoints.Add(new Vector2(m_WorldPosition.X + 8, m_WorldPosition.Y + _rectangleOrigin.Y));
                        testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y - _rectangleOrigin.Y));
                        testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y));
                        testPoints.Add(new Vector2(m_WorldPosition.X - 8, m_WorldPosition.Y - _rectangleOrigin.Y));
                        testPoints.Add(new Vector2(m_WorldPosition.X - 8, m_WorldPosition.Y + _rectangleOrigin.Y));
                        for (int i = 0; i < geomList.Count; i++)
                        {
                            // Any top probe inside solid geometry pushes the body down with
                            // GetNewYFromTop. The exclusion list also skips doors here.
                            if (geomList.ElementAt(i).Collide(testPoints.ElementAt(0)) || geomList.ElementAt(i).Collide(testPoints.ElementAt(2)) || geomList.ElementAt(i).Collide(testPoints.ElementAt(4)))
                            {
                                if (geomList.ElementAt(i).CollisionCategories.ToString() != ropeCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeHeadCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeBreakCat && geomList.ElementAt(i).CollisionCategories.ToString() != ringCat && geomList.ElementAt(i).CollisionCategories.ToString() != thinLedgeCat && geomList.ElementAt(i).CollisionCategories.ToString() != plugSwitchCat && geomList.ElementAt(i).CollisionCategories.ToString() != shootingCat && geomList.ElementAt(i).CollisionCategories.ToString() != crushingBGCat && geomList.ElementAt(i).CollisionCategories.ToString() != bearTrapCat && geomList.ElementAt(i).CollisionCategories.ToString() != crushingBGCat && geomList.ElementAt(i).CollisionCategories.ToString() != doorCat)
                                {
                                    m_WorldPosition = new Vector2(m_WorldPosition.X, GetNewYFromTop(geomList.ElementAt(i), m_WorldPosition, _rectangleOrigin));
                                }
                            }
                            else
                            {
                                // The bottom probe at X+8 is checked only when no top probe hit
                                // this geometry. Reaching a plain, crumbling or disappearing tile
                                // ends the climb: vertical motion stops, GetNewYFromFloor stands
                                // the body on the tile, and the state becomes idle on the ground.
                                // Any other solid category pushes the body with GetNewYFromTop
                                // instead.
                                if (geomList.ElementAt(i).Collide(testPoints.ElementAt(1)))
                                {
                                    if (geomList.ElementAt(i).CollisionCategories.ToString() != ropeCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeHeadCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeBreakCat && geomList.ElementAt(i).CollisionCategories.ToString() != ringCat && geomList.ElementAt(i).CollisionCategories.ToString() != thinLedgeCat && geomList.ElementAt(i).CollisionCategories.ToString() != doorCat)
                                    {
                                        if (geomList.ElementAt(i).CollisionCategories.ToString() == tileCat || geomList.ElementAt(i).CollisionCategories.ToString() == crumblingTileCat || geomList.ElementAt(i).CollisionCategories.ToString() == disappearingTileCat)
                                        {
                                            playerPosition.Y = 0.0f;
                                            m_WorldPosition = new Vector2(m_WorldPosition.X, GetNewYFromFloor(geomList.ElementAt(i), m_WorldPosition, _rectangleOrigin));
                                            playerIsClimbing = false;
                                            ChangeState(PlayerState.idle);
                                            playerInAir = false;
                                        }
                                        else
                                        {
                                            m_WorldPosition = new Vector2(m_WorldPosition.X, GetNewYFromTop(geomList.ElementAt(i), m_WorldPosition, _rectangleOrigin));
                                        }
                                    }
                                }
                            }
                            // Geometry overlapping the body updates what is being climbed. Any
                            // rope or rope-head piece becomes ropeGeom, so the release test at the
                            // end follows the last rope piece that overlapped.
                            if (geomList.ElementAt(i).Collide(_rectangleGeom))
                            {
                                if (geomList.ElementAt(i).CollisionCategories.ToString() == ropeCat || geomList.ElementAt(i).CollisionCategories.ToString() == ropeHeadCat)
                                {
                                    ropeGeom = geomList.ElementAt(i);
                                }
                                switch (geomList.ElementAt(i).CollisionCategories.ToString())
                                {
                                    // Geometry whose category string is Cat9 is handled as a ring.
                                    // While the player is not already on one, it becomes ringGeom
                                    // and its body position is stored. A successful
                                    // RopeRingLedgeGrab then moves the player from the rope to the
                                    // ring and returns.
                                    case "Cat9":
                                        if (!playerIsOnRing)
                                        {
                                            ringGeom = geomList.ElementAt(i);
                                            ringPosition = geomList.ElementAt(i).Body.Position;
                                            playerShiftRing = false;
                                            if (RopeRingLedgeGrab(input))
                                            {
                                                playerIsOnRing = true;
                                                playerInAir = false;
                                                playerPosition = Vector2.Zero;
                                                if (!playerShiftRing)
                                                {
                                                    // The snap hangs the body 24 units below the ring's
                                                    // body position, because adding _rectangleOrigin.Y
                                                    // and then subtracting the gap leaves Y equal to
                                                    // ringPosition.Y + 24. Example: ring Y 100, body Y
                                                    // 140 and origin.Y 32 give 172, minus (172 - 100 -
                                                    // 24) = 48, which leaves 124. playerShiftRing is
                                                    // cleared just above, so this snap runs on each
                                                    // successful grab.
                                                    m_WorldPosition = new Vector2(m_WorldPosition.X, _rectangleOrigin.Y + m_WorldPosition.Y);
                                                    m_WorldPosition -= new Vector2(0, m_WorldPosition.Y - ringPosition.Y - 24);
                                                }

                                                playerShiftRing = true;
                                                climbObject = false;
                                                ChangeState(PlayerState.ring);
                                                playerDownButtonPressed = false;
                                                ResetFallDistance();
                                                return;
                                            }
                                        }
                                        break;
                                    // Category Cat11 is handled as a thin ledge, following the
                                    // same pattern. The geometry and its body position are stored,
                                    // and a successful grab snaps the body, switches to tightledge
                                    // and returns.
                                    case "Cat11":
                                        if (!playerIsOnTightLedge)
                                        {
                                            tightLedgeGeom = geomList.ElementAt(i);
                                            tightLedgePosition = geomList.ElementAt(i).Body.Position;
                                            playerShiftTightLedge = false;
                                            if (RopeRingLedgeGrab(input))
                                            {
                                                playerIsOnTightLedge = true;
                                                playerInAir = false;
                                                playerPosition = Vector2.Zero;
                                                playerDownButtonPressed = false;
                                                if (!playerShiftTightLedge)
                                                {
                                                    m_WorldPosition = new Vector2(m_WorldPosition.X, _rectangleOrigin.Y + m_WorldPosition.Y);
                                                    // The two steps leave Y exactly at
                                                    // tightLedgePosition.Y, with no extra gap as there
                                                    // is for rings.
                                                    m_WorldPosition -= new Vector2(0, m_WorldPosition.Y - tightLedgePosition.Y);
                                                }
                                                playerShiftTightLedge = true;
                                                climbObject = false;
                                                ChangeState(PlayerState.tightledge);
                                                ResetFallDistance();
                                                return;
                                            }
                                        }
                                        break;
                                    default: break;
                                }
                            }
                        }
                        // After the scan, leaving a stored thin ledge's or ring's bounding box
                        // clears the matching on-flag so the next contact can grab it again. The
                        // geometry references themselves are kept.
                        if (tightLedgeGeom != null)
                        {
                            if (!AABB.Intersect(ref tightLedgeGeom.AABB, ref _rectangleGeom.AABB))
                            {
                                playerIsOnTightLedge = false;
                            }
                        }
                        if (ringGeom != null)
                        {
                            if (!AABB.Intersect(ref ringGeom.AABB, ref _rectangleGeom.AABB))
                            {
                                playerIsOnRing = false;
                            }
                        }
                        // Sliding off the rope's bounding box drops the player into jump and
                        // clears playerIsClimbing. ropeGeom is dereferenced without a null check,
                        // so this state depends on it having been set when the climb began.
                        if (!AABB.Intersect(ref ropeGeom.AABB, ref _rectangleGeom.AABB))
                        {
                            ChangeState(PlayerState.jump);
                            playerIsClimbing = false;
                            playerInAir = true;
                        }
                        break;
                        #endregion
                    }
                case PlayerState.idle:
                    {
                        PlayerAnimation(inGameTime);
                        // Idle and walk hand ground, fall and other interaction checks to
                        // TestGroundCollisionWithExtra.
                        TestGroundCollisionWithExtra(geomList, inRopeList, input);
                        break;
                    }
                case PlayerState.walk:
                    {
                        PlayerAnimation(inGameTime);
                        TestGroundCollisionWithExtra(geomList, inRopeList, input);
                        break;
                    }
                case PlayerState.run:
                    {
                        PlayerAnimation(inGameTime);
                        // tempCheck records whether geometry was found above center at the front
                        // edge when a wall is hit.
                        bool tempCheck = false;
                        // Upward velocity starts the jump state, but the rest of this branch still
                        // runs this frame.
                        if (playerPosition.Y < 0)
                        {
                            ChangeState(PlayerState.jump);
                        }
                        // A change of facing hands off to PlayerTurn and returns before any
                        // probing.
                        if (playerDirection != oldPlayerDirection)
                        {
                            PlayerTurn();
                            return;
                        }
                        else
                        {
                            #region testpoints
                            // Probes 0 to 2 are 18 units inside the front edge, at the top, center
                            // and bottom. Probes 3 to 5 are 16 units below the feet: 17 units in
                            // from the left edge, at center, and 17 units in from the right edge.
                            // Two deep points at three times _rectangleOrigin.Y below center
                            // follow.
                            if (playerDirection == true)
                            {
                                testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X - 18, m_WorldPosition.Y - _rectangleOrigin.Y));
                                testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X - 18, m_WorldPosition.Y));
                                testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X - 18, m_WorldPosition.Y + _rectangleOrigin.Y));
                                testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X + 17, m_WorldPosition.Y + _rectangleOrigin.Y + 16));
                                testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y + 16));
                                testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X - 17, m_WorldPosition.Y + _rectangleOrigin.Y + 16));
                            }
                            else
                            {
                                testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X + 18, m_WorldPosition.Y - _rectangleOrigin.Y));
                                testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X + 18, m_WorldPosition.Y));
                                testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X + 18, m_WorldPosition.Y + _rectangleOrigin.Y));
                                testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X + 17, m_WorldPosition.Y + _rectangleOrigin.Y + 16));
                                testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y + 16));
                                testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X - 17, m_WorldPosition.Y + _rectangleOrigin.Y + 16));
                            }
                            testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y * 3));
                            testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y * 3));
                            #endregion
                            #region Collisiontest
                            for (int i = 0; i < geomList.Count; i++)
                            {
                                #region CollideLeftRight
                                // A front probe inside solid geometry means a wall. This exclusion
                                // list also lets pressure switches, bubbles and doors pass.
                                if (geomList.ElementAt(i).Collide(testPoints.ElementAt(0)) || geomList.ElementAt(i).Collide(testPoints.ElementAt(1)) || geomList.ElementAt(i).Collide(testPoints.ElementAt(2)))
                                {
                                    if (geomList.ElementAt(i).CollisionCategories.ToString() != ropeCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeHeadCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeBreakCat && geomList.ElementAt(i).CollisionCategories.ToString() != ringCat && geomList.ElementAt(i).CollisionCategories.ToString() != thinLedgeCat && geomList.ElementAt(i).CollisionCategories.ToString() != pressureSwitchCat && geomList.ElementAt(i).CollisionCategories.ToString() != plugSwitchCat && geomList.ElementAt(i).CollisionCategories.ToString() != shootingCat && geomList.ElementAt(i).CollisionCategories.ToString() != bearTrapCat && geomList.ElementAt(i).CollisionCategories.ToString() != crushingBGCat && geomList.ElementAt(i).CollisionCategories.ToString() != bubbleCat && geomList.ElementAt(i).CollisionCategories.ToString() != doorCat)
                                    {
                                        // If checkPoint4, 32 units above center at the front edge,
                                        // is inside any geometry, the run ends in idle.
                                        // m_CurrentWallHitDelayTime is then set to 200, which arms
                                        // a wall run for a jump that follows. Otherwise both
                                        // velocity components are zeroed and the state is left
                                        // unchanged.
                                        for (int geom = 0; geom < geomList.Count; geom++)
                                        {
                                            if (geomList.ElementAt(geom).Collide(checkPoint4))
                                            {
                                                tempCheck = true;
                                                break;
                                            }
                                        }
                                        if (tempCheck)
                                        {
                                            playerPosition.X = 0.0f;
                                            ChangeState(PlayerState.idle);
                                            playerInAir = false;
                                            m_CurrentWallHitDelayTime = 200;
                                            playerPosition.X = 0.0f;
                                        }
                                        else
                                        {
                                            playerPosition = Vector2.Zero;
                                        }
                                        
                                    }
                                }
                                #endregion
                                #region CollideGround
                                // Geometry other than thin ledges and spikes under any of the
                                // three foot probes counts as floor. With none found, the run
                                // turns into a fall in the jump state.
                                if (geomList.ElementAt(i).Collide(testPoints.ElementAt(3)) || geomList.ElementAt(i).Collide(testPoints.ElementAt(4)) || geomList.ElementAt(i).Collide(testPoints.ElementAt(5)))
                                {
                                    if (geomList.ElementAt(i).CollisionCategories.ToString() != thinLedgeCat && geomList.ElementAt(i).CollisionCategories.ToString() != spikesCat)
                                    {
                                        floorHit = true;
                                    }
                                    
                                }
                                #endregion
                            }
                            if (floorHit == false)
                            {
                                ChangeState(PlayerState.jump);
                                playerInAir = true;
                            }
                            // Releasing the run input drops to walk. Holding down at a speed of at
                            // least playerVelocityToRoll, with the analog stick pressed precisely
                            // down, starts a roll.
                            if (playerRunning != true)
                            {
                                ChangeState(PlayerState.walk);
                            }
                            if (playerDownPressed && System.Math.Abs(playerPosition.X) >= playerVelocityToRoll && input.ButtonHandler.CheckIfAnalogPreciselyDown(controllerNo))
                            {
                                StartRolling();
                            }
                            #endregion
                        }
                        // Checked last, after the wall handling may have zeroed velocity. Zero
                        // horizontal speed calls ChangeState(idle), coming after any state change
                        // made above in this frame.
                        if (playerPosition.X == 0)
                        {
                            ChangeState(PlayerState.idle);
                            playerInAir = false;
                        }
                        break;
                    }
                case PlayerState.turn:
                    {
                        PlayerAnimation(inGameTime);
                        TestGroundCollisionWithExtra(geomList, inRopeList, input);
                        // Turning uses the idle ground checks and adds 0.015 per frame to the
                        // speed toward the new facing. Starting from -0.3, the speed reaches 0
                        // after 20 frames.
                        if (playerDirection == true)
                        {
                            playerPosition.X += 0.015f;
                        }
                        else
                        {
                            playerPosition.X -= 0.015f;
                        }
                        break;
                    }
                case PlayerState.jump:
                    {
                        PlayerAnimation(inGameTime);
                        // Airborne jump. wallRunEnable and ledgeJumpable are set for this frame
                        // only, since the frame start resets wallRunEnable.
                        wallRunEnable = true;
                        ledgeJumpable = true;

                        // Probes 0 to 2 sit 18 units inside the front edge: at the top, at center,
                        // and 16 units above the bottom.
                        if (playerDirection == true)
                        {
                            testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X - 18, m_WorldPosition.Y - _rectangleOrigin.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X - 18, m_WorldPosition.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X - 18, m_WorldPosition.Y + _rectangleOrigin.Y - 16));
                        }
                        else
                        {
                            testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X + 18, m_WorldPosition.Y - _rectangleOrigin.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X + 18, m_WorldPosition.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X + 18, m_WorldPosition.Y + _rectangleOrigin.Y - 16));
                        }
                        // Vertical velocity picks both the animation frame and probe 3. While
                        // rising, frame 1 shows and probe 3 is the top center. Otherwise probe 3
                        // is the bottom center, and the frame is 2 at exactly zero speed (which
                        // also clears WasWallJumping) or 3 while falling. One index therefore
                        // serves both the ceiling test and the landing test.
                        if (playerPosition.Y < 0)
                        {
                            m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), 1);
                            testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y - _rectangleOrigin.Y));
                        }
                        else
                        {
                            if (playerDirection == true)
                            {
                                testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y));
                            }
                            else
                            {
                                testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y));
                            }
                            if ((playerPosition.Y == 0))
                            {
                                m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), 2);
                                WasWallJumping = false;
                            }
                            else
                            {
                                m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), 3);
                            }
                        }
                        // Probe 4 lies three times _rectangleOrigin.Y below center, and probe 5 is
                        // the bottom center.
                        testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y * 3));
                        testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y));
                        #region collisiontest
                        for (int i = 0; i < geomList.Count; i++)
                        {
                            #region collideGround
                            // Probe 3 inside solid geometry. When falling, GetNewYFromFloor stands
                            // the body on the surface and the fall distance is reset. When rising,
                            // GetNewYFromTop pushes the body below the ceiling. Vertical velocity
                            // is zeroed either way, including when it was already zero.
                            if (geomList.ElementAt(i).Collide(testPoints.ElementAt(3)))
                            {
                                if (geomList.ElementAt(i).CollisionCategories.ToString() != ropeCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeHeadCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeBreakCat && geomList.ElementAt(i).CollisionCategories.ToString() != ringCat && geomList.ElementAt(i).CollisionCategories.ToString() != thinLedgeCat && geomList.ElementAt(i).CollisionCategories.ToString() != plugSwitchCat && geomList.ElementAt(i).CollisionCategories.ToString() != thornCat && geomList.ElementAt(i).CollisionCategories.ToString() != shootingCat && geomList.ElementAt(i).CollisionCategories.ToString() != pressureSwitchCat && geomList.ElementAt(i).CollisionCategories.ToString() != bearTrapCat && geomList.ElementAt(i).CollisionCategories.ToString() != springCat && geomList.ElementAt(i).CollisionCategories.ToString() != bubbleCat && geomList.ElementAt(i).CollisionCategories.ToString() != doorCat && geomList.ElementAt(i).CollisionCategories.ToString() != crushingBGCat)
                                {
                                    if (playerPosition.Y > 0)
                                    {
                                        m_WorldPosition = new Vector2(m_WorldPosition.X, GetNewYFromFloor(geomList.ElementAt(i), m_WorldPosition, _rectangleOrigin));
                                        // Landing on a gate counts as normal ground, with the land
                                        // sound and a change to idle, unless the gate's Tag holds
                                        // a Gate whose state is CLOSING. In that case the player
                                        // stays marked airborne and in jump, although the snap and
                                        // the stop still apply this frame. A gate with no Tag is
                                        // treated as solid ground.
                                        if (geomList.ElementAt(i).CollisionCategories.ToString() != gateCat)
                                        {
                                            PauseScreen.SoundManager.Play("land");
                                            ChangeState(PlayerState.idle);
                                            playerInAir = false;
                                        }
                                        else if (geomList.ElementAt(i).Tag == null)
                                        {
                                            PauseScreen.SoundManager.Play("land");
                                            ChangeState(PlayerState.idle);
                                            playerInAir = false;
                                        }
                                        else if (((Gate)geomList.ElementAt(i).Tag).CurrentGateState == GATESTATES.CLOSING)
                                        {
                                            playerInAir = true;
                                        }
                                        else
                                        {
                                            PauseScreen.SoundManager.Play("land");
                                            ChangeState(PlayerState.idle);
                                            playerInAir = false;
                                        }

                                        ResetFallDistance();
                                    }
                                    else if (playerPosition.Y < 0)
                                    {
                                        m_WorldPosition = new Vector2(m_WorldPosition.X, GetNewYFromTop(geomList.ElementAt(i), m_WorldPosition, _rectangleOrigin));
                                    }
                                    playerPosition.Y = 0.0f;
                                }
                            }
                            #endregion
                            #region collideLeftRight
                            // Wall proximity: a plain, crumbling or disappearing tile 16 units
                            // from center toward the facing side sets playerCloseToWall.
                            if (geomList.ElementAt(i).Collide(new Vector2(m_WorldPosition.X + xOffset, m_WorldPosition.Y)))
                            {
                                if (geomList.ElementAt(i).CollisionCategories.ToString() == tileCat || geomList.ElementAt(i).CollisionCategories.ToString() == crumblingTileCat || geomList.ElementAt(i).CollisionCategories.ToString() == disappearingTileCat)
                                {
                                    playerCloseToWall = true;
                                }
                            }
                            // A wall at the front-center probe opens the wall options in priority
                            // order: ledge climb, then wall run, then wall slide, otherwise a
                            // plain stop.
                            if (geomList.ElementAt(i).Collide(testPoints.ElementAt(1)))
                            {
                                if (geomList.ElementAt(i).CollisionCategories.ToString() != ropeCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeHeadCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeBreakCat && geomList.ElementAt(i).CollisionCategories.ToString() != ringCat && geomList.ElementAt(i).CollisionCategories.ToString() != thinLedgeCat && geomList.ElementAt(i).CollisionCategories.ToString() != plugSwitchCat && geomList.ElementAt(i).CollisionCategories.ToString() != thornCat && geomList.ElementAt(i).CollisionCategories.ToString() != shootingCat && geomList.ElementAt(i).CollisionCategories.ToString() != shootingCat && geomList.ElementAt(i).CollisionCategories.ToString() != pressureSwitchCat && geomList.ElementAt(i).CollisionCategories.ToString() != bearTrapCat && geomList.ElementAt(i).CollisionCategories.ToString() != springCat && geomList.ElementAt(i).CollisionCategories.ToString() != bubbleCat && geomList.ElementAt(i).CollisionCategories.ToString() != crushingBGCat && geomList.ElementAt(i).CollisionCategories.ToString() != doorCat)
                                {
                                    // Wall slide is refused when anything lies under the feet at
                                    // checkPoint1 or 2, which are 16 or 48 units below.
                                    for (int geom = 0; geom < geomList.Count; geom++)
                                    {
                                        if (geomList.ElementAt(geom).Collide(checkPoint1) || geomList.ElementAt(geom).Collide(checkPoint2))
                                        {
                                            wallSlideEnable = false;
                                            break;
                                        }
                                    }
                                    // Ledge climbing is refused when any geometry other than
                                    // switches, doors, crushing backgrounds and bear traps
                                    // contains the below-feet points or the points 31 to 32 units
                                    // above center.
                                    for (int geom = 0; geom < geomList.Count; geom++)
                                    {
                                        if (geomList.ElementAt(geom).Collide(checkPoint1) || geomList.ElementAt(geom).Collide(checkPoint2) || geomList.ElementAt(geom).Collide(checkPoint4) || geomList.ElementAt(geom).Collide(checkPoint5) || geomList.ElementAt(geom).Collide(checkPoint8) || geomList.ElementAt(geom).Collide(checkPoint7))
                                        {
                                            if (geomList.ElementAt(geom).CollisionCategories.ToString() != plugSwitchCat && geomList.ElementAt(geom).CollisionCategories.ToString() != pressureSwitchCat && geomList.ElementAt(geom).CollisionCategories.ToString() != doorCat && geomList.ElementAt(geom).CollisionCategories.ToString() != crushingBGCat && geomList.ElementAt(geom).CollisionCategories.ToString() != bearTrapCat)
                                            {
                                                ledgeClimbEnable = false;
                                                break;
                                            }
                                        }
                                    }
                                    // CheckLedge receives this wall geometry, the upper front
                                    // probe and the geometry's index. A true result means it
                                    // started a ledge move, so the method returns.
                                    if (ledgeClimbEnable)
                                    {
                                        if (CheckLedge(geomList.ElementAt(i), testPoints.ElementAt(0), i, geomList))
                                        {
                                            return;
                                        }
                                    }
                                    #region WallRunCheck
                                    // A wall run needs wallRunEnable and IsToby, plus one of two
                                    // conditions. Either the previous state was run, or the
                                    // wall-hit timer armed when a run stopped at a wall is still
                                    // positive. Both timers are cleared before the state change.
                                    if (wallRunEnable && IsToby)
                                    {
                                        if (previousPlayerState == PlayerState.run || m_CurrentWallHitDelayTime > 0)
                                        {
                                            m_CurrentWallHitDelayTime = 0;
                                            m_CurrentJumpDelayTime = 0;
                                            ChangeState(PlayerState.wallrun);
                                            // Facing left uses GetNewXFromRight plus 12, and
                                            // facing right uses GetNewXFromLeft minus 12, keeping
                                            // the current Y.
                                            if (playerDirection == false)
                                            {
                                                m_WorldPosition = new Vector2(GetNewXFromRight(geomList.ElementAt(i), m_WorldPosition, _rectangleOrigin) + 12, m_WorldPosition.Y);
                                            }
                                            else
                                            {
                                                m_WorldPosition = new Vector2(GetNewXFromLeft(geomList.ElementAt(i), m_WorldPosition, _rectangleOrigin) - 12, m_WorldPosition.Y);
                                            }
                                            // The run starts upward at playerWallRunSpeed with no
                                            // sideways motion. The position plus the camera offset
                                            // is stored in oldPlayerPositionBeforeChange, and the
                                            // wallrun branch measures the height climbed against
                                            // it.
                                            playerPosition.Y = -playerWallRunSpeed;
                                            playerInAir = true;
                                            playerPosition.X = 0;
                                            oldPlayerPositionBeforeChange = m_WorldPosition + m_Camera.Offset;
                                            ResetFallDistance();
                                            return;
                                        }

                                    }
                                    #endregion
                                    #region wallslidecheck
                                    // A wall slide needs wallSlideEnable and playerButtonPress.
                                    // The body snaps flush with the wall, motion stops, and the
                                    // delay timer is reset for the wallslide branch.
                                    if (wallSlideEnable && playerButtonPress == true)
                                    {
                                        if (playerDirection == true)
                                        {
                                            m_WorldPosition = new Vector2(GetNewXFromRight(geomList.ElementAt(i), m_WorldPosition, _rectangleOrigin), m_WorldPosition.Y);
                                        }
                                        else
                                        {
                                            m_WorldPosition = new Vector2(GetNewXFromLeft(geomList.ElementAt(i), m_WorldPosition, _rectangleOrigin), m_WorldPosition.Y);
                                        }

                                        playerInAir = false;
                                        playerPosition = Vector2.Zero;
                                        ChangeState(PlayerState.wallslide);
                                        m_CurrentJumpDelayTime = 0;
                                        // Facing flips after the snap, so the player slides facing
                                        // away from the wall. The wallslide branch reads this
                                        // flipped facing when it places its probes behind the
                                        // player.
                                        playerDirection = !playerDirection;
                                        ResetFallDistance();
                                        return;

                                    }
                                    #endregion
                                    else
                                    {
                                        // Without a slide, the wall only stops sideways motion.
                                        playerPosition.X = 0.0f;
                                    }
                                }
                            }
                            #endregion
                            #region collideSide
                            // Any of the three front probes inside solid geometry stops horizontal
                            // motion. This covers walls at head height or low down that the center
                            // probe misses.
                            if (geomList.ElementAt(i).Collide(testPoints.ElementAt(0)) || geomList.ElementAt(i).Collide(testPoints.ElementAt(1)) || geomList.ElementAt(i).Collide(testPoints.ElementAt(2)))
                            {
                                if (geomList.ElementAt(i).CollisionCategories.ToString() != ropeCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeHeadCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeBreakCat && geomList.ElementAt(i).CollisionCategories.ToString() != ringCat && geomList.ElementAt(i).CollisionCategories.ToString() != thinLedgeCat && geomList.ElementAt(i).CollisionCategories.ToString() != plugSwitchCat && geomList.ElementAt(i).CollisionCategories.ToString() != thornCat && geomList.ElementAt(i).CollisionCategories.ToString() != shootingCat && geomList.ElementAt(i).CollisionCategories.ToString() != pressureSwitchCat && geomList.ElementAt(i).CollisionCategories.ToString() != bearTrapCat && geomList.ElementAt(i).CollisionCategories.ToString() != springCat && geomList.ElementAt(i).CollisionCategories.ToString() != bubbleCat && geomList.ElementAt(i).CollisionCategories.ToString() != crushingBGCat && geomList.ElementAt(i).CollisionCategories.ToString() != doorCat)
                                {
                                    playerPosition.X = 0.0f;
                                }
                            }
                            #endregion
                            // A Cat9 ring overlapping the body can be grabbed in mid-air, with the
                            // same 24-unit snap used in the climb state. The return ends the frame
                            // in the ring state.
                            if (geomList.ElementAt(i).Collide(_rectangleGeom))
                            {
                                if (geomList.ElementAt(i).CollisionCategories.ToString() == "Cat9")
                                {
                                    if (!playerIsOnRing)
                                    {
                                        ringGeom = geomList.ElementAt(i);
                                        ringPosition = geomList.ElementAt(i).Body.Position;
                                        playerShiftRing = false;
                                        if (RopeRingLedgeGrab(input))
                                        {
                                            playerIsOnRing = true;
                                            playerInAir = false;
                                            playerPosition = Vector2.Zero;
                                            if (!playerShiftRing)
                                            {
                                                m_WorldPosition = new Vector2(m_WorldPosition.X, _rectangleOrigin.Y + m_WorldPosition.Y);
                                                m_WorldPosition -= new Vector2(0, m_WorldPosition.Y - ringPosition.Y - 24);
                                            }
                                            playerShiftRing = true;
                                            ChangeState(PlayerState.ring);
                                            playerDownButtonPressed = false;
                                            ResetFallDistance();
                                            return;
                                        }
                                    }
                                }
                            }
                            #region CheckCollisionWithRope
                            // Ropes are "Cat6" or "Cat7". A grab snaps the body's X to the rope's
                            // body position, because adding half the width and then subtracting
                            // the difference leaves exactly ropePosition.X.
                            if (geomList.ElementAt(i).Collide(m_WorldPosition))
                            {
                                if (geomList.ElementAt(i).CollisionCategories.ToString() == "Cat6" || geomList.ElementAt(i).CollisionCategories.ToString() == "Cat7")
                                {
                                    // A rope grab needs the player not to be climbing already.
                                    // ropeGeom, ropePosition and climbObject are set even without
                                    // a grab press. Unlike the ring and thin-ledge grabs, this
                                    // path does not return, so the scan of the remaining geometry
                                    // continues this frame.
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
                                            if (!playerShiftRope)
                                            {
                                                m_WorldPosition = new Vector2(_rectangleOrigin.X + m_WorldPosition.X, m_WorldPosition.Y);
                                                m_WorldPosition -= new Vector2(m_WorldPosition.X - ropePosition.X, 0);
                                            }
                                            playerShiftRope = true;
                                            ChangeState(PlayerState.climb);
                                            ResetFallDistance();
                                        }
                                    }
                                }
                            }
                            // The head point at the top center offers a second rope grab. For
                            // Cat11 geometry it offers a thin-ledge grab that snaps Y to the ledge
                            // body's Y, switches to tightledge and returns.
                            if (geomList.ElementAt(i).Collide(new Vector2(m_WorldPosition.X, m_WorldPosition.Y - _rectangleOrigin.Y)))
                            {
                                if (geomList.ElementAt(i).CollisionCategories.ToString() == "Cat6" || geomList.ElementAt(i).CollisionCategories.ToString() == "Cat7")
                                {
                                    if (playerIsClimbing == playerIsClimbing)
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
                                            if (!playerShiftRope)
                                            {
                                                m_WorldPosition = new Vector2(_rectangleOrigin.X + m_WorldPosition.X, m_WorldPosition.Y);
                                                m_WorldPosition -= new Vector2(m_WorldPosition.X - ropePosition.X, 0);
                                            }
                                            playerShiftRope = true;
                                            ChangeState(PlayerState.climb);
                                            ResetFallDistance();
                                        }
                                    }
                                }
                                else if (geomList.ElementAt(i).CollisionCategories.ToString() == "Cat11")
                                {
                                    if (playerIsOnTightLedge == playerIsOnTightLedge)
                                    {
                                        tightLedgeGeom = geomList.ElementAt(i);
                                        tightLedgePosition = geomList.ElementAt(i).Body.Position;
                                        playerShiftTightLedge = false;
                                        if (RopeRingLedgeGrab(input))
                                        {
                                            playerIsOnTightLedge = true;
                                            playerInAir = false;
                                            playerPosition = Vector2.Zero;
                                            playerDownButtonPressed = false;
                                            if (!playerShiftTightLedge)
                                            {
                                                m_WorldPosition = new Vector2(m_WorldPosition.X, _rectangleOrigin.Y + m_WorldPosition.Y);
                                                m_WorldPosition -= new Vector2(0, m_WorldPosition.Y - tightLedgePosition.Y);
                                            }
                                            playerShiftTightLedge = true;
                                            ChangeState(PlayerState.tightledge);
                                            ResetFallDistance();
                                            return;
                                        }
                                    }
                                }
                            }
                            #endregion
                            // These release tests run after each geometry in the loop. Leaving
                            // ropeGeom's box clears the climb flag and forgets the rope. Leaving a
                            // thin ledge's or ring's box only clears its on-flag.
                            if (ropeGeom != null)
                            {
                                if (!AABB.Intersect(ref ropeGeom.AABB, ref _rectangleGeom.AABB))
                                {
                                    playerIsClimbing = false;
                                    ropeGeom = null;
                                }
                            }
                            if (tightLedgeGeom != null)
                            {
                                if (!AABB.Intersect(ref tightLedgeGeom.AABB, ref _rectangleGeom.AABB))
                                {
                                    playerIsOnTightLedge = false;
                                }
                            }
                            if (ringGeom != null)
                            {
                                if (!AABB.Intersect(ref ringGeom.AABB, ref _rectangleGeom.AABB))
                                {
                                    playerIsOnRing = false;
                                }
                            }
                        }
                        #endregion

                        // Ropes the players have shot are checked separately, at the body's center
                        // point. Once the player is climbing, the loop stops at the first rope
                        // touched. Otherwise a grab press starts climbing that rope, with X
                        // snapped to its body X as for level ropes.
                        for (int geom = 0; geom < inRopeList.Count; geom++)
                        {
                            #region CheckCollisionWithRope
                            if (inRopeList.ElementAt(geom).Collide(m_WorldPosition))
                            {
                                {
                                    if (playerIsClimbing)
                                    {
                                        break;
                                    }
                                    ropeGeom = inRopeList.ElementAt(geom);
                                    ropePosition = inRopeList.ElementAt(geom).Body.Position;
                                    climbObject = true;
                                    playerShiftRope = false;
                                    if (RopeRingLedgeGrab(input))
                                    {
                                        playerIsClimbing = true;
                                        playerInAir = false;
                                        playerPosition = Vector2.Zero;
                                        if (!playerShiftRope)
                                        {
                                            m_WorldPosition = new Vector2(_rectangleOrigin.X + m_WorldPosition.X, m_WorldPosition.Y);
                                            m_WorldPosition -= new Vector2(m_WorldPosition.X - ropePosition.X, 0);
                                        }
                                        playerShiftRope = true;
                                        ChangeState(PlayerState.climb);
                                        ResetFallDistance();
                                        break;
                                    }
                                }
                            }
                            #endregion
                        }
                        #region nextPlayerInteract
                        // Partner interaction. If the partner is grounded and idle and
                        // CheckCollision finds this player's position in the partner's geometry,
                        // the partner switches to bounce and this player gets AssistJump's
                        // velocity starting from rest, with the jump sound.
                        if (m_NextPlayer != null)
                        {
                            if (m_NextPlayer.GetPlayerInAir == false && m_NextPlayer.PlayerIsIdle() && CheckCollision(m_NextPlayer.Geom, m_WorldPosition))
                            {
                                m_NextPlayer.ChangeToBounce();
                                playerPosition = Vector2.Zero;
                                PauseScreen.SoundManager.Play("FX - Jump");
                                playerPosition = m_PlayerJump.AssistJump(playerPosition);
                                ResetFallDistance();
                            }
                            else if (m_NextPlayer.GetPlayerAssist && m_NextPlayer.Geom.Collide(_rectangleGeom))
                            {
                                // Otherwise, touching a partner who is in assist mode puts this
                                // player into playergrab. The player is placed 24 units behind the
                                // partner's facing side and 32 units below the partner's body
                                // position. Example: a partner at (200, 300) facing right puts
                                // this player at (176, 332); facing left, at (224, 332).
                                ChangeState(PlayerState.playergrab);
                                if (m_NextPlayer.GetPlayerDirection)
                                {
                                    m_WorldPosition = new Vector2(m_NextPlayer.BodyPosition.X - 24, m_NextPlayer.BodyPosition.Y + 32);
                                }
                                else
                                {
                                    m_WorldPosition = new Vector2(m_NextPlayer.BodyPosition.X + 24, m_NextPlayer.BodyPosition.Y + 32);
                                }
                                playerPosition = Vector2.Zero;
                                playerInAir = false;
                            }
                        }
                        #endregion
                        break;
                    }
                // Jump after a wall jump. It follows the jump branch step for step with two
                // differences: landing ignores gate state, and a wall run starts only directly
                // from a run, without reading or clearing the wall-hit timer.
                case PlayerState.wallJumpJump:
                    {
                        PlayerAnimation(inGameTime);
                        wallRunEnable = true;
                        ledgeJumpable = true;

                        // The probe layout matches the jump branch, so probe 0 is the upper front
                        // point, 1 the front center, 2 the lower front point, and 3 the ceiling or
                        // landing point depending on vertical speed.
                        if (playerDirection == true)
                        {
                            testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X - 18, m_WorldPosition.Y - _rectangleOrigin.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X - 18, m_WorldPosition.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X - 18, m_WorldPosition.Y + _rectangleOrigin.Y - 16));
                        }
                        else
                        {
                            testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X + 18, m_WorldPosition.Y - _rectangleOrigin.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X + 18, m_WorldPosition.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X + 18, m_WorldPosition.Y + _rectangleOrigin.Y - 16));
                        }
                        // The animation frames are chosen by the same rule as in jump (1 rising, 2
                        // at rest, 3 falling), but under this state's own animation name.
                        if (playerPosition.Y < 0)
                        {
                            m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), 1);
                            testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y - _rectangleOrigin.Y));
                        }
                        else
                        {
                            if (playerDirection == true)
                            {
                                testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y));
                            }
                            else
                            {
                                testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y));
                            }
                            if ((playerPosition.Y == 0))
                            {
                                m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), 2);
                                WasWallJumping = false;
                            }
                            else
                            {
                                m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), 3);
                            }
                        }
                        testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y * 3));
                        testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y));
                        #region collisiontest
                        for (int i = 0; i < geomList.Count; i++)
                        {
                            #region collideGround
                            // Probe 3 inside solid geometry. A fall always lands in idle with the
                            // land sound and a fall-distance reset; a rise is pushed below the
                            // ceiling. Vertical velocity is then zeroed.
                            if (geomList.ElementAt(i).Collide(testPoints.ElementAt(3)))
                            {
                                if (geomList.ElementAt(i).CollisionCategories.ToString() != ropeCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeHeadCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeBreakCat && geomList.ElementAt(i).CollisionCategories.ToString() != ringCat && geomList.ElementAt(i).CollisionCategories.ToString() != thinLedgeCat && geomList.ElementAt(i).CollisionCategories.ToString() != plugSwitchCat && geomList.ElementAt(i).CollisionCategories.ToString() != thornCat && geomList.ElementAt(i).CollisionCategories.ToString() != shootingCat && geomList.ElementAt(i).CollisionCategories.ToString() != pressureSwitchCat && geomList.ElementAt(i).CollisionCategories.ToString() != bearTrapCat && geomList.ElementAt(i).CollisionCategories.ToString() != springCat && geomList.ElementAt(i).CollisionCategories.ToString() != bubbleCat && geomList.ElementAt(i).CollisionCategories.ToString() != doorCat && geomList.ElementAt(i).CollisionCategories.ToString() != crushingBGCat)
                                {
                                    if (playerPosition.Y > 0)
                                    {
                                        m_WorldPosition = new Vector2(m_WorldPosition.X, GetNewYFromFloor(geomList.ElementAt(i), m_WorldPosition, _rectangleOrigin));
                                        PauseScreen.SoundManager.Play("land");
                                        ChangeState(PlayerState.idle);
                                        playerInAir = false;
                                        ResetFallDistance();
                                    }
                                    else if (playerPosition.Y < 0)
                                    {
                                        m_WorldPosition = new Vector2(m_WorldPosition.X, GetNewYFromTop(geomList.ElementAt(i), m_WorldPosition, _rectangleOrigin));
                                    }
                                    playerPosition.Y = 0.0f;
                                }
                            }
                            #endregion
                            #region collideLeftRight
                            if (geomList.ElementAt(i).Collide(new Vector2(m_WorldPosition.X + xOffset, m_WorldPosition.Y)))
                            {
                                if (geomList.ElementAt(i).CollisionCategories.ToString() == tileCat || geomList.ElementAt(i).CollisionCategories.ToString() == crumblingTileCat || geomList.ElementAt(i).CollisionCategories.ToString() == disappearingTileCat)
                                {
                                    playerCloseToWall = true;
                                }
                            }
                            // A front-center wall runs the same wall-slide and ledge gates as the
                            // jump branch before trying a wall run or a slide.
                            if (geomList.ElementAt(i).Collide(testPoints.ElementAt(1)))
                            {
                                if (geomList.ElementAt(i).CollisionCategories.ToString() != ropeCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeHeadCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeBreakCat && geomList.ElementAt(i).CollisionCategories.ToString() != ringCat && geomList.ElementAt(i).CollisionCategories.ToString() != thinLedgeCat && geomList.ElementAt(i).CollisionCategories.ToString() != plugSwitchCat && geomList.ElementAt(i).CollisionCategories.ToString() != thornCat && geomList.ElementAt(i).CollisionCategories.ToString() != shootingCat && geomList.ElementAt(i).CollisionCategories.ToString() != shootingCat && geomList.ElementAt(i).CollisionCategories.ToString() != pressureSwitchCat && geomList.ElementAt(i).CollisionCategories.ToString() != bearTrapCat && geomList.ElementAt(i).CollisionCategories.ToString() != springCat && geomList.ElementAt(i).CollisionCategories.ToString() != bubbleCat && geomList.ElementAt(i).CollisionCategories.ToString() != crushingBGCat && geomList.ElementAt(i).CollisionCategories.ToString() != doorCat)
                                {
                                    for (int geom = 0; geom < geomList.Count; geom++)
                                    {
                                        if (geomList.ElementAt(geom).Collide(checkPoint1) || geomList.ElementAt(geom).Collide(checkPoint2))
                                        {
                                            wallSlideEnable = false;
                                            break;
                                        }
                                    }
                                    for (int geom = 0; geom < geomList.Count; geom++)
                                    {
                                        if (geomList.ElementAt(geom).Collide(checkPoint1) || geomList.ElementAt(geom).Collide(checkPoint2) || geomList.ElementAt(geom).Collide(checkPoint4) || geomList.ElementAt(geom).Collide(checkPoint5) || geomList.ElementAt(geom).Collide(checkPoint8) || geomList.ElementAt(geom).Collide(checkPoint7))
                                        {
                                            if (geomList.ElementAt(geom).CollisionCategories.ToString() != plugSwitchCat && geomList.ElementAt(geom).CollisionCategories.ToString() != pressureSwitchCat && geomList.ElementAt(geom).CollisionCategories.ToString() != doorCat && geomList.ElementAt(geom).CollisionCategories.ToString() != crushingBGCat && geomList.ElementAt(geom).CollisionCategories.ToString() != bearTrapCat)
                                            {
                                                ledgeClimbEnable = false;
                                                break;
                                            }
                                        }
                                    }
                                    if (ledgeClimbEnable)
                                    {
                                        if (CheckLedge(geomList.ElementAt(i), testPoints.ElementAt(0), i, geomList))
                                        {
                                            return;
                                        }
                                    }
                                    #region WallRunCheck
                                    // The wall run here requires previousPlayerState to be run.
                                    // Placement, speed and the height reference match the jump
                                    // branch's wall run.
                                    if (wallRunEnable && IsToby && previousPlayerState == PlayerState.run)
                                    {
                                        m_CurrentJumpDelayTime = 0;
                                        ChangeState(PlayerState.wallrun);
                                        if (playerDirection == false)
                                        {
                                            m_WorldPosition = new Vector2(GetNewXFromRight(geomList.ElementAt(i), m_WorldPosition, _rectangleOrigin) + 12, m_WorldPosition.Y);
                                        }
                                        else
                                        {
                                            m_WorldPosition = new Vector2(GetNewXFromLeft(geomList.ElementAt(i), m_WorldPosition, _rectangleOrigin) - 12, m_WorldPosition.Y);
                                        }
                                        playerPosition.Y = -playerWallRunSpeed;
                                        playerInAir = true;
                                        playerPosition.X = 0;
                                        oldPlayerPositionBeforeChange = m_WorldPosition + m_Camera.Offset;
                                        ResetFallDistance();
                                        return;
                                    }
                                    #endregion
                                    #region wallslidecheck
                                    // The wall slide on this path snaps, stops and flips facing
                                    // exactly as it does from a plain jump.
                                    if (wallSlideEnable && playerButtonPress == true)
                                    {
                                        if (playerDirection == true)
                                        {
                                            m_WorldPosition = new Vector2(GetNewXFromRight(geomList.ElementAt(i), m_WorldPosition, _rectangleOrigin), m_WorldPosition.Y);
                                        }
                                        else
                                        {
                                            m_WorldPosition = new Vector2(GetNewXFromLeft(geomList.ElementAt(i), m_WorldPosition, _rectangleOrigin), m_WorldPosition.Y);
                                        }

                                        playerInAir = false;
                                        playerPosition = Vector2.Zero;
                                        ChangeState(PlayerState.wallslide);
                                        m_CurrentJumpDelayTime = 0;
                                        playerDirection = !playerDirection;
                                        ResetFallDistance();
                                        return;

                                    }
                                    #endregion
                                    else
                                    {
                                        playerPosition.X = 0.0f;
                                    }
                                }
                            }
                            #endregion
                            #region collideSide
                            // The three front probes stop horizontal motion against solid
                            // categories, as in the jump branch.
                            if (geomList.ElementAt(i).Collide(testPoints.ElementAt(0)) || geomList.ElementAt(i).Collide(testPoints.ElementAt(1)) || geomList.ElementAt(i).Collide(testPoints.ElementAt(2)))
                            {
                                if (geomList.ElementAt(i).CollisionCategories.ToString() != ropeCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeHeadCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeBreakCat && geomList.ElementAt(i).CollisionCategories.ToString() != ringCat && geomList.ElementAt(i).CollisionCategories.ToString() != thinLedgeCat && geomList.ElementAt(i).CollisionCategories.ToString() != plugSwitchCat && geomList.ElementAt(i).CollisionCategories.ToString() != thornCat && geomList.ElementAt(i).CollisionCategories.ToString() != shootingCat && geomList.ElementAt(i).CollisionCategories.ToString() != pressureSwitchCat && geomList.ElementAt(i).CollisionCategories.ToString() != bearTrapCat && geomList.ElementAt(i).CollisionCategories.ToString() != springCat && geomList.ElementAt(i).CollisionCategories.ToString() != bubbleCat && geomList.ElementAt(i).CollisionCategories.ToString() != crushingBGCat && geomList.ElementAt(i).CollisionCategories.ToString() != doorCat)
                                {
                                    playerPosition.X = 0.0f;
                                }
                            }
                            #endregion
                            // Mid-air ring grab with the 24-unit snap, returning in the ring state
                            // on success.
                            if (geomList.ElementAt(i).Collide(_rectangleGeom))
                            {
                                if (geomList.ElementAt(i).CollisionCategories.ToString() == "Cat9")
                                {
                                    if (!playerIsOnRing)
                                    {
                                        ringGeom = geomList.ElementAt(i);
                                        ringPosition = geomList.ElementAt(i).Body.Position;
                                        playerShiftRing = false;
                                        if (RopeRingLedgeGrab(input))
                                        {
                                            playerIsOnRing = true;
                                            playerInAir = false;
                                            playerPosition = Vector2.Zero;
                                            if (!playerShiftRing)
                                            {
                                                m_WorldPosition = new Vector2(m_WorldPosition.X, _rectangleOrigin.Y + m_WorldPosition.Y);
                                                m_WorldPosition -= new Vector2(0, m_WorldPosition.Y - ringPosition.Y - 24);
                                            }
                                            playerShiftRing = true;
                                            ChangeState(PlayerState.ring);
                                            playerDownButtonPressed = false;
                                            ResetFallDistance();
                                            return;
                                        }
                                    }
                                }
                            }
                            #region CheckCollisionWithRope
                            // Rope grabs at the center point and at the head point, plus the Cat11
                            // thin-ledge grab, repeat the jump branch's handling.
                            if (geomList.ElementAt(i).Collide(m_WorldPosition))
                            {
                                if (geomList.ElementAt(i).CollisionCategories.ToString() == "Cat6" || geomList.ElementAt(i).CollisionCategories.ToString() == "Cat7")
                                {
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
                                            if (!playerShiftRope)
                                            {
                                                m_WorldPosition = new Vector2(_rectangleOrigin.X + m_WorldPosition.X, m_WorldPosition.Y);
                                                m_WorldPosition -= new Vector2(m_WorldPosition.X - ropePosition.X, 0);
                                            }
                                            playerShiftRope = true;
                                            ChangeState(PlayerState.climb);
                                            ResetFallDistance();
                                        }
                                    }
                                }
                            }
                            if (geomList.ElementAt(i).Collide(new Vector2(m_WorldPosition.X, m_WorldPosition.Y - _rectangleOrigin.Y)))
                            {
                                if (geomList.ElementAt(i).CollisionCategories.ToString() == "Cat6" || geomList.ElementAt(i).CollisionCategories.ToString() == "Cat7")
                                {
                                    if (playerIsClimbing == playerIsClimbing)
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
                                            if (!playerShiftRope)
                                            {
                                                m_WorldPosition = new Vector2(_rectangleOrigin.X + m_WorldPosition.X, m_WorldPosition.Y);
                                                m_WorldPosition -= new Vector2(m_WorldPosition.X - ropePosition.X, 0);
                                            }
                                            playerShiftRope = true;
                                            ChangeState(PlayerState.climb);
                                            ResetFallDistance();
                                        }
                                    }
                                }
                                else if (geomList.ElementAt(i).CollisionCategories.ToString() == "Cat11")
                                {
                                    if (playerIsOnTightLedge == playerIsOnTightLedge)
                                    {
                                        tightLedgeGeom = geomList.ElementAt(i);
                                        tightLedgePosition = geomList.ElementAt(i).Body.Position;
                                        playerShiftTightLedge = false;
                                        if (RopeRingLedgeGrab(input))
                                        {
                                            playerIsOnTightLedge = true;
                                            playerInAir = false;
                                            playerPosition = Vector2.Zero;
                                            playerDownButtonPressed = false;
                                            if (!playerShiftTightLedge)
                                            {
                                                m_WorldPosition = new Vector2(m_WorldPosition.X, _rectangleOrigin.Y + m_WorldPosition.Y);
                                                m_WorldPosition -= new Vector2(0, m_WorldPosition.Y - tightLedgePosition.Y);
                                            }
                                            playerShiftTightLedge = true;
                                            ChangeState(PlayerState.tightledge);
                                            ResetFallDistance();
                                            return;
                                        }
                                    }
                                }
                            }
                            #endregion
                            // Contact flags are refreshed after each geometry, so a rope that no
                            // longer overlaps the body is forgotten within the same frame.
                            if (ropeGeom != null)
                            {
                                if (!AABB.Intersect(ref ropeGeom.AABB, ref _rectangleGeom.AABB))
                                {
                                    playerIsClimbing = false;
                                    ropeGeom = null;
                                }
                            }
                            if (tightLedgeGeom != null)
                            {
                                if (!AABB.Intersect(ref tightLedgeGeom.AABB, ref _rectangleGeom.AABB))
                                {
                                    playerIsOnTightLedge = false;
                                }
                            }
                            if (ringGeom != null)
                            {
                                if (!AABB.Intersect(ref ringGeom.AABB, ref _rectangleGeom.AABB))
                                {
                                    playerIsOnRing = false;
                                }
                            }
                        }
                        #endregion

                        // Player-shot ropes are grabbed at the center point, as in the jump
                        // branch.
                        for (int geom = 0; geom < inRopeList.Count; geom++)
                        {
                            #region CheckCollisionWithRope
                            if (inRopeList.ElementAt(geom).Collide(m_WorldPosition))
                            {
                                {
                                    if (playerIsClimbing)
                                    {
                                        break;
                                    }
                                    ropeGeom = inRopeList.ElementAt(geom);
                                    ropePosition = inRopeList.ElementAt(geom).Body.Position;
                                    climbObject = true;
                                    playerShiftRope = false;
                                    if (RopeRingLedgeGrab(input))
                                    {
                                        playerIsClimbing = true;
                                        playerInAir = false;
                                        playerPosition = Vector2.Zero;
                                        if (!playerShiftRope)
                                        {
                                            m_WorldPosition = new Vector2(_rectangleOrigin.X + m_WorldPosition.X, m_WorldPosition.Y);
                                            m_WorldPosition -= new Vector2(m_WorldPosition.X - ropePosition.X, 0);
                                        }
                                        playerShiftRope = true;
                                        ChangeState(PlayerState.climb);
                                        ResetFallDistance();
                                        break;
                                    }
                                }
                            }
                            #endregion
                        }
                        #region nextPlayerInteract
                        // Partner bounce and partner grab use the same conditions and the same 24
                        // by 32 placement as in the jump branch.
                        if (m_NextPlayer != null)
                        {
                            if (m_NextPlayer.GetPlayerInAir == false && m_NextPlayer.PlayerIsIdle() && CheckCollision(m_NextPlayer.Geom, m_WorldPosition))
                            {
                                m_NextPlayer.ChangeToBounce();
                                playerPosition = Vector2.Zero;
                                PauseScreen.SoundManager.Play("FX - Jump");
                                playerPosition = m_PlayerJump.AssistJump(playerPosition);
                                ResetFallDistance();
                            }
                            else if (m_NextPlayer.GetPlayerAssist && m_NextPlayer.Geom.Collide(_rectangleGeom))
                            {
                                ChangeState(PlayerState.playergrab);
                                if (m_NextPlayer.GetPlayerDirection)
                                {
                                    m_WorldPosition = new Vector2(m_NextPlayer.BodyPosition.X - 24, m_NextPlayer.BodyPosition.Y + 32);
                                }
                                else
                                {
                                    m_WorldPosition = new Vector2(m_NextPlayer.BodyPosition.X + 24, m_NextPlayer.BodyPosition.Y + 32);
                                }
                                playerPosition = Vector2.Zero;
                                playerInAir = false;
                            }
                        }
                        #endregion
                        break;
                    }
                case PlayerState.wallslide:
                    {
                        PlayerAnimation(inGameTime);
                        // Wall slide. Horizontal motion is locked.
                        playerPosition.X = 0.0f;
                        // A facing that differs from oldPlayerDirection means the player is
                        // pushing the other way. Facing is flipped back, then the probes decide
                        // the outcome. Probes 0 to 2 sit on the bottom edge 20 units inside each
                        // side and at center. Probes 3 and 4 sit 16 units past the edge behind the
                        // player, at the top and at center.
                        if (playerDirection != oldPlayerDirection)
                        {
                            playerDirection = !playerDirection;
                            #region wallslideTestpoints
                            testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X - 20, m_WorldPosition.Y + _rectangleOrigin.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X + 20, m_WorldPosition.Y + _rectangleOrigin.Y));
                            if (playerDirection == true)
                            {
                                testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X - 16, m_WorldPosition.Y - _rectangleOrigin.Y));
                                testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X - 16, m_WorldPosition.Y));
                            }
                            else
                            {
                                testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X + 16, m_WorldPosition.Y - _rectangleOrigin.Y));
                                testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X + 16, m_WorldPosition.Y));
                            }
                            #endregion
                            for (int i = 0; i < geomList.Count; i++)
                            {
                                #region CheckWallSlide
                                // Only plain, crumbling and disappearing tiles, gates and crushing
                                // blocks count here. Contact at the feet lands the player in idle,
                                // standing on the surface through GetNewYFromFloor. Contact behind
                                // sets floorHit, which in this branch marks that the wall is still
                                // there.
                                if (geomList.ElementAt(i).CollisionCategories.ToString() == tileCat || geomList.ElementAt(i).CollisionCategories.ToString() == crumblingTileCat || geomList.ElementAt(i).CollisionCategories.ToString() == disappearingTileCat || geomList.ElementAt(i).CollisionCategories.ToString() == gateCat || geomList.ElementAt(i).CollisionCategories.ToString() == crushingBlockCat)
                                {
                                    if (geomList.ElementAt(i).Collide(testPoints.ElementAt(0)) || geomList.ElementAt(i).Collide(testPoints.ElementAt(1)) || geomList.ElementAt(i).Collide(testPoints.ElementAt(2)))
                                    {
                                        ChangeState(PlayerState.idle);
                                        playerInAir = false;
                                        playerPosition.Y = 0.0f;
                                        m_WorldPosition = new Vector2(m_WorldPosition.X, GetNewYFromFloor(geomList.ElementAt(i), m_WorldPosition, _rectangleOrigin));
                                    }
                                    if (geomList.ElementAt(i).Collide(testPoints.ElementAt(3)) || geomList.ElementAt(i).Collide(testPoints.ElementAt(4)))
                                    {
                                        floorHit = true;
                                    }
                                }
                                #endregion
                            }
                            // With no wall found behind, the player falls into jump.
                            if (floorHit == false)
                            {
                                ChangeState(PlayerState.jump);
                                playerInAir = true;
                            }
                        }
                        else
                        {
                            // Without that input, the slide lasts a short grace period. After more
                            // than 200 ms of frame time, about 12 frames at 16.7 ms, the player
                            // drops into jump and the counter resets.
                            m_CurrentJumpDelayTime += inGameTime.ElapsedGameTime.TotalMilliseconds;
                            if (m_CurrentJumpDelayTime > 200)
                            {
                                m_CurrentJumpDelayTime = 0;
                                ChangeState(PlayerState.jump);
                                playerInAir = true;
                            }
                        }
                        break;
                    }
                case PlayerState.wallrun:
                    {
                        PlayerAnimation(inGameTime);
                        // Wall run. Upward speed is kept at 0.2 or more: any vertical velocity
                        // above -0.2 becomes -0.2, and -0.5 is kept.
                        if (playerPosition.Y > -0.2f)
                        {
                            playerPosition.Y = -0.2f;
                        }
                        #region wallrunTestPoints
                        // Probes 0 to 2 sit on the front edge at the top, center and bottom.
                        if (playerDirection == true)
                        {
                            testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X, m_WorldPosition.Y - _rectangleOrigin.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X, m_WorldPosition.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X, m_WorldPosition.Y + _rectangleOrigin.Y));
                        }
                        else
                        {
                            testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X, m_WorldPosition.Y - _rectangleOrigin.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X, m_WorldPosition.Y));
                            testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X, m_WorldPosition.Y + _rectangleOrigin.Y));
                        }
                        // Velocity was just clamped to -0.2 or less, so the rising branch is the
                        // one taken. Probe 3 is then the left end of the top edge and probe 4 the
                        // top center.
                        if (playerPosition.Y < 0)
                        {
                            if (playerDirection == true)
                            {
                                testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X, m_WorldPosition.Y - _rectangleOrigin.Y));
                                testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y - _rectangleOrigin.Y));
                            }
                            else
                            {
                                testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X, m_WorldPosition.Y - _rectangleOrigin.Y));
                                testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y - _rectangleOrigin.Y));
                            }
                        }
                        else
                        {
                            if (playerDirection == true)
                            {
                                testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X, m_WorldPosition.Y + _rectangleOrigin.Y));
                                testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y));
                            }
                            else
                            {
                                testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X, m_WorldPosition.Y + _rectangleOrigin.Y));
                                testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y));
                            }
                        }
                        #endregion
                        WasWallRunning = true;
                        float jumpsFromWall;
                        // The height allowance is playerJumpWallRunDistance when the wall run
                        // began from jump or wallJumpJump, and playerWallRunDistance otherwise.
                        if (previousPlayerState == PlayerState.jump || previousPlayerState == PlayerState.wallJumpJump)
                        {
                            jumpsFromWall = playerJumpWallRunDistance;
                        }
                        else
                        {
                            jumpsFromWall = playerWallRunDistance;
                        }
                        for (int i = 0; i < geomList.Count; i++)
                        {
                            #region CollisionBelow
                            // Anything containing probe 4, the top center, ends the run in jump
                            // and returns at once.
                            if (geomList.ElementAt(i).Collide(testPoints.ElementAt(4)))
                            {
                                ChangeState(PlayerState.jump);
                                playerInAir = true;
                                return;
                            }
                            #endregion
                            #region Collisionfront
                            // A wall at the front center keeps the run going. The ledge gate uses
                            // the same six checkpoints and exempt categories as the jump branch. A
                            // successful CheckLedge also stops sideways motion and returns.
                            if (geomList.ElementAt(i).Collide(testPoints.ElementAt(1)))
                            {
                                for (int geom = 0; geom < geomList.Count; geom++)
                                {
                                    if (geomList.ElementAt(geom).Collide(checkPoint1) || geomList.ElementAt(geom).Collide(checkPoint2) || geomList.ElementAt(geom).Collide(checkPoint4) || geomList.ElementAt(geom).Collide(checkPoint5) || geomList.ElementAt(geom).Collide(checkPoint8) || geomList.ElementAt(geom).Collide(checkPoint7))
                                    {
                                        if (geomList.ElementAt(geom).CollisionCategories.ToString() != plugSwitchCat && geomList.ElementAt(geom).CollisionCategories.ToString() != pressureSwitchCat && geomList.ElementAt(geom).CollisionCategories.ToString() != doorCat && geomList.ElementAt(geom).CollisionCategories.ToString() != crushingBGCat && geomList.ElementAt(geom).CollisionCategories.ToString() != bearTrapCat)
                                        {
                                            ledgeClimbEnable = false;
                                            break;
                                        }
                                    }
                                }
                                if (ledgeClimbEnable)
                                {
                                    if (CheckLedge(geomList.ElementAt(i), testPoints.ElementAt(0), i, geomList))
                                    {
                                        playerPosition.X = 0.0f;
                                        return;
                                    }
                                }
                                // Height climbed is the stored start Y minus the current Y plus
                                // the camera offset's Y. Past the allowance minus 30, upward speed
                                // is reduced by 0.15 each frame. Example: with an allowance of
                                // 150, a climb of 125 units starts the slowdown.
                                if (oldPlayerPositionBeforeChange.Y - (m_WorldPosition.Y + m_Camera.Offset.Y) > jumpsFromWall - 30)
                                {
                                    playerPosition.Y += 0.15f;
                                }
                                // The run becomes a wall slide when the run input is released,
                                // when the climb exceeds the full allowance (151 units with an
                                // allowance of 150), or when the speed has turned downward. The
                                // body snaps flush with the wall, motion stops, facing flips away
                                // from the wall and the slide timer resets.
                                if (playerRunning != true || oldPlayerPositionBeforeChange.Y - (m_WorldPosition.Y + m_Camera.Offset.Y) > jumpsFromWall || playerPosition.Y > 0)
                                {
                                    playerPosition.Y = 0.0f;
                                    if (playerDirection == true)
                                    {
                                        m_WorldPosition = new Vector2(GetNewXFromRight(geomList.ElementAt(i), m_WorldPosition, _rectangleOrigin), m_WorldPosition.Y);
                                    }
                                    else
                                    {
                                        m_WorldPosition = new Vector2(GetNewXFromLeft(geomList.ElementAt(i), m_WorldPosition, _rectangleOrigin), m_WorldPosition.Y);
                                    }
                                    playerInAir = false;
                                    playerPosition = Vector2.Zero;
                                    playerDirection = !playerDirection;
                                    ChangeState(PlayerState.wallslide);
                                    m_CurrentJumpDelayTime = 0;
                                    ResetFallDistance();
                                    return;
                                }
                                // The wall is still present: horizontal motion stops, and floorHit
                                // records the wall contact checked below.
                                playerPosition.X = 0;
                                floorHit = true;
                            }
                            #endregion
                        }
                        #region escapeState
                        // Without the run input, or without a wall found this frame, the player
                        // falls into jump.
                        if (playerRunning != true || floorHit == false)
                        {
                            ChangeState(PlayerState.jump);
                            playerInAir = true;
                        }
                        // Facing is held at m_PrevDirection. Pressing the other way must last more
                        // than 200 ms of accumulated frame time before the player turns that way
                        // and jumps off.
                        if (playerDirection != m_PrevDirection)
                        {
                            playerDirection = m_PrevDirection;
                            m_CurrentJumpDelayTime += inGameTime.ElapsedGameTime.TotalMilliseconds;
                            if (m_CurrentJumpDelayTime > 200)
                            {
                                playerDirection = !m_PrevDirection;
                                m_CurrentJumpDelayTime = 0;
                                ChangeState(PlayerState.jump);
                                playerInAir = true;
                            }
                        }
                        #endregion
                        // Horizontal motion is zeroed again at the end, because the checks above
                        // zero it only when the front wall is found.
                        playerPosition.X = 0.0f;
                        break;
                    }
                // Roll end only plays its animation with the player held still.
                case PlayerState.rollend:
                    playerPosition = Vector2.Zero;
                    PlayerAnimation(inGameTime);
                    break;
                case PlayerState.roll:
                case PlayerState.rollstart:
                    {
                        PlayerAnimation(inGameTime);
                        #region rollown
                        // Rolling keeps facing locked to oldPlayerDirection and forces
                        // playerMaxSpeed in that direction every frame, ignoring input.
                        playerDirection = oldPlayerDirection;
                        #endregion
                        #region velocity
                        if (playerDirection == true)
                        {
                            playerPosition.X = playerMaxSpeed;
                        }
                        else
                        {
                            playerPosition.X = -playerMaxSpeed;
                        }
                        #endregion
                        #region testpoints
                        // Probes 0 and 1 sit near the front edge, 8 units below center and near
                        // the bottom. Probe 2 is 16 units under the feet. Probes 3 and 4 sit 16
                        // units above center, at the back edge and at center.
                        bool rollFalling = false;
                        if (playerPosition.X > 0)
                        {

                            testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X + playerPosition.X, m_WorldPosition.Y + 8));
                            testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X + playerPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y));

                            testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y + 16));

                            testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X, m_WorldPosition.Y - 16));
                            testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y - 16));
                        }
                        else
                        {
                            testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X - playerPosition.X, m_WorldPosition.Y + 8));
                            testPoints.Add(new Vector2(m_WorldPosition.X - _rectangleOrigin.X - playerPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y - 1.0f));

                            testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y + _rectangleOrigin.Y + 16));

                            testPoints.Add(new Vector2(m_WorldPosition.X + _rectangleOrigin.X, m_WorldPosition.Y - 16));
                            testPoints.Add(new Vector2(m_WorldPosition.X, m_WorldPosition.Y - 16));
                        }
                        #endregion
                        #region rollCollisions
                        for (int i = 0; i < geomList.Count; i++)
                        {
                            #region Roll_LeftRightCollision
                            // A front hit against solid geometry ends the roll: through idle when
                            // the state is rollend, otherwise through StopRolling.
                            if (geomList.ElementAt(i).Collide(testPoints.ElementAt(0)) || geomList.ElementAt(i).Collide(testPoints.ElementAt(1)))
                            {
                                if (geomList.ElementAt(i).CollisionCategories.ToString() != ropeCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeHeadCat && geomList.ElementAt(i).CollisionCategories.ToString() != ropeBreakCat && geomList.ElementAt(i).CollisionCategories.ToString() != ringCat && geomList.ElementAt(i).CollisionCategories.ToString() != thinLedgeCat && geomList.ElementAt(i).CollisionCategories.ToString() != plugSwitchCat && geomList.ElementAt(i).CollisionCategories.ToString() != thornCat && geomList.ElementAt(i).CollisionCategories.ToString() != shootingCat && geomList.ElementAt(i).CollisionCategories.ToString() != bearTrapCat && geomList.ElementAt(i).CollisionCategories.ToString() != crushingBGCat && geomList.ElementAt(i).CollisionCategories.ToString() != doorCat)
                                {
                                    playerPosition.X = 0.0f;
                                    if (currentPlayerState == PlayerState.rollend)
                                    {
                                        ChangeState(PlayerState.idle);
                                        playerInAir = false;
                                    }
                                    else
                                    {
                                        StopRolling();
                                    }
                                }
                            }
                            #endregion
                            #region Roll_GroundCheck
                            // Probe 2 marks floor. Probes 3 or 4 inside geometry set rollFalling,
                            // which keeps the roll going past its distance limit while anything is
                            // overhead.
                            if (geomList.ElementAt(i).Collide(testPoints.ElementAt(2)))
                            {
                                floorHit = true;
                            }
                            if (geomList.ElementAt(i).Collide(testPoints.ElementAt(3)) || geomList.ElementAt(i).Collide(testPoints.ElementAt(4)))
                            {
                                rollFalling = true;
                            }
                            #endregion
                        }
                        // With no floor and no climb, any geometry at the top center first pushes
                        // the body down with GetNewYFromTop, then the roll turns into a fall.
                        if (floorHit == false && !playerIsClimbing)
                        {
                            for (int geom = 0; geom < geomList.Count; geom++)
                            {
                                if (geomList.ElementAt(geom).Collide(new Vector2(m_WorldPosition.X, m_WorldPosition.Y - _rectangleOrigin.Y)))
                                {
                                    m_WorldPosition = new Vector2(m_WorldPosition.X, GetNewYFromTop(geomList.ElementAt(geom), m_WorldPosition, _rectangleOrigin));
                                }
                            }
                            ChangeState(PlayerState.jump);
                            playerInAir = true;
                        }
                        #endregion
                        #region EndRoll
                        // The roll stops after covering more than playerRollDistance horizontally
                        // from oldPlayerPositionBeforeChange.X, unless something is overhead.
                        // Example: with distance 160 and start X 300, the roll stops at X 461.
                        if (Math.Abs(m_WorldPosition.X - oldPlayerPositionBeforeChange.X) > playerRollDistance)
                        {
                            if (!rollFalling)
                            {
                                playerPosition.X = 0.0f;
                                StopRolling();
                            }
                        }
                        #endregion
                        break;
                    }
                case PlayerState.ledge:
                    {
                        #region stateCheck
                        // Hanging on a ledge. Leaving ledgeGeom's bounding box drops the player
                        // into jump and forgets the ledge. Otherwise sideways motion stays at zero
                        // and the fall distance is reset every frame.
                        if (ledgeGeom != null)
                        {
                            if (!AABB.Intersect(ref ledgeGeom.AABB, ref _rectangleGeom.AABB))
                            {
                                ChangeState(PlayerState.jump);
                                playerInAir = true;
                                ledgeGeom = null;
                            }
                        }
                        playerPosition.X = 0.0f;
                        ResetFallDistance();
                        PlayerAnimation(inGameTime);
                        #endregion
                        if (m_NextPlayer != null)
                        {
                            // The ledge turns into initiateassist when the partner is within
                            // CheckRadius and on the ground, or when the right Alt key is pressed.
                            if ((CheckRadius(m_NextPlayer.Geom, m_WorldPosition) && m_NextPlayer.GetPlayerInAir == false)
                                || input.KeyboardState.WasKeyPressed(Keys.RightAlt))
                            {
                                ChangeState(PlayerState.initiateassist);
                                playerInAir = false;
                                playerPosition = Vector2.Zero;
                            }
                        }
                        #region LedgeJumpOff
                        // Pressing down while not climbing drops off the ledge. The body is moved
                        // animationLedgeOffset.X away from the facing side and falls in jump.
                        if (playerDownPressed && !playerIsClimbing)
                        {
                            if (playerDirection == true)
                            {
                                m_WorldPosition -= new Vector2(animationLedgeOffset.X + 0, 0);
                            }
                            else
                            {
                                m_WorldPosition += new Vector2(animationLedgeOffset.X + 0, 0);
                            }
                            playerInAir = true;
                            ChangeState(PlayerState.jump);
                        }
                        #endregion
                        break;
                    }
                // Flip-up climb. Motion is frozen while the animation plays, and a lost ledge
                // drops the player into jump.
                case PlayerState.flipup:
                    {
                        PlayerAnimation(inGameTime);
                        playerInAir = false;
                        playerPosition = Vector2.Zero;
                        #region stateCheck
                        if (ledgeGeom != null)
                        {
                            if (!AABB.Intersect(ref ledgeGeom.AABB, ref _rectangleGeom.AABB))
                            {
                                ChangeState(PlayerState.jump);
                                playerInAir = true;
                                ledgeGeom = null;
                            }
                        }
                        #endregion
                        #region endjumpCheck
                        // On the animation's last frame, idle is set as the next state and the
                        // body is stood on the ledge geometry by GetNewYFromFloorFromLedge.
                        if (m_AnimationManager.IsLastFrame("Player" + PlayerState.flipup.ToString()) == true)
                        {
                            SetNextState(PlayerState.idle);
                            if (tightLedgeGeom != null)
                            {
                                if (AABB.Intersect(ref tightLedgeGeom.AABB, ref _rectangleGeom.AABB))
                                {
                                    // animationLJumpGeom is an index into geomList. The list
                                    // passed this frame must still hold the ledge geometry at that
                                    // position, and an index past the end makes ElementAt throw.
                                    m_WorldPosition = new Vector2(m_WorldPosition.X, GetNewYFromFloorFromLedge(geomList.ElementAt(animationLJumpGeom), m_WorldPosition, _rectangleOrigin));
                                }
                                else
                                {
                                    m_WorldPosition = new Vector2(m_WorldPosition.X, GetNewYFromFloorFromLedge(geomList.ElementAt(animationLJumpGeom), m_WorldPosition, _rectangleOrigin));
                                }

                            }
                            else
                            {
                                m_WorldPosition = new Vector2(m_WorldPosition.X, GetNewYFromFloorFromLedge(geomList.ElementAt(animationLJumpGeom), m_WorldPosition, _rectangleOrigin));
                            }
                            // The final offset animationLJumpOffsetEnd is added when facing right
                            // and subtracted when facing left, moving the body onto the ledge top
                            // in the facing direction.
                            if (playerDirection == true)
                            {
                                m_WorldPosition += animationLJumpOffsetEnd;
                            }
                            else
                            {
                                m_WorldPosition -= animationLJumpOffsetEnd;
                            }
                        }
                        #endregion
                        break;
                    }
                // Ledge jump follows the flip-up pattern. Here the bounding-box check runs before
                // the animation step, and the finish waits for the last frame of the ledgejump
                // animation.
                case PlayerState.ledgejump:
                    {

                        #region stateCheck
                        if (ledgeGeom != null)
                        {
                            if (!AABB.Intersect(ref ledgeGeom.AABB, ref _rectangleGeom.AABB))
                            {
                                ChangeState(PlayerState.jump);
                                playerInAir = true;
                                ledgeGeom = null;
                            }
                        }
                        PlayerAnimation(inGameTime);
                        playerInAir = false;
                        playerPosition = Vector2.Zero;
                        #endregion
                        #region endjumpCheck
                        if (m_AnimationManager.IsLastFrame("Player" + PlayerState.ledgejump.ToString()) == true)
                        {
                            SetNextState(PlayerState.idle);
                            if (tightLedgeGeom != null)
                            {
                                if (AABB.Intersect(ref tightLedgeGeom.AABB, ref _rectangleGeom.AABB))
                                {
                                    m_WorldPosition = new Vector2(m_WorldPosition.X, GetNewYFromFloorFromLedge(geomList.ElementAt(animationLJumpGeom), m_WorldPosition, _rectangleOrigin));
                                }
                                else
                                {
                                    m_WorldPosition = new Vector2(m_WorldPosition.X, GetNewYFromFloorFromLedge(geomList.ElementAt(animationLJumpGeom), m_WorldPosition, _rectangleOrigin));
                                }

                            }
                            else
                            {
                                m_WorldPosition = new Vector2(m_WorldPosition.X, GetNewYFromFloorFromLedge(geomList.ElementAt(animationLJumpGeom), m_WorldPosition, _rectangleOrigin));
                            }
                            if (playerDirection == true)
                            {
                                m_WorldPosition += animationLJumpOffsetEnd;
                            }
                            else
                            {
                                m_WorldPosition -= animationLJumpOffsetEnd;
                            }
                        }
                        #endregion
                        break;
                    }
            }
            // Final hazard check for every state except death. A gate or crushing block containing
            // the body's center costs one Health, and the return limits this to once per call. The
            // damage state is exempt, and early returns above skip this check for that frame.
            if (currentPlayerState != PlayerState.death)
            {
                for (int geom = 0; geom < geomList.Count; geom++)
                {
                    if (geomList.ElementAt(geom).Collide(m_WorldPosition))
                    {
                        if (geomList.ElementAt(geom).CollisionCategories.ToString() == gateCat || geomList.ElementAt(geom).CollisionCategories.ToString() == crushingBlockCat)
                        {
                            if (currentPlayerState != PlayerState.damage)
                            {
                                Health -= 1;
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
