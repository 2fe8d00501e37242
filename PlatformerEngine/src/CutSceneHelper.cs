/*
 * Plays full-screen cutscenes. FlipCutscene animates two textures as a page flip: the first page
 * slides up and back down while the second grows toward full size, and in its final state keys
 * restart or tune the animation. CutScene loads a list of Page objects from content by name, keeps
 * page 0 as a background drawn under everything, and steps Currentindex through the other pages by
 * each page's TimeSpan in milliseconds, starting white or black screen flashes on pages marked
 * Fade. Callers must run Load before CallCutScene, then Update and Draw each frame; Stop or the
 * end of the list stops it and marks the shared CutSceneHelper state as stopped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Design;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Input;
using LevelLibrary;
using Soopah.Xna.Input;
using GameLibraries;

namespace PlatformerEngine
{
    /// <summary>
    /// Runs as a state machine: FIRST slides the first page up, FIRSTUP brings it back down beneath
    /// the growing second page, and SECOND holds until input.
    /// </summary>
    class FlipCutscene
    {
        public CutsceneState CurentCutsceneState;
        public CutsceneFlipState CurentCutsceneFlipState = CutsceneFlipState.FIRST;

        Texture2D FirstPage;
        Texture2D SecondPage;
        Texture2D BufferPage;

        // input
        protected IInputHandler m_IHandler;

        Vector2 PositionFirstPage;
        float ScaleFirstPage;
        Game Game;
        float ScaleSpeed;

        Vector2 CenterVector;

        Vector2 Speed;

        Vector2 MovementOffset;

        float OriginalScaleSize;

        /// <summary>
        /// Source rectangle for both textures, so each is clipped to a 1280x720 area.
        /// </summary>
        Rectangle ScreenRectangle = new Rectangle(0, 0,
                1280, 720);

        public FlipCutscene(Game inGame)
        {
            FirstPage = inGame.Content.Load<Texture2D>("paused");
            SecondPage = inGame.Content.Load<Texture2D>("StageClear");
            Game = inGame;

            // Used as both draw position and origin, so a page drawn here at scale 1 covers the
            // screen and any scaling happens about this point.
            CenterVector = new Vector2(640, 320);
            Speed = new Vector2(0, 1.1f);
            PositionFirstPage = CenterVector;
            ScaleFirstPage = 0.8f;
            OriginalScaleSize = ScaleFirstPage;
            // Spreads the growth from 0.8 to 1 over 2.5 times CenterVector.Y of travel at Speed.Y:
            // 0.2 / (800 / 1.1) ≈ 0.000275 scale per millisecond, so a full growth takes about 727
            // ms.
            ScaleSpeed = (1f - ScaleFirstPage) / ((CenterVector.Y * 2.5f) / (Speed.Y));
            m_IHandler = (IInputHandler)inGame.Services.GetService(typeof(IInputHandler));
        }

        /// <summary>
        /// Both pages use depth 1, so the later call draws on top under the default sort mode: here
        /// the second page covers the first, in the else branch the sliding first page covers the
        /// second.
        /// </summary>
        public void Draw(SpriteBatch inSpriteBatch)
        {
            if (CurentCutsceneFlipState == CutsceneFlipState.SECOND ||
                CurentCutsceneFlipState == CutsceneFlipState.FIRSTUP)
            {
                inSpriteBatch.Draw(
                    FirstPage,
                    PositionFirstPage,
                    ScreenRectangle,
                    Color.White,
                    0, CenterVector,
                    1, SpriteEffects.None, 1);
                inSpriteBatch.Draw(
                    SecondPage,
                    CenterVector,
                    ScreenRectangle,
                    Color.White,
                    0, CenterVector,
                    ScaleFirstPage, SpriteEffects.None, 1);
            }
            else
            {
                inSpriteBatch.Draw(
                    SecondPage,
                    CenterVector,
                    ScreenRectangle,
                    Color.White,
                    0, CenterVector,
                    ScaleFirstPage, SpriteEffects.None, 1);
                inSpriteBatch.Draw(
                    FirstPage,
                    PositionFirstPage,
                    ScreenRectangle,
                    Color.White,
                    0, CenterVector,
                    1, SpriteEffects.None, 1);
            }
        }
        public void Update(GameTime inGameTime)
        {
            // Puts position, scale and speed in the window title every frame so the tuning keys in
            // SECOND can be watched.
            Game.Window.Title = "POSITION: " + PositionFirstPage.ToString() +
                " OriginalSCALE:" + OriginalScaleSize + " SCALE:" + ScaleFirstPage + " SPEED:" + Speed.ToString();
            if (CurentCutsceneFlipState == CutsceneFlipState.FIRST)
            {
                // The second page only starts growing once the first page is half its travel above
                // the centre, at Y ≤ -160.
                if (PositionFirstPage.Y <= -CenterVector.Y / 2)
                {
                    ScaleFirstPage += ((ScaleSpeed) * (float)inGameTime.ElapsedGameTime.TotalMilliseconds);
                }
                // At Y ≤ -320 the first page has left view and the flip switches to FIRSTUP, which
                // also swaps the draw order.
                if (PositionFirstPage.Y <= -CenterVector.Y)
                {
                    CurentCutsceneFlipState = CutsceneFlipState.FIRSTUP;
                }
                else
                {
                    // Movement is per millisecond: at 1.1 and a 16.7 ms frame the page rises about
                    // 18 px.
                    MovementOffset = -Speed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
                    PositionFirstPage.X += MovementOffset.X;
                    PositionFirstPage.Y += MovementOffset.Y;
                }
            }
            else if(CurentCutsceneFlipState == CutsceneFlipState.FIRSTUP)
            {
                // Per-frame increments overshoot 1, so position and scale are snapped to exact
                // values when SECOND begins.
                if (ScaleFirstPage >= 1)
                {
                    CurentCutsceneFlipState = CutsceneFlipState.SECOND;
                    PositionFirstPage = CenterVector;
                    ScaleFirstPage = 1;
                }
                else
                {
                    ScaleFirstPage += ((ScaleSpeed) * (float)inGameTime.ElapsedGameTime.TotalMilliseconds);
                    // The first page now moves back down while drawn beneath the second page.
                    MovementOffset = Speed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
                    PositionFirstPage.X += MovementOffset.X;
                    PositionFirstPage.Y += MovementOffset.Y;
                }
            }
            else if (CurentCutsceneFlipState == CutsceneFlipState.SECOND)
            {
                // L restarts the flip from FIRST using the possibly tuned OriginalScaleSize and
                // Speed.
                if (m_IHandler.KeyboardState.WasKeyPressed(Keys.L))
                {
                    CurentCutsceneFlipState = CutsceneFlipState.FIRST;
                    ScaleFirstPage = OriginalScaleSize;
                    // Recomputed so the tuned values apply: OriginalScaleSize 0.7 with Speed.Y 1.3
                    // gives 0.3 / (800 / 1.3) ≈ 0.00049 per ms.
                    ScaleSpeed = (1f - ScaleFirstPage) / ((CenterVector.Y * 2.5f) / (Speed.Y));
                    PositionFirstPage = CenterVector;
                }
                if (m_IHandler.KeyboardState.WasKeyPressed(Keys.Up))
                {
                    // Up and Down change the slide speed by 0.2 px per ms; it is only used once L
                    // restarts the flip.
                    Speed.Y += 0.2f;
                }
                if (m_IHandler.KeyboardState.WasKeyPressed(Keys.Down))
                {
                    Speed.Y -= 0.2f;
                }

                if (m_IHandler.KeyboardState.WasKeyPressed(Keys.Left))
                {
                    // Left and Right change the starting scale, which takes effect on the next L
                    // restart.
                    OriginalScaleSize -= 0.1f;
                }
                if (m_IHandler.KeyboardState.WasKeyPressed(Keys.Right))
                {
                    OriginalScaleSize += 0.1f;
                }
            }

        }
    }

    /// <summary>
    /// Pages are shown in list order from index 1, each for its own TimeSpan, over the page-0
    /// background.
    /// </summary>
    internal class CutScene
    {
        /// <summary>
        /// Index 0 is the background, updated and drawn under every other page; the playable pages
        /// are 1 to Count - 1.
        /// </summary>
        protected List<Page> m_PageList;

        // input
        protected IInputHandler m_IHandler;
        protected Game m_Game;

        protected string m_CutSceneName;
        /// <summary>
        /// Milliseconds spent on the current page, reset to 0 on each page change.
        /// </summary>
        protected float m_CurrentTime;

        /// <summary>
        /// Set only when Unload actually releases the pages.
        /// </summary>
        protected bool m_IsUnloaded = false;
        /// <summary>
        /// Set when the last page of an intro, game over or die-with scene fades; Update then waits
        /// for the screen flash to finish before stopping.
        /// </summary>
        protected bool m_FinishedWithCutscenes = false;

        private int ticks = 0;

        // reset time and cutscene stat
        public void CallCutScene()
        {
            CurentCutsceneState = CutsceneState.PLAYING;
            // Starts at 1 because index 0 is the background page.
            Currentindex = 1;
            m_CurrentTime = 0;
            m_FinishedWithCutscenes = false;
        }

        /// <summary>
        /// Update and Draw do nothing while STOPED, which is the state until CallCutScene runs.
        /// </summary>
        public CutsceneState CurentCutsceneState = CutsceneState.STOPED;

        public int Currentindex = 1;
        protected SpriteFont writeFont;

        /// <summary>
        /// Pages are not loaded here; Load must run before Update, Draw or IsFade, since they all
        /// index m_PageList.
        /// </summary>
        public CutScene(Game inGame, string CutSceneName)
        {
            m_Game = inGame;
            m_CutSceneName = CutSceneName;
            writeFont = inGame.Content.Load<SpriteFont>(@"Fonts\microminimini");
        }

        /// <summary>
        /// Unload may keep the pages of intro, game over and die-with scenes loaded, so these can
        /// be called again without another Load.
        /// </summary>
        public void Stop()
        {
            CurentCutsceneState = CutsceneState.STOPED;
            Unload();
            Currentindex = 1;
            m_CurrentTime = 0;
        }

        public bool IsFade()
        {
            // Reports the background page's Fade flag, so it needs a loaded list.
            return m_PageList[0].Fade;
        }

        public void Update(GameTime inGameTime)
        {
            if (CurentCutsceneState == CutsceneState.PLAYING)
            {
                if (m_FinishedWithCutscenes)
                {
                    // Stops only once the screen flash started on the last page has run out.
                    if (ScreenEffects.m_CurrentScreenEffects == SCREENEFFECTS.NONE)
                    {
                        CurentCutsceneState = CutsceneState.STOPED;

						Unload();
						return;
					}
                }
                else
                {
                    // update backgrouns page
                    m_PageList[0].Update(inGameTime);

                    m_PageList[Currentindex].Update(inGameTime);
                    m_CurrentTime += (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
                    // For example, a page with TimeSpan 3000 lasts about 180 frames at 60 frames
                    // per second.
                    if (m_CurrentTime >= m_PageList[Currentindex].TimeSpan)
                    {
                        m_CurrentTime = 0;

                        // if current index finished
                        if (Currentindex >= m_PageList.Count - 1)
                        {
                            if (m_PageList[Currentindex].Fade)
                            {
                                // For intro, game over and die-with scenes the last fading page
                                // starts a white flash and waits for it; other scenes start a
                                // black flash and stay on the last page in PLAYING with the timer
                                // restarted.
                                if (m_CutSceneName == "CutScene/IntroScene" ||
                                    m_CutSceneName == "CutScene/GameOver" ||
                                    IsDieWithScene(m_CutSceneName))
                                {
                                    m_FinishedWithCutscenes = true;
                                    ScreenEffects.ShowEffects(SCREENEFFECTS.FLASH_WHITE);
                                }
                                else
                                {
                                    ScreenEffects.ShowEffects(SCREENEFFECTS.FLASH_BLACK);
                                }
                            }
                            else
                            {
                                // A last page without Fade ends the scene at once.
                                CurentCutsceneState = CutsceneState.STOPED;
                                Unload();
                            }

                        }
                        else
                        {
                            if (m_PageList[Currentindex].Fade)
                            {
                                // Mid-scene fades flash white only for game over and die-with
                                // scenes, so intro pages flash black here; the index advances
                                // either way.
                                if (m_CutSceneName == "CutScene/GameOver" ||
                                    IsDieWithScene(m_CutSceneName))
                                {
                                    ScreenEffects.ShowEffects(SCREENEFFECTS.FLASH_WHITE);
                                }
                                else
                                {
                                    ScreenEffects.ShowEffects(SCREENEFFECTS.FLASH_BLACK);
                                }
                            }
                            Currentindex++;
                        }
                    }
                }
            }
        }

        public void Draw(SpriteBatch inSpriteBatch)
        {
            // Draws while in any state other than STOPED, background first and current page on
            // top.
            if (CurentCutsceneState != CutsceneState.STOPED)
            {
                m_PageList[0].Draw(inSpriteBatch);
                m_PageList[Currentindex].Draw(inSpriteBatch);
                if (m_CutSceneName != "CutScene/IntroScene" &&
                    m_CutSceneName != "CutScene/Ending" &&
                    m_CutSceneName != "CutScene/EndingNana")
                {
                    // The skip hint sits near the bottom right of the 1280x720 screen and is
                    // hidden for the intro and both ending scenes.
                    inSpriteBatch.DrawString(writeFont, "press ESC to skip", new Vector2(1100, 700), Color.White);
                }
            }
        }

        public void Load()
        {
            // The scene name is a content asset holding a list of pages; each page is then
            // initialised with the game.
            m_PageList = m_Game.Content.Load<List<Page>>(m_CutSceneName);
            foreach (Page i in m_PageList)
            {
                i.Init(m_Game);
            }
        }

        public bool IsUnloaded
        {
            get
            {
                return m_IsUnloaded;
            }
        }

        public void Unload()
        {
            // Intro, game over and die-with scenes keep their pages loaded across stops; the
            // others unload each page and set m_IsUnloaded.
            if (m_CutSceneName != "CutScene/IntroScene" &&
                m_CutSceneName != "CutScene/GameOver" &&
                !IsDieWithScene(m_CutSceneName))
			{
				foreach (Page i in m_PageList)
				{
					i.Unload();
				}
				m_IsUnloaded = true;
			}

            // The shared helper state is set to STOPED in every case, whether or not pages were
            // unloaded.
            CutSceneHelper.CurentCutsceneState = CutsceneState.STOPED;
        }

        private bool IsDieWithScene(string sceneName)
        {
            // A case-sensitive substring test, so names such as "CutScene/DieWithTimeNana" count
            // as die-with scenes.
            return sceneName.Contains("DieWith");
        }
    }
}
