/*
 * Starts the whole game, expects the intro cutscene to be playing, then steps it 60 more times.
 */
using Xunit;

namespace PlatformerEngine.Tests
{
    public class GameStartTests
    {
        [Fact]
        public void Game1LoadsEveryAssetAndPlaysTheIntro()
        {
            SteppedGame tGame = new SteppedGame().Start();
            Assert.Equal(CutsceneState.PLAYING, CutSceneHelper.CurentCutsceneState);
            tGame.Step(60);
        }
    }
}
