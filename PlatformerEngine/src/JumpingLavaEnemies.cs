/*
 * Drives a lava enemy that waits, leaps straight up and falls back to its starting height, over
 * and over, while it is activated. Update moves it through the ENEMYJUMPSTATE states IDLE, JUMPED
 * and FALLING. Each step changes a vertical offset above m_OriginalPos, swaps animation sequences
 * when the state changes and pushes the new position to m_OBM. After the state logic, each Update
 * call rebuilds the world rectangle, render position, body position and visibility from
 * m_WorldPosition, whether the enemy is activated or not. Move, MoveTo and Resize reset
 * m_OriginalPos so the jump baseline follows the enemy when it is repositioned. OnCollision takes
 * health from the player whose geom it touches.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;

namespace PlatformerEngine
{
    class LevelEditor
    {
        public LevelEditor()
        {
        }
    }

    class JumpingLavaEnemies : Obstacles
    {
        protected GATESTATES m_CurrentObstacleState;
        protected ENEMYJUMPSTATE m_CurrentJumpState;
        protected bool m_IsActivated;
        ///<variables want to set from the outside via parameters or accessor>>
        protected float m_Speed = 7.0f;
        /// <summary>
        /// Added to m_CurrentSpeed once per millisecond of frame time, so speed is in world units
        /// per millisecond and this pulls it down a little more each millisecond.
        /// </summary>
        protected float m_GravityForce = -0.004f;
        protected bool m_Triggered = true;
        /// <summary>
        /// Height above m_OriginalPos; only Y is used, and a positive value gives a world Y smaller
        /// than the baseline because the position is computed as baseline minus offset.
        /// </summary>
        protected Vector2 m_CurrentOffset = Vector2.Zero;
        /// <summary>
        /// Resting position that each jump starts from and lands back on; the constructor and every
        /// repositioning method set it.
        /// </summary>
        protected Vector2 m_OriginalPos;
        protected DIRECTION m_CurrentDirection;
        protected int m_MaxYJump = 96;
        protected bool m_IsNormalEnemy = true;
        protected Vector2[] m_FallSequence;
        protected Vector2[] m_JumpSequence;
        protected int[] m_FallSequenceTiming;
        protected Vector2[] m_TurnSequence;
        protected int[] m_TurnSequenceTiming;
        protected int[] m_JumpSequenceTiming;
        /// <summary>
        /// Milliseconds spent in IDLE since the last jump, compared against m_MaxIdleTime.
        /// </summary>
        protected double m_CurrentTime;
        protected int m_MaxIdleTime;
        /// <summary>
        /// Vertical speed in world units per millisecond; positive while rising, zero at the apex,
        /// negative while falling.
        /// </summary>
        protected float m_CurrentSpeed;
        /// <summary>
        /// True from the apex until the turn animation reports finished, so the fall animation only
        /// starts after the turn has played.
        /// </summary>
        protected bool m_IsTurning;
        public JumpingLavaEnemies(Game inGame,
                                             ref Camera inCamera,
                                             Vector2 inWPosition, 
                                             Rectangle inWRectangle, 
                                             ref PhysicsSimulator inPhysicsSimulator,
                                             Point inGridLengths, 
                                             Vector2 inGridSize, 
                                             Vector2 inTexturePosition, 
                                             Texture2D inSpriteTextureP1, 
                                             Texture2D inSpriteTextureP2,
                                             float inSpeed,
                                             Vector2[] inAnimationSequence,
                                             int[] inAnimationTiming,
                                             Vector2[] inJAnimationSequence,
                                             int[] inJAnimationTiming,
                                             Vector2[] inFAnimationSequence,
                                             int[] inFAnimationTiming,
                                             Vector2[] inTAnimationSequence,
                                             int[] inTAnimationTiming,
                                             int inMaxIdleTime)
            : base(inGame, 
                      ref inCamera, 
                      inWPosition, 
                      inWRectangle, 
                      ref inPhysicsSimulator, 
                      inGridLengths, 
                      inGridSize, 
                      inTexturePosition, 
                      inSpriteTextureP1, 
                      inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat24;
            m_Speed = inSpeed;
            m_CurrentSpeed = m_Speed;
            m_OriginalPos = inWPosition;
            m_Sequence = inAnimationSequence;
            m_SequenceTiming =inAnimationTiming;
            m_FallSequence = inFAnimationSequence;
            m_FallSequenceTiming = inFAnimationTiming;
            m_JumpSequence = inJAnimationSequence;
            m_JumpSequenceTiming = inJAnimationTiming;
            // The idle sequence starts at once and loops, so the enemy animates before its first
            // jump.
            AllowAnimation(m_Sequence, m_SequenceTiming, true);
            m_TurnSequence = inTAnimationSequence;
            m_TurnSequenceTiming = inTAnimationTiming;
            m_MaxIdleTime = inMaxIdleTime;
        }

        public override void Trigger()
        {
            m_Triggered = true;
        }

        public override void Activate()
        {
            // The state machine in Update runs only after this; the flag is a bool field that
            // starts false, so a new enemy stays put until Activate is called.
            m_IsActivated = true;
        }

        public override void Deactivate()
        {
            m_IsActivated = false;
        }

        public override void Resize(Vector2 inGridCount, Rectangle inRectangle)
        { 
            base.Resize(inGridCount, inRectangle);
            // The baseline is read again after the base resize, so later landings return to the
            // position the resize leaves.
            m_OriginalPos = m_WorldPosition;
        }

        public override void Move(Vector2 inHowMuchToMove)
        {
            // Input is in grid cells of 32 world units each, so (1, -2) becomes an offset of (32,
            // -64).
            Vector2 offsetToMove = inHowMuchToMove * new Vector2(32, 32);
            m_WorldPosition += offsetToMove;
            // The rectangle is centred on the position: a 32-wide rectangle at X 100 gets a left
            // edge of 84.
            m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;
            // This is the raw world position; the next Update replaces it with the camera-relative
            // one.
            m_RenderPosition = m_WorldPosition;
            m_Origin.X = m_WorldRectangle.Width / 2;
            m_Origin.Y = m_WorldRectangle.Height / 2;
            m_ObstacleData.GridPosition += inHowMuchToMove;

            m_OBM.MoveOrigin(offsetToMove);
            Refresh();

            // Taken after the move so the next jump lands at the new spot.
            m_OriginalPos = m_WorldPosition;
        }


        public override void MoveTo(Vector2 inNewPoint, Vector2 inPosition)
        {
            base.MoveTo(inNewPoint, inPosition);
            m_OriginalPos = m_WorldPosition;
        }

        public override void Update(GameTime gameTime, List<Geom> inGeoms)
        {
            //enemy logic
            if (m_IsActivated)
            {
                switch (m_CurrentJumpState)
                {
                    case ENEMYJUMPSTATE.IDLE:
                        // Idle time adds up frame by frame; once it reaches m_MaxIdleTime the jump
                        // starts and the counter restarts at zero, dropping any overshoot. A limit
                        // of zero or less jumps on the first activated frame.
                        m_CurrentTime +=gameTime.ElapsedGameTime.TotalMilliseconds;
                        if (m_CurrentTime >= m_MaxIdleTime)
                        {
                            //change state to jumped
                            m_CurrentTime=0.0f;
                            m_CurrentJumpState = ENEMYJUMPSTATE.JUMPED;
                            AllowAnimation(m_JumpSequence, m_JumpSequenceTiming, true);
                            // Each jump starts from the full launch speed and clears any turn
                            // state left from before.
                            m_CurrentSpeed = m_Speed;
                            m_IsTurning = false;
                        }
                        break;
                    case ENEMYJUMPSTATE.JUMPED:

                        // Gravity is applied before the offset moves. With m_Speed 0.5 and 16 ms
                        // frames, speed drops by 0.064 per frame and reaches 0.5 - 8 × 0.064 =
                        // -0.012 on the eighth frame, which clamps it to 0 and leaves that frame's
                        // offset unchanged.
                        m_CurrentSpeed += (float)(gameTime.ElapsedGameTime.TotalMilliseconds) * m_GravityForce;

                        if (m_CurrentSpeed <= 0.0f)
                        {
                            m_CurrentSpeed = 0.0f;
                            m_CurrentJumpState = ENEMYJUMPSTATE.FALLING;
                            // At the apex the turn sequence plays with the last argument false,
                            // and the FALLING branch waits on IsAnimationFinished before swapping
                            // in the fall sequence.
                            AllowAnimation(m_TurnSequence, m_TurnSequenceTiming, false);
                            m_IsTurning = true;
                            break;
                        }
                        // The offset grows by the already reduced speed, and subtracting it from
                        // the baseline raises the enemy.
                        m_CurrentOffset.Y += (float)(gameTime.ElapsedGameTime.TotalMilliseconds) * m_CurrentSpeed;
                        m_WorldPosition.Y = m_OriginalPos.Y - m_CurrentOffset.Y;
                        m_OBM.SetPosition(m_WorldPosition);
                        
                        break;

                    case ENEMYJUMPSTATE.FALLING:
                        // Speed keeps dropping below the zero it had at the apex, so the offset
                        // shrinks faster each frame, mirroring the rise.
                        m_CurrentSpeed += (float)(gameTime.ElapsedGameTime.TotalMilliseconds) * m_GravityForce;
                        m_CurrentOffset.Y += (float)(gameTime.ElapsedGameTime.TotalMilliseconds) * m_CurrentSpeed;

                        m_WorldPosition.Y = m_OriginalPos.Y - m_CurrentOffset.Y;
                        m_OBM.SetPosition(m_WorldPosition);
                            

                        //animation here
                        if (m_IsTurning && IsAnimationFinished)
                        {
                            m_IsTurning = false;
                            AllowAnimation(m_FallSequence, m_FallSequenceTiming, true);
                        }
                        // Landing is detected once the offset reaches or passes zero. Position,
                        // offset and speed are snapped back so the last frame's overshoot below
                        // the baseline is discarded, and the idle loop resumes.
                        if (m_CurrentOffset.Y <= 0.0f)
                        {
                            m_CurrentSpeed = m_Speed;
                            m_WorldPosition.Y = m_OriginalPos.Y;
                            m_CurrentOffset.Y = 0.0f;
                            m_OBM.SetPosition(m_WorldPosition);
                            m_CurrentJumpState = ENEMYJUMPSTATE.IDLE;
                            AllowAnimation(m_Sequence, m_SequenceTiming, true);
                            m_IsTurning = false;
                        }
                        break;
                }
            }
            // Runs every frame, active or not, so the rectangle, render position and physics body
            // stay in step with m_WorldPosition and the camera even for an idle or inactive enemy.
            m_OBM.Update(gameTime);
            m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;
            m_RenderPosition = m_WorldPosition - m_Camera.Offset;
            // The physics body is placed at the camera-relative position, the same one used for
            // drawing.
            m_Body.Position = m_RenderPosition;

            m_IsVisible=m_Camera.IsObjectRenderable(m_WorldRectangle);
            // Direction changes once per colliding geom per frame. UP goes to DOWN and DOWN
            // goes to UP, while LEFT and RIGHT swap with a sprite flip. Two colliding geoms in one
            // frame swap LEFT and RIGHT twice, which ends where it started.
            foreach (Geom g in inGeoms)
            {
                if (m_Geom.Collide(g))
                {
                    if (m_CurrentDirection == DIRECTION.UP)
                    {
                        m_CurrentDirection = DIRECTION.DOWN;
                    }
                    else if (m_CurrentDirection == DIRECTION.DOWN)
                    {
                        m_CurrentDirection = DIRECTION.UP;
                    }
                    // This is a separate if after the vertical swap, and a vertical direction
                    // never matches it, so each collision changes only one axis.
                    if (m_CurrentDirection == DIRECTION.LEFT)
                    {
                        m_OBM.SetSpriteEffect(SpriteEffects.FlipHorizontally);
                        m_CurrentDirection = DIRECTION.RIGHT; 
                    }
                    else if (m_CurrentDirection == DIRECTION.RIGHT)
                    {
                        m_CurrentDirection = DIRECTION.LEFT;
                        m_OBM.SetSpriteEffect(SpriteEffects.None);
                    }
                }
            }
        }

        /// <summary>
        /// Each call takes 1 health. In two-player mode geom2 is compared with each player's geom,
        /// and only the matching player is hurt. In one-player mode only player one's own
        /// geom is hurt.
        /// </summary>
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            if (m_Camera.IsTwoPlayer)//si it's 2 player mode
            {
                // Player two is checked first. geom1 is never read, so only the other geom decides
                // who is hurt.
                if (geom2 == m_Camera.PlayerTwo.Geom)
                {
                    m_Camera.PlayerTwo.Health -= 1;
                }
                else if (geom2 == m_Camera.Player.Geom)
                {
                    m_Camera.Player.Health -= 1;
                }
            }
            else if (geom2 == m_Camera.Player.Geom) 
            {
                m_Camera.Player.Health -= 1;
            }
            // True is returned whether or not a player was hit.
            return true;
        }
    }
}
