/*
 * Shows a leaderboard screen with four columns of ten name-and-score rows read from
 * LeaderboardHelper's lists, or an error image when fewer than four lists are loaded. Update
 * watches for the back input and raises an exit flag. Draw returns that flag. Reset lowers it so
 * the screen can be shown again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PlatformerEngine
{
  class LeaderboardScreen : MenuPage
  {
    protected Microsoft.Xna.Framework.Rectangle m_BackgroundRect;
    private Rectangle m_ErrorRect;
    protected Vector2 m_BackgroundPosition;

    protected Texture2D m_MenuElementsTextureSheet;
    private Texture2D m_Error;

    protected SpriteFont m_ScoreFont;
    protected SpriteFont m_NameFont;
    protected Texture2D m_MenuTextureTwo;
    protected bool m_MenuExiting;
    protected bool m_MenuExitTransition;

    private Color nameColor;

    /// <summary>
    /// Rows are laid out from the background rectangle's corner. A slot's name sits at (START_X +
    /// rect.X + GAP_X*column, START_Y + rect.Y + GAP_Y*row), and its score sits
    /// GAP_BETWEEN_NAME_AND_SCORE lower. With the rectangle set in the constructor, column 1 row 2
    /// puts the name at (518, 257) and the score at (518, 269).
    /// </summary>
    private const int START_X = 43;
    private const int START_Y = 100;

    private const int GAP_BETWEEN_NAME_AND_SCORE = 12;

    private const int GAP_X = 137;
    private const int GAP_Y = 40;

    /// <summary>
    /// Number of columns, each read from one entry of LeaderboardHelper.leaderboardList.
    /// </summary>
    private const int SIZE = 4;

    public LeaderboardScreen(Texture2D inBackground, Game inGame, MenuPage inParent, ref SpriteBatch inSpriteBatch, ref MenuScreen inMenuScreen, ref Texture2D inElementImageSheet)
      : base(inBackground, inGame, inParent, ref inSpriteBatch, ref inMenuScreen)
    {
      m_BackgroundRect = new Rectangle(338, 77, 604, 565);
      m_ErrorRect = new Rectangle(338, 344, 454, 156);

      m_MenuElementsTextureSheet = m_Game.Content.Load<Texture2D>("leaderboard");
      m_Error = m_Game.Content.Load<Texture2D>("Error");

      m_NameFont = m_Game.Content.Load<SpriteFont>("Fonts/Micro9");
      // Characters the font lacks are drawn as '?' instead of making DrawString throw, which
      // matters because names come from leaderboard entries.
      m_NameFont.DefaultCharacter = '?';

      m_ScoreFont = m_Game.Content.Load<SpriteFont>("Fonts/Micro12");

      m_MenuTextureTwo = CutSceneHelper.m_MenuTextureTwo;

      this.nameColor = new Color(90, 132, 214);
    }

    /// <summary>
    /// Once exiting, this returns true on every call without reading input until Reset clears the
    /// flag. A press is reported as true from the next call, since the call that sees it still
    /// returns false.
    /// </summary>
    public override bool Update(GameTime gameTime)
    {
      if (m_MenuExiting)
      {
        return true;
      }

      // Either the K key or one of the two "Jump" gamepad checks plays the "negative" sound and
      // starts the exit.
      if (m_IHandler.KeyboardState.WasKeyPressed(Keys.K) || PlayerControl.WasGamePadKeyPress("Jump", true) || PlayerControl.WasGamePadKeyPress("Jump", false))
      {
        PauseScreen.SoundManager.Play("negative");
        m_MenuExiting = true;
        this.m_MenuExitTransition = false;
      }
      return false;
    }

    private void DrawFont(SpriteFont font, string text, Vector2 pos, Color color)
    {
      this.m_SpriteBatch.DrawString(font, text, pos, color);
    }

    

    private void DrawListLoop()
    {
      int count = 10;

      for (int i = 0; i < SIZE; i++)
      {
        for (int j = 0; j < count; j++)
        {
          Vector2 pos = new Vector2();
          pos.X = START_X + m_BackgroundRect.X + GAP_X * i;
          pos.Y = START_Y + m_BackgroundRect.Y + GAP_Y * j;

          DrawFont(m_NameFont, "Player", pos, nameColor);

          pos.Y += GAP_BETWEEN_NAME_AND_SCORE;

          DrawFont(m_ScoreFont, "100000000", pos, Color.White);
        }
      }
    }

    private void DrawListLoop2()
    {
      int count = 10;

      for (int i = 0; i < SIZE; i++)
      {
        for (int j = 0; j < count; j++)
        {
          Vector2 pos = new Vector2();
          pos.X = START_X + m_BackgroundRect.X + GAP_X * i;
          pos.Y = START_Y + m_BackgroundRect.Y + GAP_Y * j;

          // Each of the four lists is read at entries 0 to 9, so every list must hold at least ten
          // entries. A slot with a null name draws neither name nor score and stays blank.
          string name = LeaderboardHelper.leaderboardList[i].leaderBoardEntrys[j].m_steamUserName;
          if (name != null)
          {
            // Names longer than 14 characters are cut, e.g. a 20-character name keeps its first
            // 14.
            int MAX_SIZE_USER_NAME = 14;
            if (name.Length > MAX_SIZE_USER_NAME)
            {
              name = name.Substring(0, MAX_SIZE_USER_NAME);
            }

            DrawFont(m_NameFont, name, pos, nameColor);

            pos.Y += GAP_BETWEEN_NAME_AND_SCORE;

            DrawFont(m_ScoreFont, LeaderboardHelper.leaderboardList[i].leaderBoardEntrys[j].m_nScore.ToString(), pos, Color.White);
          }
        }
      }

    }

    public override bool Draw(GameTime gameTime)
    {
      // DrawListLoop2 reads lists 0 to 3, so the table is only drawn when at least four lists
      // exist; otherwise the error image is drawn alone.
      if (LeaderboardHelper.leaderboardList.Count >= 4)
      {
        m_SpriteBatch.Draw(m_MenuElementsTextureSheet, m_BackgroundRect, Color.White);

        DrawListLoop2();
      }
      else
      {
        m_SpriteBatch.Draw(m_Error, m_ErrorRect, Color.White);
      }

      // The return mirrors the exit flag, true once Update has seen the back input.
      if (m_MenuExiting)
      {
        return true;
      }
      return false;
    }
    public void Reset(){
      this.m_MenuExiting = false;
      
    }
  }
}
