using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace OneNightYouCrazy
{
    /// <summary>
    /// Holds a scene's pictures, sounds and music, and the shots and exits of the current view.
    /// Load runs on Game1's loading thread while the loading screen counts total_shots.
    /// </summary>
    public class ContentLoader
    {
        public List<Texture2D> all_level_textures = new List<Texture2D>();
        public List<SoundEffect> sounds = new List<SoundEffect>();
        public List<Song> songs = new List<Song>();
        public List<int> camera_shots = new List<int>();
        public List<option> option = new List<option>();
        public volatile int total_shots = 0;
        public volatile bool LoadingDone = false;

        public void Load(ContentManager content, int scene)
        {
            // The music and sounds come first: the song starts as soon as the first shot is counted.
            songs.Add(content.Load<Song>("songs/0"));
            for (int i = 0; i < 8; i++)
            {
                sounds.Add(content.Load<SoundEffect>("sounds/" + i));
            }
            for (int i = 0; i <= 458; i++)
            {
                all_level_textures.Add(content.Load<Texture2D>("scene" + scene + "/" + i));
                total_shots++;
            }
            LoadingDone = true;
        }
    }
}
