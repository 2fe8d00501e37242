using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;

namespace PlatformerEngine
{
    /// <summary>
    /// A damaging obstacle such as lava.
    /// </summary>
    public class DamageObstacle : Obstacles
    {
        /// <summary>
        /// Amount of damage this obstacle deals.
        /// </summary>
        protected int m_Damage;

        #region constructors
        /// <summary>
        /// A damaging obstacle such as lava.  This constructor uses a single image to represent this 
        /// obstacle.  Used from within Play Mode and from world building mode.
        /// </summary>
        /// <param name="inGame">The game class.</param>
        /// <param name="inCamera">The game camera.</param>
        /// <param name="inWPosition">The world position of this object.</param>
        /// <param name="inWRectangle">The world rectangle of this object.</param>
        /// <param name="inPhysicsSimulator">The game's physics simulator.</param>
        /// <param name="inGridLengths">The number of grid to use for this obstacle</param>
        /// <param name="inGridSize">The size of each grid, for this object and all obstacles.</param>
        /// <param name="inTexturePosition">The position of this object's image within the frame image.</param>
        /// <param name="inSpriteTexture">The entire sprite sheet image containing this object's images.</param>
        public DamageObstacle(Microsoft.Xna.Framework.Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Texture2D inSpriteTexture)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, 
            inSpriteTexture, null)
        {
        }

        /// <summary>
        /// A damaging obstacle such as lava.  This constructor uses a single image to represent this 
        /// obstacle.  Used from within Play Mode and from world building mode.
        /// </summary>
        /// <param name="inGame">The game class.</param>
        /// <param name="inCamera">The game camera.</param>
        /// <param name="inWPosition">The world position of this object.</param>
        /// <param name="inWRectangle">The world rectangle of this object.</param>
        /// <param name="inPhysicsSimulator">The game's physics simulator.</param>
        /// <param name="inGridLengths">The number of grid to use for this obstacle</param>
        /// <param name="inGridSize">The size of each grid, for this object and all obstacles.</param>
        /// <param name="inTexturePosition">The position of this object's image within the frame image.</param>
        /// <param name="inTextureOffset">The offset of this object's position render when its not laying on a grid.</param>
        /// <param name="inSpriteTexture">The entire sprite sheet image containing this object's images.</param>
        public DamageObstacle(Microsoft.Xna.Framework.Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Vector2 inTextureOffset, Texture2D inSpriteTexture)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, 
            inTextureOffset, inSpriteTexture, null)
        {
        }

        /// <summary>
        /// A damaging obstacle such as lava.  This constructor uses two images to represent this obstacle, 
        /// one for player 1's images and one for player 2's.  Used in competitive game mode, primarily.
        /// </summary>
        /// <param name="inGame">The game class.</param>
        /// <param name="inCamera">The game camera.</param>
        /// <param name="inWPosition">The world position of this object.</param>
        /// <param name="inWRectangle">The world rectangle of this object.</param>
        /// <param name="inPhysicsSimulator">The game's physics simulator.</param>
        /// <param name="inGridLengths">The number of grid to use for this obstacle</param>
        /// <param name="inGridSize">The size of each grid, for this object and all obstacles.</param>
        /// <param name="inTexturePosition">The position of this object's image within the frame image.</param>
        /// <param name="inSpriteTextureP1">The entire sprite sheet image containing this object's player 1 images.</param>
        /// <param name="inSpriteTextureP2">The entire sprite sheet image containing this object's player 2 images.</param>
        public DamageObstacle(Microsoft.Xna.Framework.Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
        }

        /// <summary>
        /// A damaging obstacle such as lava.  This constructor uses two images to represent this obstacle, 
        /// one for player 1's images and one for player 2's.  Used in competitive game mode, primarily.
        /// </summary>
        /// <param name="inGame">The game class.</param>
        /// <param name="inCamera">The game camera.</param>
        /// <param name="inWPosition">The world position of this object.</param>
        /// <param name="inWRectangle">The world rectangle of this object.</param>
        /// <param name="inPhysicsSimulator">The game's physics simulator.</param>
        /// <param name="inGridLengths">The number of grid to use for this obstacle</param>
        /// <param name="inGridSize">The size of each grid, for this object and all obstacles.</param>
        /// <param name="inTexturePosition">The position of this object's image within the frame image.</param>
        /// <param name="inTextureOffset">The offset of this object's position render when its not laying on a grid.</param>
        /// <param name="inSpriteTextureP1">The entire sprite sheet image containing this object's player 1 images.</param>
        /// <param name="inSpriteTextureP2">The entire sprite sheet image containing this object's player 2 images.</param>
        public DamageObstacle(Microsoft.Xna.Framework.Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Vector2 inTextureOffset, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inTextureOffset, inSpriteTextureP1, inSpriteTextureP2)
        {
        }
        #endregion

        /// <summary>
        /// Always reports a collision with the other geometry.
        /// </summary>
        /// <returns>True, so the collision is handled.</returns>
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            // Returning true keeps the contact solid in Farseer, so the player rests on or is
            // stopped by this obstacle rather than passing through it. Returning false would
            // cancel the collision response for this contact. Subclasses that want their own
            // behaviour on contact should override this method, and may call it to keep the solid
            // response.
            return true;
        }
    }
}
