/*
 * Builds an Obstacles block whose physics geometry belongs to collision category Cat25, so only
 * geometries whose CollidesWith mask includes Cat25 react to it. Both constructors pass null as
 * the last base argument.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;

namespace PlatformerEngine {
    public class EnemyMovementMarker : Obstacles {
        #region CONSTRUCTORS

        public EnemyMovementMarker(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator,
                    Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Texture2D inSpriteTexture) :
            base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTexture, null) {
            // Runs after the base constructor, so m_Geom must already exist here; this replaces
            // whatever category the base assigned.
            m_Geom.CollisionCategories = CollisionCategory.Cat25;
        }

        /// <summary>
        /// Identical except that inOffset is forwarded.
        /// </summary>
        public EnemyMovementMarker(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator,
                    Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Vector2 inOffset, Texture2D inSpriteTexture) :
            base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize,
            inTexturePosition, inOffset, inSpriteTexture, null) {
            m_Geom.CollisionCategories = CollisionCategory.Cat25;
        }
        #endregion
    }
}
