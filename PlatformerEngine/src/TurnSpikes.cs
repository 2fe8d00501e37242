/*
 * Spikes that switch between an extended and a hidden animation on a fixed timer, and hurt players
 * only while extended and after the current animation has finished. In play mode, Update
 * accumulates elapsed milliseconds, flips m_IsHiding when the delay is reached and starts the
 * matching sequence. Damage comes from a direct Geom.Collide test in Update, not from the
 * collision callback, which accepts every contact.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;

namespace PlatformerEngine
{
    public class TurnSpikes : Spikes
    {
        protected Vector2[] m_HSequence;
        protected int[] m_HTiming;
        protected bool m_IsHiding;
        protected int m_DelayTime;
        protected double m_CurrentDelaytTime;
        protected bool m_IsAnimating;
        public TurnSpikes(Microsoft.Xna.Framework.Game inGame, ref Camera inCamera, Vector2 inWPosition,
            Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize,
            Vector2 inTexturePosition, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, Vector2[] inSequence, int[] inTiming, 
            Vector2[] inHSequence, int[] inHTiming, int inDelayTime)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, 
            inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            // Both constructors set the collision category to Cat23 after the base Spikes
            // constructor runs and store both sequence pairs; they differ only in passing an
            // offset.
            m_Geom.CollisionCategories = CollisionCategory.Cat23;

            m_Sequence = inSequence;
            m_SequenceTiming = inTiming;
            
            m_HSequence = inHSequence;
            m_HTiming = inHTiming;
            m_DelayTime = inDelayTime;
        }
        public TurnSpikes(Microsoft.Xna.Framework.Game inGame, ref Camera inCamera, Vector2 inWPosition,
            Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize,
            Vector2 inTexturePosition, Vector2 inOffset, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, Vector2[] inSequence, int[] inTiming, 
            Vector2[] inHSequence, int[] inHTiming, int inDelayTime)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths,
                inGridSize, inTexturePosition, inOffset, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat23;

            m_Sequence = inSequence;
            m_SequenceTiming = inTiming;

            m_HSequence = inHSequence;
            m_HTiming = inHTiming;
            m_DelayTime = inDelayTime;
        }
        public override bool Update(GameTime gameTime)
        {
            if (m_GameMode == GameMode.PLAY)
            {
                // The counter starts at 0 and m_IsHiding at false, so the first toggle, after
                // m_DelayTime milliseconds, starts the hiding sequence.
                m_CurrentDelaytTime += gameTime.ElapsedGameTime.TotalMilliseconds;
                if (m_CurrentDelaytTime >= m_DelayTime)
                {
                    m_IsHiding = !m_IsHiding;
                    if (m_IsHiding)
                        this.AllowAnimation(m_HSequence, m_HTiming, false);
                    else
                        this.AllowAnimation(m_Sequence, m_SequenceTiming, false);

                    // The counter is reset to 0 rather than reduced by the delay, so overshoot is
                    // dropped: with a delay of 2000 and an accumulated 2016, the next phase still
                    // waits a full 2000.
                    m_CurrentDelaytTime = 0;
                }
                else if (!m_IsHiding && IsAnimationFinished)
                {
                    // Reached only on frames without a toggle, while extended and after the extend
                    // animation ends; each such frame removes 1 health from every overlapping
                    // player, so contact lasting 60 frames costs 60.
                    if (m_Camera.IsTwoPlayer)
                    {
                        if (m_Geom.Collide(m_Camera.PlayerTwo.Geom) == true) m_Camera.PlayerTwo.Health -= 1;
                    }
                    if (m_Geom.Collide(m_Camera.Player.Geom) == true) m_Camera.Player.Health -= 1;
                }
            }
            // The base update runs every frame, in any game mode, after the timer logic.
            return base.Update(gameTime);
        }

        /// <summary>
        /// Accepts every contact without side effects; damage is handled only in Update.
        /// </summary>
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            return true;
        }
    }
}
