/*
 * Shows a status panel for the current player: world and act panels cut from sprite sheets, text
 * counts read from LevelHelper.CurrentPlayerInformation, and two unlock badges. CallScreenUp must
 * run each time the screen opens, because it clears m_ShouldGoBack and is the only place that sets
 * the unlock flags. Update watches for back or accept input, latches m_ShouldGoBack and records
 * the choice in m_Selected. From then on both Update and Draw return true, so the caller can close
 * the page.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PlatformerEngine
{
    internal class GameStatusScreen : MenuPage
    {
        /// <summary>
        /// Source rectangles index into the menu sheets, and each is paired with a fixed screen
        /// position where that piece is drawn.
        /// </summary>
        protected Rectangle m_Background;
        protected Vector2 m_BackgroundPosition;
        protected Rectangle m_WorldRect;
        protected Vector2 m_WorldPosition;
        protected Rectangle m_ActRect;
        protected Vector2 m_ActPosition;
        /// <summary>
        /// Latched by Update on back or accept; only CallScreenUp resets it.
        /// </summary>
        protected bool m_ShouldGoBack;


        /// <summary>
        /// Display strings; the constructor's placeholders are replaced by CallScreenUp and again
        /// on every Draw.
        /// </summary>
        protected string m_LifeCount;
        protected Vector2 m_LifeCountPos;
        protected string m_HealthCount;
        protected Vector2 m_HealthCountPos;
        protected string m_RopeCount;
        protected Vector2 m_RopeCountPos;
        protected string m_BalloonCount;
        protected Vector2 m_BalloonCountPos;
        protected string m_DiamondCount;
        protected Vector2 m_DiamondCountPos;
        protected string m_AnimalCount;
        protected Vector2 m_AnimalCountPos;


        protected Vector2 m_TotalScorePos;

        protected Texture2D m_MenuElementsTextureSheetP1;
        protected Texture2D m_MenuElementsTextureSheetP2;

        protected SpriteFont m_SpriteFont;
        protected SpriteFont m_SmallSpriteFont;

        protected Rectangle m_UnlockSoundTrackRect;
        protected Rectangle m_UnlockArtRect;
        protected Vector2 m_UnlockSoundPos;
        protected Vector2 m_UnlockArtPos;

        protected bool m_UnlockedSound;
        protected bool m_UnlockedArt;

        /// <summary>
        /// Result read by the caller: true when the screen closed by accept, false when it closed
        /// by back.
        /// </summary>
        public bool m_Selected;
        protected Texture2D m_MenuTextureTwo;
        /// <summary>
        /// Must be called before the screen is shown, since nothing else clears m_ShouldGoBack;
        /// without it, a reopened screen would make Update return true at once.
        /// </summary>
        public void CallScreenUp()
        {
            m_ShouldGoBack = false;
            m_UnlockedSound = false;
            m_UnlockedArt = false;
            m_LifeCount = LevelHelper.CurrentPlayerInformation.m_MaxContinue.ToString();
            m_HealthCount = LevelHelper.CurrentPlayerInformation.m_MaxHealth.ToString();
            m_DiamondCount = LevelHelper.CurrentPlayerInformation.m_Score.ToString();
            m_BalloonCount = LevelHelper.CurrentPlayerInformation.m_MaxBalloon.ToString();
            m_RopeCount = LevelHelper.CurrentPlayerInformation.m_MaxRope.ToString();
            m_AnimalCount = LevelHelper.CurrentPlayerInformation.m_AnimalsCollected.ToString();

            
            // Panels sit side by side 162 pixels apart in the sheet, so the 1-based index picks a
            // column: world 1 gives X 0 and world 3 gives X 324.
            m_WorldRect.X =  (LevelHelper.CurrentPlayerInformation.m_WorldIndex - 1) * 162;
            m_ActRect.X = (LevelHelper.CurrentPlayerInformation.m_ActIndex - 1) * 162;
            
            m_Selected = false;

            // The unlock flags are computed only here, so the badges reflect the values at the
            // moment the screen opened, even though Draw refreshes the counts every frame.
            if (LevelHelper.CurrentPlayerInformation.m_AnimalsCollected >= 80)
            {
                m_UnlockedSound = true;
            }
            if (LevelHelper.CurrentPlayerInformation.m_Score >= 1975)
            {
                m_UnlockedArt = true;
            }
        }
        public GameStatusScreen(Texture2D inBackground, Microsoft.Xna.Framework.Game inGame,
            MenuPage inParent, ref SpriteBatch inSpriteBatch, ref MenuScreen inMenuScreen,
            ref Texture2D inElementImageSheetP1, ref Texture2D inElementImageSheetP2)
            : base(inBackground, inGame, inParent, ref inSpriteBatch, ref inMenuScreen)
        {
            // Source rectangle of the panel background on the second sheet; the positions below
            // are screen pixels.
            m_Background = new Rectangle(0, 770, 604, 435);
            m_BackgroundPosition = Vector2.Zero;
            m_BackgroundPosition.X = 480;
            m_BackgroundPosition.Y = 200;

            m_WorldRect = new Rectangle(0, 610, 162, 202);
            m_WorldPosition = Vector2.Zero;
            m_WorldPosition.X = 524;
            m_WorldPosition.Y = 260;

            m_ActRect = new Rectangle(0, 1199, 162, 24);
            m_ActPosition = Vector2.Zero;
            m_ActPosition.X = 524;
            m_ActPosition.Y = 467;

            m_MenuElementsTextureSheetP1 = inElementImageSheetP1;
            m_MenuElementsTextureSheetP2 = inElementImageSheetP2;

            m_LifeCount = "0"; m_LifeCountPos = Vector2.Zero; m_LifeCountPos.X = 855; m_LifeCountPos.Y = 248;
            m_HealthCount = "0"; m_HealthCountPos = Vector2.Zero; m_HealthCountPos.X = 807; m_HealthCountPos.Y = 277;
            m_RopeCount = "0"; m_RopeCountPos = Vector2.Zero; m_RopeCountPos.X = 901; m_RopeCountPos.Y = 277;
            m_BalloonCount = "0"; m_BalloonCountPos = Vector2.Zero; m_BalloonCountPos.X = 994; m_BalloonCountPos.Y = 277;
            // Placeholders only; Draw overwrites every count string before drawing it.
            m_DiamondCount = "0000"; m_DiamondCountPos = Vector2.Zero; m_DiamondCountPos.X = 810; m_DiamondCountPos.Y = 353;
            m_AnimalCount = "000"; m_AnimalCountPos = Vector2.Zero; m_AnimalCountPos.X = 810; m_AnimalCountPos.Y = 413;

            m_UnlockSoundTrackRect = new Rectangle(0,629, 170,40);
            m_UnlockSoundPos = Vector2.Zero;
            m_UnlockSoundPos.X = 568;
            m_UnlockSoundPos.Y = 525;

            m_UnlockArtRect = new Rectangle(170, 629, 170, 40);
            m_UnlockArtPos = Vector2.Zero;
            m_UnlockArtPos.X = 820;
            m_UnlockArtPos.Y = 525;
    
            m_TotalScorePos.X = 810;
            m_TotalScorePos.Y = 476;

            // Both fonts are loaded once through the game's ContentManager; the small one is used
            // for the life count and the total score.
            m_SmallSpriteFont = m_Game.Content.Load<SpriteFont>("Fonts/Micro");
            m_SpriteFont = m_Game.Content.Load<SpriteFont>("Fonts/Micro46");

            m_MenuTextureTwo = CutSceneHelper.m_MenuTextureTwo;
        }

        public override bool Update(GameTime gameTime)
        {
            // Once the flag is latched, input is ignored and true is returned every frame until
            // CallScreenUp resets it.
            if (m_ShouldGoBack)
                return true;

            // Back is the K key or the Jump action, with WasGamePadKeyPress checked under both
            // values of its flag.
            if (m_IHandler.KeyboardState.WasKeyPressed(Microsoft.Xna.Framework.Input.Keys.K) ||
                 PlayerControl.WasGamePadKeyPress("Jump", true) ||
                 PlayerControl.WasGamePadKeyPress("Jump", false))
            {
                PauseScreen.SoundManager.Play("negative");
                m_ShouldGoBack = true;
                m_Selected = false;
            }

            // Accept is tested after back, so if both arrive in one frame, both sounds play and
            // m_Selected ends true.
            if (Utils.AcceptPressed())
            {
                PauseScreen.SoundManager.Play("FX - interface2");
                m_ShouldGoBack = true;
                m_Selected = true;
            }

            // The frame that detects input still returns false; the latched flag makes the next
            // Update return true.
            return false;
        }
        public override bool Draw(GameTime gameTime)
        {
            // Counts and panel columns are recomputed each frame, so values that change while the
            // screen is open show at once.
            m_LifeCount = LevelHelper.CurrentPlayerInformation.m_MaxContinue.ToString();
            m_HealthCount = LevelHelper.CurrentPlayerInformation.m_MaxHealth.ToString();
            m_DiamondCount = LevelHelper.CurrentPlayerInformation.m_Score.ToString();
            m_BalloonCount = LevelHelper.CurrentPlayerInformation.m_MaxBalloon.ToString();
            m_RopeCount = LevelHelper.CurrentPlayerInformation.m_MaxRope.ToString();
            m_AnimalCount = LevelHelper.CurrentPlayerInformation.m_AnimalsCollected.ToString();
            m_WorldRect.X = (LevelHelper.CurrentPlayerInformation.m_WorldIndex - 1) * 162;
            m_ActRect.X = (LevelHelper.CurrentPlayerInformation.m_ActIndex - 1) * 162;

            // Every sprite here is drawn with scale 1, no effects and layer depth 1.
            m_SpriteBatch.Draw(m_MenuElementsTextureSheetP2, m_BackgroundPosition, m_Background
                , Color.White, 0, Vector2.Zero, 1, 0, 1);
            m_SpriteBatch.Draw(m_MenuElementsTextureSheetP1, m_WorldPosition, m_WorldRect
                , Color.White, 0, Vector2.Zero, 1, 0, 1);

            m_SpriteBatch.Draw(m_MenuElementsTextureSheetP2, m_ActPosition, m_ActRect
                , Color.White, 0, Vector2.Zero, 1, 0, 1);

            m_SpriteBatch.DrawString(m_SmallSpriteFont, m_LifeCount, m_LifeCountPos, Color.White);
            m_SpriteBatch.DrawString(m_SpriteFont, m_HealthCount, m_HealthCountPos, Color.White);
            m_SpriteBatch.DrawString(m_SpriteFont, m_RopeCount, m_RopeCountPos, Color.White);
            m_SpriteBatch.DrawString(m_SpriteFont, m_BalloonCount, m_BalloonCountPos, Color.White);
            m_SpriteBatch.DrawString(m_SpriteFont, m_DiamondCount, m_DiamondCountPos, Color.White);
            m_SpriteBatch.DrawString(m_SpriteFont, m_AnimalCount, m_AnimalCountPos, Color.White);
            // Badges are cut from the second menu texture held by CutSceneHelper and drawn only
            // when CallScreenUp set the matching flag.
            if (m_UnlockedSound)
            {
                m_SpriteBatch.Draw(CutSceneHelper.m_MenuTextureTwo, m_UnlockSoundPos, m_UnlockSoundTrackRect
                    , Color.White, 0, Vector2.Zero, 1, 0, 1);
            }
            if (m_UnlockedArt)
            {
                m_SpriteBatch.Draw(CutSceneHelper.m_MenuTextureTwo, m_UnlockArtPos, m_UnlockArtRect
                    , Color.White, 0, Vector2.Zero, 1, 0, 1);
            }
            m_SpriteBatch.DrawString(m_SmallSpriteFont, LevelHelper.CurrentPlayerInformation.m_TotalScore.ToString(), m_TotalScorePos, Color.White);

            // Mirrors Update's result, so the caller can stop drawing on the same frame the screen
            // closes.
            if (m_ShouldGoBack)
                return true;
            else
                return false;
        }
    }
}
