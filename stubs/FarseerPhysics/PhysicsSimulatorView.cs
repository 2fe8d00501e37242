// Stands in for Farseer Physics 2.x's PhysicsSimulatorView (FarseerGames.FarseerPhysics): draws
// every geom's AABB, edges and vertices with a 1x1 texture into a sprite batch the caller has begun.
using System;
using FarseerGames.FarseerPhysics.Collisions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace FarseerGames.FarseerPhysics
{
    public class PhysicsSimulatorView
    {
        public Color AABBColor = Color.Gainsboro;
        public Color VerticeColor = Color.Maroon;
        public Color EdgeColor = Color.Black;

        private PhysicsSimulator m_PhysicsSimulator;
        private Texture2D m_Pixel;

        public PhysicsSimulatorView(PhysicsSimulator physicsSimulator)
        {
            m_PhysicsSimulator = physicsSimulator;
        }

        /// <summary>Makes the 1x1 white texture the outlines are drawn with; content is not used.</summary>
        public void LoadContent(GraphicsDevice graphicsDevice, ContentManager content)
        {
            m_Pixel = new Texture2D(graphicsDevice, 1, 1);
            m_Pixel.SetData(new[] { Color.White });
        }

        /// <summary>
        /// Only AABBs, edges and vertices are drawn here. The Farseer class also draws contacts,
        /// joints and springs.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (Geom geom in m_PhysicsSimulator.m_Geoms)
            {
                Vector2 min = geom.AABB.m_Min;
                Vector2 max = geom.AABB.m_Max;
                DrawLine(spriteBatch, min, new Vector2(max.X, min.Y), AABBColor);
                DrawLine(spriteBatch, new Vector2(max.X, min.Y), max, AABBColor);
                DrawLine(spriteBatch, max, new Vector2(min.X, max.Y), AABBColor);
                DrawLine(spriteBatch, new Vector2(min.X, max.Y), min, AABBColor);
                Vertices vertices = geom.WorldVertices;
                for (int i = 0; i < vertices.Count; i++)
                {
                    DrawLine(spriteBatch, vertices[i], vertices[(i + 1) % vertices.Count], EdgeColor);
                    spriteBatch.Draw(m_Pixel, vertices[i] - Vector2.One, null, VerticeColor, 0, Vector2.Zero, 3, SpriteEffects.None, 0);
                }
            }
        }

        private void DrawLine(SpriteBatch spriteBatch, Vector2 start, Vector2 end, Color color)
        {
            Vector2 line = end - start;
            float angle = (float)Math.Atan2(line.Y, line.X);
            spriteBatch.Draw(m_Pixel, start, null, color, angle, Vector2.Zero, new Vector2(line.Length(), 1), SpriteEffects.None, 0);
        }
    }
}
