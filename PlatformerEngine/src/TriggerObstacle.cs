/*
 * Provides obstacles that act on contact. TriggerObstacle forwards its constructor arguments to
 * Obstacles and accepts every collision. Switch keeps a list of linked obstacles and calls Trigger
 * on each one when something touches it while it is activated. Doors reach a Switch through its
 * constructors, PopulateDoors or AddDoor. A Switch ignores contact until Activate is called,
 * because its flag starts false, and Deactivate stops later contacts from triggering doors without
 * undoing earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;

namespace PlatformerEngine
{       
    //Refer Obstacles.cs to see customizable features
    public class TriggerObstacle : Obstacles
    {
        /// <summary>
        /// Set to true by Switch on a triggering contact; nothing in this class clears it.
        /// </summary>
        protected bool m_Triggered;
        /// <summary>
        /// Single texture position, no offset vector; all arguments pass to the base unchanged.
        /// </summary>
        public TriggerObstacle(Game inGame,
                           ref Camera inCamera,
                           Vector2 inWPosition, 
                           Rectangle inWRectangle, 
                           ref PhysicsSimulator inPhysicsSimulator,
                           Point inGridLengths,
                           Vector2 inGridSize,
                           Vector2 inTexturePosition, 
                           Texture2D inSpriteTextureP1, 
                           Texture2D inSpriteTextureP2)
            :base(inGame, 
                        ref inCamera, 
                        inWPosition, 
                        inWRectangle, 
                        ref inPhysicsSimulator, 
                        inGridLengths, 
                        inGridSize,
                        inTexturePosition, 
                        inSpriteTextureP1, 
                        inSpriteTextureP2)
        {

        }

        /// <summary>
        /// Same as above but with an offset vector passed through to the base.
        /// </summary>
        public TriggerObstacle(Game inGame,
                           ref Camera inCamera,
                           Vector2 inWPosition, 
                           Rectangle inWRectangle, 
                           ref PhysicsSimulator inPhysicsSimulator,
                           Point inGridLengths,
                           Vector2 inGridSize,
                           Vector2 inTexturePosition, 
                           Vector2 inOffsetVector,
                           Texture2D inSpriteTextureP1, 
                           Texture2D inSpriteTextureP2)
            :base(inGame, 
                        ref inCamera, 
                        inWPosition, 
                        inWRectangle, 
                        ref inPhysicsSimulator, 
                        inGridLengths, 
                        inGridSize,
                        inTexturePosition, 
                        inOffsetVector, 
                        inSpriteTextureP1, 
                        inSpriteTextureP2)
        {
        }
//*****LEVEL LOADER********* only needed for parsing from the file I/O.
        public TriggerObstacle(Game inGame,
                           ref Camera inCamera,
                           Vector2 inWPosition, 
                           Rectangle inWRectangle, 
                           ref PhysicsSimulator inPhysicsSimulator,
                           Point inGridLengths,
                           Vector2 inGridSize,
                           Vector2[,] inTexturePosition, 
                           Texture2D inSpriteTextureP1, 
                           Texture2D inSpriteTextureP2)
            :base(inGame, 
                        ref inCamera, 
                        inWPosition, 
                        inWRectangle, 
                        ref inPhysicsSimulator, 
                        inGridLengths, 
                        inGridSize,
                        inTexturePosition, 
                        inSpriteTextureP1, 
                        inSpriteTextureP2)
        {
        
        }

        /// <summary>
        /// Takes a Vector2[,] of texture positions plus an offset vector, forwarded as given.
        /// </summary>
        public TriggerObstacle(Game inGame,
                           ref Camera inCamera,
                           Vector2 inWPosition, 
                           Rectangle inWRectangle, 
                           ref PhysicsSimulator inPhysicsSimulator,
                           Point inGridLengths,
                           Vector2 inGridSize,
                           Vector2[,] inTexturePosition,
                           Vector2 inOffsetVector,
                           Texture2D inSpriteTextureP1, 
                           Texture2D inSpriteTextureP2)
            :base(inGame, 
                        ref inCamera, 
                        inWPosition, 
                        inWRectangle, 
                        ref inPhysicsSimulator, 
                        inGridLengths, 
                        inGridSize,
                        inTexturePosition, 
                        inOffsetVector, 
                        inSpriteTextureP1, 
                        inSpriteTextureP2)
        {
        
        }
//**END**
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            // Accepts every contact and has no side effect; Switch overrides this to act on
            // contact.
            return true;
        }

        /// <summary>
        /// Empty hook for subclasses. Switch does not override it, so calling it on a Switch does
        /// nothing.
        /// </summary>
        public virtual void ActivateTrigger()
        { 
        }
    }

    //refer Obstacles.cs to see factors u can customized ~
    public class Switch : TriggerObstacle
    {
        /// <summary>
        /// Obstacles that receive Trigger when the switch fires, in list order.
        /// </summary>
        protected List<Obstacles> m_ListOfDoors;
        /// <summary>
        /// Switch's own activation flag, written by Activate and Deactivate and read by
        /// OnCollision; it starts false.
        /// </summary>
        bool m_IsActivated;
        public Switch(Game inGame,
                           ref Camera inCamera,
                           Vector2 inWPosition, 
                           Rectangle inWRectangle, 
                           ref PhysicsSimulator inPhysicsSimulator,
                           Point inGridLengths,
                           Vector2 inGridSize,
                           Vector2 inTexturePosition, 
                           List<Obstacles> inListOfDoors, 
                           Vector2 inOffsetVector, 
                           Texture2D inSpriteTextureP1, 
                           Texture2D inSpriteTextureP2)
            :base(inGame, 
                        ref inCamera, 
                        inWPosition, 
                        inWRectangle, 
                        ref inPhysicsSimulator, 
                        inGridLengths, 
                        inGridSize,
                        inTexturePosition, 
                        inOffsetVector, 
                        inSpriteTextureP1, 
                        inSpriteTextureP2)
        {
            // Every constructor starts from a new list, so AddDoor and TriggerDoors work before
            // any door is linked.
            m_ListOfDoors = new List<Obstacles>();
            // AddRange copies the references into the new list, so later changes to the caller's
            // list do not reach this switch; a null list gives an empty one.
            if (inListOfDoors != null)
                m_ListOfDoors.AddRange(inListOfDoors);
        }
        public Switch(Game inGame,
                           ref Camera inCamera,
                           Vector2 inWPosition, 
                           Rectangle inWRectangle, 
                           ref PhysicsSimulator inPhysicsSimulator,
                           Point inGridLengths,
                           Vector2 inGridSize,
                           Vector2 inTexturePosition, 
                           Obstacles inListOfDoors, 
                           Vector2 inOffsetVector, 
                           Texture2D inSpriteTextureP1, 
                           Texture2D inSpriteTextureP2)
            :base(inGame, 
                        ref inCamera, 
                        inWPosition, 
                        inWRectangle, 
                        ref inPhysicsSimulator, 
                        inGridLengths, 
                        inGridSize,
                        inTexturePosition, 
                        inOffsetVector, 
                        inSpriteTextureP1, 
                        inSpriteTextureP2)
        {
            // A single door is wrapped in a one-element list, and a null door leaves the list
            // empty.
            m_ListOfDoors = new List<Obstacles>();
            if (inListOfDoors != null)
                m_ListOfDoors.Add(inListOfDoors);
        }

        public Switch(Game inGame,
                           ref Camera inCamera,
                           Vector2 inWPosition, 
                           Rectangle inWRectangle, 
                           ref PhysicsSimulator inPhysicsSimulator,
                           Point inGridLengths,
                           Vector2 inGridSize,
                           Vector2 inTexturePosition, 
                           List<Obstacles> inListOfDoors, 
                           Texture2D inSpriteTextureP1, 
                           Texture2D inSpriteTextureP2)
            :base(inGame, 
                        ref inCamera, 
                        inWPosition, 
                        inWRectangle, 
                        ref inPhysicsSimulator, 
                        inGridLengths, 
                        inGridSize,
                        inTexturePosition, 
                        inSpriteTextureP1, 
                        inSpriteTextureP2)
        {
            m_ListOfDoors = new List<Obstacles>();
            if (inListOfDoors != null)
                m_ListOfDoors.AddRange(inListOfDoors);
        }
        public Switch(Game inGame,
                           ref Camera inCamera,
                           Vector2 inWPosition, 
                           Rectangle inWRectangle, 
                           ref PhysicsSimulator inPhysicsSimulator,
                           Point inGridLengths,
                           Vector2 inGridSize,
                           Vector2 inTexturePosition, 
                           Obstacles inListOfDoors, 
                           Texture2D inSpriteTextureP1, 
                           Texture2D inSpriteTextureP2)
            :base(inGame, 
                        ref inCamera, 
                        inWPosition, 
                        inWRectangle, 
                        ref inPhysicsSimulator, 
                        inGridLengths, 
                        inGridSize,
                        inTexturePosition, 
                        inSpriteTextureP1, 
                        inSpriteTextureP2)
        {
            m_ListOfDoors = new List<Obstacles>();
            if (inListOfDoors != null)
                m_ListOfDoors.Add(inListOfDoors);
        }

        public Switch(Game inGame,
                           ref Camera inCamera,
                           Vector2 inWPosition, 
                           Rectangle inWRectangle, 
                           ref PhysicsSimulator inPhysicsSimulator,
                           Point inGridLengths,
                           Vector2 inGridSize,
                           Vector2 inTexturePosition, 
                           Vector2 inOffsetVector, 
                           Texture2D inSpriteTextureP1, 
                           Texture2D inSpriteTextureP2)
            :base(inGame, 
                        ref inCamera, 
                        inWPosition, 
                        inWRectangle, 
                        ref inPhysicsSimulator, 
                        inGridLengths, 
                        inGridSize,
                        inTexturePosition, 
                        inOffsetVector, 
                        inSpriteTextureP1, 
                        inSpriteTextureP2)
        {
            // Starts with no doors; link them later with AddDoor or PopulateDoors.
            m_ListOfDoors = new List<Obstacles>();
        }

        public Switch(Game inGame,
                           ref Camera inCamera,
                           Vector2 inWPosition, 
                           Rectangle inWRectangle, 
                           ref PhysicsSimulator inPhysicsSimulator,
                           Point inGridLengths,
                           Vector2 inGridSize,
                           Vector2 inTexturePosition, 
                           Texture2D inSpriteTextureP1, 
                           Texture2D inSpriteTextureP2)
            :base(inGame, 
                        ref inCamera, 
                        inWPosition, 
                        inWRectangle, 
                        ref inPhysicsSimulator, 
                        inGridLengths, 
                        inGridSize,
                        inTexturePosition, 
                        inSpriteTextureP1, 
                        inSpriteTextureP2)
        {
            m_ListOfDoors = new List<Obstacles>();
        }

        public void PopulateDoors(List<Obstacles> inListOfDoors)
        {
            // Unlike the constructors, this keeps the caller's list object itself, so later
            // changes to it show up here and AddDoor writes into it. The argument must not be
            // null, because AddDoor and TriggerDoors use the field directly.
            m_ListOfDoors = inListOfDoors;
        }

        public void AddDoor(Obstacles inDoor)
        {
            // Duplicates are kept, so a door added twice receives Trigger twice each time the
            // switch fires.
            m_ListOfDoors.Add(inDoor);
        }

        public virtual void TriggerDoors()
        {
            // Triggers each door in list order; an empty list does nothing.
            foreach(Obstacles o in m_ListOfDoors)
            {
                o.Trigger();
            }
        }



//******************** Interactive Object code below ***************//
        public override void Deactivate()
        {
            m_IsActivated = false;
        }

        public override void Activate()
        {
            m_IsActivated = true;
        }

        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            // Any geom fires the switch: neither geom is checked, only the activation flag.
            if (m_IsActivated)
            {
                m_Triggered = true;
                // Doors are triggered on each contact call while the switch is active, not only
                // the first.
                TriggerDoors();
            }
            // True in both cases, whether or not the doors fired.
            return true;
        }

        /// <summary>
        /// Separation does nothing, so doors stay triggered after contact ends.
        /// </summary>
        public override void OnSeperation(Geom geom1, Geom geom2)
        {           
        }
    }
}
