/*
 * Drives the game through its title, loading screen and house by handing Harness.Play one iterator
 * per test. Each iterator yields harness steps, such as frames, presses, waits and walks between
 * rooms, and checks the game's state between them. The game's fields are read and written by name
 * through Get, while camera and loading state come from Game1 and the loader. Every test except
 * the first two yields h.Boot() before anything else.
 */
using System.Collections;
using System.Diagnostics;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace GameTests
{
    public class HouseTests
    {
        [Fact]
        public void TitleThenAPicksThePlayerAndShowsTheLoadingScreen()
        {
            Harness.Play(h => Start(h));
        }

        private static IEnumerable Start(Harness h)
        {
            yield return h.Frames(10);
            // Ten frames on the title leave player_found false, and it becomes true only after the
            // A press.
            Assert.False(h.Get<bool>("player_found"));
            yield return h.Press(VirtualPad.A);
            Assert.True(h.Get<bool>("player_found"));
            yield return h.Until(() => h.Game1.draw_loaded, "the loading screen");
            // A game that stops while loading leaves its loading thread waiting on it.
            yield return h.Until(() => !h.Game1.loading, "the end of loading");
        }

        [Fact]
        public void LoadingCountsTheShotsStartsTheMusicThenFadesIntoARoom()
        {
            Harness.Play(h => Loading(h));
        }

        private static IEnumerable Loading(Harness h)
        {
            yield return h.Press(VirtualPad.A);
            // The counted shots must be above 0 and below 459, so this wait catches the count
            // part-way through; once loading ends, exactly 459 level textures are loaded.
            yield return h.Until(() => h.Loader.total_shots > 0 && h.Loader.total_shots < 459, "the count");
            yield return h.Until(() => MediaPlayer.State == MediaState.Playing, "the music");
            yield return h.Until(() => !h.Game1.loading, "the end of loading");
            Assert.Equal(459, h.Loader.all_level_textures.Count);
            Assert.True(h.Game1.black_screen);
            // Times how long the black screen lasts after loading. After the room shows, one more
            // frame passes, and the black screen must then have lasted between 1.5 and 2.5 seconds
            // of real time.
            Stopwatch black = Stopwatch.StartNew();
            yield return h.Until(() => !h.Game1.black_screen, "the room");
            yield return null;
            Assert.InRange(black.Elapsed.TotalSeconds, 1.5, 2.5);
            // Once the black screen clears, the game is fading in inside one of the harness's
            // rooms and looks at the shot that camera_index selects from the loader's
            // camera_shots.
            Assert.True(h.Game1.fading_in);
            Assert.Contains(h.Game1.my_camera, Harness.Rooms);
            Assert.Equal(h.Loader.camera_shots[h.Game1.camera_index], h.Game1.looking_at);
        }

        [Fact]
        public void WalkingLooksAroundAndGoesThroughTheDoors()
        {
            Harness.Play(h => Walk(h));
        }

        private static IEnumerable Walk(Harness h)
        {
            yield return h.Boot();
            yield return h.Enter("kitchen");
            yield return h.Look(10);
            // Look takes a view index into the current room's shots, so kitchen view 10 must land
            // on shot 295.
            Assert.Equal(295, h.Game1.looking_at);
            yield return h.Look(6);
            yield return h.Go(VirtualPad.DPadUp, "dining");
            Assert.Equal(9, h.Game1.camera_index);
            yield return h.Look(6);
            yield return h.Go(VirtualPad.DPadUp, "family");
            Assert.Equal(14, h.Game1.camera_index);
            yield return h.Enter("uhall");
            yield return h.Go(VirtualPad.DPadUp, "bedroom");
            yield return h.Look(6);
            // A at bedroom view 6 enters the closet, and Forward from the closet returns to the
            // bedroom at index 6, the same view it left from.
            yield return h.Go(VirtualPad.A, "closet");
            yield return h.Go(VirtualPad.DPadUp, "bedroom");
            Assert.Equal(6, h.Game1.camera_index);
        }

        [Fact]
        public void TheComputersMenuShowsHowToPlayTheOtherGameAndWalksAway()
        {
            Harness.Play(h => Computer(h));
        }

        private static IEnumerable Computer(Harness h)
        {
            yield return h.Boot();
            yield return h.Enter("kitchen");
            yield return h.Look(5);
            yield return h.Go(VirtualPad.A, "dcomputer");
            Assert.True(h.Get<bool>("on_computer"));
            // Menu 3 opens the tips at page 1. The loop presses Right ten times, once for each
            // page number from 2 to 11, yet tips reads 10, so paging stops at the last page
            // instead of reaching 11.
            yield return h.Menu(3);
            yield return h.Press(VirtualPad.A);
            Assert.Equal(1, h.Get<int>("tips"));
            for (int page = 2; page <= 11; page++)
            {
                yield return h.Press(VirtualPad.DPadRight);
            }
            Assert.Equal(10, h.Get<int>("tips"));
            yield return h.Press(VirtualPad.DPadLeft);
            Assert.Equal(9, h.Get<int>("tips"));
            yield return h.Press(VirtualPad.B);
            // B leaves the tips and sets them to 0 while staying on the computer, which is why
            // menu 2 can be chosen next.
            Assert.Equal(0, h.Get<int>("tips"));
            yield return h.Menu(2);
            yield return h.Press(VirtualPad.A);
            Assert.True(h.Get<bool>("loot_or_die"));
            yield return h.Press(VirtualPad.B);
            Assert.False(h.Get<bool>("loot_or_die"));
            yield return h.Menu(0);
            yield return h.Go(VirtualPad.B, "kitchen");
            // Menu 0 and then B walk off the computer, and camera index 5 is the kitchen view the
            // computer was reached from.
            Assert.Equal(5, h.Game1.camera_index);
            Assert.False(h.Get<bool>("on_computer"));
        }

        [Fact]
        public void QuitOnTheBedroomsComputerClosesTheGame()
        {
            Harness.Play(h => Quit(h));
        }

        private static IEnumerable Quit(Harness h)
        {
            yield return h.Boot();
            yield return h.Enter("bedroom");
            yield return h.Go(VirtualPad.A, "ucomputer");
            yield return h.Menu(4);
            yield return h.Press(VirtualPad.A);
            // The condition is always false, so the wait can never end through it; its message
            // names the game closing, within a limit of 100, as the way this step ends.
            yield return h.Until(() => false, "the game to close", 100);
        }

        [Fact]
        public void TheDiningRoomShowsTheLevelAndTheBasementTheStats()
        {
            Harness.Play(h => Stats(h));
        }

        private static IEnumerable Stats(Harness h)
        {
            yield return h.Boot();
            yield return h.Enter("dining");
            yield return h.Look(9);
            yield return h.Go(VirtualPad.A, "show_xp");
            yield return h.Go(VirtualPad.A, "dining");
            // Coming back from show_xp returns the camera to index 9, the dining view it was
            // entered from.
            Assert.Equal(9, h.Game1.camera_index);
            yield return h.Enter("basement");
            yield return h.Go(VirtualPad.A, "show_stats");
            yield return h.Go(VirtualPad.A, "basement");
        }
    }
}
