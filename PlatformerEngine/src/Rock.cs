/*
 * Drives a jumping enemy that can be knocked out by a player landing on it from above. Each Update
 * first calls CheckToActivate, which keeps the enemy active only while a player is within 192
 * units horizontally or a jump is still under way. An active, activated enemy then cycles IDLE →
 * JUMPED → FALLING, moving by a vertical offset from its original position. OnCollision spends the
 * single hit point when a player lands on top, bounces that player and sets m_IsEnemyUnconcious.
 * That flag switches Update to a branch that finishes any fall, keeps a star sprite over the head
 * and wakes the enemy after 3000 ms, while Draw shows the star only during that time.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics.Collisions;

namespace PlatformerEngine
{
    /// <summary>
    /// A JumpingEnemies subclass that adds a knocked-out state with its own timer and overhead star
    /// animation, and only runs its jump cycle while a player is nearby.
    /// </summary>
    class Rock : JumpingEnemies
    {
        /// <summary>
        /// Set in OnCollision when hit points reach zero and cleared by Update after 3000 ms; while
        /// true the jump cycle stops and base collision handling is skipped.
        /// </summary>
        protected bool m_IsEnemyUnconcious;
        /// <summary>
        /// Milliseconds spent knocked out, accumulated in Update and reset to zero on waking.
        /// </summary>
        protected double m_CurrentUnconciousTime;

        /// <summary>
        /// The enemy's resting animation, started in the constructor, on waking and on every
        /// landing.
        /// </summary>
        protected Vector2[] m_UnconciousSequence;
        protected int[] m_UnconciousTiming;

        /// <summary>
        /// Star sprite drawn 26 units above the enemy while it is knocked out; it is only advanced
        /// from Draw.
        /// </summary>
        protected ObstacleBlockManager m_FaintStarSprite;
        protected Vector2 m_FaintStarPos;

        /// <summary>
        /// Frames along row 1 of the star texture, switched in by Update once the opening frames
        /// have played.
        /// </summary>
        protected Vector2[] m_FaintSequence;
        protected int[] m_FaintTiming;

        /// <summary>
        /// Frames along row 0 of the star texture, started by OnCollision on each stomp.
        /// </summary>
        protected Vector2[] m_FaintOpeningSequence;
        protected int[] m_FaintOpeningTiming;

        /// <summary>
        /// Starts at 1 and is restored to 1 on waking, so a single stomp knocks the enemy out.
        /// </summary>
        protected int m_CurrentHitPoint = 1;

        /// <summary>
        /// False until Update has switched the star from its opening frames to the row 1 frames;
        /// OnCollision clears it at each knock-out so the switch happens again.
        /// </summary>
        protected bool m_OpeningFinish;
        protected bool m_ReadyToJump;

        /// <summary>
        /// Recomputed from scratch at the start of every Update by CheckToActivate.
        /// </summary>
        protected bool m_IsEnemyActive;

        /// <summary>
        /// Half-width of the horizontal window around the enemy in which a player activates it.
        /// </summary>
        protected float m_CheckingOffset = 192f;

        public Rock(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
                    ref FarseerGames.FarseerPhysics.PhysicsSimulator inPhysicsSimulator, Point inGridLengths,
                    Vector2 inGridSize, Vector2 inTexturePosition, Texture2D inSpriteTexture, float inSpeed,
                    Vector2[] inAnimationSequence, int[] inAnimationTiming,
                    Vector2[] inJAnimationSequence, int[] inJAnimationTiming,
                    Vector2[] inFAnimationSequence, int[] inFAnimationTiming, int inMaxIdleTime,
                    Vector2[] inUAnimationSequence, int[] inUAnimationTiming)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths,
            inGridSize, inTexturePosition, inSpriteTexture, inSpeed, inAnimationSequence, inAnimationTiming,
            inJAnimationSequence, inJAnimationTiming, inFAnimationSequence, inFAnimationTiming, inMaxIdleTime)
        {
            m_UnconciousSequence = inUAnimationSequence;
            m_UnconciousTiming = inUAnimationTiming;

            m_FaintStarPos = Vector2.Zero;

            m_IsNormalEnemy = false;

            m_FaintTiming = new int[] { 66, 66, 66, 66 };

            m_FaintSequence = new Vector2[]
            {
                new Vector2(0f, 1f),
                new Vector2(1f, 1f),
                new Vector2(2f, 1f),
                new Vector2(3f, 1f)
            };

            m_FaintOpeningTiming = new int[] { 66, 66, 66, 66 };

            m_FaintOpeningSequence = new Vector2[]
            {
                new Vector2(0f, 0f),
                new Vector2(1f, 0),
                new Vector2(2f, 0f),
                new Vector2(3f, 0f)
            };

            m_FaintStarSprite = new ObstacleBlockManager(ref EnemyHelper.m_FaintTexture, ref EnemyHelper.m_FaintTexture,
                                                         new Vector2(42f, 24f), new Point(1, 1), ref m_Camera,
                                                         Vector2.Zero, Vector2.Zero);

            AllowAnimation(m_UnconciousSequence, m_UnconciousTiming, true);
        }

        /// <summary>
        /// Example with the enemy at X = 1000: a player at 1150 is inside 808..1192 and activates
        /// it, while one at 1200 is outside. Player two is only tested in two-player mode, and
        /// either player in range is enough.
        /// </summary>
        public void CheckToActivate()
        {
            m_IsEnemyActive = false;

            if (m_Camera.IsTwoPlayer)
            {
                if (m_Camera.PlayerTwo.WorldPosition.X >= m_WorldPosition.X - m_CheckingOffset
                    && m_Camera.PlayerTwo.WorldPosition.X <= m_WorldPosition.X + m_CheckingOffset)
                {
                    m_IsEnemyActive = true;
                }
            }

            if (m_Camera.Player.WorldPosition.X >= m_WorldPosition.X - m_CheckingOffset
                && m_Camera.Player.WorldPosition.X <= m_WorldPosition.X + m_CheckingOffset)
            {
                m_IsEnemyActive = true;
            }

            // A jump already under way keeps the enemy active even with no player in range, so it
            // always lands before going idle.
            if (!m_IsEnemyActive && m_CurrentJumpState != ENEMYJUMPSTATE.IDLE)
                m_IsEnemyActive = true;
        }

        /// <summary>
        /// The star is advanced and drawn before base.Draw, so the enemy is drawn over it. Because
        /// the star only updates here, its frames advance once per draw.
        /// </summary>
        public override void Draw(GameTime gameTime, SpriteBatch inSpriteBatch)
        {
            if(m_IsEnemyUnconcious)
            {
                m_FaintStarSprite.Update(gameTime);
                m_FaintStarSprite.Draw(inSpriteBatch);
            }

            base.Draw(gameTime, inSpriteBatch);
        }

        public override void Update(GameTime gameTime, List<Geom> inGeoms)
        {
            // Must run first: both the branch choice below and the jump cycle depend on the flag
            // it sets this frame.
            CheckToActivate();

            if (m_IsEnemyUnconcious)
            {
                // Runs once per knock-out: when the opening frames started by OnCollision end, the
                // row 1 frames take over, and m_OpeningFinish stops this from repeating.
                if (m_FaintStarSprite.IsAnimationFinished && !m_OpeningFinish)
                {
                    m_FaintStarSprite.AllowAnimation(m_FaintSequence, m_FaintTiming, true);

                    m_OpeningFinish = true;
                }

                m_CurrentUnconciousTime += gameTime.ElapsedGameTime.TotalMilliseconds;

                // On waking the hit point is restored, so the next stomp knocks the enemy out
                // again.
                if(m_CurrentUnconciousTime >= 3000f)
                {
                    m_CurrentUnconciousTime = 0f;

                    m_IsEnemyUnconcious = false;
                    m_CurrentHitPoint = 1;

                    AllowAnimation(m_UnconciousSequence, m_UnconciousTiming, true);
                }

                // A stomp during a jump forces FALLING, so the fall is finished here even while
                // knocked out. Speed grows by elapsed ms times m_GravityForce and the offset by
                // elapsed ms times speed; the offset is the height above m_OriginalPos, hence the
                // subtraction.
                if(m_CurrentJumpState == ENEMYJUMPSTATE.FALLING)
                {
                    m_CurrentSpeed += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_GravityForce;
                    m_CurrentOffset.Y += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_CurrentSpeed;
                    m_WorldPosition.Y = m_OriginalPos.Y - m_CurrentOffset.Y;
                    m_OBM.SetPosition(m_WorldPosition);

                    // Landing is detected once the offset drops to zero or below; position is
                    // snapped back to m_OriginalPos.Y so any overshoot is dropped.
                    if (m_CurrentOffset.Y <= 0f)
                    {
                        m_CurrentSpeed = m_Speed;
                        m_WorldPosition.Y = m_OriginalPos.Y;
                        m_CurrentOffset.Y = 0f;
                        m_OBM.SetPosition(m_WorldPosition);

                        m_CurrentJumpState = ENEMYJUMPSTATE.IDLE;
                    }
                }

                // Keeps the star 26 units above the enemy as it falls.
                m_FaintStarPos = m_WorldPosition;
                m_FaintStarPos.Y -= 26f;
                m_FaintStarSprite.SetPosition(m_FaintStarPos);

                m_OBM.Update(gameTime);

                // Centres the world rectangle on the world position, e.g. X 500 and width 64 give
                // a left edge of 468.
                m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
                m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;

                // The physics body is placed in camera-relative coordinates, not world
                // coordinates.
                m_RenderPosition = m_WorldPosition - m_Camera.Offset;
                m_Body.Position = m_RenderPosition;

                m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);
            }
            else
            {
                // Out of range and not jumping: only the sprite, bounds, body position and
                // visibility are refreshed; no idle time accumulates.
                if(!m_IsEnemyActive)
                {
                    m_OBM.Update(gameTime);

                    m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
                    m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;

                    m_RenderPosition = m_WorldPosition - m_Camera.Offset;
                    m_Body.Position = m_RenderPosition;

                    m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);
                }
                else
                {
                   if (!m_IsEnemyUnconcious && m_IsEnemyActive)
                   {
                       // m_IsActivated comes from the base class and gates the whole jump cycle;
                       // without it the enemy only refreshes its position below.
                       if (m_IsActivated)
                       {
                           if (m_CurrentJumpState == ENEMYJUMPSTATE.IDLE)
                           {
                               // Idle time counts up in ms until m_MaxIdleTime, then a jump starts
                               // at speed m_Speed and the counter restarts from zero.
                               m_CurrentTime += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                               if (m_CurrentTime >= m_MaxIdleTime)
                               {
                                   m_CurrentTime = 0f;
                                   m_CurrentJumpState = ENEMYJUMPSTATE.JUMPED;

                                   m_CurrentSpeed = m_Speed;

                                   AllowAnimation(m_JumpSequence, m_JumpSequenceTiming, false);
                               }
                           }
                           else if (m_CurrentJumpState == ENEMYJUMPSTATE.JUMPED)
                           {
                               // Rising continues while speed stays positive; once gravity has
                               // brought it to zero or below, speed is clamped to zero and FALLING
                               // begins from the peak.
                               m_CurrentSpeed += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_GravityForce;
                               if (m_CurrentSpeed <= 0f)
                               {
                                   m_CurrentSpeed = 0f;
                                   m_CurrentJumpState = ENEMYJUMPSTATE.FALLING;

                                   AllowAnimation(m_FallSequence, m_FallSequenceTiming, false);
                               }
                               else
                               {
                                   m_CurrentOffset.Y += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_CurrentSpeed;
                                   m_WorldPosition.Y = m_OriginalPos.Y - m_CurrentOffset.Y;
                                   m_OBM.SetPosition(m_WorldPosition);
                               }
                           }
                           else if (m_CurrentJumpState == ENEMYJUMPSTATE.FALLING)
                           {
                               m_CurrentSpeed += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_GravityForce;
                               m_CurrentOffset.Y += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_CurrentSpeed;
                               m_WorldPosition.Y = m_OriginalPos.Y - m_CurrentOffset.Y;
                               m_OBM.SetPosition(m_WorldPosition);

                               // Same landing rule as in the knocked-out branch, and the resting
                               // animation starts again.
                               if (m_CurrentOffset.Y <= 0f)
                               {
                                   m_CurrentSpeed = m_Speed;
                                   m_WorldPosition.Y = m_OriginalPos.Y;
                                   m_CurrentOffset.Y = 0f;
                                   m_OBM.SetPosition(m_WorldPosition);

                                   m_CurrentJumpState = ENEMYJUMPSTATE.IDLE;

                                   AllowAnimation(m_UnconciousSequence, m_UnconciousTiming, true);
                               }
                           }
                       }

                       m_OBM.Update(gameTime);

                       m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
                       m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;

                       m_RenderPosition = m_WorldPosition - m_Camera.Offset;
                       m_Body.Position = m_RenderPosition;

                       m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);

                       // On contact with any listed geom, vertical direction steps UP→DOWN→UP.
                       // Horizontal direction flips between LEFT and RIGHT together with the
                       // sprite mirroring.
                       foreach (Geom geom in inGeoms)
                       {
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
                }
            }
        }

        /// <summary>
        /// Always returns true. In IDLE it returns at once, so a resting enemy can neither be
        /// stomped nor pass the contact to base.OnCollision.
        /// </summary>
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            if (m_CurrentJumpState == ENEMYJUMPSTATE.IDLE)
                return true;

            // A stomp counts only when the Y of geom2's vertex at index 6 (truncated to int) is at
            // or above geom1's vertex at index 0, the enemy is conscious and a hit point remains.
            if (!m_IsEnemyUnconcious && (int)((List<Vector2>)geom2.WorldVertices)[6].Y <= ((List<Vector2>)geom1.WorldVertices)[0].Y && m_CurrentHitPoint > 0)
            {
                // In two-player mode player two must also be falling, while any other geom is
                // handled as player one with no falling check, and player one is the one bounced.
                if (m_Camera.IsTwoPlayer)
                {
                    if (geom2 == m_Camera.PlayerTwo.Geom)
                    {
                        if (m_Camera.PlayerTwo.GetPlayerFalling())
                        {
                            AllowAnimation(m_Sequence, m_SequenceTiming, false);
                            m_FaintStarSprite.AllowAnimation(m_FaintOpeningSequence, m_FaintOpeningTiming, false);

                            m_CurrentHitPoint--;

                            PauseScreen.SoundManager.Play("hit");

                            m_Camera.PlayerTwo.BubbleJump();

                            // Forcing FALLING ends a rise early, so the enemy drops from wherever
                            // it was hit.
                            if (m_CurrentJumpState != ENEMYJUMPSTATE.IDLE)
                                m_CurrentJumpState = ENEMYJUMPSTATE.FALLING;

                            if (m_CurrentHitPoint <= 0)
                            {
                                // Clearing this lets Update swap the star to its row 1 frames once
                                // the opening frames just started have ended.
                                m_OpeningFinish = false;

                                m_IsEnemyUnconcious = true;

                                m_FaintStarPos = m_WorldPosition;
                                m_FaintStarPos.Y -= 26f;
                                m_FaintStarSprite.SetPosition(m_FaintStarPos);
                            }
                        }
                    }
                    else
                    {
                        AllowAnimation(m_Sequence, m_SequenceTiming, false);
                        m_FaintStarSprite.AllowAnimation(m_FaintOpeningSequence, m_FaintOpeningTiming, false);

                        m_CurrentHitPoint--;

                        PauseScreen.SoundManager.Play("hit");

                        m_Camera.Player.BubbleJump();

                        if (m_CurrentJumpState != ENEMYJUMPSTATE.IDLE)
                            m_CurrentJumpState = ENEMYJUMPSTATE.FALLING;

                        if (m_CurrentHitPoint <= 0)
                        {
                            m_OpeningFinish = false;

                            m_IsEnemyUnconcious = true;

                            m_FaintStarPos = m_WorldPosition;
                            m_FaintStarPos.Y -= 26f;
                            m_FaintStarSprite.SetPosition(m_FaintStarPos);
                        }
                    }
                }
                else
                {
                    // In single-player mode only the player's own geom counts, and no falling
                    // check is made.
                    if (geom2 == m_Camera.Player.Geom)
                    {
                        AllowAnimation(m_Sequence, m_SequenceTiming, false);
                        m_FaintStarSprite.AllowAnimation(m_FaintOpeningSequence, m_FaintOpeningTiming, false);

                        m_CurrentHitPoint--;

                        PauseScreen.SoundManager.Play("hit");

                        m_Camera.Player.BubbleJump();

                        if (m_CurrentHitPoint <= 0)
                        {
                            m_OpeningFinish = false;

                            // Here FALLING is forced only when the hit point runs out, while the
                            // two-player branches force it on every stomp.
                            if (m_CurrentJumpState != ENEMYJUMPSTATE.IDLE)
                                m_CurrentJumpState = ENEMYJUMPSTATE.FALLING;

                            m_IsEnemyUnconcious = true;

                            m_FaintStarPos = m_WorldPosition;
                            m_FaintStarPos.Y -= 26f;
                            m_FaintStarSprite.SetPosition(m_FaintStarPos);
                        }
                    }
                }
            }

            // A knocked-out enemy skips base.OnCollision, so only the stomp test above applies to
            // it.
            if (!m_IsEnemyUnconcious)
            {
                base.OnCollision(geom1, geom2, contactList);
            }

            return true;
        }
    }
}
