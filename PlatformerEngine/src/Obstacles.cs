#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;

//Framework Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

//Xml IO Using Statements
using System.IO;
using System.Xml;
using System.Xml.Serialization;

//Game File Using Statements (And Libraries)
using EasyStorage;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using LevelLibrary;
#endregion

namespace PlatformerEngine
{
    /// <summary>
    /// A block-based obstacle backed by a static physics body.
    /// </summary>
    public class Obstacles : ScreenObject
    {
        #region Protected Member Variables
        protected Texture2D m_SpriteSheetTextureP1;
        protected Texture2D m_SpriteSheetTextureP2;

        /// <summary>
        /// Local Physics Simulator
        /// </summary>
        protected PhysicsSimulator m_PhysicsSimulator;

        protected Body m_Body;
        protected ObstacleBlockManager m_OBM;
        protected Geom m_Geom;
        protected Point m_GridLengths;
        protected Vector2 m_GridSize;
        protected Vector2 m_SpriteSheetTextureIndex;
        protected Vector2[,] m_SpriteSheetTextureIndexArray;
        protected Vector2 m_GeomOffset;
        protected bool m_IsMultiBlock;

        protected bool m_IsInActive = true;
        protected ObstacleData m_ObstacleData;

        protected GameMode m_GameMode;
        protected GamePlayMode m_GamePlayMode;

        protected String m_ObstacleName;

        /// <summary>
        /// The current sprite effect for this obstacle, set by calling SetSpriteEffects
        /// and ToggleSpriteEffects.
        /// </summary>
        protected SpriteEffects m_SpriteEffects;

        /// <summary>
        /// The depth level that this obstacle is drawn.  This determines when it is drawn
        /// in relation to other obstacles, the player, the background, etc.
        /// </summary>
        protected DRAWDEPTH m_CurrentDrawDepth;

        #endregion
        #region Public Properties

        /// <summary>
        /// Get the draw depth for this obstacle.  Get this to determine when this obstacle
        /// is drawn in relation to other objects.
        /// </summary>
        public DRAWDEPTH CurrentDrawDepth
        {
            get { return m_CurrentDrawDepth; }
        }

