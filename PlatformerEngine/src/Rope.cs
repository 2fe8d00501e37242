/*
 * Defines an environment obstacle whose geom is put in collision category Cat6 and whose collision
 * handler accepts every contact without any game logic of its own.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;

using LevelLibrary;

namespace PlatformerEngine
{
    class Rope : EnvironmentObstacle
    {
        public Rope(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            // Overrides any collision category set by the base constructor.
            m_Geom.CollisionCategories = CollisionCategory.Cat6;
        }

        /// <summary>
        /// Returning true lets Farseer resolve every contact normally, with no check of which geom
        /// touched.
        /// </summary>
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            return true;
        }
        
    }
}
