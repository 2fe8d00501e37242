/*
 * Makes a block obstacle that, once activated, stops the player who touches it, plays a collapse
 * animation and then deletes itself. The constructors set its collision category and start the
 * idle animation. Activate arms it, OnCollision fires it once, and Update removes it after the
 * collapse sequence ends. In two-player mode the camera supplies the second player, and the
 * touching geometry decides which one is stopped.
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
    /// This class will be the slow trap that can be used a block.
    /// </summary>
    class SlowTrap : Obstacles
    {
        protected Player m_Player;  //This holds an object of the player
        /// <summary>
        /// Nothing in this class clears this flag, so a trap fires a single time.
        /// </summary>
        protected bool m_Triggered; //If set to true, the trap has been set off
        protected bool m_IsActivated;
        protected bool m_IsReloading;
        protected int m_CurrentReloadTime;
        protected int m_MaxReloadTime;
        /// <summary>
        /// Collapse animation frames and their timings, played when the trap fires; the idle ones
        /// go into the inherited m_Sequence fields.
        /// </summary>
        protected Vector2[] m_CSequence;
        protected int[] m_CSequenceTiming;



        //Constructors
        public SlowTrap(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
            ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ref Player inPlayer,
            Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, Vector2[] inSequence, int[] inTiming,
            Vector2[] inCSequence, int[] inCTiming)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator,
            inGridLengths, inGridSize, inTexturePosition, inVectorOffset, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat22;

            m_Player = inPlayer;

            m_Sequence = inSequence;
            m_SequenceTiming = inTiming;

            m_CSequence = inCSequence;
            m_CSequenceTiming = inCTiming;

            AllowAnimation(inSequence, inTiming, true);
        }

        /// <summary>
        /// Same as the other constructor, but takes a grid of texture positions instead of a single
        /// one.
        /// </summary>
        public SlowTrap(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
            ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize,
            Vector2[,] inTexturePosition, Vector2 inVectorOffset, ref Player inPlayer,
            Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, Vector2[] inSequence, int[] inTiming,
            Vector2[] inCSequence, int[] inCTiming)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator,
            inGridLengths, inGridSize, inTexturePosition, inVectorOffset, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat22;

            m_Player = inPlayer;

            m_Sequence = inSequence;
            m_SequenceTiming = inTiming;

            AllowAnimation(inSequence, inTiming, true);

            m_CSequence = inCSequence;
            m_CSequenceTiming = inCTiming;
        }

        /*
         * This will trigger the special effect of the block.
         */
        public override void Trigger()
        {
            // Setting only the flag blocks any later collision effect and lets Update delete the
            // block once its current animation reports finished, without stopping a player.
            m_Triggered = true;
        }

        public override void Activate()
        {
            m_IsActivated = true;
        }

        public override void Deactivate()
        { 
            m_IsActivated = false;
        }

        /*
         * This will resize the block.
         */
        public override void Resize(Vector2 inGridCount, Rectangle inRectangle)
        {
            base.Resize(inGridCount, inRectangle);
        }

        /*
         * Move the block using a vector2.
         */
        public override void Move(Vector2 inHowMuchToMove)
        {
            base.Move(inHowMuchToMove);
        }
        
        /*
         * Move the block using a vector2.
         */
        public override void MoveTo(Vector2 inNewPoint, Vector2 inPosition)
        {
            base.MoveTo(inNewPoint, inPosition);
        }

        /*
         * This is the OnCollision Method
         */
       public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            // An unarmed trap, or one that has already fired, lets the contact through with no
            // effect.
            if (m_IsActivated && !m_Triggered)
            {
                m_Triggered = true;

                if (m_Camera.IsTwoPlayer)
                {
                    // geom2 is taken to be the touching player; if it matches neither player,
                    // nobody is stopped but the trap still counts as fired.
                    if (geom2 == m_Player.Geom)
                    {
                        m_Player.StopPlayer();
                    }
                    else if (geom2 == m_Camera.PlayerTwo.Geom)
                    {
                        m_Camera.PlayerTwo.StopPlayer();
                    }
                }
                else
                {
                    // With one player, that player is stopped whichever geometry touched the trap.
                    m_Player.StopPlayer();
                }

                AllowAnimation(m_CSequence, m_CSequenceTiming, false);
            }

            // Returning true keeps the contact in place, so players collide with the block whether
            // or not it fires.
            return true;
        }

       public override bool Update(GameTime gameTime)
       {
           base.Update(gameTime);

           // Deletion waits for the collapse animation, so the block stays drawn until its last
           // frame.
           if (m_Triggered && IsAnimationFinished)
           {
               Delete();
           }

           return false;
       }
       
    }
}
