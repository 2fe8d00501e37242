/*
 * Drives the real game frame by frame to check gameplay from the outside: each test builds a Play,
 * which owns a fresh SteppedGame, starts a level through Play.Level or the menus through
 * Play.NewGame, then steps frames with keys held and asserts on player state, positions,
 * inventory, screens and save files. Play reads the game's private fields by name with reflection,
 * so these tests follow the field names of GameScreen, Player, TerrainSection and the obstacles as
 * they stand. Positions are world pixels with Y growing downwards, and waits are counted in frames
 * through Until, which fails the test when its condition is not met in time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using FarseerGames.FarseerPhysics;
using GameLibraries;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PlatformerEngine.Tests
{
    /// <summary>
    /// A level of the real Game1 played with the test's keys. Level starts the level as Game1.Draw
    /// hands a level-select start to GameScreen.LoadGame, once the one-time save load (3 s) is
    /// done; NewGame goes through the menus. Put places player one (standing, in world pixels).
    /// </summary>
    class Play
    {
        /// <summary>
        /// Each Play starts its own game, so a test that calls Play.Level twice gets two separate
        /// games.
        /// </summary>
        public readonly SteppedGame Game = new SteppedGame().Start();
        /// <summary>
        /// These accessors read the private field again on every use, so they always report the
        /// game's current object rather than a cached one.
        /// </summary>
        public GameScreen Screen { get { return (GameScreen)Get(Game, "m_GameScreen"); } }
        public TerrainSection Terrain { get { return Screen.m_TerrainSection; } }
        public Player P { get { return (Player)Get(Screen, "m_Player"); } }
        public Player P2 { get { return (Player)Get(Screen, "m_PlayerTwo"); } }
        public MiniGameManager MiniGame { get { return (MiniGameManager)Get(Screen, "m_MiniGameManager"); } }
        public string State { get { return State2(P); } }
        /// <summary>
        /// The state is compared as the text of the currentPlayerState value, e.g. "idle", "run" or
        /// "death".
        /// </summary>
        public static string State2(Player p) { return Get(p, "currentPlayerState").ToString(); }

        /// <summary>
        /// Searches the object's own type first and then each base type in turn, so fields declared
        /// on a base class such as Obstacles are found from a subclass instance.
        /// </summary>
        public static object Get(object o, string name)
        {
            for (Type t = o.GetType(); ; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null)
                    return f.GetValue(o);
            }
        }

        /// <summary>
        /// The tests use slot 2 for a game whose player one is not Toby and slot 3 for a two-player
        /// game; levelSelect is passed straight to GameScreen.LoadGame.
        /// </summary>
        public static Play Level(string name, int slot = 1, bool levelSelect = true)
        {
            Play p = new Play();
            // Waits out the one-time save load before the slot is set and the level is loaded.
            p.Hold(200);
            // The slot is set and the load requested before LoadGame, so the level is built with
            // that slot's information.
            LevelHelper.SaveSlotIndex = slot;
            LevelHelper.RequestLoad();
            p.Screen.LoadGame(LevelHelper.GetLevelInformationBasedOnString(name), levelSelect);
            // LoadGame is called here directly instead of through the menus, so Game1's private
            // menu screen is switched to the game screen by hand, the way the menus would leave
            // it.
            typeof(Game1).GetField("m_CurrentMenuScreen", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(p.Game, MenuScreen.GAME_SCREEN);
            p.Ready();
            return p;
        }

        /// <summary>Press start, controls, the slot (D moves right), New Game, story.</summary>
        public static Play NewGame(int slot)
        {
            // Every press is followed by 30 frames so each menu transition finishes before the
            // next key. For slot 3 the keys are J, J, J, D, D, J, S, J, J; for slot 1 the extra J,
            // D and J presses are skipped.
            Play p = new Play();
            p.Hold(200);
            p.Press(Keys.J, 30);
            p.Press(Keys.J, 30);
            if (slot > 1)
            {
                p.Press(Keys.J, 30);
                for (int i = 1; i < slot; i++)
                    p.Press(Keys.D, 30);
                p.Press(Keys.J, 30);
            }
            p.Press(Keys.S, 30);
            p.Press(Keys.J, 30);
            p.Press(Keys.J, 30);
            p.Ready();
            return p;
        }

        /// <summary>Skips cutscenes with J and waits out the loading screen.</summary>
        public void Ready()
        {
            // J is held only while a cutscene plays, so once it has stopped no key reaches the
            // level; up to 2000 frames are allowed.
            Until(() => !LoadingScreen.m_IsScreenShown && CutSceneHelper.CurentCutsceneState == CutsceneState.STOPED, 2000,
                () => CutSceneHelper.CurentCutsceneState == CutsceneState.PLAYING ? new[] { Keys.J } : new Keys[0]);
        }

        public void Hold(int frames, params Keys[] keys)
        {
            Game.Step(frames, default, keys);
        }

        public void Press(Keys key, int framesAfter = 10)
        {
            Game.Press(key, framesAfter);
        }

        /// <summary>
        /// Steps one frame at a time, asking the keys function before each frame so the held keys
        /// can react to the current state. Returns the frames stepped: 0 when done at once, k when
        /// done after k frames, and maxFrames + 1 when it gave up, which the assert then fails.
        /// </summary>
        public int Until(Func<bool> done, int maxFrames, Func<Keys[]> keys = null)
        {
            int n = 0;
            while (!done() && n++ < maxFrames)
                Game.Step(1, default, keys == null ? new Keys[0] : keys());
            Assert.True(done(), "still waiting after " + maxFrames + " frames");
            return n;
        }

        /// <summary>
        /// Moves the chosen player (player one by default) and resets it to idle, then lets it
        /// settle; frames = 0 hands control back at once, which the enemy and ring tests use to act
        /// before the player falls away.
        /// </summary>
        public void Put(float x, float y, Player p = null, int frames = 20)
        {
            (p ?? P).SetPlayerPosition(new Vector2(x, y));
            (p ?? P).ChangeToIdle();
            Hold(frames);
        }

        /// <summary>Drops onto the World1Act1 spike and waits until death has been handled.</summary>
        public void Die()
        {
            // Dropped from y 600 at x 880 onto the spike; the second wait ends either at the
            // respawn or when the last death opens the lose screen.
            Put(880, 600);
            Until(() => State == "death", 60);
            Until(() => State != "death" || LoseScreen.m_IsLoseScreen, 150);
        }

        public Obstacles Ob(string name, int index = 0)
        {
            // Gathers each manager's obstacles, collectibles and enemies in that order and picks
            // the index-th match by ObstacleData.ObstacleName; ElementAt throws when there are
            // fewer matches.
            return ((System.Collections.Generic.List<ObstaclesManager>)Get(Terrain, "m_ObstacleManagerArr"))
                .SelectMany(om => new[] { "m_ObstaclesList", "m_CollectiblesList", "m_EnemyList" }
                    .SelectMany(list => ((System.Collections.IEnumerable)Get(om, list)).Cast<Obstacles>()))
                .Where(o => o.ObstacleData.ObstacleName == name).ElementAt(index);
        }

        /// <summary>Stands at the Goal, opens it, stops the mini-game inside the very-good band
        /// and waits for the escape to start.</summary>
        public void OpenGoal(float x, float y)
        {
            Put(x, y);
            Press(Keys.S);
            // The threshold on m_CurrentOffset is where the second S press stops the mini-game.
            Until(() => (float)Get(MiniGame, "m_CurrentOffset") > 84, 300);
            Press(Keys.S);
            // The escape has started once the level clock has dropped below the time it was set
            // to.
            Until(() => Terrain.CurrentGameTime < Terrain.m_OriginalCurrentTime, 1000);
        }
    }

    public class GameplayTests
    {
        [Fact]
        public void NewGameFloatsDownOnTheBalloonAndStaysOnTheFloor()
        {
            // A new game in slot 1 opens World1Act1 with the player on the balloon, which must
            // land within 1500 frames and then stay within one pixel of (224, 673).
            Play p = Play.NewGame(1);
            Assert.Equal("World1Act1", p.Terrain.m_LevelData.LevelName);
            Assert.Equal("balloon", p.State);
            p.Until(() => p.State == "idle", 1500);
            p.Hold(60);
            Assert.Equal(new Vector2(224, 673), p.P.WorldPosition, new Near(1));
        }

        [Fact]
        public void WalkRunAndJump()
        {
            Play p = Play.Level("World1Act1");
            p.Put(600, 672);
            // Thirty frames with D walk; the same thirty frames with D and J run, and the run must
            // cover more than 20 pixels beyond the walk.
            p.Hold(30, Keys.D);
            Assert.Equal("walk", p.State);
            float walked = p.P.WorldPosition.X - 600;
            p.Put(600, 672);
            p.Hold(30, Keys.D, Keys.J);
            Assert.Equal("run", p.State);
            Assert.True(p.P.WorldPosition.X - 600 > walked + 20);
            p.Put(600, 672);
            // Fifteen frames after K the player must be above y 620, at least 52 pixels over the
            // floor at 672, and be back on the floor 60 frames later.
            p.Press(Keys.K, 15);
            Assert.True(p.P.WorldPosition.Y < 620);
            p.Hold(60);
            Assert.InRange(p.P.WorldPosition.Y, 672, 673);
        }

        [Fact]
        public void NanaJumpsAgainInTheAir()
        {
            Play p = Play.Level("World1Act1", 2);
            Assert.False(p.P.IsToby);
            p.Put(600, 672);
            p.Press(Keys.K, 20);
            // playerPosition is read here as the player's speed, as TrapTests.Speed does; a second
            // K in the air must turn it more than 0.2 upwards.
            float falling = ((Vector2)Play.Get(p.P, "playerPosition")).Y;
            p.Press(Keys.K, 0);
            Assert.True(((Vector2)Play.Get(p.P, "playerPosition")).Y < falling - 0.2f);
        }

        [Fact]
        public void WallSlideAndWallJump()
        {
            Play p = Play.Level("World1Act1");
            // x 96 starts the player beside a wall: jump, hold A into it until the slide, then K
            // pushes off the wall.
            p.Put(96, 672);
            p.Press(Keys.K, 0);
            p.Until(() => p.State == "wallslide", 60, () => new[] { Keys.A });
            p.Press(Keys.K, 10);
            Assert.Equal("wallJumpJump", p.State);
            // Holding D after the wall jump carries the player right until it slides on a wall
            // again.
            p.Until(() => p.State == "wallslide" && p.P.WorldPosition.X > 90, 60, () => new[] { Keys.D });
            // A wall run, running into the wall, ends in a wall slide.
            p.Put(300, 672);
            // Twenty frames of A and J build a run towards the wall before K is added to start the
            // wall run.
            p.Hold(20, Keys.A, Keys.J);
            p.Until(() => p.State == "wallrun", 60, () => new[] { Keys.A, Keys.J, Keys.K });
            p.Until(() => p.State != "wallrun", 120, () => new[] { Keys.A, Keys.J, Keys.K });
            Assert.Equal("wallslide", p.State);
        }

        [Fact]
        public void LedgeGrabAndClimbUp()
        {
            Play p = Play.Level("World1Act1");
            p.Put(230, 672);
            p.Press(Keys.K, 0);
            // Jumping from x 230 and holding D catches a ledge; K then climbs it.
            p.Until(() => p.State == "ledge", 60, () => new[] { Keys.D });
            p.Press(Keys.K, 0);
            p.Until(() => p.State == "idle", 60);
            // The climb ends 96 pixels above the floor: 672 - 96 = 576.
            Assert.InRange(p.P.WorldPosition.Y, 576, 577);
        }

        [Fact]
        public void RopeClimbUpAndDown()
        {
            Play p = Play.Level("World1Act1");
            p.Put(496, 672);
            p.Press(Keys.K, 0);
            // From x 496 a jump with W held grabs the rope within 30 frames.
            p.Until(() => p.State == "climb", 30, () => new[] { Keys.W });
            float grabbed = p.P.WorldPosition.Y;
            p.Hold(30, Keys.W);
            // Thirty frames of W must climb more than 30 pixels, and twenty frames of S descend
            // more than 20.
            Assert.True(p.P.WorldPosition.Y < grabbed - 30);
            float up = p.P.WorldPosition.Y;
            p.Hold(20, Keys.S);
            Assert.True(p.P.WorldPosition.Y > up + 20);
        }

        [Fact]
        public void ThrownRopeHangsFromTheLedgeAndIsClimbed()
        {
            Play p = Play.Level("World1Act1");
            // Standing at x 400 collects the two rope pickups before one is thrown.
            p.Put(400, 672);
            Assert.Equal(2, p.P.Inventory.GetItemCount("RopePickup"));
            p.Put(300, 672);
            // A two-frame tap of D turns the player right before the throw.
            p.Hold(2, Keys.D);
            p.Hold(20);
            // L throws a rope: one pickup is used and one rope geometry is added to the terrain.
            p.Press(Keys.L, 60);
            Assert.Equal(1, p.P.Inventory.GetItemCount("RopePickup"));
            Assert.Single(p.Terrain.RopeGeomList);
            p.Hold(19, Keys.D);
            // Nineteen frames of D walk to the hanging rope, where W must catch it within 10
            // frames.
            p.Until(() => p.State == "climb", 10, () => new[] { Keys.W });
        }

        [Fact]
        public void BalloonHeldInTheAirFloatsDown()
        {
            Play p = Play.Level("World1Act1");
            // Standing at x 540 collects the two balloons first.
            p.Put(540, 672);
            Assert.Equal(2, p.P.Inventory.GetItemCount("Balloon"));
            p.Put(340, 576);
            p.Press(Keys.K, 0);
            p.Hold(20, Keys.A);
            // Holding L in the air opens a balloon, using one, and the speed falls to a slow 0.05
            // downwards.
            p.Hold(30, Keys.L);
            Assert.Equal("balloon", p.State);
            Assert.Equal(1, p.P.Inventory.GetItemCount("Balloon"));
            Assert.Equal(0.05f, ((Vector2)Play.Get(p.P, "playerPosition")).Y, 3);
            // With L released, the very next frame ends the float.
            p.Hold(1);
            Assert.Equal("balloonend", p.State);
        }

        [Fact]
        public void WalkingAcrossThePickupsFillsScoreAndInventory()
        {
            Play p = Play.Level("World1Act1");
            p.Put(224, 672);
            // Health starts at 2 so that the pickup which raises it to 3 can be seen.
            p.P.Health = 2;
            // Two hundred and eighty frames of D from x 224 cross every pickup of the stretch.
            p.Hold(280, Keys.D);
            Assert.Equal(1, p.P.Inventory.GetItemCount("Diamond"));
            Assert.Equal(2, p.P.Inventory.GetItemCount("RopePickup"));
            Assert.Equal(2, p.P.Inventory.GetItemCount("Balloon"));
            Assert.Equal(1, p.P.Inventory.GetItemCount("Animal"));
            Assert.Equal(3, p.P.Health);
        }

        [Fact]
        public void SpikeKillsAndTheCheckPointRespawnCostsAContinue()
        {
            Play p = Play.Level("World1Act1");
            // Passing x 640 makes the check point at (608, 640) the spawn point.
            p.Put(640, 672);
            Assert.Equal(new Vector2(608, 640), p.P.CurrentSpawnPoint.WorldPosition);
            p.Die();
            // One death costs one continue, 3 becoming 2, and respawns the player at the check
            // point with full health.
            Assert.Equal("respawn", p.State);
            Assert.Equal(new Vector2(608, 640), p.P.WorldPosition);
            Assert.Equal(2, p.P.ContinuesLeft);
            Assert.Equal(3, p.P.Health);
        }

        [Fact]
        public void EnemyHurtsFromTheSideAndIsKnockedOutFromAbove()
        {
            Play p = Play.Level("World1Act1");
            Obstacles pea = p.Ob("WalkingPea");
            p.Put(pea.WorldPosition.X - 60, 672);
            // The pea hurts when walked into from the left, taking health from 3 to 2.
            p.Until(() => p.P.Health == 2, 120, () => new[] { Keys.D });
            p.Put(400, 672);
            // The player is moved away and waits 100 frames before the stomp.
            p.Hold(100);
            // Dropped from y 560 straight above the pea, the player must knock it out, bounce into
            // "jump" and still have 2 health 60 frames later.
            p.Put(pea.WorldPosition.X, 560);
            p.Until(() => (int)Play.Get(pea, "m_CurrentHitPoint") == 0, 60);
            Assert.True((bool)Play.Get(pea, "m_IsEnemyUnconcious"));
            Assert.Equal("jump", p.State);
            p.Hold(60);
            Assert.Equal(2, p.P.Health);
        }

        [Fact]
        public void WithoutContinuesTheLoseScreenRetriesOrGoesToTheMenu()
        {
            Play p = Play.Level("World1Act1");
            // Four deaths use up the continues and open the lose screen.
            for (int i = 0; i < 4; i++)
                p.Die();
            Assert.True(LoseScreen.m_IsLoseScreen);
            p.Until(() => CutSceneHelper.CurentCutsceneState == CutsceneState.STOPED, 600);
            // J retries: the level restarts with the player on the balloon and 3 continues again.
            p.Press(Keys.J, 10);
            Assert.False(LoseScreen.m_IsLoseScreen);
            Assert.Equal("balloon", p.State);
            Assert.Equal(3, p.P.ContinuesLeft);
            for (int i = 0; i < 4; i++)
                p.Die();
            p.Until(() => CutSceneHelper.CurentCutsceneState == CutsceneState.STOPED, 600);
            // After four more deaths, S then J picks the other entry of the lose screen, which
            // leads to the main menu.
            p.Press(Keys.S, 10);
            p.Press(Keys.J, 10);
            Assert.Equal(MenuScreen.MAIN_SCREEN, Play.Get(p.Game, "m_CurrentMenuScreen"));
        }

        [Fact]
        public void PauseMenuContinuesShowsHelpAndMovesRetriesAndExits()
        {
            Play p = Play.Level("World1Act1");
            p.Put(600, 672);
            p.Press(Keys.Escape);
            Assert.True(PauseScreen.m_IsPauseScreen);
            // J on the first entry of the pause menu continues the game.
            p.Press(Keys.J);
            Assert.False(PauseScreen.m_IsPauseScreen);
            foreach (int moves in new[] { 1, 2 })
            {
                p.Press(Keys.Escape);
                // One or two D presses both reach the help entry, whose control screen K closes
                // before a second K closes the pause menu.
                for (int i = 0; i < moves; i++)
                    p.Press(Keys.D);
                p.Press(Keys.J);
                Assert.True(PauseScreen.m_IsControlScreen);
                p.Press(Keys.K);
                Assert.False(PauseScreen.m_IsControlScreen);
                p.Press(Keys.K);
                Assert.False(PauseScreen.m_IsPauseScreen);
            }
            p.Press(Keys.Escape);
            // Escape, A and J restart the level, putting the player back on the balloon.
            p.Press(Keys.A);
            p.Press(Keys.J);
            Assert.Equal("balloon", p.State);
            p.Press(Keys.Escape);
            // Escape, W, J and J leave to the main menu.
            p.Press(Keys.W);
            p.Press(Keys.J);
            p.Press(Keys.J);
            Assert.Equal(MenuScreen.MAIN_SCREEN, Play.Get(p.Game, "m_CurrentMenuScreen"));
        }

        [Fact]
        public void GoalEscapeAndFinishRopeSaveTheStageAndLoadTheNext()
        {
            Play p = Play.NewGame(1);
            p.OpenGoal(1120, 672);
            // Stopping in the very-good band sets the escape clock to 100000.
            Assert.Equal(MINIGAMERESULT.VERYGOOD, p.MiniGame.CurrentMiniGameResult);
            Assert.Equal(85000 + 15000, p.Terrain.m_OriginalCurrentTime);
            // Running right from the goal reaches the finish rope, and grabbing it leads to the
            // saving screen.
            p.Until(() => p.State == "finishgrab", 120, () => new[] { Keys.D });
            p.Until(() => SavingScreen.m_IsScreen, 200);
            // The clock and stage time are read on the saving screen, before J moves on.
            int left = p.Terrain.CurrentGameTime;
            double stageTime = (double)Play.Get(p.Terrain, "m_TimeTakenToCompleteStage");
            p.Press(Keys.J, 0);
            p.Until(() => p.Terrain.m_LevelData.LevelName == "World1Act2", 200);
            // The next act starts with a lower stage time and no escape time.
            Assert.True((double)Play.Get(p.Terrain, "m_TimeTakenToCompleteStage") < stageTime);
            Assert.Equal(0.0, (double)Play.Get(p.Terrain, "m_TimeTakenToEscape"));
            p.Until(() => LoadingScreen.m_IsScreenShown, 10);
            // The save files are checked once the loading screen shows: the finished act keeps the
            // clock that was left, and the player's act index is now 2.
            Assert.Contains("<m_TimeFinished>" + left + "<", File.ReadAllText(p.Game.DataFile("SaveSlot1World1Act1.xml")));
            Assert.Contains("<m_ActIndex>2<", File.ReadAllText(p.Game.DataFile("SaveSlot1CurrentPlayerInformation.xml")));
        }

        [Fact]
        public void RunningOutOfTimePlaysItsCutsceneAndRespawnsAtTheLastSpawnPoint()
        {
            Play p = Play.Level("World1Act1");
            p.OpenGoal(1120, 672);
            // The clock is cut to 300 so the escape runs out within 60 frames.
            p.Terrain.CurrentGameTime = 300;
            p.Until(() => CutSceneHelper.CurentCutsceneState == CutsceneState.PLAYING, 60);
            Assert.True(p.Terrain.m_IsPlayerKilledByTime);
            // Dying by time plays its cutscene and respawns the player at (640, 640).
            Assert.Equal(new Vector2(640, 640), p.P.WorldPosition);
            p.Until(() => p.State == "idle", 400);
            // After the respawn the clock reads 300 again.
            Assert.Equal(300, p.Terrain.CurrentGameTime);
        }

        [Fact]
        public void RisingSpikesOfAct4KillThenTheClearUnlocksTheNextWorld()
        {
            Play p = Play.Level("World1Act4");
            p.OpenGoal(1120, 2208);
            // Waiting out the escape up to 1500 frames ends in a death cutscene that is not the
            // time-out one, and a respawn at (640, 2176).
            p.Until(() => CutSceneHelper.CurentCutsceneState == CutsceneState.PLAYING, 1500);
            Assert.False(p.Terrain.m_IsPlayerKilledByTime);
            Assert.Equal(new Vector2(640, 2176), p.P.WorldPosition);
            p.Ready();
            // The act is then cleared normally, and the save leads to the unlock screen with
            // World1's unlock set.
            p.Put(1120, 2208);
            p.Until(() => p.State == "finishgrab", 120, () => new[] { Keys.D });
            p.Until(() => SavingScreen.m_IsScreen, 200);
            p.Press(Keys.J, 0);
            p.Until(() => UnlockScreen.m_IsScreen, 200);
            Assert.True(LevelHelper.m_AllUnlockedAchievments["World1"]);
        }

        [Fact]
        public void LastLevelEndsWithTheEndingCutsceneAndTheEndScreen()
        {
            // World4Act4 is loaded without a level select.
            Play p = Play.Level("World4Act4", 1, false);
            p.OpenGoal(1120, 2208);
            p.Until(() => p.State == "finishgrab", 120, () => new[] { Keys.D });
            p.Until(() => SavingScreen.m_IsScreen, 200);
            p.Press(Keys.J, 0);
            p.Until(() => CutSceneHelper.CurentCutsceneState == CutsceneState.PLAYING, 100);
            p.Until(() => CutSceneHelper.CurentCutsceneState == CutsceneState.STOPED, 600);
            // Two frames after the ending cutscene stops, the menu page shows the end screen with
            // no screen effect and the COMPLETE_TOBE achievement is unlocked.
            p.Hold(2);
            Assert.Equal(MenuScreen.END_SCREEN, Play.Get(Play.Get(p.Game, "m_MenuPage"), "m_CurrentScreen"));
            Assert.Equal(SCREENEFFECTS.NONE, ScreenEffects.m_CurrentScreenEffects);
            Assert.True(SteamUtils.achievementIsUnlocked((int)SteamUtils.EAchievements.COMPLETE_TOBE));
        }

        [Fact]
        public void StageClearUnlocksNanasAchievementAndUploadsTheWorldScore()
        {
            // LeaderboardHelper's private count is zeroed before the game is made.
            typeof(LeaderboardHelper).GetField("count", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
            Play p = Play.Level("World1Act1", 2, false);
            Assert.Equal(4, LeaderboardHelper.leaderboardList.Count);
            // Acts 2 to 4 of World1 are given escape times of 10000, so clearing act 1 completes
            // the world and its total score counts all four acts.
            for (int act = 2; act <= 4; act++)
            {
                LevelInformation done = LevelHelper.GetLevelInformationBasedOnWorldAndAct(1, act);
                done.m_TimeTakenToEscape = 10000;
                LevelHelper.SetLevelInformation(done);
            }
            p.OpenGoal(1120, 672);
            p.Until(() => p.State == "finishgrab", 120, () => new[] { Keys.D });
            p.Until(() => SavingScreen.m_IsScreen, 200);
            p.Press(Keys.J, 0);
            p.Until(() => p.Terrain.m_LevelData.LevelName == "World1Act2", 200);
            Assert.True(SteamUtils.achievementIsUnlocked((int)SteamUtils.EAchievements.MYSTIC_CAVE_COMPLETE));
            int total = LevelHelper.CalculateTotalScoreForWorld(1);
            Assert.True(total > 0);
            // After the download the first entry of the first leaderboard must hold the world
            // total.
            LeaderboardHelper.DownloadScoreAgain();
            p.Hold(2);
            Assert.Equal(total, LeaderboardHelper.leaderboardList[0].leaderBoardEntrys[0].m_nScore);
        }

        [Fact]
        public void TwoPlayersMoveOnTheirOwnKeysAndTheCameraKeepsBoth()
        {
            // Slot 3 starts two players, and the camera follows player two as well.
            Play p = Play.Level("World1Act1", 3);
            Camera camera = (Camera)Play.Get(p.Screen, "m_Camera");
            Assert.Same(p.P2, camera.PlayerTwo);
            Assert.Equal(0, camera.Offset.Y);
            // Both descend on balloons, and CurrentOffset holds each frame's camera move.
            float y = 0;
            p.Until(() => p.State == "idle" && Play.State2(p.P2) == "idle", 1500, () =>
            {
                // On each frame the camera moves, CurrentOffset.Y must equal the change of
                // Offset.Y: from 12 to 20 it must read 8.
                if (camera.Offset.Y != y)
                    Assert.Equal(camera.Offset.Y - y, camera.CurrentOffset.Y, 3);
                y = camera.Offset.Y;
                return new Keys[0];
            });
            // Once both have landed the camera rests 48 pixels lower.
            Assert.Equal(48, camera.Offset.Y, 0);
            float x1 = p.P.WorldPosition.X, x2 = p.P2.WorldPosition.X;
            // D moves player one right and the Left arrow moves player two left, each by more than
            // 40 pixels in 20 frames.
            p.Hold(20, Keys.D, Keys.Left);
            Assert.True(p.P.WorldPosition.X > x1 + 40 && p.P2.WorldPosition.X < x2 - 40);
        }

        [Fact]
        public void RunningRollsOnlyWithTheStickPointingDown()
        {
            Play p = Play.Level("World1Act1");
            p.Put(400, 672);
            // Running with S held on the keyboard does not roll.
            p.Hold(30, Keys.D, Keys.J, Keys.S);
            Assert.Equal("run", p.State);
            ButtonHandler pad = ((IInputHandler)p.Game.Services.GetService(typeof(IInputHandler))).ButtonHandler;
            // In GamePadState a thumbstick Y of -1 points down, so the handler is given a left
            // stick held straight down.
            pad.Update(0, new GamePadState(new GamePadThumbSticks(new Vector2(0, -1), Vector2.Zero), new GamePadTriggers(), new GamePadButtons(), new GamePadDPad()));
            p.Hold(1, Keys.D, Keys.J, Keys.S);
            Assert.Equal("rollstart", p.State);
            // After rollstart the roll must begin within 20 frames while the keys stay held.
            p.Until(() => p.State == "roll", 20, () => new[] { Keys.D, Keys.J, Keys.S });
        }
    }

    /// <summary>Each obstacle kind of the Traps section (World1Act2) when the player meets it.</summary>
    public class TrapTests
    {
        private static Vector2 Speed(Play p)
        {
            // playerPosition is read as the player's speed, with negative Y upwards.
            return (Vector2)Play.Get(p.P, "playerPosition");
        }

        [Theory]
        [InlineData("SpringTrap", 48, -0.55f)]
        [InlineData("Bubble", 832, -0.44f)]
        public void SpringAndBubbleLaunchThePlayer(string name, float x, float speed)
        {
            Play p = Play.Level("World1Act2");
            p.Put(x, 150);
            // The player falls from y 150 onto the trap and must be launched faster upwards than
            // the given speed within 90 frames.
            p.Until(() => Speed(p).Y < speed, 90);
            Assert.True((bool)Play.Get(p.Ob(name), "m_Triggered"));
        }

        [Fact]
        public void SlowTrapStopsThePlayerThenGoes()
        {
            Play p = Play.Level("World1Act2");
            Obstacles trap = p.Ob("SlowTrap");
            p.Put(150, 448);
            p.Until(() => (bool)Play.Get(trap, "m_Triggered"), 60, () => new[] { Keys.D });
            // The triggered trap stops the player dead on X, then turns inactive within 200
            // frames.
            Assert.Equal(0, Speed(p).X);
            p.Until(() => !trap.IsActive, 200);
        }

        [Theory]
        [InlineData("PressureSwitch", "Gate", false)]
        [InlineData("PlugSwitch", "Gate2", true)]
        public void SwitchAndPlugOpenTheirGates(string name, string gate, bool pressDown)
        {
            Play p = Play.Level("World1Act2");
            p.Put(p.Ob(name).WorldPosition.X, 448);
            // The plug switch needs S pressed; the pressure switch opens its gate just by being
            // stood on.
            if (pressDown)
                p.Press(Keys.S, 0);
            p.Until(() => (GATESTATES)Play.Get(p.Ob(gate), "m_CurrentGateState") == GATESTATES.OPENED, 120);
            // An opened gate rests at y 288.
            Assert.Equal(288, p.Ob(gate).WorldPosition.Y);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(3)]
        public void DoorSendsThePlayerToTheOtherDoor(int slot)
        {
            Play p = Play.Level("World1Act2", slot);
            SpawnPoint partnerSpawn = slot == 3 ? p.P2.CurrentSpawnPoint : null;
            p.Put(800, 448);
            // S at the door at x 800 enters it; the player comes out at x 1216 and returns to
            // idle.
            p.Press(Keys.S, 0);
            Assert.Equal("door", p.State);
            p.Until(() => p.P.WorldPosition.X == 1216, 120);
            p.Until(() => p.State == "idle", 60);
            // The partner comes along and keeps its own spawn point.
            if (slot == 3)
                Assert.Same(partnerSpawn, p.P2.CurrentSpawnPoint);
        }

        [Fact]
        public void CrumblingBlockDropsAndBreaksInTheEscape()
        {
            Play p = Play.Level("World1Act2");
            Obstacles block = p.Ob("CrumblingObstacle");
            p.Put(500, 448);
            // The block only crumbles in the ascending mode, which the test sets by hand.
            p.Terrain.GamePlayMode = GamePlayMode.ASCENDING;
            p.Until(() => (bool)Play.Get(block, "m_IsDead"), 300);
            // The block must have dropped below y 336 before it broke.
            Assert.True(block.WorldPosition.Y > 336);
        }

        [Fact]
        public void FallingBlockDropsOnThePlayerBelow()
        {
            Play p = Play.Level("World1Act2");
            p.Put(80, 448);
            // Standing at x 80 brings the block down onto the player, taking 1 health; the block
            // breaks within 60 frames.
            p.Until(() => p.P.Health == 2, 150);
            p.Until(() => (bool)Play.Get(p.Ob("FallingObstacle"), "m_IsDead"), 60);
        }

        [Fact]
        public void MovingDisappearingAndCrushingBlocksRunOnTheirOwn()
        {
            Play p = Play.Level("World1Act2");
            Obstacles moving = p.Ob("MovingObstacle"), gone = p.Ob("DissapearingObstacle"), crusher = p.Ob("CrushingBlock");
            float movingX = moving.WorldPosition.X;
            p.Put(192, 448);
            // The crusher hurts the player at x 192 and must be below y 288 by then.
            p.Until(() => p.P.Health == 2, 200);
            Assert.True(crusher.WorldPosition.Y > 288);
            // The disappearing block moves to y -300 and later returns to y 336, and the moving
            // block must have left its starting x.
            p.Until(() => gone.WorldPosition.Y == -300, 200);
            Assert.NotEqual(movingX, moving.WorldPosition.X);
            p.Until(() => gone.WorldPosition.Y == 336, 300);
        }

        [Fact]
        public void SpikesOfEachKind()
        {
            Play p = Play.Level("World1Act2");
            p.Put(304, 440);
            // The first spike kills at once; the next two take 1 health each, the third after a
            // drop from y 20, and the last kills within 30 frames.
            Assert.True(p.P.Health <= 0);
            p.Until(() => p.State == "idle", 200);
            p.Put(336, 448);
            p.Until(() => p.P.Health == 2, 300);
            p.Put(80, 20);
            p.Until(() => p.P.Health == 2, 400);
            p.Put(272, 400);
            p.Until(() => p.State == "death", 30);
        }

        [Fact]
        public void ShootingTrapHitsAJumpingPlayer()
        {
            Play p = Play.Level("World1Act2");
            p.Put(1100, 448);
            p.Until(() => ((System.Collections.ICollection)Play.Get(p.Ob("ShootingTraps"), "m_ProjectileList")).Count > 0, 200);
            // K is pressed whenever the player is idle, so it keeps jumping into the projectiles
            // until it is hit.
            p.Until(() => p.P.Health < 3, 300, () => p.State == "idle" ? new[] { Keys.K } : new Keys[0]);
        }

        [Fact]
        public void BearTrapBites()
        {
            Play p = Play.Level("World1Act2");
            p.Put(112, 440);
            // Standing on the bear trap at x 112 takes 1 health within 60 frames.
            p.Until(() => p.P.Health == 2, 60);
        }

        [Fact]
        public void TreasureChestOpensAfterFivePressesAndGivesDiamonds()
        {
            Play p = Play.Level("World1Act2");
            p.Put(1024, 448);
            for (int i = 0; i < 5; i++)
            {
                p.Press(Keys.S, 0);
                // Each press waits for the chest's delay to end, so every one of the five presses
                // counts.
                p.Until(() => !(bool)Play.Get(p.Ob("TreasureChest"), "m_IsDelaying"), 60);
            }
            p.Hold(2);
            Assert.True((bool)Play.Get(p.Ob("TreasureChest"), "m_IsOpen"));
            // The opened chest gives 10 diamonds.
            Assert.Equal(10, p.P.Inventory.GetItemCount("Diamond"));
        }

        [Fact]
        public void TutorialBoardShowsItsPageUntilBack()
        {
            Play p = Play.Level("World1Act2");
            p.Put(1120, 448);
            p.Press(Keys.S);
            Assert.True(PauseScreen.m_IsTutorialScreen);
            // Each of the four pictures of the move shows for three seconds.
            object tMoves = Play.Get(PauseScreen.m_ControlScreen, "m_MoveListScreen");
            // Sixty frames in the first picture shows; 210 frames in it is the second.
            p.Hold(60);
            Assert.Equal(0, (int)Play.Get(tMoves, "m_Index"));
            p.Hold(150);
            Assert.Equal(1, (int)Play.Get(tMoves, "m_Index"));
            p.Press(Keys.K);
            Assert.False(PauseScreen.m_IsPauseScreen);
        }

        [Fact]
        public void RingAndThinLedgeAreHeldWithUp()
        {
            Play p = Play.Level("World1Act2");
            // Zero settle frames let W catch the ring before the player falls away; S lets go into
            // a jump.
            p.Put(432, 110, null, 0);
            p.Until(() => p.State == "ring", 30, () => new[] { Keys.W });
            p.Press(Keys.S);
            Assert.Equal("jump", p.State);
            p.Put(1136, 240, null, 0);
            // The thin ledge at (1136, 240) is held the same way with W.
            p.Until(() => p.State == "tightledge", 30, () => new[] { Keys.W });
        }
    }

    /// <summary>One enemy of each class in the Foes section (World1Act3; the walking class is
    /// met in World1Act1): met from the side it hurts; from above the stompable ones are knocked
    /// out, the others bounce the player off or hurt.</summary>
    public class EnemyTests
    {
        /// <summary>
        /// fromAbove names the result of landing on top: "out" knocks the enemy out, "hurt" takes
        /// health, "bounce" throws the player up at 0.44 or faster with no loss of health.
        /// </summary>
        [Theory]
        [InlineData("JumpingPea", "out")]
        [InlineData("Boar", "out")]
        [InlineData("RockBall", "out")]
        [InlineData("Skull", "out")]
        [InlineData("FlyingPea", "bounce")]
        [InlineData("Cyclops", "hurt")]
        [InlineData("LavaBall", "hurt")]
        public void EnemyMetFromTheSideAndFromAbove(string name, string fromAbove)
        {
            Play p = Play.Level("World1Act3");
            Obstacles enemy = p.Ob(name);
            // The RockBall is skipped in the side test.
            if (name != "RockBall")
            {
                // The player starts 36 pixels left of the enemy and 8 below its position, then
                // walks right into it.
                p.Put(enemy.WorldPosition.X - 36, enemy.WorldPosition.Y + 8, null, 0);
                p.Until(() => p.P.Health == 2, 20, () => new[] { Keys.D });
                // The player is moved away and waits 100 frames before the test from above.
                p.Put(224, 1184);
                p.Hold(100);
            }
            int hp = p.P.Health;
            bool met = false;
            // Up to 20 drops of 10 frames each, re-reading the enemy position before every drop
            // since the enemy moves.
            for (int i = 0; i < 20 && !met; i++)
            {
                p.Put(enemy.WorldPosition.X, enemy.WorldPosition.Y - 45, null, 0);
                for (int f = 0; f < 10 && !met; f++)
                {
                    p.Hold(1);
                    met = fromAbove == "out" ? (bool)Play.Get(enemy, "m_IsEnemyUnconcious")
                        : fromAbove == "hurt" ? p.P.Health < hp : ((Vector2)Play.Get(p.P, "playerPosition")).Y <= -0.44f;
                }
            }
            Assert.True(met);
            if (fromAbove == "bounce")
                Assert.Equal(hp, p.P.Health);
        }

        [Fact]
        public void SkullLandsWhenThePlayerLeavesDuringItsJump()
        {
            Play p = Play.Level("World1Act3");
            Obstacles skull = p.Ob("Skull");
            float y = skull.WorldPosition.Y;
            p.Put(skull.WorldPosition.X - 150, y + 8, null, 0);
            // The skull jumps once the player is near, 150 pixels to its left; if the player
            // leaves, the skull must land back at its starting y and go idle.
            p.Until(() => Play.Get(skull, "m_CurrentJumpState").ToString() == "JUMPED", 600);
            p.Put(224, 1184, null, 0);
            p.Until(() => Play.Get(skull, "m_CurrentJumpState").ToString() == "IDLE" && skull.WorldPosition.Y == y, 200);
        }
    }

    /// <summary>Rules the jobs rest on where sections are stacked: the levels after World1Act1
    /// put other sections above World1Act1's.</summary>
    public class StackedSectionTests
    {
        [Fact]
        public void EverySectionsFloorHoldsThePlayer()
        {
            Play p = Play.Level("World1Act2");
            // Dropped from y 380 at x 736, the player must stand on the floor within a pixel of y
            // 448.
            p.Put(736, 380);
            p.Hold(60);
            Assert.Equal("idle", p.State);
            Assert.InRange(p.P.WorldPosition.Y, 447, 449);
        }

        [Fact]
        public void CheckPointAndDoorBelowOtherSectionsSendThePlayerToThemselves()
        {
            Play p = Play.Level("World1Act2");
            p.Put(640, 1184);
            // The check point at x 640 is below other sections and becomes the spawn point at
            // (608, 1152).
            Assert.Equal(new Vector2(608, 1152), p.P.CurrentSpawnPoint.WorldPosition);
            p = Play.Level("World1Act4");
            p.Put(800, 960);
            p.Press(Keys.S, 0);
            p.Until(() => p.State == "doorspawn", 120);
            // The door at (800, 960) of World1Act4 sends the player to (1216, 960) on the same
            // floor.
            Assert.Equal(new Vector2(1216, 960), p.P.WorldPosition);
        }
    }

    /// <summary>Compares vectors within a distance.</summary>
    class Near : System.Collections.Generic.IEqualityComparer<Vector2>
    {
        private readonly float m_Distance;
        public Near(float distance) { m_Distance = distance; }
        /// <summary>
        /// The distance is inclusive: a distance of exactly m_Distance still counts as equal.
        /// </summary>
        public bool Equals(Vector2 a, Vector2 b) { return Vector2.Distance(a, b) <= m_Distance; }
        /// <summary>
        /// A distance comparison can't give matching hashes for nearby vectors, so every vector
        /// gets the same hash and only Equals decides.
        /// </summary>
        public int GetHashCode(Vector2 v) { return 0; }
    }
}
