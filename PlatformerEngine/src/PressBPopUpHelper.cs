/*
 * Keeps two static lists of PressBPopUp objects, and each call to Init adds three more to each
 * list, all built with true. Update and Draw touch neither list and always return false.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;
using GameLibraries;
using System.Collections.Generic;


namespace PlatformerEngine
{
    static class PressBPopUpHelper
    {
        private static List<PressBPopUp> m_ListBone = new List<PressBPopUp>();

        private static List<PressBPopUp> m_ListBtwo = new List<PressBPopUp>();

        /// <summary>
        /// The lists are never cleared, so calling Init twice leaves six pop-ups in each list.
        /// </summary>
        public static void Init(Game inGame, ref Camera inCamera)
        {
            m_ListBone.Add(new PressBPopUp(inGame, ref inCamera, true));
            m_ListBone.Add(new PressBPopUp(inGame, ref inCamera, true));
            m_ListBone.Add(new PressBPopUp(inGame, ref inCamera, true));

            m_ListBtwo.Add(new PressBPopUp(inGame, ref inCamera, true));
            m_ListBtwo.Add(new PressBPopUp(inGame, ref inCamera, true));
            m_ListBtwo.Add(new PressBPopUp(inGame, ref inCamera, true));
        }

        public static bool Update(GameTime inGameTime)
        {
            return false;
        }

        public static bool Draw(SpriteBatch inSpriteBatch)
        {
            return false;
        }
    }
}
