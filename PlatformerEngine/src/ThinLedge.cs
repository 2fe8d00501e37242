/*
 * Defines a ledge obstacle whose geometry sits in Farseer collision category Cat11 and accepts
 * every contact reported to it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics;

namespace PlatformerEngine
{
    class ThinLedge : EnvironmentObstacle
    {
        
        public ThinLedge(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
            ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize,
            Vector2 inTexturePosition, Vector2 inOffset, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator,
            inGridLengths, inGridSize, inTexturePosition, inOffset, inSpriteTextureP1, inSpriteTextureP2)
        {
            // Placing the geometry in Cat11 lets other geometries include or exclude ledges by
            // category when collisions are tested.
            m_Geom.CollisionCategories = FarseerGames.FarseerPhysics.CollisionCategory.Cat11;
        }
        /* Methods */
        /* ------- */
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            // Returning true from the Farseer collision handler lets every contact proceed, with
            // no check on which side or which body touched.
            return true;
        }
    }
}
