/*
 * A board that players walk up to in order to open a tutorial page. While a player's collision
 * geometry touches it in play mode, OnCollision shows a "press" pop-up at the board, and a Down
 * press locks that player and asks PauseScreen for the page number. Each Update hides the pop-up
 * again once no player's bounding box overlaps the board, then syncs the physics body to the
 * camera-relative render position. The pop-up and input handler are created or fetched once in the
 * constructor and shared by Update, Draw and OnCollision.
 */
using System;
using System.Linq;

namespace PlatformerEngine
{
    class TutorialBoard : Obstacles
    {
        protected int m_CurrentHitPoint = 5;
        protected int m_CurrentTimeDelay = 1000;
        /// <summary>
        /// Tutorial page number passed to PauseScreen.ShowTutorial; stays 7 unless the
        /// constructor's first string argument parses.
        /// </summary>
        protected int m_Index = 7;

        protected bool m_IsOpen;
        protected bool m_Empty;
        protected bool m_IsDelaying;

        /// <summary>
        /// Taken from the game's service container in the constructor; OnCollision reads
        /// edge-detected key presses from its keyboard state.
        /// </summary>
        protected GameLibraries.IInputHandler m_IHandler;

        private PressBPopUp m_NewPressBPopUp;

        public override void Move(Microsoft.Xna.Framework.Vector2 inHowMuchToMove)
        {
            base.Move(inHowMuchToMove);
        }

        public override void MoveTo(Microsoft.Xna.Framework.Vector2 inNewPoint, Microsoft.Xna.Framework.Vector2 inPosition)
        {
            base.MoveTo(inNewPoint, inPosition);
        }

        public TutorialBoard(Microsoft.Xna.Framework.Game inGame, ref Camera inCamera,
            Microsoft.Xna.Framework.Vector2 inWPosition,
            Microsoft.Xna.Framework.Rectangle inWRectangle,
            ref FarseerGames.FarseerPhysics.PhysicsSimulator inPhysicsSimulator,
            Microsoft.Xna.Framework.Point inGridLengths,
            Microsoft.Xna.Framework.Vector2 inGridSize,
            Microsoft.Xna.Framework.Vector2[,] inTexturePosition,
            Microsoft.Xna.Framework.Graphics.Texture2D inSpriteTextureP1,
            Microsoft.Xna.Framework.Graphics.Texture2D inSpriteTextureP2,
            string [] index)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition,
            inSpriteTextureP1, inSpriteTextureP2)
        {
             // Any failure here, such as a null or empty array or a non-numeric first entry, is
             // caught and leaves m_Index at 7; for example {"4"} gives 4, and a null first entry
             // converts to 0.
             try
             {
                 m_Index = System.Convert.ToInt32(index.ElementAt(0));
             }
             catch(System.Exception)
             {

             }

             m_IHandler = (GameLibraries.IInputHandler)
                          inGame.Services.GetService(typeof(GameLibraries.IInputHandler));

             m_NewPressBPopUp = new PressBPopUp(inGame, ref m_Camera, false);
        }

        public override void Draw(Microsoft.Xna.Framework.GameTime gameTime, Microsoft.Xna.Framework.Graphics.SpriteBatch inSpriteBatch)
        {
            base.Draw(gameTime, inSpriteBatch);

            // Drawing the pop-up after the board puts it over the board when the batch draws in
            // call order.
            m_NewPressBPopUp.Draw(inSpriteBatch, gameTime);
        }

        public override bool Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            //Close press b handler here


            if (m_Camera.IsTwoPlayer)
            {
                if (!FarseerGames.FarseerPhysics.Collisions.AABB.Intersect(ref m_Geom.AABB, ref m_Camera.PlayerTwo.Geom.AABB) 
                    && !FarseerGames.FarseerPhysics.Collisions.AABB.Intersect(ref m_Geom.AABB, ref m_Camera.Player.Geom.AABB))
                {
                    m_NewPressBPopUp.SetShow(false);
                }
            }
            else
            {
                if (!FarseerGames.FarseerPhysics.Collisions.AABB.Intersect(ref m_Geom.AABB, ref m_Camera.Player.Geom.AABB))
                {
                    m_NewPressBPopUp.SetShow(false);
                }
            }







            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);
            // Render position is world position minus camera offset, so with world (500, 300) and
            // offset (400, 0) it is (100, 300).
            m_RenderPosition = m_WorldPosition - m_Camera.Offset;
            m_OBM.Update(gameTime);

            // The physics body follows the render position, so collision tests run in the
            // camera-relative space that Update just computed.
            m_Body.Position = m_RenderPosition;

            return false;
        }

        public override bool OnCollision(FarseerGames.FarseerPhysics.Collisions.Geom geom1, FarseerGames.FarseerPhysics.Collisions.Geom geom2, FarseerGames.FarseerPhysics.Collisions.ContactList contactList)
        {
            if (m_GameMode == GameMode.PLAY)
            {
                //Show Press B Handler Here
                m_NewPressBPopUp.CallScreen(ref m_RenderPosition);


                if (m_Camera.IsTwoPlayer) 
                {
                    // Only player two's geometry is checked by identity; any other geom2 is
                    // handled as player one.
                    if (geom2 == m_Camera.PlayerTwo.Geom)
                    {
                        if (m_IHandler.KeyboardState.WasKeyPressed(PlayerControl.PlayerTwoControlStruct.Down)
                              || PlayerControl.WasGamePadKeyPress("Down", false))
                        {
                            m_Camera.PlayerTwo.UseLock();
                            m_Camera.PlayerTwo.SetTutorial();
                            
                            // For player two, index 4 opens page 13 instead, while player one in
                            // two-player mode always gets m_Index unchanged.
                            if (m_Index != 4)
                            {
                                PauseScreen.ShowTutorial(m_Index);
                            }
                            else
                            {
                                PauseScreen.ShowTutorial(13);
                            }

                            PauseScreen.SoundManager.Play("FX - interface2");
                        }
                    }
                    else
                    {
                        if (m_IHandler.KeyboardState.WasKeyPressed(PlayerControl.PlayerOneControlStruct.Down)
                              || PlayerControl.WasGamePadKeyPress("Down", true))
                        {
                            m_Camera.Player.UseLock();
                            m_Camera.Player.SetTutorial();
                            PauseScreen.ShowTutorial(m_Index);

                            PauseScreen.SoundManager.Play("FX - interface2");
                        }
                    }
                }
                else
                {
                    if (m_IHandler.KeyboardState.WasKeyPressed(PlayerControl.PlayerOneControlStruct.Down)
                              || PlayerControl.WasGamePadKeyPress("Down", true))
                    {
                        m_Camera.Player.UseLock();
                        m_Camera.Player.SetTutorial();
                        
                        // In single-player, page 13 replaces index 4 only when the player is not
                        // IsToby; for example index 4 with IsToby shows page 4.
                        if (m_Index != 4 || m_Camera.Player.IsToby)
                        {
                            PauseScreen.ShowTutorial(m_Index);
                        }
                        else
                        {
                            PauseScreen.ShowTutorial(13);
                        }

                        PauseScreen.SoundManager.Play("FX - interface2");
                    }

                }

                // Set on every play-mode collision, whether or not Down was pressed.
                m_IsOpen = true; 
            }

            return true;
        }
    }
}
