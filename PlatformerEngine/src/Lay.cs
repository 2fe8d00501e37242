using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using LevelLibrary;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;

namespace PlatformerEngine {
    /// <summary>
    /// Layer class which houses a layer in the level made for the world
    /// </summary>
    public class Lay : ScreenObject {

        #region FIELDS

        protected Texture2D m_SpriteSheetTextureP1 = null;          // For the Primary texture of the Obstacle Blocks
        protected Texture2D m_SpriteSheetTextureP2 = null;          // For the Secondary texture of the Obstacle Blocks
        protected ObstacleBlockManager m_OBM = null;                // Holds the actual obstacle block object

        protected Point m_GridLengths;                      // Amount of pixels relative to each index i.e each grid is 40pixels X 40pixels
        protected Vector2 m_GridSize;                // Size of the Grid of the obstacle block

        protected DIRECTION m_CurrentDirection = DIRECTION.LEFT;          // Used to keep track of what direction obstacle is currently but is primarily used by
                                                                // movable platforms

        protected Vector2 m_SpriteSheetTextureIndex;                // Index of the first texture of the Obstacle Block set by user
        protected Vector2[,] m_SpriteSheetTextureIndexArray;        // Index if there are multiple blocks
        protected bool m_IsMultiBlock = false;  // these are blocks which change depending on the position of their neighbours

        protected LevelLibrary.ObstacleData m_ObstacleData;         // Obstacle Blocks are saved through serialization

        protected GameMode m_GameMode;                              // Tells whether game is in edit mode or play mode

        protected bool m_IsInActive = true;                 // Used to indicate whether it has been selected to be deleted

        protected String m_ObstacleName = null;                     // Name of the object mainly used for serialization purpose


        protected SpriteEffects m_SpriteEffects = SpriteEffects.None;   // Tells whether the texture needs to be flipped vertically or horizontally

        protected DRAWDEPTH m_CurrentDrawDepth;                 // Once the DepthLevel of the obstacle has been set in the grand scheme of things after that
                                                                // what this stores is just an idea of the DepthLevel by another class

        protected Body m_Body;                                                  // Body created for this world
        protected Geom m_Geom;                                                  // Geom created for this world
        protected PhysicsSimulator m_PhysicsSimulator;                          // PhysicsSimulator used for this world 

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Getter for the geomentry which primarily Farseer uses
        /// </summary>
        /// <returns></returns>
        public Geom GetGeom() {
            return m_Geom;
        }

        /// <summary>
        /// Getter for CurrentDrawdepth
        /// </summary>
        public DRAWDEPTH CurrentDrawDepth {
            get { return m_CurrentDrawDepth; }
        }

        /// <summary>
        /// Sets the depth level of this Obstacle Block.
        /// This setter implementation in a way makes it quite easy to specify a new depthlevel from 
        /// outside this class
        /// </summary>
        public float DepthLevel {
            get { return m_OBM.DepthLevel; }
            set {
                // Exact float compare: only 0.0 maps to BACK and only 1.0 to FRONT. Any other
                // value, such as 0.5 or 0.3, counts as MIDDLE but is still stored unchanged.
                if (value == 0.0f)
                    m_CurrentDrawDepth = DRAWDEPTH.BACK;
                else if (value == 1.0f)
                    m_CurrentDrawDepth = DRAWDEPTH.FRONT;
                else
                    m_CurrentDrawDepth = DRAWDEPTH.MIDDLE;

                // The saved data and the block manager get the same raw value, so a level reloads
                // at the exact depth set here.
                m_ObstacleData.DepthLevel = value;
                m_OBM.DepthLevel = value;
            }
        }

