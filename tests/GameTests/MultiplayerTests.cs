/*
 * Plays the other side of networked matches against the game. The test joins a match the game
 * hosts and acts as its wolf, hosts a match the game joins as the wolf, and offers matches that
 * cannot be joined. Records are sent through the shared writer and read back by Receive, which
 * turns each waiting packet into a list of byte values. In these tests the first byte is 1 for the
 * human's record, 2 for the wolf's, and 3 for messages at match points such as three minutes left
 * and the kill. Trial mode is off while each test runs and is switched back on afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace GameTests
{
    /// <summary>The test plays the other side of the match, as a second gamer.</summary>
    public class MultiplayerTests : IDisposable
    {
        private readonly PacketReader reader = new PacketReader();
        private readonly PacketWriter writer = new PacketWriter();

        public MultiplayerTests()
        {
            // xUnit calls Dispose after each test, which puts trial mode back to true;
            // ProfileTests' trial test asserts that value at its start.
            Guide.IsTrialMode = false;
        }

        public void Dispose()
        {
            Guide.IsTrialMode = true;
        }

        private static NetworkSessionProperties Open()
        {
            NetworkSessionProperties properties = new NetworkSessionProperties();
            // This same property is set in every Find and Create these tests make, and in
            // ProfileTests' trial search.
            properties[0] = 1;
            return properties;
        }

        /// <summary>Reads every record waiting for the test's gamer, one list of bytes a packet.</summary>
        private List<List<int>> Receive(NetworkSession session)
        {
            List<List<int>> packets = new List<List<int>>();
            LocalNetworkGamer gamer = session.LocalGamers[0];
            // Drains every packet waiting for the test's own gamer, and each one must come from a
            // remote gamer.
            while (gamer.IsDataAvailable)
            {
                gamer.ReceiveData(reader, out NetworkGamer sender);
                Assert.False(sender.IsLocal);
                List<int> packet = new List<int>();
                try
                {
                    // Reads one byte at a time until the reader runs past the packet's end. The
                    // EndOfStreamException is the loop's only exit, so a packet with no bytes
                    // becomes an empty list.
                    while (true)
                    {
                        packet.Add(reader.ReadByte());
                    }
                }
                catch (System.IO.EndOfStreamException)
                {
                }
                packets.Add(packet);
            }
            return packets;
        }

        private void SendWolf(NetworkSession session, int location, int destination, int timer)
        {
            // A wolf record holds kind 2, the current room, the destination room, and the decision
            // timer as two bytes, so the timer must fit in 0 to 65535. The rooms use the game's
            // numbering; for example, 2 then 0 yields wolf_location "dining" heading to the
            // kitchen.
            writer.Write((byte)2);
            writer.Write((byte)location);
            writer.Write((byte)destination);
            writer.Write((UInt16)timer);
            session.LocalGamers[0].SendData(writer, SendDataOptions.None);
        }

        [Fact]
        public void HostingAWolfPlayer()
        {
            Harness.Play(h => Host(h));
        }

        private IEnumerable Host(Harness h)
        {
            yield return h.Boot();
            // The HostGamertag check below reads myGamer, so the test waits for the game's gamer
            // to sign in.
            yield return h.Until(() => h.Get<SignedInGamer>("myGamer") != null, "the sign-in");
            yield return h.SinglePlayer();
            SignedInGamer wolfGamer = new SignedInGamer("Wolfie", PlayerIndex.Two);
            // The test joins the last session found, which the next check confirms the game hosts;
            // after the join AI_WOLF turns off.
            AvailableNetworkSessionCollection found = NetworkSession.Find(NetworkSessionType.PlayerMatch, wolfGamer, Open());
            Assert.True(found.Count > 0);
            Assert.Equal(h.Get<SignedInGamer>("myGamer").Gamertag, found[found.Count - 1].HostGamertag);
            NetworkSession wolf = NetworkSession.Join(found[found.Count - 1]);
            yield return h.Until(() => h.Messages.Contains("Wolfie possessed the wolf."), "the join");
            Assert.False(h.Get<bool>("AI_WOLF"));
            yield return h.Enter("kitchen");
            yield return h.Frames(10);
            // The human's record: nothing found, the kitchen as the room left and the room headed to.
            List<int> human = Receive(wolf)[^1];
            Assert.Equal(new[] { 1, 0, 0, 0 }, human.GetRange(0, 4));
            // At three minutes left the match is no longer found, and the wolf is told.
            h.Set("time_remaining", 181);
            yield return h.Until(() => h.Messages.Contains("3 Minutes Left..."), "three minutes left");
            yield return h.Frames(10);
            Assert.Contains(Receive(wolf), packet => packet[0] == 3 && packet[1] == 5);
            Assert.Equal(0, NetworkSession.Find(NetworkSessionType.PlayerMatch, wolfGamer, Open()).Count);
            // The wolf comes from the dining room into the kitchen, and kills.
            SendWolf(wolf, 2, 0, 700);
            yield return h.Until(() => h.Get<string>("wolf_location") == "dining", "the wolf");
            Assert.Contains("Wolf is coming for you!", h.Messages);
            // The second record keeps the same rooms but raises the timer to 950, after which the
            // kill camera shows and the game sends 3, 9, 1, 1 to the wolf.
            SendWolf(wolf, 2, 0, 950);
            yield return h.Until(() => h.Game1.my_camera == "kill_cam", "the kill");
            yield return h.Frames(10);
            Assert.Contains(Receive(wolf), packet => packet[0] == 3 && packet[1] == 9 && packet[2] == 1 && packet[3] == 1);
            yield return h.Until(() => !h.Get<bool>("real_game"), "the end of the match");
            // Once the match ends, the test's session has been disposed with it, so Update throws
            // ObjectDisposedException.
            Assert.Throws<ObjectDisposedException>(() => wolf.Update());
            // A wolf that leaves hands the wolf back to the computer.
            yield return h.Until(() => !h.Game1.black_screen, "the house");
            yield return h.SinglePlayer();
            // SinglePlayer hosts a new match, and the test joins the newest listed session the
            // same way.
            found = NetworkSession.Find(NetworkSessionType.PlayerMatch, wolfGamer, Open());
            wolf = NetworkSession.Join(found[found.Count - 1]);
            yield return h.Until(() => !h.Get<bool>("AI_WOLF"), "the second join");
            // Its last record arrives after it has left, with no sender, and the match goes on.
            SendWolf(wolf, 8, 8, 0);
            wolf.Dispose();
            yield return h.Until(() => h.Messages.Contains("Wolfie left the wolf."), "the wolf to leave");
            Assert.True(h.Get<bool>("AI_WOLF"));
            Assert.True(h.Get<bool>("real_game"));
        }

        /// <summary>Hosts as the human in the kitchen, a record a frame, until the condition holds.</summary>
        private IEnumerable PlayHuman(Harness h, NetworkSession host, List<List<int>> received, Func<bool> condition, string what)
        {
            // The condition is checked before each frame, so nothing is sent once it already
            // holds. Otherwise each frame sends one human record, updates the host session, keeps
            // what arrived in received and yields one frame. At 30000 frames the assertion fails
            // with the given description.
            for (int frame = 0; !condition(); frame++)
            {
                Assert.True(frame < 30000, "Waited in vain for " + what);
                // The human record is kind 1, three zero bytes, then 287 as two bytes; the game
                // reports that value back as player_looking_at.
                writer.Write((byte)1);
                writer.Write((byte)0);
                writer.Write((byte)0);
                writer.Write((byte)0);
                writer.Write((UInt16)287);
                host.LocalGamers[0].SendData(writer, SendDataOptions.None);
                host.Update();
                received.AddRange(Receive(host));
                yield return null;
            }
        }

        private static IEnumerable ListMatches(Harness h)
        {
            yield return h.Menu(1);
            yield return h.Press(VirtualPad.A);
            // Menu 1 on the computer lists matches, and finding_matches reaching 2 is taken as the
            // listing being done.
            yield return h.Until(() => h.Get<int>("finding_matches") == 2, "the listing");
        }

        [Fact]
        public void PlayingTheWolfInAHostedMatch()
        {
            Harness.Play(h => Wolf(h));
        }

        private IEnumerable Wolf(Harness h)
        {
            yield return h.Boot();
            yield return h.Until(() => h.Get<SignedInGamer>("myGamer") != null, "the sign-in");
            // The match has 2 slots, allows joining in progress and is already started, so the
            // game can join as the second gamer after it began; the session for Other gives the
            // listing a second entry.
            NetworkSession host = NetworkSession.Create(NetworkSessionType.PlayerMatch, new SignedInGamer("Hostie", PlayerIndex.Three), 2, Open());
            host.AllowJoinInProgress = true;
            host.StartGame();
            NetworkSession other = NetworkSession.Create(NetworkSessionType.PlayerMatch, new SignedInGamer("Other", PlayerIndex.Four), 2, Open());
            yield return h.Enter("kitchen");
            yield return h.Look(5);
            yield return h.Go(VirtualPad.A, "dcomputer");
            yield return ListMatches(h);
            AvailableNetworkSessionCollection listed = h.Get<AvailableNetworkSessionCollection>("availableSessions");
            Assert.Equal(2, listed.Count);
            // The host's match is listed first. Right moves selectedSessionIndex to the other
            // match, and Left moves it back so that A joins the host's match.
            Assert.Equal("Hostie", listed[0].HostGamertag);
            yield return h.Press(VirtualPad.DPadRight);
            Assert.Equal("Other", listed[h.Get<int>("selectedSessionIndex")].HostGamertag);
            yield return h.Press(VirtualPad.DPadLeft);
            // The network's update timer is due, as it often is at the game's own 60 Hz step.
            h.Set("timer", h.Get<float>("delay"));
            yield return h.Press(VirtualPad.A);
            yield return h.Until(() => h.Get<bool>("am_wolf"), "the join");
            // Once joined, the second session serves no purpose and is disposed.
            other.Dispose();
            Assert.Contains("Possessing Wolf...", h.Messages);
            Assert.True(h.Get<bool>("wolf_show_player_cam"));
            // The wolf enters a room away from the human in the kitchen, and decides.
            List<List<int>> received = new List<List<int>>();
            // A decision timer of exactly 500 with no camera change is taken as the wolf standing
            // in its new room, while human records keep arriving.
            yield return PlayHuman(h, host, received, () => h.Get<int>("wolf_decision_timer") == 500 && !h.Game1.change_camera, "the wolf to enter");
            Assert.Contains(h.Game1.my_camera, new[] { "family", "uhall", "bedroom", "office" });
            Assert.Equal(287, h.Get<int>("player_looking_at"));
            string room = h.Game1.my_camera;
            // Finds the current room's Forward option. left_side is the view to face before
            // pressing Forward, and final_target is where my_camera ends up, as the later wait
            // checks.
            OneNightYouCrazy.option exit = h.Loader.option.Find(o => o.button_press == "Forward");
            yield return h.Look(exit.left_side);
            // Forward is held only until the timer passes 500, taken as the decision being made,
            // and then released so the move is not repeated.
            h.Pad.Held[VirtualPad.DPadUp] = true;
            yield return PlayHuman(h, host, received, () => h.Get<int>("wolf_decision_timer") > 500, "the decision");
            h.Pad.Held[VirtualPad.DPadUp] = false;
            yield return PlayHuman(h, host, received, () => h.Game1.my_camera == exit.final_target && h.Get<int>("wolf_decision_timer") == 500, "the next room");
            // Both room names go through the game's own numbering, so the check holds whichever
            // room the wolf started in.
            int from = h.Game1.get_room_number(room), to = h.Game1.get_room_number(exit.final_target);
            Assert.Contains(received, packet => packet[0] == 2 && packet[1] == from && packet[2] == to);
            // Undecided, the wolf is driven out of the house.
            yield return PlayHuman(h, host, received, () => h.Get<int>("wolf_decision_timer") > 1000, "the wolf to leave");
            yield return PlayHuman(h, host, received, () => received[^1][0] == 2 && received[^1][1] == 8, "the wolf outside");
            // The human's death is the wolf's kill, rewarded once.
            int xp = h.Get<int>("xp");
            for (int i = 0; i < 2; i++)
            {
                // The record is kind 3, then 9 as in the kill record the game sent when it hosted,
                // then 0. It is sent twice, five frames apart.
                writer.Write((byte)3);
                writer.Write((byte)9);
                writer.Write((byte)0);
                host.LocalGamers[0].SendData(writer, SendDataOptions.None);
                yield return h.Frames(5);
            }
            Assert.Equal(xp + 15, h.Get<int>("xp"));
            Assert.Contains("Mmmm Yummy! +15 XP!", h.Messages);
            // The human's match ends: the wolf player is back in the house, and the computers work.
            host.Dispose();
            yield return h.Until(() => !h.Get<bool>("am_wolf") && !h.Game1.black_screen && !h.Game1.change_camera, "the way home");
            yield return h.Enter("kitchen");
            yield return h.Look(5);
            yield return h.Go(VirtualPad.A, "dcomputer");
            // Reaching menu 0 on the kitchen computer after the match shows the computers respond
            // again.
            yield return h.Menu(0);
        }

        [Fact]
        public void MatchesThatCannotBeJoined()
        {
            Harness.Play(h => CannotJoin(h));
        }

        private static IEnumerable CannotJoin(Harness h)
        {
            yield return h.Boot();
            yield return h.Until(() => h.Get<SignedInGamer>("myGamer") != null, "the sign-in");
            yield return h.Enter("kitchen");
            yield return h.Look(5);
            yield return h.Go(VirtualPad.A, "dcomputer");
            yield return ListMatches(h);
            // No test session exists yet, so the first listing is empty.
            Assert.Equal(0, h.Get<AvailableNetworkSessionCollection>("availableSessions").Count);
            // A full match is listed, and A does not join it.
            NetworkSession full = NetworkSession.Create(NetworkSessionType.PlayerMatch, new SignedInGamer("Full", PlayerIndex.Three), 2, Open());
            full.AllowJoinInProgress = true;
            // A second gamer joins at once, filling both slots before X asks the game for a new
            // listing.
            NetworkSession.Join(NetworkSession.Find(NetworkSessionType.PlayerMatch, new SignedInGamer("Wolf", PlayerIndex.Four), Open())[0]);
            yield return h.Press(VirtualPad.X);
            yield return h.Until(() => h.Get<int>("finding_matches") == 2, "the listing");
            Assert.Equal(0, h.Get<AvailableNetworkSessionCollection>("availableSessions")[0].OpenPublicGamerSlots);
            // A on a full match leaves joining_match at 2 and the game not the wolf; B then closes
            // the match list.
            yield return h.Press(VirtualPad.A);
            Assert.Equal(2, h.Get<int>("joining_match"));
            Assert.False(h.Get<bool>("am_wolf"));
            yield return h.Press(VirtualPad.B);
            Assert.False(h.Get<bool>("find_games"));
            full.Dispose();
            // A match that fills after the listing fails to join, and the next listing says so.
            NetworkSession filling = NetworkSession.Create(NetworkSessionType.PlayerMatch, new SignedInGamer("Filling", PlayerIndex.Three), 2, Open());
            filling.AllowJoinInProgress = true;
            // The listing is taken while one slot is still free. The join after it fills the match
            // before A, so the game's join fails: fail_find is set and no session is kept.
            yield return ListMatches(h);
            Assert.Equal(1, h.Get<AvailableNetworkSessionCollection>("availableSessions")[0].OpenPublicGamerSlots);
            NetworkSession.Join(NetworkSession.Find(NetworkSessionType.PlayerMatch, new SignedInGamer("Wolf", PlayerIndex.Four), Open())[0]);
            yield return h.Press(VirtualPad.A);
            Assert.True(h.Get<bool>("fail_find"));
            Assert.False(h.Get<bool>("am_wolf"));
            Assert.Null(h.Get<NetworkSession>("networkSession"));
            filling.Dispose();
            yield return ListMatches(h);
            // A fresh listing clears fail_find.
            Assert.False(h.Get<bool>("fail_find"));
        }
    }
}
