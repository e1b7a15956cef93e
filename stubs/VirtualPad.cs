// Stand-in for the console's gamepad: this machine has none. It attaches one virtual game
// controller through SDL, which MonoGame then reports as a connected pad, and holds its buttons
// while their keys are held: A, B, X and Y for those buttons, Enter for Start, the arrow keys for
// the D-pad. A real pad keeps working beside it.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Input
{
    public class VirtualPad : GameComponent
    {
        // SDL's button numbers for a game controller.
        public const int A = 0, B = 1, X = 2, Y = 3, Start = 6, DPadUp = 11, DPadDown = 12, DPadLeft = 13, DPadRight = 14;

        private static readonly Keys[] keys = { Keys.A, Keys.B, Keys.X, Keys.Y, Keys.Enter, Keys.Up, Keys.Down, Keys.Left, Keys.Right };
        private static readonly int[] keyButtons = { A, B, X, Y, Start, DPadUp, DPadDown, DPadLeft, DPadRight };

        /// <summary>Buttons held without their keys, by SDL's button number.</summary>
        public readonly bool[] Held = new bool[15];

        // One virtual controller serves every game of the process: MonoGame sees four pads at most.
        private static IntPtr joystick;

        public VirtualPad(Game game) : base(game)
        {
        }

        public override void Initialize()
        {
            if (joystick != IntPtr.Zero)
            {
                return;
            }
            int index = SDL_JoystickAttachVirtual(1, 6, Held.Length, 0);
            if (index < 0)
            {
                throw new InvalidOperationException("SDL could not attach the virtual pad.");
            }
            joystick = SDL_JoystickOpen(index);
        }

        public override void Update(GameTime gameTime)
        {
            bool[] down = (bool[])Held.Clone();
            KeyboardState keyboard = Keyboard.GetState();
            for (int i = 0; i < keys.Length; i++)
            {
                down[keyButtons[i]] |= keyboard.IsKeyDown(keys[i]);
            }
            for (int button = 0; button < down.Length; button++)
            {
                SDL_JoystickSetVirtualButton(joystick, button, (byte)(down[button] ? 1 : 0));
            }
        }

        private const string Sdl = "libSDL2-2.0.so.0";

        [DllImport(Sdl)]
        private static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);

        [DllImport(Sdl)]
        private static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport(Sdl)]
        private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
    }
}
