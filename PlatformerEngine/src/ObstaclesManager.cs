/*
 * Keeps every placed piece of a grid-based level in four lists (obstacles, collectibles, overlays,
 * enemies) and serves both the level editor and play. Editor commands act on the list chosen by
 * the current add mode, and each list has its own selection index and Selected flag. The Add...
 * entry points turn a helper template into a constructed piece whose world point comes from
 * GetTilePointAndUpdateMax, which also grows the level bounds. Update removes inactive pieces,
 * handles editor clicks in EDIT mode and updates every list, and Draw sorts pieces by depth for
 * DrawMiddle and DrawFront to finish. LoadObstacles must be followed by AddChilds to relink
 * pieces, and SaveObstacles writes all piece data out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using LevelLibrary;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Intermediate;
using System.Xml;
using GameLibraries;
namespace PlatformerEngine
{
    /// <summary>
    /// Owns every placed level piece, split into four editable lists: obstacles, collectibles,
    /// overlays and enemies. Each list keeps its own selection index, and m_CurrentAddMode decides
    /// which list the editor commands act on.
    /// </summary>
    public class ObstaclesManager
    {

        /// <summary>
        /// Marked serializable so a player's name and position can be written out with the level
        /// data.
        /// </summary>
        [Serializable]
        public struct PlayerData
        {
            public string name;
            public Vector2 position;
        }
        #region attributes
        /// <summary>
        /// Chooses which of the four lists and which selection index the editor commands use.
        /// </summary>
        private AddMode m_CurrentAddMode;
        /// <summary>
        /// Holds solid blocks, traps, switches, doors and environment pieces in the order they were
        /// added. That order matters in several places: it decides the numeric suffix
        /// GetSuitableName gives, the order pieces draw in at each depth, the order of the cached
        /// geom list and the order in which SaveObstacles writes them. m_CurrentIndex points into
        /// this list.
        /// </summary>
        private List<Obstacles> m_ObstaclesList;
        /// <summary>
        /// Holds plain collectibles, goals, checkpoints, treasure chests, animals and tutorial
        /// boards. Update treats entries whose template name is Goal differently from the rest, and
        /// ClearCollectibles removes inactive entries from it at the start of every Update.
        /// m_CurrentIndexForCollectibles points into it.
        /// </summary>
        private List<Obstacles> m_CollectiblesList;
        /// <summary>
        /// Overlays are typed by their Lay base, so the draw, update, refresh and game-mode loops
        /// call them through that type. They take part in selection, mouse picking, drawing and
        /// saving, but the GamePlayMode setter skips them and no clear pass removes inactive
        /// overlays.
        /// </summary>
        private List<Lay> m_OverlaysList;
        /// <summary>
        /// Holds enemies together with the movement markers. Unlike the other three lists, its
        /// entries are not sorted by depth: DrawMiddle draws every one of them, and on each Update
        /// every non-marker entry receives the marker geoms collected from this same list.
        /// </summary>
        private List<Obstacles> m_EnemyList;
        /// <summary>
        /// The Front and Middle lists are rebuilt by Draw on every frame and read by DrawFront and
        /// DrawMiddle. They hold no state of their own between frames.
        /// </summary>
        private List<Obstacles> m_ObstaclesListFront;
        private List<Obstacles> m_CollectiblesListFront;
        private List<Lay> m_OverlaysListFront;
        private List<Obstacles> m_ObstaclesListMiddle;
        private List<Obstacles> m_CollectiblesListMiddle;
        private List<Lay> m_OverlaysListMiddle;
        /// <summary>
        /// Holds the ropes, rope heads, rope ends, rings, poles and thin ledges. These are also in
        /// m_ObstaclesList, so a removal has to happen in both lists.
        /// </summary>
        private List<Obstacles> m_ObstaclesEnvironmentList;
        /// <summary>
        /// One scratch list shared by the Get...GivenType queries and the Clear... passes. Every
        /// use clears it first, so a list returned by one query is emptied by the next call.
        /// </summary>
        private List<Obstacles> m_tempListOfObstacles;



        /// <summary>
        /// The two shared sprite sheets given to every non-enemy piece. The Add... methods read
        /// these fields at the moment a piece is built, so the sheets must be set through the
        /// properties before any piece is added or loaded, or the pieces are built with whatever
        /// the fields held then.
        /// </summary>
        protected Texture2D m_SpriteSheetTextureP1;
        /// <summary>
        /// Several Add... methods assign only the first sheet after construction, so for those
        /// pieces this second sheet arrives only if their constructor takes it as an argument.
        /// </summary>
        protected Texture2D m_SpriteSheetTextureP2;
        /// <summary>
        /// Passed into every piece constructor. The constructor also uses its service container
        /// once to fetch the input handler.
        /// </summary>
        protected Game m_Game;
        /// <summary>
        /// Passed by ref into each piece constructor. HandleMouseInput also reads its Offset to
        /// turn mouse pixels into world pixels before dividing them into grid cells.
        /// </summary>
        protected Camera m_Camera;
        /// <summary>
        /// Every piece is created against this simulator. HandleMouseInput calls its Collide with
        /// the mouse point to find the geom under the cursor, so picking only finds pieces whose
        /// geoms live in this simulator.
        /// </summary>
        protected PhysicsSimulator m_PhysicsSimulator;
        /// <summary>
        /// The largest grid X and Y any piece has reached, counting its size. It only grows while
        /// pieces are placed and is never reset here.
        /// </summary>
        protected Vector2 m_MaxPoints = Vector2.Zero;
        /// <summary>
        /// Size of one grid cell in pixels. Grid positions are multiplied by it to get world
        /// positions.
        /// </summary>
        protected Vector2 m_GridSize;
        /// <summary>
        /// Passed by ref into the pieces that react to the player, such as big obstacles, spring
        /// traps, bear traps, doors, collectibles and the goal.
        /// </summary>
        protected Player m_Player;
        /// <summary>
        /// Scratch list filled by SaveObstacles from all four lists on each save and emptied again
        /// by ClearAllObstacles.
        /// </summary>
        protected List<ObstacleData> m_AllObstacleData;
        /// <summary>
        /// Set by SetGameMode and handed by ref to every existing piece. Update compares it with
        /// EDIT each frame to decide whether mouse editing runs.
        /// </summary>
        protected GameMode m_GameMode;
        /// <summary>
        /// Backing field of the GamePlayMode property, whose setter also pushes the value into
        /// obstacles, collectibles and enemies.
        /// </summary>
        protected GamePlayMode m_GamePlayMode;
        /// <summary>
        /// Passed by ref into each GoalItem when it is constructed, so it should be set before
        /// goals are placed or loaded.
        /// </summary>
        protected TerrainSection m_TerrainSectionRef;
        /// <summary>
        /// Replaced with a new XmlSerializer for ObstacleData on every call to SaveObstacles.
        /// </summary>
        public XmlSerializer m_Serializer;
        /// <summary>
        /// Selection index for m_ObstaclesList. The CurrentIndex property also returns and sets
        /// this one in ENEMIES mode.
        /// </summary>
        private int m_CurrentIndex;
        /// <summary>
        /// Selection index into m_OverlaysList. The overlay selection methods clamp it to the list
        /// range, and ClearAllObstacles resets it to 0.
        /// </summary>
        private int m_CurrentIndexForOverlay;
        /// <summary>
        /// Selection index into m_CollectiblesList. Besides the selection methods,
        /// ClearCollectibles pulls it back to the last entry after removals.
        /// </summary>
        private int m_CurrentIndexForCollectibles;
        /// <summary>
        /// Selection index into m_EnemyList. The enemy accessors, edit commands and enemy selection
        /// methods use it, but the CurrentIndex property does not read or write it.
        /// </summary>
        private int m_CurrentIndexForEnemies;
        /// <summary>
        /// Stored by SetMiniGameManager and passed by ref into each GoalItem built afterwards.
        /// </summary>
        protected MiniGameManager m_MiniGameManager;
        protected RisingLava m_RisingLava;
        /// <summary>
        /// Input service fetched once in the constructor. HandleMouseInput reads the current and
        /// previous mouse states and the keyboard state through it.
        /// </summary>
        protected IInputHandler m_IHandler;
        /// <summary>
        /// Backing field of AddModeChanged. Inside this class only HandleMouseInput sets it, and
        /// only the property setter can clear it.
        /// </summary>
        protected bool m_AddModeChangedDueToClick;
        /// <summary>
        /// Grid offset added when a piece is placed and subtracted from editor click positions.
        /// Stored grid positions are therefore relative to this point.
        /// </summary>
        protected Vector2 m_StartGridPoint;
        /// <summary>
        /// Cached geoms of m_ObstaclesList. The cache counts as stale only when its count differs
        /// from the obstacle count.
        /// </summary>
        protected List<Geom> m_TempGeomList;
        private IAsyncResult result;
        private object stateobj;
        private bool GameSaveRequested;
        private GamePadState currentState;
        #endregion
        #region accessors
        /// <summary>
        /// Returns "FRONT" when the active list is empty, because dd starts as FRONT.
        /// </summary>
        public string CurrentDrawDepth
        {
            get
            {
                // Stays FRONT if the active list is empty, so the editor shows FRONT when nothing
                // is selected.
                DRAWDEPTH dd = DRAWDEPTH.FRONT;
                string sString = "";
                // Each branch checks only that its list is non-empty before indexing, so that
                // list's stored index must already be in range. The selection methods clamp the
                // indexes, and ClearUnusedObstacles and ClearCollectibles pull theirs back after
                // removals.
                if (m_CurrentAddMode == AddMode.OVERLAY)
                {
                    if (m_OverlaysList.Count != 0)
                    {
                        dd = m_OverlaysList[m_CurrentIndexForOverlay].CurrentDrawDepth;
                    }
                }
                else if (m_CurrentAddMode == AddMode.COLLECTIBLES)
                {
                    if (m_CollectiblesList.Count != 0)
                    {
                        dd = m_CollectiblesList[m_CurrentIndexForCollectibles].CurrentDrawDepth;
                    }
                }
                else if (m_CurrentAddMode == AddMode.OBSTACLES)
                {
                    if (m_ObstaclesList.Count != 0)
                    {
                        dd = m_ObstaclesList[m_CurrentIndex].CurrentDrawDepth;
                    }
                }
                else if (m_CurrentAddMode == AddMode.ENEMIES)
                {
                    if (m_EnemyList.Count != 0)
                    {
                        dd = m_EnemyList[m_CurrentIndexForEnemies].CurrentDrawDepth;
                    }
                }
                // Only BACK and FRONT are matched by name; any other DRAWDEPTH value is reported
                // as MIDDLE, which is also how Draw treats a depth that is neither BACK nor MIDDLE
                // in the opposite direction.
                if (dd == DRAWDEPTH.BACK)
                {
                    sString = "BACK";
                }
                else if (dd == DRAWDEPTH.FRONT)
                {
                    sString = "FRONT";
                }
                else
                {
                    sString = "MIDDLE";
                }

                return sString;
            }
        }
        /// <summary>
        /// Returns an empty string when the active list is empty.
        /// </summary>
        public string CurrentObstacleName
        {
            get
            {
                // The result is the instance name given at add time, such as "Door2", which is the
                // key that GetObstacleGivenName and the Commit... methods search for.
                string sString = "";
                if (m_CurrentAddMode == AddMode.OVERLAY)
                {
                    if (m_OverlaysList.Count != 0)
                    {
                        sString = m_OverlaysList[m_CurrentIndexForOverlay].ObstacleName;
                    }
                }
                else if (m_CurrentAddMode == AddMode.COLLECTIBLES)
                {
                    if (m_CollectiblesList.Count != 0)
                    {
                        sString = m_CollectiblesList[m_CurrentIndexForCollectibles].ObstacleName;
                    }
                }
                else if (m_CurrentAddMode == AddMode.OBSTACLES)
                {
                    if (m_ObstaclesList.Count != 0)
                    {
                        sString = m_ObstaclesList[m_CurrentIndex].ObstacleName;
                    }
                }
                else if (m_CurrentAddMode == AddMode.ENEMIES)
                {
                    if (m_EnemyList.Count != 0)
                    {
                        sString = m_EnemyList[m_CurrentIndexForEnemies].ObstacleName;
                    }
                }
                return sString;
            }
        }
        /// <summary>
        /// Returns the selected piece's grid position, which is relative to m_StartGridPoint, or
        /// zero when the active list is empty.
        /// </summary>
        public Vector2 CurrentObstaclePosition
        {
            get
            {
                // Vector2.Zero also serves as the empty-list result, so a caller cannot tell an
                // empty list from a selected piece stored at relative cell (0,0).
                Vector2 v = Vector2.Zero;
                if (m_CurrentAddMode == AddMode.OVERLAY)
                {
                    if (m_OverlaysList.Count != 0)
                    {
                        v = m_OverlaysList[m_CurrentIndexForOverlay].ObstacleData.GridPosition;
                    }
                }
                else if (m_CurrentAddMode == AddMode.COLLECTIBLES)
                {
                    if (m_CollectiblesList.Count != 0)
                    {
                        v = m_CollectiblesList[m_CurrentIndexForCollectibles].ObstacleData.GridPosition;
                    }
                }
                else if (m_CurrentAddMode == AddMode.OBSTACLES)
                {
                    if (m_ObstaclesList.Count != 0)
                    {
                        v = m_ObstaclesList[m_CurrentIndex].ObstacleData.GridPosition;
                    }
                }
                else if (m_CurrentAddMode == AddMode.ENEMIES)
                {
                    if (m_EnemyList.Count != 0)
                    {
                        v = m_EnemyList[m_CurrentIndexForEnemies].ObstacleData.GridPosition;
                    }
                }
                return v;
            }
        }
        /// <summary>
        /// Size of the selected piece in grid cells, or Point.Zero when the active list is empty.
        /// </summary>
        public Point CurrentObstacleSize
        {
            get
            {
                // Point.Zero doubles as the empty-list result. A placed piece starts with
                // GridCount equal to its template's GridSizeMin and changes only through resizing.
                Point p = Point.Zero;
                if (m_CurrentAddMode == AddMode.OVERLAY)
                {
                    if (m_OverlaysList.Count != 0)
                    {
                        p = m_OverlaysList[m_CurrentIndexForOverlay].ObstacleData.GridCount;
                    }
                }
                else if (m_CurrentAddMode == AddMode.COLLECTIBLES)
                {
                    if (m_CollectiblesList.Count != 0)
                    {
                        p = m_CollectiblesList[m_CurrentIndexForCollectibles].ObstacleData.GridCount;
                    }
                }
                else if (m_CurrentAddMode == AddMode.OBSTACLES)
                {
                    if (m_ObstaclesList.Count != 0)
                    {
                        p = m_ObstaclesList[m_CurrentIndex].ObstacleData.GridCount;
                    }
                }
                else if (m_CurrentAddMode == AddMode.ENEMIES)
                {
                    if (m_EnemyList.Count != 0)
                    {
                        p = m_EnemyList[m_CurrentIndexForEnemies].ObstacleData.GridCount;
                    }
                }
                return p;
            }
        }
        public AddMode AddMode
        {
            // Read-only here; the mode changes only through ChangeCurrentlySelectedAddMode, which
            // HandleMouseInput also calls when a click lands on a piece in another list.
            get { return m_CurrentAddMode; }
        }
        /// <summary>
        /// Set when a mouse click selects a piece in a list other than the current one. The caller
        /// reads it and clears it.
        /// </summary>
        public bool AddModeChanged
        {
            get { return m_AddModeChangedDueToClick; }
            set { m_AddModeChangedDueToClick = value; }
        }
        public TerrainSection TerrainSectionRef
        {
            get
            {
                return m_TerrainSectionRef;
            }
            set
            {
                // Only the field is replaced. Goals already built were handed the earlier value by
                // ref at construction, so only goals added after this setter runs are built with
                // the new section.
                m_TerrainSectionRef = value;
            }
        }
        public MiniGameManager MiniGameManager
        {
            get
            {
                return m_MiniGameManager;
            }
        }

        /// <summary>
        /// The manager is stored here so that goal collectibles created afterwards receive it by
        /// ref. Goals added before this call get whatever value was stored at that time.
        /// </summary>
        public void SetMiniGameManager(ref MiniGameManager inMiniGameManager)
        {
            // Only the reference held by the caller's variable is copied into the field; nothing
            // is written back through the ref parameter.
            m_MiniGameManager = inMiniGameManager;
        }

        public Texture2D SpriteSheetTextureP1
        {
            get { return m_SpriteSheetTextureP1; }
            // Changing a sheet after pieces exist does not touch them, because the setter only
            // replaces the field; only pieces added afterwards are built with the new texture.
            set { m_SpriteSheetTextureP1 = value; }
        }

        public Texture2D SpriteSheetTextureP2
        {
            get { return m_SpriteSheetTextureP2; }
            set { m_SpriteSheetTextureP2 = value; }
        }

        /// <summary>
        /// In ENEMIES mode this reads and writes m_CurrentIndex, not m_CurrentIndexForEnemies.
        /// </summary>
        public int CurrentIndex
        {
            get
            {
                if (m_CurrentAddMode == AddMode.OVERLAY)
                {
                    return m_CurrentIndexForOverlay;
                }
                else if (m_CurrentAddMode == AddMode.COLLECTIBLES)
                {
                    return m_CurrentIndexForCollectibles;
                }
                else
                {
                    return m_CurrentIndex;
                }
            }
            set
            {
                // No clamping and no Selected flag changes happen here, unlike the
                // ChangeCurrentSelectedIndex methods, so a caller setting the index directly must
                // keep it within the active list and handle the flags itself.
                if (m_CurrentAddMode == AddMode.OVERLAY)
                {
                    m_CurrentIndexForOverlay = value;
                }
                else if (m_CurrentAddMode == AddMode.COLLECTIBLES)
                {
                    m_CurrentIndexForCollectibles = value;
                }
                else
                {
                    m_CurrentIndex = value;
                }
            }
        }
        public Vector2 MaxPoints
        {
            // Measured in grid cells, not pixels, and it includes the m_StartGridPoint offset,
            // since GetTilePointAndUpdateMax adds that offset before measuring. Multiply by the
            // grid size for a pixel extent.
            get { return m_MaxPoints; }
        }
        #endregion

        #region Scale(percentage)
        /// <summary>
        /// Scales only the pieces in m_ObstaclesList. Overlays, collectibles and enemies keep their
        /// size.
        /// </summary>
        public void Scale(float inPercentage)
        {
            // Every obstacle receives the same percentage together with an empty Rectangle. The
            // lists, selection indexes and m_MaxPoints are not changed by scaling.
            foreach(Obstacles o in m_ObstaclesList)
            {
                o.CameraScale(inPercentage, new Rectangle());
            }
        }
        #endregion

        #region ChangeCurrentSelectedIndexEnemies
        /// <summary>
        /// Moves the enemy selection by an offset, clamped to the list range. For example, with 5
        /// enemies, index 3 and an offset of +4, the result is 4. The selection flag is cleared on
        /// the old piece and set on the new one.
        /// </summary>
        public void ChangeCurrentSelectedIndexEnemies(int moveByHowHuch)
        {
            int oldIndex = m_CurrentIndexForEnemies;

            // The old index is clamped first so the deselect stays inside the list even after
            // pieces were removed.
            if (oldIndex <= 0)
            {
                oldIndex = 0;
            }
            else if (oldIndex > m_EnemyList.Count - 1)
            {
                oldIndex = m_EnemyList.Count - 1;
            }

            m_CurrentIndexForEnemies += moveByHowHuch;

            // The lower clamp also catches an empty list: Count - 1 is -1 there, so the else
            // branch would give -1, and this branch sets 0 first when the index is 0 or below.
            if (m_CurrentIndexForEnemies <= 0)
            {
                m_CurrentIndexForEnemies = 0;
            }
            else if (m_CurrentIndexForEnemies > m_EnemyList.Count - 1)
            {
                m_CurrentIndexForEnemies = m_EnemyList.Count - 1;
            }

            // With an empty list nothing is flagged, but the index is still left at 0 or -1.
            if (m_EnemyList.Count != 0)
            {
                // With an offset of 0, oldIndex equals the new index, so the flag is cleared and
                // then set again on the same piece; the edit commands rely on exactly this to
                // re-flag the current selection after changing a piece.
                m_EnemyList[oldIndex].Selected = false;
                m_EnemyList[m_CurrentIndexForEnemies].Selected = true;
            }


        }
        #endregion

        #region ChangeCurrentSelectedIndexEnemies
        /// <summary>
        /// Same as ChangeCurrentSelectedIndexEnemies, but jumps to an absolute index, clamped to
        /// the list range.
        /// </summary>
        public void ChangeCurrentSelectedIndexEnemiesTo(int newIndex)
        {
            int oldIndex = m_CurrentIndexForEnemies;

            if (oldIndex <= 0)
            {
                oldIndex = 0;
            }
            else if (oldIndex > m_EnemyList.Count - 1)
            {
                oldIndex = m_EnemyList.Count - 1;
            }

            // newIndex may be any int. Negative values land on 0 and values past the end land on
            // the last entry: for example, a newIndex of 9 with 3 enemies gives 2.
            m_CurrentIndexForEnemies = newIndex;

            if (m_CurrentIndexForEnemies <= 0)
            {
                m_CurrentIndexForEnemies = 0;
            }
            else if (m_CurrentIndexForEnemies > m_EnemyList.Count - 1)
            {
                m_CurrentIndexForEnemies = m_EnemyList.Count - 1;
            }

            if (m_EnemyList.Count != 0)
            {
                m_EnemyList[oldIndex].Selected = false;
                m_EnemyList[m_CurrentIndexForEnemies].Selected = true;
            }


        }
        #endregion

        #region ChangeCurrentSelectedIndexOverlayTo
        /// <summary>
        /// Relative move of the overlay selection. The clamping and reselect rules are the same as
        /// for enemies.
        /// </summary>
        public void ChangeCurrentSelectedIndexOverlay(int moveByHowHuch)
        {
            int oldIndex = m_CurrentIndexForOverlay;

            if (oldIndex <= 0)
            {
                oldIndex = 0;
            }
            else if (oldIndex > m_OverlaysList.Count - 1)
            {
                oldIndex = m_OverlaysList.Count - 1;
            }

            // Example: with 4 overlays, index 0 and an offset of -1, the sum is -1 and the lower
            // clamp brings it back to 0, so moving before the first overlay stays on it and
            // re-flags it.
            m_CurrentIndexForOverlay += moveByHowHuch;

            if (m_CurrentIndexForOverlay <= 0)
            {
                m_CurrentIndexForOverlay = 0;
            }
            else if (m_CurrentIndexForOverlay > m_OverlaysList.Count - 1)
            {
                m_CurrentIndexForOverlay = m_OverlaysList.Count - 1;
            }

            if (m_OverlaysList.Count != 0)
            {
                m_OverlaysList[oldIndex].Selected = false;
                m_OverlaysList[m_CurrentIndexForOverlay].Selected = true;
            }


        }
        #endregion

        #region ChangeCurrentSelectedIndexCollectibles
        /// <summary>
        /// Absolute jump of the collectible selection, clamped to the list range.
        /// </summary>
        public void ChangeCurrentSelectedIndexCollectiblesTo(int newIndex)
        {
            int oldIndex = m_CurrentIndexForCollectibles;

            if (oldIndex <= 0)
            {
                oldIndex = 0;
            }
            else if (oldIndex > m_CollectiblesList.Count - 1)
            {
                oldIndex = m_CollectiblesList.Count - 1;
            }

            // HandleMouseInput passes the position of the clicked entry within this same list, so
            // for that caller the value is already inside the range and the clamp changes nothing.
            m_CurrentIndexForCollectibles = newIndex;

            if (m_CurrentIndexForCollectibles <= 0)
            {
                m_CurrentIndexForCollectibles = 0;
            }
            else if (m_CurrentIndexForCollectibles > m_CollectiblesList.Count - 1)
            {
                m_CurrentIndexForCollectibles = m_CollectiblesList.Count - 1;
            }

            if (m_CollectiblesList.Count != 0)
            {
                m_CollectiblesList[oldIndex].Selected = false;
                m_CollectiblesList[m_CurrentIndexForCollectibles].Selected = true;
            }


        }
        #endregion

        #region ChangeCurrentSelectedIndexOverlayTo
        /// <summary>
        /// Absolute jump of the overlay selection, clamped to the list range.
        /// </summary>
        public void ChangeCurrentSelectedIndexOverlayTo(int newIndex)
        {
            int oldIndex = m_CurrentIndexForOverlay;

            if (oldIndex <= 0)
            {
                oldIndex = 0;
            }
            else if (oldIndex > m_OverlaysList.Count - 1)
            {
                oldIndex = m_OverlaysList.Count - 1;
            }

            m_CurrentIndexForOverlay = newIndex;

            if (m_CurrentIndexForOverlay <= 0)
            {
                m_CurrentIndexForOverlay = 0;
            }
            else if (m_CurrentIndexForOverlay > m_OverlaysList.Count - 1)
            {
                m_CurrentIndexForOverlay = m_OverlaysList.Count - 1;
            }

            if (m_OverlaysList.Count != 0)
            {
                m_OverlaysList[oldIndex].Selected = false;
                m_OverlaysList[m_CurrentIndexForOverlay].Selected = true;

            }
        }
        #endregion

        #region ChangeCurrentSelectedIndexCollectibles
        /// <summary>
        /// Relative move of the collectible selection, clamped to the list range.
        /// </summary>
        public void ChangeCurrentSelectedIndexCollectibles(int moveByHowHuch)
        {
            int oldIndex = m_CurrentIndexForCollectibles;

            if (oldIndex <= 0)
            {
                oldIndex = 0;
            }
            else if (oldIndex > m_CollectiblesList.Count - 1)
            {
                oldIndex = m_CollectiblesList.Count - 1;
            }

            // Example: with 3 collectibles at index 2, an offset of +1 gives 3, clamped to 2; an
            // offset of -1 gives 1, so piece 2 is cleared and piece 1 becomes the selection.
            m_CurrentIndexForCollectibles += moveByHowHuch;

            if (m_CurrentIndexForCollectibles <= 0)
            {
                m_CurrentIndexForCollectibles = 0;
            }
            else if (m_CurrentIndexForCollectibles > m_CollectiblesList.Count - 1)
            {
                m_CurrentIndexForCollectibles = m_CollectiblesList.Count - 1;
            }

            if (m_CollectiblesList.Count != 0)
            {
                m_CollectiblesList[oldIndex].Selected = false;
                m_CollectiblesList[m_CurrentIndexForCollectibles].Selected = true;
            }
        }
        #endregion

        #region ChangeCurrentSelectedIndex
        /// <summary>
        /// Moves the selection in the active list by an offset. Callers pass 0 to re-clamp the
        /// index and set the selection flag again after an edit, and -1 after a delete.
        /// </summary>
        public void ChangeCurrentSelectedIndex(int moveByHowHuch)
        {
            if (m_CurrentAddMode == AddMode.OVERLAY)
            {
                ChangeCurrentSelectedIndexOverlay(moveByHowHuch);
            }
            else if (m_CurrentAddMode == AddMode.COLLECTIBLES)
            {
                ChangeCurrentSelectedIndexCollectibles(moveByHowHuch);
            }
            else if (m_CurrentAddMode == AddMode.OBSTACLES)
            {
                // Handled inline for obstacles with the same clamp-and-reselect steps as the
                // per-list helpers.
                int oldIndex = m_CurrentIndex;

                if (oldIndex <= 0)
                {
                    oldIndex = 0;
                }
                else if (oldIndex > m_ObstaclesList.Count - 1)
                {
                    oldIndex = m_ObstaclesList.Count - 1;
                }

                // DeleteCurrentObstacle calls this with -1 right after RemoveAt. Deleting index 2
                // of 5 leaves 4 entries: oldIndex stays 2, which now holds the piece that shifted
                // down and is cleared, then the index becomes 1 and that piece is flagged.
                m_CurrentIndex += moveByHowHuch;

                if (m_CurrentIndex <= 0)
                {
                    m_CurrentIndex = 0;
                }
                else if (m_CurrentIndex > m_ObstaclesList.Count - 1)
                {
                    m_CurrentIndex = m_ObstaclesList.Count - 1;
                }

                // After the only obstacle is deleted the list is empty: the index goes from 0 to
                // -1, the lower clamp sets it back to 0, and nothing is flagged because this block
                // is skipped.
                if (m_ObstaclesList.Count != 0)
                {
                    m_ObstaclesList[oldIndex].Selected = false;
                    m_ObstaclesList[m_CurrentIndex].Selected = true;
                }
            }
            else if (m_CurrentAddMode == AddMode.ENEMIES)
            {
                ChangeCurrentSelectedIndexEnemies(moveByHowHuch);
            }

        }
        #endregion

        #region ChangeCurrentSelectedIndexTo
        /// <summary>
        /// Absolute selection in the active list. HandleMouseInput uses it after a click has found
        /// the list and position of the clicked geom.
        /// </summary>
        public void ChangeCurrentSelectedIndexTo(int newIndex)
        {
            if (m_CurrentAddMode == AddMode.COLLECTIBLES)
            {
                ChangeCurrentSelectedIndexCollectiblesTo(newIndex);
            }
            else if (m_CurrentAddMode == AddMode.OBSTACLES)
            {
                int oldIndex = m_CurrentIndex;

                if (oldIndex <= 0)
                {
                    oldIndex = 0;
                }
                else if (oldIndex > m_ObstaclesList.Count - 1)
                {
                    oldIndex = m_ObstaclesList.Count - 1;
                }

                // Example: with 6 obstacles, a click on the fourth one passes newIndex 3, which
                // goes through both clamps unchanged before the flags move.
                m_CurrentIndex = newIndex;

                if (m_CurrentIndex <= 0)
                {
                    m_CurrentIndex = 0;
                }
                else if (m_CurrentIndex > m_ObstaclesList.Count - 1)
                {
                    m_CurrentIndex = m_ObstaclesList.Count - 1;
                }

                if (m_ObstaclesList.Count != 0)
                {
                    m_ObstaclesList[oldIndex].Selected = false;
                    m_ObstaclesList[m_CurrentIndex].Selected = true;
                }
            }
            else if (m_CurrentAddMode == AddMode.ENEMIES)
            {
                ChangeCurrentSelectedIndexEnemiesTo(newIndex);
            }
            else if (m_CurrentAddMode == AddMode.OVERLAY)
            {
                ChangeCurrentSelectedIndexOverlayTo(newIndex);
            }
        }
        #endregion

        #region ClearCurrentSelected()
        /// <summary>
        /// Clears only the selection flag. The index is kept, so the next change reselects the same
        /// slot.
        /// </summary>
        public void ClearCurrentSelected()
        {
            if (m_CurrentAddMode == AddMode.OVERLAY)
            {
                // Every branch is guarded by its list count, so the method does nothing when the
                // active list is empty.
                if (m_OverlaysList.Count != 0)
                {
                    m_OverlaysList[m_CurrentIndexForOverlay].Selected = false;
                }
            }
            else if (m_CurrentAddMode == AddMode.COLLECTIBLES)
            {
                if (m_CollectiblesList.Count != 0)
                {
                    m_CollectiblesList[m_CurrentIndexForCollectibles].Selected = false;
                }
            }
            else if (m_CurrentAddMode == AddMode.OBSTACLES)
            {
                if (m_ObstaclesList.Count != 0)
                {
                    m_ObstaclesList[m_CurrentIndex].Selected = false;
                }
            }
            else if (m_CurrentAddMode == AddMode.ENEMIES)
            {
                if (m_EnemyList.Count != 0)
                {
                    m_EnemyList[m_CurrentIndexForEnemies].Selected = false;
                }
            }
        }
        #endregion

        #region ChangeCurrentSelectedIndex(First/Last)
        /// <summary>
        /// Jumps to the first or last piece of the active list. Unlike the offset versions, there
        /// is no check for an empty list.
        /// </summary>
        public void ChangeCurrentSelectedIndex(bool inFirst)
        {
            if (m_CurrentAddMode == AddMode.OVERLAY)
            {
                // The overload is picked by argument type: a bool picks this first/last version
                // and an int picks the offset version. Passing false therefore means "select the
                // last entry", not "move by zero".
                ChangeCurrentSelectedIndexOverlay(inFirst);
            }
            else if (m_CurrentAddMode == AddMode.COLLECTIBLES)
            {
                ChangeCurrentSelectedIndexCollectibles(inFirst);
            }
            else if (m_CurrentAddMode == AddMode.OBSTACLES)
            {
                // Deselects before moving, because only the piece at the new index is flagged
                // afterwards.
                m_ObstaclesList[m_CurrentIndex].Selected = false;

                if (inFirst == true)
                {
                    m_CurrentIndex = 0;
                }
                else
                {
                    // The add methods pass false here, so a newly added piece, which is always
                    // appended last, becomes the selection.
                    m_CurrentIndex = m_ObstaclesList.Count - 1;
                }

                m_ObstaclesList[m_CurrentIndex].Selected = true;
            }
            else if (m_CurrentAddMode == AddMode.ENEMIES)
            {
                ChangeCurrentSelectedIndexEnemies(inFirst);
            }
        }
        #endregion

        #region ChangeCurrentSelectedIndexEnemies(First/Last)
        public void ChangeCurrentSelectedIndexEnemies(bool inFirst)
        {
            // The list is indexed before any count check, so it must hold at least one enemy and
            // the stored index must be in range. AddEnemies meets the first condition because the
            // new enemy is appended before it calls here.
            m_EnemyList[m_CurrentIndexForEnemies].Selected = false;

            if (inFirst == true)
            {
                m_CurrentIndexForEnemies = 0;
            }
            else
            {
                m_CurrentIndexForEnemies = m_EnemyList.Count - 1;
            }

            m_EnemyList[m_CurrentIndexForEnemies].Selected = true;
        }
        #endregion

        #region ChangeCurrentSelecteIndexCollectibles(First/Last)
        public void ChangeCurrentSelectedIndexCollectibles(bool inFirst)
        {
            // Same preconditions as the enemy version: at least one collectible and an in-range
            // stored index. When AddCollectibles calls it, the collectible it just appended makes
            // sure the list is not empty.
            m_CollectiblesList[m_CurrentIndexForCollectibles].Selected = false;

            if (inFirst == true)
            {
                m_CurrentIndexForCollectibles = 0;
            }
            else
            {
                m_CurrentIndexForCollectibles = m_CollectiblesList.Count - 1;
            }

            m_CollectiblesList[m_CurrentIndexForCollectibles].Selected = true;
        }
        #endregion

        #region ChangeCurrentSelectedIndexOverlay(First/Last)
        public void ChangeCurrentSelectedIndexOverlay(bool inFirst)
        {
            // AddOverlays reaches this only through ChangeCurrentSelectedIndex(false) while the
            // add mode is OVERLAY; in another mode the same call selects the last entry of that
            // mode's list instead.
            m_OverlaysList[m_CurrentIndexForOverlay].Selected = false;

            if (inFirst == true)
            {
                // true jumps to entry 0; false jumps to Count - 1, which is the newest overlay
                // because every overlay add appends to the list.
                m_CurrentIndexForOverlay = 0;
            }
            else
            {
                m_CurrentIndexForOverlay = m_OverlaysList.Count - 1;
            }

            m_OverlaysList[m_CurrentIndexForOverlay].Selected = true;
        }
        #endregion

        #region ChangeCurrentlySelectedAddMode
        /// <summary>
        /// Switches the active list and keeps exactly one selection flag set: on the current index
        /// of the new list, cleared on the other three.
        /// </summary>
        public void ChangeCurrentlySelectedAddMode(AddMode inCurrentAddMode)
        {
            // The mode is stored first, so the branch below and every later edit command already
            // use the new list.
            m_CurrentAddMode = inCurrentAddMode;

            // Each branch touches only the entry at each list's stored index, so entries elsewhere
            // keep whatever Selected flag they had.
            if (m_CurrentAddMode == AddMode.OBSTACLES)
            {

                // The new list's index is not clamped here, so it must still be in range from the
                // earlier selection and clear calls.
                if (m_ObstaclesList.Count != 0)
                {
                    m_ObstaclesList[m_CurrentIndex].Selected = true;
                }

                if (m_CollectiblesList.Count != 0)
                {
                    m_CollectiblesList[m_CurrentIndexForCollectibles].Selected = false;
                }

                if (m_OverlaysList.Count != 0)
                {
                    m_OverlaysList[m_CurrentIndexForOverlay].Selected = false;
                }

                if (m_EnemyList.Count != 0)
                {
                    m_EnemyList[m_CurrentIndexForEnemies].Selected = false;
                }
            }
            else if (m_CurrentAddMode == AddMode.COLLECTIBLES)
            {


                if (m_ObstaclesList.Count != 0)
                {
                    m_ObstaclesList[m_CurrentIndex].Selected = false;
                }

                if (m_CollectiblesList.Count != 0)
                {
                    m_CollectiblesList[m_CurrentIndexForCollectibles].Selected = true;
                }

                if (m_OverlaysList.Count != 0)
                {
                    m_OverlaysList[m_CurrentIndexForOverlay].Selected = false;
                }

                if (m_EnemyList.Count != 0)
                {
                    m_EnemyList[m_CurrentIndexForEnemies].Selected = false;
                }
            }
            else if (m_CurrentAddMode == AddMode.OVERLAY)
            {


                if (m_ObstaclesList.Count != 0)
                {
                    m_ObstaclesList[m_CurrentIndex].Selected = false;
                }

                if (m_CollectiblesList.Count != 0)
                {
                    m_CollectiblesList[m_CurrentIndexForCollectibles].Selected = false;
                }

                if (m_OverlaysList.Count != 0)
                {
                    m_OverlaysList[m_CurrentIndexForOverlay].Selected = true;
                }

                if (m_EnemyList.Count != 0)
                {
                    m_EnemyList[m_CurrentIndexForEnemies].Selected = false;
                }
            }
            else if (m_CurrentAddMode == AddMode.ENEMIES)
            {

                if (m_ObstaclesList.Count != 0)
                {
                    m_ObstaclesList[m_CurrentIndex].Selected = false;
                }

                if (m_CollectiblesList.Count != 0)
                {
                    m_CollectiblesList[m_CurrentIndexForCollectibles].Selected = false;
                }

                if (m_OverlaysList.Count != 0)
                {
                    m_OverlaysList[m_CurrentIndexForOverlay].Selected = false;
                }

                if (m_EnemyList.Count != 0)
                {
                    m_EnemyList[m_CurrentIndexForEnemies].Selected = true;
                }
            }
        }
        #endregion

        #region ObstaclesManager(inGame, ref inCamera, ref inPhysicsSimulator, inGridSize, ref inPlayer)
        /// <summary>
        /// The input handler is read from the game services once here, so it must be registered
        /// before this constructor runs. The camera, simulator and player refs are stored, and
        /// later pieces are built against these same objects.
        /// </summary>
        public ObstaclesManager(Game inGame, ref Camera inCamera, ref PhysicsSimulator inPhysicsSimulator, Vector2 inGridSize, ref Player inPlayer)
        {
            m_IHandler = (IInputHandler)inGame.Services.GetService(typeof(IInputHandler));
            // Starts at the grid origin. SetStartGridPos should run before pieces are added,
            // because the offset is applied when each piece's world point is computed.
            m_StartGridPoint = Vector2.Zero;
            m_GridSize = inGridSize;
            m_Game = inGame;
            m_Camera = inCamera;
            m_PhysicsSimulator = inPhysicsSimulator;
            m_MaxPoints = Vector2.Zero;

            // Every list is created empty up front, so the accessors and count checks elsewhere
            // can read Count without any null test.
            m_ObstaclesList = new List<Obstacles>();
            m_CollectiblesList = new List<Obstacles>();
            m_ObstaclesEnvironmentList = new List<Obstacles>();
            m_OverlaysList = new List<Lay>();
            m_EnemyList = new List<Obstacles>();

            m_ObstaclesListFront = new List<Obstacles>();
            m_CollectiblesListFront = new List<Obstacles>();
            m_OverlaysListFront = new List<Lay>();

            m_ObstaclesListMiddle = new List<Obstacles>();
            m_CollectiblesListMiddle = new List<Obstacles>();
            m_OverlaysListMiddle = new List<Lay>();

            m_tempListOfObstacles = new List<Obstacles>();
            m_Player = inPlayer;
            m_AllObstacleData = new List<ObstacleData>();
            // With no obstacles the cache and the obstacle list both count zero, so
            // IsGeomListChanged reports false until the first obstacle is added.
            m_TempGeomList = new List<Geom>();
        }
        #endregion

        public void SetStartGridPos(Vector2 inStartGridPos)
        {
            // Later adds, editor clicks and MoveToCurrentObstacle use the new offset. Pieces
            // already placed keep the world position computed with the old offset.
            m_StartGridPoint = inStartGridPos;
        }

        #region GetSuitableName(inTypename)
        /// <summary>
        /// Name is the type name plus the number of pieces of that type in the list of the current
        /// add mode. For example, with two "Spikes" already placed, the next one is "Spikes2". In
        /// modes other than OBSTACLES and COLLECTIBLES the count is 0.
        /// </summary>
        private string GetSuitableName(string typeName)
        {
            // The count is taken before the new piece is added to its list, which is why numbering
            // starts at 0.
            int count = GetObstacleGivenType(typeName).Count();
            return typeName + count;
        }
        #endregion

        #region GetSuitableNameCollectibles(inTypeName)
        /// <summary>
        /// Counts only m_CollectiblesList, whatever the add mode is.
        /// </summary>
        private string GetSuitableNameCollectibles(string typeName)
        {
            // Used by the collectible add methods other than AddTutorialBoard. Because it does not
            // depend on the add mode, collectibles loaded from a file are numbered per type
            // whatever mode is active.
            int count = GetCollectiblesGivenType(typeName).Count();
            return typeName + count;
        }
        #endregion

        #region GetSuitableNameEnemies(inTypeName)
        /// <summary>
        /// Counts only m_EnemyList, whatever the add mode is.
        /// </summary>
        private string GetSuitableNameEnemies(string typeName)
        {
            int count = GetEnemiesGivenType(typeName).Count();
            return typeName + count;
        }
        #endregion

        #region CommitSwitchAndObstacle(inSwitchName, inObstacleName)
        /// <summary>
        /// Links one door-like obstacle to a switch, both found by their instance names. Only
        /// PressureSwitch and PlugSwitch are handled, matched by exact runtime type name; any other
        /// type is ignored.
        /// </summary>
        public void CommitSwitchAndObstacle(string inSwitchName, string inObstacleName)
        {
            // GetObstacleGivenName returns null for an unknown name, so both names must already
            // exist in m_ObstaclesList.
            Obstacles o = GetObstacleGivenName(inSwitchName);

            // The runtime type name is compared as a string, so only an object whose exact class
            // is PressureSwitch or PlugSwitch matches; a subclass of either would not.
            if (o.GetType().Name == "PressureSwitch")
            {
                PressureSwitch ps = (PressureSwitch)o;
                ps.AddDoor(GetObstacleGivenName(inObstacleName));
            }
            else if (o.GetType().Name == "PlugSwitch")
            {
                PlugSwitch ps = (PlugSwitch)o;
                ps.AddDoor(GetObstacleGivenName(inObstacleName));
            }
        }
        #endregion

        #region CommitRotateSpikes
        /// <summary>
        /// Attaches a spike to one of the four sides of a rotate tile, given by inIndex. AddChilds
        /// passes indexes 0 to 3 from the tile's side flags.
        /// </summary>
        public void CommitRotateSpikes(string inRotateTileSpikeName, string inSpikeName, int inIndex)
        {
            Obstacles o = GetObstacleGivenName(inRotateTileSpikeName);
            Obstacles oo = GetObstacleGivenName(inSpikeName);
            // The cast is not checked, so the named piece must be a RotateTileSpike, otherwise an
            // InvalidCastException is thrown. AddChilds uses this to reattach spikes from the
            // saved ChildNames, while AddObstacles attaches them directly.
            RotateTileSpike ps = (RotateTileSpike)o;
            ps.AddSpike(oo, inIndex);
        }
        #endregion

        #region CommitRotateSpikesOnCrushingBlock
        /// <summary>
        /// Attaches a spike obstacle to a crushing block. Both are found by instance name and cast
        /// without a type check.
        /// </summary>
        public void CommitRotateSpikesOnCrushingBlock(string inRotateTileSpikeName, string inSpikeName)
        {
            Obstacles o = GetObstacleGivenName(inRotateTileSpikeName);
            Obstacles oo = GetObstacleGivenName(inSpikeName);
            CrushingBlock ps = (CrushingBlock)o;
            // Both pieces are found by instance name in m_ObstaclesList, so the block and the
            // spike must both be added before this is called.
            ps.AddSpike(oo);
        }
        #endregion

        #region CommitDoor
        /// <summary>
        /// Pairs two doors by instance name. Both must be Door instances, because the casts are not
        /// checked.
        /// </summary>
        public void CommitDoor(string inDoorName, string inDoorName2)
        {
            Obstacles o = GetObstacleGivenName(inDoorName);
            Obstacles oo = GetObstacleGivenName(inDoorName2);

            Door d = (Door)o;
            Door d2 = (Door)oo;

            // Only d receives the pairing call. AddChilds calls this once for each name listed in
            // a door's ChildNames, so each door links to the partners it lists itself.
            d.ChangePairedDoor(ref d2);
        }
        #endregion

        #region CommitSwitchAndObstacle
        /// <summary>
        /// List form of CommitSwitchAndObstacle: every named obstacle is added to the same switch
        /// in list order.
        /// </summary>
        public void CommitSwitchAndObstacle(string inSwitchName, List<string> inObstacleNames)
        {
            Obstacles o = GetObstacleGivenName(inSwitchName);

            if (o.GetType().Name == "PressureSwitch")
            {
                PressureSwitch ps = (PressureSwitch)o;

                // Names are resolved one by one in list order, each with its own scan of
                // m_ObstaclesList, and each result is passed straight to AddDoor.
                foreach (string name in inObstacleNames)
                {
                    ps.AddDoor(GetObstacleGivenName(name));
                }
            }
            else if (o.GetType().Name == "PlugSwitch")
            {
                PlugSwitch ps = (PlugSwitch)o;

                foreach (string name in inObstacleNames)
                {
                    ps.AddDoor(GetObstacleGivenName(name));
                }
            }
        }
        #endregion

        #region AddCollectibles(inName, inGridPosition)
        /// <summary>
        /// Editor entry point for placing a collectible at a grid cell. The template comes from
        /// CollectiblesHelper, its size is reset to the minimum, and the new piece is selected.
        /// </summary>
        public void AddCollectibles(string inName, Vector2 inPosition)
        {
            // Stored positions are relative to m_StartGridPoint, so the offset is removed here and
            // added back in GetTilePointAndUpdateMax.
            Vector2 correctPos = inPosition - m_StartGridPoint;
            // The helper returns the template for the name. Its GridCount, GridPosition and Rect
            // are overwritten on the next lines before any piece is built from it.
            ObstacleData obstacleData = CollectiblesHelper.GetObstacleDataGivenType(inName);
            // A new piece always starts at the minimum size for its type. Resizing happens
            // afterwards.
            obstacleData.GridCount = obstacleData.GridSizeMin;
            obstacleData.GridPosition = correctPos;
            // Rect holds only the source size, taken from RectangleSizes with a (0,0) origin;
            // fractional sizes are truncated by the int casts.
            obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);

            // Each named type needs its own animation layout and class. Any name not listed here
            // becomes a plain Collectibles object.
            if (inName == "Goal")
            {
                AddGoalCollectible(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition, obstacleData.VectorOffset, obstacleData, inName);
            }
            else if (inName == "TreasureChest")
            {
                AddTreasureChest(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition, obstacleData.VectorOffset, obstacleData, inName);
            }
            else if (inName == "CheckPoint")
            {
                AddCheckPoint(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition, obstacleData.VectorOffset, obstacleData, inName);
            }
            else if (inName == "Animal")
            {
                AddAnimalCollectible(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition, obstacleData.VectorOffset, obstacleData, inName);
            }
            else if (obstacleData.ObstacleName == "TutorialBoard")
            {
                AddTutorialBoard(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData, obstacleData.ChildNames);
            }
            else
            {
                // Plain collectibles such as diamonds and pickups end up here. AddCollectible
                // splits the animation frames itself when the template is animated.
                AddCollectible(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData, inName);
            }


            // The last entry is the piece just added, because every Add... method appends.
            m_CollectiblesList[m_CollectiblesList.Count - 1].Refresh();

            // Selects the last piece of the list for the current add mode, so the caller should be
            // in COLLECTIBLES mode for this to select the new collectible.
            ChangeCurrentSelectedIndex(false);
        }
        #endregion

        #region AddEnemies(inName, inGridPosition)
        /// <summary>
        /// Editor entry point for placing an enemy. The branches choose the enemy class; any name
        /// not listed falls through to the generic Enemies class.
        /// </summary>
        public void AddEnemies(string inName, Vector2 inPosition)
        {
            Vector2 correctPos = inPosition - m_StartGridPoint;
            // Enemy templates come from EnemyHelper, which the specific enemy Add... methods also
            // ask for each enemy's own texture.
            ObstacleData obstacleData = EnemyHelper.GetObstacleDataGivenType(inName);
            obstacleData.GridCount = obstacleData.GridSizeMin;
            obstacleData.GridPosition = correctPos;
            obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);

            // Markers are stored with the enemies. Their geoms are the ones
            // GetMarkerGeomListForEnemies collects.
            if (inName == "Marker")
            {
                AddMarker(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                   obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);
            }
            else if (inName == "LavaBall")
            {
                AddJumpingLavaEnemy(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);
            }
            else if (inName == "JumpingPea" || inName == "JumpingSnowPea")
            {
                AddDamagableJumpingEnemy(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);
            }
            else if (inName == "Skull")
            {
                AddSkullEnemy(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);
            }
            else if (inName == "RockBall")
            {
                AddRockEnemy(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);
            }
            else if (inName == "WalkingPea" || inName == "WalkingSnowPea" || obstacleData.ObstacleName == "WalkingLavaPea" || inName == "WalkingZombie")
            {
                AddDamagableEnemy(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);
            }
            else if (inName == "Boar")
            {
                AddBoarEnemy(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
               obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);
            }
            else
            {
                AddEnemy(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
               obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);
            }


            // Refresh runs on the newest enemy only, after it has been named, given a depth and
            // moved to its offset point.
            m_EnemyList[m_EnemyList.Count - 1].Refresh();

            ChangeCurrentSelectedIndex(false);
        }
        #endregion

        #region AddOverlays(inName, inGridPosition)
        /// <summary>
        /// Editor entry point for placing an overlay. The listed multi-tile names pass the whole
        /// texture grid; all others pass only cell [0, 0].
        /// </summary>
        public void AddOverlays(string inName, Vector2 inPosition)
        {
            Vector2 correctPos = inPosition - m_StartGridPoint;
            // Overlay templates come from OverlayHelper; like the other entry points, the size is
            // reset to the minimum and the position to the clicked cell.
            ObstacleData obstacleData = OverlayHelper.GetObstacleDataGivenType(inName);
            obstacleData.GridCount = obstacleData.GridSizeMin;
            obstacleData.GridPosition = correctPos;
            obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);

            // This name list must match the multi-texture overlay list in LoadObstacles, otherwise
            // a saved overlay would be rebuilt with a different texture layout from the one it was
            // placed with.
            if (inName == "ObstacleOverlayB" || inName == "IceBigOverlay" || inName == "ObstacleMultiOverlayA"
                || inName == "ObstacleMultiOverlayB" || inName == "MultiDecorOverlayA" || inName == "MultiDecorOverlayB" ||
                inName == "MultiDecorOverlayC" || inName == "MultiDecorOverlayD" || inName == "MultiDecorOverlayE")
            {
               AddOverlay(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition, obstacleData, obstacleData.Rotation);
            }
            else
            {
                AddOverlay(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData, obstacleData.Rotation);
            }


            // Overlays are held as Lay objects, so Refresh is called through that base type on the
            // overlay just appended.
            m_OverlaysList[m_OverlaysList.Count - 1].Refresh();

            ChangeCurrentSelectedIndex(false);

        }
        #endregion

        #region AddObstacles(inName, inGridPosition)
        /// <summary>
        /// Editor entry point for placing an obstacle. Every branch resets the template to its
        /// minimum size and to the clicked cell before building the piece.
        /// </summary>
        public void AddObstacles(string inName, Vector2 inPosition)
        {

            Vector2 correctPos = inPosition - m_StartGridPoint;
            // The template is looked up by inName, but every branch below tests the template's own
            // ObstacleName.
            ObstacleData obstacleData = ObstacleHelper.GetObstacleDataGivenType(inName);
            // A type name not matched by any branch adds nothing, yet the Refresh after the chain
            // still runs on whatever obstacle is last in the list.
            if (obstacleData.ObstacleName == "Obstacle" || obstacleData.ObstacleName == "Obstacle2" || obstacleData.ObstacleName == "Obstacle3" || obstacleData.ObstacleName == "Obstacle4" || obstacleData.ObstacleName == "Obstacle5")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                AddObstacle(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);
            }
            else if (obstacleData.ObstacleName == "BigObstacle" || obstacleData.ObstacleName == "BigObstacle2")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                // Assigns Speed to itself, so it keeps the template value.
                obstacleData.Speed = obstacleData.Speed;
                AddBigObstacle(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition, obstacleData.VectorOffset, obstacleData);

            }
            else if (obstacleData.ObstacleName == "ShootingTraps")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                // Texture cell [0,1] is passed as the projectile texture position next to the
                // trap's own cell [0,0].
                AddShootingTrap(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.TexturePosition[0, 1],
                    obstacleData.VectorOffset, obstacleData);

            }
            else if (obstacleData.ObstacleName == "Bubble")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                // Bubbles, slow traps and spring traps pass the whole texture grid, as do big
                // obstacles, crushing blocks, backgrounds, gates and doors; the other branches
                // pass only cell [0,0].
                AddBubble(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                     obstacleData.TexturePosition, obstacleData.VectorOffset, obstacleData);

            }
            else if (obstacleData.ObstacleName == "SlowTrap")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                AddSlowTrap(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                     obstacleData.TexturePosition, obstacleData.VectorOffset, obstacleData);

            }
            else if (obstacleData.ObstacleName == "SpringTrap")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                AddSpringObstacle(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                     obstacleData.TexturePosition, obstacleData.VectorOffset, obstacleData);

            }
            else if (obstacleData.ObstacleName == "FallingObstacle")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                AddFallingTrap(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);

            }
            else if (obstacleData.ObstacleName == "CrumblingObstacle")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                AddCrumblingTrap(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);

            }
            else if (obstacleData.ObstacleName == "SpikeObstacle")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                AddSpikesObstacle(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);

            }
            else if (obstacleData.ObstacleName == "LavaObstacle")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                AddLavaObstacle(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);

            }
            else if (obstacleData.ObstacleName == "BearTrapObstacle")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                AddBearTrapObstacle(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);

            }
            else if (obstacleData.ObstacleName == "InvinsibleObstacle")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                AddInvinsibleObstacle(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);

            }

            else if (obstacleData.ObstacleName == "RotateTileSpikeObstacle" || obstacleData.ObstacleName == "RotateTileSpikeObstacleOpp")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);

                // The first four AnimationTimingSequence entries are side flags: 0 up, 1 right, 2
                // down, 3 left, where 1 means a spike is present. This loop counts the flagged
                // sides.
                int amountOfSpikes = 0;
                for(int i = 0; i < obstacleData.AnimationTimingSequence.Length; i++)
                {
                    if(obstacleData.AnimationTimingSequence[i] == 1)
                    {
                        amountOfSpikes++;
                    }
                }
                // ChildNames is replaced with a fresh array sized to the flagged sides, so
                // whatever child list the template carried is discarded.
                obstacleData.ChildNames = new string[amountOfSpikes];

                // Child names are reserved before the spikes exist, continuing the current
                // TurnSpikeObstacle numbering. For example, with 3 turn spikes placed and flags
                // [1,0,1,0], the children are TurnSpikeObstacle3 and TurnSpikeObstacle4.
                int currentIndex = GetObstacleNamesListGivenType("TurnSpikeObstacle").Count();

                int spikeIndex = 0;
                // Sides are walked in the same order as the creation blocks below, so each
                // reserved name matches the spike that GetSuitableName gives that side.
                for (int i = 0; i < obstacleData.AnimationTimingSequence.Length; i++)
                {
                    if (obstacleData.AnimationTimingSequence[i] == 1)
                    {
                        obstacleData.ChildNames[spikeIndex] = "TurnSpikeObstacle" + currentIndex;
                        currentIndex++;
                        spikeIndex++;
                    }
                }


                // The tile is added before its spikes, so it sits ahead of them in m_ObstaclesList
                // and in the save order; a load therefore builds the tile first and the spikes
                // after it.
                AddRotateTileSpikeObstacle(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);

                // The tile just added is the last entry in m_ObstaclesList.
                Obstacles o = m_ObstaclesList[m_ObstaclesList.Count - 1];
                RotateTileSpike rt = (RotateTileSpike)o;

                // Side 0: the spike goes one cell above the tile.
                if (obstacleData.AnimationTimingSequence[0] == 1)
                {
                    ObstacleData tempObstacleData = ObstacleHelper.GetObstacleDataGivenType("TurnSpikeObstacle");
                    // This value is overwritten on the next line. The spike cell is worked out
                    // from correctPos.
                    Vector2 correctPosSpike = inPosition - m_StartGridPoint;

                    // Example: a tile at relative cell (4,6) puts this spike at (4,5).
                    correctPosSpike = correctPos + new Vector2(0, -1);

                    // The spike is sized with the tile's GridSizeMin, not with the spike
                    // template's own minimum.
                    tempObstacleData.GridCount = obstacleData.GridSizeMin;
                    tempObstacleData.GridPosition = correctPosSpike;
                    tempObstacleData.Rect = new Rectangle(0, 0, (int)tempObstacleData.RectangleSizes.X, (int)tempObstacleData.RectangleSizes.Y);
                    AddTurnSpikesObstacle(tempObstacleData.GridCount, tempObstacleData.Rect, tempObstacleData.GridPosition,
                        tempObstacleData.TexturePosition[0, 0], tempObstacleData.VectorOffset, tempObstacleData);
                    // The Add... methods do not return the piece, so the spike just created is
                    // taken from the end of m_ObstaclesList.
                    rt.AddSpike(m_ObstaclesList[m_ObstaclesList.Count - 1], 0);
                }

                // Side 1: the spike goes one cell to the right.
                if (obstacleData.AnimationTimingSequence[1] == 1)
                {
                    ObstacleData tempObstacleData = ObstacleHelper.GetObstacleDataGivenType("TurnSpikeObstacle");
                    Vector2 correctPosSpike = inPosition - m_StartGridPoint;

                    // Example: a tile at relative cell (4,6) puts this spike at (5,6).
                    correctPosSpike = correctPos + new Vector2(1, 0);

                    tempObstacleData.GridCount = obstacleData.GridSizeMin;
                    tempObstacleData.GridPosition = correctPosSpike;
                    tempObstacleData.Rect = new Rectangle(0, 0, (int)tempObstacleData.RectangleSizes.X, (int)tempObstacleData.RectangleSizes.Y);
                    AddTurnSpikesObstacle(tempObstacleData.GridCount, tempObstacleData.Rect, tempObstacleData.GridPosition,
                        tempObstacleData.TexturePosition[0, 0], tempObstacleData.VectorOffset, tempObstacleData);
                    rt.AddSpike(m_ObstaclesList[m_ObstaclesList.Count - 1], 1);
                }

                // Side 2: the spike goes one cell below.
                if (obstacleData.AnimationTimingSequence[2] == 1)
                {
                    ObstacleData tempObstacleData = ObstacleHelper.GetObstacleDataGivenType("TurnSpikeObstacle");
                    Vector2 correctPosSpike = inPosition - m_StartGridPoint;

                    // Example: a tile at relative cell (4,6) puts this spike at (4,7).
                    correctPosSpike = correctPos + new Vector2(0, 1);

                    tempObstacleData.GridCount = obstacleData.GridSizeMin;
                    tempObstacleData.GridPosition = correctPosSpike;
                    tempObstacleData.Rect = new Rectangle(0, 0, (int)tempObstacleData.RectangleSizes.X, (int)tempObstacleData.RectangleSizes.Y);
                    AddTurnSpikesObstacle(tempObstacleData.GridCount, tempObstacleData.Rect, tempObstacleData.GridPosition,
                        tempObstacleData.TexturePosition[0, 0], tempObstacleData.VectorOffset, tempObstacleData);
                    rt.AddSpike(m_ObstaclesList[m_ObstaclesList.Count - 1], 2);
                }

                // Side 3: the spike goes one cell to the left.
                if (obstacleData.AnimationTimingSequence[3] == 1)
                {
                    ObstacleData tempObstacleData = ObstacleHelper.GetObstacleDataGivenType("TurnSpikeObstacle");
                    Vector2 correctPosSpike = inPosition - m_StartGridPoint;

                    // Example: a tile at relative cell (4,6) puts this spike at (3,6).
                    correctPosSpike = correctPos + new Vector2(-1, 0);

                    tempObstacleData.GridCount = obstacleData.GridSizeMin;
                    tempObstacleData.GridPosition = correctPosSpike;
                    tempObstacleData.Rect = new Rectangle(0, 0, (int)tempObstacleData.RectangleSizes.X, (int)tempObstacleData.RectangleSizes.Y);
                    AddTurnSpikesObstacle(tempObstacleData.GridCount, tempObstacleData.Rect, tempObstacleData.GridPosition,
                        tempObstacleData.TexturePosition[0, 0], tempObstacleData.VectorOffset, tempObstacleData);
                    rt.AddSpike(m_ObstaclesList[m_ObstaclesList.Count - 1], 3);
                }
                // Called after all four sides are checked, so the tile starts with its full set of
                // spikes.
                rt.InitSpikes();
            }
            else if (obstacleData.ObstacleName == "MovingObstacle")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                AddMovingObstacle(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);

            }
            else if (obstacleData.ObstacleName == "DissapearingObstacle")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                AddDissapearingObstacle(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);

            }
            else if (obstacleData.ObstacleName == "PoppingSpikeObstacle")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                AddPoppingSpikesObstacle(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);

            }
            else if (obstacleData.ObstacleName == "PressureSwitch")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                // Texture cell [0,1] is passed last as the switch's activated texture position.
                // Doors are attached to the switch later through CommitSwitchAndObstacle.
                AddPressureSwitch(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData,
                    obstacleData.TexturePosition[0, 1]);

            }
            else if (obstacleData.ObstacleName == "PlugSwitch")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                // As for the pressure switch, texture cell [0,1] is passed as the second position,
                // which AddPlugSwitch hands to the constructor next to the offset.
                AddPlugSwitch(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData,
                    obstacleData.TexturePosition[0, 1]);

            }

            else if (obstacleData.ObstacleName == "CrushingBlock")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                AddCrushingBlock(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition, obstacleData.VectorOffset, obstacleData);
            }
            else if (obstacleData.ObstacleName == "CrushingBg")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                AddCrushingBG(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition, obstacleData.VectorOffset, obstacleData);
            }
            else if (obstacleData.ObstacleName == "Gate" || obstacleData.ObstacleName == "Gate2")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                AddGate(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition, obstacleData.VectorOffset, obstacleData);
            }
            else if (obstacleData.ObstacleName == "Door")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                AddDoor(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition, obstacleData.VectorOffset, obstacleData);
            }
            else if (obstacleData.ObstacleName == "Rope")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                // Ropes, rope heads, rope ends, rings, poles and thin ledges are also added to
                // m_ObstaclesEnvironmentList inside their own Add... methods.
                AddRope(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);
            }
            else if (obstacleData.ObstacleName == "RopeHead")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                AddRopeHead(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);
            }
            else if (obstacleData.ObstacleName == "RopeEnd")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                AddRopeEnd(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);
            }
            else if (obstacleData.ObstacleName == "Ring")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                AddRing(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);
            }
            else if (obstacleData.ObstacleName == "Pole")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                AddPole(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);
            }
            else if (obstacleData.ObstacleName == "ThinLedge" || obstacleData.ObstacleName == "ThinLedgeHead"
                || obstacleData.ObstacleName == "ThinLedgeEnd")
            {
                obstacleData.GridCount = obstacleData.GridSizeMin;
                obstacleData.GridPosition = correctPos;
                obstacleData.Rect = new Rectangle(0, 0, (int)obstacleData.RectangleSizes.X, (int)obstacleData.RectangleSizes.Y);
                // All three ledge names share one class; only the template data differs between
                // them.
                AddThinLedge(obstacleData.GridCount, obstacleData.Rect, obstacleData.GridPosition,
                    obstacleData.TexturePosition[0, 0], obstacleData.VectorOffset, obstacleData);
            }


            // After a rotate tile with spikes, the last entry is the tile's last spike, so that
            // spike is the piece refreshed here.
            m_ObstaclesList[m_ObstaclesList.Count - 1].Refresh();

            ChangeCurrentSelectedIndex(false);
        }
        #endregion

        #region AddOverlay(inPoint, inRect, inGridPosition, inTexturePosition, inObstacleData)
        /// <summary>
        /// Overload for overlays that span several texture cells. The whole texture grid goes to
        /// the Overlay.
        /// </summary>
        public void AddOverlay(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2[,] inTexturePosition, ObstacleData inObstacleData, float inRotation)
        {
            Overlay overlay;
            // Animated templates use the longer constructor that takes the animation sequences and
            // the extra true argument; static ones use the shorter form.
            if (inObstacleData.IsAnimated == false)
            {
                overlay = new Overlay(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                    inPoint, m_GridSize, inTexturePosition, m_SpriteSheetTextureP1, m_SpriteSheetTextureP2, inRotation,
                    ref m_PhysicsSimulator);
            }
            else
            {
                overlay = new Overlay(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                inPoint, m_GridSize, inTexturePosition, m_SpriteSheetTextureP1, m_SpriteSheetTextureP2, inRotation,
                inObstacleData.AnimationTextureSequence, inObstacleData.AnimationTimingSequence, true,
                ref m_PhysicsSimulator);
            }

            // The data object is attached after construction, and it is what SaveObstacles writes
            // out later for this overlay.
            overlay.ObstacleData = inObstacleData;
            overlay.DepthLevel = inObstacleData.DepthLevel;
            // Overlays are named by list position, not by type, so names can repeat after a
            // delete.
            overlay.ObstacleName = "Overlay" + m_OverlaysList.Count;
            // Added before the textures are set. This code reads neither texture before the
            // assignments below.
            m_OverlaysList.Add(overlay);
            overlay.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            overlay.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;
        }
        #endregion

        /// <summary>
        /// Overload for overlays that use a single texture cell.
        /// </summary>
        public void AddOverlay(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
           Vector2 inTexturePosition, ObstacleData inObstacleData, float inRotation)
        {
            // Same steps as the texture-grid overload, with a single texture cell; AddOverlays and
            // LoadObstacles choose between the two overloads by name.
            Overlay overlay;
            if (inObstacleData.IsAnimated == false)
            {
                overlay = new Overlay(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                    inPoint, m_GridSize, inTexturePosition, m_SpriteSheetTextureP1, m_SpriteSheetTextureP2, inRotation,
                    ref m_PhysicsSimulator);
            }
            else
            {
                overlay = new Overlay(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                inPoint, m_GridSize, inTexturePosition, m_SpriteSheetTextureP1, m_SpriteSheetTextureP2, inRotation,
                inObstacleData.AnimationTextureSequence, inObstacleData.AnimationTimingSequence, true,
                ref m_PhysicsSimulator);
            }

            overlay.ObstacleData = inObstacleData;
            overlay.DepthLevel = inObstacleData.DepthLevel;
            overlay.ObstacleName = "Overlay" + m_OverlaysList.Count;
            m_OverlaysList.Add(overlay);
            overlay.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            overlay.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;
        }

        #region AddObstacle(inPoint, inRect, inGridPosition, inTexturePosition, inVectorOffset, inObstacleData)
        /// <summary>
        /// Builds a plain static block at a grid position and appends it to m_ObstaclesList. Every
        /// other Add... method here follows the same steps: build, attach data, name, set depth,
        /// append, set textures.
        /// </summary>
        public void AddObstacle(Point inPoint, Rectangle inRect, Vector2 inGridPosition, Vector2 inTexturePosition,
            Vector2 inVectorOffset, ObstacleData inObstacleData)
        {

            // The world point comes from GetTilePointAndUpdateMax, which also extends m_MaxPoints
            // to cover the block's size.
            Obstacles obstacle = new Obstacles(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition),
                inRect, ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition, inVectorOffset,
                m_SpriteSheetTextureP1, m_SpriteSheetTextureP2);

            obstacle.ObstacleData = inObstacleData;
            // Named before it is appended, so the name suffix is the count of this type before the
            // add.
            obstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            obstacle.DepthLevel = inObstacleData.DepthLevel;
            m_ObstaclesList.Add(obstacle);
            // The sheets are assigned again after construction, in addition to being passed to the
            // constructor, so the piece holds the manager's current sheets either way.
            obstacle.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            obstacle.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;

        }
        #endregion

        #region AddBigObstacle(inPoint, inRect, inGridPosition, inTexturePosition, inVectorOffset, inObstacleData)
        public void AddBigObstacle(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2[,] inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {

            // Receives the player by ref, so the block always works with the manager's current
            // player object.
            Obstacles obstacle = new BigObstacle(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition, inVectorOffset,
                m_SpriteSheetTextureP1, m_SpriteSheetTextureP2, ref m_Player);

            obstacle.ObstacleData = inObstacleData;
            obstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            obstacle.DepthLevel = inObstacleData.DepthLevel;
            m_ObstaclesList.Add(obstacle);
            obstacle.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            obstacle.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;

        }
        #endregion

        #region AddSpringObstacle
        public void AddSpringObstacle(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2[,] inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {


            // Passes the template's VectorOffset, not the inVectorOffset argument.
            Obstacles obstacle = new SpringTrap(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition, inObstacleData.VectorOffset,
                ref m_Player, m_SpriteSheetTextureP1, m_SpriteSheetTextureP2,
                inObstacleData.AnimationTextureSequence, inObstacleData.AnimationTimingSequence);

            obstacle.ObstacleData = inObstacleData;
            obstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            obstacle.DepthLevel = inObstacleData.DepthLevel;
            m_ObstaclesList.Add(obstacle);
            obstacle.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            obstacle.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;

        }
        #endregion

        #region AddSpikesObstacle
        public void AddSpikesObstacle(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {


            // Static spikes take a single texture cell, the template's VectorOffset and no
            // animation sequences.
            Obstacles obstacle = new Spikes(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition, inObstacleData.VectorOffset,
                m_SpriteSheetTextureP1, m_SpriteSheetTextureP2);

            obstacle.ObstacleData = inObstacleData;
            obstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            obstacle.DepthLevel = inObstacleData.DepthLevel;
            m_ObstaclesList.Add(obstacle);
            obstacle.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            obstacle.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;

        }
        #endregion

        #region AddTurnSpikesObstacle
        /// <summary>
        /// Layout of the timing array, read from the end: [last] total frames, [last-1] moving
        /// frame count, [last-2] starting frame. The first total-frames entries are the turning
        /// animation, and the moving frames follow them. For example, 4 + 2 frames are laid out as
        /// [t0..t3, m0, m1, ..., start, 2, 4].
        /// </summary>
        public void AddTurnSpikesObstacle(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            // These counts must match AnimationTextureSequence, or the copy loops below go out of
            // range.
            int totalAnimationFrames = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 1];
            int amountOfMovingFrames = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 2];
            // Example: timings [100,100,100,100,80,80,0,2,4] give totalAnimationFrames 4,
            // amountOfMovingFrames 2 and startingFrame 0; entries 0-3 are the turning frames and
            // 4-5 the moving ones.
            int startingFrame = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 3];
            // movingFrames receives the leading block and toFrames the block after it, and the
            // constructor receives them in the order toFrames, toTime, movingFrames, movingTime.
            Vector2[] movingFrames = new Vector2[totalAnimationFrames];
            int[] movingTime = new int[totalAnimationFrames];
            Vector2[] toFrames = new Vector2[amountOfMovingFrames];
            int[] toTime = new int[amountOfMovingFrames];

            for (int i = 0; i < totalAnimationFrames; i++)
            {
                movingFrames[i] = inObstacleData.AnimationTextureSequence[i];
                movingTime[i] = inObstacleData.AnimationTimingSequence[i];
            }

            for (int i = 0; i < amountOfMovingFrames; i++)
            {
                // The moving frames start right after the total frames in both arrays.
                toFrames[i] = inObstacleData.AnimationTextureSequence[i + totalAnimationFrames];
                toTime[i] = inObstacleData.AnimationTimingSequence[i + totalAnimationFrames];
            }

            Obstacles obstacle = new TurnSpikes(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition, inObstacleData.VectorOffset,
                m_SpriteSheetTextureP1, m_SpriteSheetTextureP2, toFrames, toTime, movingFrames, movingTime, startingFrame);

            obstacle.ObstacleData = inObstacleData;
            obstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            obstacle.DepthLevel = inObstacleData.DepthLevel;
            m_ObstaclesList.Add(obstacle);
            obstacle.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            obstacle.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;

        }
        #endregion

        #region AddRotateTileSpikeObstacle
        /// <summary>
        /// The spike sides are not built here. They are attached afterwards by AddObstacles or
        /// AddChilds.
        /// </summary>
        public void AddRotateTileSpikeObstacle(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {

            // The rotate tile takes Speed from the template and no vector offset or animation
            // arrays.
            Obstacles obstacle = new RotateTileSpike(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition,
                m_SpriteSheetTextureP1, m_SpriteSheetTextureP2, inObstacleData.Speed);

            obstacle.ObstacleData = inObstacleData;
            obstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            obstacle.DepthLevel = inObstacleData.DepthLevel;
            m_ObstaclesList.Add(obstacle);
            obstacle.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            obstacle.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;

        }
        #endregion

        #region AddDissapearingObstacle
        /// <summary>
        /// Same trailing-count layout as AddTurnSpikesObstacle, but without a starting frame.
        /// </summary>
        public void AddDissapearingObstacle(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            // Example: timings [50,50,50,70,70,2,3] give 3 leading frames at entries 0-2 and 2
            // following frames at entries 3-4.
            int totalAnimationFrames = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 1];
            int amountOfMovingFrames = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 2];
            Vector2[] movingFrames = new Vector2[totalAnimationFrames];
            int[] movingTime = new int[totalAnimationFrames];
            Vector2[] toFrames = new Vector2[amountOfMovingFrames];
            int[] toTime = new int[amountOfMovingFrames];

            for (int i = 0; i < totalAnimationFrames; i++)
            {
                movingFrames[i] = inObstacleData.AnimationTextureSequence[i];
                movingTime[i] = inObstacleData.AnimationTimingSequence[i];
            }

            for (int i = 0; i < amountOfMovingFrames; i++)
            {
                toFrames[i] = inObstacleData.AnimationTextureSequence[i + totalAnimationFrames];
                toTime[i] = inObstacleData.AnimationTimingSequence[i + totalAnimationFrames];
            }

            // Here movingFrames and movingTime are passed before toFrames and toTime, the opposite
            // order from the turn-spike constructor.
            DissapearingObstacle obstacle = new DissapearingObstacle(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition,
                m_SpriteSheetTextureP1, m_SpriteSheetTextureP2, inObstacleData.Speed,
                movingFrames, movingTime, toFrames, toTime);

            obstacle.ObstacleData = inObstacleData;

            // Animated templates start hidden.
            if (inObstacleData.IsAnimated == true)
            {
                obstacle.m_isHidden = true;
            }


            obstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            obstacle.DepthLevel = inObstacleData.DepthLevel;
            m_ObstaclesList.Add(obstacle);
            obstacle.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            obstacle.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;

        }
        #endregion

        #region AddMarker
        /// <summary>
        /// Markers are stored in m_EnemyList, so they can be selected, saved and drawn along with
        /// the enemies.
        /// </summary>
        public void AddMarker(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
          Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {

            // The marker constructor takes only the first sheet, but both sheet properties are
            // assigned afterwards.
            Obstacles obstacle = new EnemyMovementMarker(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition),
                inRect,
                ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition, m_SpriteSheetTextureP1);

            obstacle.ObstacleData = inObstacleData;
            obstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            obstacle.DepthLevel = inObstacleData.DepthLevel;
            m_EnemyList.Add(obstacle);
            obstacle.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            obstacle.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;

        }
        #endregion

        #region AddTutorialBoard
        /// <summary>
        /// Stored with the collectibles. Child is the board's ChildNames, passed through unchanged.
        /// </summary>
        public void AddTutorialBoard(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
          Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData, String[] Child)
        {

            // The constructor gets the template's whole texture grid rather than the single
            // inTexturePosition cell.
            Obstacles obstacle = new TutorialBoard(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition),
                inRect, ref m_PhysicsSimulator, inPoint, m_GridSize, inObstacleData.TexturePosition,
                m_SpriteSheetTextureP1, m_SpriteSheetTextureP2, Child);

            obstacle.ObstacleData = inObstacleData;
            // Named through the add-mode-dependent counter, not the collectible-only one.
            obstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            obstacle.DepthLevel = inObstacleData.DepthLevel;
            m_CollectiblesList.Add(obstacle);
            obstacle.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            obstacle.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;

        }
        #endregion

        #region AddJumpingEnemy

        /// <summary>
        /// Trailing layout of the timing array: [last] moving count, [last-1] idle count, [last-2]
        /// attacking count, [last-3] hits, [last-5] and [last-4] animation speed X and Y. Frames
        /// are stored in order: moving, then idle, then attacking.
        /// </summary>
        public void AddJumpingEnemy(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
                            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            // Example: an array ending [..., 3, 5, 1, 2, 2, 4] means 4 moving, 2 idle and 2
            // attacking frames, 1 hit, and animation speeds X 3 and Y 5. The frames are entries
            // 0-7.
            int amountOfMoving = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 1];
            int amountOfIdle = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 2];
            int amountOfAttacking = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 3];
            int amountOfHits = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 4];
            Vector2 animationSpeeds = new Vector2(inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 6],
                inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 5]);

            Vector2[] movingFrames = new Vector2[amountOfMoving];
            int[] movingTime = new int[amountOfMoving];
            Vector2[] idleFrames = new Vector2[amountOfIdle];
            int[] idleTime = new int[amountOfIdle];
            Vector2[] attackingFrames = new Vector2[amountOfAttacking];
            int[] attackingTime = new int[amountOfAttacking];


            for (int i = 0; i < amountOfMoving; i++)
            {
                movingFrames[i] = inObstacleData.AnimationTextureSequence[i];
                movingTime[i] = inObstacleData.AnimationTimingSequence[i];
            }

            for (int i = 0; i < amountOfIdle; i++)
            {
                idleFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfMoving];
                idleTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfMoving];
            }

            for (int i = 0; i < amountOfAttacking; i++)
            {
                // Attacking frames start after moving and idle: with 4 moving and 2 idle frames
                // they begin at entry 6.
                attackingFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfIdle + amountOfMoving];
                attackingTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfIdle + amountOfMoving];
            }

            // Enemies are placed with their VectorOffset added in pixels, and they use the
            // enemy-specific texture instead of the shared sheets.
            Obstacles obstacle = new JumpingEnemies(m_Game, ref m_Camera, GetTilePointAndUpdateMaxWithOffset(inPoint, inGridPosition, inVectorOffset),
                inRect,
                ref m_PhysicsSimulator, inPoint, animationSpeeds, inTexturePosition, EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName), inObstacleData.Speed,
                movingFrames, movingTime, idleFrames, idleTime, attackingFrames, attackingTime, amountOfHits);

            obstacle.ObstacleData = inObstacleData;
            obstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            obstacle.DepthLevel = inObstacleData.DepthLevel;
            // Called again with the same position so the piece's grid position and its world
            // position are both set.
            obstacle.MoveTo(inGridPosition, GetTilePointAndUpdateMaxWithOffset(inPoint, inGridPosition, inVectorOffset));
            m_EnemyList.Add(obstacle);
            obstacle.SpriteSheetTextureP1 = EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName);
            // Both sheet properties point at the enemy texture, the same one passed to the
            // constructor, so this enemy never draws from the shared sheets.
            obstacle.SpriteSheetTextureP2 = EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName);
        }

        #endregion

        #region AddJumpingLavaEnemy

        /// <summary>
        /// Like AddJumpingEnemy, with a destination group after attacking. The hits count moves to
        /// [last-4] and the speeds to [last-6] and [last-5].
        /// </summary>
        public void AddJumpingLavaEnemy(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            int amountOfMoving = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 1];
            int amountOfIdle = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 2];
            int amountOfAttacking = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 3];
            // Example: an array ending [..., 3, 5, 1, 2, 2, 2, 4] gives 4 moving, 2 idle, 2
            // attacking and 2 destination frames, 1 hit, and speeds X 3 and Y 5.
            int amountOfDestiniation = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 4];
            int amountOfHits = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 5];
            Vector2 animationSpeeds = new Vector2(inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 7],
                inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 6]);
            Vector2[] movingFrames = new Vector2[amountOfMoving];
            int[] movingTime = new int[amountOfMoving];
            Vector2[] idleFrames = new Vector2[amountOfIdle];
            int[] idleTime = new int[amountOfIdle];
            Vector2[] attackingFrames = new Vector2[amountOfAttacking];
            int[] attackingTime = new int[amountOfAttacking];
            Vector2[] destFrames = new Vector2[amountOfDestiniation];
            int[] destTime = new int[amountOfDestiniation];




            for (int i = 0; i < amountOfMoving; i++)
            {
                movingFrames[i] = inObstacleData.AnimationTextureSequence[i];
                movingTime[i] = inObstacleData.AnimationTimingSequence[i];
            }

            for (int i = 0; i < amountOfIdle; i++)
            {
                idleFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfMoving];
                idleTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfMoving];
            }

            for (int i = 0; i < amountOfAttacking; i++)
            {
                attackingFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfIdle + amountOfMoving];
                attackingTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfIdle + amountOfMoving];
            }
            for (int i = 0; i < amountOfDestiniation; i++)
            {
                // The destination frames begin after moving, idle and attacking, in that order.
                destFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfIdle + amountOfMoving + amountOfAttacking];
                destTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfIdle + amountOfMoving + amountOfAttacking];
            }

            Obstacles obstacle = new JumpingLavaEnemies(m_Game, ref m_Camera, GetTilePointAndUpdateMaxWithOffset(inPoint, inGridPosition, inVectorOffset),
                inRect, ref m_PhysicsSimulator, inPoint, animationSpeeds, inTexturePosition, EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName),
                EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName), inObstacleData.Speed,
                movingFrames, movingTime, idleFrames, idleTime, attackingFrames, attackingTime, destFrames,
                destTime, amountOfHits);

            obstacle.ObstacleData = inObstacleData;
            obstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            obstacle.DepthLevel = inObstacleData.DepthLevel;
            obstacle.MoveTo(inGridPosition, GetTilePointAndUpdateMaxWithOffset(inPoint, inGridPosition, inVectorOffset));
            m_EnemyList.Add(obstacle);
            obstacle.SpriteSheetTextureP1 = EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName);
            obstacle.SpriteSheetTextureP2 = EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName);
        }

        #endregion

        #region AddDamagableJumpingEnemy

        /// <summary>
        /// The trailing layout matches the lava enemy's, with death frames as the fourth group.
        /// </summary>
        public void AddDamagableJumpingEnemy(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            int amountOfMoving = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 1];
            int amountOfIdle = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 2];
            int amountOfAttacking = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 3];
            int amountOfDeath = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 4];
            int amountOfHits = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 5];
            Vector2 animationSpeeds = new Vector2(inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 7],
                inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 6]);
            Vector2[] movingFrames = new Vector2[amountOfMoving];
            int[] movingTime = new int[amountOfMoving];
            Vector2[] idleFrames = new Vector2[amountOfIdle];
            int[] idleTime = new int[amountOfIdle];
            Vector2[] attackingFrames = new Vector2[amountOfAttacking];
            int[] attackingTime = new int[amountOfAttacking];
            Vector2[] deathFrames = new Vector2[amountOfDeath];
            int[] deathTime = new int[amountOfDeath];




            for (int i = 0; i < amountOfMoving; i++)
            {
                movingFrames[i] = inObstacleData.AnimationTextureSequence[i];
                movingTime[i] = inObstacleData.AnimationTimingSequence[i];
            }

            for (int i = 0; i < amountOfIdle; i++)
            {
                idleFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfMoving];
                idleTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfMoving];
            }

            for (int i = 0; i < amountOfAttacking; i++)
            {
                attackingFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfIdle + amountOfMoving];
                attackingTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfIdle + amountOfMoving];
            }
            for (int i = 0; i < amountOfDeath; i++)
            {
                // Death frames begin after moving, idle and attacking: with 4, 2 and 2 frames they
                // start at entry 8.
                deathFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfIdle + amountOfMoving + amountOfAttacking];
                deathTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfIdle + amountOfMoving + amountOfAttacking];
            }

            // Unlike the lava enemy's constructor, the hit count comes before the fourth frame
            // group in the argument list.
            Obstacles obstacle = new DamagableJumpingEnemy(m_Game, ref m_Camera, GetTilePointAndUpdateMaxWithOffset(inPoint, inGridPosition, inVectorOffset),
                inRect, ref m_PhysicsSimulator, inPoint, animationSpeeds, inTexturePosition,
                EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName), inObstacleData.Speed,
                movingFrames, movingTime, idleFrames, idleTime, attackingFrames, attackingTime, amountOfHits,
                deathFrames, deathTime);

            obstacle.ObstacleData = inObstacleData;
            obstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            obstacle.DepthLevel = inObstacleData.DepthLevel;
            obstacle.MoveTo(inGridPosition, GetTilePointAndUpdateMaxWithOffset(inPoint, inGridPosition, inVectorOffset));
            m_EnemyList.Add(obstacle);
            obstacle.SpriteSheetTextureP1 = EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName);
            obstacle.SpriteSheetTextureP2 = EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName);
        }

        #endregion

        #region AddSkullEnemy

        /// <summary>
        /// Same layout as AddDamagableJumpingEnemy: moving, idle, attacking, death, then hits and
        /// the two speeds.
        /// </summary>
        public void AddSkullEnemy(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            int amountOfMoving = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 1];
            int amountOfIdle = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 2];
            int amountOfAttacking = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 3];
            int amountOfDeath = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 4];
            int amountOfHits = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 5];
            Vector2 animationSpeeds = new Vector2(inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 7],
                inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 6]);
            Vector2[] movingFrames = new Vector2[amountOfMoving];
            int[] movingTime = new int[amountOfMoving];
            Vector2[] idleFrames = new Vector2[amountOfIdle];
            int[] idleTime = new int[amountOfIdle];
            Vector2[] attackingFrames = new Vector2[amountOfAttacking];
            int[] attackingTime = new int[amountOfAttacking];
            Vector2[] deathFrames = new Vector2[amountOfDeath];
            int[] deathTime = new int[amountOfDeath];




            for (int i = 0; i < amountOfMoving; i++)
            {
                movingFrames[i] = inObstacleData.AnimationTextureSequence[i];
                movingTime[i] = inObstacleData.AnimationTimingSequence[i];
            }

            for (int i = 0; i < amountOfIdle; i++)
            {
                idleFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfMoving];
                idleTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfMoving];
            }

            for (int i = 0; i < amountOfAttacking; i++)
            {
                attackingFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfIdle + amountOfMoving];
                attackingTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfIdle + amountOfMoving];
            }
            for (int i = 0; i < amountOfDeath; i++)
            {
                deathFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfIdle + amountOfMoving + amountOfAttacking];
                deathTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfIdle + amountOfMoving + amountOfAttacking];
            }

            Obstacles obstacle = new Skull(m_Game, ref m_Camera, GetTilePointAndUpdateMaxWithOffset(inPoint, inGridPosition, inVectorOffset),
                inRect, ref m_PhysicsSimulator, inPoint, animationSpeeds, inTexturePosition,
                EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName), inObstacleData.Speed,
                movingFrames, movingTime, idleFrames, idleTime, attackingFrames, attackingTime, amountOfHits,
                deathFrames, deathTime);

            obstacle.ObstacleData = inObstacleData;
            obstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            obstacle.DepthLevel = inObstacleData.DepthLevel;
            // MoveTo recomputes the same offset point, so the position helper runs twice for each
            // enemy and checks m_MaxPoints twice with identical values, which leaves the bounds as
            // the first call set them.
            obstacle.MoveTo(inGridPosition, GetTilePointAndUpdateMaxWithOffset(inPoint, inGridPosition, inVectorOffset));
            m_EnemyList.Add(obstacle);
            obstacle.SpriteSheetTextureP1 = EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName);
            obstacle.SpriteSheetTextureP2 = EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName);
        }

        #endregion

        #region AddRockEnemy

        /// <summary>
        /// Same layout as AddSkullEnemy, built as a Rock.
        /// </summary>
        public void AddRockEnemy(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            int amountOfMoving = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 1];
            int amountOfIdle = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 2];
            int amountOfAttacking = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 3];
            int amountOfDeath = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 4];
            int amountOfHits = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 5];
            Vector2 animationSpeeds = new Vector2(inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 7],
                inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 6]);
            Vector2[] movingFrames = new Vector2[amountOfMoving];
            int[] movingTime = new int[amountOfMoving];
            Vector2[] idleFrames = new Vector2[amountOfIdle];
            int[] idleTime = new int[amountOfIdle];
            Vector2[] attackingFrames = new Vector2[amountOfAttacking];
            int[] attackingTime = new int[amountOfAttacking];
            Vector2[] deathFrames = new Vector2[amountOfDeath];
            int[] deathTime = new int[amountOfDeath];




            for (int i = 0; i < amountOfMoving; i++)
            {
                movingFrames[i] = inObstacleData.AnimationTextureSequence[i];
                movingTime[i] = inObstacleData.AnimationTimingSequence[i];
            }

            for (int i = 0; i < amountOfIdle; i++)
            {
                idleFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfMoving];
                idleTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfMoving];
            }

            for (int i = 0; i < amountOfAttacking; i++)
            {
                attackingFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfIdle + amountOfMoving];
                attackingTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfIdle + amountOfMoving];
            }
            for (int i = 0; i < amountOfDeath; i++)
            {
                deathFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfIdle + amountOfMoving + amountOfAttacking];
                deathTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfIdle + amountOfMoving + amountOfAttacking];
            }

            Obstacles obstacle = new Rock(m_Game, ref m_Camera, GetTilePointAndUpdateMaxWithOffset(inPoint, inGridPosition, inVectorOffset),
                inRect, ref m_PhysicsSimulator, inPoint, animationSpeeds, inTexturePosition,
                EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName), inObstacleData.Speed,
                movingFrames, movingTime, idleFrames, idleTime, attackingFrames, attackingTime, amountOfHits,
                deathFrames, deathTime);

            obstacle.ObstacleData = inObstacleData;
            obstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            obstacle.DepthLevel = inObstacleData.DepthLevel;
            obstacle.MoveTo(inGridPosition, GetTilePointAndUpdateMaxWithOffset(inPoint, inGridPosition, inVectorOffset));
            m_EnemyList.Add(obstacle);
            obstacle.SpriteSheetTextureP1 = EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName);
            obstacle.SpriteSheetTextureP2 = EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName);
        }

        #endregion

        #region AddEnemy
        /// <summary>
        /// Rotation picks the direction: 90 right, 180 down, 270 left. Any other value, including
        /// 0, means up. Trailing layout: [last] moving count, [last-2] and [last-1] animation speed
        /// X and Y.
        /// </summary>
        public void AddEnemy(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            // Rotation must equal 90, 180 or 270 exactly; a float such as 89.9 falls back to up.
            DIRECTION d = DIRECTION.UP;

            if (inObstacleData.Rotation == 90)
                d = DIRECTION.RIGHT;
            else if (inObstacleData.Rotation == 180)
                d = DIRECTION.DOWN;
            else if (inObstacleData.Rotation == 270)
                d = DIRECTION.LEFT;

            // Example: an array [120,120,120,2,4,3] means 3 moving frames timed 120 each, with
            // animation speeds X 2 and Y 4.
            int amountOfMoving = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 1];
            Vector2 animationSpeeds = new Vector2(inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 3],
                inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 2]);

            int[] movingTime = new int[amountOfMoving];

            for (int i = 0; i < amountOfMoving; i++)
            {
                // Only the timings are split off. The whole texture sequence goes to the
                // constructor unchanged.
                movingTime[i] = inObstacleData.AnimationTimingSequence[i];
            }

            // This is the one enemy constructor that receives the whole texture sequence instead
            // of a split copy of it.
            Obstacles obstacle = new Enemies(m_Game, ref m_Camera, GetTilePointAndUpdateMaxWithOffset(inPoint, inGridPosition, inVectorOffset),
                inRect, ref m_PhysicsSimulator, inPoint, animationSpeeds, inTexturePosition,
                EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName), inObstacleData.Speed,
                d, inObstacleData.AnimationTextureSequence, movingTime);

            obstacle.ObstacleData = inObstacleData;
            obstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            obstacle.DepthLevel = inObstacleData.DepthLevel;

            // These three types are flagged as not jumpable.
            if (inObstacleData.ObstacleName == "Cyclops" || inObstacleData.ObstacleName == "IceBall" || inObstacleData.ObstacleName == "FireBall")
            {
                ((Enemies)obstacle).m_NotJumpable = true;
            }

            obstacle.MoveTo(inGridPosition, GetTilePointAndUpdateMaxWithOffset(inPoint, inGridPosition, inVectorOffset));
            m_EnemyList.Add(obstacle);
            obstacle.SpriteSheetTextureP1 = EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName);
            obstacle.SpriteSheetTextureP2 = EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName);
        }
        #endregion

        #region AddDamagableEnemy
        /// <summary>
        /// Trailing layout: [last] moving count, [last-1] death count, [last-3] and [last-2]
        /// speeds. Death frames follow the moving frames. For example, 3 moving and 2 death frames
        /// are laid out as [m,m,m,d,d, ..., sx, sy, 2, 3].
        /// </summary>
        public void AddDamagableEnemy(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            DIRECTION d = DIRECTION.UP;

            if (inObstacleData.Rotation == 90)
                d = DIRECTION.RIGHT;
            else if (inObstacleData.Rotation == 180)
                d = DIRECTION.DOWN;
            else if (inObstacleData.Rotation == 270)
                d = DIRECTION.LEFT;

            int amountOfMoving = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 1];
            int amountOfDeath = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 2];
            Vector2 animationSpeeds = new Vector2(inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 4],
                inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 3]);

            int[] movingTime = new int[amountOfMoving];
            Vector2[] movingFrames = new Vector2[amountOfMoving];
            int[] deathTime = new int[amountOfDeath];
            Vector2[] deathFrames = new Vector2[amountOfDeath];

            for (int i = 0; i < amountOfMoving; i++)
            {
                movingFrames[i] = inObstacleData.AnimationTextureSequence[i];
                movingTime[i] = inObstacleData.AnimationTimingSequence[i];
            }

            for (int i = 0; i < amountOfDeath; i++)
            {
                deathFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfMoving];
                deathTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfMoving];
            }

            // Receives the direction d along with the split moving and death arrays.
            Obstacles obstacle = new DamagableEnemy(m_Game, ref m_Camera, GetTilePointAndUpdateMaxWithOffset(inPoint, inGridPosition, inVectorOffset),
                inRect, ref m_PhysicsSimulator, inPoint, animationSpeeds, inTexturePosition,
                EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName), inObstacleData.Speed,
                d, movingFrames, movingTime, deathFrames, deathTime);

            obstacle.ObstacleData = inObstacleData;
            obstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            obstacle.DepthLevel = inObstacleData.DepthLevel;
            obstacle.MoveTo(inGridPosition, GetTilePointAndUpdateMaxWithOffset(inPoint, inGridPosition, inVectorOffset));
            m_EnemyList.Add(obstacle);
            obstacle.SpriteSheetTextureP1 = EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName);
            obstacle.SpriteSheetTextureP2 = EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName);
        }
        #endregion

        #region AddBoarEnemy
        /// <summary>
        /// Same layout and direction rules as AddDamagableEnemy, built as a Boar.
        /// </summary>
        public void AddBoarEnemy(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
         Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            DIRECTION d = DIRECTION.UP;

            if (inObstacleData.Rotation == 90)
                d = DIRECTION.RIGHT;
            else if (inObstacleData.Rotation == 180)
                d = DIRECTION.DOWN;
            else if (inObstacleData.Rotation == 270)
                d = DIRECTION.LEFT;

            int amountOfMoving = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 1];
            int amountOfDeath = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 2];
            Vector2 animationSpeeds = new Vector2(inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 4],
                inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 3]);

            int[] movingTime = new int[amountOfMoving];
            Vector2[] movingFrames = new Vector2[amountOfMoving];
            int[] deathTime = new int[amountOfDeath];
            Vector2[] deathFrames = new Vector2[amountOfDeath];

            for (int i = 0; i < amountOfMoving; i++)
            {
                movingFrames[i] = inObstacleData.AnimationTextureSequence[i];
                movingTime[i] = inObstacleData.AnimationTimingSequence[i];
            }

            for (int i = 0; i < amountOfDeath; i++)
            {
                deathFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfMoving];
                deathTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfMoving];
            }

            // Built exactly like the damagable enemy, only as a Boar; AddEnemies sends the name
            // Boar here.
            Obstacles obstacle = new Boar(m_Game, ref m_Camera, GetTilePointAndUpdateMaxWithOffset(inPoint, inGridPosition, inVectorOffset),
                inRect, ref m_PhysicsSimulator, inPoint, animationSpeeds, inTexturePosition,
                EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName), inObstacleData.Speed,
                d, movingFrames, movingTime, deathFrames, deathTime);

            obstacle.ObstacleData = inObstacleData;
            obstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            obstacle.DepthLevel = inObstacleData.DepthLevel;
            obstacle.MoveTo(inGridPosition, GetTilePointAndUpdateMaxWithOffset(inPoint, inGridPosition, inVectorOffset));
            m_EnemyList.Add(obstacle);
            obstacle.SpriteSheetTextureP1 = EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName);
            obstacle.SpriteSheetTextureP2 = EnemyHelper.GetTextureForEnemy(inObstacleData.ObstacleName);
        }
        #endregion

        #region AddMovingObstacle
        /// <summary>
        /// Direction is chosen from the rotation as for enemies. Timing entries [1] and [0] are
        /// passed in that order to the constructor.
        /// </summary>
        public void AddMovingObstacle(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            DIRECTION d = DIRECTION.UP;

            if (inObstacleData.Rotation == 90)
                d = DIRECTION.RIGHT;
            else if (inObstacleData.Rotation == 180)
                d = DIRECTION.DOWN;
            else if (inObstacleData.Rotation == 270)
                d = DIRECTION.LEFT;


            // Timing entries [1] and [0] go straight to the constructor; only the first sheet is
            // assigned after construction.
            Obstacles obstacle = new MovingObstacle(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition,
                m_SpriteSheetTextureP1, m_SpriteSheetTextureP2, inObstacleData.Speed,
                inObstacleData.AnimationTimingSequence[1], inObstacleData.AnimationTimingSequence[0], d);

            obstacle.ObstacleData = inObstacleData;
            obstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            obstacle.DepthLevel = inObstacleData.DepthLevel;
            m_ObstaclesList.Add(obstacle);
            obstacle.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;

        }
        #endregion

        #region AddLavaObstacle
        /// <summary>
        /// Receives the full animation arrays. Only the first sprite sheet is assigned.
        /// </summary>
        public void AddLavaObstacle(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            Obstacles obstacle = new Lava(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition,
                inObstacleData.VectorOffset, m_SpriteSheetTextureP1, inObstacleData.AnimationTextureSequence,
                inObstacleData.AnimationTimingSequence);

            obstacle.ObstacleData = inObstacleData;
            obstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            obstacle.DepthLevel = inObstacleData.DepthLevel;
            m_ObstaclesList.Add(obstacle);
            obstacle.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;

        }
        #endregion

        #region AddBearTrapObstacle
        public void AddBearTrapObstacle(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {

            // Takes only the first sheet and the player by ref, with the full animation sequences
            // passed unchanged.
            Obstacles obstacle = new BearTrap(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition, inObstacleData.VectorOffset,
                m_SpriteSheetTextureP1, inObstacleData.AnimationTextureSequence,
                inObstacleData.AnimationTimingSequence, ref m_Player);

            obstacle.ObstacleData = inObstacleData;
            obstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            obstacle.DepthLevel = inObstacleData.DepthLevel;
            m_ObstaclesList.Add(obstacle);
            obstacle.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;

        }
        #endregion

        #region AddInvinsibleObstacle
        public void AddInvinsibleObstacle(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {

            // Receives both sheets in the constructor, but only the first sheet is assigned
            // afterwards.
            Obstacles obstacle = new InvinsibleObstacle(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition, inObstacleData.VectorOffset,
                m_SpriteSheetTextureP1, m_SpriteSheetTextureP2, inObstacleData.AnimationTextureSequence,
                inObstacleData.AnimationTimingSequence, ref m_Player);

            obstacle.ObstacleData = inObstacleData;
            obstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            obstacle.DepthLevel = inObstacleData.DepthLevel;
            m_ObstaclesList.Add(obstacle);
            obstacle.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;

        }
        #endregion

        #region AddPoppingSpikesObstacle
        /// <summary>
        /// Timing entry [0] goes to the constructor next to Speed.
        /// </summary>
        public void AddPoppingSpikesObstacle(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {

            Obstacles obstacle = new PoppingSpikes(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition, inObstacleData.VectorOffset,
                m_SpriteSheetTextureP1, m_SpriteSheetTextureP2, inObstacleData.Speed,
                inObstacleData.AnimationTimingSequence[0]);

            obstacle.ObstacleData = inObstacleData;
            obstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            obstacle.DepthLevel = inObstacleData.DepthLevel;
            m_ObstaclesList.Add(obstacle);
            obstacle.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;

        }
        #endregion

        #region AddCollectible
        /// <summary>
        /// Animated collectibles split their frames as in AddAnimalCollectible. Static ones pass
        /// the raw sequences through unchanged.
        /// </summary>
        public void AddCollectible(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData, string inObstacleName)
        {
            Collectibles collectible;
            if (inObstacleData.IsAnimated)
            {
                // Example: timings [90,90,90,60,60,2,3] give 3 moving frames at entries 0-2 and 2
                // idle frames at entries 3-4.
                int amountOfMoving = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 1];
                int amountOfIdle = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 2];

                Vector2[] movingFrames = new Vector2[amountOfMoving];
                int[] movingTime = new int[amountOfMoving];
                Vector2[] idleFrames = new Vector2[amountOfIdle];
                int[] idleTime = new int[amountOfIdle];

                for (int i = 0; i < amountOfMoving; i++)
                {
                    movingFrames[i] = inObstacleData.AnimationTextureSequence[i];
                    movingTime[i] = inObstacleData.AnimationTimingSequence[i];
                }

                for (int i = 0; i < amountOfIdle; i++)
                {
                    idleFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfMoving];
                    idleTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfMoving];
                }

                // Diamonds get a fixed "Diamond" inventory item. Every other type is named after
                // inObstacleName and also has AllowMulti4Animation enabled.
                if (inObstacleName == "Diamond")
                {
                    collectible = new Collectibles(m_Game, ref m_Camera,
                    GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect, ref m_PhysicsSimulator,
                    inPoint, m_GridSize, inTexturePosition, new InventoryItem(1, "Diamond"), ref m_Player,
                    m_SpriteSheetTextureP1, m_SpriteSheetTextureP2,
                    movingFrames, movingTime, idleFrames, idleTime);

                }
                else
                {
                    collectible = new Collectibles(m_Game, ref m_Camera,
                   GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect, ref m_PhysicsSimulator,
                   inPoint, m_GridSize, inTexturePosition, new InventoryItem(1, inObstacleName), ref m_Player,
                   m_SpriteSheetTextureP1, m_SpriteSheetTextureP2,
                   movingFrames, movingTime, idleFrames, idleTime);
                    collectible.AllowMulti4Animation();

                }


            }
            else
            {
                // Static collectibles hand the untouched sequences to the shorter constructor and
                // never call AllowMulti4Animation.
                if (inObstacleName == "Diamond")
                {
                    collectible = new Collectibles(m_Game, ref m_Camera,
                    GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect, ref m_PhysicsSimulator,
                    inPoint, m_GridSize, inTexturePosition, new InventoryItem(1, "Diamond"), ref m_Player,
                    m_SpriteSheetTextureP1, m_SpriteSheetTextureP2,
                    inObstacleData.AnimationTextureSequence, inObstacleData.AnimationTimingSequence);

                }
                else
                {
                    collectible = new Collectibles(m_Game, ref m_Camera,
                   GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect, ref m_PhysicsSimulator,
                   inPoint, m_GridSize, inTexturePosition, new InventoryItem(1, inObstacleName), ref m_Player,
                   m_SpriteSheetTextureP1, m_SpriteSheetTextureP2,
                   inObstacleData.AnimationTextureSequence, inObstacleData.AnimationTimingSequence);

                }

            }




            collectible.ObstacleData = inObstacleData;
            // Named from the template type, not from inObstacleName.
            collectible.ObstacleName = GetSuitableNameCollectibles(inObstacleData.ObstacleName);
            collectible.DepthLevel = inObstacleData.DepthLevel;
            m_CollectiblesList.Add(collectible);
            // Only the first sheet is assigned here, while the other collectible Add... methods
            // assign both.
            collectible.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
        }
        #endregion

        #region AddAnimalCollectible
        /// <summary>
        /// Trailing layout: [last] moving count, [last-1] idle count. Idle frames follow the moving
        /// frames.
        /// </summary>
        public void AddAnimalCollectible(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2[,] inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData, String inObstacleName)
        {
            int amountOfMoving = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 1];
            int amountOfIdle = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 2];

            Vector2[] movingFrames = new Vector2[amountOfMoving];
            int[] movingTime = new int[amountOfMoving];
            Vector2[] idleFrames = new Vector2[amountOfIdle];
            int[] idleTime = new int[amountOfIdle];

            for (int i = 0; i < amountOfMoving; i++)
            {
                movingFrames[i] = inObstacleData.AnimationTextureSequence[i];
                movingTime[i] = inObstacleData.AnimationTimingSequence[i];
            }

            for (int i = 0; i < amountOfIdle; i++)
            {
                idleFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfMoving];
                idleTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfMoving];
            }

            // The InventoryItem is named after inObstacleName with a count of 1.
            Animals animal = new Animals(m_Game, ref m_Camera,
                GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect, ref m_PhysicsSimulator,
                inPoint, m_GridSize, inTexturePosition, new InventoryItem(1, inObstacleName), ref m_Player,
                m_SpriteSheetTextureP1, m_SpriteSheetTextureP2,
                movingFrames, movingTime, idleFrames, idleTime);

            animal.ObstacleData = inObstacleData;
            animal.DepthLevel = inObstacleData.DepthLevel;
            animal.ObstacleName = GetSuitableNameCollectibles(inObstacleName);
            m_CollectiblesList.Add(animal);
            animal.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            animal.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;
        }
        #endregion

        #region AddCheckPoint
        /// <summary>
        /// Trailing layout: [last] normal, [last-1] breaking, [last-2] activating, [last-3]
        /// deactivating counts. The frames are stored in that order.
        /// </summary>
        public void AddCheckPoint(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2[,] inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData, String inObstacleName)
        {
            // Example: an array ending [..., 1, 2, 3, 4] gives 4 normal, 3 breaking, 2 activating
            // and 1 deactivating frame, stored as entries 0-3, 4-6, 7-8 and 9.
            int amountOfNormal = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 1];
            int amountOfBreaking = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 2];
            int amountOfActivating = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 3];
            int amountOfDeactivating = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 4];

            Vector2[] normalFrames = new Vector2[amountOfNormal];
            int[] normalTime = new int[amountOfNormal];

            Vector2[] breakingFrames = new Vector2[amountOfBreaking];
            int[] breakingTime = new int[amountOfBreaking];

            Vector2[] activatingFrames = new Vector2[amountOfActivating];
            int[] activatingTime = new int[amountOfActivating];

            Vector2[] deactivatingFrames = new Vector2[amountOfDeactivating];
            int[] deactivatingTime = new int[amountOfDeactivating];



            for (int i = 0; i < amountOfNormal; i++)
            {
                normalFrames[i] = inObstacleData.AnimationTextureSequence[i];
                normalTime[i] = inObstacleData.AnimationTimingSequence[i];
            }

            for (int i = 0; i < amountOfBreaking; i++)
            {
                breakingFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfNormal];
                breakingTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfNormal];
            }

            for (int i = 0; i < amountOfActivating; i++)
            {
                activatingFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfNormal + amountOfBreaking];
                activatingTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfNormal + amountOfBreaking];
            }

            for (int i = 0; i < amountOfDeactivating; i++)
            {
                deactivatingFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfNormal + amountOfBreaking + amountOfActivating];
                deactivatingTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfNormal + amountOfBreaking + amountOfActivating];
            }


            // The checkpoint carries an InventoryItem of 10 named Diamond and is given the
            // template's VectorOffset, not inVectorOffset.
            CheckPoint cp = new CheckPoint(m_Game, ref m_Camera,
                GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect, ref m_PhysicsSimulator,
                inPoint, m_GridSize, inTexturePosition, new InventoryItem(10, "Diamond"), ref m_Player,
                m_SpriteSheetTextureP1, m_SpriteSheetTextureP2,
                normalFrames, normalTime, breakingFrames, breakingTime, activatingFrames, activatingTime,
                deactivatingFrames, deactivatingTime, inObstacleData.VectorOffset);

            cp.ObstacleData = inObstacleData;
            // Initialised after ObstacleData is attached and before the piece is named or added.
            cp.InitCheckPoint();
            cp.DepthLevel = inObstacleData.DepthLevel;
            cp.ObstacleName = GetSuitableNameCollectibles(inObstacleName);
            m_CollectiblesList.Add(cp);
            cp.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            cp.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;
        }
        #endregion

        #region AddTreasureChest
        /// <summary>
        /// Trailing layout: [last] idle, [last-1] acquiring, [last-2] acquired counts. Frames are
        /// stored idle, acquiring, acquired. The constructor takes acquired before acquiring.
        /// </summary>
        public void AddTreasureChest(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2[,] inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData, String inObstacleName)
        {
            // Example: an array ending [..., 2, 3, 4] gives 4 idle, 3 acquiring and 2 acquired
            // frames; acquiring frames are entries 4-6 and acquired frames 7-8.
            int amountOfIdle = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 1];
            int amountOfAcqiring = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 2];
            int amountOfAcqired = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 3];


            Vector2[] idleFrames = new Vector2[amountOfIdle];
            int[] idleTime = new int[amountOfIdle];
            Vector2[] acquiringFrames = new Vector2[amountOfAcqiring];
            int[] acquiringTime = new int[amountOfAcqiring];
            Vector2[] acquiredFrames = new Vector2[amountOfAcqired];
            int[] acquiredTime = new int[amountOfAcqired];


            for (int i = 0; i < amountOfIdle; i++)
            {
                idleFrames[i] = inObstacleData.AnimationTextureSequence[i];
                idleTime[i] = inObstacleData.AnimationTimingSequence[i];
            }

            for (int i = 0; i < amountOfAcqiring; i++)
            {
                acquiringFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfIdle];
                acquiringTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfIdle];
            }

            for (int i = 0; i < amountOfAcqired; i++)
            {
                acquiredFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfIdle + amountOfAcqiring];
                acquiredTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfIdle + amountOfAcqiring];
            }



            TreasureChest cp = new TreasureChest(m_Game, ref m_Camera,
                GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect, ref m_PhysicsSimulator,
                inPoint, m_GridSize, inTexturePosition, new InventoryItem(10, "Diamond"), ref m_Player,
                m_SpriteSheetTextureP1, m_SpriteSheetTextureP2, idleFrames, idleTime,
                acquiredFrames, acquiredTime, acquiringFrames, acquiringTime, inObstacleData.VectorOffset);

            cp.ObstacleData = inObstacleData;
            cp.DepthLevel = inObstacleData.DepthLevel;
            cp.ObstacleName = GetSuitableNameCollectibles(inObstacleName);
            m_CollectiblesList.Add(cp);
            cp.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            cp.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;
        }
        #endregion

        #region AddGoalCollectible
        /// <summary>
        /// The waiting frames include the activating frames: the first copy takes waiting +
        /// activating entries. For example, 3 waiting and 2 activating frames make a 5-frame
        /// waiting array, and frames 3 and 4 are also the 2-frame activating array.
        /// </summary>
        public void AddGoalCollectible(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2[,] inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData, String inObstacleName)
        {
            int amountOfWaiting = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 1];
            int amountOfActivating = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 2];

            Vector2[] waitingFrames = new Vector2[amountOfWaiting + amountOfActivating];
            int[] waitingTime = new int[amountOfWaiting + amountOfActivating];
            Vector2[] activatingFrames = new Vector2[amountOfActivating];
            int[] activatingTime = new int[amountOfActivating];


            for (int i = 0; i < amountOfWaiting + amountOfActivating; i++)
            {
                waitingFrames[i] = inObstacleData.AnimationTextureSequence[i];
                waitingTime[i] = inObstacleData.AnimationTimingSequence[i];
            }

            for (int i = 0; i < amountOfActivating; i++)
            {
                activatingFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfWaiting];
                activatingTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfWaiting];
            }


            // The mini game manager and terrain section are read from the fields at this moment,
            // so both should be set before goals are placed or loaded.
            GoalItem goaltile = new GoalItem(m_Game, ref m_Camera,
                GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect, ref m_PhysicsSimulator,
                inPoint, m_GridSize, inTexturePosition, new InventoryItem(1, inObstacleName), ref m_Player,
                m_SpriteSheetTextureP1, m_SpriteSheetTextureP2,
                ref m_MiniGameManager, ref m_TerrainSectionRef, waitingFrames, waitingTime, activatingFrames, activatingTime);

            goaltile.ObstacleData = inObstacleData;
            goaltile.DepthLevel = inObstacleData.DepthLevel;
            // Update recognises goals by the template name Goal and takes their Update result as
            // the end-of-level signal.
            goaltile.ObstacleName = GetSuitableNameCollectibles(inObstacleName);
            m_CollectiblesList.Add(goaltile);
            goaltile.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            goaltile.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;
        }
        #endregion

        #region AddSlowTrap
        /// <summary>
        /// Trailing layout: [last] normal count, [last-1] attacking count. Attacking frames follow
        /// the normal frames.
        /// </summary>
        public void AddSlowTrap(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2[,] inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            int amountOfNormal = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 1];
            int amountOfAttacking = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 2];

            Vector2[] normalFrames = new Vector2[amountOfNormal];
            int[] normalTime = new int[amountOfNormal];

            Vector2[] attackingFrames = new Vector2[amountOfAttacking];
            int[] attackingTime = new int[amountOfAttacking];



            for (int i = 0; i < amountOfNormal; i++)
            {
                normalFrames[i] = inObstacleData.AnimationTextureSequence[i];
                normalTime[i] = inObstacleData.AnimationTimingSequence[i];
            }



            for (int i = 0; i < amountOfAttacking; i++)
            {
                attackingFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfNormal];
                attackingTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfNormal];
            }


            // The slow trap receives the inVectorOffset argument rather than the template's
            // offset.
            Obstacles loadObstacle = new SlowTrap(m_Game, ref m_Camera,
                GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect, ref m_PhysicsSimulator,
                inPoint, m_GridSize, inTexturePosition, inVectorOffset, ref m_Player,
                m_SpriteSheetTextureP1, m_SpriteSheetTextureP2, normalFrames, normalTime,
                attackingFrames, attackingTime);

            loadObstacle.ObstacleData = inObstacleData;
            loadObstacle.DepthLevel = inObstacleData.DepthLevel;
            loadObstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            m_ObstaclesList.Add(loadObstacle);
            loadObstacle.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            loadObstacle.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;
        }
        #endregion

        #region AddBubble
        /// <summary>
        /// Trailing layout: [last] idle, [last-1] mumbling, [last-2] popping counts, [last-3] wait
        /// time.
        /// </summary>
        public void AddBubble(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2[,] inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            int amountOfIdle = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 1];
            int amountOfMumbling = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 2];
            int amountOfPopping = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 3];
            // Example: an array ending [..., 500, 1, 2, 3] gives 3 idle, 2 mumbling and 1 popping
            // frame and a wait time of 500; the popping frame is entry 5.
            int waitTime = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 4];

            Vector2[] idleFrames = new Vector2[amountOfIdle];
            int[] idleTime = new int[amountOfIdle];

            Vector2[] mumblingFrames = new Vector2[amountOfMumbling];
            int[] mumblingTime = new int[amountOfMumbling];

            Vector2[] poppingFrames = new Vector2[amountOfPopping];
            int[] poppingTime = new int[amountOfPopping];



            for (int i = 0; i < amountOfIdle; i++)
            {
                idleFrames[i] = inObstacleData.AnimationTextureSequence[i];
                idleTime[i] = inObstacleData.AnimationTimingSequence[i];
            }



            for (int i = 0; i < amountOfMumbling; i++)
            {
                mumblingFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfIdle];
                mumblingTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfIdle];
            }

            for (int i = 0; i < amountOfPopping; i++)
            {
                poppingFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfIdle + amountOfMumbling];
                poppingTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfIdle + amountOfMumbling];
            }


            Obstacles loadObstacle = new Bubble(m_Game, ref m_Camera,
                GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect, ref m_PhysicsSimulator,
                inPoint, m_GridSize, inTexturePosition, inVectorOffset, ref m_Player,
                m_SpriteSheetTextureP1, m_SpriteSheetTextureP2, idleFrames, idleTime,
                mumblingFrames, mumblingTime, poppingFrames, poppingTime, waitTime);

            loadObstacle.ObstacleData = inObstacleData;
            loadObstacle.DepthLevel = inObstacleData.DepthLevel;
            loadObstacle.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            m_ObstaclesList.Add(loadObstacle);
            loadObstacle.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            loadObstacle.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;
        }
        #endregion

        #region AddFallingTrap

        /// <summary>
        /// Defaults to down. The rotation is tested from the largest threshold down: 270 and above
        /// gives right, 180 and above gives up, 90 and above gives left.
        /// </summary>
        public void AddFallingTrap(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            DIRECTION d = DIRECTION.DOWN;

            // Example: a rotation of 200 is below 270 but at least 180, so the trap moves up; a
            // rotation of 45 leaves it moving down.
            if (inObstacleData.Rotation >= 270)
                d = DIRECTION.RIGHT;
            else if (inObstacleData.Rotation >= 180)
                d = DIRECTION.UP;
            else if (inObstacleData.Rotation >= 90)
                d = DIRECTION.LEFT;

            // Trailing layout: [last] normal count, [last-1] spike frame count, [last-2] starting
            // time.
            int amountOfNormal = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 1];
            int amountOfSpikes = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 2];
            // Example: an array ending [..., 300, 2, 4] gives 4 normal frames, 2 spike frames at
            // entries 4-5 and a starting time of 300.
            int startingTime = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 3];

            Vector2[] normalFrames = new Vector2[amountOfNormal];
            int[] normalTime = new int[amountOfNormal];

            Vector2[] attackFrames = new Vector2[amountOfSpikes];
            int[] attackTime = new int[amountOfSpikes];



            for (int i = 0; i < amountOfNormal; i++)
            {
                normalFrames[i] = inObstacleData.AnimationTextureSequence[i];
                normalTime[i] = inObstacleData.AnimationTimingSequence[i];
            }



            for (int i = 0; i < amountOfSpikes; i++)
            {
                attackFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfNormal];
                attackTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfNormal];
            }




            Obstacles ob = new FallingObstacles(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition),
                inRect, ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition,
                inObstacleData.Speed, d, m_SpriteSheetTextureP1, m_SpriteSheetTextureP2, ref m_Player,
                normalFrames, normalTime, attackFrames, attackTime, startingTime);

            ob.ObstacleData = inObstacleData;
            ob.DepthLevel = inObstacleData.DepthLevel;

            ob.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            m_ObstaclesList.Add(ob);
            ob.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            ob.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;

        }
        #endregion

        #region AddCrumblingTrap

        /// <summary>
        /// Here timing entry [0] is a separate parameter, not a count. Every entry after it is a
        /// frame time.
        /// </summary>
        public void AddCrumblingTrap(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            DIRECTION d = DIRECTION.DOWN;

            if (inObstacleData.Rotation >= 270)
                d = DIRECTION.RIGHT;
            else if (inObstacleData.Rotation >= 180)
                d = DIRECTION.UP;
            else if (inObstacleData.Rotation >= 90)
                d = DIRECTION.LEFT;

            // For example, the timings [w, 5, 5, 5] give w as the first value and normalTime [5,
            // 5, 5].
            int[] normalTime = new int[inObstacleData.AnimationTimingSequence.Length - 1];

            // The loop runs from 1 to Length - 1 inclusive, so every timing after the first moves
            // down one slot into normalTime.
            for (int i = 1; i <= normalTime.Length; i++)
            {
                normalTime[i - 1] = inObstacleData.AnimationTimingSequence[i];
            }

            Obstacles ob = new CrumblingObstacle(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition),
                inRect, ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition,
                inObstacleData.Speed, d, m_SpriteSheetTextureP1, m_SpriteSheetTextureP2, inObstacleData.AnimationTimingSequence[0],
                inObstacleData.AnimationTextureSequence, normalTime);

            ob.ObstacleData = inObstacleData;
            ob.DepthLevel = inObstacleData.DepthLevel;
            ob.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            m_ObstaclesList.Add(ob);
            ob.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            ob.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;

        }
        #endregion

        #region AddShootingTrap
        /// <summary>
        /// Defaults to left. Rotation 90 and above gives up, 180 and above gives right, 270 and
        /// above gives down. Trailing layout: idle, destroy and bullet counts, then start wait
        /// time.
        /// </summary>
        public void AddShootingTrap(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inTexturePositionProjectile, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            DIRECTION d = DIRECTION.LEFT;


            // Example: rotation 90 gives up, 180 gives right, 270 gives down and 0 keeps left.
            if (inObstacleData.Rotation >= 270)
                d = DIRECTION.DOWN;
            else if (inObstacleData.Rotation >= 180)
                d = DIRECTION.RIGHT;
            else if (inObstacleData.Rotation >= 90)
                d = DIRECTION.UP;

            int amountOfIdle = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 1];
            int amountOfDestroy = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 2];
            int amountOfBullet = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 3];
            // Example: an array ending [..., 1000, 2, 3, 4] gives 4 idle, 3 destroy and 2 bullet
            // frames and a start wait of 1000; the bullet frames are entries 7-8.
            int startWaitTime = inObstacleData.AnimationTimingSequence[inObstacleData.AnimationTimingSequence.Length - 4];

            Vector2[] idleFrames = new Vector2[amountOfIdle];
            int[] idleTime = new int[amountOfIdle];

            Vector2[] destroyFrames = new Vector2[amountOfDestroy];
            int[] destroyTime = new int[amountOfDestroy];

            Vector2[] bulletFrames = new Vector2[amountOfBullet];
            int[] bulletTime = new int[amountOfBullet];


            for (int i = 0; i < amountOfIdle; i++)
            {
                idleFrames[i] = inObstacleData.AnimationTextureSequence[i];
                idleTime[i] = inObstacleData.AnimationTimingSequence[i];
            }

            for (int i = 0; i < amountOfDestroy; i++)
            {
                destroyFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfIdle];
                destroyTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfIdle];
            }

            for (int i = 0; i < amountOfBullet; i++)
            {
                bulletFrames[i] = inObstacleData.AnimationTextureSequence[i + amountOfIdle + amountOfDestroy];
                bulletTime[i] = inObstacleData.AnimationTimingSequence[i + amountOfIdle + amountOfDestroy];
            }

            // Receives this manager, so a trap keeps a reference back to the manager that owns it.
            // The inTexturePositionProjectile argument is not passed to the constructor.
            Obstacles sp = new ShootingTraps(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition, destroyFrames,
                destroyTime, bulletFrames, bulletTime, startWaitTime, inObstacleData.Speed, d, this, m_SpriteSheetTextureP1,
                m_SpriteSheetTextureP2, ref m_Player, idleFrames, idleTime, inObstacleData.VectorOffset);

            sp.ObstacleData = inObstacleData;
            sp.DepthLevel = inObstacleData.DepthLevel;
            sp.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            m_ObstaclesList.Add(sp);
            sp.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            sp.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;
        }
        #endregion

        #region AddCrushingBG
        public void AddCrushingBG(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
             Vector2[,] inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {

            // Takes the player by ref and the template's full animation sequences.
            Obstacles crushingBg = new CrushingBG(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition,
                inObstacleData.VectorOffset, ref m_Player, m_SpriteSheetTextureP1, m_SpriteSheetTextureP2,
                inObstacleData.AnimationTextureSequence, inObstacleData.AnimationTimingSequence);

            crushingBg.ObstacleData = inObstacleData;
            crushingBg.DepthLevel = inObstacleData.DepthLevel;
            crushingBg.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            m_ObstaclesList.Add(crushingBg);
            crushingBg.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            crushingBg.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;
        }
        #endregion

        #region AddCrushingBlock
        public void AddCrushingBlock(Point inPointDoor, Rectangle inRectDoor, Vector2 inGridPositionDoor,
            Vector2[,] inTexturePositionDoor, Vector2 inVectorOffsetDoor, ObstacleData inObstacleData)
        {
            // Any positive rotation makes the block move up. Otherwise it moves down.
            DIRECTION d = DIRECTION.DOWN;

            if (inObstacleData.Rotation > 0)
                d = DIRECTION.UP;

            // Uses the inVectorOffsetDoor argument, which both callers fill from the template's
            // VectorOffset.
            Obstacles crushingBlock = new CrushingBlock(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPointDoor, inGridPositionDoor), inRectDoor,
                ref m_PhysicsSimulator, inPointDoor, m_GridSize, inTexturePositionDoor,
                inVectorOffsetDoor, m_SpriteSheetTextureP1, m_SpriteSheetTextureP2, inObstacleData.Speed, d);
            crushingBlock.ObstacleData = inObstacleData;
            crushingBlock.DepthLevel = inObstacleData.DepthLevel;
            crushingBlock.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            m_ObstaclesList.Add(crushingBlock);
            crushingBlock.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            crushingBlock.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;
        }
        #endregion

        #region AddGate
        public void AddGate(Point inPointDoor, Rectangle inRectDoor, Vector2 inGridPositionDoor,
            Vector2[,] inTexturePositionDoor, Vector2 inVectorOffsetDoor, ObstacleData inObstacleData)
        {
            // The gate takes Speed but no player, and ResizeCurrentObstacle never resizes it.
            Gate d = new Gate(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPointDoor, inGridPositionDoor), inRectDoor,
                ref m_PhysicsSimulator, inPointDoor, m_GridSize, inTexturePositionDoor,
                inVectorOffsetDoor, m_SpriteSheetTextureP1, m_SpriteSheetTextureP2, inObstacleData.Speed);

            d.ObstacleData = inObstacleData;
            d.DepthLevel = inObstacleData.DepthLevel;
            d.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            m_ObstaclesList.Add(d);
            d.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            d.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;
        }
        #endregion

        #region AddDoor
        public void AddDoor(Point inPointDoor, Rectangle inRectDoor, Vector2 inGridPositionDoor,
            Vector2[,] inTexturePositionDoor, Vector2 inVectorOffsetDoor, ObstacleData inObstacleData)
        {
            // Doors get the player by ref. Pairing happens afterwards through CommitDoor, driven
            // by AddChilds after a load.
            Door d = new Door(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPointDoor, inGridPositionDoor), inRectDoor,
                ref m_PhysicsSimulator, inPointDoor, m_GridSize, inTexturePositionDoor,
                inVectorOffsetDoor, m_SpriteSheetTextureP1, m_SpriteSheetTextureP2, ref m_Player);

            d.ObstacleData = inObstacleData;
            d.DepthLevel = inObstacleData.DepthLevel;
            d.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            m_ObstaclesList.Add(d);
            d.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            d.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;
        }
        #endregion

        #region AddPressureSwitch
        public void AddPressureSwitch(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData, Vector2 inTexturePositionActivated)
        {
            // The activated texture cell is the last argument; doors are attached to the switch
            // afterwards through CommitSwitchAndObstacle.
            PressureSwitch d = new PressureSwitch(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition,
                inVectorOffset, m_SpriteSheetTextureP1, m_SpriteSheetTextureP2, inTexturePositionActivated);

            d.ObstacleData = inObstacleData;
            d.DepthLevel = inObstacleData.DepthLevel;
            d.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            m_ObstaclesList.Add(d);
            d.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            d.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;
        }
        #endregion

        #region AddPlugSwitch
        public void AddPlugSwitch(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData, Vector2 inVectorOffsetActivated)
        {
            // Here the second texture cell comes right after inVectorOffset, before the sprite
            // sheets.
            PlugSwitch d = new PlugSwitch(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition,
                inVectorOffset, inVectorOffsetActivated, m_SpriteSheetTextureP1, m_SpriteSheetTextureP2);

            d.ObstacleData = inObstacleData;
            d.DepthLevel = inObstacleData.DepthLevel;
            d.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            m_ObstaclesList.Add(d);
            d.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            d.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;
        }
        #endregion

        #region AddRope
        public void AddRope(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            Rope rope = new Rope(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition,
                m_SpriteSheetTextureP1, m_SpriteSheetTextureP2);

            rope.ObstacleData = inObstacleData;
            rope.DepthLevel = inObstacleData.DepthLevel;
            rope.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            m_ObstaclesList.Add(rope);
            // Added to both lists. DeleteCurrentObstacle and ClearUnusedObstacles remove it from
            // both, and ClearAllObstacles clears both.
            m_ObstaclesEnvironmentList.Add(rope);
            rope.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            rope.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;
        }
        #endregion

        #region AddRopeHead
        public void AddRopeHead(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            RopeHead ropeHead = new RopeHead(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition,
                m_SpriteSheetTextureP1, m_SpriteSheetTextureP2);

            ropeHead.ObstacleData = inObstacleData;
            ropeHead.DepthLevel = inObstacleData.DepthLevel;
            ropeHead.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            m_ObstaclesList.Add(ropeHead);
            // Same double membership as the rope, so it appears in GetEnvironmentObstacleList as
            // well.
            m_ObstaclesEnvironmentList.Add(ropeHead);
            ropeHead.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            ropeHead.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;
        }
        #endregion

        #region AddRopeEnd
        public void AddRopeEnd(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            RopeEnd ropeEnd = new RopeEnd(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition,
                m_SpriteSheetTextureP1, m_SpriteSheetTextureP2);

            ropeEnd.ObstacleData = inObstacleData;
            ropeEnd.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            ropeEnd.DepthLevel = inObstacleData.DepthLevel;
            m_ObstaclesList.Add(ropeEnd);
            // Also joins the environment list, like the rope and the rope head.
            m_ObstaclesEnvironmentList.Add(ropeEnd);
            ropeEnd.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            ropeEnd.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;
        }
        #endregion

        #region AddRing
        public void AddRing(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            Ring ring = new Ring(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition,
                m_SpriteSheetTextureP1, m_SpriteSheetTextureP2);

            ring.ObstacleData = inObstacleData;
            ring.DepthLevel = inObstacleData.DepthLevel;
            ring.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            m_ObstaclesList.Add(ring);
            // Rings join the environment list too, so removal has to happen in both lists.
            m_ObstaclesEnvironmentList.Add(ring);
            ring.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            ring.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;
        }
        #endregion

        #region AddPole
        public void AddPole(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            Pole pole = new Pole(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition,
                m_SpriteSheetTextureP1, m_SpriteSheetTextureP2);

            pole.ObstacleData = inObstacleData;
            pole.DepthLevel = inObstacleData.DepthLevel;
            pole.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            m_ObstaclesList.Add(pole);
            // Poles join the environment list too, so removal has to happen in both lists.
            m_ObstaclesEnvironmentList.Add(pole);
            pole.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            pole.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;
        }
        #endregion

        #region AddThinLedge
        public void AddThinLedge(Point inPoint, Rectangle inRect, Vector2 inGridPosition,
            Vector2 inTexturePosition, Vector2 inVectorOffset, ObstacleData inObstacleData)
        {
            ThinLedge thinLedge = new ThinLedge(m_Game, ref m_Camera, GetTilePointAndUpdateMax(inPoint, inGridPosition), inRect,
                ref m_PhysicsSimulator, inPoint, m_GridSize, inTexturePosition, inVectorOffset,
                m_SpriteSheetTextureP1, m_SpriteSheetTextureP2);

            thinLedge.ObstacleData = inObstacleData;
            thinLedge.ObstacleName = GetSuitableName(inObstacleData.ObstacleName);
            thinLedge.DepthLevel = inObstacleData.DepthLevel;
            m_ObstaclesList.Add(thinLedge);
            // Every ledge variant joins the environment list as well.
            m_ObstaclesEnvironmentList.Add(thinLedge);
            thinLedge.SpriteSheetTextureP1 = m_SpriteSheetTextureP1;
            thinLedge.SpriteSheetTextureP2 = m_SpriteSheetTextureP2;
        }
        #endregion

        #region GetObstacleList
        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<Obstacles> GetObstacleList()
        {
            return m_ObstaclesList;
        }
        #endregion

        #region GetEnvironmentObstacleList
        public List<Obstacles> GetEnvironmentObstacleList()
        {
            // Returns the live list of environment pieces, a subset of m_ObstaclesList, not a
            // copy.
            return m_ObstaclesEnvironmentList;
        }
        #endregion

        #region GetEnemiesGivenType
        /// <summary>
        /// Returns the shared scratch list, which the next query or clear pass empties. Copy it if
        /// you need to keep the result.
        /// </summary>
        public List<Obstacles> GetEnemiesGivenType(string inType)
        {
            m_tempListOfObstacles.Clear();
            for (int i = 0; i < m_EnemyList.Count; i++)
            {
                // Matches the template name in ObstacleData, not the instance name, so "Skull"
                // finds every skull whatever suffix it was given.
                string typeName = m_EnemyList.ElementAt(i).ObstacleData.ObstacleName;

                if (typeName == inType)
                {
                    m_tempListOfObstacles.Add(m_EnemyList.ElementAt(i));
                }
            }
            return m_tempListOfObstacles;
        }
        #endregion

        #region GetCollectiblesGivenType
        /// <summary>
        /// Same shared scratch list as GetEnemiesGivenType; GetSuitableNameCollectibles only reads
        /// its Count before the next call empties it.
        /// </summary>
        public List<Obstacles> GetCollectiblesGivenType(string inType)
        {
            m_tempListOfObstacles.Clear();
            for (int i = 0; i < m_CollectiblesList.Count; i++)
            {
                string typeName = m_CollectiblesList.ElementAt(i).ObstacleData.ObstacleName;

                if (typeName == inType)
                {
                    m_tempListOfObstacles.Add(m_CollectiblesList.ElementAt(i));
                }
            }
            return m_tempListOfObstacles;
        }
        #endregion

        #region GetObstacleGivenType
        /// <summary>
        /// Searches only the list for the current add mode. Other modes get an empty result, and
        /// add-method naming depends on that.
        /// </summary>
        public List<Obstacles> GetObstacleGivenType(string inType)
        {

            m_tempListOfObstacles.Clear();
            // Enemies and overlays have no branch, so in those modes the list comes back empty.
            if (m_CurrentAddMode == AddMode.OBSTACLES)
            {
                for (int i = 0; i < m_ObstaclesList.Count; i++)
                {
                    string typeName = m_ObstaclesList.ElementAt(i).ObstacleData.ObstacleName;

                    if (typeName == inType)
                    {
                        m_tempListOfObstacles.Add(m_ObstaclesList.ElementAt(i));
                    }
                }
            }
            else if (m_CurrentAddMode == AddMode.COLLECTIBLES)
            {
                for (int i = 0; i < m_CollectiblesList.Count; i++)
                {
                    string typeName = m_CollectiblesList.ElementAt(i).ObstacleData.ObstacleName;

                    if (typeName == inType)
                    {
                        m_tempListOfObstacles.Add(m_CollectiblesList.ElementAt(i));
                    }
                }
            }
            return m_tempListOfObstacles;
        }
        #endregion

        #region GetObstacleGivenName
        /// <summary>
        /// Matches the instance name, such as "Door2", not the type name, and searches only
        /// m_ObstaclesList. Returns null when there is no match.
        /// </summary>
        public Obstacles GetObstacleGivenName(string inName)
        {
            // Returns the first match in list order; ElementAt on a List indexes it directly
            // rather than walking it.
            for (int i = 0; i < m_ObstaclesList.Count; i++)
            {
                string typeName = m_ObstaclesList.ElementAt(i).ObstacleName;

                if (typeName == inName)
                {
                    return m_ObstaclesList.ElementAt(i);
                }
            }
            return null;
        }
        #endregion

        #region GetObstacleNamesListGivenType
        /// <summary>
        /// Returns the type name once for each matching obstacle. Callers use only its Count.
        /// </summary>
        public List<string> GetObstacleNamesListGivenType(string inType)
        {
            // A new list is built on each call, so unlike the scratch-list queries the result
            // stays valid for the caller to keep.
            List<string> names = new List<string>();
            for (int i = 0; i < m_ObstaclesList.Count; i++)
            {
                string typeName = m_ObstaclesList.ElementAt(i).ObstacleData.ObstacleName;

                if (typeName == inType)
                {
                    names.Add(typeName);
                }
            }
            return names;
        }
        #endregion

        #region GetObstacleNamesList
        /// <summary>
        /// Instance names in list order, one per obstacle, including duplicates if two pieces share
        /// a name.
        /// </summary>
        public List<string> GetObstacleNamesList()
        {
            List<string> names = new List<string>();
            for (int i = 0; i < m_ObstaclesList.Count; i++)
            {
                string typeName = m_ObstaclesList.ElementAt(i).ObstacleName;

                names.Add(typeName);
            }
            return names;
        }
        #endregion

        #region GetGeomList
        /// <summary>
        /// The cache is rebuilt only when the counts differ. Replacing one obstacle with another in
        /// the same step leaves the old geom in the cache.
        /// </summary>
        public List<Geom> GetGeomList()
        {
            // Example: with 10 cached geoms and 9 obstacles after a removal, the counts differ and
            // the cache is rebuilt from the 9 remaining obstacles.
            if (m_TempGeomList.Count != m_ObstaclesList.Count)
            {
                m_TempGeomList.Clear();

                for (int i = 0; i < m_ObstaclesList.Count; i++)
                {
                    // One geom per obstacle, in the same order as m_ObstaclesList.
                    m_TempGeomList.Add(m_ObstaclesList.ElementAt(i).GetGeom());
                }
                return m_TempGeomList;
            }
            else
            {
                return m_TempGeomList;
            }
        }
        #endregion

        #region IsGeomListChanged()
        public bool IsGeomListChanged()
        {
            // Uses the same count test as GetGeomList, so it keeps reporting true until
            // GetGeomList next rebuilds the cache.
            if (m_TempGeomList.Count != m_ObstaclesList.Count)
            {


                return true;

            }
            return false;
        }
        #endregion

        #region GetMarkerGeomListForEnemies()
        /// <summary>
        /// Collects the geoms in collision category 25 from m_EnemyList. Built fresh on every call,
        /// and Update calls it once per enemy.
        /// </summary>
        public List<Geom> GetMarkerGeomListForEnemies()
        {

            List<Geom> geomList = new List<Geom>();

            for (int i = 0; i < m_EnemyList.Count; i++)
            {

                // GetGeom is called twice for each match: once for the category test and once to
                // add the geom.
                if (m_EnemyList.ElementAt(i).GetGeom().CollisionCategories == CollisionCategory.Cat25)
                {

                    geomList.Add(m_EnemyList.ElementAt(i).GetGeom());

                }

            }
            return geomList;
        }
        #endregion

        #region RefreshAllObstacles()
        public void RefreshAllObstacles()
        {
            // The lists are visited in the order obstacles, collectibles, overlays, enemies.
            foreach (Obstacles o in m_ObstaclesList)
            {
                o.Refresh();
            }

            foreach (Obstacles o in m_CollectiblesList)
            {
                o.Refresh();
            }

            foreach (Lay o in m_OverlaysList)
            {
                o.Refresh();
            }

            foreach (Obstacles o in m_EnemyList)
            {
                o.Refresh();
            }

        }
        #endregion

        #region ActivateAllObstacles()
        public void ActivateAllObstacles()
        {
            // SetGameMode calls this for every game mode other than EDIT.
            foreach (Obstacles o in m_ObstaclesList)
            {
                o.Activate();
            }

            foreach (Obstacles o in m_CollectiblesList)
            {
                o.Activate();
            }

            foreach (Lay o in m_OverlaysList)
            {
                o.Activate();
            }

            foreach (Obstacles o in m_EnemyList)
            {
                o.Activate();
            }
        }
        #endregion

        #region UnactivateAllCheckPoints()
        /// <summary>
        /// Calls Trigger on every checkpoint collectible. This method relies on Trigger to do the
        /// deactivation.
        /// </summary>
        public void UnactivateAllCheckPoints()
        {
            for (int i = 0; i < m_CollectiblesList.Count; i++)
            {
                string typeName = m_CollectiblesList.ElementAt(i).ObstacleData.ObstacleName;

                // Matches the template name, so every checkpoint is triggered whatever its
                // instance name.
                if (typeName == "CheckPoint")
                {
                    m_CollectiblesList.ElementAt(i).Trigger();

                }
            }
        }
        #endregion

        #region DestroyAllCrumblingObstacles()
        /// <summary>
        /// Calls Delete on crumbling obstacles but leaves them in the list.
        /// </summary>
        public void DestroyAllCrumblingObstacles()
        {
            for (int i = 0; i < m_ObstaclesList.Count; i++)
            {
                string typeName = m_ObstaclesList.ElementAt(i).ObstacleData.ObstacleName;

                if (typeName == "CrumblingObstacle")
                {
                    // The entry stays listed; ClearUnusedObstacles removes it later, at the start
                    // of an Update, once it reports IsActive as false.
                    m_ObstaclesList.ElementAt(i).Delete();

                }
            }
        }
        #endregion

        #region UnactivateAllObstacles()
        public void UnactivateAllObstacles()
        {
            // SetGameMode calls this when the mode becomes EDIT.
            foreach (Obstacles o in m_ObstaclesList)
            {
                o.Deactivate();
            }

            foreach (Obstacles o in m_CollectiblesList)
            {
                o.Deactivate();
            }

            foreach (Lay o in m_OverlaysList)
            {
                o.Deactivate();
            }

            foreach (Obstacles o in m_EnemyList)
            {
                o.Deactivate();
            }
        }
        #endregion

        #region GamePlayMode
        /// <summary>
        /// The setter sends the new mode to obstacles, collectibles and enemies. Overlays are
        /// skipped.
        /// </summary>
        public GamePlayMode GamePlayMode
        {
            get
            {
                return m_GamePlayMode;
            }
            set
            {
                // Pieces added after this setter runs do not receive the mode from here, since the
                // Add... methods do not set it.
                m_GamePlayMode = value;

                foreach (Obstacles o in m_ObstaclesList)
                {
                    o.GamePlayMode = m_GamePlayMode;
                }

                foreach (Obstacles o in m_CollectiblesList)
                {
                    o.GamePlayMode = m_GamePlayMode;
                }

                foreach (Obstacles o in m_EnemyList)
                {
                    o.GamePlayMode = m_GamePlayMode;
                }


            }
        }
        #endregion

        #region SetGameMode(ref inGameMode)
        /// <summary>
        /// All pieces receive the stored field by ref. In EDIT every piece is deactivated; in
        /// any other mode every piece is activated.
        /// </summary>
        public void SetGameMode(ref GameMode inGameMode)
        {
            m_GameMode = inGameMode;

            foreach (Obstacles o in m_ObstaclesList)
            {
                o.SetGameMode(ref m_GameMode);
            }

            foreach (Lay o in m_OverlaysList)
            {
                o.SetGameMode(ref m_GameMode);
            }

            foreach (Obstacles o in m_CollectiblesList)
            {
                o.SetGameMode(ref m_GameMode);
            }

            foreach (Obstacles o in m_EnemyList)
            {
                o.SetGameMode(ref m_GameMode);
            }

            // Every piece is told the mode first and only then activated or deactivated, so
            // Activate and Deactivate run with the new mode already in place.
            if (inGameMode == GameMode.EDIT)
            {
                UnactivateAllObstacles();
            }
            else
            {
                ActivateAllObstacles();
            }
        }
        #endregion

        #region DeleteCurrentObstacle()
        /// <summary>
        /// Deletes the selected piece in the active list and selects the one before it. Delete runs
        /// before RemoveAt so the piece can release its own resources while it is still reachable.
        /// </summary>
        public void DeleteCurrentObstacle()
        {
            if (m_CurrentAddMode == AddMode.OBSTACLES)
            {
                if (m_ObstaclesList.Count == 0)
                {
                    return;
                }
                m_ObstaclesList[m_CurrentIndex].Delete();
                // Environment pieces are also listed in m_ObstaclesEnvironmentList. They are
                // recognised by their direct base type name and must be removed there before the
                // index changes.
                string s = m_ObstaclesList[m_CurrentIndex].GetType().BaseType.Name;


                if (s == "EnvironmentObstacle")
                {
                    m_ObstaclesEnvironmentList.Remove(m_ObstaclesList[m_CurrentIndex]);
                }

                m_ObstaclesList.RemoveAt(m_CurrentIndex);
                // Removal shifts the later entries down. Moving back one, clamped at 0, keeps the
                // index valid.
                ChangeCurrentSelectedIndex(-1);
            }
            else if (m_CurrentAddMode == AddMode.OVERLAY)
            {
                if (m_OverlaysList.Count == 0)
                {
                    return;
                }

                m_OverlaysList[m_CurrentIndexForOverlay].Delete();
                string s = m_OverlaysList[m_CurrentIndexForOverlay].GetType().BaseType.Name;



                // Example: deleting overlay 0 keeps the index at 0; deleting the last overlay
                // moves the selection to the new last entry, because the clamped old index and the
                // new index both become Count - 1.
                m_OverlaysList.RemoveAt(m_CurrentIndexForOverlay);
                ChangeCurrentSelectedIndex(-1);
            }
            else if (m_CurrentAddMode == AddMode.COLLECTIBLES)
            {
                if (m_CollectiblesList.Count == 0)
                {
                    return;
                }
                // Collectibles are removed from their own list only; the environment list holds
                // obstacles and is not touched.
                m_CollectiblesList[m_CurrentIndexForCollectibles].Delete();
                string s = m_CollectiblesList[m_CurrentIndexForCollectibles].GetType().BaseType.Name;


                m_CollectiblesList.RemoveAt(m_CurrentIndexForCollectibles);
                ChangeCurrentSelectedIndex(-1);
            }
            else if (m_CurrentAddMode == AddMode.ENEMIES)
            {
                if (m_EnemyList.Count == 0)
                {
                    return;
                }
                // Enemies are in neither the geom cache nor the environment list, so only the
                // enemy list changes.
                m_EnemyList[m_CurrentIndexForEnemies].Delete();
                string s = m_EnemyList[m_CurrentIndexForEnemies].GetType().BaseType.Name;

                m_EnemyList.RemoveAt(m_CurrentIndexForEnemies);
                ChangeCurrentSelectedIndex(-1);
            }
        }
        #endregion

        #region ToggleSpriteEffectForCurrentObstacle()
        /// <summary>
        /// Flips the selected piece. In ENEMIES mode nothing happens.
        /// </summary>
        public void ToggleSpriteEffectForCurrentObstacle()
        {
            if (m_CurrentAddMode == AddMode.OVERLAY)
            {
                if (m_OverlaysList.Count != 0)
                {
                    m_OverlaysList[m_CurrentIndexForOverlay].ToggleSpriteEffects();
                }
            }
            else if (m_CurrentAddMode == AddMode.OBSTACLES)
            {
                if (m_ObstaclesList.Count != 0)
                {
                    m_ObstaclesList[m_CurrentIndex].ToggleSpriteEffects();
                }
            }
            else if (m_CurrentAddMode == AddMode.COLLECTIBLES)
            {
                if (m_CollectiblesList.Count != 0)
                {
                    m_CollectiblesList[m_CurrentIndexForCollectibles].ToggleSpriteEffects();
                }
            }
            // The offset-0 call re-flags the selection in the active list, as every other edit
            // command here does.
            ChangeCurrentSelectedIndex(0);
        }
        #endregion

        #region MoveCurrentObstacle(inHowMuchToMove)
        /// <summary>
        /// Moves the selected piece by a grid offset. The call with 0 afterwards re-applies the
        /// selection flag.
        /// </summary>
        public void MoveCurrentObstacle(Vector2 inHowMuchToMove)
        {
            if (m_CurrentAddMode == AddMode.OVERLAY)
            {
                if (m_OverlaysList.Count != 0)
                {
                    // Move takes a grid offset. Unlike MoveToCurrentObstacle, nothing here calls
                    // GetTilePointAndUpdateMax, so m_MaxPoints is not updated by this method.
                    m_OverlaysList[m_CurrentIndexForOverlay].Move(inHowMuchToMove);
                }
            }
            else if (m_CurrentAddMode == AddMode.OBSTACLES)
            {
                if (m_ObstaclesList.Count != 0)
                {
                    m_ObstaclesList[m_CurrentIndex].Move(inHowMuchToMove);
                }
            }
            else if (m_CurrentAddMode == AddMode.COLLECTIBLES)
            {
                if (m_CollectiblesList.Count != 0)
                {
                    m_CollectiblesList[m_CurrentIndexForCollectibles].Move(inHowMuchToMove);
                }
            }
            else if (m_CurrentAddMode == AddMode.ENEMIES)
            {
                if (m_EnemyList.Count != 0)
                {
                    m_EnemyList[m_CurrentIndexForEnemies].Move(inHowMuchToMove);
                }
            }
            ChangeCurrentSelectedIndex(0);
        }
        #endregion

        #region MoveToCurrentObstacle(newGridPosition)
        /// <summary>
        /// Places the selected piece at an absolute grid cell. Crushing blocks, rotate tiles and
        /// spring traps are skipped, and so are enemies.
        /// </summary>
        public void MoveToCurrentObstacle(Vector2 newGridPos)
        {
            Vector2 v;

            if (m_CurrentAddMode == AddMode.OVERLAY)
            {
                if (m_OverlaysList.Count != 0)
                {
                    // Also updates m_MaxPoints for the new cell.
                    v = GetTilePointAndUpdateMax(m_OverlaysList[m_CurrentIndexForOverlay].ObstacleData.GridCount, newGridPos);
                    m_OverlaysList[m_CurrentIndexForOverlay].MoveTo(newGridPos, v);
                }
            }
            else if (m_CurrentAddMode == AddMode.OBSTACLES)
            {
                if (m_ObstaclesList.Count != 0)
                {
                    if (m_ObstaclesList[m_CurrentIndex].ObstacleData.ObstacleName != "CrushingBlock"
                        && m_ObstaclesList[m_CurrentIndex].ObstacleData.ObstacleName != "RotateTileSpikeObstacle"
                         && m_ObstaclesList[m_CurrentIndex].ObstacleData.ObstacleName != "SpringTrap")
                    {
                        // The piece's own GridCount sizes both the centring and the bounds update,
                        // so the world point matches the one the piece got when it was added.
                        v = GetTilePointAndUpdateMax(m_ObstaclesList[m_CurrentIndex].ObstacleData.GridCount, newGridPos);
                        m_ObstaclesList[m_CurrentIndex].MoveTo(newGridPos, v);
                    }
                }
            }
            else if (m_CurrentAddMode == AddMode.COLLECTIBLES)
            {
                if (m_CollectiblesList.Count != 0)
                {
                    v = GetTilePointAndUpdateMax(m_CollectiblesList[m_CurrentIndexForCollectibles].ObstacleData.GridCount, newGridPos);
                    m_CollectiblesList[m_CurrentIndexForCollectibles].MoveTo(newGridPos, v);
                }
            }

            ChangeCurrentSelectedIndex(0);
        }
        #endregion

        #region SwitchLayerDepthForCurrentObstacle()
        public void SwitchLayerDepthForCurrentObstacle()
        {
            if (m_CurrentAddMode == AddMode.OVERLAY)
            {
                if (m_OverlaysList.Count != 0)
                {
                    m_OverlaysList[m_CurrentIndexForOverlay].SwitchDepthLevel();
                }
            }
            else if (m_CurrentAddMode == AddMode.OBSTACLES)
            {
                if (m_ObstaclesList.Count != 0)
                {

                    m_ObstaclesList[m_CurrentIndex].SwitchDepthLevel();

                }
            }
            else if (m_CurrentAddMode == AddMode.COLLECTIBLES)
            {
                if (m_CollectiblesList.Count != 0)
                {
                    m_CollectiblesList[m_CurrentIndexForCollectibles].SwitchDepthLevel();
                }
            }
            else if (m_CurrentAddMode == AddMode.ENEMIES)
            {
                if (m_EnemyList.Count != 0)
                {
                    // Enemies switch depth too, though DrawMiddle draws them whatever their depth.
                    m_EnemyList[m_CurrentIndexForEnemies].SwitchDepthLevel();
                }
            }
            ChangeCurrentSelectedIndex(0);
        }
        #endregion

        #region RotateCurrentObstacle(inHowMuchToMove)
        public void RotateCurrentObstacle(float inHowMuchToMove)
        {
            if (m_CurrentAddMode == AddMode.OVERLAY)
            {
                if (m_OverlaysList.Count != 0)
                {
                    // Only overlays, obstacles and collectibles rotate; in ENEMIES mode nothing
                    // turns, but the selection is still re-flagged below.
                    m_OverlaysList[m_CurrentIndexForOverlay].Rotate(inHowMuchToMove);
                }
            }
            else if (m_CurrentAddMode == AddMode.OBSTACLES)
            {
                if (m_ObstaclesList.Count != 0)
                {
                    m_ObstaclesList[m_CurrentIndex].Rotate(inHowMuchToMove);

                }
            }
            else if (m_CurrentAddMode == AddMode.COLLECTIBLES)
            {
                if (m_CollectiblesList.Count != 0)
                {
                    m_CollectiblesList[m_CurrentIndexForCollectibles].Rotate(inHowMuchToMove);
                }
            }
            ChangeCurrentSelectedIndex(0);
        }
        #endregion

        #region ResizeCurrentObstacle(inHowMuchToMove)
        /// <summary>
        /// Refuses to shrink below one cell: a step of -1 on an axis that is already 1 returns
        /// before the final reselect. Shooting traps and gates are never resized. Enemies and
        /// collectibles are not handled.
        /// </summary>
        public void ResizeCurrentObstacle(Vector2 inHowMuchToMove, Rectangle inRect)
        {
            if (m_CurrentAddMode == AddMode.OVERLAY)
            {
                // The shrink checks read the overlay list only when it is non-empty.
                if (inHowMuchToMove.X == -1 && m_OverlaysList.Count != 0)
                {
                    if (m_OverlaysList[m_CurrentIndexForOverlay].ObstacleData.GridCount.X == 1)
                    { return; }
                }
                if (inHowMuchToMove.Y == -1 && m_OverlaysList.Count != 0)
                {
                    if (m_OverlaysList[m_CurrentIndexForOverlay].ObstacleData.GridCount.Y == 1)
                    { return; }
                }
                if (m_OverlaysList.Count != 0)
                {
                    m_OverlaysList[m_CurrentIndexForOverlay].Resize(inHowMuchToMove, inRect);
                }
            }
            else if (m_CurrentAddMode == AddMode.OBSTACLES)
            {
                if (m_ObstaclesList.Count != 0)
                {
                    // The exact runtime type name is compared, so a subclass of either type would
                    // still be resized.
                    string s = m_ObstaclesList[m_CurrentIndex].GetType().Name;
                    if (s != "ShootingTraps" && s != "Gate")
                    {
                        if (inHowMuchToMove.X == -1)
                        {
                            if (m_ObstaclesList[m_CurrentIndex].ObstacleData.GridCount.X == 1)
                            { return; }
                        }
                        if (inHowMuchToMove.Y == -1)
                        {
                            if (m_ObstaclesList[m_CurrentIndex].ObstacleData.GridCount.Y == 1)
                            { return; }
                        }
                        // Example: GridCount (1,3) with a step of (-1,0) returns early; GridCount
                        // (2,3) with the same step goes on to Resize.
                        m_ObstaclesList[m_CurrentIndex].Resize(inHowMuchToMove, inRect);
                    }
                }
            }
            ChangeCurrentSelectedIndex(0);
        }
        #endregion

        #region GetTilePointAndUpdateMax(inPoint)
        /// <summary>
        /// Converts a grid cell to the world point at the centre of the piece and grows m_MaxPoints
        /// to include the piece. For example, with 32x32 cells, a start point of (0,0), a size of
        /// (2,1) and a cell of (3,4): the point is (3*32 + 32, 4*32 + 16) = (128,144), and the far
        /// corner (5,5) is added to m_MaxPoints.
        /// </summary>
        protected Vector2 GetTilePointAndUpdateMax(Point inPoint, Vector2 inGridPosition)
        {
            Vector2 finalMax = Vector2.Zero;
            Vector2 centralize = Vector2.Zero;

            Vector2 tempPosition = inGridPosition;
            // Example: a stored position (3,4) with a start point of (10,0) becomes absolute cell
            // (13,4).
            tempPosition = tempPosition + m_StartGridPoint;

            // Minus half the piece's pixel size. Subtracting it below moves the point from the
            // top-left corner to the centre.
            centralize.X = -(inPoint.X * (m_GridSize.X / 2));
            centralize.Y = -(inPoint.Y * (m_GridSize.Y / 2));

            // The cell just past the far edge of the piece, used for the level bounds.
            finalMax.X = tempPosition.X + inPoint.X;
            finalMax.Y = tempPosition.Y + inPoint.Y;


            // Example: cell 3 of a 2-cell-wide piece with 32-pixel cells gives 3*32 + 32 = 128,
            // the piece's horizontal centre.
            Vector2 newTilePoint = new Vector2(tempPosition.X * m_GridSize.X - centralize.X, tempPosition.Y * m_GridSize.Y - centralize.Y);

            // The >= test lets an equal value overwrite, and nothing here lowers the bounds, so
            // they only grow.
            if (finalMax.X >= m_MaxPoints.X)
            {
                m_MaxPoints.X = finalMax.X;
            }
            if (finalMax.Y >= m_MaxPoints.Y)
            {
                m_MaxPoints.Y = finalMax.Y;
            }
            return newTilePoint;
        }
        #endregion

        #region GetTilePointAndUpdateMaxWithOffset
        /// <summary>
        /// Same as GetTilePointAndUpdateMax, plus a pixel offset added at the end. The offset does
        /// not change m_MaxPoints.
        /// </summary>
        protected Vector2 GetTilePointAndUpdateMaxWithOffset(Point inPoint, Vector2 inGridPosition, Vector2 inOffset)
        {
            Vector2 finalMax = Vector2.Zero;
            Vector2 centralize = Vector2.Zero;

            Vector2 tempPosition = inGridPosition;
            tempPosition = tempPosition + m_StartGridPoint;

            centralize.X = -(inPoint.X * (m_GridSize.X / 2));
            centralize.Y = -(inPoint.Y * (m_GridSize.Y / 2));

            finalMax.X = tempPosition.X + inPoint.X;
            finalMax.Y = tempPosition.Y + inPoint.Y;


            Vector2 newTilePoint = new Vector2(tempPosition.X * m_GridSize.X - centralize.X, tempPosition.Y * m_GridSize.Y - centralize.Y);

            if (finalMax.X >= m_MaxPoints.X)
            {
                m_MaxPoints.X = finalMax.X;
            }
            if (finalMax.Y >= m_MaxPoints.Y)
            {
                m_MaxPoints.Y = finalMax.Y;
            }

            // Example: the point (128,144) with an offset of (0,-8) becomes (128,136).
            newTilePoint += inOffset;

            return newTilePoint;
        }
        #endregion

        #region Draw(inSpriteBatch, inGameTime)
        /// <summary>
        /// Draws the BACK pieces at once and sorts the MIDDLE and FRONT pieces into lists.
        /// DrawMiddle and DrawFront must run after this in the same frame, or they draw the
        /// previous frame's sort.
        /// </summary>
        public void Draw(SpriteBatch inSpriteBatch, GameTime inGameTime)
        {
            m_ObstaclesListFront.Clear();
            m_OverlaysListFront.Clear();
            m_CollectiblesListFront.Clear();

            m_ObstaclesListMiddle.Clear();
            m_OverlaysListMiddle.Clear();
            m_CollectiblesListMiddle.Clear();

            // Within each list the draw order follows the list order, and overlays always draw
            // after obstacles at the same depth.
            for (int i = 0; i < m_ObstaclesList.Count; i++)
            {
                // Any depth other than BACK and MIDDLE goes to the front list.
                if (m_ObstaclesList[i].CurrentDrawDepth == DRAWDEPTH.BACK)
                {
                    m_ObstaclesList[i].Draw(inGameTime, inSpriteBatch);
                }
                else if (m_ObstaclesList[i].CurrentDrawDepth == DRAWDEPTH.MIDDLE)
                {
                    m_ObstaclesListMiddle.Add(m_ObstaclesList[i]);
                }
                else
                {
                    m_ObstaclesListFront.Add(m_ObstaclesList[i]);
                }
            }

            for (int i = 0; i < m_OverlaysList.Count; i++)
            {
                if (m_OverlaysList[i].CurrentDrawDepth == DRAWDEPTH.BACK)
                {
                    m_OverlaysList[i].Draw(inGameTime, inSpriteBatch);
                }
                else if (m_OverlaysList[i].CurrentDrawDepth == DRAWDEPTH.MIDDLE)
                {
                    m_OverlaysListMiddle.Add(m_OverlaysList[i]);
                }
                else
                {
                    m_OverlaysListFront.Add(m_OverlaysList[i]);
                }
            }

            // Enemies are not sorted here; DrawMiddle draws all of them.
            for (int i = 0; i < m_CollectiblesList.Count; i++)
            {
                if (m_CollectiblesList[i].CurrentDrawDepth == DRAWDEPTH.BACK)
                {
                    m_CollectiblesList[i].Draw(inGameTime, inSpriteBatch);
                }
                else if (m_CollectiblesList[i].CurrentDrawDepth == DRAWDEPTH.MIDDLE)
                {
                    m_CollectiblesListMiddle.Add(m_CollectiblesList[i]);
                }
                else
                {
                    m_CollectiblesListFront.Add(m_CollectiblesList[i]);
                }
            }

        }
        #endregion

        #region DrawMiddle(inSpriteBatch, inGameTime)
        /// <summary>
        /// Enemies always draw here, whatever their depth setting.
        /// </summary>
        public void DrawMiddle(SpriteBatch inSpriteBatch, GameTime inGameTime)
        {
            // Order within the middle layer: obstacles, then overlays, then collectibles, then
            // enemies on top.
            for (int i = 0; i < m_ObstaclesListMiddle.Count; i++)
            {
                m_ObstaclesListMiddle[i].Draw(inGameTime, inSpriteBatch);

            }

            for (int i = 0; i < m_OverlaysListMiddle.Count; i++)
            {
                m_OverlaysListMiddle[i].Draw(inGameTime, inSpriteBatch);

            }

            for (int i = 0; i < m_CollectiblesListMiddle.Count; i++)
            {
                m_CollectiblesListMiddle[i].Draw(inGameTime, inSpriteBatch);

            }

            for (int i = 0; i < m_EnemyList.Count; i++)
            {
                m_EnemyList[i].Draw(inGameTime, inSpriteBatch);

            }
        }
        #endregion

        #region DrawFront(inSpriteBatch, inGameTime)
        public void DrawFront(SpriteBatch inSpriteBatch, GameTime inGameTime)
        {
            // The front layer keeps the same order as the middle one, without enemies.
            for (int i = 0; i < m_ObstaclesListFront.Count; i++)
            {
                m_ObstaclesListFront[i].Draw(inGameTime, inSpriteBatch);
            }

            for (int i = 0; i < m_OverlaysListFront.Count; i++)
            {
                m_OverlaysListFront[i].Draw(inGameTime, inSpriteBatch);
            }

            for (int i = 0; i < m_CollectiblesListFront.Count; i++)
            {
                m_CollectiblesListFront[i].Draw(inGameTime, inSpriteBatch);
            }
        }
        #endregion

        #region ClearUnusedObstacles()
        /// <summary>
        /// Deletes and removes obstacles that are no longer active. The survivors are collected
        /// first, so the list is not changed while it is being walked. Afterwards the obstacle
        /// selection index is pulled back inside the list.
        /// </summary>
        public void ClearUnusedObstacles()
        {
            m_tempListOfObstacles.Clear();

            for (int i = 0; i < m_ObstaclesList.Count; i++)
            {
                if (!m_ObstaclesList[i].IsActive)
                {
                    m_tempListOfObstacles.Add(m_ObstaclesList[i]);
                }
            }
            for (int i = 0; i < m_tempListOfObstacles.Count; i++)
            {
                m_tempListOfObstacles[i].Delete();
                m_ObstaclesList.Remove(m_tempListOfObstacles[i]);
                // Removing a piece that is not in the environment list leaves that list as it was.
                m_ObstaclesEnvironmentList.Remove(m_tempListOfObstacles[i]);
            }

            if (m_CurrentIndex >= m_ObstaclesList.Count)
            {
                // Example: with 5 obstacles, index 4 and two removed, the index becomes 2; with
                // none left it becomes 0.
                m_CurrentIndex = Math.Max(0, m_ObstaclesList.Count - 1);
            }


        }
        #endregion

        #region ClearCollectibles
        /// <summary>
        /// Same removal for collectibles. Afterwards the selection index is pulled back to the last
        /// entry if it ran past the end.
        /// </summary>
        public void ClearCollectibles()
        {
            m_tempListOfObstacles.Clear();

            for (int i = 0; i < m_CollectiblesList.Count; i++)
            {
                if (!m_CollectiblesList[i].IsActive)
                {
                    m_tempListOfObstacles.Add(m_CollectiblesList[i]);
                }
            }
            for (int i = 0; i < m_tempListOfObstacles.Count; i++)
            {
                m_tempListOfObstacles[i].Delete();
                m_CollectiblesList.Remove(m_tempListOfObstacles[i]);
            }

            // With the list emptied, the index is left as it was; the accessors check Count before
            // reading it.
            if (m_CurrentIndexForCollectibles >= m_CollectiblesList.Count)
            {
                if (m_CollectiblesList.Count != 0)
                {
                    m_CurrentIndexForCollectibles = m_CollectiblesList.Count - 1;
                }
            }
        }
        #endregion
        #region HandleMouseInput
        /// <summary>
        /// Works only on the frame the left button goes down. Ctrl adds a piece of the helper's
        /// current type at the clicked cell. Shift moves the selection there. A plain click selects
        /// the piece under the cursor.
        /// </summary>
        private void HandleMouseInput()
        {
            if (m_IHandler.MouseState.LeftButton == ButtonState.Pressed)
            {
                // Together the two checks act only on the frame the button goes down, so holding
                // it does not repeat the action.
                if (m_IHandler.PreviousMouseState.LeftButton == ButtonState.Released)
                {
                    Geom g;
                    // Mouse coordinates are screen pixels, with no camera offset yet.
                    Vector2 mp = new Vector2(m_IHandler.MouseState.X, m_IHandler.MouseState.Y);
                    Vector2 v2;
                    int i;
                    if (m_IHandler.KeyboardState.IsKeyDown(Keys.LeftControl))
                    {
                        v2 = Vector2.Zero;
                        // The camera offset is added to turn screen pixels into world pixels.
                        // Dividing by 32 assumes 32-pixel cells, independent of m_GridSize. For
                        // example, a mouse X of 100 with a camera X of 60 gives cell 5.
                        v2.X = ((int)(mp.X + m_Camera.Offset.X) / 32);
                        v2.Y = ((int)(mp.Y + m_Camera.Offset.Y) / 32);

                        // The type to place comes from the helper that matches the add mode.
                        if (m_CurrentAddMode == AddMode.OBSTACLES)
                        {
                            AddObstacles(ObstacleHelper.GetObstacleDataStringGivenIndex(), v2);
                        }
                        else if (m_CurrentAddMode == AddMode.COLLECTIBLES)
                        {
                            AddCollectibles(CollectiblesHelper.GetObstacleDataStringGivenIndex(), v2);
                        }
                        else if (m_CurrentAddMode == AddMode.OVERLAY)
                        {
                            AddOverlays(OverlayHelper.GetObstacleDataStringGivenIndex(), v2);
                        }
                        else if (m_CurrentAddMode == AddMode.ENEMIES)
                        {
                            AddEnemies(EnemyHelper.GetObstacleDataStringGivenIndex(), v2);
                        }
                    }
                    else if (m_IHandler.KeyboardState.IsKeyDown(Keys.LeftShift))
                    {
                        Vector2 v3 = Vector2.Zero;
                        v3.X = ((int)(mp.X + m_Camera.Offset.X) / 32);
                        v3.Y = ((int)(mp.Y + m_Camera.Offset.Y) / 32);

                        // MoveToCurrentObstacle has no enemy branch, so in ENEMIES mode a
                        // shift-click only re-flags the selection.
                        MoveToCurrentObstacle(v3);
                    }
                    else
                    {
                        // Tests the screen point with no camera offset applied.
                        g = m_PhysicsSimulator.Collide(mp);

                        if (g != null)
                        {

                            // Lists are searched in order: overlays, obstacles, collectibles,
                            // enemies. The first list holding the geom wins, and its position
                            // becomes the selection index.
                            i = 0;
                            foreach (Lay o in m_OverlaysList)
                            {
                                if (g == o.GetGeom())
                                {
                                    if (m_CurrentAddMode != AddMode.OVERLAY)
                                    {
                                        m_AddModeChangedDueToClick = true;
                                    }
                                    // The mode is switched before the index, so
                                    // ChangeCurrentSelectedIndexTo works on the list where the
                                    // geom was found.
                                    ChangeCurrentlySelectedAddMode(AddMode.OVERLAY);
                                    ChangeCurrentSelectedIndexTo(i);
                                    return;
                                }
                                i++;
                            }
                            i = 0;
                            foreach (Obstacles o in m_ObstaclesList)
                            {
                                if (g == o.GetGeom())
                                {
                                    if (m_CurrentAddMode != AddMode.OBSTACLES)
                                    {
                                        m_AddModeChangedDueToClick = true;
                                    }
                                    ChangeCurrentlySelectedAddMode(AddMode.OBSTACLES);
                                    ChangeCurrentSelectedIndexTo(i);
                                    return;
                                }
                                i++;
                            }
                            i = 0;
                            foreach (Obstacles o in m_CollectiblesList)
                            {
                                if (g == o.GetGeom())
                                {
                                    if (m_CurrentAddMode != AddMode.COLLECTIBLES)
                                    {
                                        m_AddModeChangedDueToClick = true;
                                    }
                                    ChangeCurrentlySelectedAddMode(AddMode.COLLECTIBLES);
                                    ChangeCurrentSelectedIndexTo(i);
                                    return;
                                }
                                i++;
                            }
                            i = 0;
                            foreach (Obstacles o in m_EnemyList)
                            {
                                if (g == o.GetGeom())
                                {
                                    if (m_CurrentAddMode != AddMode.ENEMIES)
                                    {
                                        m_AddModeChangedDueToClick = true;
                                    }
                                    ChangeCurrentlySelectedAddMode(AddMode.ENEMIES);
                                    ChangeCurrentSelectedIndexTo(i);
                                    return;
                                }
                                i++;
                            }

                        }
                    }
                }
            }
        }
        #endregion

        #region Update(inGameTime)
        /// <summary>
        /// Returns true when a Goal collectible reports the end of the level. With several goals,
        /// only the last one's result is kept.
        /// </summary>
        public bool Update(GameTime inGameTime)
        {


            // Inactive pieces are removed before anything updates, so pieces deactivated last
            // frame are neither updated nor drawn.
            ClearUnusedObstacles();
            ClearCollectibles();
            // Starts false, and only Goal entries can change it.
            bool endGame = false;

            if (m_GameMode == GameMode.EDIT)
            {
                HandleMouseInput();
            }


            for (int i = 0; i < m_ObstaclesList.Count; i++)
            {
                // Crumbling and falling obstacles also receive every obstacle geom, through the
                // cached list.
                if (m_ObstaclesList[i].ObstacleData.ObstacleName == "CrumblingObstacle"
                    || m_ObstaclesList[i].ObstacleData.ObstacleName == "FallingObstacle")
                {
                    // GetGeomList reuses its cache while the obstacle count is unchanged, so most
                    // frames it costs one count comparison.
                    m_ObstaclesList[i].Update(inGameTime, GetGeomList());

                }
                else
                {
                    m_ObstaclesList[i].Update(inGameTime);
                }
            }

            for (int i = 0; i < m_OverlaysList.Count; i++)
            {
                m_OverlaysList[i].Update(inGameTime);
            }

            for (int i = 0; i < m_CollectiblesList.Count; i++)
            {
                if (m_CollectiblesList[i].ObstacleData.ObstacleName == "Goal")
                {
                    endGame = m_CollectiblesList[i].Update(inGameTime);
                }
                else
                {
                    m_CollectiblesList[i].Update(inGameTime);
                }

            }



            for (int i = 0; i < m_EnemyList.Count; i++)
            {
                // Enemies other than markers receive the marker geoms.
                if (m_EnemyList[i].ObstacleData.ObstacleName != "Marker")
                {
                    // Example: with 10 enemies of which 2 are markers, 8 marker lists are built,
                    // each from a scan of all 10 entries.
                    m_EnemyList[i].Update(inGameTime, GetMarkerGeomListForEnemies());
                }
                else
                {
                    m_EnemyList[i].Update(inGameTime);
                }
            }
            return endGame;

        }
        #endregion



        #region UpdateAllSpriteEffectsForLaysAndObstacles()
        /// <summary>
        /// Applies the flip saved in each piece's data: "Horizontal" or "Vertical". Any other value
        /// clears it. Pieces with no data are skipped.
        /// </summary>
        public void UpdateAllSpriteEffectsForLaysAndObstacles()
        {
            foreach (Obstacles o in m_ObstaclesList)
            {
                // Collectibles and enemies are not touched here; only obstacles and overlays get
                // their saved flip.
                if (o.ObstacleData != null)
                {
                    if (o.ObstacleData.SpriteEffectString == "Horizontal")
                    {
                        o.SetSpriteEffects(SpriteEffects.FlipHorizontally);
                    }
                    else if (o.ObstacleData.SpriteEffectString == "Vertical")
                    {
                        o.SetSpriteEffects(SpriteEffects.FlipVertically);
                    }
                    else
                    {
                        o.SetSpriteEffects(SpriteEffects.None);
                    }
                }

            }

            // Same mapping as the obstacle loop above.
            foreach (Lay o in m_OverlaysList)
            {
                if (o.ObstacleData != null)
                {
                    if (o.ObstacleData.SpriteEffectString == "Horizontal")
                    {
                        o.SetSpriteEffects(SpriteEffects.FlipHorizontally);
                    }
                    else if (o.ObstacleData.SpriteEffectString == "Vertical")
                    {
                        o.SetSpriteEffects(SpriteEffects.FlipVertically);
                    }
                    else
                    {
                        o.SetSpriteEffects(SpriteEffects.None);
                    }
                }
            }
        }
        #endregion

        #region AddChilds
        /// <summary>
        /// Rebuilds the links between pieces by instance name after a load. It must run after every
        /// piece is added, because the children are found through GetObstacleGivenName.
        /// </summary>
        public void AddChilds()
        {
            foreach (Obstacles o in m_ObstaclesList)
            {
                if (o.ObstacleData != null)
                {
                    // ChildNames is read directly, so it must be non-null on every obstacle that
                    // has data.
                    if (o.ObstacleData.ChildNames.Length > 0)
                    {
                        if (o.ObstacleData.ObstacleName == "RotateTileSpikeObstacle"
                            || o.ObstacleData.ObstacleName == "RotateTileSpikeObstacleOpp")
                        {
                            int index = 0;
                            // For rotate tiles, ChildNames lists only the flagged sides in order.
                            // index follows the names while i follows the side number.
                            for (int i = 0; i < 4; i++)
                            {
                                if (o.ObstacleData.AnimationTimingSequence[i] == 1)
                                {
                                    CommitRotateSpikes(o.ObstacleName, o.ObstacleData.ChildNames[index], i);
                                    index++;
                                }
                            }

                            // InitSpikes runs once per tile, after all its sides are attached, as
                            // it does in AddObstacles.
                            RotateTileSpike rt = (RotateTileSpike)o;
                            rt.InitSpikes();
                        }
                        else
                        {
                            for (int i = 0; i < o.ObstacleData.ChildNames.Length; i++)
                            {
                                if (o.ObstacleData.ObstacleName == "PressureSwitch"
                                    || o.ObstacleData.ObstacleName == "PlugSwitch")
                                {
                                    CommitSwitchAndObstacle(o.ObstacleName, o.ObstacleData.ChildNames[i]);
                                }
                                else if (o.ObstacleData.ObstacleName == "Door")
                                {
                                    // Each partner name is paired in turn; for a single partner
                                    // the loop runs once.
                                    CommitDoor(o.ObstacleName, o.ObstacleData.ChildNames[i]);
                                }
                            }
                        }
                    }
                }

            }
        }
        #endregion

        #region ClearAllObstacles()
        /// <summary>
        /// Deletes every piece before clearing the lists. m_MaxPoints is not reset.
        /// </summary>
        public void ClearAllObstacles()
        {
            foreach (Obstacles o in m_ObstaclesList)
            {
                o.Delete();
            }

            foreach (Lay o in m_OverlaysList)
            {
                o.Delete();
            }

            foreach (Obstacles o in m_CollectiblesList)
            {
                o.Delete();
            }

            foreach (Obstacles o in m_EnemyList)
            {
                o.Delete();
            }

            // The lists are cleared only after every Delete call, so no loop sees a list change
            // while it runs.
            m_ObstaclesList.Clear();
            m_OverlaysList.Clear();
            m_CollectiblesList.Clear();
            m_EnemyList.Clear();
            m_ObstaclesEnvironmentList.Clear();
            m_AllObstacleData.Clear();
            // The indexes go back to 0, so the first piece added next is a valid selection.
            m_CurrentIndex = 0;
            m_CurrentIndexForOverlay = 0;
            m_CurrentIndexForCollectibles = 0;
            m_CurrentIndexForEnemies = 0;
        }
        #endregion

        #region LoadObstacles(inFileName)
        /// <summary>
        /// Builds pieces from a saved layout, using the positions and sizes stored in it. Unknown
        /// type names are skipped without error. Links are not restored here, so AddChilds must be
        /// called afterwards.
        /// </summary>
        public void LoadObstacles(string inFileName)
        {
            // Each saved entry is passed to its Add... method as is, so GridCount, GridPosition
            // and Rect come from the file, not from GridSizeMin.
            List<ObstacleData> loadedObstacles = ObstacleDataHelper.GetListOfObstacleDataGivenName(inFileName);

            foreach (ObstacleData i in loadedObstacles)
            {

                // Unlike the editor path, the loader calls no Refresh and changes no selection for
                // each piece.
                if (i.ObstacleName == "Obstacle" || i.ObstacleName == "Obstacle2" || i.ObstacleName == "Obstacle3" || i.ObstacleName == "Obstacle4" || i.ObstacleName == "Obstacle5")
                {
                    AddObstacle(i.GridCount, i.Rect, i.GridPosition,
                    i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "BigObstacle" || i.ObstacleName == "BigObstacle2")
                {
                    AddBigObstacle(i.GridCount, i.Rect, i.GridPosition,
                        i.TexturePosition, i.VectorOffset, i);
                }
                #region Colelctables
                else if (i.ObstacleName == "Diamond" || i.ObstacleName == "RopePickup" || i.ObstacleName == "HealthPickup"
                        || i.ObstacleName == "Balloon" || i.ObstacleName == "Goal" || i.ObstacleName == "Animal" || i.ObstacleName == "TreasureChest" || i.ObstacleName == "CheckPoint")
                {
                    if (i.ObstacleName == "Goal")
                    {
                        AddGoalCollectible(i.GridCount, i.Rect, i.GridPosition,
                            i.TexturePosition, i.VectorOffset, i, i.ObstacleName);
                    }
                    else if (i.ObstacleName == "TreasureChest")
                    {
                        AddTreasureChest(i.GridCount, i.Rect, i.GridPosition,
                            i.TexturePosition, i.VectorOffset, i, i.ObstacleName);
                    }
                    else if (i.ObstacleName == "CheckPoint")
                    {
                        AddCheckPoint(i.GridCount, i.Rect, i.GridPosition,
                            i.TexturePosition, i.VectorOffset, i, i.ObstacleName);
                    }
                    else if (i.ObstacleName == "Animal")
                    {
                        AddAnimalCollectible(i.GridCount, i.Rect, i.GridPosition,
                            i.TexturePosition, i.VectorOffset, i, i.ObstacleName);
                    }
                    else
                    {
                        AddCollectible(i.GridCount, i.Rect, i.GridPosition,
                            i.TexturePosition[0, 0], i.VectorOffset, i, i.ObstacleName);
                    }
                }
                #endregion
                #region Traps
                else if (i.ObstacleName == "ShootingTraps")
                {
                    AddShootingTrap(i.GridCount, i.Rect, i.GridPosition,
                    i.TexturePosition[0, 0], i.TexturePosition[0, 1], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "Bubble")
                {
                    AddBubble(i.GridCount, i.Rect, i.GridPosition,
                     i.TexturePosition, i.VectorOffset, i);
                }
                else if (i.ObstacleName == "SlowTrap")
                {
                    AddSlowTrap(i.GridCount, i.Rect, i.GridPosition,
                    i.TexturePosition, i.VectorOffset, i);
                }
                else if (i.ObstacleName == "SpringTrap")
                {
                    AddSpringObstacle(i.GridCount, i.Rect, i.GridPosition,
                     i.TexturePosition, i.VectorOffset, i);
                }

                else if (i.ObstacleName == "FallingObstacle")
                {
                    AddFallingTrap(i.GridCount, i.Rect, i.GridPosition,
                       i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "CrumblingObstacle")
                {
                    AddCrumblingTrap(i.GridCount, i.Rect, i.GridPosition,
                    i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "LavaObstacle")
                {
                    AddLavaObstacle(i.GridCount, i.Rect, i.GridPosition,
                       i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "BearTrapObstacle")
                {
                    AddBearTrapObstacle(i.GridCount, i.Rect, i.GridPosition,
                    i.TexturePosition[0, 0], i.VectorOffset, i);
                }

                else if (i.ObstacleName == "InvinsibleObstacle")
                {
                    AddInvinsibleObstacle(i.GridCount, i.Rect, i.GridPosition,
                     i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "TurnSpikeObstacle")
                {
                    AddTurnSpikesObstacle(i.GridCount, i.Rect, i.GridPosition,
                     i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "SpikeObstacle")
                {
                    AddSpikesObstacle(i.GridCount, i.Rect, i.GridPosition,
                     i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "RotateTileSpikeObstacle" || i.ObstacleName == "RotateTileSpikeObstacleOpp")
                {
                    // Rotate tiles are built without spikes here; AddChilds later attaches the
                    // spikes named in ChildNames.
                    AddRotateTileSpikeObstacle(i.GridCount, i.Rect, i.GridPosition,
                        i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "MovingObstacle")
                {
                    AddMovingObstacle(i.GridCount, i.Rect, i.GridPosition,
                      i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "DissapearingObstacle")
                {
                    AddDissapearingObstacle(i.GridCount, i.Rect, i.GridPosition,
                    i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "PoppingSpikeObstacle")
                {
                    AddPoppingSpikesObstacle(i.GridCount, i.Rect, i.GridPosition,
                       i.TexturePosition[0, 0], i.VectorOffset, i);
                }

                else if (i.ObstacleName == "PressureSwitch")
                {
                    AddPressureSwitch(i.GridCount, i.Rect, i.GridPosition,
                    i.TexturePosition[0, 0], i.VectorOffset, i, i.TexturePosition[0, 1]);
                }
                else if (i.ObstacleName == "PlugSwitch")
                {
                    AddPlugSwitch(i.GridCount, i.Rect, i.GridPosition,
                    i.TexturePosition[0, 0], i.VectorOffset, i, i.TexturePosition[0, 1]);
                }

                else if (i.ObstacleName == "CrushingBlock")
                {
                    AddCrushingBlock(i.GridCount, i.Rect, i.GridPosition,
                       i.TexturePosition, i.VectorOffset, i);
                }
                else if (i.ObstacleName == "CrushingBg")
                {
                    AddCrushingBG(i.GridCount, i.Rect, i.GridPosition,
                    i.TexturePosition, i.VectorOffset, i);
                }
                else if (i.ObstacleName == "Gate" || i.ObstacleName == "Gate2")
                {
                    AddGate(i.GridCount, i.Rect, i.GridPosition,
                      i.TexturePosition, i.VectorOffset, i);
                }
                else if (i.ObstacleName == "Door")
                {
                    AddDoor(i.GridCount, i.Rect, i.GridPosition,
                    i.TexturePosition, i.VectorOffset, i);
                }
                else if (i.ObstacleName == "Rope")
                {
                    AddRope(i.GridCount, i.Rect, i.GridPosition,
                    i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "RopeHead")
                {
                    AddRopeHead(i.GridCount, i.Rect, i.GridPosition,
                       i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "RopeEnd")
                {
                    AddRopeEnd(i.GridCount, i.Rect, i.GridPosition,
                    i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "Ring")
                {
                    AddRing(i.GridCount, i.Rect, i.GridPosition,
                    i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "Pole")
                {
                    AddPole(i.GridCount, i.Rect, i.GridPosition,
                      i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "ThinLedge" || i.ObstacleName == "ThinLedgeHead" || i.ObstacleName == "ThinLedgeEnd")
                {
                    AddThinLedge(i.GridCount, i.Rect, i.GridPosition,
                      i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                #endregion
                #region Overlay
                else if (i.ObstacleName == "WFallSmallBody" || i.ObstacleName == "WFallBigBody"
                         || i.ObstacleName == "WFallSmallEnd" || i.ObstacleName == "WFallBigEnd" || i.ObstacleName == "DecorA"
                          || i.ObstacleName == "DecorB" || i.ObstacleName == "ObstacleOverlay" || i.ObstacleName == "IceCube" || i.ObstacleName == "ObstacleOverlayC" || i.ObstacleName == "ObstacleOverlayD" || i.ObstacleName == "DecorC" || i.ObstacleName == "DecorD" || i.ObstacleName == "DecorE" || i.ObstacleName == "DecorF" || i.ObstacleName == "DecorG" || i.ObstacleName == "DecorH" || i.ObstacleName == "DecorI" || i.ObstacleName == "DecorJ" || i.ObstacleName == "ObstacleOverlayE" || i.ObstacleName == "ObstacleOverlayF" || i.ObstacleName == "ObstacleOverlayG" || i.ObstacleName == "ObstacleOverlayH"
                         || i.ObstacleName == "SFallSmallBody" || i.ObstacleName == "SFallMediumBody" || i.ObstacleName == "SFallBigBody"
                         || i.ObstacleName == "SFallSmallEnd" || i.ObstacleName == "SFallMediumEnd" || i.ObstacleName == "SFallBigEnd"
                         || i.ObstacleName == "AltSFallSmallBody" || i.ObstacleName == "AltSFallBigBody"
                         || i.ObstacleName == "AltSFallSmallEnd" || i.ObstacleName == "AltSFallBigEnd" || i.ObstacleName == "SFallBreak"
                         )
                {
                    // Single-cell overlays pass only cell [0,0]; the multi-cell names in the next
                    // branch pass the whole grid.
                    AddOverlay(i.GridCount, i.Rect, i.GridPosition,
                      i.TexturePosition[0, 0], i, i.Rotation);
                }
                else if (i.ObstacleName == "ObstacleOverlayB" || i.ObstacleName == "IceBigOverlay" || i.ObstacleName == "ObstacleMultiOverlayA"
                    || i.ObstacleName == "ObstacleMultiOverlayB" || i.ObstacleName == "MultiDecorOverlayA" || i.ObstacleName == "MultiDecorOverlayB"
                    || i.ObstacleName == "MultiDecorOverlayC" || i.ObstacleName == "MultiDecorOverlayD" || i.ObstacleName == "MultiDecorOverlayE")
                {
                    AddOverlay(i.GridCount, i.Rect, i.GridPosition,
                      i.TexturePosition, i, i.Rotation);
                }
                #endregion
                #region Enemies
                else if (i.ObstacleName == "Cyclops" || i.ObstacleName == "FlyingPea" || i.ObstacleName == "IceBall" || i.ObstacleName == "FireBall"
                    || i.ObstacleName == "Tortoise" || i.ObstacleName == "Pyramid")
                {
                    // These are the names AddEnemies sends to the generic Enemies path.
                    AddEnemy(i.GridCount, i.Rect, i.GridPosition,
                       i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "LavaBall")
                {
                    AddJumpingLavaEnemy(i.GridCount, i.Rect, i.GridPosition,
                        i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "JumpingPea" || i.ObstacleName == "JumpingSnowPea")
                {
                    AddDamagableJumpingEnemy(i.GridCount, i.Rect, i.GridPosition,
                      i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "Skull")
                {
                    AddSkullEnemy(i.GridCount, i.Rect, i.GridPosition,
                     i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "RockBall")
                {
                    AddRockEnemy(i.GridCount, i.Rect, i.GridPosition,
                      i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "WalkingPea" || i.ObstacleName == "WalkingSnowPea" || i.ObstacleName == "WalkingLavaPea" || i.ObstacleName == "WalkingZombie")
                {
                    AddDamagableEnemy(i.GridCount, i.Rect, i.GridPosition,
                    i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "Boar")
                {
                    AddBoarEnemy(i.GridCount, i.Rect, i.GridPosition,
                    i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "Marker")
                {
                    AddMarker(i.GridCount, i.Rect, i.GridPosition,
                        i.TexturePosition[0, 0], i.VectorOffset, i);
                }
                else if (i.ObstacleName == "TutorialBoard")
                {
                    // Tutorial boards go to the collectible list, even though this branch sits
                    // among the enemy names.
                    AddTutorialBoard(i.GridCount, i.Rect, i.GridPosition,
                        i.TexturePosition[0, 0], i.VectorOffset, i, i.ChildNames);
                }


                #endregion
            }
        }
        #endregion

        #region SaveObstacles(inFileName)
        /// <summary>
        /// Writes all piece data in list order: obstacles, overlays, collectibles, enemies. The
        /// file name gets ".xml" appended, and the layout is written in the XNA intermediate format
        /// so it can be read back as content.
        /// </summary>
        public void SaveObstacles(string inFileName)
        {
            m_AllObstacleData.Clear();

            // Obstacles are written first, so a rotate tile comes before its spikes and a load
            // rebuilds them in the same order.
            foreach (Obstacles a in m_ObstaclesList)
            {
                m_AllObstacleData.Add(a.ObstacleData);
            }

            // Every entry in m_OverlaysList must be an Overlay, or this loop throws.
            foreach (Overlay a in m_OverlaysList)
            {
                m_AllObstacleData.Add(a.ObstacleData);
            }

            foreach (Obstacles a in m_CollectiblesList)
            {
                m_AllObstacleData.Add(a.ObstacleData);
            }

            foreach (Obstacles a in m_EnemyList)
            {
                m_AllObstacleData.Add(a.ObstacleData);
            }

            // A new XmlSerializer for ObstacleData replaces the field on every save.
            m_Serializer = new XmlSerializer(typeof(ObstacleData));

            XmlWriterSettings settings = new XmlWriterSettings();
            // Indented output keeps the file readable by hand.
            settings.Indent = true;
            // Overwrites any existing file of that name.
            using (XmlWriter writer = XmlWriter.Create(inFileName + ".xml", settings))
            {
                // The whole list is written as one asset, with null as the reference relocation
                // path; the using block disposes the writer, which flushes and closes the file
                // even if serialization throws.
                IntermediateSerializer.Serialize(writer, m_AllObstacleData, null);
            }

        }
        #endregion
    }

}
