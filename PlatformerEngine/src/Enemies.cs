/*
 * Defines enemies that patrol in one of four directions while activated. They wrap horizontally
 * across the 0 to 1280 world width, reverse when their geometry touches a geom passed to Update,
 * and then wait one second before they can reverse again. Each Update keeps the world position,
 * the block manager m_OBM, the world rectangle, the physics body and visibility in step, and
 * places the body at the camera-relative render position. On collision, a player meeting the enemy
 * from above bounces off via BubbleJump; otherwise the touching player loses one health.
 * DamagableEnemy adds hit points: a stomp knocks it out for three seconds with a star sprite above
 * it and its movement frozen.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;

namespace PlatformerEngine
{
    class Enemies : Obstacles
    {
        protected GATESTATES m_CurrentObstacleState;
        protected bool m_IsActivated;
        protected Vector2 m_OriginalPos;
        /// <summary>
        /// Distance per millisecond of elapsed game time. The constructor always overwrites this
        /// default. At 0.1 and a 16 ms frame, the enemy moves 1.6 units.
        /// </summary>
        protected float m_Speed = 0.1f;
        protected bool m_Triggered = true;
        protected Vector2 m_CurrentOffset = Vector2.Zero;

        protected DIRECTION m_CurrentDirection;
        /// <summary>
        /// Milliseconds accumulated during the post-reversal cooldown; Update resets it to 0 once
        /// it reaches 1000.
        /// </summary>
        public double m_CurrentTime;
        /// <summary>
        /// True during the one-second cooldown after a reversal. While it is set, Update skips the
        /// collision scan, so a geom still overlapping cannot flip the direction straight back.
        /// </summary>
        public bool m_StartDelay = false;
        /// <summary>
        /// Set whenever Update reverses direction; nothing in this class clears it.
        /// </summary>
        public bool m_IsSwitched = false;
        /// <summary>
        /// When true, the base collision handler skips its stomp test, so contact from above also
        /// costs the player health.
        /// </summary>
        public bool m_NotJumpable = false;

        /// <summary>
        /// The base stomp test requires this to be true; nothing in this class sets it to false.
        /// </summary>
        protected bool m_IsNormalEnemy = true;

        public Enemies(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Texture2D inSpriteTexture, float inSpeed, DIRECTION inDirection, Vector2[] inAnimationSequence, int[] inAnimationTiming)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTexture, null)
        {
            // Puts the enemy geometry in collision category 24.
            m_Geom.CollisionCategories = CollisionCategory.Cat24;
            m_Speed = inSpeed;
            m_OriginalPos = inWPosition;
            m_Sequence = inAnimationSequence;
            m_SequenceTiming = inAnimationTiming;
            m_CurrentDirection = inDirection;
            // Starts the walking sequence with the same arguments DamagableEnemy uses to restore
            // it after being knocked out.
            AllowAnimation(m_Sequence, m_SequenceTiming, true);
        }

        public override void Trigger()
        {
            m_Triggered = true;
        }

        /// <summary>
        /// Movement in Update runs only while activated. A deactivated enemy still syncs its
        /// rectangle, body and visibility, and still checks for reversal.
        /// </summary>
        public override void Activate()
        {
            m_IsActivated = true;
        }

        public override void Deactivate()
        {
            m_IsActivated = false;
        }

        public override void Resize(Vector2 inGridCount, Rectangle inRectangle)
        {
            base.Resize(inGridCount, inRectangle);
            // Re-anchors the stored original position to wherever the base resize left the enemy.
            m_OriginalPos = this.m_WorldPosition;
        }
        public override void Move(Vector2 inHowMuchToMove)
        {
            // Converts grid cells to world units at 32 per cell, so an input of (1, 0) moves the
            // enemy 32 units right.
            Vector2 Movement = inHowMuchToMove * new Vector2(32, 32);
            this.m_WorldPosition += Movement;
            // Keeps the rectangle centred on the world position; a 64-wide rectangle at X 100
            // starts at X 68.
            this.m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
            this.m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;

            // Uses the raw world position here; the next Update replaces it with the
            // camera-relative value.
            this.m_RenderPosition = m_WorldPosition;

            this.m_Origin.X = m_WorldRectangle.Width / 2;
            this.m_Origin.Y = m_WorldRectangle.Height / 2;

            // The grid position moves in cells while the world position moves in units, so both
            // stay consistent.
            this.m_ObstacleData.GridPosition += inHowMuchToMove;

            m_OBM.MoveOrigin(Movement);
            this.Refresh();
            // Makes the moved location the new original position.
            this.m_OriginalPos = this.m_WorldPosition;
        }
        public override void MoveTo(Vector2 inNewPoint, Vector2 inPosition)
        {
            base.MoveTo(inNewPoint, inPosition);
            m_OriginalPos = this.m_WorldPosition;
        }
        public override void Update(GameTime gameTime, List<Geom> inGeoms)
        {
            if (m_IsActivated)
            {
                // Wraps before this frame's movement, so the enemy can sit just past an edge for
                // one frame. An X of -0.4 becomes 1280, and an X of 1280.5 becomes 0.
                if (m_WorldPosition.X <= 0)
                {
                    m_WorldPosition.X = 1280;
                    m_OBM.SetPosition(this.m_WorldPosition);
                }
                else if (m_WorldPosition.X >= 1280)
                {
                    m_WorldPosition.X = 0;
                    m_OBM.SetPosition(this.m_WorldPosition);
                }
                // Both the world position and the sprite manager move by the same elapsed-ms times
                // speed amount, so they do not drift apart.
                switch (m_CurrentDirection)
                {
                    case DIRECTION.UP:
                        m_WorldPosition.Y -= (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed;
                        m_OBM.MoveY(-(float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed);
                        break;
                    case DIRECTION.DOWN:
                        m_WorldPosition.Y += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed;
                        m_OBM.MoveY((float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed);
                        break;
                    case DIRECTION.LEFT:
                        m_WorldPosition.X -= (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed;
                        m_OBM.MoveX(-(float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed);
                        break;
                    case DIRECTION.RIGHT:
                        m_WorldPosition.X += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed;
                        m_OBM.MoveX((float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed);
                        break;
                }
            }
            
            // Runs whether or not the enemy is activated, so the sprite animates and the body
            // follows the camera even when the enemy is idle.
            m_OBM.Update(gameTime);
            this.m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
            this.m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;
            // The physics body is placed at this camera-relative position, so body and geometry
            // live in screen space rather than world space.
            this.m_RenderPosition = m_WorldPosition - m_Camera.Offset;

            m_Body.Position = this.m_RenderPosition;
            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);
            
            if (!m_StartDelay)
            {
                // Every listed geom is tested, and each collision flips the direction. Two
                // collisions in the same frame therefore flip twice and end in the original
                // direction.
                foreach (Geom SomethingStopMe in inGeoms)
                {
                    if (m_Geom.Collide(SomethingStopMe))
                    {
                        m_IsSwitched = true;
                        m_StartDelay = true;
                        // UP and DOWN swap here. The separate LEFT/RIGHT chain below cannot match
                        // a vertical direction, so only one axis ever changes.
                        if (m_CurrentDirection == DIRECTION.UP)
                            m_CurrentDirection = DIRECTION.DOWN;
                        else if (m_CurrentDirection == DIRECTION.DOWN)
                            m_CurrentDirection = DIRECTION.UP;

                        // Turning to face right applies a horizontal flip and turning left clears
                        // it, so the sprite art is drawn facing left by default.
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
            else
            {
                // Elapsed time is cast to float before being added to the double; about sixty 16.7
                // ms frames reach the 1000 ms limit.
                m_CurrentTime += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                if(m_CurrentTime >= 1000)
                {
                    m_StartDelay = false;
                    m_CurrentTime = 0;
                }
            }
        }

        // Collision Code
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            // This is the stomp test. It truncates the Y of the other geom's vertex 6 to an int
            // and requires it to be at or above this geom's vertex 0 Y, where smaller Y is higher.
            if (m_IsNormalEnemy && !m_NotJumpable && (int)geom2.WorldVertices[6].Y <= geom1.WorldVertices[0].Y)
            {
                if (m_Camera.IsTwoPlayer)
                {
                    // In two-player mode, player two bounces only while GetPlayerFalling reports
                    // true. Otherwise control falls through to the damage block below.
                    if (geom2 == m_Camera.PlayerTwo.Geom)
                    {
                        if (m_Camera.PlayerTwo.GetPlayerFalling())
                        {
                            PauseScreen.SoundManager.Play("hit");
                            m_Camera.PlayerTwo.BubbleJump();
                            return true;
                        }
                    }
                    else
                    {
                        // In two-player mode, any geom other than player two's bounces player one,
                        // with no falling check.
                        PauseScreen.SoundManager.Play("hit");
                        m_Camera.Player.BubbleJump();
                        return true;
                    }
                }
                else
                {
                    if (geom2 == m_Camera.Player.Geom)
                    {
                        PauseScreen.SoundManager.Play("hit");
                        m_Camera.Player.BubbleJump();
                        return true;
                    }
                }
            }
            {
                // Reached whenever no stomp returned early. This includes any contact not meeting
                // the vertex test and a non-falling player two from above. Only a geom belonging
                // to a player loses one health.
                if (m_Camera.IsTwoPlayer)
                {
                    if (geom2 == m_Camera.PlayerTwo.Geom)
                        m_Camera.PlayerTwo.Health -= 1;
                    else if (geom2 == m_Camera.Player.Geom)
                        m_Camera.Player.Health -= 1;
                }
                else
                {
                    if (geom2 == m_Camera.Player.Geom)
                        m_Camera.Player.Health -= 1;
                }
            }
            // The handler returns true on every path.
            return true;
        }
    }

    /// <summary>
    /// An enemy that a stomp knocks out instead of only bouncing the player. While knocked out it
    /// stops moving and patrolling, and it does not hurt players.
    /// </summary>
    class DamagableEnemy : Enemies
    {
        /// <summary>
        /// A stomp subtracts one hit point, and reaching zero knocks the enemy out. Recovery resets
        /// it to 1, so one stomp is always enough after waking.
        /// </summary>
        protected int m_CurrentHitPoint = 1;
        protected bool m_IsEnemyUnconcious = false;
        /// <summary>
        /// Milliseconds spent knocked out; it resets to 0 on recovery at 3000.
        /// </summary>
        protected double m_CurrentUnconciousTime = 0;
        protected Vector2[] m_UnconciousSequence;
        protected int[] m_UnconciousTiming;

        protected ObstacleBlockManager m_FaintStarSprite;
        protected Vector2 m_FaintStarPos;
        protected Vector2[] m_FaintSequence;
        protected int[] m_FaintTiming;
        protected Vector2[] m_FaintOpeningSequence;
        protected int[] m_FaintOpeningTiming;
        /// <summary>
        /// False while the star's opening sequence plays; set to true once Update switches the star
        /// to the looping faint sequence.
        /// </summary>
        protected bool m_OpeningFinish = false;

        public DamagableEnemy(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Texture2D inSpriteTexture, float inSpeed, DIRECTION inDirection, Vector2[] inAnimationSequence, int[] inAnimationTiming, Vector2[] inUAnimationSequence, int[] inUAnimationTiming)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTexture, inSpeed, inDirection, inAnimationSequence, inAnimationTiming)
        {
            m_UnconciousSequence = inUAnimationSequence;
            m_UnconciousTiming = inUAnimationTiming;

            m_FaintStarPos = Vector2.Zero;
            // The four 66 ms frames give a loop of about 264 ms.
            m_FaintTiming = new int[] { 66, 66, 66, 66 };
            m_FaintSequence = new Vector2[]
            {
                new Vector2(0,1), new Vector2(1,1), new Vector2(2,1), new Vector2(3,1)
            };
            m_FaintOpeningTiming = new int[] { 66, 66, 66, 66 };
            m_FaintOpeningSequence = new Vector2[]
            {
                new Vector2(0,0), new Vector2(1,0), new Vector2(2,0), new Vector2(3,0)
            };

            // Uses the shared faint texture for both texture arguments, with a 42 by 24 frame
            // size.
            m_FaintStarSprite = new ObstacleBlockManager(ref EnemyHelper.m_FaintTexture, ref EnemyHelper.m_FaintTexture, new Vector2(42, 24), new Point(1, 1), ref m_Camera, Vector2.Zero, Vector2.Zero);
        }

        public override void Draw(GameTime gameTime, SpriteBatch inSpriteBatch)
        {
            // The star sprite is both updated and drawn here rather than in Update. It is drawn
            // before the enemy, so with SpriteBatch's default deferred ordering the enemy is
            // painted over it.
            if (m_IsEnemyUnconcious)
            {
                m_FaintStarSprite.Update(gameTime);
                m_FaintStarSprite.Draw(inSpriteBatch);
            }
            base.Draw(gameTime, inSpriteBatch);
        }

        public override void Update(GameTime gameTime, List<Geom> inGeoms)
        {
            // While knocked out, the base Update is skipped entirely. There is no movement, no
            // wrapping, no reversal and no cooldown timer, only the position and body sync below.
            if (m_IsEnemyUnconcious)
            {
                // Once the non-looping opening sequence finishes, the looping faint sequence
                // replaces it, and m_OpeningFinish ensures this happens only once per knockout.
                if (m_FaintStarSprite.IsAnimationFinished && !m_OpeningFinish)
                {
                    m_FaintStarSprite.AllowAnimation(m_FaintSequence, m_FaintTiming, true);
                    m_OpeningFinish = true;
                }

                m_CurrentUnconciousTime += gameTime.ElapsedGameTime.TotalMilliseconds;
                // After 3000 ms, the enemy wakes with one hit point and resumes its walking
                // animation, and Draw stops drawing the star.
                if (m_CurrentUnconciousTime >= 3000)
                {
                    m_CurrentUnconciousTime = 0;
                    m_IsEnemyUnconcious = false;
                    m_CurrentHitPoint = 1;
                    AllowAnimation(m_Sequence, m_SequenceTiming, true);
                }

                m_FaintStarPos = m_WorldPosition;
                // Keeps the star 26 units above the enemy's centre each frame, following the
                // frozen world position.
                m_FaintStarPos.Y -= 26;
                m_FaintStarSprite.SetPosition(m_FaintStarPos);

                m_OBM.Update(gameTime);
                this.m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
                this.m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;
                this.m_RenderPosition = m_WorldPosition - m_Camera.Offset;

                m_Body.Position = this.m_RenderPosition;
                m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);
            }
            else
                base.Update(gameTime, inGeoms);
        }

        // Collision Code
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            // Unlike the base test, this one ignores m_NotJumpable and m_IsNormalEnemy. Requiring
            // hit points above zero means an already knocked-out enemy cannot be stomped again.
            if ((int)geom2.WorldVertices[6].Y <= geom1.WorldVertices[0].Y && m_CurrentHitPoint > 0)
            {
                if (m_Camera.IsTwoPlayer)
                {
                    if (geom2 == m_Camera.PlayerTwo.Geom)
                    {
                        if (m_Camera.PlayerTwo.GetPlayerFalling())
                        {
                            // The non-looping hurt sequence plays on every stomp, even when hit
                            // points remain.
                            AllowAnimation(m_UnconciousSequence, m_UnconciousTiming, false);
                            m_CurrentHitPoint--;

                            PauseScreen.SoundManager.Play("hit");
                            m_Camera.PlayerTwo.BubbleJump();

                            // At zero hit points, the opening star sequence starts and the star is
                            // placed above the enemy before the first Update runs.
                            if (m_CurrentHitPoint <= 0)
                            {
                                m_FaintStarSprite.AllowAnimation(m_FaintOpeningSequence, m_FaintOpeningTiming, false);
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
                        m_CurrentHitPoint--;

                        PauseScreen.SoundManager.Play("hit");
                        m_Camera.Player.BubbleJump();
                        if (m_CurrentHitPoint <= 0)
                        {
                            m_FaintStarSprite.AllowAnimation(m_FaintOpeningSequence, m_FaintOpeningTiming, false);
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
                    if (geom2 == m_Camera.Player.Geom)
                    {
                        AllowAnimation(m_UnconciousSequence, m_UnconciousTiming, false);
                        m_CurrentHitPoint--;

                        PauseScreen.SoundManager.Play("hit");
                        m_Camera.Player.BubbleJump();
                        if (m_CurrentHitPoint <= 0)
                        {
                            m_FaintStarSprite.AllowAnimation(m_FaintOpeningSequence, m_FaintOpeningTiming, false);
                            m_OpeningFinish = false;
                            m_IsEnemyUnconcious = true;
                            m_FaintStarPos = m_WorldPosition;
                            m_FaintStarPos.Y -= 26;
                            m_FaintStarSprite.SetPosition(m_FaintStarPos);
                        }
                    }
                }
            }
            // The base handler runs only while the enemy is conscious, so a knocked-out enemy
            // never costs health. If a stomp leaves hit points above zero, the base handler also
            // runs for the same contact and applies its own bounce or damage logic. Its result is
            // discarded.
            if (!m_IsEnemyUnconcious)
                base.OnCollision(geom1, geom2, contactList);
            return true;
        }
    }
}
