/*
 * Implements a trap block that waits until a player is inside a window past it, counts down a
 * delay, plays a warm-up animation, then slides in a fixed direction until it touches another
 * geometry, plays a final animation and deletes itself. Update drives this as a one-way chain of
 * flags: m_Triggered, recomputed each frame, feeds m_CurrentDecayTime, which sets
 * m_IsShakingStarted; the finished warm-up sets m_Decayed; a contact sets m_IsAnimatingDeath; and
 * the end of that animation sets m_IsDead. Activate must be called before any triggering can
 * happen. OnCollision from the physics simulator and the geometry scan in Update both lead to the
 * final animation, and OnCollision also takes one health point from a player it hits.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;

namespace PlatformerEngine
{
    /**
     * Class that represents a falling obstacle which will kill the player when
     * falls upon.
     * This only falls in these directions: up, down, left, right
     */ 
    class FallingObstacles : DamageObstacle
    {

        

        /// <summary>
        /// Movement per elapsed millisecond; with 0.5 and a 16 ms frame the block moves 8 units
        /// that frame.
        /// </summary>
        protected float m_Speed;

        protected bool m_IsDead;

        protected DIRECTION m_CurrentDirection;

        protected float m_DistanceTravelled;

        protected ShootingTraps m_Parent;

        /// <summary>
        /// Starts false, so a new block ignores players until Activate is called.
        /// </summary>
        protected bool m_IsActivated = false;

        /// <summary>
        /// Milliseconds accumulated only on frames where a player is in the trigger window; leaving
        /// the window pauses the count rather than resetting it.
        /// </summary>
        protected float m_CurrentDecayTime;

        /// <summary>
        /// Delay in milliseconds before the warm-up animation; both constructors overwrite this
        /// default with inMaxDecayTime.
        /// </summary>
        protected float m_MaxDecayTime = 1000f;

        /// <summary>
        /// Half-width of the horizontal trigger window, and also the minimum distance a player must
        /// be past the block's centre on the Y axis.
        /// </summary>
        protected float m_CheckingOffset = 64f;

        /// <summary>
        /// Set once the warm-up animation finishes; from then on the block moves every frame until
        /// its final animation starts.
        /// </summary>
        protected bool m_Decayed;
        /// <summary>
        /// Cleared at the end of every Update, so it only records whether a player was in the
        /// window during the current frame.
        /// </summary>
        protected bool m_Triggered;

        protected Player m_Player;

        ////////////////////////////////////
        // Animation stuff
        ////////////////////////////////////

        private Vector2[] m_ShakingSequence;
        /// <summary>
        /// Frame timings paired with m_ShakingSequence, which is the sequence played after a
        /// contact.
        /// </summary>
        private int[] m_ShakingSequenceTiming;

        /// <summary>
        /// Sequence played once the delay runs out; its end is what releases the block to move.
        /// </summary>
        private Vector2[] m_Sequence;
        private int[] m_SequenceTiming;

        /// <summary>
        /// While set, movement, the geometry scan and OnCollision's damage all stop, leaving only
        /// the wait for the animation to end.
        /// </summary>
        public bool m_IsAnimatingDeath = false;
        public bool m_IsShakingStarted = false;



        /// <summary>
        /// Becomes true only after the final animation ends and Delete has run; Update returns
        /// immediately from then on.
        /// </summary>
        public bool IsDead
        {
            get { return m_IsDead; }
        }

        //activate the object
        public override void Activate()
        {
            m_IsActivated = true;            
        }

        //deactivate the object
        public override void Deactivate()
        {
            m_IsActivated = false;
        }

        /**
         * Constructor with a texture offset, indicating the origins, which direction it is falling,
         * its speed and the delay before it falls.
         */
        public FallingObstacles(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
                         ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths,
                         Vector2 inGridSize, Vector2 inTexturePosition, Vector2 inTextureOffset, float inSpeed, DIRECTION inCurrentDirection,
                         Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, ref Player inPlayer, Vector2[] inSequence, int[] inSequenceTiming,
                         Vector2[] inSSequence, int[] insSequenceTiming, float inMaxDecayTime)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inTextureOffset, inSpriteTextureP1, inSpriteTextureP2)
        {
            // Both constructors assign collision category 16 to the geometry the base has already
            // built.
            this.m_Geom.CollisionCategories = CollisionCategory.Cat16;

            m_Player = inPlayer;
            
            m_Speed = inSpeed;
            m_IsDead = false;
            m_DistanceTravelled = 0;
            m_CurrentDirection = inCurrentDirection;
            
            m_MaxDecayTime = inMaxDecayTime;

            m_Sequence = inSequence;
            m_SequenceTiming = inSequenceTiming;
            m_ShakingSequence = inSSequence;
            m_ShakingSequenceTiming = insSequenceTiming;


            //***************************************************************//            
            //texturing the box so that initial direction is facing the correct way            
            switch (m_CurrentDirection)
            {
                //going up, rotate 180 degrees
                case DIRECTION.UP:
                    // Rotates the sprite so it faces the travel direction, with DOWN as the
                    // unrotated 0 degrees; any other direction value leaves it unrotated.
                    m_OBM.SetRotate(180);
                    break;
                //going down, rotate 0 degree
                case DIRECTION.DOWN:
                    m_OBM.SetRotate(0);
                    break;
                //going left, rotate 90 degrees
                case DIRECTION.LEFT:
                    m_OBM.SetRotate(90);
                    break;
                //going right, rotate -90 degrees
                case DIRECTION.RIGHT:
                    m_OBM.SetRotate(-90);
                    break;

                default:
                    break;
            }
            //**************************************************************//



            

        }
 
        /**
         * Constructor for obstaclemanager to create this trap object
         */
        public FallingObstacles(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
                         ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths,
                         Vector2 inGridSize, Vector2 inTexturePosition, float inSpeed, DIRECTION inCurrentDirection,
                         Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, ref Player inPlayer
			             , Vector2[] inSequence, int[] inSequenceTiming, Vector2[] inSSequence, int[] insSequenceTiming,
                         float inMaxDecayTime)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            // Same setup as the constructor above but without a texture offset; m_IsDead and
            // m_DistanceTravelled keep their default values of false and 0.
            this.m_Geom.CollisionCategories = CollisionCategory.Cat16;

            m_Speed = inSpeed;
            m_CurrentDirection = inCurrentDirection;
            m_Player = inPlayer;

            m_Sequence = inSequence;
            m_MaxDecayTime = inMaxDecayTime;
            m_SequenceTiming = inSequenceTiming;
            m_ShakingSequence = inSSequence;
            m_ShakingSequenceTiming = insSequenceTiming;

            //***************************************************************//            
            //texturing the box so that initial direction is facing the correct way
            switch (m_CurrentDirection)
            {
                //going up, rotate 180 degrees
                case DIRECTION.UP:
                    m_OBM.SetRotate(180);
                    // This constructor also passes each angle to SetRotateObstacle, in addition to
                    // m_OBM.
                    SetRotateObstacle(180);
                    
                    break;
                //going down, rotate 0 degree
                case DIRECTION.DOWN:
                    m_OBM.SetRotate(0);
                    SetRotateObstacle(0);
                    break;
                //going left, rotate 90 degrees
                case DIRECTION.LEFT:
                    m_OBM.SetRotate(90);
                    SetRotateObstacle(90);
                    break;
                //going right, rotate -90 degrees
                case DIRECTION.RIGHT:
                    m_OBM.SetRotate(-90);
                    SetRotateObstacle(-90);
                    break;

                default:
                    break;
            }
        }

        /**
         * Update of the falling obstacle. When traps are activated, player is close to
         * trap, the box will start to move. When boxes are dead, initiate the clean up
         */
        public override void Update(GameTime gameTime, List<Geom> inGeoms)
        {
            // A dead block has already been deleted, so none of the logic below may run again.
            if (m_IsDead == true)
                return;

            //when ACTIVATED
            if (m_IsActivated)
            {
                //checking the players position and passes the trigger thing 
                //for the box object

                if (m_Decayed != true)
                {
                    //if it is two player mode
                    if (m_Camera.IsTwoPlayer)
                    {
                        //either one player...
                        if (m_Player.WorldPosition.X >= m_WorldPosition.X - m_CheckingOffset &&
                                m_Player.WorldPosition.X <= m_WorldPosition.X + m_CheckingOffset &&
                                m_Player.WorldPosition.Y >= m_WorldPosition.Y + m_CheckingOffset)
                            m_Triggered = true;
                        else if (m_Camera.PlayerTwo.WorldPosition.X >= m_WorldPosition.X - m_CheckingOffset &&
                                m_Camera.PlayerTwo.WorldPosition.X <= m_WorldPosition.X + m_CheckingOffset &&
                                m_Camera.PlayerTwo.WorldPosition.Y >= m_WorldPosition.Y + m_CheckingOffset)
                            m_Triggered = true;
                    }
                    //one player mode, check player
                    else
                    {
                        // Same window as the two-player branch: a player within 64 units
                        // horizontally of the centre and at least 64 units further along Y; with
                        // the block at (100, 200), a player at (130, 280) triggers it because 36 ≤
                        // 130 ≤ 164 and 280 ≥ 264.
                        if (m_Player.WorldPosition.X >= m_WorldPosition.X - m_CheckingOffset &&
                                m_Player.WorldPosition.X <= m_WorldPosition.X + m_CheckingOffset &&
                                m_Player.WorldPosition.Y >= m_WorldPosition.Y + m_CheckingOffset)
                            m_Triggered = true;
                    }
                    
                }

                
                //decay time before the boxes start falling.
                if (m_Triggered == true && m_Decayed != true)
                {
                    if (m_IsShakingStarted != true)
                    {
                        // Time accrues only on triggered frames; with a 1000 ms delay and 16 ms
                        // frames a player must be in the window for about 63 frames in total.
                        m_CurrentDecayTime += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                        if (m_CurrentDecayTime >= m_MaxDecayTime)
                        {
                            // Setting this stops further accumulation, so the delay fires only
                            // once.
                            m_IsShakingStarted = true;
                        // start the animation
                            AllowAnimation(m_Sequence, m_SequenceTiming, false);

                        }

                    }
                }

                // when the shaking is done, start moving
                if (m_IsShakingStarted == true && m_Decayed != true)
                {
                    // When the warm-up sequence ends the block is released: m_Decayed stops any
                    // further triggering, AnimationIndex goes back to the first frame, and the
                    // falling sound plays.
                    if (IsAnimationFinished)
                    {
                        m_IsShakingStarted = false;
                        m_Decayed = true;
                        AnimationIndex = 0;
                        PauseScreen.SoundManager.Play("BG fall");
                    }

                }
            }

            //after the decay, start moving the object until collision happen
            //************************************//
            if (m_Decayed == true  && m_IsAnimatingDeath != true)
            {
                // World position and m_OBM shift by the same amount so the logical position and
                // the drawn sprite stay together; this block does not check m_IsActivated, so a
                // released block keeps moving after Deactivate.
                switch (m_CurrentDirection)
                {
                    case DIRECTION.UP:
                        m_WorldPosition.Y -= m_Speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                        m_OBM.MoveY( -m_Speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds);
                        break;
                    case DIRECTION.DOWN:
                        m_WorldPosition.Y += m_Speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                        m_OBM.MoveY( m_Speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds);
                        break;
                    case DIRECTION.LEFT:
                        m_WorldPosition.X -= m_Speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                        m_OBM.MoveX( -m_Speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds);
                        break;
                    case DIRECTION.RIGHT:
                        m_WorldPosition.X += m_Speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                        m_OBM.MoveX( m_Speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds);
                        break;

                    default:
                        break;
                }
            }
            //*********************************//
            //update the rendering
            //update the position
            m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
            // The world rectangle is re-centred on m_WorldPosition every frame; a 64-wide block at
            // X 100 gets a left edge of 68.
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;

            m_RenderPosition = m_WorldPosition - m_Camera.Offset;

            // The body is placed at the camera-relative position, recomputed every frame, so it
            // follows camera scrolling as well as the block's own movement.
            m_Body.Position = m_RenderPosition;
            

            m_OBM.Update(gameTime);

            // Visibility is recomputed from the updated world rectangle each frame.
            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);

            //checking the collisions manually with obstacle manager handling global posistions 
            if (m_Decayed == true && m_IsAnimatingDeath != true && m_IsActivated == true)
            {
                // Scans every geometry supplied by the caller, skipping this block's own, and
                // starts the final animation on an overlap; this runs only while the block is
                // moving and activated.
                foreach (Geom g in inGeoms)
                {
                    if (m_Geom != g && m_Geom.Collide(g) && m_IsDead != true)
                    {
                        m_IsAnimatingDeath = true;
                        AllowAnimation(m_ShakingSequence, m_ShakingSequenceTiming, false);

                    }
                }
            }


            // When the final animation ends the block deletes itself and is marked dead, which
            // makes every later Update return at the top.
            if (m_Decayed == true && m_IsAnimatingDeath == true)
            {
                if (IsAnimationFinished == true)
                {
                    // perform a cleanup.
                    this.Delete();
                    m_IsDead = true;
                }
            }
            // Reset so the next frame must detect a player again before the decay timer advances.
            m_Triggered = false;
            
        }

        //collisions handle
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            // Contacts count only while the block is activated, moving and not yet in its final
            // animation; any other contact is ignored.
            if (m_IsActivated == true && m_Decayed == true && m_IsAnimatingDeath != true)
            {
                // In two-player mode either player's geometry loses one health point; in
                // single-player mode the geometry is compared with the camera's player and
                // m_Player loses the point.
                if (m_Camera.IsTwoPlayer)
                {
                    if (geom2 == m_Player.Geom)
                        m_Player.Health -= 1;
                    else if (geom2 == m_Camera.PlayerTwo.Geom)
                        m_Camera.PlayerTwo.Health -= 1;

                }
                else
                {
                    if (geom2 == m_Camera.Player.Geom)
                        m_Player.Health -= 1;
                }
                // Any qualifying contact, player or not, starts the final animation, which also
                // halts movement and the geometry scan.
                m_IsAnimatingDeath = true;
                AllowAnimation(m_ShakingSequence, m_ShakingSequenceTiming, false);
                

            }
            // Returns true in every case, so the simulator keeps the contact.
            return true;
        }
    }
}
