/*
 * A treasure chest that players open by pressing Down while touching it; opening it runs a mini
 * game, and the result then drives the level into its ascending phase. OnCollision runs while a
 * player overlaps the chest: it shows the button prompt and, on Down, locks the players, starts
 * the chest animation and tells MiniGameManager which player opened it. Update runs every frame
 * and moves through a chain of flags. When the animation finishes it shows the mini game and
 * pauses the players. When a result arrives it plays poses and sounds, waits through a timed delay
 * with camera shake, and starts the camera's ascending animation. When the camera reports START it
 * grants time and sets the lava rate by result. The static drawBothPlayerNeedToBeCloseToTreasure
 * is shared by every chest, so the last chest updated sets it.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using GameLibraries;

namespace PlatformerEngine
{
    /// <summary>
    /// Relies on state inherited from Collectibles (m_OBM, m_Geom, m_Body, m_Camera, m_Sequence,
    /// m_GameMode and others) for its animation, physics body and camera.
    /// </summary>
    class GoalItem : Collectibles
    {
        /// <summary>
        /// Shown once the chest animation finishes; its CurrentMiniGameResult selects the poses,
        /// the time bonus and the lava rate.
        /// </summary>
        protected MiniGameManager m_MiniGameManager;
        /// <summary>
        /// Input service read from the game's services; used for the skip keys and for the Down
        /// presses that open the chest.
        /// </summary>
        protected IInputHandler m_IHandler;
        /// <summary>
        /// Latched true once the chest animation completes and the mini game is shown; nothing here
        /// resets it, so a chest launches its mini game at most once.
        /// </summary>
        protected bool m_IsDoingMiniGame;
        protected Vector2[] m_CollectedSequence;
        protected int[] m_CollectedTiming;
        protected bool m_IsAnimating;
        /// <summary>
        /// Set when the START state of the ascending animation has been handled, so the time bonus
        /// and lava trigger are not applied again; it also gates the one-time reset back to idle.
        /// </summary>
        protected bool m_Empty;
        protected TerrainSection m_TerrainSection;
        /// <summary>
        /// Guards the final unpause and idle step in Update so that step runs only once.
        /// </summary>
        protected bool m_EverythingDone;
        /// <summary>
        /// Milliseconds accumulated while m_IsDelaying is true; the 3000 and 5000 thresholds in
        /// Update are compared against it.
        /// </summary>
        protected double m_CurrentDelayTime;
        /// <summary>
        /// Makes the 3000 ms shake and cinematic block run once; it is never cleared afterwards.
        /// </summary>
        protected bool m_BeginShaking;
        /// <summary>
        /// True from the frame the mini game result is first handled until 5000 ms have passed;
        /// while it is set, Update returns early.
        /// </summary>
        protected bool m_IsDelaying;
        /// <summary>
        /// True in two-player mode when exactly one of the two players overlaps the chest; it is
        /// false when both overlap, when neither does, and in single-player mode.
        /// </summary>
        static public bool drawBothPlayerNeedToBeCloseToTreasure;
        /// <summary>
        /// Button prompt: OnCollision shows it on each contact while the chest is closed, and
        /// Update or a Down press hides it.
        /// </summary>
        protected PressBPopUp m_NewPressBPopUp;

        #region Public Properties
        /// <summary>
        /// Reports whether the chest has already launched its mini game; once true it stays true.
        /// </summary>
        public bool IsDoingMiniGame
        {
            get
            {
                return m_IsDoingMiniGame;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Builds a chest from a single texture position. The second constructor has the same body
        /// and differs only in passing a grid of texture positions to the base.
        /// </summary>
        public GoalItem(Game inGame,
                         ref Camera inCamera,
                         Vector2 inWPosition,
                         Rectangle inWRectangle,
                         ref PhysicsSimulator inPhysicsSimulator,
                         Point inGridLengths,
                         Vector2 inGridSize,
                         Vector2 inTexturePosition,
                         InventoryItem inInventoryItem,
                         ref Player inPlayer,
                         Texture2D inSpriteTextureP1,
                         Texture2D inSpriteTextureP2,
                         ref MiniGameManager inMiniGameManager,
                         ref TerrainSection inTerrainSection,
                         Vector2[] inSequence,
                         int[] inTiming,
                         Vector2[] inCSequence,
                         int[] inCTiming)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, 
                    inInventoryItem, ref inPlayer, inSpriteTextureP1, inSpriteTextureP2)
        {
            //set member variables
            this.m_InventoryItem = inInventoryItem;
            this.m_Player = inPlayer;
            this.m_MiniGameManager = inMiniGameManager;
            this.m_TerrainSection = inTerrainSection;
            this.m_Sequence = inSequence;
            this.m_SequenceTiming = inTiming;
            this.m_CollectedSequence = inCSequence;
            this.m_CollectedTiming = inCTiming;
            // An IInputHandler service must be registered with the game before a chest is built,
            // because Update and OnCollision use m_IHandler without a null check.
            this.m_IHandler = (IInputHandler)inGame.Services.GetService(typeof(IInputHandler));
            this.m_NewPressBPopUp = new PressBPopUp(inGame, ref this.m_Camera, false);
        }

        /// <summary>
        /// Same setup as the first constructor, except that a two-dimensional array of texture
        /// positions goes to the base class.
        /// </summary>
        public GoalItem(Game inGame,
                         ref Camera inCamera,
                         Vector2 inWPosition,
                         Rectangle inWRectangle,
                         ref PhysicsSimulator inPhysicsSimulator,
                         Point inGridLengths,
                         Vector2 inGridSize,
                         Vector2[,] inTexturePosition,
                         InventoryItem inInventoryItem,
                         ref Player inPlayer,
                         Texture2D inSpriteTextureP1,
                         Texture2D inSpriteTextureP2,
                         ref MiniGameManager inMiniGameManager,
                         ref TerrainSection inTerrainSection,
                         Vector2[] inSequence,
                         int[] inTiming,
                         Vector2[] inCSequence,
                         int[] inCTiming)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition,
                    inInventoryItem, ref inPlayer, inSpriteTextureP1, inSpriteTextureP2)
        {
            //set member variables
            this.m_InventoryItem = inInventoryItem;
            this.m_Player = inPlayer;
            this.m_MiniGameManager = inMiniGameManager;
            this.m_TerrainSection = inTerrainSection;
            this.m_Sequence = inSequence;
            this.m_SequenceTiming = inTiming;
            this.m_CollectedSequence = inCSequence;
            this.m_CollectedTiming = inCTiming;
            this.m_IHandler = (IInputHandler)inGame.Services.GetService(typeof(IInputHandler));
            this.m_NewPressBPopUp = new PressBPopUp(inGame, ref this.m_Camera, false);
        }
        #endregion

        #region Overriden Methods
        /// <summary>
        /// Draw appropriate texture for the obstacle
        /// </summary>
        /// <param name="inSpriteBatch"></param>
        public override void Draw(GameTime gameTime, SpriteBatch inSpriteBatch)
        {
            // The base draws the chest itself first, so the prompt drawn next sits on top of it.
            base.Draw(gameTime, inSpriteBatch);

            m_NewPressBPopUp.Draw(inSpriteBatch, gameTime);
        }

        /// <summary>
        /// Advances the chest's state machine by one frame. It returns true while the ascending
        /// START is awaited and on the frame the mini game result is first handled, and false
        /// otherwise, including every delay frame and a skipped animation.
        /// </summary>
        public override bool Update(GameTime gameTime)
        {
            //if in title safe area, obstacle is visible
            m_IsVisible = (this.m_Camera.IsObjectRenderable(this.m_WorldRectangle));

            //set rendering position
            m_RenderPosition = m_WorldPosition - m_Camera.Offset;

            //update onscreen behaviour
            m_OBM.Update(gameTime);
            // The physics body is placed at the camera-relative render position, not the world
            // position, so it is moved every frame as the camera scrolls.
            m_Body.Position = m_RenderPosition;

            //check distance for two player
            if (m_Camera.IsTwoPlayer)
            {
                // An exclusive-or of the two overlaps. For example, player one touching while
                // player two is away gives true, and both touching or neither touching gives
                // false.
                if ((AABB.Intersect(ref this.m_Geom.AABB, ref this.m_Camera.Player.Geom.AABB) &&
                    !AABB.Intersect(ref this.m_Geom.AABB, ref this.m_Camera.PlayerTwo.Geom.AABB)) ||
                    (!AABB.Intersect(ref this.m_Geom.AABB, ref this.m_Camera.Player.Geom.AABB) &&
                    AABB.Intersect(ref this.m_Geom.AABB, ref this.m_Camera.PlayerTwo.Geom.AABB)))
                {
                    drawBothPlayerNeedToBeCloseToTreasure = true;
                }
                else
                {
                    drawBothPlayerNeedToBeCloseToTreasure = false;
                }

                // The prompt is hidden here only when no player overlaps; showing it again is left
                // to OnCollision.
                if ((!AABB.Intersect(ref this.m_Geom.AABB, ref this.m_Camera.PlayerTwo.Geom.AABB)) &&
                    (!AABB.Intersect(ref this.m_Geom.AABB, ref this.m_Camera.Player.Geom.AABB)))
                {
                    m_NewPressBPopUp.SetShow(false);
                }

            }
            else
            {
                drawBothPlayerNeedToBeCloseToTreasure = false;

                if ((!AABB.Intersect(ref this.m_Geom.AABB, ref this.m_Camera.Player.Geom.AABB)))
                {
                    m_NewPressBPopUp.SetShow(false);
                }
            }

            // While the camera is playing the ascending animation, any skip key on the keyboard or
            // a Jump, UseItem or Run press on either pad ends it at once.
            if (m_Camera.CurrentAscendingState == ASCENDINGSTATE.UP)
            {
                //if a skip key is pressed, cancel the ascending animation
                if (
                    (m_IHandler.KeyboardState.WasKeyPressed(Keys.Escape)) ||
                    (m_IHandler.KeyboardState.WasKeyPressed(Keys.J)) ||
                    (PlayerControl.WasGamePadKeyPress("Jump", true)) ||
                    (PlayerControl.WasGamePadKeyPress("Jump", false)) ||
                    (PlayerControl.WasGamePadKeyPress("UseItem", true)) ||
                    (PlayerControl.WasGamePadKeyPress("UseItem", false)) ||
                    (PlayerControl.WasGamePadKeyPress("Run", true)) ||
                    (PlayerControl.WasGamePadKeyPress("Run", false))
                    )
                {
                    PauseScreen.SoundManager.Play("FX - Open chest");

                    m_Camera.CancelAscendingAnimation();
                    // Crumbling obstacles are cleared together with the cancelled animation, and
                    // the method returns before any later state is touched.
                    m_TerrainSection.ClearAllCrumblingObstacle();
                    drawBothPlayerNeedToBeCloseToTreasure = false;
                    return false;
                }
            }

            //if delaying the ascending animation, do not do anything
            if (m_IsDelaying)
            {
                // Frame time is added on each call; at about 16.7 ms per frame the 3000 ms mark is
                // reached after roughly 180 frames and 5000 ms after roughly 300.
                m_CurrentDelayTime += gameTime.ElapsedGameTime.TotalMilliseconds;

                //shake the player
                if (m_CurrentDelayTime >= 3000 && !m_BeginShaking)
                {
                    //if in two player, make the second player react as well
                    if (m_Camera.IsTwoPlayer)
                    {
                        m_Camera.PlayerTwo.PlayerExclaimationMark();
                    }

                    m_Player.PlayerExclaimationMark();

                    // At the 3000 ms mark the finish rope and off-screen obstacle handling are
                    // triggered, and the mode switches to ASCENDING. That switch is what later
                    // routes Update into the ascending branch instead of the result branch.
                    m_TerrainSection.TriggerFinishRope();

                    //disable offscreen obstacles
                    m_TerrainSection.TriggerFFGM();

                    // The GUI stays hidden until the START state of the ascending animation is
                    // handled further down.
                    m_TerrainSection.HideGUI = true;
                    m_TerrainSection.GamePlayMode = GamePlayMode.ASCENDING;

                    //turn on cinematic screen effect
                    ScreenEffects.ShowEffects(SCREENEFFECTS.CINEMATIC);
                    m_Camera.ShakeCamera();

                    m_BeginShaking = true;
                }

                //show the ascending level animation
                if (m_CurrentDelayTime >= 5000)
                {
                    // The counter is reset and the camera animation begins; clearing m_IsDelaying
                    // afterwards lets later frames fall through to the ascending branch.
                    m_CurrentDelayTime = 0;
                    m_Camera.TriggerAscendingAnimation();

                    //deactivate any checkpoints and lanterns
                    m_TerrainSection.UnactivateAllCheckPoints();
                    m_IsDelaying = false;
                }
                
                // Every delay frame stops here, so the result branch below is not run again while
                // the timer runs.
                return false;
            }

            // Runs only after the mini game started and before the ascending START has been
            // handled; once m_Empty is set, control goes to the else-if cleanup instead.
            if (m_IsDoingMiniGame && !m_Empty)
            {
                //if in the ascending mode, start the ascend animation if the
                //camera itself haven't started it yet
                if (m_TerrainSection.GamePlayMode == GamePlayMode.ASCENDING)
                {
                    // The START state is handled once, because m_Empty is set at the end of this
                    // block.
                    if (m_Camera.CurrentAscendingState == ASCENDINGSTATE.START)
                    {
                        //give randomizer in game time depending on the result of the mini game
                        if (m_MiniGameManager.CurrentMiniGameResult == MINIGAMERESULT.VERYGOOD)
                        {
                            // Better results give more time and a smaller lava argument: VERYGOOD
                            // adds 15000 and passes 0.02, GOOD adds 10000 and passes 0.03, BAD
                            // adds 0 and passes 0.04. NO_RESULTS matches no case and gets neither.
                            m_TerrainSection.CurrentGameTime += 15000;
                            m_TerrainSection.TriggerLava(0.02f);
                        }
                        else if (m_MiniGameManager.CurrentMiniGameResult == MINIGAMERESULT.GOOD)
                        {
                            m_TerrainSection.CurrentGameTime += 10000;
                            m_TerrainSection.TriggerLava(0.03f);
                        }
                        else if (m_MiniGameManager.CurrentMiniGameResult == MINIGAMERESULT.BAD)
                        {
                            m_TerrainSection.CurrentGameTime += 0;
                            m_TerrainSection.TriggerLava(0.04f);
                        }

                        //whenever start ascending start showing the GUI again
                        m_TerrainSection.HideGUI = false;

                        //when start ascending, get rid of the cinematic effect
                        ScreenEffects.CancelCurrentEffect();

                        //get rid of forced camera shake
                        m_Camera.StopCameraShake();

                        //restore the background music
                        PauseScreen.SoundManager.SetVolume("BGM", 1f);

                        //start the climax image
                        m_TerrainSection.ActivateFinishRope();

                        //start the ascending sounds
                        m_TerrainSection.PlayAscendingSounds();

                        //call for lava to activate
                        m_TerrainSection.TriggerLavaStarting();

                        // The GUI animation flag is raised here; the cleanup branch below waits
                        // for it to be false again.
                        m_Camera.ShouldAnimateGUI = true;

                        //set this boolean so it won't call the player again in the next frame
                        m_Empty = true;
                    }

                    // Returns every frame in ascending mode so the result handling below is not
                    // reached again.
                    return true;
                }

                //if mini game result exits
                if (m_MiniGameManager.CurrentMiniGameResult != MINIGAMERESULT.NO_RESULTS)
                {
                    // Plays the chest's own sequence, and the open sound goes with it.
                    AllowAnimation(m_Sequence, m_SequenceTiming, false);
                    PauseScreen.SoundManager.Play("FX - Open chest");

                    //if in two player, play the animation for the player that just satisfy the mini
                    //game requirements, and let the player handle their own responses
                    if (m_Camera.IsTwoPlayer)
                    {
                        //unpause the player
                        m_Camera.Player.SetGamePause(false);
                        // Both players are unpaused, and the pose chosen below follows the shared
                        // mini game result.
                        m_Camera.PlayerTwo.SetGamePause(false);

                        //hide pressbpopup
                        m_NewPressBPopUp.SetShow(false);

                        if (m_MiniGameManager.CurrentMiniGameResult == MINIGAMERESULT.VERYGOOD)
                        {
                            m_Camera.Player.VictoryPose();
                            m_Camera.PlayerTwo.VictoryPose();
                        }
                        else if (m_MiniGameManager.CurrentMiniGameResult == MINIGAMERESULT.GOOD)
                        {
                            m_Camera.Player.NicePose();
                            m_Camera.PlayerTwo.NicePose();
                        }
                        else if (m_MiniGameManager.CurrentMiniGameResult == MINIGAMERESULT.BAD)
                        {
                            m_Camera.Player.DohPose();
                            m_Camera.PlayerTwo.DohPose();
                        }
                    }
                    else
                    {
                        //unpause the player
                        m_Camera.Player.SetGamePause(false);

                        //change the player state
                        if (m_MiniGameManager.CurrentMiniGameResult == MINIGAMERESULT.VERYGOOD)
                        {
                            m_Camera.Player.VictoryPose();
                        }
                        else if (m_MiniGameManager.CurrentMiniGameResult == MINIGAMERESULT.GOOD)
                        {
                            m_Camera.Player.VictoryPose();
                        }
                        else if (m_MiniGameManager.CurrentMiniGameResult == MINIGAMERESULT.BAD)
                        {
                            m_Camera.Player.VictoryPose();
                        }
                    }

                    //decrease the background music's volume
                    PauseScreen.SoundManager.SetVolume("BGM", 0.5f);

                    //play the rumbling sound (indicates that the level will start to ascend)
                    PauseScreen.SoundManager.Play("phase2 rumble");

                    // Starts the delay. From the next frame Update returns inside the delay block.
                    // By the time the delay ends, GamePlayMode is ASCENDING, so the ascending
                    // branch above returns before this block can run again.
                    m_IsDelaying = true;

                    return true;
                }
            }
            else if (!m_Camera.ShouldAnimateGUI && m_Empty && !m_EverythingDone)
            {
                // Runs once, after the camera's ShouldAnimateGUI flag is false again: it unpauses
                // the players and returns them to idle, then latches m_EverythingDone.
                if (m_Camera.IsTwoPlayer)
                {
                    m_Camera.Player.SetGamePause(false);
                    m_Camera.PlayerTwo.SetGamePause(false);
                    m_Camera.Player.ChangeToIdle();
                    m_Camera.PlayerTwo.ChangeToIdle();
                }
                else
                {
                    m_Player.ChangeToIdle();
                }

                // Player one is unpaused once more here, whichever mode is active.
                m_Player.SetGamePause(false);
                m_EverythingDone = true;
            }

            //if the treasure has just been touched by player
            if (!m_IsDoingMiniGame &&
                (m_OBM.IsMultiFrameAnimationForByFourGridSize && this.IsAnimationFinished))
            {
                //tell game to do this treasure mini game, and
                //pause the player
                m_IsDoingMiniGame = true;
                m_MiniGameManager.Show(true);
                m_Player.SetGamePause(true);
                // The players' spawn points move to the terrain's last spawn point while they are
                // paused for the mini game.
                m_Player.CurrentSpawnPoint = m_TerrainSection.LastSpawnSpoint;

                //pause the player two if the mode is two player
                if (m_Camera.IsTwoPlayer)
                {
                    m_Camera.PlayerTwo.SetGamePause(true);
                    // Player two gets the two-player spawn point derived from that same spawn
                    // point.
                    m_Camera.PlayerTwo.CurrentSpawnPoint = m_TerrainSection.LastSpawnSpoint.GetTwoPlayerSpawnPoint;
                }

            }

            return false;
        }

        /// <summary>
        /// Farseer calls this for each contact with the chest; in Farseer's collision callback a
        /// false return cancels the contact response for that pair. It only acts in PLAY mode
        /// before the mini game starts, and returns true on every other path.
        /// </summary>
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            //if in actual game mode, wait for player to trigger the ascending animation
            if (m_GameMode == GameMode.PLAY)
            {
                if (!m_IsDoingMiniGame)
                {
                    //if player two is the one who pressed the key first
                    if (m_Camera.IsTwoPlayer)
                    {
                        // Player two is the one touching the chest.
                        if (geom2 == m_Camera.PlayerTwo.Geom)
                        {
                            //show the press button popup
                            if(!m_OBM.IsMultiFrameAnimationForByFourGridSize)
                            {
                                m_NewPressBPopUp.CallScreen(ref m_RenderPosition);
                            }

                            // Refuses to open the chest unless player one also touches it, except
                            // when player one has no continues left, in which case player two may
                            // open it alone.
                            if (!(this.m_Geom.Collide(this.m_Camera.Player.Geom)) && m_Camera.Player.ContinuesLeft > 0)
                            {
                                return false;
                            }
                            //if player is busy do not allow collion
                            if (!(m_Camera.PlayerTwo.PlayerIsIdle()) && !(m_Camera.Player.PlayerIsIdle()) &&
                                m_Camera.Player.ContinuesLeft > 0)
                            {
                                return false;
                            }

                            // Player two's Down key binding, or the pad check with the false flag
                            // used for player two here, opens the chest.
                            if ((m_IHandler.KeyboardState.WasKeyPressed(PlayerControl.PlayerTwoControlStruct.Down)) || PlayerControl.WasGamePadKeyPress("Down", false))
                            {
                                //stop any movement player two is doing
                                m_Camera.PlayerTwo.UseLock();

                                //hide pressbpopup
                                m_NewPressBPopUp.SetShow(false);

                                if (m_Camera.Player.ContinuesLeft > 0)
                                {
                                    // Player one is locked as well, but only if still in play.
                                    m_Player.UseLock();
                                }

                                //trigger the chest animation
                                m_OBM.IsMultiFrameAnimationForByFourGridSize = true;

                                // true marks player two as the opener; the player one branch
                                // passes false.
                                m_MiniGameManager.SetCurrentPlayer(true);

                                // Only player two's opening path returns false here; the matching
                                // player one path falls through to the final return true.
                                return false;
                            }
                        }
                        else if (geom2 == m_Camera.Player.Geom)
                        {
                            //show the press button popup
                            if (!m_OBM.IsMultiFrameAnimationForByFourGridSize)
                            {
                                m_NewPressBPopUp.CallScreen(ref m_RenderPosition);
                            }

                            // Mirror of the player two check: player two must also be touching
                            // unless player two has no continues left.
                            if (!(this.m_Geom.Collide(this.m_Camera.PlayerTwo.Geom)) && m_Camera.PlayerTwo.ContinuesLeft > 0)
                            {
                                return false;
                            }
                            //if player is busy do not allow collion
                            if (!(m_Camera.Player.PlayerIsIdle()) && !(m_Camera.PlayerTwo.PlayerIsIdle()) &&
                                 m_Camera.PlayerTwo.ContinuesLeft > 0)
                            {
                                return false;
                            }

                            if ((m_IHandler.KeyboardState.WasKeyPressed(PlayerControl.PlayerOneControlStruct.Down)) || PlayerControl.WasGamePadKeyPress("Down", true))
                            {
                                //stop any movement player one is doing
                                m_Player.UseLock();

                                //hide pressbpopup
                                m_NewPressBPopUp.SetShow(false);


                                if (m_Camera.PlayerTwo.ContinuesLeft > 0)
                                {
                                    // Player two is reached through player one's GetNextPlayer,
                                    // and is locked only if still in play.
                                    m_Player.GetNextPlayer().UseLock();
                                }

                                //trigger the chest animation
                                m_OBM.IsMultiFrameAnimationForByFourGridSize = true;

                                m_MiniGameManager.SetCurrentPlayer(false);
                            }
                        }
                    }
                    else
                    {
                        //show the press button popup
                        if (!m_OBM.IsMultiFrameAnimationForByFourGridSize)
                        {
                            m_NewPressBPopUp.CallScreen(ref m_RenderPosition);
                        }

                        // In single-player mode the prompt is shown for any contact, but only
                        // player one's geometry can open the chest.
                        if (geom2 == m_Camera.Player.Geom)
                        {
                            //if player is busy do not allow collion
                            if (!(m_Camera.Player.PlayerIsIdle()))
                            {
                                return false;
                            }

                            // Player one's Down key binding, or the pad check with the true flag,
                            // opens the chest.
                            if ((m_IHandler.KeyboardState.WasKeyPressed(PlayerControl.PlayerOneControlStruct.Down)) || PlayerControl.WasGamePadKeyPress("Down", true))
                            {
                                //stop any movement player is doing
                                m_Player.UseLock();

                                //hide pressbpopup
                                m_NewPressBPopUp.SetShow(false);

                                //trigger the chest animation
                                m_OBM.IsMultiFrameAnimationForByFourGridSize = true;

                                m_MiniGameManager.SetCurrentPlayer(false);
                            }
                        }
                    }
                }
            }

            return true;
        }
        #endregion
    }
}
