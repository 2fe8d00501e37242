/*
 * Small static helpers: converts milliseconds to whole seconds and checks for an accept button
 * press through a stored input service.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using GameLibraries;

namespace PlatformerEngine
{
    static class Utils
    {
        static IInputHandler m_IHandler;
        public static int MilisecToSec(double mili)
        {
            // The value is truncated twice, first by the int cast and then by the cast of
            // TotalSeconds. For example, 2999.9 becomes 2999 ms, which gives 2 seconds.
            TimeSpan miliS = new TimeSpan(0, 0, 0, 0, (int)mili);
            return (int)miliS.TotalSeconds;
        }
        public static void InitController(Game inGame)
        {
            // This must run before AcceptPressed, which uses m_IHandler without a null check.
            m_IHandler = (IInputHandler)inGame.Services.GetService(typeof(IInputHandler));
        }
        public static bool AcceptPressed()
        {
            // The J key or the "Run" button, checked with true and then with false, each counts as
            // accept.
            if (m_IHandler.KeyboardState.WasKeyPressed(Keys.J) || 
                PlayerControl.WasGamePadKeyPress("Run", true))
                return true;
            if(PlayerControl.WasGamePadKeyPress("Run", false))
                return true;
            return false;
        }
    }
}
