/*
 * Moves an obstacle back and forth between a rest position and a point m_MaxOffset away along one
 * direction, pausing m_DelayChangeTime milliseconds at each end while activated. Update runs a
 * four-state cycle: CLOSED, OPENING, OPENED, CLOSING. The world position is derived as
 * m_OriginalPos minus m_CurrentOffset, and m_OBM is moved by the same per-frame step and snapped
 * to the end position on arrival. The Move, MoveTo and Resize overrides keep m_OriginalPos in step
 * when the obstacle is repositioned. After the state logic, Update syncs the world rectangle,
 * render position, physics body and visibility to the camera on every call.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PlatformerEngine
{
    class MovingObstacle : Obstacles
    {
        /* member variables */
        /* ---------------- */

        protected GATESTATES m_CurrentObstacleState;
        /// <summary>
        /// Milliseconds spent in the current OPENED or CLOSED state. It is reset to zero when the
        /// delay runs out, so any overshoot past the delay is discarded.
        /// </summary>
        protected double m_CurrentTime;

        /// <summary>
        /// Distance per millisecond of game time; at 0.1 and a 16 ms frame the obstacle moves 1.6
        /// units per frame.
        /// </summary>
        protected float m_Speed = 0.1f;
        /// <summary>
        /// Pause at each end in milliseconds; the constructor truncates the float argument, so
        /// 1500.7 becomes 1500.
        /// </summary>
        protected int m_DelayChangeTime = 1000;
        /// <summary>
        /// Movement and the delay timer only advance while this is true; deactivating mid-travel
        /// freezes the obstacle at its current offset.
        /// </summary>
        protected bool m_IsActivated = false;

        /// <summary>
        /// Displacement from m_OriginalPos, signed by direction: positive Y for UP, negative Y for
        /// DOWN, positive X for LEFT, negative X for RIGHT. The moving branches set the world
        /// position to m_OriginalPos minus this.
        /// </summary>
        protected Vector2 m_CurrentOffset = Vector2.Zero;
        /// <summary>
        /// Rest position, reached again at the end of CLOSING.
        /// </summary>
        protected Vector2 m_OriginalPos;
        protected DIRECTION m_CurrentDirection;
        /// <summary>
        /// Magnitude of travel; the offset is clamped to plus or minus this on reaching OPENED.
        /// </summary>
        protected float m_MaxOffset;

        /// <summary>
        /// Set by Trigger and cleared whenever the obstacle reaches either end of its travel.
        /// </summary>
        protected bool m_Triggered = true;

        /* constructor */
        /* ----------- */

        public MovingObstacle(
            Game inGame,
            ref Camera inCamera,
            Vector2 inWPosition,
            Rectangle inWRectangle,
            ref FarseerGames.FarseerPhysics.PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths,
            Vector2 inGridSize,
            Vector2 inTexturePosition,
            Texture2D inSpriteTextureP1,
            Texture2D inSpriteTextureP2,
            float inSpeed,
            float inMaxOffset,
            float inDelayTime,
            DIRECTION inDirection
            )
            : base(inGame,
                   ref inCamera,
                   inWPosition,
                   inWRectangle,
                   ref inPhysicsSimulator,
                   inGridLengths,
                   inGridSize,
                   inTexturePosition,
                   inSpriteTextureP1,
                   inSpriteTextureP2)
        {
            // The start position becomes the rest position, and inSpeed is taken as units per
            // millisecond.
            m_Speed = inSpeed;
            m_OriginalPos = inWPosition;
            m_MaxOffset = inMaxOffset;
            m_CurrentDirection = inDirection;
            m_DelayChangeTime = (int)inDelayTime;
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

        /* methods */
        /* ------- */
        public override void Resize(Vector2 inGridCount, Rectangle inRectangle)
        {
            base.Resize(inGridCount, inRectangle);
            // Resizing takes the resized world position as the new rest position, without adding
            // the current offset.
            m_OriginalPos = m_WorldPosition;
        }
        public override void Move(Vector2 inHowMuchToMove)
        {
            base.Move(inHowMuchToMove);
            // Because the world position is m_OriginalPos minus m_CurrentOffset, adding the offset
            // back recovers the rest position after the base class shifts the world position. This
            // lets a moved obstacle keep its place in the travel cycle.
            m_OriginalPos = m_WorldPosition + m_CurrentOffset;
        }
        public override void MoveTo(Vector2 inNewPoint, Vector2 inPosition)
        {
            base.MoveTo(inNewPoint, inPosition);
            // Moving to a point takes the new world position as the rest position.
            m_OriginalPos = m_WorldPosition;
        }

        /* the method that is called every update */
        /* -------------------------------------- */
        public override bool Update(GameTime gameTime)
        {
            // While deactivated only the final sync below runs; the timer and movement are
            // skipped.
            if (m_IsActivated)
            {
                if ((m_CurrentObstacleState == GATESTATES.OPENED)
                    || (m_CurrentObstacleState == GATESTATES.CLOSED))
                {
                    // Only the two resting states count time. With a 1000 ms delay and 16 ms
                    // frames, the switch happens on the 63rd frame, at 1008 ms.
                    m_CurrentTime += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                    if (m_CurrentTime >= m_DelayChangeTime)
                    {
                        m_CurrentTime = 0;
                        // OPENED leads to CLOSING and CLOSED leads to OPENING. The movement blocks
                        // below are checked afterwards in the same call, so travel starts on the
                        // same frame as the switch.
                        if (m_CurrentObstacleState == GATESTATES.OPENED)
                        {
                            m_CurrentObstacleState = GATESTATES.CLOSING;

                        }
                        else if (m_CurrentObstacleState == GATESTATES.CLOSED)
                        {
                            m_CurrentObstacleState = GATESTATES.OPENING;
                        }
                    }
                }

                if (m_CurrentObstacleState == GATESTATES.OPENING)
                {
                    // Each case moves m_CurrentOffset away from zero by elapsed milliseconds times
                    // m_Speed and recomputes the world position from it. It then moves m_OBM by
                    // the matching signed step in XNA coordinates, where up and left are negative.
                    switch (m_CurrentDirection)
                    {
                        case DIRECTION.UP:
                            m_CurrentOffset.Y += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed;
                            m_WorldPosition.Y = m_OriginalPos.Y - m_CurrentOffset.Y;
                            m_OBM.MoveY((float)-gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed);
                            // On reaching the limit, the offset is clamped and m_OBM is set to the
                            // exact end position, which removes any overshoot from the last step.
                            // With a max of 64 and 1.6 per frame, the end is reached on frame 40.
                            if (m_CurrentOffset.Y >= m_MaxOffset)
                            {
                                m_CurrentOffset.Y = m_MaxOffset;
                                m_CurrentObstacleState = GATESTATES.OPENED;
                                m_WorldPosition.Y = m_OriginalPos.Y - m_MaxOffset;
                                m_OBM.SetPosition(m_WorldPosition);
                                m_Triggered = false;
                            }
                            break;
                        case DIRECTION.DOWN:
                            m_CurrentOffset.Y -= (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed;
                            m_WorldPosition.Y = m_OriginalPos.Y - m_CurrentOffset.Y;
                            m_OBM.MoveY((float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed);
                            // DOWN keeps a negative offset, so its end test is against minus
                            // m_MaxOffset and its end position is m_OriginalPos plus m_MaxOffset.
                            if (m_CurrentOffset.Y <= -m_MaxOffset)
                            {
                                m_CurrentOffset.Y = -m_MaxOffset;
                                m_CurrentObstacleState = GATESTATES.OPENED;
                                m_WorldPosition.Y = m_OriginalPos.Y + m_MaxOffset;
                                m_OBM.SetPosition(m_WorldPosition);
                                m_Triggered = false;
                            }
                            break;
                        case DIRECTION.LEFT:
                            m_CurrentOffset.X += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed;
                            m_WorldPosition.X = m_OriginalPos.X - m_CurrentOffset.X;
                            m_OBM.MoveX((float)-gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed);
                            if (m_CurrentOffset.X >= m_MaxOffset)
                            {
                                m_CurrentOffset.X = m_MaxOffset;
                                m_CurrentObstacleState = GATESTATES.OPENED;
                                m_WorldPosition.X = m_OriginalPos.X - m_MaxOffset;
                                m_OBM.SetPosition(m_WorldPosition);
                                m_Triggered = false;
                            }
                            break;
                        case DIRECTION.RIGHT:
                            m_CurrentOffset.X -= (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed;
                            m_WorldPosition.X = m_OriginalPos.X - m_CurrentOffset.X;
                            m_OBM.MoveX((float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed);
                            if (m_CurrentOffset.X <= -m_MaxOffset)
                            {
                                m_CurrentOffset.X = -m_MaxOffset;
                                m_CurrentObstacleState = GATESTATES.OPENED;
                                m_WorldPosition.X = m_OriginalPos.X + m_MaxOffset;
                                m_OBM.SetPosition(m_WorldPosition);
                                m_Triggered = false;
                            }
                            break;
                    }
                }

                if (m_CurrentObstacleState == GATESTATES.CLOSING)
                {
                    // CLOSING runs each case in reverse, bringing the offset back to zero and
                    // snapping both the world position and m_OBM onto m_OriginalPos.
                    switch (m_CurrentDirection)
                    {
                        case DIRECTION.UP:
                            m_CurrentOffset.Y -= (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed;
                            m_WorldPosition.Y = m_OriginalPos.Y - m_CurrentOffset.Y;
                            m_OBM.MoveY((float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed);
                            // An offset that passes zero is clamped, e.g. 0.8 minus a 1.6 step
                            // gives -0.8 and is set to 0.
                            if (m_CurrentOffset.Y <= 0)
                            {
                                m_CurrentOffset.Y = 0;
                                m_CurrentObstacleState = GATESTATES.CLOSED;
                                m_WorldPosition.Y = m_OriginalPos.Y;
                                m_OBM.SetPosition(m_WorldPosition);
                                m_Triggered = false;
                            }
                            break;
                        case DIRECTION.DOWN:
                            m_CurrentOffset.Y += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed;
                            m_WorldPosition.Y = m_OriginalPos.Y - m_CurrentOffset.Y;
                            m_OBM.MoveY((float)-gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed);
                            if (m_CurrentOffset.Y >= 0)
                            {
                                m_CurrentOffset.Y = 0;
                                m_CurrentObstacleState = GATESTATES.CLOSED;
                                m_WorldPosition.Y = m_OriginalPos.Y;
                                m_OBM.SetPosition(m_WorldPosition);
                                m_Triggered = false;
                            }
                            break;
                        case DIRECTION.LEFT:
                            m_CurrentOffset.X -= (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed;
                            m_WorldPosition.X = m_OriginalPos.X - m_CurrentOffset.X;
                            m_OBM.MoveX((float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed);
                            if (m_CurrentOffset.X <= 0)
                            {
                                m_CurrentOffset.X = 0;
                                m_CurrentObstacleState = GATESTATES.CLOSED;
                                m_WorldPosition.X = m_OriginalPos.X;
                                m_OBM.SetPosition(m_WorldPosition);
                                m_Triggered = false;
                            }
                            break;
                        case DIRECTION.RIGHT:
                            m_CurrentOffset.X += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed;
                            m_WorldPosition.X = m_OriginalPos.X - m_CurrentOffset.X;
                            m_OBM.MoveX((float)-gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed);
                            if (m_CurrentOffset.X >= 0)
                            {
                                m_CurrentOffset.X = 0;
                                m_CurrentObstacleState = GATESTATES.CLOSED;
                                m_WorldPosition.X = m_OriginalPos.X;
                                m_OBM.SetPosition(m_WorldPosition);
                                m_Triggered = false;
                            }
                            break;
                    }
                }
            }
            // These steps run on every call, activated or not. The world rectangle is centred on
            // the world position, e.g. a 64-wide rectangle at X 200 gets X 168.
            m_OBM.Update(gameTime);
            m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;

            // The render position is the world position minus the camera offset, and the physics
            // body is placed there rather than at the world position.
            m_RenderPosition = m_WorldPosition - m_Camera.Offset;
            m_Body.Position = m_RenderPosition;
            // Visibility for the frame depends on whether the camera can render the world
            // rectangle.
            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);

            // Reports false on every call.
            return false;
        }

    }
}
