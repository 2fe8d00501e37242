// Stands in for the DrawingHelper of Farseer Physics 2.x's samples
// (FarseerGames.GettingStarted.DrawingSystem): builds simple textures.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FarseerGames.GettingStarted.DrawingSystem
{
    public static class DrawingHelper
    {
        /// <summary>A width x height texture filled with fillColor inside a one-pixel borderColor frame.</summary>
        public static Texture2D CreateRectangleTexture(GraphicsDevice graphicsDevice, int width, int height, Color fillColor, Color borderColor)
        {
            Color[] colors = new Color[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    bool border = x == 0 || y == 0 || x == width - 1 || y == height - 1;
                    colors[y * width + x] = border ? borderColor : fillColor;
                }
            }
            Texture2D texture = new Texture2D(graphicsDevice, width, height);
            texture.SetData(colors);
            return texture;
        }
    }
}
