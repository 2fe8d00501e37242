/*
 * Runs a crushing block that cycles on its own while activated. It rests open for m_ReloadTime
 * milliseconds, slams 128 units down or up at m_Speed per millisecond, holds closed for one
 * second, then retracts at m_OpeningSpeed to its rest height. Update keeps three things in step on
 * every move: m_WorldPosition (the rest Y m_OriginalPos minus the signed offset
 * m_CurrentGateOffset), the sprite through m_OBM, and the physics body at the camera-relative
 * render position. Trigger forces a slam, which the next activated Update carries out. Move and
 * MoveTo re-base the rest point, and AddSpike attaches and orients a spike obstacle.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using GameLibraries;

namespace PlatformerEngine
{
    /// <summary>
    /// A TriggerObstacle whose motion is a four-state cycle (OPENED, CLOSING, CLOSED, OPENING).
    /// m_Triggered tells the moving phases apart from the timed waits.
    /// </summary>
    public class CrushingBlock : TriggerObstacle
    {
        /// <summary>
        /// Set by the owner constructors and ChangeOwner; it stays null when a constructor without
        /// inOwner is used.
        /// </summary>
        protected Switch m_Owner;

        /// <summary>
        /// Starts OPENED, so the first activated Update begins the reload countdown rather than a
        /// slam.
        /// </summary>
        protected GATESTATES m_CurrentGateState = GATESTATES.OPENED;
        /// <summary>
        /// Signed distance from the rest height: it runs 0 to -128 for DOWN and 0 to 128 for UP,
        /// and world Y is always m_OriginalPos minus this value.
        /// </summary>
        protected float m_CurrentGateOffset = 0.0f;
        /// <summary>
        /// Distance per millisecond of elapsed game time; for example, 0.2 covers the 128-unit slam
        /// in 640 ms.
        /// </summary>
        protected float m_Speed = 0.0f;
        protected float m_OriginalPos;//the original position
        /// <summary>
        /// Millisecond accumulator shared by the open wait and the closed wait; it is reset at each
        /// transition and by Trigger.
        /// </summary>
        protected float m_CurrentTime = 0.0f;
        /// <summary>
        /// Gates all motion in Update; it defaults to false, so a block stays still until Activate
        /// is called.
        /// </summary>
        protected bool m_IsActivated;

        protected Obstacles m_SpikeKid;
        /// <summary>
        /// The spike's world position as recorded by AddSpike, read after any upward shift has been
        /// applied.
        /// </summary>
        protected Vector2 m_SpikeKidOriginalPosition;

        /// <summary>
        /// Retraction rate per millisecond: 128 / 0.1 = 1280 ms to return to rest.
        /// </summary>
        protected float m_OpeningSpeed = 0.1f;

        /// <summary>
        /// Milliseconds spent open before the next automatic slam.
        /// </summary>
        protected float m_ReloadTime = 3000f;

        /// <summary>
        /// Full world position captured at construction and after every Move or MoveTo.
        /// </summary>
        private Vector2 m_OriginalPosOfGate = Vector2.Zero;

        /// <summary>
        /// Update handles only DOWN and UP, so any other value leaves the block still even when it
        /// is triggered.
        /// </summary>
        protected DIRECTION m_Direction = DIRECTION.DOWN;

        /// <summary>
        /// The eight constructors differ only in texture position (single or grid), an optional
        /// offset vector and an optional owner Switch; each reads the rest height after the base
        /// constructor has placed m_WorldPosition.
        /// </summary>
        public CrushingBlock(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inSpeed, DIRECTION inDirection)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2) 
        {
            //inits
            m_Speed = inSpeed;
            
            // This is read after the base constructor runs because Update treats this Y as offset
            // zero; every later position is derived from it.
            m_OriginalPos = m_WorldPosition.Y;

            m_OriginalPosOfGate = m_WorldPosition;

            //set collision category so the player cant walk through it
            m_Geom.CollisionCategories = CollisionCategory.Cat19;

            m_Direction = inDirection;
        }
        public CrushingBlock(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Vector2 inOffsetVector, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inSpeed, DIRECTION inDirection)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inOffsetVector, inSpriteTextureP1, inSpriteTextureP2) 
        {
            //inits
            m_Speed = inSpeed;

            m_OriginalPos = m_WorldPosition.Y;

            m_OriginalPosOfGate = m_WorldPosition;

            //set collision category so the player cant walk through it
            m_Geom.CollisionCategories = CollisionCategory.Cat19;

            m_Direction = inDirection;
        }
        public CrushingBlock(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2[,] inTexturePosition, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inSpeed, DIRECTION inDirection)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2) 
        {
            //inits
            m_Speed = inSpeed;

            m_OriginalPos = m_WorldPosition.Y;

            m_OriginalPosOfGate = m_WorldPosition;

            //set collision category so the player cant walk through it
            m_Geom.CollisionCategories = CollisionCategory.Cat19;

            m_Direction = inDirection;
        }
        public CrushingBlock(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2[,] inTexturePosition, Vector2 inOffsetVector, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inSpeed, DIRECTION inDirection)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inOffsetVector, inSpriteTextureP1, inSpriteTextureP2) 
        {
            //inits
            m_Speed = inSpeed;

            m_OriginalPos = m_WorldPosition.Y;

            m_OriginalPosOfGate = m_WorldPosition;

            //set collision category so the player cant walk through it
            m_Geom.CollisionCategories = CollisionCategory.Cat19;

            m_Direction = inDirection;
        }
        /// <summary>
        /// The owner variants also store the passed Switch; the ref parameter is only read, so the
        /// caller's variable is left unchanged.
        /// </summary>
        public CrushingBlock(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, ref Switch inOwner, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inSpeed, DIRECTION inDirection)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2) 
        {
            //inits
            m_Owner = inOwner;
            m_Speed = inSpeed;

            m_OriginalPos = m_WorldPosition.Y;

            m_OriginalPosOfGate = m_WorldPosition;

            //set collision category so the player cant walk through it
            m_Geom.CollisionCategories = CollisionCategory.Cat19;

            m_Direction = inDirection;
        }
        public CrushingBlock(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, ref Switch inOwner, Vector2 inOffsetVector, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inSpeed, DIRECTION inDirection)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inOffsetVector, inSpriteTextureP1, inSpriteTextureP2) 
        {
            //inits
            m_Owner = inOwner;
            m_Speed = inSpeed;

            m_OriginalPos = m_WorldPosition.Y;

            m_OriginalPosOfGate = m_WorldPosition;

            //set collision category so the player cant walk through it
            m_Geom.CollisionCategories = CollisionCategory.Cat19;

            m_Direction = inDirection;
        }
        public CrushingBlock(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2[,] inTexturePosition, ref Switch inOwner, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inSpeed, DIRECTION inDirection)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2) 
        {
            //inits
            m_Owner = inOwner;
            m_Speed = inSpeed;

            m_OriginalPos = m_WorldPosition.Y;

            m_OriginalPosOfGate = m_WorldPosition;

            //set collision category so the player cant walk through it
            m_Geom.CollisionCategories = CollisionCategory.Cat19;

            m_Direction = inDirection;
        }
        public CrushingBlock(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2[,] inTexturePosition, ref Switch inOwner, Vector2 inOffsetVector, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inSpeed, DIRECTION inDirection)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inOffsetVector, inSpriteTextureP1, inSpriteTextureP2) 
        {
            //inits
            m_Owner = inOwner;
            m_Speed = inSpeed;

            m_OriginalPos = m_WorldPosition.Y;

            m_OriginalPosOfGate = m_WorldPosition;

            //set collision category so the player cant walk through it
            m_Geom.CollisionCategories = CollisionCategory.Cat19;

            m_Direction = inDirection;
        }

        public void ChangeOwner(ref Switch inOwner)
        {
            m_Owner = inOwner;
        }

        /// <summary>
        /// Forces CLOSING from any state and restarts the timer, but the block only moves during an
        /// Update where it is activated. From CLOSED in DOWN mode the offset is already -128, so
        /// the next step clamps at once: it returns to CLOSED, may replay the sound and restarts
        /// the one-second hold.
        /// </summary>
        override public void Trigger()
        {
            if (m_CurrentGateState != GATESTATES.CLOSING)
            {
                m_CurrentGateState = GATESTATES.CLOSING;
            }
            m_CurrentTime = 0;
            m_Triggered = true;
        }

        override public void Activate()
        {
            m_IsActivated = true;
        }
        override public void Deactivate()
        {
            m_IsActivated = false;
        }

        /// <summary>
        /// Keeps a single spike and replaces any previous one. A DOWN block gets the spike flipped
        /// 180 degrees with its box resized to 64 by 20 at offset (0, 8). Other directions lift the
        /// spike 160 units and then re-read its original position.
        /// </summary>
        public void AddSpike(Obstacles inSpike)
        {
            m_SpikeKid = inSpike;
            m_SpikeKidOriginalPosition = m_SpikeKid.WorldPosition;

            if (m_Direction == DIRECTION.DOWN)
            {
                m_SpikeKid.OBM.SetRotate(180.0f);
                m_SpikeKid.ChangeBoxSize(new Vector2(64, 20), new Vector2(0, 8));
            }
            else
            {
                Vector2 change = m_SpikeKidOriginalPosition;
                change.Y -= 160;
                m_SpikeKid.SetPositionTemp(change);
                m_SpikeKidOriginalPosition = m_SpikeKid.WorldPosition;
            }
        }
        public override void Move(Vector2 inHowMuchToMove)
        {
            // For example, a DOWN block moved mid-slam to Y 164 with offset -64 gets rest Y 164 +
            // (-64) = 100, so the slam still ends 128 below 100.
            base.Move(inHowMuchToMove);

            // After any reposition the rest point is re-based, so later slams start from the new
            // spot rather than snapping back; a slam in progress keeps its offset from that spot.
            m_OriginalPos = m_WorldPosition.Y + m_CurrentGateOffset;

            m_OriginalPosOfGate = m_WorldPosition;
        }
        /// <summary>
        /// moves the gate to a new position at it's center
        /// </summary>
        /// <param name="inNewPoint"></param>
        /// <param name="inPosition"></param>
        public override void MoveTo(Vector2 inNewPoint, Vector2 inPosition)
        {
            // Unlike Move, the rest height is set to the new Y without adding the current offset,
            // so a nonzero offset still applies relative to the new point on the next step.
            base.MoveTo(inNewPoint, inPosition);

            m_OriginalPos = m_WorldPosition.Y;

            m_OriginalPosOfGate = m_WorldPosition;
        }
        
        /// <summary>
        /// every frame the object updates its values in order to move correctly, its depend mainly per drawn frame not per secons.
        /// </summary>
        /// <param name="gameTime"></param>
        /// <returns></returns>
        override public bool Update(GameTime gameTime)
        {
            // Nothing below moves while deactivated, but the sprite, body and visibility are still
            // refreshed every frame.
            if (m_IsActivated)
            {
                // When the block is not moving, the timer picks the next move: 3000 ms open
                // (m_ReloadTime) starts a slam, and 1000 ms closed starts the retraction.
                if (!m_Triggered)
                {
                    if (m_CurrentGateState == GATESTATES.OPENED)
                    {
                        m_CurrentTime += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                        if (m_CurrentTime >= m_ReloadTime)
                        {
                            m_CurrentTime = 0;
                            m_Triggered = true;
                            m_CurrentGateState = GATESTATES.CLOSING;
                        }
                    }
                    else if (m_CurrentGateState == GATESTATES.CLOSED)
                    {
                        m_CurrentTime += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                        if (m_CurrentTime >= 1000)
                        {
                            m_CurrentTime = 0;
                            m_Triggered = true;
                            m_CurrentGateState = GATESTATES.OPENING;
                        }
                    }
                }
                else if (m_Triggered)
                {
                    // With XNA's downward Y, a falling offset raises world Y, so the block moves
                    // down the screen.
                    if (m_Direction == DIRECTION.DOWN)
                    {
                        if (m_CurrentGateState == GATESTATES.CLOSING)
                        {
                            // Trace: at speed 0.2 with a 16 ms frame, the offset drops by 3.2,
                            // world Y becomes rest + 3.2, and the sprite is shifted by the same
                            // 3.2 so it tracks without reading the world position.
                            m_CurrentGateOffset -= (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed;

                            m_WorldPosition.Y = m_OriginalPos - m_CurrentGateOffset;

                            m_OBM.MoveY((float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed);
                            // Overshoot is clamped. For example, going from -126.4 to -129.6 snaps
                            // the offset to -128 and Y to rest + 128, and SetPosition clears any
                            // drift the sprite built up from per-frame moves.
                            if (m_CurrentGateOffset <= -128.0f)
                            {
                                m_CurrentGateOffset = -128.0f;

                                // The crash sound plays only when the block's rectangle is inside
                                // the camera view.
                                if (m_Camera.IsObjectRenderable(m_WorldRectangle))
                                {
                                    PauseScreen.SoundManager.Play("crushing trap");
                                }
                                m_CurrentGateState = GATESTATES.CLOSED;
                                m_WorldPosition.Y = m_OriginalPos + 128;

                                m_OBM.SetPosition(m_WorldPosition);
                                m_Triggered = false;
                            }
                            // The rectangle is re-centred on the world position at every step; the
                            // int cast drops the fractional part of Y.
                            m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
                            m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;
                        }
                        else if (m_CurrentGateState == GATESTATES.OPENING)
                        {
                            // Retraction uses m_OpeningSpeed, not m_Speed, so rising back can be
                            // slower than the slam.
                            m_CurrentGateOffset += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_OpeningSpeed;
                            m_WorldPosition.Y = m_OriginalPos - m_CurrentGateOffset;

                            m_OBM.MoveY(-(float)gameTime.ElapsedGameTime.TotalMilliseconds * m_OpeningSpeed);

                            // The final step snaps exactly to rest, clears the offset and puts the
                            // block back into the OPENED wait.
                            if (m_CurrentGateOffset >= 0.0f)
                            {
                                m_CurrentGateOffset = 0.0f;
                                m_CurrentGateState = GATESTATES.OPENED;
                                m_WorldPosition.Y = m_OriginalPos;

                                m_OBM.SetPosition(m_WorldPosition);
                                m_Triggered = false;
                            }
                            m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
                            m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;
                        }
                    }
                    else if (m_Direction == DIRECTION.UP)
                    {
                        // This mirrors DOWN: the offset climbs to +128, world Y drops, and no
                        // sound is played when this direction closes.
                        if (m_CurrentGateState == GATESTATES.CLOSING)
                        {
                            m_CurrentGateOffset += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed;

                            m_WorldPosition.Y = m_OriginalPos - m_CurrentGateOffset;

                            m_OBM.MoveY(-(float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed);

                            if (m_CurrentGateOffset >= 128.0f)
                            {
                                m_CurrentGateOffset = 128.0f;
                                m_CurrentGateState = GATESTATES.CLOSED;
                                m_WorldPosition.Y = m_OriginalPos - 128;

                                m_OBM.SetPosition(m_WorldPosition);
                                m_Triggered = false;
                            }
                            m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
                            m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;
                        }
                        else if (m_CurrentGateState == GATESTATES.OPENING)
                        {
                            m_CurrentGateOffset -= (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_OpeningSpeed;
                            m_WorldPosition.Y = m_OriginalPos - m_CurrentGateOffset;

                            m_OBM.MoveY((float)gameTime.ElapsedGameTime.TotalMilliseconds * m_OpeningSpeed);

                            if (m_CurrentGateOffset <= 0.0f)
                            {
                                m_CurrentGateOffset = 0.0f;
                                m_CurrentGateState = GATESTATES.OPENED;
                                m_WorldPosition.Y = m_OriginalPos;
                                m_OBM.SetPosition(m_WorldPosition);
                                m_Triggered = false;
                            }
                            m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
                            m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;
                        }
                    }
                }
            }
            // The sprite animation updates every frame, whether or not the block is active.
            m_OBM.Update(gameTime);
            if (m_CurrentGateState != GATESTATES.OPENED || m_CurrentGateState != GATESTATES.CLOSED)
            {
                // The physics body is kept at the camera-relative render position, so it follows
                // both the block's motion and camera scrolling.
                m_RenderPosition = m_WorldPosition - m_Camera.Offset;
                m_Body.Position = m_RenderPosition;
            }
            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);

            // Always returns false.
            return false;
        }

        /// <summary>
        /// Accepts every contact with no extra handling; under Farseer a true result lets the
        /// contact resolve normally.
        /// </summary>
        override public bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            return true;
        }
    }
}
