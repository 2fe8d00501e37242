/*
 * Places an environment obstacle whose collision geometry is put in category 9 and whose collision
 * handler accepts every contact.
 */
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PlatformerEngine
{
    class Ring : EnvironmentObstacle
    {
        public Ring(Microsoft.Xna.Framework.Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            // Overrides whatever category the geometry had, so other geometries can match on Cat9
            // through their own collision masks.
            m_Geom.CollisionCategories = CollisionCategory.Cat9;
        }
        
        /// <summary>
        /// Returning true accepts the contact, since Farseer cancels a contact when a collision
        /// handler returns false.
        /// </summary>
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            return true;
        }
    }
}
