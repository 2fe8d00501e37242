/*
 * A rope at the end of a level that finishes it once a player touches it. Both constructors shift
 * the rope in Y by minus inY, and Trigger shifts it back by the same amount. Activate arms it, and
 * the first collision while armed disarms it, stops all sounds, plays the victory sound and hands
 * the rope geom to the touching player's FinishRope. Update keeps position and visibility in sync.
 * Once the rope has been both triggered and touched, Update calls StopFFGM every frame until a
 * player's CheckDoorAnimation returns true, and then opens the score screen once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;
using GameLibraries;

namespace PlatformerEngine
{
    /// <summary>
    /// The rope at the end of a level that finishes the level when a player touches it
    /// </summary>
    public class FinishRope : Obstacles
    {
        protected float m_Speed;

        protected bool m_IsDead;

        protected float m_DistanceTravelled;

        protected ShootingTraps m_Parent;

        #region new variables to be used

        /// <summary>
        /// Only the first collision after Activate has any effect, because OnCollision clears this
        /// flag straight away.
        /// </summary>
        protected bool m_IsActivated;

        /// <summary>
        /// Set by Trigger and cleared by Update when it opens the score screen, so the score screen
        /// and flash are shown only once.
        /// </summary>
        protected bool m_Triggered;

        protected Vector2 m_OriginalPosition;

        /// <summary>
        /// The distance in Y by which the constructors move the rope, using minus this value;
        /// Trigger moves it back by plus this value.
        /// </summary>
        protected float m_Y;

        protected Player m_Player;

        /// <summary>
        /// Set by OnCollision; Update needs it together with m_Triggered before the level can
        /// finish.
        /// </summary>
        public bool m_PlayerTouched;

        protected TerrainSection m_TerrainSection;

        /// <summary>
        /// Holds only the first frame of m_Sequence: one entry in the first constructor and two
        /// copies in the second.
        /// </summary>
        protected Vector2[] m_StopSequence;

        protected int[] m_StopTiming;

        #endregion

        public bool IsDead
        {
            get
            {
                return m_IsDead;
            }
        }

        public override void Activate()
        {
            m_IsActivated = true;
        }

        public override void Deactivate()
        {
            m_IsActivated = false;
        }

        public override void Trigger()
        {
            m_Triggered = true;
            // Each call moves the rope another m_Y, so calling Trigger twice moves it twice.
            MoveTemp(new Vector2(0,m_Y));
        }

        public void SetSpeed(float inSpeed)
        {
            m_Speed = inSpeed;
        }

        public FinishRope(Game inGame, ref Camera inCamera, Vector2 inWPosition,
            Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths,
            Vector2 inGridSize, Vector2 inTexturePosition, Vector2 inTextureOffset, float inSpeed,
            Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, ref Player inPlayer, TerrainSection inTerrainSection, Vector2[] inSequence, int[] inTiming, int inY) :
            base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition,
                inTextureOffset, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat23;
            m_TerrainSection = inTerrainSection;
            m_Player = inPlayer;
            m_Speed = inSpeed;
            m_IsDead = false;
            m_DistanceTravelled = 0;
            m_OriginalPosition = inWPosition;
            m_OBM.DepthLevel = 0.5f;
            m_Y = inY;
            // Reading index 0 of the sequence and timing arrays below requires both to be
            // non-empty.
            MoveTemp(new Vector2(0, -m_Y));
            #region new settings and what not
            m_Sequence = inSequence;
            m_SequenceTiming = inTiming;
            AllowAnimation(m_Sequence, m_SequenceTiming, true);
            m_StopSequence = new Vector2[] { m_Sequence[0] };
            m_StopTiming = new int[] { m_SequenceTiming[0] };

            #endregion
        }

        public FinishRope(Game inGame, ref Camera inCamera, Vector2 inWPosition,
           Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths,
           Vector2 inGridSize, Vector2 inTexturePosition, float inSpeed,
           Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, ref Player inPlayer, TerrainSection inTerrainSection, Vector2[] inSequence, int[] inTiming, int inY) :
           base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_TerrainSection = inTerrainSection;
            m_Geom.CollisionCategories = CollisionCategory.Cat23;
            m_OriginalPosition = inWPosition;
            m_Player = inPlayer;
            m_Speed = inSpeed;
            m_OBM.DepthLevel = 0.5f;
            m_Sequence = inSequence;
            m_SequenceTiming = inTiming;
            AllowAnimation(m_Sequence, m_SequenceTiming, true);
            m_Y = inY;
            // Both entries are the same first frame and timing, so the rope shows a still image
            // just like the one-entry form.
            m_StopSequence = new Vector2[] { m_Sequence[0], m_Sequence[0] };
            m_StopTiming = new int[] { m_SequenceTiming[0], m_SequenceTiming[0] };
            MoveTemp(new Vector2(0, -m_Y));
        }

        public override bool Update(GameTime gameTime)
        {
            m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;

            m_RenderPosition = m_WorldPosition - m_Camera.Offset;

            m_Body.Position = m_RenderPosition;

            m_OBM.Update(gameTime);

            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);
                        
            // StopFFGM is called on every frame in this state until a door animation check
            // succeeds.
            if (m_Triggered && m_PlayerTouched)
            {
                m_TerrainSection.StopFFGM();

                if (m_Camera.IsTwoPlayer)
                {
                    if (m_Player.CheckDoorAnimation() || m_Camera.PlayerTwo.CheckDoorAnimation())
                    {
                        // Clearing m_Triggered first keeps later frames from calling the score
                        // screen and flash again.
                        m_Triggered = false;
                        m_TerrainSection.CallScoreScreen();
                        ScreenEffects.ShowEffects(SCREENEFFECTS.FLASH_DELAY);
                    }
                }
                else
                {
                    if (m_Player.CheckDoorAnimation())
                    {
                        m_Triggered = false;
                        m_TerrainSection.CallScoreScreen();
                        ScreenEffects.ShowEffects(SCREENEFFECTS.FLASH_DELAY);
                    }
                }
            }
            // Always returns false.
            return false;
        }

        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            // Disarming before anything else means repeated contacts in later steps do not replay
            // the sound or call FinishRope again.
            if (m_IsActivated)
            {
                m_IsActivated = false;
                m_PlayerTouched = true;             
                PauseScreen.SoundManager.StopAll();
                PauseScreen.SoundManager.Play("VA Victory");

                // trigger some animation here
                AllowAnimation(m_StopSequence, m_StopTiming, false);

                // In two-player mode, any geom other than player two's is sent to player one.
                if (m_Camera.IsTwoPlayer)
                {
                    if (geom2 == m_Camera.PlayerTwo.Geom)
                    {
                        m_Camera.PlayerTwo.FinishRope(m_Geom);
                    }
                    else
                    {
                        m_Camera.Player.FinishRope(m_Geom);
                    }
                }
                else
                {
                    m_Camera.Player.FinishRope(m_Geom);
                }
            }

            // Every contact is accepted by returning true, armed or not.
            return true;
        }
    }
}
