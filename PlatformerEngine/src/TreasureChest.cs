#region File Description
//-----------------------------------------------------------------------------
// TreasureChest.cs
// Purpose: Treasure chest in the level, inherit of Collectibles
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FarseerGames.FarseerPhysics.Collisions;
using GameLibraries;
#endregion

namespace PlatformerEngine
{
    /// <summary>
    /// Chest that opens after m_CurrentHitPoint Down presses (5 to start) by a player who overlaps
    /// it and can open the lock. Each press plays a one-shot reaction animation. Once the count
    /// reaches zero and that animation ends, the item is handed out and the chest stays open.
    /// </summary>
    class TreasureChest : Collectibles
    {
        // Property
        protected Vector2[] m_CollectedSequence;
        protected int[] m_CollectedTiming;

        protected Vector2[] m_ReactionSequence;
        protected int[] m_ReactionTiming;

        // Flag
        protected bool m_IsOpen;     // Flag to check if the chest is open
        protected bool m_Empty;      // Flag to check if the chest is empty
        /// <summary>
        /// Keeps the open-chest sound to a single play even though Update runs every frame.
        /// </summary>
        protected bool m_PlayedSound;

        // Change
        protected int m_CurrentHitPoint = 5;

        // Delay Time
        protected int m_CurrentTimeDelay = 1000;
        /// <summary>
        /// True while a reaction animation plays. It blocks further presses in OnCollision and
        /// delays the item award until the last hit's animation has finished.
        /// </summary>
        protected bool m_IsDelaying;

        // Get inputhandler for two player control mode
        protected IInputHandler m_IHandler;
        // Pop Up
        protected PressBPopUp m_NewPressBPopUp;
        // For two player control.
        protected bool m_OpenByPlayerOne;

        // Constructor to set values for chest movement
        // Overload constructor because the game uses animation (sprite) or still image (texture2D)
        public TreasureChest(Game inGame, ref Camera inCamera, Vector2 inWPosition,
            Rectangle inWRectangle, ref FarseerGames.FarseerPhysics.PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, InventoryItem inInventoryItem,
            ref Player inPlayer, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2,
            Vector2[] inSequence, int[] inTiming, Vector2[] inCSequence, int[] inCTiming, Vector2[] inRSequence, int[] inRTiming, Vector2 inVectorOffset)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator,
             inGridLengths, inGridSize, inTexturePosition, inInventoryItem, ref inPlayer, 
             inSpriteTextureP1, inSpriteTextureP2)
        {
            // Copy of imageinfo for exchanging folder path when changing between images and animations
            m_InventoryItem = inInventoryItem;
            m_Player = inPlayer;
            m_Sequence = inSequence;
            m_SequenceTiming = inTiming;

            m_CollectedSequence = inCSequence;
            m_CollectedTiming = inCTiming;

            m_ReactionSequence = inRSequence;
            m_ReactionTiming = inRTiming;

            // Allow treasure chest obj to animate
            m_OBM.IsMultiFrameAnimationForByFourGridSize = true;
            // The idle sequence loops. The reaction and opening sequences are started with looping
            // off.
            AllowAnimation(m_Sequence, m_SequenceTiming, true);
            // Resolved from game services so both players' keyboard controls can be read.
            m_IHandler = (IInputHandler)inGame.Services.GetService(typeof(IInputHandler));

            m_NewPressBPopUp = new PressBPopUp(inGame, ref m_Camera,false);
        }

