/*
 * Moves a 2D vector along X by a fixed step toward the facing direction. It offers three modes: a
 * plain step, and two small steps that stop at a limit of ±0.1 or ±0.2. The playerPosition field
 * is only scratch space that each call overwrites, so it carries no state between calls.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PlatformerEngine
{
	class PlayerWalk
	{
		Vector2 playerPosition = new Vector2(0f, 0f);
		public float playerAcceleration = 0.06f;
		public float playerTightLedgeMovement= 0.004f;
		public float playerRingMovement = 0.0039f;

		public Vector2 Walk(Vector2 pp, bool playerFaceRight)
		{
			playerPosition = pp;
			if (playerFaceRight)
			{
				// Adds 0.06 to X, or subtracts it, with no limit.
				playerPosition = playerPosition + (new Vector2(playerAcceleration, 0));
			}
			else
			{
				playerPosition = playerPosition + (new Vector2(-playerAcceleration, 0));
			}

			return playerPosition;
		}

		public Vector2 TightLedgeMovement(Vector2 pp, bool playerFaceRight)
		{
			playerPosition = pp;
			if(playerFaceRight)
			{
				// Stops adding once X reaches 0.1. The last step can overshoot: 0.098 becomes
				// 0.102, and later calls then return it unchanged.
				if(playerPosition.X >= 0.1f)
				{
					return playerPosition;
				}
				playerPosition = playerPosition + (new Vector2(playerTightLedgeMovement,0));
			}
			else
			{
				if(playerPosition.X <=-0.1f)
				{
					return playerPosition;
				}
				playerPosition = playerPosition +(new Vector2(-playerTightLedgeMovement,0));
			}
			return playerPosition;
		}

		public Vector2 RingMovement(Vector2 pp, bool playerFaceRight)
		{
			playerPosition = pp;
			if(playerFaceRight)
			{
				// The same capped stepping as TightLedgeMovement, but with a limit of ±0.2 and a
				// step of 0.0039.
				if(playerPosition.X >= 0.2f)
				{
					return playerPosition;
				}
				playerPosition = playerPosition + (new Vector2(playerRingMovement,0));
			}
			else
			{
				if(playerPosition.X <= -0.2f)
				{
					return playerPosition;
				}
				playerPosition = playerPosition + (new Vector2(-playerRingMovement,0));
			}
			return playerPosition;
		}
	}
}
