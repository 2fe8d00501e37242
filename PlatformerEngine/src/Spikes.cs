/*
 * Defines two hazard obstacles whose physics geometry is put in collision category Cat2. Spikes
 * zeroes a player's health on contact during PLAY mode, after checking where the touching geometry
 * sits against this geometry's corner vertices. PoppingSpikes keeps that contact rule and adds a
 * timed state machine in Update. While activated, it rests in OPENED or CLOSED for
 * m_DelayChangeTime milliseconds, then slides 32 units down or back up at m_Speed units per
 * millisecond. Each Update then recomputes the world rectangle, the camera-relative render
 * position that also places the physics body, and visibility.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using LevelLibrary;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;

namespace PlatformerEngine
{
    /// <summary>
    /// Fixed spike hazard; both constructors forward everything to DamageObstacle and differ only
    /// in whether an offset vector is passed on.
    /// </summary>
    public class Spikes : DamageObstacle
    {
        /// <summary>
        /// Spikes Level object
        /// </summary>
        /// <param name="inGame"></param>
        /// <param name="inCamera"></param>
        /// <param name="inWPosition"></param>
        /// <param name="inWRectangle"></param>
        /// <param name="inPhysicsSimulator"></param>
        /// <param name="inGridLengths"></param>
        /// <param name="inGridSize"></param>
        /// <param name="inTexturePosition"></param>
        /// <param name="inSpriteTextureP1"></param>
        /// <param name="inSpriteTextureP2"></param>
        public Spikes(Game inGame, ref Camera inCamera,
            Vector2 inWPosition, Rectangle inWRectangle,
            ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize,
            Vector2 inTexturePosition,
            Texture2D inSpriteTextureP1,
            Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle,
                   ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat2;
        }

        /// <summary>
        /// Spikes Level object
        /// </summary>
        /// <param name="inGame"></param>
        /// <param name="inCamera"></param>
        /// <param name="inWPosition"></param>
        /// <param name="inWRectangle"></param>
        /// <param name="inPhysicsSimulator"></param>
        /// <param name="inGridLengths"></param>
        /// <param name="inGridSize"></param>
        /// <param name="inTexturePosition"></param>
        /// <param name="inSpriteTextureP1"></param>
        /// <param name="inSpriteTextureP2"></param>
        /// <param name="inOffset"></param>
        public Spikes(Game inGame, ref Camera inCamera,
            Vector2 inWPosition, Rectangle inWRectangle,
            ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize,
            Vector2 inTexturePosition, Vector2 inOffset,
            Texture2D inSpriteTextureP1, 
            Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle,
                   ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inOffset,inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat2;
        }

        /// <summary>
        /// Collision callback with this spike's geom as geom1 and the touching geom as geom2;
        /// outside PLAY mode it does nothing, and it returns true in every branch.
        /// </summary>
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            if (m_GameMode == GameMode.PLAY)
            {
                // Damage applies only when vertex 14 of geom2 lies on the X span from this geom's
                // vertex 0 to vertex 2 and its Y is no greater than vertex 3's Y; geom2 must have
                // at least 15 world vertices for that index.
                if (geom2.WorldVertices[14].X >= geom1.WorldVertices[0].X && //BOTTOM LEFT
                    geom2.WorldVertices[14].X <= geom1.WorldVertices[2].X && //BOTTOM RIGHT
                    geom2.WorldVertices[14].Y <= geom1.WorldVertices[3].Y) //BOTTOM RIGHT
                {
                    // Player two is considered only in two-player mode, so PlayerTwo is never read
                    // otherwise.
                    if (m_Camera.IsTwoPlayer)
                    {
                        if (geom2 == m_Camera.PlayerTwo.Geom)
                        {
                            // Health is first forced to zero through SetHealth and then
                            // decremented once more through the Health property.
                            m_Camera.PlayerTwo.SetHealth(0);
                            m_Camera.PlayerTwo.Health -= 1;
                        }
                    }


                    // Player one is tested on every qualifying contact in either mode,
                    // independently of the two-player check above.
                    if (geom2 == m_Camera.Player.Geom)
                    {
                        m_Camera.Player.SetHealth(0);
                        m_Camera.Player.Health -= 1;
                    }
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Spikes that alternate on a timer between a raised rest position at m_OriginalPos (OPENED)
    /// and one 32 units lower (CLOSED), moving smoothly between them.
    /// </summary>
    class PoppingSpikes : Spikes
    {
        /// <summary>
        /// Milliseconds spent resting in OPENED or CLOSED; set back to 0 at each switch, so time
        /// beyond the delay is discarded.
        /// </summary>
        protected float m_CurrentTime;
        /// <summary>
        /// Gates the state machine in Update; when false the spikes stop where they are but render
        /// position, body and visibility are still refreshed.
        /// </summary>
        protected bool m_IsActivated;
        /// <summary>
        /// Raised anchor; while moving, world Y is computed as m_OriginalPos.Y minus
        /// m_CurrentOffset.Y.
        /// </summary>
        protected Vector2 m_OriginalPos;

        protected GATESTATES m_CurrentSpikeState = GATESTATES.OPENED;

        /// <summary>
        /// Travel speed in world units per millisecond. At 0.1 and a 16 ms frame each step is 1.6
        /// units, so the 32-unit stroke takes 20 frames.
        /// </summary>
        protected float m_Speed = 0.1f;
        /// <summary>
        /// Milliseconds to rest in OPENED or CLOSED before starting the next stroke.
        /// </summary>
        protected int m_DelayChangeTime = 1000;
        
        /// <summary>
        /// Set by Trigger and cleared whenever a stroke reaches either end.
        /// </summary>
        protected bool m_Triggered = true;

        /// <summary>
        /// Only Y is used: 0 when OPENED, -32 when CLOSED, in between while moving.
        /// </summary>
        protected Vector2 m_CurrentOffset = Vector2.Zero;

        /// <summary>
        /// Both constructors take the spawn position as the raised anchor, so the spikes start
        /// OPENED at inWPosition.
        /// </summary>
        public PoppingSpikes(Game inGame, ref Camera inCamera,
            Vector2 inWPosition, Rectangle inWRectangle,
            ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize,
            Vector2 inTexturePosition,
            Texture2D inSpriteTextureP1,
            Texture2D inSpriteTextureP2,
            float inSpeed,
            int inDelayTime)
            : base(inGame, ref inCamera, inWPosition, inWRectangle,
                   ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat2;
            m_Speed = inSpeed;
            m_OriginalPos = inWPosition;
            m_DelayChangeTime = inDelayTime;
        }
        public PoppingSpikes(Game inGame, ref Camera inCamera,
            Vector2 inWPosition, Rectangle inWRectangle,
            ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize,
            Vector2 inTexturePosition, Vector2 inOffset,
            Texture2D inSpriteTextureP1,
            Texture2D inSpriteTextureP2,
            float inSpeed,
            int inDelayTime)
            : base(inGame, ref inCamera, inWPosition, inWRectangle,
                   ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inOffset,inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat2;
            m_Speed = inSpeed;
            m_OriginalPos = inWPosition;
            m_DelayChangeTime = inDelayTime;
        }

        /// <summary>
        /// From any state but OPENED this starts raising. Called during CLOSING, it reverses the
        /// stroke from the current offset; an already OPENED spike only gets m_Triggered set.
        /// </summary>
        public override void Trigger()
        {
            if (m_CurrentSpikeState != GATESTATES.OPENED)
            {
                m_CurrentSpikeState = GATESTATES.OPENING;
            }
            m_Triggered = true;
        }

        /// <summary>
        /// After the base resize, the current world position becomes the new anchor, so later
        /// offsets are measured from wherever the spikes are at that moment.
        /// </summary>
        public override void Resize(Vector2 inGridCount, Rectangle inRectangle)
        {
            base.Resize(inGridCount, inRectangle);

            m_OriginalPos = m_WorldPosition;
        }

        public override void Activate()
        {
            m_IsActivated = true;
        }

        public override void Deactivate()
        {
            m_IsActivated = false;
        }

        /// <summary>
        /// Same re-anchoring as Resize: the moved world position becomes the raised reference.
        /// </summary>
        public override void Move(Vector2 inHowMuchToMove)
        {
            base.Move(inHowMuchToMove);
            m_OriginalPos = m_WorldPosition;
        }

        public override bool Update(GameTime gameTime)
        {
            // First of two block-manager updates this frame; the second runs after the stroke
            // below has moved it.
            m_OBM.Update(gameTime);
            
            if (m_IsActivated)
            {
                // The timer advances only while resting, never during a stroke.
                if (m_CurrentSpikeState == GATESTATES.OPENED || m_CurrentSpikeState == GATESTATES.CLOSED)
                {
                    m_CurrentTime += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                    // With the default 1000 ms and 16 ms frames, the 63rd frame reaches 1008 ms
                    // and starts the next stroke.
                    if (m_CurrentTime >= m_DelayChangeTime)
                    {
                        m_CurrentTime = 0;

                        if (m_CurrentSpikeState == GATESTATES.OPENED)
                        {
                            m_CurrentSpikeState = GATESTATES.CLOSING;
                        }
                        else if (m_CurrentSpikeState == GATESTATES.CLOSED)
                        {

                            m_CurrentSpikeState = GATESTATES.OPENING;
                        }

                        
                    }
                }

                if (m_CurrentSpikeState == GATESTATES.OPENING)
                {
                    // Opening raises the spikes. The offset grows toward 0, which lowers world Y,
                    // and the block manager is moved up by the same step.
                    m_CurrentOffset.Y += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed;
                    m_WorldPosition.Y = m_OriginalPos.Y - m_CurrentOffset.Y;
                    
                    m_OBM.MoveY(-((float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed));


                    // The last step can pass 0, for example -0.8 plus 1.6 gives 0.8. Offset, world
                    // Y and block-manager position are then snapped to the exact raised values.
                    if (m_CurrentOffset.Y >= 0)
                    {
                        m_CurrentOffset.Y = 0;
                        m_CurrentSpikeState = GATESTATES.OPENED;
                        m_WorldPosition.Y = m_OriginalPos.Y;

                        m_OBM.SetPosition(m_WorldPosition);


                        m_Triggered = false;
                    }

                    // The bounds are re-centred on the new world position with integer truncation,
                    // so the visibility test below uses the moved rectangle.
                    m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
                    m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;

                }
                else if (m_CurrentSpikeState == GATESTATES.CLOSING)
                {
                    // Closing is the mirror image: the offset falls toward -32, world Y rises, and
                    // the block manager moves down.
                    m_CurrentOffset.Y -= (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed;
                    m_WorldPosition.Y = m_OriginalPos.Y - m_CurrentOffset.Y;

                    m_OBM.MoveY((float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed);

                    // Same overshoot clamp at the bottom. With speed 0.3 and 16 ms frames, the
                    // seventh step reaches -33.6 and is pinned to -32, 32 units below the anchor.
                    if (m_CurrentOffset.Y <= -32)
                    {
                        m_CurrentOffset.Y = -32;
                        m_CurrentSpikeState = GATESTATES.CLOSED;
                        m_WorldPosition.Y = m_OriginalPos.Y + 32;

                        m_OBM.SetPosition(m_WorldPosition);


                        m_Triggered = false;
                    }

                    m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
                    m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;
                }
            }

            m_OBM.Update(gameTime);

            // The physics body is placed at the camera-relative render position rather than the
            // world position, so it shifts as the camera scrolls.
            m_RenderPosition = m_WorldPosition - m_Camera.Offset;
            m_Body.Position = m_RenderPosition;

            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);

            return false;
        }
    }
}
