using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;

namespace PlatformerEngine
{
    /**
     * Class that serves as the ending object of the rope.
     * Contains a block that players can grab hold of.
     */
    class RopeEnd : EnvironmentObstacle
    {
        /** Constructor for rope ending obstacle
         * @see EnvironmentObstacle
         */
        public RopeEnd(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
                         ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths,
                         Vector2 inGridSize, Vector2 inTexturePosition, Texture2D inSpriteTextureP1,
                         Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            // Moves the geom into its own category so a rope end can be told apart from ordinary
            // environment blocks in collision filtering.
            m_Geom.CollisionCategories = CollisionCategory.Cat6;
        }

        /** Collision handler for the rope ending obstacle.
         * Always lets the collision happen.
         */
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            // Returning true keeps the contact, so players touch and collide with the block.
            return true;
        }


    }
}
