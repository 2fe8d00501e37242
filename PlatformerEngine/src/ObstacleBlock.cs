using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;

namespace PlatformerEngine
{
    /// <summary>
    /// This is a struct, so copies are independent. Move, rotate or texture calls made on a copy,
    /// such as one read from a collection, are not kept in the stored value.
    /// </summary>
    struct ObstacleBlock
    {
        private float m_DepthLevel;                                 //Used to layer the sprites. Ranges from 0 - 1.0f.
        private Texture2D m_SpriteSheetTextureP1;                //The texture that this will use on the lighter hue.
        private Texture2D m_SpriteSheetTextureP2;                   //The second page of the sprite sheet, used below row 2048.
        /// <summary>
        /// Column and row on the sheet, counted in tiles and not pixels.
        /// </summary>
        private Vector2 m_SpriteGridIndex;                          //This is the sprite index which will be used to get the copy of the texture in the sprite sheet.
        private Vector2 m_GridSize;                                 //This is the size of what we are getting from the spritesheet.
        private Vector2 m_Origin;                                   //This is the middle of the sprite, note that we start to retrive the sprites from the bottom left.
        private Rectangle m_SpriteSheetRectangle;                   //This is the rectangle we will use when we draw.
        private Vector2 m_Position;                                 //Used the determine where the texture will be drawn
        private Vector2 m_WorldPosition;                            //Because the coordinates are not really aligned by 16 pixels
        private Vector2 m_OriginalWorldPosition;                    //Because when we have our level built, we want the blocks center coordinates to be aligned by 16 pixels
        private float m_Scale;                                      //Size of the block
        private Camera m_Camera;                                    //Since drawing stuffs will need it.
        private string m_Name;                                      //It is named
        private float m_Rotation;                                     //Adds rotation to our blocks
        private bool m_Hide;                                        //Hides the block
        private SpriteEffects m_CurrentSpriteEffects;               //This is for flipping horizontally, etc.
        private Rectangle m_PositionRectangle;                      //We use this for the destination rectangle in SpriteBatch.Draw().

        private bool m_Selected;                                    //This will sure if the block is selected, This is used to tell if we will draw a red image

        #region Properties
        public float DepthLevel
        {
            get { return m_DepthLevel; }
            set { m_DepthLevel = value; }
        }

        public SpriteEffects SpriteEffect
        {
            get { return m_CurrentSpriteEffects; }
            set { m_CurrentSpriteEffects = value; }
        }

        public bool Selected
        {
            get { return m_Selected; }
            set { m_Selected = value; }
        }
        public float Scale
        {
            get { return m_Scale; }             //Size of the block
            set { m_Scale = value; }            //Set the size of the block
        }
        public Vector2 Position
        {
            get { return m_Position; }          //Give the coordinates of the block
            set { m_Position = value; }         //Set the coordinates of the block
        }
        public bool Hide
        {
            get { return m_Hide; }              //Tells if the block is hidden
            set { m_Hide = value; }             //Hides or shows the block
        }
        #endregion


        public ObstacleBlock(ref Texture2D inSpriteSheetTextureP1, ref Texture2D inSpriteSheetTextureP2, Vector2 inSpriteGridIndex, Vector2 inGridSize, string inName, ref Camera inCamera, Vector2 inPosition)
        {
            m_PositionRectangle = new Rectangle();
            m_SpriteSheetRectangle = new Rectangle();
            m_DepthLevel = 1.0f;
            m_Hide = false;
            m_Scale = 1.0f;
            m_CurrentSpriteEffects = SpriteEffects.None;
            m_Selected = false;
            m_Rotation = 0;

            m_Name = inName;
            m_GridSize = inGridSize;
            m_SpriteGridIndex = inSpriteGridIndex;

            m_SpriteSheetTextureP1 = inSpriteSheetTextureP1;
            m_SpriteSheetTextureP2 = inSpriteSheetTextureP2;

            // Half the tile size. Draw rotates around this point, so the tile is drawn centred on
            // m_PositionRectangle's X/Y and not with its corner there.
            m_Origin = m_GridSize / 2;

            m_SpriteSheetRectangle.Width = (int)m_GridSize.X;
            m_SpriteSheetRectangle.Height = (int)m_GridSize.Y;
            // The source rectangle is the tile index times the tile size. For example, index (3,
            // 5) with a 32x32 grid gives X 96, Y 160.
            m_SpriteSheetRectangle.X = (int)(m_SpriteGridIndex.X * m_GridSize.X);
            m_SpriteSheetRectangle.Y = (int)(m_SpriteGridIndex.Y * m_GridSize.Y);

            m_Camera = inCamera;
            m_Position = inPosition;
            m_WorldPosition = inPosition;

            m_PositionRectangle.Width = m_SpriteSheetRectangle.Width;
            m_PositionRectangle.Height = m_SpriteSheetRectangle.Height;
            m_PositionRectangle.X = (int)m_Position.X;
            m_PositionRectangle.Y = (int)m_Position.Y;

            // Keeps the starting position so it is still known after MoveOrigin or MoveX/MoveY
            // change m_WorldPosition.
            m_OriginalWorldPosition = m_WorldPosition;
            SetOriginPosition(inPosition);
        }

