/*
 * Runs a first-person house game on the XNA Framework. The human steps through prebuilt image
 * frames to move between rooms, holds A on chosen frames to search for three teddy parts, and must
 * avoid a wolf that is either run by a timer-based AI or played by a second gamer who joined a
 * two-player network session. Update drives everything each frame in a fixed order: background
 * loading, controller and sign-in detection, a storage-device state machine for XP and totals,
 * network exchange, wolf logic, input, searching, the computer menu and the countdown.
 * change_the_camera rebuilds the frame list whenever change_camera is set, and Draw renders the
 * current frame plus overlays chosen by the same shared fields.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using System.IO;
#endregion


namespace OneNightYouCrazy
{
    /// <summary>
    /// All game state lives in fields shared by Update, Draw and change_the_camera, and nearly all
    /// behaviour is a per-frame test of these flags, counters and camera-name strings. Changing
    /// what one field means therefore affects all three methods, and the order of steps inside
    /// Update decides which check sees which value first.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        // Data relating to this particular game session.
        NetworkSession networkSession;
        /// <summary>
        /// Result of the last NetworkSession.Find call. The join screen lists it, indexed by
        /// selectedSessionIndex, and it is disposed and set to null once a join attempt either
        /// succeeds or throws.
        /// </summary>
        AvailableNetworkSessionCollection availableSessions;
        /// <summary>
        /// Position in availableSessions shown on the match list. It is set to 0 after each search,
        /// and the left/right handling keeps it within 0..Count-1.
        /// </summary>
        int selectedSessionIndex;

        //PACKET STUFF
        private PacketReader packetReader = new PacketReader();
        /// <summary>
        /// Collects outgoing records across a frame. Type-3 notices written while searching or
        /// during the countdown wait here and leave with the next SendData call, ahead of the
        /// regular type-1 or type-2 record written in that send tick.
        /// </summary>
        private PacketWriter packetWriter = new PacketWriter();
        /// <summary>
        /// Lifetime counters. DoSaveGame copies them, together with xp, into the save buffer, and
        /// DoLoadGame restores them after a load completes.
        /// </summary>
        private int total_wolf_kills = 0;
        private int total_teddy_built = 0;
        private int total_been_eaten = 0;
        /// <summary>
        /// Wolf player's idle allowance. It is refilled to 200 on entering the house and while
        /// walking, and drained by 0.5 per frame (0.4 from 600 XP) while the wolf stands still at
        /// timer 500. At 0 it forces the wolf out. Draw also uses it as the wait bar's width in
        /// pixels.
        /// </summary>
        private float wolf_wait = 0;
        /// <summary>
        /// Makes the +15 XP kill reward count only once per game. The human repeats the death
        /// notice on every send tick while dying, and this flag stays set until reset_game_stats
        /// clears it.
        /// </summary>
        private bool already_got_xp = false;
        /// <summary>
        /// Set on the human side when the wolf is found in the room the player is heading into.
        /// While it is set, the local wolf_decision_timer advances every frame and incoming wolf
        /// records are ignored, so the kill sequence plays out locally without being overwritten.
        /// </summary>
        private bool multiplayer_kill = false;
        /// <summary>
        /// Wolf side: set when the wolf's walk-in animation ends before its timer reaches 1000, or
        /// when the human reports an ending. While the wolf is walking, wolf_show_player_cam copies
        /// this value, so the wolf watches the human's view during the wait.
        /// </summary>
        private bool show_human_while_you_wait = false;

        /// <summary>
        /// Seconds gathered toward the next network tick. Each time it passes delay, one packet is
        /// sent and the session is pumped.
        /// </summary>
        private float timer = 0;
        /// <summary>
        /// Network tick length: 0.05 s, about 20 sends a second. The tick code subtracts delay
        /// instead of zeroing timer, so any leftover fraction carries into the next tick.
        /// </summary>
        private float delay = 0.05f;

        /// <summary>
        /// When true, Draw shows the human's reported frame (player_looking_at) instead of the
        /// local camera. Local input also switches from manual stepping to the auto-advance path.
        /// </summary>
        private bool wolf_show_player_cam = false;
        /// <summary>
        /// Frame index most recently reported by the human in a type-1 record. A value is taken
        /// only if it lies inside all_level_textures, so Draw can index with it directly.
        /// </summary>
        private int player_looking_at = 0;

        /// <summary>
        /// Wolf side copy of the human's first reported room. The wolf's entry room is picked from
        /// a list keyed on the first room, in a fixed order, that equals this or
        /// old_human_location.
        /// </summary>
        private string human_location = "kitchen";
        /// <summary>
        /// Wolf side copy of the human's second reported room, which is the human's final_target on
        /// the sending side.
        /// </summary>
        private string old_human_location = "kitchen";

        /// <summary>
        /// Wolf side handshake flag, set by the first type-1 record from the human. Until then the
        /// wolf sends only an empty record (type 0) and keeps showing the human view.
        /// </summary>
        private bool handshake_data = false;

        //AVAILABLE GAME OPTIONS
        int finding_matches = 2;
        /// <summary>
        /// Join step: 0 asks Draw to show the joining text, Draw moves it to 1, and Update then
        /// calls Join; 2 means idle. finding_matches above uses the same 0/1/2 hand-off for Find,
        /// so each message is on screen before the synchronous call runs.
        /// </summary>
        int joining_match = 2;
        /// <summary>
        /// Computer screen mode. "find match" shows the session list, "open" is set after a
        /// successful join, and "single" is the value reset_computer restores.
        /// </summary>
        string game_type = "single";

        /// <summary>
        /// Set when a join attempt throws, so the next search screen also shows the failure text. A
        /// completed Find clears it.
        /// </summary>
        bool fail_find = false;

        /// <summary>
        /// Experience points. Levels are whole hundreds, and code checks the thresholds directly:
        /// 100 and 300 for search speed, 200 for wolf moves, 400 for the wolf's minimum re-entry
        /// delay, 500 for the sound cooldown, and 600 for the wolf wait drain.
        /// </summary>
        int xp = 0;
        /// <summary>
        /// Labels for the six unlocks. Entry i shows as unlocked on the XP screen once xp / 100 is
        /// at least i + 1.
        /// </summary>
        private string[] bonus = new string[6];
        /// <summary>
        /// Fraction of a second carried toward the next decrement of time_remaining.
        /// </summary>
        private float time_counter = 0;
        /// <summary>
        /// Seconds left in a human game, starting at 300. Reaching 0 starts the same kill camera a
        /// wolf attack uses.
        /// </summary>
        private int time_remaining = 300;

        // Gamertag related options
        private SignedInGamer myGamer;
        /// <summary>
        /// Save and load helper. Its result holds the storage selector's IAsyncResult. Save_Data is
        /// the buffer the counters are copied to and from. LoadingDone and SavingDone report
        /// finished thread work back to the storage state machine in Update.
        /// </summary>
        SaveThread saveThread = new SaveThread();
        /// <summary>
        /// Separate SaveGameData instance. The storage code in Update reads and writes
        /// saveThread.Save_Data instead.
        /// </summary>
        SaveGameData Save = new SaveGameData(); 
        /// <summary>
        /// Record of the four values kept between sessions: xp and the three lifetime totals.
        /// </summary>
        public struct SaveGameData
        {
            /// <summary>
            /// Same four fields as saveThread.Save_Data, which DoSaveGame and DoLoadGame copy field
            /// by field.
            /// </summary>
            public int xp;
            public int total_wolf_kills;
            public int total_teddy_built;
            public int total_been_eaten;
        }

        /// <summary>
        /// Save request, raised whenever a network session is torn down while a storage device is
        /// known. The state machine handles it only once the selector result has completed.
        /// </summary>
        bool GameSaveRequested;
        /// <summary>
        /// Load request, raised when the storage selector is opened and when an eligible gamer
        /// signs in on the chosen controller.
        /// </summary>
        bool GameLoadRequested;
        /// <summary>
        /// True once the storage selector has been opened for the current gamer. It is cleared on
        /// sign-out, on a lost device, and when the sign-in guide is shown, so the selector can be
        /// offered again.
        /// </summary>
        private bool know_device = false;
        /// <summary>
        /// One-shot request to check sign-in on a later frame (once loading is over) and to show
        /// the sign-in guide if no gamer is signed in on thePlayer.
        /// </summary>
        private bool ask_once = false;
        /// <summary>
        /// Storage device chosen in the selector. Saves and loads only start while it is connected.
        /// </summary>
        public StorageDevice Remember_Device;
        /// <summary>
        /// Storage state: 0 just requested, 1 processing selector, save or load results, 2 idle.
        /// From idle, a signed-in gamer without a device gets the selector and the state drops back
        /// to 0.
        /// </summary>
        private int is_saving = 0;
        /// <summary>
        /// True from starting a save or load thread until its done flag is consumed. It keeps a
        /// second thread from starting on the same device.
        /// </summary>
        private bool saveOngoing = false;
        /// <summary>
        /// Set when the selector finished without giving a device. While it is set, a save request
        /// takes the lost-device path, which clears know_device so the selector is offered again
        /// later.
        /// </summary>
        private bool I_ASKED = false;
        /// <summary>
        /// Cleared on sign-out; the selector handling in Update uses saveThread.result instead.
        /// </summary>
        private IAsyncResult result;
        

        /*END MULTIPLAYER OPTIONS*/



        //MESSAGE STUFF
        private float mpmessage_life = 0;
        /// <summary>
        /// Five message slots, drawn at y = 200 + 25·i. Add_Message fills the highest empty slot,
        /// and Update shifts the list up one slot every 50 frames.
        /// </summary>
        private string[] mpmessages = new string[5];

        //SCREEN SHAKE
        private int sound_wait_timer = 0;
        /// <summary>
        /// Frame kept on screen after a death. dead_cam shows it once the kill frames finish.
        /// </summary>
        private int last_image = 0;
        /// <summary>
        /// While set, every 5 frames the image is offset by a random amount from -5 to 5 pixels on
        /// each axis.
        /// </summary>
        private bool screen_shake = false;
        /// <summary>
        /// Frames left until the next random shake offset is drawn.
        /// </summary>
        private int screen_shake_timer = 0;
        /// <summary>
        /// Current shake offset, applied to the main frame in Draw.
        /// </summary>
        private Vector2 screen_adjustment = new Vector2(0,0);

        /// <summary>
        /// Room entries the wolf has made on this visit. Once it goes above 6 the wolf leaves. A
        /// start below 0 adds entries: from -1 the wolf makes 8 entries before leaving, instead of
        /// 7 from 0.
        /// </summary>
        int wolf_moves = 0;

        /// <summary>
        /// Red overlay strength in percent. A death sets it to 1, then it rises 0.5 per frame while
        /// under 50, reaching 50 after 98 frames. Any nonzero value also pauses the countdown,
        /// searching and the message display.
        /// </summary>
        private float red_screen = 0;

        //WOLF LOGIC
        string wolf_location = "";
        /// <summary>
        /// Room the wolf is heading to; empty while the wolf is outside. The human side uses it for
        /// door frames and warning sounds, and the wolf side sends it in type-2 records.
        /// </summary>
        string wolf_destination = "";
        /// <summary>
        /// Frame counter that sequences the wolf on both sides. Under 400 the wolf is outside, at
        /// 400 it enters, at 500 it decides or stands still, 501..1000 is a move, and above 1000 it
        /// is away until 1500 restarts the count. Door frames react after 750, and an attack begins
        /// past 900.
        /// </summary>
        int wolf_decision_timer = 0;
        
        /// <summary>
        /// True from begin_new_game until reset_game_stats on the human side. It gates the
        /// countdown and the kill checks, and it removes the computer, stats and XP options from
        /// rooms. A joining wolf never sets it.
        /// </summary>
        bool real_game = false;

        //MULTIPLAYER
        private bool AI_WOLF = false;
        /// <summary>
        /// Search progress. While A is held on a search spot it grows by 1 per frame, 1.25 from 100
        /// XP or 1.5 from 300 XP, and the search completes at 200. That takes 200, 160 or 134
        /// frames.
        /// </summary>
        private float finding_part = 0;
        /// <summary>
        /// Parts found this game, 0 to 3. Draw shows matching slices of the teddy, and reaching 3
        /// enables building in the basement.
        /// </summary>
        private int found_parts = 0;
        /// <summary>
        /// Three distinct frame indices that hide the parts, drawn from possible_locations. All
        /// three hold -1 outside a game.
        /// </summary>
        private int[] part_locations = new int[3];
        /// <summary>
        /// The 19 frame indices that can be searched. All 19 values differ, which the part picker
        /// relies on to finish.
        /// </summary>
        private int[] possible_locations = new int[19];
        /// <summary>
        /// The current game's list of searchable frames. An entry becomes -1 once searched. Every
        /// entry is -1 outside a game, so no search prompt appears there.
        /// </summary>
        private int[] search_locations = new int[19];
        
        //MISC
        int wolf_hands = 0;
        /// <summary>
        /// Bobbing counter for the wolf's hands overlay; Draw turns it into a vertical offset of
        /// 0..50 pixels. wolf_hands above is the hands animation counter.
        /// </summary>
        int wolf_hover = 0;
        /// <summary>
        /// True on the side that joined as the wolf. It switches Update to the wolf cycle and hides
        /// human-only options and search prompts.
        /// </summary>
        bool am_wolf = false;

        /// <summary>
        /// True while the camera is on one of the two computer screens. It enables the menu input
        /// in Update and the menu drawing in Draw.
        /// </summary>
        bool on_computer = false;
        /// <summary>
        /// Menu sub-state: true while the search and join screens are shown instead of the main
        /// menu.
        /// </summary>
        bool find_games = false;
        /// <summary>
        /// Menu sub-state: true while the information page from menu option 2 is shown. A, B or
        /// Start closes it.
        /// </summary>
        bool loot_or_die = false;
        /// <summary>
        /// Current how-to page, 1 to 10; 0 means the pages are closed.
        /// </summary>
        int tips = 0;
        /// <summary>
        /// Highlighted menu row, 0 to 4: single player, multiplayer, information page, how to play,
        /// quit.
        /// </summary>
        int menu_option = 0;
        /// <summary>
        /// Menu cursor. Its Y slides 2 pixels per frame toward 160 + 40·menu_option, matching the
        /// rows Draw puts at y 160..320. The start value and the step are both even, so it lands
        /// exactly on each row.
        /// </summary>
        Vector2 teddy_head_pos = new Vector2(148, 160);
        /// <summary>
        /// Fade-in level, 0 to 100, for menu text. It rises 2 per frame (50 frames to full), is
        /// used as an alpha percentage, and main-menu input is taken only at 100.
        /// </summary>
        float computer_pulse = 0;

        Texture2D buttons;
        Texture2D arrows;
        
        Texture2D black;
        Texture2D blue;
        Texture2D red;
        Texture2D teddy_head;
        Texture2D teddy_parts;

        /// <summary>
        /// Controller that first pressed A. All gamepad input, the sign-in check and the storage
        /// selector use this index.
        /// </summary>
        private PlayerIndex thePlayer;
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        SpriteFont font;
        SpriteFont font2;

        /// <summary>
        /// Keeps the title song from restarting once it has begun.
        /// </summary>
        bool play_first_song = false;
        /// <summary>
        /// Cycles 0..71 while the loading screen is drawn.
        /// </summary>
        public int load_timer = 0;

        /// <summary>
        /// Holds the loaded sounds, songs and frame textures, plus the current camera_shots and
        /// option lists that change_the_camera rebuilds. Its Load method runs on a background
        /// thread started from Update.
        /// </summary>
        ContentLoader _contentLoader = new ContentLoader();
        /// <summary>
        /// Set by LoadContent so that the first Update starts the background load exactly once.
        /// </summary>
        bool load_once = false;

        //CAMERA AND INPUT
        public int looking_at;
        /// <summary>
        /// Current camera state name: a room, a transition such as kitchen_to_dining, or a special
        /// state such as kill_cam, dead_cam, doom_closet, build_teddy or exit_game.
        /// change_the_camera switches on it.
        /// </summary>
        public string my_camera;
        public int left;
        public int right;
        /// <summary>
        /// In rooms marked circle, the frame index wraps at both ends so the player can turn all
        /// the way round.
        /// </summary>
        public bool circle;
        /// <summary>
        /// True in rooms, where the player steers the frame index. False during transitions, where
        /// frames auto-advance and the last one moves the camera to final_target.
        /// </summary>
        public bool can_move;
        /// <summary>
        /// Gamepad state this frame. Button actions compare it with old and count only a
        /// released-to-pressed change.
        /// </summary>
        public GamePadState current;
        /// <summary>
        /// Gamepad state from the last non-black frame.
        /// </summary>
        public GamePadState old;

        public int loop_counter = 0;
        public bool pda_music = false;
        public bool first_spider = false;
        public bool second_spider = false;
        public bool third_spider = false;
        /// <summary>
        /// Fade to black, rising 0.5 per frame from 0 to 100 (200 frames), after which
        /// reset_game_stats runs. It is started by exit_game and dead_cam.
        /// </summary>
        public bool fading_out = false;
        /// <summary>
        /// Fade back from black after a black screen, lowering fade_amount from 100 to 0 at 0.5 per
        /// frame.
        /// </summary>
        public bool fading_in = false;
        public float fade_amount = 0;
        /// <summary>
        /// Seconds toward the next decrement of black_time.
        /// </summary>
        public float current_timer = 0;
        /// <summary>
        /// While set, Update only counts black_time down once per second and Draw shows plain
        /// black. When black_time reaches 0, black_target becomes the camera and a fade-in starts.
        /// </summary>
        public bool black_screen = false;
        public int black_time = 0;
        public string black_target = "";
        /// <summary>
        /// Stays false until a controller presses A on the title screen. The sign-in event handlers
        /// ignore events until then.
        /// </summary>
        private bool player_found = false;
        /// <summary>
        /// True until the background load reports done after Draw has shown the loading screen at
        /// least once.
        /// </summary>
        public bool loading = true;
        /// <summary>
        /// Set by Draw on every loading frame, so Update only leaves loading after the loading
        /// screen has actually been drawn.
        /// </summary>
        public bool draw_loaded = false;
        /// <summary>
        /// Scene number passed to the content loader. change_the_camera only has cases for scene 0.
        /// </summary>
        public int current_scene = 0;
        /// <summary>
        /// Step pacing. time_between starts at 5 and moves by speed 0.5 per frame; reaching 0 or
        /// max_between (10) steps the frame index and re-centres it to 5, so each step takes 10
        /// frames from the centre.
        /// </summary>
        public float speed = 0.5f;
        /// <summary>
        /// Request to rebuild camera_shots and options for my_camera. While it is pending,
        /// looking_at is not updated, so the previous frame stays on screen.
        /// </summary>
        public bool change_camera = false;
        /// <summary>
        /// Index into camera_shots of the frame being shown. Options are matched against it.
        /// </summary>
        public int camera_index = 0;
        public float time_between = 5f;
        public float max_between = 10f;
        /// <summary>
        /// Chooses left/right stepping (true) or up/down stepping in rooms that do not wrap. Every
        /// case in change_the_camera sets it to true.
        /// </summary>
        public bool left_right = true;
        /// <summary>
        /// Where the current transition or option leads. A finished transition moves the camera to
        /// it, and the human sends it as the second room byte.
        /// </summary>
        public string final_target = "";
        /// <summary>
        /// Previous camera state. Rooms use it to start facing the doorway the player came through,
        /// a kill snaps the player back to it, and the human sends it as the first room byte.
        /// </summary>
        public string old_camera = "";

        /// <summary>
        /// Sets up the graphics manager and gamer services, then subscribes to the static sign-in
        /// and sign-out events before any controller is chosen. The handlers check player_found, so
        /// events before the title screen's A press are ignored.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // The Guide, SignedInGamer and NetworkSession calls used later need this component
            // registered with the game.
            Components.Add(new GamerServicesComponent(this));

            Microsoft.Xna.Framework.GamerServices.SignedInGamer.SignedOut += new System.EventHandler<Microsoft.Xna.Framework.GamerServices.SignedOutEventArgs>(SignedInGamer_SignedOut);
            Microsoft.Xna.Framework.GamerServices.SignedInGamer.SignedIn += new System.EventHandler<Microsoft.Xna.Framework.GamerServices.SignedInEventArgs>(SignedInGamer_SignedIn);
        }
        /// <summary>
        /// Forgets everything tied to a gamer who signed out on the chosen controller: the gamer,
        /// the storage device and the selector result. ask_once then shows the sign-in guide on a
        /// later frame, and know_device being false lets the selector run again for whoever signs
        /// in next.
        /// </summary>
        private void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            // Events from other controllers, and any event before a controller was chosen, are
            // ignored.
            if (e.Gamer.PlayerIndex == thePlayer && player_found){
                myGamer = null;
                this.know_device = false;
                this.Remember_Device = null;
                this.result = null;
                this.ask_once = true;
            }
        }
        /// <summary>
        /// Adopts a newly signed-in gamer on the chosen controller, but only one who is signed in
        /// to Live, is not a guest and may join online sessions. Anyone else leaves myGamer as it
        /// was, so multiplayer stays unavailable.
        /// </summary>
        private void SignedInGamer_SignedIn(object sender, SignedInEventArgs e)
        {
            if (e.Gamer.PlayerIndex == thePlayer && player_found) {
                if ((e.Gamer.IsSignedInToLive && !e.Gamer.IsGuest) && e.Gamer.Privileges.AllowOnlineSessions)
                {
                    myGamer = e.Gamer;
                    // Asks the storage state machine to load this gamer's stats once a device is
                    // chosen.
                    this.GameLoadRequested = true;
                    this.ask_once = true;
                }
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Plays one sound picked uniformly from start to end inclusive. Random.Next excludes its
        /// upper bound, hence end + 1: (3, 6) yields index 3, 4, 5 or 6.
        /// </summary>
        public void play_random_sound(int start, int end){
            Random new_rand_sound = new Random();
            int rand_sound = new_rand_sound.Next(start,end + 1);

            _contentLoader.sounds[rand_sound].Play();
        }

        /// <summary>
        /// Fills the fixed tables, sets the part and search arrays to -1, loads the fonts and UI
        /// textures synchronously, and sets load_once so the first Update starts loading the frame
        /// images in the background.
        /// </summary>
        protected override void LoadContent()
        {
            // Unlock labels in level order; Draw shows entry i as unlocked from level i + 1.
            bonus[0] = "+25% Search Speed";
            bonus[1] = "+1 Max Wolf Moves";
            bonus[2] = "+25% Search Speed";
            bonus[3] = "+25% Wolf Recovery";
            bonus[4] = "+25% Louder Wolf";
            bonus[5] = "+25% Wolf Camping";

            // Slots must start as empty strings rather than null, because Add_Message and Draw
            // both test a slot against "".
            for(int i = 0; i < 5; i++){
                mpmessages[i] = "";
            }

            // -1 marks an unused part slot. No possible location is -1, so the picker's
            // distinctness test never collides with an unfilled slot.
            part_locations[0] = -1;
            part_locations[1] = -1;
            part_locations[2] = -1;

            // Searchable frame indices; each value is compared against looking_at while searching.
            possible_locations[0] = 30;
            possible_locations[1] = 32;
            possible_locations[2] = 44;

            possible_locations[3] = 389;
            possible_locations[4] = 362;
            possible_locations[5] = 366;

            possible_locations[6] = 120;
            possible_locations[7] = 118;

            possible_locations[8] = 235;
            possible_locations[9] = 232;
            possible_locations[10] = 226;
            possible_locations[11] = 222;

            possible_locations[12] = 171;
            possible_locations[13] = 175;

            possible_locations[14] = 289;
            possible_locations[15] = 294;

            possible_locations[16] = 5;
            possible_locations[17] = 178;
            possible_locations[18] = 110;

            // No search spots are active until begin_new_game copies possible_locations in.
            for(int i = 0; i < 19; i++){
                search_locations[i] = -1;
            }

            // Fonts and UI textures load here on the main thread. The large frame set loads later
            // on a background thread.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            font = Content.Load<SpriteFont>("SpriteFont1");
            font2 = Content.Load<SpriteFont>("SpriteFont2");

            buttons = Content.Load<Texture2D>("buttons");
            arrows = Content.Load<Texture2D>("arrows");

            black = Content.Load<Texture2D>("black");
            blue = Content.Load<Texture2D>("blue");
            red = Content.Load<Texture2D>("red");
            teddy_head = Content.Load<Texture2D>("teddy_head");
            teddy_parts = Content.Load<Texture2D>("teddy_parts");
            // Picked up by the first Update, which starts the loader thread and clears it.
            load_once = true;
        }

        /*START BULLETIN SYSTEM*/
        public void Add_Message(string newmessage){
            // Places the message in the highest-numbered empty slot. With an empty list the first
            // message lands in slot 4 and the next in slot 3, drawn above it. When all five slots
            // are taken the message is dropped.
            for(int i = 4; i > -1; i--){
                if(mpmessages[i] == ""){
                    mpmessages[i] = newmessage;
                    break;
                }
            }
        }
        /*END BULLETIN SYSTEM*/

        protected override void UnloadContent()
        {
        }
      
        /// <summary>
        /// Stops whatever is playing, then starts song number which from the loader, looping when
        /// repeat is true.
        /// </summary>
        public void start_music(int which, bool repeat)
        {
            MediaPlayer.Stop();

            MediaPlayer.Play(_contentLoader.songs[which]);
            MediaPlayer.IsRepeating = repeat;
        }
        public void stop_music()
        {
            MediaPlayer.Stop();
        }

        /// <summary>
        /// Returns the computer menu to its opening state. It runs whenever the camera arrives at
        /// either computer, and after a failed join.
        /// </summary>
        public void reset_computer()
        {
            game_type = "single";
            joining_match = 2;
            finding_matches= 2;

            find_games = false;
            loot_or_die = false;
            menu_option = 0;

            teddy_head_pos = new Vector2(148, 160);
            computer_pulse = 0;
            tips = 0;
        }


        /// <summary>
        /// Starts a human game: 300-second clock and cleared damage effects. When not the wolf it
        /// also picks a spawn room, chooses three part locations and fills the search list. am_wolf
        /// and AI_WOLF are read as they stand at the moment of the call.
        /// </summary>
        public void begin_new_game()
        {
            time_remaining = 300;
            red_screen = 0;
            screen_adjustment = new Vector2(0, 0);
            screen_shake = false;

            // Turns on the countdown and kill checks and hides the out-of-game options in rooms.
            real_game = true;

            if (!am_wolf)
            {
                // Also starts a two-second black screen, behind which the spawn room is applied.
                spawn_random_room();
                found_parts = 0;

                Random new_rand_parts = new Random();

                part_locations[0] = -1;
                part_locations[1] = -1;
                part_locations[2] = -1;
                //pick 3 random locations to house the bear components

                for (int i = 0; i < 3; i++)
                {
                    // Rejection sampling: keep drawing until the value differs from all three
                    // slots, so the three parts always end up at different frames. Example: draws
                    // 120, 120, 5, 30 give slots 120, 5, 30, with the second 120 rejected.
                    while (part_locations[i] == -1)
                    {
                        int rand_num = new_rand_parts.Next(0, possible_locations.Count());
                        if (possible_locations[rand_num] != part_locations[0] && possible_locations[rand_num] != part_locations[1] && possible_locations[rand_num] != part_locations[2])
                        {
                            part_locations[i] = possible_locations[rand_num];
                        }
                    }
                }

                //track where the player has searched so far
                for (int i = 0; i < 19; i++)
                {
                    // Every searchable frame starts unsearched, including those without a part;
                    // searching one of those reports Found Nothing.
                    search_locations[i] = possible_locations[i];
                }
            }


            //prepare for the fight!
            if (AI_WOLF)
            {
                // The AI wolf starts outside with its timer at 0, so it first appears 400 frames
                // into the game.
                wolf_location = "";
                wolf_destination = "";
                wolf_decision_timer = 0;
            }
        }
        /// <summary>
        /// Puts the player in one of the eight rooms, each equally likely. It hides the jump behind
        /// a two-second black screen, and the room is actually applied when black_time runs out,
        /// through black_target.
        /// </summary>
        public void spawn_random_room()
        {
            //SPAWN IN A RANDOM ROOM
            Random new_rand_spawn = new Random();
            int random_room = new_rand_spawn.Next(0, 8);
            
            if (random_room == 0)
            {
                my_camera = "kitchen";
            }
            if (random_room == 1)
            {
                my_camera = "family";
            }
            if (random_room == 2)
            {
                my_camera = "dining";
            }
            if (random_room == 3)
            {
                my_camera = "dhall";
            }
            if (random_room == 4)
            {
                my_camera = "uhall";
            }
            if (random_room == 5)
            {
                my_camera = "basement";
            }
            if (random_room == 6)
            {
                my_camera = "bedroom";
            }
            if (random_room == 7)
            {
                my_camera = "office";
            }
                
            // Pointing old_camera and final_target at the spawn room keeps the room's facing and
            // transition logic from referring to a camera from the previous game.
            old_camera = my_camera;
            final_target = my_camera;
            change_camera = true;
            // While the screen is black Update does not call change_the_camera, so the room is
            // built only when the black screen ends.
            black_screen = true;
            black_time = 2;
            black_target = my_camera;
        }
        /// <summary>
        /// Returns to the between-games state: wolf, kill and network flags cleared, parts and
        /// searches cleared, a new spawn room, and any network session released. It runs when a
        /// fade to black finishes and when network calls throw.
        /// </summary>
        public void reset_game_stats()
        {
            find_games = false;
            already_got_xp = false;
            computer_pulse = 0;
            on_computer = false;
            multiplayer_kill = false;
            wolf_show_player_cam = false;
            human_location = "kitchen";
            old_human_location = "kitchen";
            handshake_data = false;
            player_looking_at = 0;
            show_human_while_you_wait = false;
            wolf_moves = 0;
            red_screen = 0;
            screen_adjustment = new Vector2(0,0);
            screen_shake = false;
            AI_WOLF = false;
            wolf_location = "";
            wolf_destination = "";
            wolf_decision_timer = 0;
            // Stops the countdown and restores the computer, stats and XP options in rooms.
            real_game = false;
            part_locations[0] = -1;
            part_locations[1] = -1;
            part_locations[2] = -1;
            found_parts = 0;
            am_wolf = false;
            joining_match = 2;
            spawn_random_room();

            for (int i = 0; i < 19; i++)
            {
                // With every entry at -1 no frame counts as a search spot, so no search bar
                // appears between games.
                search_locations[i] = -1;
            }
            //reset netcode
            //EXIT ANY GAMES YOU WERE A PART OF
            if (networkSession != null){
                networkSession.Update();
                networkSession.Dispose();
                while (!networkSession.IsDisposed)
                {

                }
                networkSession = null;

                if (know_device)
                {
                    GameSaveRequested = true;
                    is_saving = 0;
                }
            }
        }
        /// <summary>
        /// Replaces slot cam_index of camera_shots with the door frame that matches
        /// wolf_decision_timer, using frames start to end-1 for an approaching wolf. Up to 750 the
        /// slot shows start, up to 900 start+1, and past 900 the remaining frames share the next
        /// 100 ticks. Outside the closet, the first later frame starts the kill sequence. A timer
        /// beyond the last band leaves the slot unchanged.
        /// </summary>
        public void determine_screen(int cam_index, int start, int end){
            for (int i = 0; i < (end-start); i++)
            {
                // i = 0 covers timer ≤ 750 and i = 1 covers 751..900, so the door frame only
                // starts to change once the timer has passed 750.
                if (i < 2)
                {
                    if (wolf_decision_timer - 600 <= 150 * i + 150)
                    {
                        _contentLoader.camera_shots[cam_index] = start + i;
                        break;
                    }
                }
                else
                {
                    // diff spreads 100 ticks over the frames after the first two, using integer
                    // division. For example, start 87 and end 95 give 8 frames and diff = 100 / 6
                    // = 16.
                    int diff = 100 / ((end - start) - 2);
                    // Outside the closet, the first i with timer − 900 < diff·i ends the approach.
                    // At exactly 900, i = 1 already matched above, so the attack starts from 901.
                    // Example with start 416 and end 426: diff = 12, and at 901 i = 2 passes (1 <
                    // 24), so frame 418 opens the kill.
                    if (my_camera != "closet" && wolf_decision_timer - 900 < (diff * (i - 2)) + diff * 2 && wolf_decision_timer >= 900)
                    {
                        _contentLoader.camera_shots[cam_index] = start + i;
                        // The kill camera is set by direct assignment, without change_camera, so
                        // the frame list built below is not replaced. The auto-advance branch in
                        // Update then plays it and ends on dead_cam.
                        my_camera = "kill_cam";
                        final_target = "dead_cam";
                        old_camera = "kill_cam";
                        camera_index = 0;

                        // Shake and red overlay start together; a nonzero red_screen also stops
                        // the countdown and searching.
                        screen_shake = true;
                        red_screen = 1;
                        _contentLoader.option.Clear();
                        _contentLoader.camera_shots.Clear();
                        can_move = false;
                        circle = false;
                        // Queues the remaining approach frames, adding the last one three times in
                        // all, so the final image lingers for extra steps. last_image keeps that
                        // frame for dead_cam.
                        for (int k = i; k < (end - start); k++)
                        {
                            _contentLoader.camera_shots.Add(start + k);
                            if (k == (end - start) - 1)
                            { //Set out the add so that we have some freaky flash before fade out.
                                _contentLoader.camera_shots.Add(start + k);
                                _contentLoader.camera_shots.Add(start + k);
                                last_image = start + k;
                            }
                        }
                        _contentLoader.sounds[0].Play();
                        break;
                    }

                    // From the closet the same frames only step as the timer rises (timer − 900 ≤
                    // diff·i), so the player watches the wolf pass without being caught.
                    if (my_camera == "closet")
                    {
                        if (wolf_decision_timer - 900 <= diff * i)
                        {
                            _contentLoader.camera_shots[cam_index] = start + i;
                            break;
                        }
                    }
                }
            }
        }

        /***START LOCAL STORAGE***/
        public void DoSaveGame()
        {
            // Copies the four counters into the save buffer. Update calls this on the main thread
            // just before starting the save thread, so the thread writes current values.
            saveThread.Save_Data.xp = xp;
            saveThread.Save_Data.total_wolf_kills = total_wolf_kills;
            saveThread.Save_Data.total_teddy_built = total_teddy_built;
            saveThread.Save_Data.total_been_eaten = total_been_eaten;
        }
        public void DoLoadGame()
        {
            // Copies loaded values back into the counters. Update calls it only after the load
            // thread reports LoadingDone.
            xp = saveThread.Save_Data.xp;
            total_wolf_kills = saveThread.Save_Data.total_wolf_kills;
            total_teddy_built = saveThread.Save_Data.total_teddy_built;
            total_been_eaten = saveThread.Save_Data.total_been_eaten;
        }
        /***END LOCAL STORAGE***/
 
        public void CreateSession()
        {
            // Drops any previous session before hosting a new one.
            if (networkSession != null)
            {
                networkSession.Dispose();
                networkSession = null;
            }

            NetworkSessionProperties properties = new NetworkSessionProperties();
            // Property slot 0 set to 1 is the value the join screen's Find filters on, so
            // searching players see sessions created here. The countdown sets it back to 0 at 180
            // seconds left.
            properties[0] = 1;

            // Start hosting a new game.
            if (!Guide.IsTrialMode && myGamer != null)
            {
                // Signed-in, non-trial players host a player-match session with room for 2 gamers,
                // leaving one place for a wolf. Everyone else gets a 1-gamer local session, where
                // the signed-in send and receive code does not run.
                networkSession = NetworkSession.Create(NetworkSessionType.PlayerMatch, 1, 2, 0,
                                               properties);
            }
            else
            {
                networkSession = NetworkSession.Create(NetworkSessionType.Local, 1, 1, 0,
                                               properties);
            }

            // Without host migration the game ends with the host. Join-in-progress stays open
            // after StartGame, so a wolf can arrive mid-game. The game starts at once because the
            // human is already playing.
            networkSession.AllowHostMigration = false;
            networkSession.AllowJoinInProgress = true;
            // Handlers must be attached to each new session object; a recreated session does not
            // keep the old subscriptions.
            HookSessionEvents();
            networkSession.StartGame();
            networkSession.Update();
        }
        /// <summary>
        /// Subscribes to join and leave notices. Call it after every Create or Join so the messages
        /// and the AI hand-over work for that session.
        /// </summary>
        public void HookSessionEvents()
        {
            networkSession.GamerJoined +=
                        new EventHandler<GamerJoinedEventArgs>(
                                networkSession_GamerJoined);

            networkSession.GamerLeft +=
                        new EventHandler<GamerLeftEventArgs>(
                                networkSession_GamerLeft);
        }
        /// <summary>
        /// When the remote wolf leaves, the AI takes over the wolf on the host, so the human's game
        /// carries on.
        /// </summary>
        public void networkSession_GamerLeft(object sender, GamerLeftEventArgs e)
        {
            // Leave notices for the host or for the local gamer, matched by gamertag, change
            // nothing.
            if (e.Gamer != networkSession.Host && e.Gamer.Gamertag != myGamer.Gamertag)
            {
                this.Add_Message(e.Gamer + " left the wolf.");
                AI_WOLF = true;
            }
        }
        /// <summary>
        /// A remote gamer who is not the host takes over the wolf, and the AI wolf stops.
        /// </summary>
        public void networkSession_GamerJoined(object sender, GamerJoinedEventArgs e)
        {
            //IF NEW PLAYER JOINED
            if (!e.Gamer.IsLocal && e.Gamer != networkSession.Host)
            {
                this.Add_Message(e.Gamer + " possessed the wolf.");
                AI_WOLF = false;
            }
        }
        /// <summary>
        /// Maps room names to the byte codes used in packets: 0 to 7 for the eight rooms. "closet"
        /// and any other string, including transition names and the empty string, give 8. The wolf
        /// side reads a human's 8 as closet, and the human side reads a wolf's 8 as outside.
        /// </summary>
        public int get_room_number(string myroom){
            if(myroom == "kitchen"){
                return 0;
            }else if(myroom == "family"){
                return 1;
            }else if(myroom == "dining"){
                return 2;
            }else if(myroom == "dhall"){
                return 3;
            }else if(myroom == "uhall"){
                return 4;
            }else if(myroom == "basement"){
                return 5;
            }else if(myroom == "bedroom"){
                return 6;
            }else if(myroom == "office"){
                return 7;
            }else if(myroom == "closet"){
                return 8;
            }
            return 8;
        }
        /// <summary>
        /// Reads every waiting packet for the local gamer. A packet is a run of records, each
        /// starting with a type byte: any number of type-3 notices, then one closing record of type
        /// 0 (empty), 1 (human state) or 2 (wolf state). Types 0, 1 and 2 end parsing of that
        /// packet. Type 3 reads one byte and goes on to the next type byte.
        /// </summary>
        public void ReceiveNetworkData(LocalNetworkGamer gamer, GameTime gameTime)
        {
            while (gamer.IsDataAvailable)
            {
                NetworkGamer sender;
                // Each ReceiveData call refills packetReader with the next packet and names its
                // sender.
                gamer.ReceiveData(packetReader, out sender);

                // Packets from local gamers are skipped, since the local side already holds that
                // state, and so are packets from gamers who have left (sender is null).
                if (sender != null && !sender.IsLocal)
                {
                    bool bDone = false;
                    while (!bDone)
                    {
                        // Type byte for the next record in this packet.
                        byte nType = packetReader.ReadByte();

                        switch (nType)
                        {
                            case 0: //no more data
                                bDone = true;
                                break;
                            // Human state, read by the wolf: display flag byte, two room bytes,
                            // then a 16-bit frame index, in the order the human writes them.
                            case 1:
                                if (sender != null)
                                {
                                    // The first human record completes the handshake and parks the
                                    // wolf outside with its timer at 0, so the wolf's own cycle
                                    // starts from the same point as the human's.
                                    if (!handshake_data)
                                    {
                                        handshake_data = true;
                                        //SETUP THE KIDS FOR GAME PLAY!
                                        wolf_decision_timer = 0;
                                        wolf_destination = "";
                                        wolf_location = "";
                                    }

                                    // 1 while the human is dying, building or finishing the game;
                                    // 0 otherwise.
                                    int wolf_found_display = packetReader.ReadByte();

                                    // First room byte, taken from the human's old_camera. Codes
                                    // outside 0..8 leave human_location as it was.
                                    int human_loca = packetReader.ReadByte();

                                    if (human_loca == 0)
                                    {
                                        human_location = "kitchen";
                                    }
                                    if (human_loca == 1)
                                    {
                                        human_location = "family";
                                    }
                                    if (human_loca == 2)
                                    {
                                        human_location = "dining";
                                    }
                                    if (human_loca == 3)
                                    {
                                        human_location = "dhall";
                                    }
                                    if (human_loca == 4)
                                    {
                                        human_location = "uhall";
                                    }
                                    if (human_loca == 5)
                                    {
                                        human_location = "basement";
                                    }
                                    if (human_loca == 6)
                                    {
                                        human_location = "bedroom";
                                    }
                                    if (human_loca == 7)
                                    {
                                        human_location = "office";
                                    }
                                    if (human_loca == 8)
                                    {
                                        human_location = "closet";
                                    }

                                    // Second room byte, taken from the human's final_target,
                                    // decoded the same way into old_human_location.
                                    human_loca = packetReader.ReadByte();

                                    if (human_loca == 0)
                                    {
                                        old_human_location = "kitchen";
                                    }
                                    if (human_loca == 1)
                                    {
                                        old_human_location = "family";
                                    }
                                    if (human_loca == 2)
                                    {
                                        old_human_location = "dining";
                                    }
                                    if (human_loca == 3)
                                    {
                                        old_human_location = "dhall";
                                    }
                                    if (human_loca == 4)
                                    {
                                        old_human_location = "uhall";
                                    }
                                    if (human_loca == 5)
                                    {
                                        old_human_location = "basement";
                                    }
                                    if (human_loca == 6)
                                    {
                                        old_human_location = "bedroom";
                                    }
                                    if (human_loca == 7)
                                    {
                                        old_human_location = "office";
                                    }
                                    if (human_loca == 8)
                                    {
                                        old_human_location = "closet";
                                    }

                                    //MOVE THE MOUSE TO THE HUMAN STUFF
                                    if (wolf_found_display == 1)
                                    {
                                        // The human was caught or is finishing: the wolf heads for
                                        // the human's room, switches to the human's view, and
                                        // jumps its timer to at least 900, so it follows the
                                        // ending instead of starting a new move.
                                        wolf_destination = human_location;
                                        show_human_while_you_wait = true;
                                        wolf_show_player_cam = true;

                                        if (wolf_decision_timer < 900)
                                        {
                                            wolf_decision_timer = 900;
                                        }

                                    }
                                    // The sender writes a UInt16 and this reads an Int16. For
                                    // frame indices below 32768 the two bytes give the same
                                    // number. Out-of-range values are dropped, so Draw never
                                    // indexes past the texture list.
                                    int received_looking_at = packetReader.ReadInt16();
                                    if (received_looking_at >= 0 && received_looking_at < _contentLoader.all_level_textures.Count())
                                    {
                                        player_looking_at = received_looking_at;
                                    }
                                }
                                bDone = true;
                                break;
                            // Wolf state, read by the human: location byte, destination byte,
                            // 16-bit timer. While the human is dying or marked by
                            // multiplayer_kill, the fields are read but not applied, so the local
                            // kill sequence is not overwritten.
                            case 2:
                                //SYNC GAME DATA
                                if (sender != null)
                                {
                                    int myc = packetReader.ReadByte();

                                    // Room changes are applied only outside the dying states.
                                    if (!multiplayer_kill && my_camera != "doom_closet" && my_camera != "kill_cam" && my_camera != "dead_cam")
                                    {
                                        // The wolf arriving (a room code while it was outside)
                                        // plays sound 2 with a warning. The wolf leaving (code 8
                                        // while it was inside) plays sound 1 with a notice. Both
                                        // are tested before wolf_location is updated.
                                        if (myc < 8 && wolf_location == "")
                                        {
                                            _contentLoader.sounds[2].Play();
                                            this.Add_Message("Wolf is coming for you!");
                                        }
                                        if (myc == 8 && wolf_location != "" && my_camera != "doom_closet" && my_camera != "kill_cam" && my_camera != "dead_cam")
                                        {
                                            _contentLoader.sounds[1].Play();
                                            this.Add_Message("Wolf has left the house.");
                                        }

                                        if (myc == 0)
                                        {
                                            wolf_location = "kitchen";
                                        }
                                        if (myc == 1)
                                        {
                                            wolf_location = "family";
                                        }
                                        if (myc == 2)
                                        {
                                            wolf_location = "dining";
                                        }
                                        if (myc == 3)
                                        {
                                            wolf_location = "dhall";
                                        }
                                        if (myc == 4)
                                        {
                                            wolf_location = "uhall";
                                        }
                                        if (myc == 5)
                                        {
                                            wolf_location = "basement";
                                        }
                                        if (myc == 6)
                                        {
                                            wolf_location = "bedroom";
                                        }
                                        if (myc == 7)
                                        {
                                            wolf_location = "office";
                                        }

                                        // Code 8 means the wolf is outside.
                                        if (myc == 8)
                                        {
                                            wolf_location = "";
                                        }
                                    }

                                    // Destination byte, decoded the same way; 8 clears the
                                    // destination.
                                    myc = packetReader.ReadByte();
                                    if (!multiplayer_kill && my_camera != "doom_closet" && my_camera != "kill_cam" && my_camera != "dead_cam")
                                    {
                                        if (myc == 0)
                                        {
                                            wolf_destination = "kitchen";
                                        }
                                        if (myc == 1)
                                        {
                                            wolf_destination = "family";
                                        }
                                        if (myc == 2)
                                        {
                                            wolf_destination = "dining";
                                        }
                                        if (myc == 3)
                                        {
                                            wolf_destination = "dhall";
                                        }
                                        if (myc == 4)
                                        {
                                            wolf_destination = "uhall";
                                        }
                                        if (myc == 5)
                                        {
                                            wolf_destination = "basement";
                                        }
                                        if (myc == 6)
                                        {
                                            wolf_destination = "bedroom";
                                        }
                                        if (myc == 7)
                                        {
                                            wolf_destination = "office";
                                        }
                                        if (myc == 8)
                                        {
                                            wolf_destination = "";
                                        }
                                    }

                                    if (!multiplayer_kill && my_camera != "doom_closet" && my_camera != "kill_cam" && my_camera != "dead_cam")
                                    {
                                        // Adopts the wolf player's timer, so door frames and
                                        // attacks on this side follow the wolf's moves tick for
                                        // tick.
                                        wolf_decision_timer = packetReader.ReadInt16();
                                    }
                                    else
                                    {
                                        // Read anyway so the whole record is consumed; the value
                                        // is discarded.
                                        int wolf_throw_away = packetReader.ReadInt16();
                                    }
                                }
                                bDone = true;
                                break;
                            // One-byte notices: 0 to 2 are parts found, 3 to 8 are time left, and
                            // 9 means the human died. This record does not end the packet, so
                            // parsing goes on to the next type byte.
                            case 3:
                                //SYNC GAME DATA
                                if (sender != null)
                                {
                                    // Codes without a matching branch are read and ignored.
                                    int mlil = packetReader.ReadByte();
                                    if (mlil == 0)
                                    {
                                        this.Add_Message("Human Found Right Arm.");
                                    }
                                    if (mlil == 1)
                                    {
                                        this.Add_Message("Human Found Left Arm.");
                                    }
                                    if (mlil == 2)
                                    {
                                        this.Add_Message("Human Found Head.");
                                    }

                                    if (mlil == 3)
                                    {
                                        this.Add_Message("5 Minutes Left...");
                                    }
                                    if (mlil == 4)
                                    {
                                        this.Add_Message("4 Minutes Left...");
                                    }
                                    if (mlil == 5)
                                    {
                                        this.Add_Message("3 Minutes Left...");
                                    }
                                    if (mlil == 6)
                                    {
                                        this.Add_Message("2 Minutes Left...");
                                    }
                                    if (mlil == 7)
                                    {
                                        this.Add_Message("1 Minute Left...");
                                    }
                                    if (mlil == 8)
                                    {
                                        this.Add_Message("30 Seconds Left...");
                                    }

                                    // Kill reward on the wolf's side. It is granted once per game,
                                    // because already_got_xp stays set until reset_game_stats,
                                    // even though the dying human repeats this notice on every
                                    // send tick.
                                    if (mlil == 9)
                                    {
                                        if (!already_got_xp)
                                        {
                                            already_got_xp = true;
                                            xp += 15;
                                            this.Add_Message("Mmmm Yummy! +15 XP!");
                                            total_wolf_kills++;
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// One frame of the whole game. Order: start background loading once, start the title song,
        /// choose the controller, wait for loading, run the storage state machine, then, unless the
        /// screen is black, pump the network, run the AI or the wolf player, read input, handle
        /// options, searching and the computer menu, and scroll messages. Fades and the game
        /// countdown follow.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            //this loads the content on threads while you're reading the menus
            if (load_once)
            {
                // Loading runs on its own thread so the title and loading screens keep drawing.
                // total_shots and LoadingDone on the loader report progress back to this thread.
                System.Threading.ThreadStart loadingProcessDelegate = delegate
                {
                    this._contentLoader.Load(this.Content, this.current_scene);
                };

                new System.Threading.Thread(loadingProcessDelegate).Start();
                load_once = false;
            }

            // The title song starts once the loader reports its first image, and only once.
            if (!play_first_song)
            {
                if (_contentLoader.total_shots > 0)
                {
                    play_first_song = true;
                    start_music(0, true);
                }
            }
            if (!player_found)
            {
                // Controllers are checked from One to Four; the first whose A is down becomes
                // thePlayer.
                if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed) { thePlayer = PlayerIndex.One; player_found = true; }
                else if (GamePad.GetState(PlayerIndex.Two).Buttons.A == ButtonState.Pressed) { thePlayer = PlayerIndex.Two; player_found = true; }
                else if (GamePad.GetState(PlayerIndex.Three).Buttons.A == ButtonState.Pressed) { thePlayer = PlayerIndex.Three; player_found = true; }
                else if (GamePad.GetState(PlayerIndex.Four).Buttons.A == ButtonState.Pressed) { thePlayer = PlayerIndex.Four; player_found = true; }
                if (player_found)
                {
                    // Multiplayer needs a gamer who is signed in to Live, not a guest, and allowed
                    // online sessions. Anyone else plays without myGamer. ask_once schedules the
                    // sign-in check for after loading.
                    SignedInGamer gamer = SignedInGamer.SignedInGamers[thePlayer];
                    if (gamer != null)
                    {
                        if ((gamer.IsSignedInToLive && !gamer.IsGuest) && gamer.Privileges.AllowOnlineSessions)
                        {
                            myGamer = gamer;
                        }
                    }
                    this.ask_once = true;
                }
            }
            else
            {
                if (loading)
                {
                    // draw_loaded is set by Draw while loading, so the spawn room is chosen only
                    // after the loading screen has been drawn and the loader reports done.
                    if (draw_loaded == true)
                    {
                        if (_contentLoader.LoadingDone)
                        {
                            // Spawning starts the black screen, so the first room appears about
                            // two seconds after loading ends.
                            spawn_random_room();
                            loading = false;
                            draw_loaded = false;
                            _contentLoader.LoadingDone = false;
                        }
                    }
                }
                else
                {
                    // While the guide is open and no eligible gamer is known, keep re-arming the
                    // sign-in check so it runs again once the guide closes.
                    if(Guide.IsVisible){
                        if(myGamer == null){
                            this.ask_once = true;
                        }
                    }
                    if (this.ask_once)
                    {
                        //CHECK TO SEE IF STORAGE DEVICE WAS SELECTED
                        SignedInGamer gamer = SignedInGamer.SignedInGamers[thePlayer];
                        // The sign-in guide shows one pane and online accounts only. know_device
                        // is cleared so the storage selector is offered to whoever signs in.
                        if (gamer == null && !Guide.IsVisible)
                        {
                            Guide.ShowSignIn(1, true);
                            this.know_device = false;
                        }
                        this.ask_once = false;
                    }

                    /*--NEW STORAGE CODE STARTS HERE----------------*/
                    if (is_saving < 2)
                    {
                        // Storage state machine. State 0 moves straight to 1. In 1 it finishes a
                        // pending selector, save or load and returns to 2 when the work is done or
                        // nothing is pending. In 2 it opens the selector for a signed-in gamer
                        // without a device. Saves and loads run on their own threads, and results
                        // come back through saveThread's flags.
                        if (is_saving == 0)
                            is_saving = 1;
                        if (is_saving == 1)
                        {
                            // Nothing proceeds until a selector has been opened for this gamer.
                            if (saveThread.result != null && know_device)
                            {
                                // A save needs the selector closed, a connected remembered device,
                                // no thread already running, and I_ASKED not set. Anything else
                                // counts as a lost device: the device is forgotten and the sign-in
                                // check runs again, which later reopens the selector.
                                if (GameSaveRequested == true && saveThread.result.IsCompleted)
                                {
                                    if (!saveOngoing && Remember_Device != null && Remember_Device.IsConnected && I_ASKED == false)
                                    {
                                        // The counters are copied on this thread before the save
                                        // thread starts, so the thread only reads the buffer.
                                        DoSaveGame();
                                        System.Threading.ThreadStart saveProcessDelegate = delegate
                                        {
                                            this.saveThread.Save(Content, Remember_Device);
                                        };
                                        new System.Threading.Thread(saveProcessDelegate).Start();

                                        this.saveOngoing = true;
                                    }
                                    else
                                    {
                                        //STORAGE DISCONNECTED!
                                        this.know_device = false;
                                        this.Remember_Device = null;
                                        saveThread.result = null;
                                        this.ask_once = true;
                                    }

                                    // The request is consumed whether the save started or not.
                                    GameSaveRequested = false;

                                }

                                // Finishing the selector: EndShowSelector returns the chosen
                                // device, or null if the selector was cancelled. A connected
                                // device is remembered, and a load thread reads the stats from it.
                                if (GameLoadRequested &&
                                        saveThread.result.IsCompleted)
                                {
                                    saveThread.result.AsyncWaitHandle.WaitOne();
                                    // Get the selected storage device and close it.
                                    StorageDevice device = StorageDevice.EndShowSelector(saveThread.result);
                                    // The wait handle is closed once the device has been retrieved
                                    // from the result.
                                    saveThread.result.AsyncWaitHandle.Close();

                                    // Check to make sure that we actually got a device,
                                    if (!saveOngoing && device != null && device.IsConnected)
                                    {
                                        this.Remember_Device = device;

                                        System.Threading.ThreadStart loadProcessDelegate = delegate
                                        {
                                            this.saveThread.Load(Content, Remember_Device); // Pass Along a Reference to the Content Reader
                                        };

                                        new System.Threading.Thread(loadProcessDelegate).Start();
                                        this.saveOngoing = true;
                                    }

                                    GameLoadRequested = false;

                                }

                                // Finishes once a thread reports done, no request is pending, and
                                // no selector is still open: apply loaded values, clear both done
                                // flags, and return to idle.
                                if ((saveThread.LoadingDone || saveThread.SavingDone) && (GameLoadRequested == false && GameSaveRequested == false) && (!(saveThread.result != null && !saveThread.result.IsCompleted)))
                                {
                                    if (saveThread.LoadingDone)
                                    {
                                        DoLoadGame();
                                    }
                                    saveThread.LoadingDone = saveThread.SavingDone = false;

                                    is_saving = 2;
                                    this.saveOngoing = false;
                                    this.I_ASKED = false;
                                }
                                // The selector closed without giving a device (cancelled, or never
                                // completed with one). I_ASKED records this and the state goes
                                // idle instead of waiting again.
                                if (know_device && Remember_Device == null && !Guide.IsVisible && saveThread.result.IsCompleted)
                                { //They didn't end up connecting...  Or Timed out.
                                  //Or Never Searched

                                    this.I_ASKED = true;
                                    is_saving = 2;
                                }
                            }
                            else
                            {
                                // No selector result yet, or no device known: nothing to do, so go
                                // idle.
                                is_saving = 2;
                            }
                        }

                    }
                    else
                    {
                        // In the idle state a signed-in gamer with no device gets the storage
                        // selector. know_device is set here so this happens once, and
                        // GameLoadRequested makes state 1 load from whatever device is chosen.
                        if (this.player_found && this.myGamer != null && !know_device && !Guide.IsVisible)
                        {
                            if (!Guide.IsVisible)
                            {

                                is_saving = 0;
                                GameLoadRequested = true;
                                // The selector opens asynchronously; state 1 polls
                                // saveThread.result until it completes.
                                saveThread.result = Microsoft.Xna.Framework.Storage.StorageDevice.BeginShowSelector(this.thePlayer, null, null);
                                //we assume we know device, if we don't we request to find it later
                                //the rest of this wont run if we take this route
                                //so we have to put it down a bit
                            }
                            this.know_device = true;
                            this.GameLoadRequested = true;
                        }
                    }
                    /*--NEW STORAGE CODE ENDS HERE------------------*/

                    if (!this.black_screen)
                    {
                        //JOINED A GAME!
                        if (!real_game && joining_match < 2 && networkSession != null)
                        {
                            // A wolf that has joined but has no human game of its own: keep
                            // pumping the session every delay seconds. Any exception is treated as
                            // a lost session and returns to the between-games state.
                            if (myGamer != null && !Guide.IsTrialMode)
                            {
                                try
                                {
                                    timer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                                    if (timer >= delay)
                                    {
                                        // Pumping the session delivers join and leave events and
                                        // incoming data.
                                        networkSession.Update();
                                        timer -= delay;
                                    }
                                }
                                catch
                                {
                                    /* LIMPING HOME? */
                                    
                                    spawn_random_room();
                                    // reset_game_stats releases the session, sets it to null, and
                                    // queues a save if a device is known.
                                    reset_game_stats();

                                    if (networkSession != null)
                                    {
                                        networkSession.Update();
                                        networkSession.Dispose();
                                        while (!networkSession.IsDisposed)
                                        {

                                        }
                                        networkSession = null;

                                        if (know_device)
                                        {
                                            GameSaveRequested = true;
                                            is_saving = 0;
                                        }
                                    }
                                }
                            }

                        }
                        //PLAYING A GAME!
                        if (real_game)
                        {
                            
                            // Only applies during a game; the shake offset is redrawn every 5
                            // frames.
                            if (screen_shake == true)
                            {
                                screen_shake_timer--;
                                if (screen_shake_timer <= 0)
                                {
                                    Random new_rand_shake = new Random();
                                    screen_shake_timer = 5;
                                    screen_adjustment = new Vector2(new_rand_shake.Next(-5, 6), new_rand_shake.Next(-5, 6));
                                }
                            }

                            // Deepens the red overlay until it reaches 50.
                            if (red_screen > 0 && red_screen < 50)
                            {
                                red_screen += 0.5f;
                            }

                            // Human-side checks of the wolf against where the player is going.
                            if (am_wolf == false)
                            {
                                //lets wolf know when we're somewhere he thinks we are
                                if (my_camera == "bedroom_to_closet" && (wolf_location == "bedroom" || (wolf_destination == "bedroom" && wolf_decision_timer >= 900)))
                                {
                                    // Walking into the closet while the wolf is in the bedroom, or
                                    // is about to arrive there with its timer at 900 or more,
                                    // makes the transition end in doom_closet instead.
                                    final_target = "doom_closet";
                                }
                                else if (my_camera == "closet_to_bedroom" && wolf_location == "bedroom")
                                {
                                    // Stepping out of the closet into a bedroom the wolf occupies
                                    // starts doom_closet at once; calling change_the_camera here
                                    // builds it this frame.
                                    my_camera = "doom_closet";
                                    final_target = "dead_cam";
                                    change_camera = true;
                                    camera_index = 0;
                                    change_the_camera();
                                }
                                else if (wolf_location == final_target && my_camera != "kill_cam" && my_camera != "dead_cam" && my_camera != "doom_closet")
                                {
                                    // Heading into the wolf's room: the player is put back at
                                    // old_camera, and the wolf is aimed at that room with its
                                    // timer at least 900, so the door-frame checks below play the
                                    // attack.
                                    multiplayer_kill = true;
                                    // A rebuild is requested only if one was pending or the camera
                                    // really changes.
                                    change_camera = change_camera || my_camera != old_camera;
                                    my_camera = old_camera;
                                    wolf_destination = my_camera;

                                    can_move = true;
                                    if (wolf_decision_timer < 900)
                                    {
                                        wolf_decision_timer = 900;
                                    }
                                }
                                
                                //PLAYER CONTROLS WITH CURRENT CAMERA
                                if (!change_camera && can_move && my_camera != "kill_cam" && my_camera != "dead_cam")
                                {
                                    // Door frames per room. For each doorway, if the wolf is in
                                    // the room beyond it, determine_screen plays the approach when
                                    // the wolf's destination matches the one tested, and otherwise
                                    // the slot shows the first approach frame. With no wolf there,
                                    // the slot shows the plain door frame. In the closet the
                                    // approach plays when the wolf in the bedroom heads for uhall,
                                    // and it never ends in a kill.
                                    if (my_camera == "closet")
                                    {
                                        if (wolf_location == "bedroom")
                                        {
                                            if (wolf_destination == "uhall")
                                            {
                                                // Slot 0 is the closet's only frame.
                                                this.determine_screen(0, 87, 95);
                                            }
                                            else
                                            {
                                                _contentLoader.camera_shots[0] = 87;
                                            }
                                        }
                                        else
                                        {
                                            if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[0] = 86;
                                            }
                                        }
                                    }
                                    // Bedroom: slot 12 is the doorway toward uhall, the index of
                                    // the bedroom's Forward exit.
                                    if (my_camera == "bedroom")
                                    {
                                        if (wolf_location == "uhall")
                                        {
                                            if (wolf_destination == "bedroom")
                                            {
                                                this.determine_screen(12, 48, 60);
                                            }
                                            else
                                            {
                                                _contentLoader.camera_shots[12] = 48;
                                            }
                                        }
                                        else
                                        {
                                            if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[12] = 47;
                                            }
                                        }
                                    }
                                    // uhall has three doorways, checked separately: slot 0 toward
                                    // the bedroom, 4 toward the office, 9 toward dhall. These are
                                    // the indices of uhall's Forward exits.
                                    if (my_camera == "uhall")
                                    {
                                        if (wolf_location == "bedroom")
                                        {
                                            if (wolf_destination == "uhall")
                                            {
                                                this.determine_screen(0, 416, 426);
                                            }
                                            else
                                            {
                                                _contentLoader.camera_shots[0] = 416;
                                            }
                                        }
                                        else
                                        {
                                            if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[0] = 396;
                                            }
                                        }

                                        // Office doorway, slot 4.
                                        if (wolf_location == "office")
                                        {
                                            if (wolf_destination == "uhall")
                                            {
                                                this.determine_screen(4, 409, 416);
                                            }
                                            else if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[4] = 409;
                                            }
                                        }
                                        else
                                        {
                                            if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[4] = 392;
                                            }
                                        }

                                        // dhall doorway, slot 9.
                                        if (wolf_location == "dhall")
                                        {
                                            if (wolf_destination == "uhall")
                                            {
                                                this.determine_screen(9, 397, 409);
                                            }
                                            else if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[9] = 397;
                                            }
                                        }
                                        else
                                        {
                                            if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[9] = 387;
                                            }
                                        }
                                    }
                                    // Office: slot 0 is its only doorway, toward uhall.
                                    if (my_camera == "office")
                                    {
                                        if (wolf_location == "uhall")
                                        {
                                            if (wolf_destination == "office")
                                            {
                                                this.determine_screen(0, 370, 379);
                                            }
                                            else
                                            {
                                                _contentLoader.camera_shots[0] = 370;
                                            }
                                        }
                                        else
                                        {
                                            if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[0] = 369;
                                            }
                                        }
                                    }
                                    // dhall: slots 14, 10 and 6 face uhall, the kitchen and the
                                    // family room, matching dhall's Forward exits.
                                    if (my_camera == "dhall")
                                    {
                                        if (wolf_location == "uhall")
                                        {
                                            if (wolf_destination == "dhall")
                                            {
                                                this.determine_screen(14, 121, 135);
                                            }
                                            else
                                            {
                                                _contentLoader.camera_shots[14] = 121;
                                            }
                                        }
                                        else
                                        {
                                            if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[14] = 116;
                                            }
                                        }

                                        // Kitchen doorway, slot 10.
                                        if (wolf_location == "kitchen")
                                        {
                                            if (wolf_destination == "dhall")
                                            {
                                                this.determine_screen(10, 135, 149);
                                            }
                                            else if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[10] = 135;
                                            }
                                        }
                                        else
                                        {
                                            if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[10] = 112;
                                            }
                                        }

                                        // Family room doorway, slot 6.
                                        if (wolf_location == "family")
                                        {
                                            if (wolf_destination == "dhall")
                                            {
                                                this.determine_screen(6, 149, 165);
                                            }
                                            else if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[6] = 149;
                                            }
                                        }
                                        else
                                        {
                                            if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[6] = 108;
                                            }
                                        }
                                    }
                                    // Family room: slot 8 faces dhall and slot 3 faces the dining
                                    // room.
                                    if (my_camera == "family")
                                    {
                                        if (wolf_location == "dhall")
                                        {
                                            if (wolf_destination == "family")
                                            {
                                                this.determine_screen(8, 251, 265);
                                            }
                                            else
                                            {
                                                _contentLoader.camera_shots[8] = 251;
                                            }
                                        }
                                        else
                                        {
                                            if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[8] = 229;
                                            }
                                        }

                                        // Dining room doorway, slot 3.
                                        if (wolf_location == "dining")
                                        {
                                            if (wolf_destination == "family")
                                            {
                                                this.determine_screen(3, 240, 251);
                                            }
                                            else if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[3] = 240;
                                            }
                                        }
                                        else
                                        {
                                            if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[3] = 224;
                                            }
                                        }
                                    }
                                    // Dining room: slot 6 faces the family room and slot 2 faces
                                    // the kitchen.
                                    if (my_camera == "dining")
                                    {
                                        if (wolf_location == "family")
                                        {
                                            if (wolf_destination == "dining")
                                            {
                                                this.determine_screen(6, 188, 197);
                                            }
                                            else
                                            {
                                                _contentLoader.camera_shots[6] = 188;
                                            }
                                        }
                                        else
                                        {
                                            if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[6] = 177;
                                            }
                                        }

                                        // Kitchen doorway, slot 2.
                                        if (wolf_location == "kitchen")
                                        {
                                            if (wolf_destination == "dining")
                                            {
                                                this.determine_screen(2, 183, 188);
                                            }
                                            else if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[2] = 183;
                                            }
                                        }
                                        else
                                        {
                                            if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[2] = 173;
                                            }
                                        }
                                    }

                                    // Kitchen: slot 6 faces the dining room, 2 faces dhall, and 1
                                    // faces the basement.
                                    if (my_camera == "kitchen")
                                    {
                                        if (wolf_location == "dining")
                                        {
                                            if (wolf_destination == "kitchen")
                                            {
                                                this.determine_screen(6, 296, 308);
                                            }
                                            else
                                            {
                                                _contentLoader.camera_shots[6] = 296;
                                            }
                                        }
                                        else
                                        {
                                            if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[6] = 291;
                                            }
                                        }

                                        // dhall doorway, slot 2.
                                        if (wolf_location == "dhall")
                                        {
                                            if (wolf_destination == "kitchen")
                                            {
                                                this.determine_screen(2, 317, 328);
                                            }
                                            else if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[2] = 317;
                                            }
                                        }
                                        else
                                        {
                                            if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[2] = 287;
                                            }
                                        }

                                        // Basement doorway, slot 1.
                                        if (wolf_location == "basement")
                                        {
                                            if (wolf_destination == "kitchen")
                                            {
                                                this.determine_screen(1, 308, 317);
                                            }
                                            else if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[1] = 308;
                                            }
                                        }
                                        else
                                        {
                                            if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[1] = 286;
                                            }
                                        }
                                    }
                                    // Basement: slot 0 faces the kitchen; both fallbacks use frame
                                    // 6, which is also what the basement list holds at index 0.
                                    if (my_camera == "basement")
                                    {
                                        if (wolf_location == "kitchen")
                                        {
                                            if (wolf_destination == "basement")
                                            {
                                                // Frames 6 to 18 supply the approach and kill images
                                                // for the basement stairs.
                                                this.determine_screen(0, 6, 19);
                                            }
                                            else
                                            {
                                                _contentLoader.camera_shots[0] = 6;
                                            }
                                        }
                                        else
                                        {
                                            if (my_camera != "kill_cam")
                                            {
                                                _contentLoader.camera_shots[0] = 6;
                                            }
                                        }
                                    }
                                }
                            }
                            // The human's own clock for a kill marked by multiplayer_kill, so the
                            // attack plays even without wolf records arriving.
                            if (this.multiplayer_kill)
                            {
                                this.wolf_decision_timer++;
                            }

                            // AI wolf, one tick per frame. The timer is forced to 0 while the
                            // player dies or builds. At 400 the wolf appears in a room. At 500 it
                            // picks an exit or leaves after more than 6 moves. At 1001 it steps
                            // into its destination and drops back to 499. A wolf that left waits
                            // past 1000 until 1500 restarts it.
                            if (this.AI_WOLF)
                            {
                                wolf_decision_timer++;
                                if (my_camera == "kill_cam" || my_camera == "dead_cam" || my_camera == "build_teddy" || my_camera == "exit_game")
                                {
                                    wolf_decision_timer = 0;
                                }
                                // The entry room comes from a list keyed on the first room, in
                                // this order, that equals my_camera or old_camera. Each list
                                // leaves out that room and every room its exits lead to. From the
                                // kitchen, for example: family, uhall, bedroom or office.
                                if (wolf_decision_timer == 400)
                                {
                                    Random new_rand1 = new Random();
                                    //MOVE WOLF TO LOCATION
                                    if (my_camera == "kitchen" || old_camera == "kitchen")
                                    {
                                        int wolf_rand = new_rand1.Next(0, 4);
                                        if (wolf_rand == 0)
                                        {
                                            wolf_location = "family";
                                        }
                                        if (wolf_rand == 1)
                                        {
                                            wolf_location = "uhall";
                                        }
                                        if (wolf_rand == 2)
                                        {
                                            wolf_location = "bedroom";
                                        }
                                        if (wolf_rand == 3)
                                        {
                                            wolf_location = "office";
                                        }
                                    }
                                    else if (my_camera == "family" || old_camera == "family")
                                    {
                                        int wolf_rand = new_rand1.Next(0, 5);
                                        if (wolf_rand == 0)
                                        {
                                            wolf_location = "kitchen";
                                        }
                                        if (wolf_rand == 1)
                                        {
                                            wolf_location = "uhall";
                                        }
                                        if (wolf_rand == 2)
                                        {
                                            wolf_location = "basement";
                                        }
                                        if (wolf_rand == 3)
                                        {
                                            wolf_location = "bedroom";
                                        }
                                        if (wolf_rand == 4)
                                        {
                                            wolf_location = "office";
                                        }
                                    }
                                    else if (my_camera == "dining" || old_camera == "dining")
                                    {
                                        int wolf_rand = new_rand1.Next(0, 5);
                                        if (wolf_rand == 0)
                                        {
                                            wolf_location = "dhall";
                                        }
                                        if (wolf_rand == 1)
                                        {
                                            wolf_location = "uhall";
                                        }
                                        if (wolf_rand == 2)
                                        {
                                            wolf_location = "basement";
                                        }
                                        if (wolf_rand == 3)
                                        {
                                            wolf_location = "bedroom";
                                        }
                                        if (wolf_rand == 4)
                                        {
                                            wolf_location = "office";
                                        }
                                    }
                                    else if (my_camera == "dhall" || old_camera == "dhall")
                                    {
                                        int wolf_rand = new_rand1.Next(0, 4);
                                        if (wolf_rand == 0)
                                        {
                                            wolf_location = "dining";
                                        }
                                        if (wolf_rand == 1)
                                        {
                                            wolf_location = "basement";
                                        }
                                        if (wolf_rand == 2)
                                        {
                                            wolf_location = "bedroom";
                                        }
                                        if (wolf_rand == 3)
                                        {
                                            wolf_location = "office";
                                        }
                                    }
                                    else if (my_camera == "uhall" || old_camera == "uhall")
                                    {
                                        int wolf_rand = new_rand1.Next(0, 4);
                                        if (wolf_rand == 0)
                                        {
                                            wolf_location = "kitchen";
                                        }
                                        if (wolf_rand == 1)
                                        {
                                            wolf_location = "family";
                                        }
                                        if (wolf_rand == 2)
                                        {
                                            wolf_location = "dining";
                                        }
                                        if (wolf_rand == 3)
                                        {
                                            wolf_location = "basement";
                                        }
                                    }
                                    else if (my_camera == "basement" || old_camera == "basement")
                                    {
                                        int wolf_rand = new_rand1.Next(0, 6);
                                        if (wolf_rand == 0)
                                        {
                                            wolf_location = "family";
                                        }
                                        if (wolf_rand == 1)
                                        {
                                            wolf_location = "dining";
                                        }
                                        if (wolf_rand == 2)
                                        {
                                            wolf_location = "dhall";
                                        }
                                        if (wolf_rand == 3)
                                        {
                                            wolf_location = "uhall";
                                        }
                                        if (wolf_rand == 4)
                                        {
                                            wolf_location = "bedroom";
                                        }
                                        if (wolf_rand == 5)
                                        {
                                            wolf_location = "office";
                                        }
                                    }
                                    else if (my_camera == "bedroom" || old_camera == "bedroom" || my_camera == "closet" || old_camera == "closet")
                                    {
                                        int wolf_rand = new_rand1.Next(0, 6);
                                        if (wolf_rand == 0)
                                        {
                                            wolf_location = "kitchen";
                                        }
                                        if (wolf_rand == 1)
                                        {
                                            wolf_location = "family";
                                        }
                                        if (wolf_rand == 2)
                                        {
                                            wolf_location = "dining";
                                        }
                                        if (wolf_rand == 3)
                                        {
                                            wolf_location = "dhall";
                                        }
                                        if (wolf_rand == 4)
                                        {
                                            wolf_location = "basement";
                                        }
                                        if (wolf_rand == 5)
                                        {
                                            wolf_location = "office";
                                        }
                                    }
                                    else if (my_camera == "office" || old_camera == "office")
                                    {
                                        int wolf_rand = new_rand1.Next(0, 6);
                                        if (wolf_rand == 0)
                                        {
                                            wolf_location = "kitchen";
                                        }
                                        if (wolf_rand == 1)
                                        {
                                            wolf_location = "family";
                                        }
                                        if (wolf_rand == 2)
                                        {
                                            wolf_location = "dining";
                                        }
                                        if (wolf_rand == 3)
                                        {
                                            wolf_location = "dhall";
                                        }
                                        if (wolf_rand == 4)
                                        {
                                            wolf_location = "basement";
                                        }
                                        if (wolf_rand == 5)
                                        {
                                            wolf_location = "bedroom";
                                        }
                                    }
                                    // The wolf appears with its destination equal to its location,
                                    // so no approach plays until the decision at 500.
                                    wolf_destination = wolf_location;
                                    _contentLoader.sounds[2].Play();
                                    this.Add_Message("Wolf is coming for you!");
                                }
                                else if (wolf_decision_timer == 500)
                                {
                                    // A move: more than 6 sends the wolf out (timer 1001, so it
                                    // stays away until 1500). Otherwise a destination is chosen
                                    // among the current room's exits, with equal odds.
                                    wolf_moves++;
                                    if (wolf_moves > 6)
                                    {
                                        wolf_moves = 0;
                                        wolf_decision_timer = 1001;
                                        wolf_destination = "";
                                        wolf_location = "";
                                        _contentLoader.sounds[1].Play();
                                        this.Add_Message("Wolf has left the house.");
                                    }
                                    else
                                    {
                                        Random new_rand1 = new Random();
                                        if (wolf_location == "kitchen")
                                        {
                                            int go_rand = new_rand1.Next(0, 3);
                                            if (go_rand == 0)
                                            {
                                                wolf_destination = "dhall";
                                            }
                                            if (go_rand == 1)
                                            {
                                                wolf_destination = "basement";
                                            }
                                            if (go_rand == 2)
                                            {
                                                wolf_destination = "dining";
                                            }
                                        }
                                        if (wolf_location == "family")
                                        {
                                            int go_rand = new_rand1.Next(0, 2);
                                            if (go_rand == 0)
                                            {
                                                wolf_destination = "dining";
                                            }
                                            if (go_rand == 1)
                                            {
                                                wolf_destination = "dhall";
                                            }
                                        }
                                        if (wolf_location == "dining")
                                        {
                                            int go_rand = new_rand1.Next(0, 2);
                                            if (go_rand == 0)
                                            {
                                                wolf_destination = "kitchen";
                                            }
                                            if (go_rand == 1)
                                            {
                                                wolf_destination = "family";
                                            }
                                        }
                                        if (wolf_location == "dhall")
                                        {
                                            int go_rand = new_rand1.Next(0, 3);
                                            if (go_rand == 0)
                                            {
                                                wolf_destination = "family";
                                            }
                                            if (go_rand == 1)
                                            {
                                                wolf_destination = "kitchen";
                                            }
                                            if (go_rand == 2)
                                            {
                                                wolf_destination = "uhall";
                                            }
                                        }
                                        if (wolf_location == "uhall")
                                        {
                                            int go_rand = new_rand1.Next(0, 3);
                                            if (go_rand == 0)
                                            {
                                                wolf_destination = "dhall";
                                            }
                                            if (go_rand == 1)
                                            {
                                                wolf_destination = "bedroom";
                                            }
                                            if (go_rand == 2)
                                            {
                                                wolf_destination = "office";
                                            }
                                        }
                                        if (wolf_location == "basement")
                                        {
                                            wolf_destination = "kitchen";
                                        }
                                        if (wolf_location == "bedroom")
                                        {
                                            wolf_destination = "uhall";
                                        }
                                        if (wolf_location == "office")
                                        {
                                            wolf_destination = "uhall";
                                        }
                                    }
                                }
                                else if (wolf_decision_timer == 1001)
                                {
                                    // Reached 501 ticks after a decision (500 to 1001). The wolf
                                    // enters its destination, and 499 makes the next tick land on
                                    // 500 for the next decision. A departure sets 1001 inside the
                                    // 500 branch and the next tick passes it, so a departing wolf
                                    // never steps in.
                                    wolf_location = wolf_destination;
                                    wolf_decision_timer = 499;
                                }

                                if (wolf_decision_timer == 1500)
                                {
                                    // Next visit: the timer restarts at 0..299, so 101 to 400
                                    // ticks pass before the wolf reappears at 400, and the move
                                    // count restarts at 0..2.
                                    Random new_rand2 = new Random();
                                    wolf_decision_timer = new_rand2.Next(0, 300);
                                    wolf_moves = new_rand2.Next(0, 3);
                                }
                            }

                            // Human-side network traffic, for signed-in, non-trial players only.
                            if (!am_wolf)
                            {
                                if (myGamer != null && !Guide.IsTrialMode)
                                {
                                    try
                                    {
                                        foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
                                        {
                                            // Only the local gamer whose name matches the
                                            // signed-in gamertag sends and receives.
                                            if (gamer.ToString() == myGamer.Gamertag)
                                            {
                                                ReceiveNetworkData(gamer, gameTime);

                                                timer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                                                if (timer >= delay)
                                                {
                                                    // While dying, each send carries the type-3 death
                                                    // notice (value 9) ahead of the state record.
                                                    if (my_camera == "kill_cam" || my_camera == "dead_cam" || my_camera == "doom_closet")
                                                    {
                                                        this.packetWriter.Write((byte)3);
                                                        this.packetWriter.Write((byte)9);
                                                    }
                                                    // Type-1 record: display flag, old_camera and
                                                    // final_target as room codes, then looking_at as 16
                                                    // bits.
                                                    this.packetWriter.Write((byte)1);
                                                    if (my_camera == "kill_cam" || my_camera == "dead_cam" || my_camera == "doom_closet" || my_camera == "exit_game" || my_camera == "build_teddy")
                                                    {
                                                        this.packetWriter.Write((byte)1);
                                                    }
                                                    else
                                                    {
                                                        this.packetWriter.Write((byte)0);
                                                    }
                                                    // Any name that is not one of the eight rooms, such
                                                    // as a transition, is sent as 8.
                                                    int thecam = get_room_number(old_camera);

                                                    this.packetWriter.Write((byte)thecam);
                                                    thecam = get_room_number(final_target);
                                                    this.packetWriter.Write((byte)thecam);
                                                    this.packetWriter.Write((UInt16)looking_at);

                                                    // Each tick's type-1 record carries the whole human
                                                    // state, so a later send supersedes a lost one.
                                                    gamer.SendData(packetWriter, SendDataOptions.None);

                                                    networkSession.Update();
                                                    timer -= delay;
                                                }
                                            }
                                        }

                                    }
                                    catch
                                    {
                                        /* LIMPING HOME? */
                                        
                                        spawn_random_room();
                                        // Any failure in the network block drops back to the
                                        // between-games state and releases the session.
                                        reset_game_stats();

                                        if (networkSession != null)
                                        {
                                            networkSession.Update();
                                            networkSession.Dispose();
                                            while (!networkSession.IsDisposed)
                                            {

                                            }
                                            networkSession = null;

                                            if (know_device)
                                            {
                                                GameSaveRequested = true;
                                                is_saving = 0;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Called every frame; it rebuilds the frame list only when change_camera
                        // is set.
                        change_the_camera();

                        current = GamePad.GetState(this.thePlayer);

                        // The wolf player's own cycle. It runs on the joining side whether or not
                        // a human game is active there.
                        if (this.am_wolf)
                        {
                            //WOLF ALT VIEW SHOW PLAYER POINT OF VIEW
                            if (!handshake_data)
                            {
                                // Before the handshake, the wolf only watches the human view.
                                wolf_show_player_cam = true;
                            }
                            else
                            {
                                // Hover bobbing: counts up from 0 to 59, jumps from 60 to 150,
                                // counts down to 90, then wraps to 0. Draw turns 0..59 into an
                                // offset of 0 to 50 (held at 50) and 149..91 into 49 back down to
                                // 0.
                                if (wolf_hover < 60)
                                {
                                    wolf_hover++;
                                }
                                if (wolf_hover == 60)
                                {
                                    wolf_hover = 150;
                                }
                                if (wolf_hover > 90)
                                {
                                    wolf_hover--;
                                }
                                if (wolf_hover == 90)
                                {
                                    wolf_hover = 0;
                                }
                                //wolf is moving
                                if (wolf_hands > 0)
                                {
                                    // Hands animation: once started at 1 it runs to 69, then
                                    // resets to 0. Draw shows frame 278 + wolf_hands / 10, which
                                    // covers seven frames.
                                    wolf_hands++;
                                }
                                if (wolf_hands > 68)
                                {
                                    wolf_hands = 0;
                                }

                                //WOLF HAS COMMITED TO A ROOM?
                                if (!can_move)
                                {
                                    // The hands restart whenever the wolf is in a transition or
                                    // the stick is pushed sideways.
                                    if (wolf_hands == 0)
                                    {
                                        wolf_hands++;
                                    }
                                }
                                else
                                {
                                    if (current.DPad.Left == ButtonState.Pressed ||
                                        current.ThumbSticks.Left.X <= -0.24)
                                    {
                                        if (wolf_hands == 0)
                                        {
                                            wolf_hands++;
                                        }
                                    }
                                    else if (current.DPad.Right == ButtonState.Pressed ||
                                        current.ThumbSticks.Left.X >= 0.24)
                                    {
                                        if (wolf_hands == 0)
                                        {
                                            wolf_hands++;
                                        }
                                    }
                                }

                                // Below 400 the wolf is outside: it watches the human, and its
                                // position stays cleared.
                                if (wolf_decision_timer < 400)
                                {
                                    wolf_decision_timer++;
                                    wolf_show_player_cam = true;
                                    wolf_location = "";
                                    wolf_destination = "";
                                }
                                else if (wolf_decision_timer == 400)
                                {
                                    // At 400 the wolf enters a room chosen like the AI's, from the
                                    // list keyed on the human's reported rooms. Its own camera
                                    // jumps there at once, and wolf_wait is refilled.
                                    wolf_decision_timer++;
                                    Random new_rand1 = new Random();
                                    if (human_location == "kitchen" || old_human_location == "kitchen")
                                    {
                                        int wolf_rand = new_rand1.Next(0, 4);
                                        if (wolf_rand == 0)
                                        {
                                            my_camera = "family";
                                        }
                                        if (wolf_rand == 1)
                                        {
                                            my_camera = "uhall";
                                        }
                                        if (wolf_rand == 2)
                                        {
                                            my_camera = "bedroom";
                                        }
                                        if (wolf_rand == 3)
                                        {
                                            my_camera = "office";
                                        }
                                    }
                                    else if (human_location == "family" || old_human_location == "family")
                                    {
                                        int wolf_rand = new_rand1.Next(0, 5);
                                        if (wolf_rand == 0)
                                        {
                                            my_camera = "kitchen";
                                        }
                                        if (wolf_rand == 1)
                                        {
                                            my_camera = "uhall";
                                        }
                                        if (wolf_rand == 2)
                                        {
                                            my_camera = "basement";
                                        }
                                        if (wolf_rand == 3)
                                        {
                                            my_camera = "bedroom";
                                        }
                                        if (wolf_rand == 4)
                                        {
                                            my_camera = "office";
                                        }
                                    }
                                    else if (human_location == "dining" || old_human_location == "dining")
                                    {
                                        int wolf_rand = new_rand1.Next(0, 5);
                                        if (wolf_rand == 0)
                                        {
                                            my_camera = "dhall";
                                        }
                                        if (wolf_rand == 1)
                                        {
                                            my_camera = "uhall";
                                        }
                                        if (wolf_rand == 2)
                                        {
                                            my_camera = "basement";
                                        }
                                        if (wolf_rand == 3)
                                        {
                                            my_camera = "bedroom";
                                        }
                                        if (wolf_rand == 4)
                                        {
                                            my_camera = "office";
                                        }
                                    }
                                    else if (human_location == "dhall" || old_human_location == "dhall")
                                    {
                                        int wolf_rand = new_rand1.Next(0, 4);
                                        if (wolf_rand == 0)
                                        {
                                            my_camera = "dining";
                                        }
                                        if (wolf_rand == 1)
                                        {
                                            my_camera = "basement";
                                        }
                                        if (wolf_rand == 2)
                                        {
                                            my_camera = "bedroom";
                                        }
                                        if (wolf_rand == 3)
                                        {
                                            my_camera = "office";
                                        }
                                    }
                                    else if (human_location == "uhall" || old_human_location == "uhall")
                                    {
                                        int wolf_rand = new_rand1.Next(0, 4);
                                        if (wolf_rand == 0)
                                        {
                                            my_camera = "kitchen";
                                        }
                                        if (wolf_rand == 1)
                                        {
                                            my_camera = "family";
                                        }
                                        if (wolf_rand == 2)
                                        {
                                            my_camera = "dining";
                                        }
                                        if (wolf_rand == 3)
                                        {
                                            my_camera = "basement";
                                        }
                                    }
                                    else if (human_location == "basement" || old_human_location == "basement")
                                    {
                                        int wolf_rand = new_rand1.Next(0, 6);
                                        if (wolf_rand == 0)
                                        {
                                            my_camera = "family";
                                        }
                                        if (wolf_rand == 1)
                                        {
                                            my_camera = "dining";
                                        }
                                        if (wolf_rand == 2)
                                        {
                                            my_camera = "dhall";
                                        }
                                        if (wolf_rand == 3)
                                        {
                                            my_camera = "uhall";
                                        }
                                        if (wolf_rand == 4)
                                        {
                                            my_camera = "bedroom";
                                        }
                                        if (wolf_rand == 5)
                                        {
                                            my_camera = "office";
                                        }
                                    }
                                    else if (human_location == "bedroom" || old_human_location == "bedroom" || human_location == "closet" || old_human_location == "closet")
                                    {
                                        int wolf_rand = new_rand1.Next(0, 6);
                                        if (wolf_rand == 0)
                                        {
                                            my_camera = "kitchen";
                                        }
                                        if (wolf_rand == 1)
                                        {
                                            my_camera = "family";
                                        }
                                        if (wolf_rand == 2)
                                        {
                                            my_camera = "dining";
                                        }
                                        if (wolf_rand == 3)
                                        {
                                            my_camera = "dhall";
                                        }
                                        if (wolf_rand == 4)
                                        {
                                            my_camera = "basement";
                                        }
                                        if (wolf_rand == 5)
                                        {
                                            my_camera = "office";
                                        }
                                    }
                                    else if (human_location == "office" || old_human_location == "office")
                                    {
                                        int wolf_rand = new_rand1.Next(0, 6);
                                        if (wolf_rand == 0)
                                        {
                                            my_camera = "kitchen";
                                        }
                                        if (wolf_rand == 1)
                                        {
                                            my_camera = "family";
                                        }
                                        if (wolf_rand == 2)
                                        {
                                            my_camera = "dining";
                                        }
                                        if (wolf_rand == 3)
                                        {
                                            my_camera = "dhall";
                                        }
                                        if (wolf_rand == 4)
                                        {
                                            my_camera = "basement";
                                        }
                                        if (wolf_rand == 5)
                                        {
                                            my_camera = "bedroom";
                                        }
                                    }
                                    // Location and destination both equal the entry room, so
                                    // humans see no approach until the wolf walks.
                                    old_camera = my_camera;
                                    camera_index = 0;
                                    change_camera = true;
                                    change_the_camera();

                                    wolf_show_player_cam = false;
                                    wolf_location = my_camera;
                                    wolf_destination = old_camera;
                                    _contentLoader.sounds[2].Play();
                                    wolf_wait = 200;
                                }
                                else if (wolf_decision_timer > 400 && wolf_decision_timer <= 500)
                                {
                                    // From 401 to 500 the wolf settles; at 500 the timer is held
                                    // there (501 is put back to 500) while the wolf stands still,
                                    // draining wolf_wait each frame. At 0.5 per frame, 200 lasts
                                    // 400 frames (500 frames at 600 XP or more) before wolf_moves
                                    // = 7 forces it out.
                                    wolf_decision_timer++;
                                    if (wolf_decision_timer == 501)
                                    {
                                        wolf_decision_timer = 500;
                                        
                                        if (xp < 600)
                                        {
                                            wolf_wait = wolf_wait - 0.5f;
                                        }
                                        else
                                        {
                                            wolf_wait = wolf_wait - 0.4f;
                                        }
                                        
                                        if (wolf_wait <= 0)
                                        {
                                            wolf_moves = 7;
                                        }
                                    }
                                    wolf_location = my_camera;     //IF WOLF HAS REACHED THE END, THIS MAGIC HAPPENS
                                    wolf_destination = my_camera;

                                    wolf_show_player_cam = false;
                                    show_human_while_you_wait = false;
                                    // More than 6 entries: the wolf leaves. Timer 1001 sends it
                                    // into the away phase, and the human view returns.
                                    if (wolf_moves > 6)
                                    {
                                        wolf_moves = 0;
                                        wolf_decision_timer = 1001;
                                        wolf_destination = "";
                                        wolf_location = "";
                                        _contentLoader.sounds[1].Play();
                                        wolf_show_player_cam = true;
                                        wolf_wait = 200;
                                        
                                    }
                                }
                                else if (wolf_decision_timer > 500 && wolf_decision_timer <= 1000)
                                {
                                    // From 501 to 1000 the wolf is walking. wolf_wait stays full,
                                    // and the timer is held at 1000 until the walk animation has
                                    // also ended. The position sent is old_camera heading for
                                    // final_target, so a human in that room sees the approach.
                                    wolf_wait = 200;
                                    wolf_decision_timer++;
                                    if (wolf_decision_timer == 1001)
                                    {
                                        wolf_decision_timer = 1000;
                                        
                                    }
                                    //MOVE WOLF TO LOCATION
                                    wolf_location = old_camera;
                                    wolf_destination = final_target;
                                    wolf_show_player_cam = show_human_while_you_wait;
                                }
                                else if (wolf_decision_timer > 1000)
                                {
                                    // Above 1000 the wolf is away. At 1500 the re-entry delay is
                                    // drawn from 0..299, raised to at least 75 from 400 XP, so the
                                    // next entry comes at most 325 ticks later. Moves restart at
                                    // 0..2, one lower from 200 XP.
                                    wolf_decision_timer++;
                                    wolf_show_player_cam = true;
                                    if (wolf_decision_timer == 1500)
                                    {
                                        Random new_rand2 = new Random();
                                        wolf_decision_timer = new_rand2.Next(0, 300);
                                        if (xp >= 400)
                                        {
                                            if (wolf_decision_timer <= 75)
                                            {
                                                wolf_decision_timer = 75;
                                            }
                                        }
                                        wolf_moves = new_rand2.Next(0, 3);
                                        if (xp >= 200)
                                        {
                                            wolf_moves--;
                                        }
                                    }

                                    wolf_location = "";
                                    wolf_destination = "";

                                    
                                }
                            }
                            
                            //ALL INFO GOES THROUGH HERE
                            if (myGamer != null && !Guide.IsTrialMode)
                            {
                                try
                                {
                                    foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
                                    {
                                        if (gamer.ToString() == myGamer.Gamertag)
                                        {
                                            ReceiveNetworkData(gamer, gameTime);

                                            timer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                                            if (timer >= delay)
                                            {
                                                // Wolf send, every delay seconds: before the
                                                // handshake a single type-0 byte, which the human
                                                // reads as an empty packet; afterwards a type-2
                                                // record with location and destination as room codes
                                                // (8 for outside) and the timer as 16 bits.
                                                if (handshake_data == false)
                                                {
                                                    this.packetWriter.Write((byte)0);
                                                }
                                                else
                                                {
                                                    this.packetWriter.Write((byte)2);
                                                    int thecam = get_room_number(wolf_location);
                                                    if (wolf_location == "")
                                                    {
                                                        thecam = 8;
                                                    }
                                                    this.packetWriter.Write((byte)thecam);

                                                    thecam = get_room_number(wolf_destination);

                                                    if (wolf_destination == "")
                                                    {
                                                        thecam = 8;
                                                    }
                                                    this.packetWriter.Write((byte)thecam);
                                                    this.packetWriter.Write((UInt16)wolf_decision_timer);
                                                }

                                                gamer.SendData(packetWriter, SendDataOptions.None);

                                                networkSession.Update();
                                                timer -= delay;
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                    /* LIMPING HOME? */
                                    spawn_random_room();
                                    // Same failure handling as on the human side: back to the
                                    // between-games state.
                                    reset_game_stats();

                                    if (networkSession != null)
                                    {
                                        networkSession.Update();
                                        networkSession.Dispose();
                                        while (!networkSession.IsDisposed)
                                        {

                                        }
                                        networkSession = null;

                                        if (know_device)
                                        {
                                            GameSaveRequested = true;
                                            is_saving = 0;
                                        }
                                    }
                                }
                            }
                        }

                        //IF NOT ON COMPUTER, WOLF PLAYER OR CHANGING ROOM
                        if (can_move && !wolf_show_player_cam)
                        {
                            
                            // Manual stepping applies in a room that is not showing the human
                            // view; every other case auto-advances below. Rooms that do not wrap
                            // stop at both ends. In up/down mode, running off the bottom or top
                            // moves to old_camera or final_target instead.
                            if (!circle)
                            {
                                if (this.left_right)
                                {
                                    if (current.ThumbSticks.Left.X <= -0.24 || current.DPad.Left == ButtonState.Pressed)
                                    {
                                        // Holding left drains time_between; when it hits 0 the
                                        // index steps back and time_between re-centres to 5.
                                        this.time_between -= this.speed;
                                        if (this.time_between <= 0)
                                        {
                                            this.time_between = this.max_between / 2;
                                            if (this.camera_index > 0)
                                            {
                                                this.camera_index--;
                                            }
                                        }
                                    }
                                    if (current.ThumbSticks.Left.X >= 0.24 || current.DPad.Right == ButtonState.Pressed)
                                    {
                                        this.time_between += this.speed;
                                        if (this.time_between >= this.max_between)
                                        {
                                            this.time_between = this.max_between / 2;
                                            if (this.camera_index < _contentLoader.camera_shots.Count() - 1)
                                            {
                                                this.camera_index++;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (current.ThumbSticks.Left.Y <= -0.24 || current.DPad.Down == ButtonState.Pressed)
                                    {
                                        this.time_between -= this.speed;
                                        if (this.time_between <= 0)
                                        {
                                            this.time_between = this.max_between / 2;
                                            if (this.camera_index > 0)
                                            {
                                                this.camera_index--;
                                            }
                                            else
                                            {
                                                this.change_camera = true;
                                                this.my_camera = this.old_camera;
                                            }
                                        }
                                    }
                                    if (current.ThumbSticks.Left.Y >= 0.24 || current.DPad.Up == ButtonState.Pressed)
                                    {
                                        this.time_between += this.speed;
                                        if (this.time_between >= this.max_between)
                                        {
                                            this.time_between = this.max_between / 2;
                                            if (this.camera_index < _contentLoader.camera_shots.Count() - 1)
                                            {
                                                this.camera_index++;
                                            }
                                            else
                                            {
                                                this.change_camera = true;
                                                this.my_camera = this.final_target;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Wrapping rooms: stepping below 0 goes to the last frame, and
                                // stepping past the last frame goes to 0.
                                if (current.ThumbSticks.Left.X <= -0.24 || current.DPad.Left == ButtonState.Pressed)
                                {
                                    this.time_between -= this.speed;
                                    if (this.time_between <= 0)
                                    {
                                        this.time_between = this.max_between / 2;
                                        this.camera_index--;
                                        if (this.camera_index < 0)
                                        {
                                            this.camera_index = _contentLoader.camera_shots.Count() - 1;
                                        }
                                    }
                                }
                                if (current.ThumbSticks.Left.X >= 0.24 || current.DPad.Right == ButtonState.Pressed)
                                {
                                    this.time_between += this.speed;
                                    if (this.time_between >= this.max_between)
                                    {
                                        this.time_between = this.max_between / 2;
                                        this.camera_index++;
                                        if (this.camera_index > _contentLoader.camera_shots.Count() - 1)
                                        {
                                            this.camera_index = 0;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Auto-advance: one frame every 10 ticks. After the last frame a human
                            // moves on to final_target. A wolf does so only once its timer has
                            // reached 1000; until then it holds the last frame and shows the human
                            // view. Arriving counts a move and sets the timer to 499, so the next
                            // tick settles at 500.
                            this.time_between += this.speed;
                            if (this.time_between >= this.max_between)
                            {
                                this.time_between = this.max_between / 2;
                                this.camera_index++;
                                if (this.camera_index > _contentLoader.camera_shots.Count() - 1)
                                {
                                    if (!am_wolf)
                                    {
                                        this.change_camera = true;
                                        this.my_camera = this.final_target;
                                    }
                                    else
                                    {
                                        if (wolf_decision_timer == 1000)
                                        {
                                            this.change_camera = true;
                                            this.my_camera = this.final_target;

                                            wolf_decision_timer = 499;
                                            wolf_moves++;
                                            this.show_human_while_you_wait = false;
                                        }
                                        else
                                        {
                                            this.show_human_while_you_wait = true;
                                            this.camera_index--;        //HOLD WOLF HERE
                                        }
                                    }
                                }
                            }
                        }

                        // Options apply while camera_index lies within each option's range, with
                        // both ends included.
                        foreach (option o in _contentLoader.option)
                        {
                            if (this.camera_index >= o.left_side && this.camera_index <= o.right_side)
                            {
                                // Buttons act on a released-to-pressed change, so holding a button
                                // does not fire again after the switch.
                                if ((o.button_press == "A" && current.Buttons.A == ButtonState.Pressed && old.Buttons.A == ButtonState.Released))
                                {
                                    this.change_camera = true;
                                    this.my_camera = o.target_camera;
                                    this.final_target = o.final_target;
                                    this.old_camera = this.my_camera;
                                }
                                if ((o.button_press == "X" && current.Buttons.X == ButtonState.Pressed && old.Buttons.X == ButtonState.Released))
                                {
                                    this.change_camera = true;
                                    this.my_camera = o.target_camera;
                                    this.final_target = o.final_target;
                                    this.old_camera = this.my_camera;
                                }
                                if ((o.button_press == "Y" && current.Buttons.Y == ButtonState.Pressed && old.Buttons.Y == ButtonState.Released))
                                {
                                    this.change_camera = true;
                                    this.my_camera = o.target_camera;
                                    this.final_target = o.final_target;
                                    this.old_camera = this.my_camera;
                                }
                                if ((o.button_press == "B" && current.Buttons.B == ButtonState.Pressed && old.Buttons.B == ButtonState.Released))
                                {
                                    this.change_camera = true;
                                    this.my_camera = o.target_camera;
                                    this.final_target = o.final_target;
                                    this.old_camera = this.my_camera;
                                }

                                // Forward works for the human at any time, and for the wolf only
                                // while it stands still (timer 500). Setting 501 starts the wolf's
                                // walk timer.
                                if (!am_wolf || wolf_decision_timer == 500)
                                {
                                    // Forward is held, not pressed once: time_between must climb
                                    // from its current value to 10, which is 10 frames from the
                                    // centre.
                                    if ((o.button_press == "Forward" && (current.ThumbSticks.Left.Y > 0.24 || current.DPad.Up == ButtonState.Pressed)))
                                    {
                                        this.time_between += this.speed;
                                        if (this.time_between >= this.max_between)
                                        {
                                            this.time_between = this.max_between / 2;
                                            this.change_camera = true;
                                            this.old_camera = this.my_camera;
                                            this.my_camera = o.target_camera;
                                            this.final_target = o.final_target;

                                            if (am_wolf)
                                            {
                                                wolf_decision_timer = 501;
                                            }
                                        }
                                    }
                                }
                                
                                //WOLF NEAR
                                if (o.final_target == wolf_destination && sound_wait_timer == 0)
                                {
                                    // Warning sounds while an exit is in view: a random sound 3..6
                                    // if the wolf is heading for the room behind it, or else sound
                                    // 7 if the wolf is in that room with its timer at 700 or less.
                                    // A cooldown of 160 frames (120 from 500 XP) spaces them out.
                                    play_random_sound(3, 6);
                                    sound_wait_timer = 160;

                                    if (xp >= 500)
                                    {
                                        sound_wait_timer = 120;
                                    }
                                }
                                else if(o.final_target == wolf_location && wolf_decision_timer <= 700 && sound_wait_timer == 0)
                                {
                                    _contentLoader.sounds[7].Play();
                                    sound_wait_timer = 160;

                                    if (xp >= 500)
                                    {
                                        sound_wait_timer = 120;
                                    }
                                }
                            }
                        }
                        //END OPTION CODE



                        /* lets do searching... */
                        if (current.Buttons.A == ButtonState.Released)
                        {
                            // Letting go of A resets search progress, so a search must be held to
                            // completion.
                            finding_part = 0;
                        }
                        // No searching while the red overlay is up, and never for the wolf.
                        if (red_screen == 0)
                        {
                            if (!am_wolf)
                            {
                                for (int i = 0; i < 19; i++)
                                {
                                    // Only unsearched spots count, and only when the frame being
                                    // shown is that spot.
                                    if (search_locations[i] != -1 && search_locations[i] == looking_at)
                                    {
                                        if (current.Buttons.A == ButtonState.Pressed)
                                        {
                                            // 1 per frame, plus 0.25 from 100 XP and another 0.25
                                            // from 300 XP.
                                            finding_part++;
                                            if (xp >= 100)
                                            {
                                                finding_part += 0.25f;
                                            }
                                            if (xp >= 300)
                                            {
                                                finding_part += 0.25f;
                                            }
                                            // At 200 the spot is used up whether or not it held a
                                            // part.
                                            if (finding_part >= 200)
                                            {
                                                if (search_locations[i] == part_locations[0] || search_locations[i] == part_locations[1] || search_locations[i] == part_locations[2])
                                                {
                                                    search_locations[i] = -1;
                                                    finding_part = 0;
                                                    found_parts++;
                                                    // Finding the last part while already in the
                                                    // basement adds the build option at once, because
                                                    // the basement's option list was built before the
                                                    // part was found.
                                                    if (found_parts == 3 && my_camera == "basement")
                                                    {
                                                        _contentLoader.option.Add(new option("A", 6, 6, "build_teddy", "exit_game"));
                                                    }
                                                    if (found_parts == 1)
                                                    {
                                                        this.Add_Message("Found Right Arm.");
                                                        try
                                                        {
                                                            // Queued type-3 notice (0 right arm, 1 left arm, 2
                                                            // head), sent with the next human record. Exceptions
                                                            // from the write are swallowed.
                                                            this.packetWriter.Write((byte)3);
                                                            this.packetWriter.Write((byte)0);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                    }
                                                    if (found_parts == 2)
                                                    {
                                                        this.Add_Message("Found Left Arm.");
                                                        try
                                                        {
                                                            this.packetWriter.Write((byte)3);
                                                            this.packetWriter.Write((byte)1);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                    }
                                                    if (found_parts == 3)
                                                    {
                                                        this.Add_Message("Found Head.");
                                                        try
                                                        {
                                                            this.packetWriter.Write((byte)3);
                                                            this.packetWriter.Write((byte)2);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // An empty spot is also marked -1, so it cannot be
                                                    // searched again.
                                                    search_locations[i] = -1;
                                                    this.Add_Message("Found Nothing.");
                                                }
                                                finding_part = 0;
                                            }
                                        }
                                        else
                                        {
                                            finding_part = 0;
                                        }
                                    }
                                }
                            }
                        }

                        /*-START ON COMPUTER CODE-*/
                        if(on_computer){
                            // Slides the cursor 2 pixels per frame toward the highlighted row.
                            if(teddy_head_pos.Y != (menu_option * 40) + 160){
                                if(teddy_head_pos.Y < (menu_option * 40) + 160){
                                    teddy_head_pos.Y += 2;
                                }
                                if(teddy_head_pos.Y > (menu_option * 40) + 160){
                                    teddy_head_pos.Y -= 2;
                                }
                            }

                            // Fades the menu in; every menu change below resets the pulse to 0 so
                            // the new screen fades in again.
                            if(computer_pulse < 100){
                                computer_pulse += 2;
                            }

                            // How-to pages: A, B or Start closes them, and left/right page between
                            // 1 and 10.
                            if(tips > 0){
                                if(current.Buttons.A == ButtonState.Pressed && old.Buttons.A == ButtonState.Released ||
                                    current.Buttons.Start == ButtonState.Pressed && old.Buttons.Start == ButtonState.Released ||
                                    current.Buttons.B == ButtonState.Pressed && old.Buttons.B == ButtonState.Released){
                                    tips = 0;
                                    computer_pulse = 0;
                                    menu_option = 0;
                                }
                                // The stick counts only on the frame it crosses -0.24, so holding
                                // it does not flip through pages.
                                if(current.DPad.Left == ButtonState.Pressed && old.DPad.Left == ButtonState.Released ||
                                    (current.ThumbSticks.Left.X <= -0.24 && old.ThumbSticks.Left.X > -0.24)){
                                    if(tips > 1){
                                        tips--;
                                        computer_pulse = 0;
                                    }
                                }
                                if(current.DPad.Right == ButtonState.Pressed && old.DPad.Right == ButtonState.Released ||
                                    (current.ThumbSticks.Left.X >= 0.24 && old.ThumbSticks.Left.X < 0.24)){
                                    if(tips < 10){
                                        tips++;
                                        computer_pulse = 0;
                                    }
                                }
                            }else{
                                // Information page: A, B or Start returns to the menu.
                                if(loot_or_die){
                                    if(current.Buttons.A == ButtonState.Pressed && old.Buttons.A == ButtonState.Released ||
                                        current.Buttons.Start == ButtonState.Pressed && old.Buttons.Start == ButtonState.Released ||
                                        current.Buttons.B == ButtonState.Pressed && old.Buttons.B == ButtonState.Released){
                                        loot_or_die = false;
                                        computer_pulse = 0;
                                        menu_option = 0;
                                    }
                                }else{
                                    if(!find_games){
                                        // Main menu input is taken only after the cursor has
                                        // settled and the fade-in is complete.
                                        if(teddy_head_pos.Y == (menu_option * 40) + 160 && computer_pulse == 100){
                                            if(current.Buttons.B == ButtonState.Pressed && old.Buttons.B == ButtonState.Released){
                                                this.change_camera = true;
                                                // B leaves through the transition that belongs to
                                                // this computer; any camera other than ucomputer
                                                // takes the kitchen-side exit.
                                                if(my_camera == "ucomputer"){
                                                    my_camera = "ucomputer_to_bedroom";
                                                    final_target = "bedroom";
                                                }else{
                                                    my_camera = "dcomputer_to_kitchen";
                                                    final_target = "kitchen";
                                                }
                                                old_camera = my_camera;
                                            }
                                            if(current.DPad.Up == ButtonState.Pressed && old.DPad.Up == ButtonState.Released ||
                                                (current.ThumbSticks.Left.Y >= 0.24 && old.ThumbSticks.Left.Y < 0.24)){
                                                if(menu_option > 0){
                                                    menu_option--;
                                                }
                                            }
                                            if(current.DPad.Down == ButtonState.Pressed && old.DPad.Down == ButtonState.Released ||
                                                (current.ThumbSticks.Left.Y <= -0.24 && old.ThumbSticks.Left.Y > -0.24)){
                                                if(menu_option < 4){
                                                    menu_option++;
                                                }
                                            }
                                            if((current.Buttons.A == ButtonState.Pressed && old.Buttons.A == ButtonState.Released ||
                                                current.Buttons.Start == ButtonState.Pressed && old.Buttons.Start == ButtonState.Released)){
                                                // Quit ends the game.
                                                if(menu_option == 4){
                                                    this.Exit();
                                                }
                                                if(menu_option == 0){       //START A SINGLEPLAYER GAME
                                                    computer_pulse = 0;
                                                    // begin_new_game runs before AI_WOLF and am_wolf are
                                                    // set below, so it sees their values from before
                                                    // this choice.
                                                    this.begin_new_game();
                                                    AI_WOLF = true;
                                                    am_wolf = false;
                                                    on_computer = false;
                                                    this.Add_Message("Starting Game...");
                                                    // The human hosts a session even in single player
                                                    // when signed in, so a wolf can join while the game
                                                    // is running.
                                                    this.CreateSession();
                                                    handshake_data = false;
                                                }
                                                // Multiplayer needs a signed-in, non-trial gamer;
                                                // otherwise the choice does nothing.
                                                if(menu_option == 1 && myGamer != null && !Guide.IsTrialMode){       //FIND A MULTIPLAYER GAME
                                                    find_games = true;
                                                    this.game_type = "find match";
                                                    handshake_data = false;
                                                    finding_matches = 0;
                                                }
                                                if(menu_option == 2){       //OPEN LOOT OR DIE
                                                    loot_or_die = true;
                                                    computer_pulse = 0;
                                                    // Moving the highlight to row 4 parks the cursor on
                                                    // the bottom row when the page closes.
                                                    menu_option = 4;
                                                }
                                                if(menu_option == 3){       //HOW TO PLAY?
                                                    tips = 1;
                                                    menu_option = 4;
                                                    computer_pulse = 0;
                                                }
                                            }
                                        }
                                    }else{      //IN MULTIPLAYER GAME
                                        if(joining_match < 2){
                                            if(joining_match == 1){
                                                //ACTUALLY JOIN A GAME
                                                try{
                                                    // Join is synchronous. Success turns this side into
                                                    // the wolf player and attaches the session's event
                                                    // handlers.
                                                    networkSession = NetworkSession.Join(availableSessions[selectedSessionIndex]);
                                                    HookSessionEvents();

                                                    availableSessions.Dispose();

                                                    availableSessions = null;

                                                    this.game_type = "open";

                                                    this.AI_WOLF = false;
                                                    this.am_wolf = true;
                                                    this.on_computer = false;
                                                    this.Add_Message("Possessing Wolf...");
                                                    // From 200 XP the wolf starts one move behind, which
                                                    // allows one extra room entry before leaving.
                                                    if (xp >= 200)
                                                    {
                                                        wolf_moves = -1;
                                                    }
                                                }catch(NetworkSessionJoinException){
                                                    // A failed join releases everything, returns to the
                                                    // main menu via reset_computer, and flags the
                                                    // failure for the next search screen.
                                                    if (networkSession != null)
                                                    {
                                                        networkSession.Update();
                                                        networkSession.Dispose();
                                                        while (!networkSession.IsDisposed)
                                                        {

                                                        }
                                                        networkSession = null;
                                                    }
                                                    availableSessions.Dispose();
                                                    availableSessions = null;
                                                    this.reset_computer();
                                                    this.fail_find = true;

                                                    this.AI_WOLF = true;
                                                    this.am_wolf = false;
                                                }
                                            }
                                        }else if(finding_matches < 2){
                                            // Find runs only at step 1, after Draw has shown the
                                            // listing text at step 0.
                                            if(finding_matches == 1){
                                                //LOOK FOR GAMES
                                                NetworkSessionProperties properties = new NetworkSessionProperties();
                                                properties[0] = 1;

                                                if (availableSessions != null)
                                                {
                                                    availableSessions.Dispose();
                                                }
                                                // Searches player-match sessions for one local gamer
                                                // whose property slot 0 is 1, which is how
                                                // CreateSession marks hosted games.
                                                availableSessions =
                                                        NetworkSession.Find(NetworkSessionType.PlayerMatch,
                                                                            1, properties);

                                                selectedSessionIndex = 0;
                                                finding_matches = 2;
                                                this.fail_find = false;
                                            }
                                        }else if(this.game_type == "find match"){
                                            // Session list: left/right change the selected host, A
                                            // starts a join when a public slot is open, and B goes
                                            // back to the menu.
                                            if(availableSessions.Count > 0){
                                                if(current.DPad.Left == ButtonState.Pressed && old.DPad.Left == ButtonState.Released ||
                                                    (current.ThumbSticks.Left.X <= -0.24 && old.ThumbSticks.Left.X > -0.24)){
                                                    if(selectedSessionIndex > 0){
                                                        selectedSessionIndex--;
                                                    }
                                                }
                                                if(current.DPad.Right == ButtonState.Pressed && old.DPad.Right == ButtonState.Released ||
                                                    (current.ThumbSticks.Left.X >= 0.24 && old.ThumbSticks.Left.X <= 0.24)){
                                                    if(selectedSessionIndex < availableSessions.Count - 1){
                                                        selectedSessionIndex++;
                                                    }
                                                }
                                                // Reading OpenPublicGamerSlots keeps the join from
                                                // starting on a full session.
                                                if(availableSessions[selectedSessionIndex].OpenPublicGamerSlots > 0 && 
                                                    current.Buttons.A == ButtonState.Pressed && old.Buttons.A == ButtonState.Released){
                                                    joining_match = 0; //START ATTEMPT AT JOINING
                                                }
                                                if(current.Buttons.B == ButtonState.Pressed && old.Buttons.B == ButtonState.Released){
                                                    game_type = "";
                                                    finding_matches = 2;
                                                    find_games = false;
                                                }
                                            }else{
                                                // No sessions found: X searches again and B goes
                                                // back.
                                                if(current.Buttons.X == ButtonState.Pressed && old.Buttons.X == ButtonState.Released){
                                                    finding_matches = 0; //START ATTEMPT AT FINDING GAMES AGAIN
                                                }
                                                if(current.Buttons.B == ButtonState.Pressed && old.Buttons.B == ButtonState.Released){
                                                    game_type = "";
                                                    finding_matches = 2;
                                                    find_games = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        /*-END ON COMPUTER CODE-*/

                        this.mpmessage_life++;
                        // Every 50 frames the list moves up one slot and the bottom slot empties,
                        // so a message added to slot 4 is gone after at most 250 frames.
                        if(mpmessage_life >= 50){
                            mpmessage_life = 0;

                            mpmessages[0] = mpmessages[1];
                            mpmessages[1] = mpmessages[2];
                            mpmessages[2] = mpmessages[3];
                            mpmessages[3] = mpmessages[4];
                            mpmessages[4] = "";
                        }

                        // Counts down the warning-sound cooldown.
                        if(sound_wait_timer > 0){
                            sound_wait_timer--;
                        }

                        //FIND THE CAMERA VIEWING POINT
                        if (!this.change_camera)
                        {
                            // looking_at, the frame that is drawn and searched, follows
                            // camera_index except while a camera change is pending.
                            this.looking_at = _contentLoader.camera_shots[this.camera_index];
                        }

                        // Saved only on frames that are not black, so the first button checks
                        // after a black screen compare against the state from before it.
                        old = current;
                    }
                    //IF SCREEN IS BLACK WAIT
                    else
                    {
                        // black_time counts whole seconds; spawn_random_room sets 2, so the screen
                        // stays black for about two seconds.
                        this.current_timer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                        if (current_timer > 1f)
                        {
                            this.current_timer--;
                            black_time--;
                        }
                        // At the end of the black screen the target room becomes the camera and a
                        // 200-frame fade-in begins.
                        if (black_time <= 0)
                        {
                            black_time = 0;
                            change_camera = true;
                            my_camera = black_target;

                            //FADE BACK IN LIKE NOTHING WAS WRONG!  WE FORGIVE.  WE FORGET..
                            black_screen = false;
                            fading_in = true;
                            fade_amount = 100f;
                        }
                        
                    }
                    /* FADING CODE */
                    if (fading_out)
                    {
                        // Fades to black over 200 frames, then resets to the between-games state.
                        this.fade_amount += .5f;
                        //we've faded black, now we reset it all.
                        if (this.fade_amount >= 100)
                        {
                            this.fade_amount = 0;
                            fading_out = false;
                            this.reset_game_stats();
                        }
                    }
                    if (fading_in)
                    {
                        // On completion fade_amount is set back to 100; the next fade-out starts
                        // from 0 anyway.
                        this.fade_amount -= .5f;
                        if (this.fade_amount <= 0)
                        {
                            this.fade_amount = 100;
                            fading_in = false;
                        }
                    }
                }
            }

            // Game countdown on the human side.
            if (real_game)
            {
                // The clock stops while building the teddy, after winning, and once the red
                // overlay has started.
                if (my_camera != "build_teddy" && my_camera != "exit_game" && red_screen == 0)
                {
                    time_counter += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (time_counter > 1f && time_remaining > 0)
                    {
                        time_counter--;
                        time_remaining--;

                        // The first notice fires at 298 seconds left, two seconds after the start.
                        if (time_remaining == 298)
                        {
                            this.Add_Message("5 Minutes Left...");
                            try
                            {
                                this.packetWriter.Write((byte)3);
                                this.packetWriter.Write((byte)3);
                            }catch{

                            }
                        }
                        if (time_remaining == 240)
                        {
                            this.Add_Message("4 Minutes Left...");
                            try
                            {
                                this.packetWriter.Write((byte)3);
                                this.packetWriter.Write((byte)4);
                            }
                            catch
                            {

                            }
                        }
                        if (time_remaining == 180)
                        {
                            this.Add_Message("3 Minutes Left...");
                            // Sets session property 0 from 1 to 0. The join screen's Find matches
                            // only 1, so from here on the session is not offered to searching
                            // players.
                            this.networkSession.SessionProperties[0] = 0; //WOLF CANNOT KILL YOU!
                            try
                            {
                                this.packetWriter.Write((byte)3);
                                this.packetWriter.Write((byte)5);
                            }
                            catch
                            {

                            }
                        }
                        if (time_remaining == 120)
                        {
                            this.Add_Message("2 Minutes Left...");
                            try
                            {
                                this.packetWriter.Write((byte)3);
                                this.packetWriter.Write((byte)6);
                            }
                            catch
                            {

                            }
                        }
                        if (time_remaining == 60)
                        {
                            this.Add_Message("1 Minute Left...");
                            try
                            {
                                this.packetWriter.Write((byte)3);
                                this.packetWriter.Write((byte)7);
                            }
                            catch
                            {

                            }
                        }
                        if (time_remaining == 30)
                        {
                            this.Add_Message("30 Seconds Left...");
                            try
                            {
                                this.packetWriter.Write((byte)3);
                                this.packetWriter.Write((byte)8);
                            }
                            catch
                            {

                            }
                        }
                    }
                    // Time out: the same kill camera as an attack, frozen on the frame in view.
                    if (time_remaining <= 0)
                    {

                        if (red_screen == 0)
                        {
                            my_camera = "kill_cam";
                            final_target = "dead_cam";
                            old_camera = "kill_cam";
                            camera_index = 0;
                            // The list is built right here, so no rebuild is requested;
                            // auto-advance then ends it on dead_cam.
                            change_camera = false;

                            screen_shake = true;
                            red_screen = 1;
                            _contentLoader.option.Clear();
                            _contentLoader.camera_shots.Clear();
                            can_move = false;
                            circle = false;
                            // A single-frame list means auto-advance moves on to dead_cam after
                            // one step.
                            _contentLoader.camera_shots.Add(looking_at);
                            last_image = looking_at;
                        }
                    }
                }
            }
            
            
            base.Update(gameTime);
        }

        /// <summary>
        /// Draws one frame. Before a controller is chosen it shows the title. While loading it
        /// shows progress. Otherwise it draws the current frame or the human's view with shake,
        /// red, wolf, menu, arrow, option, search and teddy overlays, then black screens and fades.
        /// Messages are drawn on top in every state.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            base.GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin();

            if (!player_found)
            {
                // x = 400 − width / 2 centres text on the 800-pixel-wide layout used throughout.
                spriteBatch.DrawString(font, "One Night You're Crazy", new Vector2(400-font.MeasureString("One Night You're Crazy").X/2, 100), Color.YellowGreen);
                spriteBatch.DrawString(font, "Press A...", new Vector2(400-font.MeasureString("Press A...").X/2, 250), Color.OrangeRed);
            }
            else
            {
                if (loading)
                {
                    // Tells Update the loading screen has been drawn, which it waits for before
                    // leaving loading.
                    draw_loaded = true;
                    load_timer++;
                    if (load_timer > 71)
                    {
                        load_timer = 0;
                    }
                    int yellow_or_red = (load_timer - load_timer % 8) / 8;
                    spriteBatch.DrawString(font2, "Loading...", new Vector2(400 - font2.MeasureString("Loading...").X / 2, 100), Color.OrangeRed);
                    // Progress is the loader's image count shown against a fixed total.
                    spriteBatch.DrawString(font2, _contentLoader.total_shots.ToString() + " / 458 Images", new Vector2(400 - font2.MeasureString(_contentLoader.total_shots.ToString() + " / 458 Images").X / 2, 200), Color.OrangeRed);
                }
                else
                {
                    if (!black_screen)
                    {
                        if (!wolf_show_player_cam)
                        {
                            // The current frame is drawn full screen at 800×480, shifted by the
                            // shake offset.
                            spriteBatch.Draw(_contentLoader.all_level_textures[this.looking_at], new Rectangle((int)screen_adjustment.X, (int)screen_adjustment.Y, 800, 480), Color.White);
                            if (red_screen > 0)
                            {
                                // Red overlay at red_screen percent opacity, reaching 0.5 at its
                                // cap of 50.
                                spriteBatch.Draw(red, new Rectangle(0, 0, 800, 480), Color.White * (red_screen * .01f));
                            }

                            if (am_wolf)
                            {
                                // Turns wolf_hover into a vertical offset. Values of 100 and above
                                // lose 100, 51..60 hold at 50, and 91..100 snap to 0. For example,
                                // 75 gives 50 and 130 gives 30.
                                int c = wolf_hover;
                                if(c >= 100){
                                    c = wolf_hover - 100;
                                }
                                if(c > 50 && c <= 60){
                                    c = 50;
                                }
                                if(c > 90 && c <= 100){
                                    c = 0;
                                }
                                // wolf_hands in tens picks frames 278 to 284; for example 35 gives
                                // 278 + 3 = 281.
                                spriteBatch.Draw(_contentLoader.all_level_textures[((this.wolf_hands - this.wolf_hands % 10) / 10) + 278], new Rectangle(0, c, 800, 480), Color.White);
                            }
                            
                            if (on_computer)
                            {
                                if(tips > 0){
                                    if(tips > 1){
                                        // Arrows show only when there is a page in that direction;
                                        // all menu text fades with computer_pulse.
                                        spriteBatch.Draw(arrows, new Rectangle(345, 225, 49, 18), new Rectangle(0, 7, 18, 49), Color.White * (computer_pulse*.01f));
                                    }
                                    if(tips < 10){
                                        spriteBatch.Draw(arrows, new Rectangle(445, 225, 49, 18), new Rectangle(92, 7, 18, 49), Color.White * (computer_pulse*.01f));
                                    }
                                    // Each page draws four lines at y 60, 100, 140 and 180.
                                    int starter = 60;
                                    int gap = 40;
                                    switch(tips){
                                        case 1:
                                            spriteBatch.DrawString(font, "You can hold down left/right arrows", new Vector2(50, starter), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "to move faster. Once you start", new Vector2(50, starter+gap), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "moving into another room, you can", new Vector2(50, starter+gap*2), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "let go.", new Vector2(50, starter+gap*3), Color.Red * (computer_pulse*.01f));
                                        break;
                                        case 2:
                                            spriteBatch.DrawString(font, "To win as a human, you must find all", new Vector2(50, starter), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "the teddy bear parts and return them", new Vector2(50, starter+gap), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "to the basement. There are 2 arms", new Vector2(50, starter+gap*2), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "and a head for you to find.", new Vector2(50, starter+gap*3), Color.Red * (computer_pulse*.01f));
                                        break;
                                        case 3:
                                            spriteBatch.DrawString(font, "There is a 5 minute time limit to", new Vector2(50, starter), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "collect the items or kill the", new Vector2(50, starter+gap), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "human, depending on if you're a", new Vector2(50, starter+gap*2), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "human or wolf.", new Vector2(50, starter+gap*3), Color.Red * (computer_pulse*.01f));
                                        break;
                                        case 4:
                                            spriteBatch.DrawString(font, "Winning will give you XP. Check", new Vector2(50, starter), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "the dining room to see your", new Vector2(50, starter+gap), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "current stats and rewards.", new Vector2(50, starter+gap*2), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "Multiplayer gives far more.", new Vector2(50, starter+gap*3), Color.Red * (computer_pulse*.01f));
                                        break;
                                        case 5:
                                            spriteBatch.DrawString(font, "Wolf player cannot stand still", new Vector2(50, starter), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "for long or he will leave the", new Vector2(50, starter+gap), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "house before his moves are", new Vector2(50, starter+gap*2), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "all used.", new Vector2(50, starter+gap*3), Color.Red * (computer_pulse*.01f));
                                        break;
                                        case 6:
                                            spriteBatch.DrawString(font, "The wolf enters the house", new Vector2(50, starter), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "randomly for several moves at a", new Vector2(50, starter+gap), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "time. Only bedroom closet is", new Vector2(50, starter+gap*2), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "safe when the wolf is in play.", new Vector2(50, starter+gap*3), Color.Red * (computer_pulse*.01f));
                                        break;
                                        case 7:
                                            spriteBatch.DrawString(font, "Whenever the wolf vanishes,", new Vector2(50, starter), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "use that time to search the", new Vector2(50, starter+gap), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "office and basement for", new Vector2(50, starter+gap*2), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "teddy parts.", new Vector2(50, starter+gap*3), Color.Red * (computer_pulse*.01f));
                                        break;
                                        case 8:
                                            spriteBatch.DrawString(font, "The dining, family, hall and", new Vector2(50, starter), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "kitchen are a circle, which", new Vector2(50, starter+gap), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "allows you to outrun the wolf", new Vector2(50, starter+gap*2), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "as long as you're careful.", new Vector2(50, starter+gap*3), Color.Red * (computer_pulse*.01f));
                                        break;
                                        case 9:
                                            spriteBatch.DrawString(font, "The computers are turned off", new Vector2(50, starter), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "while in a game but will be", new Vector2(50, starter+gap), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "available once the game ends.", new Vector2(50, starter+gap*2), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "", new Vector2(150, starter+gap*3), Color.Red * (computer_pulse*.01f));
                                        break;
                                        case 10:
                                            spriteBatch.DrawString(font, "You can follow me on twitter", new Vector2(50, starter), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "@Dratevo1 or gamertag", new Vector2(50, starter+gap), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "telsario if you'd like to", new Vector2(50, starter+gap*2), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "find out about updates and games.", new Vector2(50, starter+gap*3), Color.Red * (computer_pulse*.01f));
                                        break;
                                    }
                                    spriteBatch.DrawString(font, "Back", new Vector2(200, 320), Color.Red * (computer_pulse*.01f));
                                }else{
                                    if(loot_or_die){
                                        spriteBatch.DrawString(font, "Thank you for supporting me", new Vector2(50, 60), Color.Red * (computer_pulse*.01f));
                                        spriteBatch.DrawString(font, "creating XBLIG games! Please try", new Vector2(50, 100), Color.Red * (computer_pulse*.01f));
                                        spriteBatch.DrawString(font, "my best game: 'Loot or Die'!", new Vector2(50, 140), Color.Red * (computer_pulse*.01f));
                                        spriteBatch.DrawString(font, "GamerTag: telsario", new Vector2(50, 180), Color.Red * (computer_pulse*.01f));
                                        spriteBatch.DrawString(font, "Back", new Vector2(200, 320), Color.Red * (computer_pulse*.01f));
                                    }else{
                                        if(!find_games){
                                            spriteBatch.DrawString(font, "Single Player", new Vector2(200, 160), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "Multiplayer", new Vector2(200, 200), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "Loot or Die", new Vector2(200, 240), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "How to Play", new Vector2(200, 280), Color.Red * (computer_pulse*.01f));
                                            spriteBatch.DrawString(font, "Quit", new Vector2(200, 320), Color.Red * (computer_pulse*.01f));
                                        }else{
                                            // Drawing these screens moves joining_match and
                                            // finding_matches from 0 to 1, so Update runs the
                                            // synchronous Join or Find on the next frame with this
                                            // text already shown.
                                            if(joining_match < 2){
                                                if(joining_match == 0){
                                                    spriteBatch.DrawString(font2, "Attempting to Join", new Vector2(400-font2.MeasureString("Attempting to Join").X/2, 200), Color.Green);
                                                    joining_match = 1;
                                                }
                                            }else if(finding_matches < 2){
                                                if(finding_matches == 0){
                                                    if(this.fail_find){
                                                        spriteBatch.DrawString(font2, "Failed to Join", new Vector2(400-font2.MeasureString("Failed to Join").X/2, 200), Color.Green);
                                                        spriteBatch.DrawString(font2, "Listing Matches", new Vector2(400-font2.MeasureString("Listing Matches").X/2, 300), Color.Green);
                                                    }else{
                                                        spriteBatch.DrawString(font2, "Listing Matches", new Vector2(400-font2.MeasureString("Listing Matches").X/2, 200), Color.Green);
                                                    }
                                                    finding_matches = 1;
                                                }
                                            }else if(this.game_type == "find match"){
                                                if(availableSessions.Count > 0){
                                                    if(selectedSessionIndex > 0){
                                                        spriteBatch.Draw(arrows, new Rectangle(345, 240, 49, 18), new Rectangle(0, 7, 18, 49), Color.White * (computer_pulse*.01f));
                                                    }
                                                    if(selectedSessionIndex < availableSessions.Count - 1){
                                                        spriteBatch.Draw(arrows, new Rectangle(445, 240, 49, 18), new Rectangle(92, 7, 18, 49), Color.White * (computer_pulse*.01f));
                                                    }
                                                    // Shows the selected session's host name and whether
                                                    // a public slot is open.
                                                    spriteBatch.DrawString(font, "Host: " + availableSessions[selectedSessionIndex].HostGamertag, new Vector2(400-font.MeasureString("Host: " + availableSessions[selectedSessionIndex].HostGamertag).X/2-2, 150), Color.Green);
                                                    if(availableSessions[selectedSessionIndex].OpenPublicGamerSlots > 0){
                                                        spriteBatch.DrawString(font, "Slot Available", new Vector2(400-font.MeasureString("Slot Available").X/2, 175), Color.White);
                                                    }else{
                                                        spriteBatch.DrawString(font, "Game is Full", new Vector2(400-font.MeasureString("Game is Full").X/2, 175), Color.Red);
                                                    }
                                                    spriteBatch.DrawString(font, "A to Join, B to Go Back", new Vector2(400-font.MeasureString("A to Join, B to Go Back").X/2, 300), Color.Green);
                                                }else{
                                                    spriteBatch.DrawString(font2, "No Matches Found", new Vector2(400-font2.MeasureString("No Matches Found").X/2, 200), Color.Red);
                                                    spriteBatch.DrawString(font2, "X - Try Again", new Vector2(400-font2.MeasureString("X - Try Again").X/2, 250), Color.Orange);
                                                    spriteBatch.DrawString(font2, "B - Back to Menu", new Vector2(400-font2.MeasureString("B - Back to Menu").X/2, 300), Color.Orange);
                                                }
                                            }
                                        }
                                    }
                                }


                                // The cursor and the B button icon appear on the main menu and its
                                // pages, not on the search screens.
                                if(!find_games){
                                    spriteBatch.Draw(teddy_head, new Rectangle((int)teddy_head_pos.X, (int)teddy_head_pos.Y, teddy_head.Width, teddy_head.Height), Color.White * (computer_pulse*.01f));
                                    spriteBatch.Draw(buttons, new Rectangle(600,300,43,40), new Rectangle(272, 137, 93, 93), Color.White * (computer_pulse*.01f));
                                }
                            }

                            // Arrows show which way the frame can still step; wrapping rooms
                            // always show both.
                            if (can_move)
                            {
                                if (!circle)
                                {
                                    if (this.left_right)
                                    {
                                        if (this.camera_index > 0)
                                        {
                                            spriteBatch.Draw(arrows, new Rectangle(345, 300, 49, 18), new Rectangle(0, 7, 18, 49), Color.White);
                                        }
                                        if (this.camera_index < _contentLoader.camera_shots.Count - 1)
                                        {
                                            spriteBatch.Draw(arrows, new Rectangle(445, 300, 49, 18), new Rectangle(92, 7, 18, 49), Color.White);
                                        }
                                    }
                                    else
                                    {
                                        // The up/down arrows need more than two frames in the
                                        // list.
                                        if (_contentLoader.camera_shots.Count > 2)
                                        {
                                            if (this.camera_index < _contentLoader.camera_shots.Count)
                                            {
                                                spriteBatch.Draw(arrows, new Rectangle(395, 250, 49, 18), new Rectangle(31, 0, 49, 18), Color.White);
                                            }
                                            if (this.camera_index > -1)
                                            {
                                                spriteBatch.Draw(arrows, new Rectangle(395, 325, 49, 18), new Rectangle(31, 45, 49, 18), Color.White);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    spriteBatch.Draw(arrows, new Rectangle(345, 300, 49, 18), new Rectangle(0, 7, 18, 49), Color.White);
                                    spriteBatch.Draw(arrows, new Rectangle(445, 300, 49, 18), new Rectangle(92, 7, 18, 49), Color.White);
                                }
                            }

                            
                            // Shows the button icon for each option reachable at the current
                            // frame.
                            foreach (option o in _contentLoader.option)
                            {
                                if (this.camera_index >= o.left_side && this.camera_index <= o.right_side)
                                {
                                    if (o.button_press == "A")
                                    {
                                        spriteBatch.Draw(buttons, new Rectangle(400, 300, 43, 40), new Rectangle(144, 137, 93, 93), Color.White);
                                    }
                                    if (o.button_press == "Y")
                                    {
                                        spriteBatch.Draw(buttons, new Rectangle(400, 200, 43, 40), new Rectangle(398, 137, 93, 93), Color.White);
                                    }
                                    if (o.button_press == "B")
                                    {
                                        spriteBatch.Draw(buttons, new Rectangle(450, 250, 43, 40), new Rectangle(272, 137, 93, 93), Color.White);
                                    }
                                    if (o.button_press == "X")
                                    {
                                        spriteBatch.Draw(buttons, new Rectangle(350, 250, 43, 40), new Rectangle(17, 137, 93, 93), Color.White);
                                    }
                                    if (o.button_press == "Forward")
                                    {
                                        spriteBatch.Draw(arrows, new Rectangle(395, 250, 49, 18), new Rectangle(31, 0, 49, 18), Color.White);
                                    }
                                }
                            }

                            if (!am_wolf)
                            {
                                // On a search spot: a 200-pixel black bar filled by finding_part
                                // pixels of blue, so the bar is full when the search completes,
                                // plus the A icon.
                                for(int i = 0; i < 19; i++){
                                    if(search_locations[i] != -1){
                                        if(search_locations[i] == looking_at){
                                            spriteBatch.Draw(black, new Rectangle(320, 250, 200, 25), Color.White * .85f);
                                            spriteBatch.Draw(blue, new Rectangle(320, 255, (int)finding_part, 15), Color.White * .50f);
                                            spriteBatch.Draw(blue, new Rectangle(320, 250, (int)finding_part, 25), Color.White * .9f);
                                            spriteBatch.Draw(buttons, new Rectangle(400, 300, 43, 40), new Rectangle(144, 137, 93, 93), Color.White);
                                        }
                                    }
                                }
                                // Teddy progress: 1 part shows a slice 32 pixels wide, 2 parts a
                                // slice 72 pixels wide, and 3 parts the whole image, each scaled
                                // to 100 pixels high.
                                if(found_parts == 1){
                                    spriteBatch.Draw(teddy_parts, new Rectangle(500, 350, 64, 100), new Rectangle(0, 0, 32, teddy_parts.Height), Color.White);
                                }
                                if(found_parts == 2){
                                    spriteBatch.Draw(teddy_parts, new Rectangle(500, 350, 144, 100), new Rectangle(0, 0, 72, teddy_parts.Height), Color.White);
                                }
                                if(found_parts == 3){
                                    spriteBatch.Draw(teddy_parts, new Rectangle(500, 350, 256, 100), new Rectangle(0, 0, teddy_parts.Width, teddy_parts.Height), Color.White);
                                }
                            }
                            else
                            {
                                // The wolf's wait bar shows while it stands still; its width is
                                // wolf_wait, from 200 down to 0.
                                if (wolf_decision_timer >= 499 && wolf_decision_timer <= 501)
                                {
                                    spriteBatch.Draw(black, new Rectangle(320, 200, 200, 25), Color.White * .85f);
                                    spriteBatch.Draw(blue, new Rectangle(320, 205, (int)wolf_wait, 15), Color.White * .50f);
                                    spriteBatch.Draw(blue, new Rectangle(320, 200, (int)wolf_wait, 25), Color.White * .9f);
                                }
                            }
                        }
                        else
                        {
                            // Human view on the wolf's side: the human's frame with a label.
                            spriteBatch.Draw(_contentLoader.all_level_textures[player_looking_at], new Rectangle((int)screen_adjustment.X, (int)screen_adjustment.Y, 800, 480), Color.White);
                            spriteBatch.DrawString(font2, "Human View", new Vector2(800 / 2 - font2.MeasureString("Human View").X / 2, 300), Color.Yellow);
                        }

                        if (my_camera == "show_xp")
                        {
                            // Caps xp at 600 before drawing, and the cap stays in the field.
                            if (xp >= 600)
                            {
                                xp = 600;
                            }
                            // Level is xp / 100 rounded down, and the bar shows the remainder at 2
                            // pixels per point. For example, 250 XP gives level 2 and a bar 100
                            // pixels wide.
                            spriteBatch.DrawString(font, "Level " + ((xp - xp % 100) / 100), new Vector2(100, 75), Color.Gold);
                            spriteBatch.Draw(black, new Rectangle(300, 90, 200, 25), Color.White);
                            spriteBatch.Draw(blue, new Rectangle(300, 90, (xp % 100) * 2, 25), Color.White * .75f);
                            spriteBatch.Draw(blue, new Rectangle(300, 95, (xp % 100) * 2, 15), Color.White * .90f);

                            for (int i = 0; i < 6; i++)
                            {
                                // Bonus i is unlocked from level i + 1, so level 2 unlocks the
                                // first two labels.
                                if (((xp - xp % 100) / 100) >= (i + 1))
                                {
                                    spriteBatch.DrawString(font, "Unlocked: " + bonus[i], new Vector2(50, 100 + ((i+1) * 28)), Color.YellowGreen);
                                }
                                else
                                {
                                    spriteBatch.DrawString(font, "Locked: ?????", new Vector2(50, 100 + ((i+1) * 28)), Color.DarkOrange);
                                }
                            }
                        }
                        // Lifetime totals, as kept in the save data.
                        if (my_camera == "show_stats")
                        {
                            spriteBatch.DrawString(font, "Teddies Built: " + total_teddy_built, new Vector2(400 - font.MeasureString("Teddies Built: " + total_teddy_built).X / 2, 100), Color.Blue);
                            spriteBatch.DrawString(font, "Heroes Murdered: " + total_wolf_kills, new Vector2(400 - font.MeasureString("Heroes Murdered: " + total_wolf_kills).X / 2, 150), Color.Red);
                            spriteBatch.DrawString(font, "Eaten by Wolf: " + total_been_eaten, new Vector2(400 - font.MeasureString("Eaten by Wolf: " + total_been_eaten).X / 2, 200), Color.OrangeRed);
                        }
                    }
                    else
                    {
                        spriteBatch.Draw(black, new Rectangle(0, 0, 800, 480), Color.White);
                    }
                    /* FADING CODE */
                    if (fading_out || fading_in)
                    {
                        // Black overlay at fade_amount percent during either fade.
                        spriteBatch.Draw(black, new Rectangle(0, 0, 800, 480), Color.White * (fade_amount * .01f));
                    }
                }
            }

            for (int i = 0; i < 5; i++)
            {
                if (mpmessages[i] != "" && red_screen == 0)
                {
                    // During the first half of each 50-frame cycle (life 0..24) messages sit
                    // still. In the second half they rise by life − 25 pixels, and slot 0 also
                    // fades at alpha 0.85 − life·0.02, which reaches 0 near life 43. Nothing shows
                    // while the red overlay is up.
                    if(mpmessage_life%50 <= 24 && mpmessage_life <= 49){
                        spriteBatch.DrawString(font, mpmessages[i], new Vector2(400-font.MeasureString(mpmessages[i]).X/2, 200+i*25), Color.Red * .85f);
                    }else if(i == 0){    //IF YOU'RE THE FIRST MESSAGE, YOU MUST FADE OFF
                        spriteBatch.DrawString(font, mpmessages[i], new Vector2(400-font.MeasureString(mpmessages[i]).X/2, (200+i*25)-(mpmessage_life-25)), Color.Red * (.85f - mpmessage_life*.02f));
                    }else{
                        spriteBatch.DrawString(font, mpmessages[i], new Vector2(400-font.MeasureString(mpmessages[i]).X/2, (200+i*25)-(mpmessage_life-25)), Color.Red * .85f);
                    }
                }
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Rebuilds camera_shots and the options for my_camera when change_camera is set, then
        /// clears the request. Room cases let the player steer and add exits as options. Transition
        /// cases disable steering and queue frames that auto-advance into final_target. Special
        /// cases handle deaths, the win and the menu screens. A name without a case leaves both
        /// lists empty.
        /// </summary>
        public void change_the_camera()
        {
            if (change_camera)
            {
                // Both lists are rebuilt from scratch; options added elsewhere, such as the build
                // option, last only until the next change.
                _contentLoader.option.Clear();
                _contentLoader.camera_shots.Clear();
                // Only scene 0 has cases; any other scene leaves the lists empty.
                if (current_scene == 0)
                {
                    switch (my_camera)
                    {
                        // Transition into the kitchen-side computer: steering off, frames 328 to
                        // 333 play, and the end moves to final_target.
                        case "kitchen_to_dcomputer":
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            for (int i = 328; i <= 333; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                        // The computer screen is a single frame; arriving resets the menu.
                        case "dcomputer":
                            can_move = true;
                            left_right = true;
                            circle = false;
                            camera_index = 0;
                            _contentLoader.camera_shots.Add(333);
                            this.on_computer = true;

                            this.reset_computer();
                            break;
                        // The exit walk plays the same frames in reverse.
                        case "dcomputer_to_kitchen":
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            on_computer = false;
                            for (int i = 333; i >= 328; i--)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                        // Transition into the bedroom-side computer, frames 60 to 67.
                        case "bedroom_to_ucomputer":
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            for (int i = 60; i <= 67; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                        case "ucomputer":
                            can_move = true;
                            left_right = true;
                            circle = false;
                            camera_index = 0;
                            _contentLoader.camera_shots.Add(67);
                            this.on_computer = true;

                            this.reset_computer();
                            break;
                        case "ucomputer_to_bedroom":
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            on_computer = false;
                            for (int i = 67; i >= 60; i--)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                        // Basement: frames 6 down to 0, starting at index 6. Forward at index 0
                        // leads to the kitchen.
                        case "basement":
                            can_move = true;
                            left_right = true;
                            circle = false;
                            camera_index = 6;
                            for (int i = 6; i >= 0; i--)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }

                            _contentLoader.option.Add(new option("Forward", 0, 0, "basement_to_kitchen", "kitchen"));
                            // With all three parts, A at index 6 builds the teddy. Outside a game,
                            // the same spot opens the stats screen instead.
                            if (found_parts == 3)
                            {
                                _contentLoader.option.Add(new option("A", 6, 6, "build_teddy", "exit_game"));
                            }

                            if (!this.real_game)
                            {
                                _contentLoader.option.Add(new option("A", 6, 6, "to_stats", "show_stats"));
                            }
                            break;
                        // Stats screens: two-frame transitions in and out, and a still frame where
                        // A returns to the basement.
                        case "to_stats":
                            can_move = false;
                            left_right = true;
                            circle = false;
                            camera_index = 0;
                            _contentLoader.camera_shots.Add(0);
                            _contentLoader.camera_shots.Add(1);
                            break;
                        case "from_stats":
                            can_move = false;
                            left_right = true;
                            circle = false;
                            camera_index = 0;
                            _contentLoader.camera_shots.Add(1);
                            _contentLoader.camera_shots.Add(0);
                            break;
                        case "show_stats":
                            can_move = true;
                            left_right = true;
                            circle = false;
                            camera_index = 0;
                            _contentLoader.camera_shots.Add(1);
                            _contentLoader.option.Add(new option("A", 0, 0, "from_stats", "basement"));
                            break;
                        // Win sequence: frames 209 to 211 are each queued 11 times and 212 to 220
                        // once, 42 entries in all, so the first three images hold longest. Parts
                        // reset so the option is not offered again.
                        case "build_teddy":
                            this.found_parts = 0;
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            for (int i = 209; i <= 220; i++)
                            {
                                if (i < 212)
                                {
                                    for (int j = 0; j < 10; j++)
                                    {
                                        _contentLoader.camera_shots.Add(i);
                                    }
                                }
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                        // Win: +10 XP against the AI wolf, +35 against a wolf player. The teddy
                        // count rises, and a fade to black ends the game.
                        case "exit_game":

                            if (this.AI_WOLF)
                            {
                                this.xp += 10;
                                this.Add_Message("Victory: +10 XP!");
                            }
                            else
                            {
                                this.xp += 35;
                                this.Add_Message("Victory: +35 XP!");
                            }

                            this.total_teddy_built++;

                            can_move = true;
                            camera_index = 0;
                            _contentLoader.camera_shots.Add(220);
                            fading_out = true;
                            fade_amount = 0;

                            break;
                        // Death: the eaten count rises, and the last kill frame is held during the
                        // fade to black.
                        case "dead_cam":
                            this.total_been_eaten++;
                            can_move = true;
                            camera_index = 0;
                            _contentLoader.camera_shots.Add(last_image);
                            fading_out = true;
                            fade_amount = 0;
                            break;
                        // Basement to kitchen walk, frames 20 to 27.
                        case "basement_to_kitchen":
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            for (int i = 20; i <= 27; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                        // Bedroom: frames 28 to 34 then 42 to 47, 13 in all. Forward at index 12
                        // leads to uhall.
                        case "bedroom":
                            can_move = true;
                            left_right = true;
                            circle = false;
                            camera_index = 0;
                            for (int i = 28; i <= 34; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            for (int i = 42; i <= 47; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            _contentLoader.option.Add(new option("Forward", 12, 12, "bedroom_to_uhall", "uhall"));
                            // Human-only options: the computer outside a game, and the closet at
                            // index 6.
                            if (!am_wolf)
                            {
                                if (!real_game)
                                {
                                    _contentLoader.option.Add(new option("A", 0, 0, "bedroom_to_ucomputer", "ucomputer"));
                                }
                                _contentLoader.option.Add(new option("A", 6, 6, "bedroom_to_closet", "closet"));
                            }

                            // Coming back from the closet starts facing the closet door.
                            if (old_camera == "closet")
                            {
                                camera_index = 6;
                            }

                            break;
                        // Walk into the closet, frames 35 to 41.
                        case "bedroom_to_closet":
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            for (int i = 35; i <= 41; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                        // Closet death: plays sound 0 and starts shake and red, then frame 86
                        // followed by 96 to 101, ending on dead_cam with 101 held.
                        case "doom_closet":
                            _contentLoader.sounds[0].Play();
                            screen_shake = true;
                            red_screen = 1;
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            _contentLoader.camera_shots.Add(86);
                            for (int i = 96; i <= 101; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            last_image = 101;
                            final_target = "dead_cam";
                            break;
                        // Closet: one frame. Forward leads back to the bedroom.
                        case "closet":
                            can_move = true;
                            left_right = true;
                            circle = false;
                            camera_index = 0;
                            _contentLoader.camera_shots.Add(86);
                            _contentLoader.option.Add(new option("Forward", 0, 0, "closet_to_bedroom", "bedroom"));
                            break;
                        // Closet walk played in reverse.
                        case "closet_to_bedroom":
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            for (int i = 41; i >= 35; i--)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                        // Bedroom to uhall walk, frames 77 to 85.
                        case "bedroom_to_uhall":
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            for (int i = 77; i <= 85; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                        // dhall wraps around, frames 102 to 120. Forward exits sit at 6 (family),
                        // 10 (kitchen) and 14 (uhall).
                        case "dhall":
                            can_move = true;
                            left_right = true;
                            circle = true;
                            camera_index = 0;
                            for (int i = 102; i <= 120; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            _contentLoader.option.Add(new option("Forward", 6, 6, "dhall_to_family", "family"));
                            _contentLoader.option.Add(new option("Forward", 10, 10, "dhall_to_kitchen", "kitchen"));
                            _contentLoader.option.Add(new option("Forward", 14, 14, "dhall_to_uhall", "uhall"));
                            // Coming from the family room starts at index 16.
                            if(old_camera == "family"){
                                camera_index = 16;
                            }
                            break;
                        case "dhall_to_family":
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            for (int i = 165; i <= 170; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                        case "dhall_to_kitchen":
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            for (int i = 448; i <= 452; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                        case "dhall_to_uhall":
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            for (int i = 453; i <= 458; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                        // Family room wraps around, frames 221 to 237, with exits at 3 (dining)
                        // and 8 (dhall); coming from dining starts at 14.
                        case "family":
                            can_move = true;
                            left_right = true;
                            circle = true;
                            camera_index = 0;
                            for (int i = 221; i <= 237; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            _contentLoader.option.Add(new option("Forward", 3, 3, "family_to_dining", "dining"));
                            _contentLoader.option.Add(new option("Forward", 8, 8, "family_to_dhall", "dhall"));
                            if (old_camera == "dining")
                            {
                                camera_index = 14;
                            }
                            break;
                        case "family_to_dining":
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            for (int i = 271; i <= 277; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                        case "family_to_dhall":
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            for (int i = 265; i <= 270; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                        // The same frame is queued twice, so the short transition lasts two
                        // auto-advance steps before the XP screen.
                        case "dining_to_show_xp":
                            can_move = false;
                            left_right = true;
                            camera_index = 0;
                            circle = false;
                            _contentLoader.camera_shots.Add(181);
                            _contentLoader.camera_shots.Add(181);
                            break;
                        case "show_xp_to_dining":
                            can_move = false;
                            left_right = true;
                            camera_index = 0;
                            circle = false;
                            _contentLoader.camera_shots.Add(180);
                            _contentLoader.camera_shots.Add(180);
                            break;
                        // XP screen: one still frame; A goes back to the dining room.
                        case "show_xp":
                            can_move = true;
                            left_right = true;
                            camera_index = 0;
                            circle = false;
                            _contentLoader.camera_shots.Add(181);
                            _contentLoader.option.Add(new option("A", 0, 0, "show_xp_to_dining", "dining"));
                            break;
                        // Dining room wraps around, frames 171 to 182, with exits at 6 (family)
                        // and 2 (kitchen), and the XP screen at 9 outside a game.
                        case "dining":
                            can_move = true;
                            left_right = true;
                            circle = true;
                            camera_index = 0;
                            for (int i = 171; i <= 182; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            _contentLoader.option.Add(new option("Forward", 6, 6, "dining_to_family", "family"));
                            _contentLoader.option.Add(new option("Forward", 2, 2, "dining_to_kitchen", "kitchen"));
                            if (!this.real_game)
                            {
                                _contentLoader.option.Add(new option("A", 9, 9, "dining_to_show_xp", "show_xp"));
                            }
                            // Returning from the XP screen or arriving from the kitchen starts at
                            // index 9.
                            if (old_camera == "show_xp_to_dining")
                            {
                                camera_index = 9;
                            }
                            if (old_camera == "kitchen")
                            {
                                camera_index = 9;
                            }
                            break;
                        case "dining_to_family":
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            for (int i = 197; i <= 202; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                        case "dining_to_kitchen":
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            for (int i = 203; i <= 208; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                        // Kitchen wraps around, frames 285 to 295, with exits at 6 (dining), 1
                        // (basement) and 2 (dhall). The computer at 5 is offered to the human
                        // outside a game.
                        case "kitchen":
                            can_move = true;
                            left_right = true;
                            circle = true;
                            camera_index = 0;
                            for (int i = 285; i <= 295; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            if (!am_wolf)
                            {
                                if (!real_game)
                                {
                                    _contentLoader.option.Add(new option("A", 5, 5, "kitchen_to_dcomputer", "dcomputer"));
                                }
                            }
                            _contentLoader.option.Add(new option("Forward", 6, 6, "kitchen_to_dining", "dining"));
                            _contentLoader.option.Add(new option("Forward", 1, 1, "kitchen_to_basement", "basement"));
                            _contentLoader.option.Add(new option("Forward", 2, 2, "kitchen_to_dhall", "dhall"));
                            // Arriving from the basement or dhall starts at index 8; returning
                            // from the computer starts at 5, facing it.
                            if (old_camera == "basement")
                            {
                                camera_index = 8;
                            }
                            if (old_camera == "dhall")
                            {
                                camera_index = 8;
                            }
                            if (old_camera == "dcomputer_to_kitchen")
                            {
                                camera_index = 5;
                            }
                            break;
                        case "kitchen_to_dining":
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            for (int i = 352; i <= 356; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                        case "kitchen_to_basement":
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            for (int i = 345; i <= 351; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                        case "kitchen_to_dhall":
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            for (int i = 357; i <= 359; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                        // uhall: frames 396 down to 387, with exits at 0 (bedroom), 4 (office) and
                        // 9 (dhall).
                        case "uhall":
                            can_move = true;
                            left_right = true;
                            circle = false;
                            camera_index = 0;
                            for (int i = 396; i >= 387; i--)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            _contentLoader.option.Add(new option("Forward", 0, 0, "uhall_to_bedroom", "bedroom"));
                            _contentLoader.option.Add(new option("Forward", 4, 4, "uhall_to_office", "office"));
                            _contentLoader.option.Add(new option("Forward", 9, 9, "uhall_to_dhall", "dhall"));
                            // Coming from the office or bedroom starts at index 9.
                            if(old_camera == "office" || old_camera == "bedroom"){
                                camera_index = 9;
                            }
                            break;
                        case "uhall_to_bedroom":
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            for (int i = 426; i <= 432; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                        case "uhall_to_office":
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            for (int i = 442; i <= 447; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                        case "uhall_to_dhall":
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            for (int i = 434; i <= 441; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                        // Office: frames 369 down to 360, starting at index 9; Forward at index 0
                        // leads to uhall.
                        case "office":
                            can_move = true;
                            left_right = true;
                            circle = false;
                            camera_index = 9;
                            for (int i = 369; i >= 360; i--)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            _contentLoader.option.Add(new option("Forward", 0, 0, "office_to_uhall", "uhall"));
                            break;
                        case "office_to_uhall":
                            can_move = false;
                            circle = false;
                            camera_index = 0;
                            for (int i = 379; i <= 386; i++)
                            {
                                _contentLoader.camera_shots.Add(i);
                            }
                            break;
                    }
                }
                // Cleared after every rebuild attempt, so looking_at starts following camera_index
                // again on this frame.
                change_camera = false;
            }
        }
    }
}
