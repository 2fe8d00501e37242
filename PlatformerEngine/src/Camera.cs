/*
 * Keeps a 2D view rectangle over a level and moves it each frame so the followed player stays on
 * screen, or in two-player games both players do. Update is the per-frame entry point. It advances
 * any shake, then does one of three things: steps the view by keyboard in edit mode, runs the
 * vertical ascending animation, or counts off-screen time and calls UpdateFollow for player one
 * and then player two. Every camera move changes m_WorldPosition (the view centre) and m_Offset by
 * the same amount, then rebuilds m_RenderRectangle, which IsObjectRenderable and IsPlayerInScreen
 * test against. Moves are kept between m_MovementMinimum and MovementMaximums, and
 * MoveCameraToPlayer jumps the view straight onto a player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameLibraries;

namespace PlatformerEngine
{
	/// <summary>
	/// Call SetFollowingPlayer and set MovementMaximums before Update runs. The GameMode and
	/// GamePlayMode setters and the follow methods read m_Player directly.
	/// </summary>
	public class Camera
	{
		#region Private Members

		/// <summary>
		/// The initial 100 is replaced in the constructor by half the screen size. With a 1280-wide
		/// screen and no render offset, the target counts as near the left edge once its X is at or
		/// below rect.X + 640, the middle of the view.
		/// </summary>
		private float m_CameraFollowOffsetX = 100.0f;
		private float m_CameraFollowOffsetY = 100.0f;

		/// <summary>
		/// Centre of the view in world coordinates; every limit check and the render rectangle are
		/// derived from it.
		/// </summary>
		private Vector2 m_WorldPosition;
		private Vector2 m_PreviousPosition;
		/// <summary>
		/// Viewport size in pixels; m_RenderArea below is this plus m_RenderAreaOffset, so a
		/// positive offset makes the culling area larger than the viewport.
		/// </summary>
		private Vector2 m_ScreenArea;
		private Vector2 m_RenderAreaOffset;
		private Vector2 m_RenderArea;
		/// <summary>
		/// World-space rectangle of size m_RenderArea centred on m_WorldPosition. Each method that
		/// moves the camera recomputes its X and Y; width and height stay as the constructor set
		/// them.
		/// </summary>
		private Rectangle m_RenderRectangle;
		/// <summary>
		/// The render rectangle shrunk by m_CameraLimitOffset on each side; IsPlayerInScreen moves
		/// it with the render rectangle before each test.
		/// </summary>
		private Rectangle m_CameraLimitRectangle;
		/// <summary>
		/// Pixels per millisecond for the upward pass; at 0.05 and a 16 ms frame the view rises 0.8
		/// px.
		/// </summary>
		private float m_AscendingSpeed = 0.05f;
		/// <summary>
		/// Pixels per millisecond for the return pass; at 7.0 and a 16 ms frame the view drops 112
		/// px.
		/// </summary>
		private float m_AscendingSpeedDown = 7.0f;
		/// <summary>
		/// Every move adds the same delta here as to m_WorldPosition. At a limit it is set to, for
		/// example, MovementMaximums.X - ScreenArea.X, with the centre half a screen past it.
		/// </summary>
		private Vector2 m_Offset;
		/// <summary>
		/// Position given to the constructor; UpdateShake builds the shake rectangle around this,
		/// not around the current position.
		/// </summary>
		private Vector2 m_OriginalWorldPosition;

		/// <summary>
		/// Signed delta the camera moved on each axis in the latest update, exposed as
		/// CurrentOffset.
		/// </summary>
		private Vector2 m_CurrentOffset;

		private Player m_Player;
		private ScreenObject m_TargetObject;
		private bool m_CameraMoved;

		/// <summary>
		/// Direction the followed player stepped this frame, from the sign of its OffsetMoved.
		/// </summary>
		private DIRECTION m_CurrentDirectionForX = DIRECTION.CENTER;
		private DIRECTION m_CurrentDirectionForY = DIRECTION.CENTER;
		/// <summary>
		/// Where the other player lies relative to the followed one; only updated in two-player
		/// mode.
		/// </summary>
		private DIRECTION m_CurrentDirectionOfPlayerForX = DIRECTION.CENTER;
		private DIRECTION m_CurrentDirectionOfPlayerForY = DIRECTION.CENTER;

		GamePlayMode m_CurrentGamePlayMode;
		GameMode m_CurrentGameMode;

		Vector2 m_CenterVector;
		/// <summary>
		/// Lower-right world limit: the view's right edge may not pass X and its bottom edge may
		/// not pass Y.
		/// </summary>
		Vector2 m_MovementMaximums;
	
		protected GameLibraries.IInputHandler m_IHandler;

		private bool m_IsXScrollable;
		/// <summary>
		/// Set by UpdateIfTargetHitBoundaries when the target is in the half of the view toward
		/// that edge and the camera still has room to scroll that way. UpdateFollow and
		/// CorrectCameraSnapping read these flags.
		/// </summary>
		private bool m_IsGoingOutOfScreenMinX;
		private bool m_IsGoingOutOfScreenMaxX;
		private bool m_IsGoingOutOfScreenMinY;
		private bool m_IsGoingOutOfScreenMaxY;

		/// <summary>
		/// UpdateShake swings m_ShakeVector between about +m_ShakeStrength and -m_ShakeStrength;
		/// m_ShakeDown picks the current sign of the speeds.
		/// </summary>
		private bool m_IsShaking = false;
		private int m_CurrentShakeTime;
		private float m_ShakeRotation;

		private bool m_ShakeDown = true;
		float m_ShakeStrength = 5.0f;
		int m_ShakeLength = 4000;
		float m_ShakeSpeed = 0.05f;
		float m_ShakeZoomSpeed = 0.05f;
		float m_ShakeRotateSpeed = 0.05f;
		/// <summary>
		/// Signed per-millisecond rates in use now; UpdateShake flips their sign at each turn.
		/// </summary>
		float m_CurrentShakeSpeed;
		float m_CurrentShakeZoomSpeed;
		float m_CurrentShakeRotateSpeed;
		Vector2 m_ShakeVector = Vector2.Zero;
		Vector2 m_ShakeZoomVector = Vector2.Zero;
		public SpawnPoint m_CurrentSpawnPoint;
		/// <summary>
		/// Shaken view position and size, read through ShakeRectangle.
		/// </summary>
		private Rectangle m_ShakeRectangle;

		/// <summary>
		/// Raw delta of the last jump to a player, taken before clamping.
		/// </summary>
		private Vector2 m_BodyPositionForRespawnedPlayer;

		private Rectangle m_TitleSafeArea;

		/// <summary>
		/// Upper-left limit, added to m_CenterVector in the minimum checks. The constructor sets it
		/// to zero, so the view's left edge stops at world 0.
		/// </summary>
		private Vector2 m_MovementMinimum;

		/// <summary>
		/// NONE until triggered; UP while rising, DOWN while returning, START once the return
		/// finishes.
		/// </summary>
		private ASCENDINGSTATE m_CurrentAscendingState = ASCENDINGSTATE.NONE;
		private bool m_IsCameraAnimatingForAscending = false;

		private Player m_PlayerTwo;
        private bool m_IsTwoPlayer = false;
		private Player m_CurrentPlayer;
		private Player m_TrailingPlayer;

		public bool ShouldAnimateGUI;


		/// <summary>
		/// Milliseconds each player has spent invisible while alive; a player loses health when its
		/// count reaches 3000.
		/// </summary>
		double m_CurrentPlayerOneOutTime = 0.0;
		double m_CurrentPlayerTwoOutTime = 0.0;
		#endregion

		#region Accessors / Mutators 

		public Player PlayerTwo
		{
			get { return m_PlayerTwo; }
			// Assigning a player turns two-player mode on and assigning null turns it off. Use
			// this setter rather than IsTwoPlayer so the flag and the reference stay in step.
			set 
			{ 
				m_PlayerTwo = value;
				if (m_PlayerTwo != null)
				{
					m_IsTwoPlayer = true;
				}
				else
				{
					m_IsTwoPlayer = false;
				}
			}
		}

		public bool IsTwoPlayer
		{
			get { return m_IsTwoPlayer; }
			// Setting true requires PlayerTwo to be non-null, because the two-player paths read
			// m_PlayerTwo directly.
			set { m_IsTwoPlayer = value; }
		}

		public void Reset()
		{
			// Returns the ascending animation to idle and stops any shake; the camera position and
			// follow state are kept.
			m_CurrentAscendingState = ASCENDINGSTATE.NONE;
			m_IsCameraAnimatingForAscending = false;
			StopCameraShake();
		}

		public void TriggerAscendingAnimation()
		{
			// Update checks the animation flag before following, so from the next frame the view
			// rises instead of following until UpdateAscending finishes the return.
			m_IsCameraAnimatingForAscending = true;
			m_CurrentAscendingState = ASCENDINGSTATE.UP;
		}

		public ASCENDINGSTATE CurrentAscendingState
		{
			get { return m_CurrentAscendingState; }
		}

		public Vector2 BodyPositionForCamera
		{
			// Can differ from how far the view really moved, since clamping happens after this is
			// stored.
			get { return m_BodyPositionForRespawnedPlayer; }
		}


        public Player Player
        {
            get { return m_Player; }
        }

		public SpawnPoint CurrentSpawnPoint
		{
			get { return m_CurrentSpawnPoint; }
			set { m_CurrentSpawnPoint = value; }
		}
		public float ShakeRotation
		{
			get { return m_ShakeRotation; }
		}

		public Rectangle ShakeRectangle
		{
			get { return m_ShakeRectangle; }
			set { m_ShakeRectangle = value; }
		}

		public Vector2 MovementMaximums
		{
			get { return m_MovementMaximums; }
			set { m_MovementMaximums = value; }
		}

        public bool CameraShaking
        { 
            get { return m_IsShaking; } 
        }

        public bool CameraMoved
        {
            get { return m_CameraMoved; }
        }

        public GameMode GameMode
        {
            get { return m_CurrentGameMode; }
            // This setter and GamePlayMode both push the mode to m_Player, so SetFollowingPlayer
            // must be called first.
            set { m_CurrentGameMode = value; m_Player.GameMode = m_CurrentGameMode; }
        }

        public GamePlayMode GamePlayMode
        {
            get { return m_CurrentGamePlayMode; }
            set { m_CurrentGamePlayMode = value; m_Player.GamePlayMode = m_CurrentGamePlayMode; }
        }

		public Vector2 GetGridPosition()
		{		
			// Cell under the view centre, with 32-pixel cells. Each coordinate is cast to int
			// first, so 100.7 becomes 100 and 100 / 32 = 3. Integer division truncates toward
			// zero, so -10 also lands in cell 0.
			Vector2 grid = Vector2.Zero;
			grid.X = (int)m_WorldPosition.X / 32;
			grid.Y = (int)m_WorldPosition.Y / 32;
			return grid;
		}

		public Vector2 Offset
		{
			get { return m_Offset; }
		}

		public Vector2 CurrentOffset
		{
			get { return m_CurrentOffset; }
		}

		public Vector2 WorldPosition
		{
			get { return m_WorldPosition; }
		}

		public Vector2 ScreenArea
		{
			get { return m_ScreenArea; }
		}

		public Vector2 RenderArea
		{
			get { return m_RenderArea; }
		}

		public float AscendingSpeed
		{
			get { return m_AscendingSpeed; }
			set { m_AscendingSpeed = value; }
		}

		#endregion


		/// <summary>
		/// Sizes the view from the game's current viewport, centres it on inWorldPosition, and
		/// takes the input handler from the game's services.
		/// </summary>
		public Camera(Game inGame, Vector2 inWorldPosition, Vector2 inRenderAreaOffset, ref GameMode inGameMode)
			
		{
			m_ScreenArea = new Vector2(inGame.GraphicsDevice.Viewport.Width, 
									inGame.GraphicsDevice.Viewport.Height);

			m_RenderAreaOffset = inRenderAreaOffset;

			// m_RenderArea starts at zero, so += simply sets it; a 1280x720 screen with offset
			// (64, 64) gives 1344x784.
			m_RenderArea.X += m_ScreenArea.X + m_RenderAreaOffset.X;
			m_RenderArea.Y += m_ScreenArea.Y + m_RenderAreaOffset.Y;

			m_WorldPosition = inWorldPosition;
			m_OriginalWorldPosition = m_WorldPosition;
			//Set up render rectangle
			m_RenderRectangle.Width = (int)m_RenderArea.X;
			m_RenderRectangle.Height = (int)m_RenderArea.Y;

			// Top-left corner that centres the rectangle on the world position; halves are
			// truncated to int, so a width of 1345 gives 672.
			m_RenderRectangle.X = (int)m_WorldPosition.X - (int)(m_RenderArea.X / 2);
			m_RenderRectangle.Y = (int)m_WorldPosition.Y - (int)(m_RenderArea.Y / 2);

			// Copies the position, then trims 128 from each side. Field initializers run before
			// the constructor body, so m_CameraLimitOffset is already set even though it is
			// declared further down. With 1344x784 this gives 1088x528.
			m_CameraLimitRectangle = m_RenderRectangle;

			m_CameraLimitRectangle.Width = m_RenderRectangle.Width - (m_CameraLimitOffset * 2);
			m_CameraLimitRectangle.Height = m_RenderRectangle.Height - (m_CameraLimitOffset * 2);

			// The world point at the render area's top-left corner.
			m_Offset = m_WorldPosition - (m_RenderArea / 2);

			// Half the screen serves as the follow margin and as the centre's distance from the
			// limits. With no render offset, the target triggers a follow once it passes the
			// middle of the view.
			m_CenterVector = (m_ScreenArea / 2);
			m_CameraFollowOffsetX = m_CenterVector.X;
			m_CameraFollowOffsetY = m_CenterVector.Y;
			
			//Get the input handler
            m_IHandler = (IInputHandler)inGame.Services.GetService(typeof(IInputHandler));

			m_TitleSafeArea = inGame.GraphicsDevice.Viewport.TitleSafeArea;

			m_MovementMinimum = Vector2.Zero;
			
		}
		
        /// <summary>
        /// Stops the camera shaking.
        /// </summary>
		public void StopCameraShake()
		{
			m_IsShaking = false;
		}

        /// <summary>
        /// Starts camera shake.
        /// </summary>
		public void ShakeCamera()
		{	
			// Restarts the shake from rest on every call: strength 2 and speed 0.1 px per ms. Zoom
			// and rotation speeds are zero, so with these values only the position swings.
			m_IsShaking = true;
			m_ShakeLength = 4000;
			m_CurrentShakeTime = 0;
			m_ShakeStrength = 2.0f;
			m_ShakeDown = true;
			m_ShakeVector = Vector2.Zero;
			m_ShakeZoomVector = Vector2.Zero;
			m_ShakeRotation = 0.0f;
			m_ShakeSpeed = 0.1f;
			m_ShakeZoomSpeed = 0.0f;
			m_ShakeRotateSpeed = 0.0f;
			m_CurrentShakeSpeed = m_ShakeSpeed;
			m_CurrentShakeZoomSpeed = m_ShakeZoomSpeed;
			m_CurrentShakeRotateSpeed = m_ShakeRotateSpeed;
			// X and Y start at half the render size; UpdateShake overwrites them on its first
			// call.
			m_ShakeRectangle.Width = m_RenderRectangle.Width;
			m_ShakeRectangle.Height = m_RenderRectangle.Height;
			m_ShakeRectangle.X = m_ShakeRectangle.Width / 2;
			m_ShakeRectangle.Y = m_ShakeRectangle.Height / 2;
		}
		/// <summary>
		/// Update calls this only while m_IsShaking, which only StopCameraShake clears (Reset calls
		/// it too). The turn check runs before the step, so the swing can overshoot the strength by
		/// up to one step. With strength 2, speed 0.1 and 16 ms frames, X goes 0, 1.6, 3.2, turns,
		/// and falls 1.6 per frame to -3.2 before turning again.
		/// </summary>
		public void UpdateShake(GameTime inGameTime)
		{


				// Only X is tested for the turn; Y moves at the same speed, so the offset travels
				// diagonally.
				if (m_ShakeDown == true)
				{
					if (m_ShakeVector.X >= m_ShakeStrength)
					{
						m_ShakeDown = false;
						m_CurrentShakeSpeed = -m_ShakeSpeed;
						m_CurrentShakeZoomSpeed = -m_ShakeZoomSpeed;
						m_CurrentShakeRotateSpeed = -m_ShakeRotateSpeed;
						
					}
				}

				else if (m_ShakeDown == false)
				{
					if (m_ShakeVector.X <= -m_ShakeStrength)
					{
						m_ShakeDown = true;
						m_CurrentShakeSpeed = m_ShakeSpeed;
						m_CurrentShakeZoomSpeed = m_ShakeZoomSpeed;
						m_CurrentShakeRotateSpeed = m_ShakeRotateSpeed;
					}
				}
			
			m_ShakeVector.X += (m_CurrentShakeSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds);
			m_ShakeVector.Y += (m_CurrentShakeSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds);
			m_ShakeZoomVector.X += (m_CurrentShakeZoomSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds);
			m_ShakeZoomVector.Y += (m_CurrentShakeZoomSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds);
			m_ShakeRotation += (m_CurrentShakeRotateSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds);

			// Built around the constructor's position plus the swing; width and height grow by the
			// zoom offset, which stays zero with ShakeCamera's settings.
			m_ShakeRectangle.X = (int)(m_OriginalWorldPosition.X + m_ShakeVector.X);
			m_ShakeRectangle.Y = (int)(m_OriginalWorldPosition.Y + m_ShakeVector.Y);
			m_ShakeRectangle.Width = (int)(m_RenderRectangle.Width + m_ShakeZoomVector.X);
			m_ShakeRectangle.Height = (int)(m_RenderRectangle.Height + m_ShakeZoomVector.Y);
			
		}

		public void CancelAscendingAnimation()
		{
			// Skips the rest of the rise, so the next UpdateAscending starts the fast return. The
			// animation flag stays set, so following stays off until the return ends.
			m_CurrentAscendingState = ASCENDINGSTATE.DOWN;
		}

		/// <summary>
		/// UP raises the view by AscendingSpeed times elapsed ms until IsCameraAtMinimumY, then
		/// switches to DOWN. DOWN lowers the view by m_AscendingSpeedDown times ms until
		/// IsCameraAtMaximumY, then snaps it to the bottom limit and hands control back to
		/// following.
		/// </summary>
		public void UpdateAscending(GameTime inGameTime)
		{
			if (m_CurrentAscendingState == ASCENDINGSTATE.UP)
			{
				if (!IsCameraAtMinimumY())
				{
					float offset = m_AscendingSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
					m_Offset.Y -= offset;
					// CurrentOffset.Y holds this frame's signed step, negative while rising, not
					// the running total.
					m_CurrentOffset.Y = -offset;
					
					m_WorldPosition.Y -= offset;
					
					m_RenderRectangle.X = (int)m_WorldPosition.X - (int)(m_RenderArea.X / 2);
					m_RenderRectangle.Y = (int)m_WorldPosition.Y - (int)(m_RenderArea.Y / 2);
					m_CameraMoved = true;
				}
				else
				{
					m_CurrentAscendingState = ASCENDINGSTATE.DOWN;
				}				
			}
			else if (m_CurrentAscendingState == ASCENDINGSTATE.DOWN)
			{
				if (!IsCameraAtMaximumY())
				{
					// The value is negative, so subtracting it moves the view down and
					// CurrentOffset.Y comes out positive.
					float offset = (float)(-m_AscendingSpeedDown * inGameTime.ElapsedGameTime.TotalMilliseconds);
					m_Offset.Y -= offset;
					
					m_CurrentOffset.Y = -offset;
					
					m_WorldPosition.Y -= offset;

					m_RenderRectangle.X = (int)m_WorldPosition.X - (int)(m_RenderArea.X / 2);
					m_RenderRectangle.Y = (int)m_WorldPosition.Y - (int)(m_RenderArea.Y / 2);
					m_CameraMoved = true;
				}
				else
				{
					// The last step can overshoot, so the view is set exactly on the bottom limit.
					// With max 2000 and a 720 screen, the offset is 1280 and the centre 1640.
					m_Offset.Y = m_MovementMaximums.Y - m_ScreenArea.Y;
					m_WorldPosition.Y = m_CenterVector.Y + m_Offset.Y;
					m_RenderRectangle.X = (int)m_WorldPosition.X - (int)(m_RenderArea.X / 2);
					m_RenderRectangle.Y = (int)m_WorldPosition.Y - (int)(m_RenderArea.Y / 2);
					// START with the flag cleared lets Update resume following next frame; only
					// Reset brings the state back to NONE.
					m_CurrentAscendingState = ASCENDINGSTATE.START;
					m_IsCameraAnimatingForAscending = false;
				}
			}
		}

		private bool IsCameraAtMinimumX()
		{
			// With a 1280-wide screen and a minimum of 0, this is true once the centre X is at or
			// below 640.
			if (m_WorldPosition.X <= (m_CenterVector.X + m_MovementMinimum.X))
			{
				return true;
			}

			return false;
		}

		private bool IsCameraAtMinimumY()
		{
			if (m_WorldPosition.Y <= (m_CenterVector.Y + m_MovementMinimum.X))
			{
				return true;
			}

			return false;
		}

		private bool IsCameraAtMaximumX()
		{
			// The camera counts as at its right limit once the right edge of the view reaches
			// MovementMaximums.X.
			if (m_WorldPosition.X >= (m_MovementMaximums.X - m_ScreenArea.X) + m_CenterVector.X)
			{
				return true;
			}

			return false;
		}

		private bool IsCameraAtMaximumY()
		{
			// Same rule for the bottom: with max 2000 and a 720 screen (centre 360), this is true
			// once the centre Y is at or above 1640.
			if (m_WorldPosition.Y >= (m_MovementMaximums.Y - m_ScreenArea.Y) + m_CenterVector.Y)
			{
				return true;
			}

			return false;
		}

		
		/// <summary>
		/// Picks the target for isPlayerOne, then marks which edges it is pushing against. On each
		/// axis the low side is tested first, so at most one of min or max is set. An edge only
		/// counts if the camera has room left that way. Returns true when either axis needs a move,
		/// and UpdateFollow stops early on false.
		/// </summary>
		private bool UpdateIfTargetHitBoundaries(bool isPlayerOne)
		{
			bool updateX = false;
			bool updateY = false;
			m_PreviousPosition = m_WorldPosition;

			// All four flags are rebuilt from false on every call, so nothing carries over from
			// the other player's pass.
			m_IsGoingOutOfScreenMinX = false;
			m_IsGoingOutOfScreenMaxX = false;
			m_IsGoingOutOfScreenMinY = false;
			m_IsGoingOutOfScreenMaxY = false;
            
            if (isPlayerOne)
            {
                 m_TargetObject = m_Player;
            }
            else
            {
                // With isPlayerOne false, m_PlayerTwo must be set.
                m_TargetObject = m_PlayerTwo;
            }

            //if target is near edge
            //would the target be partially invisible

			if (m_TargetObject.WorldPosition.X <= (m_RenderRectangle.X + m_CameraFollowOffsetX))
			{
				// The target is within the follow margin of the left edge; the camera scrolls only
				// if it is not already at the left limit.
				if (IsCameraAtMinimumX())
				{
					updateX = false;
					m_IsGoingOutOfScreenMinX = false;
				}
				else
				{
					updateX = true;
					m_IsGoingOutOfScreenMinX = true;
				}
			}
			else if (m_TargetObject.WorldPosition.X >= (m_RenderRectangle.Right - m_CameraFollowOffsetX))
			{
				if (IsCameraAtMaximumX())
				{
					updateX = false;
					m_IsGoingOutOfScreenMaxX = false;
				}
				else
				{
					updateX = true;
					m_IsGoingOutOfScreenMaxX = true;
				}
			}

			//Check Y
			if (m_TargetObject.WorldPosition.Y <= (m_RenderRectangle.Y + m_CameraFollowOffsetY))
			{
				// Same test on Y, against the top and bottom of the render rectangle.
				if (IsCameraAtMinimumY())
				{
					updateY = false;
					m_IsGoingOutOfScreenMinY = false;
				}
				else
				{
					updateY = true;
					m_IsGoingOutOfScreenMinY = true;
				}
			}
			else if (m_TargetObject.WorldPosition.Y >= (m_RenderRectangle.Bottom - m_CameraFollowOffsetY))
			{
				if (IsCameraAtMaximumY())
				{
					updateY = false;
					m_IsGoingOutOfScreenMaxY = false;
				}
				else
				{
					updateY = true;
					m_IsGoingOutOfScreenMaxY = true;
				}
			}
			//Target has hit a boundary
			if (!updateY)
			{
				// Equivalent to updateX || updateY.
				return updateX;
			}
			else
			{
				return true;
			}
		}

		public void UpdateCameraForEditMode(GameTime inGameTime)
		{
			// Steps one 32-pixel cell per update while a key is held, so at 60 updates a second
			// the view moves 1920 px per second. W beats S and A beats D; only up and left are
			// checked against the limits.
			if (m_IHandler.KeyboardState.IsKeyDown(Keys.W))
			{
				if (!IsCameraAtMinimumY())
				{
                    Move(new Vector2(0, -32f));			
				}
			}
			else if (m_IHandler.KeyboardState.IsKeyDown(Keys.S))
			{
				Move(new Vector2(0, 32f));				
			}

			if (m_IHandler.KeyboardState.IsKeyDown(Keys.A))
			{
				if (!IsCameraAtMinimumX())
				{
					Move(new Vector2(-32f, 0));		
				}
			}
			else if (m_IHandler.KeyboardState.IsKeyDown(Keys.D))
			{
				Move(new Vector2(32f, 0));	
			}
			
		}

		/// <summary>
		/// Jumps the view centre onto player one in one step, then clamps each axis. The minimum is
		/// tested first, so if the level is narrower than the screen the view pins to the minimum.
		/// The render rectangle is rebuilt after clamping, and the player's rectangle is
		/// recalculated last.
		/// </summary>
		public void MoveCameraToPlayer()
		{
			//transition the player from its current position to the target

			Vector2 direction = Vector2.Zero;
			Vector2 target = m_Player.WorldPosition;
			// With the camera at (640, 360) and the player at (900, 500), the direction is (260,
			// 140), and the centre lands on the player unless a limit clamps it.
			direction = target - m_WorldPosition;

//Update current camera direction 
			UpdateCamerasMovementDirection(true);
			m_BodyPositionForRespawnedPlayer = direction;
			m_Offset +=	direction;
			m_CurrentOffset = direction;
			m_WorldPosition +=	direction;

			if (IsCameraAtMinimumX())
			{
				// Both m_Offset and m_WorldPosition are written, so they stay half a screen apart
				// at the limit.
				m_Offset.X = m_MovementMinimum.X;
				m_WorldPosition.X = m_CenterVector.X + m_MovementMinimum.X;
			}
			else if (IsCameraAtMaximumX())
			{
				m_Offset.X = m_MovementMaximums.X - m_ScreenArea.X;
				m_WorldPosition.X = m_CenterVector.X + m_Offset.X;
			}

			if (IsCameraAtMinimumY())
			{
				m_Offset.Y = m_MovementMinimum.Y;
				m_WorldPosition.Y = m_CenterVector.Y + m_MovementMinimum.Y;
			}
			else if (IsCameraAtMaximumY())
			{
				m_Offset.Y = m_MovementMaximums.Y - m_ScreenArea.Y;
				m_WorldPosition.Y = m_CenterVector.Y + m_Offset.Y;
			}

			m_RenderRectangle.X = (int)m_WorldPosition.X - (int)(m_RenderArea.X / 2);
			m_RenderRectangle.Y = (int)m_WorldPosition.Y - (int)(m_RenderArea.Y / 2);
			m_Player.CalculatePlayersRect();
		}

		public void CheckPlayerToKill()
		{
		}

        /// <summary>
        /// Same jump and clamp as MoveCameraToPlayer, applied to player two; m_PlayerTwo must be
        /// set.
        /// </summary>
        public void MoveCameraToPlayerTwo()
		{
			//transition the player from its current position to the target

			Vector2 direction = Vector2.Zero;
			Vector2 target = m_PlayerTwo.WorldPosition;
			direction = target - m_WorldPosition;

//Update current camera direction 
			UpdateCamerasMovementDirection(false);
			m_BodyPositionForRespawnedPlayer = direction;
			m_Offset +=	direction;
			m_CurrentOffset = direction;
			m_WorldPosition +=	direction;

			if (IsCameraAtMinimumX())
			{
				m_Offset.X = m_MovementMinimum.X;
				m_WorldPosition.X = m_CenterVector.X + m_MovementMinimum.X;
			}
			else if (IsCameraAtMaximumX())
			{
				m_Offset.X = m_MovementMaximums.X - m_ScreenArea.X;
				m_WorldPosition.X = m_CenterVector.X + m_Offset.X;
			}

			if (IsCameraAtMinimumY())
			{
				m_Offset.Y = m_MovementMinimum.Y;
				m_WorldPosition.Y = m_CenterVector.Y + m_MovementMinimum.Y;
			}
			else if (IsCameraAtMaximumY())
			{
				m_Offset.Y = m_MovementMaximums.Y - m_ScreenArea.Y;
				m_WorldPosition.Y = m_CenterVector.Y + m_Offset.Y;
			}

			m_RenderRectangle.X = (int)m_WorldPosition.X - (int)(m_RenderArea.X / 2);
			m_RenderRectangle.Y = (int)m_WorldPosition.Y - (int)(m_RenderArea.Y / 2);
            m_PlayerTwo.CalculatePlayersRect();
		}

		/// <summary>
		/// Pulls the view back after a follow step passes a limit. The top and left limits are
		/// clamped whenever passed; the right limit only while the target is pushing right. The
		/// bottom limit is not clamped here.
		/// </summary>
		public void CorrectCameraSnapping()
		{
			//Check for snapping at the top or bottom

			if (IsCameraAtMinimumY())
			{
				m_Offset.Y = m_MovementMinimum.Y;
				m_WorldPosition.Y = m_CenterVector.Y + m_MovementMinimum.Y;
			}

			if (IsCameraAtMinimumX())
			{
				m_Offset.X = m_MovementMinimum.X;
				m_WorldPosition.X = m_CenterVector.X + m_MovementMinimum.X;
			}

			if (m_IsGoingOutOfScreenMaxX && m_CurrentDirectionForX == DIRECTION.RIGHT )
			{
				if (IsCameraAtMaximumX())
				{
					m_Offset.X = m_MovementMaximums.X - m_ScreenArea.X;
					m_WorldPosition.X = m_CenterVector.X + m_Offset.X;
				}
			}
		}

        //used in updating the direction of the second player from the first player, so do
        //it depends on which player is passed through as to whether the comparison is 
        //against to find the direction.  LEFT means that the compared player is to the left
        // RIGHT means to the right UP  means above,  etc...
        public void UpdateDirectionOfSecondPlayerFromPlayer(bool isPlayerOne)
        {
            if (!IsTwoPlayer)
            {
                return;
            }

            if (isPlayerOne)
            {
                // Uses strict comparisons, so equal coordinates give CENTER; Y grows downward, so
                // a larger Y for the other player gives DOWN.
                if (m_Player.WorldPosition.X < m_PlayerTwo.WorldPosition.X)
                {
                    m_CurrentDirectionOfPlayerForX = DIRECTION.RIGHT;
                }
                else if (m_Player.WorldPosition.X > m_PlayerTwo.WorldPosition.X)
                {
                    m_CurrentDirectionOfPlayerForX = DIRECTION.LEFT;
                }
                else
                {
                    m_CurrentDirectionOfPlayerForX = DIRECTION.CENTER;
                }

                if (m_Player.WorldPosition.Y < m_PlayerTwo.WorldPosition.Y)
                {
                    m_CurrentDirectionOfPlayerForY = DIRECTION.DOWN;
                }
                else if (m_Player.WorldPosition.Y > m_PlayerTwo.WorldPosition.Y)
                {
                    m_CurrentDirectionOfPlayerForY = DIRECTION.UP;
                }
                else
                {
                    m_CurrentDirectionOfPlayerForY = DIRECTION.CENTER;
                }
            }
            else
            {
                if (m_PlayerTwo.WorldPosition.X < m_Player.WorldPosition.X)
                {
                    m_CurrentDirectionOfPlayerForX = DIRECTION.RIGHT;
                }
                else if (m_PlayerTwo.WorldPosition.X > m_Player.WorldPosition.X)
                {
                    m_CurrentDirectionOfPlayerForX = DIRECTION.LEFT;
                }
                else
                {
                    m_CurrentDirectionOfPlayerForX = DIRECTION.CENTER;
                }

                if (m_PlayerTwo.WorldPosition.Y < m_Player.WorldPosition.Y)
                {
                    m_CurrentDirectionOfPlayerForY = DIRECTION.DOWN;
                }
                else if (m_PlayerTwo.WorldPosition.Y > m_Player.WorldPosition.Y)
                {
                    m_CurrentDirectionOfPlayerForY = DIRECTION.UP;
                }
                else
                {
                    m_CurrentDirectionOfPlayerForY = DIRECTION.CENTER;
                }
            }
        }

        // In two player mode, checks whether a player has left the screen;
        // a player that stays off screen too long loses a life and is respawned
        public void UpdatePlayerOutCheck(GameTime inGameTime)
        {
            // Does nothing in single-player. A dead player's timer resets, so after being marked
            // dead at 3000 ms, counting resumes only once the player is alive and invisible again.
            // At about 16.7 ms a frame, 3000 ms is roughly 180 frames.
            if ( m_IsTwoPlayer )
            {
                if ( !m_Player.Visible && !m_Player.PlayerIsDead )
                {
                    m_CurrentPlayerOneOutTime += inGameTime.ElapsedGameTime.TotalMilliseconds;
                }
                else
                {
                    m_CurrentPlayerOneOutTime = 0.0;
                }

                if ( !m_PlayerTwo.Visible && !m_PlayerTwo.PlayerIsDead )
                {
                    m_CurrentPlayerTwoOutTime += inGameTime.ElapsedGameTime.TotalMilliseconds;
                }
                else
                {
                    m_CurrentPlayerTwoOutTime = 0.0;
                }

                if ( m_CurrentPlayerOneOutTime >= 3000 )
                {
                    m_CurrentPlayerOneOutTime = 0.0;
                    m_Player.Health -= 1;
                    m_Player.PlayerIsDead = true;
                }
                // Tested apart from player one, so both players can lose health in the same frame.
                if ( m_CurrentPlayerTwoOutTime >= 3000 )
                {
                    m_CurrentPlayerTwoOutTime = 0.0;
                    m_PlayerTwo.Health -= 1;
                    m_PlayerTwo.PlayerIsDead = true;
                }
            }
            
        }
		/// <summary>
		/// Moves the camera per axis by the followed player's own step this frame, when the player
		/// is near that edge and moving toward it. On false it returns early, without touching
		/// m_CameraMoved or CurrentOffset, when no edge is hit or the player did not move.
		/// </summary>
		public bool UpdateFollow(GameTime inGameTime, bool isPlayerOne)
		{
            //get movement direction of player
            UpdateCamerasMovementDirection(isPlayerOne);
            //get movement direction of second player
            UpdateDirectionOfSecondPlayerFromPlayer(isPlayerOne);

			//check if target has hit boundaries
			if (!UpdateIfTargetHitBoundaries(isPlayerOne))
			{
				return false;
			}

            if (isPlayerOne)
            {
                if (m_Player.HasObjectMoved())
                {
                    // The player-one pass resets CurrentOffset itself; the player-two pass adds to
                    // whatever is already there.
                    m_CurrentOffset = Vector2.Zero;
                    m_CameraMoved = false;

                    bool isSecondPlayerInScreen = true;

                    if (IsTwoPlayer)
                    {
                        // A dead second player stays counted as in screen, so it never holds the
                        // camera back.
                        if ( !m_PlayerTwo.PlayerIsDead )
                        isSecondPlayerInScreen = IsPlayerInScreen(m_PlayerTwo.WorldRectangle);
                    }

                    //Based on direction and position in world then move camera
                    if (m_IsGoingOutOfScreenMinY && m_CurrentDirectionForY == DIRECTION.UP)
                    {
                        if (IsTwoPlayer)
                        {
                            // The camera follows freely while the other player is inside the limit
                            // rectangle. If the other player is outside it, the camera follows
                            // only when the other lies the same way; for example, player one
                            // climbs and player two is off-screen above. If the other is
                            // off-screen the opposite way, the camera holds on this axis.
                            if (!isSecondPlayerInScreen && m_CurrentDirectionOfPlayerForY == DIRECTION.UP)
                            {
                                m_Offset.Y += m_Player.OffsetMoved.Y;
                                m_CurrentOffset.Y = m_Player.OffsetMoved.Y;
                                m_WorldPosition.Y += m_Player.OffsetMoved.Y;
                                m_CameraMoved = true;
                            }
                            else if (isSecondPlayerInScreen)
                            {
                                m_Offset.Y += m_Player.OffsetMoved.Y;
                                m_CurrentOffset.Y = m_Player.OffsetMoved.Y;
                                m_WorldPosition.Y += m_Player.OffsetMoved.Y;
                                m_CameraMoved = true;
                            }
                        }
                        else
                        {
                            m_Offset.Y += m_Player.OffsetMoved.Y;
                            m_CurrentOffset.Y = m_Player.OffsetMoved.Y;
                            m_WorldPosition.Y += m_Player.OffsetMoved.Y;
                            m_CameraMoved = true;
                        }
                    }
                    else if (m_IsGoingOutOfScreenMaxY && m_CurrentDirectionForY == DIRECTION.DOWN)
                    {
                        if (IsTwoPlayer)
                        {
                            if (!isSecondPlayerInScreen && m_CurrentDirectionOfPlayerForY == DIRECTION.DOWN)
                            {
                                m_Offset.Y += m_Player.OffsetMoved.Y;
                                m_CurrentOffset.Y = m_Player.OffsetMoved.Y;
                                m_WorldPosition.Y += m_Player.OffsetMoved.Y;
                                m_CameraMoved = true;
                            }
                            else if (isSecondPlayerInScreen)
                            {
                                m_Offset.Y += m_Player.OffsetMoved.Y;
                                m_CurrentOffset.Y = m_Player.OffsetMoved.Y;
                                m_WorldPosition.Y += m_Player.OffsetMoved.Y;
                                m_CameraMoved = true;
                            }
                        }
                        else
                        {
                            m_Offset.Y += m_Player.OffsetMoved.Y;
                            m_CurrentOffset.Y = m_Player.OffsetMoved.Y;
                            m_WorldPosition.Y += m_Player.OffsetMoved.Y;
                            m_CameraMoved = true;
                        }
                    }

                    if (m_IsGoingOutOfScreenMinX && m_CurrentDirectionForX == DIRECTION.LEFT)
                    {
                        if (IsTwoPlayer)
                        {
                            if (!isSecondPlayerInScreen && m_CurrentDirectionOfPlayerForX == DIRECTION.LEFT)
                            {
                                m_Offset.X += m_Player.OffsetMoved.X;
                                m_CurrentOffset.X = m_Player.OffsetMoved.X;
                                m_WorldPosition.X += m_Player.OffsetMoved.X;
                                m_CameraMoved = true;
                            }
                            else if (isSecondPlayerInScreen)
                            {
                                m_Offset.X += m_Player.OffsetMoved.X;
                                m_CurrentOffset.X = m_Player.OffsetMoved.X;
                                m_WorldPosition.X += m_Player.OffsetMoved.X;
                                m_CameraMoved = true;
                            }
                        }
                        else
                        {
                            m_Offset.X += m_Player.OffsetMoved.X;
                            m_CurrentOffset.X = m_Player.OffsetMoved.X;
                            m_WorldPosition.X += m_Player.OffsetMoved.X;
                            m_CameraMoved = true;
                        }
                    }
                    else if (m_IsGoingOutOfScreenMaxX && m_CurrentDirectionForX == DIRECTION.RIGHT)
                    {
                        if (IsTwoPlayer)
                        {
                            if (!isSecondPlayerInScreen && m_CurrentDirectionOfPlayerForX == DIRECTION.RIGHT)
                            {
                                m_Offset.X += m_Player.OffsetMoved.X;
                                m_CurrentOffset.X = m_Player.OffsetMoved.X;
                                m_WorldPosition.X += m_Player.OffsetMoved.X;
                                m_CameraMoved = true;
                            }
                            else if (isSecondPlayerInScreen)
                            {
                                m_Offset.X += m_Player.OffsetMoved.X;
                                m_CurrentOffset.X = m_Player.OffsetMoved.X;
                                m_WorldPosition.X += m_Player.OffsetMoved.X;
                                m_CameraMoved = true;
                            }
                        }
                        else
                        {
                            m_Offset.X += m_Player.OffsetMoved.X;
                            m_CurrentOffset.X = m_Player.OffsetMoved.X;
                            m_WorldPosition.X += m_Player.OffsetMoved.X;
                            m_CameraMoved = true;
                        }
                    }

                    // Clamp after all axis moves, then rebuild the render rectangle only if
                    // something moved.
                    CorrectCameraSnapping();

                    if (m_CameraMoved)
                    {
                        m_RenderRectangle.X = (int)m_WorldPosition.X - (int)(m_RenderArea.X / 2);
                        m_RenderRectangle.Y = (int)m_WorldPosition.Y - (int)(m_RenderArea.Y / 2);
                    }

                    return m_CameraMoved;
                }
            }

            else
            {
                if (m_PlayerTwo.HasObjectMoved())
                {
                    m_CameraMoved = false;
                    bool isFirstPlayerInScreen = true;

                    // Only a living player one is tested; this pass reads m_Player without
                    // checking IsTwoPlayer.
                    if (!m_Player.PlayerIsDead)
                    isFirstPlayerInScreen = IsPlayerInScreen(m_Player.WorldRectangle);

                    //Based on direction and position in world then move camera
                    if (m_IsGoingOutOfScreenMinY && m_CurrentDirectionForY == DIRECTION.UP)
                    {
                        if (IsTwoPlayer)
                        {
                            if (!isFirstPlayerInScreen && m_CurrentDirectionOfPlayerForY == DIRECTION.UP)
                            {
                                m_Offset.Y += m_PlayerTwo.OffsetMoved.Y;
                                m_CurrentOffset.Y += m_PlayerTwo.OffsetMoved.Y;
                                m_WorldPosition.Y += m_PlayerTwo.OffsetMoved.Y;
                                m_CameraMoved = true;
                            }
                            else if (isFirstPlayerInScreen)
                            {
                                m_Offset.Y += m_PlayerTwo.OffsetMoved.Y;
                                m_CurrentOffset.Y += m_PlayerTwo.OffsetMoved.Y;
                                m_WorldPosition.Y += m_PlayerTwo.OffsetMoved.Y;
                                m_CameraMoved = true;
                            }
                        }
                        else
                        {
                            m_Offset.Y += m_PlayerTwo.OffsetMoved.Y;
                            m_CurrentOffset.Y += m_PlayerTwo.OffsetMoved.Y;
                            m_WorldPosition.Y += m_PlayerTwo.OffsetMoved.Y;
                            m_CameraMoved = true;
                        }
                    }
                    else if (m_IsGoingOutOfScreenMaxY && m_CurrentDirectionForY == DIRECTION.DOWN)
                    {
                        if (IsTwoPlayer)
                        {
                            if (!isFirstPlayerInScreen && m_CurrentDirectionOfPlayerForY == DIRECTION.DOWN)
                            {
                                m_Offset.Y += m_PlayerTwo.OffsetMoved.Y;
                                m_CurrentOffset.Y += m_PlayerTwo.OffsetMoved.Y;
                                m_WorldPosition.Y += m_PlayerTwo.OffsetMoved.Y;
                                m_CameraMoved = true;
                            }
                            else if (isFirstPlayerInScreen)
                            {
                                m_Offset.Y += m_PlayerTwo.OffsetMoved.Y;
                                m_CurrentOffset.Y += m_PlayerTwo.OffsetMoved.Y;
                                m_WorldPosition.Y += m_PlayerTwo.OffsetMoved.Y;
                                m_CameraMoved = true;
                            }
                        }
                        else
                        {
                            m_Offset.Y += m_PlayerTwo.OffsetMoved.Y;
                            m_CurrentOffset.Y += m_PlayerTwo.OffsetMoved.Y;
                            m_WorldPosition.Y += m_PlayerTwo.OffsetMoved.Y;
                            m_CameraMoved = true;
                        }
                    }

                    if (m_IsGoingOutOfScreenMinX && m_CurrentDirectionForX == DIRECTION.LEFT)
                    {
                        if (IsTwoPlayer)
                        {
                            if (!isFirstPlayerInScreen && m_CurrentDirectionOfPlayerForX == DIRECTION.LEFT)
                            {
                                m_Offset.X += m_PlayerTwo.OffsetMoved.X;
                                m_CurrentOffset.X += m_PlayerTwo.OffsetMoved.X;
                                m_WorldPosition.X += m_PlayerTwo.OffsetMoved.X;
                                m_CameraMoved = true;
                            }
                            else if (isFirstPlayerInScreen)
                            {
                                m_Offset.X += m_PlayerTwo.OffsetMoved.X;
                                m_CurrentOffset.X += m_PlayerTwo.OffsetMoved.X;
                                m_WorldPosition.X += m_PlayerTwo.OffsetMoved.X;
                                m_CameraMoved = true;
                            }
                        }
                        else
                        {
                            m_Offset.X += m_PlayerTwo.OffsetMoved.X;
                            m_CurrentOffset.X += m_PlayerTwo.OffsetMoved.X;
                            m_WorldPosition.X += m_PlayerTwo.OffsetMoved.X;
                            m_CameraMoved = true;
                        }
                    }
                    else if (m_IsGoingOutOfScreenMaxX && m_CurrentDirectionForX == DIRECTION.RIGHT)
                    {
                        if (IsTwoPlayer)
                        {
                            if (!isFirstPlayerInScreen && m_CurrentDirectionOfPlayerForX == DIRECTION.RIGHT)
                            {
                                m_Offset.X += m_PlayerTwo.OffsetMoved.X;
                                m_CurrentOffset.X += m_PlayerTwo.OffsetMoved.X;
                                m_WorldPosition.X += m_PlayerTwo.OffsetMoved.X;
                                m_CameraMoved = true;
                            }
                            else if (isFirstPlayerInScreen)
                            {
                                m_Offset.X += m_PlayerTwo.OffsetMoved.X;
                                m_CurrentOffset.X += m_PlayerTwo.OffsetMoved.X;
                                m_WorldPosition.X += m_PlayerTwo.OffsetMoved.X;
                                m_CameraMoved = true;
                            }
                        }
                        else
                        {
                            m_Offset.X += m_PlayerTwo.OffsetMoved.X;
                            m_CurrentOffset.X += m_PlayerTwo.OffsetMoved.X;
                            m_WorldPosition.X += m_PlayerTwo.OffsetMoved.X;
                            m_CameraMoved = true;
                        }
                    }

                    CorrectCameraSnapping();

                    if (m_CameraMoved)
                    {
                        m_RenderRectangle.X = (int)m_WorldPosition.X - (int)(m_RenderArea.X / 2);
                        m_RenderRectangle.Y = (int)m_WorldPosition.Y - (int)(m_RenderArea.Y / 2);
                    }

                    return m_CameraMoved;
                }
            }

			// Reached when the followed player did not move this frame.
			return false;
		}
        //This was used to update the cameras movement  direction that was the player that was passed throuh
        //then we need to find out the direction that player was moving in...
        public void UpdateCamerasMovementDirection(bool isPlayerOne)
        {
            Vector2 determinePlayerMovement;
            if (isPlayerOne)
            {
                determinePlayerMovement = m_Player.OffsetMoved;
            }
            else
            {
                determinePlayerMovement = m_PlayerTwo.OffsetMoved;
            }

            // Only the sign of the step matters: positive X is RIGHT, positive Y is DOWN, and
            // exactly zero is CENTER.
            if (determinePlayerMovement.X > 0)
            {
                m_CurrentDirectionForX = DIRECTION.RIGHT;
            }
            else if (determinePlayerMovement.X < 0)
            {
                m_CurrentDirectionForX = DIRECTION.LEFT;
            }
            else if (determinePlayerMovement.X == 0)
            {
                m_CurrentDirectionForX = DIRECTION.CENTER;
            }

            if (determinePlayerMovement.Y > 0)
            {
                m_CurrentDirectionForY = DIRECTION.DOWN;
            }
            else if (determinePlayerMovement.Y < 0)
            {
                m_CurrentDirectionForY = DIRECTION.UP;
            }
            else if (determinePlayerMovement.Y == 0)
            {
                m_CurrentDirectionForY = DIRECTION.CENTER;
            }
        }

        public void SetFollowingPlayer(ref Player inPlayer)
        {
            // Copies the reference, so if the caller later reassigns its variable, m_Player does
            // not change.
            m_Player = inPlayer;
            m_TargetObject = inPlayer;
        }

        public void SetFollowingScreenObject(ref ScreenObject inObject)
        {
            // Only clears the followed player; call SetFollowingPlayer again before Update or the
            // mode setters run.
            m_Player = null;
        }

		public bool IsObjectRenderable(Rectangle inWorldPosition)
		{
			bool renderable = false;

			// True when the rectangle overlaps the render area at all, so partly visible objects
			// count. Under XNA's Intersects, rectangles that only share an edge do not overlap.
			renderable = m_RenderRectangle.Intersects(inWorldPosition);
			return renderable;
		}

		/// <summary>
		/// Margin in pixels trimmed from each side of the render rectangle for the in-screen test.
		/// </summary>
		private int m_CameraLimitOffset = 128;

		public bool IsPlayerInScreen(Rectangle inWorldPosition)
		{
			bool inScreen = false;
			// A player within 128 px of the render edge already counts as out of screen. With the
			// render rectangle at (0, 0) and size 1344x784, the test rectangle is at (128, 128)
			// with size 1088x528.
			m_CameraLimitRectangle.X = m_RenderRectangle.X + m_CameraLimitOffset;
			m_CameraLimitRectangle.Y = m_RenderRectangle.Y + m_CameraLimitOffset;

			inScreen = m_CameraLimitRectangle.Intersects(inWorldPosition);
			return inScreen;
		}

		// Used for level editor for moving around the level
		public void Move(Vector2 inOffset)
		{
			// Adds the delta without clamping, so callers must check limits first, as
			// UpdateCameraForEditMode does for up and left.
			m_Offset += inOffset;
			m_WorldPosition += inOffset;
			m_RenderRectangle.X = (int)m_WorldPosition.X - (int)(m_RenderArea.X / 2);
			m_RenderRectangle.Y = (int)m_WorldPosition.Y - (int)(m_RenderArea.Y / 2);
			// Update clears this flag at the start of each frame.
			m_CameraMoved = true;
		}

		public void Update(GameTime inGameTime)
		{
			// Order matters: CameraMoved is cleared first, and the shake advances in every mode.
			// Edit mode and the ascending animation each return early, so following and the
			// out-of-screen check are skipped while they run.
			m_CameraMoved = false;
			if(m_IsShaking)
			{
				UpdateShake(inGameTime);
			}

			if (m_CurrentGameMode == GameMode.EDIT)
			{
				UpdateCameraForEditMode(inGameTime);
				return;
			}

			if (m_IsCameraAnimatingForAscending)
			{
				UpdateAscending(inGameTime);
				return;
			}

            // Runs before following, so a player marked dead this frame already counts as in
            // screen in the follow pass.
            UpdatePlayerOutCheck(inGameTime);

            if (m_IsTwoPlayer )
            {
                // Player one is followed first and player two second. When both push the camera,
                // the moves add up, and CameraMoved ends up holding the result of the last call.
                // CurrentOffset starts at zero here so that it holds both moves of this frame.
                m_CurrentOffset = Vector2.Zero;
                UpdateFollow(inGameTime, true);
                    UpdateFollow(inGameTime, false);
            }
            else
            {
                // With one player, CurrentOffset is reset only inside UpdateFollow once an edge is
                // hit and the player moved; on other frames it keeps its last value.
                UpdateFollow(inGameTime, true);
            }
		}
	}
}
