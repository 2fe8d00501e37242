/*
 * Adds one obstacle through the in-game editor and checks the saved section: F11 saves before and
 * after a control-click made in the F6 mode, and each save is built with mgcb and read back
 * through ContentBuild. The current directory points at an editor folder in the game's data folder
 * during the test, since Saved reads W1A1.xml from there; the setting is process-wide, so finally
 * restores it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LevelLibrary;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PlatformerEngine.Tests
{
    public class EditorTests
    {
        [Fact]
        public void AnObstacleAddedInEditModeIsInTheSavedSectionWhichBuildsAndReadsBack()
        {
            // A new game in slot 1: World1Act1 runs.
            SteppedGame tGame = Play.NewGame(1).Game;
            string tFolder = Path.Combine(tGame.DataFolder, "editor");
            Directory.CreateDirectory(tFolder);
            string tWorking = Environment.CurrentDirectory;
            Environment.CurrentDirectory = tFolder;
            try
            {
                // The debug keys open with Home while PageUp is held.
                tGame.Step(1, default, Keys.PageUp);
                tGame.Step(1, default, Keys.PageUp, Keys.Home);
                tGame.Step(1);
                // This first save is the baseline the added obstacle is found against.
                tGame.Press(Keys.F11);
                List<ObstacleData> tBefore = Saved(tFolder);

                tGame.Press(Keys.F6);
                MouseState tUp = new MouseState(400, 200, 0, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
                MouseState tDown = new MouseState(400, 200, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
                // Control is held on the two frames in which the left button goes from up to down;
                // the third frame releases both.
                tGame.Step(1, tUp, Keys.LeftControl);
                tGame.Step(1, tDown, Keys.LeftControl);
                tGame.Step(1, tUp);
                tGame.Press(Keys.F11);

                List<ObstacleData> tAfter = Saved(tFolder);
                Assert.Equal(tBefore.Count + 1, tAfter.Count);
                // Single throws unless exactly one saved obstacle has a name and cell that no
                // earlier one had.
                ObstacleData tAdded = tAfter.Single(a => !tBefore.Any(b => b.ObstacleName == a.ObstacleName && b.GridPosition == a.GridPosition));
                // The helper's first template, at the clicked cell (the camera is at the level's top left).
                Assert.Equal("Obstacle", tAdded.ObstacleName);
                // Integer division: 400 / 32 = 12 and 200 / 32 = 6, so the click is expected in
                // cell (12, 6).
                Assert.Equal(new Microsoft.Xna.Framework.Vector2(400 / 32, 200 / 32), tAdded.GridPosition);
            }
            finally
            {
                Environment.CurrentDirectory = tWorking;
            }
        }

        /// <summary>The section file F11 wrote, built with mgcb and LevelWriter, read by LevelReader.</summary>
        static List<ObstacleData> Saved(string folder)
        {
            // A unique copy makes the asset name unique too: W1A1 followed by 32 hex digits.
            string tCopy = Path.Combine(folder, "W1A1" + Guid.NewGuid().ToString("N") + ".xml");
            File.Copy(Path.Combine(folder, "W1A1.xml"), tCopy);
            return ContentBuild.Build(tCopy).Load<List<ObstacleData>>(Path.GetFileNameWithoutExtension(tCopy));
        }
    }
}
