/*
 * Builds a fixed catalog of obstacle templates once, keyed by name, along with a list that records
 * the order the names were added and a cursor into that list. Callers move the cursor with
 * SetCurrentIndex and read the name or template under it, or fetch any template by name. The
 * static constructor adds to the map and the list in matched pairs, so list positions and map keys
 * stay aligned. The cursor is clamped against the map's count, which equals the list length only
 * while that pairing holds.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using LevelLibrary;

namespace PlatformerEngine
{
    /// <summary>
    /// Being a static class with a static constructor, the catalog is filled before any member is
    /// first used, so every getter sees all 38 entries.
    /// </summary>
    static class ObstacleHelper
    {
        /// <summary>
        /// Keys are the literal names passed to Add, and each matches the ObstacleName set on that
        /// entry. Add throws on a duplicate key, and inside the static constructor that makes the
        /// whole type fail to initialise.
        /// </summary>
        static private Dictionary<string, ObstacleData> m_ObstacleMap = new Dictionary<string, ObstacleData>();
        /// <summary>
        /// Holds the names in the order they were added, and is the sequence the cursor walks.
        /// Position 0 is "Obstacle" and position 37 is "Obstacle5".
        /// </summary>
        static private List<string> m_NameList = new List<string>();
        /// <summary>
        /// Static state shared by every caller. It starts at 0 and SetCurrentIndex keeps it within
        /// 0 to 37 for this catalog.
        /// </summary>
        static private int m_CurrentIndex = 0;

        /// <summary>
        /// Returns the live list, not a copy, so any change a caller makes also changes what the
        /// cursor-based getters index into.
        /// </summary>
        public static List<string> GetNameList()
        {
            return m_NameList;
        }

        /// <summary>
        /// Uses the Dictionary indexer, so an unknown name throws KeyNotFoundException and a null
        /// name throws ArgumentNullException. The stored template is passed to the ObstacleData
        /// constructor, and the new instance is returned, never the map's own object. How much of
        /// the template is duplicated depends on that constructor.
        /// </summary>
        public static ObstacleData GetObstacleDataGivenType(string inName)
        {
            ObstacleData newObstacleData = new ObstacleData(m_ObstacleMap[inName]);
            return newObstacleData;
        }

        /// <summary>
        /// Looks up the name at the cursor, then the map entry for it. This returns the stored
        /// instance itself, so edits made through it persist and are seen by later lookups,
        /// including the source that GetObstacleDataGivenType builds from.
        /// </summary>
        public static ObstacleData GetObstacleDataGivenIndex()
        {
            return m_ObstacleMap[m_NameList[m_CurrentIndex]];
        }

        /// <summary>
        /// Returns the same key that GetObstacleDataGivenIndex uses, so the two calls stay in step
        /// as long as the cursor is not moved between them.
        /// </summary>
        public static string GetObstacleDataStringGivenIndex()
        {
            return m_NameList[m_CurrentIndex];
        }

        /// <summary>
        /// Despite the name, this shifts the cursor by a signed delta rather than setting it, then
        /// clamps the result. For example, at 36 with +5 it reaches 41 and is clamped to 37; at 2
        /// with -10 it reaches -8 and is clamped to 0.
        /// </summary>
        public static void SetCurrentIndex(int inHowMuch)
        {
            m_CurrentIndex += inHowMuch;
            // Treating 0 with <= is harmless; any negative result lands on the first entry.
            if (m_CurrentIndex <= 0)
            {
                m_CurrentIndex = 0;
            }
            // Bounds against the map count, which matches the list length because every Add below
            // is paired with a list Add.
            if (m_CurrentIndex > m_ObstacleMap.Count - 1)
            {
                m_CurrentIndex = m_ObstacleMap.Count - 1;
            }
        }

        // Only static variables have been initialized at the moment.
        // Static dictionary and list will be the one to be filled.
        static ObstacleHelper()
        {
            #region Testing the data
            // Every entry gets its own new ObstacleData before its fields are set. The variable is
            // reused, but it is reassigned before each block. Without a reassignment, two keys
            // would share one object and the later block's settings would overwrite the earlier
            // entry.
            ObstacleData newData = new ObstacleData();

            // Throughout this file, TexturePositionHelper starts with two numbers, a width and a
            // height, followed by width times height pairs. Here 1, 1 is followed by a single
            // pair, 0, 0.
            newData.TexturePositionHelper = new int[] { 1, 1, 0, 0 };
            newData.VectorOffset = Vector2.Zero;
            // GridSizeMin is assigned as a literal in each block; nothing here computes it from
            // the other fields.
            newData.GridSizeMin = new Point(1, 1);
            // RectangleSizes is also a literal per entry. Most single-cell entries use 32 by 32.
            newData.RectangleSizes = new Vector2(32, 32);
            newData.ObstacleName = "Obstacle";
            // Both sequence arrays lead with a count. A single {0} means zero items follow, which
            // is how entries without frames are written.
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            // The timing array's leading number counts the values that follow it, in the same way
            // as the texture sequence above.
            newData.AnimationTimingSequenceHelper = new int[] { 0 };
            newData.IsAnimated = false;

            // The key and the ObstacleName are the same string in every block, and the list Add
            // right after keeps the cursor order matching insertion order.
            m_ObstacleMap.Add("Obstacle", newData);
            m_NameList.Add("Obstacle");

            newData = new ObstacleData();

            // Obstacle, Obstacle2 and Obstacle3 differ only in the first value of their one pair:
            // 0, 1, then 2, with the second value held at 0.
            newData.TexturePositionHelper = new int[] { 1, 1, 1, 0 };
            newData.VectorOffset = Vector2.Zero;
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(32, 32);
            newData.ObstacleName = "Obstacle2";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            newData.AnimationTimingSequenceHelper = new int[] { 0 };
            newData.IsAnimated = false;

            m_ObstacleMap.Add("Obstacle2", newData);
            m_NameList.Add("Obstacle2");

            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 1, 1, 2, 0 };
            newData.VectorOffset = Vector2.Zero;
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(32, 32);
            newData.ObstacleName = "Obstacle3";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            newData.AnimationTimingSequenceHelper = new int[] { 0 };
            newData.IsAnimated = false;

            m_ObstacleMap.Add("Obstacle3", newData);
            m_NameList.Add("Obstacle3");

            newData = new ObstacleData();

            // Width 2 and height 2 give four pairs. The order 0,3 0,4 1,3 1,4 holds the first
            // value while the second steps, which is the ordering every multi-cell layout in this
            // file follows.
            newData.TexturePositionHelper = new int[] { 2, 2, 0, 3, 0, 4, 1, 3, 1, 4 };
            newData.VectorOffset = Vector2.Zero;
            newData.GridSizeMin = new Point(2, 2);
            // 64 by 64 is twice the 32 by 32 used for one-cell entries in each direction, matching
            // the 2 by 2 grid.
            newData.RectangleSizes = new Vector2(64, 64);
            newData.ObstacleName = "BigObstacle";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            newData.AnimationTimingSequenceHelper = new int[] { 0 };
            newData.IsAnimated = false;

            m_ObstacleMap.Add("BigObstacle", newData);
            m_NameList.Add("BigObstacle");

            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 1, 1, 0, 5};
            newData.VectorOffset = Vector2.Zero;
            newData.GridSizeMin = new Point(1, 1);
            // Ring keeps the full 32 height but only 16 width.
            newData.RectangleSizes = new Vector2(16, 32);
            newData.ObstacleName = "Ring";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            newData.AnimationTimingSequenceHelper = new int[] { 0 };
            newData.IsAnimated = false;

            m_ObstacleMap.Add("Ring", newData);
            m_NameList.Add("Ring");

            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 1, 1, 0, 9 };
            newData.VectorOffset = new Vector2(0, 12); //-16(move up) + 28 (from middle to bottom) = 12
            newData.GridSizeMin = new Point(1, 1);
            // The three ThinLedge entries share this 32 by 16 rectangle and the same 0, 12 offset.
            newData.RectangleSizes = new Vector2(32, 16);
            newData.ObstacleName = "ThinLedgeHead";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            newData.AnimationTimingSequenceHelper = new int[] { 0 };
            newData.IsAnimated = false;

            m_ObstacleMap.Add("ThinLedgeHead", newData);
            m_NameList.Add("ThinLedgeHead");

            newData = new ObstacleData();

            // Middle piece of the ledge set. Its pair's first value steps 0, 1, 2 across
            // ThinLedgeHead, ThinLedge and ThinLedgeEnd, all with second value 9.
            newData.TexturePositionHelper = new int[] { 1, 1, 1, 9 };
            newData.VectorOffset = new Vector2(0, 12); //-16(move up) + 28 (from middle to bottom) = 12
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(32, 16);
            newData.ObstacleName = "ThinLedge";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            newData.AnimationTimingSequenceHelper = new int[] { 0 };
            newData.IsAnimated = false;

            m_ObstacleMap.Add("ThinLedge", newData);
            m_NameList.Add("ThinLedge");

            newData = new ObstacleData();

            // End piece of the ledge set, the third step of the first value.
            newData.TexturePositionHelper = new int[] { 1, 1, 2, 9 };
            newData.VectorOffset = new Vector2(0, 12); //-16(move up) + 28 (from middle to bottom) = 12
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(32, 16);
            newData.ObstacleName = "ThinLedgeEnd";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            newData.AnimationTimingSequenceHelper = new int[] { 0 };
            newData.IsAnimated = false;

            m_ObstacleMap.Add("ThinLedgeEnd", newData);
            m_NameList.Add("ThinLedgeEnd");

            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 1, 1, 0, 6 };
            // Of the three rope entries, only RopeHead has a nonzero offset. Rope and RopeEnd use
            // Vector2.Zero, and their pairs use second values 7 and 8.
            newData.VectorOffset = new Vector2(0, -16);
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(16, 32);
            newData.ObstacleName = "RopeHead";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            newData.AnimationTimingSequenceHelper = new int[] { 0 };
            newData.IsAnimated = false;

            m_ObstacleMap.Add("RopeHead", newData);
            m_NameList.Add("RopeHead");

            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 1, 1, 0, 7 };
            newData.VectorOffset = Vector2.Zero;
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(16, 32);
            newData.ObstacleName = "Rope";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            newData.AnimationTimingSequenceHelper = new int[] { 0 };
            newData.IsAnimated = false;

            m_ObstacleMap.Add("Rope", newData);
            m_NameList.Add("Rope");

            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 1, 1, 0, 8 };
            newData.VectorOffset = Vector2.Zero;
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(16, 32);
            newData.ObstacleName = "RopeEnd";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            newData.AnimationTimingSequenceHelper = new int[] { 0 };
            newData.IsAnimated = false;

            m_ObstacleMap.Add("RopeEnd", newData);
            m_NameList.Add("RopeEnd");
            #endregion testing the data

            #region spikes

            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 1, 1, 0, 27 };
            // SpikeObstacle and ReverseSpikeObstacle point at the same pair, 0, 27, with the same
            // size. They differ in the offset's sign, -8 here and +8 below, and in the
            // SpriteEffectString set only on the reverse one.
            newData.VectorOffset = new Vector2(0, -8);
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(32, 24);
            newData.ObstacleName = "SpikeObstacle";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            newData.AnimationTimingSequenceHelper = new int[] { 0 };
            newData.IsAnimated = false;

            m_ObstacleMap.Add("SpikeObstacle", newData);
            m_NameList.Add("SpikeObstacle");

            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 1, 1, 0, 27 };
            newData.VectorOffset = new Vector2(0, 8);
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(32, 24);
            newData.ObstacleName = "ReverseSpikeObstacle";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            newData.AnimationTimingSequenceHelper = new int[] { 0 };
            newData.IsAnimated = false;
            // This is the only entry that sets SpriteEffectString. Every other entry leaves it at
            // whatever a new ObstacleData holds.
            newData.SpriteEffectString = "Vertical";

            m_ObstacleMap.Add("ReverseSpikeObstacle", newData);
            m_NameList.Add("ReverseSpikeObstacle");

            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 1, 1, 0, 39 };
            newData.VectorOffset = new Vector2(0, -8);
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(32, 24);
            newData.ObstacleName = "LavaObstacle";
            // The count 3 is followed by three pairs, 0,39, 1,39 and 2,39, so the first value
            // steps while the second stays at 39.
            newData.AnimationTextureSequenceHelper = new int[] { 3, 0, 39, 1, 39, 2, 39 };
            // The count 3 is followed by three values, one 66 for each of the three pairs above.
            newData.AnimationTimingSequenceHelper = new int[] { 3, 66, 66, 66 };
            // Lava, BearTrap, Falling, SpringTrap and InvinsibleObstacle set this true. Several
            // other entries fill both sequences but leave it false, so the flag and the sequences
            // are set independently.
            newData.IsAnimated = true;

            m_ObstacleMap.Add("LavaObstacle", newData);
            m_NameList.Add("LavaObstacle");

            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 1, 1, 0, 41 };
            newData.VectorOffset = new Vector2(0, -8);
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(32, 24);
            newData.ObstacleName = "BearTrapObstacle";
            // Seven pairs stepping 0 to 6 on the second value 41, and seven 66 values in the
            // timing array below.
            newData.AnimationTextureSequenceHelper = new int[] { 7, 0, 41, 1, 41, 2, 41, 3, 41, 4, 41, 5, 41, 6, 41 };
            newData.AnimationTimingSequenceHelper = new int[] { 7, 66, 66, 66, 66, 66, 66, 66 };
            newData.IsAnimated = true;

            m_ObstacleMap.Add("BearTrapObstacle", newData);
            m_NameList.Add("BearTrapObstacle");

            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 1, 1, 0, 42 };
            newData.VectorOffset = new Vector2(0, -10);
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(32, 16);
            newData.ObstacleName = "TurnSpikeObstacle";
            // Ten pairs: 0 to 8 on 42, then 0, 42 again, so the frame list ends on the same pair
            // it starts with.
            newData.AnimationTextureSequenceHelper = new int[] { 10, 0, 42, 1, 42, 2, 42, 3, 42, 4, 42, 5, 42, 6, 42, 7, 42, 8, 42, 0, 42 };
            // The count 13 is not the frame count of 10. It covers ten 66 values followed by 2000,
            // 5 and 5, so a timing count need not equal the number of texture frames.
            newData.AnimationTimingSequenceHelper = new int[] { 13, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 2000, 5, 5 };
            newData.IsAnimated = false;

            m_ObstacleMap.Add("TurnSpikeObstacle", newData);
            m_NameList.Add("TurnSpikeObstacle");

            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 1, 1, 0, 0 };
            newData.VectorOffset = new Vector2(0, 0);
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(32, 32);
            newData.ObstacleName = "RotateTileSpikeObstacle";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            // After the count 4, the values run 1, 0, 1, 0.
            newData.AnimationTimingSequenceHelper = new int[] { 4, 1, 0, 1, 0 };
            newData.IsAnimated = false;
            // Speed is only assigned in some blocks; entries that skip it keep the value a new
            // ObstacleData starts with.
            newData.Speed = 2000.0f;

            m_ObstacleMap.Add("RotateTileSpikeObstacle", newData);
            m_NameList.Add("RotateTileSpikeObstacle");

            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 1, 1, 0, 0 };
            newData.VectorOffset = new Vector2(0, 0);
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(32, 32);
            newData.ObstacleName = "RotateTileSpikeObstacleOpp";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            // Same as the entry above except that the four values after the count run 0, 1, 0, 1,
            // the inverse of 1, 0, 1, 0.
            newData.AnimationTimingSequenceHelper = new int[] { 4, 0, 1, 0, 1 };
            newData.IsAnimated = false;
            newData.Speed = 2000.0f;

            m_ObstacleMap.Add("RotateTileSpikeObstacleOpp", newData);
            m_NameList.Add("RotateTileSpikeObstacleOpp");

            #endregion spikes

            newData = new ObstacleData();

            // The static layout points at pair 2, 53, while the frame sequence below starts at 0,
            // 53.
            newData.TexturePositionHelper = new int[] { 1, 1, 2, 53 };
            newData.VectorOffset = new Vector2(0, 0);
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(32, 32);
            newData.ObstacleName = "DissapearingObstacle";
            // Six pairs stepping 0 to 5 on 53.
            newData.AnimationTextureSequenceHelper = new int[] { 6, 0, 53, 1, 53, 2, 53, 3, 53, 4, 53, 5, 53 };
            // The count 8 covers six 66 values followed by 3 and 3.
            newData.AnimationTimingSequenceHelper = new int[] { 8, 66, 66, 66, 66, 66, 66, 3, 3 };
            newData.IsAnimated = false;
            newData.Speed = 3000.0f;

            m_ObstacleMap.Add("DissapearingObstacle", newData);
            m_NameList.Add("DissapearingObstacle");

            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 1, 1, 0, 0 };
            newData.VectorOffset = new Vector2(0, 0);
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(32, 32);
            newData.ObstacleName = "MovingObstacle";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            // The count 2 is followed by two values, 2000 and 64, and there are no texture frames.
            newData.AnimationTimingSequenceHelper = new int[] { 2, 2000, 64 };
            newData.IsAnimated = false;
            newData.Speed = 0.5f;
            // Rotation is set here and on CrushingBlock only. MovingObstacle uses 90 and
            // CrushingBlock uses 0.
            newData.Rotation = 90;

            m_ObstacleMap.Add("MovingObstacle", newData);
            m_NameList.Add("MovingObstacle");

            #region tricky spikes

            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 1, 1, 0, 27 };
            newData.VectorOffset = new Vector2(0, -8);
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(32, 24);
            newData.ObstacleName = "PoppingSpikeObstacle";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            // Same pair and offset as SpikeObstacle, but with a timing array of one value, 3000.
            newData.AnimationTimingSequenceHelper = new int[] { 1, 3000 };
            newData.IsAnimated = false;
            newData.Speed = 0.5f;

            m_ObstacleMap.Add("PoppingSpikeObstacle", newData);
            m_NameList.Add("PoppingSpikeObstacle");

            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 1, 1, 0, 28 };
            newData.VectorOffset = Vector2.Zero;
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(28, 28);
            newData.ObstacleName = "FallingObstacle";
            // Fourteen pairs: 0 to 9 on 28, then 0 to 3 on 29, so one sequence can span two values
            // of the second number.
            newData.AnimationTextureSequenceHelper = new int[] { 14, 0, 28, 1, 28, 2, 28, 3, 28, 4, 28, 5, 28, 6, 28, 7, 28, 8, 28, 9, 28, 0, 29, 1, 29, 2, 29, 3, 29 };
            // The count 17 covers fourteen 66 values, one per frame, then 100, 4 and 10.
            newData.AnimationTimingSequenceHelper = new int[] { 17, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 100, 4, 10 };
            newData.IsAnimated = true;
            newData.Speed = 0.5f;

            m_ObstacleMap.Add("FallingObstacle", newData);
            m_NameList.Add("FallingObstacle");

            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 1, 1, 0, 2 };
            newData.VectorOffset = new Vector2(0, 0);
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(32, 32);
            newData.ObstacleName = "CrumblingObstacle";
            newData.AnimationTextureSequenceHelper = new int[] { 4, 0, 2, 1, 2, 2, 2, 3, 2 };
            // The count 5 is followed by 3000 and four 66 values. Here the value that is not a 66
            // comes first, not last.
            newData.AnimationTimingSequenceHelper = new int[] { 5, 3000, 66, 66, 66, 66 };
            newData.IsAnimated = false;
            // At 0.06, this is one of the smallest Speed values in the catalog. Only Gate2's 0.03
            // is lower.
            newData.Speed = 0.06f;

            m_ObstacleMap.Add("CrumblingObstacle", newData);
            m_NameList.Add("CrumblingObstacle");
            #endregion tricky spikes

            #region traps

            newData = new ObstacleData();

            // A 1 by 2 layout gives two pairs, 0,35 and 0,36, and GridSizeMin is set to match at
            // 1, 2.
            newData.TexturePositionHelper = new int[] { 1, 2, 0, 35, 0, 36 };
            newData.VectorOffset = new Vector2(0, 0);
            newData.GridSizeMin = new Point(1, 2);
            newData.RectangleSizes = new Vector2(28, 32);
            newData.ObstacleName = "SpringTrap";
            // Eight pairs stepping 0 to 7 on 35, and eight 66 values in the timing array.
            newData.AnimationTextureSequenceHelper = new int[] { 8, 0, 35, 1, 35, 2, 35, 3, 35, 4, 35, 5, 35, 6, 35, 7, 35 };
            newData.AnimationTimingSequenceHelper = new int[] { 8, 66, 66, 66, 66, 66, 66, 66, 66 };
            newData.IsAnimated = true;

            m_ObstacleMap.Add("SpringTrap", newData);
            m_NameList.Add("SpringTrap");

            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 1, 2, 0, 37, 0, 38 };
            // The only horizontal offset in the catalog, moving the entry 16 to the left.
            newData.VectorOffset = new Vector2(-16, 0);
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(16, 32);
            newData.ObstacleName = "ShootingTraps";
            // Twelve pairs: 0 to 4 on 37, then 0,37 once more, then 0,38 three times, then 1 to 3
            // on 38. Repeated pairs hold a frame for more than one step.
            newData.AnimationTextureSequenceHelper = new int[] { 12, 0, 37, 1, 37, 2, 37, 3, 37, 4, 37, 0, 37, 0, 38, 0, 38, 0, 38, 1, 38, 2, 38, 3, 38 };
            // The count 16 covers twelve 66 values followed by 2000, 4, 2 and 6.
            newData.AnimationTimingSequenceHelper = new int[] { 16, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 2000, 4, 2, 6 };
            newData.IsAnimated = false;
            newData.Speed = 0.5f;

            m_ObstacleMap.Add("ShootingTraps", newData);
            m_NameList.Add("ShootingTraps");
            #endregion traps

            #region pressureswitch
            newData = new ObstacleData();

            // Two pairs share second value 30 and step the first from 0 to 1.
            newData.TexturePositionHelper = new int[] { 1, 2, 0, 30, 1, 30 };
            newData.VectorOffset = new Vector2(0, -10);
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(16, 16);
            newData.ObstacleName = "PressureSwitch";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            newData.AnimationTimingSequenceHelper = new int[] { 0 };
            newData.IsAnimated = false;

            m_ObstacleMap.Add("PressureSwitch", newData);
            m_NameList.Add("PressureSwitch");
            #endregion pressure switch

            #region plug switch
            newData = new ObstacleData();

            // Like PressureSwitch, this is a two-pair layout, here with pairs on 34, at a 32 by 32
            // size.
            newData.TexturePositionHelper = new int[] { 1, 2, 0, 34, 1, 34 };
            newData.VectorOffset = new Vector2(0, 0);
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(32, 32);
            newData.ObstacleName = "PlugSwitch";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            newData.AnimationTimingSequenceHelper = new int[] { 0 };
            newData.IsAnimated = false;

            m_ObstacleMap.Add("PlugSwitch", newData);
            m_NameList.Add("PlugSwitch");
            #endregion plug switch

            #region gates
            newData = new ObstacleData();

            // Four pairs for a 1 by 4 layout, with 0, 32 listed twice, so one texture pair can
            // fill more than one cell.
            newData.TexturePositionHelper = new int[] { 1, 4, 0, 31, 0, 32, 0, 32, 0, 33 };
            newData.VectorOffset = new Vector2(0, 0);
            newData.GridSizeMin = new Point(1, 4);
            // 32 by 128 is one 32-wide column by four 32-high rows, matching the 1 by 4 grid.
            newData.RectangleSizes = new Vector2(32, 128);
            newData.ObstacleName = "Gate";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            newData.AnimationTimingSequenceHelper = new int[] { 0 };
            newData.IsAnimated = false;
            newData.Speed = 0.1f;

            m_ObstacleMap.Add("Gate", newData);
            m_NameList.Add("Gate");

            newData = new ObstacleData();

            // Gate2 repeats Gate's layout with the first value at 1 instead of 0, and uses a
            // smaller Speed of 0.03.
            newData.TexturePositionHelper = new int[] { 1, 4, 1, 31, 1, 32, 1, 32, 1, 33 };
            newData.VectorOffset = new Vector2(0, 0);
            newData.GridSizeMin = new Point(1, 4);
            newData.RectangleSizes = new Vector2(32, 128);
            newData.ObstacleName = "Gate2";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            newData.AnimationTimingSequenceHelper = new int[] { 0 };
            newData.IsAnimated = false;
            newData.Speed = 0.03f;

            m_ObstacleMap.Add("Gate2", newData);
            m_NameList.Add("Gate2");
            #endregion gates

            #region doors
            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 2, 3, 0, 24, 0, 25, 0, 26, 1, 24, 1, 25, 1, 26 }; // new Point(2, 3) & length 2 * 3 <--- see this
            newData.VectorOffset = new Vector2(0, 0);
            newData.GridSizeMin = new Point(2, 3);
            // Door's 2 by 3 grid pairs with a 32 by 64 rectangle, which shows that RectangleSizes
            // is a literal rather than cells times 32.
            newData.RectangleSizes = new Vector2(32, 64);
            newData.ObstacleName = "Door";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            newData.AnimationTimingSequenceHelper = new int[] { 0 };
            newData.IsAnimated = false;

            m_ObstacleMap.Add("Door", newData);
            m_NameList.Add("Door");

            newData = new ObstacleData();

            // Width 2 and height 4 give eight pairs covering 92 to 95 for first values 0 and 1.
            newData.TexturePositionHelper = new int[] { 2, 4, 
                                                        0, 92, 0, 93, 0, 94, 0, 95,
                                                        1, 92, 1, 93, 1, 94, 1, 95};
            newData.VectorOffset = new Vector2(0, 0);
            newData.GridSizeMin = new Point(2, 4);
            newData.RectangleSizes = new Vector2(64, 128);
            newData.ObstacleName = "CrushingBlock";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            newData.AnimationTimingSequenceHelper = new int[] { 0 };
            newData.IsAnimated = false;
            newData.Speed = 0.5f;
            newData.Rotation = 0;

            m_ObstacleMap.Add("CrushingBlock", newData);
            m_NameList.Add("CrushingBlock");

            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 2, 3, 
                                                        0, 89, 0, 90, 0, 91, 
                                                        1, 89, 1, 90, 1, 91};
            // The largest vertical offset in the catalog.
            newData.VectorOffset = new Vector2(0, -32);
            newData.GridSizeMin = new Point(2, 3);
            newData.RectangleSizes = new Vector2(64, 32);
            newData.ObstacleName = "CrushingBg";
            // Eight pairs with the first value stepping by 2, from 0 to 14, on 89. The step equals
            // this entry's grid width of 2.
            newData.AnimationTextureSequenceHelper = new int[] { 8, 0, 89, 2, 89, 4, 89, 6, 89, 8, 89, 10, 89, 12, 89, 14, 89 };
            newData.AnimationTimingSequenceHelper = new int[] { 8, 66, 66, 66, 66, 66, 66, 66, 66 };
            newData.IsAnimated = false;
            newData.Speed = 0.5f;

            m_ObstacleMap.Add("CrushingBg", newData);
            m_NameList.Add("CrushingBg");

            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 2, 2,
                                                        0, 96, 0, 97,
                                                        1, 96, 1, 97};
            newData.VectorOffset = new Vector2(0, 0);
            newData.GridSizeMin = new Point(2, 2);
            newData.RectangleSizes = new Vector2(46, 46);
            newData.ObstacleName = "Bubble";
            // Seventeen pairs in total: ten on 96, four on 98 and three on 100. The first value
            // steps by 2 within each.
            newData.AnimationTextureSequenceHelper = new int[] { 17, 0, 96, 2, 96, 4, 96, 6, 96, 8, 96, 10, 96, 12, 96, 14, 96, 16, 96, 18, 96, 0, 98, 2, 98, 4, 98, 6, 98, 0, 100, 2, 100, 4, 100 }; // 0 96 -> 2 96 -> 4 96 | 6 96 -> 8 96 -> 10 96 | 12 96 -> 14 96 -> 16 96 | 18 96 -> 0 98 -> 2 98 | 4 98 -> 6 98 -> 0 100 -> 2 100 -> 4 100
            // The count 21 covers seventeen 66 values, one per frame, followed by 700, 3, 4 and
            // 10.
            newData.AnimationTimingSequenceHelper = new int[] { 21, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 700, 3, 4, 10 }; // 66 66 66 66 66 66 | 66 66 66 66 66 66 | 66 66 66 66 66 66 | 66 700 3 4 10
            newData.IsAnimated = false;
            newData.Speed = 0.5f;

            m_ObstacleMap.Add("Bubble", newData);
            m_NameList.Add("Bubble");
            #endregion doors

            #region speedtrap
            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 1, 1,
                                                        0, 58};
            newData.VectorOffset = new Vector2(0, 0);
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(32, 32);
            newData.ObstacleName = "SlowTrap";
            // Four pairs stepping 0 to 3 on 58.
            newData.AnimationTextureSequenceHelper = new int[] { 4, 0, 58, 1, 58, 2, 58, 3, 58 };
            // The count 6 covers four 66 values followed by 3 and 1.
            newData.AnimationTimingSequenceHelper = new int[] { 6, 66, 66, 66, 66, 3, 1 };
            newData.IsAnimated = false;
            newData.Speed = 0.5f;

            m_ObstacleMap.Add("SlowTrap", newData);
            m_NameList.Add("SlowTrap");

            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 1, 1,
                                                        0, 106};
            newData.VectorOffset = new Vector2(0, 0);
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(32, 32);
            newData.ObstacleName = "InvinsibleObstacle";
            // Eleven pairs stepping 0 to 10 on 106.
            newData.AnimationTextureSequenceHelper = new int[] { 11, 0, 106, 1, 106, 2, 106, 3, 106, 4, 106, 5, 106, 6, 106, 7, 106, 8, 106, 9, 106, 10, 106 };
            // Eleven values for eleven frames, ten of 66 and a final 4000, so here the counts
            // match exactly.
            newData.AnimationTimingSequenceHelper = new int[] { 11, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 4000 };
            newData.IsAnimated = true;

            m_ObstacleMap.Add("InvinsibleObstacle", newData);
            m_NameList.Add("InvinsibleObstacle");
            #endregion speedtrap

            #region crushingblock

            newData = new ObstacleData();

            newData.TexturePositionHelper = new int[] { 2, 3, 
                                                        0, 55, 0, 56, 0, 57,
                                                        1, 55, 1, 56, 1, 57 }; // new Point(2, 3) & length 2 * 3 <--- see this
            newData.VectorOffset = Vector2.Zero;
            newData.GridSizeMin = new Point(2, 3);
            // 64 by 96 is two 32-wide columns by three 32-high rows, matching the 2 by 3 grid and
            // the six pairs above.
            newData.RectangleSizes = new Vector2(64, 96);
            newData.ObstacleName = "BigObstacle2";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            newData.AnimationTimingSequenceHelper = new int[] { 0 };
            newData.IsAnimated = false;

            m_ObstacleMap.Add("BigObstacle2", newData);
            m_NameList.Add("BigObstacle2");
            #endregion crushingblock

            #region test obstacle
            newData = new ObstacleData();

            // Continues the row started by Obstacle to Obstacle3, with the first value now at 3.
            newData.TexturePositionHelper = new int[] { 1, 1, 3, 0 };
            newData.VectorOffset = Vector2.Zero;
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(32, 32);
            newData.ObstacleName = "Obstacle4";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            newData.AnimationTimingSequenceHelper = new int[] { 0 };
            newData.IsAnimated = false;

            // New names added at the end keep every existing cursor position. Inserting in the
            // middle would shift the index of every name after it.
            m_ObstacleMap.Add("Obstacle4", newData);
            m_NameList.Add("Obstacle4");

            newData = new ObstacleData();

            // The next step of the same row, with the first value at 4.
            newData.TexturePositionHelper = new int[] { 1, 1, 4, 0 };
            newData.VectorOffset = Vector2.Zero;
            newData.GridSizeMin = new Point(1, 1);
            newData.RectangleSizes = new Vector2(32, 32);
            newData.ObstacleName = "Obstacle5";
            newData.AnimationTextureSequenceHelper = new int[] { 0 };
            newData.AnimationTimingSequenceHelper = new int[] { 0 };
            newData.IsAnimated = false;

            // Last entry, so the cursor's upper clamp is 37 with 38 names in the catalog.
            m_ObstacleMap.Add("Obstacle5", newData);
            m_NameList.Add("Obstacle5");
            #endregion test
        }
    }
}
