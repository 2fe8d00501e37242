using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using Microsoft.Xna.Framework.Graphics;
using GameLibraries;

namespace PlatformerEngine
{
    /// <summary>
    /// Item class for ropes
    /// </summary>
    public class RopeItem
    {

        /// <summary>
        /// Created with collision turned off and tagged Cat7, so other code can find it as a rope
        /// by category instead of through normal contact.
        /// </summary>
        private Geom ropeGeom;
        private Vector2 cameraOffset;
        private Body ropeBody;
        private int ropeHeadFrame = 0;
        private int currentTile = 0;
        private int m_RopeNo;
        private int m_PlayerNo;
        private List<int> ropeFrame = new List<int>();
        /// <summary>
        /// Roughly 0.033 seconds, so the unroll animation advances about 30 steps per second
        /// whatever the game's frame rate.
        /// </summary>
        private float timePerFrame = 1.0f / 30.0f;
        private float timeElapsed;
        private float timeSinceLastUpdate;
        private float ropeTileHeight = 32;
        /// <summary>
        /// Replaced by the height passed to the constructor, which is also the number of tile
        /// animations registered for this rope.
        /// </summary>
        private float ropeMaxNoOfTile = 9;
        private Vector2 ropePosition = new Vector2(0, 0);
        private Vector2 geomSize = new Vector2(Settings.TILE_WIDTH, Settings.TILE_HEIGHT * 8);

        /// <summary>
        /// Public Rope item constructor
        /// </summary>
        /// <param name="inRopePosition">The position of the rope item</param>
        /// <param name="inPhysicsSimulator">The Physic simulator that will be used</param>
        /// <param name="inAnimationManager">The animatiom manager that handles animation</param>
        /// <param name="inCameraOffset">The offset of the camera to the world</param>
        /// <param name="height">The number of tiles of the rope</param>
        /// <param name="ropeNo">The number of the rope</param>
        /// <param name="playerNo">The number of the player</param>
        public RopeItem(Vector2 inRopePosition, ref PhysicsSimulator inPhysicsSimulator, CelAnimationManager inAnimationManager, 
            Vector2 inCameraOffset, float height, int ropeNo, int playerNo)
        {
            // Calculate size of physics geometry
            geomSize.Y = Settings.TILE_HEIGHT * (int)height;

            //Create a geometry for the rope
            float xPos = inRopePosition.X + (Settings.TILE_HALF_WIDTH - (inRopePosition.X % 32f)); //Just mean that we want to snap to the 16f
            // The Y given here is overwritten a few lines below, so only the body's size and mass
            // matter at this point.
            ropeBody = BodyFactory.Instance.CreateRectangleBody(inPhysicsSimulator, xPos, geomSize.Y , 0.001f);
            ropeGeom = GeomFactory.Instance.CreateRectangleGeom(inPhysicsSimulator, ropeBody, geomSize.X, geomSize.Y);
            ropeGeom.CollisionEnabled = false; 

            // Centers the body on the rope's full length: with height 9 and 32-pixel tiles the
            // center sits 144 pixels below the given Y.
            ropeBody.Position = new Vector2(xPos, inRopePosition.Y + ropeTileHeight
                * (height/2f)) + inCameraOffset;
            // This assigns the field to the parameter, so the cameraOffset field stays zero until
            // the first Update call.
            inCameraOffset = cameraOffset;
            ropeMaxNoOfTile = height;
            m_RopeNo = ropeNo;
            m_PlayerNo = playerNo;

            // Animation names join the player number, a label and the rope number, so several
            // ropes and players can share one animation manager without name clashes.
            inAnimationManager.AddAnimation(m_PlayerNo+"RopeHead"+m_RopeNo, "rope", new CelRange(1, 1, 5, 1),
                                Settings.TILE_WIDTH, Settings.TILE_HEIGHT, 1, 9);

            // One animation per tile, each starting on frame 2, which PlayAnimation treats as a
            // tile that has not unrolled yet.
            for (int i = 0; i < height; i++)
            {
                inAnimationManager.AddAnimation(playerNo + "Rope" + i + "" + ropeNo, "rope", new CelRange(1, 2, 3, 2),
                                Settings.TILE_WIDTH, Settings.TILE_HEIGHT, 1, 9);
                inAnimationManager.SetFrame(playerNo + "Rope" + i + "" + ropeNo, 2);
                ropeFrame.Add(2);
            }
            // Stores the world position before any camera offset; Update subtracts the live offset
            // from this stored value every frame.
            ropePosition = ropeBody.Position;
            ropeGeom.CollisionCategories = CollisionCategory.Cat7; //used for rope interaction
        }

