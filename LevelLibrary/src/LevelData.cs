/*
 * Holds one level's settings as loaded from content: section names, sprite sheet, background image
 * and sound, the next level, world bounds, a lava position, a finish rope position and player
 * spawn points. Arrays that the content serializer should not write directly are hidden with
 * ContentSerializerIgnore. They are exposed instead through helper properties that flatten them
 * into an int array or a slash-joined string. LevelDataReader fills an instance through those same
 * helpers, so the flat layouts here and the read order there have to agree.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace LevelLibrary
{
    [Serializable()]
    public class LevelData
    {
        /// <summary>
        /// If a specific level have x amount of sections
        /// their names part of this array.
        /// </summary>
        private string[] m_SectionNames;

        /// <summary>
        /// Kept equal to the number of section names whenever SectionNamesHelper is set; it is not
        /// written to content itself.
        /// </summary>
        private int m_TotalSections;

        /// <summary>
        /// What texture map the level uses.
        /// </summary>
        private string m_SpriteSheetName;

        /// <summary>
        /// The name of the level (can be the same as the xml file)..
        /// </summary>
        private string m_LevelName;

        /// <summary>
        /// Level description not used yet..
        /// </summary>
        private string m_LevelDescription;

        /// <summary>
        /// This movement maxmimum is used to 
        /// decide how large the world should be.
        /// </summary>
        private Vector2 m_MovementMaximum;

        private int m_LavaPos;

        private Vector2[] m_SpawnPoints;

        private string m_NextLevelName;

        private Vector2 m_FinishRopePos;

        private string m_BackgroundFileName;

        private string m_BackgroundSoundFileName;

        /// <summary>
        /// Allocates x spawn points at (0,0). Setting SpawnPointsHelper afterwards replaces this
        /// array with one sized from its own first element.
        /// </summary>
        public void InitSpawnPoints(int x)
        {
            m_SpawnPoints = new Vector2[x];
        }

        /// <summary>
        /// Splits on every occurrence of the whole delimiter and then drops empty pieces: "a//b/"
        /// with "/" yields "a", "", "b", "" and returns {"a","b"}. A null argument throws, an empty
        /// delimiter returns the input as the single element, and an empty input returns a
        /// one-element array holding null.
        /// </summary>
        private String[] SplitString(string stringToBeSplited, string delimeter, bool shoulclearempty)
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

            // Each pass cuts the text from the current position up to the next delimiter and jumps
            // past it. The loop stops when no delimiter remains, and the tail after the last one
            // is added below.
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

        [ContentSerializerIgnore]
        public Vector2[] SpawnPoints
        {
            get { return m_SpawnPoints; }
            set { m_SpawnPoints = value; }
        }

        /// <summary>
        /// Flattens SpawnPoints as [count, x0, y0, x1, y1, ...] so the content pipeline can store
        /// it; (10,20) and (30,40) become [2, 10, 20, 30, 40]. The getter needs SpawnPoints to be
        /// non-null, and the int cast drops fractions, so (2.7, -1.5) comes back as (2, -1).
        /// </summary>
        [ContentSerializer(ElementName = "SpawnPoints")]
        public int[] SpawnPointsHelper
        {
            get
            {
                int tSizeVector2Array = m_SpawnPoints.Length * 2;
                int[] tHelpArray = new int[tSizeVector2Array + 1];

                tHelpArray[0] = m_SpawnPoints.Length;

                int tCurrent = 1;
                for (int i = 0; i < tHelpArray[0]; i++)
                {
                    tHelpArray[tCurrent] = (int)m_SpawnPoints[i].X;
                    tHelpArray[tCurrent + 1] = (int)m_SpawnPoints[i].Y;
                    tCurrent = tCurrent + 2;
                }

                return tHelpArray;
            }
            set
            {
                // value[0] is the point count, so value must hold at least 1 + 2 * value[0]
                // entries; the previous array is discarded.
                m_SpawnPoints = new Vector2[value[0]];

                int tSpawnPointsLength = m_SpawnPoints.Length;
                int tCurrentValue = 1;
                for (int i = 0; i < tSpawnPointsLength; i++)
                {
                    m_SpawnPoints[i] = new Vector2((float)value[tCurrentValue], (float)value[tCurrentValue + 1]);
                    tCurrentValue = tCurrentValue + 2;
                }
            
            }
        }

        public string LevelName
        {
            get { return m_LevelName; }
            set { m_LevelName = value; }
        }

        // Makes it possible to use a normal array string[] in xml....
        [ContentSerializerIgnore]
        public string[] SectionNames
        {
            get { return m_SectionNames; }
            set { m_SectionNames = value; }
        }

        /// <summary>
        /// Joins the section names with a trailing slash each, so {"intro","cave"} becomes
        /// "intro/cave/", and returns "" when there are none. Because the setter splits on "/" and
        /// drops empty entries, the trailing slash and any doubled slashes vanish. A name that
        /// itself contains "/" comes back as several names.
        /// </summary>
        [ContentSerializer(ElementName = "SectionNames")]
        public string SectionNamesHelper
        {
            get
            {
                string tHelpString = "";

                if (m_SectionNames == null)
                {
                    return tHelpString;
                }

                for (int i = 0; i < m_SectionNames.Length; i++)
                {
                    tHelpString = tHelpString + m_SectionNames[i] + "/";
                }

                return tHelpString;
            }
            set
            {
                string tHelpString;
                tHelpString = value;

                // A null value throws here; an empty string leaves zero sections.
                m_SectionNames = tHelpString.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                m_TotalSections = m_SectionNames.Length;
            }
        }

        public String SpriteSheetName
        {
            get { return m_SpriteSheetName; }
            set { m_SpriteSheetName = value; }
        }

        /// <summary>
        /// Excluded from content and derived from SectionNamesHelper on load; setting it directly
        /// does not change SectionNames.
        /// </summary>
        [ContentSerializerIgnore]
        public int TotalSections
        {
            get { return m_TotalSections; }
            set { m_TotalSections = value; }
        }

        public string LevelDescription
        {
            get { return m_LevelDescription; }
            set { m_LevelDescription = value; }
        }

        public Vector2 MovementMaximum
        {
            get { return m_MovementMaximum; }
            set { m_MovementMaximum = value; }
        }

        public string NextLevelName
        {
            get { return m_NextLevelName; }
            set { m_NextLevelName = value; }
        }

        public int LavaPos
        {
            get { return m_LavaPos; }
            set { m_LavaPos = value; }
        }

        public Vector2 FinishRopePosition
        {
            get { return m_FinishRopePos; }
            set { m_FinishRopePos = value; }
        }

        public string BackgroundFileName
        {
            get { return m_BackgroundFileName; }
            set { m_BackgroundFileName = value; }
        }

        public string BackgroundSoundFileName
        {
            get { return m_BackgroundSoundFileName; }
            set { m_BackgroundSoundFileName = value; }
        }

        public LevelData()
        {
            // Do nothing, but creates the oject (XML Loader).
        }

    }
}