        // Constructor to set values for chest movement
        // Overload constructor because the game uses animation (sprite) or still image (texture2D)
        public TreasureChest(Game inGame, ref Camera inCamera, Vector2 inWPosition,
            Rectangle inWRectangle, ref FarseerGames.FarseerPhysics.PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths, Vector2 inGridSize, Vector2[,] inTexturePosition, InventoryItem inInventoryItem,
            ref Player inPlayer, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2,
          Vector2[] inSequence, int[] inTiming, Vector2[] inCSequence, int[] inCTiming, Vector2[] inRSequence, int[] inRTiming, Vector2 inVectorOffset)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator,
             inGridLengths, inGridSize, inTexturePosition, inInventoryItem, ref inPlayer, inSpriteTextureP1, inSpriteTextureP2, inVectorOffset)
        {
            // Copy of imageinfo for exchanging folder path when changing between images and animations
            m_InventoryItem = inInventoryItem;
            m_Player = inPlayer;
            m_Sequence = inSequence;
            m_SequenceTiming = inTiming;

            m_CollectedSequence = inCSequence;
            m_CollectedTiming = inCTiming;

            m_ReactionSequence = inRSequence;
            m_ReactionTiming = inRTiming;

            // Allow treasure chest obj to animate
            m_OBM.IsMultiFrameAnimationForByFourGridSize = true;
            AllowAnimation(m_Sequence, m_SequenceTiming, true);

            // Create new popup obj
            m_NewPressBPopUp = new PressBPopUp(inGame, ref m_Camera, false);

            m_IHandler = (IInputHandler)inGame.Services.GetService(typeof(IInputHandler));
        }

        // Update
        public override bool Update(GameTime gameTime)
        {
            // Update chest animation with sprite and texture2d with camera
            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);
            // The body is moved to the render position (world minus camera offset) each frame, so
            // the geom is tested where the chest is drawn.
            m_RenderPosition = m_WorldPosition - m_Camera.Offset;

            // Update for chest animation
            m_OBM.Update(gameTime);
            m_Body.Position = m_RenderPosition;

            // Check whether player is near the chest, if not Hide pop up.
            if (m_Camera.IsTwoPlayer)
            {
                // In two-player mode the pop-up hides only when neither player overlaps the chest.
                if (!AABB.Intersect(ref m_Geom.AABB, ref m_Camera.PlayerTwo.Geom.AABB))
                {
                    if (!AABB.Intersect(ref m_Geom.AABB, ref m_Camera.Player.Geom.AABB))
                        m_NewPressBPopUp.SetShow(false);
                }
            }
            else
            {
                if (!AABB.Intersect(ref m_Geom.AABB, ref m_Camera.Player.Geom.AABB))
                    m_NewPressBPopUp.SetShow(false);
            }

            // When the unlock reaction finishes, return to the idle animation
            if (m_IsDelaying && IsAnimationFinished)
            {
                // Restarts the idle loop from frame 0 and releases the press lock.
                AllowAnimation(m_Sequence, m_SequenceTiming, true);
                this.AnimationIndex = 0;
                m_IsDelaying = false;
            }
            
            // when treasure chest opens, play sound
            if (m_IsOpen && (!m_PlayedSound)&&(AnimationIndex == 8))
            {
                m_PlayedSound = true;
                PauseScreen.SoundManager.Play("chest diamond");
            }

            // When done unlocking, player gets a treasure chest item (e.g pie or cake)
            if (!m_IsDelaying && !m_IsOpen && (m_CurrentHitPoint <= 0))
            {
                if (m_Camera.IsTwoPlayer)
                {
                    // In two-player mode both players get the item, but only the one who opened it
                    // is returned to idle.
                    m_Camera.PlayerTwo.Inventory.AddItem(m_InventoryItem, m_Camera.IsTwoPlayer);
                    if (!m_OpenByPlayerOne)
                    {
                        m_Camera.PlayerTwo.ChangeToIdle();
                    }
                }
                
                m_Player.Inventory.AddItem(m_InventoryItem, m_Camera.IsTwoPlayer);
                
                if (m_OpenByPlayerOne)
                {
                    m_Player.ChangeToIdle();
                }

                m_NewPressBPopUp.SetShow(false);
                // Set flag to true when unlocked
                m_IsOpen = true;
                // Do Opening animation and remain open
                AllowAnimation(m_CollectedSequence, m_CollectedTiming, false);
            }
            
            // Update never reports anything to its caller.
            return false;
        }

        // Draw
        public override void Draw(GameTime gameTime, SpriteBatch inSpriteBatch)
        {
            // Draw chest here
            base.Draw(gameTime, inSpriteBatch);

            // Draw Pop up
            m_NewPressBPopUp.Draw(inSpriteBatch, gameTime);
        }

        // OnCollision
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            // Presses and the pop-up are only handled in play mode.
            if (m_GameMode == GameMode.PLAY)
            {
                // The pop-up is re-called on every contact while the chest is still closed.
                if (!m_IsOpen)
                    m_NewPressBPopUp.CallScreen(ref this.m_RenderPosition);

                // No press counts while a reaction animation is still playing.
                if (!m_IsDelaying)
                {
                    // Check for overlapping with player1 or 2 (geometry property in camera)
                    if (!m_IsOpen)
                    {
                        // Check if player can open lock. Then proceed the unlocking part
                        if (m_Camera.IsTwoPlayer)
                        {
                            // geom2 tells which player is touching. A player who cannot open the
                            // lock returns early without any press being read.
                            if (geom2 == m_Camera.PlayerTwo.Geom)
                            {
                                if (!m_Camera.PlayerTwo.CanOpenLock())
                                    return true;
                            }
                            else if (geom2 == m_Camera.Player.Geom)
                            {
                                if (!m_Camera.Player.CanOpenLock())
                                    return true;
                            }
                        }
                        else
                        {
                            if (!m_Camera.Player.CanOpenLock())
                                return true;
                        }

                        // Pause physics and change to unlock animation to hit open treasure chest 3 times
                        if (m_Camera.IsTwoPlayer)
                        {
                            // Only the one who jumps behind the obj (triggers the collision check) receive the points
                            if (geom2 == m_Camera.PlayerTwo.Geom)
                            {
                                // WasKeyPressed counts one hit per key-down, not per frame held.
                                if (m_IHandler.KeyboardState.WasKeyPressed(PlayerControl.PlayerTwoControlStruct.Down)||PlayerControl.WasGamePadKeyPress("Down",false))
                                {
                                    // Do unlocking animation and play once
                                    AllowAnimation(m_ReactionSequence, m_ReactionTiming, false);
                                    m_IsDelaying = true;
                                    m_CurrentHitPoint--;
                                    m_Camera.PlayerTwo.OpenLock();
                                    // Play unlock sound
                                    PauseScreen.SoundManager.Play("chest unlock");
                                    m_OpenByPlayerOne = false;
                                    m_NewPressBPopUp.SetShow(false);
                                    // A handled press returns false to the physics callback; every
                                    // other path returns true.
                                    return false;
                                    
                                }
                            }
                            else
                                if (m_IHandler.KeyboardState.WasKeyPressed(PlayerControl.PlayerOneControlStruct.Down)||PlayerControl.WasGamePadKeyPress("Down",true))
                                {
                                    // Do unlocking animation and play once
                                    AllowAnimation(m_ReactionSequence, m_ReactionTiming, false);
                                    m_IsDelaying = true;
                                    m_CurrentHitPoint--;
                                    m_Camera.Player.OpenLock();
                                    // Play unlock sound
                                    PauseScreen.SoundManager.Play("chest unlock");
                                    m_NewPressBPopUp.SetShow(false);
                                    m_OpenByPlayerOne = true;
                                    return false;
                                }
                        }
                        else
                            if (m_IHandler.KeyboardState.WasKeyPressed(PlayerControl.PlayerOneControlStruct.Down) || PlayerControl.WasGamePadKeyPress("Down", true))
                            {
                                // Do unlocking animation and play once
                                AllowAnimation(m_ReactionSequence, m_ReactionTiming, false);
                                m_IsDelaying = true;
                                m_CurrentHitPoint--;
                                m_Player.OpenLock();
                                // Play unlock sound
                                PauseScreen.SoundManager.Play("chest unlock");
                                m_NewPressBPopUp.SetShow(false);
                                m_OpenByPlayerOne = true;
                                return false;
                            }
                    }
                }
            }
            // Outside play mode, or with no press, the contact is passed through with true.
            return true;
            
        }
    }
}
