/*
 * Drives a boar enemy that charges when a player comes within range ahead of it and is knocked out
 * for a while by a stomp from above. OnCollision detects the stomp, lowers the hit points and
 * starts the faint-star animation. Update then swaps to one of two paths. While unconscious it
 * counts down a recovery timer and keeps its position data current itself, without the base
 * update. Otherwise it runs the rush check, handles the turn-around reset and defers to the base
 * enemy update. Draw adds the star sprite above the boar while it is knocked out.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;


namespace PlatformerEngine
{
    class Boar : Enemies
    {
        /// <summary>
        /// One stomp takes this from 1 to 0 and knocks the boar out; recovery sets it back to 1.
        /// </summary>
        protected int m_CurrentHitPoint = 1;
        protected bool m_IsEnemyUnconcious = false;
        /// <summary>
        /// Milliseconds spent unconscious so far; recovery happens at 3000, then it is reset to 0.
        /// </summary>
        protected double m_CurrentUnconciousTime = 0;
        protected Vector2[] m_UnconciousSequence;
        protected int[] m_UnconciousTiming;
        //Faint
        protected ObstacleBlockManager m_FaintStarSprite = null;
        protected Vector2 m_FaintStarPos = Vector2.Zero;
        protected Vector2[] m_FaintSequence;
        protected int[] m_FaintTiming;
        protected Vector2[] m_FaintOpeningSequence;
        protected int[] m_FaintOpeningTiming;
        /// <summary>
        /// Set once the faint-star opening sequence has handed over to the repeating faint
        /// sequence, so the switch happens only once per knockout.
        /// </summary>
        protected bool m_OpeningFinish = false;

        protected bool m_IsRushing = false;
        /// <summary>
        /// Distance ahead of the boar, in world units, within which a player triggers a rush.
        /// </summary>
        protected float m_CheckingOffset = 256.0f;
        /// <summary>
        /// Walking speed kept so that a rush (three times this value) can be undone.
        /// </summary>
        protected float m_OriSpeed;
        public Boar(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
            ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths,
            Vector2 inGridSize, Vector2 inTexturePosition, Texture2D inSpriteTexture, float inSpeed, DIRECTION inDirection,
            Vector2[] inAnimationSequence, int[] inAnimationTiming, Vector2[] inUAnimationSequence, int[] inUAnimationTiming)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTexture, inSpeed, inDirection, inAnimationSequence, inAnimationTiming)
        {
            m_UnconciousSequence = inUAnimationSequence;
            m_UnconciousTiming = inUAnimationTiming;

            m_FaintStarPos = Vector2.Zero;
            m_FaintTiming = new int[] { 66, 66, 66, 66 };
            m_FaintSequence = new Vector2[] { new Vector2(0, 1), new Vector2(1, 1), new Vector2(2, 1), new Vector2(3, 1) };
            m_FaintOpeningTiming = new int[] { 66, 66, 66, 66 };
            m_FaintOpeningSequence = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, 0), new Vector2(3, 0) };
            // Star sprite shown above a knocked-out boar; its frames come from rows 0 and 1 of the
            // shared faint texture, 66 ms each.
            m_FaintStarSprite = new ObstacleBlockManager(ref EnemyHelper.m_FaintTexture, ref EnemyHelper.m_FaintTexture, //texture, destructable
                new Vector2(42f, 24f), new Point(1, 1), ref m_Camera,
                Vector2.Zero, Vector2.Zero);

            // Captured after the base constructor has run, so it holds whatever m_Speed the base
            // set up.
            m_OriSpeed = m_Speed;
            m_IsNormalEnemy = false;
        }
        public override void Draw(GameTime gameTime, SpriteBatch inSpriteBatch)
        {
            if (m_IsEnemyUnconcious)
            {
                // The star sprite's animation is advanced here in Draw, and it is drawn before the
                // boar so the boar is drawn over it.
                m_FaintStarSprite.Update(gameTime);
                m_FaintStarSprite.Draw(inSpriteBatch);
            }

            base.Draw(gameTime, inSpriteBatch);
        }
        /// <summary>
        /// Starts a rush if a player is in front of the boar within m_CheckingOffset. For example,
        /// a boar at X=1000 facing right charges for a player at X=1200, because 1000 &lt; 1200
        /// &lt;= 1256. A player at X=1000 exactly, or behind the boar, does not trigger it. Once
        /// rushing, no further checks run until Update clears m_IsRushing.
        /// </summary>
        public void CheckToRush()
        {
            if (!m_IsRushing)
            {
                if (m_CurrentDirection == DIRECTION.RIGHT)
                {
                    if (m_Camera.IsTwoPlayer)
                    {
                        if (m_Camera.PlayerTwo.WorldPosition.X <= m_WorldPosition.X + m_CheckingOffset && m_Camera.PlayerTwo.WorldPosition.X > m_WorldPosition.X)
                        {
                            m_IsRushing = true;
                            m_Speed = m_OriSpeed * 3;
                        }
                    }
                    if (m_Camera.Player.WorldPosition.X <= m_WorldPosition.X + m_CheckingOffset && m_Camera.Player.WorldPosition.X > m_WorldPosition.X)
                    {
                        m_IsRushing = true;
                        m_Speed = m_OriSpeed * 3;
                    }
                }
                else
                {
                    if (m_Camera.IsTwoPlayer)
                    {
                        if (m_Camera.PlayerTwo.WorldPosition.X >= m_WorldPosition.X - m_CheckingOffset && m_Camera.PlayerTwo.WorldPosition.X < m_WorldPosition.X)
                        {
                            m_IsRushing = true;
                            m_Speed = m_OriSpeed * 3;
                        }
                    }
                    if (m_Camera.Player.WorldPosition.X >= m_WorldPosition.X - m_CheckingOffset && m_Camera.Player.WorldPosition.X < m_WorldPosition.X)
                    {
                        m_IsRushing = true;
                        m_Speed = m_OriSpeed * 3;
                    }
                }
            }
        }
        public override void Update(GameTime gameTime, System.Collections.Generic.List<FarseerGames.FarseerPhysics.Collisions.Geom> inGeoms)
        {
            // While unconscious, the base update is skipped, so the world rectangle, render
            // position, body position and visibility are all updated here instead.
            if (m_IsEnemyUnconcious)
            {
                // When the opening stars finish, the faint sequence is started with true as its
                // third argument, replacing the opening run that was started with false.
                if (m_FaintStarSprite.IsAnimationFinished)
                    if (!m_OpeningFinish)
                    {
                        m_FaintStarSprite.AllowAnimation(m_FaintSequence, m_FaintTiming, true);
                        m_OpeningFinish = true;
                    }
                m_CurrentUnconciousTime += gameTime.ElapsedGameTime.TotalMilliseconds;
                // After 3 seconds the boar recovers with its hit point restored and goes back to
                // its normal animation. Any rush state from before the knockout is still set.
                if (m_CurrentUnconciousTime >= 3000)
                {
                    m_CurrentUnconciousTime = 0;
                    m_IsEnemyUnconcious = false;
                    m_CurrentHitPoint = 1;

                    AllowAnimation(m_Sequence, m_SequenceTiming, true);
                }
                m_FaintStarPos = m_WorldPosition;
                // The stars sit 26 units above the boar's centre, and this is refreshed every
                // frame so they follow it.
                m_FaintStarPos.Y -= 26;
                m_FaintStarSprite.SetPosition(m_FaintStarPos);
                m_OBM.Update(gameTime);


                // Centres the world rectangle on the world position. For example, with a width of
                // 64 and X=300.7, X becomes 300 - 32 = 268.
                m_WorldRectangle.X = (int)m_WorldPosition.X - (m_WorldRectangle.Width / 2);
                m_WorldRectangle.Y = (int)m_WorldPosition.Y - (m_WorldRectangle.Height / 2);

                //Set the render position of the sprite.
                m_RenderPosition = m_WorldPosition - m_Camera.Offset;
                //Update the associated body of any changes we've made.
                m_Body.Position = m_RenderPosition;

                //Determine if the object is visible on screen
                m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);
            }
            else
            {
                // The rush check runs before the switch check. If the switch flag is set in the
                // same frame, a rush that was just triggered is cancelled at once.
                CheckToRush();
                if(m_IsSwitched)
                {
                    // When m_IsSwitched is set, the flag is consumed here, the charge ends and
                    // normal speed is restored.
                    m_IsSwitched = false;
                    m_IsRushing = false;
                    m_Speed = m_OriSpeed;
                }
                base.Update(gameTime, inGeoms);
            }
        }
        public override bool OnCollision(FarseerGames.FarseerPhysics.Collisions.Geom geom1, FarseerGames.FarseerPhysics.Collisions.Geom geom2, FarseerGames.FarseerPhysics.Collisions.ContactList contactList)
        {
            //Do a quick check to see if the player has made contact with the top side of this enemy.

            if ((int)geom2.WorldVertices[6].Y <= geom1.WorldVertices[0].Y - 40)
            {
                if (m_CurrentHitPoint > 0)
                {
                    // In two-player mode, player two must be falling for the stomp to count. Any
                    // other geom2 is treated as player one and bounced, with no falling check.
                    if (m_Camera.IsTwoPlayer)
                    {
                        if (geom2 == m_Camera.PlayerTwo.Geom)
                        {
                            if (m_Camera.PlayerTwo.GetPlayerFalling() == true)
                            {
                                AllowAnimation(m_UnconciousSequence, m_UnconciousTiming, false);
                                m_CurrentHitPoint--;
                                PauseScreen.SoundManager.Play("hit");
                                m_Camera.PlayerTwo.BubbleJump();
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
            }

            // The base collision response is skipped while the boar is unconscious, including
            // right after a stomp in this same call that knocked it out. The method always returns
            // true.
            if (!m_IsEnemyUnconcious)
            {
                base.OnCollision(geom1, geom2, contactList);
            }
            return true;
        }
    }
}
