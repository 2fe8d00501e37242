// Stands in for Soopah.Xna.Input (DirectInput gamepads for XNA), over MonoGame's Joystick.
// Every read of a pad's Buttons, ThumbSticks or DPad reports the joystick as it is now; nothing
// needs polling. Axes keep DirectInput's sense, which is SDL's too: X >= 0.5 is right, Y >= 0.5 is down.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Soopah.Xna.Input
{
    public class DirectInputGamepad
    {
        static readonly Dictionary<int, DirectInputGamepad> known = new Dictionary<int, DirectInputGamepad>();
        readonly int index;

        DirectInputGamepad(int index)
        {
            this.index = index;
        }

        /// <summary>The joysticks connected now, in MonoGame's joystick order (a new list on every read).</summary>
        public static List<DirectInputGamepad> Gamepads
        {
            get
            {
                List<DirectInputGamepad> pads = new List<DirectInputGamepad>();
                for (int i = 0; i <= Joystick.LastConnectedIndex; i++)
                {
                    if (!Joystick.GetCapabilities(i).IsConnected)
                        continue;
                    if (!known.TryGetValue(i, out DirectInputGamepad pad))
                        known[i] = pad = new DirectInputGamepad(i);
                    pads.Add(pad);
                }
                return pads;
            }
        }

        public DirectInputButtons Buttons => new DirectInputButtons(Joystick.GetState(index));
        public DirectInputThumbSticks ThumbSticks => new DirectInputThumbSticks(Joystick.GetState(index));
        public DirectInputDPad DPad => new DirectInputDPad(Joystick.GetState(index));
    }

    public class DirectInputButtons
    {
        /// <summary>Every button of the pad (button n of the game's 1-based numbering is List[n - 1]),
        /// padded with Released to at least 10.</summary>
        public List<ButtonState> List { get; }

        internal DirectInputButtons(JoystickState state)
        {
            List = new List<ButtonState>(state.Buttons ?? Array.Empty<ButtonState>());
            while (List.Count < 10)
                List.Add(ButtonState.Released);
        }
    }

    public struct DirectInputThumbSticks
    {
        /// <summary>Axes 0 and 1 scaled to -1..1; Y grows downwards.</summary>
        public Vector2 Left { get; }

        internal DirectInputThumbSticks(JoystickState state)
        {
            Left = new Vector2(Axis(state, 0), Axis(state, 1));
        }

        static float Axis(JoystickState state, int i)
        {
            if (state.Axes == null || state.Axes.Length <= i)
                return 0f;
            return MathHelper.Clamp(state.Axes[i] / 32767f, -1f, 1f);
        }
    }

    public struct DirectInputDPad
    {
        /// <summary>The first hat of the pad; Released on every side when it has none.</summary>
        public ButtonState Up { get; }
        public ButtonState Down { get; }
        public ButtonState Left { get; }
        public ButtonState Right { get; }

        internal DirectInputDPad(JoystickState state)
        {
            bool has = state.Hats != null && state.Hats.Length > 0;
            Up = has ? state.Hats[0].Up : ButtonState.Released;
            Down = has ? state.Hats[0].Down : ButtonState.Released;
            Left = has ? state.Hats[0].Left : ButtonState.Released;
            Right = has ? state.Hats[0].Right : ButtonState.Released;
        }
    }
}