        /// <summary>
        /// Method used to switch between diff type of depth levels. Used only in the editor
        /// </summary>
        public void SwitchDepthLevel() {
            // Cycles BACK to MIDDLE, MIDDLE to FRONT, FRONT to BACK. This is the reverse of the
            // numeric order for the FRONT to BACK step only.
            if (m_CurrentDrawDepth == DRAWDEPTH.BACK) {
                m_CurrentDrawDepth = DRAWDEPTH.MIDDLE;
            } else if (m_CurrentDrawDepth == DRAWDEPTH.FRONT) {
                m_CurrentDrawDepth = DRAWDEPTH.BACK;
            } else {
                m_CurrentDrawDepth = DRAWDEPTH.FRONT;
            }

            // Each state maps to a fixed level (BACK 0.0, MIDDLE 0.5, FRONT 1.0). These are the
            // values the DepthLevel setter classifies back to the same states.
            if (m_CurrentDrawDepth == DRAWDEPTH.BACK) {
                m_OBM.DepthLevel = 0.0f;
            } else if (m_CurrentDrawDepth == DRAWDEPTH.FRONT) {
                m_OBM.DepthLevel = 1.0f;
            } else {
                m_OBM.DepthLevel = 0.5f;
            }

            // Copied from the manager after it is set, so the saved depth always matches what is
            // drawn.
            m_ObstacleData.DepthLevel = m_OBM.DepthLevel;
        }

        /// <summary>
        /// Setter for the Obstacle SpriteEffect
        /// </summary>
        /// <param name="inSpriteEffecets"></param>
        public void SetSpriteEffects(SpriteEffects inSpriteEffecets) {
            m_SpriteEffects = inSpriteEffecets;
            m_OBM.SetSpriteEffect(inSpriteEffecets);
        }

        /// <summary>
        /// Updates the Obstacle Sprite String to write to the file
        /// </summary>
        private void UpdateObstacleDataSpriteEffectString() {
            // Only the three single effects have a string. Any other value keeps the previously
            // stored string.
            if (m_SpriteEffects == SpriteEffects.FlipHorizontally)
                m_ObstacleData.SpriteEffectString = "Horizontal";
            else if (m_SpriteEffects == SpriteEffects.FlipVertically)
                m_ObstacleData.SpriteEffectString = "Vertical";
            else if (m_SpriteEffects == SpriteEffects.None)
                m_ObstacleData.SpriteEffectString = "None";
        }

        /// <summary>
        /// Public Method used in the editor to toggle the sprite effect for the texture
        /// </summary>
        public void ToggleSpriteEffects() {
            // Cycles Horizontal, then Vertical, then None, then Horizontal. A combined flag value
            // matches no branch and is left unchanged.
            if (m_SpriteEffects == SpriteEffects.FlipHorizontally) {
                m_SpriteEffects = SpriteEffects.FlipVertically;
                m_OBM.SetSpriteEffect(m_SpriteEffects);
            } else if (m_SpriteEffects == SpriteEffects.FlipVertically) {
                m_SpriteEffects = SpriteEffects.None;
                m_OBM.SetSpriteEffect(m_SpriteEffects);
            } else if (m_SpriteEffects == SpriteEffects.None) {
                m_SpriteEffects = SpriteEffects.FlipHorizontally;
                m_OBM.SetSpriteEffect(m_SpriteEffects);
            }
            // Runs after every toggle so the saved string follows the new effect. A combined flag
            // value leaves the string as it was.
            UpdateObstacleDataSpriteEffectString();
        }

        /// <summary>
        /// Setter for Primary Texture
        /// </summary>
        public Texture2D SpriteSheetTextureP1 {
            get { return m_SpriteSheetTextureP1; }
            set { m_SpriteSheetTextureP1 = value; }
        }

        /// <summary>
        /// Setter for Secondary Texture
        /// </summary>
        public Texture2D SpriteSheetTextureP2 {
            get { return m_SpriteSheetTextureP2; }
            set { m_SpriteSheetTextureP2 = value; }
        }

        /// <summary>
        /// Getter for the Obstacle Data
        /// </summary>
        public LevelLibrary.ObstacleData ObstacleData {
            get { return m_ObstacleData; }
            set { m_ObstacleData = value; }
        }

        /// <summary>
        /// Setter/getter of the Obstacle Name property
        /// </summary>
        public String ObstacleName {
            get { return m_ObstacleName; }
            set { m_ObstacleName = value; }
        }

        /// <summary>
        /// Getter/setter for whether the objects is active for rendering
        /// </summary>
        public bool IsActive {
            // Backed by m_IsInActive; Delete sets it to false.
            get { return m_IsInActive; }
            set { m_IsInActive = value; }
        }

        /// <summary>
        /// Getter/Setter for whether the object is selected
        /// </summary>
        public bool Selected {
            get { return m_OBM.Selected; }
            set { m_OBM.Selected = value; }
        }

