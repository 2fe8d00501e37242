using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GameLibraries
{
    /// <summary>
    /// The input service the game's screens fetch from Game.Services.
    /// </summary>
    public interface IInputHandler
    {
        KeyboardHandler KeyboardState { get; }
        ButtonHandler ButtonHandler { get; }
        MouseState MouseState { get; }
        MouseState PreviousMouseState { get; }
    }

    /// <summary>
    /// Reads keyboard, mouse and game pads once a frame, keeping the previous frame's state so
    /// presses and releases can be told from holds. Registers itself as the IInputHandler service.
    /// </summary>
    public class InputHandler : GameComponent, IInputHandler
    {
        public enum ButtonType { MoveUpButton, MoveDownButton, ButtonUp, ButtonDown }

        private KeyboardHandler m_KeyboardHandler = new KeyboardHandler();
        private ButtonHandler m_ButtonHandler = new ButtonHandler();
        private MouseState m_MouseState;
        private MouseState m_PreviousMouseState;

        public InputHandler(Game game)
            : base(game)
        {
            game.Services.AddService(typeof(IInputHandler), this);
        }

        public KeyboardHandler KeyboardState { get { return m_KeyboardHandler; } }
        public ButtonHandler ButtonHandler { get { return m_ButtonHandler; } }
        public MouseState MouseState { get { return m_MouseState; } }
        public MouseState PreviousMouseState { get { return m_PreviousMouseState; } }

        public override void Update(GameTime gameTime)
        {
            for (int i = 0; i < ButtonHandler.MaxPlayers; i++)
            {
                m_ButtonHandler.Update(i, GamePad.GetState(i));
            }
            Update(Keyboard.GetState(), Mouse.GetState());
            base.Update(gameTime);
        }

        /// <summary>
        /// Takes this frame's keyboard and mouse state, keeping the last frame's.
        /// </summary>
        public void Update(KeyboardState keyboardState, MouseState mouseState)
        {
            m_KeyboardHandler.Update(keyboardState);
            m_PreviousMouseState = m_MouseState;
            m_MouseState = mouseState;
        }
    }

    /// <summary>
    /// This frame's and last frame's keyboard state.
    /// </summary>
    public class KeyboardHandler
    {
        private KeyboardState m_State;
        private KeyboardState m_PreviousState;

        /// <summary>
        /// Makes the current state the previous one and takes the new one.
        /// </summary>
        public void Update(KeyboardState newState)
        {
            m_PreviousState = m_State;
            m_State = newState;
        }

        public bool IsKeyDown(Keys key)
        {
            return m_State.IsKeyDown(key);
        }

        /// <summary>Down this frame, up the last: true once per press.</summary>
        public bool WasKeyPressed(Keys key)
        {
            return m_State.IsKeyDown(key) && m_PreviousState.IsKeyUp(key);
        }

        /// <summary>Down this frame and the last.</summary>
        public bool IsHoldingKey(Keys key)
        {
            return m_State.IsKeyDown(key) && m_PreviousState.IsKeyDown(key);
        }

        /// <summary>Up this frame, down the last.</summary>
        public bool HasReleasedKey(Keys key)
        {
            return m_State.IsKeyUp(key) && m_PreviousState.IsKeyDown(key);
        }

        public Keys[] GetAllPressedKeys()
        {
            return m_State.GetPressedKeys();
        }
    }

    /// <summary>
    /// This frame's and last frame's XNA game pad state of each player.
    /// </summary>
    public class ButtonHandler
    {
        public const int MaxPlayers = 4;
        private const float StickThreshold = 0.5f;

        private GamePadState[] m_States = new GamePadState[MaxPlayers];
        private GamePadState[] m_PreviousStates = new GamePadState[MaxPlayers];

        public void Update(int player, GamePadState newState)
        {
            m_PreviousStates[player] = m_States[player];
            m_States[player] = newState;
        }

        /// <summary>
        /// True the frame the direction goes down: up (MoveUpButton, ButtonUp) or down
        /// (MoveDownButton, ButtonDown), on the d-pad or the left stick.
        /// </summary>
        public bool WasButtonPressed(int player, InputHandler.ButtonType button)
        {
            return IsDown(m_States[player], button) && !IsDown(m_PreviousStates[player], button);
        }

        /// <summary>
        /// True while the left stick points down, within a narrow cone around straight down.
        /// </summary>
        public bool CheckIfAnalogPreciselyDown(int controller)
        {
            Vector2 stick = m_States[controller].ThumbSticks.Left;
            return stick.Y <= -StickThreshold && System.Math.Abs(stick.X) < -stick.Y * 0.5f;
        }

        private static bool IsDown(GamePadState state, InputHandler.ButtonType button)
        {
            if (button == InputHandler.ButtonType.MoveUpButton || button == InputHandler.ButtonType.ButtonUp)
            {
                return state.DPad.Up == ButtonState.Pressed || state.ThumbSticks.Left.Y >= StickThreshold;
            }
            return state.DPad.Down == ButtonState.Pressed || state.ThumbSticks.Left.Y <= -StickThreshold;
        }
    }
}
