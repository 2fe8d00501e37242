#region File Description
//-----------------------------------------------------------------------------
// MiniGameManager.cs
// Purpose: Controls mini game pop up
//-----------------------------------------------------------------------------
#endregion
#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using GameLibraries;
using FarseerGames.FarseerPhysics.Collisions;
#endregion

namespace PlatformerEngine
{
    /// <summary>
    /// A timing mini game shown over a player. Show places a bar and a pointer, and Update plays
    /// the bar's opening frames, then sweeps the pointer back and forth until the chosen player
    /// presses Down. Stop grades the pointer's offset into a result, and the result text and
    /// bonus-score sprite then play until the text finishes and the game deactivates. Draw must run
    /// inside a SpriteBatch the caller has begun.
    /// </summary>
    public class MiniGameManager
    {
        /// <summary>
        /// Stays NO_RESULTS from Show until Stop grades the offset; Stop always assigns BAD, GOOD
        /// or VERYGOOD because its bands cover every offset.
        /// </summary>
        private MINIGAMERESULT m_CurrentMiniGameResult = MINIGAMERESULT.NO_RESULTS;
        public MINIGAMERESULT CurrentMiniGameResult
        {
            get { return m_CurrentMiniGameResult; }
        }
        
        // Pointer interface
        protected float m_PointerSpeed = 0.5f;
        /// <summary>
        /// Direction of the pointer sweep; Update flips it at offsets 192 and 0.
        /// </summary>
        protected bool m_IsGoingRight = true;

        /// <summary>
        /// Grown by Update each frame while the result text shows, at the per-millisecond rates in
        /// m_TextAlphaSpeed and m_TextScaleSpeed; Show restarts them at 0 and 1.
        /// </summary>
        protected float m_TextAlpha = 255f;
        protected float m_TextScale = 1f;
        protected float m_TextAlphaSpeed = 0.4f;
        protected float m_TextScaleSpeed = 0.04f;

        // Camera obj
        protected Camera m_Camera;

        /// <summary>
        /// Set by Show and cleared when the result text finishes or by Reset. Update and Draw do
        /// nothing while it is false, and Show ignores repeat calls while it is true.
        /// </summary>
        bool m_IsActivated;

        // Mini game interface
        protected Texture2D m_GameSpriteTexture;

        // Update offset to update the pointer position
        protected float m_MaxDelayTime = 1000f;
        /// <summary>
        /// Pointer distance in pixels from its start along the bar, swept between about 0 and 192;
        /// Stop grades it and Draw adds it to the pointer's X.
        /// </summary>
        protected float m_CurrentOffset;

        protected Player m_CurrentPlayer;
        protected Player m_Player;
        protected Player m_PlayerTwo;

