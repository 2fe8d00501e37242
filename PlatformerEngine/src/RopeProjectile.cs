using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using GameLibraries;

namespace PlatformerEngine
{
    /// <summary>
    /// A rope shot that rises at projectileSpeed units per millisecond until the owner stops it.
    /// When deflected, it plays a short animation and then disposes its physics body.
    /// </summary>
    class RopeProjectile
    {
        // --projectileSpeed.  the bigger the number, the faster the speed
        float projectileSpeed = 0.4f;

        // --Distance the projectile can move
        float projectileMaxHeight = 700;

        Vector2 oldCameraPosition = Vector2.Zero;

        Vector2 cameraOffset = Vector2.Zero;

        // --animation frames
        int animationFrame;
        /// <summary>
        /// Frame counter for the deflect animation. It only counts up and is never reset.
        /// </summary>
        int animationFrame2;

        // --resets this number, this number could be adjusted to change the speed of animation
        float timePerFrame = (1 / 15f);   //The smaller the number, the faster the animation

        float timeElapsed;

        // --keep track of the time since the last animation frame
        float timeSinceLastUpdate;

        // --the position this projectile is rotating from 
        Vector2 projectilePosition = new Vector2(0, 0);

        // --size of the ammo/weapon
        Vector2 geomSize = new Vector2(64, 68);

        //physics 
        FarseerGames.FarseerPhysics.Collisions.Geom projectileGeom;
        float distanceMoved;
        bool deflectRope;

        FarseerGames.FarseerPhysics.Dynamics.Body projectileBody;

        // --Constructor
        public RopeProjectile(Vector2 inProjectilePosition, ref PhysicsSimulator inPhysicsSimulator,
            CelAnimationManager inAnimationManager, ref Camera inCamera)
        {
            // --Set up physics for projectile
            projectileBody = BodyFactory.Instance.CreateRectangleBody(inPhysicsSimulator, geomSize.X, geomSize.Y, 0.001f);
            // Collision is off, so the geom never triggers physics contacts. Hits have to be
            // detected by the owner.
            projectileGeom = GeomFactory.Instance.CreateRectangleGeom(inPhysicsSimulator, projectileBody, geomSize.X, geomSize.Y);
            projectileGeom.CollisionEnabled = false;
            projectileBody.Position = inProjectilePosition;

            inAnimationManager.AddAnimation("ShootRope", "player", new CelRange(1, 21, 8, 21), 68, 68, 2, 9); //each animation sequence is held by 2 frames (make the animation slower)
            inAnimationManager.AddAnimation("DeflectRope", "player", new CelRange(1, 32, 6, 32), 68, 68, 2, 9);
            // Position is kept in world space here. The body position is this value minus the
            // camera offset.
            projectilePosition = projectileBody.Position;
        }

        // --play all the animation sequence that this projectile will hold
        private void PlayAnimation(CelAnimationManager inAnimationManager)
        {
            timeSinceLastUpdate += (float)(timeElapsed);

            //--time to paint the picture
            if (timeSinceLastUpdate > timePerFrame)
            {
                //--the rope didn't hit an enemy, keep looping the rope animation
                if (deflectRope == false)
                {
                    inAnimationManager.SetFrame("ShootRope", (animationFrame));
                    animationFrame++;

                    // Eight shoot frames, 0 to 7, looping.
                    if (animationFrame > 7)
                    {
                        animationFrame = 0;
                    }
                }
                else
                {
                    inAnimationManager.SetFrame("DeflectRope", (animationFrame2));
                    animationFrame2++;

                    // After frame 5 is set and the counter reaches 6, the body and geom are
                    // disposed. Update and Draw still read projectileBody after this.
                    if (animationFrame2 > 5)
                    {
                        Destroy();
                    }
                }
                timeSinceLastUpdate = 0f;
            }
        }


        public bool DeflectEnd()
        {
            // This is true only in the frame window after frame 5 is shown, before the next tick
            // disposes the body.
            if (animationFrame2 == 5 && deflectRope == true)
            {
                return true;
            }
            else
                return false;
        }
        // --hit an enemy, deflect and play the deflect animation
        public void Deflect()
        {
            deflectRope = true;
        }
        public void Update(Vector2 offset, CelAnimationManager inAnimationManager, GameTime inGameTime)
        {
            timeElapsed = (float)inGameTime.ElapsedGameTime.TotalSeconds;

            PlayAnimation(inAnimationManager);

            if (deflectRope == false)
            {
                MoveProjectile(inGameTime);
            }

            cameraOffset = offset;
            // The body is moved every frame, even while deflected, so the sprite follows the
            // camera.
            projectileBody.Position = projectilePosition - offset;
        }

        public float DistanceFromGround()
        {
            return distanceMoved;
        }

        // --moves the projectiles up
        private void MoveProjectile(GameTime inGameTime)
        {
            // Speed scales with real elapsed milliseconds. At 0.4 over a 16.7 ms frame, the rope
            // moves about 6.7 units.
            projectilePosition.Y -= projectileSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
            distanceMoved += projectileSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
        }

        // --position of the projectile
        public Vector2 ProjectilePosition
        {
            get { return projectileBody.Position; }
            // The getter returns the camera-adjusted body position, but the setter writes the
            // world position. A set-then-get will not round-trip.
            set { projectilePosition = value; }
        }

        // --height exceed, should turn enable sets to false.  height is set to 700 default;
        public bool ProjectileDistanceExceed()
        {
            // Becomes true once more than 700 units have been travelled, which is about 1.75 s at
            // 0.4 per ms. Nothing here stops the movement, so the caller has to act on it.
            if (distanceMoved > projectileMaxHeight)
            {
                return true;
            }
            else
                return false;
        }

        // --draw this projectile
        public void Draw(GameTime gameTime, SpriteBatch sprite, CelAnimationManager inAnimationManager)
        {
            if (deflectRope == false)
            {
                inAnimationManager.Draw(gameTime, "ShootRope", sprite, projectileBody.Position,
                        Color.White, projectileBody.Rotation, new Vector2(geomSize.X / 2, geomSize.Y / 2), new Vector2(1, 1), SpriteEffects.None);

            }
            else
            {
                // The deflect sprite is drawn 32 units lower than the shoot sprite.
                inAnimationManager.Draw(gameTime, "DeflectRope", sprite, projectileBody.Position + new Vector2(0, 32),
                   Color.White, projectileBody.Rotation, new Vector2(geomSize.X / 2, geomSize.Y / 2), new Vector2(1, 1), SpriteEffects.None);

            }
        }

        public void Destroy()
        {
            // Called by PlayAnimation after the deflect animation. It disposes both the body and
            // the geom.
            projectileBody.Dispose();
            projectileGeom.Dispose();
        }

    }
}
