using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using OneNightYouCrazy;
using Xunit;
[assembly: CollectionBehavior(DisableTestParallelization = true)]
namespace GameTests
{
    /// <summary>
    /// Runs the real Game1 with the pad stand-in, as Program does, and plays a script on it: a
    /// script yields null to let a frame pass, or another script to play it first.
    /// </summary>
    public class Harness : GameComponent
    {
        /// <summary>The eight rooms of the house.</summary>
        public static readonly string[] Rooms = { "kitchen", "family", "dining", "dhall", "uhall", "basement", "bedroom", "office" };

        public readonly Game1 Game1;
        public readonly VirtualPad Pad;
        public readonly HashSet<string> Messages = new HashSet<string>();
        private readonly Stack<IEnumerator> scripts = new Stack<IEnumerator>();
        private Exception failure;

        // MonoGame takes the first thread that uses it for its UI thread, so every game runs on this one.
        private static readonly BlockingCollection<Action> gameThreadWork = StartGameThread();

        private static BlockingCollection<Action> StartGameThread()
        {
            BlockingCollection<Action> work = new BlockingCollection<Action>();
            new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); }) { IsBackground = true }.Start();
            return work;
        }

        public static void Play(Func<Harness, IEnumerable> script)
        {
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                gameThreadWork.Add(() =>
                {
                    try
                    {
                        Run(script);
                    }
                    catch (Exception e)
                    {
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                    done.Set();
                });
                done.Wait();
            }
            error?.Throw();
        }

        private static void Run(Func<Harness, IEnumerable> script)
        {
            Game1 game = new Game1();
            game.IsFixedTimeStep = false;
            VirtualPad pad = new VirtualPad(game);
            game.Components.Add(pad);
            Harness harness = new Harness(game, pad, script);
            game.Components.Add(harness);
            game.Run();
            // The pad outlives its game: the next game starts with its buttons up.
            Array.Clear(pad.Held);
            pad.Update(null);
            // The game has quit: it leaves its match, as it would on the network.
            harness.Get<Microsoft.Xna.Framework.Net.NetworkSession>("networkSession")?.Dispose();
            if (harness.failure != null)
            {
                throw new Exception("The script failed", harness.failure);
            }
        }

        private Harness(Game1 game, VirtualPad pad, Func<Harness, IEnumerable> script) : base(game)
        {
            Game1 = game;
            Pad = pad;
            scripts.Push(script(this).GetEnumerator());
        }

        public override void Update(GameTime gameTime)
        {
            foreach (string message in Get<string[]>("mpmessages"))
            {
                Messages.Add(message);
            }
            try
            {
                while (scripts.Count > 0)
                {
                    if (!scripts.Peek().MoveNext())
                    {
                        scripts.Pop();
                    }
                    else if (scripts.Peek().Current is IEnumerable inner)
                    {
                        scripts.Push(inner.GetEnumerator());
                    }
                    else
                    {
                        return;
                    }
                }
                Game.Exit();
            }
            catch (Exception e)
            {
                failure = e;
                scripts.Clear();
                Game.Exit();
            }
        }

        public T Get<T>(string name)
        {
            return (T)Field(name).GetValue(Game1);
        }

        public void Set(string name, object value)
        {
            Field(name).SetValue(Game1, value);
        }

        private static FieldInfo Field(string name)
        {
            return typeof(Game1).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public ContentLoader Loader => Get<ContentLoader>("_contentLoader");

        /// <summary>Waits, a frame at a time, until the condition holds.</summary>
        public IEnumerable Until(Func<bool> condition, string what, int frames = 30000)
        {
            for (int i = 0; !condition(); i++)
            {
                if (i >= frames)
                {
                    throw new TimeoutException("Waited in vain for " + what + "; the view is " + Game1.my_camera + ", shots loaded " + Loader.total_shots + " done " + Loader.LoadingDone + " drawn " + Game1.draw_loaded + " " + Game1.load_timer);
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
        public IEnumerable Press(int button, int frames = 3)
        {
            Pad.Held[button] = true;
            yield return Frames(frames);
            Pad.Held[button] = false;
            yield return Frames(frames);
        }

        /// <summary>Picks the player and waits until the house shows.</summary>
        public IEnumerable Boot()
        {
            yield return Press(VirtualPad.A);
            yield return Until(() => !Game1.loading && !Game1.black_screen && !Game1.change_camera, "the house");
        }

        /// <summary>Puts the player in a view, as spawn_random_room does.</summary>
        public IEnumerable Enter(string camera)
        {
            Game1.my_camera = camera;
            Game1.old_camera = camera;
            Game1.final_target = camera;
            Game1.change_camera = true;
            yield return Until(() => !Game1.change_camera, camera);
            yield return Frames(2);
        }

        /// <summary>Looks left or right until the view shows camera_shots[index].</summary>
        public IEnumerable Look(int index)
        {
            int button = index < Game1.camera_index ? VirtualPad.DPadLeft : VirtualPad.DPadRight;
            Pad.Held[button] = true;
            yield return Until(() => Game1.camera_index == index, "index " + index);
            Pad.Held[button] = false;
            yield return Frames(3);
        }

        /// <summary>Uses the exit in view, with the button it asks for, and waits to arrive.</summary>
        public IEnumerable Go(int button, string arrival)
        {
            string before = Game1.my_camera;
            Pad.Held[button] = true;
            yield return Until(() => Game1.my_camera != before, "the walk to " + arrival, 100);
            Pad.Held[button] = false;
            yield return Until(() => Game1.my_camera == arrival && !Game1.change_camera, arrival);
        }

        /// <summary>Moves the computer's cursor to a row and waits until it takes input again.</summary>
        public IEnumerable Menu(int row)
        {
            yield return Until(() => Get<float>("computer_pulse") == 100 && Get<Vector2>("teddy_head_pos").Y == Get<int>("menu_option") * 40 + 160, "the menu");
            while (Get<int>("menu_option") != row)
            {
                yield return Press(Get<int>("menu_option") < row ? VirtualPad.DPadDown : VirtualPad.DPadUp);
                yield return Until(() => Get<Vector2>("teddy_head_pos").Y == Get<int>("menu_option") * 40 + 160, "the cursor");
            }
        }

        /// <summary>Starts Single Player on the kitchen's computer and waits for the first room.</summary>
        public IEnumerable SinglePlayer()
        {
            yield return Enter("kitchen");
            yield return Look(5);
            yield return Go(VirtualPad.A, "dcomputer");
            yield return Menu(0);
            yield return Press(VirtualPad.A);
            Assert.True(Get<bool>("real_game"));
            yield return Until(() => !Game1.black_screen && !Game1.change_camera, "the match");
        }

        /// <summary>Waits through the kill and the fade until the match has ended.</summary>
        public IEnumerable Death()
        {
            yield return Until(() => Game1.my_camera == "kill_cam" || Game1.my_camera == "doom_closet", "the kill", 3000);
            Assert.Equal(1f, Get<float>("red_screen"));
            Assert.True(Get<bool>("screen_shake"));
            yield return Until(() => !Get<bool>("real_game"), "the end of the match");
            yield return Until(() => !Game1.black_screen && !Game1.change_camera, "the house again");
        }
    }
}
