using System;
using System.IO;
using System.Linq;
using GameLibraries;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PlatformerEngine.Tests
{
    /// <summary>
    /// The real Game1, started as Program.RunGame starts it (Steam stand-in first), in a fresh
    /// data folder, then stepped a frame at a time at 60 frames a second with the keys and mouse
    /// the test gives, fed through the game's InputHandler. Never disposed: a disposed Game
    /// closes OpenAL for the rest of the process, so each game is kept alive.
    /// </summary>
    class SteppedGame : Game1
    {
        private static readonly System.Collections.Generic.List<SteppedGame> s_Kept = new System.Collections.Generic.List<SteppedGame>();
        private static readonly TimeSpan s_Frame = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
        private InputHandler m_Input;
        private TimeSpan m_Total;
        // Made before Game1's constructor runs, which already calls the stand-in (leaderboards).
        public readonly string DataFolder = StartSteam();

        [System.Runtime.InteropServices.DllImport("libc")]
        private static extern int setenv(string name, string value, int overwrite);

        private static string StartSteam()
        {
            // The game's static classes outlive each game in this process: set back what a fresh
            // process starts with, so no screen, slot, key or board search is left from another.
            LevelHelper.SaveSlotIndex = 0;
            VersionNum.showVersion = false;
            PauseScreen.m_IsPauseScreen = PauseScreen.m_IsTutorialScreen = PauseScreen.m_IsControlScreen = false;
            LoseScreen.m_IsLoseScreen = UnlockScreen.m_IsScreen = SavingScreen.m_IsScreen = false;
            LoadingScreen.m_IsScreenShown = false;
            PlayerControl.ResetToDefault(true);
            PlayerControl.ResetToDefault(false);
            // Answers still owed to earlier games, then the board search starts again at board 1.
            for (int i = 0; i < 20; i++)
            {
                SteamUtils.runCallbacks();
            }
            typeof(LeaderboardHelper).GetField("count", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0);
            string tFolder = Path.Combine(Path.GetTempPath(), "platformer-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tFolder);
            File.WriteAllText(Path.Combine(tFolder, "leaderboards.txt"),
                "Total Score 1\nTotal Score 2\nTotal Score 3\nTotal Score 4\n");
            Environment.SetEnvironmentVariable("PLATFORMER_DATA_DIR", tFolder);
            // .NET keeps its own copy of the environment: the native Steam stand-in reads libc's.
            setenv("PLATFORMER_DATA_DIR", tFolder, 1);
            TrialHelper.isTrial = false;
            SteamUtils.steamSucess = SteamUtils.init();
            SteamUtils.achievementInit();
            return tFolder;
        }

        /// <summary>Initialize and LoadContent, then the input is given by the test alone.</summary>
        public SteppedGame Start()
        {
            s_Kept.Add(this);
            RunOneFrame();
            m_Input = Components.OfType<InputHandler>().Single();
            Components.Remove(m_Input);
            return this;
        }

        public void Step(int frames = 1, MouseState mouse = default, params Keys[] keys)
        {
            for (int i = 0; i < frames; i++)
            {
                m_Input.Update(new KeyboardState(keys), mouse);
                m_Total += s_Frame;
                GameTime tTime = new GameTime(m_Total, s_Frame);
                Update(tTime);
                Draw(tTime);
            }
        }

        /// <summary>Down for one frame, then up for the frames after.</summary>
        public void Press(Keys key, int framesAfter = 10)
        {
            Step(1, default, key);
            Step(framesAfter);
        }

        public string DataFile(string name)
        {
            return Path.Combine(DataFolder, name);
        }
    }
}
