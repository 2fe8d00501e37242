/*
 * Drives the level-select menu: the player moves between four worlds and their four acts, and a
 * confirmed choice opens a panel with that act's stored time, score, collected animals and total
 * score. Update turns keyboard and gamepad input into changes of m_IndexWorld, m_IndexAct and the
 * WORLD/HISCORE option. The Toggle methods turn those indices into source rectangles and positions
 * on one shared sprite sheet, which Draw then renders. Which worlds and acts can be picked is
 * bounded by the last unlocked level, read in UpdateLevelInformationIn, and CallScreenUp resets
 * the screen to world 1, act 1 on entry. Both Update and Draw report true once m_ShouldGoBack is
 * set.
 */
using System;
using GameLibraries;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace PlatformerEngine
{
    class LevelSelectScreen : MenuPage
    {
        protected SpriteFont m_Font;
        /// <summary>
        /// Set by back or accept input, or when the embedded character screen finishes with a
        /// player chosen; CallScreenUp clears it.
        /// </summary>
        protected bool m_ShouldGoBack;

        /// <summary>
        /// WORLD while choosing a world and act, HISCORE while the stats panel is open; most input
        /// only acts in WORLD.
        /// </summary>
        private LEVELSELECTOPTIONS m_CurrentLevelSelectionOption;
        /// <summary>
        /// Filled by CallHiScore for the selected world and act; DrawAnimals and the HISCORE part
        /// of Draw read it, so it must be set before the HISCORE state is drawn.
        /// </summary>
        protected LevelInformation m_CurrentLevelInformation;

        protected Rectangle m_ImageWorldRect;
        protected Vector2 m_ImageWorldPosition;

        /// <summary>
        /// The X of this rectangle picks one 162-px-wide frame per act (act n at (n−1)×162), and
        /// its position moves down 36 px per act.
        /// </summary>
        protected Rectangle m_HighlightActRect;
        protected Vector2 m_HighlightActPosition;

        protected Rectangle m_ImageWorldSelectionRect;
        protected Vector2 m_ImageWorldSelectionPosition;

        protected Rectangle m_ImageHiScoreRect;
        protected Vector2 m_ImageHiScorePosition;

        protected Texture2D m_ElementImageSheetP1;

        protected Rectangle m_ImageLeftArrowRect;
        protected Vector2 m_ImageLeftArrowPosition;

        protected Rectangle m_ImageRightArrowRect;
        protected Vector2 m_ImageRightArrowPosition;

        protected Rectangle m_ImageAnimalRect;
        protected Vector2 m_ImageAnimalPosition;

        protected Rectangle m_ImageLockedRect;
        protected Vector2 m_ImageLockedPosition;

        protected string m_TimeText;
        protected Vector2 m_TimeTextPosition;

        protected string m_ScoreText;
        protected Vector2 m_ScoreTextPosition;

        protected Vector2 m_TotalScorePosition;

        /// <summary>
        /// Forwards to the embedded character selection screen, which holds the player choice.
        /// </summary>
        public bool IsTwoPlayer
        {
            get
            {
                return m_PlayerNumSelectScreen.IsTwoPlayer;
            }
        }

        public bool IsToby
        {
            get
            {
                return m_PlayerNumSelectScreen.IsToby;
            }
        }

        /// <summary>
        /// While true, Update hands input to m_PlayerNumSelectScreen instead of this screen, and
        /// Draw also draws that screen over this one.
        /// </summary>
        protected bool m_IsShowingPlayerSelectScreen;
        protected List<LevelInformation> m_ListOfLevelInformation;
        
        protected TimeSpan inTimeSpan;

        private CharacterSelectionScreen m_PlayerNumSelectScreen;
        protected MenuScreen m_PointerCurrent = MenuScreen.PREVIOUS_SCREEN;

        /// <summary>
        /// Current world and act, both 1-based; the world stays within 1..4, and the act stays
        /// within 1..4, or within 1..m_IndexActMax in the last unlocked world.
        /// </summary>
        private int m_IndexWorld = 1;
        private int m_IndexAct = 1;
        
        /// <summary>
        /// World and act of the last unlocked level, refreshed by UpdateLevelInformationIn; a world
        /// above m_IndexWorldMax counts as locked.
        /// </summary>
        private int m_IndexWorldMax = 1;
        private int m_IndexActMax = 1;

        public LEVELSELECTOPTIONS CurrentLevelSelectionOption
        {
            get { return m_CurrentLevelSelectionOption; }
            set { m_CurrentLevelSelectionOption = value; }
        }

        public LevelInformation CurrentLevelInformation
        {
            get { return m_CurrentLevelInformation; }
            set { m_CurrentLevelInformation = value; }
        }

        public List<LevelInformation> ListOfLevelInformation
        {
            get { return m_ListOfLevelInformation; }
            set { m_ListOfLevelInformation = value; }
        }

        /// <summary>
        /// Sets fixed source rectangles on the element sheet and fixed screen positions; every x
        /// coordinate is 320 plus an offset, and the act highlight and lock overlay share the start
        /// point (466, 400), with 36-px rows below the world panel at y 186. The character screen
        /// gets this page's own sprite batch field, set by the base constructor, and no parent.
        /// </summary>
        public LevelSelectScreen(Texture2D inBackground, Microsoft.Xna.Framework.Game inGame, MenuPage inParent,
            ref SpriteBatch inSpriteBatch, ref MenuScreen inMenuScreen, ref Texture2D inElementImageSheetP1) :
            base(inBackground, inGame, inParent, ref inSpriteBatch, ref inMenuScreen)
        {
            m_PlayerNumSelectScreen = new CharacterSelectionScreen(inBackground, inGame, null,
                ref m_SpriteBatch, ref inMenuScreen, ref inElementImageSheetP1);

            // 648 is 4 × 162, the column after the four 162-px act and world frames; the same x
            // marks the locked world panel.
            m_ImageLockedRect = new Rectangle(648, 812, 162, 36);

            m_ImageLockedPosition = Vector2.Zero;
            m_ImageLockedPosition.X = 320 + 146;
            m_ImageLockedPosition.Y = 400;

            m_ImageWorldRect = new Rectangle(0, 110, 254, 500);

            m_ImageWorldPosition = Vector2.Zero;
            m_ImageWorldPosition.X = 100 + 320;
            m_ImageWorldPosition.Y = 150;

            m_HighlightActRect = new Rectangle(0, 812, 162, 36);

            m_HighlightActPosition = Vector2.Zero;
            m_HighlightActPosition.X = 320 + 146;
            m_HighlightActPosition.Y = 400;

            m_ImageWorldSelectionRect = new Rectangle(0, 610, 162, 202);

            m_ImageWorldSelectionPosition = Vector2.Zero;
            m_ImageWorldSelectionPosition.X = 320 + 146;
            m_ImageWorldSelectionPosition.Y = 186;

            m_ImageHiScoreRect = new Rectangle(0, 876, 256, 354);

            m_ImageHiScorePosition = Vector2.Zero;
            m_ImageHiScorePosition.X = 320 + 208;
            m_ImageHiScorePosition.Y = 330;

            m_ImageLeftArrowRect = new Rectangle(0, 848, 28, 28);

            m_ImageLeftArrowPosition = Vector2.Zero;
            m_ImageLeftArrowPosition.X = 320 + 42;
            m_ImageLeftArrowPosition.Y = 347;

            m_ImageRightArrowRect = new Rectangle(0, 848, 28, 28);

            m_ImageRightArrowPosition = Vector2.Zero;
            m_ImageRightArrowPosition.X = 320 + 378;
            m_ImageRightArrowPosition.Y = 347;

            // Animal icons are 22 px wide, with two adjacent frames per world.
            m_ImageAnimalRect = new Rectangle(0, 1232, 22, 28);

            m_ImageAnimalPosition = Vector2.Zero;
            m_ImageAnimalPosition.X = 320 + 260;
            m_ImageAnimalPosition.Y = 475;

            m_TimeText = "00:00:00";
            m_TimeTextPosition = Vector2.Zero;
            m_TimeTextPosition.X = 320 + 285;
            m_TimeTextPosition.Y = 409;

            m_ScoreText = "000/000";
            m_ScoreTextPosition = Vector2.Zero;
            m_ScoreTextPosition.X = 320 + 285;
            m_ScoreTextPosition.Y = 442;

            m_ElementImageSheetP1 = inElementImageSheetP1;

            m_TotalScorePosition.X = 320 + 264;
            m_TotalScorePosition.Y = 520;

            m_Font = m_Game.Content.Load<SpriteFont>("Fonts/Micro");

            inTimeSpan = new TimeSpan();
        }

        /// <summary>
        /// Reads the last unlocked level and stores its world and act as the selection limits. It
        /// only switches the world panel to the locked frame when the current world now exceeds the
        /// limit; it never switches it back, which ToggleNextScreenPointerForWorld does on the next
        /// world change.
        /// </summary>
        public void UpdateLevelInformationIn()
        {
            LevelInformation lastLevelIn = LevelHelper.GetTheLastUnLockedLevel();
            m_IndexWorldMax = lastLevelIn.m_WorldIndex;
            m_IndexActMax = lastLevelIn.m_ActIndex;
            if (m_IndexWorld > m_IndexWorldMax)
            {
                m_ImageWorldSelectionRect.X = 648;
            }
        }
        
        /// <summary>
        /// Looks up the stored record for the selected world and act and formats its stats.
        /// m_TimeFinished is used as milliseconds; the time string is minutes:seconds:hundredths
        /// with no zero padding, e.g. 83450 ms gives 1:23:45 and 65030 ms gives 1:5:3.
        /// </summary>
        public void CallHiScore()
        {
            m_CurrentLevelInformation = LevelHelper.GetLevelInformationBasedOnWorldAndAct(m_IndexWorld, m_IndexAct);
            inTimeSpan = new TimeSpan(0, 0, 0, 0, m_CurrentLevelInformation.m_TimeFinished);
            m_TimeText = inTimeSpan.Minutes + ":" + inTimeSpan.Seconds + ":" + inTimeSpan.Milliseconds / 10;
            m_ScoreText = m_CurrentLevelInformation.m_Score.ToString() + "/" + m_CurrentLevelInformation.m_ScoreMax.ToString();
        }

        /// <summary>
        /// Moves one world left or right and rebuilds every rectangle that depends on the world.
        /// Going left at world 1 or right at world 4 returns without changing anything, so the
        /// later clamps never fire from this path. The act always resets to 1, with the highlight
        /// on the top row.
        /// </summary>
        public void ToggleNextScreenPointerForWorld(bool isMoveLeft)
        {
            if (isMoveLeft && m_IndexWorld == 1 || !isMoveLeft && m_IndexWorld == 4)
            {
                return;
            }

            m_IndexAct = 1;
            
            m_HighlightActRect.X = (m_IndexAct - 1) * 162;
            m_HighlightActPosition.Y = 400 + (m_IndexAct - 1) * 36;
            m_HighlightActPosition.X = 320 + 146;
            
            if(isMoveLeft)
            {
                m_IndexWorld--;
                if (m_IndexWorld < 1)
                {
                    m_IndexWorld = 1;
                }
            }
            else
            {
                m_IndexWorld++;
                if (m_IndexWorld > 4)
                {
                    m_IndexWorld = 4;
                }
            }

            // Even frame of this world's animal pair: world 3 gives (3−1)×2×22 = 88.
            m_ImageAnimalRect.X = (m_IndexWorld - 1) * 2 * 22;
            
            // Locked worlds show the frame at x 648; unlocked ones use their own column, e.g.
            // world 3 at x 324.
            if (m_IndexWorld > m_IndexWorldMax)
            {
                m_ImageWorldSelectionRect.X = 648;
            }
            else
            {
                m_ImageWorldSelectionRect.X = (m_IndexWorld - 1) * 162;
            }

            m_ImageWorldSelectionPosition.Y = 186;
            m_ImageWorldSelectionPosition.X = 320 + 146;
        }

        /// <summary>
        /// Picks the arrow frame: x 28 is the selected look and x 0 the plain one; both arrows
        /// share one frame pair, and Draw flips it for the left arrow.
        /// </summary>
        public void ToggleArrow(bool Left, bool Selected)
        {
            if (Left)
            {
                if (Selected)
                {
                    m_ImageLeftArrowRect.X = 28;
                }
                else
                {
                    m_ImageLeftArrowRect.X = 0;
                }
            }
            else
            {
                if (Selected)
                {
                    m_ImageRightArrowRect.X = 28;
                }
                else
                {
                    m_ImageRightArrowRect.X = 0;
                }
            }
        }

        /// <summary>
        /// Moves the act highlight up or down with wraparound. In a locked world nothing moves. In
        /// a world before the last unlocked one, all four acts cycle, 4 down to 1 and 1 up to 4; in
        /// the last unlocked world only acts 1..m_IndexActMax cycle, so with m_IndexActMax 2,
        /// moving down from act 2 returns to act 1.
        /// </summary>
        public void ToggleNextScreenPointerForAct(bool isMoveUp)
        {
            if (m_IndexWorld > m_IndexWorldMax)
            {
                return;
            }

            if (m_IndexWorld <= m_IndexWorldMax - 1)
            {
                if (isMoveUp)
                {
                    m_IndexAct--;
                    if (m_IndexAct < 1)
                    {
                        m_IndexAct = 4;
                    }
                }
                else
                {
                    m_IndexAct++;
                    if (m_IndexAct > 4)
                    {
                        m_IndexAct = 1;
                    }
                }
            }
            else
            {
                if (isMoveUp)
                {
                    m_IndexAct--;
                    if (m_IndexAct < 1)
                    {
                        m_IndexAct = m_IndexActMax;
                    }
                }
                else
                {
                    m_IndexAct++;
                    if (m_IndexAct > m_IndexActMax)
                    {
                        m_IndexAct = 1;
                    }
                }
            }
            // Act 3 gives frame x 324 and row y 400 + 2×36 = 472.
            m_HighlightActRect.X = (m_IndexAct - 1) * 162;
            m_HighlightActPosition.Y = 400 + (m_IndexAct - 1) * 36;
            m_HighlightActPosition.X = 320 + 146;
        }

        /// <summary>
        /// Handles one frame of input. Back and accept are checked before the arrows, so one frame
        /// can both leave HISCORE via back and re-enter it via accept. The four directions form an
        /// else-if chain, so at most one is handled per frame, in the order up, down, left, right,
        /// and each plays its sound even when the HISCORE state ignores the move.
        /// </summary>
        public override bool Update(GameTime gameTime)
        {
            // Once the flag is set, input is no longer read and true is returned each frame until
            // CallScreenUp clears it.
            if (m_ShouldGoBack)
            {
                return true;
            }

            if (m_IsShowingPlayerSelectScreen)
            {
                m_PlayerNumSelectScreen.Update(gameTime);
            }
            else
            {
                // Back is K or the gamepad Jump button, checked with both values of the second
                // argument. In WORLD it leaves the screen; in HISCORE it closes the panel.
                if (m_IHandler.KeyboardState.WasKeyPressed(Keys.K)
                    || PlayerControl.WasGamePadKeyPress("Jump", true)
                    || PlayerControl.WasGamePadKeyPress("Jump", false))
                {
                    PauseScreen.SoundManager.Play("negative");
                    if (m_CurrentLevelSelectionOption == LEVELSELECTOPTIONS.WORLD)
                    {
                        m_ShouldGoBack = true;
                    }
                    else if (m_CurrentLevelSelectionOption == LEVELSELECTOPTIONS.HISCORE)
                    {
                        m_CurrentLevelSelectionOption = LEVELSELECTOPTIONS.WORLD;
                    }
                }

                if (Utils.AcceptPressed())
                {
                    PauseScreen.SoundManager.Play("FX - interface2");
                    if (m_CurrentLevelSelectionOption == LEVELSELECTOPTIONS.WORLD)
                    {
                        // A locked world cannot be opened, though the accept sound has already
                        // played.
                        if (m_IndexWorld <= m_IndexWorldMax)
                        {
                            m_CurrentLevelSelectionOption = LEVELSELECTOPTIONS.HISCORE;
                            CallHiScore();
                        }
                    }
                    else if (m_CurrentLevelSelectionOption == LEVELSELECTOPTIONS.HISCORE)
                    {
                        // Accept on the open panel ends the screen through the same flag as back.
                        m_ShouldGoBack = true;
                    }
                }

                // Releasing A or D returns that arrow to its plain frame; only these two key
                // releases reset the arrows.
                if (m_IHandler.KeyboardState.HasReleasedKey(Keys.A))
                {
                    if (m_CurrentLevelSelectionOption == LEVELSELECTOPTIONS.WORLD)
                    {
                        ToggleArrow(true, false);
                    }
                }
                else if (m_IHandler.KeyboardState.HasReleasedKey(Keys.D))
                {
                    if (m_CurrentLevelSelectionOption == LEVELSELECTOPTIONS.WORLD)
                    {
                        ToggleArrow(false, false);
                    }
                }

                if (m_IHandler.KeyboardState.WasKeyPressed(Keys.W) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Up)
                    || PlayerControl.WasGamePadKeyPress("Up", true)
                    || PlayerControl.WasGamePadKeyPress("Up", false))
                {
                    PauseScreen.SoundManager.Play("FX - interface");
                    if (m_CurrentLevelSelectionOption == LEVELSELECTOPTIONS.WORLD)
                    {
                        ToggleNextScreenPointerForAct(true);
                    }
                }
                else if (m_IHandler.KeyboardState.WasKeyPressed(Keys.S) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Down)
                    || PlayerControl.WasGamePadKeyPress("Down", true)
                    || PlayerControl.WasGamePadKeyPress("Down", false))
                {
                    PauseScreen.SoundManager.Play("FX - interface");
                    if (m_CurrentLevelSelectionOption == LEVELSELECTOPTIONS.WORLD)
                    {
                        ToggleNextScreenPointerForAct(false);
                    }
                }
                else if (m_IHandler.KeyboardState.WasKeyPressed(Keys.A) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Left)
                    || PlayerControl.WasGamePadKeyPress("Left", true)
                    || PlayerControl.WasGamePadKeyPress("Left", false))
                {
                    PauseScreen.SoundManager.Play("FX - interface");
                    if (m_CurrentLevelSelectionOption == LEVELSELECTOPTIONS.WORLD)
                    {
                        // Left and right change the world, then show that arrow in its selected
                        // frame.
                        ToggleNextScreenPointerForWorld(true);
                        ToggleArrow(true, true);
                    }
                }
                else if (m_IHandler.KeyboardState.WasKeyPressed(Keys.D) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Right)
                    || PlayerControl.WasGamePadKeyPress("Right", true)
                    || PlayerControl.WasGamePadKeyPress("Right", false))
                {
                    PauseScreen.SoundManager.Play("FX - interface");
                    if (m_CurrentLevelSelectionOption == LEVELSELECTOPTIONS.WORLD)
                    {
                        ToggleNextScreenPointerForWorld(false);
                        ToggleArrow(false, true);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Resets the screen on entry: setting the world to 2 and moving left lands on world 1, act
        /// 1, and rebuilds the highlight, animal and world panel rectangles through the normal move
        /// path. UpdateLevelInformationIn runs after that, so the panel is first chosen against the
        /// previous limits and is corrected only if world 1 is now locked.
        /// </summary>
        public override void CallScreenUp()
        {
            m_ShouldGoBack = false;
            m_IndexWorld = 2;
            m_IsShowingPlayerSelectScreen = false;
            ToggleNextScreenPointerForWorld(true);
            m_CurrentLevelSelectionOption = LEVELSELECTOPTIONS.WORLD;

            UpdateLevelInformationIn();
        }

        /// <summary>
        /// Draws one icon per animal in the level, 22 px apart from x 580, reusing the shared
        /// rectangle and position fields. Icons with an index below m_AnimalsCollected get the
        /// world's even frame and the rest get the odd frame: in world 2 with 3 of 5 collected,
        /// icons 0–2 use x 44 and icons 3–4 use x 66. The rectangle keeps the last frame
        /// afterwards; ToggleNextScreenPointerForWorld resets it.
        /// </summary>
        public void DrawAnimals()
        {
            for(int i = 0; i < m_CurrentLevelInformation.m_AnimalsMax; i++)
            {
                m_ImageAnimalPosition.X = 320 + 260 + 22*(i);

                if(i > m_CurrentLevelInformation.m_AnimalsCollected - 1)
                {
                    m_ImageAnimalRect.X = (((m_IndexWorld - 1)*2) + 1) * 22;
                }
                else
                {
                    m_ImageAnimalRect.X = (m_IndexWorld - 1) * 2 * 22;
                }

                m_SpriteBatch.Draw(m_ElementImageSheetP1, m_ImageAnimalPosition,
                        m_ImageAnimalRect, Color.White, 0f,
                        Vector2.Zero, 1f, SpriteEffects.None, 1.0f);
            }
        }

        /// <summary>
        /// Covers act rows that cannot be picked with the lock image. Only the last unlocked world
        /// and locked worlds get overlays. The last unlocked world is covered from row
        /// m_IndexActMax, e.g. rows 2 and 3 at y 472 and 508 when two acts are open, and a locked
        /// world has all four rows covered from 0. Earlier worlds show none.
        /// </summary>
        public void DrawLockedActs()
        {
            int startAt = m_IndexActMax;
            if (m_IndexWorld > m_IndexWorldMax)
            {
                startAt = 0;
            }

            if (m_IndexWorld > m_IndexWorldMax - 1)
            {
                for (int i = startAt; i < 4; i++)
                {
                    m_ImageLockedPosition.Y = 400 + i * 36;
                    m_SpriteBatch.Draw(m_ElementImageSheetP1, m_ImageLockedPosition,
                                   m_ImageLockedRect, Color.White, 0f,
                                   Vector2.Zero, 1f, SpriteEffects.None, 1.0f);
                }
            }
        }

        /// <summary>
        /// Draws in this order: world background, world panel, arrows, act highlight, then lock
        /// overlays, so they cover the highlight, and finally the HISCORE panel with its texts and
        /// animals.
        /// </summary>
        public override bool Draw(GameTime gameTime)
        {
            m_SpriteBatch.Draw(m_ElementImageSheetP1, m_ImageWorldPosition,
                                m_ImageWorldRect, Color.White, 0f,
                                Vector2.Zero, 1f, SpriteEffects.None, 1.0f);

            m_SpriteBatch.Draw(m_ElementImageSheetP1, m_ImageWorldSelectionPosition,
                                m_ImageWorldSelectionRect, Color.White, 0f,
                                Vector2.Zero, 1f, SpriteEffects.None, 1.0f);

            // The left arrow is hidden at world 1 and the right one at world 4, matching the
            // movement limits; the left arrow reuses the right arrow's frame, flipped.
            if(m_IndexWorld != 1)
            {
                m_SpriteBatch.Draw(m_ElementImageSheetP1, m_ImageLeftArrowPosition,
                                    m_ImageLeftArrowRect, Color.White, 0f,
                                    Vector2.Zero, 1f, SpriteEffects.FlipHorizontally, 1.0f);
            }

            if(m_IndexWorld != 4)
            {
                m_SpriteBatch.Draw(m_ElementImageSheetP1, m_ImageRightArrowPosition,
                                    m_ImageRightArrowRect, Color.White, 0f,
                                    Vector2.Zero, 1f, SpriteEffects.None, 1.0f);
            }
            m_SpriteBatch.Draw(m_ElementImageSheetP1, m_HighlightActPosition,
                                m_HighlightActRect, Color.White, 0f,
                                Vector2.Zero, 1f, SpriteEffects.None, 1.0f);
            
            DrawLockedActs();
            
            if (m_CurrentLevelSelectionOption == LEVELSELECTOPTIONS.HISCORE)
            {
                 
                m_SpriteBatch.Draw(m_ElementImageSheetP1, m_ImageHiScorePosition,
                                m_ImageHiScoreRect, Color.White, 0f,
                                Vector2.Zero, 1f, SpriteEffects.None, 1.0f);

                m_SpriteBatch.DrawString(m_Font, m_TimeText, m_TimeTextPosition, Color.White,
                    0f, Vector2.Zero, 1, SpriteEffects.None, 0.2f);

                m_SpriteBatch.DrawString(m_Font, m_ScoreText, m_ScoreTextPosition, Color.White,
                    0f, Vector2.Zero, 1, SpriteEffects.None, 0.2f);

                DrawAnimals();

                // The total is recomputed every frame from the stored time in seconds, the score
                // and the animals collected.
                int totalScore = LeaderboardHelper.CalculateScore(Utils.MilisecToSec(m_CurrentLevelInformation.m_TimeFinished), 
                    m_CurrentLevelInformation.m_Score, m_CurrentLevelInformation.m_AnimalsCollected);

                m_SpriteBatch.DrawString(m_Font, totalScore.ToString(), m_TotalScorePosition, Color.White,
                    0f, Vector2.Zero, 1, SpriteEffects.None, 0.2f);
            }

            // When the character screen reports it is finished, a chosen player ends this screen;
            // otherwise the character screen closes and this screen takes input again.
            if (m_IsShowingPlayerSelectScreen && m_PlayerNumSelectScreen.Draw(gameTime))
            {
                if (m_PlayerNumSelectScreen.IsPlayerSelected)
                {
                    m_ShouldGoBack = true;
                }
                else
                {
                    m_IsShowingPlayerSelectScreen = false;
                }
            }

            if (m_ShouldGoBack)
            {
                return true;
            }

            return false;
        }
    }
}
