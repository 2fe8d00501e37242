/*
 * Drives a block that starts to crumble once it has been activated, visible on screen and in
 * ASCENDING play mode for m_MaxDecayTime milliseconds in total. After that it slides in a fixed
 * direction at a speed given per millisecond. Each frame it tests itself against the geometries
 * passed to Update. The first overlap with one outside category Cat16 plays the crumble animation
 * and sound and marks the block dead. A dead block stops moving and calls Delete once that
 * animation finishes.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;

namespace PlatformerEngine
{
    class CrumblingObstacle : Obstacles
    {
        protected float m_Speed;
        protected bool m_IsDead;
        protected DIRECTION m_CurrentDirection;
        protected float m_DistanceTravelled;
        protected float m_MaxDecayTime = 1000.0f;
        protected ShootingTraps m_Parent;
        protected bool m_IsActivated;
        /// <summary>
        /// Milliseconds counted toward m_MaxDecayTime. This total is never reset, so decay resumes
        /// where it stopped if the block leaves the screen.
        /// </summary>
        protected float m_CurrentDecayTime = 0;
        protected bool m_Decayed;
        /// <summary>
        /// Per-frame flag. It is set when the block is activated, visible and in ASCENDING mode,
        /// and cleared at the end of every Update.
        /// </summary>
        protected bool m_Triggered;
        protected bool m_SoundPlayed;
        protected int m_MaxPlaySound;

        public bool IsDead
        {
            get
            {
                return m_IsDead;
            }
        }
        #region Obstacle
        public override void Activate()
        {
            m_IsActivated = true;
        }
        public override void Deactivate()
        {
            m_IsActivated = false;
        }
        #endregion
        public CrumblingObstacle(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Vector2 inTextureOffset, float inSpeed, DIRECTION inCurrentDirection, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inMaxDecayTime, Vector2[] inSequence, int[] inSequenceTiming)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inTextureOffset, inSpriteTextureP1, inSpriteTextureP2)
        {
            // The crumble test skips geometries in exactly Cat16, so other blocks given this
            // category don't set this one off.
            m_Geom.CollisionCategories = CollisionCategory.Cat16;

            m_Sequence = inSequence;
            m_SequenceTiming = inSequenceTiming;
            m_Speed = inSpeed;
            m_IsDead = false;
            m_DistanceTravelled = 0;
            m_CurrentDirection = inCurrentDirection;
            // Replaces the field's default of 1000 with the caller's decay time.
            m_MaxDecayTime = inMaxDecayTime;
            m_MaxPlaySound = (int)(m_MaxDecayTime / (2.5));
        }

        public CrumblingObstacle(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, float inSpeed, DIRECTION inCurrentDirection, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inMaxDecayTime, Vector2[] inSequence, int[] inSequenceTiming)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat16;
            m_Speed = inSpeed;
            m_CurrentDirection = inCurrentDirection;
            m_MaxDecayTime = inMaxDecayTime;
            m_Sequence = inSequence;
            m_SequenceTiming = inSequenceTiming;
            m_MaxPlaySound = (int)(m_MaxDecayTime / (2.5));

        }

        public override void Update(GameTime gameTime, List<Geom> inGeoms)
        {
            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);
            if (m_IsActivated && !m_IsDead)
            {
                if (m_IsVisible && GamePlayMode == GamePlayMode.ASCENDING)
                {
                    m_Triggered = true;
                }
                if (m_Triggered && !m_Decayed)
                {
                    // Example: at 60 frames per second each qualifying frame adds about 16.7 ms,
                    // so a 1000 ms decay time needs about 60 such frames. Those frames need not
                    // come in a row.
                    m_CurrentDecayTime += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                    if (m_CurrentDecayTime >= m_MaxDecayTime)
                    {
                        m_Decayed = true;
                    }
                }

            }


            // Sliding is tested outside the activation check, so Deactivate doesn't stop a block
            // that has already decayed.
            if (m_Decayed && !m_IsDead)
            {
                switch (m_CurrentDirection)
                {
                    case DIRECTION.UP:
                        // Distance is speed times elapsed milliseconds: a speed of 0.1 over a 16
                        // ms frame moves 1.6 units. m_OBM is moved by the same amount so the
                        // sprite stays with the block.
                        m_WorldPosition.Y -= m_Speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                        m_OBM.MoveY(-m_Speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds);
                        break;
                    case DIRECTION.DOWN:
                        m_WorldPosition.Y += m_Speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                        m_OBM.MoveY(m_Speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds);
                        break;
                    case DIRECTION.LEFT:
                        m_WorldPosition.X -= m_Speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                        m_OBM.MoveX(-m_Speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds);
                        break;
                    case DIRECTION.RIGHT:
                        m_WorldPosition.X += m_Speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                        m_OBM.MoveX(m_Speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds);
                        break;

                }
            }

            // m_WorldPosition is the centre of the box. For example, a box 32 wide at X 100 gets a
            // left edge of 84.
            m_WorldRectangle.X = (int)m_WorldPosition.X - (m_WorldRectangle.Width / 2);
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - (m_WorldRectangle.Height / 2);
            m_RenderPosition = m_WorldPosition - m_Camera.Offset;
            m_Body.Position = m_RenderPosition;

            m_OBM.Update(gameTime);
            // Only a decayed, still-living block tests for hits. The inner !m_IsDead check stops a
            // second overlap in the same loop from restarting the animation and sound.
            if (m_Decayed && !m_IsDead)
            {
                foreach (Geom inGeom in inGeoms)
                    if (m_Geom.Collide(inGeom))
                    {
                        if (inGeom.CollisionCategories != CollisionCategory.Cat16 && !m_IsDead)
                        {
                            AllowAnimation(m_Sequence, m_SequenceTiming, false);
                            PauseScreen.SoundManager.Play("FX -phase2 rock crumble");
                            m_IsDead = true;
                        }
                    }
            }
            // The block stays in the world until the crumble animation ends, then removes itself.
            if (m_IsDead)
            {
                if (IsAnimationFinished)
                {
                    Delete();
                }
            }
            // Cleared here so that decay time only builds up on frames where all the trigger
            // conditions held again.
            m_Triggered = false;
        }
        public override void Draw(GameTime gameTime, SpriteBatch inSpriteBatch)
        {
            base.Draw(gameTime, inSpriteBatch);
        }

        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            // Always returns true; hits are detected in Update through Geom.Collide instead.
            return true;
        }
    }
}