        protected Vector2 m_PointerPosition;
        protected Vector2 m_BarPosition;
        protected Rectangle m_TextureRectForText;
        protected float m_CurrentAnimationTextBar;
        protected int m_AnimationIndexForText;
        protected Vector2 m_TextPosition;
        /// <summary>
        /// Set by the first Stop after Show; from then on Update stops sweeping the pointer and
        /// plays the result text instead.
        /// </summary>
        protected bool m_IsDelaying;
        protected bool m_IsPlayerTwo = false;
        /// <summary>
        /// Chooses which player the next Show follows and whose Down key Update polls; call it
        /// before Show, which reads the flag before its early return.
        /// </summary>
        public void SetCurrentPlayer(bool isPlayerTwo)
        {
            m_IsPlayerTwo = isPlayerTwo;
        }
        /// <summary>
        /// Looks up the IInputHandler service from the game, so that service must be registered
        /// first, or m_IHandler is null and Update throws when polling input.
        /// </summary>
        public MiniGameManager(ref Game inGame,ref Player inPlayer,ref Player inPlayerTwio,ref Camera inCamera,Texture2D inGameSpriteTexture)
        {
            m_GameSpriteTexture = inGameSpriteTexture;
            m_Camera = inCamera;
            m_Player = inPlayer;
            m_PlayerTwo = inPlayer;
            m_IHandler = (IInputHandler)inGame.Services.GetService(typeof(IInputHandler));

            // Per-frame hold times in milliseconds for the result text: 8, 9 and 10 frames for
            // BAD, GOOD and VERYGOOD, matching the counts UpdateAnimationForText stops at. For
            // example, BAD holds its fifth frame for 2000 ms and the rest for 66 ms, 2462 ms in
            // all.
            m_DohTiming = new int[8] { 66, 66, 66, 66, 2000, 66, 66, 66 };   
            m_NiceTiming = new int[9] { 66, 66, 66, 66, 66, 3000, 66, 66, 66 };   
            m_GreatTiming = new int[10] { 66, 66, 66, 66, 66, 66, 3000, 66, 66, 66 };

            // Bonus-score sprite timing: 7 frames with the fourth held for 3000 ms, so one play
            // takes 6*66+3000 = 3396 ms.
            m_AnimationTiming = new int[7] { 66, 66, 66, 3000, 66, 66, 66 };   
            m_BonusScoreAnimationIndex = 0;
            m_BonusScoreRect = new Rectangle(0, 907, 69, 31);  
        }
        protected float m_CurrentDelayTime;
        /// <summary>
        /// Grades the offset by band: up to 60 or from 128 is BAD, above 60 to 88 GOOD, above 88
        /// and below 104 VERYGOOD, and 104 to below 128 GOOD. For example, 95 gives VERYGOOD and
        /// the 74-pixel-wide text frame. The text rectangle's width matches the frame width
        /// UpdateAnimationForText steps by.
        /// </summary>
        public void Stop()
        {
            if ((m_CurrentOffset <= 60) || (m_CurrentOffset >= 128))
            {
                m_CurrentMiniGameResult = MINIGAMERESULT.BAD;
                m_TextureRectForText = new Rectangle(0, 93, 38, 16);
            }
            else if ((m_CurrentOffset > 60) && (m_CurrentOffset <= 88))
            {
                m_CurrentMiniGameResult = MINIGAMERESULT.GOOD;
                m_TextureRectForText = new Rectangle(0, 76, 54, 16);
            }
            else if ((m_CurrentOffset > 88) && (m_CurrentOffset < 104))
            {
                m_CurrentMiniGameResult = MINIGAMERESULT.VERYGOOD;
                m_TextureRectForText = new Rectangle(0, 60, 74, 16);
            }
            else if ((m_CurrentOffset >= 104) && (m_CurrentOffset < 128))
            {
                m_CurrentMiniGameResult = MINIGAMERESULT.GOOD;
                m_TextureRectForText = new Rectangle(0, 76, 54, 16);
            }
            // Only an active game not yet stopped starts the bonus sprite and enters the delay
            // phase, so a later Stop call only regrades the offset.
            if (m_IsActivated && !m_IsDelaying)
            { 
               // Collect the result
                // Call the animation for bonus time
                CallAnimateForBonusTime(m_CurrentMiniGameResult);               
                m_IsDelaying = true;               
                }
        }
        /// <summary>
        /// Clears m_IsActivated before calling Stop, so Stop only regrades the last offset without
        /// starting the bonus sprite or the delay phase.
        /// </summary>
        public void Reset()
        {
            m_IsActivated = false;
            Stop();
        }
        /// <summary>
        /// The player is picked before the early return, so a repeat call while active only changes
        /// m_CurrentPlayer. Otherwise every timer, frame index and flag is reset, so each round
        /// starts from the bar's opening frames with NO_RESULTS.
        /// </summary>
        public void Show(bool isPlayerOne)
        {
            if (!m_IsPlayerTwo)
            {
                m_CurrentPlayer = m_Player;
            }
            else
            {
                m_CurrentPlayer = m_Camera.PlayerTwo;
            }
            if (m_IsActivated)
                return;
            m_IsActivated = true;

            // Set the position        
            m_PointerPosition = m_CurrentPlayer.BodyPosition;
            m_PointerPosition.X -= 76;
            m_PointerPosition.Y -= 35;
            m_BarPosition = m_CurrentPlayer.BodyPosition;
            m_BarPosition.Y -= 50;
            m_CurrentOffset = 0;

            // Overrides the field defaults: the pointer starts at 0.2 px/ms until Update picks a
            // speed by zone, and the text scale grows at 0.004 per ms instead of 0.04.
            m_PointerSpeed = 0.2f;
            m_CurrentOffset = 0;
            m_IsGoingRight = true;

            m_TextPosition = m_BarPosition;
            m_TextPosition.Y -= 45;
            m_TextAlpha = 0f;
            m_TextScale = 1f;
            m_TextAlphaSpeed = 0.4f;
            m_TextScaleSpeed = 0.004f;

            m_CurrentAnimationTextBar = 0f;            
            m_AnimationIndexForText = 0;

            m_IsDelaying = false;
            
            m_CurrentDelayTime = 0f;
            m_MaxDelayTime = 2000f;
       
            m_CurrentMiniGameResult = MINIGAMERESULT.NO_RESULTS;

            m_CurrentAnimationTimeBar = 0f;
            // Frame 0 of the bar; UpdateAnimationForGrabBar replaces it with 192 by 46 frames from
            // frame 1 on.
            m_TextureRectForBar = new Rectangle(2, 1, 74, 16);
            m_AnimationIndexForBar = 0;

            m_IsBarShown = false;
            m_IsAnimationFinished = false;

        }
        /// <summary>
        /// Places the bonus sprite 34 px left of and 100 px above the bar. It picks the
        /// sprite-sheet row from m_CurrentMiniGameResult, each row 31 px below the last: 907 for
        /// VERYGOOD, 938 for GOOD, 969 for BAD. Setting m_IsAnimationForBonusTimeFinished to true
        /// is what makes the draw and update methods treat the sprite as playing.
        /// </summary>
        public void CallAnimateForBonusTime(MINIGAMERESULT result)
        {
            m_BonusScorePosition = m_BarPosition;
            m_BonusScorePosition.X -= 34;
            m_BonusScorePosition.Y -= 100;

            m_BonusScoreAnimationIndex = 0;
            m_BonusScoreRect = new Rectangle(0, 907, 69, 31);
            m_BonusScoreRect.X = 69*m_BonusScoreAnimationIndex;
            if (m_CurrentMiniGameResult == MINIGAMERESULT.VERYGOOD)
            {                
                m_BonusScoreRect.Y = 907;
            }                
           else if(m_CurrentMiniGameResult == MINIGAMERESULT.GOOD)
            {
                m_BonusScoreRect.Y = 938;
            }
            else if (m_CurrentMiniGameResult == MINIGAMERESULT.BAD)
            {
                m_BonusScoreRect.Y = 969;
            }
            m_IsAnimationForBonusTimeFinished = true;            
        }
        /// <summary>
        /// Draws the current bonus-score frame only while its flag is set; Draw calls this only
        /// while the game is active.
        /// </summary>
        public void DrawAnimationForBonusTime(SpriteBatch inSpriteBatch)
        {
            if (m_IsAnimationForBonusTimeFinished)
            {
                inSpriteBatch.Draw(m_GameSpriteTexture, m_BonusScorePosition, m_BonusScoreRect, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            }
        }
        /// <summary>
        /// Accumulates elapsed milliseconds until the current frame's hold from m_AnimationTiming
        /// is reached, then steps to the next 69-px-wide frame. Resetting the timer to 0 drops any
        /// overshoot. After the seventh frame the flag clears and the index returns to 0, ending
        /// the sprite.
        /// </summary>
        public void UpdateAnimationForBonusTime(GameTime inGameTime)
        {
            if (!m_IsAnimationForBonusTimeFinished)
                return;

            m_BonusScoreCurrentTime += inGameTime.ElapsedGameTime.TotalMilliseconds;   
            if (m_BonusScoreCurrentTime >= m_AnimationTiming[m_BonusScoreAnimationIndex])
            {
                m_BonusScoreCurrentTime = 0;
                m_BonusScoreAnimationIndex++;
                if (m_BonusScoreAnimationIndex >= 7)
                {
                    m_IsAnimationForBonusTimeFinished = false;
                    m_BonusScoreAnimationIndex = 0;
                    return;
                }
                m_BonusScoreRect.X = 69 * m_BonusScoreAnimationIndex;
            }                         
        }
        protected Rectangle m_TextureRectForBar;
        protected float m_CurrentAnimationTimeBar;
        protected int m_AnimationIndexForBar;

        protected IInputHandler m_IHandler;
        protected bool m_IsBarShown;
        protected bool m_IsAnimationFinished;

        protected int[] m_DohTiming;   //7
        protected int[] m_NiceTiming;   //8
        protected int[] m_GreatTiming;   //9
        protected int m_CurrentAnimateTime;

        /// <summary>
        /// Steps the bar through frames 1 to 4 every 66 ms. The tick after frame 4 sets
        /// m_IsBarShown, which stops this method and lets Update start the pointer, at the earliest
        /// about 330 ms after Show.
        /// </summary>
        public void UpdateAnimationForGrabBar(GameTime inGameTime)
        {
            if (m_IsBarShown)
                return;
            m_CurrentAnimationTimeBar += (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
            if (m_CurrentAnimationTimeBar >= 66)
            {
                m_CurrentAnimationTimeBar = 0;

                if (m_AnimationIndexForBar >= 4)
                {
                    m_IsBarShown = true;                    
                        return;
                }
                // Increase animationIndexX for next frame
                m_AnimationIndexForBar++;
                // Update source rectangle for next frame
                m_TextureRectForBar = new Rectangle(m_AnimationIndexForBar * 192 + 1, 0,192,46);                                
            }
        }
        /// <summary>
        /// Reads the hold time for the current frame before advancing, choosing the table by
        /// result. Each table has as many entries as frames, and once the last frame ends
        /// m_IsAnimationFinished is set. Update deactivates the game in that same call, so this
        /// method is not called again with the index past the table.
        /// </summary>
        public void UpdateAnimationForText(GameTime inGameTime)
        {                 
            m_CurrentAnimationTextBar += (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
            if(m_CurrentMiniGameResult == MINIGAMERESULT.BAD)
            {
                m_CurrentAnimateTime = m_DohTiming[m_AnimationIndexForText];
            }
            else if(m_CurrentMiniGameResult == MINIGAMERESULT.GOOD)
            {
                m_CurrentAnimateTime = m_NiceTiming[m_AnimationIndexForText];
            }
            else
            {
                m_CurrentAnimateTime = m_GreatTiming[m_AnimationIndexForText];
            }
            if (m_CurrentAnimationTextBar >= m_CurrentAnimateTime)
            {
                // Reset timer back to 0
                m_CurrentAnimationTextBar = 0;

                if (m_CurrentMiniGameResult == MINIGAMERESULT.BAD)
                {
                    m_AnimationIndexForText++;
                    if (m_AnimationIndexForText >= 8)
                    {
                        m_IsAnimationFinished = true;                        
                        return;
                    }
                    // Update source rectangle for next frame
                    m_TextureRectForText = new Rectangle(m_AnimationIndexForText * 38, 93, 38, 16);
                    return;
                }
                if (m_CurrentMiniGameResult == MINIGAMERESULT.GOOD)
                {
                    m_AnimationIndexForText++;
                    if (m_AnimationIndexForText >= 9)
                    {
                        m_IsAnimationFinished = true;
                        return;
                    }
                    // Update source rectangle for next frame
                    m_TextureRectForText = new Rectangle(m_AnimationIndexForText * 54, 76, 54, 16);
                    return;
                }
                if (m_CurrentMiniGameResult == MINIGAMERESULT.VERYGOOD)
                {
                    m_AnimationIndexForText++;
                    if (m_AnimationIndexForText >= 10)
                    {
                        m_IsAnimationFinished = true;
                        return;
                    }
                    // Update source rectangle for next frame
                    m_TextureRectForText = new Rectangle(m_AnimationIndexForText * 74, 60, 74, 16);                    
                }                
            }
        }
        /// <summary>
        /// While active it always advances the bonus sprite and the bar-opening frames. After Stop
        /// it plays the result text and grows scale and alpha. Before Stop it sweeps the pointer
        /// once the bar is fully shown and polls Down. When the text finishes, the game
        /// deactivates, which also stops updating and drawing the bonus sprite wherever it is.
        /// </summary>
        public void Update(GameTime inGameTime)
        {                      
            if (m_IsActivated)
            {
                UpdateAnimationForBonusTime(inGameTime);
                UpdateAnimationForGrabBar(inGameTime);
                if (m_IsDelaying)
                {                   
                    UpdateAnimationForText(inGameTime);
                    m_CurrentDelayTime += (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
                    m_TextScale += m_TextScaleSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
                    m_TextAlpha += m_TextAlphaSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
                    // Deactivating here ends the round; Draw shows nothing until the next Show.
                    if(m_IsAnimationFinished)
                    {
                        m_CurrentDelayTime = 0;                        
                        m_IsActivated = false;                        
                        return;
                    }
                }
                else
                {
                    if (!m_IsBarShown)
                        return;
                    // Move left and right
                    if (m_IsGoingRight)
                    {
                        // Speed is chosen after moving, so each step uses the zone reached on the
                        // previous frame. The pointer runs fastest, 0.55 px/ms, from 86 to 102,
                        // across the VERYGOOD band. For example, a 16 ms frame there moves 8.8 px,
                        // crossing the 16-px band in about two frames.
                        m_CurrentOffset += m_PointerSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
                        // The offset can overshoot 192 by one step before turning, and likewise
                        // drop below 0 on the way back; both ends fall in the BAD band.
                        if (m_CurrentOffset >= 192)
                        {
                            m_IsGoingRight = false;
                        }

                        if (m_CurrentOffset <= 62)
                        {
                            m_PointerSpeed = 0.15f;
                        }
                        else if (m_CurrentOffset <= 86)
                        {
                            m_PointerSpeed = 0.35f;
                        }
                        else if (m_CurrentOffset <= 102)
                        {
                            m_PointerSpeed = 0.55f;
                        }
                        else if (m_CurrentOffset <= 126)
                        {
                            m_PointerSpeed = 0.35f;
                        }
                        else if (m_CurrentOffset <= 192)
                        {
                            m_PointerSpeed = 0.15f;
                        }
                    }
                    else
                    {
                        m_CurrentOffset -= m_PointerSpeed * (float)inGameTime.ElapsedGameTime.TotalMilliseconds;
                        if (m_CurrentOffset <= 0)
                        {
                            m_IsGoingRight = true;
                        }
                        if (m_CurrentOffset >= 192)
                        {
                            m_IsGoingRight = false;
                        }

                        // Same speed zones as the rightward sweep, so speed depends only on
                        // position, not direction.
                        if (m_CurrentOffset <= 62)
                        {
                            m_PointerSpeed = 0.15f;
                        }
                        else if (m_CurrentOffset <= 86)
                        {
                            m_PointerSpeed = 0.35f;
                        }
                        else if (m_CurrentOffset <= 102)
                        {
                            m_PointerSpeed = 0.55f;
                        }
                        else if (m_CurrentOffset <= 126)
                        {
                            m_PointerSpeed = 0.35f;
                        }
                        else if (m_CurrentOffset <= 192)
                        {
                            m_PointerSpeed = 0.15f;
                        }
                    }
                    // Check keystate
                    if (m_Camera.IsTwoPlayer && m_IsPlayerTwo)
                    {
                        if (m_IHandler.KeyboardState.WasKeyPressed(PlayerControl.PlayerTwoControlStruct.Down)||
                            PlayerControl.WasGamePadKeyPress("Down",false))
                        {
                            Stop();
                            // Returning skips the player-one check for this frame.
                            return;
                        }
                    }
                    if (!m_IsPlayerTwo)
                    {
                        if (m_IHandler.KeyboardState.WasKeyPressed(PlayerControl.PlayerOneControlStruct.Down)||
                            PlayerControl.WasGamePadKeyPress("Down",true))
                        {
                            Stop();
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// Source rectangle of the bonus sprite: X steps by 69 per frame and Y selects the result
        /// row.
        /// </summary>
        protected Rectangle m_BonusScoreRect;
        protected int m_BonusScoreAnimationIndex;
        protected bool m_IsAnimationForBonusTimeFinished;
        protected int[] m_AnimationTiming;
        protected double m_BonusScoreCurrentTime;

        protected Vector2 m_BonusScorePosition;

        /// <summary>
        /// Draws the bar with origin (98,32) and the pointer shifted right by the offset. Once
        /// stopped, it draws the result text centred on its own frame, then the bonus sprite.
        /// Everything uses layer depth 1 and is drawn only while active.
        /// </summary>
        public void Draw(SpriteBatch inSpriteBatch)
        {
            if (m_IsActivated)
            {
                inSpriteBatch.Draw(m_GameSpriteTexture, m_BarPosition, m_TextureRectForBar, new Color(255f,255f,255f,255f),0f,new Vector2(98,32), 1f, SpriteEffects.None, 1f);
                inSpriteBatch.Draw(m_GameSpriteTexture, new Vector2(m_PointerPosition.X + m_CurrentOffset, m_PointerPosition.Y),
                    new Rectangle(0, 46, 22, 14), new Color(255f, 255f, 255f, 255f), 0f, new Vector2(32, 32), 1f, SpriteEffects.None, 1f);
                if (m_IsDelaying)
                {
                    inSpriteBatch.Draw(m_GameSpriteTexture, m_TextPosition,
                        m_TextureRectForText,Color.White,0f,
                        new Vector2(m_TextureRectForText.Width/2,m_TextureRectForText.Height/2),1f,SpriteEffects.None, 1f);
                }
                
                DrawAnimationForBonusTime(inSpriteBatch);
            }
        }
    }
}
