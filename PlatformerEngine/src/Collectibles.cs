/*
 * Implements pickups that sit in a level as Obstacles, give an InventoryItem or one point of
 * health to the player who touches them, then play a one-shot collected animation and delete
 * themselves. The constructor overloads differ in taking a single texture position or a grid of
 * them, an optional draw offset, an optional looping idle sequence and an optional collected
 * sequence. Each overload stores the item and player one, and those given an idle sequence start
 * it looping at once. OnCollision decides whether a contact consumes the pickup and, if so, starts
 * the collected sequence; Update then deletes the object once the animation has finished.
 */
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
    class Collectibles : Obstacles
    {
        /// <summary>
        /// Item handed to the collecting player; OnCollision also checks its Name for the health
        /// and diamond special cases.
        /// </summary>
        protected InventoryItem m_InventoryItem;
        /// <summary>
        /// Player one; player two is reached through m_Camera.PlayerTwo when the camera is in
        /// two-player mode.
        /// </summary>
        protected Player m_Player;
        /// <summary>
        /// Collected animation frames and timings, started without looping on a successful pickup;
        /// constructors that take no collected sequence leave these null.
        /// </summary>
        protected Vector2[] m_Sequence;
        protected int[] m_SequenceTiming;
        /// <summary>
        /// Set once the collected animation starts; OnCollision then ignores every later contact,
        /// so the item is handed out only once.
        /// </summary>
        protected bool m_IsAnimatingCollected;

        #region Property: Inventory Item
        public InventoryItem InventoryItem
        {
            get { return m_InventoryItem; }
        }
        #endregion

        /// <summary>
        /// No constructor sets this flag, so callers set it after construction.
        /// </summary>
        public void AllowMulti4Animation()
        {
            m_OBM.IsMultiFrameAnimationForByFourGridSize = true;
        }

        public Collectibles(Game inGame, ref Camera inCamera, Vector2 inWPosition,
            Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition,
            InventoryItem inInventoryItem, ref Player inPlayer, Texture2D inSpriteTextureP1,
            Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator,
            inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_InventoryItem = inInventoryItem;
            m_Player = inPlayer;
        }

        public Collectibles(Game inGame, ref Camera inCamera, Vector2 inWPosition,
            Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition,
            InventoryItem inInventoryItem, ref Player inPlayer, Texture2D inSpriteTextureP1,
            Texture2D inSpriteTextureP2, Vector2[] inSequence, int[] inTiming,
            Vector2[] inCollectedSequence, int[] inCollectedTiming)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator,
            inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_InventoryItem = inInventoryItem;
            m_Player = inPlayer;
            // The idle sequence loops from creation (third argument true), while the collected
            // sequence is only stored for OnCollision.
            AllowAnimation(inSequence, inTiming, true);
            m_Sequence = inCollectedSequence;
            m_SequenceTiming = inCollectedTiming;
        }

        public Collectibles(Game inGame, ref Camera inCamera, Vector2 inWPosition,
            Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition,
            InventoryItem inInventoryItem, ref Player inPlayer, Texture2D inSpriteTextureP1,
            Texture2D inSpriteTextureP2, Vector2[] inCollectedSequence, int[] inCollectedTiming)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator,
            inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_InventoryItem = inInventoryItem;
            m_Player = inPlayer;
            m_Sequence = inCollectedSequence;
            m_SequenceTiming = inCollectedTiming;
        }

        public Collectibles(Game inGame, ref Camera inCamera, Vector2 inWPosition,
            Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths, Vector2 inGridSize, Vector2[,] inTexturePosition,
            InventoryItem inInventoryItem, ref Player inPlayer, Texture2D inSpriteTextureP1,
            Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, 
            inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_InventoryItem = inInventoryItem;
            m_Player = inPlayer;
        }

        public Collectibles(Game inGame, ref Camera inCamera, Vector2 inWPosition,
            Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths, Vector2 inGridSize, Vector2[,] inTexturePosition,
            InventoryItem inInventoryItem, ref Player inPlayer, Texture2D inSpriteTextureP1,
            Texture2D inSpriteTextureP2, Vector2 inVectorOffset)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator,
            inGridLengths, inGridSize, inTexturePosition, inVectorOffset,
            inSpriteTextureP1, inSpriteTextureP2)
        {
            // The offset goes only to the Obstacles constructor; this class does not keep it.
            m_InventoryItem = inInventoryItem;
            m_Player = inPlayer;
        }

        public Collectibles(Game inGame, ref Camera inCamera, Vector2 inWPosition,
            Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths, Vector2 inGridSize, Vector2[,] inTexturePosition,
            InventoryItem inInventoryItem, ref Player inPlayer, Texture2D inSpriteTextureP1,
            Texture2D inSpriteTextureP2, Vector2[] inSequence, int[] inTiming,
            Vector2[] inCollectedSequence, int[] inCollectedTiming)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator,
            inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_InventoryItem = inInventoryItem;
            m_Player = inPlayer;
            AllowAnimation(inSequence, inTiming, true);
            m_Sequence = inCollectedSequence;
            m_SequenceTiming = inCollectedTiming;
        }

        public Collectibles(Game inGame, ref Camera inCamera, Vector2 inWPosition,
            Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths, Vector2 inGridSize, Vector2[,] inTexturePosition,
            InventoryItem inInventoryItem, ref Player inPlayer, Texture2D inSpriteTextureP1,
            Texture2D inSpriteTextureP2, Vector2[] inCollectedSequence, int[] inCollectedTiming)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator,
            inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_InventoryItem = inInventoryItem;
            m_Player = inPlayer;
            m_Sequence = inCollectedSequence;
            m_SequenceTiming = inCollectedTiming;
        }

        /// <summary>
        /// Runs the Obstacles update first so the animation state is current, then deletes the
        /// object once IsAnimationFinished is true; the return value is always false.
        /// </summary>
        public override bool Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (IsAnimationFinished)
            {
                Delete();
            }
            return false;
        }

        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            if (m_GameMode == GameMode.PLAY)
            {
                // Despite its name, this flag means "do not consume". It is set when health is
                // already at max, when AddItem returns true, or when no player made the contact.
                bool addItemToInventoryIsFail = false;
                // Contacts after a successful pickup are skipped, so the item is not given out
                // twice while the collected animation plays.
                if (!m_IsAnimatingCollected)
                {
                    // Only geom2 is compared with the player geoms, so a contact counts only when
                    // the player is the second geom.
                    if (geom2 == m_Player.Geom)
                    {
                        // A health pickup never enters the inventory and adds one point of health
                        // instead. For example, health 2 with a maximum of 3 becomes 3 and the
                        // pickup is consumed; at 3 the pickup stays in place and can be touched
                        // again later.
                        if (m_InventoryItem.Name == "HealthPickup")
                        {
                            if (m_Player.Health != LevelHelper.CurrentPlayerInformation.m_MaxHealth)
                            {
                                m_Player.SetHealth(m_Player.Health + 1);
                            }
                            else
                            {
                                addItemToInventoryIsFail = true;
                            }
                        }
                        else
                        {
                            addItemToInventoryIsFail = m_Player.Inventory.AddItem(m_InventoryItem, m_Camera.IsTwoPlayer);
                        }
                    }
                    else if (m_Camera.IsTwoPlayer && geom2 == m_Camera.PlayerTwo.Geom)
                    {
                        if (m_InventoryItem.Name == "HealthPickup")
                        {
                            if (m_Camera.PlayerTwo.Health != LevelHelper.CurrentPlayerInformation.m_MaxHealth)
                            {
                                m_Camera.PlayerTwo.SetHealth(m_Camera.PlayerTwo.Health + 1);
                            }
                            else
                            {
                                addItemToInventoryIsFail = true;
                            }
                        }
                        else
                        {
                            addItemToInventoryIsFail = m_Camera.PlayerTwo.Inventory.AddItem(m_InventoryItem, m_Camera.IsTwoPlayer);
                        }
                    }
                    else
                    {
                        addItemToInventoryIsFail = true;
                    }
                    // The treasure achievement check and the achievement update run on every
                    // contact reaching this point, including contacts from non-player geoms and
                    // pickups that were not consumed.
                    if (LevelHelper.CheckIfCollectedAllTreasure())
                    {
                        AchievementHelper.TryUnlockAchievement(SteamUtils.EAchievements.COLLECT_TREASURES);
                    }
                    AchievementHelper.UpdateAchievements();

                    // Only a consumed pickup plays a sound and starts its collected animation;
                    // otherwise m_IsAnimatingCollected stays false and the next contact tries
                    // again.
                    if (addItemToInventoryIsFail == false)
                    {
                        if (m_InventoryItem.Name == "Diamond")
                        {
                            PauseScreen.SoundManager.Play("FX - item Collect");
                        }
                        else
                        {
                            PauseScreen.SoundManager.Play("receive item");
                        }

                        // The collected sequence plays without looping, so it can finish and let
                        // Update delete the object.
                        AllowAnimation(m_Sequence, m_SequenceTiming, false);
                        m_IsAnimatingCollected = true;
                    }
                }
            }
            // Returns true for every contact, whether or not the pickup was consumed.
            return true;
        }
    }
}
