using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameLibraries
{
    /// <summary>
    /// Cels of one row of a sprite sheet, 1-based: (1, 3, 8, 3) is the first eight cels of row 3.
    /// </summary>
    public struct CelRange
    {
        public int FirstCelX;
        public int FirstCelY;
        public int LastCelX;
        public int LastCelY;

        public CelRange(int firstCelX, int firstCelY, int lastCelX, int lastCelY)
        {
            FirstCelX = firstCelX;
            FirstCelY = firstCelY;
            LastCelX = lastCelX;
            LastCelY = lastCelY;
        }
    }

    /// <summary>
    /// Named animations cut from sprite sheets under one content folder. The callers choose each
    /// animation's frame with SetFrame; Draw draws that frame's cel. Frame 0 is the range's first
    /// cel, frame n the cel n places to its right. Keys never added are ignored.
    /// </summary>
    public class CelAnimationManager : GameComponent
    {
        private class CelAnimation
        {
            public Texture2D Texture;
            public CelRange Range;
            public int CelWidth;
            public int CelHeight;
            public int Frame;
        }

        private string m_ContentPath;
        private Dictionary<string, CelAnimation> m_Animations = new Dictionary<string, CelAnimation>();

        public CelAnimationManager(Game game, string contentPath)
            : base(game)
        {
            m_ContentPath = contentPath;
        }

        /// <summary>
        /// Adds (or replaces) an animation, loading contentPath\textureName. numberOfCels and
        /// framesPerSecond are not used: the frame shown is the one last set.
        /// </summary>
        public void AddAnimation(string animationKey, string textureName, CelRange celRange,
            int celWidth, int celHeight, int numberOfCels, int framesPerSecond)
        {
            CelAnimation animation = new CelAnimation();
            animation.Texture = Game.Content.Load<Texture2D>(m_ContentPath + "\\" + textureName);
            animation.Range = celRange;
            animation.CelWidth = celWidth;
            animation.CelHeight = celHeight;
            m_Animations[animationKey] = animation;
        }

        public void SetFrame(string animationKey, int frame)
        {
            CelAnimation animation;
            if (m_Animations.TryGetValue(animationKey, out animation))
            {
                animation.Frame = frame;
            }
        }

        /// <summary>True when the frame set is the range's last cel (or past it).</summary>
        public bool IsLastFrame(string animationKey)
        {
            CelAnimation animation;
            return m_Animations.TryGetValue(animationKey, out animation) &&
                animation.Frame >= animation.Range.LastCelX - animation.Range.FirstCelX;
        }

        /// <summary>Draws the animation's current cel into an open SpriteBatch.</summary>
        public void Draw(GameTime gameTime, string animationKey, SpriteBatch spriteBatch, Vector2 position,
            Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects)
        {
            CelAnimation animation;
            if (!m_Animations.TryGetValue(animationKey, out animation))
            {
                return;
            }
            Rectangle source = new Rectangle((animation.Range.FirstCelX - 1 + animation.Frame) * animation.CelWidth,
                (animation.Range.FirstCelY - 1) * animation.CelHeight, animation.CelWidth, animation.CelHeight);
            spriteBatch.Draw(animation.Texture, position, source, color, rotation, origin, scale, effects, 0f);
        }
    }
}
