/*
 * Defines a killing surface that starts its animation at construction and, in PLAY mode, sets a
 * player's health to zero when a chosen vertex of that player's geometry lies within its
 * horizontal span and not past its lower bound. The two constructors differ only in whether a
 * texture offset is passed to the base; both assign collision category 2 and start the same
 * animation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;

namespace PlatformerEngine
{
    /**
     * Lava is the cause the player to restart the level.
     */
    class Lava : DamageObstacle
    {
        /**
         * Create a lava at the position with specified collision category and animation
         */
        public Lava(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
                         ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths,
                         Vector2 inGridSize, Vector2 inTexturePosition, Texture2D inSpriteTexture,
						 Vector2[] inSequence, int[] inSequenceTiming)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTexture)
        {
            // The geometry built by the base is moved into collision category 2.
            this.m_Geom.CollisionCategories = CollisionCategory.Cat2;

			m_Sequence = inSequence;
			m_SequenceTiming = inSequenceTiming;

			// Starts the animation immediately, with AllowAnimation's third argument true, unlike
			// the false used by FallingObstacles.
			AllowAnimation(m_Sequence, m_SequenceTiming, true);
            
        }

        /**
         * Create a lava at the position with offset and specified collision category and animation
         */
        public Lava(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
                         ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths,
                         Vector2 inGridSize, Vector2 inTexturePosition, Vector2 inOffset, Texture2D inSpriteTexture,
						 Vector2[] inSequence, int[] inSequenceTiming)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inOffset, inSpriteTexture)
        {
            this.m_Geom.CollisionCategories = CollisionCategory.Cat2;

			m_Sequence = inSequence;
			m_SequenceTiming = inSequenceTiming;

			AllowAnimation(m_Sequence, m_SequenceTiming, true);
            
        }

        /**
         * Determine the proper bottom bounds of the texture for killing the player,
         * then handle the killing operation.
         */
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            // A contact is acted on only in PLAY game mode; in any other mode the method just
            // returns true.
            if (m_GameMode == GameMode.PLAY)
            {
                // Tests vertex 14 of the other geometry: its X must lie between the X of lava
                // vertices 0 and 2, and its Y must not exceed vertex 3's Y; with lava X from 0 to
                // 64 and vertex 3 at Y 32, a point at (40, 30) passes and (40, 40) does not.
                if ((geom2.WorldVertices[14].X >= geom1.WorldVertices[0].X) &&
                        (geom2.WorldVertices[14].X <= geom1.WorldVertices[2].X) &&
                        (geom2.WorldVertices[14].Y <= geom1.WorldVertices[3].Y))
                {
                    if (m_Camera.IsTwoPlayer && geom2 == m_Camera.PlayerTwo.Geom)
                    {
                        // Health is set to zero and then decremented once more; the player-two and
                        // player-one checks are independent, and each affects only the player
                        // whose geometry matches.
                        m_Camera.PlayerTwo.SetHealth(0);
                        m_Camera.PlayerTwo.Health -= 1;
                    }
                    if (geom2 == m_Camera.Player.Geom)
                    {
                        m_Camera.Player.SetHealth(0);
                        m_Camera.Player.Health -= 1;
                    }    
                }


            }
            
            // Returns true whether or not anyone was hurt, so the simulator keeps the contact.
            return true;
        }
    }
}
