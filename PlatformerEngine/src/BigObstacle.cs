/*
 * Declares an obstacle type with no behaviour of its own. Its constructor hands the game, camera,
 * physics simulator, grid layout, texture positions, offset and two sprite textures straight to
 * the Obstacles base constructor, passing the reference parameters on by reference.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;

namespace PlatformerEngine
{
    class BigObstacle : Obstacles
    {
        /// <summary>
        /// The body is empty, so a BigObstacle is set up exactly as the base constructor leaves it.
        /// </summary>
        public BigObstacle(Game inGame, ref Camera inCamera,
            Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths,
            Vector2 inGridSize, Vector2 [,] inTexturePosition, Vector2 inOffsetVector,
            Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, ref Player inPlayer) :
            base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths,
            inGridSize, inTexturePosition, inOffsetVector, inSpriteTextureP1, inSpriteTextureP2)
        {
        }
    }
}
