/*
 * Computes a wall-jump destination: from a given position it moves half the jump distance up and
 * half away from the facing direction, keeps the result in playerPosition and returns it, and the
 * two properties read or overwrite that stored position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

// to disable missing XML comment warnings
#pragma warning disable 1591

namespace PlatformerEngine
{
    class PlayerWallJump
    {
        /// <summary>
        /// Full jump distance; each axis moves by half of it, 100 units.
        /// </summary>
        private float playerJump = 200f;
        private Vector2 playerPosition = new Vector2(0, 0);

        /// <summary>
        /// Example: from (500, 300) facing right the result is (400, 200), facing left (600, 200);
        /// smaller Y is higher on screen.
        /// </summary>
        public Vector2 WallJump(Vector2 pp, bool playerFaceRight)
        {
            playerPosition = pp;
            if (playerFaceRight)
            {
                playerPosition += new Vector2(-playerJump / 2, -playerJump / 2);
            }
            else
            {
                playerPosition += new Vector2(playerJump / 2, -playerJump / 2);
            }                  
            return playerPosition;
        }

        public Vector2 GetPlayerPosition
        {
            get
            {
                return playerPosition;
            }
        }
        public Vector2 SetPlayerPosition
        {
            set 
            {
                playerPosition = value;
            }
        }
    }
}
