/*
 * Lays out a rectangular grid of ObstacleBlock tiles centred on one position and drives them as a
 * unit, passing moves, rotation, flipping, selection, hiding, updates and draws to each block in
 * turn. Constructors fill the grid either with one sprite-sheet index for every block (BuildBlock)
 * or with a per-cell index array (BuildMultiBlock), and both place cells one grid size apart
 * around m_Position. An optional frame sequence with per-frame millisecond timings is advanced by
 * HandleChangeOfAnimation, which is called from Update and from Draw(SpriteBatch, GameTime). When
 * it reports a frame change, the active mode writes the new frame into each block's texture,
 * sometimes offset per block. Every loop walks columns (i) outer and rows (j) inner, bounded by
 * m_TotalMaxGridsInPoints, so those counts must match the allocated array.
 */
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PlatformerEngine
{   
    /// <summary>
    /// Holds the only reference to the block array; blocks are replaced only by BuildBlock,
    /// BuildMultiBlock or Resize, and every other operation forwards to the existing blocks through
    /// the nested column-then-row loop.
    /// </summary>
    public class ObstacleBlockManager
    {
        //Temp vector file
        Vector2 m_TempVector = Vector2.Zero;

        //Texture
        private Texture2D m_SpriteSheetTextureP1;
        /// <summary>
        /// Second sprite sheet, stored and handed by reference to each block alongside the first;
        /// this class never draws from either texture itself.
        /// </summary>
        private Texture2D m_SpriteSheetTextureP2;
        /// <summary>
        /// Sprite-sheet index given to every block when BuildBlock fills the grid; SetNewTexture
        /// does not update it, so a later Resize rebuilds with this stored value.
        /// </summary>
        private Vector2 m_SpriteGridIndex;

        //Size of grid
        private Vector2 m_GridSize;

        //Grid to work as in a max for this particlar manager.
        private Point m_TotalMaxGridsInPoints;
        /// <summary>
        /// Float copy of the grid counts; the Point-based constructors derive it from the counts,
        /// while the Vector2-based ones derive the counts from it by truncation, e.g. (2.7, 3.0)
        /// becomes (2, 3). Resize changes only the Point form.
        /// </summary>
        private Vector2 m_TotalMaxGridsInVector;

        //Multi Tiled Texture
        Vector2[,] m_SpriteGridIndexArray;

        //Position of the manager
        private Vector2 m_Position;
        private Vector2 m_OriginalPosition;

        //Camera
        private Camera m_Camera;

        //Total Max Size
        private Vector2 m_Size;

        /// <summary>
        /// Cleared in each constructor when the matching grid count is even.
        /// </summary>
        private bool m_IsXOdd;
        private bool m_IsYOdd;

        /// <summary>
        /// While true, Update and both Draw overloads do nothing, so no animation time accumulates
        /// for a hidden grid.
        /// </summary>
        private bool m_Hide;

        //Is it selected (in editor)
        private bool m_Selected;

        //Animation
        private bool m_IsAnimated;
        /// <summary>
        /// Set true by BuildBlock, BuildMultiBlock, StopAnimation and by the last step of a
        /// non-repeating sequence; only AllowAnimation clears it, and while it is true
        /// HandleChangeOfAnimation never advances.
        /// </summary>
        private bool m_IsAnimationFinished;
        private bool m_IsRepeated;
        /// <summary>
        /// Indexes both m_Sequence and m_SequenceTiming; HandleChangeOfAnimation keeps it at or
        /// below the last timing index unless AnimationIndex is set beyond that.
        /// </summary>
        private int m_CurrentIndexForAnimation;
        /// <summary>
        /// Milliseconds spent on the current frame, reset to 0 on every frame change, which drops
        /// any time that overshot the frame's duration.
        /// </summary>
        private double m_CurrentTime;
        /// <summary>
        /// Sprite-sheet positions, one per frame; it needs at least as many entries as
        /// m_SequenceTiming because the index is bounded by the timing array's length.
        /// </summary>
        private Vector2[] m_Sequence;
        /// <summary>
        /// Mode flags are checked in order by Update: two-grid, animal, crushing background, then
        /// four-grid; the first one set wins and the rest are ignored. Draw(SpriteBatch, GameTime)
        /// checks only the two-grid and four-grid flags.
        /// </summary>
        private bool m_IsMultiFrameAnimationForTwoGridSize;
        private bool m_IsSpecialAnimationForAnimal;
        private bool m_IsMultiFrameAnimationForFourGridSize;
        private bool m_IsSpecialAnimationForBG;
        /// <summary>
        /// Per-frame durations in milliseconds; its length decides which frame counts as last, and
        /// it must be non-empty while the animation runs because the first check reads entry 0.
        /// </summary>
        private int[] m_SequenceTiming;

        //Blocks in a grid format
        private ObstacleBlock[,] m_BlocksArray;
        /// <summary>
        /// Reads the depth of block [0,0] only, relying on the setter giving every block the same
        /// value; it throws when either grid count is zero, since no [0,0] element exists.
        /// </summary>
        public float DepthLevel
        {
            get
            {
                return m_BlocksArray[0, 0].DepthLevel;
            }
            set
            {
                for (int i = 0; i < m_TotalMaxGridsInPoints.X; i++)
                {
                    for (int j = 0; j < m_TotalMaxGridsInPoints.Y; j++)
                    {
                        m_BlocksArray[i, j].DepthLevel = value;
                    }
                }
            }
        }
        /// <summary>
        /// Selects the two-block frame pattern used by Update and Draw; it only changes how a new
        /// frame is spread over the blocks, not when frames advance.
        /// </summary>
        public bool IsMultiFrameAnimationForByTwoGridSize
        {
            get { return m_IsMultiFrameAnimationForTwoGridSize; }
            set { m_IsMultiFrameAnimationForTwoGridSize = value; }
        }
        /// <summary>
        /// Selects the animal pattern, in which odd-numbered blocks get the frame shifted by (20,
        /// 0); only Update checks it.
        /// </summary>
        public bool IsSpecialAnimationForAnimal
        {
            get { return m_IsSpecialAnimationForAnimal; }
            set { m_IsSpecialAnimationForAnimal = value; }
        }
        /// <summary>
        /// Selects the six-cell crushing-background pattern, which only Update checks.
        /// </summary>
        public bool IsSpecialAnimationForCrushingBG
        {
            get { return m_IsSpecialAnimationForBG; }
            set { m_IsSpecialAnimationForBG = value; }
        }
        /// <summary>
        /// Selects the four-cell pattern, which both Update and Draw(SpriteBatch, GameTime) check.
        /// </summary>
        public bool IsMultiFrameAnimationForByFourGridSize
        {
            get { return m_IsMultiFrameAnimationForFourGridSize; }
            set { m_IsMultiFrameAnimationForFourGridSize = value; }
        }
        /// <summary>
        /// True once a non-repeating sequence passes its last frame, and also right after the grid
        /// is built or StopAnimation runs.
        /// </summary>
        public bool IsAnimationFinished
        {
            get { return m_IsAnimationFinished; }
        }
        /// <summary>
        /// Writing this jumps the sequence position without resetting m_CurrentTime or changing any
        /// texture; blocks pick up the frame only at the next frame change. A value outside 0 to
        /// m_SequenceTiming.Length - 1 makes the next running HandleChangeOfAnimation throw.
        /// </summary>
        public int AnimationIndex
        {
            get 
            {
                return m_CurrentIndexForAnimation;
            }
            set 
            {
                m_CurrentIndexForAnimation = value;
            }
        }
        public bool Selected
        {
            get
            {
                return m_Selected;
            }
            set
            {
                // Pushes the flag to every block before storing it, so blocks and manager agree;
                // on a grid with a zero count it only stores the flag.
                SetSelected(value);
                m_Selected = value;
            }
        }
        public Point MaxGridsInPoints
        {
            get
            {
                return m_TotalMaxGridsInPoints;
            }
        }
        public Vector2 MaxGridsInVector
        {
            get
            {
                return m_TotalMaxGridsInVector;
            }
        }
        public Vector2 Size
        {
            get { return m_Size; }
        }

        /// <summary>
        /// Setting this moves only the stored centre; blocks stay where they are until SetPosition,
        /// BuildBlock or Resize uses the new value.
        /// </summary>
        public Vector2 Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        //Starts an animation from its first frame
        public void AllowAnimation(Vector2[] inSequence, int[] inSequenceTiming, bool inIsRepeated)
        {
            // Replaces the sequence and restarts at frame 0 with no elapsed time; clearing
            // m_IsAnimationFinished is what lets HandleChangeOfAnimation run again, including
            // right after the grid was built. No texture is written here: blocks keep their
            // current look until timing[0] has elapsed, when frame 1 is applied.
            m_Sequence = inSequence;
            m_SequenceTiming = inSequenceTiming;
            m_IsAnimated = true;
            m_IsRepeated = inIsRepeated;
            m_CurrentIndexForAnimation = 0;
            m_CurrentTime = 0;
            m_IsAnimationFinished = false;
        }

        //Stops the animation and resets it
        public void StopAnimation()
        {
            // Rewinds to frame 0 but leaves the blocks showing whatever frame they last received;
            // the finished and not-animated flags keep HandleChangeOfAnimation idle until
            // AllowAnimation.
            m_CurrentIndexForAnimation = 0;
            m_CurrentTime = 0;
            m_IsAnimationFinished = true;
            m_IsAnimated = false;
        }

        public void CameraScale(float inPercantageScale)
        {
        }

        //Constructor
        public ObstacleBlockManager(ref Texture2D inSpriteSheetTextureP1, ref Texture2D inSpriteSheetTextureP2, Vector2 inGridSize, Point inTotalMaxGrids, ref Camera inCamera, Vector2 inPosition, Vector2 inTexturePosition)
        {
            m_IsXOdd = true;
            m_IsYOdd = true;

            // Grid counts as given; a negative count makes the array allocation below throw an
            // OverflowException, while zero gives an empty grid that every loop skips.
            m_TotalMaxGridsInPoints = inTotalMaxGrids;
            m_SpriteGridIndex = inTexturePosition;

            //Assign vector size
            m_TotalMaxGridsInVector = new Vector2((float)m_TotalMaxGridsInPoints.X, (float)m_TotalMaxGridsInPoints.Y);

            //Manager's grid size
            m_GridSize = inGridSize;

            // Texture
            m_SpriteSheetTextureP1 = inSpriteSheetTextureP1;
            m_SpriteSheetTextureP2 = inSpriteSheetTextureP2;

            // Allocated before BuildBlock so each cell can be filled; its dimensions must stay
            // equal to m_TotalMaxGridsInPoints for every loop in the class.
            m_BlocksArray = new ObstacleBlock[m_TotalMaxGridsInPoints.X, m_TotalMaxGridsInPoints.Y];
            m_Camera = inCamera;
            m_Position = inPosition;


            if (m_TotalMaxGridsInPoints.X % 2 == 0) m_IsXOdd = false;
            if (m_TotalMaxGridsInPoints.Y % 2 == 0) m_IsYOdd = false;

            // Position, grid size and sprite index are all set by this point, as BuildBlock reads
            // them to place and texture each block.
            BuildBlock();
        }
        /// <summary>
        /// Same as the single-index constructor except that each cell takes its own sprite index
        /// from inTexturePosition[i, j], which must be at least as large as inTotalMaxGrids in both
        /// dimensions.
        /// </summary>
        public ObstacleBlockManager(ref Texture2D inSpriteSheetTextureP1, ref Texture2D inSpriteSheetTextureP2, Vector2 inGridSize, Point inTotalMaxGrids, ref Camera inCamera, Vector2 inPosition, Vector2[,] inTexturePosition)
        {
            m_IsXOdd = true;
            m_IsYOdd = true;

            m_TotalMaxGridsInPoints = inTotalMaxGrids;
            m_SpriteGridIndexArray = inTexturePosition;

            //Assign vector size
            m_TotalMaxGridsInVector = new Vector2((float)m_TotalMaxGridsInPoints.X, (float)m_TotalMaxGridsInPoints.Y);

            //Manager's grid size
            m_GridSize = inGridSize;

            // Texture
            m_SpriteSheetTextureP1 = inSpriteSheetTextureP1;
            m_SpriteSheetTextureP2 = inSpriteSheetTextureP2;

            m_BlocksArray = new ObstacleBlock[m_TotalMaxGridsInPoints.X, m_TotalMaxGridsInPoints.Y];
            m_Camera = inCamera;
            m_Position = inPosition;


            if (m_TotalMaxGridsInPoints.X % 2 == 0) m_IsXOdd = false;
            if (m_TotalMaxGridsInPoints.Y % 2 == 0) m_IsYOdd = false;

            BuildMultiBlock();
        }
        /// <summary>
        /// Takes the sprite index before the grid size and the counts as a Vector2 truncated to
        /// whole cells; a count of (3.9, 1) builds a 3 by 1 grid.
        /// </summary>
        public ObstacleBlockManager(ref Texture2D inSpriteSheetTextureP1, ref Texture2D inSpriteSheetTextureP2, Vector2 inSpriteGridIndex, Vector2 inGridSize, Vector2 inTotalMaxGrids, ref Camera inCamera, Vector2 inPosition)
        {
            m_TotalMaxGridsInVector = inTotalMaxGrids;
            m_TotalMaxGridsInPoints = new Point((int)m_TotalMaxGridsInVector.X, (int)m_TotalMaxGridsInVector.Y);
            m_SpriteGridIndex = inSpriteGridIndex;

            m_GridSize = inGridSize;

            // Texture
            m_SpriteSheetTextureP1 = inSpriteSheetTextureP1;
            m_SpriteSheetTextureP2 = inSpriteSheetTextureP2;

            m_BlocksArray = new ObstacleBlock[m_TotalMaxGridsInPoints.X, m_TotalMaxGridsInPoints.Y];
            m_Camera = inCamera;

            if (m_TotalMaxGridsInPoints.X % 2 == 0) m_IsXOdd = false;
            if (m_TotalMaxGridsInPoints.Y % 2 == 0) m_IsYOdd = false;

            m_Position = inPosition;

            BuildBlock();
        }

        //Constructor Animation.
        public ObstacleBlockManager(ref Texture2D inSpriteSheetTextureP1, ref Texture2D inSpriteSheetTextureP2, Vector2 inGridSize, Point inTotalMaxGrids, ref Camera inCamera, Vector2 inPosition, Vector2 inTexturePosition, Vector2[] inSequence, int[] inSequenceTiming, bool inIsRepeated)
        {
            m_IsXOdd = true;
            m_IsYOdd = true;

            m_TotalMaxGridsInPoints = inTotalMaxGrids;
            m_SpriteGridIndex = inTexturePosition;

            //Assign vector size
            m_TotalMaxGridsInVector = new Vector2((float)m_TotalMaxGridsInPoints.X, (float)m_TotalMaxGridsInPoints.Y);

            //Manager's grid size
            m_GridSize = inGridSize;

            // Texture
            m_SpriteSheetTextureP1 = inSpriteSheetTextureP1;
            m_SpriteSheetTextureP2 = inSpriteSheetTextureP2;

            m_BlocksArray = new ObstacleBlock[m_TotalMaxGridsInPoints.X, m_TotalMaxGridsInPoints.Y];
            m_Camera = inCamera;
            m_Position = inPosition;


            if (m_TotalMaxGridsInPoints.X % 2 == 0) m_IsXOdd = false;
            if (m_TotalMaxGridsInPoints.Y % 2 == 0) m_IsYOdd = false;

            BuildBlock();

            // Stored after the build, which has already marked the animation finished; nothing
            // here clears that, so frames do not advance until AllowAnimation supplies a sequence
            // and restarts it.
            this.m_Sequence = inSequence;
            this.m_SequenceTiming = inSequenceTiming;
            m_IsAnimated = true;
            this.m_IsRepeated = inIsRepeated;
            
        }
        /// <summary>
        /// Per-cell-index form of the animation constructor; the mode flags stay false, so on a
        /// frame change Update's default branch writes the same frame to every block, replacing the
        /// per-cell indices.
        /// </summary>
        public ObstacleBlockManager(ref Texture2D inSpriteSheetTextureP1, ref Texture2D inSpriteSheetTextureP2, Vector2 inGridSize, Point inTotalMaxGrids, ref Camera inCamera, Vector2 inPosition, Vector2[,] inTexturePosition, Vector2[] inSequence, int[] inSequenceTiming, bool inIsRepeated)
        {
            m_IsXOdd = true;
            m_IsYOdd = true;

            m_TotalMaxGridsInPoints = inTotalMaxGrids;
            m_SpriteGridIndexArray = inTexturePosition;

            //Assign vector size
            m_TotalMaxGridsInVector = new Vector2((float)m_TotalMaxGridsInPoints.X, (float)m_TotalMaxGridsInPoints.Y);

            //Manager's grid size
            m_GridSize = inGridSize;

            // Texture
            m_SpriteSheetTextureP1 = inSpriteSheetTextureP1;
            m_SpriteSheetTextureP2 = inSpriteSheetTextureP2;

            m_BlocksArray = new ObstacleBlock[m_TotalMaxGridsInPoints.X, m_TotalMaxGridsInPoints.Y];
            m_Camera = inCamera;
            m_Position = inPosition;


            if (m_TotalMaxGridsInPoints.X % 2 == 0) m_IsXOdd = false;
            if (m_TotalMaxGridsInPoints.Y % 2 == 0) m_IsYOdd = false;

            BuildMultiBlock();

            this.m_Sequence = inSequence;
            this.m_SequenceTiming = inSequenceTiming;
            m_IsAnimated = true;
            this.m_IsRepeated = inIsRepeated;            
        }
        /// <summary>
        /// Vector2-count form of the animation constructor, again with the sprite index given
        /// before the grid size.
        /// </summary>
        public ObstacleBlockManager(ref Texture2D inSpriteSheetTextureP1, ref Texture2D inSpriteSheetTextureP2, Vector2 inSpriteGridIndex, Vector2 inGridSize, Vector2 inTotalMaxGrids, ref Camera inCamera, Vector2 inPosition, Vector2[] inSequence, int[] inSequenceTiming, bool inIsRepeated)
        {
            m_TotalMaxGridsInVector = inTotalMaxGrids;
            m_TotalMaxGridsInPoints = new Point((int)m_TotalMaxGridsInVector.X, (int)m_TotalMaxGridsInVector.Y);
            m_SpriteGridIndex = inSpriteGridIndex;

            m_GridSize = inGridSize;

            // Texture
            m_SpriteSheetTextureP1 = inSpriteSheetTextureP1;
            m_SpriteSheetTextureP2 = inSpriteSheetTextureP2;

            m_BlocksArray = new ObstacleBlock[m_TotalMaxGridsInPoints.X, m_TotalMaxGridsInPoints.Y];
            m_Camera = inCamera;

            if (m_TotalMaxGridsInPoints.X % 2 == 0) m_IsXOdd = false;
            if (m_TotalMaxGridsInPoints.Y % 2 == 0) m_IsYOdd = false;

            m_Position = inPosition;

            BuildBlock();

            this.m_Sequence = inSequence;
            this.m_SequenceTiming = inSequenceTiming;
            m_IsAnimated = true;
            this.m_IsRepeated = inIsRepeated;

        }
        /// <summary>
        /// Places blocks exactly as BuildBlock does but reads each block's sprite index from
        /// m_SpriteGridIndexArray[i, j], so that array must be set and cover the current counts.
        /// </summary>
        public void BuildMultiBlock()
        {
            Vector2 builder = m_Position;

            Vector2 originalBuilder = Vector2.Zero;

            // Building marks any animation finished, so a rebuild also halts frame changes until
            // AllowAnimation.
            m_IsAnimationFinished = true;

            // First cell centre is the grid centre minus half the span from first to last cell,
            // computed in float. With 3 columns of width 32 around X = 100, start = 100 - (2 * 32)
            // / 2 = 68, giving cells at 68, 100 and 132; with 2 columns start is 84, giving 84 and
            // 116, centred between the two.
            originalBuilder.X = m_Position.X - ((m_TotalMaxGridsInPoints.X - 1) * m_GridSize.X) / 2;
            originalBuilder.Y = m_Position.Y - ((m_TotalMaxGridsInPoints.Y - 1) * m_GridSize.Y) / 2;

            for (int i = 0; i < m_TotalMaxGridsInPoints.X; i++)
            {

                builder.X = originalBuilder.X + m_GridSize.X * i;
                for (int j = 0; j < m_TotalMaxGridsInPoints.Y; j++)
                {

                    builder.Y = originalBuilder.Y + m_GridSize.Y * j;
                    // Each block gets the manager's grid size, both sheets and the camera plus its
                    // own computed position; "TestFloor" is passed to every block alike.
                    m_BlocksArray[i, j] = new ObstacleBlock(ref m_SpriteSheetTextureP1, ref m_SpriteSheetTextureP2, m_SpriteGridIndexArray[i, j], m_GridSize, "TestFloor", ref m_Camera, builder);
                }
            }
        }
        /// <summary>
        /// Hands the amount to each block's own Rotate; this method leaves m_Position and the grid
        /// layout untouched.
        /// </summary>
        public void Rotate(float inFloat)
        {
            for (int i = 0; i < m_TotalMaxGridsInPoints.X; i++)
            {

                for (int j = 0; j < m_TotalMaxGridsInPoints.Y; j++)
                {

                    m_BlocksArray[i, j].Rotate(inFloat);
                }
            }
        }
        /// <summary>
        /// Passes the same value to each block's SetRotate, while Rotate goes through each block's
        /// Rotate instead.
        /// </summary>
        public void SetRotate(float inFloat)
        {
            for (int i = 0; i < m_TotalMaxGridsInPoints.X; i++)
            {

                for (int j = 0; j < m_TotalMaxGridsInPoints.Y; j++)
                {

                    m_BlocksArray[i, j].SetRotate(inFloat);
                }
            }
        }
        /// <summary>
        /// Assigns one SpriteEffects value to every block, so a flip applies to each tile
        /// separately while the tiles keep their grid positions.
        /// </summary>
        public void SetSpriteEffect(SpriteEffects inSpriteEffects)
        {
            for (int i = 0; i < m_TotalMaxGridsInPoints.X; i++)
            {

                for (int j = 0; j < m_TotalMaxGridsInPoints.Y; j++)
                {

                    m_BlocksArray[i, j].SpriteEffect = inSpriteEffects;
                }
            }
        }
        /// <summary>
        /// Gives every block the same sprite index, replacing any per-cell indices from
        /// BuildMultiBlock; m_SpriteGridIndex is not updated, and a running animation overwrites
        /// this at its next frame change.
        /// </summary>
        public void SetNewTexture(Vector2 inTexturePosition)
        {
            for (int i = 0; i < m_TotalMaxGridsInPoints.X; i++)
            {

                for (int j = 0; j < m_TotalMaxGridsInPoints.Y; j++)
                {

                    m_BlocksArray[i, j].ChangeTexture(inTexturePosition);
                }
            }
        }
        /// <summary>
        /// Public, so calling it directly changes the blocks without updating m_Selected; the
        /// Selected setter calls it and then stores the flag.
        /// </summary>
        public void SetSelected(bool inBool)
        {
            for (int i = 0; i < m_TotalMaxGridsInPoints.X; i++)
            {

                for (int j = 0; j < m_TotalMaxGridsInPoints.Y; j++)
                {

                    m_BlocksArray[i, j].Selected = inBool;
                }
            }
        }
        /// <summary>
        /// Replaces the whole array and rebuilds every block around m_Position with
        /// m_SpriteGridIndex; nothing from the old blocks, such as rotation, depth, selection or
        /// per-cell textures, is copied to the new ones.
        /// </summary>
        public void Resize(Point newTotalMax)
        {
            m_TotalMaxGridsInPoints = newTotalMax;

            m_BlocksArray = new ObstacleBlock[m_TotalMaxGridsInPoints.X, m_TotalMaxGridsInPoints.Y];

            BuildBlock();
        }
        /// <summary>
        /// Creates a fresh block for every cell, all with m_SpriteGridIndex, placed around
        /// m_Position with the same centring formula as BuildMultiBlock and SetPosition; existing
        /// blocks are replaced, not moved.
        /// </summary>
        public void BuildBlock()
        {
            Vector2 builder = m_Position;

            Vector2 originalBuilder = Vector2.Zero;

            m_IsAnimationFinished = true;

            // With a single column or row the span term is (1 - 1) * size = 0, so that cell sits
            // exactly on the centre.
            originalBuilder.X = m_Position.X - ((m_TotalMaxGridsInPoints.X - 1) * m_GridSize.X) / 2;
            originalBuilder.Y = m_Position.Y - ((m_TotalMaxGridsInPoints.Y - 1) * m_GridSize.Y) / 2;

            for (int i = 0; i < m_TotalMaxGridsInPoints.X; i++)
            {

                builder.X = originalBuilder.X + m_GridSize.X * i;
                for (int j = 0; j < m_TotalMaxGridsInPoints.Y; j++)
                {

                    builder.Y = originalBuilder.Y + m_GridSize.Y * j;
                        m_BlocksArray[i, j] = new ObstacleBlock(ref m_SpriteSheetTextureP1, ref m_SpriteSheetTextureP2, m_SpriteGridIndex, m_GridSize, "TestFloor", ref m_Camera, builder);
                }
            }
        }
        /// <summary>
        /// Recomputes every cell position around the new centre and moves the existing blocks there
        /// through SetOriginPosition, keeping their textures and other state; unlike MoveOrigin, it
        /// lays the grid out again instead of adding a delta.
        /// </summary>
        public void SetPosition(Vector2 inPosition)
        {
            Vector2 builder = inPosition;

            Vector2 originalBuilder = Vector2.Zero;

            // Stored first so later BuildBlock or Resize calls build around the same centre.
            m_Position = inPosition;

            originalBuilder.X = inPosition.X - ((m_TotalMaxGridsInPoints.X - 1) * m_GridSize.X) / 2;
            originalBuilder.Y = inPosition.Y - ((m_TotalMaxGridsInPoints.Y - 1) * m_GridSize.Y) / 2;

            for (int i = 0; i < m_TotalMaxGridsInPoints.X; i++)
            {

                builder.X = originalBuilder.X + m_GridSize.X * i;
                for (int j = 0; j < m_TotalMaxGridsInPoints.Y; j++)
                {

                    builder.Y = originalBuilder.Y + m_GridSize.Y * j;
                    m_BlocksArray[i, j].SetOriginPosition(builder);
                }
            }
        }

        public void LoadBlocks()
        {
        }
        public void SaveBlocks()
        {
        }

        //Updates the animation
        public bool HandleChangeOfAnimation(GameTime inGameTime)
        {
            // Returns true only on the call where the frame index changes, including a wrap to 0,
            // which tells callers to rewrite block textures. It returns false otherwise, and also
            // on the final step of a non-repeating sequence, so the last frame already applied
            // stays shown. Not animated or already finished means m_Sequence and m_SequenceTiming
            // are never read.
            if (m_IsAnimated && !m_IsAnimationFinished)
            {
                m_CurrentTime += inGameTime.ElapsedGameTime.TotalMilliseconds;
                // With timings {100, 200} and 16 ms steps, the seventh call reaches 112 >= 100, so
                // the index goes from 0 to 1 and the 12 ms overshoot is dropped. About 200 ms
                // later index 1 is last, so it wraps to 0 if repeated; otherwise the animation
                // finishes.
                if (m_CurrentTime >= m_SequenceTiming[m_CurrentIndexForAnimation])
                {
                    // The last frame is decided by the timing array's length, so m_Sequence must
                    // be at least that long.
                    if (m_CurrentIndexForAnimation >= m_SequenceTiming.Length - 1)
                    {
                        m_CurrentTime = 0;

                        if (m_IsRepeated)
                        {
                            m_CurrentIndexForAnimation = 0;
                        }
                        else
                        {
                            // The index stays on the last frame, so the blocks keep showing it
                            // until AllowAnimation restarts the sequence.
                            m_IsAnimationFinished = true;

                            return false;
                        }                        

                        return true;
                    }

                    m_CurrentTime = 0;
                    m_CurrentIndexForAnimation++;

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Advances the animation once per call; if the frame changed, it spreads the frame over
        /// the blocks in the pattern of the first set mode flag, and it updates every block either
        /// way. Each mode branch returns, so exactly one branch runs per call.
        /// </summary>
        public void Update(GameTime inGameTime)
        {
            if (!m_Hide)
            {
                // Two-grid mode: tempCounter counts visited blocks in column-major order, so odd
                // visits get frame f and even visits get f + (0, 1); in a 1 by 2 grid, [0,0] gets
                // f and [0,1] gets f + (0, 1).
                if (IsMultiFrameAnimationForByTwoGridSize)
                {
                    int tempCounter = 0;
                    bool tempBool;

                    tempBool = HandleChangeOfAnimation(inGameTime);

                    for (int i = 0; i < m_TotalMaxGridsInPoints.X; i++)
                    {
                        for (int j = 0; j < m_TotalMaxGridsInPoints.Y; j++)
                        {
                            if (tempBool)
                            {
                                tempCounter++;
                                if (tempCounter % 2 == 0)
                                {
                                    m_TempVector.X = 0;
                                    m_TempVector.Y = 1;
                                    // m_TempVector is a shared field, but every branch sets both X
                                    // and Y before using it, so no value carries over from an
                                    // earlier branch.
                                    m_BlocksArray[i, j].ChangeTexture(m_Sequence[m_CurrentIndexForAnimation] + m_TempVector);
                                }
                                else
                                {
                                    m_BlocksArray[i, j].ChangeTexture(m_Sequence[m_CurrentIndexForAnimation]);
                                }
                            }
                            m_BlocksArray[i, j].Update(inGameTime);
                        }
                    }

                    return;
                }

                // Animal mode reverses the parity: the first, third and other odd-numbered visits
                // get the frame offset by (20, 0), and even visits get the plain frame.
                if (IsSpecialAnimationForAnimal)
                {
                    int tempCounter = 0;
                    bool tempBool;

                    tempBool = HandleChangeOfAnimation(inGameTime);

                    for (int i = 0; i < m_TotalMaxGridsInPoints.X; i++)
                    {
                        for (int j = 0; j < m_TotalMaxGridsInPoints.Y; j++)
                        {
                            if (tempBool)
                            {
                                tempCounter++;
                                if (tempCounter % 2 != 0)
                                {
                                    m_TempVector.X = 20;
                                    m_TempVector.Y = 0;
                                    m_BlocksArray[i, j].ChangeTexture(m_Sequence[m_CurrentIndexForAnimation] + m_TempVector);
                                }
                                else
                                {
                                    m_BlocksArray[i, j].ChangeTexture(m_Sequence[m_CurrentIndexForAnimation]);
                                }
                            }
                            m_BlocksArray[i, j].Update(inGameTime);
                        }
                    }

                    return;
                }
                // Crushing-background mode cycles six offsets, (0,0), (0,1), (0,2), (1,0), (1,1),
                // (1,2), resetting the counter after the sixth; on a 2 by 3 grid the column-major
                // visit order makes each block's offset equal its own (i, j).
                if (IsSpecialAnimationForCrushingBG)
                {
                    int tempCounter = 0;
                    bool tempBool;

                    tempBool = HandleChangeOfAnimation(inGameTime);

                    for (int i = 0; i < m_TotalMaxGridsInPoints.X; i++)
                    {
                        for (int j = 0; j < m_TotalMaxGridsInPoints.Y; j++)
                        {
                            if (tempBool)
                            {
                                tempCounter++;
                                
                                
                                if (tempCounter == 1)
                                {
                                    m_BlocksArray[i, j].ChangeTexture(m_Sequence[m_CurrentIndexForAnimation]);
                                }
                                else if (tempCounter == 2)
                                {
                                    m_TempVector.X = 0;
                                    m_TempVector.Y = 1;
                                    m_BlocksArray[i, j].ChangeTexture(m_Sequence[m_CurrentIndexForAnimation] + m_TempVector);
                                }
                                else if (tempCounter == 3)
                                {
                                    m_TempVector.X = 0;
                                    m_TempVector.Y = 2;
                                    m_BlocksArray[i, j].ChangeTexture(m_Sequence[m_CurrentIndexForAnimation] + m_TempVector);
                                }
                                else if (tempCounter == 4)
                                {
                                    m_TempVector.X = 1;
                                    m_TempVector.Y = 0;
                                    m_BlocksArray[i, j].ChangeTexture(m_Sequence[m_CurrentIndexForAnimation] + m_TempVector);
                                }
                                else if (tempCounter == 5)
                                {
                                    m_TempVector.X = 1;
                                    m_TempVector.Y = 1;
                                    m_BlocksArray[i, j].ChangeTexture(m_Sequence[m_CurrentIndexForAnimation] + m_TempVector);
                                }
                                else if (tempCounter == 6)
                                {
                                    m_TempVector.X = 1;
                                    m_TempVector.Y = 2;
                                    m_BlocksArray[i, j].ChangeTexture(m_Sequence[m_CurrentIndexForAnimation] + m_TempVector);

                                    tempCounter = 0;
                                }
                            }
                            m_BlocksArray[i, j].Update(inGameTime);
                        }
                    }
                    return;
                }
                // Four-grid mode cycles (0,0), (0,1), (1,0), (1,1); on a 2 by 2 grid, blocks
                // [0,0], [0,1], [1,0] and [1,1] get offsets equal to their indices, while larger
                // grids repeat the cycle every four visits regardless of position.
                if (IsMultiFrameAnimationForByFourGridSize)
                {
                    int tempCounter = 0;
                    bool tempBool;

                    tempBool = HandleChangeOfAnimation(inGameTime);

                    for (int i = 0; i < m_TotalMaxGridsInPoints.X; i++)
                    {
                        for (int j = 0; j < m_TotalMaxGridsInPoints.Y; j++)
                        {
                            if (tempBool)
                            {
                                tempCounter++;
                                if (tempCounter == 1)
                                {
                                    m_BlocksArray[i, j].ChangeTexture(m_Sequence[m_CurrentIndexForAnimation]);
                                }
                                else if (tempCounter == 2)
                                {
                                    m_TempVector.X = 0;
                                    m_TempVector.Y = 1;
                                    m_BlocksArray[i, j].ChangeTexture(m_Sequence[m_CurrentIndexForAnimation] + m_TempVector);
                                }
                                else if (tempCounter == 3)
                                {
                                    m_TempVector.X = 1;
                                    m_TempVector.Y = 0;
                                    m_BlocksArray[i, j].ChangeTexture(m_Sequence[m_CurrentIndexForAnimation] + m_TempVector);
                                }
                                else if (tempCounter == 4)
                                {
                                    m_TempVector.X = 1;
                                    m_TempVector.Y = 1;
                                    m_BlocksArray[i, j].ChangeTexture(m_Sequence[m_CurrentIndexForAnimation] + m_TempVector);

                                    tempCounter = 0;
                                }
                            }
                            m_BlocksArray[i, j].Update(inGameTime);
                        }
                    }
                    return;
                }
                // Default branch, also reached when no mode flag is set: every block gets the same
                // frame on a change.
                bool tempBoolee = HandleChangeOfAnimation(inGameTime);

                for (int i = 0; i < m_TotalMaxGridsInPoints.X; i++)
                {
                    for (int j = 0; j < m_TotalMaxGridsInPoints.Y; j++)
                    {
                        if (tempBoolee)
                        {
                            m_BlocksArray[i, j].ChangeTexture(m_Sequence[m_CurrentIndexForAnimation]);
                        }
                        m_BlocksArray[i, j].Update(inGameTime);
                    }
                }
            }
        }
        /// <summary>
        /// Shifts the centre and every block by the same delta, keeping the layout without
        /// recomputing it; blocks are moved through their own MoveOrigin, not rebuilt.
        /// </summary>
        public void MoveOrigin(Vector2 inHowMuchToMove)
        {
            m_Position += inHowMuchToMove;

            for (int i = 0; i < m_TotalMaxGridsInPoints.X; i++)
            {

                for (int j = 0; j < m_TotalMaxGridsInPoints.Y; j++)
                {

                    m_BlocksArray[i, j].MoveOrigin(inHowMuchToMove);
                }
            }
        }
        /// <summary>
        /// X-only form of MoveOrigin, updating the stored centre and each block by the same amount.
        /// </summary>
        public void MoveX(float inHowMuchToMove)
        {
            m_Position.X += inHowMuchToMove;

            for (int i = 0; i < m_TotalMaxGridsInPoints.X; i++)
            {

                for (int j = 0; j < m_TotalMaxGridsInPoints.Y; j++)
                {

                    m_BlocksArray[i, j].MoveX(inHowMuchToMove);
                }
            }
        }
        /// <summary>
        /// Y-only form of MoveOrigin, matching MoveX.
        /// </summary>
        public void MoveY(float inHowMuchToMove)
        {
            m_Position.Y += inHowMuchToMove;

            for (int i = 0; i < m_TotalMaxGridsInPoints.X; i++)
            {

                for (int j = 0; j < m_TotalMaxGridsInPoints.Y; j++)
                {

                    m_BlocksArray[i, j].MoveY(inHowMuchToMove);
                }
            }
        }
        /// <summary>
        /// Hiding skips both updating and drawing, so animation time stays frozen instead of
        /// running in the background.
        /// </summary>
        public bool Hide
        {
            get {return m_Hide; } 
            set {m_Hide = value; }
        }
        /// <summary>
        /// Advances the animation and updates each block before drawing it, so calling Update and
        /// this overload in the same frame advances the animation twice. Only the two-grid and
        /// four-grid flags are checked here; with the animal or crushing flags set, it falls to the
        /// default branch and writes the same frame to every block.
        /// </summary>
        public void Draw(SpriteBatch inSpriteBatch, GameTime inGameTime)
        {
            if (!m_Hide)
            {
                if (IsMultiFrameAnimationForByTwoGridSize)
                {
                    int tempCounter = 0;
                    bool tempBool;

                    tempBool = HandleChangeOfAnimation(inGameTime);
                    
                    for (int i = 0; i < m_TotalMaxGridsInPoints.X; i++)
                    {

                        for (int j = 0; j < m_TotalMaxGridsInPoints.Y; j++)
                        {
                            if (tempBool)
                            {
                                tempCounter++;
                                if (tempCounter % 2 == 0)
                                {
                                    m_TempVector.X = 0;
                                    m_TempVector.Y = 1;
                                    m_BlocksArray[i, j].ChangeTexture(m_Sequence[m_CurrentIndexForAnimation] + m_TempVector);
                                }
                                else
                                {
                                    m_BlocksArray[i, j].ChangeTexture(m_Sequence[m_CurrentIndexForAnimation]);
                                }
                            }
                            m_BlocksArray[i, j].Update(inGameTime);
                            m_BlocksArray[i, j].Draw(inSpriteBatch);
                        }
                    }

                    return;
                }
                // Same four-offset cycle as the four-grid branch of Update, with each block drawn
                // right after its update.
                if (IsMultiFrameAnimationForByFourGridSize)
                {
                    int tempCounter = 0;
                    bool tempBool;

                    tempBool = HandleChangeOfAnimation(inGameTime);

                    for (int i = 0; i < m_TotalMaxGridsInPoints.X; i++)
                    {
                        for (int j = 0; j < m_TotalMaxGridsInPoints.Y; j++)
                        {
                            if (tempBool)
                            {
                                tempCounter++;
                                if (tempCounter == 1)
                                {
                                    m_BlocksArray[i, j].ChangeTexture(m_Sequence[m_CurrentIndexForAnimation]);
                                }
                                else if (tempCounter == 2)
                                {
                                    m_TempVector.X = 0;
                                    m_TempVector.Y = 1;
                                    m_BlocksArray[i, j].ChangeTexture(m_Sequence[m_CurrentIndexForAnimation] + m_TempVector);
                                }
                                else if (tempCounter == 3)
                                {
                                    m_TempVector.X = 1;
                                    m_TempVector.Y = 0;
                                    m_BlocksArray[i, j].ChangeTexture(m_Sequence[m_CurrentIndexForAnimation] + m_TempVector);
                                }
                                else if (tempCounter == 4)
                                {
                                    m_TempVector.X = 1;
                                    m_TempVector.Y = 1;
                                    m_BlocksArray[i, j].ChangeTexture(m_Sequence[m_CurrentIndexForAnimation] + m_TempVector);

                                    tempCounter = 0;
                                }
                            }
                            m_BlocksArray[i, j].Update(inGameTime);
                            m_BlocksArray[i, j].Draw(inSpriteBatch);
                        }
                    }
                    return;
                }
                // Default branch, as in Update: one frame for all blocks, each drawn right after
                // its update.
                bool tempBoolee = HandleChangeOfAnimation(inGameTime);

                for (int i = 0; i < m_TotalMaxGridsInPoints.X; i++)
                {

                    for (int j = 0; j < m_TotalMaxGridsInPoints.Y; j++)
                    {
                        if (tempBoolee)
                        {
                            m_BlocksArray[i, j].ChangeTexture(m_Sequence[m_CurrentIndexForAnimation]);
                        }
                        m_BlocksArray[i, j].Update(inGameTime);
                        m_BlocksArray[i, j].Draw(inSpriteBatch);
                    }
                }
            }

        }
        /// <summary>
        /// Draws the blocks as they are, without advancing the animation or updating them; pairing
        /// it with Update rather than the GameTime overload advances frames once per frame.
        /// </summary>
        public void Draw(SpriteBatch inSpriteBatch)
        {
            if (!m_Hide)
            {
                for (int i = 0; i < m_TotalMaxGridsInPoints.X; i++)
                {

                    for (int j = 0; j < m_TotalMaxGridsInPoints.Y; j++)
                    {

                        m_BlocksArray[i, j].Draw(inSpriteBatch);
                    }
                }
            }
        }
    }
}
