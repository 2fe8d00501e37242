/*
 * Drives an enemy that stays in place and hops straight up and back down on a timer. Update runs a
 * three-state cycle of idle, rising and falling. In that cycle a per-millisecond speed is reduced
 * by a constant gravity and added up into a height offset measured from a stored baseline,
 * m_OriginalPos. Each move and resize method resets that baseline so the hop follows the new spot.
 * After the cycle, Update brings the sprite manager, world rectangle, physics body and visibility
 * into step every frame. OnCollision lets a player landing from above bounce off, and otherwise
 * takes one health point from the touching player.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameLibraries;
using LevelLibrary;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;

namespace PlatformerEngine
{
    /// <summary>
    /// This is for the version which I use jump up and fall repeatedly automatically
    /// </summary>
    class JumpingEnemies : Obstacles
    {
        #region member variables

        protected GATESTATES m_CurrentObstacleState;

        /// <summary>
        /// Starts IDLE, so a new enemy first waits m_MaxIdleTime milliseconds before its first hop.
        /// </summary>
        protected ENEMYJUMPSTATE m_CurrentJumpState = ENEMYJUMPSTATE.IDLE;

        /// <summary>
        /// Launch speed, in world units per millisecond, that m_CurrentSpeed is reset to at every
        /// lift-off and landing; the constructor overwrites this default with inSpeed.
        /// </summary>
        protected float m_Speed = 7.0f;

        /// <summary>
        /// Added to m_CurrentSpeed once per elapsed millisecond; being negative, it shrinks the
        /// upward speed to zero and then makes it increasingly downward.
        /// </summary>
        protected float m_GravityForce = -0.004f;

        /// <summary>
        /// Only while true does Update advance the jump cycle; the housekeeping and geometry checks
        /// after it run either way.
        /// </summary>
        protected bool m_IsActivated = false;

        /// <summary>
        /// Ground baseline of the hop: each airborne frame rebuilds Y as this Y minus
        /// m_CurrentOffset.Y, so it must be reset whenever the enemy is repositioned.
        /// </summary>
        protected Vector2 m_OriginalPos;

        protected bool m_Triggered = true;
        /// <summary>
        /// Toggled by Update whenever this geometry overlaps one of the supplied geoms; a
        /// LEFT/RIGHT toggle also mirrors the sprite.
        /// </summary>
        protected DIRECTION m_CurrentDirection;

        /// <summary>
        /// Only Y is used: the current height above m_OriginalPos, positive while airborne and
        /// clamped back to zero on landing.
        /// </summary>
        protected Vector2 m_CurrentOffset = Vector2.Zero;

        /// <summary>
        /// Up and down jump sequence
        /// </summary>
        protected Vector2[] m_FallSequence;

        /// <summary>
        /// Started at lift-off; m_FallSequence takes over once the upward speed runs out.
        /// </summary>
        protected Vector2[] m_JumpSequence;

        /// <summary>
        /// Up and down jump sequence timing
        /// </summary>
        protected int[] m_FallSequenceTiming;

        protected int[] m_JumpSequenceTiming;

        protected int m_MaxYJump = TileMap.TILEHEIGHT * 3;

        /// <summary>
        /// Milliseconds spent idle, compared with m_MaxIdleTime and cleared when a hop starts.
        /// </summary>
        protected double m_CurrentTime = 0;

        protected int m_MaxIdleTime = 0;

        /// <summary>
        /// Signed vertical speed: positive while rising, zero at the top, negative while falling.
        /// </summary>
        protected float m_CurrentSpeed = 0;

        
        /// <summary>
        /// When true, OnCollision first checks for a stomp from above and bounces the player
        /// instead of hurting them; a derived enemy can clear it to handle stomps itself.
        /// </summary>
        protected bool m_IsNormalEnemy = true;

        #endregion
        #region Initialization

        public JumpingEnemies(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Texture2D inSpriteTextureP1, float inSpeed, Vector2[] inAnimationSequence, int[] inAnimationTiming, Vector2[] inJAnimationSequence, int[] inJAnimationTiming, Vector2[] inFAnimationSequence, int[] inFAnimationTiming, int inMaxIdleTime)
            :base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, null)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat24;
            
           
            m_Speed = inSpeed;
           
            m_CurrentSpeed = m_Speed;
           
            // The spawn point becomes the hop baseline.
            m_OriginalPos = inWPosition;

            m_Sequence = inAnimationSequence;
            m_SequenceTiming = inAnimationTiming;

            m_FallSequence = inFAnimationSequence;
            m_FallSequenceTiming = inFAnimationTiming;

            m_JumpSequence = inJAnimationSequence;
            m_JumpSequenceTiming = inJAnimationTiming;

            // Starts on the idle sequence to match the initial IDLE state.
            AllowAnimation(m_Sequence, m_SequenceTiming, true);
            m_MaxIdleTime = inMaxIdleTime;
        }
        
        #endregion       
        
        #region Protected functions

        public override void Trigger()
        {
            m_Triggered = true;
        }

        public override void Activate()
        {
            m_IsActivated = true;
        }

        public override void Deactivate()
        {
            m_IsActivated = false;
        }

        /// <summary>
        /// Resizing the whole obstacle
        /// </summary>
        /// <param name="inGridCount"></param>
        /// <param name="inRectangle"></param>
        public override void Resize(Vector2 inGridCount, Rectangle inRectangle)
        {
            base.Resize(inGridCount, inRectangle);
            // Re-anchors the hop baseline after resizing, because Update rebuilds Y from
            // m_OriginalPos and would otherwise pull the enemy back to the old height.
            m_OriginalPos = m_WorldPosition;
        }

        /// <summary>
        /// Do not move this technically, it is only for initialization
        /// </summary>
        /// <param name="inHowMuchToMove"></param>
        public override void Move(Vector2 inHowMuchToMove)
        {
            // The argument is in tiles; scaling by the tile size turns it into a world offset, so
            // (1, -2) with 32 by 32 tiles moves 32 right and 64 up.
            Vector2 newMove = inHowMuchToMove * new Vector2(TileMap.TILEWIDTH, TileMap.TILEHEIGHT);
            m_WorldPosition += newMove;
            // Keeps the rectangle centred on the new position.
            m_WorldRectangle.X =(int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;

            m_RenderPosition = m_WorldPosition;

            //Origin
            m_Origin.X = m_WorldRectangle.Width / 2;
            m_Origin.Y = m_WorldRectangle.Height / 2;            
            
            //Grid Position
            m_ObstacleData.GridPosition += inHowMuchToMove;



            // Shifts the sprite manager by the same world offset so drawing follows the moved
            // enemy.
            m_OBM.MoveOrigin(newMove);


            Refresh();

            // Re-anchors the hop baseline; without this the next airborne frame would compute Y
            // from the old baseline and jump back.
            m_OriginalPos = m_WorldPosition;
        }

        /// <summary>
        /// This is also just for initialization. Do not move this kind of enemy during the update!
        /// </summary>
        /// <param name="inNewPoint"></param>
        /// <param name="inPosition"></param>
        public override void MoveTo(Vector2 inNewPoint, Vector2 inPosition)
        {
            base.MoveTo(inNewPoint, inPosition);
            // Same re-anchoring as in Move, for the same reason.
            m_OriginalPos = m_WorldPosition;
        }
        #endregion

        #region Public functions
        /// <summary>
        /// Update function which will handle all the updating, pretty straightforward
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="inGeoms"></param>
        public override void Update(GameTime gameTime, List<Geom> inGeoms)
        {
            if (m_IsActivated)
            {
                if (m_CurrentJumpState == ENEMYJUMPSTATE.IDLE)
                {

                    // The wait counts elapsed milliseconds, so the pause length does not depend on
                    // frame rate.
                    m_CurrentTime += (float)gameTime.ElapsedGameTime.TotalMilliseconds;


                    // With m_MaxIdleTime 1000 and 16 ms frames, the hop starts on the 63rd idle
                    // frame (63 × 16 = 1008).
                    if (m_CurrentTime >= m_MaxIdleTime)
                    {
                        m_CurrentTime = 0;
                        m_CurrentJumpState = ENEMYJUMPSTATE.JUMPED;
                        AllowAnimation(m_JumpSequence, m_JumpSequenceTiming, false);
                        m_CurrentSpeed = m_Speed;
                    }


                }

                else if (m_CurrentJumpState == ENEMYJUMPSTATE.JUMPED)
                {

                    // Worked case: inSpeed 0.4 and gravity -0.004 per ms bring the speed to zero
                    // after about 100 ms, for a peak of about 0.4 × 100 − 0.002 × 100² = 20 world
                    // units; frame stepping shifts this slightly.
                    m_CurrentSpeed += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_GravityForce;

                    // The frame on which the speed reaches zero only switches to falling and does
                    // not move, so the top of the hop is the height reached on the frame before.
                    if (m_CurrentSpeed <= 0)
                    {
                        m_CurrentSpeed = 0;
                        m_CurrentJumpState = ENEMYJUMPSTATE.FALLING;
                        AllowAnimation(m_FallSequence, m_FallSequenceTiming, true);                      
                    }

                    else
                    {
                        m_CurrentOffset.Y += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_CurrentSpeed;
                        // Subtracted because screen Y grows downward; a positive offset lifts the
                        // enemy.
                        m_WorldPosition.Y = m_OriginalPos.Y - m_CurrentOffset.Y;
                        m_OBM.SetPosition(m_WorldPosition);
                    }
                }

                else if (m_CurrentJumpState == ENEMYJUMPSTATE.FALLING)
                {
                    // The speed is updated before it is added to the offset, so each falling frame
                    // already uses the stronger downward speed.
                    m_CurrentSpeed += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_GravityForce;
                    m_CurrentOffset.Y += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_CurrentSpeed;
                    m_WorldPosition.Y = m_OriginalPos.Y - m_CurrentOffset.Y;
                    m_OBM.SetPosition(m_WorldPosition);

                    // The last falling step usually overshoots below the baseline; this block
                    // snaps Y back to m_OriginalPos and resets speed and offset for the next hop.
                    if (m_CurrentOffset.Y <= 0)
                    {
                        m_CurrentSpeed = m_Speed;
                        m_WorldPosition.Y = m_OriginalPos.Y;
                        m_CurrentOffset.Y = 0;
                        m_OBM.SetPosition(m_WorldPosition); 
                        m_CurrentJumpState = ENEMYJUMPSTATE.IDLE;
                        AllowAnimation(m_Sequence, m_SequenceTiming, true);
                    }



                }


            }
            // Runs whether or not the enemy is activated, so a deactivated enemy still animates,
            // tracks the camera and can toggle direction.
            m_OBM.Update(gameTime);

            m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;

            //Update
            m_RenderPosition = m_WorldPosition - m_Camera.Offset;
            // The physics body is placed in camera-relative coordinates, so its position changes
            // even when only the camera scrolls.
            m_Body.Position = m_RenderPosition;

            //Is Visible?
            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);

            //Collison with the geoms
            foreach (Geom geom in inGeoms)
            {
                // Each overlapping geometry toggles the direction once, so two overlaps in the
                // same frame cancel each other out.
                if (m_Geom.Collide(geom))
                {
                    if (m_CurrentDirection == DIRECTION.UP)
                    {
                        m_CurrentDirection = DIRECTION.DOWN;
                    }
                    else if (m_CurrentDirection == DIRECTION.DOWN)
                    {
                        m_CurrentDirection = DIRECTION.UP;
                    }

                    // Checked after the vertical toggle; only the horizontal case changes the
                    // sprite mirroring.
                    if (m_CurrentDirection == DIRECTION.LEFT)
                    {
                        m_OBM.SetSpriteEffect(SpriteEffects.FlipHorizontally);
                        m_CurrentDirection = DIRECTION.RIGHT;
                    }
                    else if (m_CurrentDirection == DIRECTION.RIGHT)
                    {
                        m_OBM.SetSpriteEffect(SpriteEffects.None);
                        m_CurrentDirection = DIRECTION.LEFT;
                    }
                }
                
            }
        }

        /// <summary>
        /// Custom collision
        /// </summary>
        /// <param name="geom1"></param>
        /// <param name="geom2"></param>
        /// <param name="contactList"></param>
        /// <returns></returns>
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            if (m_IsNormalEnemy)
            {
                // Stomp test: vertex 6 of the other geometry at or above vertex 0 of this one
                // (smaller Y is higher) counts as contact from above; the other's Y is truncated
                // to an int first.
                if ((int)geom2.WorldVertices[6].Y <= geom1.WorldVertices[0].Y)
                {
                    if (m_Camera.IsTwoPlayer)
                    {
                        // Player two bounces only while falling; a non-falling contact from above
                        // drops through to the damage code below.
                        if (geom2 == m_Camera.PlayerTwo.Geom)
                        {
                            if (m_Camera.PlayerTwo.GetPlayerFalling())
                            {
                                PauseScreen.SoundManager.Play("hit");
                                m_Camera.PlayerTwo.BubbleJump();
                                return true;
                            }

                        }
                        else if (geom2 == m_Camera.Player.Geom)
                        {
                            // Player one bounces on any stomp from above.
                            PauseScreen.SoundManager.Play("hit");
                            m_Camera.Player.BubbleJump();
                            return true;
                        }

                    }
                    else
                    {
                        // In single-player mode a stomp bounces the player without any falling
                        // check.
                        if (geom2 == m_Camera.Player.Geom)
                        {
                            PauseScreen.SoundManager.Play("hit");
                            m_Camera.Player.BubbleJump();
                            return true;
                        }
                    }



                }
            }
            


            // Reached by every contact that did not bounce a player, including side hits and
            // rejected stomps; the touching player loses one health point per call, and other
            // geometries change nothing.
            if (m_Camera.IsTwoPlayer)
            {
                if (geom2 == m_Camera.PlayerTwo.Geom)
                {
                    m_Camera.PlayerTwo.Health -= 1;
                }
                else if (geom2 == m_Camera.Player.Geom)
                {
                    m_Camera.Player.Health -= 1;
                }
            }

            //Single player
            else
            {
                if (geom2 == m_Camera.Player.Geom)
                {
                    m_Camera.Player.Health-=1;
                }
            }



            // Every path returns true.
            return true;
        }
        #endregion
    }
}
