/*
 * A bubble obstacle that bounces whichever player touches it, then pops, waits and regrows.
 * OnCollision starts the cycle: it marks the bubble triggered, bounces the player, resets the
 * reload timer and plays the collapse sequence. Update advances the cycle each frame. Once the
 * collapse animation finishes it counts elapsed milliseconds up to the reload time, then plays the
 * pop-in sequence. When that finishes it restores the idle sequence and clears the triggered,
 * reloading and popping-in flags. The bubble reacts to contacts only after Activate, and only
 * while it is not already in a cycle.
 */
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using Microsoft.Xna.Framework.Graphics;

namespace PlatformerEngine
{
    class Bubble : Obstacles
    {
        #region Fields
        /// <summary>
        /// Main player, bounced when its geometry touches the bubble; in two-player mode the second
        /// player is reached through m_Camera.PlayerTwo instead.
        /// </summary>
        protected Player m_Player;
        /// <summary>
        /// Set by a pop and held until the pop-in sequence ends; while it is true OnCollision
        /// ignores contacts, so each cycle bounces at most once.
        /// </summary>
        protected bool m_Triggered = false;
        /// <summary>
        /// Starts false, so a new bubble ignores every contact until Activate is called.
        /// </summary>
        protected bool m_IsActivated;

        protected bool m_IsReloading = false;
        /// <summary>
        /// Milliseconds counted toward m_MaxReloadTime; counting starts only after the collapse
        /// animation has finished.
        /// </summary>
        protected double m_CurrentReloadTime = 0;
        protected int m_MaxReloadTime;

        /// <summary>
        /// True while the pop-in sequence plays; it stops the reload count and marks the end of the
        /// cycle for Update.
        /// </summary>
        protected bool m_IsPoppingIn;

        /// <summary>
        /// Frames played once when the bubble pops; m_CSequenceTiming holds their timings.
        /// </summary>
        protected Vector2[] m_CSequence;
        protected int[] m_CSequenceTiming;

        protected Vector2[] m_PopInSequence;
        protected int[] m_PopInSequenceTiming;

        #endregion

        #region Constructor

        public Bubble(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Vector2 inVectorOffset, ref Player inPlayer, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2,
                Vector2[] inSequence, int[] inTiming, Vector2[] inCSequence, int[] inCTiming, Vector2[] inPSequence, int[] inPTiming,  int inReloadTime)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat22;

            m_Player = inPlayer;

            m_Sequence = inSequence;
            m_SequenceTiming = inTiming;
            m_CSequence = inCSequence;
            m_CSequenceTiming = inCTiming;
            m_PopInSequence = inPSequence;
            m_PopInSequenceTiming = inPTiming;

            AllowAnimation(inSequence, inTiming, true);
            m_OBM.IsMultiFrameAnimationForByFourGridSize = true;

            m_MaxReloadTime = inReloadTime;
        }

        /// <summary>
        /// Same setup as the other constructor, except that it takes a grid of texture positions
        /// rather than a single one.
        /// </summary>
        public Bubble(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2[,] inTexturePosition, Vector2 inVectorOffset, ref Player inPlayer, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2,
                Vector2[] inSequence, int[] inTiming, Vector2[] inCSequence, int[] inCTiming, Vector2[] inPSequence, int[] inPTiming, int inReloadTime)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat22;

            m_Player = inPlayer;

            m_Sequence = inSequence;
            m_SequenceTiming = inTiming;

            AllowAnimation(inSequence, inTiming, true);

            m_MaxReloadTime = inReloadTime;
            m_CSequence = inCSequence;
            m_CSequenceTiming = inCTiming;
            m_PopInSequence = inPSequence;
            m_PopInSequenceTiming = inPTiming;
           

            m_OBM.IsMultiFrameAnimationForByFourGridSize = true;
        }

        #endregion

        #region Methods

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

        public override void Resize(Vector2 inGridCount, Rectangle inRectangle)
        {
            base.Resize(inGridCount, inRectangle);
        }

        public override void Move(Vector2 inHowMuchToMove)
        {
            base.Move(inHowMuchToMove);
        }

        public override void MoveTo(Vector2 inNewPoint, Vector2 inPosition)
        {
            base.MoveTo(inNewPoint, inPosition);
        }

        /// <summary>
        /// Returns true in every state, whether or not the bubble reacts.
        /// </summary>
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            if (m_IsActivated)
            {
                if (!m_Triggered)
                {
                    // Set before the geometry checks, so a contact from any geometry pops the
                    // bubble; only a player's own geometry also gets the bounce.
                    m_Triggered = true;
                    if (m_Camera.IsTwoPlayer)
                    {
                        if (geom2 == m_Player.Geom)
                        {
                            m_Player.BubbleJump();
                        }
                        else if (geom2 == m_Camera.PlayerTwo.Geom)
                        {
                            m_Camera.PlayerTwo.BubbleJump();
                        }
                    }
                    else
                    {
                        // In single-player mode only a contact from the main player's geometry
                        // bounces the player.
                        if (geom2 == m_Player.Geom)
                        {
                            m_Player.BubbleJump();
                        }
                    }

                    // Restarting from zero gives every pop the full m_MaxReloadTime wait.
                    m_CurrentReloadTime = 0;
                    m_IsReloading = true;
                  
                    PauseScreen.SoundManager.Play("balloon bubble pop");
                   
                    AllowAnimation(m_CSequence, m_CSequenceTiming, false);
                }
            }

            return true;
        }

        public override bool Update(GameTime gameTime)
        {
            // The base update runs first, so IsAnimationFinished below reflects this frame's
            // animation progress.
            base.Update(gameTime);

            if (m_Triggered)
            {
                if (IsAnimationFinished)
                {
                    if (!m_IsPoppingIn && m_IsReloading)
                    {
                        // Example: with m_MaxReloadTime 2000 and frames of about 16.7 ms, the
                        // pop-in starts about 120 frames after the collapse animation ends.
                        m_CurrentReloadTime += gameTime.ElapsedGameTime.TotalMilliseconds;
                        if (m_CurrentReloadTime >= m_MaxReloadTime)
                        {
                            AllowAnimation(m_PopInSequence, m_PopInSequenceTiming, false);
                            m_IsPoppingIn = true;

                            PauseScreen.SoundManager.Play("balloon appear");
                        }
                    }
                }
                // Reached only after the pop-in sequence itself has finished. Clearing all three
                // flags here returns the bubble to idle and lets the next contact pop it again.
                if (m_IsPoppingIn && IsAnimationFinished)
                {
                    AllowAnimation(m_Sequence, m_SequenceTiming, true);
                    m_Triggered = false;
                    m_IsReloading = false;
                    m_IsPoppingIn = false;
                }
            }
            // Always returns false.
            return false;
        }
        #endregion
    }
}
