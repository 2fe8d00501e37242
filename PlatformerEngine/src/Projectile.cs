using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LevelLibrary;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;
using GameLibraries;

namespace PlatformerEngine
{
#if WINDOWS || XBOX
    public class Projectile : DamageObstacle
    {
        protected float m_Speed;
        protected bool m_IsDead;
        //the direction the projectile will travel to 
        protected DIRECTION m_CurrentDirection;
        //the distance travled for removing the projectile after a certain distance is reached
        protected float m_DistanceTravelled;
        //the spawner that the projectile came from
        protected ShootingTraps m_Parent;
        //the player object for damage infliction
        protected Player m_Player;
        #region PROTECTED ATTRIBUTES FOR SPRITESHEET
        //the animation sequence and timing of the projectile's hitting another object (bouncing back effect)
        protected Vector2[] m_ProjectileHitSequence;
        protected int[] m_ProjectileHitTiming;
        //the animation sequence and timing of the projectile
        protected Vector2[] m_ProjectileSequence;
        protected int[] m_ProjectileTiming;
        //a flag to determine if we are animating the hitting action of the projectile
        protected bool m_AnimatingDeath;
        #endregion
        //a reference to the geom of the object that creates the projectile
        protected Geom m_ParentGeom;

        public bool IsDead
        {
            get { return m_IsDead; }
        }

        public Projectile(Game inGame, ref Camera inCamera, Vector2 inWPosition, 
            Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, 
            Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, 
            Vector2 inTextureOffset, float inSpeed, DIRECTION inCurrentDirection, 
            ShootingTraps inParent, Texture2D inSpriteTextureP1,
            Texture2D inSpriteTextureP2, ref Player inPlayer, 
            Vector2[] inPSequence, int[] inPSequenceTiming,
            Vector2[] inPHSequence, int[] inPHSequenceTiming) :
            base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator,
                inGridLengths, inGridSize, inTexturePosition, inTextureOffset, inSpriteTextureP1,
                inSpriteTextureP2)
        {
            //set up collision categories for this geom
            //we do not want to collide with things that are categorised: invisible for now
            //we want to collide onyl with them once
            m_Geom.CollisionCategories = CollisionCategory.Cat4;
            m_Geom.CollisionGroup = 2;
            m_Geom.CollisionResponseEnabled = false;

            m_Speed = inSpeed;
            m_IsDead = false;
            m_DistanceTravelled = 0.0f;
            m_CurrentDirection = inCurrentDirection;
            m_Parent = inParent;

            m_Player = inPlayer;

            m_ProjectileHitSequence = inPHSequence;
            m_ProjectileHitTiming = inPHSequenceTiming;

            m_ProjectileSequence = inPSequence;
            m_ProjectileTiming = inPSequenceTiming;

            //rotate the sprite accordinly to fit the directions to travel to
            switch (m_CurrentDirection)
            {
                case DIRECTION.UP:
                    m_OBM.SetRotate(90.0f);
                    break;
                case DIRECTION.DOWN:
                    m_OBM.SetRotate(-90.0f);
                    break;
                case DIRECTION.LEFT:
                    m_OBM.SetRotate(0.0f);
                    break;
                case DIRECTION.RIGHT:
                    m_OBM.SetRotate(180.0f);
                    break;
            }
        }