        /// <summary>
        /// Setter for the game mode
        /// </summary>
        /// <param name="inGameMode">Current game mode</param>
        public void SetGameMode(ref GameMode inGameMode) {
            // The value is copied in; the ref parameter does not keep a link to the caller's
            // variable.
            m_GameMode = inGameMode;
        }


        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Contructor for the Obstacle
        /// </summary>
        /// <param name="inGame">Game</param>
        /// <param name="inCamera">Camera</param>
        /// <param name="inWPosition">World Position</param>
        /// <param name="inWRectangle">World Rectangle</param>
        /// <param name="inGridLengths">Length of a grid unit</param>
        /// <param name="inGridSize">Grid Size</param>
        /// <param name="inTexturePosition">Texture position of the first texture</param>
        /// <param name="inSpriteTexture">Texture of the Obstacle</param>
        public Lay(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
                    Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition,
                    Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inRotation,
                    ref PhysicsSimulator inPhysicsSimultor) : 
                    base(inGame, ref inCamera, inWPosition, inWRectangle) { 
            m_GridSize = inGridSize;
            m_SpriteSheetTextureP1 = inSpriteTextureP1;
            m_SpriteSheetTextureP2 = inSpriteTextureP2;
            m_GridLengths = inGridLengths;
            m_SpriteSheetTextureIndex = inTexturePosition;
            m_Rotation = inRotation;
            m_PhysicsSimulator = inPhysicsSimultor;
            // Init runs last because it reads every field assigned above.
            Init();
        }

        /// <summary>
        /// Contructor for the Obstacle
        /// </summary>
        /// <param name="inGame">Game</param>
        /// <param name="inCamera">Camera</param>
        /// <param name="inWPosition">World Position</param>
        /// <param name="inWRectangle">World Rectangle</param>
        /// <param name="inGridLengths">Length of a grid unit</param>
        /// <param name="inGridSize">Grid Size</param>
        /// <param name="SpriteSheetTextures">Texture array position of the multiple textures</param>
        /// <param name="inSpriteTexture">Texture of the Obstacle</param>
        public Lay(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
                    Point inGridLengths, Vector2 inGridSize, Vector2[,] inTexturePosition,
                    Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inRotation, ref PhysicsSimulator inPhysicsSimultor) :
                    base(inGame, ref inCamera, inWPosition, inWRectangle) {
            m_GridSize = inGridSize;
            m_SpriteSheetTextureP1 = inSpriteTextureP1;
            m_SpriteSheetTextureP2 = inSpriteTextureP2;
            m_GridLengths = inGridLengths;
            m_SpriteSheetTextureIndexArray = inTexturePosition;
            // Must be set before Init, which chooses the per-cell manager from it.
            m_IsMultiBlock = true;
            m_PhysicsSimulator = inPhysicsSimultor;
            m_Rotation = inRotation;
            Init();
        }

        /// <summary>
        /// Contructor for the Obstacle
        /// </summary>
        /// <param name="inGame">Game</param>
        /// <param name="inCamera">Camera</param>
        /// <param name="inWPosition">World Position</param>
        /// <param name="inWRectangle">World Rectangle</param>
        /// <param name="inGridLengths">Length of a grid unit</param>
        /// <param name="inGridSize">Grid Size</param>
        /// <param name="inTexturePosition">Texture position of the first texture</param>
        /// <param name="inSpriteTexture">Texture of the Obstacle</param>
        public Lay(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, 
                    Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, 
                    Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inRotation, 
                    Vector2 [] inAnimatedTextureIndexes, int [] inAnimatedTimings, bool isRepeated,
                    ref PhysicsSimulator inPhysicsSimultor) :
                    base(inGame, ref inCamera, inWPosition, inWRectangle, inAnimatedTextureIndexes, inAnimatedTimings, isRepeated) {
            m_GridSize = inGridSize;
            m_SpriteSheetTextureP1 = inSpriteTextureP1;
            m_SpriteSheetTextureP2 = inSpriteTextureP2;
            m_GridLengths = inGridLengths;
            m_SpriteSheetTextureIndex = inTexturePosition;
            m_Rotation = inRotation;
            m_PhysicsSimulator = inPhysicsSimultor;
            Init();
        }

