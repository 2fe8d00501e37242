/*
 * Gives a per-call vertical step rather than a position: one branch returns a positive Y that
 * grows each call, the other a negative Y whose size shrinks and then starts over, and StopClimb
 * restores both starting rates. The pp argument is stored but then replaced, so it never affects
 * the result.
 */
using Microsoft.Xna.Framework;

namespace PlatformerEngine
{
    class PlayerClimb
    {
        public float playerUpAcceleration = 0.04f;
        public float playerDownAcceleration = 0.09f;
        public Vector2 playerPosition = new Vector2(0,0);

        public Vector2 Climb(Vector2 pp, bool playerClimbingDown)
        {
            playerPosition = pp;
            if (!playerClimbingDown)
            {
                // Step is (0, rate); the rate rises by 0.004 per call from 0.09 until it passes
                // 0.30, after about 53 calls, then stays put.
                playerPosition = new Vector2(0, playerDownAcceleration);
                if (playerDownAcceleration <= 0.30f)
                {
                    playerDownAcceleration += 0.004f;
                }
                else
                {
                    return playerPosition;
                }            
            }
            else
            {
                playerPosition = new Vector2(0, -playerUpAcceleration);
                if (playerUpAcceleration > 0)
                {
                    // From 0.04 the size drops by 0.01 per call; once it reaches zero or below it
                    // jumps to 0.24 and the cycle repeats from there.
                    playerUpAcceleration -= 0.010f;
                }
                else if(playerUpAcceleration <=0)
                {
                    playerUpAcceleration = 0.24f;
                } 
            }
            return playerPosition;
        }



        /// <summary>
        /// Puts both rates back to their starting values so the next climb begins slowly again.
        /// </summary>
        public Vector2 StopClimb() //reset climb
        {
            playerPosition = new Vector2(0, 0);
            playerDownAcceleration = 0.09f;
            playerUpAcceleration = 0.04f;
            return playerPosition;
        }

    }
}