        public Projectile(Game inGame, ref Camera inCamera, Vector2 inWPosition,
            Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition,
            float inSpeed, DIRECTION inCurrentDirection, ShootingTraps inParent, 
            Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, ref Player inPlayer, 
            Vector2[] inPSequence, int[] inPSequenceTiming, Vector2[] inPHSequence, int[] inPHSequenceTiming) :
            base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator,
                inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1,
                inSpriteTextureP2)
        {
            //set up collision categories for this geom
            //we do not want to collide with things that are categorised: invisible for now
            //we want to collide onyl with them once
            m_Geom.CollisionCategories = CollisionCategory.Cat4;
            m_Geom.CollisionGroup = 2;
            m_Geom.CollisionResponseEnabled = false;

            m_Speed = inSpeed;
            //the direction of the projectile to travel towards
            m_CurrentDirection = inCurrentDirection;
            m_Parent = inParent;
            m_Player = inPlayer;

            //store the animation information for getting hit
            m_ProjectileHitSequence = inPHSequence;
            m_ProjectileHitTiming = inPHSequenceTiming;
            //store the animation information for the projectile
            m_ProjectileSequence = inPSequence;
            m_ProjectileTiming = inPSequenceTiming;

            //start to animate the spritesheet of the projectile
            AllowAnimation(m_ProjectileSequence,
                m_ProjectileTiming, false);
            //rotate the projectile according to the direction it needs to travel towards
            switch (m_CurrentDirection)
            {
                case DIRECTION.UP:
                    m_OBM.SetRotate(90.0f);
                    SetRotateObstacle(90.0f);
                    break;
                case DIRECTION.DOWN:
                    m_OBM.SetRotate(-90.0f);
                    SetRotateObstacle(-90.0f);
                    break;
                case DIRECTION.LEFT:
                    m_OBM.SetRotate(0.0f);
                    SetRotateObstacle(0.0f);
                    break;
                case DIRECTION.RIGHT:
                    m_OBM.SetRotate(180.0f);
                    SetRotateObstacle(180.0f);
                    break;
            }
        }

        public void Update(GameTime gameTime, List<Geom> inGeoms)
        {
            //update the animation index to the correct position
            m_OBM.Update(gameTime);
            //code fro projectile travel
            if (!m_AnimatingDeath)
            {
                switch (m_CurrentDirection)
                {
                    case DIRECTION.UP:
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
            //update the world rectangle
            m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;
            //update the render position
            m_RenderPosition = m_WorldPosition - m_Camera.Offset;
            //update the body position
            m_Body.Position = m_RenderPosition;
            //update the flag for determining whether the object to be rendered
            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);
            //check the projectile against the other geoms
            if (m_WorldPosition.X <= 0 || m_WorldPosition.X >= 1280 ||
                m_WorldPosition.Y >= 0 || m_WorldPosition.Y >= 720)
            {
                if (!m_AnimatingDeath)
                {
                    foreach (Geom g in inGeoms)
                    {
                        //check with collision detection, terrain collision and hitting off the
                        //spawner itself
                        if (m_Geom.Collide(g) && g != m_Parent.GetGeom() &&
                            g.CollisionCategories != CollisionCategory.Cat6 &&
                            g.CollisionCategories != CollisionCategory.Cat7 &&
                            g.CollisionCategories != CollisionCategory.Cat9 &&
                            g.CollisionCategories != CollisionCategory.Cat11 &&
                            !m_AnimatingDeath)
                        {
                            m_AnimatingDeath = true;
                            AllowAnimation(m_ProjectileHitSequence,
                                m_ProjectileHitTiming, false);
                        }
                    }
                }
            }
            if (m_AnimatingDeath)
                if (IsAnimationFinished)
                    m_IsDead = true;
        }

        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            if (!m_AnimatingDeath)
            {
                if (geom2 == m_Player.Geom || (m_Camera.IsTwoPlayer && geom2 == m_Camera.PlayerTwo.Geom))
                {
                    m_AnimatingDeath = true;
                }
                if (m_Camera.IsTwoPlayer)
                {
                    if (geom2 == m_Player.Geom)
                    {
                        m_Player.Health -= 1;
                        AllowAnimation(m_ProjectileHitSequence, m_ProjectileHitTiming, false);
                    }
                    else if (geom2 == m_Camera.PlayerTwo.Geom)
                    {
                        m_Camera.PlayerTwo.Health -= 1;
                        AllowAnimation(m_ProjectileHitSequence, m_ProjectileHitTiming, false);
                    }
                }
                else
                    if (geom2 == m_Player.Geom)
                    {
                        m_Player.Health -= 1;
                        AllowAnimation(m_ProjectileHitSequence, m_ProjectileHitTiming, false);
                    }
            }
            return true;
        }
    }
#endif
}
