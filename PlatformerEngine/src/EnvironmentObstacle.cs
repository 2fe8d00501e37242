/*
 * Gives environment obstacles a common base that forwards three construction forms to Obstacles
 * unchanged: a single texture position, a two-dimensional grid of texture positions, or a texture
 * position with an offset. Each form then records the runtime class name in m_Type, so derived
 * classes are tagged with their own name rather than this one's.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;

namespace PlatformerEngine
{
    class EnvironmentObstacle : Obstacles
    {

        /// <summary>
        /// Holds the name of the concrete runtime type; for a RopeEnd instance it reads "RopeEnd".
        /// </summary>
        protected String m_Type;

        public EnvironmentObstacle(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
                         ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths,
                         Vector2 inGridSize, Vector2 inTexturePosition, Texture2D inSpriteTextureP1,
                         Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            // GetType runs on the finished object, so this captures the most-derived class even
            // though it runs in the base constructor.
            m_Type = this.GetType().Name.ToString();
        }

        /// <summary>
        /// Variant taking a Vector2[,] of texture positions, passed straight to the base with every
        /// other argument.
        /// </summary>
        public EnvironmentObstacle(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
                         ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths,
                         Vector2 inGridSize, Vector2[,] inTexturePosition, Texture2D inSpriteTextureP1,
                         Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Type = this.GetType().Name.ToString();
        }

        public EnvironmentObstacle(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
                          ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths,
                          Vector2 inGridSize, Vector2 inTexturePosition, Vector2 inOffset, Texture2D inSpriteTextureP1,
                          Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inOffset, inSpriteTextureP1, inSpriteTextureP2)
        {
            // Variant with a texture offset; like the other two it adds nothing beyond recording
            // the type name.
            m_Type = this.GetType().Name.ToString();
        }
    }
}
