/*
 * Plays single-player matches end to end: finding each part and building the teddy at the basement
 * exit, searching a shot that holds nothing, and the ways the player dies. Tests steer the wolf by
 * writing its location, destination and decision timer into the game. They hold buttons through
 * h.Pad.Held where a search or a walk needs a held press rather than a tap. AtTheKitchenDoor is a
 * shared opening step that leaves Forward held, so each caller must release it. Totals such as
 * total_been_eaten count up within one test, and each test starts them from 0 in a new storage
 * folder.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GameTests
{
    public class MatchTests
    {
        /// <summary>Each game starts from a profile with no save, so its totals count from 0.</summary>
        public MatchTests()
        {
            // xUnit builds a new instance for each test, so each test points STORAGE_DEVICE at its
            // own temp folder named with a fresh Guid.
            Environment.SetEnvironmentVariable("STORAGE_DEVICE", Path.Combine(Path.GetTempPath(), "storage-" + Guid.NewGuid()));
        }

        [Fact]
        public void ASinglePlayerMatchEndsInBuildingTheTeddy()
        {
            Harness.Play(h => Match(h));
        }

        private static IEnumerable Match(Harness h)
        {
            yield return h.Boot();
            // XP is read before the match so the victory's +10 can be checked as a difference,
            // whatever the profile already held.
            int xp = h.Get<int>("xp");
            yield return h.SinglePlayer();
            Assert.Contains("Starting Game...", h.Messages);
            Assert.True(h.Get<bool>("AI_WOLF"));
            // In the closet the wolf kills no one.
            yield return h.Enter("closet");
            yield return h.Until(() => h.Messages.Contains("Wolf is coming for you!"), "the wolf");
            yield return h.Until(() => h.Messages.Contains("Wolf has left the house."), "the wolf to leave");
            Assert.Contains("5 Minutes Left...", h.Messages);
            Assert.Equal(0, h.Get<int>("total_been_eaten"));
            // ToArray gives the loop its own array, so the loop is unaffected if part_locations
            // changes while parts are found.
            foreach (int part in h.Get<int[]>("part_locations").ToArray())
            {
                // The wolf rests outside while the part is searched for.
                h.Set("wolf_decision_timer", 1001);
                // Enters the rooms in the harness's order until the current room's shots include
                // the part; the break leaves the player standing in that room.
                foreach (string room in Harness.Rooms)
                {
                    yield return h.Enter(room);
                    if (h.Loader.camera_shots.Contains(part))
                    {
                        break;
                    }
                }
                // IndexOf turns the part's shot number into the view index that Look takes.
                yield return h.Look(h.Loader.camera_shots.IndexOf(part));
                int found = h.Get<int>("found_parts");
                // The search needs A held rather than tapped. A stays down until found_parts rises
                // by one or the wait of 400 runs out, and it is released before the next part.
                h.Pad.Held[VirtualPad.A] = true;
                yield return h.Until(() => h.Get<int>("found_parts") == found + 1, "part " + part, 400);
                h.Pad.Held[VirtualPad.A] = false;
            }
            Assert.Contains("Found Head.", h.Messages);
            // The wolf is sent outside again for the walk to the exit. A at basement view 6 then
            // leads to exit_game, which pays 10 XP and counts one teddy.
            h.Set("wolf_decision_timer", 1001);
            yield return h.Enter("basement");
            yield return h.Look(6);
            yield return h.Go(VirtualPad.A, "exit_game");
            Assert.Contains("Victory: +10 XP!", h.Messages);
            Assert.Equal(xp + 10, h.Get<int>("xp"));
            Assert.Equal(1, h.Get<int>("total_teddy_built"));
            // After the victory real_game goes false, and once the black screen clears the player
            // is back in one of the house's rooms.
            yield return h.Until(() => !h.Get<bool>("real_game"), "the fade");
            yield return h.Until(() => !h.Game1.black_screen, "the house again");
            Assert.Contains(h.Game1.my_camera, Harness.Rooms);
        }

        [Fact]
        public void SearchingAnEmptyShotFindsNothing()
        {
            Harness.Play(h => SearchNothing(h));
        }

        private static IEnumerable SearchNothing(Harness h)
        {
            yield return h.Boot();
            yield return h.SinglePlayer();
            // Fixing the parts to these three shots makes the result of searching kitchen view 4
            // predictable.
            h.Set("part_locations", new[] { 5, 110, 178 });
            h.Set("wolf_decision_timer", 1001);
            yield return h.Enter("kitchen");
            yield return h.Look(4);
            h.Pad.Held[VirtualPad.A] = true;
            yield return h.Until(() => h.Messages.Contains("Found Nothing."), "the search", 400);
            h.Pad.Held[VirtualPad.A] = false;
            Assert.Equal(0, h.Get<int>("found_parts"));
            Assert.DoesNotContain(289, h.Get<int[]>("search_locations"));
        }

        [Fact]
        public void TheWolfTheClosetAndTheClockEachKill()
        {
            Harness.Play(h => Deaths(h));
        }

        private static IEnumerable Deaths(Harness h)
        {
            yield return h.Boot();
            // The wolf comes from the dining room into the kitchen.
            yield return h.SinglePlayer();
            yield return h.Enter("kitchen");
            // Setting location, destination and timer by hand starts the wolf's approach at a
            // known point. Each h.Death step is followed by total_been_eaten rising by one,
            // reaching 1, 2 and 3 across the three scenes.
            h.Set("wolf_location", "dining");
            h.Set("wolf_destination", "kitchen");
            h.Set("wolf_decision_timer", 600);
            yield return h.Death();
            Assert.Equal(1, h.Get<int>("total_been_eaten"));
            // In the closet the wolf passes by; leaving the closet into it kills.
            yield return h.SinglePlayer();
            yield return h.Enter("closet");
            h.Set("wolf_location", "bedroom");
            h.Set("wolf_decision_timer", 510);
            yield return h.Until(() => h.Get<string>("wolf_location") == "uhall", "the wolf to pass by");
            // The wolf moves on from the bedroom to uhall while the player stays in the closet, so
            // its passing does not kill there.
            Assert.Equal("closet", h.Game1.my_camera);
            h.Set("wolf_location", "bedroom");
            h.Set("wolf_decision_timer", 510);
            // With the wolf put back in the bedroom, Forward from the closet leads to doom_closet
            // instead of the bedroom.
            yield return h.Go(VirtualPad.DPadUp, "doom_closet");
            yield return h.Death();
            Assert.Equal(2, h.Get<int>("total_been_eaten"));
            // The clock runs out.
            yield return h.SinglePlayer();
            h.Set("wolf_decision_timer", 1001);
            // The wolf is held outside, so setting time_remaining to 1 leaves the clock as the
            // only cause of this death.
            h.Set("time_remaining", 1);
            yield return h.Death();
            Assert.Equal(3, h.Get<int>("total_been_eaten"));
        }

        /// <summary>Starts a match with the wolf outside and holds Forward at the dining room's door to the kitchen.</summary>
        private static IEnumerable AtTheKitchenDoor(Harness h)
        {
            yield return h.SinglePlayer();
            h.Set("wolf_decision_timer", 1001);
            yield return h.Enter("dining");
            yield return h.Look(2);
            h.Pad.Held[VirtualPad.DPadUp] = true;
        }

        [Fact]
        public void WalkingIntoTheWolfOrOutOfTimeAtADoorKills()
        {
            Harness.Play(h => AtADoor(h));
        }

        private static IEnumerable AtADoor(Harness h)
        {
            yield return h.Boot();
            yield return AtTheKitchenDoor(h);
            // Waits until the walk has reached the dining_to_kitchen shot and the camera change is
            // over, so the wolf is placed while the player stands between the rooms.
            yield return h.Until(() => h.Game1.my_camera == "dining_to_kitchen" && !h.Game1.change_camera, "the walk");
            h.Pad.Held[VirtualPad.DPadUp] = false;
            // The wolf arrives in the kitchen during the walk.
            h.Set("wolf_location", "kitchen");
            h.Set("wolf_destination", "kitchen");
            h.Set("wolf_decision_timer", 700);
            yield return h.Death();
            Assert.Equal(1, h.Get<int>("total_been_eaten"));
            yield return AtTheKitchenDoor(h);
            // The clock runs out on the tick that Forward is taken.
            yield return h.Until(() => h.Game1.time_between == 9.5f, "the door");
            h.Set("time_remaining", 0);
            yield return null;
            h.Pad.Held[VirtualPad.DPadUp] = false;
            yield return h.Death();
            Assert.Equal(2, h.Get<int>("total_been_eaten"));
        }

        [Fact]
        public void TheWolfComingDownToTheBasementShowsOnTheStairs()
        {
            Harness.Play(h => Basement(h));
        }

        private static IEnumerable Basement(Harness h)
        {
            yield return h.Boot();
            yield return h.SinglePlayer();
            yield return h.Enter("basement");
            h.Set("wolf_location", "kitchen");
            h.Set("wolf_destination", "basement");
            h.Set("wolf_decision_timer", 760);
            yield return h.Frames(2);
            // The stairs, where Forward leads up to the kitchen, show the wolf's second approach shot.
            Assert.Equal(7, h.Loader.camera_shots[0]);
            Assert.Equal(0, h.Loader.camera_shots[6]);
            // Look(0) turns to the stairs view, and the death follows from there.
            yield return h.Look(0);
            yield return h.Death();
        }
    }
}