        /// <summary>
        /// Get or set the draw depth for this obstacle via a float representing a depth level.
        /// 
        /// DepthLevel = 0 means that this obstacle will be drawn in the background.
        /// DepthLevel = 1 means this obstacle will be drawn in the foreground.
        /// Any other value means that this obstacle will be drawn in the middle ground.
        /// </summary>
        public float DepthLevel
        {
            get
            {
                // The getter reads the saved data, which the setter and SwitchDepthLevel keep
                // current.
                return m_ObstacleData.DepthLevel;
            }
            set
            {
                // Exact float comparison: only 0 and 1 select BACK and FRONT. Any other value, for
                // example 0.5, selects MIDDLE. The raw value is still stored in the saved data.
                if (value == 0)
                {
                    m_CurrentDrawDepth = DRAWDEPTH.BACK;

                }
                else if (value == 1)
                {
                    m_CurrentDrawDepth = DRAWDEPTH.FRONT;
                }
                else
                {
                    m_CurrentDrawDepth = DRAWDEPTH.MIDDLE;
                }
                m_ObstacleData.DepthLevel = value;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Toggle this obstacle's draw depth between BACK, MIDDLE, and FRONT levels
        /// if it was in any of these levels.
        /// </summary>
        public void SwitchDepthLevel()
        {
            // Cycles BACK to MIDDLE, MIDDLE to FRONT, and FRONT to BACK.
            if (m_CurrentDrawDepth == DRAWDEPTH.BACK)
            {
                m_CurrentDrawDepth = DRAWDEPTH.MIDDLE;
            }
            else if (m_CurrentDrawDepth == DRAWDEPTH.FRONT)
            {
                m_CurrentDrawDepth = DRAWDEPTH.BACK;
            }
            else
            {
                m_CurrentDrawDepth = DRAWDEPTH.FRONT;
            }
            // Writes 0, 0.5 or 1, the values the DepthLevel setter maps back to the same draw
            // depth, so saved data reloads to this level.
            if (m_CurrentDrawDepth == DRAWDEPTH.BACK)
            {
                m_ObstacleData.DepthLevel = 0;
            }
            else if (m_CurrentDrawDepth == DRAWDEPTH.FRONT)
            {
                m_ObstacleData.DepthLevel = 1;
            }
            else
            {
                m_ObstacleData.DepthLevel = (float).5;
            }
        }

        /// <summary>
        /// Set this obstacle's sprite effects.
        /// </summary>
        /// <param name="inSpriteEffecets">SpriteEffects.None for no sprite effects.
        /// SpriteEffects.FlipHorizontally for flipping the sprite image horizontally.
        /// SpriteEffects.FlipVertically for flipping the sprite image vertically
        ///  </param>
        public void SetSpriteEffects(SpriteEffects inSpriteEffecets)
        {
            // This does not update the saved sprite effect string. Only ToggleSpriteEffects
            // refreshes it.
            m_SpriteEffects = inSpriteEffecets;
            m_OBM.SetSpriteEffect(inSpriteEffecets);
            
        }

        /// <summary>
        /// Updates the sprite effect string in this object's obstacle data.
        /// </summary>
        private void UpdateObstacleDataSpriteEffectString()
        {
            // Any other value, such as both flip flags combined, leaves the stored string
            // unchanged.
            if (m_SpriteEffects == SpriteEffects.FlipHorizontally)
            {
                m_ObstacleData.SpriteEffectString = "Horizontal";
            }
            else if (m_SpriteEffects == SpriteEffects.FlipVertically)
            {
                m_ObstacleData.SpriteEffectString = "Vertical";
            }
            else if (m_SpriteEffects == SpriteEffects.None)
            {
                m_ObstacleData.SpriteEffectString = "None";
            }
        }

        /// <summary>
        /// Toggle through this obstacles sprite effect options.  The sprite effects are
        /// perferomed in the same order as the enums are listed.  If this obstacle's sprite
        /// effects is set to the last option, then it will cycle back through to the beginning.
        /// </summary>
        public void ToggleSpriteEffects()
        {
            // Cycle order is FlipHorizontally, FlipVertically, None and back again. A combined
            // flip value matches no branch and is left as it is.
            if (m_SpriteEffects == SpriteEffects.FlipHorizontally)
            {
                m_SpriteEffects = SpriteEffects.FlipVertically;
                m_OBM.SetSpriteEffect(m_SpriteEffects);
            }
            else if (m_SpriteEffects == SpriteEffects.FlipVertically)
            {
                m_SpriteEffects = SpriteEffects.None;
                m_OBM.SetSpriteEffect(m_SpriteEffects);
            }
            else if (m_SpriteEffects == SpriteEffects.None)
            {
                m_SpriteEffects = SpriteEffects.FlipHorizontally;
                m_OBM.SetSpriteEffect(m_SpriteEffects);
            }
            // The sprite effect is saved after the cycle, so the level data matches what is drawn.
            UpdateObstacleDataSpriteEffectString();
        }
        #endregion

        #region Public Member Variables
        public GamePlayMode GamePlayMode
        {
            get { return m_GamePlayMode; }
            set { m_GamePlayMode = value; }
        }
        public ObstacleBlockManager OBM
        {
            get { return m_OBM; }
        }
        public Texture2D SpriteSheetTextureP1
        {
            get
            {
                return m_SpriteSheetTextureP1;
            }
            set
            {
                m_SpriteSheetTextureP1 = value;
            }
        }
        public Texture2D SpriteSheetTextureP2
        {
            get
            {
                return m_SpriteSheetTextureP2;
            }
            set
            {
                m_SpriteSheetTextureP2 = value;
            }
        }

        /// <summary>
        /// The ObstacleData.
        /// </summary>
        public ObstacleData ObstacleData
        {
            get { return m_ObstacleData; }
            set { m_ObstacleData = value; }
        }

        /// <summary>
        /// The name of this obstacle.
        /// </summary>
        public String ObstacleName
        {
            get { return m_ObstacleName; }
            set { m_ObstacleName = value; }
        }

        /// <summary>
        /// The obstacle's active state
        /// </summary>
        public bool IsActive
        {
            get { return m_IsInActive; }
            set { m_IsInActive = value; }
        }

        /// <summary>
        /// Gets or sets the Selected state of this Obstacle
        /// </summary>
        public bool Selected
        {
            get { return m_OBM.Selected; }
            set { m_OBM.Selected = value; }
        }

        /// <summary>
        /// Set this object's game mode explicitly
        /// </summary>
        public void SetGameMode(ref GameMode inGameMode)
        {
            m_GameMode = inGameMode;
        }
                
        #endregion
        #region Public Properties
        /// <summary>
        /// Checks if this Obstacle's selected animation is finished
        /// </summary>
        public bool IsAnimationFinished
        {
            get { return m_OBM.IsAnimationFinished; }
        }

        /// <summary>
        /// Sets and gets the Animation Index of this Obstacle
        /// </summary>
        public int AnimationIndex
        {
            get { return m_OBM.AnimationIndex; }
            set { m_OBM.AnimationIndex = value; }
        }

        public void AllowAnimation(Vector2[] inSequence, int[] inSequenceTiming, bool inIsRepeated)
        {
            m_OBM.AllowAnimation(inSequence, inSequenceTiming, inIsRepeated);
        }
        #endregion

        #region Constructors
        public Obstacles(Microsoft.Xna.Framework.Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle)
        {
            // Every field that Init reads must be assigned before Init is called at the end.
            m_GridSize = inGridSize;
            m_PhysicsSimulator = inPhysicsSimulator;
            // This turns on diagnostics on the shared simulator, which affects every object using
            // it.
            m_PhysicsSimulator.EnableDiagnostics = true;
            m_SpriteSheetTextureP1 = inSpriteTextureP1;
            m_SpriteSheetTextureP2 = inSpriteTextureP2;
            m_GridLengths = inGridLengths;
            m_SpriteSheetTextureIndex = inTexturePosition;
            // A zero offset keeps the collision box centred on the obstacle.
            m_GeomOffset = Vector2.Zero;
            Init();
        }

        //Constructor version for obstacle being placed above or below geometry.
        public Obstacles(Microsoft.Xna.Framework.Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Vector2 inOffsetVector, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle)
        {
            m_GridSize = inGridSize;
            m_PhysicsSimulator = inPhysicsSimulator;
            m_PhysicsSimulator.EnableDiagnostics = true;
            m_SpriteSheetTextureP1 = inSpriteTextureP1;
            m_SpriteSheetTextureP2 = inSpriteTextureP2;
            m_GridLengths = inGridLengths;
            m_SpriteSheetTextureIndex = inTexturePosition;
            m_GeomOffset = inOffsetVector;
            Init();
        }

        //Constructor version for MultiBlocks
        public Obstacles(Microsoft.Xna.Framework.Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths, Vector2 inGridSize, Vector2[,] inTexturePosition, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle)
        {
            m_GridSize = inGridSize;
            m_PhysicsSimulator = inPhysicsSimulator;
            m_PhysicsSimulator.EnableDiagnostics = true;
            m_SpriteSheetTextureP1 = inSpriteTextureP1;
            m_SpriteSheetTextureP2 = inSpriteTextureP2;
            m_GridLengths = inGridLengths;
            m_SpriteSheetTextureIndexArray = inTexturePosition;
            m_GeomOffset = Vector2.Zero;
            // This flag makes Init build the block manager from the per-block texture index array
            // instead of a single index.
            m_IsMultiBlock = true;
            Init();
        }

        //Constructor version for MultiBlocks being placed above or below geometry
        public Obstacles(Microsoft.Xna.Framework.Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator,
            Point inGridLengths, Vector2 inGridSize, Vector2[,] inTexturePosition, Vector2 inOffsetVector, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2)
            : base(inGame, ref inCamera, inWPosition, inWRectangle)
        {
            m_GridSize = inGridSize;
            m_PhysicsSimulator = inPhysicsSimulator;
            m_PhysicsSimulator.EnableDiagnostics = true;
            m_SpriteSheetTextureP1 = inSpriteTextureP1;
            m_SpriteSheetTextureP2 = inSpriteTextureP2;
            m_GridLengths = inGridLengths;
            m_SpriteSheetTextureIndexArray = inTexturePosition;
            m_GeomOffset = inOffsetVector;
            m_IsMultiBlock = true;
            Init();
        }
        #endregion

        #region Rotate, Resize, Move, MoveTo, and CameraScale
        public virtual void Rotate(float inRotation)
        {
            
        }

        public virtual void Delete()
        {
            // The body and geometry are disposed and removed from the simulator. The obstacle must
            // not be moved, resized or updated afterwards, because those calls use them.
            m_Body.Dispose();
            m_Geom.Dispose();
            // This clears the flag that the IsActive property returns.
            m_IsInActive = false;
            m_PhysicsSimulator.Remove(m_Body);
            m_PhysicsSimulator.Remove(m_Geom);
        }

        /// <summary>
        /// Scales this obstacle's blocks by a percentage for the camera view.
        /// </summary>
        /// <param name="inPercentageScale">The percentage to scale by.</param>
        /// <param name="inRectangle">Not used.</param>
        public virtual void CameraScale(float inPercentageScale, Rectangle inRectangle)
        {
            m_OBM.CameraScale(inPercentageScale);
        }

        /// <summary>
        /// This is meant to be a "map" editor version of Resize, which differs from the Camera
        /// version which uses percentages, because you'd want to have "Real World" numbers when 
        /// resizing objects in the game editor. (Since it's not just changing the camera view like 
        /// this version is doing)
        /// </summary>
        /// <param name="inGridCount"></param>
        /// <param name="inRectangle"></param>
        public virtual void Resize(Vector2 inGridCount, Rectangle inRectangle)
        {
            // Resize works in deltas, not absolute sizes. Both arguments are added to the current
            // grid count and rectangle, so passing zeros leaves the size unchanged. The grid delta
            // is truncated to int for the saved grid count.
            Point oldGridCount = m_ObstacleData.GridCount;
            oldGridCount.X += (int)inGridCount.X;
            oldGridCount.Y += (int)inGridCount.Y;
            m_ObstacleData.GridCount = oldGridCount;
            Rectangle oldRect = m_ObstacleData.Rect;
            oldRect.X += inRectangle.X;
            oldRect.Y += inRectangle.Y;
            oldRect.Width += inRectangle.Width;
            oldRect.Height += inRectangle.Height;
            m_ObstacleData.Rect = oldRect;
            m_WorldRectangle.Width += inRectangle.Width;
            m_WorldRectangle.Height += inRectangle.Height;
            // The rectangle stays centred on the world position. Integer halving drops the odd
            // pixel: a width of 33 gives an offset of 16.
            m_WorldRectangle.X = (int)m_WorldPosition.X - (m_WorldRectangle.Width / 2);
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - (m_WorldRectangle.Height / 2);
            m_Origin.X = m_WorldRectangle.Width / 2;
            m_Origin.Y = m_WorldRectangle.Height / 2;
            Vertices tempV = new Vertices();
            // The collision shape is a box centred on the body and shifted by minus m_GeomOffset.
            // With width 64, height 32 and offset (0,16), the corners are (-32,-32), (32,-32),
            // (32,0) and (-32,0).
            tempV.Add(new Vector2(-m_WorldRectangle.Width/2-m_GeomOffset.X, -m_WorldRectangle.Height/2-m_GeomOffset.Y));
            tempV.Add(new Vector2(m_WorldRectangle.Width/2-m_GeomOffset.X, -m_WorldRectangle.Height/2-m_GeomOffset.Y));
            tempV.Add(new Vector2(m_WorldRectangle.Width / 2 - m_GeomOffset.X, m_WorldRectangle.Height / 2 - m_GeomOffset.Y));
            tempV.Add(new Vector2(-m_WorldRectangle.Width / 2 - m_GeomOffset.X, m_WorldRectangle.Height / 2 - m_GeomOffset.Y));
            m_Geom.SetVertices(tempV);
            m_Body.Position = m_RenderPosition;
            m_OBM.Resize(oldGridCount);
            // The position moves by half the added grids so that the left and top edges stay put.
            // With a 32x32 grid and inGridCount (2,0), this is (1,0)*32 = (32,0). Adding 64 to the
            // width and then moving the centre 32 to the right keeps the left edge where it was.
            Vector2 halfGridsIncrased = (inGridCount / 2) * m_GridSize;
            m_WorldPosition += halfGridsIncrased;
            m_WorldRectangle.X = (int)m_WorldPosition.X - (m_WorldRectangle.Width / 2);
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - (m_WorldRectangle.Height / 2);
            m_RenderPosition = m_WorldPosition;
            m_Origin.X = m_WorldRectangle.Width / 2;
            m_Origin.Y = m_WorldRectangle.Height / 2;
            // The block manager's origin gets the same half-grid shift, so the drawn blocks stay
            // aligned with the new centre.
            m_OBM.MoveOrigin(halfGridsIncrased);
            Refresh();
        }
        /// <summary>
        /// Gets or Sets the geometry of this Obstacle
        /// </summary>
        public Geom Geom
        {
            get { return m_Geom; }
            set { m_Geom = value; }
        }

        public Body Body
        {
            get { return m_Body; }
            set { m_Body = value; }
        }

        public virtual void ChangeBoxSize(Vector2 inNewRectSize, Vector2 inOffset)
        {
            // Unlike Resize, this sets an absolute size and replaces the offset. It changes only
            // the collision box and rectangle; it leaves the saved data and the block manager's
            // grid alone.
            Rectangle x = new Rectangle();
            x.X = 0;
            x.Y = 0;
            x.Width = (int)inNewRectSize.X;
            x.Height = (int)inNewRectSize.Y;

            m_GeomOffset = inOffset;

            m_WorldRectangle.Width = x.Width;
            m_WorldRectangle.Height = x.Height;
            m_WorldRectangle.X = (int)m_WorldPosition.X - (m_WorldRectangle.Width/2);
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - (m_WorldRectangle.Height / 2);
            m_Origin.X = m_WorldRectangle.Width / 2;
            m_Origin.Y = m_WorldRectangle.Height / 2;
            
            Vertices tempV = new Vertices();
            tempV.Add(new Vector2(-m_WorldRectangle.Width / 2 - m_GeomOffset.X, -m_WorldRectangle.Height / 2 - m_GeomOffset.Y));
            tempV.Add(new Vector2(m_WorldRectangle.Width / 2 - m_GeomOffset.X, -m_WorldRectangle.Height / 2 - m_GeomOffset.Y));
            tempV.Add(new Vector2(m_WorldRectangle.Width / 2 - m_GeomOffset.X, m_WorldRectangle.Height / 2 - m_GeomOffset.Y));
            tempV.Add(new Vector2(-m_WorldRectangle.Width / 2 - m_GeomOffset.X, m_WorldRectangle.Height / 2 - m_GeomOffset.Y));
            m_Geom.SetVertices(tempV);
            Refresh();
        }

        /// <summary>
        /// Moves by whole grid cells but does not change the saved grid position, so the level data
        /// keeps the old placement. For example, (1,-2) on a 32x32 grid moves by (32,-64) pixels.
        /// </summary>
        public virtual void MoveTemp(Vector2 inHowMuchToMove)
        {
            Vector2 temp = inHowMuchToMove * m_GridSize;
            m_WorldPosition += temp;
            m_WorldRectangle.X = (int)m_WorldPosition.X - (m_WorldRectangle.Width / 2);
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - (m_WorldRectangle.Height / 2);
            m_RenderPosition = m_WorldPosition;
            m_Origin.X = m_WorldRectangle.Width / 2;
            m_Origin.Y = m_WorldRectangle.Height / 2;
            m_OBM.MoveOrigin(temp);
            Refresh();
        }

        /// <summary>
        /// This takes an absolute pixel position and leaves the saved grid position as it is.
        /// </summary>
        public virtual void SetPositionTemp(Vector2 inPosition)
        {
            m_WorldPosition = inPosition;
            m_WorldRectangle.X = (int)m_WorldPosition.X - (m_WorldRectangle.Width / 2);
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - (m_WorldRectangle.Height / 2);
            m_RenderPosition = m_WorldPosition;
            m_Origin.X = m_WorldRectangle.Width / 2;
            m_Origin.Y = m_WorldRectangle.Height / 2;
            m_OBM.SetPosition(inPosition);
            Refresh();
        }

        /// <summary>
        /// Moves by whole grid cells and adds the same cell count to the saved grid position,
        /// keeping the level data current.
        /// </summary>
        public virtual void Move(Vector2 inHowMuchToMove)
        {
            Vector2 temp = inHowMuchToMove * m_GridSize;
            m_WorldPosition += temp;
            m_WorldRectangle.X = (int)m_WorldPosition.X - (m_WorldRectangle.Width / 2);
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - (m_WorldRectangle.Height / 2);
            m_RenderPosition = m_WorldPosition;
            m_Origin.X = m_WorldRectangle.Width / 2;
            m_Origin.Y = m_WorldRectangle.Height / 2;
            m_ObstacleData.GridPosition += inHowMuchToMove;
            m_OBM.MoveOrigin(temp);
            Refresh();
        }

        /// <summary>
        /// inNewPoint is stored as the grid position and inPosition is the pixel centre. The caller
        /// must keep the two consistent, because nothing here derives one from the other.
        /// </summary>
        public virtual void MoveTo(Vector2 inNewPoint, Vector2 inPosition)
        {
            Vector2 temp = inPosition;
            m_WorldPosition = temp;
            m_WorldRectangle.X = (int)m_WorldPosition.X - (m_WorldRectangle.Width / 2);
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - (m_WorldRectangle.Height / 2);
            m_RenderPosition = m_WorldPosition;
            m_Origin.X = m_WorldRectangle.Width / 2;
            m_Origin.Y = m_WorldRectangle.Height / 2;
            m_ObstacleData.GridPosition = inNewPoint;
            m_OBM.SetPosition(temp);
            Refresh();
        }

        /// <summary>
        /// The grid cell of the piece in the whole level, taken from the world position: unlike
        /// the saved grid position, it counts the rows of the sections above this one.
        /// </summary>
        protected Vector2 LevelGridPosition
        {
            get { return (m_WorldPosition - new Vector2(m_GridLengths.X, m_GridLengths.Y) * m_GridSize / 2) / m_GridSize; }
        }

        protected void MoveOBM(Vector2 inHowMuchToMove)
        {
            m_OBM.MoveOrigin(inHowMuchToMove);
        }

        protected void ResetBackPosition(Vector2 inHowMuchToMove)
        {
            m_OBM.MoveOrigin(inHowMuchToMove);
        }
        #endregion

        /// <summary>
        /// Creates this obstacle's physics body and geometry and its block manager.
        /// </summary>

        protected virtual void Init()
        {
            // The body is created at the world rectangle's size, so that rectangle must already
            // hold the final size before Init runs.
            m_Body = BodyFactory.Instance.CreateRectangleBody(m_PhysicsSimulator, m_WorldRectangle.Width, m_WorldRectangle.Height, 1f);
            Vertices tempV = new Vertices();
            tempV.Add(new Vector2(-m_WorldRectangle.Width / 2 - m_GeomOffset.X, -m_WorldRectangle.Height / 2 - m_GeomOffset.Y));
            tempV.Add(new Vector2(m_WorldRectangle.Width / 2 - m_GeomOffset.X, -m_WorldRectangle.Height / 2 - m_GeomOffset.Y));
            tempV.Add(new Vector2(m_WorldRectangle.Width / 2 - m_GeomOffset.X, m_WorldRectangle.Height / 2 - m_GeomOffset.Y));
            tempV.Add(new Vector2(-m_WorldRectangle.Width / 2 - m_GeomOffset.X, m_WorldRectangle.Height / 2 - m_GeomOffset.Y));
            // The collision shape uses the same centred box shifted by m_GeomOffset that Resize
            // and ChangeBoxSize rebuild.
            m_Geom = new Geom(m_Body, tempV, 11);

            // Static, so the obstacle is never moved by collisions. Its position comes only from
            // m_RenderPosition.
            m_Body.IsStatic = true;
            m_Geom.RestitutionCoefficient = .2f;
            m_Geom.FrictionCoefficient = .2f;
            m_Body.Position = m_RenderPosition;
            m_Geom.SetVertices(tempV);
            // Only the geometry is added to the simulator here.
            m_PhysicsSimulator.Add(m_Geom);
            
            // The block manager is built from the render position, so it starts where the body
            // sits.
            if (!m_IsMultiBlock)
            {
                m_OBM = new ObstacleBlockManager(ref m_SpriteSheetTextureP1, ref m_SpriteSheetTextureP2, m_GridSize, m_GridLengths,
                    ref m_Camera, m_RenderPosition, m_SpriteSheetTextureIndex);
            }
            else
            {
                m_OBM = new ObstacleBlockManager(ref m_SpriteSheetTextureP1, ref m_SpriteSheetTextureP2, m_GridSize, m_GridLengths,
                    ref m_Camera, m_RenderPosition, m_SpriteSheetTextureIndexArray);
            }

            m_Geom.CollisionCategories = CollisionCategory.Cat1;
            // In Farseer, geometries sharing a non-zero collision group do not collide with each
            // other, so obstacles ignore one another.
            m_Geom.CollisionGroup = 1;
            m_Geom.OnCollision += new CollisionEventHandler(OnCollision);
            m_Geom.OnSeparation += new SeparationEventHandler(OnSeperation);
            // Visibility is computed once here from the camera view at creation.
            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle); 
        }

        //Rotation stuffs...
        public void RotateObstacle(float inRotation)
        {
            // Input is in degrees and is converted to radians, adding to the current rotation.
            m_Body.Rotation += MathHelper.ToRadians(inRotation);
        }

        public void SetRotateObstacle(float inRotation)
        {
            // Sets an absolute rotation, also given in degrees.
            m_Body.Rotation = MathHelper.ToRadians(inRotation);
        }

        public virtual void Update(GameTime gameTime, List<Geom> inGeoms)
        {
        }

        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override bool Update(GameTime gameTime)
        {
            base.Update(gameTime);

            m_OBM.Update(gameTime);

            // The body follows the render position every frame, so moves made through the position
            // fields reach the physics shape.
            m_Body.Position = m_RenderPosition;

            return false;
        }

        public void UpdateObstacleData()
        {
        }

        #region Collision Methods, presumably used in sub-classes and never directly

        /// <summary>
        /// General On Collision Instance for obstacles, its called if there is collision.
        /// Sub-classes override this for their own behaviour.
        /// </summary>
        /// <param name="geom1">The colliding geometry.</param>
        /// <param name="geom2">The other geometry.</param>
        /// <param name="contactList">The list of points.</param>
        /// <returns>True if there is collision with the geometry</returns>
        public virtual bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            // Returning true lets Farseer resolve the contact; returning false would let bodies
            // pass through.
            return true;
        }
        public virtual void Trigger()
        {
        }
        public virtual void Activate()
        {
        }
        public virtual void Deactivate()
        {
        }
        public virtual void ActivatePermanent()
        {
        }
        public virtual void DeactivatePermanent()
        {
        }


        /// <summary>
        /// Allows the current Obstacle base class to retain its geometry
        /// </summary>
        /// <returns>Returns the Geometry that was used when we created 
        /// the initial geometry of this Obstacle</returns>
        public Geom GetGeom()
        {
            return m_Geom;
        }
        public virtual void OnSeperation(Geom geom1, Geom geom2)
        { 
        }
        #endregion

        /// <summary>
        /// Allows the game component to draw itself
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public virtual void Draw(GameTime gameTime, SpriteBatch inSpriteBatch)
        {
            base.Draw(gameTime, inSpriteBatch);
            // The blocks are drawn only when the visibility flag is set.
            if (m_IsVisible)
            {
                m_OBM.Draw(inSpriteBatch);
            }
        }
    }
}
