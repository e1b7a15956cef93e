// Stand-in for Microsoft.Xna.Framework.Net, the console's matchmaking and network, which MonoGame
// does not have. It works inside one process: each NetworkSession is one machine's view of a
// match. A PlayerMatch is found while its properties match the search and joined while it has a
// free slot; joins and leaves are told to the other members on their next Update; what a gamer
// sends reaches every other gamer of the match, in order, with no sender once that gamer has
// left. Once the host has left, the match is over: the other members' Update and SendData throw,
// and their session is disposed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionType
    {
        Local,
        PlayerMatch,
    }

    public enum SendDataOptions
    {
        None,
    }

    public class NetworkSessionJoinException : Exception
    {
        public NetworkSessionJoinException(string message) : base(message)
        {
        }
    }

    public class NetworkSessionProperties
    {
        private readonly int?[] values = new int?[8];

        public int? this[int index]
        {
            get { return values[index]; }
            set { values[index] = value; }
        }

        /// <summary>True when every property the search sets has the same value here.</summary>
        internal bool Matches(NetworkSessionProperties search)
        {
            for (int i = 0; i < values.Length; i++)
            {
                if (search[i] != null && search[i] != values[i])
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class PacketWriter
    {
        private readonly MemoryStream stream = new MemoryStream();
        private readonly BinaryWriter writer;

        public PacketWriter()
        {
            writer = new BinaryWriter(stream);
        }

        public void Write(byte value)
        {
            writer.Write(value);
        }

        public void Write(UInt16 value)
        {
            writer.Write(value);
        }

        /// <summary>The packet written so far; the writer starts the next one empty.</summary>
        internal byte[] TakePacket()
        {
            writer.Flush();
            byte[] packet = stream.ToArray();
            stream.SetLength(0);
            return packet;
        }
    }

    public class PacketReader
    {
        private BinaryReader reader = new BinaryReader(new MemoryStream());

        public byte ReadByte()
        {
            return reader.ReadByte();
        }

        public Int16 ReadInt16()
        {
            return reader.ReadInt16();
        }

        internal void SetPacket(byte[] packet)
        {
            reader = new BinaryReader(new MemoryStream(packet));
        }
    }

    public class NetworkGamer
    {
        public string Gamertag { get; }
        public bool IsLocal { get; }

        internal NetworkGamer(string gamertag, bool isLocal)
        {
            Gamertag = gamertag;
            IsLocal = isLocal;
        }

        public override string ToString()
        {
            return Gamertag;
        }
    }

    public class LocalNetworkGamer : NetworkGamer
    {
        private readonly NetworkSession session;
        private readonly Queue<KeyValuePair<NetworkSession, byte[]>> inbox = new Queue<KeyValuePair<NetworkSession, byte[]>>();

        internal LocalNetworkGamer(NetworkSession session, string gamertag) : base(gamertag, true)
        {
            this.session = session;
        }

        public bool IsDataAvailable => inbox.Count > 0;

        public void ReceiveData(PacketReader reader, out NetworkGamer sender)
        {
            KeyValuePair<NetworkSession, byte[]> packet = inbox.Dequeue();
            reader.SetPacket(packet.Value);
            sender = session.Members.Contains(packet.Key) ? session.GamerOf(packet.Key) : null;
        }

        public void SendData(PacketWriter writer, SendDataOptions options)
        {
            byte[] packet = writer.TakePacket();
            session.ThrowIfOver();
            foreach (NetworkSession member in session.Members)
            {
                if (member != session && member.Local != null)
                {
                    member.Local.inbox.Enqueue(new KeyValuePair<NetworkSession, byte[]>(session, packet));
                }
            }
        }
    }

    public class GamerJoinedEventArgs : EventArgs
    {
        public NetworkGamer Gamer { get; }

        public GamerJoinedEventArgs(NetworkGamer gamer)
        {
            Gamer = gamer;
        }
    }

    public class GamerLeftEventArgs : EventArgs
    {
        public NetworkGamer Gamer { get; }

        public GamerLeftEventArgs(NetworkGamer gamer)
        {
            Gamer = gamer;
        }
    }

    public class AvailableNetworkSession
    {
        internal readonly NetworkSession HostSession;
        internal readonly SignedInGamer Searcher;

        public string HostGamertag { get; }
        /// <summary>The free slots when the match was found.</summary>
        public int OpenPublicGamerSlots { get; }

        internal AvailableNetworkSession(NetworkSession hostSession, SignedInGamer searcher)
        {
            HostSession = hostSession;
            Searcher = searcher;
            HostGamertag = hostSession.Local.Gamertag;
            OpenPublicGamerSlots = hostSession.MaxGamers - hostSession.Members.Count;
        }
    }

    public class AvailableNetworkSessionCollection : IDisposable
    {
        private readonly List<AvailableNetworkSession> sessions;

        internal AvailableNetworkSessionCollection(List<AvailableNetworkSession> sessions)
        {
            this.sessions = sessions;
        }

        public int Count => sessions.Count;

        public AvailableNetworkSession this[int index] => sessions[index];

        public void Dispose()
        {
            sessions.Clear();
        }
    }

    public class NetworkSession : IDisposable
    {
        // The PlayerMatches being hosted, each by its host's session.
        private static readonly List<NetworkSession> hosted = new List<NetworkSession>();

        private readonly NetworkSession host;
        private readonly NetworkSessionType type;
        private readonly NetworkSessionProperties properties;
        private readonly Dictionary<NetworkSession, NetworkGamer> gamers = new Dictionary<NetworkSession, NetworkGamer>();
        private readonly Queue<Action> pendingEvents = new Queue<Action>();
        private bool started;
        private bool over;

        internal readonly int MaxGamers;
        // Every member's session; the host's list is the match's.
        internal readonly List<NetworkSession> Members;
        internal readonly LocalNetworkGamer Local;

        /// <summary>
        /// This flag is stored but never read, so the match still ends when the host leaves. XNA,
        /// with host migration on, hands the match to a new host instead.
        /// </summary>
        public bool AllowHostMigration { get; set; }
        public bool AllowJoinInProgress { get; set; }
        public bool IsDisposed { get; private set; }
        public List<LocalNetworkGamer> LocalGamers { get; } = new List<LocalNetworkGamer>();
        public NetworkGamer Host => GamerOf(host);
        public NetworkSessionProperties SessionProperties => host.properties;

        public event EventHandler<GamerJoinedEventArgs> GamerJoined;
        public event EventHandler<GamerLeftEventArgs> GamerLeft;

        private NetworkSession(NetworkSession host, NetworkSessionType type, int maxGamers, NetworkSessionProperties properties, SignedInGamer gamer)
        {
            this.host = host ?? this;
            this.type = type;
            this.properties = properties;
            MaxGamers = maxGamers;
            Members = host == null ? new List<NetworkSession>() : host.Members;
            if (gamer != null)
            {
                Local = new LocalNetworkGamer(this, gamer.Gamertag);
                LocalGamers.Add(Local);
                gamers[this] = Local;
            }
            Members.Add(this);
        }

        /// <summary>Hosts a match for the first signed-in gamer.</summary>
        public static NetworkSession Create(NetworkSessionType sessionType, int maxLocalGamers, int maxGamers, int privateGamerSlots, NetworkSessionProperties sessionProperties)
        {
            // This stub ignores maxLocalGamers and privateGamerSlots, and it adds only the first
            // signed-in gamer. XNA's Create also reserves the private slots and can add more than
            // one local gamer.
            return Create(sessionType, FirstSignedInGamer(), maxGamers, sessionProperties);
        }

        internal static NetworkSession Create(NetworkSessionType sessionType, SignedInGamer gamer, int maxGamers, NetworkSessionProperties sessionProperties)
        {
            NetworkSessionProperties properties = new NetworkSessionProperties();
            for (int i = 0; i < 8; i++)
            {
                properties[i] = sessionProperties[i];
            }
            NetworkSession session = new NetworkSession(null, sessionType, maxGamers, properties, gamer);
            if (sessionType == NetworkSessionType.PlayerMatch)
            {
                hosted.Add(session);
            }
            return session;
        }

        /// <summary>Lists the hosted matches of that type whose properties match the search.</summary>
        public static AvailableNetworkSessionCollection Find(NetworkSessionType sessionType, int maxLocalGamers, NetworkSessionProperties searchProperties)
        {
            return Find(sessionType, FirstSignedInGamer(), searchProperties);
        }

        internal static AvailableNetworkSessionCollection Find(NetworkSessionType sessionType, SignedInGamer gamer, NetworkSessionProperties searchProperties)
        {
            return new AvailableNetworkSessionCollection(hosted
                .Where(session => session.type == sessionType && session.properties.Matches(searchProperties))
                .Select(session => new AvailableNetworkSession(session, gamer))
                .ToList());
        }

        public static NetworkSession Join(AvailableNetworkSession availableSession)
        {
            NetworkSession host = availableSession.HostSession;
            if (host.IsDisposed)
            {
                throw new NetworkSessionJoinException("The match is over.");
            }
            if (host.Members.Count >= host.MaxGamers)
            {
                throw new NetworkSessionJoinException("The match is full.");
            }
            if (host.started && !host.AllowJoinInProgress)
            {
                throw new NetworkSessionJoinException("The match has started.");
            }
            NetworkSession session = new NetworkSession(host, host.type, host.MaxGamers, null, availableSession.Searcher);
            session.started = host.started;
            foreach (NetworkSession member in session.Members)
            {
                if (member != session)
                {
                    // Only the members already in the match hear of the joiner. XNA also raises
                    // GamerJoined on the new session, once for each gamer already in it and once
                    // for the joiner.
                    member.pendingEvents.Enqueue(() => member.GamerJoined?.Invoke(member, new GamerJoinedEventArgs(member.GamerOf(session))));
                }
            }
            return session;
        }

        public void StartGame()
        {
            // This only sets the flag that Join checks. XNA's StartGame also moves the session's
            // state to Playing and raises GameStarted.
            started = true;
        }

        /// <summary>Raises the joins and leaves that came since the last call.</summary>
        public void Update()
        {
            if (IsDisposed)
            {
                return;
            }
            ThrowIfOver();
            while (pendingEvents.Count > 0)
            {
                pendingEvents.Dequeue()();
            }
        }

        /// <summary>Leaves the match; the host's leaving ends it for everyone.</summary>
        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            IsDisposed = true;
            Members.Remove(this);
            if (host == this)
            {
                hosted.Remove(this);
                foreach (NetworkSession member in Members)
                {
                    // The other members are only marked here; their next Update or SendData
                    // disposes their session and throws. XNA ends the session by raising
                    // SessionEnded instead.
                    member.over = true;
                }
            }
            else
            {
                foreach (NetworkSession member in Members)
                {
                    member.pendingEvents.Enqueue(() => member.GamerLeft?.Invoke(member, new GamerLeftEventArgs(member.GamerOf(this))));
                }
            }
        }

        internal void ThrowIfOver()
        {
            if (over)
            {
                Dispose();
            }
            if (IsDisposed)
            {
                throw new ObjectDisposedException(nameof(NetworkSession), "The match is over.");
            }
        }

        /// <summary>This machine's gamer object for the gamer playing on that session.</summary>
        internal NetworkGamer GamerOf(NetworkSession session)
        {
            NetworkGamer gamer;
            if (!gamers.TryGetValue(session, out gamer))
            {
                gamer = new NetworkGamer(session.Local.Gamertag, false);
                gamers[session] = gamer;
            }
            return gamer;
        }

        private static SignedInGamer FirstSignedInGamer()
        {
            for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
            {
                if (SignedInGamer.SignedInGamers[index] != null)
                {
                    return SignedInGamer.SignedInGamers[index];
                }
            }
            return null;
        }
    }
}