        /// <summary>
        /// Turns the world position into a screen position. The camera offset is truncated to whole
        /// pixels, so sub-pixel camera movement does not shift the block.
        /// </summary>
        public void Update(GameTime inGameTime)
        {
            // Must run before Draw each frame. Otherwise the destination rectangle still holds the
            // previous frame's screen position.
            m_Position.X = m_WorldPosition.X - (int)m_Camera.Offset.X;
            m_Position.Y = m_WorldPosition.Y - (int)m_Camera.Offset.Y;
            m_PositionRectangle.X = (int)m_Position.X;
            m_PositionRectangle.Y = (int)m_Position.Y;
        }

        public void SetRotate(float inFloat)
        {
            // Takes degrees and stores radians. Rotate adds to the current angle, while this
            // method replaces it.
            m_Rotation = MathHelper.ToRadians(inFloat); // Converts degrees to radians
        }
        public void Rotate(float inFloat)
        {
            m_Rotation += MathHelper.ToRadians(inFloat); // Converts degrees to radians
        }

        public void MoveOrigin(Vector2 inHowMuchToMove)
        {
            m_WorldPosition.X += inHowMuchToMove.X;
            m_WorldPosition.Y += inHowMuchToMove.Y;
        }

        /// <summary>
        /// Despite its parameter name, this sets an absolute world position and does not add an
        /// offset.
        /// </summary>
        public void SetOriginPosition(Vector2 inHowMuchToMove)
        {
            m_WorldPosition.X = inHowMuchToMove.X;
            m_WorldPosition.Y = inHowMuchToMove.Y;
        }

        public void MoveX(float inHowMuchToMove)
        {
            m_WorldPosition.X += inHowMuchToMove;
        }

        public void MoveY(float inHowMuchToMove)
        {
            m_WorldPosition.Y += inHowMuchToMove;
        }

        public void CameraScale(Vector2 inPosition, Vector2 inGridSize)
        {
        }

        /// <summary>
        /// Only the index changes. The tile size stays the one given at construction.
        /// </summary>
        public void ChangeTexture(Vector2 inVector2)
        {
            m_SpriteGridIndex = inVector2;

            m_SpriteSheetRectangle.Width = (int)m_GridSize.X;
            m_SpriteSheetRectangle.Height = (int)m_GridSize.Y;
            m_SpriteSheetRectangle.X = (int)(m_SpriteGridIndex.X * m_GridSize.X);
            m_SpriteSheetRectangle.Y = (int)(m_SpriteGridIndex.Y * m_GridSize.Y);
        }

        public void UpdateTheChangeOfTexture()
        {
        }

        //Draw method
        public void Draw(SpriteBatch inSpriteBatch)
        {
            if (!m_Hide)
            {
                // Pixel row of the tile on the combined sheet. Rows from 2048 on come from the
                // second texture.
                int LocationY = (int)(m_SpriteGridIndex.Y * m_GridSize.Y);

                // Exactly 2048 is the top of the second page. For example, index Y 70 with
                // 32-pixel tiles gives 2240, which becomes Y 192 on page two.
                if (LocationY >= Game1.MAX_SPRITESHEET_SIZE)
                {
                    // This overwrites the source rectangle's Y, but it is recomputed from the
                    // index on every draw, so repeated draws give the same result.
                    m_SpriteSheetRectangle.Y = LocationY - Game1.MAX_SPRITESHEET_SIZE;

                    // A selected block is tinted red. Otherwise it is drawn untinted.
                    if (m_Selected)
                        inSpriteBatch.Draw(m_SpriteSheetTextureP2, m_PositionRectangle,
                            m_SpriteSheetRectangle, Color.Red, m_Rotation, m_Origin, m_CurrentSpriteEffects, m_DepthLevel);
                    else
                        inSpriteBatch.Draw(m_SpriteSheetTextureP2, m_PositionRectangle,
                            m_SpriteSheetRectangle, Color.White, m_Rotation, m_Origin, m_CurrentSpriteEffects, m_DepthLevel);
                }
                else
                {
                    if (m_Selected)
                        inSpriteBatch.Draw(m_SpriteSheetTextureP1, m_PositionRectangle,
                            m_SpriteSheetRectangle, Color.Red, m_Rotation, m_Origin, m_CurrentSpriteEffects, m_DepthLevel);
                    else
                        inSpriteBatch.Draw(m_SpriteSheetTextureP1, m_PositionRectangle,
                            m_SpriteSheetRectangle, Color.White, m_Rotation, m_Origin, m_CurrentSpriteEffects, m_DepthLevel);
                }
            }
        }
    }
}
