#region Using Directives

using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;

#endregion

namespace PlatformerEngine
{
	#region Rising Lava
	/// <summary>
	/// Rising Lava obstacle. Restarts the phase when a Player falls into it.
	/// </summary>
    public class RisingLava : Obstacles
    {
        #region Fields

		/// <summary>
		/// Speed the Lava rises up
		/// </summary>
        protected float m_Speed;
		/// <summary>
		/// Flag for whether Lava is dead or not
		/// </summary>
		protected bool m_IsDead;
		/// <summary>
		/// Distance traveled by Lava
		/// </summary>
		protected float m_DistanceTravelled;
		/// <summary>
		/// Reference to our parent that spawned us
		/// </summary>
		protected ShootingTraps m_Parent;
		/// <summary>
		/// Flag for whether Lava is activated or not
		/// </summary>
		protected bool m_IsActivated;
		/// <summary>
		/// Flag for whether Lava is triggered to rise up or not
		/// </summary>
		protected bool m_Triggered;
		/// <summary>
		/// Lava's starting position
		/// </summary>
		protected Vector2 m_OriginalPosition;
		/// <summary>
		/// Reference to the TerrainSection that we belonged to
		/// </summary>
		protected TerrainSection m_TerrainSection;
		/// <summary>
		/// Flag for whether we need to move to our start position or not
		/// </summary>
		protected bool m_MoveToStart;
		/// <summary>
		/// Offset for when we need to move to our start position
		/// </summary>
		protected float m_StartMovementOffset;
		/// <summary>
		/// Flag for whether we are waiting for a delay to rise up or not
		/// </summary>
		protected bool m_Delaying;
		/// <summary>
		/// Flag for whether we are renderable or not
		/// </summary>
		protected bool m_CanShow;
		/// <summary>
		/// Current delay time
		/// </summary>
		protected double m_CurrentDelayTime;

        #endregion

        #region Properties

        /// <summary>
        /// Flag for are we dead or not
        /// </summary>
        public Boolean IsDead
        {
            get { return m_IsDead; }
        }

        #endregion

        #region Methods

		/// <summary>
		/// Marks the Lava as activated
		/// </summary>
        public override void Activate()
        {
            m_IsActivated = true;
        }

		/// <summary>
		/// Marks the Lava as deactivated
		/// </summary>
        public override void Deactivate()
        {
            m_IsActivated = false;
        }

		/// <summary>
		/// Places the lava 64 units below its start so that Update can slide it up into view. While
		/// m_MoveToStart is set, Update raises it 0.06 units per millisecond. At about 16.7 ms per
		/// frame that is 1 unit per frame, or roughly 1.07 s for the 64 units.
		/// </summary>
		public void TriggerStart()
		{
			
			m_WorldPosition = m_OriginalPosition + new Vector2(0, 64);
			m_OBM.SetPosition(m_WorldPosition);
			m_MoveToStart = true;
			m_CanShow = true;

		}

		/// <summary>
		/// Freezes the lava where it is. Unlike ResetLava, it leaves the position and visibility
		/// unchanged.
		/// </summary>
		public void Stop()
		{
			m_Triggered = false;
			m_MoveToStart = false;
		}

		/// <summary>
		/// Arms the rise. Resetting the delay makes every trigger wait the full delay before
		/// moving, even when triggered again mid-delay.
		/// </summary>
		public override void Trigger()
		{
			m_Triggered = true;
			m_Delaying = true;
			m_CurrentDelayTime = 0;
		}

		public void SetSpeed(float inSpeed)
		{
			m_Speed = inSpeed;
		}

        /// <summary>
        /// Both constructors put the geometry in Cat16 and draw at depth 0.5. This one also takes a
        /// texture offset.
        /// </summary>
        public RisingLava(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
		  ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition,
		  Vector2 inTextureOffset, float inSpeed, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, 
		  TerrainSection inTerrainSection) :
            base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition,
            inTextureOffset, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat16;
            m_Speed = inSpeed;
            m_IsDead = false;
            m_DistanceTravelled = 0;
            m_OriginalPosition = inWPosition;
			m_OBM.DepthLevel = 0.5f;
			m_TerrainSection = inTerrainSection;
        }

