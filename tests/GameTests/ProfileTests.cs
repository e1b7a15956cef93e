/*
 * Checks that XP and totals persist in the save file on the storage device. A save written by the
 * test is loaded after sign-in, a won match saves back to it, and signing out drops the device
 * until the next sign-in loads the file again. Each test instance gets its own storage folder and
 * starts with player one signed out. Saves are written and read with XmlSerializer over
 * Game1.SaveGameData. The last test checks that on trial the match list stays closed and a
 * single-player match is not hosted.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using OneNightYouCrazy;
using Xunit;

namespace GameTests
{
    public class ProfileTests
    {
        /// <summary>
        /// A new Guid for each test instance keeps each test's save apart from every other test.
        /// </summary>
        private readonly string device = Path.Combine(Path.GetTempPath(), "storage-" + Guid.NewGuid());

        private string SaveFile => Path.Combine(device, "SaveGame", "savegame.xml");

        public ProfileTests()
        {
            Environment.SetEnvironmentVariable("STORAGE_DEVICE", device);
            // Signing out first means Loaded sees the sign-in and the load happen during this
            // test.
            SignedInGamer.SignOut(PlayerIndex.One);
        }

        private void WriteSave(int xp)
        {
            // Creates the SaveGame folder if needed. File.Create replaces any earlier file, which
            // SignOutAndIn relies on when it writes 300 over 100.
            Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
            using (Stream stream = File.Create(SaveFile))
            {
                new XmlSerializer(typeof(Game1.SaveGameData)).Serialize(stream, new Game1.SaveGameData { xp = xp });
            }
        }

        private Game1.SaveGameData ReadSave()
        {
            using (Stream stream = File.OpenRead(SaveFile))
            {
                return (Game1.SaveGameData)new XmlSerializer(typeof(Game1.SaveGameData)).Deserialize(stream);
            }
        }

        private static IEnumerable Loaded(Harness h, int xp)
        {
            // The saving state 2, a remembered device and the expected XP must all hold at once;
            // the XP goes into the message so a failed wait shows which save was awaited.
            yield return h.Until(() => h.Get<int>("is_saving") == 2 && h.Get<StorageDevice>("Remember_Device") != null && h.Get<int>("xp") == xp, "the save's XP " + xp);
        }

        [Fact]
        public void TheSavedXpIsLoadedAfterSignInAndSavedAfterEachMatch()
        {
            // Two games run one after another on the same device. The first wins a match starting
            // from 250 XP, and the +10 for the victory gives 260; the second game starts from that
            // file.
            WriteSave(250);
            Harness.Play(h => WinAMatch(h));
            Assert.Equal(260, ReadSave().xp);
            Assert.Equal(1, ReadSave().total_teddy_built);
            Harness.Play(h => Restart(h));
        }

        private static IEnumerable WinAMatch(Harness h)
        {
            yield return h.Boot();
            yield return Loaded(h, 250);
            Assert.NotNull(h.Get<SignedInGamer>("myGamer"));
            yield return h.Enter("dining");
            yield return h.Look(9);
            yield return h.Go(VirtualPad.A, "show_xp");
            yield return h.SinglePlayer();
            // Setting found_parts to 3 skips the search, so the basement exit wins straight away.
            h.Set("found_parts", 3);
            h.Set("wolf_decision_timer", 1001);
            yield return h.Enter("basement");
            yield return h.Look(6);
            yield return h.Go(VirtualPad.A, "exit_game");
            yield return h.Until(() => !h.Get<bool>("real_game"), "the end of the match");
            // Waits for the game's save to finish so that ReadSave after Play sees the new file.
            yield return h.Until(() => h.Get<int>("is_saving") == 2 && !h.Get<bool>("saveOngoing"), "the save");
            yield return h.Frames(30);
        }

        private static IEnumerable Restart(Harness h)
        {
            yield return h.Boot();
            yield return Loaded(h, 260);
            Assert.Equal(1, h.Get<int>("total_teddy_built"));
        }

        [Fact]
        public void SigningOutForgetsTheDeviceAndSigningBackInLoadsTheSaveAgain()
        {
            WriteSave(100);
            Harness.Play(h => SignOutAndIn(h));
        }

        private IEnumerable SignOutAndIn(Harness h)
        {
            yield return h.Boot();
            yield return Loaded(h, 100);
            // The file changes while the game still holds its first load. Signing out clears the
            // gamer, the device and know_device, so Loaded can reach 300 only by reading the file
            // again after signing back in.
            WriteSave(300);
            SignedInGamer.SignOut(PlayerIndex.One);
            Assert.Null(h.Get<SignedInGamer>("myGamer"));
            Assert.Null(h.Get<StorageDevice>("Remember_Device"));
            Assert.False(h.Get<bool>("know_device"));
            yield return Loaded(h, 300);
        }

        [Fact]
        public void OnTrialMultiplayerIsOffAndSinglePlayerIsNotHosted()
        {
            Harness.Play(h => Trial(h));
        }

        private static IEnumerable Trial(Harness h)
        {
            // MultiplayerTests turn trial mode back on after each of their tests, and this test
            // needs it on.
            Assert.True(Guide.IsTrialMode);
            yield return h.Boot();
            yield return h.Until(() => h.Get<SignedInGamer>("myGamer") != null, "the sign-in");
            yield return h.Enter("kitchen");
            yield return h.Look(5);
            yield return h.Go(VirtualPad.A, "dcomputer");
            yield return h.Menu(1);
            yield return h.Press(VirtualPad.A);
            // On trial, menu 1 does not open the match list, yet menu 0 still starts a
            // single-player match.
            Assert.False(h.Get<bool>("find_games"));
            yield return h.Menu(0);
            yield return h.Press(VirtualPad.A);
            Assert.True(h.Get<bool>("real_game"));
            NetworkSessionProperties search = new NetworkSessionProperties();
            search[0] = 1;
            // This is the same search that finds the game's SinglePlayer match in
            // MultiplayerTests; on trial it finds nothing.
            Assert.Equal(0, NetworkSession.Find(NetworkSessionType.PlayerMatch, new SignedInGamer("Wolf", PlayerIndex.Two), search).Count);
        }
    }
}
