/*
 * A jumping enemy that a player can knock out by landing on it from above, after which it stops
 * acting for three seconds with a star animation over its head and then recovers. OnCollision
 * decides whether a contact counts as a stomp, lowers the hit points and, when they reach zero,
 * sets the unconscious flag. While that flag is set, Update skips the base jumping logic: it
 * finishes any fall, advances the recovery timer, and keeps the star sprite, rectangle, physics
 * body and visibility in step. Draw advances and draws the stars before the enemy itself.
 */
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace PlatformerEngine
{
    class DamagableJumpingEnemy : JumpingEnemies
    {
        /// <summary>
        /// Starts at 1, so a single stomp knocks the enemy out; recovery in Update sets it back to
        /// 1.
        /// </summary>
        protected int m_CurrentHitPoint = 1;

        /// <summary>
        /// While true, Update returns before base.Update and OnCollision skips base.OnCollision, so
        /// the enemy neither jumps nor runs base collision handling.
        /// </summary>
        protected bool m_IsEnemyUnconcious;

        /// <summary>
        /// Milliseconds spent unconscious; Update clears it and wakes the enemy once it reaches
        /// 3000.
        /// </summary>
        protected double m_CurrentUnconciousTime;

        protected Vector2[] m_UnconciousSequence;

        protected int[] m_UnconciousTiming;

        /// <summary>
        /// A separate sprite for the stars, drawn 26 units above the enemy's world position while
        /// it is unconscious.
        /// </summary>
        protected ObstacleBlockManager m_FaintStarSprite ;

        protected Vector2 m_FaintStarPos;

        protected Vector2[] m_FaintSequence;

        protected int[] m_FaintTiming;

        protected Vector2[] m_FaintOpeningSequence;

        protected int[] m_FaintOpeningTiming;

        /// <summary>
        /// Cleared on each knockout and set once the opening star row has finished, so Update
        /// switches to m_FaintSequence only once per knockout.
        /// </summary>
        protected bool m_OpeningFinish;

        public DamagableJumpingEnemy(Game inGame, ref Camera inCamera, Vector2 inWPosition,
            Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths,
            Vector2 inGridSize, Vector2 inTexturePosition, Texture2D inSpriteTextureP1,
            float inSpeed, Vector2[] inAnimationSequence, int[] inAnimationTiming, Vector2[] inJAnimationSequence,
            int[] inJAnimationTiming, Vector2[] inFAnimationSequence, int[] inFAnimationTiming, int inMaxIdleTime,
            Vector2[] inUAnimationSequence, int[] inUAnimationTiming)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator,
                    inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpeed, inAnimationSequence, inAnimationTiming,
                    inJAnimationSequence, inJAnimationTiming, inFAnimationSequence, inFAnimationTiming, inMaxIdleTime)
        {
            m_UnconciousSequence = inUAnimationSequence;
            m_UnconciousTiming = inUAnimationTiming;

            m_FaintStarPos = Vector2.Zero;

            // Both star animations have four frames of 66 ms each. The opening uses cells (0,0) to
            // (3,0) and the held faint uses cells (0,1) to (3,1).
            m_FaintTiming = new int[] { 66, 66, 66, 66 };
            m_FaintSequence = new Vector2[] {
                                    new Vector2(0,1), new Vector2(1,1), new Vector2(2,1), new Vector2(3, 1)};


            m_FaintOpeningTiming = new int[] { 66, 66, 66, 66 };
            m_FaintOpeningSequence = new Vector2[] {
                                    new Vector2(0,0), new Vector2(1,0), new Vector2(2,0), new Vector2(3, 0)};

            // The faint texture is passed for both texture slots with a 42 by 24 cell. The sprite
            // starts at the origin; OnCollision moves it when the enemy is knocked out.
            m_FaintStarSprite = new ObstacleBlockManager(ref EnemyHelper.m_FaintTexture,
                ref EnemyHelper.m_FaintTexture, new Vector2(42, 24), new Point(1, 1),
                ref m_Camera, Vector2.Zero, Vector2.Zero);
        }

        /// <summary>
        /// This function is to draw the particular jumping enemy
        /// </summary>
        /// <param name="gameTime">GameTime</param>
        /// <param name="inSpriteBatch">SpriteBatch</param>
        override public void Draw(GameTime gameTime, SpriteBatch inSpriteBatch)
        {
            // The star animation is advanced here in Draw, not in Update, so it only runs on
            // frames that are drawn.
            if (m_IsEnemyUnconcious)
            {
                m_FaintStarSprite.Update(gameTime);
                m_FaintStarSprite.Draw(inSpriteBatch);
            }

            base.Draw(gameTime, inSpriteBatch);
        }

        /// <summary>
        /// This function is to update the particular jumping enemy
        /// </summary>
        /// <param name="gameTime">GameTime</param>
        /// <param name="inGeoms">List<Geom></param>
        override public void Update(GameTime gameTime, List<Geom> inGeoms)
        {
            if (m_IsEnemyUnconcious)
            {
                // When the one-shot opening row ends, the sprite switches to the faint row; the
                // flag stops that call from restarting the animation on every later frame.
                if (m_FaintStarSprite.IsAnimationFinished && !m_OpeningFinish)
                {
                    m_FaintStarSprite.AllowAnimation(m_FaintSequence, m_FaintTiming, true);
                    m_OpeningFinish = true;
                }

                // At about 16.7 ms per frame (60 fps), recovery comes after roughly 180 frames.
                m_CurrentUnconciousTime += gameTime.ElapsedGameTime.TotalMilliseconds;
                if (m_CurrentUnconciousTime >= 3000)
                {
                    // On waking, the timer and hit points are reset and the normal animation
                    // restored; on the next frame base.Update runs again.
                    m_CurrentUnconciousTime = 0;
                    m_IsEnemyUnconcious = false;
                    m_CurrentHitPoint = 1;
                    AllowAnimation(m_Sequence, m_SequenceTiming, true);
                }

                // An enemy knocked out mid-jump still comes down: speed changes by elapsed time
                // times gravity, and the offset changes by elapsed time times speed. Once the
                // offset is zero or below, the enemy snaps to its original height, its speed
                // resets and it becomes IDLE.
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

                // The stars follow the enemy every frame, kept 26 units lower in Y than its world
                // position.
                m_FaintStarPos = m_WorldPosition;
                m_FaintStarPos.Y -= 26;
                m_FaintStarSprite.SetPosition(m_FaintStarPos);


                // Repeats the per-frame bookkeeping that base.Update would do: the rectangle is
                // centred on the world position, the render position is taken relative to the
                // camera, and the physics body is placed at the render position.
                m_OBM.Update(gameTime);
                m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
                m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;

                m_RenderPosition = m_WorldPosition - m_Camera.Offset;

                m_Body.Position = m_RenderPosition;

                m_IsNormalEnemy = false;

                m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);
                // Returning here keeps base.Update from running, so no new jump starts while the
                // enemy is unconscious.
                return;
            }
            

            base.Update(gameTime, inGeoms);
        }

        /// <summary>
        /// This function is to handle the collision between the particular enemy and other geom
        /// </summary>
        /// <param name="geom1">Geom</param>
        /// <param name="geom2">Geom</param>
        /// <param name="contactList">ContactList</param>
        /// <returns></returns>
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            // A stomp counts only while the enemy is conscious with hit points left. Vertex 6 of
            // geom2 must have a Y no greater than vertex 0 of geom1, which, with Y growing
            // downward, puts the other body at or above the enemy.
            if (!m_IsEnemyUnconcious && (int)geom2.WorldVertices[6].Y <= geom1.WorldVertices[0].Y &&
                m_CurrentHitPoint > 0)
            {
                // In two-player mode, a hit from player two counts only while that player is
                // falling. Any other geom2 goes to the else branch, which has no falling check and
                // bounces player one.
                if (m_Camera.IsTwoPlayer)
                {
                    if (geom2 == m_Camera.PlayerTwo.Geom)
                    {
                        if (m_Camera.PlayerTwo.GetPlayerFalling())
                        {
                            AllowAnimation(m_UnconciousSequence, m_UnconciousTiming, false);
                            m_FaintStarSprite.AllowAnimation(m_FaintOpeningSequence, m_FaintOpeningTiming, false);

                            // take some hit
                            m_CurrentHitPoint--;

                            PauseScreen.SoundManager.Play("hit");

                            // cause the player to bounce
                            m_Camera.PlayerTwo.BubbleJump();
                            // An enemy hit mid-jump is switched to FALLING so that Update brings
                            // it back down to its original height.
                            if (m_CurrentJumpState != ENEMYJUMPSTATE.IDLE)
                            {
                                m_CurrentJumpState = ENEMYJUMPSTATE.FALLING;
                            }

                            // At zero hit points the enemy is knocked out, and the opening star
                            // row is reset so that Update hands over to the faint row again.
                            if (m_CurrentHitPoint <= 0)
                            {
                                m_OpeningFinish = false;
                                m_IsEnemyUnconcious = true;
                                m_FaintStarPos = m_WorldPosition;
                                m_FaintStarPos.Y -= 26;

                                m_FaintStarSprite.SetPosition(m_FaintStarPos);
                            }
                        }
                    }
                    else
                    {
                        AllowAnimation(m_UnconciousSequence, m_UnconciousTiming, false);
                        m_FaintStarSprite.AllowAnimation(m_FaintOpeningSequence, m_FaintOpeningTiming, false);
                        // take some hit
                        m_CurrentHitPoint--;

                        PauseScreen.SoundManager.Play("hit");

                        // cause the player to bounce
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
                            m_FaintStarPos.Y -= 26;

                            m_FaintStarSprite.SetPosition(m_FaintStarPos);
                        }
                    }
                }
                else if (geom2 == m_Camera.Player.Geom)
                {
                    AllowAnimation(m_UnconciousSequence, m_UnconciousTiming, false);
                    m_FaintStarSprite.AllowAnimation(m_FaintOpeningSequence, m_FaintOpeningTiming, false);
                    // take some hit
                    m_CurrentHitPoint--;

                    PauseScreen.SoundManager.Play("hit");

                    // cause the player to bounce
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
                        m_FaintStarPos.Y -= 26;

                        m_FaintStarSprite.SetPosition(m_FaintStarPos);
                    }
                }
            }
            // This is checked after the stomp handling, so a knockout in this same call already
            // skips the base collision response.
            if (!m_IsEnemyUnconcious)
            {
                base.OnCollision(geom1, geom2, contactList);
            }

            // Every contact is accepted by returning true, whether or not it was a stomp.
            return true;
        }
    }
}
