/*
 * Defines an obstacle that keeps a reference to the player and an on/off flag, and starts sprite
 * animation as soon as it is built. Both constructors store the frame sequence and its timing
 * array before handing them to AllowAnimation. Activate and Deactivate only flip the flag.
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
    class InvinsibleObstacle : Obstacles
    {
        protected bool m_isAnimatingDeath;
        protected bool m_IsActivated;
        protected bool m_DamageDealt;
        /// <summary>
        /// Assigned from a ref parameter, yet the field keeps its own copy, so reassigning the
        /// caller's variable later does not change it.
        /// </summary>
        protected Player m_Player;
        /// <summary>
        /// Only sets m_IsActivated; physics and drawing state stay as the base class left them.
        /// </summary>
        public override void Activate()
        {
            m_IsActivated = true;
        }

        public override void Deactivate()
        {
            m_IsActivated = false;
        }

        public InvinsibleObstacle(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, Vector2[] inSequence, int[] inSequenceTiming, ref Player inPlayer)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Player = inPlayer;
            m_Sequence = inSequence;
            m_SequenceTiming = inSequenceTiming;
            // The sequence and timing arrays are stored in m_Sequence and m_SequenceTiming before animation is enabled,
            // and are expected to pair up entry for entry.
            AllowAnimation(m_Sequence, m_SequenceTiming, true);
        }
        /// <summary>
        /// Same setup as the constructor above, except that inOffset is also passed to the base
        /// constructor.
        /// </summary>
        public InvinsibleObstacle(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Vector2 inOffset, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, Vector2[] inSequence, int[] inSequenceTiming, ref Player inPlayer)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inOffset, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Player = inPlayer;
            m_Sequence = inSequence;
            m_SequenceTiming = inSequenceTiming;
            AllowAnimation(m_Sequence, m_SequenceTiming, true);
        }
    }
}