        /// <summary>
        /// Contructor for the Obstacle
        /// </summary>
        /// <param name="inGame">Game</param>
        /// <param name="inCamera">Camera</param>
        /// <param name="inWPosition">World Position</param>
        /// <param name="inWRectangle">World Rectangle</param>
        /// <param name="inGridLengths">Length of a grid unit</param>
        /// <param name="inGridSize">Grid Size</param>
        /// <param name="SpriteSheetTextures">Texture array position of the multiple textures</param>
        /// <param name="inSpriteTexture">Texture of the Obstacle</param>
        public Lay(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle,
                    Point inGridLengths, Vector2 inGridSize, Vector2[,] inTexturePosition,
                    Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inRotation, 
                    Vector2[] inAnimatedTextureIndexes, int[] inAnimatedTimings, bool isRepeated, 
                    ref PhysicsSimulator inPhysicsSimultor) :
                    base(inGame, ref inCamera, inWPosition, inWRectangle, inAnimatedTextureIndexes, inAnimatedTimings, isRepeated) {
            m_GridSize = inGridSize;
            m_SpriteSheetTextureP1 = inSpriteTextureP1;
            m_SpriteSheetTextureP2 = inSpriteTextureP2;
            m_GridLengths = inGridLengths;
            m_SpriteSheetTextureIndexArray = inTexturePosition;
            // Must be set before Init, which chooses the per-cell manager from it.
            m_IsMultiBlock = true;
            m_Rotation = inRotation;
            m_PhysicsSimulator = inPhysicsSimultor;
            Init();
        }

        #endregion

        /// <summary>
        /// Virtual method to be inherited by children classes which do not need this functionality
        /// </summary>
        /// <param name="inRotation">Initial Rotation of the obstacle</param>
        public virtual void Rotate(float inRotation) {
            // Rotation is accumulated in degrees on the saved data, not on m_Rotation.
            m_ObstacleData.Rotation += inRotation;

            // Wraps the angle, e.g. 270 + 90 = 360 becomes 0 and 0 - 90 = -90 becomes 270. Only
            // steps of 90 stay on the four buckets below.
            if (m_ObstacleData.Rotation >= 360)
                m_ObstacleData.Rotation = 0;
            else if (m_ObstacleData.Rotation <= -90)
                m_ObstacleData.Rotation = 270;

            // Buckets by angle: 270 and up is DOWN, 180 up to 270 is RIGHT, 90 up to 180 is UP, 0
            // up to 90 is LEFT. An angle between -90 and 0 hits no bucket and keeps the previous
            // direction.
            if (m_ObstacleData.Rotation >= 270)
                m_CurrentDirection = DIRECTION.DOWN;
            else if (m_ObstacleData.Rotation >= 180)
                m_CurrentDirection = DIRECTION.RIGHT;
            else if (m_ObstacleData.Rotation >= 90)
                m_CurrentDirection = DIRECTION.UP;
            else if (m_ObstacleData.Rotation >= 0)
                m_CurrentDirection = DIRECTION.LEFT;

            // The manager always gets one of four right angles derived from the direction. It
            // never gets the raw accumulated value.
            switch (m_CurrentDirection) {
                case DIRECTION.UP:
                    m_OBM.SetRotate(90.0f);
                    break;
                case DIRECTION.DOWN:
                    m_OBM.SetRotate(270.0f);
                    break;
                case DIRECTION.LEFT:
                    m_OBM.SetRotate(0.0f);
                    break;
                case DIRECTION.RIGHT:
                    m_OBM.SetRotate(180.0f);
                    break;
            }
        }

        /// <summary>
        /// Virual method to be called when an object is to be deleted
        /// </summary>
        public virtual void Delete() {
            m_IsInActive = false;
        }

