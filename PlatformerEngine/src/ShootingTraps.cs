using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;

namespace PlatformerEngine
{
    /**
     * Class that serves as a trap that shoots projectiles towards
     * a fixed direction
     */ 
    public class ShootingTraps : DamageObstacle
    {

        //LIST OF PROJECTILE OBJECTS THIS TRAP CURRENTLY HAS
        protected List<Projectile> m_ProjectileList;

        protected Vector2 m_TexturePosition;
        protected Vector2 m_TexturePositionForProjectile;
        protected Vector2 m_ProjectileOrigins;

        /// <summary>
        /// Compared against m_CurrentTime, so this is in milliseconds of game time.
        /// </summary>
        protected float m_ProjectileReloadTime;
        protected float m_ProjectileSpeed;
        /// <summary>
        /// Milliseconds since the last reload; reset to zero each time the reload time is passed.
        /// </summary>
        protected double m_CurrentTime;
        /// <summary>
        /// Kept in step with the rotation by Rotate; it also sets which way new projectiles fly.
        /// </summary>
        protected DIRECTION m_CurrentDirection; //CURRENT DIRECTION OF THE TRAP, NOT THE PROJECTILE

        protected bool m_IsActivated = true;
        /// <summary>
        /// Starts true and is set back to true every frame; Trigger clears it, so a Trigger call
        /// during the frame stops that frame's shot.
        /// </summary>
        protected bool m_IsTriggered = true;


        //PARENT OBSTACLE MANAGER
        protected ObstaclesManager m_ObstacleManager;

        //PROJECTILE SEQUENCES
        protected Vector2[] m_ProjectileHitSequence;
        protected int[] m_ProjectileHitTiming;

        protected Vector2[] m_ProjectileSequence;
        protected int[] m_ProjectileTiming;

        //OTHER OBJECT INSTANCES
        protected Player m_Player;


        /**
		 * Constructor of the trap which shoots projectiles in the direction
         * same as that of the trap.
		 */
        public ShootingTraps(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
                         ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths,
                         Vector2 inGridSize, Vector2 inTexturePosition, Vector2[] inPSequence, int[] inPSequenceTiming,
                                                Vector2[] inPHSequence, int[] inPHSequenceTiming,
                         float inProjectileReloadTime, float inProjectileSpeed, DIRECTION inCurrentDirection, ObstaclesManager inOManager,
                         Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, ref Player inPlayer,
						 Vector2[] inSequence, int[] inSequenceTiming, Vector2 inVectorOffset)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inVectorOffset, inSpriteTextureP1, inSpriteTextureP2)
        {
            // Category 3 marks shooting traps for collision filtering.
            this.m_Geom.CollisionCategories = CollisionCategory.Cat3;
            m_ProjectileList = new List<Projectile>();
            
            m_TexturePosition = inTexturePosition;
            // The first hit-sequence frame serves as the projectile's texture, so inPHSequence
            // must hold at least one element or this throws.
            m_TexturePositionForProjectile = inPHSequence[0];

            m_ProjectileHitSequence = inPHSequence;
            m_ProjectileHitTiming = inPHSequenceTiming;
            m_ProjectileSequence = inPSequence;
            m_ProjectileTiming = inPSequenceTiming;
            

            // Projectiles spawn at the trap's world position; Move and MoveTo keep this in step.
            m_ProjectileOrigins = inWPosition;

            m_ProjectileReloadTime = inProjectileReloadTime;
            m_ProjectileSpeed = inProjectileSpeed;
            m_CurrentTime = 0;
            m_CurrentDirection = inCurrentDirection;

            m_ObstacleManager = inOManager;

            m_Player = inPlayer;

			m_Sequence = inSequence;
			m_SequenceTiming = inSequenceTiming;

            //from the initial direction, rotate the spin accordingly
            switch (m_CurrentDirection)
            {
                //projectile going up, rotate 90 degrees
                case DIRECTION.UP: m_OBM.SetRotate(90);
                    SetRotateObstacle(90);
                    break;
                //projectile going down, rotate 270 degrees
                case DIRECTION.DOWN: m_OBM.SetRotate(270);
                    SetRotateObstacle(270);
                    break;
                //projectile going left, rotate 0 degree
                case DIRECTION.LEFT: m_OBM.SetRotate(0);
                    SetRotateObstacle(0);
                    break;
                //projectile going right, rotate 180 degrees
                case DIRECTION.RIGHT: m_OBM.SetRotate(180);
                    SetRotateObstacle(180);
                    break;

                default:
                    break;
            }

        }

