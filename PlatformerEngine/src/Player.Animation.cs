/*
 * Steps the player's sprite animation each update and holds the movement helpers that start wall
 * jumps, ledge grabs, ledge climbs and rolls. PlayerAnimation adds timeElapsed to a set of timers,
 * advances the exclamation-mark overlay, then switches on currentPlayerState. Each case shows
 * animationFrame through m_AnimationManager, advances it, and either loops it, holds its last
 * frame or calls ChangeState to chain into the follow-up state. Frame steps fire when
 * timeSinceLastUpdate exceeds m_NoOfFramePerSecond, which therefore acts as the time per frame.
 * The helper methods change m_WorldPosition, playerPosition, playerInAir and the state, so the
 * next PlayerAnimation call picks up whatever state they set.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using GameLibraries;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics;
namespace PlatformerEngine
{
    public partial class Player : ScreenObject
    {
        /// <summary>
        /// Advances at most one frame per call in each animated case, because the timer test is an
        /// if, not a loop. Subtracting one interval instead of zeroing keeps the surplus: with an
        /// interval of 0.1 and a timer of 0.25, a frame steps and 0.15 carries to the next call.
        /// </summary>
        private void PlayerAnimation(GameTime inGameTime)
        {
            // timeSinceLastUpdate is the frame clock shared by every case below. Cases with a
            // still pose reset it to zero, so the next animated state starts counting from nothing
            // instead of from a backlog.
            timeSinceLastUpdate += timeElapsed;
            // The overlay timers advance only while the exclamation mark is shown, so time spent
            // with it hidden never counts toward its frames or its hold.
            if (m_ExclaimationMark)
            {
                timeSinceLastUpdate3 += timeElapsed;
                timeSinceLastUpdate4 += timeElapsed;
            }
            // timeSinceLastUpdate2 is a longer-hold and sound-cadence clock that advances only in
            // these six states, and each of those cases resets it when it reads it. In all other
            // states it keeps its value.
            if (currentPlayerState == PlayerState.death || currentPlayerState == PlayerState.playergrab || currentPlayerState == PlayerState.run || currentPlayerState == PlayerState.faintstart || currentPlayerState == PlayerState.wallrun || currentPlayerState == PlayerState.shootrope)
                timeSinceLastUpdate2 += timeElapsed;

            // Builds the sprite key from a prefix plus the enum name; the run state, for example,
            // gives "Playerrun". The cases below build the same string inline when they call
            // SetFrame.
            animationName = "Player" + currentPlayerState.ToString();
            if (m_ExclaimationMark)
            {
                // Overlay sequence: starFrame climbs by one per interval up to 3, holds at 3 until
                // timeSinceLastUpdate4 exceeds 2, then steps to 4 and on to 5. At 5, or any value
                // above it, the else branch hides the overlay.
                if (timeSinceLastUpdate3 > m_NoOfFramePerSecond)
                {
                    if (starFrame < 3 || (starFrame > 3 && starFrame < 5))
                        starFrame++;
                    else if (starFrame == 3)
                    {
                        // timeSinceLastUpdate4 is reset only here, so the hold at frame 3 also
                        // counts the time spent showing frames 0 to 2.
                        if (timeSinceLastUpdate4 > 2)
                        {
                            starFrame++;
                            timeSinceLastUpdate4 = 0;
                        }
                    }
                    else
                    {
                        m_ExclaimationMark = false;
                    }
                    // SetFrame still runs on the step that clears the flag, so starFrame is left
                    // at its final value. The overlay timer is zeroed rather than reduced by one
                    // interval, so overlay steps drop any leftover time.
                    m_AnimationManager.SetFrame("exclaimationmark", starFrame);
                    timeSinceLastUpdate3 = 0;
                }
            }
            switch (currentPlayerState)
            {
                #region Item Grab Animations
                // Plays frames 0 to 2 while m_OpenLock stays set. On the step after frame 2 is
                // shown, or as soon as m_OpenLock is false, the flag is cleared and the counter
                // returns to 0. From then on every step shows frame 0 and takes the else again.
                // The state is not changed here.
                case PlayerState.openlock:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        // The common pattern: show the current index first, then advance it. So
                        // the final index is on screen only from the step that reaches it.
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        if (animationFrame < 2 && m_OpenLock)
                            animationFrame++;
                        else
                        {
                            m_OpenLock = false;
                            animationFrame = 0;
                        }
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // Shows frames 0 to 3, then hands over to idle on the step that shows frame 3.
                case PlayerState.doorspawn:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        if (animationFrame < 3)
                            animationFrame++;
                        else
                        {
                            ChangeState(PlayerState.idle);
                        }
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // An eleven-frame sequence (0 to 10), after which the player is marked airborne
                // and put in the jump state.
                case PlayerState.respawn:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        if (animationFrame < 10)
                            animationFrame++;
                        else
                        {
                            ChangeState(PlayerState.jump);
                            playerInAir = true;
                        }
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // Body and stars advance together for frames 0 to 3. After that the body holds
                // frame 3 while starFrame cycles 0 to 3, wrapping from 3 to 0. Once
                // timeSinceLastUpdate2 exceeds 2, the faint moves on to faintend.
                case PlayerState.faintstart:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        m_AnimationManager.SetFrame("starloop", starFrame);
                        if (animationFrame < 3)
                        {
                            animationFrame++;
                            starFrame++;
                        }
                        else
                        {
                            if (starFrame < 3)
                                starFrame++;
                            else
                                starFrame = 0;
                            // timeSinceLastUpdate2 has been running since faintstart began, so the
                            // intro frames count toward the 2-unit hold.
                            if (timeSinceLastUpdate2 > 2)
                            {
                                ChangeState(PlayerState.faintend);
                                timeSinceLastUpdate2 = 0;
                                timeSinceLastUpdate = 0;
                                // This break leaves the switch and skips the subtraction below.
                                // The frame clock was just zeroed, and subtracting would push it
                                // to minus one interval, doubling the wait before the first
                                // faintend frame.
                                break;
                            }
                        }
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // Shows frames 0 to 3 of the wake-up with starFrame still counting up, this time
                // without the wrap used in faintstart. The player then goes airborne in the jump
                // state.
                case PlayerState.faintend:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        m_AnimationManager.SetFrame("starloop", starFrame);
                        if (animationFrame < 3)
                        {
                            animationFrame++;
                            starFrame++;
                        }
                        else
                        {
                            ChangeState(PlayerState.jump);
                            playerInAir = true;
                        }
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;                        
                    }
                    break;
                // Four frames (0 to 3), then back to idle.
                case PlayerState.bounce:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        if (animationFrame < 3)
                            animationFrame++;
                        else
                        {
                            ChangeState(PlayerState.idle);
                        }
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // doh, nice and victory each play once and freeze on their last frame (3, 2 and
                // 3). Nothing here changes the state, so the pose holds for as long as the state
                // does.
                case PlayerState.doh:

                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        if (animationFrame < 3)
                            animationFrame++;
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                case PlayerState.nice:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        if (animationFrame < 2)
                            animationFrame++;
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                case PlayerState.victory:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        if (animationFrame < 3)
                            animationFrame++;
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // Ten frames (0 to 9). After the last one, every further step sets
                // doorAnimationEnd while the state remains door.
                case PlayerState.door:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        if (animationFrame < 9)
                            animationFrame++;
                        else
                            doorAnimationEnd = true;
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // Five frames (0 to 4). After that, each interval calls SetGamePause(true) and
                // sets doorAnimationEnd for as long as the state stays finishgrab.
                case PlayerState.finishgrab:
                    
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        if (animationFrame < 4)
                            animationFrame++;
                        else
                        {
                            SetGamePause(true);
                            doorAnimationEnd = true;
                        }
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // Four frames (0 to 3) lead into assistledge, which has no frames of its own here.
                case PlayerState.initiateassist:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        if (animationFrame < 3)
                            animationFrame++;
                        else
                        {
                            ChangeState(PlayerState.assistledge);
                        }
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // A held pose: zeroing the clock here means the next animated state does not start
                // with time saved up from the hold.
                case PlayerState.assistledge:
                    timeSinceLastUpdate = 0f;
                    break;
                // The counter goes 0, 1, 2. The step that raises it to 2 also calls
                // m_NextPlayer.SetPlayerJump, one interval before frame 2 is shown and the state
                // becomes ledge.
                case PlayerState.pull:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        if (animationFrame < 2)
                            animationFrame++;
                        else
                        {
                            ChangeState(PlayerState.ledge);
                        }
                        if (animationFrame == 2)
                        {
                            m_NextPlayer.SetPlayerJump();
                        }
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // Five frames (0 to 4), then holds on frame 4. Each time timeSinceLastUpdate2
                // passes 0.5, m_NextPlayer.SetPlayerPull is called and the clock restarts. Because
                // that clock also ran during the intro frames, the first call can come on the
                // first step after frame 4.
                case PlayerState.playergrab:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        if (animationFrame < 4)
                        {
                            animationFrame++;
                        }
                        else
                        {
                            if (timeSinceLastUpdate2 > 0.5f)
                            {
                                m_NextPlayer.SetPlayerPull();
                                timeSinceLastUpdate2 = 0;
                            }
                        }
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // Jump frames are not stepped here, so the clock is kept at zero.
                case PlayerState.jump:
                    timeSinceLastUpdate = 0f;
                    break;
                #endregion
                // Climb frames advance only while the climb button is held; otherwise the frame
                // freezes but the clock is still drawn down. When playerPosition.Y is zero or
                // below, frames 0 to 5 loop. Any other Y uses frames 6 and 7.
                case PlayerState.climb:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                      if (playerClimbButtonDown)
                      {
                        if (playerPosition.Y <= 0)
                        {
                          if (animationFrame > 5)
                          {
                            animationFrame = 0;
                          }
                          m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                          animationFrame++;
                          // The sounds key off the counter after it is advanced, so "climb up1"
                          // fires right after frame 0 is shown and "climb up2" right after frame
                          // 3.
                          if (animationFrame == 1)
                          {
                            PauseScreen.SoundManager.Play("climb up1");
                          }
                          else if (animationFrame == 4)
                          {
                            PauseScreen.SoundManager.Play("climb up2");
                          }
                        }
                        else
                        {
                          // Trace: with the counter at 3 it is raised to 6, frame 6 is shown and
                          // the counter becomes 7. On the next step 7 is shown, clamped to 6, then
                          // advanced back to 7. Frame 6 therefore appears once and frame 7 repeats
                          // after that. Switching back to the other branch finds 7, which is above
                          // 5, so that loop restarts at 0.
                          if (animationFrame < 6)
                          {
                            animationFrame = 6;
                          }
                          m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                          if (animationFrame > 6)
                          {
                            animationFrame = 6;
                          }
                          animationFrame++;
                        }
                      }
                      timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // Loops frames 0 to 6 (seven frames) only while the ledge button is held and
                // playerPosition.X is not zero. Otherwise the current frame holds.
                case PlayerState.tightledge:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        if (playerOnTightLedgeButtonDown && playerPosition.X != 0)
                        {
                            if (animationFrame > 6)
                            {
                                animationFrame = 0;
                            }
                            m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                            animationFrame++;
                        }
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // Same rule as tightledge, with eight frames (0 to 7).
                case PlayerState.ring:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        if (playerOnRingButtonDown && playerPosition.X != 0)
                        {
                            if (animationFrame > 7)
                            {
                                animationFrame = 0;
                            }
                            m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                            animationFrame++;
                        }
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // The wrap check runs before SetFrame, so the counter may reach 12 (or 6) but is
                // reset to 0 before it is shown. IsToby loops twelve frames (0 to 11); otherwise
                // six frames (0 to 5) loop.
                case PlayerState.walk:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        
                        if (IsToby == true)
                        {
                            if (animationFrame > 11)
                            {
                                animationFrame = 0;
                            }

                        }
                        else
                        {
                            if (animationFrame > 5)
                            {
                                animationFrame = 0;
                            }
                        }
                        

                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        animationFrame++;
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                break;
                // IsToby loops eight frames (0 to 7); otherwise seven frames (0 to 6) loop.
                case PlayerState.run:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        if (IsToby == true)
                        {
                            if (animationFrame > 7)
                            {
                                animationFrame = 0;
                            }
                        }
                        else
                        {
                            if (animationFrame > 6)
                            {
                                animationFrame = 0;
                            }
                        }
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        animationFrame++;
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;                        
                    }
                    // This test sits outside the frame check, so it runs every call. The run sound
                    // repeats each time timeSinceLastUpdate2 passes three frame intervals.
                    if (timeSinceLastUpdate2 > 3 * m_NoOfFramePerSecond)
                    {
                        PauseScreen.SoundManager.Play("FX - Run Loop 2 notes");
                        timeSinceLastUpdate2 = 0;
                    }
                    break;
                // Seven frames (0 to 6), then holds on frame 6 until timeSinceLastUpdate2 exceeds
                // 1. It then returns to idle on the ground. The intro frames count toward that
                // hold.
                case PlayerState.shootrope:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        if (animationFrame < 6)
                            animationFrame++;
                        else if (timeSinceLastUpdate2 > 1)
                        {
                            ChangeState(PlayerState.idle);
                            playerInAir = false;
                            timeSinceLastUpdate2 = 0;
                        }
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;                        
                    }
                    break;
                // Loops six frames (0 to 5) and shares the run sound cadence: one play per three
                // frame intervals of timeSinceLastUpdate2.
                case PlayerState.wallrun:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        if (animationFrame > 5)
                        {
                            animationFrame = 0;
                        }
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        animationFrame++;
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;

                    }
                    if (timeSinceLastUpdate2 > 3 * m_NoOfFramePerSecond)
                    {
                        PauseScreen.SoundManager.Play("FX - Run Loop 2 notes");
                        timeSinceLastUpdate2 = 0;
                    }
                    break;
                // slidePlayed limits the slide sound to one play instead of one per update. The
                // frame clock stays at zero because no frames are stepped.
                case PlayerState.wallslide:
                    if (slidePlayed == false)
                    {
                        PauseScreen.SoundManager.Play("slide");
                        slidePlayed = true;
                    }
                    timeSinceLastUpdate = 0;
                    break;
                // IsToby plays eight frames (0 to 7) and the other character five (0 to 4); idle
                // follows either way.
                case PlayerState.turn:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        if (IsToby == true)
                        {
                            if (animationFrame < 7)
                            {
                                animationFrame++;
                            }
                            else
                            {
                                ChangeState(PlayerState.idle);
                            }

                        }
                        else
                        {
                            if (animationFrame < 4)
                            {
                                animationFrame++;
                            }
                            else
                            {
                                ChangeState(PlayerState.idle);
                            }
                        }
                        if (animationFrame == 0)
                        {
                            PauseScreen.SoundManager.Play("brake");
                        }
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // During a wall jump the sprite comes from the sub-state m_WallJumpState rather
                // than currentPlayerState, so "Playerroll" and "Playerrollend" play without
                // changing the main state. The rollstart sub-state steps nothing here.
                case PlayerState.wallJumpJump:
                    switch (m_WallJumpState)
                    {
                        case PlayerState.rollstart:
                            break;
                        case PlayerState.roll:
                            // After frames 0 to 4 the counter passes 4. The sub-state then becomes
                            // rollend, and frame 0 of rollend is shown in the same step. The clock
                            // was zeroed before the subtraction, so it ends at minus one interval,
                            // and the first rollend step waits two intervals.
                            if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                            {
                                if (animationFrame > 4)
                                {
                                    m_WallJumpState = PlayerState.rollend;
                                    animationFrame = 0;
                                    timeSinceLastUpdate = 0;
                                }
                                m_AnimationManager.SetFrame("Player" + m_WallJumpState.ToString(), animationFrame);
                                animationFrame++;
                                timeSinceLastUpdate -= m_NoOfFramePerSecond;

                            }
                            break;
                        case PlayerState.rollend:
                            // Frames 0 and 1 of rollend, then playerPosition.X is zeroed and the
                            // player goes airborne in the jump state.
                            if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                            {
                                m_AnimationManager.SetFrame("Player" + m_WallJumpState.ToString(), animationFrame);
                                if (animationFrame < 1)
                                    animationFrame++;
                                else
                                {
                                    playerPosition.X = 0;
                                    playerInAir = true;
                                    ChangeState(PlayerState.jump);
                                }
                                timeSinceLastUpdate -= m_NoOfFramePerSecond;
                            }
                            break;
                    }
                    break;
                // Two frames (0 and 1), then into the roll loop.
                case PlayerState.rollstart:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        if (animationFrame < 1)
                            animationFrame++;
                        else
                        {
                            ChangeState(PlayerState.roll);
                        }
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // Eight frames (0 to 7) loop with no exit here; StopRolling below is what moves
                // the state on to rollend.
                case PlayerState.roll:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        if (animationFrame > 7)
                        {
                            animationFrame = 0;
                        }
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        animationFrame++;
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // Four frames (0 to 3). Then, as at the end of a wall-jump roll, playerPosition.X
                // is zeroed and the player enters the airborne jump state.
                case PlayerState.rollend:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        if (animationFrame < 3)
                            animationFrame++;
                        else
                        {
                            playerPosition.X = 0;
                            playerInAir = true;
                            ChangeState(PlayerState.jump);
                        }
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // The two states share timing, six frames (0 to 5) then idle. The sprite key still
                // comes from currentPlayerState, so each keeps its own frames.
                case PlayerState.ledgejump:
                case PlayerState.flipup:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        if (animationFrame < 5)
                            animationFrame++;
                        else
                        {
                            ChangeState(PlayerState.idle);
                        }
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // ledge and idle are still poses, so the clock is held at zero.
                case PlayerState.ledge:
                    timeSinceLastUpdate = 0f;
                    break;
                case PlayerState.idle:
                    timeSinceLastUpdate = 0f;
                    break;
                // Four frames (0 to 3), then the player is knocked into the airborne jump state.
                case PlayerState.damage:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        if (animationFrame < 3)
                            animationFrame++;
                        else
                        {
                            playerInAir = true;
                            ChangeState(PlayerState.jump);
                        }
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // Ten frames (0 to 9). m_playerIsDead is set only once playerInAir is false, so a
                // death in mid-air holds the last frame until the player lands. The sounds test
                // the counter after it advances, so "dead" follows frame 1 and "deadskull_land"
                // follows frame 6.
                case PlayerState.death:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        if (animationFrame < 9)
                        {
                            animationFrame++;
                            timeSinceLastUpdate2 = 0;
                        }
                        else
                        {
                            if (playerInAir == false)
                                m_playerIsDead = true;
                        }
                        if (animationFrame == 2)
                        {
                            PauseScreen.SoundManager.Play("dead");
                        }
                        else if (animationFrame == 7)
                        {
                            PauseScreen.SoundManager.Play("deadskull_land");
                        }
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // Four frames (0 to 3), then the floating balloon state.
                case PlayerState.balloonstart:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        if (animationFrame < 3)
                            animationFrame++;
                        else
                        {
                            ChangeState(PlayerState.balloon);
                        }
                        if (animationFrame == 0)
                        {
                            PauseScreen.SoundManager.Play("balloon appear");
                        }
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // This case is timed by timeIntervalForBalloon, not the frame interval. While
                // m_Respawn is true the clock is held at zero, so the balloon lasts until
                // m_Respawn clears and the full interval then passes.
                case PlayerState.balloon:
                    if (m_Respawn == false)
                    {
                        if (timeSinceLastUpdate > timeIntervalForBalloon)
                        {
                            ChangeState(PlayerState.balloonend);
                            timeSinceLastUpdate = 0;
                        }
                    }
                    else
                        timeSinceLastUpdate = 0f;
                    break;
                // Five frames (0 to 4). The pop sound plays on the step that hands over to the
                // airborne jump state.
                case PlayerState.balloonend:
                    if (timeSinceLastUpdate > m_NoOfFramePerSecond)
                    {
                        m_AnimationManager.SetFrame("Player" + currentPlayerState.ToString(), animationFrame);
                        if (animationFrame < 4)
                            animationFrame++;
                        else
                        {
                            PauseScreen.SoundManager.Play("balloon bubble pop");
                            playerInAir = true;
                            ChangeState(PlayerState.jump);                           
                        }
                        timeSinceLastUpdate -= m_NoOfFramePerSecond;
                    }
                    break;
                // Any state without a case keeps its current frame, and its clock is held at zero.
                default:
                    timeSinceLastUpdate = 0f;
                    break;
            }
        }
        
        /// <summary>
        /// Starts a wall jump. A grab from a ledge first pushes the player clear of the wall. The
        /// method then records the start X, enters wallJumpJump, builds a new jump vector, flips
        /// the facing and forces a tiny horizontal value whose sign follows the new facing.
        /// </summary>
        private void WallJump()
        {
            regainControlForWallJump = false;
            if (currentPlayerState == PlayerState.ledge)
            {
                // The push is the ledge offset plus 2 units, away from the facing: leftward when
                // playerDirection is true, rightward when false. With animationLedgeOffset.X of
                // 10, the player moves 12 units.
                if (playerDirection)
                {
                    m_WorldPosition -= new Vector2(animationLedgeOffset.X + 2, 0);
                }
                else
                {
                    m_WorldPosition += new Vector2(animationLedgeOffset.X + 2, 0);
                }
            }
            if (playerCloseToWall)
            {
                playerCloseToWall = false;
            }
            m_PlayerXPosBeforeWallJump = m_WorldPosition.X;
            ChangeState(PlayerState.wallJumpJump);
            playerInAir = true;
            WasWallJumping = true;            
            // WallRunJump is given a zero vector, not the current motion, so the jump result does
            // not carry over earlier movement.
            playerPosition = Vector2.Zero;
            playerPosition = m_PlayerJump.WallRunJump(playerPosition);
            PauseScreen.SoundManager.Play("FX - Jump");
            playerDirection = !playerDirection;
            // This replaces whatever X WallRunJump returned. Facing true before the jump becomes
            // false after the flip, so X becomes -0.0005.
            if (playerDirection == false)
            {
                playerPosition.X = -0.0005f;
            }
            else
            {
                playerPosition.X = 0.0005f;
            }
            ResetFallDistance();
        }

        /// <summary>
        /// Tries to snap the player onto the top of inGeom near inPoint. Returns true and moves
        /// m_WorldPosition only if the computed standing point lies inside the geometry.
        /// WasWallJumping is cleared whether or not the snap succeeds.
        /// </summary>
        private bool SetLedge(List<Geom> inGeomList, Geom inGeom, Vector2 inPoint)
        {
            Vector2 yPos = inPoint + new Vector2(0, animationLedgeOffset.Y);
            bool bRetVal = inGeom.Collide(yPos);            
            WasWallJumping = false;
            // The probe starts animationLedgeOffset.Y below inPoint and moves one unit at a time.
            // From inside the geometry it rises to the first free unit; from outside it sinks to
            // the first solid unit. The two paths therefore end one unit apart relative to the
            // surface.
            if (bRetVal)
            {
                while (inGeom.Collide(yPos))
                {
                    yPos.Y -= 1;
                }
            }
            else
            {
                while (!inGeom.Collide(yPos))
                {
                    yPos.Y += 1;
                }
            }            
            // The stand height maps the probe back into position: with yPos.Y 63,
            // animationLedgeOffset.Y 20 and _rectangleOrigin.Y 16, the Y is 63 - 20 + 16 = 59. The
            // same value becomes the new world Y if the test passes.
            Vector2 targetPos = new Vector2(inPoint.X, yPos.Y - animationLedgeOffset.Y + _rectangleOrigin.Y);
            if (inGeom.Collide(targetPos))
            {

                // Only a disappearing tile is recorded in ledgeGeom. Other categories leave
                // ledgeGeom as it was.
                if (inGeom.CollisionCategories.ToString() == disappearingTileCat)
                {
                    ledgeGeom = inGeom;
                }
                // The X comes from the right- or left-ledge helper chosen by facing, and it is
                // computed from the world position before this update.
                if (playerDirection)
                {
                    m_WorldPosition = (new Vector2(GetNewXFromRightLedge(inGeomList, m_WorldPosition, _rectangleOrigin), yPos.Y - animationLedgeOffset.Y + _rectangleOrigin.Y));
                }
                else
                {
                    m_WorldPosition = (new Vector2(GetNewXFromLeftLedge(inGeomList, m_WorldPosition, _rectangleOrigin), yPos.Y - animationLedgeOffset.Y + _rectangleOrigin.Y));
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Climbs onto a ledge only if the space ahead is open. Two points are probed 16 units
        /// ahead in the facing direction, at 16 and 31 units above the player rectangle's top. If
        /// any tile, crumbling tile or disappearing tile covers either point, the method returns
        /// with no change.
        /// </summary>
        private void LedgeJump(List<Geom> inGeomList)
        {
            float xAddVal = 16;
            if (playerDirection == false)
                xAddVal *= -1;
            // The probes are taken in camera-relative coordinates. The offset is taken off for the
            // calculation and then added back, so m_WorldPosition is restored. Example: world X
            // 200 with camera offset X 40, facing left, gives a probe X of 160 - 16 = 144.
            m_WorldPosition -= m_Camera.Offset;
            Vector2 upperPos = new Vector2(m_WorldPosition.X + xAddVal, m_WorldPosition.Y - _rectangleOrigin.Y - 16);
            Vector2 lowerPos = new Vector2(m_WorldPosition.X + xAddVal, m_WorldPosition.Y - _rectangleOrigin.Y - 31);
            m_WorldPosition += m_Camera.Offset;
            for (int i = 0; i < inGeomList.Count; i++)
            {
                // Categories are matched by comparing their ToString text with the stored category
                // strings. Geometry in any other category, for example the player's own, never
                // blocks the move.
                if (inGeomList.ElementAt(i).CollisionCategories.ToString() == tileCat ||
                    inGeomList.ElementAt(i).CollisionCategories.ToString() == crumblingTileCat ||
                    inGeomList.ElementAt(i).CollisionCategories.ToString() == disappearingTileCat)
                {
                    if (inGeomList.ElementAt(i).Collide(upperPos) || inGeomList.ElementAt(i).Collide(lowerPos))
                    {
                        return;
                    }
                }
            }
            // With both probes clear, the player is grounded and the ledgejump sprite is reset to
            // frame 0 so the sequence starts from its first frame.
            playerInAir = false;
            ChangeState(PlayerState.ledgejump);
            m_AnimationManager.SetFrame("Player" + PlayerState.ledgejump.ToString(), 0);            
        }

        /// <summary>
        /// Same clearance test as LedgeJump, but the probes sit _rectangleOrigin.X ahead and at 16
        /// and 48 units above the rectangle's top, checking a taller gap. It also sets the start
        /// point of the flip-up animation.
        /// </summary>
        private void FlipUp(List<Geom> inGeomList)
        {
            float xAddVal = _rectangleOrigin.X;
            if (playerDirection == false)
                xAddVal *= -1;
            m_WorldPosition -= m_Camera.Offset;
            Vector2 upperPos = new Vector2(m_WorldPosition.X + xAddVal, m_WorldPosition.Y - _rectangleOrigin.Y - 16);
            Vector2 lowerPos = new Vector2(m_WorldPosition.X + xAddVal, m_WorldPosition.Y - _rectangleOrigin.Y - 48);
            m_WorldPosition += m_Camera.Offset;
            for (int i = 0; i < inGeomList.Count; i++)
            {
                if (inGeomList.ElementAt(i).CollisionCategories.ToString() == tileCat ||
                    inGeomList.ElementAt(i).CollisionCategories.ToString() == crumblingTileCat ||
                    inGeomList.ElementAt(i).CollisionCategories.ToString() == disappearingTileCat)
                {
                    if (inGeomList.ElementAt(i).Collide(upperPos) || inGeomList.ElementAt(i).Collide(lowerPos))
                    {
                        return;
                    }
                }
            }
            playerInAir = false;
            ChangeState(PlayerState.flipup);
            // animationLJumpPos is kept camera-relative. It is raised by
            // animationLJumpOffsetStartY and shifted by a separate left or right offset according
            // to facing.
            animationLJumpPos = m_WorldPosition - m_Camera.Offset;
            animationLJumpPos.Y -= animationLJumpOffsetStartY;
            if (playerDirection == false)
            {
                animationLJumpPos.X -= animationLJumpOffsetStartXLeft;
            }
            else
            {
                animationLJumpPos.X += animationLJumpOffsetStartXRight;
            }
            m_AnimationManager.SetFrame("Player" + PlayerState.flipup.ToString(), 0);
        }

        /// <summary>
        /// Only queues a state and raises nextStateEnabled; currentPlayerState is not changed here.
        /// </summary>
        private void SetNextState(PlayerState inNextState)
        {
            nextPlayerState = inNextState;
            nextStateEnabled = true;
        }

        /// <summary>
        /// Saves the world position before the roll starts. The rollstart frames then lead into the
        /// roll loop through PlayerAnimation.
        /// </summary>
        private void StartRolling()
        {
            oldPlayerPositionBeforeChange = m_WorldPosition;
            ChangeState(PlayerState.rollstart);
            
        }

        /// <summary>
        /// Ends the roll loop. The rollend frames then zero playerPosition.X and put the player in
        /// the airborne jump state.
        /// </summary>
        private void StopRolling()
        {
            ChangeState(PlayerState.rollend);
        }

        /// <summary>
        /// Draws each rope in list order, passing the player's m_AnimationManager so every rope
        /// draws its sprites through the same manager.
        /// </summary>
        public void DrawRope(GameTime gameTime, SpriteBatch inSpriteBatch)
        {
            if (ropeList.Count > 0)
            {
                for (int i = 0; i < ropeList.Count; ++i)
                {
                    ropeList.ElementAt(i).Draw(gameTime, inSpriteBatch, m_AnimationManager);
                }
            }
        }

        /// <summary>
        /// Empties m_SkullList in place; the list object itself is kept.
        /// </summary>
        public void ClearSkull()
        {
            m_SkullList.Clear();
        }
    }
    

}
