/*
 * Reads one player's keyboard and gamepad input each frame and turns it into state changes and
 * into playerPosition, a per-millisecond movement vector; it then applies speed limits, friction
 * and gravity and moves the player. UpdateAndInput is the only entry point. Outside edit mode it
 * picks the control set by playerNo and runs the key handlers only when the current state allows
 * free control and the game is not paused. The speed, gravity, StateUpdate and movement stages run
 * after the input stage on every non-edit frame. The walk, jump and climb helpers each take
 * playerPosition and return a new one, so one handler's result feeds the next.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using GameLibraries;
using Soopah.Xna.Input;
using LevelLibrary;
#endregion

namespace PlatformerEngine
{
    public partial class Player : ScreenObject
    {
        #region Methods

        /// <summary>
        /// Handles the player's input and updates the player's movement and position.
        /// </summary>
        /// <param name="input">The input handler.</param>
        /// <param name="inGameTime">The game time.</param>
        /// <param name="inGeomList">The level geometry.</param>
        /// <param name="inRopeList">The rope geometry.</param>
        public void UpdateAndInput(IInputHandler input, GameTime inGameTime, List<Geom> inGeomList, List<Geom> inRopeList)
        {
            #region Time Update
            // Stored in seconds for use elsewhere in the class. Every calculation in this method
            // scales by ElapsedGameTime.TotalMilliseconds instead, so a 16 ms frame gives
            // timeElapsed 0.016 but a scale factor of 16 below.
            timeElapsed = (float)inGameTime.ElapsedGameTime.TotalSeconds;
            #endregion

            // In edit mode the whole input, physics and state pipeline is skipped. Only the
            // physics-body sync at the very end still runs, so the body keeps following
            // m_WorldPosition while the level is edited.
            if (m_CurrentGameMode != GameMode.EDIT)
            {

                #region Player One Update
                // Player one reads PlayerOneControlStruct and passes true to every PlayerControl
                // gamepad query. A playerNo other than 1 or 2 reads no input at all, but still
                // goes through the speed, gravity and movement stages after this block.
                if (playerNo == 1)
                {
                    // Input is accepted only when the state is none of these fourteen scripted
                    // states (rope shooting, assists, grabs, pull, victory, door, death, faints
                    // and the like) and the game is not paused. While blocked, none of the
                    // per-frame defaults below are reset, so playerSetFriction keeps the value
                    // from the last frame that passed this gate when the friction check runs
                    // later.
                    if (currentPlayerState != PlayerState.shootrope && currentPlayerState != PlayerState.initiateassist && currentPlayerState != PlayerState.assistledge
                        && currentPlayerState != PlayerState.pull && currentPlayerState != PlayerState.playergrab && currentPlayerState != PlayerState.victory
                        && currentPlayerState != PlayerState.door && currentPlayerState != PlayerState.finishgrab && currentPlayerState != PlayerState.death
                        && currentPlayerState != PlayerState.nice && currentPlayerState != PlayerState.faintstart && currentPlayerState != PlayerState.faintend && currentPlayerState != PlayerState.doh  && currentPlayerState != PlayerState.bounce
                        && m_IsPaused == false)
                    {
                        #region For Saving Player Position
                        // Captures the position and facing as they were before any of this frame's
                        // input is applied.
                        oldPlayerPosition = m_WorldPosition;
                        oldPlayerDirection = playerDirection;
                        #endregion

                        #region Member Variables' Default Values
                        // Per-frame defaults: friction is assumed on, no horizontal key is pressed
                        // and Down is not held. The Left, Right and Down handlers below change
                        // these only while their keys are actually held, so a released key leaves
                        // the defaults in place.
                        playerSetFriction = true;
                        playerButtonPress = false;

                        playerDownPressed = false;

                        // A state queued in nextPlayerState takes effect here, before any key is
                        // read, so this frame's jump, movement and item checks all see the queued
                        // state. The flag is cleared so the queued state is applied only once.
                        if (nextStateEnabled == true)
                        {
                            currentPlayerState = nextPlayerState;
                            nextStateEnabled = false;
                        }
                        #endregion

                        #region Input Keys

                        #region Jump & Kick Input
                        // WasKeyPressed fires only on the frame the key goes down, so holding Jump
                        // does not repeat the jump. WasGamePadKeyPress is the matching edge test
                        // for the pad, and either source alone is enough.
                        if (input.KeyboardState.WasKeyPressed(PlayerControl.PlayerOneControlStruct.Jump) || PlayerControl.WasGamePadKeyPress("Jump", true))
                        {
                            // A jump is refused while rolling, swinging on a ring, mid ledge jump
                            // or flip-up, or pulling. It is also refused while grabbed or
                            // respawning, and while the other player (m_NextPlayer) is grabbing or
                            // pulling, so neither player can jump out of a shared grab.
                            if (currentPlayerState != PlayerState.roll && currentPlayerState != PlayerState.ring && currentPlayerState != PlayerState.ledgejump && currentPlayerState != PlayerState.flipup 
                                && currentPlayerState != PlayerState.pull && m_PlayerGrabbed == false && m_Respawn == false && m_NextPlayer.currentPlayerState != PlayerState.playergrab && m_NextPlayer.currentPlayerState != PlayerState.pull)
                            {
                                // Wall Jump
                                if (currentPlayerState == PlayerState.wallslide || currentPlayerState == PlayerState.wallrun)
                                {
                                    // From a wall run, WallJump is called with the current facing.
                                    // From a wall slide, playerDirection is flipped first, so
                                    // WallJump runs with the player turned the other way.
                                    if (currentPlayerState == PlayerState.wallrun)
                                    {
                                        WallJump();
                                    }
                                    else
                                    {
                                        playerDirection = !playerDirection;

                                        WallJump();
                                    }
                                }
                                else if (currentPlayerState == PlayerState.ledge)
                                {
                                    // On a ledge, the direction held at the moment of the press
                                    // decides. Left while facing right (playerDirection true), or
                                    // Right while facing left, gives a WallJump. Pressing toward
                                    // the facing side, or neither key, gives a LedgeJump against
                                    // the level geometry. Left is tested first, so if both keys
                                    // are held Left wins.
                                    if (input.KeyboardState.IsKeyDown(PlayerControl.PlayerOneControlStruct.Left) || PlayerControl.IsGamePadKeyPress("Left", true))
                                    {
                                        if (playerDirection)
                                            WallJump();
                                        else
                                            LedgeJump(inGeomList);
                                    }
                                    else if (input.KeyboardState.IsKeyDown(PlayerControl.PlayerOneControlStruct.Right) || PlayerControl.IsGamePadKeyPress("Right", true))
                                    {
                                       if (playerDirection == false)
                                            WallJump();
                                       else
                                            LedgeJump(inGeomList);
                                    }
                                    else
                                    {
                                        LedgeJump(inGeomList);
                                    }
                                }
                                // Climb Jump
                                else if (currentPlayerState == PlayerState.climb)
                                {
                                    // Jumping off a climbable clears playerIsClimbing, which the
                                    // Down climbing handler requires. RopeJump then supplies the
                                    // new movement vector from the current one.
                                    ChangeState(Player.PlayerState.jump);
                                    playerInAir = true;
                                    playerIsClimbing = false;

                                    playerPosition = m_PlayerJump.RopeJump(playerPosition);
                                }
                                // Tightledge Jump 
                                else if (currentPlayerState == PlayerState.tightledge)
                                {
                                    // From a tight ledge the movement vector comes from
                                    // TightLedgeJump. playerInAir is set so that the gravity stage
                                    // later in this same frame already pulls the player down.
                                    playerPosition = m_PlayerJump.TightLedgeJump(playerPosition);
                                    playerInAir = true;
                                    ChangeState(Player.PlayerState.jump);
                                }
                                else
                                {
                                    // Normal Jump
                                    if (playerInAir == false)
                                    {
                                        // Ground jump: the sound plays, then RunJump or Jump is
                                        // chosen by playerRunning. playerRunning is refreshed only
                                        // in the Run section further down, so this choice uses the
                                        // Run key as read on the previous frame that passed the
                                        // input gate.
                                        PauseScreen.SoundManager.Play("FX - Jump");

                                        if (playerRunning == true)
                                           playerPosition = m_PlayerJump.RunJump(playerPosition);
                                        else
                                            playerPosition = m_PlayerJump.Jump(playerPosition);

                                        // A fresh ground jump re-arms the double jump for the new
                                        // airborne phase. In this method, isDoubleJump is cleared
                                        // only here.
                                        isDoubleJump = false;
                                        
                                        #region Change State
                                        playerInAir = true;
                                        #endregion

                                        ChangeState(Player.PlayerState.jump);
                                    }
                                    else if (playerCloseToWall == true)
                                    {
                                        // An airborne player flagged close to a wall gets a wall
                                        // jump. This branch is tested before the double jump, so
                                        // near a wall the double jump is never used.
                                        WallJump();
                                    }
                                    else if (currentPlayerState == PlayerState.jump || currentPlayerState == PlayerState.wallJumpJump)
                                    {
                                        // At most one double jump per airborne phase, because
                                        // isDoubleJump is set once it is used. None is allowed at
                                        // all when IsToby is true. Only the jump and wallJumpJump
                                        // states qualify; other airborne states ignore the press.
                                        if (isDoubleJump == false && IsToby == false)
                                        {
                                            // Double Jump
                                            PauseScreen.SoundManager.Play("FX - Jump");
                                            playerPosition = m_PlayerJump.DoubleJump(playerPosition);

                                            #region Change State
                                            playerInAir = true;
                                            #endregion

                                            ChangeState(Player.PlayerState.jump);
                                            isDoubleJump = true;
                                            ResetFallDistance();
                                        }
                                    }
                                }

                            }
                        }

                        #endregion
                        
                        #region Left
                                             
                        // Moving Left
                        if (input.KeyboardState.IsKeyDown(PlayerControl.PlayerOneControlStruct.Left) || PlayerControl.IsGamePadKeyPress("Left", true))
                        {
                            
                            // Horizontal input is ignored while respawning, while climbing, and
                            // whenever CheckProperStateForDirection rejects the current state.
                            if (m_Respawn == false && CheckProperStateForDirection() && currentPlayerState != PlayerState.climb)
                            {
                                // Right after a wall jump, steering back is locked until the
                                // player has moved 32 units from the X recorded before the jump.
                                // Left needs X to have grown by at least 32. Example: a takeoff at
                                // X 100 and a current X of 135 give 35, so Left is accepted; a
                                // current X of 120 gives 20, and the key does nothing.
                                if (WasWallJumping)
                                {
                                    if (m_WorldPosition.X - m_PlayerXPosBeforeWallJump >= 32)
                                    {

                                        playerSetFriction = false;
                                        playerDirection = false;
                                        playerButtonPress = true;

                                        // A player who left a climb and is airborne gets a flat 4
                                        // subtracted from the movement X instead of the Walk
                                        // result. Climb, ring and tight-ledge states skip Walk
                                        // because they use their own movement routines below.
                                        if (previousPlayerState == PlayerState.climb && playerInAir == true)
                                            playerPosition.X += -4;
                                        else if (currentPlayerState != PlayerState.climb && currentPlayerState != PlayerState.ring && currentPlayerState != PlayerState.tightledge)
                                        {
                                            // While the wall-jump lock is released, Walk's result
                                            // is cut to a quarter, so steering during a wall jump
                                            // is much weaker than walking. A returned X of -2
                                            // becomes -0.5.
                                            playerPosition = m_PlayerWalk.Walk(playerPosition, playerDirection);
                                            playerPosition.X /= 4;
                                        }

                                        // On a tight ledge, holding the key sets
                                        // playerOnTightLedgeButtonDown, which only the release
                                        // check below clears. TightLedgeMovement then replaces
                                        // Walk for this state.
                                        if (currentPlayerState == PlayerState.tightledge)
                                        {
                                            playerOnTightLedgeButtonDown = true;
                                            playerPosition = m_PlayerWalk.TightLedgeMovement(playerPosition, playerDirection);
                                        }

                                        // The ring case works the same way with its own flag and
                                        // RingMovement.
                                        if (currentPlayerState == PlayerState.ring)
                                        {
                                            playerOnRingButtonDown = true;
                                            playerPosition = m_PlayerWalk.RingMovement(playerPosition, playerDirection);
                                        }

                                        // In a wall slide the press is only recorded in
                                        // playerLeftButtonPress; no movement is applied to
                                        // playerPosition here.
                                        if (currentPlayerState == PlayerState.wallslide)
                                        {
                                            playerLeftButtonPress = true;
                                        }
                                    }
                                }
                                else
                                {
                                    // Normal left steering: friction is switched off for this
                                    // frame, the facing becomes left (false), and the same
                                    // state-specific movement as above is applied, without the
                                    // quarter scaling.
                                    playerSetFriction = false;
                                    playerDirection = false;
                                    playerButtonPress = true;

                                    if (previousPlayerState == PlayerState.climb && playerInAir == true)
                                        playerPosition.X += -4;
                                    else if (currentPlayerState != PlayerState.climb && currentPlayerState != PlayerState.ring && currentPlayerState != PlayerState.tightledge)
                                        playerPosition = m_PlayerWalk.Walk(playerPosition, playerDirection);

                                    if (currentPlayerState == PlayerState.tightledge)
                                    {
                                        playerOnTightLedgeButtonDown = true;
                                        playerPosition = m_PlayerWalk.TightLedgeMovement(playerPosition, playerDirection);
                                    }

                                    if (currentPlayerState == PlayerState.ring)
                                    {
                                        playerOnRingButtonDown = true;
                                        playerPosition = m_PlayerWalk.RingMovement(playerPosition, playerDirection);
                                    }

                                    if (currentPlayerState == PlayerState.wallslide)
                                    {
                                        playerLeftButtonPress = true;
                                    }
                                }
                            }
                        }
                        // The flags clear only when the keyboard reports Left released and the
                        // gamepad reports Left released as well. Which flag clears depends on
                        // whether the player is on a tight ledge or a ring.
                        if (input.KeyboardState.HasReleasedKey(PlayerControl.PlayerOneControlStruct.Left) && PlayerControl.IsGamePadKeyReleased("Left", true))// if "Left" key is released
                        {
                            if (currentPlayerState == PlayerState.tightledge)
                            {
                                playerOnTightLedgeButtonDown = false;
                            }
                            else if (currentPlayerState == PlayerState.ring)
                            {
                                playerOnRingButtonDown = false;
                            }
                        }
                        #endregion
                        #region Right

                        // Moving Right
                        if (input.KeyboardState.IsKeyDown(PlayerControl.PlayerOneControlStruct.Right) || PlayerControl.IsGamePadKeyPress("Right", true))
                        {
                            // Mirror of the Left handler, with the facing set to true.
                            if (m_Respawn == false && CheckProperStateForDirection() && currentPlayerState != PlayerState.climb)
                            {
                                if (WasWallJumping)
                                {
                                    // The Right lock mirrors Left: X must have fallen by at least
                                    // 32 from the takeoff X. For example, a takeoff at 100 and a
                                    // current X of 60 give -40, which passes.
                                    if (m_WorldPosition.X - m_PlayerXPosBeforeWallJump <= -32)
                                    {

                                        playerSetFriction = false;
                                        playerDirection = true;
                                        playerButtonPress = true;

                                        // A player who left a climb and is airborne gets a flat 4
                                        // added here, the mirror of the -4 used for Left.
                                        if (previousPlayerState == PlayerState.climb && playerInAir == true)
                                            playerPosition.X += 4;
                                        else if (currentPlayerState != PlayerState.climb && currentPlayerState != PlayerState.ring && currentPlayerState != PlayerState.tightledge)
                                        {
                                            // Quarter-strength steering while the wall-jump lock
                                            // is released, as in the Left handler; a Walk result
                                            // of 2 becomes 0.5.
                                            playerPosition = m_PlayerWalk.Walk(playerPosition, playerDirection);
                                            playerPosition.X /= 4;
                                        }

                                        if (currentPlayerState == PlayerState.tightledge)
                                        {
                                            playerOnTightLedgeButtonDown = true;
                                            playerPosition = m_PlayerWalk.TightLedgeMovement(playerPosition, playerDirection);
                                        }

                                        if (currentPlayerState == PlayerState.ring)
                                        {
                                            playerOnRingButtonDown = true;
                                            playerPosition = m_PlayerWalk.RingMovement(playerPosition, playerDirection);
                                        }

                                        if (currentPlayerState == PlayerState.wallslide)
                                        {
                                            playerLeftButtonPress = true;
                                        }
                                    }
                                }
                                else
                                {
                                    // Normal right steering with full Walk strength. A frame with
                                    // both Left and Right held ends facing right, because this
                                    // handler runs second.
                                    playerSetFriction = false;
                                    playerDirection = true;
                                    playerButtonPress = true;

                                    if (previousPlayerState == PlayerState.climb && playerInAir == true)
                                        playerPosition.X += 4;
                                    else if (currentPlayerState != PlayerState.climb && currentPlayerState != PlayerState.ring && currentPlayerState != PlayerState.tightledge)
                                        playerPosition = m_PlayerWalk.Walk(playerPosition, playerDirection);

                                    if (currentPlayerState == PlayerState.tightledge)
                                    {
                                        playerOnTightLedgeButtonDown = true;
                                        playerPosition = m_PlayerWalk.TightLedgeMovement(playerPosition, playerDirection);
                                    }

                                    if (currentPlayerState == PlayerState.ring)
                                    {
                                        playerOnRingButtonDown = true;
                                        playerPosition = m_PlayerWalk.RingMovement(playerPosition, playerDirection);
                                    }

                                    if (currentPlayerState == PlayerState.wallslide)
                                    {
                                        playerLeftButtonPress = true;
                                    }
                                }
                            }
                        }
                        // Both the keyboard and the gamepad must report Right released before the
                        // ledge or ring flag clears.
                        if (input.KeyboardState.HasReleasedKey(PlayerControl.PlayerOneControlStruct.Right) && PlayerControl.IsGamePadKeyReleased("Right", true))// if "Right" key is released
                        {
                            if (currentPlayerState == PlayerState.tightledge)
                            {
                                playerOnTightLedgeButtonDown = false;
                            }
                            else if (currentPlayerState == PlayerState.ring)
                            {
                                playerOnRingButtonDown = false;
                            }
                        }

                        #endregion

                        #region Up

                        // Moving Up
                        if (input.KeyboardState.IsKeyDown(PlayerControl.PlayerOneControlStruct.Up) || PlayerControl.IsGamePadKeyPress("Up", true))
                        {
                            // Climbing up needs a climbable in contact (climbObject), a rope
                            // geometry, no horizontal press applied this frame, and the climb
                            // state. The final climb check already rules out every state listed
                            // before it.
                            if (m_Respawn == false && climbObject == true && playerButtonPress == false && currentPlayerState != PlayerState.jump && currentPlayerState != PlayerState.wallJumpJump
                                && currentPlayerState != PlayerState.ring && currentPlayerState != PlayerState.tightledge && currentPlayerState != PlayerState.ledge
                                && currentPlayerState != PlayerState.ledgejump && currentPlayerState != PlayerState.flipup && ropeGeom != null && currentPlayerState == PlayerState.climb)
                            {
                                // Climb is called with true for the Up key here and with false for
                                // the Down key below. It returns the new movement vector.
                                playerClimbButtonDown = true;
                                playerPosition = m_PlayerClimb.Climb(playerPosition, true);
                            }
                        }
                        #endregion

                        #region Down

                        // Moving Down
                        if (!(input.KeyboardState.IsHoldingKey(PlayerControl.PlayerOneControlStruct.Up)) && !(input.KeyboardState.IsKeyDown(PlayerControl.PlayerOneControlStruct.Down)) && !PlayerControl.IsGamePadKeyPress("Down", true) && PlayerControl.IsGamePadKeyReleased("Up", true) && climbObject == true)
                        {
                            // This is reached only when Up is not held on the keyboard, Down is
                            // not held on either device, gamepad Up is released, and a climbable
                            // is touched. In the climb state, StopClimb's result then replaces the
                            // movement vector and the climb flag drops.
                            if (currentPlayerState == PlayerState.climb)
                            {
                                playerPosition = m_PlayerClimb.StopClimb();
                                playerClimbButtonDown = false;
                            }
                        }
                        if (input.KeyboardState.IsKeyDown(PlayerControl.PlayerOneControlStruct.Down) || PlayerControl.IsGamePadKeyPress("Down", true))
                        {
                            // This is set for every held Down key, whatever the state, after being
                            // cleared at the top of the frame.
                            playerDownPressed = true;

                            // Climbing down also needs playerIsClimbing, which the climb jump
                            // above clears, and needs that no horizontal press was handled this
                            // frame.
                            if (climbObject == true && m_Respawn == false && playerButtonPress == false && currentPlayerState != PlayerState.jump && currentPlayerState != PlayerState.wallJumpJump 
                                && currentPlayerState != PlayerState.ledge && currentPlayerState != PlayerState.ledgejump && playerIsClimbing == true && currentPlayerState == PlayerState.climb)
                            {
                                playerClimbButtonDown = true;
                                playerPosition = m_PlayerClimb.Climb(playerPosition, false);
                            }
                            else if (currentPlayerState == PlayerState.tightledge || currentPlayerState == PlayerState.ring)
                            {
                                // On a tight ledge or a ring, Down only sets
                                // playerDownButtonPressed; the release handler clears it once the
                                // geometry no longer overlaps.
                                playerDownButtonPressed = true;
                            }
                            else if (currentPlayerState == PlayerState.ledge)
                            {
                                // On a ledge, Down moves the world position 14 units toward the
                                // facing side directly, bypassing the movement vector. Facing
                                // right (true) adds 14; facing left subtracts 14.
                                if (playerDirection)
                                    m_WorldPosition.X += 14;
                                else
                                    m_WorldPosition.X -= 14;
                            }
                        }

                        // The release actions run only when both the keyboard and the gamepad
                        // report Down released.
                        if (input.KeyboardState.HasReleasedKey(PlayerControl.PlayerOneControlStruct.Down) && PlayerControl.IsGamePadKeyReleased("Down", true))// if "Down" key is released
                        {
                            if (climbObject == true && currentPlayerState == PlayerState.climb)// Makes the player stop climbing
                            {
                                playerPosition = m_PlayerClimb.StopClimb();
                                playerClimbButtonDown = false;
                            }
                            // The tight-ledge test clears the flag only in a jump state, and only
                            // when the player's AABB no longer intersects the tight-ledge AABB.
                            // The ring test clears it in any state once the ring no longer
                            // overlaps. Either test alone can clear the flag, and a null geometry
                            // skips its own test.
                            if (currentPlayerState == PlayerState.jump || currentPlayerState == PlayerState.wallJumpJump)
                                if (tightLedgeGeom != null && AABB.Intersect(ref tightLedgeGeom.AABB, ref _rectangleGeom.AABB) == false)
                                    playerDownButtonPressed = false;
                            if (ringGeom != null && AABB.Intersect(ref ringGeom.AABB, ref _rectangleGeom.AABB) == false)
                                playerDownButtonPressed = false;
                        }

                        #endregion

                        #region Run

                        // Check if the player is running
                        if (input.KeyboardState.IsKeyDown(PlayerControl.PlayerOneControlStruct.Run) || PlayerControl.IsGamePadKeyPress("Run", true))
                            playerRunning = true;
                        else
                            playerRunning = false;

                        #endregion

                        // When a wall run has led onto a ledge, FlipUp runs at once, without a key
                        // press.
                        if (WasWallRunning && currentPlayerState == PlayerState.ledge)
                            FlipUp(inGeomList);
                        
                        #endregion

                        #region Items

                        #region Rope
                        // Using an item while idle spends a rope if the inventory holds at least
                        // one. The new shootrope state is one of those that block the input gate
                        // above until the state changes.
                        if ((input.KeyboardState.WasKeyPressed(PlayerControl.PlayerOneControlStruct.UseItem) || PlayerControl.WasGamePadKeyPress("UseItem", true)) && currentPlayerState == PlayerState.idle)
                            if (m_Inventory.GetItemCount("RopePickup") > 0)
                            {
                                ChangeState(PlayerState.shootrope);
                                m_Inventory.UsedItem("RopePickup");
                            }
                        #endregion
                        #region Balloon

                        // Using an item during a jump or a wallJumpJump spends a balloon, if one
                        // is held, and enters balloonstart.
                        if ((input.KeyboardState.WasKeyPressed(PlayerControl.PlayerOneControlStruct.UseItem) || PlayerControl.WasGamePadKeyPress("UseItem", true)) && (currentPlayerState == PlayerState.jump || currentPlayerState == PlayerState.wallJumpJump))
                            if (m_Inventory.GetItemCount("Balloon") > 0)
                           {
                                ChangeState(Player.PlayerState.balloonstart);
                                m_Inventory.UsedItem("Balloon");
                           }

                        // While respawning, any fresh press of UseItem, Jump or Run ends a balloon
                        // ride.
                        if (m_Respawn == true)
                            if (input.KeyboardState.WasKeyPressed(PlayerControl.PlayerOneControlStruct.UseItem) || PlayerControl.WasGamePadKeyPress("UseItem", true) || input.KeyboardState.WasKeyPressed(PlayerControl.PlayerOneControlStruct.Jump) || PlayerControl.WasGamePadKeyPress("Jump", true) || input.KeyboardState.WasKeyPressed(PlayerControl.PlayerOneControlStruct.Run) || PlayerControl.WasGamePadKeyPress("Run", true))
                                if (currentPlayerState == PlayerState.balloon)
                                    ChangeState(PlayerState.balloonend);

                        // When not respawning, a balloon lasts only while UseItem is held. Once
                        // neither the keyboard key nor the gamepad button is held, the ride ends.
                        if (!input.KeyboardState.IsHoldingKey(PlayerControl.PlayerOneControlStruct.UseItem) && !PlayerControl.IsGamePadKeyPress("UseItem", true) && m_Respawn == false)
                            if (currentPlayerState == PlayerState.balloon)
                                ChangeState(PlayerState.balloonend);

                        #endregion

                        #endregion
                    }
                }
                #endregion
                #region Player Two Update
                else if (playerNo == 2)
                {
                    #region if Player is not dead and is still on main game screen and not paused
                    // Player two is blocked by the same fourteen scripted states as player one,
                    // listed in a different order, plus the pause check.
                    if (currentPlayerState != PlayerState.death && currentPlayerState != PlayerState.shootrope && currentPlayerState != PlayerState.initiateassist && currentPlayerState != PlayerState.assistledge
                        && currentPlayerState != PlayerState.pull && currentPlayerState != PlayerState.playergrab && currentPlayerState != PlayerState.victory && currentPlayerState != PlayerState.door
                        && currentPlayerState != PlayerState.finishgrab && currentPlayerState != PlayerState.doh && currentPlayerState != PlayerState.bounce && currentPlayerState != PlayerState.nice && currentPlayerState != PlayerState.faintend
                        && currentPlayerState != PlayerState.faintstart && m_IsPaused == false)
                    {
                        #region For Saving Player Position
                        // The pre-input snapshot is taken here exactly as for player one.
                        oldPlayerPosition = m_WorldPosition;
                        oldPlayerDirection = playerDirection;
                        #endregion

                        #region Member Variables' Default Values
                        // The same per-frame defaults are reset before player two's keys are read.
                        playerSetFriction = true;
                        playerButtonPress = false;

                        playerDownPressed = false;

                        // A queued state is applied once before any of player two's keys are
                        // examined.
                        if (nextStateEnabled == true)
                        {
                            currentPlayerState = nextPlayerState;
                            nextStateEnabled = false;
                        }
                        #endregion

                        #region Input Keys

                        #region Jump & Kick Input
                        // Player two's jump follows the same rules as player one's. Keys come from
                        // PlayerTwoControlStruct, and false is passed to every PlayerControl
                        // gamepad query.
                        if (input.KeyboardState.WasKeyPressed(PlayerControl.PlayerTwoControlStruct.Jump) || PlayerControl.WasGamePadKeyPress("Jump", false))
                        {
                            // Same refusals as player one, including the check that the partner,
                            // m_NextPlayer, is not grabbing or pulling.
                            if (currentPlayerState != PlayerState.roll && currentPlayerState != PlayerState.ring
                                && currentPlayerState != PlayerState.ledgejump && currentPlayerState != PlayerState.flipup
                                && currentPlayerState != PlayerState.pull && m_PlayerGrabbed == false && m_Respawn == false && m_NextPlayer.currentPlayerState != PlayerState.playergrab && m_NextPlayer.currentPlayerState != PlayerState.pull)
                            {
                                // Wall Jump
                                if (currentPlayerState == PlayerState.wallslide || currentPlayerState == PlayerState.wallrun)
                                {

                                    // A wall run keeps its facing, and a wall slide flips it
                                    // before WallJump.
                                    if (currentPlayerState == PlayerState.wallrun)
                                    {
                                        WallJump();
                                    }
                                    else
                                    {
                                        playerDirection = !playerDirection;

                                        WallJump();
                                    }
                                }
                                else if (currentPlayerState == PlayerState.ledge)
                                {
                                    // The ledge direction test reads player two's Left and Right.
                                    // Left is checked first, so it wins when both are held.
                                    if (input.KeyboardState.IsKeyDown(PlayerControl.PlayerTwoControlStruct.Left) || PlayerControl.IsGamePadKeyPress("Left", false))
                                    {
                                        if (playerDirection)
                                            WallJump();
                                        else
                                            LedgeJump(inGeomList);
                                    }
                                    else if (input.KeyboardState.IsKeyDown(PlayerControl.PlayerTwoControlStruct.Right) || PlayerControl.IsGamePadKeyPress("Right", false))
                                    {
                                        if (playerDirection == false)
                                            WallJump();
                                        else
                                            LedgeJump(inGeomList);
                                    }
                                    else
                                    {
                                        LedgeJump(inGeomList);
                                    }
                                }
                                // Climb Jump
                                else if (currentPlayerState == PlayerState.climb)
                                {
                                    // Leaving a climbable by jumping clears playerIsClimbing and
                                    // takes RopeJump's vector.
                                    ChangeState(Player.PlayerState.jump);
                                    playerInAir = true;
                                    playerIsClimbing = false;

                                    playerPosition = m_PlayerJump.RopeJump(playerPosition);
                                }
                                // Tightledge Jump 
                                else if (currentPlayerState == PlayerState.tightledge)
                                {
                                    // The tight-ledge jump sets playerInAir so gravity applies in
                                    // the same frame.
                                    playerPosition = m_PlayerJump.TightLedgeJump(playerPosition);
                                    playerInAir = true;
                                    ChangeState(Player.PlayerState.jump);
                                }
                                else
                                {
                                    // Normal Jump
                                    if (playerInAir == false)
                                    {
                                        // As for player one, RunJump versus Jump depends on the
                                        // Run state read on an earlier frame, because the Run
                                        // section comes later.
                                        PauseScreen.SoundManager.Play("FX - Jump");

                                        if (playerRunning == true)
                                            playerPosition = m_PlayerJump.RunJump(playerPosition);
                                        else
                                            playerPosition = m_PlayerJump.Jump(playerPosition);

                                        isDoubleJump = false;

                                        #region Change State
                                        playerInAir = true;
                                        #endregion

                                        ChangeState(Player.PlayerState.jump);
                                    }
                                    else if (playerCloseToWall == true)
                                    {
                                        // Near a wall in the air, a press becomes a wall jump
                                        // ahead of any double jump.
                                        WallJump();
                                    }
                                    else if (currentPlayerState == PlayerState.jump || currentPlayerState == PlayerState.wallJumpJump)
                                    {
                                        // One double jump per airborne phase, and none when IsToby
                                        // is true.
                                        if (isDoubleJump == false && IsToby == false)
                                        {
                                            // Double Jump
                                            PauseScreen.SoundManager.Play("FX - Jump");
                                            playerPosition = m_PlayerJump.DoubleJump(playerPosition);

                                            #region Change State
                                            playerInAir = true;
                                            #endregion

                                            ChangeState(Player.PlayerState.jump);
                                            isDoubleJump = true;
                                            ResetFallDistance();
                                        }
                                    }
                                }

                            }
                        }

                        #endregion

                        #region Left

                        // Moving Left
                        if (input.KeyboardState.IsKeyDown(PlayerControl.PlayerTwoControlStruct.Left) || PlayerControl.IsGamePadKeyPress("Left", false))
                        {
                            // Player two's horizontal input uses the same respawn, state and climb
                            // gates as player one.
                            if (m_Respawn == false && CheckProperStateForDirection() && currentPlayerState != PlayerState.climb)
                            {
                                if (WasWallJumping)
                                {
                                    // The 32-unit wall-jump lock works as for player one: Left
                                    // needs X to be at least 32 greater than the takeoff X.
                                    if (m_WorldPosition.X - m_PlayerXPosBeforeWallJump >= 32)
                                    {

                                        playerSetFriction = false;
                                        playerDirection = false;
                                        playerButtonPress = true;

                                        if (previousPlayerState == PlayerState.climb && playerInAir == true)
                                            playerPosition.X += -4;
                                        else if (currentPlayerState != PlayerState.climb && currentPlayerState != PlayerState.ring && currentPlayerState != PlayerState.tightledge)
                                        {
                                            // The Walk result is quartered while steering out of a
                                            // wall jump.
                                            playerPosition = m_PlayerWalk.Walk(playerPosition, playerDirection);
                                            playerPosition.X /= 4;
                                        }

                                        if (currentPlayerState == PlayerState.tightledge)
                                        {
                                            playerOnTightLedgeButtonDown = true;
                                            playerPosition = m_PlayerWalk.TightLedgeMovement(playerPosition, playerDirection);
                                        }

                                        if (currentPlayerState == PlayerState.ring)
                                        {
                                            playerOnRingButtonDown = true;
                                            playerPosition = m_PlayerWalk.RingMovement(playerPosition, playerDirection);
                                        }

                                        if (currentPlayerState == PlayerState.wallslide)
                                        {
                                            playerLeftButtonPress = true;
                                        }
                                    }
                                }
                                else
                                {
                                    // Unlocked left steering for player two: friction off, facing
                                    // left, full-strength movement.
                                    playerSetFriction = false;
                                    playerDirection = false;
                                    playerButtonPress = true;

                                    if (previousPlayerState == PlayerState.climb && playerInAir == true)
                                        playerPosition.X += -4;
                                    else if (currentPlayerState != PlayerState.climb && currentPlayerState != PlayerState.ring && currentPlayerState != PlayerState.tightledge)
                                        playerPosition = m_PlayerWalk.Walk(playerPosition, playerDirection);

                                    if (currentPlayerState == PlayerState.tightledge)
                                    {
                                        playerOnTightLedgeButtonDown = true;
                                        playerPosition = m_PlayerWalk.TightLedgeMovement(playerPosition, playerDirection);
                                    }

                                    if (currentPlayerState == PlayerState.ring)
                                    {
                                        playerOnRingButtonDown = true;
                                        playerPosition = m_PlayerWalk.RingMovement(playerPosition, playerDirection);
                                    }

                                    if (currentPlayerState == PlayerState.wallslide)
                                    {
                                        playerLeftButtonPress = true;
                                    }
                                }
                            }
                        }
                        // The tight-ledge or ring flag clears only when both devices report Left
                        // released.
                        if (input.KeyboardState.HasReleasedKey(PlayerControl.PlayerTwoControlStruct.Left) && PlayerControl.IsGamePadKeyReleased("Left", false))// if "Left" key is released
                        {
                            if (currentPlayerState == PlayerState.tightledge)
                            {
                                playerOnTightLedgeButtonDown = false;
                            }
                            else if (currentPlayerState == PlayerState.ring)
                            {
                                playerOnRingButtonDown = false;
                            }
                        }
                        #endregion
                        #region Right

                        // Moving Right
                        if (input.KeyboardState.IsKeyDown(PlayerControl.PlayerTwoControlStruct.Right) || PlayerControl.IsGamePadKeyPress("Right", false))
                        {
                            // Mirror of player two's Left handler, with the facing set to true.
                            if (m_Respawn == false && CheckProperStateForDirection() && currentPlayerState != PlayerState.climb)
                            {
                                if (WasWallJumping)
                                {
                                    // Right steering after a wall jump needs X at least 32 below
                                    // the takeoff X.
                                    if (m_WorldPosition.X - m_PlayerXPosBeforeWallJump <= -32)
                                    {

                                        playerSetFriction = false;
                                        playerDirection = true;
                                        playerButtonPress = true;

                                        if (previousPlayerState == PlayerState.climb && playerInAir == true)
                                            playerPosition.X += 4;
                                        else if (currentPlayerState != PlayerState.climb && currentPlayerState != PlayerState.ring && currentPlayerState != PlayerState.tightledge)
                                        {
                                            // Quartered Walk result, as on the Left side.
                                            playerPosition = m_PlayerWalk.Walk(playerPosition, playerDirection);
                                            playerPosition.X /= 4;
                                        }

                                        if (currentPlayerState == PlayerState.tightledge)
                                        {
                                            playerOnTightLedgeButtonDown = true;
                                            playerPosition = m_PlayerWalk.TightLedgeMovement(playerPosition, playerDirection);
                                        }

                                        if (currentPlayerState == PlayerState.ring)
                                        {
                                            playerOnRingButtonDown = true;
                                            playerPosition = m_PlayerWalk.RingMovement(playerPosition, playerDirection);
                                        }

                                        if (currentPlayerState == PlayerState.wallslide)
                                        {
                                            playerLeftButtonPress = true;
                                        }
                                    }
                                }
                                else
                                {
                                    // Unlocked right steering for player two; when both keys are
                                    // held this handler runs last and sets the facing.
                                    playerSetFriction = false;
                                    playerDirection = true;
                                    playerButtonPress = true;

                                    if (previousPlayerState == PlayerState.climb && playerInAir == true)
                                        playerPosition.X += 4;
                                    else if (currentPlayerState != PlayerState.climb && currentPlayerState != PlayerState.ring && currentPlayerState != PlayerState.tightledge)
                                        playerPosition = m_PlayerWalk.Walk(playerPosition, playerDirection);

                                    if (currentPlayerState == PlayerState.tightledge)
                                    {
                                        playerOnTightLedgeButtonDown = true;
                                        playerPosition = m_PlayerWalk.TightLedgeMovement(playerPosition, playerDirection);
                                    }

                                    if (currentPlayerState == PlayerState.ring)
                                    {
                                        playerOnRingButtonDown = true;
                                        playerPosition = m_PlayerWalk.RingMovement(playerPosition, playerDirection);
                                    }

                                    if (currentPlayerState == PlayerState.wallslide)
                                    {
                                        playerLeftButtonPress = true;
                                    }
                                }
                            }
                        }
                        // Both devices must report Right released before the ledge or ring flag
                        // clears.
                        if (input.KeyboardState.HasReleasedKey(PlayerControl.PlayerTwoControlStruct.Right) && PlayerControl.IsGamePadKeyReleased("Right", false))// if "Right" key is released
                        {
                            if (currentPlayerState == PlayerState.tightledge)
                            {
                                playerOnTightLedgeButtonDown = false;
                            }
                            else if (currentPlayerState == PlayerState.ring)
                            {
                                playerOnRingButtonDown = false;
                            }
                        }

                        #endregion

                        #region Up

                        // Moving Up
                        if (input.KeyboardState.IsKeyDown(PlayerControl.PlayerTwoControlStruct.Up) || PlayerControl.IsGamePadKeyPress("Up", false))
                        {
                            // Climbing up needs climbObject, a rope geometry, no horizontal press
                            // this frame, and the climb state.
                            if (m_Respawn == false && climbObject == true && playerButtonPress == false && currentPlayerState != PlayerState.jump && currentPlayerState != PlayerState.wallJumpJump
                                && currentPlayerState != PlayerState.ring && currentPlayerState != PlayerState.tightledge && currentPlayerState != PlayerState.ledge
                                && currentPlayerState != PlayerState.ledgejump && currentPlayerState != PlayerState.flipup && ropeGeom != null && currentPlayerState == PlayerState.climb)
                            {
                                playerClimbButtonDown = true;
                                playerPosition = m_PlayerClimb.Climb(playerPosition, true);
                            }
                        }
                        #endregion

                        #region Down

                        // Moving Down
                        if (!(input.KeyboardState.IsHoldingKey(PlayerControl.PlayerTwoControlStruct.Up)) && !(input.KeyboardState.IsKeyDown(PlayerControl.PlayerTwoControlStruct.Down)) && !PlayerControl.IsGamePadKeyPress("Down", false) && PlayerControl.IsGamePadKeyReleased("Up", false) && climbObject == true)
                        {
                            // This stops the climb when neither Up nor Down is held and a
                            // climbable is touched.
                            if (currentPlayerState == PlayerState.climb)
                            {
                                playerPosition = m_PlayerClimb.StopClimb();
                                playerClimbButtonDown = false;
                            }
                        }
                        if (input.KeyboardState.IsKeyDown(PlayerControl.PlayerTwoControlStruct.Down) || PlayerControl.IsGamePadKeyPress("Down", false))
                        {
                            // playerDownPressed records any held Down key for player two.
                            playerDownPressed = true;

                            // Climbing down also needs playerIsClimbing to still be set.
                            if (climbObject == true && m_Respawn == false && playerButtonPress == false && currentPlayerState != PlayerState.jump && currentPlayerState != PlayerState.wallJumpJump
                                && currentPlayerState != PlayerState.ledge && currentPlayerState != PlayerState.ledgejump && playerIsClimbing == true && currentPlayerState == PlayerState.climb)
                            {
                                playerClimbButtonDown = true;
                                playerPosition = m_PlayerClimb.Climb(playerPosition, false);
                            }
                            else if (currentPlayerState == PlayerState.tightledge || currentPlayerState == PlayerState.ring)
                            {
                                // On a tight ledge or a ring, Down is only recorded for later
                                // handling.
                                playerDownButtonPressed = true;
                            }
                            else if (currentPlayerState == PlayerState.ledge)
                            {
                                // On a ledge, Down shifts the world position 14 units toward the
                                // facing side.
                                if (playerDirection)
                                    m_WorldPosition.X += 14;
                                else
                                    m_WorldPosition.X -= 14;
                            }
                        }

                        // The release handling runs only when both the keyboard and the gamepad
                        // report Down released.
                        if (input.KeyboardState.HasReleasedKey(PlayerControl.PlayerTwoControlStruct.Down) && PlayerControl.IsGamePadKeyReleased("Down", false))// if "Down" key is released
                        {
                            if (climbObject == true && currentPlayerState == PlayerState.climb)// Makes the player stop climbing
                            {
                                playerPosition = m_PlayerClimb.StopClimb();
                                playerClimbButtonDown = false;
                            }
                            // Clearing playerDownButtonPressed follows the same overlap tests as
                            // player one; either test alone can clear it.
                            if (currentPlayerState == PlayerState.jump || currentPlayerState == PlayerState.wallJumpJump)
                                if (tightLedgeGeom != null && AABB.Intersect(ref tightLedgeGeom.AABB, ref _rectangleGeom.AABB) == false)
                                    playerDownButtonPressed = false;
                            if (ringGeom != null && AABB.Intersect(ref ringGeom.AABB, ref _rectangleGeom.AABB) == false)
                                playerDownButtonPressed = false;
                        }

                        #endregion

                        #region Run

                        // Check if the player is running
                        if (input.KeyboardState.IsKeyDown(PlayerControl.PlayerTwoControlStruct.Run) || PlayerControl.IsGamePadKeyPress("Run", false))
                            playerRunning = true;
                        else
                            playerRunning = false;

                        #endregion

                        // A wall run that has led onto a ledge triggers FlipUp at once.
                        if (WasWallRunning && currentPlayerState == PlayerState.ledge)
                            FlipUp(inGeomList);

                        #endregion

                        #region Items

                        #region Rope
                        // A rope is spent from player two's inventory when UseItem is pressed
                        // while idle.
                        if ((input.KeyboardState.WasKeyPressed(PlayerControl.PlayerTwoControlStruct.UseItem) || PlayerControl.WasGamePadKeyPress("UseItem", false)) && currentPlayerState == PlayerState.idle)
                            if (m_Inventory.GetItemCount("RopePickup") > 0)
                            {
                                ChangeState(PlayerState.shootrope);
                                m_Inventory.UsedItem("RopePickup");
                            }
                        #endregion
                        #region Balloon

                        // Player two checks the respawn exit from a balloon before the balloon
                        // start, the reverse of player one's order. The exit checks test the
                        // balloon state, while a start only moves the player into balloonstart.
                        if (m_Respawn == true)
                            if (input.KeyboardState.WasKeyPressed(PlayerControl.PlayerTwoControlStruct.UseItem) || PlayerControl.WasGamePadKeyPress("UseItem", false) || input.KeyboardState.WasKeyPressed(PlayerControl.PlayerTwoControlStruct.Jump) || PlayerControl.WasGamePadKeyPress("Jump", false) || input.KeyboardState.WasKeyPressed(PlayerControl.PlayerTwoControlStruct.Run) || PlayerControl.WasGamePadKeyPress("Run", false))
                                if (currentPlayerState == PlayerState.balloon)
                                    ChangeState(PlayerState.balloonend);

                        // A balloon is spent and started from a jump or a wallJumpJump when
                        // UseItem is pressed.
                        if ((input.KeyboardState.WasKeyPressed(PlayerControl.PlayerTwoControlStruct.UseItem) || PlayerControl.WasGamePadKeyPress("UseItem", false)) && (currentPlayerState == PlayerState.jump || currentPlayerState == PlayerState.wallJumpJump))
                            if (m_Inventory.GetItemCount("Balloon") > 0)
                            {
                                ChangeState(Player.PlayerState.balloonstart);
                                m_Inventory.UsedItem("Balloon");
                            }

                        // Letting go of UseItem on both devices ends the balloon when not
                        // respawning.
                        if (!input.KeyboardState.IsHoldingKey(PlayerControl.PlayerTwoControlStruct.UseItem) && !PlayerControl.IsGamePadKeyPress("UseItem", false) && m_Respawn == false)
                            if (currentPlayerState == PlayerState.balloon)
                                ChangeState(PlayerState.balloonend);
                        #endregion

                        #endregion
                    }
                    #endregion
                }
                #endregion

                #region Speed Update
                // runJumpable is recomputed only in the run state: it is set when the speed is at
                // or above playerVelocityToRoll in either direction, and cleared below it. In any
                // other state it keeps its last value, so a jump begun from a run still knows how
                // fast that run was.
                if (currentPlayerState == PlayerState.run && Math.Abs(playerPosition.X) >= playerVelocityToRoll)
                {
                    runJumpable = true;
                }
                else if (currentPlayerState == PlayerState.run && Math.Abs(playerPosition.X) < playerVelocityToRoll)
                {
                    runJumpable = false;
                }
                #region Wall Run Horizontal Speed
                // During a wall jump, the movement X is pushed by playerWallRunHoriSpeed toward
                // the facing side every frame and then clamped to plus or minus
                // playerWallRunMaxSpeed.
                if (WasWallJumping)
                {
                    if (playerDirection)
                        playerPosition.X += playerWallRunHoriSpeed;
                    else
                        playerPosition.X -= playerWallRunHoriSpeed;

                    if (playerPosition.X > playerWallRunMaxSpeed)
                    {
                        playerPosition.X = playerWallRunMaxSpeed;
                    }
                    else if (playerPosition.X < -playerWallRunMaxSpeed)
                    {
                        playerPosition.X = -playerWallRunMaxSpeed;
                    }
                }
                #endregion
                #region Max Speed Determination
                // One speed cap applies per frame, tried in order. Walking caps at
                // playerWalkVelocity. A jump not begun from a run caps at playerJumpVelocity. A
                // jump from a fast run (runJumpable) caps at playerRunJumpVelocity, and one from a
                // slow run falls back to playerJumpVelocity. Anything else that is not a wall jump
                // caps at playerMaxSpeed. Outside the walk state, a wall jump is limited only by
                // the clamp above.
                if (currentPlayerState == PlayerState.walk)
                {
                    if (playerPosition.X > playerWalkVelocity)
                    {
                        playerPosition.X = playerWalkVelocity;
                    }
                    else if (playerPosition.X < -playerWalkVelocity)
                    {
                        playerPosition.X = -playerWalkVelocity;
                    }
                }
                else if (previousPlayerState != PlayerState.run && currentPlayerState == PlayerState.jump && WasWallJumping == false)
                {
                    if (playerPosition.X > playerJumpVelocity)
                    {
                        playerPosition.X = playerJumpVelocity;
                    }
                    else if (playerPosition.X < -playerJumpVelocity)
                    {
                        playerPosition.X = -playerJumpVelocity;
                    }
                }
                else if (runJumpable && previousPlayerState == PlayerState.run && currentPlayerState == PlayerState.jump && WasWallJumping == false)
                {
                    if (playerPosition.X > playerRunJumpVelocity)
                    {
                        playerPosition.X = playerRunJumpVelocity;
                    }
                    else if (playerPosition.X < -playerRunJumpVelocity)
                    {
                        playerPosition.X = -playerRunJumpVelocity;
                    }
                }
                else if (!runJumpable && previousPlayerState == PlayerState.run && currentPlayerState == PlayerState.jump && WasWallJumping == false)
                {
                    if (playerPosition.X > playerJumpVelocity)
                    {
                        playerPosition.X = playerJumpVelocity;
                    }
                    else if (playerPosition.X < -playerJumpVelocity)
                    {
                        playerPosition.X = -playerJumpVelocity;
                    }
                }
                else if (WasWallJumping == false)
                {
                    // Limit X speed
                    if (playerPosition.X > playerMaxSpeed)
                    {
                        playerPosition.X = playerMaxSpeed;
                    }
                    else if (playerPosition.X < -playerMaxSpeed)
                    {
                        playerPosition.X = -playerMaxSpeed;
                    }
                }
                #endregion

                // Friction applies when no Left or Right press was handled this frame, except when
                // idle.
                if (playerSetFriction == true && currentPlayerState != PlayerState.idle)
                {
                    SetFriction();
                }
                // Friction also applies whenever facing and motion disagree; playerDirection true
                // means facing right. Facing right with X at or below zero, or facing left with X
                // above zero, triggers it. At X exactly 0, a right-facing player gets friction and
                // a left-facing one does not.
                if (playerDirection != playerPosition.X > 0)
                {
                    SetFriction();
                }
                #region Weight
                // Gravity scales with elapsed milliseconds. An airborne player gains playerWeight
                // per millisecond in Y, plus playerWallJumpWeight while wall jumping. A grounded
                // player outside a wall slide gets none.
                if (currentPlayerState != PlayerState.wallslide)
                {
                    if (playerInAir == true)
                    {
                        if (WasWallJumping)
                            playerPosition.Y += (playerWeight + playerWallJumpWeight) * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
                        else
                        {
                            playerPosition.Y += playerWeight * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
                        }
                    }
                }
                else
                {
                    // A wall slide always adds 0.15 of playerWeight per millisecond (a quarter
                    // times 0.6), whether or not playerInAir is set. With a 16 ms frame that adds
                    // 2.4 times playerWeight.
                    playerPosition.Y += (playerWeight / 4f) * 0.6f * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
                }
                #endregion
                #endregion

                #region Skull Port Pool Update
                // The skull render list is emptied here and rebuilt after the position and camera
                // are final, so it never keeps entries from earlier frames.
                m_RenderSkullPosition.Clear();
                #endregion

                #region Update The State
                // StateUpdate works in camera-relative coordinates: the offset is removed before
                // the call and added back after it. Any change StateUpdate makes to
                // m_WorldPosition is therefore treated as relative and converted back to world
                // space.
                m_WorldPosition -= m_Camera.Offset;
                StateUpdate(inGameTime, input, inGeomList, inRopeList);
                m_WorldPosition += m_Camera.Offset;
                #endregion

                #region Player Falling To Death Update
                // The movement vector is per millisecond: an X of 0.2 over a 16 ms frame moves the
                // player 3.2 units.
                playerPositionWithTime = playerPosition * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;

                m_WorldPosition += playerPositionWithTime;

                // If the player is falling down
                if (playerPosition.Y > 0)
                {
                    // Positive Y means moving down. In a jump state, the distance dropped this
                    // frame is subtracted from both fall counters, so they count down while the
                    // player falls.
                    if (currentPlayerState == PlayerState.jump || currentPlayerState == PlayerState.wallJumpJump)
                    {
                        deathFallDistance -= playerPositionWithTime.Y;
                        maxSafeFallDistance -= playerPositionWithTime.Y;
                    }
                }
                #endregion

                #region Rectangle Position Update
                // The rectangle is centred on the world position, truncated to integers. A
                // position X of 100.7 with a width of 32 gives a rectangle X of 84.
                m_WorldRectangle.X = (int)m_WorldPosition.X - (m_WorldRectangle.Width / 2);
                m_WorldRectangle.Y = (int)m_WorldPosition.Y - (m_WorldRectangle.Height / 2);

                // Visibility is decided from the rectangle just updated, so it reflects this
                // frame's movement.
                m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);
                #endregion

                #region Skull Port Pool Update
                // Skulls are stored in world space and converted to camera-relative positions for
                // rendering.
                for (int i = 0; i < m_SkullList.Count; i++)
                    m_RenderSkullPosition.Add(m_SkullList.ElementAt(i) - m_Camera.Offset);
                #endregion

                #region Rope Projectile Update
                // Null entries in the rope projectile list are skipped. Each live projectile is
                // updated with the camera offset and the shared animation manager.
                if (ropeProjectile.Count > 0)
                    for (int i = 0; i < ropeProjectile.Count; i++)
                        if (ropeProjectile.ElementAt(i) != null)
                            ropeProjectile.ElementAt(i).Update(m_Camera.Offset, m_AnimationManager, inGameTime);
                #endregion
            }

            // This runs in every mode, including edit. The physics body is placed at the
            // camera-relative position, the same space StateUpdate uses.
            _rectangleBody.Position = m_WorldPosition - m_Camera.Offset;
        }
        #endregion
    }
}
