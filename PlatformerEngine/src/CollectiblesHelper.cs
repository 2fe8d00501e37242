/*
 * Builds a fixed catalogue of nine collectible templates keyed by name, once, in the static
 * constructor. Callers can fetch a template by name or browse the catalogue with a clamped cursor.
 * Each entry goes into both m_ObstacleMap and m_NameList, so list order is insertion order and
 * both hold the same names. SetCurrentIndex moves the shared cursor m_CurrentIndex, and the two
 * index getters read whatever entry it points to, so callers move it before reading. Lookup by
 * name passes the stored entry to an ObstacleData constructor, while lookup by index returns the
 * map entry directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using LevelLibrary;

namespace PlatformerEngine
{
    internal static class CollectiblesHelper
    {
        /// <summary>
        /// Maps name to template; every key equals that entry's ObstacleName, and an unknown name
        /// makes the indexer throw KeyNotFoundException.
        /// </summary>
        private static Dictionary<string, ObstacleData> m_ObstacleMap = new Dictionary<string, ObstacleData>();
        /// <summary>
        /// Holds the same names in insertion order; this order decides what each cursor value
        /// selects, e.g. 0 is Diamond and 8 is TutorialBoard.
        /// </summary>
        private static List<string> m_NameList = new List<string>();
        /// <summary>
        /// Cursor into m_NameList, kept within 0 to 8 by SetCurrentIndex; it starts at the first
        /// entry.
        /// </summary>
        private static int m_CurrentIndex = 0;

        /// <summary>
        /// Runs once before the first member access, so every getter sees the full catalogue.
        /// </summary>
        static CollectiblesHelper()
        {
            #region Intilizing of Collectibles
            ObstacleData triggerZone = new ObstacleData();
            // The first two values equal GridSizeMin, followed by one number pair per grid cell:
            // 1x1 here gives one pair, the 2x2 entries below give four, and Animal's 1x2 gives
            // two.
            triggerZone.TexturePositionHelper = new int[4] { 1, 1, 0, 10 };
            triggerZone.VectorOffset = Vector2.Zero;
            triggerZone.GridSizeMin = new Point(1, 1);
            triggerZone.RectangleSizes = new Vector2(32, 32);
            triggerZone.ObstacleName = "Diamond";
            // The leading value is the frame count and each later pair is one frame, so 27 frames
            // need 1 + 27*2 = 55 entries; every entry below follows the same rule, e.g. 13 frames
            // in 27 entries.
            triggerZone.AnimationTextureSequenceHelper = new int[55]{27,0,10,
                                        1,10,2,10,3,10,4,10,5,10,
                                        6,10,7,10,8,10,9,10,10,
                                        10,11,10,12,10,13,10,14,10,
                                        15,10,16,10,0,11,1,11,
                                        2,11,3,11,4,11,5,11,6,
                                        11,7,11,8,11,9,11};
            // The leading value counts the entries after it (29 here): 27 values of 66, one per
            // frame above, then two trailing values; other entries carry two to four trailing
            // values, so this count is not simply the frame count.
            triggerZone.AnimationTimingSequenceHelper = new int[30]{29,66,66,66,66,66,66,66,
                                            66,66,66,66,66,66,66,66,
                                            66,66,66,66,66,66,66,66,
                                            66,66,66,66,10,17};
            triggerZone.IsAnimated = true;
            triggerZone.DepthLevel = 0;
            // The name added to the list must match this key exactly, because
            // GetObstacleDataGivenIndex looks the entry up by the list name and a mismatch would
            // throw.
            m_ObstacleMap["Diamond"] = triggerZone;
            m_NameList.Add("Diamond");

            triggerZone = new ObstacleData();
            triggerZone.TexturePositionHelper = new int[10] { 2, 2, 0, 83, 0, 84, 1, 83, 1, 84 };
            triggerZone.VectorOffset = Vector2.Zero;
            triggerZone.GridSizeMin = new Point(2, 2);
            triggerZone.RectangleSizes = new Vector2(58, 58);
            triggerZone.ObstacleName = "RopePickup";
            // The first value of each pair advances by the grid width, 2 here (0, 2, ... 24),
            // while the second stays 83; the 1-wide Diamond and Animal advance by 1.
            triggerZone.AnimationTextureSequenceHelper = new int[27]{13,0, 83, 2, 83, 4, 83, 6, 83, 8, 83,
                                                       10, 83, 12, 83, 14, 83, 16, 83, 18, 83, 20, 83, 22, 83, 24, 83};
            triggerZone.AnimationTimingSequenceHelper = new int[16] { 15, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 7, 5 };
            triggerZone.IsAnimated = true;
            triggerZone.DepthLevel = 0;
            m_ObstacleMap["RopePickup"] = triggerZone;
            m_NameList.Add("RopePickup");

            triggerZone = new ObstacleData();
            triggerZone.TexturePositionHelper = new int[10] { 2, 2, 0, 85, 0, 86, 1, 85, 1, 86 };
            triggerZone.VectorOffset = Vector2.Zero;
            triggerZone.GridSizeMin = new Point(2, 2);
            triggerZone.RectangleSizes = new Vector2(58, 58);
            triggerZone.ObstacleName = "Balloon";
            triggerZone.AnimationTextureSequenceHelper = new int[27]{13,0, 85, 2, 85, 4, 85, 6, 85, 8, 85,
                                                       10, 85, 12, 85, 14, 85, 16, 85, 18, 85, 20, 85, 22, 85, 24, 85};
            triggerZone.AnimationTimingSequenceHelper = new int[16] { 15, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 7, 6 };
            triggerZone.IsAnimated = true;
            triggerZone.DepthLevel = 0;
            m_ObstacleMap["Balloon"] = triggerZone;
            m_NameList.Add("Balloon");

            triggerZone = new ObstacleData();
            triggerZone.TexturePositionHelper = new int[10] { 2, 2, 0, 87, 0, 88, 1, 87, 1, 88 };
            triggerZone.VectorOffset = Vector2.Zero;
            triggerZone.GridSizeMin = new Point(2, 2);
            triggerZone.RectangleSizes = new Vector2(58, 58);
            triggerZone.ObstacleName = "HealthPickup";
            triggerZone.AnimationTextureSequenceHelper = new int[27]{13,0, 87, 2, 87, 4, 87, 6, 87, 8, 87,
                                                       10, 87, 12, 87, 14, 87, 16, 87, 18, 87, 20, 87, 22, 87, 24, 87};
            triggerZone.AnimationTimingSequenceHelper = new int[16] { 15, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 7, 6 };
            triggerZone.IsAnimated = true;
            triggerZone.DepthLevel = 0;
            m_ObstacleMap["HealthPickup"] = triggerZone;
            m_NameList.Add("HealthPickup");
            
            triggerZone = new ObstacleData();
            triggerZone.TexturePositionHelper = new int[10] { 2, 2, 0, 49, 0, 50, 1, 49, 1, 50 };
            triggerZone.VectorOffset = Vector2.Zero;
            triggerZone.GridSizeMin = new Point(2, 2);
            triggerZone.RectangleSizes = new Vector2(64, 64);
            triggerZone.ObstacleName = "Goal";
            triggerZone.AnimationTextureSequenceHelper = new int[23]{11,0, 49, 2, 49, 4, 49, 6, 49, 8, 49,
                                                       10, 49, 12, 49, 14, 49, 16, 49, 18, 49, 20, 49};
            triggerZone.AnimationTimingSequenceHelper = new int[14] { 13, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 5, 6 };
            // Goal keeps frame data yet has IsAnimated false, and it is the only entry with a
            // DepthLevel other than 0.
            triggerZone.IsAnimated = false;
            triggerZone.DepthLevel = 1;
            m_ObstacleMap["Goal"] = triggerZone;
            m_NameList.Add("Goal");

            triggerZone = new ObstacleData();
            triggerZone.TexturePositionHelper = new int[10] { 2, 2, 0, 69, 0, 70, 1, 69, 1, 70 };
            // This is the only entry with a non-zero VectorOffset, and it pairs a 2x2 grid with a
            // 64x32 rectangle rather than 64x64.
            triggerZone.VectorOffset = new Vector2(0, -16);
            triggerZone.GridSizeMin = new Point(2,2);
            triggerZone.RectangleSizes = new Vector2(64, 32);
            triggerZone.ObstacleName = "TreasureChest";
            triggerZone.AnimationTextureSequenceHelper = new int[59]{29,0, 69, 2, 69, 4, 69, 6, 69, 8, 69, 10, 69,
                                                       12, 69, 14, 69, 16, 69, 18, 69, 20, 69, 0, 71, 2, 71,
                                                       4, 71, 0, 73, 2, 73, 4, 73, 6, 73, 8, 73, 10, 73,
                                                       12, 73, 14, 73, 16, 73, 18, 73, 20, 73, 22, 73, 24, 73,
                                                       26, 73, 28, 73};
            // Three trailing values follow the 29 per-frame 66s, so the leading value is 32 = 29 +
            // 3.
            triggerZone.AnimationTimingSequenceHelper = new int[33] { 32, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 15, 3, 11 };
            triggerZone.IsAnimated = false;
            triggerZone.DepthLevel = 0;
            m_ObstacleMap["TreasureChest"] = triggerZone;
            m_NameList.Add("TreasureChest");

            triggerZone = new ObstacleData();
            triggerZone.TexturePositionHelper = new int[6] { 1, 2, 0, 12, 0, 13}; 
            triggerZone.VectorOffset = Vector2.Zero;
            triggerZone.GridSizeMin = new Point(1, 2);
            triggerZone.RectangleSizes = new Vector2(32, 64);
            triggerZone.ObstacleName = "Animal";
            triggerZone.AnimationTextureSequenceHelper = new int[47] { 23, 0, 12, 1, 12, 2, 12, 3, 12, 4, 12, 5, 12,
                                                       6, 12, 7, 12, 8, 12, 9, 12, 10, 12, 11, 12, 12, 12,
                                                       13, 12, 14, 12, 15, 12, 0, 14, 1, 14, 2, 14, 3, 14,
                                                       4, 14, 5, 14, 6, 14};
            triggerZone.AnimationTimingSequenceHelper = new int[26] { 25, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 7, 16 };
            triggerZone.IsAnimated = true;
            triggerZone.DepthLevel = 0;
            m_ObstacleMap["Animal"] = triggerZone;
            m_NameList.Add("Animal");

            triggerZone = new ObstacleData();
            triggerZone.TexturePositionHelper = new int[10] { 2, 2, 0, 75, 0, 76, 1, 75, 1, 76 };
            triggerZone.VectorOffset = new Vector2(0, 0);
            triggerZone.GridSizeMin = new Point(2, 2);
            // A 2x2 grid with a 32x64 rectangle shows that RectangleSizes is set independently of
            // GridSizeMin.
            triggerZone.RectangleSizes = new Vector2(32, 64);
            triggerZone.ObstacleName = "CheckPoint";
            triggerZone.AnimationTextureSequenceHelper = new int[51] { 25, 
                                                        0, 75, 2, 75, 4, 75, 6, 75, 8, 75,
                                                        0, 77, 2, 77, 4, 77, 6, 77, 8, 77,
                                                        0, 79, 2, 79, 4, 79, 6, 79, 8, 79,
                                                       10, 79,12, 79, 14, 79, 16, 79, 18, 79,
                                                       20, 79, 22, 79,
                                                        0, 81, 2, 81, 4, 81};
            // 25 per-frame values plus four trailing values give the leading 29.
            triggerZone.AnimationTimingSequenceHelper = new int[30] { 29, 66, 66, 66, 66, 66, 
                                                            66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66,
                                                            66, 66, 3, 12, 5, 5};
            triggerZone.IsAnimated = false;
            triggerZone.DepthLevel = 0;
            m_ObstacleMap["CheckPoint"] = triggerZone;
            m_NameList.Add("CheckPoint");

            triggerZone = new ObstacleData();
            triggerZone.TexturePositionHelper = new int[10] { 2, 2, 0, 59, 0, 60, 1, 59, 1, 60 };
            triggerZone.VectorOffset = new Vector2(0, 0);
            triggerZone.GridSizeMin = new Point(2, 2);
            triggerZone.RectangleSizes = new Vector2(64,64);
            triggerZone.ObstacleName = "TutorialBoard";
            // Under the count-first layout, these single-zero arrays mean zero frames and zero
            // timing entries, and IsAnimated stays false.
            triggerZone.AnimationTextureSequenceHelper = new int[1] { 0 };
            triggerZone.AnimationTimingSequenceHelper = new int[1] { 0 };
            triggerZone.IsAnimated = false;
            triggerZone.DepthLevel = 0;
            m_ObstacleMap["TutorialBoard"] = triggerZone;
            m_NameList.Add("TutorialBoard");
            #endregion

        }
        
        /// <summary>
        /// Returns the stored list itself, not a copy, so a caller that edits it changes what each
        /// cursor value selects.
        /// </summary>
        public static List<string> GetNameList() { return m_NameList; }

        /// <summary>
        /// GetObstacleDataGivenType returns a ObstalceData from CollectibleHelper depending
        /// on the parameter pass in.
        /// </summary>
        /// <param name="inName">Specific Collectible as a string</param>
        /// <returns>ObstacleData</returns>
        public static ObstacleData GetObstacleDataGivenType(string inName) { ObstacleData toReturn = new ObstacleData(m_ObstacleMap[inName]); return toReturn; }

        /// <summary>
        /// GetObstacleDataGivenIndex returns a ObstacleData depending on what has been
        /// requested by CollectiblesHelper.SetCurrentIndex()
        /// </summary>
        /// <returns>ObstacleData</returns>
        public static ObstacleData GetObstacleDataGivenIndex() { return m_ObstacleMap[m_NameList[m_CurrentIndex]]; }

        /// <summary>
        /// GetObstacleDataStringGivenIndex returns a String depending on the current index of 
        /// CollectiblesHelper.m_CurrentIndex
        /// </summary>
        /// <returns>String</returns>
        public static string GetObstacleDataStringGivenIndex() { return m_NameList[m_CurrentIndex]; }

        /// <summary>
        /// SetCurrentIndex increments/decrements the CollectiblesHelper.m_CurrentIndex 
        /// depending on the the parameter passed in.
        /// </summary>
        /// <param name="inHowMuch">-1 ++ 1</param>
        public static void SetCurrentIndex(int inHowMuch)
        {
            // Adds the step without wrapping; callers pass -1 or +1, but any size works, e.g.
            // cursor 2 plus 5 gives 7.
            m_CurrentIndex += inHowMuch;
            // Clamps the low end: cursor 0 with -1 gives -1, which is reset to 0. The <= also
            // rewrites an exact 0, with no effect.
            if (m_CurrentIndex <= 0)
                m_CurrentIndex = 0;

            // Clamps the high end using the map's count, which equals the list's 9, so cursor 8
            // with +1 gives 9 and is pulled back to 8; the cursor never wraps to the first entry.
            if (m_CurrentIndex > m_ObstacleMap.Count - 1)
                m_CurrentIndex = m_ObstacleMap.Count - 1;
            
        }
    }
}
