using System;
using System.Collections;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using OneNightYouCrazy;
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
namespace GameTests
{
    public class Harness : GameComponent
    {
        public readonly Game1 Game1;
        public readonly VirtualPad Pad;
        private readonly IEnumerator script;
        public Exception Failure;

        public static Harness Play(Func<Harness, IEnumerable> script)
        {
            Game1 game = new Game1();
            game.IsFixedTimeStep = false;
            VirtualPad pad = new VirtualPad(game);
            game.Components.Add(pad);
            Harness harness = new Harness(game, pad, script);
            game.Components.Add(harness);
            game.Run();
            if (harness.Failure != null)
            {
                throw new Exception("The script failed", harness.Failure);
            }
            return harness;
        }

        private Harness(Game1 game, VirtualPad pad, Func<Harness, IEnumerable> script) : base(game)
        {
            Game1 = game;
            Pad = pad;
            this.script = script(this).GetEnumerator();
        }

        public override void Update(GameTime gameTime)
        {
            try
            {
                if (!script.MoveNext())
                {
                    Game.Exit();
                }
            }
            catch (Exception e)
            {
                Failure = e;
                Game.Exit();
            }
        }

        public T Get<T>(string name)
        {
            return (T)typeof(Game1).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(Game1);
        }

        public void Set(string name, object value)
        {
            typeof(Game1).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(Game1, value);
        }

        public ContentLoader Loader => Get<ContentLoader>("_contentLoader");

        /// <summary>Waits, a frame at a time, until the condition holds.</summary>
        public IEnumerable Until(Func<bool> condition, string what, int frames = 20000)
        {
            for (int i = 0; !condition(); i++)
            {
                if (i >= frames)
                {
                    throw new TimeoutException("Waited in vain for " + what);
                }
                yield return null;
            }
        }

        public IEnumerable Frames(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                yield return null;
            }
        }

        /// <summary>Holds a button for some frames, then lets it go for as many.</summary>
        public IEnumerable Press(int button, int frames = 4)
        {
            Pad.Held[button] = true;
            foreach (object frame in Frames(frames)) yield return frame;
            Pad.Held[button] = false;
            foreach (object frame in Frames(frames)) yield return frame;
        }
    }
}
