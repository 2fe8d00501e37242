/*
 * Drives Game1's menus from the keyboard through SteppedGame and checks the screen shown, static
 * helper state and files in the data folder. Each test starts a fresh game, optionally with files
 * written into its data folder before start, and presses keys one at a time. Menu reads Game1's
 * private m_MenuPage field by reflection. Most values checked are static (LevelHelper,
 * CutSceneHelper, LoadingScreen, PlayerControl and others), so they reflect the latest game
 * started in the process.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PlatformerEngine.Tests
{
    /// <summary>
    /// Each menu job, driven from the keyboard through the real Game1 (default keys:
    /// W/S/A/D move, J accept, K back).
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// A game with the given files in its data folder, stepped past the intro and the load at
        /// 3 s.
        /// </summary>
        static SteppedGame Started(params (string Name, string Text)[] files)
        {
            SteppedGame tGame = new SteppedGame();
            foreach ((string Name, string Text) tFile in files)
            {
                // Files are written before Start so the game finds them when it loads, as the
                // rebinding test relies on.
                File.WriteAllText(tGame.DataFile(tFile.Name), tFile.Text);
            }
            tGame.Start().Step(200);
            return tGame;
        }

        /// <summary>Past "press start" and the controls overlay, on the main list.</summary>
        static SteppedGame AtMainList(params (string, string)[] files)
        {
            SteppedGame tGame = Started(files);
            // The first J leaves "press start" and shows the controls overlay; the second closes
            // it.
            Press(tGame, Keys.J, Keys.J);
            return tGame;
        }

        static void Press(SteppedGame game, params Keys[] keys)
        {
            foreach (Keys tKey in keys)
            {
                game.Press(tKey);
            }
        }

        static MainScreen Menu(SteppedGame game)
        {
            // GetField returns null if the field is renamed, and GetValue then throws
            // NullReferenceException.
            return (MainScreen)typeof(Game1).GetField("m_MenuPage", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
        }

        [Fact]
        public void PressStartShowsTheControlsOverlayThenTheMainListWithSlotOneLoaded()
        {
            SteppedGame tGame = Started();
            // By now the intro has stopped on its own.
            Assert.Equal(CutsceneState.STOPED, CutSceneHelper.CurentCutsceneState);
            tGame.Press(Keys.J);
            Assert.True(Menu(tGame).m_IsShowingMenuControls);
            tGame.Press(Keys.J);
            Assert.False(Menu(tGame).m_IsShowingMenuControls);
            Assert.Equal(MenuScreen.MAIN_SCREEN, Menu(tGame).CurrentScreen);
            Assert.Equal(1, LevelHelper.SaveSlotIndex);
            Assert.True(File.Exists(tGame.DataFile("SaveSlot1CurrentPlayerInformation.xml")));
        }

        [Fact]
        public void PickingSlotTwoWritesItsSaveFilesIntoTheDataFolder()
        {
            SteppedGame tGame = AtMainList();
            // From the slot row, J, D and J pick slot two.
            Press(tGame, Keys.J, Keys.D, Keys.J);
            Assert.Equal(2, LevelHelper.SaveSlotIndex);
            // The count is exact, so one missing or extra SaveSlot2 file fails the test.
            Assert.Equal(17, Directory.GetFiles(tGame.DataFolder, "SaveSlot2*.xml").Length);
            Assert.Equal(MenuScreen.MAIN_SCREEN, Menu(tGame).CurrentScreen);
        }

        [Fact]
        public void DeletingASlotRemovesItsFileAfterTheConfirmation()
        {
            SteppedGame tGame = AtMainList();
            Press(tGame, Keys.J, Keys.Delete);
            // Delete only asks for confirmation; the file goes when J confirms.
            Assert.True(File.Exists(tGame.DataFile("SaveSlot1World1Act1.xml")));
            tGame.Press(Keys.J);
            Assert.False(File.Exists(tGame.DataFile("SaveSlot1World1Act1.xml")));
            // The emptied slot's label falls back to NewGame.
            Assert.Equal("NewGame", LevelHelper.m_FirstSlotString);
            tGame.Press(Keys.K);
            Assert.Equal(MenuScreen.MAIN_SCREEN, Menu(tGame).CurrentScreen);
        }

        [Fact]
        public void NewGameShowsTheStatsPanelThenTheLoadingScreenThenPlay()
        {
            SteppedGame tGame = AtMainList();
            // S then J: new game, which shows the stats panel on the game screen before anything
            // loads.
            Press(tGame, Keys.S, Keys.J);
            Assert.Equal(MenuScreen.GAME_SCREEN, Menu(tGame).CurrentScreen);
            Assert.False(LoadingScreen.m_IsScreenShown);
            tGame.Press(Keys.J);
            // One J from the stats panel starts the opening cutscene and shows the loading screen
            // for World 1 Act 1 at once.
            Assert.Equal("CutScene/Opening", CutSceneHelper.m_CurrentCutSceneName);
            Assert.True(LoadingScreen.m_IsScreenShown);
            Assert.Equal("World 1 : Act 1", LoadingScreen.m_WorldAndActText);
            // Run (J) skips the cutscene; the loading screen then fades in and out.
            tGame.Press(Keys.J);
            tGame.Step(400);
            Assert.False(LoadingScreen.m_IsScreenShown);
            // Escape pauses the running level.
            tGame.Press(Keys.Escape);
            Assert.True(PauseScreen.m_IsPauseScreen);
            tGame.Press(Keys.K);
        }

        [Fact]
        public void LevelSelectOpensOnlyUnlockedWorldsShowsBestValuesAndStartsTheAct()
        {
            SteppedGame tGame = AtMainList();
            for (int a = 1; a <= 4; a++)
            {
                string tFile = tGame.DataFile("SaveSlot1World1Act" + a + ".xml");
                // The saved XML is edited as text: if the exact substrings are not there, Replace
                // changes nothing and the later asserts fail. The game reads the edited files when
                // level select opens, as the 83450 best time shows.
                File.WriteAllText(tFile, File.ReadAllText(tFile).Replace(">false</m_IsUnlocked>", ">true</m_IsUnlocked>")
                    .Replace("<m_TimeFinished>0<", "<m_TimeFinished>83450<"));
            }
            Press(tGame, Keys.J, Keys.J, Keys.S, Keys.S, Keys.J);
            Assert.Equal(MenuScreen.LEVELSELECT_SCREEN, Menu(tGame).CurrentScreen);
            // World 2 is locked: accept does nothing there.
            Press(tGame, Keys.D, Keys.J);
            // m_FileName stays null because no act has been chosen.
            Assert.Null(Menu(tGame).CurrentLevelInformation.m_FileName);
            // A returns to world 1, S S moves down to its third act and J selects it.
            Press(tGame, Keys.A, Keys.S, Keys.S, Keys.J);
            Assert.Equal("World1Act3", Menu(tGame).CurrentLevelInformation.m_FileName);
            Assert.Equal(83450, Menu(tGame).CurrentLevelInformation.m_TimeFinished);
            tGame.Press(Keys.J);
            Assert.True(LoadingScreen.m_IsScreenShown);
            Assert.Equal("World 1 : Act 3", LoadingScreen.m_WorldAndActText);
            // Act 3 starts with no cutscene, unlike the new game's opening.
            Assert.Equal(CutsceneState.STOPED, CutSceneHelper.CurentCutsceneState);
        }

        [Fact]
        public void RebindingWritesTheControlFilesAndTheNewKeysWorkAfterARestart()
        {
            SteppedGame tGame = AtMainList();
            // Options, key configuration, then J starts picking: pause, up, left, right, down,
            // run, jump, item. The second P is refused, as P is already pause.
            Press(tGame, Keys.S, Keys.S, Keys.S, Keys.S, Keys.J, Keys.J, Keys.J);
            // Nine presses for eight actions: P, P refused, then I, U, O, Y, H, G, F in that
            // order.
            Press(tGame, Keys.P, Keys.P, Keys.I, Keys.U, Keys.O, Keys.Y, Keys.H, Keys.G, Keys.F);
            string[] tNames = { "PlayerOneKeyBoard.xml", "PlayerTwoKeyBoard.xml", "PlayerOneGamePad.xml", "PlayerTwoGamePad.xml" };
            Assert.Contains("<Run>H</Run>", File.ReadAllText(tGame.DataFile(tNames[0])));

            // A second game starts with copies of all four control files, so the new bindings must
            // come from disk.
            SteppedGame tRestarted = AtMainList(tNames.Select(n => (n, File.ReadAllText(tGame.DataFile(n)))).ToArray());
            Assert.Equal(Keys.P, PlayerControl.PlayerOneControlStruct.Pause);
            // S, J, J: new game, the stats panel, then the opening cutscene.
            Press(tRestarted, Keys.S, Keys.J, Keys.J);
            Assert.Equal(CutsceneState.PLAYING, CutSceneHelper.CurentCutsceneState);
            // Run (now H) skips the opening cutscene.
            tRestarted.Press(Keys.H);
            Assert.Equal(CutsceneState.STOPED, CutSceneHelper.CurentCutsceneState);
        }

        [Fact]
        public void MoveListOpensFromOptionsAndBacksOutOneLevelAtATime()
        {
            SteppedGame tGame = AtMainList();
            // Four S and J open the options; S and J open the move list.
            Press(tGame, Keys.S, Keys.S, Keys.S, Keys.S, Keys.J, Keys.S, Keys.J);
            Assert.True(PauseScreen.m_ControlScreen.IsPlayerSelected);
            // J picks a move, K puts it back, K leaves the list, K leaves the options.
            Press(tGame, Keys.D, Keys.J, Keys.K, Keys.K);
            Assert.False(PauseScreen.m_ControlScreen.IsPlayerSelected);
            Assert.Equal(MenuScreen.HELP_SCREEN, Menu(tGame).CurrentScreen);
            // Backing out of the move list writes no key file.
            Assert.False(File.Exists(tGame.DataFile("PlayerOneKeyBoard.xml")));
            // The move list's D and J do not reach the hidden key page, which would clear player two's keys.
            Assert.Equal(Keys.NumPad2, PlayerControl.PlayerTwoControlStruct.Jump);
            Assert.Equal(Keys.Left, PlayerControl.PlayerTwoControlStruct.Left);
            tGame.Press(Keys.K);
            Assert.Equal(MenuScreen.MAIN_SCREEN, Menu(tGame).CurrentScreen);
        }

        [Fact]
        public void ScreenSizeScalesWithWasdTogglesFullScreenWithLAndJWritesScreenSizeXml()
        {
            SteppedGame tGame = AtMainList();
            // Options, then two rows down, the screen size page.
            Press(tGame, Keys.S, Keys.S, Keys.S, Keys.S, Keys.J, Keys.S, Keys.S, Keys.J);
            Assert.True(SelectSizeScreen.IsScreen);
            Press(tGame, Keys.D, Keys.W);
            tGame.Press(Keys.L);
            Assert.True(SelectSizeScreen.ScreenSizeStruct.IsFullScreen);
            tGame.Press(Keys.L);
            Assert.False(SelectSizeScreen.ScreenSizeStruct.IsFullScreen);
            tGame.Press(Keys.J);
            Assert.False(SelectSizeScreen.IsScreen);
            string tSaved = File.ReadAllText(tGame.DataFile("ScreenSize.xml"));
            // The exact text of both scales is checked, so a change in step size or number format
            // fails here.
            Assert.Contains("<X>1.02</X>", tSaved);
            Assert.Contains("<Y>0.98</Y>", tSaved);
        }

        [Fact]
        public void LeaderboardScreenShowsTheFourBoardsAndTheirTopScores()
        {
            // Each line is board number, score, name: board 1 holds alice and bob, board 4 carol.
            SteppedGame tGame = AtMainList(("scores.txt", "1 5000 alice\n1 7000 bob\n4 12 carol\n"));
            Press(tGame, Keys.S, Keys.S, Keys.S, Keys.J);
            Assert.Equal(MenuScreen.LEADERBOARD_SCREEN, Menu(tGame).CurrentScreen);
            Assert.Equal(new[] { "Total Score 1", "Total Score 2", "Total Score 3", "Total Score 4" },
                LeaderboardHelper.leaderboardList.Select(b => b.name));
            New_LeaderboardEntry_t[] tTop = LeaderboardHelper.leaderboardList[0].leaderBoardEntrys;
            // Entries come back highest score first: bob's 7000 before alice's 5000, though
            // alice's line is first in the file.
            Assert.Equal(("bob", 7000), (tTop[0].m_steamUserName, tTop[0].m_nScore));
            Assert.Equal(("alice", 5000), (tTop[1].m_steamUserName, tTop[1].m_nScore));
            Assert.Equal("carol", LeaderboardHelper.leaderboardList[3].leaderBoardEntrys[0].m_steamUserName);
            tGame.Press(Keys.K);
            Assert.Equal(MenuScreen.MAIN_SCREEN, Menu(tGame).CurrentScreen);
        }

        [Fact]
        public void CreditsAndMoreToBeOpenAndCloseAndQuitExitsOnlyAfterTheConfirmation()
        {
            SteppedGame tGame = AtMainList();
            // Up from the slot row wraps to "more to be", the last row; credits is above it.
            Press(tGame, Keys.W, Keys.J);
            Assert.Equal(MenuScreen.MORE_TOBE, Menu(tGame).CurrentScreen);
            // K closes more to be, W moves up to credits and J opens it.
            Press(tGame, Keys.K, Keys.W, Keys.J);
            Assert.Equal(MenuScreen.CREDIT_SCREEN, Menu(tGame).CurrentScreen);
            // K closes credits; Escape then opens the exit confirmation and K cancels it.
            Press(tGame, Keys.K, Keys.Escape, Keys.K);
            Assert.Equal(MenuScreen.MAIN_SCREEN, Menu(tGame).CurrentScreen);
            bool tExited = false;
            // The handler is attached before any Escape so the flag catches the first exit.
            tGame.Exiting += (sender, args) => tExited = true;
            tGame.Press(Keys.Escape);
            Assert.Equal(MenuScreen.CONFIRMEXIT_SCREEN, Menu(tGame).CurrentScreen);
            // A whole frame on the confirmation screen must not end the game.
            tGame.RunOneFrame();
            Assert.False(tExited);
            tGame.Press(Keys.J);
            // Game.Exit only asks; the next frame the loop runs ends the game.
            tGame.RunOneFrame();
            Assert.True(tExited);
        }

        [Fact]
        public void DebugKeysWorkOnlyAfterHomeWithPageUpHeld()
        {
            SteppedGame tGame = Started();
            // Before the debug keys are opened F9 writes nothing.
            tGame.Press(Keys.F9);
            Assert.False(File.Exists(tGame.DataFile("achievements.txt")));
            tGame.Step(1, default, Keys.PageUp);
            tGame.Step(1, default, Keys.PageUp, Keys.Home);
            tGame.Step(5);
            // Opening the debug keys also shows the version number.
            Assert.True(VersionNum.showVersion);
            tGame.Press(Keys.F9);
            Assert.Equal("2", File.ReadAllText(tGame.DataFile("achievements.txt")).Trim());
            StringWriter tOut = new StringWriter();
            TextWriter tConsole = Console.Out;
            // F7's console output is captured and Console.Out restored before asserting.
            Console.SetOut(tOut);
            tGame.Press(Keys.F7);
            Console.SetOut(tConsole);
            Assert.Contains("is unlocked: False", tOut.ToString());
            tGame.Press(Keys.F10);
            Assert.False(File.Exists(tGame.DataFile("achievements.txt")));
            // The file is deleted first so its presence afterwards shows F8 wrote it.
            File.Delete(tGame.DataFile("SaveSlot0CurrentPlayerInformation.xml"));
            tGame.Press(Keys.F8);
            Assert.True(File.Exists(tGame.DataFile("SaveSlot0CurrentPlayerInformation.xml")));
            tGame.Press(Keys.F5);
            // F5 starts the rising spike death cutscene.
            Assert.Equal("CutScene/DieWithRisingSpikeNana", CutSceneHelper.m_CurrentCutSceneName);
            Assert.Equal(CutsceneState.PLAYING, CutSceneHelper.CurentCutsceneState);
        }
    }
}
