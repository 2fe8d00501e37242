/*
 * Implements a collectible animal that loops an idle animation until it is touched, then plays a
 * one-shot collected animation, after which the inherited Collectibles.Update deletes it. The two
 * constructors differ only in taking a single texture position or a grid of them. Both chain to
 * the Collectibles constructors that take no sequences, so all animation setup happens here.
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
    class Animals : Collectibles
    {
        public Animals(Game inGame, ref Camera inCamera, Vector2 inWPosition,
            Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition,
            InventoryItem inInventoryItem, ref Player inPlayer, Texture2D inSpriteTextureP1,
            Texture2D inSpriteTextureP2, Vector2[] inSequence, int[] inTiming,
            Vector2[] inCollectedSequence, int[] inCollectedTiming)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator,
            inGridLengths, inGridSize, inTexturePosition, inInventoryItem, ref inPlayer,
            inSpriteTextureP1, inSpriteTextureP2)
        {
            m_InventoryItem = inInventoryItem;
            m_Player = inPlayer;
            // The idle sequence loops from creation (third argument true), while the collected
            // sequence is only stored in m_Sequence and m_SequenceTiming until a collision starts
            // it.
            AllowAnimation(inSequence, inTiming, true);
            m_Sequence = inCollectedSequence;
            m_SequenceTiming = inCollectedTiming;
            m_OBM.IsMultiFrameAnimationForByTwoGridSize = true;
        }

        public Animals(Game inGame, ref Camera inCamera, Vector2 inWPosition,
            Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths, Vector2 inGridSize, Vector2[,] inTexturePosition,
            InventoryItem inInventoryItem, ref Player inPlayer, Texture2D inSpriteTextureP1,
            Texture2D inSpriteTextureP2, Vector2[] inSequence, int[] inTiming,
            Vector2[] inCollectedSequence, int[] inCollectedTiming)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator,
            inGridLengths, inGridSize, inTexturePosition, inInventoryItem, ref inPlayer,
            inSpriteTextureP1, inSpriteTextureP2)
        {
            m_InventoryItem = inInventoryItem;
            m_Player = inPlayer;
            AllowAnimation(inSequence, inTiming, true);
            m_Sequence = inCollectedSequence;
            m_SequenceTiming = inCollectedTiming;
            m_OBM.IsMultiFrameAnimationForByTwoGridSize = true;
        }

        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            // m_IsAnimatingCollected makes the pickup fire once, so later contacts while the
            // collected animation plays fall straight through to return true.
            if (m_GameMode == GameMode.PLAY && !m_IsAnimatingCollected)
            {
                PauseScreen.SoundManager.Play("FX - Pet collect");
                // The all-animals check runs before this animal is added to the inventory below.
                if (LevelHelper.CheckIfCollectedAllAnimals())
                {
                    AchievementHelper.TryUnlockAchievement(SteamUtils.EAchievements.COLLECT_ANIMALS);
                }
                AchievementHelper.UpdateAchievements();
                // The item always goes to m_Player's inventory, since neither geom is compared
                // with a player here; any contact in PLAY mode collects the animal.
                m_Player.Inventory.AddItem(m_InventoryItem, m_Camera.IsTwoPlayer);
                // The two-grid frame layout is swapped for the special animal layout before the
                // collected sequence starts, so that sequence is drawn with the new layout.
                m_OBM.IsMultiFrameAnimationForByTwoGridSize = false;
                m_OBM.IsSpecialAnimationForAnimal = true;
                AllowAnimation(m_Sequence, m_SequenceTiming, false);
                m_IsAnimatingCollected = true;
            }
            return true;
        }
    }
}
