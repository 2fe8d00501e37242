/*
 * Lets a player travel from this door to its paired door. OnCollision runs on each physics
 * contact: it shows the Press B prompt and, when the touching player presses Down, starts that
 * player's door animation and sets m_IsAnimatingDoor. Update then hides the prompt once no player
 * overlaps the door, and polls the animation until it ends. At that point it respawns the player
 * at the paired door's SpawnPoint, moves the camera and, in two-player mode, brings the partner
 * along. m_Player and m_IsAnimatingDoor are the state shared between the two methods, and
 * m_PairedDoor must be set for anything to happen.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using GameLibraries;

namespace PlatformerEngine
{
    /// <summary>
    /// Trigger that sends a player pressing Down to the paired door's spawn point. In two-player
    /// mode the other player follows if still in play.
    /// </summary>
    class Door : TriggerObstacle
    {
        /// <summary>
        /// Fetched from the game services in Init; only the keyboard Down checks in OnCollision use
        /// it.
        /// </summary>
        private IInputHandler m_IHandler;
        /// <summary>
        /// Shown by OnCollision through CallScreen, hidden by Update or when the door is entered,
        /// and drawn every frame in Draw.
        /// </summary>
        private PressBPopUp m_NewPressBPopUp;

        /// <summary>
        /// Destination door; only its SpawnPoint is read. While it is null, OnCollision does
        /// nothing but return true.
        /// </summary>
        protected Door m_PairedDoor;
        protected Microsoft.Xna.Framework.Vector2 m_OriginalPosition;
        /// <summary>
        /// The player being moved. It is first set from the constructor, replaced in OnCollision by
        /// whichever player entered, and swapped again in Update after a transfer.
        /// </summary>
        protected Player m_Player;
        /// <summary>
        /// True from the Down press in OnCollision until Update finishes the transfer. While it is
        /// set, OnCollision neither re-shows the prompt nor accepts another entry.
        /// </summary>
        protected bool m_IsAnimatingDoor = false;
        /// <summary>
        /// Spawn position is one cell right and two cells below the door's cell in the whole level.
        /// </summary>
        public SpawnPoint SpawnPoint
        {
            get
            {
                // A new SpawnPoint is built on each read, e.g. a door at grid cell (10, 4) yields
                // a spawn at (11, 6).
                return (new SpawnPoint(LevelGridPosition + new Microsoft.Xna.Framework.Vector2(1, 2)));
            }
        }

        /// <summary>
        /// The eight overloads differ only in a single texture position or a Vector2[,] of them, an
        /// optional offset vector, and an optional paired door. Each forwards the rest to the base
        /// constructor.
        /// </summary>
        public Door(Microsoft.Xna.Framework.Game inGame, ref Camera inCamera, Microsoft.Xna.Framework.Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Microsoft.Xna.Framework.Vector2 inGridSize, Microsoft.Xna.Framework.Vector2 inTexturePosition, Microsoft.Xna.Framework.Graphics.Texture2D inSpriteTextureP1, Microsoft.Xna.Framework.Graphics.Texture2D inSpriteTextureP2, ref Player inPlayer)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Player = inPlayer;
            // Init runs in the constructor body, after the base constructor has finished, because
            // it sets the category on the inherited m_Geom and uses m_Game and m_Camera.
            Init();
        }

        public Door(Microsoft.Xna.Framework.Game inGame, ref Camera inCamera, Microsoft.Xna.Framework.Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Microsoft.Xna.Framework.Vector2 inGridSize, Microsoft.Xna.Framework.Vector2 inTexturePosition, Microsoft.Xna.Framework.Vector2 inOffsetVector, Microsoft.Xna.Framework.Graphics.Texture2D inSpriteTextureP1, Microsoft.Xna.Framework.Graphics.Texture2D inSpriteTextureP2, ref Player inPlayer)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inOffsetVector, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Player = inPlayer;
            Init();
        }

        public Door(Microsoft.Xna.Framework.Game inGame, ref Camera inCamera, Microsoft.Xna.Framework.Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Microsoft.Xna.Framework.Vector2 inGridSize, Microsoft.Xna.Framework.Vector2[,] inTexturePosition, Microsoft.Xna.Framework.Graphics.Texture2D inSpriteTextureP1, Microsoft.Xna.Framework.Graphics.Texture2D inSpriteTextureP2, ref Player inPlayer)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Player = inPlayer;
            Init();
        }

        public Door(Microsoft.Xna.Framework.Game inGame, ref Camera inCamera, Microsoft.Xna.Framework.Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Microsoft.Xna.Framework.Vector2 inGridSize, Microsoft.Xna.Framework.Vector2[,] inTexturePosition, Microsoft.Xna.Framework.Vector2 inOffsetVector, Microsoft.Xna.Framework.Graphics.Texture2D inSpriteTextureP1, Microsoft.Xna.Framework.Graphics.Texture2D inSpriteTextureP2, ref Player inPlayer)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inOffsetVector, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Player = inPlayer;
            Init();
        }

        /// <summary>
        /// inPairedDoor is passed by ref, but only its current reference is stored; reassigning the
        /// caller's variable afterwards does not change this door's pair. A door built before its
        /// partner exists can be given one later through ChangePairedDoor.
        /// </summary>
        public Door(Microsoft.Xna.Framework.Game inGame, ref Camera inCamera, Microsoft.Xna.Framework.Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Microsoft.Xna.Framework.Vector2 inGridSize, Microsoft.Xna.Framework.Vector2 inTexturePosition, ref Door inPairedDoor, Microsoft.Xna.Framework.Graphics.Texture2D inSpriteTextureP1, Microsoft.Xna.Framework.Graphics.Texture2D inSpriteTextureP2, ref Player inPlayer)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Player = inPlayer;
            m_PairedDoor = inPairedDoor;
            Init();
        }

        public Door(Microsoft.Xna.Framework.Game inGame, ref Camera inCamera, Microsoft.Xna.Framework.Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Microsoft.Xna.Framework.Vector2 inGridSize, Microsoft.Xna.Framework.Vector2 inTexturePosition, ref Door inPairedDoor, Microsoft.Xna.Framework.Vector2 inOffsetVector, Microsoft.Xna.Framework.Graphics.Texture2D inSpriteTextureP1, Microsoft.Xna.Framework.Graphics.Texture2D inSpriteTextureP2, ref Player inPlayer)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inOffsetVector, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Player = inPlayer;
            m_PairedDoor = inPairedDoor;
            Init();
        }

        public Door(Microsoft.Xna.Framework.Game inGame, ref Camera inCamera, Microsoft.Xna.Framework.Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Microsoft.Xna.Framework.Vector2 inGridSize, Microsoft.Xna.Framework.Vector2[,] inTexturePosition, ref Door inPairedDoor, Microsoft.Xna.Framework.Graphics.Texture2D inSpriteTextureP1, Microsoft.Xna.Framework.Graphics.Texture2D inSpriteTextureP2, ref Player inPlayer)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Player = inPlayer;
            m_PairedDoor = inPairedDoor;
            Init();
        }

        public Door(Microsoft.Xna.Framework.Game inGame, ref Camera inCamera, Microsoft.Xna.Framework.Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Microsoft.Xna.Framework.Vector2 inGridSize, Microsoft.Xna.Framework.Vector2[,] inTexturePosition, ref Door inPairedDoor, Microsoft.Xna.Framework.Vector2 inOffsetVector, Microsoft.Xna.Framework.Graphics.Texture2D inSpriteTextureP1, Microsoft.Xna.Framework.Graphics.Texture2D inSpriteTextureP2, ref Player inPlayer)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inOffsetVector, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_Player = inPlayer;
            m_PairedDoor = inPairedDoor;
            Init();
        }

        /// <summary>
        /// Every constructor calls this. Category 14 sets which geoms this door can collide with.
        /// </summary>
        public void Init()
        {
            m_NewPressBPopUp = new PressBPopUp(m_Game, ref m_Camera, false);
            // The IInputHandler service must be registered before any door is built, since
            // OnCollision reads m_IHandler without a null check.
            m_IHandler = (IInputHandler)(m_Game.Services.GetService(typeof(IInputHandler)));
            m_Geom.CollisionCategories = CollisionCategory.Cat14;
        }

        public void ChangePairedDoor(ref Door inPairedDoor)
        {
            // Can be called at any time. If an animation is already running, Update sends the
            // player to the new pair's spawn point when it ends.
            m_PairedDoor = inPairedDoor;
        }

        /// <summary>
        /// Private overload so callers that have no ref variable can still assign a pair.
        /// </summary>
        private void ChangePairedDoor(Door inPairedDoor)
        {
            m_PairedDoor = inPairedDoor;
        }

        /// <summary>
        /// Left empty; the door does its work in OnCollision and Update instead.
        /// </summary>
        public override void ActivateTrigger()
        {
        }

        public override bool Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // The base update runs first and its result is ignored; Door.Update always returns
            // false.
            base.Update(gameTime);

            // Hides the prompt only when no player overlaps the door, so one player leaving does
            // not hide it while the other still stands there.
            if(m_Camera.IsTwoPlayer)
            {
                // OnCollision re-shows the prompt on every contact, so this overlap test is what
                // hides it after players walk away.
                if (!(FarseerGames.FarseerPhysics.Collisions.AABB.Intersect(ref m_Geom.AABB, ref m_Camera.PlayerTwo.Geom.AABB) || FarseerGames.FarseerPhysics.Collisions.AABB.Intersect(ref m_Geom.AABB, ref m_Camera.Player.Geom.AABB)))
                {
                    m_NewPressBPopUp.SetShow(false);
                }
            }
            else if (!FarseerGames.FarseerPhysics.Collisions.AABB.Intersect(ref m_Geom.AABB, ref m_Camera.Player.Geom.AABB))
            {
                // In single-player mode only the first player's box is tested.
                m_NewPressBPopUp.SetShow(false);
            }
            // Runs only once a player has started the door animation, and waits until
            // Player.CheckDoorAnimation reports it has finished.
            if (m_IsAnimatingDoor)
            {
                // Polled each frame; nothing is moved until the player reports the door animation
                // has finished.
                if (m_Player.CheckDoorAnimation())
                {
                    // The player's own spawn point is swapped for the paired door's only for the
                    // respawn calls, then put back, so later deaths still use the checkpoint.
                    SpawnPoint tempCurrentPlayerSpawnPoint = m_Player.CurrentSpawnPoint;
                    m_Player.CurrentSpawnPoint = m_PairedDoor.SpawnPoint;

                    m_Player.ChangeToIdle();

                    m_Player.DoorSpawn();
                    m_Player.RespawnFromDoor();

                    // The camera follows the player who used the door, chosen by comparing
                    // references against the camera's players.
                    if (m_Player == m_Camera.PlayerTwo)
                        m_Camera.MoveCameraToPlayerTwo();
                    else
                        m_Camera.MoveCameraToPlayer();

                    m_Player.CurrentSpawnPoint = tempCurrentPlayerSpawnPoint;

                    // Cleared before the partner is handled, so the next contact can start a new
                    // entry.
                    m_IsAnimatingDoor = false;

                    // m_Player is switched to the other player and left there, so whichever player
                    // used the door last decides who is moved next time.
                    if (m_Camera.IsTwoPlayer)
                    {
                        if (m_Player == m_Camera.PlayerTwo)
                            m_Player = m_Camera.Player;
                        else
                            m_Player = m_Camera.PlayerTwo;

                        // The partner comes along only if it has continues left and is not dead.
                        if (m_Player.ContinuesLeft >= 0 && !m_Player.PlayerIsDead)
                        {
                            // The partner gets the same temporary spawn-point swap, but the camera
                            // is not moved for it and stays on the player who entered.
                            tempCurrentPlayerSpawnPoint = m_Player.CurrentSpawnPoint;
                            m_Player.CurrentSpawnPoint = m_PairedDoor.SpawnPoint;

                            m_Player.ChangeToIdle();

                            m_Player.DoorSpawn();
                            m_Player.RespawnFromDoor();
                            m_Player.CurrentSpawnPoint = tempCurrentPlayerSpawnPoint;
                        }
                    }
                }
            }
            return false;
        }

        public override void Draw(Microsoft.Xna.Framework.GameTime gameTime, Microsoft.Xna.Framework.Graphics.SpriteBatch inSpriteBatch)
        {
            // The door sprite is drawn first, then the prompt, with the same sprite batch.
            base.Draw(gameTime, inSpriteBatch);
            m_NewPressBPopUp.Draw(inSpriteBatch, gameTime);
        }

        /// <summary>
        /// Returns true either way, so the collision is always reported. A door with no pair shows
        /// no prompt and ignores input.
        /// </summary>
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            // Both conditions must hold: a pair exists and no transfer is in progress.
            if (m_PairedDoor != null)
                if (!m_IsAnimatingDoor)
                {
                    // Called on every contact frame, passing the door's render position so the
                    // prompt can be placed near the door.
                    m_NewPressBPopUp.CallScreen(ref m_RenderPosition);

                    if (m_Camera.IsTwoPlayer)
                    {
                        // The prompt is shown before this check, so any geom that collides with
                        // the door shows the prompt, but only the two player geoms can enter.
                        if (geom2 == m_Camera.PlayerTwo.Geom)
                        {
                            // Player two also enters while Down is held, not only on a fresh
                            // press; player one needs a fresh press.
                            if (m_IHandler.KeyboardState.WasKeyPressed(PlayerControl.PlayerTwoControlStruct.Down) ||
                                    PlayerControl.WasGamePadKeyPress("Down", false) 
                                    || PlayerControl.IsGamePadKeyPress("Down", false))
                            {
                                //do dooring, open door and go in
                                m_NewPressBPopUp.SetShow(false);
                                // Whichever player pressed Down becomes m_Player, so Update moves
                                // that player first.
                                m_Player = m_Camera.PlayerTwo;
                                m_Player.Door();
                                m_IsAnimatingDoor = true;
                            }
                        }
                        else if (geom2 == m_Camera.Player.Geom)
                        {
                            if (m_IHandler.KeyboardState.WasKeyPressed(PlayerControl.PlayerOneControlStruct.Down) ||
                                    PlayerControl.WasGamePadKeyPress("Down", true))
                            {
                                //do dooring
                                m_NewPressBPopUp.SetShow(false);
                                m_Player = m_Camera.Player;
                                m_Player.Door();
                                m_IsAnimatingDoor = true;
                            }
                        }
                    }
                    else
                    {
                        // In single-player mode geom2 is not checked: any contact that happens
                        // while player one presses Down starts player one's door animation.
                        if (m_IHandler.KeyboardState.WasKeyPressed(PlayerControl.PlayerOneControlStruct.Down) ||
                                        PlayerControl.WasGamePadKeyPress("Down", true))
                        {
                            m_NewPressBPopUp.SetShow(false);
                            m_Player = m_Camera.Player;
                            m_Player.Door();
                            m_IsAnimatingDoor = true;
                        }
                    }
                }

            return true;
        }
    }
}
