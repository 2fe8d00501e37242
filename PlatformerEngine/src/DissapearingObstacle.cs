/*
 * A platform that alternates between its resting height and a fixed off-screen height. Update
 * counts milliseconds while no animation plays, and on each interval it flips the hidden flag.
 * When hiding it plays the vanish sequence and moves the platform off only once that sequence
 * finishes. When showing it restores the resting height and then plays the normal sequence. Move,
 * MoveTo and Resize record the new position as the resting one. Every frame, whether or not the
 * platform is active, Update also syncs the rectangle, physics body and visibility with the
 * camera.
 */
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using Microsoft.Xna.Framework.Graphics;

namespace PlatformerEngine
{
    /// <summary>
    /// Platform that toggles between its resting height and an off-screen height, playing a vanish
    /// animation before hiding and the sequence in m_Sequence/m_SequenceTiming after returning.
    /// </summary>
    class DissapearingObstacle : Obstacles
    {
        protected float m_Speed = 0.1f;
        /// <summary>
        /// Milliseconds between toggles; the constructor overwrites it from inSpeed.
        /// </summary>
        protected int m_DelayChangeTime = 1000;
        protected float m_CurrentTime = 0;
        protected bool m_IsActivated;
        /// <summary>
        /// Resting position; its Y is restored each time the platform reappears.
        /// </summary>
        protected Vector2 m_OriginalPos;
        protected bool m_Triggered = true;
        protected Vector2 m_CurrentOffset = Vector2.Zero;
        /// <summary>
        /// Flips as soon as the interval elapses. The platform only moves off-screen when the
        /// vanish animation ends.
        /// </summary>
        public bool m_isHidden = false;

        protected Vector2[] m_DissapearingSequence;
        protected int[] m_DissapearingTiming;
        /// <summary>
        /// While true the toggle timer is paused and Update waits for the current animation to
        /// finish.
        /// </summary>
        protected bool m_IsAnimating = false;

        public DissapearingObstacle(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inSpeed, Vector2[] inASequence, int[] inATiming, Vector2[] inDSequence, int[] inDTiming)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            // Truncated to whole milliseconds, e.g. 1500.9 becomes a 1500 ms interval.
            m_DelayChangeTime = (int)inSpeed;
            m_OriginalPos = inWPosition;
            m_Geom.CollisionCategories = CollisionCategory.Cat10;
            m_Sequence = inASequence;
            m_SequenceTiming = inATiming;
            m_DissapearingSequence = inDSequence;
            m_DissapearingTiming = inDTiming;
        }

        public override void Resize(Vector2 inGridCount, Rectangle inRectangle)
        {
            base.Resize(inGridCount, inRectangle);

            // Takes the resized position as the new resting one. Cat10 is set again after
            // base.Resize so the geometry keeps that category after resizing.
            m_OriginalPos = m_WorldPosition;
            m_Geom.CollisionCategories = CollisionCategory.Cat10;
        }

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

        public override void Move(Vector2 inHowMuchToMove)
        {
            base.Move(inHowMuchToMove);

            // While hidden, m_WorldPosition.Y holds the off-screen value, so a move at that time
            // records that height as the resting one.
            m_OriginalPos = m_WorldPosition;
        }

        public override void MoveTo(Vector2 inNewPoint, Vector2 inPosition)
        {
            base.MoveTo(inNewPoint, inPosition);

            m_OriginalPos = m_WorldPosition;
        }

        public override bool Update(GameTime gameTime)
        {
            if (m_IsActivated)
            {
                if (!m_IsAnimating)
                {
                    m_CurrentTime += (float)(gameTime.ElapsedGameTime.TotalMilliseconds);
                    if (m_CurrentTime >= m_DelayChangeTime)
                    {
                        m_CurrentTime = 0;

                        m_isHidden = !m_isHidden;

                        if (m_isHidden)
                        {
                            AllowAnimation(m_DissapearingSequence, m_DissapearingTiming, false);
                        }

                        // Set in both directions. When reappearing no new animation is started, so
                        // the wait is on whichever animation is current.
                        m_IsAnimating = true;
                    }
                }
                else
                {
                    if (IsAnimationFinished)
                    {
                        m_IsAnimating = false;
                        if (m_isHidden)
                        {
                            // Fixed off-screen height; X is left unchanged.
                            m_WorldPosition.Y = -300;
                        }
                        else
                        {
                            m_WorldPosition.Y = m_OriginalPos.Y;
                            AllowAnimation(m_Sequence, m_SequenceTiming, false);
                        }

                        m_OBM.SetPosition(m_WorldPosition);
                    }
                }
            }

            m_OBM.Update(gameTime);

            // Centers the rectangle on the world position. Example: position (200,100) with a
            // 64×32 rectangle gives X=168 and Y=84.
            m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;

            m_RenderPosition = m_WorldPosition - m_Camera.Offset;
            // The body is placed at the camera-relative render position, not at the world
            // position.
            m_Body.Position = m_RenderPosition;

            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);
            return false;
        }

    }
}
