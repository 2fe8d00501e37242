/*
 * Builds a grid-based tile block that takes all of its behaviour from Lay. Each constructor
 * forwards its arguments unchanged, so Lay stores the grid metrics, both sprite sheets, rotation
 * and physics simulator, then runs Init to build the block manager that Update and Draw drive.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using LevelLibrary;

namespace PlatformerEngine {
    /// <summary>
    /// Declares no members of its own, so Move, Resize, Rotate and ToggleSpriteEffects all act
    /// through Lay.
    /// </summary>
    public class Overlay : Lay {

        #region CONSTRUCTORS
        /// <summary>
        /// With a single texture index, m_IsMultiBlock stays false and every cell reads from that
        /// one sprite-sheet position.
        /// </summary>
        public Overlay(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
                    Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition,
                    Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inRotation, ref PhysicsSimulator inPhysicsSimultor) :
                    base(inGame, ref inCamera, inWPosition, inWRectangle, inGridLengths, inGridSize, inTexturePosition,
                    inSpriteTextureP1, inSpriteTextureP2, inRotation, ref inPhysicsSimultor) {
        }

        /// <summary>
        /// The two-dimensional index array makes Lay set m_IsMultiBlock, so each grid cell can use
        /// its own sprite-sheet position.
        /// </summary>
        public Overlay(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
                    Point inGridLengths, Vector2 inGridSize, Vector2[,] inTexturePosition,
                    Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inRotation, ref PhysicsSimulator inPhysicsSimultor) :
                    base(inGame, ref inCamera, inWPosition, inWRectangle, inGridLengths, inGridSize, inTexturePosition,
                    inSpriteTextureP1, inSpriteTextureP2, inRotation, ref inPhysicsSimultor) {
        }

        /// <summary>
        /// Animation indexes, timings and the repeat flag go to Lay's base, and Init calls
        /// AllowAnimation when m_IsAnimated is set.
        /// </summary>
        public Overlay(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
                    Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition,
                    Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inRotation,
                    Vector2[] inAnimatedTextureIndexes, int[] inAnimatedTimings, bool isRepeated, ref PhysicsSimulator inPhysicsSimultor) :
                    base(inGame, ref inCamera, inWPosition, inWRectangle, inGridLengths, inGridSize, inTexturePosition,
                    inSpriteTextureP1, inSpriteTextureP2, inRotation, inAnimatedTextureIndexes, inAnimatedTimings,
                    isRepeated, ref inPhysicsSimultor) {
        }

        /// <summary>
        /// Combines per-cell indexes with animation data, reaching Init's multi-block branch.
        /// </summary>
        public Overlay(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
                    Point inGridLengths, Vector2 inGridSize, Vector2[,] inTexturePosition,
                    Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inRotation,
                    Vector2[] inAnimatedTextureIndexes, int[] inAnimatedTimings, bool isRepeated, ref PhysicsSimulator inPhysicsSimultor) :
                    base(inGame, ref inCamera, inWPosition, inWRectangle, inGridLengths, inGridSize, inTexturePosition,
                    inSpriteTextureP1, inSpriteTextureP2, inRotation, inAnimatedTextureIndexes, inAnimatedTimings, isRepeated, ref inPhysicsSimultor) {
        }
        #endregion
    }
}