        /// <summary>
        /// Virtual method to be called when an object is being set for resizing
        /// </summary>
        /// <param name="inGridCount">Amount of how much the grid has to grow// Amount is always 1</param>
        /// <param name="inRectangle">Rectangle to resize</param>
        public virtual void Resize(Vector2 inGridCount, Rectangle inRectangle) {
            // GridCount is in grid cells. inGridCount is added cell for cell, truncated to int.
            Point pp = m_ObstacleData.GridCount;
            pp.X += (int)(inGridCount.X);
            pp.Y += (int)(inGridCount.Y);
            m_ObstacleData.GridCount = pp;

            // The saved rectangle is shifted and grown by the given pixel amounts; it is not
            // recomputed from GridCount.
            Rectangle inGridRect = m_ObstacleData.Rect;

            inGridRect.X += inRectangle.X;
            inGridRect.Y += inRectangle.Y;
            inGridRect.Width += inRectangle.Width;
            inGridRect.Height += inRectangle.Height;

            m_ObstacleData.Rect = inGridRect;
            
            m_WorldRectangle.Width = m_WorldRectangle.Width + inRectangle.Width;
            m_WorldRectangle.Height = m_WorldRectangle.Height + inRectangle.Height;

            // Re-centres the world rectangle on the unchanged position. Integer halving drops a
            // pixel on odd widths, e.g. width 41 gives X = pos - 20.
            m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;
            m_Origin.X = m_WorldRectangle.Width / 2;
            m_Origin.Y = m_WorldRectangle.Height / 2;

            // The manager must be resized before its origin is moved below.
            m_OBM.Resize(pp);

            // Half the growth in pixels. For example, adding one column with a 40px grid gives
            // (0.5, 0) * 40 = 20px. Shifting the centre by 20 keeps the opposite edge in place.
            Vector2 toOffSet = (inGridCount / 2) * m_GridSize;

            m_WorldPosition += toOffSet; 
            // Recomputed because the position moved after the first re-centring above.
            m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;

            
            m_RenderPosition = m_WorldPosition;

            m_Origin.X = m_WorldRectangle.Width / 2;
            m_Origin.Y = m_WorldRectangle.Height / 2;

            m_OBM.MoveOrigin(toOffSet);
            // A zero turn reapplies the current direction to the resized manager without changing
            // the saved angle.
            Rotate(0.0f);
            Refresh();
        }

        /// <summary>
        /// Virtual method to be called when a move is done on the block
        /// </summary>
        /// <param name="inHowMuchToMove">By How much the obstacle is required to be moved</param>
        public virtual void Move(Vector2 inHowMuchToMove) {
            // inHowMuchToMove is in grid cells. For example, (1, 0) with a 40px grid moves 40px
            // right.
            Vector2 offSetIndex = inHowMuchToMove * m_GridSize;

            m_WorldPosition += offSetIndex;
            m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;

            m_RenderPosition = m_WorldPosition;

            m_Origin.X = m_WorldRectangle.Width / 2;
            m_Origin.Y = m_WorldRectangle.Height / 2;

            // GridPosition stays in grid units, in step with the pixel move.
            m_ObstacleData.GridPosition += inHowMuchToMove;

            // Relative shift of the manager by the same pixel amount. MoveTo uses an absolute
            // position instead.
            m_OBM.MoveOrigin(offSetIndex);
            Refresh();
        }
        
        /// <summary>
        /// Moves the Obstacle Block to a new location using grid logic
        /// </summary>
        /// <param name="inNewPoint"></param>
        /// <param name="inOldPoint"></param>
        /// <param name="inPosition"></param>
        public virtual void MoveTo(Vector2 inNewPoint, Vector2 inPosition) {

            // inPosition is a world pixel position and inNewPoint is the matching grid position.
            // The caller keeps the two consistent.
            Vector2 sp = inPosition;

            m_WorldPosition = sp;
            m_WorldRectangle.X = (int)m_WorldPosition.X - m_WorldRectangle.Width / 2;
            m_WorldRectangle.Y = (int)m_WorldPosition.Y - m_WorldRectangle.Height / 2;

            m_RenderPosition = m_WorldPosition;

            m_Origin.X = m_WorldRectangle.Width / 2;
            m_Origin.Y = m_WorldRectangle.Height / 2;

            m_ObstacleData.GridPosition = inNewPoint;

            // Absolute placement, unlike the relative MoveOrigin used by Move.
            m_OBM.SetPosition(sp);
            Refresh();
        }

        /// <summary>
        /// Moves the Obstacle when the object is moved
        /// </summary>
        /// <param name="inHowMuchToMove">By how much the object needs to be moved</param>
        protected void MoveOBM(Vector2 inHowMuchToMove) {
            m_OBM.MoveOrigin(inHowMuchToMove);
        }

        /// <summary>
        /// Resents the position of the object
        /// </summary>
        /// <param name="inHowMuchToMove">Distance by which to shift</param>
        protected void ResetBackPosition(Vector2 inHowMuchToMove) {
            m_OBM.MoveOrigin(inHowMuchToMove);
        }

