/*
 * Holds each player's keyboard and gamepad bindings in static structs and turns gamepad input into
 * per-action button states. Each frame UpdateControls copies the Current dictionaries into the
 * Previous ones and then reads the pads again, so WasGamePadKeyPress can find the frame a button
 * went down, while IsGamePadKeyPress and IsGamePadKeyReleased read only the current state.
 * InitControls must run first, because these methods index the dictionaries by action name and a
 * missing key throws. Gamepad bindings are 1-based button numbers, and -1 marks an action with no
 * button.
 */
namespace PlatformerEngine
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework.Input;
    using Soopah.Xna.Input;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Keyboard binding for each action of one player.
    /// </summary>
    [System.Serializable]
    public struct PlayerControlsStruct
    {
        public Keys Jump;
        public Keys Run;
        public Keys UseItem;
        public Keys Action;
        public Keys Pause;
        public Keys Up;
        public Keys Down;
        public Keys Left;
        public Keys Right;
        

        /// <summary>
        /// Clears every binding to 0, which in the Keys enum is Keys.None.
        /// </summary>
        public void Reset()
        {
            Pause = 0;
            Jump = 0; 
            Run = 0;
            UseItem = 0;
            Action = 0;
            Up = 0;
            Down = 0;
            Left = 0;

            Right = 0;
        }

        /// <summary>
        /// Arguments come in the order Jump, Run, UseItem, Action, Up, Down, Left, Right, Pause,
        /// with Pause last. So player one's defaults are Jump K, Run J, UseItem L, Action S, Up W,
        /// Down S, Left A, Right D and Pause Escape, and Action and Down share S.
        /// </summary>
        public PlayerControlsStruct(Keys inJump, Keys inRun, Keys inUseItem, Keys inAction, Keys inUp, Keys inDown, Keys inLeft, Keys inRight, Keys inPause)
        {
            Pause = inPause;
            Jump = inJump;
            Run = inRun;
            UseItem = inUseItem;
            Action = inAction;
            Up = inUp;
            Down = inDown;
            Left = inLeft;
            
            Right = inRight;
        }

        /// <summary>
        /// Sets the same fields as the constructor, for rebinding a struct that is already stored;
        /// because this is a struct, calling it on the static field changes that field itself.
        /// </summary>
        public void ResetToDefaultPlayerControlsStruct(Keys inJump, Keys inRun, Keys inUseItem, Keys inAction, Keys inUp, Keys inDown, Keys inLeft, Keys inRight, Keys inPause)
        {
            Pause = inPause;
            Jump = inJump;
            Run = inRun;
            UseItem = inUseItem;
            Action = inAction;
            Up = inUp;
            Down = inDown;
            Left = inLeft;
            Right = inRight;
        }
    }

    /// <summary>
    /// Gamepad binding for each action as a 1-based button number; UpdateControls subtracts 1 to
    /// index Buttons.List.
    /// </summary>
    [System.Serializable]
    public struct PlayerControlsStructForGamePad
    {
        public int Jump;
        public int Run;
        public int UseItem;
        public int Action;
        public int Pause;
        public int Up;
        public int Down;
        public int Left;
        public int Right;

        /// <summary>
        /// Sets every action to -1, the value that marks it as having no button.
        /// </summary>
        public void Reset()
        {
            Pause = -1;
            Jump = -1;
            Run = -1;
            UseItem = -1;
            Action = -1;
            Down = -1;
            Up = -1;
            Left = -1;

            Right = -1;
        }

        /// <summary>
        /// Same argument order as the keyboard struct, with Pause last.
        /// </summary>
        public PlayerControlsStructForGamePad(int inJump, int inRun, int inUseItem, int inAction, int inUp, int inDown, int inLeft, int inRight, int inPause)
        {
            Pause = inPause;
            Jump = inJump;
            Run = inRun;
            UseItem = inUseItem;
            Action = inAction;
            Up = inUp;
            Down = inDown;
            Left = inLeft;
            Right = inRight;
        }

        public void ResetToDefaultPlayerControlsStruct(int inJump, int inRun, int inUseItem, int inAction, int inUp, int inDown, int inLeft, int inRight, int inPause)
        {
            Pause = inPause;
            Jump = inJump;
            Run = inRun;
            UseItem = inUseItem;
            Action = inAction;
            Up = inUp;
            Down = inDown;
            Left = inLeft;
            Right = inRight;
        }
    }
    static class PlayerControl
    {
        /// <summary>
        /// Keyed by the nine action names used in InitControls; any other name passed to the query
        /// methods throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<string, ButtonState> CurrentButtonStates = new Dictionary<string, ButtonState>();
        public static Dictionary<string, ButtonState> CurrentButtonStatesPlayerTwo = new Dictionary<string, ButtonState>();
        /// <summary>
        /// Last frame's states, set by UpdateControls just before it reads the pad again.
        /// </summary>
        public static Dictionary<string, ButtonState> PreviousButtonStates = new Dictionary<string, ButtonState>();
        public static Dictionary<string, ButtonState> PreviousButtonStatesPlayerTwo = new Dictionary<string, ButtonState>();

        /// <summary>
        /// While true, UpdateControls leaves every state as it is, so a press seen just before the
        /// pause keeps reading as a new press on each query.
        /// </summary>
        public static bool PauseControls = false;
        public static PlayerControlsStruct PlayerOneControlStruct = new PlayerControlsStruct(Keys.K, Keys.J, Keys.L, Keys.S, Keys.W, Keys.S, Keys.A, Keys.D, Keys.Escape);
        public static PlayerControlsStruct PlayerTwoControlStruct = new PlayerControlsStruct(Keys.NumPad2, Keys.NumPad1, Keys.NumPad3, Keys.Down, Keys.Up, Keys.Down, Keys.Left, Keys.Right, Keys.NumPad4);

        /// <summary>
        /// Player one's pad: Jump button 1, Run 3, UseItem 2, Action 4, Pause 10. The four
        /// directions are -1 because UpdateControls reads them from the stick and D-pad instead.
        /// </summary>
        public static PlayerControlsStructForGamePad PlayerOneControlStructGamePad = new PlayerControlsStructForGamePad(
            1,
            3,
            2,
            4,
            -1,
            -1,
            -1,
            -1,
            10
            );

        public static PlayerControlsStructForGamePad PlayerTwoControlStructGamePad = new PlayerControlsStructForGamePad(
            1,
            3,
            2,
            4,
            -1,
            -1,
            -1,
            -1,
            10
            );



        /// <summary>
        /// Set only inside UpdateControls, and only when the config screen marks that player as
        /// using a pad; ReturnGamePadKeyThatsPressed reads these fields directly.
        /// </summary>
        public static Soopah.Xna.Input.DirectInputGamepad PlayerOneCurrentGamePad;
        public static Soopah.Xna.Input.DirectInputGamepad PlayerTwoGamePad;
        public static DirectInputThumbSticks PlayerOneThumbsticks;

       
        /// <summary>
        /// Use a function so that it initializes the previous button states 
        /// at the start of the game, so that invalid initialization catch
        /// NULLS
        /// </summary>
        public static void InitControls()
        {
            // Every action starts as Released in all four dictionaries, so each key exists before
            // UpdateControls copies Current into Previous, and a button held on the first read
            // counts as a new press.
            PreviousButtonStates["Jump"] = ButtonState.Released;
            PreviousButtonStates["Action"] = ButtonState.Released;
            PreviousButtonStates["UseItem"] = ButtonState.Released;
            PreviousButtonStates["Run"] = ButtonState.Released;
            PreviousButtonStates["Pause"] = ButtonState.Released;
            PreviousButtonStates["Up"] = ButtonState.Released;
            PreviousButtonStates["Down"] = ButtonState.Released;
            PreviousButtonStates["Left"] = ButtonState.Released;
            PreviousButtonStates["Right"] = ButtonState.Released;

            
            PreviousButtonStatesPlayerTwo["Jump"] = ButtonState.Released;
            PreviousButtonStatesPlayerTwo["Action"] = ButtonState.Released;
            PreviousButtonStatesPlayerTwo["UseItem"] = ButtonState.Released;
            PreviousButtonStatesPlayerTwo["Run"] = ButtonState.Released;
            PreviousButtonStatesPlayerTwo["Pause"] = ButtonState.Released;
            PreviousButtonStatesPlayerTwo["Up"] = ButtonState.Released;
            PreviousButtonStatesPlayerTwo["Down"] = ButtonState.Released;
            PreviousButtonStatesPlayerTwo["Left"] = ButtonState.Released;
            PreviousButtonStatesPlayerTwo["Right"] = ButtonState.Released;


            CurrentButtonStates["Jump"] = ButtonState.Released;
            CurrentButtonStates["Action"] = ButtonState.Released;
            CurrentButtonStates["UseItem"] = ButtonState.Released;
            CurrentButtonStates["Run"] = ButtonState.Released;
            CurrentButtonStates["Pause"] = ButtonState.Released;
            CurrentButtonStates["Up"] = ButtonState.Released;
            CurrentButtonStates["Down"] = ButtonState.Released;
            CurrentButtonStates["Left"] = ButtonState.Released;
            CurrentButtonStates["Right"] = ButtonState.Released;


            CurrentButtonStatesPlayerTwo["Jump"] = ButtonState.Released;
            CurrentButtonStatesPlayerTwo["Action"] = ButtonState.Released;
            CurrentButtonStatesPlayerTwo["UseItem"] = ButtonState.Released;
            CurrentButtonStatesPlayerTwo["Run"] = ButtonState.Released;
            CurrentButtonStatesPlayerTwo["Pause"] = ButtonState.Released;
            CurrentButtonStatesPlayerTwo["Up"] = ButtonState.Released;
            CurrentButtonStatesPlayerTwo["Down"] = ButtonState.Released;
            CurrentButtonStatesPlayerTwo["Left"] = ButtonState.Released;
            CurrentButtonStatesPlayerTwo["Right"] = ButtonState.Released;
            
        }

        /// <summary>
        /// Player one is handled first, then player two; each copies Current into Previous and then
        /// reads the pad, so the two dictionaries are always one frame apart.
        /// </summary>
        public static void UpdateControls()
        {

            // With no pad attached nothing changes, and the states keep their last values.
            if (DirectInputGamepad.Gamepads.Count == 0) { return; }

            if (ConfigControlScreen.m_IsGamePadForPlayerOne == true)
            {
                // Player one always uses the first pad.
                PlayerOneCurrentGamePad = DirectInputGamepad.Gamepads[0];
                // When controls are paused the method returns here, which also skips player two's
                // update.
                if (!(PauseControls))
                {
                    // This copy must come before the new read, or Previous would equal Current and
                    // no press would be seen.
                    PreviousButtonStates["Jump"] = CurrentButtonStates["Jump"];
                    PreviousButtonStates["Action"] = CurrentButtonStates["Action"];
                    PreviousButtonStates["UseItem"] = CurrentButtonStates["UseItem"];
                    PreviousButtonStates["Run"] = CurrentButtonStates["Run"];
                    PreviousButtonStates["Pause"] = CurrentButtonStates["Pause"];
                    PreviousButtonStates["Up"] = CurrentButtonStates["Up"];
                    PreviousButtonStates["Down"] = CurrentButtonStates["Down"];
                    PreviousButtonStates["Left"] = CurrentButtonStates["Left"];
                    PreviousButtonStates["Right"] = CurrentButtonStates["Right"];

                    // Bindings are 1-based, so Jump = 1 reads List[0]. Action is not read from the
                    // pad here, so its entry keeps whatever value it already had.
                    CurrentButtonStates["Pause"] = PlayerOneCurrentGamePad.Buttons.List[PlayerOneControlStructGamePad.Pause - 1];
                    CurrentButtonStates["Jump"] = PlayerOneCurrentGamePad.Buttons.List[PlayerOneControlStructGamePad.Jump - 1];
                    CurrentButtonStates["UseItem"] = PlayerOneCurrentGamePad.Buttons.List[PlayerOneControlStructGamePad.UseItem - 1];
                    CurrentButtonStates["Run"] = PlayerOneCurrentGamePad.Buttons.List[PlayerOneControlStructGamePad.Run - 1];

                    // A stick Y of 0.5 or more counts as Down and below -0.5 as Up, each also set
                    // by the D-pad. For example, Y = 0.7 gives Down pressed and Up released, and Y
                    // = 0.3 gives neither; exactly -0.5 is not Up.
                    if (PlayerOneCurrentGamePad.ThumbSticks.Left.Y >= 0.5f || PlayerOneCurrentGamePad.DPad.Down == ButtonState.Pressed) { CurrentButtonStates["Down"] = ButtonState.Pressed; }
                    else { CurrentButtonStates["Down"] = ButtonState.Released; }

                    if (PlayerOneCurrentGamePad.ThumbSticks.Left.Y < -0.5f || PlayerOneCurrentGamePad.DPad.Up == ButtonState.Pressed) { CurrentButtonStates["Up"] = ButtonState.Pressed; }
                    else { CurrentButtonStates["Up"] = ButtonState.Released; }

                    // Same rule on the X axis: 0.5 or more is Right, below -0.5 is Left, or the
                    // matching D-pad button.
                    if (PlayerOneCurrentGamePad.ThumbSticks.Left.X >= 0.5f || PlayerOneCurrentGamePad.DPad.Right == ButtonState.Pressed) { CurrentButtonStates["Right"] = ButtonState.Pressed; }
                    else { CurrentButtonStates["Right"] = ButtonState.Released; }

                    if (PlayerOneCurrentGamePad.ThumbSticks.Left.X < -0.5f || PlayerOneCurrentGamePad.DPad.Left == ButtonState.Pressed) { CurrentButtonStates["Left"] = ButtonState.Pressed; }
                    else { CurrentButtonStates["Left"] = ButtonState.Released; }
                }
                else
                { return; }
            }

            if (ConfigControlScreen.m_IsGamePadForPlayerTwo == true)
            {
                // With only one pad attached, player two reads the same pad as player one.
                if (DirectInputGamepad.Gamepads.Count == 1)
                    PlayerTwoGamePad = DirectInputGamepad.Gamepads[0];
                else
                    PlayerTwoGamePad = DirectInputGamepad.Gamepads[1];
                

                // Pausing here only skips player two's own update; there is no early return.
                if (!(PauseControls))
                {
                    PreviousButtonStatesPlayerTwo["Jump"] = CurrentButtonStatesPlayerTwo["Jump"];
                    PreviousButtonStatesPlayerTwo["Action"] = CurrentButtonStatesPlayerTwo["Action"];
                    PreviousButtonStatesPlayerTwo["UseItem"] = CurrentButtonStatesPlayerTwo["UseItem"];
                    PreviousButtonStatesPlayerTwo["Run"] = CurrentButtonStatesPlayerTwo["Run"];
                    PreviousButtonStatesPlayerTwo["Pause"] = CurrentButtonStatesPlayerTwo["Pause"];
                    PreviousButtonStatesPlayerTwo["Up"] = CurrentButtonStatesPlayerTwo["Up"];
                    PreviousButtonStatesPlayerTwo["Down"] = CurrentButtonStatesPlayerTwo["Down"];
                    PreviousButtonStatesPlayerTwo["Left"] = CurrentButtonStatesPlayerTwo["Left"];
                    PreviousButtonStatesPlayerTwo["Right"] = CurrentButtonStatesPlayerTwo["Right"];

                    CurrentButtonStatesPlayerTwo["Pause"] = PlayerTwoGamePad.Buttons.List[PlayerTwoControlStructGamePad.Pause - 1];
                    CurrentButtonStatesPlayerTwo["Jump"] = PlayerTwoGamePad.Buttons.List[PlayerTwoControlStructGamePad.Jump - 1];
                    CurrentButtonStatesPlayerTwo["UseItem"] = PlayerTwoGamePad.Buttons.List[PlayerTwoControlStructGamePad.UseItem - 1];
                    CurrentButtonStatesPlayerTwo["Run"] = PlayerTwoGamePad.Buttons.List[PlayerTwoControlStructGamePad.Run - 1];

                    // Same stick and D-pad rules as player one, with the same 0.5 limits.
                    if (PlayerTwoGamePad.ThumbSticks.Left.Y >= 0.5f || PlayerTwoGamePad.DPad.Down == ButtonState.Pressed) { CurrentButtonStatesPlayerTwo["Down"] = ButtonState.Pressed; }
                    else { CurrentButtonStatesPlayerTwo["Down"] = ButtonState.Released; }

                    if (PlayerTwoGamePad.ThumbSticks.Left.Y < -0.5f || PlayerTwoGamePad.DPad.Up == ButtonState.Pressed) { CurrentButtonStatesPlayerTwo["Up"] = ButtonState.Pressed; }
                    else { CurrentButtonStatesPlayerTwo["Up"] = ButtonState.Released; }

                    if (PlayerTwoGamePad.ThumbSticks.Left.X >= 0.5f || PlayerTwoGamePad.DPad.Right == ButtonState.Pressed) { CurrentButtonStatesPlayerTwo["Right"] = ButtonState.Pressed; }
                    else { CurrentButtonStatesPlayerTwo["Right"] = ButtonState.Released; }

                    if (PlayerTwoGamePad.ThumbSticks.Left.X < -0.5f || PlayerTwoGamePad.DPad.Left == ButtonState.Pressed) { CurrentButtonStatesPlayerTwo["Left"] = ButtonState.Pressed; }
                    else { CurrentButtonStatesPlayerTwo["Left"] = ButtonState.Released; }
                    
                }
            }
        }

        public static int GetGamePadCount()
        {
            return DirectInputGamepad.Gamepads.Count;
        }

        /// <summary>
        /// Finds a button to bind by returning the 1-based number of the lowest-index button now
        /// pressed; for example, if buttons at indexes 0 and 2 are down, it returns 1. Returns -1
        /// when nothing is pressed or no pad is attached.
        /// </summary>
        public static int ReturnGamePadKeyThatsPressed(bool isPlayerOne)
        {
            if (DirectInputGamepad.Gamepads.Count == 0) { return -1; }
            
            if (isPlayerOne == true)
            {
                for (int i = 0; i < PlayerOneCurrentGamePad.Buttons.List.Count; i++)
                {
                    if (PlayerOneCurrentGamePad.Buttons.List[i] == ButtonState.Pressed)
                    {
                        return i + 1;
                    }
                }
            }
            else
            {
                for (int i = 0; i < PlayerTwoGamePad.Buttons.List.Count; i++)
                {
                    if (PlayerTwoGamePad.Buttons.List[i] == ButtonState.Pressed)
                    {
                        return i + 1;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// True only on the frame an action goes from Released to Pressed, so a held button counts
        /// once. Returns false with no pad attached.
        /// </summary>
        public static bool WasGamePadKeyPress(string inActionName, bool IsPlayerOne)
        {
            if (DirectInputGamepad.Gamepads.Count == 0) { return false; }

            if (IsPlayerOne == true)
            {
                return CurrentButtonStates[inActionName] == ButtonState.Pressed &&
                        PreviousButtonStates[inActionName] == ButtonState.Released;
            }
            else
            {
                return CurrentButtonStatesPlayerTwo[inActionName] == ButtonState.Pressed &&
                        PreviousButtonStatesPlayerTwo[inActionName] == ButtonState.Released;
            }
        }

        /// <summary>
        /// Level check: true on every frame the action is held.
        /// </summary>
        public static bool IsGamePadKeyPress(string inActionName, bool IsPlayerOne)
        {
            if (DirectInputGamepad.Gamepads.Count == 0) { return false; }

            if (IsPlayerOne == true)
            { return CurrentButtonStates[inActionName] == ButtonState.Pressed; }
            else
            { return CurrentButtonStatesPlayerTwo[inActionName] == ButtonState.Pressed; }
        }

        public static bool IsGamePadKeyReleased(string inActionName, bool IsPlayerOne)
        {
            // With no pad attached every action reads as released.
            if (DirectInputGamepad.Gamepads.Count == 0) { return true; }

            if (IsPlayerOne == true)
            { return CurrentButtonStates[inActionName] == ButtonState.Released; }
            else
            { return CurrentButtonStatesPlayerTwo[inActionName] == ButtonState.Released; }
            
        }

        /// <summary>
        /// Clears one set of bindings: keyboard bindings go to Keys.None, pad bindings go to -1.
        /// </summary>
        public static void ResetPlayerControls(bool isPlayerOne, bool isGamePad)
        {
            if (isGamePad == false)
            {
                if (isPlayerOne == true)
                { PlayerOneControlStruct.Reset(); }
                else
                { PlayerTwoControlStruct.Reset(); }
            }
            else
            {
                if (isPlayerOne == true)
                { PlayerOneControlStructGamePad.Reset(); }
                else
                { PlayerTwoControlStructGamePad.Reset(); }
            }
        }

        /// <summary>
        /// Restores both the keyboard and pad bindings of one player to the same values as the
        /// field initializers above, so the two sets of numbers must be changed together.
        /// </summary>
        public static void ResetToDefault(bool isPlayerOne)
        {


            if (isPlayerOne == true)
            { PlayerOneControlStruct.ResetToDefaultPlayerControlsStruct(Keys.K, Keys.J, Keys.L, Keys.S, Keys.W, Keys.S, Keys.A, Keys.D, Keys.Escape); }
            else
            { PlayerTwoControlStruct.ResetToDefaultPlayerControlsStruct(Keys.NumPad2, Keys.NumPad1, Keys.NumPad3, Keys.Down, Keys.Up, Keys.Down, Keys.Left, Keys.Right, Keys.NumPad4); }


            if (isPlayerOne == true)
            {
                // Same order as the constructor: Jump 1, Run 3, UseItem 2, Action 4, four
                // directions unbound, Pause 10.
                PlayerOneControlStructGamePad.ResetToDefaultPlayerControlsStruct(
                (int)1,
                (int)3,
                (int)2,
                (int)4,
                (int)-1,
                (int)-1,
                (int)-1,
                (int)-1,
                (int)10
                );
            }
            else
            {
                PlayerTwoControlStructGamePad.ResetToDefaultPlayerControlsStruct(
                (int)1,
                (int)3,
                (int)2,
                (int)4,
                (int)-1,
                (int)-1,
                (int)-1,
                (int)-1,
                (int)10
                );
            }
        }

    }
}
