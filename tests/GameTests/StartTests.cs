using System.Collections;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GameTests
{
    public class StartTests
    {
        [Fact]
        public void TitleThenAPicksThePlayerAndShowsTheLoadingScreen()
        {
            Harness.Play(Script);
        }

        private static IEnumerable Script(Harness h)
        {
            foreach (object f in h.Frames(10)) yield return f;
            Assert.False(h.Get<bool>("player_found"));
            foreach (object f in h.Press(VirtualPad.A)) yield return f;
            Assert.True(h.Get<bool>("player_found"));
            foreach (object f in h.Until(() => h.Get<bool>("draw_loaded"), "the loading screen")) yield return f;
        }
    }
}
