/*
 * Defines a pole as an environment obstacle that places its collision shape in category Cat10 and
 * accepts every contact without any effect of its own.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
namespace PlatformerEngine
{
    /// <summary>
    /// This class is a pole in the environment.
    /// </summary>
    class Pole : EnvironmentObstacle
    {
        //Constructors
        public Pole(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
            ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize,
            Vector2 inTexturePosition, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator,
            inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            // The category is set after the base constructor runs, so m_Geom must already exist by
            // this point.
            m_Geom.CollisionCategories = CollisionCategory.Cat10;
        }

        //OnCollision Method
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            // Returning true lets the physics engine resolve the contact normally, with nothing
            // else done here.
            return true;
        }
    }
}