        /**
		 * Update of its own and also the projectiles that it is managing.
		 */
        public override bool Update(GameTime gameTime)
        {
            // Dead projectiles are removed before the update so the list is never changed while it
            // is being iterated below.
            ClearProjectileList();

            // The base updates the trap itself before its projectiles are advanced.
            base.Update(gameTime);

            HandleProjectileUpdates(gameTime);

            // The trap always reports false, whatever its projectiles do.
            return false;
        }

        /**
		 * Deletes the trap and the projectiles it is managing.
		 */
        public override void Delete()
        {
            // Projectiles are owned by the trap, so they are deleted along with it.
            foreach (Projectile a in m_ProjectileList)
                a.Delete();

            base.Delete();
        }

        //*************************************************************************//
        //****************RENDERING PART***********************//

        /**
		 * Draws the trap and also the projectiles it is managing.
		 */
        public override void Draw(GameTime gameTime, SpriteBatch inSpriteBatch)
        {
            base.Draw(gameTime, inSpriteBatch);
            foreach (Projectile p in m_ProjectileList)
                p.Draw(gameTime, inSpriteBatch);
        }
        //***********************************//

        //override rotate
        public override void Rotate(float inRotation)
        {
            // Rotation wraps into 0..270: adding 90 to 270 gives 360, which becomes 0, and -90
            // becomes 270.
            m_ObstacleData.Rotation = m_ObstacleData.Rotation + inRotation;
            if (m_ObstacleData.Rotation >= 360)
                m_ObstacleData.Rotation = 0;
            else if (m_ObstacleData.Rotation <= -90)
                m_ObstacleData.Rotation = 270;


            // Thresholds map each quarter turn to a direction: 270 is DOWN, 180 RIGHT, 90 UP, 0
            // LEFT.
            if (m_ObstacleData.Rotation >= 270)
            {
                m_CurrentDirection = DIRECTION.DOWN;
            }
            else if (m_ObstacleData.Rotation >= 180)
            {
                m_CurrentDirection = DIRECTION.RIGHT;
            }
            else if (m_ObstacleData.Rotation >= 90)
            {
                m_CurrentDirection = DIRECTION.UP;
            }
            else if (m_ObstacleData.Rotation >= 0)
            {
                m_CurrentDirection = DIRECTION.LEFT;
            }
            
            //from the initial direction, rotate the spin accordingly
            switch (m_CurrentDirection)
            {
                //projectile going up, rotate 90 degrees
                case DIRECTION.UP:
                    m_OBM.SetRotate(90);
                    SetRotateObstacle(90);
                    break;
                //projectile going down, rotate 270 degrees
                case DIRECTION.DOWN:
                    m_OBM.SetRotate(270);
                    SetRotateObstacle(270);
                    break;
                //projectile going left, rotate 0 degree
                case DIRECTION.LEFT:
                    m_OBM.SetRotate(0);
                    SetRotateObstacle(0);
                    break;
                //projectile going right, rotate 180 degrees
                case DIRECTION.RIGHT:
                    m_OBM.SetRotate(180);
                    SetRotateObstacle(180);
                    break;

                default:
                    break;
            }
        }

