/*
 * Starts the game so its level data are loaded, then follows NextLevelName from World1Act1 to
 * Finish, checking each level's spawn points, a movement range of at least 1280 by 720 and a
 * non-empty obstacle list for every section.
 */
using System.Collections.Generic;
using LevelLibrary;
using Xunit;

namespace PlatformerEngine.Tests
{
    public class LevelContentTests
    {
        [Fact]
        public void SixteenLevelsChainFromWorld1Act1ToFinishAndEverySectionLoads()
        {
            // GameScreen, built in LoadContent, loads "AllLevels" and every section it names.
            new SteppedGame().Start();

            // Each game started in this process appends the names again.
            Assert.Equal(16, new HashSet<string>(LevelHelper.GetNameList()).Count);
            HashSet<string> tReached = new HashSet<string>();
            string tName = "World1Act1";
            while (tName != "Finish")
            {
                // HashSet.Add returns false on a repeat, so a loop in the chain fails here instead
                // of never ending.
                Assert.True(tReached.Add(tName), "the chain loops at " + tName);
                LevelData tLevel = LevelHelper.GetLevelDataGivenName(tName);
                Assert.NotEmpty(tLevel.SpawnPoints);
                Assert.True(tLevel.MovementMaximum.X >= 1280 && tLevel.MovementMaximum.Y >= 720);
                foreach (string tSection in tLevel.SectionNames)
                {
                    Assert.NotEmpty(ObstacleDataHelper.GetListOfObstacleDataGivenName(tSection));
                }
                tName = tLevel.NextLevelName;
            }
            // Sixteen distinct levels that include all sixteen WorldwActa names means the chain is
            // exactly those names.
            Assert.Equal(16, tReached.Count);
            for (int w = 1; w <= 4; w++)
            {
                for (int a = 1; a <= 4; a++)
                {
                    Assert.Contains("World" + w + "Act" + a, tReached);
                }
            }
        }
    }
}
