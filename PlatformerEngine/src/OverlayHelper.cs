/*
 * Builds a fixed catalogue of overlay and decoration tile definitions once, in the static
 * constructor, and lets callers look them up either by name or through a movable cursor. Each
 * definition is an ObstacleData stored in a name-keyed dictionary. A parallel list keeps the names
 * in registration order, so an integer position can be turned into a name and then into a
 * definition. SetCurrentIndex moves that shared position by a signed step and clamps it to the
 * catalogue, and the two index getters read whatever entry it currently points at. All state is
 * static, so every caller shares one catalogue and one cursor.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using LevelLibrary;

namespace PlatformerEngine
{
    /// <summary>
    /// Being static, the class has a single copy of each field for the whole program. The runtime
    /// runs the static constructor before any member is first used, so the lookups below find the
    /// entries already in place.
    /// </summary>
    static class OverlayHelper
    {
        /// <summary>
        /// Maps each definition name to its ObstacleData template. Keys use the default string
        /// comparer, so they are case-sensitive and unique. A missing key makes the indexer lookups
        /// below throw KeyNotFoundException instead of returning null.
        /// </summary>
        static private Dictionary<String, ObstacleData> m_ObstacleMap = new Dictionary<string, ObstacleData>();
        /// <summary>
        /// Holds the same names as the map keys, in the order the static constructor registers
        /// them, and this order is what gives each entry its cursor index. SetCurrentIndex uses the
        /// map count as the length of this list, so the two stay in step only while each name is
        /// added once.
        /// </summary>
        static private List<String> m_NameList = new List<string>();
        /// <summary>
        /// Cursor into m_NameList, shared by all callers. It starts at 0, so before any
        /// SetCurrentIndex call the index getters return the first registered entry,
        /// WFallSmallBody.
        /// </summary>
        static private int m_CurrentIndex = 0;

        /// <summary>
        /// Hands out the list object itself, not a new list. A caller that adds, removes or
        /// reorders names changes the order the cursor walks and can make the list disagree with
        /// the map.
        /// </summary>
        static public List<String> GetNameList()
        {
            return m_NameList;
        }

        /// <summary>
        /// Looks up the template by exact name and returns a new ObstacleData built by passing the
        /// stored entry to an ObstacleData constructor. The index-based getter skips this step. A
        /// null name throws ArgumentNullException and an unknown name throws KeyNotFoundException,
        /// and neither is caught here.
        /// </summary>
        static public ObstacleData GetObstacleDataGivenType(String inName)
        {
            ObstacleData outData = new ObstacleData(m_ObstacleMap[inName]);
            return outData;
        }

        /// <summary>
        /// Resolves the cursor in two steps: position to name through m_NameList, then name to
        /// template through m_ObstacleMap. It hands back the stored map entry without the
        /// constructor step that GetObstacleDataGivenType uses.
        /// </summary>
        static public ObstacleData GetObstacleDataGivenIndex()
        {
            // SetCurrentIndex keeps m_CurrentIndex within 0 to Count - 1 of the map, so the list
            // index here stays in range as long as the list has not been shortened through
            // GetNameList.
            return m_ObstacleMap[m_NameList[m_CurrentIndex]];
        }

        /// <summary>
        /// Returns only the name at the cursor, which is also the key GetObstacleDataGivenType
        /// accepts. Passing this result to that method yields the constructor-built form of the
        /// same entry GetObstacleDataGivenIndex returns.
        /// </summary>
        static public String GetObstacleDataStringGivenIndex()
        {
            return m_NameList[m_CurrentIndex];
        }

        /// <summary>
        /// The argument is a step added to the cursor, not a new position, and the result is then
        /// clamped to the catalogue. With 42 entries, a cursor at 40 moved by +5 becomes 45 and is
        /// clamped to 41. A cursor at 1 moved by -3 becomes -2 and is clamped to 0. Steps do not
        /// wrap from one end to the other, and a step of 0 leaves the cursor unchanged.
        /// </summary>
        static public void SetCurrentIndex(int inHowMuch)
        {
            m_CurrentIndex += inHowMuch;
            // Lower bound first: any result at or below zero is set to 0.
            if (m_CurrentIndex <= 0)
            {
                m_CurrentIndex = 0;
            }
            // The upper bound uses the map count, not the list count. The two are equal here
            // because every registered name is distinct, so the highest reachable index is 41,
            // AltSFallBigEnd.
            if (m_CurrentIndex > m_ObstacleMap.Count - 1)
            {
                m_CurrentIndex = m_ObstacleMap.Count - 1;
            }
        }

        /// <summary>
        /// Registers every definition, one braced block per entry. The field initializers have
        /// already created the empty map and list when this body runs, and it runs once, so the
        /// getters can rely on the catalogue being filled. Each block follows the same steps: build
        /// a fresh ObstacleData, set its texture, size and animation fields, then store it under
        /// its name and append that name to m_NameList.
        /// </summary>
        static OverlayHelper()
        {
            {
                // The inner braces give each block its own scope, so every block can declare a
                // local named tempData and create a separate ObstacleData. No two map entries
                // share one object.
                ObstacleData tempData = new ObstacleData();
                // The first two numbers repeat GridSizeMin (1 column, 1 row) and are followed by
                // one pair per cell. A 1 by 1 entry therefore has exactly one pair, here cell 0,
                // 20.
                tempData.TexturePositionHelper = new int[] { 1, 1, 0, 20 }; //(col, row)
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                // 32 by 32 is one grid cell. Multi-cell entries further down set this differently
                // from one another, so check each block instead of assuming a formula.
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "WFallSmallBody";
                // The leading 8 equals the number of column, row pairs that follow: columns 0
                // through 7, all on row 20. This is the same row as the single cell in
                // TexturePositionHelper, so the first frame pair matches that cell.
                tempData.AnimationTextureSequenceHelper = new int[] { 8, 0, 20, 1, 20, 2, 20, 3, 20, 4, 20, 5, 20, 6, 20, 7, 20 };
                // Likewise the leading 8 equals the count of timing values that follow, one 66 per
                // texture pair above. The two counts match in every animated entry of this
                // catalogue.
                tempData.AnimationTimingSequenceHelper = new int[] { 8, 66, 66, 66, 66, 66, 66, 66, 66 };
                // IsAnimated is true exactly in the entries whose two sequence arrays carry
                // frames. Static entries pair false with { 0 }.
                tempData.IsAnimated = true;
                // The dictionary key, ObstacleName and the list entry are the same string in each
                // block. A rename has to change all three, or name lookups and the name stored on
                // the object will disagree.
                m_ObstacleMap["WFallSmallBody"] = tempData;
                // Registration order sets the indices. This first entry is index 0 and each later
                // Add takes the next number, so inserting a block in the middle shifts every entry
                // after it.
                m_NameList.Add("WFallSmallBody");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 0, 21 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32f, 32f);
                tempData.ObstacleName = "WFallSmallEnd";
                // Same eight-frame layout as the entry above, moved down one row to 21, for both
                // the still cell and every frame.
                tempData.AnimationTextureSequenceHelper = new int[] { 8, 0, 21, 1, 21, 2, 21, 3, 21, 4, 21, 5, 21, 6, 21, 7, 21 };
                tempData.AnimationTimingSequenceHelper = new int[] { 8, 66, 66, 66, 66, 66, 66, 66, 66 };
                tempData.IsAnimated = true;
                m_ObstacleMap["WFallSmallEnd"] = tempData;
                m_NameList.Add("WFallSmallEnd");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 0, 22 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32f, 32f);
                tempData.ObstacleName = "WFallBigBody";
                // WFallBigBody and WFallBigEnd continue on rows 22 and 23. The four WFall entries
                // therefore occupy rows 20 through 23 of column 0, each with frames in columns 0
                // to 7 of its own row.
                tempData.AnimationTextureSequenceHelper = new int[] { 8, 0, 22, 1, 22, 2, 22, 3, 22, 4, 22, 5, 22, 6, 22, 7, 22 };
                tempData.AnimationTimingSequenceHelper = new int[] { 8, 66, 66, 66, 66, 66, 66, 66, 66 };
                tempData.IsAnimated = true;
                m_ObstacleMap["WFallBigBody"] = tempData;
                m_NameList.Add("WFallBigBody");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 0, 23 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32f, 32f);
                tempData.ObstacleName = "WFallBigEnd";
                tempData.AnimationTextureSequenceHelper = new int[] { 8, 0, 23, 1, 23, 2, 23, 3, 23, 4, 23, 5, 23, 6, 23, 7, 23 };
                tempData.AnimationTimingSequenceHelper = new int[] { 8, 66, 66, 66, 66, 66, 66, 66, 66 };
                tempData.IsAnimated = true;
                m_ObstacleMap["WFallBigEnd"] = tempData;
                m_NameList.Add("WFallBigEnd");
            }
            {
                ObstacleData tempData = new ObstacleData();
                // DecorA is the first non-animated entry: a single cell at 0, 18 with no frames.
                tempData.TexturePositionHelper = new int[] { 1, 1, 0, 18 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "DecorA";
                // A lone 0 gives a count of zero with nothing after it. Every non-animated entry
                // here uses this form for both sequence arrays.
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["DecorA"] = tempData;
                m_NameList.Add("DecorA");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 0, 19 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32f, 32f);
                tempData.ObstacleName = "DecorB";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["DecorB"] = tempData;
                m_NameList.Add("DecorB");
            }
            {
                ObstacleData tempData = new ObstacleData();
                // DecorC takes the cell next to DecorA, 1, 18. MultiDecorOverlayA later covers
                // these same two cells as one entry.
                tempData.TexturePositionHelper = new int[] { 1, 1, 1, 18 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "DecorC";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["DecorC"] = tempData;
                m_NameList.Add("DecorC");
            }
            {
                ObstacleData tempData = new ObstacleData();
                // The Overlay entries are registered in the order plain, D, C, B, so their cursor
                // order does not follow their letters. Plain sits at 1, 0, D at 0, 0 and C at 2,
                // 0.
                tempData.TexturePositionHelper = new int[] { 1, 1, 1, 0 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "ObstacleOverlay";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["ObstacleOverlay"] = tempData;
                m_NameList.Add("ObstacleOverlay");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 0, 0 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "ObstacleOverlayD";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["ObstacleOverlayD"] = tempData;
                m_NameList.Add("ObstacleOverlayD");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 2, 0 }; //(C,R)
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "ObstacleOverlayC";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["ObstacleOverlayC"] = tempData;
                m_NameList.Add("ObstacleOverlayC");
            }
            {
                ObstacleData tempData = new ObstacleData();
                // A 2 by 2 entry: the header 2, 2 matches GridSizeMin and four pairs follow. They
                // are listed column by column: column 0 rows 3 and 4, then column 1 rows 3 and 4.
                tempData.TexturePositionHelper = new int[] { 2, 2, 0, 3, 0, 4, 1, 3, 1, 4 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(2, 2);
                // Here RectangleSizes scales with the grid, 32 times 2 in each direction, giving
                // 64 by 64.
                tempData.RectangleSizes = new Vector2(32.0f * 2, 32.0f * 2);
                tempData.ObstacleName = "ObstacleOverlayB";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["ObstacleOverlayB"] = tempData;
                m_NameList.Add("ObstacleOverlayB");
            }
            {
                ObstacleData tempData = new ObstacleData();
                // The header 2, 3 is followed by six pairs, again column by column: column 0 rows
                // 55 to 57, then column 1 rows 55 to 57.
                tempData.TexturePositionHelper = new int[] { 2, 3, 0, 55, 0, 56, 0, 57, 1, 55, 1, 56, 1, 57 }; //(C,R)
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(2, 3);
                // Width is 32 times 2 = 64 and height is 32 times 3 = 96, one cell size per grid
                // column and row.
                tempData.RectangleSizes = new Vector2(32.0f * 2, 32.0f * 3);
                tempData.ObstacleName = "IceBigOverlay";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["IceBigOverlay"] = tempData;
                m_NameList.Add("IceBigOverlay");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 0, 65 }; //(C,R)
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "IceCube";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                // IceCube is the only entry that sets DepthLevel, to 1. All other entries keep
                // whatever value ObstacleData starts with.
                tempData.DepthLevel = 1;
                m_ObstacleMap["IceCube"] = tempData;
                m_NameList.Add("IceCube");
            }
            {
                ObstacleData tempData = new ObstacleData();
                // ObstacleOverlayE through ObstacleOverlayH are single cells on row 0, at columns
                // 5, 6, 7 and 8.
                tempData.TexturePositionHelper = new int[] { 1, 1, 5, 0 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "ObstacleOverlayE";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["ObstacleOverlayE"] = tempData;
                m_NameList.Add("ObstacleOverlayE");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 6, 0 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "ObstacleOverlayF";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["ObstacleOverlayF"] = tempData;
                m_NameList.Add("ObstacleOverlayF");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 7, 0 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "ObstacleOverlayG";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["ObstacleOverlayG"] = tempData;
                m_NameList.Add("ObstacleOverlayG");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 8, 0 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "ObstacleOverlayH";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["ObstacleOverlayH"] = tempData;
                m_NameList.Add("ObstacleOverlayH");
            }
            {
                ObstacleData tempData = new ObstacleData();
                // The header 2, 1 is followed by two pairs side by side on row 0, at columns 9 and
                // 10, just after ObstacleOverlayH at column 8.
                tempData.TexturePositionHelper = new int[] { 2, 1, 9, 0 , 10, 0};
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(2, 1);
                // RectangleSizes stays at one cell, 32 by 32, for this 2 by 1 entry, while the 2
                // by 2 and 2 by 3 entries above scale it. The later multi-cell row entries also
                // use this one-cell form.
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "ObstacleMultiOverlayA";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["ObstacleMultiOverlayA"] = tempData;
                m_NameList.Add("ObstacleMultiOverlayA");
            }
            {
                ObstacleData tempData = new ObstacleData();
                // Three pairs for a 3 by 1 grid, at columns 11 to 13 of row 0, matching
                // GridSizeMin of 3, 1.
                tempData.TexturePositionHelper = new int[] { 3, 1, 11, 0, 12, 0, 13, 0 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(3, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "ObstacleMultiOverlayB";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["ObstacleMultiOverlayB"] = tempData;
                m_NameList.Add("ObstacleMultiOverlayB");
            }
            {
                ObstacleData tempData = new ObstacleData();
                // DecorD through DecorJ continue row 19 one column at a time, from column 1 to
                // column 7, after DecorB at column 0.
                tempData.TexturePositionHelper = new int[] { 1, 1, 1, 19 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "DecorD";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["DecorD"] = tempData;
                m_NameList.Add("DecorD");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 2, 19 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "DecorE";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["DecorE"] = tempData;
                m_NameList.Add("DecorE");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 3, 19 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "DecorF";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["DecorF"] = tempData;
                m_NameList.Add("DecorF");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 4, 19 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "DecorG";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["DecorG"] = tempData;
                m_NameList.Add("DecorG");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 5, 19 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "DecorH";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["DecorH"] = tempData;
                m_NameList.Add("DecorH");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 6, 19 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "DecorI";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["DecorI"] = tempData;
                m_NameList.Add("DecorI");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 7, 19 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "DecorJ";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["DecorJ"] = tempData;
                m_NameList.Add("DecorJ");
            }
            {
                ObstacleData tempData = new ObstacleData();
                // Covers the same two cells as DecorA (0, 18) and DecorC (1, 18) as one 2 by 1
                // entry. The next four MultiDecorOverlay entries step along row 18 two columns at
                // a time and end at columns 8 and 9.
                tempData.TexturePositionHelper = new int[] { 2, 1, 0, 18, 1, 18 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(2, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "MultiDecorOverlayA";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["MultiDecorOverlayA"] = tempData;
                m_NameList.Add("MultiDecorOverlayA");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 2, 1, 2, 18, 3, 18 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(2, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "MultiDecorOverlayB";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["MultiDecorOverlayB"] = tempData;
                m_NameList.Add("MultiDecorOverlayB");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 2, 1, 4, 18, 5, 18 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(2, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "MultiDecorOverlayC";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["MultiDecorOverlayC"] = tempData;
                m_NameList.Add("MultiDecorOverlayC");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 2, 1, 6, 18, 7, 18 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(2, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "MultiDecorOverlayD";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["MultiDecorOverlayD"] = tempData;
                m_NameList.Add("MultiDecorOverlayD");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 2, 1, 8, 18, 9, 18 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(2, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "MultiDecorOverlayE";
                tempData.AnimationTextureSequenceHelper = new int[] { 0 };
                tempData.AnimationTimingSequenceHelper = new int[] { 0 };
                tempData.IsAnimated = false;
                m_ObstacleMap["MultiDecorOverlayE"] = tempData;
                m_NameList.Add("MultiDecorOverlayE");
            }
            {
                ObstacleData tempData = new ObstacleData();
                // SFallSmallBody repeats WFallSmallBody's texture cell, frame pairs and timing
                // exactly, yet it is a separate ObstacleData with its own name and index. The same
                // holds for SFallSmallEnd, SFallBigBody and SFallBigEnd against their WFall
                // counterparts.
                tempData.TexturePositionHelper = new int[] { 1, 1, 0, 20 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "SFallSmallBody";
                tempData.AnimationTextureSequenceHelper = new int[] { 8, 0, 20, 1, 20, 2, 20, 3, 20, 4, 20, 5, 20, 6, 20, 7, 20 };
                tempData.AnimationTimingSequenceHelper = new int[] { 8, 66, 66, 66, 66, 66, 66, 66, 66 };
                tempData.IsAnimated = true;
                m_ObstacleMap["SFallSmallBody"] = tempData;
                m_NameList.Add("SFallSmallBody");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 0, 21 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32f, 32f);
                tempData.ObstacleName = "SFallSmallEnd";
                tempData.AnimationTextureSequenceHelper = new int[] { 8, 0, 21, 1, 21, 2, 21, 3, 21, 4, 21, 5, 21, 6, 21, 7, 21 };
                tempData.AnimationTimingSequenceHelper = new int[] { 8, 66, 66, 66, 66, 66, 66, 66, 66 };
                tempData.IsAnimated = true;
                m_ObstacleMap["SFallSmallEnd"] = tempData;
                m_NameList.Add("SFallSmallEnd");
            }
            {
                ObstacleData tempData = new ObstacleData();
                // SFallMediumBody and SFallMediumEnd use rows 61 and 62, which no WFall entry has.
                // They are registered between the small and big SFall pairs, so they sit between
                // them in cursor order.
                tempData.TexturePositionHelper = new int[] { 1, 1, 0, 61 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32.0f, 32.0f);
                tempData.ObstacleName = "SFallMediumBody";
                tempData.AnimationTextureSequenceHelper = new int[] { 8, 0, 61, 1, 61, 2, 61, 3, 61, 4, 61, 5, 61, 6, 61, 7, 61 };
                tempData.AnimationTimingSequenceHelper = new int[] { 8, 66, 66, 66, 66, 66, 66, 66, 66 };
                tempData.IsAnimated = true;
                m_ObstacleMap["SFallMediumBody"] = tempData;
                m_NameList.Add("SFallMediumBody");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 0, 62 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32f, 32f);
                tempData.ObstacleName = "SFallMediumEnd";
                tempData.AnimationTextureSequenceHelper = new int[] { 8, 0, 62, 1, 62, 2, 62, 3, 62, 4, 62, 5, 62, 6, 62, 7, 62 };
                tempData.AnimationTimingSequenceHelper = new int[] { 8, 66, 66, 66, 66, 66, 66, 66, 66 };
                tempData.IsAnimated = true;
                m_ObstacleMap["SFallMediumEnd"] = tempData;
                m_NameList.Add("SFallMediumEnd");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 0, 22 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32f, 32f);
                tempData.ObstacleName = "SFallBigBody";
                tempData.AnimationTextureSequenceHelper = new int[] { 8, 0, 22, 1, 22, 2, 22, 3, 22, 4, 22, 5, 22, 6, 22, 7, 22 };
                tempData.AnimationTimingSequenceHelper = new int[] { 8, 66, 66, 66, 66, 66, 66, 66, 66 };
                tempData.IsAnimated = true;
                m_ObstacleMap["SFallBigBody"] = tempData;
                m_NameList.Add("SFallBigBody");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 0, 23 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32f, 32f);
                tempData.ObstacleName = "SFallBigEnd";
                tempData.AnimationTextureSequenceHelper = new int[] { 8, 0, 23, 1, 23, 2, 23, 3, 23, 4, 23, 5, 23, 6, 23, 7, 23 };
                tempData.AnimationTimingSequenceHelper = new int[] { 8, 66, 66, 66, 66, 66, 66, 66, 66 };
                tempData.IsAnimated = true;
                m_ObstacleMap["SFallBigEnd"] = tempData;
                m_NameList.Add("SFallBigEnd");
            }
            {
                ObstacleData tempData = new ObstacleData();
                // SFallBreak on row 63 has the same eight-frame, 66-each layout as the other SFall
                // entries.
                tempData.TexturePositionHelper = new int[] { 1, 1, 0, 63 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32f, 32f);
                tempData.ObstacleName = "SFallBreak";
                tempData.AnimationTextureSequenceHelper = new int[] { 8, 0, 63, 1, 63, 2, 63, 3, 63, 4, 63, 5, 63, 6, 63, 7, 63 };
                tempData.AnimationTimingSequenceHelper = new int[] { 8, 66, 66, 66, 66, 66, 66, 66, 66 };
                tempData.IsAnimated = true;
                m_ObstacleMap["SFallBreak"] = tempData;
                m_NameList.Add("SFallBreak");
            }
            {
                ObstacleData tempData = new ObstacleData();
                // The four AltSFall entries repeat the small and big body/end pattern on rows 102
                // to 105, with the same eight-frame, 66-each timing.
                tempData.TexturePositionHelper = new int[] { 1, 1, 0, 102 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32f, 32f);
                tempData.ObstacleName = "AltSFallSmallBody";
                tempData.AnimationTextureSequenceHelper = new int[] { 8, 0, 102, 1, 102, 2, 102, 3, 102, 4, 102, 5, 102, 6, 102, 7, 102 };
                tempData.AnimationTimingSequenceHelper = new int[] { 8, 66, 66, 66, 66, 66, 66, 66, 66 };
                tempData.IsAnimated = true;
                m_ObstacleMap["AltSFallSmallBody"] = tempData;
                m_NameList.Add("AltSFallSmallBody");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 0, 103 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32f, 32f);
                tempData.ObstacleName = "AltSFallSmallEnd";
                tempData.AnimationTextureSequenceHelper = new int[] { 8, 0, 103, 1, 103, 2, 103, 3, 103, 4, 103, 5, 103, 6, 103, 7, 103 };
                tempData.AnimationTimingSequenceHelper = new int[] { 8, 66, 66, 66, 66, 66, 66, 66, 66 };
                tempData.IsAnimated = true;
                m_ObstacleMap["AltSFallSmallEnd"] = tempData;
                m_NameList.Add("AltSFallSmallEnd");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 0, 104 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32f, 32f);
                tempData.ObstacleName = "AltSFallBigBody";
                tempData.AnimationTextureSequenceHelper = new int[] { 8, 0, 104, 1, 104, 2, 104, 3, 104, 4, 104, 5, 104, 6, 104, 7, 104 };
                tempData.AnimationTimingSequenceHelper = new int[] { 8, 66, 66, 66, 66, 66, 66, 66, 66 };
                tempData.IsAnimated = true;
                m_ObstacleMap["AltSFallBigBody"] = tempData;
                m_NameList.Add("AltSFallBigBody");
            }
            {
                ObstacleData tempData = new ObstacleData();
                tempData.TexturePositionHelper = new int[] { 1, 1, 0, 105 };
                tempData.VectorOffset = Vector2.Zero;
                tempData.GridSizeMin = new Point(1, 1);
                tempData.RectangleSizes = new Vector2(32f, 32f);
                tempData.ObstacleName = "AltSFallBigEnd";
                tempData.AnimationTextureSequenceHelper = new int[] { 8, 0, 105, 1, 105, 2, 105, 3, 105, 4, 105, 5, 105, 6, 105, 7, 105 };
                tempData.AnimationTimingSequenceHelper = new int[] { 8, 66, 66, 66, 66, 66, 66, 66, 66 };
                tempData.IsAnimated = true;
                // AltSFallBigEnd is the last of the 42 registrations, at index 41, where
                // SetCurrentIndex stops moving upward. A block added after it becomes the new
                // upper limit.
                m_ObstacleMap["AltSFallBigEnd"] = tempData;
                m_NameList.Add("AltSFallBigEnd");
            }
        }
    }
}
