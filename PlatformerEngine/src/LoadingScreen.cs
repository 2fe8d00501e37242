/*
 * Shows a fading title card with the world name and a world/act line before a level starts,
 * keeping all its state in static fields. SetLevelInformation picks the texts and background sound
 * for a level, and ShowLoadingScreen starts the card. Update runs the fade-in, hold and fade-out
 * and keeps the world's sound playing, and Draw renders the card while m_IsScreenShown is true.
 * Init loads the font, divider texture and input handler that Update and Draw use.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PlatformerEngine
{
    static class LoadingScreen
    {
        public static GameLibraries.IInputHandler m_IHandler;
        public static Texture2D m_BackgroundTexture;
        public static Texture2D m_DividerTexture;
        public static Vector2 m_MenuWorldNamePosition;
        public static Vector2 m_MenuWorldDivider;
        public static Vector2 m_MenuWorldAndActPosition;

        public static string m_WorldNameText;
        public static string m_WorldAndActText;

        public static SpriteFont m_Font;
        public static float m_Alpha;
        public static bool m_IsScreenShown = false;
        public static bool m_ShouldGoBack;
        public static bool m_IsDelaying;
        public static float m_CurrentTime;
        public static float m_DelayTime;
        public static bool m_FadingOut = false;
        public static float m_EffectSpeed;
        public static float m_DeclineSpeed;

        public static string m_BackgroundSoundFileName;

        /// <summary>
        /// Holds the level passed to SetLevelInformation; ShowLoadingScreen reads its world index,
        /// so SetLevelInformation must be called first.
        /// </summary>
        static LevelInformation il;

        public static void Init(ref Texture2D inBackgroundTexture, Game inGame)
        {
            m_DividerTexture = ScreenEffects.CreateTexture(320, 4, inGame);
            m_BackgroundTexture = inBackgroundTexture;
            m_Font = inGame.Content.Load<SpriteFont>("Fonts/Micro");
            m_IHandler = (GameLibraries.IInputHandler)inGame.Services.GetService(typeof(GameLibraries.IInputHandler));
            m_Alpha = 0;

            m_MenuWorldNamePosition = new Vector2(640, 320);
            m_MenuWorldDivider = new Vector2(480, 334);
            m_MenuWorldAndActPosition = new Vector2(640, 360);

            m_BackgroundSoundFileName = "";
        }

        /// <summary>
        /// Maps world indices 1 to 4 to a title and a sound base name; any other index leaves the
        /// previous title and sound in place. The second line reads e.g. World 2 : Act 3.
        /// </summary>
        public static void SetLevelInformation(LevelInformation inLevelInformation)
        {
            il = inLevelInformation;

            if (inLevelInformation.m_WorldIndex == 1)
            {
                m_WorldNameText = "Mystic Cavern";
                m_BackgroundSoundFileName = "VA Water";
            }
            else if (inLevelInformation.m_WorldIndex == 2)
            {
                m_WorldNameText = "Frozen Cavern";
                m_BackgroundSoundFileName = "VA Ice";
            }
            else if (inLevelInformation.m_WorldIndex == 3)
            {
                m_WorldNameText = "Phoenix Cave";
                m_BackgroundSoundFileName = "VA Volcano";
            }
            else if (inLevelInformation.m_WorldIndex == 4)
            {
                m_WorldNameText = "The Grand Pyramid";
                m_BackgroundSoundFileName = "VA Pyramid";
            }

            m_WorldAndActText = "World " + inLevelInformation.m_WorldIndex + " : Act " + inLevelInformation.m_ActIndex;
        }

        /// <summary>
        /// Restarts the fade from transparent, with a fade speed of 0.004 per ms and a 3000 ms
        /// hold, and cancels any running screen effect. In trial mode, a level past world 1 does
        /// not show the card and raises TrialHelper.goBuyGameScreen instead.
        /// </summary>
        public static void ShowLoadingScreen()
        {
            m_ShouldGoBack = false;
            m_IsScreenShown = true;
            m_CurrentTime = 0;
            m_FadingOut = false;

            m_EffectSpeed = 0.004f;
            m_DeclineSpeed = 0.000006f;
            m_Alpha = 0;
            m_DelayTime = 3000;
            m_CurrentTime = 0;
            m_IsDelaying = false;

            ScreenEffects.CancelCurrentEffect();

            if (TrialHelper.isTrial && il.m_WorldIndex > 1)
            {
                TrialHelper.goBuyGameScreen = true;
                m_IsScreenShown = false;
            }
        }

        /// <summary>
        /// Does nothing while a cutscene is running. Otherwise it stops all sounds if the Opener,
        /// intermission or Ender track is playing, and starts the world's sound, named by the base
        /// name plus " 1", when it is not already playing. It always returns false.
        /// </summary>
        public static bool Update(GameTime inGameTime)
        {
            if (CutSceneHelper.CurentCutsceneState == CutsceneState.STOPED)
            {
                if ((PauseScreen.SoundManager.IsPlaying("Opener") || PauseScreen.SoundManager.IsPlaying("intermission") || PauseScreen.SoundManager.IsPlaying("Ender")))
                {
                    PauseScreen.SoundManager.StopAll();
                }

                if(!PauseScreen.SoundManager.IsPlaying(m_BackgroundSoundFileName + " 1"))
                {
                    PauseScreen.SoundManager.Play(m_BackgroundSoundFileName + " 1");
                }

                // Fades in until alpha reaches 1, holds for m_DelayTime ms, then fades out; at
                // 0.004 per ms each fade takes about 250 ms. The limit is checked before the step
                // is applied, so alpha finishes each fade one frame step past 1 or below 0.
                // Reaching 0 hides the card and starts the OPEN_BLINK effect.
                if (m_IsScreenShown)
                {
                    if (m_FadingOut)
                    {
                        if (m_Alpha <= 0)
                        {
                            m_Alpha = 0;
                            m_IsScreenShown = false;
                            ScreenEffects.ShowEffects(SCREENEFFECTS.OPEN_BLINK);
                        }
                        
                        m_Alpha -= m_EffectSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
                    }
                    else if (!m_FadingOut && !m_IsDelaying)
                    {
                        if (m_Alpha >= 1)
                        {
                            m_Alpha = 1;
                            m_IsDelaying = true;
                        }
                        m_Alpha += m_EffectSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
                    }
                    else if (m_IsDelaying)
                    {
                        m_CurrentTime += (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
                        if (m_CurrentTime >= m_DelayTime)
                        {
                            m_IsDelaying = false;
                            m_FadingOut = true;
                        }
                    }

                    m_IHandler.KeyboardState.WasKeyPressed(Keys.Enter);
                }
            }
            

            return false; 
        }

        /// <summary>
        /// While shown, draws a black 1280×720 backdrop, then the two text lines and the 320-px
        /// divider, all centred on x 640 (the divider starts at 480) and faded by m_Alpha. When
        /// m_ShouldGoBack is set, it clears the flag, hides the card and returns true; otherwise it
        /// returns false.
        /// </summary>
        public static bool Draw(SpriteBatch inSpriteBatch)
        {
            if (m_IsScreenShown)
            {
                inSpriteBatch.Draw(m_BackgroundTexture,
                                new Rectangle(0, 0, 1280, 720), Color.Black);

                inSpriteBatch.DrawString(m_Font, m_WorldNameText, m_MenuWorldNamePosition,
                                new Color(Color.White, m_Alpha), 0f, m_Font.MeasureString(m_WorldNameText) / 2, 1f,
                                SpriteEffects.None, 1f);

                inSpriteBatch.Draw(m_DividerTexture, m_MenuWorldDivider, new Color(Color.White, m_Alpha));

                inSpriteBatch.DrawString(m_Font, m_WorldAndActText, m_MenuWorldAndActPosition,
                                new Color(Color.White, m_Alpha), 0f, m_Font.MeasureString(m_WorldAndActText) / 2, 1f,
                                SpriteEffects.None, 1f);

                if (m_ShouldGoBack)
                {
                    m_ShouldGoBack = false;
                    m_IsScreenShown = false;
                    return true;
                }
            }

            return false;
        }
    }
}
