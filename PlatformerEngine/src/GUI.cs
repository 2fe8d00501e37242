/*
 * Draws one player's heads-up display from a single sprite sheet and several fonts. It shows a
 * panel with health, rope and balloon counts and continue icons, and, for the first player only,
 * the diamond score, collected animals and the level timer. The constructor fixes source
 * rectangles and screen positions from the viewport's title-safe area, and IsPlayerTwo moves the
 * panel to the right edge. The camera's ShouldAnimateGUI flag starts the timer's intro animation;
 * Update runs it and clears the flag once the timer reaches the top. Draw renders the current
 * state each frame.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PlatformerEngine
{
    class GUI
    {
        protected Rectangle m_TitleSafeArea;
        protected SpriteFont m_SpriteFont;

        protected Texture2D m_GameSpriteTexture;
        public Texture2D GUISpriteSheet { get { return m_GameSpriteTexture; } }

        protected Player m_Player;
        protected TerrainSection m_TerrainSection;


        //GUI Stuff

        //Draw Object from World
        protected Rectangle m_TextureRect;

        //Inventory
        protected Inventory m_Inventory;
        protected Rectangle m_GUIRect;
        /// <summary>
        /// Its ascending state decides whether the skip hint and the timer are drawn. Its
        /// ShouldAnimateGUI flag starts and ends the timer animation that Update runs.
        /// </summary>
        protected Camera m_Camera;
        protected Rectangle m_GUIRectHealthFull;
        protected Rectangle m_GUIRectHealthEmpty;
        protected Texture2D m_DiamondBackgroundRect;
        protected Rectangle m_DiamondImageRect;

        protected Vector2 m_DiamondBackgroundPos;
        protected Vector2 m_DiamondImagePos;
        protected Vector2 m_DiamondImagePos2;
        /// <summary>
        /// True for the camera's second player. That HUD skips the score, animals and timer, and
        /// lays out its continue icons leftward.
        /// </summary>
        protected bool m_IsPlayerTwo = false;

        protected SpriteEffects m_SpriteEffects;
        protected Rectangle m_TimerRect;
        protected Vector2 m_TimerPos;
        protected Vector2 m_BackgroundPosition;
        protected Vector2 m_RopePosition,m_BalloonPosition;
        protected Vector2 m_DiamondPosition;
        protected Vector2 m_HealthPosition;
        protected Vector2 m_ContiunePosition;
        protected Vector2 m_TimerTextPos;
        protected SpriteFont m_BigSpriteFont;
        protected SpriteFont m_MiniSpriteFont;
        private SpriteFont m_font12;

        protected Vector2 m_ImageAnimalPosition;
        protected Rectangle m_ImageAnimalRect;
        protected Vector2 m_ImageAnimalBackgroundPosition;
        protected Rectangle m_ImageAnimalBackgroundRect;
        protected Rectangle m_GuiContinueRectForNana;
        protected Rectangle m_NanaBackgroundRect;
        /// <summary>
        /// Scratch origin shared by DrawScore and Draw to centre a sprite on its position. Each
        /// sets it just before drawing.
        /// </summary>
        protected Vector2 m_CenterVectors = Vector2.Zero;
        /// <summary>
        /// Milliseconds since the last timer frame change. It is reset to zero rather than reduced
        /// by 66, so leftover time is dropped.
        /// </summary>
        protected double m_CurrentTime;
        protected int m_AnimationIndex;
        /// <summary>
        /// Together with m_IsTimerPosSet, this forms the timer animation state. Not set means move
        /// to mid-screen; set but not shown means step through frames; shown means slide up.
        /// </summary>
        protected bool m_TimerShown;
        protected bool m_IsTimerPosSet;
        /// <summary>
        /// Slide speed of the timer in pixels per millisecond. A 16.7 ms frame moves it about 3.3
        /// pixels.
        /// </summary>
        protected float m_Speed = 0.2f;  

        public void SetWorld(int WorldNumber)
        {
            
        }
        /// <summary>
        /// Switches the HUD to the right-hand layout, with offsets counted back from the title-safe
        /// width only, not width plus X. It reads m_TitleSafeArea, so it must run after the
        /// constructor. Both background rectangles point at the same sheet region, so the panel
        /// looks the same for either character.
        /// </summary>
        public void IsPlayerTwo(ref Player inPlayer)
        {
            m_IsPlayerTwo = true;
            
            m_NanaBackgroundRect = new Rectangle(152, 735, 152, 75);
            m_BackgroundPosition = new Vector2(m_TitleSafeArea.Width - 184, m_TitleSafeArea.Top + 32);
            m_RopePosition = new Vector2(m_TitleSafeArea.Width - 182, m_TitleSafeArea.Y + 59);
            m_BalloonPosition = new Vector2(m_TitleSafeArea.Width - 182, m_TitleSafeArea.Y + 84);
            m_HealthPosition = new Vector2(m_TitleSafeArea.Width - 133, m_TitleSafeArea.Y + 58);
            m_ContiunePosition = new Vector2(m_TitleSafeArea.Width - 138, m_TitleSafeArea.Y + 33);
            m_SpriteEffects = SpriteEffects.FlipHorizontally;
            m_GUIRect = new Rectangle(152, 735, 152, 75);
           
        }
        public GUI(Game inGame, ref Player inPlayer, ref TerrainSection inTerrainSection, ref Camera inCamera)
        {

            m_Camera = inCamera;

            // Reference comparison: the HUD counts as the second player's only when given the same
            // object the camera holds as PlayerTwo.
            m_IsPlayerTwo = inPlayer == m_Camera.PlayerTwo;
            

            m_MiniSpriteFont = inGame.Content.Load<SpriteFont>(@"Fonts/microminimini");
            m_SpriteFont = inGame.Content.Load<SpriteFont>(@"Fonts/micromini");
            m_BigSpriteFont = inGame.Content.Load<SpriteFont>(@"Fonts/Micro46");
            m_font12 = inGame.Content.Load<SpriteFont>(@"Fonts/Micro12");

            m_TerrainSection = inTerrainSection;
            //Load Content
            m_GameSpriteTexture = inGame.Content.Load<Texture2D>("GUI3_sheet");

            //Set GUI for world object
            m_TextureRect.Width = 32;
            m_TextureRect.Height = 32;
            // The obstacle texture position is scaled by 32 to give the 32 by 32 source
            // rectangle's corner, so (2, 1) becomes (64, 32).
            m_TextureRect.X = (int)(ObstacleHelper.GetObstacleDataGivenIndex().TexturePosition[0, 0].X * 32f);
            m_TextureRect.Y = (int)(ObstacleHelper.GetObstacleDataGivenIndex().TexturePosition[0, 0].Y * 32f);

            m_TitleSafeArea = inGame.GraphicsDevice.Viewport.TitleSafeArea;
            m_Player = inPlayer;
            m_Inventory = m_Player.Inventory;

            // Panel backgrounds sit on sheet row 735 in 152-pixel cells. The 26-pixel continue
            // icons sit on row 811.
            m_GUIRect = new Rectangle(0, 735, 152, 75);
            m_NanaBackgroundRect = new Rectangle(304, 735, 152, 75); 
            m_GUIRectHealthFull = new Rectangle(0, 811, 26, 21);
            m_GUIRectHealthEmpty = new Rectangle(26, 811, 26, 21);
            m_GuiContinueRectForNana = new Rectangle(52, 811, 26, 21);

            m_TimerRect = new Rectangle(774, 526, 258, 62);
            // The timer sprite is drawn around its centre, so its text starts 120 pixels left of
            // the centre line and 18 pixels above it.
            m_TimerPos = new Vector2(m_TitleSafeArea.Width / 2 + m_TitleSafeArea.X, m_TitleSafeArea.Height - 73);  
            m_TimerTextPos = new Vector2(m_TitleSafeArea.Width / 2 + m_TitleSafeArea.X - 120, m_TimerPos.Y - 18);  

            m_DiamondBackgroundRect = ScreenEffects.CreateTexture(158, 56, inGame);
            m_DiamondImageRect = new Rectangle(0, 832, 108, 23);  
            m_DiamondBackgroundPos = new Vector2(m_TitleSafeArea.Width / 2 + m_TitleSafeArea.X, m_TitleSafeArea.Y + 63 + 32);
            m_DiamondImagePos = new Vector2(m_TitleSafeArea.Width / 2 + m_TitleSafeArea.X, m_TitleSafeArea.Y + 63);
            m_DiamondImagePos2 = new Vector2(m_TitleSafeArea.Width / 2 + m_TitleSafeArea.X + 120, m_TitleSafeArea.Y + 63);

            m_ImageAnimalPosition = new Vector2(32 + m_TitleSafeArea.X, m_TitleSafeArea.Height - 38);
            m_ImageAnimalRect = new Rectangle(0, 232, 28, 32);
            m_ImageAnimalBackgroundPosition = new Vector2(32 + m_TitleSafeArea.X, m_TitleSafeArea.Height - 38 - 16);
            m_ImageAnimalBackgroundRect = new Rectangle(0, 855, 148, 52);

            

            // First-player layout on the left. For the second player, these positions stay at
            // their defaults until IsPlayerTwo assigns them.
            if (!m_IsPlayerTwo)
            {
                m_BackgroundPosition = new Vector2(32 + m_TitleSafeArea.X, 32 + m_TitleSafeArea.Y);
                m_HealthPosition = new Vector2(96 + m_TitleSafeArea.X, 58 + m_TitleSafeArea.Y);
                m_RopePosition = new Vector2(165 + m_TitleSafeArea.X, 59 + m_TitleSafeArea.Y);
                m_BalloonPosition = new Vector2(165 + m_TitleSafeArea.X, 84 + m_TitleSafeArea.Y);
                m_DiamondPosition = new Vector2(m_TitleSafeArea.Width / 2 + 1, m_TitleSafeArea.Y + 61 + 32);
                m_ContiunePosition = new Vector2(112 + m_TitleSafeArea.X, 33 + m_TitleSafeArea.Y);
            }
            
        }
        public void DrawAnimals(SpriteBatch inSpriteBatch)
        {
            //Animals
            inSpriteBatch.Draw(m_GameSpriteTexture, m_ImageAnimalBackgroundPosition, m_ImageAnimalBackgroundRect,
                                Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            for (int i = 0; i < m_Inventory.GetItemCount("Animal"); i++)
            {
                
                // Icons step 28 pixels right, the icon width, from the panel's left edge. The
                // third animal (i = 2) sits at X + 88.
                m_ImageAnimalPosition.X = 32 + m_TitleSafeArea.X + 28 * i;
                // The source column follows the world index: world 1 reads X 0 and world 3 reads X
                // 56.
                m_ImageAnimalRect.X = (m_TerrainSection.CurrentLevelInformation.m_WorldIndex -1 )* 28;
                inSpriteBatch.Draw(m_GameSpriteTexture, m_ImageAnimalPosition, m_ImageAnimalRect,
                           Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            }
        }
        public void DrawScore(SpriteBatch inSpriteBatch)
        {
            if (m_IsPlayerTwo == false)
            {
                // The origin is half of the 108 by 23 image, which is (54, 11) after integer
                // division, so the image is centred on m_DiamondBackgroundPos.
                m_CenterVectors.X = m_DiamondImageRect.Width / 2;
                m_CenterVectors.Y = m_DiamondImageRect.Height / 2;
                inSpriteBatch.Draw(m_GameSpriteTexture, m_DiamondBackgroundPos, m_DiamondImageRect,
                                    Color.White, 0f, m_CenterVectors, 1f, SpriteEffects.None, 1f);
                DrawMultiText(inSpriteBatch, m_Inventory.GetItemCount("Diamond"), m_DiamondPosition);
            }
        }
        public void DrawText(SpriteBatch inSpriteBatch, int number, Vector2 position)
        {
            //Background
            inSpriteBatch.Draw(m_GameSpriteTexture, m_BackgroundPosition, m_GUIRect,
                              Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            // Picks a digit glyph from a strip of 12-pixel cells at Y 218, so number is meant to
            // be 0 to 9; 7 reads the cell at X 84.
            inSpriteBatch.Draw(m_GameSpriteTexture, position, new Rectangle(number * 12,218,12,14),
                              Color.White);
        }

        /// <summary>
        /// Draws a number as hundreds, tens and ones, 18 pixels apart. position is a struct passed
        /// by value, so the shift below does not move the caller's vector. For 257, the digits 2, 5
        /// and 7 land at X-27, X-9 and X+9. From 1000 up, every leading digit goes into the
        /// hundreds slot, so 1234 shows 12, 3, 4.
        /// </summary>
        public void DrawMultiText(SpriteBatch inSpriteBatch, int number, Vector2 position)
        {
            int result = 0;

            //Hundreds Position
            position.X = position.X - 27;
            position.Y = position.Y - 9;

            result = number / 100;
           
            inSpriteBatch.DrawString(m_SpriteFont, result.ToString(), position, Color.White);

            result = (number / 10) % 10;
            inSpriteBatch.DrawString(m_SpriteFont, result.ToString(), new Vector2(position.X + 18, position.Y), Color.White);

            //One Position
            result = number % 10;
            inSpriteBatch.DrawString(m_SpriteFont, result.ToString(), new Vector2(position.X + 36, position.Y), Color.White);
        }

        /// <summary>
        /// Draws m_MaxContinue slots: filled for indices below ContinuesLeft, empty from there on.
        /// With 3 slots and 1 left, slot 0 is full and slots 1 and 2 are empty. The first player's
        /// icons run right in 26-pixel steps, and the full icon depends on IsToby. The second
        /// player's icons run left from the same anchor and always use the alternate icon.
        /// </summary>
        public void DrawHealth(SpriteBatch inSpriteBatch)
        {
            //Draw Sprite Sheet Correct Ones
            for (int i = 0; i < LevelHelper.CurrentPlayerInformation.m_MaxContinue; i++)
            {
                if (m_IsPlayerTwo == false)
                {
                    if (m_Player.IsToby)
                    {
                        if (i >= m_Player.ContinuesLeft)
                        {
                            inSpriteBatch.Draw(m_GameSpriteTexture, new Vector2(m_ContiunePosition.X + i * 26, m_ContiunePosition.Y), m_GUIRectHealthEmpty,
                                               Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        }
                        else
                        {
                            inSpriteBatch.Draw(m_GameSpriteTexture, new Vector2(m_ContiunePosition.X + i * 26, m_ContiunePosition.Y), m_GUIRectHealthFull,
                                               Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        }
                    }
                    else
                    {
                        if (i >= m_Player.ContinuesLeft)
                        {
                            inSpriteBatch.Draw(m_GameSpriteTexture, new Vector2(m_ContiunePosition.X + i * 26, m_ContiunePosition.Y), m_GUIRectHealthEmpty,
                                               Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        }
                        else
                        {
                            inSpriteBatch.Draw(m_GameSpriteTexture, new Vector2(m_ContiunePosition.X + i * 26, m_ContiunePosition.Y), m_GuiContinueRectForNana,
                                               Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                        }
                    }
                }
                else
                {
                    if (i >= m_Player.ContinuesLeft)
                    {
                        inSpriteBatch.Draw(m_GameSpriteTexture, new Vector2(m_ContiunePosition.X - (i * 26), m_ContiunePosition.Y), m_GUIRectHealthEmpty,
                                           Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                    }
                    else
                    {
                        inSpriteBatch.Draw(m_GameSpriteTexture, new Vector2(m_ContiunePosition.X - (i * 26), m_ContiunePosition.Y), m_GuiContinueRectForNana,
                                           Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                    }
                 }
            }
        }
        public void Draw(SpriteBatch inSpriteBatch)
        {
            // Shown only in the UP ascending state, at a fixed screen position rather than one
            // relative to the title-safe area.
            if (m_Camera.CurrentAscendingState == ASCENDINGSTATE.UP)
            {
                inSpriteBatch.DrawString(m_MiniSpriteFont, "Press ESC To Skip", new Vector2(1000, 640), Color.White);
            }
            
            // HideGUI suppresses the panel, counts, score and animals, but not the timer or the
            // chest message below.
            if (!m_TerrainSection.HideGUI)
            {
                //DrawScore
                if (m_Player.IsToby)
                {
                    inSpriteBatch.Draw(m_GameSpriteTexture, m_BackgroundPosition, m_GUIRect,
                                      Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                }
                else
                {
                    inSpriteBatch.Draw(m_GameSpriteTexture, m_BackgroundPosition, m_NanaBackgroundRect,
                                      Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                }
                //DrawHealth()
                DrawHealth(inSpriteBatch);

                m_TextureRect.X = (int)(ObstacleHelper.GetObstacleDataGivenIndex().TexturePosition[0, 0].X * 32f);
                m_TextureRect.Y = (int)(ObstacleHelper.GetObstacleDataGivenIndex().TexturePosition[0, 0].Y * 32f);

                inSpriteBatch.DrawString(m_BigSpriteFont, m_Player.Health.ToString(), m_HealthPosition, Color.White);
                inSpriteBatch.DrawString(m_SpriteFont, m_Inventory.GetItemCount("RopePickup").ToString(), m_RopePosition, Color.White);
                inSpriteBatch.DrawString(m_SpriteFont, m_Inventory.GetItemCount("Balloon").ToString(), m_BalloonPosition, Color.White);
                //DrawScore
                if (!m_IsPlayerTwo)
                {
                    DrawScore(inSpriteBatch);
                    DrawAnimals(inSpriteBatch);
                }
            }
            // The timer appears only for the first player during the START state. Its origin is
            // the centre of the 258 by 62 frame, (129, 31), matching how m_TimerPos is placed.
            if (!m_IsPlayerTwo && m_Camera.CurrentAscendingState == ASCENDINGSTATE.START)
            {
                m_CenterVectors.X = m_TimerRect.Width / 2;
                m_CenterVectors.Y = m_TimerRect.Height / 2;
                //Draw Timer
                inSpriteBatch.Draw(m_GameSpriteTexture, m_TimerPos, m_TimerRect,
                                   Color.White, 0f, m_CenterVectors, 1f, SpriteEffects.None, 1f);
                inSpriteBatch.DrawString(m_BigSpriteFont, m_TerrainSection.CurrentGameTimeString, m_TimerTextPos, Color.White,
                                   0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            }
            // This is a static flag on GoalItem, so the message shows on every HUD drawn while it
            // is set.
            if (GoalItem.drawBothPlayerNeedToBeCloseToTreasure)
            {
                inSpriteBatch.DrawString(m_font12, "Both players must be near the chest to unlock it", new Vector2(380,150), Color.White);
            }
        }

        /// <summary>
        /// Starts the animation already in its sliding phase. With both flags set, Update skips the
        /// mid-screen move and the frame steps and slides the timer up from the bottom position.
        /// The current frame in m_TimerRect is left unchanged.
        /// </summary>
        public void SetTimerPos()
        {
            m_Camera.ShouldAnimateGUI = true;
            m_IsTimerPosSet = true;
            m_TimerShown = true;
            m_AnimationIndex = 0;
            m_TimerPos = new Vector2(m_TitleSafeArea.Width / 2 + m_TitleSafeArea.X, m_TitleSafeArea.Height - 73);
            m_TimerTextPos = new Vector2(m_TitleSafeArea.Width / 2 + m_TitleSafeArea.X - 120, m_TimerPos.Y - 18);
        }

        /// <summary>
        /// Runs the timer intro only while the camera asks for it: move to mid-screen, step through
        /// four sheet frames, then slide up to the top.
        /// </summary>
        public void Update(GameTime inGameTime)
        {
            if (m_Camera.ShouldAnimateGUI)
            {
                if (!m_IsTimerPosSet)
                {
                    m_IsTimerPosSet = true;
                    //Set Position to Middle
                    m_TimerPos.Y = m_TitleSafeArea.Height / 2;
                    m_TimerTextPos.Y = m_TimerPos.Y - 18;
                    m_AnimationIndex = 0;
                    m_CurrentTime = 0;

                    //Reset Spritesheet every time its started
                    m_TimerRect.X = 258 * m_AnimationIndex;
                }
                if (!m_TimerShown)
                {
                    //Timer Rect Sliding Down
                    m_CurrentTime += inGameTime.ElapsedGameTime.TotalMilliseconds;
                    //Change Spritesheet
                    if (m_CurrentTime >= 66)
                    {
                        m_CurrentTime = 0;
                        // One step per 66 ms: ticks at 66, 132, 198 and 264 ms select frames at X
                        // 0, 258, 516 and 774. The tick at 330 ms, with the index at 4, ends
                        // stepping.
                        if (m_AnimationIndex < 4)
                        {
                            m_TimerRect.X = 258 * m_AnimationIndex;
                            m_AnimationIndex++;
                        }
                        else
                        {
                            m_TimerShown = true;
                        }
                    }
                }
                else
                {
                    //Slide it into the positon
                    m_TimerPos.Y -= m_Speed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
                    m_TimerTextPos.Y -= m_Speed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
                    // Stops 34 pixels below the area's top and clamps so overshoot never shows. It
                    // then clears the camera flag and both state flags, so the next run starts
                    // again from mid-screen.
                    if (m_TimerPos.Y <= m_TitleSafeArea.Y+34)
                    {
                        m_TimerPos.Y = m_TitleSafeArea.Y+34;
                        m_TimerTextPos.Y = m_TimerPos.Y - 18;
                        m_Camera.ShouldAnimateGUI = false;
                        m_IsTimerPosSet = false;
                        m_TimerShown = false;
                    }


                }
            }
        }

    }

}
