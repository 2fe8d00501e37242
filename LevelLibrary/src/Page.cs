/*
 * Shows one image with an optional shake. After its properties are set, as PageReader does, Init
 * loads the texture and builds the destination rectangle, Update advances the shake while Shake is
 * true, and Draw renders the rectangle. The shake moves the rectangle back and forth diagonally
 * around Position while a zoom term resizes it and a rotation term turns it. All three reverse
 * together each time the horizontal offset passes ShakeStrength on either side.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace LevelLibrary
{
    [Serializable()]
    public class Page
    {
        protected int m_TimeSpan;
        protected bool m_Shake;
        protected string m_FileName;
        protected Vector2 m_Position;
        protected Vector2 m_Size;
        protected Texture2D m_Texture;
        protected Game m_Game;
        /// <summary>
        /// True while the offsets grow. It starts true, so the first swing is positive once Init
        /// has copied the positive speeds.
        /// </summary>
        private bool m_ShakeDown = true;
        private float m_ShakeStrength = 5;
        private float m_ShakeSpeed;
        private float m_ShakeZoomSpeed;
        private float m_ShakeRotateSpeed;
        private float m_Rotation;
        private Vector2 m_ShakeVector = Vector2.Zero;
        private Vector2 m_ZoomVector = Vector2.Zero;

        /// <summary>
        /// Signed working copies of the three speeds, set by Init and negated or restored at each
        /// reversal.
        /// </summary>
        private float m_CurrentShakeSpeed;
        private float m_CurrentShakeZoomSpeed;
        private float m_CurrentShakeRotateSpeed;

        protected bool m_Fade;

        private Rectangle m_ImageRect;

        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }

        public Vector2 Position
        {
            get { return m_Position;    }
            set { m_Position = value; }
        }

        public Vector2 Size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        public int TimeSpan
        {
            get { return m_TimeSpan; }
            set { m_TimeSpan = value; }
        }

        public bool Shake
        {
            get { return m_Shake; }
            set { m_Shake = value; }
        }

        public bool Fade
        {
            get { return m_Fade; }
            set { m_Fade = value; }
        }

        public float ShakeSpeed
        {
            get { return m_ShakeSpeed; }
            set { m_ShakeSpeed = value; }
        }

        public float ShakeStrength
        {
            get { return m_ShakeStrength; }
            set { m_ShakeStrength = value; }
        }

        /// <summary>
        /// Must run before Draw or Update, since it needs FileName for the content load and
        /// Position and Size for the rectangle. Later Position and Size changes reach the rectangle
        /// only through another Init or a shake update.
        /// </summary>
        public void Init(Game inGame)
        {
            m_Game = inGame;
            m_Texture = m_Game.Content.Load<Texture2D>(m_FileName);

            m_ImageRect = new Rectangle((int)m_Position.X, (int)m_Position.Y, (int)m_Size.X, (int)m_Size.Y);

            m_CurrentShakeSpeed = m_ShakeSpeed;
            m_CurrentShakeZoomSpeed = m_ShakeZoomSpeed;
            m_CurrentShakeRotateSpeed = m_ShakeRotateSpeed;
            
        }

        public void Unload()
        {
            m_Texture = null;
        }

        /// <summary>
        /// Rotation is kept in degrees and converted here. The origin is half of the current
        /// rectangle size, and the layer depth is fixed at 1.
        /// </summary>
        public void Draw(SpriteBatch inSpriteBatch)
        {
            // Draw the texture.
            inSpriteBatch.Draw(m_Texture, m_ImageRect, null, Color.White, MathHelper.ToRadians(m_Rotation), new Vector2(m_ImageRect.Width / 2, m_ImageRect.Height / 2), SpriteEffects.None, 1.0F);
        }

        /// <summary>
        /// Works per elapsed millisecond. With ShakeSpeed 0.01 and 16 ms frames the offset moves
        /// 0.16 per frame and reaches 5.12 after 32 frames, because the limit of 5 is checked
        /// before each step. It then reverses until the offset is at or below -5, so each swing can
        /// overshoot a limit by up to one frame's step.
        /// </summary>
        public void UpdateShakeAndZoom(GameTime inGameTime)
        {
            // Compare.
            if (m_ShakeDown == true)
            {
                // if the shake value is over the limit.
                if (m_ShakeVector.X >= m_ShakeStrength)
                {
                    m_ShakeDown = false;

                    m_CurrentShakeSpeed = -m_ShakeSpeed;
                    m_CurrentShakeZoomSpeed = -m_ShakeZoomSpeed;
                    m_CurrentShakeRotateSpeed = -m_ShakeRotateSpeed;
                }
            }
            else
            {
                if (m_ShakeVector.X <= (-m_ShakeStrength))
                {
                    m_ShakeDown = true;
                    m_CurrentShakeSpeed = m_ShakeSpeed;
                    m_CurrentShakeZoomSpeed = m_ShakeZoomSpeed;
                    m_CurrentShakeRotateSpeed = m_ShakeRotateSpeed;
                }
            }

            m_ShakeVector.X = m_ShakeVector.X + (m_CurrentShakeSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds);
            // Y uses the same shake speed as X, so the image moves along a diagonal; only X is
            // compared with the limit.
            m_ShakeVector.Y = m_ShakeVector.Y + (m_CurrentShakeSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds);

            m_ZoomVector.X = m_ZoomVector.X + (m_CurrentShakeZoomSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds);
            m_ZoomVector.Y = m_ZoomVector.Y + (m_CurrentShakeZoomSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds);

            m_Rotation = m_Rotation + (m_CurrentShakeRotateSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds);

            // Applies the new values.
            m_ImageRect.X = (int)(m_Position.X + m_ShakeVector.X);
            m_ImageRect.Y = (int)(m_Position.Y + m_ShakeVector.Y);

            // Zoom is added to the stored Size each update, so the drawn size swings with the same
            // reversals as the shake.
            m_ImageRect.Width = (int)(m_Size.X + m_ZoomVector.X);
            m_ImageRect.Height = (int)(m_Size.Y + m_ZoomVector.Y);

        }

        public void Update(GameTime inGameTime)
        {
            if (Shake == true)
            {
                UpdateShakeAndZoom(inGameTime);
            }
        }
    }
}
