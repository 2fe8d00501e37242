/*
 * Draws a text overlay for the level editor. The constructor loads the font, keeps the title-safe
 * area and the terrain section, and sets the texture cell from ObstacleHelper. Each Draw call
 * picks a left-column label by add mode and refreshes the texture cell from the matching helper.
 * It then always draws the right column from the terrain section's current values. Update is
 * empty, so all the work happens in Draw, which must run between the caller's SpriteBatch Begin
 * and End.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PlatformerEngine
{
    /// <summary>
    /// Editor overlay that draws the current add-mode item, section, level name and obstacle
    /// details, offset by the title-safe area.
    /// </summary>
    class EditorGUI
    {
        /// <summary>
        /// Loaded once in the constructor and used for every string drawn here.
        /// </summary>
        protected SpriteFont m_SpriteFont;
        /// <summary>
        /// Stored from the constructor argument; Draw does not read it.
        /// </summary>
        protected Player m_Player;
        /// <summary>
        /// Draw reads its index, level name and obstacle details on every call.
        /// </summary>
        protected TerrainSection m_TerrainSection;
        /// <summary>
        /// Holds pixel coordinates of one 32-pixel cell, rewritten by every add-mode branch in
        /// Draw.
        /// </summary>
        protected Rectangle m_TextureRect;
        /// <summary>
        /// Draw reads this on each call to choose the left-column branch.
        /// </summary>
        protected AddMode m_AddMode;
        /// <summary>
        /// Captured once in the constructor, so later viewport changes do not move the overlay.
        /// </summary>
        protected Rectangle m_TitleSafeArea;

        #region Public Properties
        /// <summary>
        /// Setting this switches the left column on the next Draw call, because Draw checks the
        /// mode each time.
        /// </summary>
        public AddMode AddMode
        {
            get
            {
                return m_AddMode;
            }
            set
            {
                m_AddMode = value;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public EditorGUI(Game inGame, ref Player inPlayer, ref TerrainSection inTerrainSection, ref AddMode inAddMode)
        {
            // The ContentManager caches loaded assets, so building another EditorGUI reuses the
            // same font.
            m_SpriteFont = inGame.Content.Load<SpriteFont>("Fonts/diagnosticFont");
            m_TerrainSection = inTerrainSection;
            // Every draw position adds this area's X and Y. With an area at (32, 24), "CURRENT
            // OBSTACLE:" lands at (47, 34).
            m_TitleSafeArea = inGame.GraphicsDevice.Viewport.TitleSafeArea;

            // m_TextureRect is a 32x32 cell. Texture grid coordinates are scaled by 32, so a
            // TexturePosition of (3, 2) gives X=96, Y=64.
            m_TextureRect.Width = 32;
            m_TextureRect.Height = 32;
            // The cell starts from the obstacle helper whatever add mode is passed in, until the
            // first Draw call refreshes it.
            m_TextureRect.X = (int)(ObstacleHelper.GetObstacleDataGivenIndex().TexturePosition[0, 0].X * 32);
            m_TextureRect.Y = (int)(ObstacleHelper.GetObstacleDataGivenIndex().TexturePosition[0,0].Y * 32);
            // The ref argument's value is copied here. Later mode changes come through the AddMode
            // property.
            m_AddMode = inAddMode;
            m_Player = inPlayer;
        }
        #endregion
        /// <summary>
        /// Draw GUI for editor
        /// </summary>
        /// <param name="inSpriteBatch"></param>
        public void Draw(SpriteBatch inSpriteBatch)
        {
            // Each add mode refreshes m_TextureRect from its helper's current item and prints a
            // label at x=15 with the item name beside it. The name's x is 187 for obstacles and
            // 207 for the others, to fit the label width.
            if (m_AddMode == AddMode.OBSTACLES)
            {
                m_TextureRect.X = (int)(ObstacleHelper.GetObstacleDataGivenIndex().TexturePosition[0, 0].X * 32);
                m_TextureRect.Y = (int)(ObstacleHelper.GetObstacleDataGivenIndex().TexturePosition[0, 0].Y * 32);
                // This label uses layer depth 1.0. Order by depth matters only if the caller's
                // batch sorts by depth.
                inSpriteBatch.DrawString(m_SpriteFont, "CURRENT OBSTACLE:", new Vector2(15 + m_TitleSafeArea.X, 10 + m_TitleSafeArea.Y), 
                    Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);

                // The name sits 172 pixels right of the label, both on the row at y=10.
                inSpriteBatch.DrawString(m_SpriteFont, ObstacleHelper.GetObstacleDataGivenIndex().ObstacleName, new Vector2(187 + m_TitleSafeArea.X, 10 + m_TitleSafeArea.Y),
                    Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            }
            else if (m_AddMode == AddMode.COLLECTIBLES)
            {
                m_TextureRect.X = (int)(CollectiblesHelper.GetObstacleDataGivenIndex().TexturePosition[0, 0].X * 32);
                m_TextureRect.Y = (int)(CollectiblesHelper.GetObstacleDataGivenIndex().TexturePosition[0, 0].Y * 32);
                // The short DrawString overload uses no rotation, the origin at zero, scale 1, no
                // effects and layer depth 0. This differs from the explicit 1.0 depth only in a
                // depth-sorted batch.
                inSpriteBatch.DrawString(m_SpriteFont, "CURRENT COLLECTIBLE:", new Vector2(15 + m_TitleSafeArea.X, 10 + m_TitleSafeArea.Y), Color.White);
                inSpriteBatch.DrawString(m_SpriteFont, CollectiblesHelper.GetObstacleDataGivenIndex().ObstacleName, 
                    new Vector2(207 + m_TitleSafeArea.X, 10 + m_TitleSafeArea.Y), Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            }
            else if (m_AddMode == AddMode.OVERLAY)
            {
                m_TextureRect.X = (int)(OverlayHelper.GetObstacleDataGivenIndex().TexturePosition[0, 0].X * 32);
                m_TextureRect.Y = (int)(OverlayHelper.GetObstacleDataGivenIndex().TexturePosition[0, 0].Y * 32);
                // Same layout as the collectible row: label at 15, name at 207.
                inSpriteBatch.DrawString(m_SpriteFont, "CURRENT OVERLAY:", new Vector2(15 + m_TitleSafeArea.X, 10 + m_TitleSafeArea.Y), Color.White);
                inSpriteBatch.DrawString(m_SpriteFont, OverlayHelper.GetObstacleDataGivenIndex().ObstacleName,
                    new Vector2(207 + m_TitleSafeArea.X, 10 + m_TitleSafeArea.Y), Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            }
            else if (m_AddMode == AddMode.ENEMIES)
            {
                // The ENEMIES branch takes the texture cell from OverlayHelper, while the name
                // comes from EnemyHelper.
                m_TextureRect.X = (int)(OverlayHelper.GetObstacleDataGivenIndex().TexturePosition[0, 0].X * 32);
                m_TextureRect.Y = (int)(OverlayHelper.GetObstacleDataGivenIndex().TexturePosition[0, 0].Y * 32);
                inSpriteBatch.DrawString(m_SpriteFont, "CURRENT ENEMY:", new Vector2(15 + m_TitleSafeArea.X, 10 + m_TitleSafeArea.Y), Color.White);
                // The name shown can come from a different helper than the texture cell set just
                // above.
                inSpriteBatch.DrawString(m_SpriteFont, EnemyHelper.GetObstacleDataGivenIndex().ObstacleName,
                    new Vector2(207 + m_TitleSafeArea.X, 10 + m_TitleSafeArea.Y), Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            }
            // The right column always draws: labels at x=370, values at x=532, rows 15 pixels
            // apart starting at y=10.
            inSpriteBatch.DrawString(m_SpriteFont, "CURRENT SECTION:", new Vector2(370 + m_TitleSafeArea.X, 10 + m_TitleSafeArea.Y), Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            // CurrentIndex is shown one-based, so index 0 displays as section 1.
            inSpriteBatch.DrawString(m_SpriteFont, (m_TerrainSection.CurrentIndex + 1).ToString(), new Vector2(532 + m_TitleSafeArea.X, 10 + m_TitleSafeArea.Y), Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            // If the mode matches none of the four values checked, the left column stays empty,
            // but these rows still draw.
            inSpriteBatch.DrawString(m_SpriteFont, "LEVEL NAME:", new Vector2(370 + m_TitleSafeArea.X, 25 + m_TitleSafeArea.Y), Color.White);
            // LevelName goes straight to DrawString, so it must already be a string.
            inSpriteBatch.DrawString(m_SpriteFont, m_TerrainSection.LevelName, new Vector2(532 + m_TitleSafeArea.X, 25 + m_TitleSafeArea.Y), Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            inSpriteBatch.DrawString(m_SpriteFont, "OBSTACLE NAME:", new Vector2(370 + m_TitleSafeArea.X, 40 + m_TitleSafeArea.Y), Color.White);
            // Shows the terrain section's current obstacle name. It is independent of the add-mode
            // item named in the left column.
            inSpriteBatch.DrawString(m_SpriteFont, m_TerrainSection.CurrentObstacleName, new Vector2(532 + m_TitleSafeArea.X, 40 + m_TitleSafeArea.Y), Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            inSpriteBatch.DrawString(m_SpriteFont, "OBSTACLE POS:", new Vector2(370 + m_TitleSafeArea.X, 55 + m_TitleSafeArea.Y), Color.White);
            // The pointer position arrives as preformatted text, so this class does no number
            // formatting.
            inSpriteBatch.DrawString(m_SpriteFont, m_TerrainSection.CurrentPointerPosition, new Vector2(532 + m_TitleSafeArea.X, 55 + m_TitleSafeArea.Y), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 1);
            inSpriteBatch.DrawString(m_SpriteFont, "OBSTACLE DEPTH:", new Vector2(370 + m_TitleSafeArea.X, 70 + m_TitleSafeArea.Y), Color.White);
            // The draw depth is also preformatted text and is printed as given.
            inSpriteBatch.DrawString(m_SpriteFont, m_TerrainSection.CurrentDrawDepth, new Vector2(532 + m_TitleSafeArea.X, 70 + m_TitleSafeArea.Y), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 1);
            inSpriteBatch.DrawString(m_SpriteFont, "OBSTACLE SIZE:", new Vector2(370 + m_TitleSafeArea.X, 85 + m_TitleSafeArea.Y), Color.White);
            // The size row, at y=85, is the last of the six right-column rows.
            inSpriteBatch.DrawString(m_SpriteFont, m_TerrainSection.CurrentObstacleSize, new Vector2(532 + m_TitleSafeArea.X, 85 + m_TitleSafeArea.Y), Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
        }

        /// <summary>
        /// Update GUI
        /// </summary>
        /// <param name="inGameTime"></param>
        public void Update(GameTime inGameTime)
        {
        }
    }
}
