// Stand-in for ExitGames.Client.Photon.PhotonPeer (Photon client library): a client peer over TCP using the
// frames of WireCodec. A background thread connects and reads; everything it learns is queued and handed
// to the listener only inside Service(), on the caller's thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace ExitGames.Client.Photon
{
    public class PhotonPeer
    {
        private readonly IPhotonPeerListener _listener;
        private readonly ConcurrentQueue<Incoming> _incoming = new ConcurrentQueue<Incoming>();
        private Link _link;

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocol)
        {
            _listener = listener;
        }

        /// <summary>
        /// Starts connecting to "host:port" and returns at once. The outcome arrives through
        /// OnStatusChanged in a later Service(): Connect once the server accepted the app id;
        /// ExceptionOnConnect then Disconnect when the server cannot be reached.
        /// </summary>
        public bool Connect(string serverAddress, string appId)
        {
            if (_link != null)
            {
                Post(null, l => l.DebugReturn(DebugLevel.WARNING, "Connect() called while connected or connecting"));
                return false;
            }

            var colon = serverAddress == null ? -1 : serverAddress.LastIndexOf(':');
            if (colon <= 0 || !int.TryParse(serverAddress.Substring(colon + 1), out var port))
            {
                Post(null, l => l.DebugReturn(DebugLevel.ERROR, "Bad server address " + serverAddress));
                return false;
            }

            var link = new Link();
            _link = link;
            var host = serverAddress.Substring(0, colon);
            new Thread(() => Run(link, host, port, appId)) { IsBackground = true, Name = "PhotonPeer" }.Start();
            return true;
        }

        /// <summary>
        /// Closes the connection; the status Disconnect arrives in the next Service().
        /// </summary>
        public void Disconnect()
        {
            var link = _link;
            if (link == null) return;
            _link = null;
            link.Close();
            Post(null, l => l.OnStatusChanged(StatusCode.Disconnect));
        }

        /// <summary>
        /// Dispatches what arrived since the last call: statuses, responses and events, in order.
        /// </summary>
        public void Service()
        {
            var count = _incoming.Count;
            for (var i = 0; i < count && _incoming.TryDequeue(out var item); i++)
            {
                // Items from a connection that has since been closed or replaced are dropped.
                if (item.Link != null && item.Link != _link) continue;
                if (item.Ends)
                {
                    _link.Close();
                    _link = null;
                }
                item.Call(_listener);
            }
        }

        /// <summary>
        /// Sends an operation request. The parameters are encoded at once, so the caller may reuse
        /// the dictionary. Returns false when not connected.
        /// </summary>
        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            var link = _link;
            if (link == null || !link.Established)
            {
                Post(null, l => l.DebugReturn(DebugLevel.ERROR, "OpCustom " + customOpCode + " while not connected"));
                return false;
            }
            return link.Send(WireCodec.Request(customOpCode, customOpParameters));
        }

        private void Run(Link link, string host, int port, string appId)
        {
            NetworkStream stream;
            try
            {
                link.Client.Connect(host, port);
                link.Client.NoDelay = true;
                stream = link.Client.GetStream();
                link.Stream = stream;
                if (!link.Send(WireCodec.Frame(WireCodec.ConnectFrame, w => w.Write(appId ?? string.Empty))))
                    throw new IOException("Send failed");
            }
            catch (Exception e)
            {
                Post(link, l =>
                {
                    l.DebugReturn(DebugLevel.ERROR, "Connect to " + host + ":" + port + " failed: " + e.Message);
                    l.OnStatusChanged(StatusCode.ExceptionOnConnect);
                    l.OnStatusChanged(StatusCode.Disconnect);
                }, true);
                return;
            }

            try
            {
                while (WireCodec.ReadFrame(stream, out var kind, out var body))
                {
                    switch (kind)
                    {
                        case WireCodec.ConnectAckFrame:
                            link.Established = true;
                            Post(link, l => l.OnStatusChanged(StatusCode.Connect));
                            break;
                        case WireCodec.ResponseFrame:
                            var response = WireCodec.ReadResponse(body);
                            Post(link, l => l.OnOperationResponse(response));
                            break;
                        case WireCodec.EventFrame:
                            var eventData = WireCodec.ReadEvent(body);
                            Post(link, l => l.OnEvent(eventData));
                            break;
                    }
                }
            }
            catch (Exception)
            {
                // A reset or a closed socket ends the connection like a clean close does.
            }

            // The server closed the connection (or refused the app id).
            Post(link, l =>
            {
                l.OnStatusChanged(StatusCode.DisconnectByServerLogic);
                l.OnStatusChanged(StatusCode.Disconnect);
            }, true);
        }

        private void Post(Link link, Action<IPhotonPeerListener> call, bool ends = false)
        {
            _incoming.Enqueue(new Incoming { Link = link, Call = call, Ends = ends });
        }

        private sealed class Incoming
        {
            public Link Link;
            public Action<IPhotonPeerListener> Call;
            public bool Ends;
        }

        private sealed class Link
        {
            private readonly object _writeLock = new object();
            public readonly TcpClient Client = new TcpClient();
            public NetworkStream Stream;
            public volatile bool Established;

            public bool Send(byte[] frame)
            {
                try
                {
                    lock (_writeLock) Stream.Write(frame, 0, frame.Length);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            public void Close()
            {
                Established = false;
                Client.Close();
            }
        }
    }
}
