/*
 * Implements a switch that a player turns on by standing idle against it and pressing Down, after
 * which it drives its doors every frame. OnCollision shows a press prompt at the switch's render
 * position and checks which player touched it and whether that player's Down key or pad button was
 * pressed. On a press it toggles m_Triggered, swaps the sprite frame and calls OpenLock and
 * SetSwitch on that player. Update hides the prompt once no player's bounding box overlaps the
 * switch and calls TriggerDoors while triggered. Draw layers the prompt over the base sprite.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;

using LevelLibrary;
using GameLibraries;

namespace PlatformerEngine
{
    public class PlugSwitch : Switch
    {
        /// <summary>
        /// Fetched from the game's service container in every constructor, so an IInputHandler
        /// service must be registered before a switch is built; OnCollision reads it without a null
        /// check.
        /// </summary>
        private IInputHandler m_IHandler;
        /// <summary>
        /// Sprite sheet position shown while triggered; m_SpriteSheetTextureIndex from the base
        /// class holds the frame used when not triggered.
        /// </summary>
        private Vector2 m_TexturePositionForActivated;
        /// <summary>
        /// Prompt shown while a player touches the untriggered switch, and hidden again by
        /// OnCollision or Update.
        /// </summary>
        private PressBPopUp m_NewPressBPopUp;

        /// <summary>
        /// The six constructors differ only in what they pass to the base: a list of doors, a
        /// single door or none, with or without an offset vector. Each then puts the geom in
        /// collision category Cat13, fetches the input handler and builds the prompt.
        /// </summary>
        public PlugSwitch(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, List<Obstacles> inListOfDoors, Vector2 inOffsetVector, Vector2 inTexturePositionActivated, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inListOfDoors, inOffsetVector, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat13;
            m_IHandler = (IInputHandler)m_Game.Services.GetService(typeof(IInputHandler));
            m_TexturePositionForActivated = inTexturePositionActivated;
            m_NewPressBPopUp = new PressBPopUp(inGame, ref m_Camera, false);
        }
        public PlugSwitch(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Obstacles inListOfDoors, Vector2 inOffsetVector, Vector2 inTexturePositionActivated, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inListOfDoors, inOffsetVector, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat13;
            m_IHandler = (IInputHandler)m_Game.Services.GetService(typeof(IInputHandler));
            m_TexturePositionForActivated = inTexturePositionActivated;
            m_NewPressBPopUp = new PressBPopUp(inGame, ref m_Camera, false);
        }
        public PlugSwitch(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Vector2 inOffsetVector, Vector2 inTexturePositionActivated, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inOffsetVector, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat13;
            m_IHandler = (IInputHandler)m_Game.Services.GetService(typeof(IInputHandler));
            m_TexturePositionForActivated = inTexturePositionActivated;
            m_NewPressBPopUp = new PressBPopUp(inGame, ref m_Camera, false);
        }
        public PlugSwitch(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, List<Obstacles> inListOfDoors, Vector2 inTexturePositionActivated, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inListOfDoors, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat13;
            m_IHandler = (IInputHandler)m_Game.Services.GetService(typeof(IInputHandler));
            m_TexturePositionForActivated = inTexturePositionActivated;
            m_NewPressBPopUp = new PressBPopUp(inGame, ref m_Camera, false);
        }
        public PlugSwitch(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Obstacles inListOfDoors, Vector2 inTexturePositionActivated, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inListOfDoors, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat13;
            m_IHandler = (IInputHandler)m_Game.Services.GetService(typeof(IInputHandler));
            m_TexturePositionForActivated = inTexturePositionActivated;
            m_NewPressBPopUp = new PressBPopUp(inGame, ref m_Camera, false);
        }
        public PlugSwitch(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Vector2 inTexturePositionActivated, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Geom.CollisionCategories = CollisionCategory.Cat13;
            m_IHandler = (IInputHandler)m_Game.Services.GetService(typeof(IInputHandler));
            m_TexturePositionForActivated = inTexturePositionActivated;
            m_NewPressBPopUp = new PressBPopUp(inGame, ref m_Camera, false);
        }

        /// <summary>
        /// The prompt is drawn after the base sprite so it appears on top of it.
        /// </summary>
        public override void Draw(GameTime gameTime, SpriteBatch inSpriteBatch)
        {
            base.Draw(gameTime, inSpriteBatch);
            m_NewPressBPopUp.Draw(inSpriteBatch, gameTime);
        }

        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            // Once triggered, the switch hides the prompt and returns false, which makes Farseer
            // skip the contact, so no further press is read.
            if (m_Triggered == true)
            {
                m_NewPressBPopUp.SetShow(false);
                return false;
            }
            // Runs on every contact while untriggered, so the prompt is placed at the current
            // render position each time.
            m_NewPressBPopUp.CallScreen(ref m_RenderPosition);
            if (m_Camera.IsTwoPlayer)
            {
                // Player two is checked first; if player two touched but is not idle, control
                // falls to the else branch, whose geom test then returns true without acting.
                if (geom2 == m_Camera.PlayerTwo.Geom && m_Camera.PlayerTwo.PlayerIsIdle())
                {
                    // The false argument to WasGamePadKeyPress goes with player two, and the true
                    // used below goes with player one.
                    if (m_IHandler.KeyboardState.WasKeyPressed(PlayerControl.PlayerTwoControlStruct.Down) || PlayerControl.WasGamePadKeyPress("Down", false))
                    {
                        m_Camera.PlayerTwo.OpenLock();
                        m_Camera.PlayerTwo.SetSwitch();
                        m_NewPressBPopUp.SetShow(false);
                        // Toggled, and the sprite frame is then swapped to match the new value of
                        // m_Triggered.
                        m_Triggered = !m_Triggered;
                        if (m_Triggered)
                        {
                            m_OBM.SetNewTexture(m_TexturePositionForActivated);
                        }
                        else
                        {
                            m_OBM.SetNewTexture(m_SpriteSheetTextureIndex);
                        }
                    }
                }
                else
                {
                    // Ignore anything that is not player one, and ignore player one while not
                    // idle; returning true keeps the normal contact.
                    if (geom2 != m_Camera.Player.Geom || !m_Camera.Player.PlayerIsIdle())
                        return true;
                    if (m_IHandler.KeyboardState.WasKeyPressed(PlayerControl.PlayerOneControlStruct.Down) || PlayerControl.WasGamePadKeyPress("Down", true))
                    {
                        m_Camera.Player.OpenLock();
                        m_Camera.Player.SetSwitch();
                        m_NewPressBPopUp.SetShow(false);
                        m_Triggered = !m_Triggered;
                        if (m_Triggered)
                        {
                            m_OBM.SetNewTexture(m_TexturePositionForActivated);
                        }
                        else
                        {
                            m_OBM.SetNewTexture(m_SpriteSheetTextureIndex);
                        }
                    }
                }
            }
            else
            {
                // In single-player mode geom2 is not compared with the player's geom, so any
                // contact counts as long as player one is idle.
                if (!m_Camera.Player.PlayerIsIdle())
                    return true;
                if (m_IHandler.KeyboardState.WasKeyPressed(PlayerControl.PlayerOneControlStruct.Down) || PlayerControl.WasGamePadKeyPress("Down", true))
                {
                    // Unlike the two-player branches, this one leaves the prompt visible; the next
                    // contact after triggering hides it through the early return.
                    m_Camera.Player.OpenLock();
                    m_Camera.Player.SetSwitch();
                    m_Triggered = !m_Triggered;
                    if (m_Triggered)
                    {
                        m_OBM.SetNewTexture(m_TexturePositionForActivated);
                    }
                    else
                    {
                        m_OBM.SetNewTexture(m_SpriteSheetTextureIndex);
                    }
                }
            }
            // Every path that reaches here keeps the contact, so the physics response between the
            // switch and whatever touched it goes ahead.
            return true;
        }

        public override bool Update(GameTime gameTime)
        {
            if (m_Camera.IsTwoPlayer)
            {
                // The prompt stays up while either player's bounding box overlaps the switch, and
                // is hidden only when both are clear.
                if (!FarseerGames.FarseerPhysics.Collisions.AABB.Intersect(ref this.m_Geom.AABB, ref m_Camera.PlayerTwo.Geom.AABB) && !FarseerGames.FarseerPhysics.Collisions.AABB.Intersect(ref this.m_Geom.AABB, ref m_Camera.Player.Geom.AABB))
                {
                    m_NewPressBPopUp.SetShow(false);
                }
            }
            else
            {

                // AABB.Intersect tests only bounding boxes, so the prompt can stay shown while the
                // player is near the switch's shape without touching it.
                if (!FarseerGames.FarseerPhysics.Collisions.AABB.Intersect(ref this.m_Geom.AABB, ref m_Camera.Player.Geom.AABB))
                {
                    m_NewPressBPopUp.SetShow(false);
                }
            }
            if (m_Triggered == true)
            {
                // Runs each frame while triggered, so the doors are driven continuously rather
                // than once.
                TriggerDoors();
            }
            base.Update(gameTime);
            // Returns false whatever the base Update returns.
            return false;
        }

        /// <summary>
        /// Left empty: moving off the switch does not hide the prompt here; Update does that
        /// through the bounding box test.
        /// </summary>
        public override void OnSeperation(Geom geom1, Geom geom2)
        {
            
        }
    }
}
