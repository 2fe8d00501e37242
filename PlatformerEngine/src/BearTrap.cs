/*
 * A trap obstacle that stays inert until Activate is called. After that, the first collision
 * starts its snap animation. A later collision, while the animation is at index 2, takes one
 * health point from the player whose geometry is the second collider. Two flags make the animation
 * start and the damage each happen once. Update stops forwarding to the base once the animation
 * reports finished.
 */
using System.Collections.Generic;
using GameLibraries;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;

namespace PlatformerEngine
{
    internal class BearTrap : DamageObstacle
    {
        /// <summary>
        /// Forwards everything except the snap data and player to the obstacle base. The extra
        /// arguments hold the snap frames, their per-frame timings and player one, who is the
        /// target of damage.
        /// </summary>
        public BearTrap(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Texture2D inSpriteTexture, Vector2[] inSequence, int[] inSequenceTiming, ref Player inPlayer)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTexture)
        {
            m_Player = inPlayer;
            // The base constructor has already built m_Geom, so this overwrites whatever category
            // the base gave the geometry.
            m_Geom.CollisionCategories = CollisionCategory.Cat21;
            m_Sequence = inSequence;
            m_SequenceTiming = inSequenceTiming;
        }

        /// <summary>
        /// Same as the first constructor, except that an offset is also forwarded to the base.
        /// </summary>
        public BearTrap(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Vector2 inOffset, Texture2D inSpriteTexture, Vector2[] inSequence, int[] inSequenceTiming, ref Player inPlayer)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inOffset, inSpriteTexture)
        {
            m_Player = inPlayer;
            m_Geom.CollisionCategories = CollisionCategory.Cat21;
            m_Sequence = inSequence;
            m_SequenceTiming = inSequenceTiming;
        } //end constructor

        /// <summary>
        /// Once the snap sequence has played through, the base is no longer updated, so nothing in
        /// it advances after that point.
        /// </summary>
        public override void Update(GameTime gameTime, List<Geom> inGeoms)
        {
            if (!IsAnimationFinished)
            {
                base.Update(gameTime, inGeoms);
            }
        }

        /// <summary>
        /// The first contact after activation only starts the sequence. Damage needs a later
        /// contact while AnimationIndex is 2. The method returns true in every case.
        /// </summary>
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            if (m_IsActivated)
            {
                if (!m_isAnimatingDeath)
                {
                    m_isAnimatingDeath = true;
                    AllowAnimation(m_Sequence, m_SequenceTiming, false);
                }
                else if (AnimationIndex == 2 && !m_DamageDealt)
                {
                    // In two-player mode both players' geometries are checked, so whichever player
                    // is touching loses one health point.
                    if (m_Camera.IsTwoPlayer == true)
                    {
                        if (geom2 == m_Player.Geom)
                        {
                            m_Player.Health -= 1;
                        }//end checking player one
                        else if (geom2 == m_Camera.PlayerTwo.Geom)
                        {
                            m_Camera.PlayerTwo.Health -= 1;
                        }//end checking if player two
                    }//end check if two player
                    else
                    {
                        if (geom2 == m_Camera.Player.Geom)
                        {
                            m_Player.Health -= 1;
                        }//end checking player one
                    }//end checking one player

                    // This is set even when geom2 matches neither player, so the first contact at
                    // index 2 uses up the trap's only hit.
                    m_DamageDealt = true;
                }//end checking if player
            }//end if activated

            return true;
        }//end OnCollision

        /// <summary>
        /// This class never clears m_isAnimatingDeath or m_DamageDealt, so a trap snaps and deals
        /// damage at most once. Only m_IsActivated is changed later, by Activate and Deactivate.
        /// </summary>
        protected bool m_isAnimatingDeath = false, m_IsActivated = false, m_DamageDealt = false;
        protected Player m_Player;

        public override void Activate()
        {
            m_IsActivated = true;
        }
        public override void Deactivate()
        {
            m_IsActivated = false;
        }
    }
}