        /// <summary>
        /// Init method of the children of this class Obstacles.cs
        /// </summary>
        protected virtual void Init() {

            // Picks one of four manager shapes: single or per-cell texture indexes, each static or
            // animated. Constructors must set every field read here before calling Init.
            if (!m_IsMultiBlock) {
                if (!m_IsAnimated) {
                    m_OBM = new ObstacleBlockManager( ref m_SpriteSheetTextureP1, ref m_SpriteSheetTextureP2, 
                        m_GridSize, m_GridLengths, ref m_Camera, m_RenderPosition, m_SpriteSheetTextureIndex);
                } else { 
                    m_OBM = new ObstacleBlockManager(ref m_SpriteSheetTextureP1, ref m_SpriteSheetTextureP2,
                        m_GridSize, m_GridLengths, ref m_Camera, m_RenderPosition, m_SpriteSheetTextureIndex,
                        m_Sequence, m_SequenceTiming, m_IsRepeated);
                }
            } else {
                if (!m_IsAnimated) {
                    m_OBM = new ObstacleBlockManager(ref m_SpriteSheetTextureP1, ref m_SpriteSheetTextureP2,
                        m_GridSize, m_GridLengths, ref m_Camera, m_RenderPosition, m_SpriteSheetTextureIndexArray);
                } else {
                    m_OBM = new ObstacleBlockManager(ref m_SpriteSheetTextureP1, ref m_SpriteSheetTextureP2,
                        m_GridSize, m_GridLengths, ref m_Camera, m_RenderPosition, m_SpriteSheetTextureIndexArray,
                        m_Sequence, m_SequenceTiming, m_IsRepeated);
                }
            }

            // Animation is turned on for every animated layer whichever constructor shape was
            // used.
            if (m_IsAnimated) {
                m_OBM.AllowAnimation(m_Sequence, m_SequenceTiming, true);
            }

            // Visibility is computed only here. Moves and resizes do not recompute it in this
            // class.
            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);
        }

        /// <summary>
        /// Update method. Allows animation of texture
        /// </summary>
        /// <param name="gameTime"></param>
        public virtual void Update(GameTime gameTime) {
            // The base updates before the manager, so the manager sees this frame's base state.
            base.Update(gameTime);
            m_OBM.Update(gameTime);
        }

        /// <summary>
        /// Placeholder for updating the obstacle data
        /// </summary>
        public void UpdateObstacleData() { 
        }

        /// <summary>
        /// One of many functions to be implemented here for Farseer collision detection
        /// to use
        /// </summary>
        /// <param name="geom1">Geom 1</param>
        /// <param name="geom2">Geom2</param>
        /// <param name="contactList">Reference to the contactList created for this object</param>
        /// <returns></returns>
        public virtual bool OnCollision(Geom geom1, Geom geom2, ContactList contactList) {
            // Returning true lets Farseer keep and resolve the contact.
            return true;
        }

        /// <summary>
        /// Method used by obstacles which can be toggled ( switches and buttons basically ) to activate
        /// </summary>
        public virtual void Activate() { 
        
        }

        /// <summary>
        /// Method used by obstacles which can be toggled ( switches and buttons basically ) deactivate
        /// </summary>
        public virtual void Deactivate() { 
        
        }

        /// <summary>
        /// Method used when switches and buttons are so toggled we need them to save their states
        /// whether they are activted or deactivated
        /// </summary>
        public virtual void ActivatePermanent() { }

        /// <summary>
        /// Method used when switches and buttons are so toggled we need them to save their states
        /// whether they are activted or deactivated
        /// </summary>
        public virtual void DeactivatePermanent() { }

        /// <summary>
        /// Another method for farseer. not used here
        /// </summary>
        /// <param name="geom1"></param>
        /// <param name="geom2"></param>
        public virtual void OnSeperation(Geom geom1, Geom geom2) { 
        }

        /// <summary>
        /// Draw method which draws the Obstacle
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="inSpriteBatch"></param>
        public virtual void Draw(GameTime gameTime, SpriteBatch inSpriteBatch) {
            base.Draw(gameTime, inSpriteBatch);

            // Skipped when the camera reported the rectangle outside its view at creation.
            if (m_IsVisible)
                m_OBM.Draw(inSpriteBatch);
        }
    }
}
