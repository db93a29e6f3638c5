// Game server stand-in: the TCP side. Listens on 127.0.0.1, accepts the Photon stand-in's frames
// (ExitGames.Client.Photon.WireCodec), checks the app id, and hands every request to Game under one lock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ExitGames.Client.Photon;
using GameCommonLibrary.DataProtocolCode;
using MessagePack;
using MessagePack.Formatters;
using MessagePack.Resolvers;
using MessagePack.Unity;

namespace GameServer
{
    public sealed class Server
    {
        public const string AppId = "ZombieServer";
        public const int DefaultPort = 5055;

        private readonly Game _game;
        private readonly List<Session> _sessions = new List<Session>();
        private TcpListener _listener;

        public Server()
        {
            _game = new Game(this);
        }

        /// <summary>The port listened on (the free one picked when Start got 0).</summary>
        public int Port { get; private set; }

        internal Action<string> Log { get; set; }

        /// <summary>
        /// Starts listening on 127.0.0.1:port (0 = any free port) and returns at once.
        /// </summary>
        public void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint) _listener.LocalEndpoint).Port;
            var listener = _listener;
            new Thread(() => AcceptLoop(listener)) { IsBackground = true, Name = "GameServer accept" }.Start();
        }

        /// <summary>
        /// Stops listening and drops every connection.
        /// </summary>
        public void Stop()
        {
            _listener?.Stop();
            _listener = null;
            Session[] sessions;
            lock (_sessions) sessions = _sessions.ToArray();
            foreach (var session in sessions) session.Close();
        }

        internal void Write(string message) => Log?.Invoke("[server] " + message);

        private void AcceptLoop(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                client.NoDelay = true;
                var session = new Session(client);
                lock (_sessions) _sessions.Add(session);
                new Thread(() => ReadLoop(session)) { IsBackground = true, Name = "GameServer session" }.Start();
            }
        }

        private void ReadLoop(Session session)
        {
            var stream = session.Stream;
            try
            {
                if (!WireCodec.ReadFrame(stream, out var kind, out var body) || kind != WireCodec.ConnectFrame) return;
                var appId = body.ReadString();
                if (appId != AppId)
                {
                    Write("refused app id " + appId);
                    return;
                }
                session.Send(WireCodec.Frame(WireCodec.ConnectAckFrame, null));

                while (WireCodec.ReadFrame(stream, out kind, out body))
                {
                    if (kind != WireCodec.RequestFrame) continue;
                    var opCode = body.ReadByte();
                    var parameters = WireCodec.ReadParameters(body);
                    lock (_game) _game.Handle(session, opCode, parameters);
                }
            }
            catch (IOException)
            {
                // The client went away without closing cleanly.
            }
            catch (Exception e)
            {
                Write("connection error: " + e.Message);
            }
            finally
            {
                session.Close();
                lock (_game) _game.Disconnected(session);
                lock (_sessions) _sessions.Remove(session);
            }
        }
    }

    /// <summary>
    /// One client connection and what the game knows about it.
    /// </summary>
    internal sealed class Session
    {
        private readonly object _writeLock = new object();
        private readonly TcpClient _client;
        private byte _opCode;
        private short _syncCode;

        public Session(TcpClient client)
        {
            _client = client;
            Stream = client.GetStream();
        }

        public NetworkStream Stream { get; }
        public bool Replied { get; private set; }

        public Account Account;
        public bool InWorld;
        public WorldObject Player;
        public readonly HashSet<Guid> Visible = new HashSet<Guid>();

        /// <summary>Remembers which request the next Reply/Fail answers.</summary>
        public void BeginRequest(byte opCode, short syncCode)
        {
            _opCode = opCode;
            _syncCode = syncCode;
            Replied = false;
        }

        public void Reply<T>(T value) => Respond(0, null, Wire.Pack(value));

        public void Fail(string message) => Respond(1, message, null);

        public void Push<T>(EventCode code, T value)
        {
            var eventData = new EventData { Code = (byte) code };
            eventData.Parameters[(byte) ParameterCode.ServerData] = Wire.Pack(value);
            Send(WireCodec.Event(eventData));
        }

        public void Send(byte[] frame)
        {
            try
            {
                lock (_writeLock) Stream.Write(frame, 0, frame.Length);
            }
            catch (Exception)
            {
                // The read loop notices the broken connection and cleans up.
            }
        }

        /// <summary>
        /// Ends the connection gracefully: what was sent still arrives, then the client sees it
        /// close.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                _client.Client.Shutdown(SocketShutdown.Send);
            }
            catch (Exception)
            {
                // Already closed.
            }
        }

        public void Close()
        {
            _client.Close();
        }

        private void Respond(short returnCode, string message, byte[] payload)
        {
            Replied = true;
            var response = new OperationResponse { OperationCode = _opCode, ReturnCode = returnCode, DebugMessage = message };
            response.Parameters[(byte) ParameterCode.SyncCode] = _syncCode;
            response.Parameters[(byte) ParameterCode.ServerData] = payload;
            Send(WireCodec.Response(response));
        }
    }

    /// <summary>
    /// LZ4 MessagePack with the client's resolver chain (PhotonService.Initialize). The chain is
    /// passed explicitly instead of registered as the process default, because MessagePack refuses
    /// a second CompositeResolver registration once used, and tests run the server in the client's
    /// process.
    /// </summary>
    internal static class Wire
    {
        private static readonly IFormatterResolver Resolver = new ChainResolver();

        public static byte[] Pack<T>(T value) => LZ4MessagePackSerializer.Serialize(value, Resolver);

        public static T Unpack<T>(byte[] bytes) => LZ4MessagePackSerializer.Deserialize<T>(bytes, Resolver);

        private sealed class ChainResolver : IFormatterResolver
        {
            private static readonly IFormatterResolver[] Chain =
            {
                GeneratedResolver.Instance, UnityResolver.Instance, BuiltinResolver.Instance,
                AttributeFormatterResolver.Instance, PrimitiveObjectResolver.Instance
            };

            public IMessagePackFormatter<T> GetFormatter<T>() => Cache<T>.Formatter;

            private static class Cache<T>
            {
                public static readonly IMessagePackFormatter<T> Formatter = Find();

                private static IMessagePackFormatter<T> Find()
                {
                    foreach (var resolver in Chain)
                    {
                        var formatter = resolver.GetFormatter<T>();
                        if (formatter != null) return formatter;
                    }
                    return null;
                }
            }
        }
    }
}
