/*
 * Raises a trigger obstacle by up to 128 units while it is triggered and lowers it back to its
 * resting height once it is not, moving the world position, the bounding-box manager and the
 * physics body together. Update clears the triggered flag at the end of every call, so Trigger has
 * to be called each frame before Update to keep the gate up. Rising uses m_RisingSpeed while
 * lowering uses the speed given to the constructor. The eight constructors differ only in texture
 * layout, offset vector and linked switch, and each gives the geometry collision category 15 with
 * the gate as its Tag.
 */
using FarseerGames.FarseerPhysics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PlatformerEngine
{
    public class Gate : TriggerObstacle
    {
        protected Switch m_Owner;
        protected GATESTATES m_CurrentGateState;
        /// <summary>
        /// Height above the resting position: 0 when closed, m_RiseDistance when fully open; world
        /// Y is m_OriginalPos minus this.
        /// </summary>
        protected float m_CurrentGateOffset;
        /// <summary>
        /// Closing speed in units per millisecond; every constructor replaces this default with its
        /// speed argument.
        /// </summary>
        protected float m_Speed = 0.1f;
        /// <summary>
        /// World Y of the closed gate, the base from which the offset is subtracted.
        /// </summary>
        protected float m_OriginalPos;
        /// <summary>
        /// Rising speed per millisecond: 128 / 0.15 gives about 853 ms to open fully, roughly 2.4
        /// units per 16 ms frame.
        /// </summary>
        protected float m_RisingSpeed = 0.15f;
        protected float m_RiseDistance = 128f;
        protected bool m_IsActivated;
        public GATESTATES CurrentGateState    // property
        {
            get { return m_CurrentGateState; }   // get method
        }
        private Vector2 m_OriginalPosOfGate = Vector2.Zero;
        /*
         * Base gate with its own colored PoL
         */
        public Gate(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inSpeed)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_CurrentGateState = GATESTATES.CLOSED;
            m_Speed = inSpeed;
            // Read after the base constructor has placed the gate, so the closed position is
            // wherever it was built.
            m_OriginalPos = m_WorldPosition.Y;
            m_OriginalPosOfGate = m_WorldPosition;
            // Tag points back to this gate, so code holding the geometry can reach the Gate object
            // from it.
            m_Geom.CollisionCategories = CollisionCategory.Cat15;
            m_Geom.Tag = this;
        }
        /*
         * Base gate with its own colored PoL and offset vector
         */
        public Gate(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Vector2 inOffsetVector, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inSpeed)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inOffsetVector, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Speed = inSpeed;
            m_OriginalPos = m_WorldPosition.Y;
            m_OriginalPosOfGate = m_WorldPosition;
            m_Geom.CollisionCategories = CollisionCategory.Cat15;
            m_Geom.Tag = this;
        }
        /*
         * Base gate with variable PoLs
         */
        public Gate(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2[,] inTexturePosition, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inSpeed)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Speed = inSpeed;
            m_OriginalPos = m_WorldPosition.Y;
            m_OriginalPosOfGate = m_WorldPosition;
            m_Geom.CollisionCategories = CollisionCategory.Cat15;
            m_Geom.Tag = this;
        }
        /*
         * Base gate with variable PoLs and set offset vector
         */
        public Gate(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2[,] inTexturePosition, Vector2 inOffsetVector, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inSpeed)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition , inOffsetVector, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Speed = inSpeed;
            m_OriginalPos = m_WorldPosition.Y;
            m_OriginalPosOfGate = m_WorldPosition;
            m_Geom.CollisionCategories = CollisionCategory.Cat15;
            m_Geom.Tag = this;
        }
        /*
         * Gate with linked owner and its own colored PoL
         */
        public Gate(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, ref Switch inOwner, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inSpeed)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            // Linked switch is stored by reference to the same object; ChangeOwner can replace it
            // later.
            m_Owner = inOwner;
            m_CurrentGateState = GATESTATES.CLOSED;
            m_Speed = inSpeed;
            m_OriginalPos = m_WorldPosition.Y;
            m_OriginalPosOfGate = m_WorldPosition;
            m_Geom.CollisionCategories = CollisionCategory.Cat15;
            m_Geom.Tag = this;
        }
        /*
         * Gate with linked owner, its own colored PoL and offset vector
         */
        public Gate(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, ref Switch inOwner, Vector2 inOffsetVector, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inSpeed)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inOffsetVector, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Owner = inOwner;
            m_Speed = inSpeed;
            m_OriginalPos = m_WorldPosition.Y;
            m_OriginalPosOfGate = m_WorldPosition;
            m_Geom.CollisionCategories = CollisionCategory.Cat15;
            m_Geom.Tag = this;
        }
        /*
         * Gate with linked owner and variable PoL
         */
        public Gate(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2[,] inTexturePosition, ref Switch inOwner, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inSpeed)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Owner = inOwner;
            m_Speed = inSpeed;
            m_OriginalPos = m_WorldPosition.Y;
            m_OriginalPosOfGate = m_WorldPosition;
            m_Geom.CollisionCategories = CollisionCategory.Cat15;
            m_Geom.Tag = this;
        }
        /*
         * Gate with linked owner, variable PoL and offset vector
         */
        public Gate(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2[,] inTexturePosition, ref Switch inOwner, Vector2 inOffsetVector, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inSpeed)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inOffsetVector, inSpriteTextureP1, inSpriteTextureP2)
            {
                m_Owner = inOwner;
                m_Speed = inSpeed;
                m_OriginalPos = m_WorldPosition.Y;
                m_OriginalPosOfGate = m_WorldPosition;
                m_Geom.CollisionCategories = CollisionCategory.Cat15;
                m_Geom.Tag = this;
            }

        /*
         * Changes gates owner
         */
        public void ChangeOwner(ref Switch inOwner)
        {
            // Replaces the linked switch only; the gate's state and position are left as they are.
            m_Owner = inOwner;
        }

        #region Override Method
        /*
         * Triggers this object, rise up gate etc
         */
        public override void Trigger()
        {
            // A fully open gate stays OPENED; any other state, CLOSING included, switches to
            // OPENING and rises again from its current offset.
            if(m_CurrentGateState != GATESTATES.OPENED)
            {
                m_CurrentGateState = GATESTATES.OPENING;
            }
            // Must be set every frame to keep the gate up, because Update clears it at the end.
            m_Triggered = true;
        }
        public override void Activate()
        {
            // Only sets the flag; the movement in Update does not read it.
            m_IsActivated = true;
        }
        public override void Deactivate()
        {
        }

        public override void Move(Vector2 inHowMuchToMove)
        {
            base.Move(inHowMuchToMove);
            // Rest Y is recomputed from the moved position plus the current offset, so a raised
            // gate keeps its height above the shifted rest point, e.g. world Y 500 with offset 64
            // gives rest 564.
            m_OriginalPos = m_WorldPosition.Y + m_CurrentGateOffset;
            m_OriginalPosOfGate = new Vector2(m_WorldPosition.X, m_OriginalPos);
        }
        public override void MoveTo(Vector2 inNewPoint, Vector2 inPosition)
        {
            base.MoveTo(inNewPoint, inPosition);
            // Treats the new position as the closed position without adding back the current
            // offset, as Move does.
            m_OriginalPos = m_WorldPosition.Y;
            m_OriginalPosOfGate = m_WorldPosition;
        }
        #endregion Override Method

        public override bool Update(GameTime gameTime)
        {
            #region boundingbox
            // Bounding-box manager is updated every frame before any movement is applied to it.
            m_OBM.Update(gameTime);
            #endregion

            if(m_Triggered)
            {
                if(m_CurrentGateState == GATESTATES.OPENING)
                {
                    // Sound is started only if not already playing, so calling this every frame
                    // does not restart the loop.
                    if (!PauseScreen.SoundManager.IsPlaying("gate rising"))
                    {
                        PauseScreen.SoundManager.Play("gate rising");
                    }
                    // Offset grows by elapsed milliseconds times rising speed, and the bounding
                    // box is moved by the same amount upward (negative Y) so both stay in step.
                    m_CurrentGateOffset += (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_RisingSpeed;
                    m_WorldPosition.Y = m_OriginalPos - m_CurrentGateOffset;
                    m_OBM.MoveY(-(float)gameTime.ElapsedGameTime.TotalMilliseconds * m_RisingSpeed);
                    // Overshoot is clamped to exactly m_RiseDistance and the bounding box is set
                    // to the final position, discarding drift from the per-frame moves.
                    if (m_CurrentGateOffset >= m_RiseDistance)
                    {
                        m_CurrentGateOffset = m_RiseDistance;
                        PauseScreen.SoundManager.Stop("gate rising");
                        PauseScreen.SoundManager.Play("FX - Gate Open");
                        m_CurrentGateState = GATESTATES.OPENED;
                        m_WorldPosition.Y = m_OriginalPos - m_RiseDistance;
                        m_OBM.SetPosition(m_WorldPosition);
                        m_Triggered = false;
                    }
                    // Rectangle is re-centred on the world position for the visibility test at the
                    // end of Update.
                    m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
                    m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;
                }
            }
            else
            {
                // Without a Trigger call this frame, an opened or still-opening gate turns to
                // CLOSING and starts sinking in this same call.
                if (m_CurrentGateState == GATESTATES.OPENED || m_CurrentGateState == GATESTATES.OPENING)
                {
                    GateClosing();
                }
                if (m_CurrentGateState == GATESTATES.CLOSING)
                {
                    if (!PauseScreen.SoundManager.IsPlaying("gate rising"))
                    {
                        PauseScreen.SoundManager.Play("gate rising");
                    }
                    // Closing uses the constructor speed, e.g. 0.1 per ms takes 1280 ms to bring
                    // 128 back to 0.
                    m_CurrentGateOffset -= (float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed;
                    m_WorldPosition.Y = m_OriginalPos - m_CurrentGateOffset;
                    m_OBM.MoveY((float)gameTime.ElapsedGameTime.TotalMilliseconds * m_Speed);
                    // Clamps to 0, stops the loop sound, plays the same one-shot used on opening
                    // and resets the bounding box to the rest position.
                    if (m_CurrentGateOffset <= 0)
                    {
                        PauseScreen.SoundManager.Stop("gate rising");
                        PauseScreen.SoundManager.Play("FX - Gate Open");
                        m_CurrentGateOffset = 0;
                        m_CurrentGateState = GATESTATES.CLOSED;
                        m_WorldPosition.Y = m_OriginalPos;
                        m_OBM.SetPosition(m_WorldPosition);
                        m_Triggered = false;
                    }
                    m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
                    m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;
                }
            }
            // Cleared on every call, whichever branch ran above.
            m_Triggered = false;
            if (m_CurrentGateState != GATESTATES.OPENED || m_CurrentGateState != GATESTATES.CLOSED)
            {
                // The physics body is placed at the camera-relative render position, so it shares
                // screen coordinates with the sprite.
                m_RenderPosition = m_WorldPosition - m_Camera.Offset;
                m_Body.Position = m_RenderPosition;
            }
            // Visibility depends on the camera's test of the world rectangle updated during
            // movement.
            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);
            // Returns false on every call.
            return false;
        }

        /// <summary>
        /// Forces CLOSING; the next Update lowers the gate unless Trigger has switched it back to
        /// OPENING first.
        /// </summary>
        public void GateClosing()
        {
            m_CurrentGateState = GATESTATES.CLOSING;
        }

        public bool isTriggered()
        {
            // True only between a Trigger call and the end of the next Update.
            return m_Triggered;
        }

        /// <summary>
        /// For the chosen player, when that player's Y position is above zero, plays the landing
        /// sound, sets the idle state and clears the in-air flag; otherwise does nothing.
        /// </summary>
        private void TrySettleCollision(bool playerOne)
        {
            if (playerOne)
            {
                if (m_Camera.Player.playerPosition.Y > 0)
                {
                    PauseScreen.SoundManager.Play("land");
                    m_Camera.Player.ChangeState(Player.PlayerState.idle);
                    m_Camera.Player.playerInAir = false;
                }
            }
            else
            {
                if (m_Camera.PlayerTwo.playerPosition.Y > 0)
                {
                    PauseScreen.SoundManager.Play("land");
                    m_Camera.PlayerTwo.ChangeState(Player.PlayerState.idle);
                    m_Camera.PlayerTwo.playerInAir = false;
                }
            }
        }
    }
}
