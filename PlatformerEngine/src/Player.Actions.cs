/*
 * Holds the player's action helpers. The respawn routines set m_WorldPosition, derive the physics
 * body position from it by subtracting the camera offset, and reset animation, state and
 * fall-distance values. ChangeState is the shared transition that clears per-state flags and
 * shifts the current state into previousPlayerState. The probe helpers test sample points against
 * Farseer geoms to find blocked sides, ledges and free space below. The input readers branch on
 * playerNo to read player one's or player two's keyboard bindings and gamepad.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics.Collisions;
using GameLibraries;
using PlatformerEngine;

namespace PlatformerEngine
{ 
    public partial class Player : ScreenObject
    {
        /// <summary>
        /// Appends the geom of each rope entry to the caller's list unless it is already there.
        /// Because the newList field is assigned the same list reference, currentList itself is
        /// modified and returned. The Contains check also sees geoms added earlier in the loop, so
        /// a geom repeated in ropeList is added only once.
        /// </summary>
        public List<FarseerGames.FarseerPhysics.Collisions.Geom> GetRopeListGeom(List<FarseerGames.FarseerPhysics.Collisions.Geom> currentList)
        {
            newList = currentList;
            for (int f = 0; f < ropeList.Count; f++)
            {
                if (!currentList.Contains(ropeList[f].Geom))
                {
                    newList.Add(ropeList[f].Geom);
                }
            }
            return newList;
        }
        public void GetPlayer(Player inPlayer)
        {
            m_NextPlayer = inPlayer; 
        }
        public bool CanOpenLock()
        {
            if (currentPlayerState == PlayerState.idle || currentPlayerState == PlayerState.openlock)
            {
                return true;
            }
            return false;
        }
        public int RopeCount 
        { 
            get 
            { 
                return ropeCount; 
            } 
        }
        /// <summary>
        /// Sets the physics body directly, leaving m_WorldPosition unchanged. The respawn methods
        /// instead compute the body position as the world position minus the camera offset.
        /// </summary>
        public void SetBodyPosition(Vector2 inBodyPosition)
        {
            _rectangleBody.Position = inBodyPosition;
        }           
        /// <summary>
        /// Places the player next to the other player's current world position, using player two's
        /// when the flag is true and player one's otherwise, via GetSpawnPosition.
        /// currentPlayerState is assigned directly rather than through ChangeState, so
        /// ChangeState's resets do not run here and respawn is stored as both the current and the
        /// previous state.
        /// </summary>
        public void RespawnToPlayer(bool respawnToPlayerTwo)
        {
            m_CurrentWallHitDelayTime = 0.0f;
            if (respawnToPlayerTwo)
            {
                m_WorldPosition = GetSpawnPosition(m_Camera.PlayerTwo.WorldPosition);
            }
            else
            {
                m_WorldPosition = GetSpawnPosition(m_Camera.Player.WorldPosition);
            }
            oldPlayerPosition = m_WorldPosition;
            // The body is positioned in camera-relative space, so this must follow the final
            // assignment of m_WorldPosition.
            _rectangleBody.Position = m_WorldPosition - m_Camera.Offset;
            m_IsAssist = false;
            m_Respawn = true;
            climbObject = false;
            CalculateOffset();
            playerPosition = Vector2.Zero;
            doorAnimationEnd = false;
            animationFrame = 0;
            starFrame = 0;
            currentPlayerState = PlayerState.respawn;
            previousPlayerState = PlayerState.respawn;
            PauseScreen.SoundManager.Play("respawn");
            playerDirection = false;
            oldPlayerDirection = false;
            playerInAir = false;
            // The state is already respawn at this point, so ResetFallDistance takes its non-idle
            // branch. It only refills both fall distances and cannot trigger death or damage here.
            ResetFallDistance();
        }
        /// <summary>
        /// Runs the same reset sequence as RespawnToPlayer, but takes the position from
        /// m_CurrentSpawnPoint instead of from the other player.
        /// </summary>
        public void Respawn()
        {
            m_CurrentWallHitDelayTime = 0.0f;
            m_WorldPosition = m_CurrentSpawnPoint.WorldPosition;
            oldPlayerPosition = m_WorldPosition;
            _rectangleBody.Position = m_WorldPosition - m_Camera.Offset;
            m_Respawn = true;
            m_IsAssist = false;
            climbObject = false;
            CalculateOffset();
            playerPosition = Vector2.Zero;
            doorAnimationEnd = false;
            animationFrame = 0;
            starFrame = 0;
            currentPlayerState = PlayerState.respawn;
            previousPlayerState = PlayerState.respawn;
            PauseScreen.SoundManager.Play("respawn");
            playerDirection = false;
            oldPlayerDirection = false;
            playerInAir = false;
            ResetFallDistance();
        }        
        /// <summary>
        /// A lighter reset that moves the world position and the body to the spawn point and clears
        /// only the wall-hit delay, playerPosition and doorAnimationEnd. State, m_Respawn,
        /// direction, animation frames and fall distances are left as they were.
        /// </summary>
        public void RespawnFromDoor()
        {
            m_CurrentWallHitDelayTime = 0.0f;
            m_WorldPosition = m_CurrentSpawnPoint.WorldPosition;
            oldPlayerPosition = m_WorldPosition;
            _rectangleBody.Position = m_WorldPosition - m_Camera.Offset;
            CalculateOffset();
            playerPosition = Vector2.Zero;
            doorAnimationEnd = false;
        }      
        /// <summary>
        /// Respawns in the balloon state with playerInAir set. Because the state is balloon,
        /// ResetFallDistance takes its non-idle branch and simply refills both fall distances.
        /// </summary>
        public void RespawnUsingBalloon()
        {
            m_CurrentWallHitDelayTime = 0.0f;
            m_WorldPosition = m_CurrentSpawnPoint.WorldPosition - new Vector2(0,128);
            // Y is overwritten here, so only the X from the line above survives. For example, a
            // spawn point at (300, 500) gives (300, -80).
            m_WorldPosition.Y = -80.0f;
            oldPlayerPosition = m_WorldPosition;
            _rectangleBody.Position = m_WorldPosition - m_Camera.Offset;
            m_Respawn = true;
            m_IsAssist = false;
            climbObject = false;
            CalculateOffset();
            playerPosition = Vector2.Zero;
            doorAnimationEnd = false;
            animationFrame = 0;
            starFrame = 0;
            currentPlayerState = PlayerState.balloon;
            previousPlayerState = PlayerState.balloon;
            playerDirection = false;
            oldPlayerDirection = false;
            playerInAir = true;
            ResetFallDistance();
        }   
        /// <summary>
        /// Zero counts as falling: a playerPosition.Y of 0 or more returns true, and only a
        /// negative value returns false.
        /// </summary>
        public bool GetPlayerFalling()
        {
           if(playerPosition.Y >= 0)
           {
                return true;
            }
           return false;
        }
        /// <summary>
        /// This pose method and the state methods below change state only while m_CurrentContinue
        /// is zero or more. A negative value leaves the current state alone.
        /// </summary>
        public void VictoryPose()
        {
            if (m_CurrentContinue >= 0)
            {
                 ChangeState(PlayerState.victory);   
            }
        }    
        public void NicePose()
        {
            if (m_CurrentContinue >= 0)
            {
                ChangeState(PlayerState.nice);
            }
        }
        public void DohPose()
        {
            if (m_CurrentContinue >= 0)
            {
                ChangeState(PlayerState.doh);
            }
        }
        /// <summary>
        /// doorAnimationEnd is cleared by ChangeState and by every respawn method, so this reports
        /// false right after any of them.
        /// </summary>
        public bool CheckDoorAnimation()
        {
            return doorAnimationEnd;
        }       
        public void DoorSpawn()
        {
            if (m_CurrentContinue >= 0)
            {
                ChangeState(PlayerState.doorspawn);
            }
        }
        public void Door()
        {
            if (m_CurrentContinue >= 0)
            {
                ChangeState(PlayerState.door);
            }
        }
        /// <summary>
        /// Enters finishgrab, then places the player 8 units below the geom's Y and 20 units to one
        /// side of it: X minus 20 when playerDirection is true, X plus 20 otherwise. Only
        /// m_WorldPosition changes; the physics body is not moved here.
        /// </summary>
        public void FinishRope(Geom inGeom)
        {
            ChangeState(PlayerState.finishgrab);
            if (playerDirection)
            {
                m_WorldPosition = new Vector2(inGeom.Position.X-20, inGeom.Position.Y+8);

            }
            else
            {
                m_WorldPosition = new Vector2(inGeom.Position.X+20, inGeom.Position.Y+8);
            }
        }
        public void SetHealth(int inValue)
        {
            playerHealth = inValue;
        }
        /// <summary>
        /// Applies fall outcomes only when the state is idle. In any other state it just refills
        /// deathFallDistance with m_DeathHeight and maxSafeFallDistance with m_DamageHeight.
        /// </summary>
        private void ResetFallDistance()
        {
            if (currentPlayerState == PlayerState.idle)
            {
                // A positive deathFallDistance is refilled and the damage check follows. A value
                // of zero or below means death whatever the health is, because both remaining
                // branches switch to death, refill both values and return before the damage check.
                if (deathFallDistance > 0)
                {
                    deathFallDistance = m_DeathHeight;
                }
                else if (playerHealth > 0)
                {
                    ChangeState(PlayerState.death);
                    deathFallDistance = m_DeathHeight;
                    maxSafeFallDistance = m_DamageHeight;
                    return;
                }
                else
                {
                    ChangeState(PlayerState.death);
                    maxSafeFallDistance = m_DamageHeight;
                    deathFallDistance = m_DeathHeight;
                    return;
                }

                // Damaged Position
                if (maxSafeFallDistance > 0)
                {
                    maxSafeFallDistance = m_DamageHeight;
                }
                else
                {
                    ChangeState(PlayerState.faintstart);
                    playerHealth--;
                    PauseScreen.SoundManager.Play("FX - damage");
                    maxSafeFallDistance = m_DamageHeight;
                }
            }
            else
            {
               deathFallDistance = m_DeathHeight;
               maxSafeFallDistance = m_DamageHeight;
            }
        }
        /// <summary>
        /// Sweeps 160 one-unit steps along X from inPosition: toward larger X when playerDirection
        /// is false and toward smaller X when it is true. At each step it tests the points 64, 96
        /// and 128 below the sweep line, and returns true at the first point inside inGeom. Offsets
        /// 0 to 159 are covered.
        /// </summary>
        private bool CheckRadius(Geom inGeom, Vector2 inPosition)
        {
            Vector2 positionOne = new Vector2(inPosition.X, inPosition.Y + 32);
            Vector2 positionTwo = new Vector2(inPosition.X, inPosition.Y + 64);
            Vector2 positionThree = new Vector2(inPosition.X, inPosition.Y + 96);
            Vector2 positionFour = new Vector2(inPosition.X, inPosition.Y + 128);
            for (int f = 0; f < 160; f++)
            {
                if (inGeom.Collide(positionTwo) || inGeom.Collide(positionThree) || inGeom.Collide(positionFour))
                {
                    return true;
                }
                if (!playerDirection)
                {
                    positionOne = new Vector2(positionOne.X + 1, positionOne.Y);
                    positionTwo = new Vector2(positionTwo.X + 1, positionTwo.Y);
                    positionThree = new Vector2(positionThree.X + 1, positionThree.Y);
                    positionFour = new Vector2(positionFour.X + 1, positionFour.Y);
                }
                else
                {
                    positionOne = new Vector2(positionOne.X - 1, positionOne.Y);
                    positionTwo = new Vector2(positionTwo.X - 1, positionTwo.Y);
                    positionThree = new Vector2(positionThree.X - 1, positionThree.Y);
                    positionFour = new Vector2(positionFour.X - 1, positionFour.Y);

                }
            }
            return false;
        }
        /// <summary>
        /// Tests two heights across a seven-unit band around inPosition.X: an upper pair at
        /// _rectangleOrigin.Y below inPosition, and a lower pair at 55 and 60 below that. Each pass
        /// moves one point of each pair one unit right and the other one unit left, covering
        /// offsets 0 to ±3. The result is true only when, in the same pass, an upper point and a
        /// lower point both lie inside inGeom.
        /// </summary>
        private bool CheckCollision(Geom inGeom, Vector2 inPosition)
        {
            Vector2 positionOne = new Vector2(inPosition.X, inPosition.Y + _rectangleOrigin.Y);
            Vector2 positionTwo = new Vector2(inPosition.X, inPosition.Y + _rectangleOrigin.Y);
            Vector2 positionThree = new Vector2(inPosition.X, inPosition.Y + _rectangleOrigin.Y + 55);
            Vector2 positionFour = new Vector2(inPosition.X, inPosition.Y + _rectangleOrigin.Y + 60);
            for (int f = 0; f < 4; f++)
            {
                if (inGeom.Collide(positionOne) || inGeom.Collide(positionTwo))
                {
                    if (inGeom.Collide(positionThree) || inGeom.Collide(positionFour))
                    {
                        return true;
                    }
                }
                    positionOne = new Vector2(positionOne.X + 1, positionOne.Y);
                    positionTwo = new Vector2(positionTwo.X - 1, positionTwo.Y);
                    positionThree = new Vector2(positionThree.X + 1, positionThree.Y);
                    positionFour = new Vector2(positionFour.X - 1, positionFour.Y);
            }
            return false;

        }
        /// <summary>
        /// Maps held input to an assist-ledge code: 1 for Down, 2 for Jump, and 0 for neither or
        /// for a playerNo other than 1 or 2. Down is checked first, so holding both keys returns 1.
        /// The gamepad flag is true for player one and false for player two.
        /// </summary>
        private int AssistLedgeInput(IInputHandler input)
        {
            if (playerNo == 1)
            {
                if (input.KeyboardState.IsKeyDown(PlayerControl.PlayerOneControlStruct.Down) || PlayerControl.IsGamePadKeyPress("Down", true))
                {
                    return 1;
                }
            }
            else if (playerNo == 2)
            {
                if (input.KeyboardState.IsKeyDown(PlayerControl.PlayerTwoControlStruct.Down) || PlayerControl.IsGamePadKeyPress("Down", false))
                {
                    return 1;
                }
            }
            if (playerNo == 1)
            {
                if (input.KeyboardState.IsKeyDown(PlayerControl.PlayerOneControlStruct.Jump) || PlayerControl.IsGamePadKeyPress("Jump", true))
                {
                    return 2;
                }
            }
            else if (playerNo == 2)
            {
                if (input.KeyboardState.IsKeyDown(PlayerControl.PlayerTwoControlStruct.Jump) || PlayerControl.IsGamePadKeyPress("Jump", false))
                {
                    return 2;
                }
            }
            return 0;
        }
        private bool GetPlayerAssist
        {
            get
            {
                if (currentPlayerState == PlayerState.assistledge)
                {
                    return true;
                }
                return false;
            }
        }
        private bool GetInvincible()
        {
            return m_Invincible;
        }
        private void SetPlayerPull()
        {
            ChangeState(PlayerState.pull);
        }
        /// <summary>
        /// ChangeState runs first because it clears isDoubleJump and the other per-state flags. The
        /// new playerPosition is then computed by m_PlayerJump.AssistJump from the current one.
        /// </summary>
        private void SetPlayerJump()
        {
            ChangeState(PlayerState.jump);
            playerInAir = true;
            playerPosition = m_PlayerJump.AssistJump(playerPosition);
        }             
        /// <summary>
        /// Reports whether the grab input is held for the current state. While jumping, wall-jump
        /// jumping, on an assist ledge, idle, walking or running, Up counts. While climbing, Left
        /// or Right counts. Any other state, or a playerNo other than 1 or 2, gives false.
        /// </summary>
        private bool RopeRingLedgeGrab(IInputHandler input)
        {
            if (currentPlayerState == PlayerState.jump || currentPlayerState == PlayerState.wallJumpJump || currentPlayerState == PlayerState.assistledge || currentPlayerState == PlayerState.idle || currentPlayerState == PlayerState.walk || currentPlayerState == PlayerState.run)
            {
                if (playerNo == 1)
                {
                    if (input.KeyboardState.IsKeyDown(PlayerControl.PlayerOneControlStruct.Up) || PlayerControl.IsGamePadKeyPress("Up", true))
                    {
                        return true;
                    }
                    return false;
                }
                else if (playerNo == 2)
                {
                    if (input.KeyboardState.IsKeyDown(PlayerControl.PlayerTwoControlStruct.Up) || PlayerControl.IsGamePadKeyPress("Up", false))
                    {
                        return true;
                    }
                }
            }
            else if(currentPlayerState == PlayerState.climb)
            {
                if(playerNo == 1)
                {
                    if (input.KeyboardState.IsKeyDown(PlayerControl.PlayerOneControlStruct.Left) || input.KeyboardState.IsKeyDown(PlayerControl.PlayerOneControlStruct.Right) || PlayerControl.IsGamePadKeyPress("Right", true) || PlayerControl.IsGamePadKeyPress("Left", true))
                    {
                        return true;
                    }
                }
                else if(playerNo == 2)
                {
                    if (input.KeyboardState.IsKeyDown(PlayerControl.PlayerTwoControlStruct.Left) || input.KeyboardState.IsKeyDown(PlayerControl.PlayerTwoControlStruct.Right) || PlayerControl.IsGamePadKeyPress("Right", false) || PlayerControl.IsGamePadKeyPress("Left", false))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        private bool GetPlayerDirection
        {
            get
            {
                return playerDirection;
            }
        }
        /// <summary>
        /// The central state transition. Before switching it stops a playing slide sound, clears
        /// the double-jump, slide, rope, respawn, wall-jump and door flags, resets m_WallJumpState
        /// to roll, copies playerDirection into m_PrevDirection and zeroes both frame counters.
        /// </summary>
        public void ChangeState(PlayerState inPlayerState)
        {
            isDoubleJump = false;
            if (PauseScreen.SoundManager.IsPlaying("slide"))
            {
                PauseScreen.SoundManager.Stop("slide");
            }
            m_WallJumpState = PlayerState.roll;
            slidePlayed = false;
            m_ThrownRope = false;
            m_PrevDirection = playerDirection;
            m_Respawn = false;
            WasWallJumping = false;
            doorAnimationEnd = false;
            animationFrame = 0;
            starFrame = 0;
            // Runs while previousPlayerState still holds the older state, and rewinds the
            // animation keyed as "Player" plus that enum name, for example "Playerjump". The
            // history then shifts, so calling this with the current state leaves current and
            // previous equal.
            m_AnimationManager.SetFrame("Player" + previousPlayerState.ToString(), 0);
            previousPlayerState = currentPlayerState;
            currentPlayerState = inPlayerState;
        }
        public void SetTutorial()
        {
            isTutorial = true;
        }
        public void SetSwitch()
        {
            isSwitch = true;
        }
        /// <summary>
        /// Picks a respawn point beside inPlayerPosition. Geoms whose category string matches any
        /// excluded category are skipped. Every other geom is probed 64 units right, clearing
        /// checkSecond, and 64 units left, clearing checkFirst, and the scan stops once both sides
        /// are blocked.
        /// </summary>
        public Vector2 GetSpawnPosition(Vector2 inPlayerPosition)
        {
            bool checkFirst = true, checkSecond = true;
            for (int f = 0; f < m_GeomList.Count; f++)
            {
                if (m_GeomList.ElementAt(f).CollisionCategories.ToString() != ropeCat 
                    && m_GeomList.ElementAt(f).CollisionCategories.ToString() != ropeHeadCat
                    && m_GeomList.ElementAt(f).CollisionCategories.ToString() != ropeBreakCat
                    && m_GeomList.ElementAt(f).CollisionCategories.ToString() != ringCat
                    && m_GeomList.ElementAt(f).CollisionCategories.ToString() != thinLedgeCat
                    && m_GeomList.ElementAt(f).CollisionCategories.ToString() != plugSwitchCat
                    && m_GeomList.ElementAt(f).CollisionCategories.ToString() != thornCat
                    && m_GeomList.ElementAt(f).CollisionCategories.ToString() != shootingCat
                    && m_GeomList.ElementAt(f).CollisionCategories.ToString() != pressureSwitchCat
                    && m_GeomList.ElementAt(f).CollisionCategories.ToString() != bearTrapCat
                    && m_GeomList.ElementAt(f).CollisionCategories.ToString() != springCat
                    && m_GeomList.ElementAt(f).CollisionCategories.ToString() != bubbleCat
                    && m_GeomList.ElementAt(f).CollisionCategories.ToString() != doorCat
                    && m_GeomList.ElementAt(f).CollisionCategories.ToString() != crushingBGCat)
                {
                    if (checkSecond)
                    {
                        if (m_GeomList.ElementAt(f).Collide(inPlayerPosition + new Vector2(64, 0)))
                        {
                            checkSecond = false;
                        }
                    }
                    if (checkFirst)
                    {
                        if (m_GeomList.ElementAt(f).Collide(inPlayerPosition + new Vector2(-64, 0)))
                        {
                            checkFirst = false;
                        }
                    }
                    if (!checkFirst && !checkSecond)
                    {
                        break;
                    }
                }
            }
            // If either side is free, the result is raised by 32 units; both branches return the
            // same value. For example, right blocked and left free gives (x, y - 32), while both
            // sides blocked returns the position unchanged.
            if (checkSecond)
            {
                return inPlayerPosition + new Vector2(0, -32);
            }
            else if (checkFirst)
            {
                return inPlayerPosition + new Vector2(0, -32);
            }
            return inPlayerPosition;
        }
        /// <summary>
        /// Finds the nearest blocked sample below position among tile, crumbling, disappearing,
        /// gate and crushing-block geoms, checking points 32 to 224 units down in steps of 32. col
        /// becomes the index of the closest hit, from 0 for 32 down to 6 for 224 down, and the col
        /// &gt; k guards keep the smallest index across all geoms. A result of 7 means nothing was
        /// hit, which is also what an empty list gives. For example, hits at 96 and 160 give 2.
        /// </summary>
        private int SpaceChecker(Vector2 position, List<FarseerGames.FarseerPhysics.Collisions.Geom> inGeomList)
        {
            int col = 7;
            for (int f = 0; f < inGeomList.Count; f++)
            {
                if (inGeomList.ElementAt(f).CollisionCategories.ToString() == tileCat || inGeomList.ElementAt(f).CollisionCategories.ToString() == crumblingTileCat || inGeomList.ElementAt(f).CollisionCategories.ToString() == disappearingTileCat || inGeomList.ElementAt(f).CollisionCategories.ToString() == gateCat || inGeomList.ElementAt(f).CollisionCategories.ToString() == crushingBlockCat)
                {
                    if (inGeomList.ElementAt(f).Collide(position + new Vector2(0, 32)) && col > 0)
                    {
                         
                        col = 0;
                    }
                    if (inGeomList.ElementAt(f).Collide(position + new Vector2(0, 64)) && col > 1)
                    {
                        col = 1;
                    }
                    if (inGeomList.ElementAt(f).Collide(position + new Vector2(0, 96)) && col > 2)
                    {
                        col = 2;
                    }
                    if (inGeomList.ElementAt(f).Collide(position + new Vector2(0, 128)) && col > 3)
                    {
                        col = 3;
                    }
                    if (inGeomList.ElementAt(f).Collide(position + new Vector2(0, 160)) && col > 4)
                    {
                        col = 4;
                    }
                    if (inGeomList.ElementAt(f).Collide(position + new Vector2(0, 192)) && col > 5)
                    {
                        col = 5;
                    }
                    if (inGeomList.ElementAt(f).Collide(position + new Vector2(0, 224)) && col > 6)
                    {
                        col = 6;
                    }
                }
            }
            return col;
        }
        /// <summary>
        /// The first pass tests inPosition itself. After that, one point moves down and the other
        /// up by one unit per pass, covering Y offsets -15 to +15 at the same X. Returns true at
        /// the first hit.
        /// </summary>
        private bool CheckCollision2(Geom inGeom, Vector2 inPosition)
        {
            Vector2 positionOne = new Vector2(inPosition.X, inPosition.Y);
            Vector2 positionTwo = new Vector2(inPosition.X, inPosition.Y);
            for (int f = 0; f < 16; f++)
            {
                if (inGeom.Collide(positionOne) || inGeom.Collide(positionTwo))
                {
                    return true;
                }
                positionOne.Y = positionOne.Y + 1;
                positionTwo.Y = positionTwo.Y - 1;
            }
            return false;
        }
    }
}
