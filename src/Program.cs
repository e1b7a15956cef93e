using System;

namespace OneNightYouCrazy
{
    public static class Program
    {
        /// <summary>
        /// Starts the game with the pad stand-in, which holds a virtual pad's buttons while their keys are held.
        /// </summary>
        [STAThread]
        static void Main()
        {
            using (Game1 game = new Game1())
            {
                game.Components.Add(new Microsoft.Xna.Framework.Input.VirtualPad(game));
                game.Run();
            }
        }
    }
}
