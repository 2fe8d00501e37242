/*
 * Builds a jumping enemy that must be stomped and then lies unconscious for three seconds under an
 * animated star sprite. Each Update first runs CheckToActivate. Outside the unconscious state, it
 * keeps the skull from hopping unless a player is within six tiles horizontally or a hop is
 * already under way. Update then takes one of three branches: unconscious, inactive or active. The
 * active branch repeats the base hop cycle but holds lift-off until the wind-up animation
 * finishes. OnCollision replaces the base stomp handling with one that spends the skull's single
 * hit point and knocks it out. It passes other contacts to the base damage code only while the
 * skull is conscious.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using GameLibraries;
using LevelLibrary;

namespace PlatformerEngine
{
    /// <summary>
    /// Custom made skull enemy from standard jumping enemy class
    /// </summary>
    class Skull : JumpingEnemies
    {
        #region Member variables

        /// <summary>
        /// When enemy unconcious, this will be true, so that the player can pass through without any repercussion
        /// </summary>
        protected bool m_IsEnemyUnconcious;

        /// <summary>
        /// The amount of time it takes for the skull to unconcious again
        /// </summary>
        protected double m_CurrentUnconciousTime;

        /// <summary>
        /// Played on the skull itself by every accepted stomp.
        /// </summary>
        protected Vector2[] m_UnconciousSequence;

        protected int[] m_UnconciousTiming;

        /// <summary>
        /// Separate sprite manager for the star, created in the constructor, drawn and animated
        /// only while unconscious.
        /// </summary>
        protected ObstacleBlockManager m_FaintStarSprite;

        /// <summary>
        /// Recomputed as 26 units above the skull's position so the star sits over its head.
        /// </summary>
        protected Vector2 m_FaintStarPos;

        /// <summary>
        /// Repeating star animation that replaces the opening once the opening has finished.
        /// </summary>
        protected Vector2[] m_FaintSequence;

        protected int[] m_FaintTiming;

        /// <summary>
        /// Played on the star at each knock-out, before m_FaintSequence.
        /// </summary>
        protected Vector2[] m_FaintOpeningSequence;


        protected int[] m_FaintOpeningTiming;

        /// <summary>
        /// True once the star has switched from the opening to the repeating sequence; cleared at
        /// each knock-out so the next one replays the opening.
        /// </summary>
        protected bool m_OpeningFinish = false;

        /// <summary>
        /// This is a check so that when the enemies is idle it will always jump at the same time
        /// </summary>
        protected bool m_ReadyToJump = false;

        /// <summary>
        /// This is recomputed from player distance by CheckToActivate on every Update while idle.
        /// </summary>
        protected bool m_IsEnemyActive;

        /// <summary>
        /// Stomps left before a knock-out; OnCollision requires it above zero and waking restores
        /// it to 1, so a single accepted stomp always knocks the skull out.
        /// </summary>
        protected int m_CurrentHitPoint = 1;


        #endregion
        #region Initialization
        public Skull(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Texture2D inSpriteTextureP1, float inSpeed, Vector2[] inAnimationSequence, int[] inAnimationTiming, Vector2[] inJAnimationSequence, int[] inJAnimationTiming, Vector2[] inFAnimationSequence, int[] inFAnimationTiming, int inMaxIdleTime, Vector2[] inUAnimationSequence, int[] inUAnimationTiming)
            :base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpeed, inAnimationSequence, inAnimationTiming, inJAnimationSequence, inJAnimationTiming, inFAnimationSequence, inFAnimationTiming, inMaxIdleTime)
        {
            m_UnconciousSequence = inUAnimationSequence;
            m_UnconciousTiming = inUAnimationTiming;


            m_FaintStarPos = Vector2.Zero;

            // Clearing this skips the base stomp branch, so the base OnCollision called from this
            // class only applies damage.
            m_IsNormalEnemy = false;

            // Both star animations use four frames of 66 ms, about 264 ms per pass.
            m_FaintTiming = new int[] { 66, 66, 66, 66 };

            m_FaintSequence = new Vector2[4];

            // The repeating frames share second coordinate 1; the opening frames below use 0 with
            // the same first coordinates.
            m_FaintSequence[0] = new Vector2(0, 1);
            m_FaintSequence[1] = new Vector2(1, 1);
            m_FaintSequence[2] = new Vector2(2, 1);
            m_FaintSequence[3] = new Vector2(3, 1);

            m_FaintOpeningTiming = new int[] { 66, 66, 66, 66 };

            m_FaintOpeningSequence = new Vector2[4];

            m_FaintOpeningSequence[0] = new Vector2(0, 0);
            m_FaintOpeningSequence[1] = new Vector2(1, 0);
            m_FaintOpeningSequence[2] = new Vector2(2, 0);
            m_FaintOpeningSequence[3] = new Vector2(3, 0);

            // Both texture arguments are the shared faint texture from EnemyHelper.
            m_FaintStarSprite = new ObstacleBlockManager(ref EnemyHelper.m_FaintTexture, ref EnemyHelper.m_FaintTexture, new Vector2(42, 24), new Point(1,1), ref m_Camera, Vector2.Zero, Vector2.Zero);
        }
        #endregion

        #region private functions
        /// <summary>
        /// Horizontal activation reach of six tiles on either side; with 32-unit tiles a player
        /// whose X is within 192 of the skull activates it.
        /// </summary>
        protected float m_CheckingOffset = TileMap.TILEWIDTH * 6;

        /// <summary>
        /// While idle, the flag is rebuilt each call and becomes true only if player one, or player
        /// two in a two-player game, is inside the horizontal window; outside idle, a flag that is
        /// already true stays true so a started hop can finish.
        /// </summary>
        public void CheckToActivate()
        {
            // The flag is cleared before each check while idle, so it then reflects the players'
            // current positions. A jump in progress keeps the skull active until it lands.
            if (m_CurrentJumpState == ENEMYJUMPSTATE.IDLE)
                m_IsEnemyActive = false;
            if (!m_IsEnemyActive)
            {
                if (m_Camera.IsTwoPlayer)
                {
                    // Both ends of the range are inclusive and only X is compared, so a player far
                    // above or below still activates the skull.
                    if (m_Camera.PlayerTwo.WorldPosition.X >= m_WorldPosition.X - m_CheckingOffset &&
                        m_Camera.PlayerTwo.WorldPosition.X <= m_WorldPosition.X + m_CheckingOffset)
                    {
                        m_IsEnemyActive = true;

                    }
                }
                // Player one is checked in both modes; either player being in range is enough.
                if (m_Camera.Player.WorldPosition.X >= m_WorldPosition.X - m_CheckingOffset &&
                            m_Camera.Player.WorldPosition.X <= m_WorldPosition.X + m_CheckingOffset)
                {
                    m_IsEnemyActive = true;


                }
            }

            else if (m_CurrentJumpState == ENEMYJUMPSTATE.IDLE)
            {
                m_IsEnemyActive = false;
            }
        }
        #endregion
        #region Public functions

        public override void Draw(GameTime gameTime, SpriteBatch inSpriteBatch)
        {
            // The star's animation is advanced here in Draw, not in Update, so it steps once per
            // draw call.
            if (m_IsEnemyUnconcious)
            {
                m_FaintStarSprite.Update(gameTime);
                m_FaintStarSprite.Draw(inSpriteBatch);
            }
            
            base.Draw(gameTime, inSpriteBatch);
        }
        public override void Update(GameTime gameTime, List<Geom> inGeoms)
        {
            // Must run first: the branch chosen below depends on the flag it sets this frame.
            CheckToActivate();
            if (m_IsEnemyUnconcious)
            {
                // Switches the star to its repeating sequence once, when the opening finishes.
                if (m_FaintStarSprite.IsAnimationFinished && !m_OpeningFinish)
                {
                    m_FaintStarSprite.AllowAnimation(m_FaintSequence, m_FaintTiming, true);
                    m_OpeningFinish = true;
                }

                m_CurrentUnconciousTime += gameTime.ElapsedGameTime.TotalMilliseconds;

                // Waking restores the hit point and the idle sequence but leaves the jump state as
                // it is.
                if (m_CurrentUnconciousTime >= 3000)
                {
                    m_CurrentUnconciousTime = 0;
                    m_IsEnemyUnconcious = false;                   
                    m_CurrentHitPoint = 1;
                    AllowAnimation(m_Sequence, m_SequenceTiming, false);
                }

                // Only the falling part of the hop goes on while unconscious: a skull knocked out
                // in the air keeps dropping until it lands and turns idle, while the idle timer
                // and lift-off are paused.
                if (m_CurrentJumpState == ENEMYJUMPSTATE.FALLING)
                {
                    m_CurrentSpeed += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_GravityForce;
                    m_CurrentOffset.Y += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_CurrentSpeed;
                    m_WorldPosition.Y = m_OriginalPos.Y - m_CurrentOffset.Y;
                    m_OBM.SetPosition(m_WorldPosition);

                    if (m_CurrentOffset.Y <= 0)
                    {
                        m_CurrentSpeed = m_Speed;
                        m_WorldPosition.Y = m_OriginalPos.Y;
                        m_CurrentOffset.Y = 0;
                        m_OBM.SetPosition(m_WorldPosition);
                        m_CurrentJumpState = ENEMYJUMPSTATE.IDLE;                       
                    }

                }

                // Placed after the fall step so the star follows the skull's new height this
                // frame.
                m_FaintStarPos = m_WorldPosition;
                m_FaintStarPos.Y -= 26f;
                m_FaintStarSprite.SetPosition(m_FaintStarPos);

                // This branch does its own housekeeping but skips the geometry direction checks
                // and ignores m_IsActivated.
                m_OBM.Update(gameTime);

                m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
                m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;

                //Update
                m_RenderPosition = m_WorldPosition - m_Camera.Offset;
                m_Body.Position = m_RenderPosition;

                //Is Visible?
                m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);
            }

            else if (!m_IsEnemyActive)
            {
                //Is Visible?
                m_OBM.Update(gameTime);

                // An inactive skull only keeps its rectangle, body and visibility in step with the
                // camera and sprite manager; it neither hops nor reacts to geometry.
                m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
                m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;

                //Update
                m_RenderPosition = m_WorldPosition - m_Camera.Offset;
                m_Body.Position = m_RenderPosition;


                m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);
            }

            else if(m_IsEnemyActive && !m_IsEnemyUnconcious)
            {
                // Even with a player in range, the hop cycle runs only after Activate.
                if (m_IsActivated)
                {
                    if (m_CurrentJumpState == ENEMYJUMPSTATE.IDLE)
                    {

                        m_CurrentTime += (float)gameTime.ElapsedGameTime.TotalMilliseconds;


                        // Wind-up: the first frame past the idle time sets m_ReadyToJump and
                        // starts the jump sequence, and lift-off waits until IsAnimationFinished
                        // reports it done; m_CurrentTime keeps growing meanwhile, so this test
                        // stays true.
                        if (m_CurrentTime >= m_MaxIdleTime)
                        {
                            //This ensures that the enemy will always jump at the same time
                            if (IsAnimationFinished && m_ReadyToJump)
                            {
                                m_CurrentTime = 0;
                                m_CurrentJumpState = ENEMYJUMPSTATE.JUMPED;
                                m_CurrentSpeed = m_Speed;
                                m_ReadyToJump = false;
                            }

                            else if (!m_ReadyToJump)
                            {
                                m_ReadyToJump = true;
                                AllowAnimation(m_JumpSequence, m_JumpSequenceTiming, false);
                            }
                        }


                    }

                    else if (m_CurrentJumpState == ENEMYJUMPSTATE.JUMPED)
                    {

                        // The jump sequence plays before lift-off here, so once it reports
                        // finished the fall sequence is started while still rising.
                        if (IsAnimationFinished)
                        {
                            AllowAnimation(m_FallSequence, m_FallSequenceTiming, true);
                        }

                        m_CurrentSpeed += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_GravityForce;

                        // As in the base class, the frame on which the speed hits zero switches to
                        // falling without moving.
                        if (m_CurrentSpeed <= 0)
                        {
                            m_CurrentSpeed = 0;
                            m_CurrentJumpState = ENEMYJUMPSTATE.FALLING;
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

                        // Landing snaps back to the baseline and restarts the idle sequence; the
                        // next idle wait counts from zero because m_CurrentTime was cleared at
                        // lift-off.
                        if (m_CurrentOffset.Y <= 0)
                        {
                            m_CurrentSpeed = m_Speed;
                            m_WorldPosition.Y = m_OriginalPos.Y;
                            m_CurrentOffset.Y = 0;
                            m_OBM.SetPosition(m_WorldPosition);                            
                            m_CurrentJumpState = ENEMYJUMPSTATE.IDLE;
                            AllowAnimation(m_Sequence, m_SequenceTiming, false);
                        }



                    }


                }
                // Runs even when the skull is not activated, so it still animates and tracks the
                // camera.
                m_OBM.Update(gameTime);

                m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
                m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;

                //Update
                m_RenderPosition = m_WorldPosition - m_Camera.Offset;
                m_Body.Position = m_RenderPosition;


                m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);

                //Collison with the geoms
                foreach (Geom geom in inGeoms)
                {
                    // Same direction toggling as the base class; of the three branches only this
                    // active, conscious one does it.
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

        /// <summary>
        /// A stomp from above while conscious and with hit points left knocks the skull out;
        /// afterwards, if still conscious, the contact goes to the base class, which only applies
        /// damage because m_IsNormalEnemy is false. The base result is ignored and true is
        /// returned.
        /// </summary>
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {

            //I want to prioritize the unconcious state
            
            if (!m_IsEnemyUnconcious && (int)geom2.WorldVertices[6].Y <= geom1.WorldVertices[0].Y && m_CurrentHitPoint > 0)
            {
                // Uses the same vertex comparison as the base class to decide a stomp; the test is
                // skipped once knocked out or with no hit points left.
                if (m_Camera.IsTwoPlayer)
                {
                    if (geom2 == m_Camera.PlayerTwo.Geom)
                    {
                        // Player two must be falling; otherwise there is no knock-out and, as the
                        // skull stays conscious, the base damage code runs.
                        if (m_Camera.PlayerTwo.GetPlayerFalling())
                        {
                            AllowAnimation(m_UnconciousSequence, m_UnconciousTiming, false);
                            m_FaintStarSprite.AllowAnimation(m_FaintOpeningSequence, m_FaintOpeningTiming, false);
                            
                            m_CurrentHitPoint--;
                            PauseScreen.SoundManager.Play("hit");
                            m_Camera.PlayerTwo.BubbleJump();

                            // A skull hit mid-hop is forced into FALLING but keeps its current
                            // speed, so if it was still rising it climbs a little further before
                            // dropping.
                            if (m_CurrentJumpState != ENEMYJUMPSTATE.IDLE)
                            {
                                m_CurrentJumpState = ENEMYJUMPSTATE.FALLING;
                            }
                            // With m_CurrentHitPoint starting at 1, this is reached on the first
                            // accepted stomp.
                            if (m_CurrentHitPoint <= 0)
                            {
                                m_OpeningFinish = false;
                                m_IsEnemyUnconcious = true;
                                // The star is placed at once so it is already over the skull
                                // before the next Update moves it.
                                m_FaintStarPos = m_WorldPosition;
                                m_FaintStarPos.Y -= 26f;
                                m_FaintStarSprite.SetPosition(m_FaintStarPos);
                            }
                            
                            
                        }

                    }
                    else
                    {
                        // Any geometry other than player two's takes this branch; it is handled as
                        // player one's stomp, with no falling check.
                        AllowAnimation(m_UnconciousSequence, m_UnconciousTiming, false);
                        m_FaintStarSprite.AllowAnimation(m_FaintOpeningSequence, m_FaintOpeningTiming, false);
                        
                        m_CurrentHitPoint--;
                        PauseScreen.SoundManager.Play("hit");
                        m_Camera.Player.BubbleJump();

                        if (m_CurrentJumpState != ENEMYJUMPSTATE.IDLE)
                        {
                            m_CurrentJumpState = ENEMYJUMPSTATE.FALLING;
                        }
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
                    // Single player has no falling check, and here the switch to FALLING happens
                    // only inside the knock-out block.
                    if (geom2 == m_Camera.Player.Geom)
                    {
                        AllowAnimation(m_UnconciousSequence, m_UnconciousTiming, false);
                        m_FaintStarSprite.AllowAnimation(m_FaintOpeningSequence, m_FaintOpeningTiming, false);
                        
                        m_CurrentHitPoint--;
                        PauseScreen.SoundManager.Play("hit");
                        m_Camera.Player.BubbleJump();

                        if (m_CurrentHitPoint <= 0)
                        {
                            m_OpeningFinish = false;
                            if (m_CurrentJumpState != ENEMYJUMPSTATE.IDLE)
                            {
                                m_CurrentJumpState = ENEMYJUMPSTATE.FALLING;
                            }
                            m_IsEnemyUnconcious = true;
                            m_FaintStarPos = m_WorldPosition;
                            m_FaintStarPos.Y -= 26f;
                            m_FaintStarSprite.SetPosition(m_FaintStarPos);
                        }
                        

                    }
                }
            }

            // Checked after the stomp code, so the stomp that knocks the skull out deals no damage
            // and an unconscious skull never hurts a player.
            if (!m_IsEnemyUnconcious)
            {
                base.OnCollision(geom1, geom2, contactList);
            }

            return true;
        }
        #endregion

    }
}