		public RisingLava(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
		  ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition,
		   float inSpeed, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, 
		  TerrainSection inTerrainSection) :
			base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition,
			inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat16;
            m_OriginalPosition = inWPosition;
            m_Speed = inSpeed;
			m_OBM.DepthLevel = 0.5f;
			m_TerrainSection = inTerrainSection;
        }

		/// <summary>
		/// Nothing is drawn until TriggerStart has set m_CanShow.
		/// </summary>
		public override void Draw(GameTime gameTime, SpriteBatch inSpriteBatch)
		{
			if (m_CanShow)
			{
				base.Draw(gameTime, inSpriteBatch);
			}
		}

		/// <summary>
		/// Snaps back to the start position and disarms the rise and the slide-in. Visibility is
		/// left as it is.
		/// </summary>
		public void ResetLava()
		{
			m_WorldPosition = m_OriginalPosition;
			m_OBM.SetPosition(m_WorldPosition);
			m_Triggered = false;
			m_MoveToStart = false;
		}

        public override bool Update(GameTime gameTime)
        {

   		    if (m_MoveToStart)
		    {
			    // The slide-in ends by snapping to the exact start position, which drops any
			    // overshoot from the last frame's step.
			    if (m_StartMovementOffset >= 64)
			    {
				    m_MoveToStart = false;
				    m_WorldPosition = m_OriginalPosition;
				    m_OBM.SetPosition(m_WorldPosition);
			    }
			    else
			    {
				    m_StartMovementOffset += 0.06f * (float)gameTime.ElapsedGameTime.TotalMilliseconds;
				    // The world position and the OBM are moved by the same amount so the sprite
				    // and the logical position stay together.
				    m_WorldPosition.Y -= (0.06f * (float)gameTime.ElapsedGameTime.TotalMilliseconds);
				    m_OBM.MoveY(-0.06f * (float)gameTime.ElapsedGameTime.TotalMilliseconds);
			    }
		    }

			if (m_Triggered)
			{
				if (m_Delaying)
				{
					m_CurrentDelayTime += gameTime.ElapsedGameTime.TotalMilliseconds;
		
					// The lava holds for 12000 ms (12 s) after Trigger before it starts rising.
					if (m_CurrentDelayTime >= 12000)
					{
						m_CurrentDelayTime = 0;
						m_Delaying = false;
					}
				}


				else
				{
					// Speed is in units per millisecond, so the rise is frame-rate independent.
					// For example, a speed of 0.05 over a 16 ms frame moves it up 0.8 units.
					m_WorldPosition.Y -= (m_Speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds);
					m_OBM.MoveY(-m_Speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds);
				}
			}

          
            //update object screen rectangle
            m_WorldRectangle.X = (int)m_WorldPosition.X - (m_WorldRectangle.Width / 2);
            // The world rectangle is centred on the world position. A 64-wide rectangle at X = 100
            // gets X = 68.
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - (m_WorldRectangle.Height / 2);

            // The body follows the camera-relative position, so it must be set after the camera
            // offset is applied this frame.
            m_RenderPosition = m_WorldPosition - m_Camera.Offset;

            //update body
            m_Body.Position = m_RenderPosition;

            m_OBM.Update(gameTime);

            //update m_bIsveisble
            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);

            return false;

        }

        /// <summary>
        /// Touching the lava only matters once it has been triggered, and only a living player
        /// restarts the phase. Either player does the same thing.
        /// </summary>
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
			if (m_Triggered)
			{
				if (geom2 == m_Camera.Player.Geom && !m_Camera.Player.PlayerIsDead)
				{
					m_TerrainSection.RestartPhase2(false);
						   
				}
				else if (geom2 == m_Camera.PlayerTwo.Geom && !m_Camera.PlayerTwo.PlayerIsDead)
				{
					m_TerrainSection.RestartPhase2(false);
				}
			}

			// Returning true lets Farseer go on with the contact.
			return true;
        }


		#endregion


	}
	#endregion

}
