namespace PlatformerEngine
{
    using System.Collections.Generic;
    using System.Linq;
    using GameLibraries;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Soopah.Xna.Input;
    using Microsoft.Xna.Framework.Audio;


    using LevelLibrary;


    // A very specific class, only one purpose in mind.. but still kept static so that 
    // whoever caresto use it can do so.. with the foreknowledge
    // of how the class is used, but do access that data from multiple game classes
    class ObstacleDataHelper
    {
        static Dictionary<string, List<ObstacleData>> m_AllObstacleData = new Dictionary<string, List<ObstacleData>>();
     
        public static string m_CurrentFileNameBeingUsed = "";

        public static void Load(Game inGame, string[] inFileName)
        {
            List<ObstacleData> listofObstacleData = new List<ObstacleData>();
            foreach (string name in inFileName)
            {
                listofObstacleData = inGame.Content.Load<List<ObstacleData>>(name);
                m_AllObstacleData[name] = listofObstacleData;
            }
        }

        public static List<ObstacleData> GetListOfObstacleDataGivenName(string inName)
        {
            m_CurrentFileNameBeingUsed = inName;
            return (m_AllObstacleData[inName]);
        }
    }
}
