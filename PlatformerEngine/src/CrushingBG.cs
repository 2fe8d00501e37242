/*
 * A crushing background obstacle that, while activated, starts a short delay on its first
 * collision, then plays its crush animation once. When the animation reaches index 4 it plays a
 * sound and takes one health from each player whose geom overlaps it at that moment. Activate and
 * Deactivate gate all of this, and the move and resize overrides keep the stored origin in step
 * with the world position. Every Update, whatever the state, re-derives the world rectangle,
 * render position, body position and visibility from the world position and camera offset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LevelLibrary;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using GameLibraries;

namespace PlatformerEngine
{
    class CrushingBG : Obstacles
    {
        #region CRUSHING BG VARIABLES
        protected Player m_Player;

        /// <summary>
        /// World position taken at construction and re-taken after every resize or move, since the
        /// base calls can change m_WorldPosition.
        /// </summary>
        protected Vector2 m_OriginalPos;

        /// <summary>
        /// Nothing in this class clears this flag, so the crush sequence can only start once.
        /// </summary>
        protected bool m_Triggered;
        
        //for the sake of activation of the crushing BG
        protected bool m_IsActivated;
        /// <summary>
        /// Once true, Update skips the whole crush block for good, so damage is dealt at most once.
        /// </summary>
        protected bool m_DamageDealt;

        protected float m_CurrentTime;
        protected float m_MaxTime = 0.1f;

        protected bool m_IsDelaying;
        /// <summary>
        /// Milliseconds accumulated while delaying; reset to zero when the delay ends.
        /// </summary>
        protected double m_DelayingTime;
        #endregion

        public CrushingBG(Game inGame, ref Camera inCamera,
            Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths, Vector2 inGridSize,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ref Player inPlayer,
            Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2,
            Vector2[] inSequence, int[] inTiming) :
            base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator,
                inGridLengths, inGridSize, inTexturePosition, inVectorOffset,
                inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Player = inPlayer;
            m_Sequence = inSequence;
            m_SequenceTiming = inTiming;

            m_OriginalPos = inWPosition;

            // Puts this geom in Cat18 so other geoms' collision masks decide what reacts to it.
            m_Geom.CollisionCategories = CollisionCategory.Cat18;
        }

        public CrushingBG(Game inGame, ref Camera inCamera,
            Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths, Vector2 inGridSize,
            Vector2[,] inTexturePosition, Vector2 inVectorOffset, ref Player inPlayer,
            Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2,
            Vector2[] inSequence, int[] inTiming) :
            base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator,
                inGridLengths, inGridSize, inTexturePosition, inVectorOffset, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Player = inPlayer;
            m_Sequence = inSequence;
            m_SequenceTiming = inTiming;

            m_OriginalPos = inWPosition;

            m_Geom.CollisionCategories = CollisionCategory.Cat18;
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

        #region MOVEMENT METHODS
        public override void Resize(Vector2 inGridCount, Rectangle inRectangle)
        {
            base.Resize(inGridCount, inRectangle);
            m_OriginalPos = m_WorldPosition;
        }

        public override void Move(Vector2 inHowMuchToMove)
        {
            base.Move(inHowMuchToMove);
            m_OriginalPos = m_WorldPosition;
        }

        public override void MoveTo(Vector2 inNewPoint, Vector2 inPosition)
        {
            base.MoveTo(inNewPoint, inPosition);
            m_OriginalPos = m_WorldPosition;
        }
        #endregion

        /// <summary>
        /// Returning true keeps the contact, so the obstacle stays solid. Later collisions do not
        /// restart the delay because m_Triggered is already true.
        /// </summary>
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            //we do not want anything to pass through at all
            if (m_IsActivated && !m_Triggered)
            {
                //we want to start animating the crushing BG
                m_Triggered = true;

                m_IsDelaying = true;
            }
            return true;
        }

        public override bool Update(GameTime gameTime)
        {
            if (m_IsActivated && !m_DamageDealt)
            {
                #region CRUSHING BG UPDATES
                if (m_Triggered && m_IsDelaying)
                {
                    m_DelayingTime += gameTime.ElapsedGameTime.TotalMilliseconds;

                    // The delay is 33.3 × 10 = 333 ms; with 16.7 ms frames this passes on the 20th
                    // frame.
                    if (m_DelayingTime >= 33.3f * 10)
                    {
                        m_DelayingTime = 0.0f;

                        m_IsDelaying = false;

                        // The crush animation and the OBM flag are only set after the delay has
                        // run out, not on contact.
                        AllowAnimation(m_Sequence, m_SequenceTiming,
                            false);
                        m_OBM.IsSpecialAnimationForCrushingBG = true;
                    }
                }

                // Damage is tied to the animation reaching index 4, so it waits for that frame
                // rather than for the trigger.
                if ((m_Triggered) && !m_IsDelaying && AnimationIndex == 4
                    && !m_DamageDealt)
                {
                    PauseScreen.SoundManager.Play("BG fall");

                    m_DamageDealt = true;
                    if (m_Camera.IsTwoPlayer)
                    {
                        // Collide tests overlap in this frame only; a player outside the block
                        // when index 4 is reached takes no damage.
                        if (Geom.Collide(m_Camera.PlayerTwo.Geom))
                            m_Camera.PlayerTwo.Health -= 1;
                    }

                    if (Geom.Collide(m_Player.Geom))
                        m_Player.Health -= 1;
                }
                #endregion
            }
            // The animation and positions keep updating even when inactive or after the crush, so
            // the sprite stays drawn and follows the camera.
            m_OBM.Update(gameTime);
            //update the rectangle
            m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
            // The rectangle is centred on the world position, e.g. X 100 with width 64 gives a
            // left edge of 68.
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;
            //update the render position
            m_RenderPosition = m_WorldPosition - m_Camera.Offset;
            //update the body position
            m_Body.Position = m_RenderPosition;
            //update the flag for determining whether the object to be rendered or not
            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);

            // Update always returns false here.
            return false;
        }
    }
}
