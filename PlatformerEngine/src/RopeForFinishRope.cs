/*
 * Places a rope piece in collision category Cat23. It starts with a MoveTemp offset of minus one
 * grid length in Y, and Trigger applies the opposite offset. Update keeps the world rectangle,
 * render position, physics body and visibility in step with m_WorldPosition and the camera, but it
 * never moves the rope itself.
 */
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;

namespace PlatformerEngine
{
    public class RopeForFinishRope : Obstacles
    {
        #region Declarations
        protected float m_Speed;
        protected bool m_IsDead;
        protected float m_DistanceTravelled;
        protected ShootingTraps m_Parent;
        protected bool m_IsActivated;
        protected bool m_Triggered;
        protected Vector2 m_OriginalPosition;
        protected Player m_Player;
        protected bool m_PlayerTouched;
        protected TerrainSection m_TerrainSection;
        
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

        /// <summary>
        /// Doesn't check m_Triggered, so each call applies another +Y offset. With grid lengths
        /// (16, 16), the constructor's (0, -16) is matched by one call's (0, 16).
        /// </summary>
        public override void Trigger()
        {
            m_Triggered = true;
            MoveTemp(new Vector2(0,m_GridLengths.Y));
        }

        public void SetSpeed(float inSpeed)
        {
            m_Speed = inSpeed;
        }

        #endregion
        /// <summary>
        /// Both constructors set the draw depth to 0.5 and apply the -Y grid-length offset that
        /// Trigger later matches. They differ only in whether a texture offset is passed to the
        /// base.
        /// </summary>
        public RopeForFinishRope(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Vector2 inTextureOffset, float inSpeed,  Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2,  ref Player inPlayer,TerrainSection inTerrainSection)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inTextureOffset, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat23;
            m_TerrainSection = inTerrainSection;
            m_Player = inPlayer;
            m_Speed = inSpeed;
            m_IsDead = false;
            m_DistanceTravelled = 0;
            m_OriginalPosition = inWPosition;
            m_OBM.DepthLevel = .5f;
            MoveTemp(new Vector2(0, -m_GridLengths.Y));

        }

        public RopeForFinishRope(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, float inSpeed, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, ref Player inPlayer,TerrainSection inTerrainSection)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_TerrainSection = inTerrainSection;
            m_Geom.CollisionCategories = CollisionCategory.Cat23;
            m_OriginalPosition = inWPosition;
            m_Player = inPlayer;
            m_Speed = inSpeed;
            
            m_OBM.DepthLevel = .5f;
            MoveTemp(new Vector2(0, -m_GridLengths.Y));

        }

        public override bool Update(GameTime gameTime)
        {
            // Recentres the rectangle on m_WorldPosition, the centre, before the camera visibility
            // test below. That way the test uses this frame's rectangle.
            m_WorldRectangle.X = (int)m_WorldPosition.X - (m_WorldRectangle.Width / 2);
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - (m_WorldRectangle.Height / 2);
            m_RenderPosition = m_WorldPosition - m_Camera.Offset;
            m_Body.Position = m_RenderPosition;
            m_OBM.Update(gameTime);
            #region Code To derender
            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);
            #endregion
            // Always returns false.
            return false;
        }

        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            // Always returns true.
            return true;
        }
    }
}
