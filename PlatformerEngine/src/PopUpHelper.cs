/*
 * Declares PopUpHelper with one protected integer field, m_MsgBoxIndex, which the empty
 * parameterless constructor leaves at its default of zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;

namespace PlatformerEngine
{
    class PopUpHelper
    {
        protected int m_MsgBoxIndex;

        public PopUpHelper()
        {
        }
    }
}
