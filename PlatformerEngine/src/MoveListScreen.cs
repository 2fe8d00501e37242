/*
 * Shows a two-column menu of player moves and a timed tutorial popup, drawing both from
 * sprite-sheet regions chosen by a single enum value. CallScreenUp or CallCentralisedScreenUp
 * opens the menu: each lays out the boxes at a fixed or shifted screen origin and resets the
 * selection to RUN. Each frame, Update reads keyboard and gamepad presses and moves the selection
 * through MoveUpOrDown and MoveLeftOrRight. Both of those end in UpdateHighLighter, so the
 * highlight position and the moves-sheet source rectangle follow the new m_CurrentMoveList.
 * CallTutorialUp switches Draw into tutorial mode, where four frames play for three seconds each
 * before the chosen move's panel appears, and ClearTutorial rewinds that animation for the next
 * run. Update and Draw both report a request to leave the page by returning true.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

#endregion // End of Using Statements

namespace PlatformerEngine
{
    /// <summary>
    /// The Menu page for the move list screen
    /// </summary>
    internal class MoveListScreen : MenuPage
    {
        #region Members

        /// <summary>
        /// Enum to hold the selected Move List we are displaying
        /// </summary>
        protected enum MoveList
        {
            /// <summary>
            /// Declaration order gives RUN the value 0 through DOUBLEJUMP the value 13, and
            /// CallTutorialUp turns these numbers into sprite-sheet rows, so inserting or
            /// reordering members moves every tutorial panel; for example WALLJUMP is 5, and 5 - 5
            /// gives row 0 of the second column.
            /// </summary>
            RUN,
            LONGJUMP,
            ROLLING,
            HANG,
            WALLRUN,
            WALLJUMP,
            WALLSLIDE,
            /// <summary>
            /// GRAB is the top of the second menu column, the entry MoveLeftOrRight jumps to from
            /// any left-column move, while RUN is the top of the first.
            /// </summary>
            GRAB,
            ROPE,
            BALLOON,
            BOUNCE,
            INVITE,
            COOPGRAB,
            DOUBLEJUMP
        }
        /// <summary>
        /// The current selected combo list
        /// </summary>
        protected MoveList m_CurrentMoveList;

        #region Background Pieces

        /// <summary>
        /// The background texture box rectangle
        /// </summary>
        protected Rectangle m_BackgroundBoxRect;

        /// <summary>
        /// The position of the background box
        /// </summary>
        protected Vector2 m_BackgroundBoxPosition;

        /// <summary>
        /// Has the tutorial popped up
        /// </summary>
        protected bool m_IsTutorial;

        /// <summary>
        /// The texture for the animated box 
        /// </summary>
        protected Texture2D m_AnimatedBox;

        /// <summary>
        /// The animated tutorial 
        /// </summary>
        protected Texture2D m_TutorialElementsTextureSheet;

        /// <summary>
        /// The rectangle for the highlighter box
        /// </summary>
        protected Rectangle m_HighLightRect;

        /// <summary>
        /// The position of the highlighter box
        /// </summary>
        protected Vector2 m_HighlightPosition;

        /// <summary>
        /// The background rectangle for the overlay box
        /// </summary>
        protected Rectangle m_BackgroundOverlayBoxRect;

        /// <summary>
        /// The position of the second background box
        /// </summary>
        protected Vector2 m_BackgroundBoxOverlayPosition;

        /// <summary>
        /// The rectangle for the moves box
        /// </summary>
        protected Rectangle m_MovesBoxRect;

        /// <summary>
        /// The position of the moves box
        /// </summary>
        protected Vector2 m_MovesBoxPosition;
        #endregion // Background Pieces

        #region Control Pieces

        /// <summary>
        /// Should we go back
        /// </summary>
        protected bool m_ShouldGoBack;

        /// <summary>
        /// Have we selected a choice to view
        /// </summary>
        protected bool m_ChoiceSelected;
        #endregion // Control Pieces

        #region Tutorial Pieces

        /// <summary>
        /// The index for our animation
        /// </summary>
        protected int m_Index;

        /// <summary>
        /// The rect for the animated image
        /// </summary>
        protected Rectangle m_ImageRect;

        /// <summary>
        /// The count time variable
        /// </summary>
        protected float m_CountTime;
        #endregion // Tutorial Pieces

        /// <summary>
        /// The number one part of our background texture sheet
        /// </summary>
        protected Texture2D m_MenuElementsTextureSheetP1;

        /// <summary>
        /// The number two part of our background texture sheet
        /// </summary>
        protected Texture2D m_MenuElementsTextureSheetP2;
        #endregion // End of Members

        #region Public Functions


        /// <summary>
        /// Sets our variables when we need to call this screen up
        /// </summary>
        public void CallScreenUp()
        {
            // Clearing both flags starts Update in browsing mode, with the moves panel hidden and
            // no back request reported on the first frame.
            m_ChoiceSelected = false;
            m_ShouldGoBack = false;
            // The selection restarts at RUN, the top of the left column, each time the screen
            // opens.
            m_CurrentMoveList = MoveList.RUN;
            //480x120
            m_BackgroundBoxPosition.X = 480.0f;
            m_BackgroundBoxPosition.Y = 120.0f;

            //532x200
            m_BackgroundBoxOverlayPosition.X = 532.0f;
            // The overlay sits 52 right of and 80 below the background box, the same offsets
            // CallCentralisedScreenUp adds to its shifted origin.
            m_BackgroundBoxOverlayPosition.Y = 200.0f;

            //518x228
            m_HighlightPosition.X = 518.0f;
            // This X of 518 is the background X plus 38, but UpdateHighLighter below adds a
            // further 6 for RUN, so the highlight ends at 524 rather than 518.
            m_HighlightPosition.Y = 228.0f;

            //580x160
            m_MovesBoxPosition.X = 580.0f;
            // The moves box is 100 right of and 40 below the background origin. CallTutorialUp
            // moves it elsewhere, so these lines also restore the menu position after a tutorial.
            m_MovesBoxPosition.Y = 160.0f;
            // Turning tutorial mode off makes Draw take the menu branch; m_Index and m_CountTime
            // are left untouched here, since ClearTutorial is what resets them.
            m_IsTutorial = false;

            // Called last so the highlight and moves-sheet rectangle are computed from the
            // background position and RUN selection just set; if it ran earlier, they would be
            // placed from stale values.
            UpdateHighLighter();
        }


        /// <summary>
        /// Sets our variables when we need to call this screen up
        /// </summary>
        public void CallCentralisedScreenUp()
        {
            m_ChoiceSelected = false;
            m_ShouldGoBack = false;
            m_CurrentMoveList = MoveList.RUN;

            //480x120
            m_BackgroundBoxPosition.X = 480.0f - 113;
            // The whole layout shifts 113 left and 6 up, giving an origin of 367 by 114; every
            // other box below is placed relative to it, so the menu keeps the same shape as in
            // CallScreenUp.
            m_BackgroundBoxPosition.Y = 120.0f - 6;

            //532x200
            m_BackgroundBoxOverlayPosition.X = m_BackgroundBoxPosition.X + 52.0f;
            // Adding 52 and 80 reproduces the 532 by 200 overlay spot of the default layout, here
            // landing at 419 by 194.
            m_BackgroundBoxOverlayPosition.Y = m_BackgroundBoxPosition.Y + 80.0f;

            //518x228
            m_HighlightPosition.X = m_BackgroundBoxPosition.X + 38.0f;
            // The highlight becomes 405 by 222 here, then UpdateHighLighter replaces X with origin
            // + 44 = 411 for RUN.
            m_HighlightPosition.Y = m_BackgroundBoxPosition.Y + 108.0f;

            //580x160
            m_MovesBoxPosition.X = m_BackgroundBoxPosition.X + 100.0f;
            // With 100 and 40 the moves box sits at 467 by 154, the same relative spot as the
            // default 580 by 160.
            m_MovesBoxPosition.Y = m_BackgroundBoxPosition.Y + 40.0f;
            m_IsTutorial = false;

            // Recomputes the highlight and panel from the shifted origin, which is why every
            // position above is derived from m_BackgroundBoxPosition.
            UpdateHighLighter();
        }


        /// <summary>
        /// Calls the tutorial box up for the move at the given index
        /// </summary>
        public void CallTutorialUp(int index)
        {
            // Setting the choice flag makes Update treat the back input as closing the panel
            // rather than leaving the page, and Draw needs it true to show the final panel after
            // the animation.
            m_ChoiceSelected = true;
            // This preset means an index outside 0 to 13 still leaves RUN selected; in that case
            // the default branch keeps whatever m_MovesBoxRect held before.
            m_CurrentMoveList = MoveList.RUN;
            // The index is compared with the enum's integer values. Each case stores the move and
            // picks its panel: X selects a 590-pixel column and Y a 302-pixel row, giving the same
            // cells UpdateHighLighter gives each move, so a panel looks the same whether it is
            // reached from the menu or from here.
            switch (index)
            {
                case (int)MoveList.RUN:
                     
                    m_CurrentMoveList = MoveList.RUN;

                    // RUN is 0, so row 1 and Y = 302; LONGJUMP to WALLRUN take rows 2 to 5 of the
                    // first column the same way, for example WALLRUN 4 gives 302 * 5 = 1510.
                    m_MovesBoxRect.Y = 302 * ((int)MoveList.RUN + 1);
                    m_MovesBoxRect.X = 0;
			 		break;
				case (int)MoveList.LONGJUMP:

                    m_CurrentMoveList = MoveList.LONGJUMP;

                    m_MovesBoxRect.Y = 302 * ((int)MoveList.LONGJUMP + 1);
                    m_MovesBoxRect.X = 0;
			 		break;
				case (int)MoveList.ROLLING:

                    m_CurrentMoveList = MoveList.ROLLING;

                    m_MovesBoxRect.Y = 302 * ((int)MoveList.ROLLING + 1);
                    m_MovesBoxRect.X = 0;
			 		break;
				case (int)MoveList.HANG:

                    m_CurrentMoveList = MoveList.HANG;

                    m_MovesBoxRect.Y = 302 * ((int)MoveList.HANG + 1);
                    m_MovesBoxRect.X = 0;
			 		break;

				case (int)MoveList.WALLRUN:

                    m_CurrentMoveList = MoveList.WALLRUN;

                    m_MovesBoxRect.Y = 302 * ((int)MoveList.WALLRUN + 1);
                    m_MovesBoxRect.X = 0;
			 		break;
				case (int)MoveList.WALLJUMP:

                    m_CurrentMoveList = MoveList.WALLJUMP;

                    // WALLJUMP 5 - 5 is row 0, so this panel starts at 590, 0, the top of the
                    // second column.
                    m_MovesBoxRect.Y = 302 * ((int)MoveList.WALLJUMP - 5);
                    m_MovesBoxRect.X = 590;
			 		break;
				case (int)MoveList.WALLSLIDE:

                    m_CurrentMoveList = MoveList.WALLSLIDE;

                    // WALLSLIDE 6 - 5 gives row 1, Y = 302, in the second column.
                    m_MovesBoxRect.Y = 302 * ((int)MoveList.WALLSLIDE - 5);
                    m_MovesBoxRect.X = 590;
			 		break;
				case (int)MoveList.GRAB:

                    m_CurrentMoveList = MoveList.GRAB;

                    // GRAB 7 - 7 gives row 0 of the first column, X 0 and Y 0, one row above RUN's
                    // panel.
                    m_MovesBoxRect.Y = 302 * ((int)MoveList.GRAB - 7);
                    m_MovesBoxRect.X = 0;
			 		break;
				case (int)MoveList.ROPE:

                    m_CurrentMoveList = MoveList.ROPE;

                    // ROPE 8 - 6 gives row 2, Y = 604; BALLOON and BOUNCE follow with 9 - 6 and 10
                    // - 6 as rows 3 and 4 of the second column.
                    m_MovesBoxRect.Y = 302 * ((int)MoveList.ROPE - 6);
                    m_MovesBoxRect.X = 590;
			 		break;
				case (int)MoveList.BALLOON:

                    m_CurrentMoveList = MoveList.BALLOON;

                    m_MovesBoxRect.Y = 302 * ((int)MoveList.BALLOON - 6);
                    m_MovesBoxRect.X = 590;
			 		break;
				case (int)MoveList.BOUNCE:

                    m_CurrentMoveList = MoveList.BOUNCE;

                    m_MovesBoxRect.Y = 302 * ((int)MoveList.BOUNCE - 6);
                    m_MovesBoxRect.X = 590;
			 		break;
				case (int)MoveList.INVITE:

                    m_CurrentMoveList = MoveList.INVITE;

                    // INVITE is 11, so 11 - 1 gives row 10 of the second column, Y = 3020.
                    m_MovesBoxRect.Y = 302 * ((int)MoveList.INVITE - 1);
                    m_MovesBoxRect.X = 590;
			 		break;
				case (int)MoveList.COOPGRAB:

                    m_CurrentMoveList = MoveList.COOPGRAB;

                    // COOPGRAB 12 - 7 gives row 5, Y = 1510, in the second column.
                    m_MovesBoxRect.Y = 302 * ((int)MoveList.COOPGRAB - 7);
                    m_MovesBoxRect.X = 590;
			 		break;
				case (int)MoveList.DOUBLEJUMP:

                    m_CurrentMoveList = MoveList.DOUBLEJUMP;

                    // DOUBLEJUMP is 13, so 13 - 13 gives row 0, Y = 0, in the third column.
                    m_MovesBoxRect.Y = 302 * ((int)MoveList.DOUBLEJUMP - 13);
                    m_MovesBoxRect.X = 590 * 2;
			 		break;

				// An unmatched index selects no panel, yet the lines below still switch the
				// tutorial on.
				default:
					break;
            }

            // The panel moves 137.5 left of and 60 below the background origin, for example 342.5
            // by 180 for the default origin of 480 by 120; both the animation frames and the final
            // panel are drawn here.
            m_MovesBoxPosition.X = (m_BackgroundBoxPosition.X - 137.5f);
            m_MovesBoxPosition.Y = m_BackgroundBoxPosition.Y + 60.0f;
            // m_Index and m_CountTime are not reset here, so ClearTutorial must run between
            // tutorials; otherwise the animation resumes where the previous one stopped, or is
            // skipped entirely once m_Index has reached 4.
            m_IsTutorial = true;
        }

        /// <summary>
        /// Clears the tutorial variables
        /// </summary>
        public void ClearTutorial()
        {
            // Leaving tutorial mode and dropping the choice puts Draw back on the menu branch,
            // with no moves panel until Accept is pressed again.
            m_IsTutorial = false;
            m_ChoiceSelected = false;
            // Rewinding the frame index and timer lets the next CallTutorialUp play all four
            // frames from the start.
            m_Index = 0;
            m_CountTime = 0.0f;
            // Draw overwrites X and Y before every frame it draws, so only the 590 by 302 size
            // carried here affects the result.
            m_ImageRect = new Rectangle(0, 0, 590, 302);
        }

        #endregion // End of Public Functions

        #region Constructor


        /// <param name="inBackground">The background texture</param>
        /// <param name="inGame">The game object</param>
        /// <param name="inSpriteBatch">The spriteBatch object</param>
        public MoveListScreen(Texture2D inBackground, Game inGame, MenuPage inParent, ref SpriteBatch inSpriteBatch, ref MenuScreen inMenuScreen)
            : base(inBackground, inGame, inParent, ref inSpriteBatch, ref inMenuScreen)
        {
            // All four textures are loaded once through the game's content manager, so reopening
            // the screen with CallScreenUp needs no further loading, and a missing asset fails
            // here rather than during Draw.
            m_AnimatedBox = inGame.Content.Load<Texture2D>("upgrades");
            m_TutorialElementsTextureSheet = inGame.Content.Load<Texture2D>("tut_msg");
            m_MenuElementsTextureSheetP1 = inGame.Content.Load<Texture2D>("movelist_part1");
            m_MenuElementsTextureSheetP2 = inGame.Content.Load<Texture2D>("movelist_part2");

            //Define the dimentions of the Box. 
            m_BackgroundBoxRect = new Rectangle(0, 0, 546, 492);
            //Place the texture in the centre of the scrren.
            m_BackgroundBoxPosition = new Vector2();
            //480x120
            m_BackgroundBoxPosition.X = 480.0f;
            m_BackgroundBoxPosition.Y = 120.0f;

            //Define the dimentions of the Second Box. 
            m_BackgroundOverlayBoxRect = new Rectangle(0, 492, 402, 322);
            //Place the texture in the centre of the scrren.
            m_BackgroundBoxOverlayPosition = new Vector2();
            //532x200
            m_BackgroundBoxOverlayPosition.X = 532.0f;
            // The first sheet stacks its regions vertically: the overlay starts at Y 492, directly
            // under the 546 by 492 background, and is 322 tall, so the highlight region starts at
            // 492 + 322 = 814 and the moves region at 814 + 32 = 846.
            m_BackgroundBoxOverlayPosition.Y = 200.0f;

            //Define the dimentions of the Highlight Box. 
            m_HighLightRect = new Rectangle(0, 814, 226, 32);
            //Place the texture in the centre of the scrren.
            m_HighlightPosition = new Vector2();
            //518x228
            m_HighlightPosition.X = 518.0f;
            m_HighlightPosition.Y = 228.0f;

            //Define the dimentions of the Move List Box. 
            m_MovesBoxRect = new Rectangle(0, 846, 590, 303);
            //Place the texture in the centre of the scrren.
            m_MovesBoxPosition = new Vector2();
            //580x160
            m_MovesBoxPosition.X = 580.0f;
            // Only the 590 by 303 size of the moves rectangle persists, because UpdateHighLighter
            // and CallTutorialUp overwrite its X and Y, and Draw uses it only with the second menu
            // sheet or the tutorial sheet.
            m_MovesBoxPosition.Y = 160.0f;
            // One 590 by 302 cell of the animated sheet; Draw slides its X along the row to pick
            // each frame.
            m_ImageRect = new Rectangle(0, 0, 590, 302);
            // m_CurrentMoveList already holds RUN as enum value 0, but m_MovesBoxRect does not
            // point at RUN's panel until UpdateHighLighter runs from one of the CallScreenUp
            // methods.
            m_ChoiceSelected = false;
        }

        #endregion // End of Constructor

        #region Private Functions

        /// <summary>
        /// Updates the highlighter to the position it should be in
        /// </summary>
        public void UpdateHighLighter()
        {
            //change the offset based on what screen menu postion we are in
            int heighOffset = 302;
            // Each case sets the highlight's screen position relative to the background origin, so
            // both layouts work, and the X and Y of the moves-sheet rectangle in 590 by 302 cells.
            // The left column adds 44 to the origin X and the right column 284; Y offsets are
            // per-entry constants rather than an even step.
            switch (m_CurrentMoveList)
            {
                case MoveList.GRAB:
                    // GRAB tops the right column at origin + 284 by origin + 108, and its panel is
                    // the first cell, 0 by 0.
                    m_HighlightPosition.X = m_BackgroundBoxPosition.X + 38.0f + 246.0f;
                    m_HighlightPosition.Y = m_BackgroundBoxPosition.Y + 108.0f;

                    m_MovesBoxRect.Y = 0;
                    m_MovesBoxRect.X = 0;
                    break;
                case MoveList.ROPE:
                    m_HighlightPosition.X = m_BackgroundBoxPosition.X + 38.0f + 246.0f;
                    m_HighlightPosition.Y = m_BackgroundBoxPosition.Y + 108.0f + 86.0f;

                    // ROPE sits 86 below the right column's top, with panel row 2 of the second
                    // column, Y 604.
                    m_MovesBoxRect.Y = heighOffset * 2;
                    m_MovesBoxRect.X = 590;
                    break;
                case MoveList.BALLOON:
                    m_HighlightPosition.X = m_BackgroundBoxPosition.X + 38.0f + 246.0f;
                    m_HighlightPosition.Y = m_BackgroundBoxPosition.Y + 108.0f + 126.0f;

                    m_MovesBoxRect.Y = heighOffset * 3;
                    m_MovesBoxRect.X = 590;
                    break;
                case MoveList.BOUNCE:
                    m_HighlightPosition.X = m_BackgroundBoxPosition.X + 38.0f + 246.0f;
                    m_HighlightPosition.Y = m_BackgroundBoxPosition.Y + 108.0f + 233.0f;

                    m_MovesBoxRect.Y = heighOffset * 4;
                    m_MovesBoxRect.X = 590;
                    break;
                case MoveList.INVITE:
                    m_HighlightPosition.X = m_BackgroundBoxPosition.X + 38.0f + 246.0f;
                    m_HighlightPosition.Y = m_BackgroundBoxPosition.Y + 108.0f + 233.0f;

                    // INVITE shares BOUNCE's highlight Y offset of 233 but uses panel row 10 of
                    // the second column, Y 3020.
                    m_MovesBoxRect.Y = heighOffset * 10;
                    m_MovesBoxRect.X = 590;
                    break;
                case MoveList.COOPGRAB:
                    m_HighlightPosition.X = m_BackgroundBoxPosition.X + 38.0f + 246.0f;
                    m_HighlightPosition.Y = m_BackgroundBoxPosition.Y + 108.0f + 269.0f;

                    m_MovesBoxRect.Y = heighOffset * 5;
                    m_MovesBoxRect.X = 590;
                    break;
                case MoveList.HANG:
                    // Left-column entries add 6 instead of 246; with the default origin of 480,
                    // the highlight X is 524.
                    m_HighlightPosition.X = m_BackgroundBoxPosition.X + 38.0f + 6.0f;
                    m_HighlightPosition.Y = m_BackgroundBoxPosition.Y + 108.0f + 130.0f;

                    m_MovesBoxRect.Y = heighOffset * 4;
                    m_MovesBoxRect.X = 0;
                    break;
                case MoveList.LONGJUMP:
                    m_HighlightPosition.X = m_BackgroundBoxPosition.X + 38.0f + 6.0f;
                    m_HighlightPosition.Y = m_BackgroundBoxPosition.Y + 108.0f + 34.0f;

                    m_MovesBoxRect.Y = heighOffset * 2;
                    m_MovesBoxRect.X = 0;
                    break;
                case MoveList.ROLLING:
                    m_HighlightPosition.X = m_BackgroundBoxPosition.X + 38.0f + 6.0f;
                    m_HighlightPosition.Y = m_BackgroundBoxPosition.Y + 108.0f + 70.0f;

                    m_MovesBoxRect.Y = heighOffset * 3;
                    m_MovesBoxRect.X = 0;
                    break;
                case MoveList.RUN:
                    m_HighlightPosition.X = m_BackgroundBoxPosition.X + 38.0f + 6.0f;
                    m_HighlightPosition.Y = m_BackgroundBoxPosition.Y + 108.0f;

                    // RUN uses row 1 of the first column, Y 302, one cell below GRAB's panel.
                    m_MovesBoxRect.Y = heighOffset;
                    m_MovesBoxRect.X = 0;
                    break;

                case MoveList.WALLJUMP:
                    m_HighlightPosition.X = m_BackgroundBoxPosition.X + 38.0f + 6.0f;
                    m_HighlightPosition.Y = m_BackgroundBoxPosition.Y + 108.0f + 233.0f;

                    // WALLJUMP and DOUBLEJUMP both take row 0, in the second and third columns
                    // respectively, at X 590 and 1180.
                    m_MovesBoxRect.Y = 0;
                    m_MovesBoxRect.X = 590;
                    break;
                case MoveList.DOUBLEJUMP:
                    m_HighlightPosition.X = m_BackgroundBoxPosition.X + 38.0f + 6.0f;
                    m_HighlightPosition.Y = m_BackgroundBoxPosition.Y + 108.0f + 200.0f;

                    m_MovesBoxRect.Y = 0;
                    m_MovesBoxRect.X = 590 * 2;
                    break;
                case MoveList.WALLRUN:
                    m_HighlightPosition.X = m_BackgroundBoxPosition.X + 38.0f + 6.0f;
                    m_HighlightPosition.Y = m_BackgroundBoxPosition.Y + 108.0f + 164.0f;

                    m_MovesBoxRect.Y = heighOffset * 5;
                    m_MovesBoxRect.X = 0;
                    break;
                case MoveList.WALLSLIDE:
                    m_HighlightPosition.X = m_BackgroundBoxPosition.X + 38.0f + 6.0f;
                    m_HighlightPosition.Y = m_BackgroundBoxPosition.Y + 108.0f + 269.0f;

                    m_MovesBoxRect.Y = heighOffset;
                    m_MovesBoxRect.X = 590;
                    break;
                default:
                    break;

            }
        }

        /// <summary>
        /// Move from left to right on the selection list
        /// </summary>
        /// <param name="isLeft"></param>
        public void MoveLeftOrRight(bool isLeft)
        {
            // Both directions give the same result: any right-column move goes to RUN, the top of
            // the left column, and any other move goes to GRAB, the top of the right column, so
            // left and right both toggle columns and land on the top entry.
            switch (m_CurrentMoveList)
            {
                case MoveList.BALLOON:
                    m_CurrentMoveList = MoveList.RUN;
                    break;
                case MoveList.BOUNCE:
                    m_CurrentMoveList = MoveList.RUN;
                    break;
                case MoveList.COOPGRAB:
                    m_CurrentMoveList = MoveList.RUN;
                    break;
                case MoveList.GRAB:
                    m_CurrentMoveList = MoveList.RUN;
                    break;
                case MoveList.HANG:
                    m_CurrentMoveList = MoveList.GRAB;
                    break;
                case MoveList.INVITE:
                    m_CurrentMoveList = MoveList.GRAB;
                    break;
                case MoveList.LONGJUMP:
                    m_CurrentMoveList = MoveList.GRAB;
                    break;
                case MoveList.ROLLING:
                    m_CurrentMoveList = MoveList.GRAB;
                    break;
                case MoveList.ROPE:
                    m_CurrentMoveList = MoveList.RUN;
                    break;
                case MoveList.RUN:
                    m_CurrentMoveList = MoveList.GRAB;
                    break;
                case MoveList.WALLJUMP:
                    m_CurrentMoveList = MoveList.GRAB;
                    break;
                case MoveList.DOUBLEJUMP:
                    m_CurrentMoveList = MoveList.GRAB;
                    break;
                case MoveList.WALLRUN:
                    m_CurrentMoveList = MoveList.GRAB;
                    break;
                case MoveList.WALLSLIDE:
                    m_CurrentMoveList = MoveList.GRAB;
                    break;
                default:
                    break;
            }

            // Refreshes the highlight and panel for the new selection; without this call, Draw
            // would keep showing the previous move's position and panel.
            UpdateHighLighter();
        }

        /// <summary>
        /// Move items from Up or down
        /// </summary>
        /// <param name="isUp"></param>
        public void MoveUpOrDown(bool isUp)
        {
            // The moves form one ring of thirteen entries. Going down visits RUN, LONGJUMP,
            // ROLLING, HANG, WALLRUN, DOUBLEJUMP, WALLJUMP and WALLSLIDE in the left column, then
            // GRAB, ROPE, BALLOON, BOUNCE and COOPGRAB in the right, then returns to RUN; going up
            // walks the same ring in reverse.
            switch (m_CurrentMoveList)
            {
                case MoveList.GRAB:
                    if (isUp)
                    {
                        // Up from the top of the right column wraps to WALLSLIDE at the bottom of
                        // the left column.
                        m_CurrentMoveList = MoveList.WALLSLIDE;
                    }
                    else
                    {
                        m_CurrentMoveList = MoveList.ROPE;
                    }
                    break;
                case MoveList.ROPE:
                    if (isUp)
                    {
                        m_CurrentMoveList = MoveList.GRAB;
                    }
                    else
                    {
                        m_CurrentMoveList = MoveList.BALLOON;
                    }
                    break;
                case MoveList.BALLOON:
                    if (isUp)
                    {
                        m_CurrentMoveList = MoveList.ROPE;
                    }
                    else
                    {
                        m_CurrentMoveList = MoveList.BOUNCE;
                    }
                    break;
                case MoveList.BOUNCE:
                    if (isUp)
                    {
                        m_CurrentMoveList = MoveList.BALLOON;
                    }
                    else
                    {
                        m_CurrentMoveList = MoveList.COOPGRAB;
                    }
                    break;
                case MoveList.COOPGRAB:
                    if (isUp)
                    {
                        m_CurrentMoveList = MoveList.BOUNCE;
                    }
                    else
                    {
                        // Down from COOPGRAB, the bottom of the right column, wraps to RUN.
                        m_CurrentMoveList = MoveList.RUN;
                    }
                    break;
                case MoveList.HANG:
                    if (isUp)
                    {
                        m_CurrentMoveList = MoveList.ROLLING;
                    }
                    else
                    {
                        m_CurrentMoveList = MoveList.WALLRUN;
                    }
                    break;
                case MoveList.LONGJUMP:
                    if (isUp)
                    {
                        m_CurrentMoveList = MoveList.RUN;
                    }
                    else
                    {
                        m_CurrentMoveList = MoveList.ROLLING;
                    }
                    break;
                case MoveList.ROLLING:
                    if (isUp)
                    {
                        m_CurrentMoveList = MoveList.LONGJUMP;
                    }
                    else
                    {
                        m_CurrentMoveList = MoveList.HANG;
                    }
                    break;
                case MoveList.RUN:
                    if (isUp)
                    {
                        // Up from RUN, the first entry, wraps to COOPGRAB, the last.
                        m_CurrentMoveList = MoveList.COOPGRAB;
                    }
                    else
                    {
                        m_CurrentMoveList = MoveList.LONGJUMP;
                    }
                    break;
                case MoveList.WALLJUMP:
                    if (isUp)
                    {
                        m_CurrentMoveList = MoveList.DOUBLEJUMP;
                    }
                    else
                    {
                        // WALLJUMP sits between DOUBLEJUMP and WALLSLIDE, matching their highlight
                        // Y offsets of 200, 233 and 269 in UpdateHighLighter.
                        m_CurrentMoveList = MoveList.WALLSLIDE;
                    }
                    break;
                case MoveList.WALLRUN:
                    if (isUp)
                    {
                        m_CurrentMoveList = MoveList.HANG;
                    }
                    else
                    {
                        m_CurrentMoveList = MoveList.DOUBLEJUMP;
                    }
                    break;
                case MoveList.DOUBLEJUMP:
                    if (isUp)
                    {
                        m_CurrentMoveList = MoveList.WALLRUN;
                    }
                    else
                    {
                        m_CurrentMoveList = MoveList.WALLJUMP;
                    }
                    break;
                case MoveList.WALLSLIDE:
                    if (isUp)
                    {
                        m_CurrentMoveList = MoveList.WALLJUMP;
                    }
                    else
                    {
                        m_CurrentMoveList = MoveList.GRAB;
                    }
                    break;
                // INVITE has no case, so up and down leave it selected.
                default:
                    break;
            }

            UpdateHighLighter();
        }
        #endregion // End of Private Functions

        #region Overrides

        /// <summary>
        /// Updates the screen
        /// </summary>
        /// <param name="gameTime">The current game time</param>
        /// <returns>Whether we should go back to the previous menu page</returns>
        public override bool Update(GameTime gameTime)
        {
            // A back request is reported on the Update after the one that set it, and keeps being
            // reported until CallScreenUp or CallCentralisedScreenUp clears the flag; all input is
            // ignored meanwhile.
            if (m_ShouldGoBack)
            {
                return true;
            }
            // Browsing mode: the moves panel is hidden and every navigation input is read.
            if (m_ChoiceSelected == false)
            {
                // K on the keyboard, or Jump checked with both true and false, starts leaving the
                // screen; the true return follows on the next Update.
                if (m_IHandler.KeyboardState.WasKeyPressed(Keys.K) || PlayerControl.WasGamePadKeyPress("Jump", true) || PlayerControl.WasGamePadKeyPress("Jump", false))
                {
                    PauseScreen.SoundManager.Play("negative");
                    m_ShouldGoBack = true;
                    m_ChoiceSelected = false;
                }
                // Accept is tested even if back was pressed in the same frame, so both flags can
                // end up set; back still wins on the next Update because it is checked first.
                if (Utils.AcceptPressed())
                {
                    // Play the sound for the selected option
                   PauseScreen.SoundManager.Play("FX - interface2");
                    m_ChoiceSelected = true;
                }
                // Up is checked before down, so pressing both moves only up; the horizontal check
                // below is separate, so one frame can move vertically and then switch columns.
                if (m_IHandler.KeyboardState.WasKeyPressed(Keys.W) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Up) || PlayerControl.WasGamePadKeyPress("Up", true) || PlayerControl.WasGamePadKeyPress("Up", false))
                {
                    PauseScreen.SoundManager.Play("FX - interface");
                    MoveUpOrDown(true);
                }
                else if (m_IHandler.KeyboardState.WasKeyPressed(Keys.S) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Down) || PlayerControl.WasGamePadKeyPress("Down", true) || PlayerControl.WasGamePadKeyPress("Down", false))
                {
                    PauseScreen.SoundManager.Play("FX - interface");
                    MoveUpOrDown(false);
                }

                // This runs after the Accept check in the same frame, so a panel opened now shows
                // the selection reached after any move made here.
                if (m_IHandler.KeyboardState.WasKeyPressed(Keys.A) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Left) || PlayerControl.WasGamePadKeyPress("Left", true) || PlayerControl.WasGamePadKeyPress("Left", false))
                {
                    PauseScreen.SoundManager.Play("FX - interface");
                    MoveLeftOrRight(true);
                }
                else if (m_IHandler.KeyboardState.WasKeyPressed(Keys.D) || m_IHandler.KeyboardState.WasKeyPressed(Keys.Right) || PlayerControl.WasGamePadKeyPress("Right", true) || PlayerControl.WasGamePadKeyPress("Right", false))
                {
                    PauseScreen.SoundManager.Play("FX - interface");
                    MoveLeftOrRight(false);
                }
            }
            else if (m_IHandler.KeyboardState.WasKeyPressed(Keys.K) || PlayerControl.WasGamePadKeyPress("Jump", true) || PlayerControl.WasGamePadKeyPress("Jump", false))
            {
                // Panel mode reads only the back input, and it returns to browsing instead of
                // leaving the screen.
                PauseScreen.SoundManager.Play("negative");
                m_ChoiceSelected = false;
            }

            // False tells the caller to stay on this page.
            return false;
        }
        #endregion // End of (MenuPage) Functions

        #region Draw Functions

        /// <summary>
        /// Draws the MoveListScreen
        /// </summary>
        /// <param name="gameTime">the game timer</param>
        /// <returns>Whether we should go back to the previous menu page</returns>
        public override bool Draw(GameTime gameTime)
        {
            // Menu mode draws from the first sheet in the order background, highlight, overlay,
            // all at layer depth 1.
            if (m_IsTutorial == false)
            {
                //Draw the first rectangle to the screen
                m_SpriteBatch.Draw(m_MenuElementsTextureSheetP1, m_BackgroundBoxPosition, m_BackgroundBoxRect, Color.White, 0.0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                //Draw the highlight box to the screen 
                m_SpriteBatch.Draw(m_MenuElementsTextureSheetP1, m_HighlightPosition, m_HighLightRect, Color.White, 0.0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                //Draw the Second rectangle to the screen
                m_SpriteBatch.Draw(m_MenuElementsTextureSheetP1, m_BackgroundBoxOverlayPosition, m_BackgroundOverlayBoxRect, Color.White, 0.0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);

                // The move panel comes from the second sheet, using the rectangle
                // UpdateHighLighter picked for the current selection.
                if (m_ChoiceSelected)
                {
                    //Draw the Third rectangle to the screen
                    m_SpriteBatch.Draw(m_MenuElementsTextureSheetP2, m_MovesBoxPosition, m_MovesBoxRect, Color.White, 0.0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                }
                // Draw also reports the back flag that Update set, returning before the end of the
                // method.
                if (m_ShouldGoBack)
                {
                    return true;
                }
            }
            else
            {
                // Draw the next image the player needs to see for the upgrade
				if (m_Index < 4)
				{
					// Elapsed seconds accumulate on each Draw call, so animation speed follows
					// game time rather than the number of frames drawn.
					m_CountTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
					// When the timer reaches 3 it is reset, m_Index advances to the next frame
					// and nothing is drawn that call.
					if (m_CountTime >= 3.0f)
					{
						m_CountTime = 0.0f;
						m_Index++;
					}
					else
					{
                        // Frames sit side by side in the animated sheet: index 0 to 3 gives X 0,
                        // 590, 1180 and 1770.
                        m_ImageRect.X = m_Index * 590;
                        m_ImageRect.Y = 0;
						m_SpriteBatch.Draw(m_AnimatedBox, m_MovesBoxPosition, m_ImageRect, Color.White, 0.0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
					}
                    // m_Index advances only when the timer expires, so each of the four frames
                    // shows for three seconds. After that only the final image is drawn.
				}
                // The final panel needs both m_Index at 4 and an open choice, so a back press in
                // Update, which clears m_ChoiceSelected, blanks it while m_IsTutorial stays true.
                if (m_ChoiceSelected && m_Index == 4)
                {
                    // draw the final image
                    m_SpriteBatch.Draw(m_TutorialElementsTextureSheet, m_MovesBoxPosition, m_MovesBoxRect, Color.White, 0.0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                }
                // A second back press, made after the first has cleared the choice, sets the flag
                // this branch reports.
                if (m_ShouldGoBack == true)
                {
                    return true;
                }
            }
            // False keeps the page open.
            return false;
            
        }
        #endregion // End of (MenuPage) Functions

    }
}