        /**
		 * Moves the trap the indicated distance with the direction indicated
         * by @param inHowMuchToMove.
		 */
        public override void Move(Vector2 inHowMuchToMove)
        {
            // inHowMuchToMove is in grid cells; for example (1, 0) with a 32x32 grid moves 32
            // pixels right.
            Vector2 temp = inHowMuchToMove * m_GridSize;

            //moving around the world position
            m_WorldPosition = m_WorldPosition + temp;

            //changes the bounding rectangle
            m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
            // The rectangle is centred on the world position.
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;

            //render position
            m_RenderPosition = m_WorldPosition;

            //origin
            m_Origin.X = m_WorldRectangle.Width / 2;
            m_Origin.Y = m_WorldRectangle.Height / 2;

            // Grid position is tracked in cells, not pixels, so the unscaled amount is added.
            m_ObstacleData.GridPosition = m_ObstacleData.GridPosition + inHowMuchToMove;

            m_OBM.MoveOrigin(temp);

            // Keeps new projectiles spawning from the trap's new location.
            m_ProjectileOrigins = m_WorldPosition;

            //***************************//
            Refresh();
            //***************************//
        }

        //obstacle tool to move the obstacle to a certain location
        public override void MoveTo(Vector2 inNewPoint, Vector2 inPosition)
        {
            base.MoveTo(inNewPoint, inPosition);
            m_ProjectileOrigins = m_WorldPosition;
        }

        //ANIMATION RENDERING, TIMER FOR PROJECTILES
        public void HandleProjectileUpdates(GameTime inGameTime)
        {
            //update the timer for the projectile animation
            m_CurrentTime = m_CurrentTime + inGameTime.ElapsedGameTime.TotalMilliseconds;

            //*******************************************************//
            //if ready to shoot another projectile, revert back to
            //ready shooting position
            if (m_CurrentTime > m_ProjectileReloadTime)
            {
                // The timer resets whether or not a shot is fired, so a blocked trap still waits a
                // full reload before its next chance.
                m_CurrentTime = 0;

                //shoot if triggered (meaning player has moved within the certain location)
                if (m_IsActivated && m_IsTriggered && m_GameMode == GameMode.PLAY)
                {
                    // Plays the firing animation once, without looping, along with the shot.
                    AllowAnimation(this.m_Sequence, this.m_SequenceTiming, false);
                    Shoot();
                }
            }
            //**********************************************//

            //update every projectile's behaviour
            foreach (Projectile p in m_ProjectileList)
                p.Update(inGameTime, m_ObstacleManager.GetGeomList());


            // Re-armed each frame; a Trigger call before the next reload is what blocks a shot.
            m_IsTriggered = true;
        }

        //shoot
        /*
         * @Callers HandleProjectileUpdates function
         * Adds a new projectile object into the m_ProjectileList to eventually be 
         * updated and render later on.
         */ 
        public void Shoot()
        {
            //adds the projectile to the object lists to be managed
            if (m_IsVisible)
            {
                // Projectiles use a fixed 32x16 rectangle and the trap's current direction and
                // sprite sheets.
                Projectile p = new Projectile(m_Game, ref m_Camera, m_ProjectileOrigins, new Rectangle(0, 0, 32, 16), ref m_PhysicsSimulator, new Point(1, 1),
                    m_GridSize, m_TexturePositionForProjectile,
                    m_ProjectileSpeed, m_CurrentDirection, this, m_SpriteSheetTextureP1, m_SpriteSheetTextureP2, ref m_Player, m_ProjectileSequence, m_ProjectileTiming,
                    m_ProjectileHitSequence, m_ProjectileHitTiming);
                    
                m_ProjectileList.Add(p);
            }
        }

        //clears the projectile list of any projectiles that are dead
        public void ClearProjectileList()
        {
            // Dead projectiles are collected first because removing from m_ProjectileList while
            // looping over it would skip entries.
            List<Projectile> deadProjectile = new List<Projectile>();

            for (int i = 0; i < m_ProjectileList.Count; i++)
            {
                if (m_ProjectileList[i].IsDead == true)
                    deadProjectile.Add(m_ProjectileList[i]);
            }

            foreach (Projectile p in deadProjectile)
            {
                p.Delete();
                m_ProjectileList.Remove(p);
            }
        }

        // for these guys, detect trigger, the trigger
        public override void Trigger()
        {
            // Suppresses the shot due this frame; HandleProjectileUpdates sets the flag back to
            // true.
            m_IsTriggered = false;
        }

        public override void Activate()
        {
            m_IsActivated = true;            
        }

        public override void Deactivate()
        {
            m_IsActivated = false;
        }

    }
}
