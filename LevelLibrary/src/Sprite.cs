/*
 * Draws one texture at a position with rotation and scale. TextureAsset names the content to load,
 * and Load must succeed before Draw has a texture to use.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace LevelLibrary
{
    public class Sprite
    {
        private Vector2 position;
        private float rotation;
        /// <summary>
        /// Starts at (0,0) as a struct default, so it must be set for the sprite to have a visible
        /// size.
        /// </summary>
        private Vector2 scale;

        private String textureAsset;
        private Texture2D texture;

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public Vector2 Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        public String TextureAsset
        {
            get { return textureAsset; }
            set { textureAsset = value; }
        }

        [ContentSerializerIgnore]
        public Texture2D Texture
        {
            get { return texture; }
        }

        /// <summary>
        /// Does nothing if either the content manager or the asset name is null, leaving Texture
        /// unchanged.
        /// </summary>
        public void Load(ContentManager content)
        {
            if (content != null && textureAsset != null)
            {
                texture = content.Load<Texture2D>(textureAsset);
            }
        }

        public void Draw(SpriteBatch batch)
        {
            batch.Draw(texture, position, null, Color.White, rotation, Vector2.Zero, scale, SpriteEffects.None, 0);
        }
    }
}
