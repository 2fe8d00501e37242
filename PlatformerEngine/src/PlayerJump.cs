/*
 * Turns an input vector into a new one with an upward Y push, using a separate tunable strength
 * for each kind of jump. Each method stores its result in playerPosition, which GetPlayerPosition
 * returns until the next call overwrites it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace PlatformerEngine
{
	/// <summary>
	/// Class that computes the jump offsets applied to the player.
	/// </summary>
	class PlayerJump
	{
        #region Property Var

        /// <summary>
        /// Strengths are subtracted from Y, so a larger value gives a bigger upward push in XNA's
        /// downward-positive Y.
        /// </summary>
        public float playerJump = 0.38f;
        public float playerRopeJump = 0.18f;
        public float playerAssistJump = 0.45f;
        public float playerSpringJump = 0.59f;
        public float playerBubbleJump = 0.45f;
        public float playerTightLedgeJump = 0.3f;
        public float playerWallRunVertSpeed = 0.47f;
        public float playerRunJump = 0.38f;

        #endregion

        #region PlayerVar

        Vector2 playerPosition = new Vector2(0,0);

        #endregion


        #region Jump Method

        public Vector2 Jump(Vector2 pp)
        {
            // Jump and RunJump keep the incoming Y: pp.Y 0.1 with playerJump 0.38 gives Y -0.28.
            playerPosition = pp;          
            playerPosition += new Vector2(pp.X, -playerJump);
            return playerPosition;          
        }

        public Vector2 RunJump(Vector2 pp)
        {
            playerPosition = pp;
            playerPosition += new Vector2(pp.X, -playerRunJump);
            return playerPosition;
        }

        public Vector2 DoubleJump(Vector2 pp)
        {
            playerPosition = pp;
            // Clearing Y first makes the result independent of the incoming Y; every jump from
            // here down yields Y equal to minus its own strength, such as -0.38 here.
            playerPosition.Y = 0;
            playerPosition += new Vector2(pp.X, -playerJump);
            return playerPosition;
        }

        public Vector2 WallRunJump(Vector2 pp)
        {
            playerPosition = pp;
            playerPosition.Y = 0;
            playerPosition += new Vector2(pp.X, -playerWallRunVertSpeed);
            return playerPosition;
        }

        public Vector2 TightLedgeJump(Vector2 pp)
        {
            playerPosition = pp;
            playerPosition.Y = 0;
            playerPosition += new Vector2(pp.X, -playerTightLedgeJump);
            return playerPosition;
        }

        public Vector2 RopeJump(Vector2 pp)
        {
            playerPosition = pp;
            playerPosition.Y = 0;
            playerPosition += new Vector2(pp.X, -playerRopeJump);
            return playerPosition;
        }

        public Vector2 SpringJump(Vector2 pp)
        {
            playerPosition = pp;
            playerPosition.Y = 0;
            // SpringJump gives the strongest push of all, Y -0.59.
            playerPosition += new Vector2(pp.X, -playerSpringJump);
            return playerPosition;
        }

        public Vector2 BubbleJump(Vector2 pp)
        {
            playerPosition = pp;
            playerPosition.Y = 0;
            playerPosition += new Vector2(pp.X, -playerBubbleJump);
            return playerPosition;
        }

        public Vector2 AssistJump(Vector2 pp)
        {
            playerPosition = pp;
            playerPosition.Y = 0;
            playerPosition += new Vector2(pp.X, -playerAssistJump);
            return playerPosition;
        }
        
        #endregion

        #region Get/Set Method

        public Vector2 GetPlayerPosition
        {
            get { return playerPosition; }
        }

        /// <summary>
        /// This property has no getter, and the value it sets is replaced by the next jump call.
        /// </summary>
        public Vector2 SetPlayerPosition
        {
            set { playerPosition = value; }
        }
		
        #endregion
		
    }
}