        /// <summary>
        /// The head runs through frames 0 to 4 first. After that, each tile in turn runs 2, 0, 1
        /// and is set back to 2, then the next tile starts. Each step takes one timePerFrame tick.
        /// </summary>
        void PlayAnimation(CelAnimationManager inAnimationManager)
        {
            timeSinceLastUpdate += timeElapsed;
            if (timeSinceLastUpdate > timePerFrame)
            {

                if (ropeHeadFrame < 4)
                {
                    ropeHeadFrame++;
                }   
                else if (currentTile < ropeMaxNoOfTile-1)
                {
                    // Frame 2 jumps to 0 for the shine effect, 0 steps to 1, and 1 finishes the
                    // tile and moves on to the next one.
                    if (ropeFrame[currentTile] < 1)
                    {
                        ropeFrame[currentTile]++;
                    }
                    else if (ropeFrame[currentTile] == 2)
                    {
                        ropeFrame[currentTile] = 0; //rope shine effect
                    }
                    else
                    {
                       ropeFrame[currentTile] = 2;
                       currentTile++;
                    }
       
                }
                // Reset to zero instead of subtracting timePerFrame, so the extra time beyond one
                // tick is dropped and at most one step happens per Update.
                timeSinceLastUpdate = 0.0f;
            }
            inAnimationManager.SetFrame(m_PlayerNo + "RopeHead"+ m_RopeNo, ropeHeadFrame);
            if (ropeHeadFrame == 4)
            {
                // Only the tile at currentTile gets its frame pushed. Earlier tiles keep the frame
                // 2 set when they finished.
                inAnimationManager.SetFrame(m_PlayerNo + "Rope" + currentTile + "" + m_RopeNo, ropeFrame[currentTile]);
            }

        }

        /// <summary>
        /// Updates the Item
        /// </summary>
        /// <param name="offset">The camera offset</param>
        /// <param name="inAnimationManager">The Animation manager</param>
        /// <param name="inGameTime">GameTime</param>
        public void Update(Vector2 offset, CelAnimationManager inAnimationManager, GameTime inGameTime)
        {
            // Must be set before PlayAnimation, which reads timeElapsed to advance the frame
            // timer.
            timeElapsed = (float)inGameTime.ElapsedGameTime.TotalSeconds;
            PlayAnimation(inAnimationManager);
            cameraOffset = offset;
            // Keeps the physics body in screen space, so Geom overlap tests line up with the
            // drawn, camera-shifted rope.
            ropeBody.Position = ropePosition - offset;
        }

        /// <summary>
        /// Gets the geometry of the item
        /// </summary>
        public Geom Geom
        {
            get { return ropeGeom; }
        }

        public bool RopeClimbable()//Climbable once the rope has unrolled down to its last tiles
        {
            // currentTile stops at ropeMaxNoOfTile - 1, so with 9 tiles the rope becomes climbable
            // once tile 7 is reached.
            if (currentTile >= (ropeMaxNoOfTile - 2) )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get and set the position of the rope
        /// </summary>
        public Vector2 RopePosition
        {
            get { return ropePosition; }
            set { ropePosition = value; }
        }

        /// <summary>
        /// Draws the item
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch sprite, CelAnimationManager inAnimationManager)
        {
             
            // The head is drawn at the top of the rope. Subtracting half the geometry height and
            // adding half the tile span cancel out, because both use the same height.
            Vector2 pos = new Vector2(ropePosition.X, ropePosition.Y - geomSize.Y / 2 + Settings.TILE_HEIGHT * ropeMaxNoOfTile / 2);
            inAnimationManager.Draw(gameTime, m_PlayerNo + "RopeHead"+  m_RopeNo,
              sprite, pos - cameraOffset, Color.White, ropeBody.Rotation,
              new Vector2(geomSize.X / 2, geomSize.Y / 2), Vector2.One, SpriteEffects.None);
            // Draws one fewer tile than was registered, because the head takes the first tile
            // slot.
            for (int i = 0; i < ropeMaxNoOfTile-1; i++)
            {
                pos.Y += (float)Settings.TILE_HEIGHT;
                inAnimationManager.Draw(gameTime, m_PlayerNo + "Rope" +  i + "" + m_RopeNo,
                    sprite, pos - cameraOffset, Color.White, ropeBody.Rotation, 
                    new Vector2(geomSize.X / 2, geomSize.Y / 2), Vector2.One, SpriteEffects.None);
            }

        }

        /// <summary>
        /// Destroys the item
        /// </summary>
        public void Destroy()
        {
            ropeBody.Dispose();
            ropeGeom.Dispose();
        }

    }
}
