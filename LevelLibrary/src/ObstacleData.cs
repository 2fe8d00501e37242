/*
 * Describes one obstacle: its name, grid placement, rectangle, rotation, speed, offset, draw
 * depth, sprite flip and child obstacle names. It also holds a 2D grid of texture positions and an
 * optional frame animation made of texture positions plus timing values. The vector and 2D arrays
 * are hidden from the content serializer and stored through helper properties that flatten them
 * into int arrays with a leading count or dimension header, or into a slash-joined string for
 * child names. LevelReader builds instances through those helpers, and the copy constructor
 * duplicates an obstacle partly through them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace LevelLibrary
{
    [Serializable()]
    public class ObstacleData
    {
        // Basic obstacle properies
        private string m_ObstacleName;
        private float m_Rotation;
        private Point m_GridCount;
        private Rectangle m_Rect;
        private Vector2 m_GridPosition;
        private float m_Speed;
        /// <summary>
        /// Starts at 0.5 and is replaced whenever DepthLevel is set, as LevelReader and the copy
        /// constructor do.
        /// </summary>
        private float m_DepthLevel = 0.5F;

        /// <summary>
        /// Used to change the sprite effect (horisontal or vertical flip).
        /// </summary>
        private string m_SpriteEffectString = "None";

        // It takes a 2D postion array to handle those values.
        [ContentSerializerIgnore]
        private Vector2[,] m_TexturePosition;

        private Vector2 m_VectorOffset;

        /// <summary>
        /// Holds the grid dimensions, set by InitTexturePositionArray and the TexturePositionHelper setter; its getter
        /// relies on it.
        /// </summary>
        [ContentSerializerIgnore]
        private Vector2 m_ArraySize;
        private string[] m_ChildNames;
        private Vector2 m_RectangleSizes;
        private Point m_GridSizeMin;

        private bool m_IsAnimated;

        /// <summary>
        /// Used to create a sequence for the animation.
        /// It works by always including the current texture position,
        /// and because you can define a subposition inisde a texture-sheet,
        /// it handles animation better.
        /// 
        /// * How it works: The texturesheet contains frames (Subpositions inside a texture).
        /// * And the AnimationTextureSequence stores the current position, AND the next position we want to change to.
        /// * remember that it has to contain the current position as well.
        /// 
        /// 
        /// Example: if you want to do something a litttle crazy.
        /// 
        /// AnimationTextureSequence[0] = CurrenPosition.
        /// AnimationTextureSequence[1] = ChangeToPosition. This one is first triggered. Note that
        /// the countdown is based on the AnimationTimingSequence.
        /// AnimationTextureSequence[2] = ChangeToPosition. This one is triggered after the... Let's assume
        /// you have AnimationTimingSequence[0] = 2. It was changed to 1, that gets triggered and changes
        /// CurrentPosition to AnimationTextureSequence position 1. 
        /// the countdown is now reset to whatever AnimationTimingSequence position 1 contains.
        /// When it hits 0, it loops back to AnimationTextureSequence position 2, and the countdown is reset.
        /// Yeah, it is a bit hard to understand.
        /// </summary>
        private Vector2[] m_AnimationTextureSequenceArray;

        /// <summary>
        /// Timing values for the animation; their count is independent of the texture sequence and
        /// is not checked against it.
        /// </summary>
        private int[] m_AnimationTimingSequenceArray;

        public ObstacleData()
        {
        }

        /// <summary>
        /// Copies another obstacle. Value-type fields are copied directly, while child names and
        /// texture positions are rebuilt through their helpers into new arrays. That means the
        /// source must have a non-null texture position grid, and a null child list becomes an
        /// empty one. The two animation arrays are assigned by reference, so both obstacles share
        /// them and editing one's frames changes the other's.
        /// </summary>
        public ObstacleData(ObstacleData inObstacleData)
        {
            GridSizeMin = new Point(inObstacleData.GridSizeMin.X, inObstacleData.GridSizeMin.Y);
            RectangleSizes = new Vector2(inObstacleData.RectangleSizes.X, inObstacleData.RectangleSizes.Y);
            ObstacleName = inObstacleData.ObstacleName;
            Rotation = inObstacleData.Rotation;
            GridCount = new Point(inObstacleData.GridCount.X, inObstacleData.GridCount.Y);
            Rect = new Rectangle(inObstacleData.Rect.X, inObstacleData.Rect.Y, inObstacleData.Rect.Width, inObstacleData.Rect.Height);
            GridPosition = new Vector2(inObstacleData.GridPosition.X, inObstacleData.GridPosition.Y);
            VectorOffset = new Vector2(inObstacleData.VectorOffset.X, inObstacleData.VectorOffset.Y);
            ChildNamesHelper = inObstacleData.ChildNamesHelper;
            TexturePositionHelper = inObstacleData.TexturePositionHelper;
            IsAnimated = inObstacleData.IsAnimated;
            AnimationTextureSequence = inObstacleData.AnimationTextureSequence;
            AnimationTimingSequence = inObstacleData.AnimationTimingSequence;
            Speed = inObstacleData.Speed;
            SpriteEffectString = inObstacleData.SpriteEffectString;
            DepthLevel = inObstacleData.DepthLevel;

        }

        public string SpriteEffectString
        {
            get { return m_SpriteEffectString; }
            set { m_SpriteEffectString = value; }
        }

        public bool IsAnimated
        {
            get { return m_IsAnimated; }
            set { m_IsAnimated = value; }
        }


        [ContentSerializerIgnore]
        public Vector2[] AnimationTextureSequence
        {
            get { return m_AnimationTextureSequenceArray; }
            set { m_AnimationTextureSequenceArray = value; }
        }

        /// <summary>
        /// Flattens the texture sequence as [count, x0, y0, x1, y1, ...]; frames (0,0) and (32,0)
        /// give [2, 0, 0, 32, 0]. The getter needs the sequence to be non-null and truncates
        /// fractional coordinates to ints.
        /// </summary>
        [ContentSerializer(ElementName = "AnimationTextureSequence")]
        public int[] AnimationTextureSequenceHelper
        {
            get
            {
                int tSizeVector2Array = m_AnimationTextureSequenceArray.Length * 2;
                int[] tHelpArray = new int[tSizeVector2Array + 1];

                tHelpArray[0] = m_AnimationTextureSequenceArray.Length;

                int tCurrent = 1;
                for (int i = 0; i < tHelpArray[0]; i++)
                {
                    tHelpArray[tCurrent] = (int)m_AnimationTextureSequenceArray[i].X;
                    tHelpArray[tCurrent + 1] = (int)m_AnimationTextureSequenceArray[i].Y;
                    tCurrent = tCurrent + 2;
                }

                return tHelpArray;
            }

            set
            {
                // value[0] sets the frame count, and value must hold 1 + 2 * value[0] entries.
                m_AnimationTextureSequenceArray = new Vector2[value[0]];

                int tAnimationTextureArrayLength = m_AnimationTextureSequenceArray.Length;
                int tCurrentValue = 1; 

                for(int i = 0; i < tAnimationTextureArrayLength; i++)
                {
                    m_AnimationTextureSequenceArray[i] = new Vector2((float)value[tCurrentValue], (float)value[tCurrentValue + 1]);
                    tCurrentValue = tCurrentValue + 2;
                }
            }
        }

        [ContentSerializerIgnore]
        public int[] AnimationTimingSequence
        {
            get { return m_AnimationTimingSequenceArray; }
            set { m_AnimationTimingSequenceArray = value; }
        }

        /// <summary>
        /// Flattens the timing sequence as [count, t0, t1, ...]; setting [3, 2, 1, 4] yields {2, 1,
        /// 4}. The getter needs the sequence to be non-null.
        /// </summary>
        [ContentSerializer(ElementName = "AnimationTimingSequence")]
        public int[] AnimationTimingSequenceHelper
        {
            get 
            {
                int tSizeVector2Array = m_AnimationTimingSequenceArray.Length;
                int[] tHelpArray = new int[tSizeVector2Array + 1];

                tHelpArray[0] = m_AnimationTimingSequenceArray.Length;

                int tCurrent = 1;
                for (int i = 0; i < tHelpArray[0]; i++)
                {
                    tHelpArray[tCurrent] = m_AnimationTimingSequenceArray[i];
                    tCurrent++;
                }

                return tHelpArray;
            }
            set 
            {
                m_AnimationTimingSequenceArray = new int[value[0]];
                for (int i = 0; i < m_AnimationTimingSequenceArray.Length; i++)
                {
                    m_AnimationTimingSequenceArray[i] = value[i + 1];
                }
            }
        }

        /// <summary>
        /// Splits on each full occurrence of the delimiter and keeps only non-empty pieces, so
        /// "door/lever" with "/" returns {"door","lever"} and "/x/" returns {"x"}. Null arguments
        /// throw, and an empty delimiter returns the input unchanged as the single element. An
        /// empty input returns one null element.
        /// </summary>
        private String[] SplitString(string stringToBeSplited, string delimeter)
        {

            if (stringToBeSplited == null)
            {
                throw new NullReferenceException("stringToBeSplitted is null.");
            }

            if (delimeter == null)
            {
                throw new NullReferenceException("delimeter is null.");
            }

            if (delimeter.Length == 0)
            {
                return new String[] { stringToBeSplited };
            }

            if (stringToBeSplited.Length == 0)
            {
                return new String[1];
            }
            List<string> tResultStringList = new List<string>();

            int tStringToBeSplitedLength = stringToBeSplited.Length;
            int tdelimeterLength = delimeter.Length;

            int tCharPositionInOriginalString = 0;
            int tNextDelimeterCharPosition = 0;

            while (tCharPositionInOriginalString < tStringToBeSplitedLength)
            {
                tNextDelimeterCharPosition = stringToBeSplited.IndexOf(delimeter, tCharPositionInOriginalString);
                if (tNextDelimeterCharPosition == -1)
                {
                    break;
                }
                tResultStringList.Add(stringToBeSplited.Substring(tCharPositionInOriginalString, tNextDelimeterCharPosition - tCharPositionInOriginalString));
                tCharPositionInOriginalString = tNextDelimeterCharPosition + tdelimeterLength;
            }

            // Whatever follows the last delimiter is kept, including the whole string when no
            // delimiter was found.
            tResultStringList.Add(stringToBeSplited.Substring(tCharPositionInOriginalString, stringToBeSplited.Length - tCharPositionInOriginalString));

            List<string> tFinalStringList = new List<string>();

            for (int i = 0; i < tResultStringList.Count; i++)
            {

                if (tResultStringList[i] != null && tResultStringList[i].Length != 0)
                {
                    tFinalStringList.Add(tResultStringList[i]);
                }
            }


            return tFinalStringList.ToArray();
        }
        /// <summary>
        /// Not written to content and not set by LevelReader; only direct assignment or the copy
        /// constructor changes it.
        /// </summary>
        [ContentSerializerIgnore]
        public Vector2 RectangleSizes
        {
            get { return m_RectangleSizes; }
            set { m_RectangleSizes = value; }
        }

        /// <summary>
        /// Likewise excluded from content; LevelReader fills GridCount, not this.
        /// </summary>
        [ContentSerializerIgnore]
        public Point GridSizeMin
        {
            get { return m_GridSizeMin; }
            set { m_GridSizeMin = value; }
        }

        public string ObstacleName 
        {
            get { return m_ObstacleName; }
            set { m_ObstacleName = value; 
            }
        }

        public float Rotation
        {
            get { return m_Rotation; }
            set { m_Rotation = value; }
        }

        public Point GridCount
        {
            get { return m_GridCount; }
            set { m_GridCount = value; }
        }

        public Rectangle Rect
        {
            get { return m_Rect; }
            set { m_Rect = value; }
        }

        public Vector2 GridPosition
        {
            get { return m_GridPosition; }
            set { m_GridPosition = value; }

        }

        /// <summary>
        /// Sizes the grid and the size the helper getter reports.
        /// </summary>
        public void InitTexturePositionArray(int x, int y)
        {
            // Fills the grid with (0,0) positions; LevelReader calls this and then replaces the
            // grid through TexturePositionHelper.
            m_TexturePosition = new Vector2[x, y];
            m_ArraySize = new Vector2((float)x, (float)y);
        }

        /// <summary>
        /// Allocates x zeroed timing values; AnimationTimingSequenceHelper's setter later replaces
        /// the array with one sized from its own header.
        /// </summary>
        public void InitAnimationTimingSequence(int x)
        {
            m_AnimationTimingSequenceArray = new int[x];
        }

        /// <summary>
        /// Allocates x frames at (0,0), replaced in the same way by AnimationTextureSequenceHelper.
        /// </summary>
        public void InitAnimationTextureSequence(int x)
        {
            m_AnimationTextureSequenceArray = new Vector2[x];
        }

        /// <summary>
        /// Remember, this one works in both directions, - will move it down
        /// etc....
        /// </summary>
        public float Speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public Vector2 VectorOffset
        {
            get { return m_VectorOffset; }
            set { m_VectorOffset = value; }
        }

        [ContentSerializerIgnore]
        public string[] ChildNames
        {
            get { return m_ChildNames; }
            set { m_ChildNames = value; }
        }
        /// <summary>
        /// Joins the child names with a trailing slash each, so {"a","b"} becomes "a/b/", and
        /// returns "" for a null list. The setter splits on "/" and drops empty entries, so a
        /// trailing or doubled slash is ignored and a name containing "/" splits into several. A
        /// null value throws.
        /// </summary>
        [ContentSerializer(ElementName = "ChildNames")]
        public string ChildNamesHelper
        {
            get
            {
                string tHelpString = "";
                if (m_ChildNames == null)
                {
                    return tHelpString;
                }

                for (int i = 0; i < m_ChildNames.Length; i++)
                {
                    tHelpString = tHelpString + m_ChildNames[i] + "/";
                }
                return tHelpString;
            }
            set
            {
                string tHelpString;
                tHelpString = value;

                m_ChildNames = tHelpString.Split(new string[]{"/"},StringSplitOptions.RemoveEmptyEntries);
            }
        }

        /// <summary>
        /// Read-only. The grid itself is replaced only by InitTexturePositionArray or the
        /// TexturePositionHelper setter, though callers can change elements of the returned array.
        /// </summary>
        [ContentSerializerIgnore]
        public Vector2[,] TexturePosition
        {
            get { return m_TexturePosition; }
        }

        /// <summary>
        /// Flattens the grid as [x, y] followed by one (X, Y) pair per cell, running j fastest
        /// inside i; a 2 by 1 grid holding (0,0) and (64,0) gives [2, 1, 0, 0, 64, 0]. The getter
        /// sizes its result from the array's length but loops over m_ArraySize, so both must
        /// describe the same grid.
        /// </summary>
        [ContentSerializer(ElementName = "TexturePosition")]
        public int[] TexturePositionHelper
        {
            get 
            {
                int tSizeVector2Array = m_TexturePosition.Length * 2;
                int[] tHelpArray =  new int[tSizeVector2Array + 2];

                tHelpArray[0] = (int)m_ArraySize.X;
                tHelpArray[1] = (int)m_ArraySize.Y;

                int tCurrentValue = 2;

                // Cell [i, j] lands with its X at index 2 + 2 * (i * y + j) and its Y right after
                // it.
                for (int i = 0; i < tHelpArray[0]; i++)
                {
                    for (int j = 0; j < tHelpArray[1]; j++)
                    {
                        tHelpArray[tCurrentValue] = (int)m_TexturePosition[i, j].X;
                        tHelpArray[tCurrentValue + 1] = (int)m_TexturePosition[i, j].Y;
                        tCurrentValue = tCurrentValue + 2;
                        
                    }
                }   

                return tHelpArray; 
            }
            set 
            {
                int[] tHelpArray;

                tHelpArray = value;

                // The header sets both the grid and m_ArraySize, so value must hold 2 + 2 *
                // value[0] * value[1] entries. A zero dimension gives an empty grid and reads
                // nothing further.
                m_TexturePosition = new Vector2[tHelpArray[0], tHelpArray[1]];
                m_ArraySize = new Vector2((float)tHelpArray[0], (float)tHelpArray[1]);

                int tCurrentValue = 2;
                for (int i = 0; i < tHelpArray[0]; i++)
                {
                    for (int j = 0; j < tHelpArray[1]; j++)
                    {

                       m_TexturePosition[i, j] = new Vector2((float)tHelpArray[tCurrentValue], (float)tHelpArray[tCurrentValue + 1]);
                       tCurrentValue = tCurrentValue + 2;
                    }
                }
            
            }
        }

        public float DepthLevel
        {
            get { return m_DepthLevel; }
            set { m_DepthLevel = value; }
        }
    }
}
