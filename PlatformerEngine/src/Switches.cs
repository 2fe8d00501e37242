/*
 * Defines three level objects built on the obstacle types. PressureSwitch extends Switch: each
 * Update restores its default sprite and runs the base update. A PLAY-mode collision runs the base
 * collision handling and then shows a pressed sprite position. InteractiveObstacle replaces Init
 * with a static rectangle body and geometry sized from its world rectangle, plus a block manager
 * with 32-by-32 blocks. SpringTrap sits 32 units below its anchor; on contact while activated it
 * plays an animation and a sound and calls SpringJump on a player, then rearms once the animation
 * finishes.
 */
using System.Collections.Generic;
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
    /// Pressure plates
    /// </summary>
    class PressureSwitch : Switch
    {
        /// <summary>
        /// Sprite-sheet position shown while the plate is pressed; the unpressed position is
        /// m_SpriteSheetTextureIndex.
        /// </summary>
        public Vector2 m_ActivatedTexture;

        /// <summary>
        /// Pressure plates. When item is put on top of it, it will trigger activation
        /// </summary>
        /// <param name="inGame"></param>
        /// <param name="inCamera"></param>
        /// <param name="inWPosition"></param>
        /// <param name="inWRectangle"></param>
        /// <param name="inPhysicsSimulator"></param>
        /// <param name="inGridLengths"></param>
        /// <param name="inGridSize"></param>
        /// <param name="inTexturePosition"></param>
        /// <param name="inListOfDoors"></param>
        /// <param name="inOffsetVector"></param>
        /// <param name="inSpriteTextureP1"></param>
        /// <param name="inSpriteTextureP2"></param>
        /// <param name="inActivatedTexture"></param>
        public PressureSwitch(
            Game inGame, ref Camera inCamera,
            Vector2 inWPosition, Rectangle inWRectangle,
            ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths,
            Vector2 inGridSize,
            Vector2 inTexturePosition, List<Obstacles> inListOfDoors,
            Vector2 inOffsetVector,
            Texture2D inSpriteTextureP1,
            Texture2D inSpriteTextureP2,
            Vector2 inActivatedTexture)
            : base(inGame, ref inCamera, inWPosition, inWRectangle,
            ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inListOfDoors, inOffsetVector, inSpriteTextureP1, inSpriteTextureP2)
        {
            // Every PressureSwitch constructor puts the geom in Cat12 and stores the pressed
            // sprite position.
            m_Geom.CollisionCategories = CollisionCategory.Cat12;
            m_ActivatedTexture = inActivatedTexture;
        }

        /// <summary>
        /// The constructors differ only in what they forward to Switch: a List of Obstacles, a
        /// single Obstacles, or neither, each with or without an offset vector.
        /// </summary>
        public PressureSwitch(
            Game inGame, ref Camera inCamera,
            Vector2 inWPosition, Rectangle inWRectangle,
            ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths,
            Vector2 inGridSize,
            Vector2 inTexturePosition, Obstacles inListOfDoors,
            Vector2 inOffsetVector,
            Texture2D inSpriteTextureP1,
            Texture2D inSpriteTextureP2,
            Vector2 inActivatedTexture)
            : base(inGame, ref inCamera, inWPosition, inWRectangle,
            ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inListOfDoors, inOffsetVector, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat12;
            m_ActivatedTexture = inActivatedTexture;
        }

        public PressureSwitch(
            Game inGame, ref Camera inCamera,
            Vector2 inWPosition, Rectangle inWRectangle,
            ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths,
            Vector2 inGridSize,
            Vector2 inTexturePosition, Vector2 inOffsetVector,
            Texture2D inSpriteTextureP1,
            Texture2D inSpriteTextureP2,
            Vector2 inActivatedTexture)
            : base(inGame, ref inCamera, inWPosition, inWRectangle,
            ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inOffsetVector, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat12;
            m_ActivatedTexture = inActivatedTexture;
        }


        public PressureSwitch(
            Game inGame, ref Camera inCamera,
            Vector2 inWPosition, Rectangle inWRectangle,
            ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths,
            Vector2 inGridSize,
            Vector2 inTexturePosition, List<Obstacles> inListOfDoors,
            Texture2D inSpriteTextureP1,
            Texture2D inSpriteTextureP2,
            Vector2 inActivatedTexture)
            : base(inGame, ref inCamera, inWPosition, inWRectangle,
            ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inListOfDoors, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat12;
            m_ActivatedTexture = inActivatedTexture;
        }

        public PressureSwitch(
            Game inGame, ref Camera inCamera,
            Vector2 inWPosition, Rectangle inWRectangle,
            ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths,
            Vector2 inGridSize,
            Vector2 inTexturePosition, Obstacles inListOfDoors,
            Texture2D inSpriteTextureP1,
            Texture2D inSpriteTextureP2,
            Vector2 inActivatedTexture)
            : base(inGame, ref inCamera, inWPosition, inWRectangle,
            ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inListOfDoors, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat12;
            m_ActivatedTexture = inActivatedTexture;
        }

        public PressureSwitch(
    Game inGame, ref Camera inCamera,
    Vector2 inWPosition, Rectangle inWRectangle,
    ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths,
    Vector2 inGridSize,
    Vector2 inTexturePosition, 
    Texture2D inSpriteTextureP1,
    Texture2D inSpriteTextureP2,
    Vector2 inActivatedTexture)
    : base(inGame, ref inCamera, inWPosition, inWRectangle,
    ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat12;
            m_ActivatedTexture = inActivatedTexture;
        }

        /// <summary>
        /// The default sprite is restored every frame before the base update, so the pressed sprite
        /// shows only while OnCollision keeps setting it again. Returns false whatever the base
        /// returns.
        /// </summary>
        public override bool Update(GameTime gameTime)
        {
            m_OBM.SetNewTexture(m_SpriteSheetTextureIndex);

            base.Update(gameTime);

            return false;
        }

        /// <summary>
        /// Runs the base switch collision handling first, then selects the pressed sprite; outside
        /// PLAY mode neither happens. The base result is discarded and true is returned in every
        /// case.
        /// </summary>
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            if (m_GameMode == GameMode.PLAY)
            {
                base.OnCollision(geom1, geom2, contactList);

                m_OBM.SetNewTexture(m_ActivatedTexture);
            }
            
            return true;
        }

        /// <summary>
        /// Empty override, so separating from the plate does not run the base OnSeperation.
        /// </summary>
        public override void OnSeperation(Geom geom1, Geom geom2)
        {
        }

    }

    /// <summary>
    /// Interactive obstacle
    /// </summary>
    class InteractiveObstacle : Obstacles
    {
        /// <summary>
        /// Passes everything to Obstacles unchanged; all of its own behaviour is in Init.
        /// </summary>
        public InteractiveObstacle(
            Game inGame, ref Camera inCamera,
            Vector2 inWPosition, Rectangle inWRectangle,
            ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize,
            Vector2 inTexturePosition,
            Texture2D inSpriteTextureP1,
            Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
        }

        /// <summary>
        /// Builds physics and drawing state from fields that must already be set: m_WorldRectangle
        /// for size, m_RenderPosition for placement, and the sprite sheets, grid lengths and camera
        /// for the block manager.
        /// </summary>
        protected override void Init()
        {
            // The body gets mass 1, but it is made static below, so the simulator does not move
            // it.
            m_Body = BodyFactory.Instance.CreateRectangleBody(m_PhysicsSimulator,
                m_WorldRectangle.Width, m_WorldRectangle.Height, 1f);

            m_Geom = GeomFactory.Instance.CreateRectangleGeom(m_PhysicsSimulator, m_Body,
                m_WorldRectangle.Width, m_WorldRectangle.Height);

            m_Body.IsStatic = true;

            m_Geom.RestitutionCoefficient = 0.2f;
            m_Geom.FrictionCoefficient = 0.2f;

            // The body is placed at the camera-relative render position, as the obstacles' Update
            // methods do every frame.
            m_Body.Position = m_RenderPosition;

            // Blocks are 32 by 32 and the block manager starts at the render position with a zero
            // offset.
            m_OBM = new ObstacleBlockManager(ref m_SpriteSheetTextureP1, ref m_SpriteSheetTextureP2,
                new Vector2(32, 32), m_GridLengths, ref m_Camera, m_RenderPosition, new Vector2(0, 0));

        }
    }

    /// <summary>
    /// Spring Trap Obstacle
    /// </summary>
    class SpringTrap : Obstacles
    {
        /// <summary>
        /// Player one. In single-player mode this player is always the one launched; in two-player
        /// mode geom2 is matched against its geom, and player two comes from the camera.
        /// </summary>
        protected Player m_Player;
        /// <summary>
        /// Anchor from which world Y is derived as m_OriginalPos.Y plus m_CurrentOffsetY.
        /// </summary>
        protected Vector2 m_OriginalPos;

        /// <summary>
        /// Set to 32 by both constructors; nothing in this class changes it.
        /// </summary>
        protected float m_CurrentOffsetY;

        /// <summary>
        /// Set on a launch or by Trigger, and cleared in Update once the animation has finished;
        /// while set, contacts launch nobody.
        /// </summary>
        protected bool m_Triggered;
        /// <summary>
        /// When false, contacts launch nobody and Update no longer pins the trap to its anchor.
        /// </summary>
        protected bool m_IsActivated;
        /// <summary>
        /// Read in OnCollision; while true no launch happens.
        /// </summary>
        protected bool m_IsReloading;

        protected int m_CurrentReloadTime;
        protected int m_MaxReloadTime;

        /// <summary>
        /// Cleared at the end of every Update.
        /// </summary>
        protected bool m_IsOnTop;

        /// <summary>
        /// Starts NORMAL; Update rearms the trap only in that state.
        /// </summary>
        protected SPRINGSTATE m_CurrentSpringState;
        


        /// <summary>
        /// Spring Trap Obstacle, which will launch player when collided
        /// </summary>
        /// <param name="inGame"></param>
        /// <param name="inCamera"></param>
        /// <param name="inWPosition"></param>
        /// <param name="inWRectangle"></param>
        /// <param name="inPhysicsSimulator"></param>
        /// <param name="inGridLengths"></param>
        /// <param name="inGridSize"></param>
        /// <param name="inTexturePosition"></param>
        /// <param name="inVectorOffset"></param>
        /// <param name="inPlayer"></param>
        /// <param name="inSpriteTextureP1"></param>
        /// <param name="inSpriteTextureP2"></param>
        /// <param name="inSequence"></param>
        /// <param name="inTiming"></param>
        public SpringTrap(
            Game inGame, ref Camera inCamera,
            Vector2 inWPosition, Rectangle inWRectangle,
            ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize,
            Vector2 inTexturePosition, Vector2 inVectorOffset,
            ref Player inPlayer,
            Texture2D inSpriteTextureP1,
            Texture2D inSpriteTextureP2,
            Vector2[] inSequence,
            int[] inTiming
            )
            : base(inGame, ref inCamera, inWPosition, inWRectangle,
            ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat20;
            m_Player = inPlayer;
            m_Sequence = inSequence;
            m_SequenceTiming = inTiming;
            
            m_OriginalPos = inWPosition;

            // The trap starts 32 units below its spawn point. With inWPosition.Y = 100, world Y
            // becomes 132 while the anchor stays at 100.
            m_CurrentOffsetY = 32;

            m_WorldPosition.Y = m_OriginalPos.Y + m_CurrentOffsetY;

            m_CurrentSpringState = SPRINGSTATE.NORMAL;
        }

        /// <summary>
        /// Identical to the first constructor except that texture positions arrive as a
        /// two-dimensional array.
        /// </summary>
        public SpringTrap(
            Game inGame, ref Camera inCamera,
            Vector2 inWPosition, Rectangle inWRectangle,
            ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize,
            Vector2[,] inTexturePosition, Vector2 inVectorOffset,
            ref Player inPlayer,
            Texture2D inSpriteTextureP1,
            Texture2D inSpriteTextureP2,
            Vector2[] inSequence,
            int[] inTiming
            )
            : base(inGame, ref inCamera, inWPosition, inWRectangle,
            ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat20;
            m_Player = inPlayer;
            m_Sequence = inSequence;
            m_SequenceTiming = inTiming;

            m_OriginalPos = inWPosition;

            m_CurrentOffsetY = 32;

            m_WorldPosition.Y = m_OriginalPos.Y + m_CurrentOffsetY;

            m_CurrentSpringState = SPRINGSTATE.NORMAL;
        }

        /// <summary>
        /// Only marks the trap triggered, which blocks launches until Update next rearms it.
        /// </summary>
        public override void Trigger()
        {
            m_Triggered = true;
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
        /// The anchor is recovered by subtracting the offset, so world Y = anchor + 32 still holds
        /// after the base resize.
        /// </summary>
        public override void Resize(Vector2 inGridCount, Rectangle inRectangle)
        {
            base.Resize(inGridCount, inRectangle);

            m_OriginalPos = m_WorldPosition;
            m_OriginalPos.Y -= m_CurrentOffsetY;
        }

        /// <summary>
        /// Same recovery as Resize, keeping the 32-unit relation after the base move.
        /// </summary>
        public override void Move(Vector2 inHowMuchToMove)
        {
            base.Move(inHowMuchToMove);

            m_OriginalPos = m_WorldPosition;
            m_OriginalPos.Y -= m_CurrentOffsetY;
        }

        /// <summary>
        /// The anchor takes the world position without removing the offset, so the next activated
        /// Update puts the trap 32 units lower than base.MoveTo left it: world Y 200 becomes 232.
        /// </summary>
        public override void MoveTo(Vector2 inNewPoint, Vector2 inPosition)
        {
            base.MoveTo(inNewPoint, inPosition);

            m_OriginalPos = m_WorldPosition;
        }

        /// <summary>
        /// A launch needs the trap activated, not already triggered and not reloading; there is no
        /// game-mode check here. Returns true in every branch.
        /// </summary>
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            if (m_IsActivated && !m_Triggered && !m_IsReloading)
            {
                m_Triggered = true;
                // Starts the spring animation from the stored frame sequence and timing array, and
                // switches the block manager to multi-frame animation over two grid cells.
                AllowAnimation(m_Sequence, m_SequenceTiming, false);
                m_OBM.IsMultiFrameAnimationForByTwoGridSize = true;
                PauseScreen.SoundManager.Play("FX - Spring 2");

                // In two-player mode only the player whose geom touched is launched; a geom that
                // matches neither player still triggers the trap and sound. In single-player mode
                // geom2 is not compared, so any qualifying contact launches m_Player.
                if (m_Camera.IsTwoPlayer)
                {
                    if (geom2 == m_Player.Geom)
                    {
                        m_Player.SpringJump();
                    }
                    else if (geom2 == m_Camera.PlayerTwo.Geom)
                    {
                        m_Camera.PlayerTwo.SpringJump();
                    }
                }
                else
                {
                    m_Player.SpringJump();
                }
            }

            return true;
        }

        public override bool Update(GameTime gameTime)
        {
            if (m_IsActivated)
            {
                // The first test is implied by the second, so this runs only in NORMAL once the
                // animation has finished. It sets the animation index to 1 and clears m_Triggered,
                // rearming the trap.
                if (m_CurrentSpringState != SPRINGSTATE.SPRUNG && m_CurrentSpringState == SPRINGSTATE.NORMAL && IsAnimationFinished)
                {
                    AnimationIndex = 1;
                    m_Triggered = false;
                }

                // While activated, the trap is pinned to anchor plus offset every frame,
                // overriding any other change to m_WorldPosition.
                m_WorldPosition.X = m_OriginalPos.X;
                m_WorldPosition.Y = m_OriginalPos.Y + m_CurrentOffsetY;
            }

            #region Collision And Texture Stuff

            // Runs whether or not the trap is activated, so drawing, bounds, physics body and
            // visibility keep following the camera.
            m_OBM.Update(gameTime);

            m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width/2;
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;
            
            m_RenderPosition = m_WorldPosition - m_Camera.Offset;
            // The physics body follows the camera-relative render position, not the world
            // position.
            m_Body.Position = m_RenderPosition;
        
          
            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);

            m_IsOnTop = false;
            #endregion
            return false;
        }
    }
}
