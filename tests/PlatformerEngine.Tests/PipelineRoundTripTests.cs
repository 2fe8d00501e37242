/*
 * Checks that obstacle, level and page data kept as XML come back from a content build with their
 * values intact. One static ContentManager, built from all three files when the class is first
 * used, serves every test. Each test loads one asset by name as a typed list and compares its
 * count and chosen fields with the values in the XML. Since the manager is built in a static
 * initializer, a failed build throws on type initialization and fails all three tests together.
 */
using System.Collections.Generic;
using System.IO;
using LevelLibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Xunit;

namespace PlatformerEngine.Tests
{
    /// <summary>
    /// XML -> mgcb with the project's writers -> .xnb -> ContentManager with the project's readers.
    /// </summary>
    public class PipelineRoundTripTests
    {
        /// <summary>
        /// The paths are joined to ContentBuild.RepoRoot rather than left relative, so they do not
        /// depend on the test runner's current directory.
        /// </summary>
        static readonly ContentManager s_Content = ContentBuild.Build(
            Path.Combine(ContentBuild.RepoRoot, "tests/PlatformerEngine.Tests/Data/Obstacles.xml"),
            Path.Combine(ContentBuild.RepoRoot, "tests/PlatformerEngine.Tests/Data/Levels.xml"),
            Path.Combine(ContentBuild.RepoRoot, "tests/PlatformerEngine.Tests/Data/Pages.xml"));

        [Fact]
        public void ObstaclesComeBackThroughLevelWriterAndLevelReader()
        {
            // The type argument has to match the type the reader returns for this asset, or the
            // load fails.
            List<ObstacleData> tList = s_Content.Load<List<ObstacleData>>("Obstacles");

            Assert.Equal(2, tList.Count);
            // The second entry is checked field by field; the first entry is checked only for the
            // two fields at the end.
            ObstacleData tSpike = tList[1];
            Assert.Equal("FlipHorizontally", tSpike.SpriteEffectString);
            Assert.True(tSpike.IsAnimated);
            Assert.Equal(new[] { new Vector2(4, 5), new Vector2(6, 7) }, tSpike.AnimationTextureSequence);
            Assert.Equal(new[] { 10, 20 }, tSpike.AnimationTimingSequence);
            Assert.Equal("Spike", tSpike.ObstacleName);
            // Exact float equality holds here because 1.5, -2.5 and 0.25 are exact in binary.
            Assert.Equal(1.5f, tSpike.Rotation);
            Assert.Equal(new Point(1, 2), tSpike.GridCount);
            Assert.Equal(new Rectangle(8, 16, 24, 40), tSpike.Rect);
            Assert.Equal(new Vector2(7, 2), tSpike.GridPosition);
            Assert.Equal(-2.5f, tSpike.Speed);
            Assert.Equal(new Vector2(1, -3), tSpike.VectorOffset);
            Assert.Equal(new[] { "a", "b" }, tSpike.ChildNames);
            // The arrays are compared element by element, so this also checks the order of the six
            // ints.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, tSpike.TexturePositionHelper);
            Assert.Equal(0.25f, tSpike.DepthLevel);
            Assert.Equal(new[] { 2, 1, 0, 0, 1, 0 }, tList[0].TexturePositionHelper);
            Assert.Equal(new Vector2(3, 9), tList[0].GridPosition);
        }

        [Fact]
        public void LevelsComeBackThroughLevelDataWriterAndLevelDataReader()
        {
            List<LevelData> tList = s_Content.Load<List<LevelData>>("Levels");

            Assert.Equal(2, tList.Count);
            LevelData tFirst = tList[0];
            Assert.Equal(new[] { new Vector2(10, 20), new Vector2(30, 40) }, tFirst.SpawnPoints);
            Assert.Equal("World1Act1", tFirst.LevelName);
            Assert.Equal(new[] { "a", "b" }, tFirst.SectionNames);
            Assert.Equal(2, tFirst.TotalSections);
            Assert.Equal("sheet", tFirst.SpriteSheetName);
            Assert.Equal("first", tFirst.LevelDescription);
            Assert.Equal(new Vector2(1280, 720), tFirst.MovementMaximum);
            Assert.Equal("World1Act2", tFirst.NextLevelName);
            Assert.Equal(5, tFirst.LavaPos);
            Assert.Equal(new Vector2(3, 4), tFirst.FinishRopePosition);
            Assert.Equal("bg", tFirst.BackgroundFileName);
            // A name containing a space must come back unchanged.
            Assert.Equal("VA Water", tFirst.BackgroundSoundFileName);
            LevelData tSecond = tList[1];
            // A one-element list with a negative X checks a shorter list and a sign.
            Assert.Equal(new[] { new Vector2(-7, 8) }, tSecond.SpawnPoints);
            Assert.Equal("Finish", tSecond.NextLevelName);
            Assert.Equal("VA Ice", tSecond.BackgroundSoundFileName);
        }

        [Fact]
        public void PagesComeBackThroughPageWriterAndPageReader()
        {
            List<Page> tList = s_Content.Load<List<Page>>("Pages");

            Assert.Equal(2, tList.Count);
            Page tPage = tList[1];
            Assert.Equal("CutScene/page1", tPage.FileName);
            Assert.Equal(new Vector2(100, -50), tPage.Position);
            Assert.Equal(new Vector2(300, 200), tPage.Size);
            Assert.Equal(1500, tPage.TimeSpan);
            Assert.True(tPage.Shake);
            // Fade is false here and true on the first page, so both bool values are covered.
            Assert.False(tPage.Fade);
            // 0.1f is not exact in binary, but it compares equal if it is written and read back as
            // the same 32-bit float.
            Assert.Equal(0.1f, tPage.ShakeSpeed);
            Assert.Equal(2.5f, tPage.ShakeStrength);
            Assert.True(tList[0].Fade);
            Assert.Equal(3000, tList[0].TimeSpan);
        }
    }
}
