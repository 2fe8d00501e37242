using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PlatformerEngine
{
    /// <summary>
    /// Object that is managed by the camera
    /// </summary>
    public class ScreenObject
    {
        /// <summary>
        /// Size of the object
        /// </summary>
        protected Vector2 m_Size = new Vector2(0f, 0f);
        /// <summary>
        /// Is the object visible on the current screen?
        /// </summary>
        public bool Visible
        {
            get { return m_IsVisible; }
        }
        /// <summary>
        /// Current object scale 
        /// Useful for collectibles and such
        /// </summary>
        public float Scale
        {
            get { return m_Scale; }
            set { m_Scale = value; }
        }
        /// <summary>
        /// Has the object moved since the last update
        /// </summary>
        public bool HasMoved
        {
            get { return m_HasMoved; }
            set { m_HasMoved = value; }
        }
        /// <summary>
        /// Object position on the screen
        /// </summary>
        public Vector2 ScreenPosition
        {
            get { return m_ScreenPosition; }
        }
        /// <summary>
        /// Position on the screen with delta position (camera scrolling)
        /// Where you want to render it on screen with the function Draw()
        /// </summary>
        public Vector2 RenderPosition
        {
            get { return m_RenderPosition; }
        }
        /// <summary>
        /// Position of the object in the level
        /// </summary>
        public Vector2 WorldPosition
        {
            get { return m_WorldPosition; }
        }
        /// <summary>
        /// World rectangle of the object
        /// </summary>
        public Rectangle WorldRectangle
        {
            get { return m_WorldRectangle; }
        }
        /// <summary>
        /// Object rotation
        /// </summary>
        public float Rotation
        {
            get { return m_Rotation; }
        }
        /// <summary>
        /// Object origin
        /// </summary>
        public Vector2 Origin
        {
            get { return m_Origin; }
        }
        /// <summary>
        /// Game Engine pointer
        /// </summary>
        protected Game m_Game;
        /// <summary>
        /// Screen Position of the object
        /// </summary>
        protected Vector2 m_ScreenPosition = new Vector2(0f, 0f);
        /// <summary>
        /// World position of the object
        /// </summary>
        protected Vector2 m_WorldPosition = new Vector2(0f, 0f);
        /// <summary>
        /// Visibility flag
        /// </summary>
        protected bool m_IsVisible;
        /// <summary>
        /// Origin
        /// </summary>
        protected Vector2 m_Origin;
        /// <summary>
        /// Current scale
        /// </summary>
        private float m_Scale = 1f;
        /// <summary>
        /// Offset since the last update
        /// </summary>
        protected Vector2 m_Offset;
        /// <summary>
        /// Camera pointer
        /// </summary>
        protected Camera m_Camera;
        /// <summary>
        /// Flag if the position has changed since the last update
        /// </summary>
        protected bool m_HasMoved;
        /// <summary>
        /// Position adjusted by the camera
        /// </summary>
        protected Vector2 m_RenderPosition;
        /// <summary>
        /// Object rotation
        /// </summary>
        protected float m_Rotation;
        /// <summary>
        /// World Rectangle of the object
        /// </summary>
        protected Rectangle m_WorldRectangle;
        /// <summary>
        /// Flag if the object is animated
        /// </summary>
        protected bool m_IsAnimated;
        /// <summary>
        /// Flag if the move restarts from the start when it ends
        /// </summary>
        protected bool m_IsRepeated;
        /// <summary>
        /// Current index in the move sequence
        /// </summary>
        protected int m_CurrentIndexForAnimation;
        /// <summary>
        /// Current time in the move sequence
        /// </summary>
        protected int m_AnimationTime;
        /// <summary>
        /// Sequence of positions which defines the moves of the object (start,end,start)
        /// </summary>
        protected Vector2[] m_Sequence;
        /// <summary>
        /// Timings of each sequence
        /// </summary>
        protected int[] m_SequenceTiming;
        /// <summary>
        /// Has the object moved
        /// </summary>
        /// <returns>True if the object moved</returns>
        public virtual bool HasObjectMoved()
        {
            return false;
        }
        /// <summary>
        /// Scales the object with the camera
        /// </summary>
        /// <param name="inPercentageScale">Scale percentage</param>
        /// <param name="inRectangle">Rectangle</param>
        public virtual void CameraScale(float inPercentageScale, Rectangle inRectangle)
        {
        }
        /// <summary>
        /// Constructor of the screen object
        /// </summary>
        /// <param name="inGame">Pointer of the game</param>
        /// <param name="inCamera">Pointer of the camera</param>
        /// <param name="inWRectangle">World rectangle of the object</param>
        /// <param name="inWPosition">World position of the object</param>
        public ScreenObject(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle)
        {
            m_Game = inGame;
            m_Camera = inCamera;

            m_IsVisible = false;

            m_Offset = Vector2.Zero;

            m_WorldRectangle = inWRectangle;

            m_WorldPosition = inWPosition;

            // World rectangle is centred on the world position, so the position is the object's
            // centre; for a 64-wide rectangle at X 100, X becomes 68.
            m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;

            // Until the first Update or Refresh the render position equals the world position,
            // with no camera offset applied.
            m_RenderPosition = m_WorldPosition;

            // The origin is half the rectangle size, matching the centring above so rotation and
            // scaling pivot around the centre; integer division drops the half pixel for odd
            // sizes.
            m_Origin.X = m_WorldRectangle.Width / 2;
            m_Origin.Y = m_WorldRectangle.Height / 2;

            m_Rotation = 0;
        } // ScreenObject()

        /// <summary>
        /// Constructor of the screen object
        /// </summary>
        /// <param name="inGame">Pointer of the game</param>
        /// <param name="inCamera">Pointer of the camera</param>
        /// <param name="inWRectangle">World rectangle of the moving object</param>
        /// <param name="inWPosition">Start position of the object</param>
        /// <param name="inSequence">Array of Vector2 which define the move of the object</param>
        /// <param name="inSequenceTiming">Array of int which defines the timing of the array</param>
        /// <param name="inIsRepeated">Flag to define if the move restart automatically from the start or if it stops at the end</param>
        public ScreenObject(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, Vector2[] inSequence, int[] inSequenceTiming, bool inIsRepeated)
        {
            // Same setup as the static constructor; changes to centring or origin must be made in
            // both.
            m_Game = inGame;
            m_Camera = inCamera;

            m_IsVisible = false;

            m_Offset = Vector2.Zero;

            m_WorldRectangle = inWRectangle;

            m_WorldPosition = inWPosition;

            m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;

            m_RenderPosition = m_WorldPosition;

            m_Origin.X = m_WorldRectangle.Width / 2;
            m_Origin.Y = m_WorldRectangle.Height / 2;

            m_Rotation = 0;

            // The arrays are stored by reference, so changes the caller makes to them later affect
            // the object's movement.
            m_Sequence = inSequence;
            // Each timing entry belongs to the position at the same index, so the two arrays are
            // expected to be the same length.
            m_SequenceTiming = inSequenceTiming;

            m_IsAnimated = true;

            m_IsRepeated = inIsRepeated;
        }
        /// <summary>
        /// Main update function for the screen object
        /// </summary>
        /// <param name="gameTime">Passing highest/accurate gameTime</param>
        /// <returns>Always false</returns>
        public virtual bool Update(GameTime gameTime)
        {
            // Visibility is worked out from the world rectangle, so the rectangle has to be moved
            // along with the world position or culling will use a stale area.
            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);
            // Screen-space position is recomputed every frame from the current camera offset; draw
            // code should use RenderPosition, not WorldPosition.
            m_RenderPosition = m_WorldPosition - m_Camera.Offset;
            
            return false;
        }
        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        public void Refresh()
        {
            // Updates only the render position, not visibility; useful after the camera moves
            // without a full Update.
            m_RenderPosition = m_WorldPosition - m_Camera.Offset;
        }
        /// <summary>
        /// Rendering for this object
        /// </summary>
        /// <param name="gameTime">Passing highest/accurate GameTime</param>
        /// <param name="inSpriteBatch">SpriteBatch</param>
        public virtual void Draw(GameTime gameTime, SpriteBatch inSpriteBatch)
        {
        }
    }
}
