/*
 * Serves the media player side of CRPC. Pieces arrive from the SIMPL serial join or from TCP
 * panels; each connection reassembles them into messages, splits those into JSON-RPC requests and
 * answers each one through that same connection's send action. Connection 0 is made in the
 * constructor, stays for the object's lifetime and belongs to the serial join. StartCrpc may open
 * a listener, and each panel it accepts gets its own connection and thread. Properties builds the
 * player's state. GetProperty reads from it, and CrpcStatusChanged compares it with the last
 * snapshot and pushes only what changed to connections that registered StateChanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using Crestron.SimplSharp;

namespace Ultamation.SimplSharp.BluOS
{
    /// <summary>The media player side of CRPC (JSON-RPC 2.0 in serial-join pieces): through CrpcMessageIn and
    /// CrpcMessageOut, and through TCP connections to the CRPC port.</summary>
    public partial class BluOSClient
    {
        /// <summary>
        /// Prefix of every player method name (MediaPlayer1.Play and so on) and the instancename
        /// reported by GetObjects; a request naming any other prefix gets "Method not found".
        /// </summary>
        private const string Instance = "MediaPlayer1";
        /// <summary>
        /// The largest text per piece: 247 is 0xF7, so the length always fits the header's two hex
        /// digits.
        /// </summary>
        private const int PieceLength = 247;

        /// <summary>
        /// Index 0 is the serial-join connection and is never removed; Serve adds and removes the
        /// TCP ones, under a lock on this list.
        /// </summary>
        private readonly List<CrpcConnection> _connections = new List<CrpcConnection>();
        /// <summary>
        /// The uuid stays empty until StartCrpc runs, and Register and GetObjects report it as it
        /// stands.
        /// </summary>
        private string _uuid = "", _adapterAddress;
        private ushort _crpcPort;
        /// <summary>
        /// One counter shared by all connections; it is only incremented inside the lock on
        /// _connections.
        /// </summary>
        private int _eventId;
        /// <summary>
        /// Null until the first CrpcStatusChanged, so that first call sends every property.
        /// </summary>
        private JsonObject _properties;

        public BluOSClient()
        {
            // CrpcMessageOut is read again for each piece, so a handler attached after
            // construction is used; with no handler the pieces are dropped.
            _connections.Add(new CrpcConnection(piece =>
            {
                if (CrpcMessageOut != null)
                    CrpcMessageOut(piece);
            }));
        }

        /// <summary>One piece from the serial join: an 8-character header, then up to 247 characters.</summary>
        public void CrpcMessageIn(SimplSharpString piece) { Receive(_connections[0], piece.ToString()); }

        private void StartCrpc(ushort port, string adapterAddress)
        {
            _crpcPort = port;
            _adapterAddress = adapterAddress;
            // An MD5 hash is 16 bytes, exactly what Guid needs, so the same name or IP and port
            // always give the same uuid.
            _uuid = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(_nameOrIp + ":" + _port))).ToString();
            // A port of 0 keeps CRPC on the serial join only, and Register then leaves out
            // connectionslist.
            if (port == 0)
                return;
            TcpListener listener = new TcpListener(IPAddress.Parse(adapterAddress), port);
            listener.Start();
            // The accept loop never ends, and every thread here is a background thread, so none of
            // them keeps the process alive.
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient tcp = listener.AcceptTcpClient();
                    new Thread(() => Serve(tcp)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        private void Serve(TcpClient tcp)
        {
            // Answers from this thread and events from CrpcStatusChanged both write here, hence
            // the lock around each write.
            StreamWriter writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true };
            CrpcConnection connection = new CrpcConnection(piece =>
            {
                try
                {
                    lock (writer)
                        writer.Write(piece);
                }
                catch (Exception) { } // the panel has gone; its reader ends the connection
            });
            // The connection is listed before any request is read, so a StateChanged registration
            // takes effect at once.
            lock (_connections)
                _connections.Add(connection);
            try
            {
                StreamReader reader = new StreamReader(tcp.GetStream());
                char[] buffer = new char[4096];
                int read;
                // Read returns 0 when the panel closes. An exception from Receive (a bad header or
                // bad JSON) also ends this connection.
                while ((read = reader.Read(buffer, 0, buffer.Length)) > 0)
                    Receive(connection, new string(buffer, 0, read));
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("BluOS: CRPC connection closed: {0}", e.Message);
            }
            lock (_connections)
                _connections.Remove(connection);
            tcp.Close();
        }

        /// <summary>
        /// One message may hold several requests back to back. The lookahead split keeps each
        /// opening brace, so {"jsonrpc":…1}{"jsonrpc":…2} parses as two. On the serial join, a
        /// parse error is thrown back to the caller of CrpcMessageIn.
        /// </summary>
        private void Receive(CrpcConnection connection, string data)
        {
            foreach (string message in connection.Receive(data))
                foreach (string request in Regex.Split(message, "(?=\\{\"jsonrpc\":)"))
                    if (request.Trim() != "")
                        connection.Send(Answer(connection, JsonNode.Parse(request).AsObject()));
        }

        /// <summary>
        /// result starts as "success", which is the answer for RegisterEvent and the transport
        /// commands.
        /// </summary>
        private JsonObject Answer(CrpcConnection connection, JsonObject request)
        {
            JsonNode parameters = request["params"];
            JsonNode result = "success";
            JsonObject error = null;
            switch ((string)request["method"])
            {
                case "Crpc.Register":
                    result = new JsonObject { ["ver"] = "2.0", ["name"] = SpPlayerName, ["uuid"] = _uuid, ["maxPacketSize"] = 65535 };
                    if (_crpcPort != 0)
                        result["connectionslist"] = new JsonArray(new JsonObject { ["type"] = "cip-direct/json-rpc", ["ip"] = _adapterAddress, ["port"] = _crpcPort });
                    break;
                case "Crpc.GetObjects":
                    JsonObject player = new JsonObject { ["@category"] = "MediaPlayer", ["name"] = SpPlayerName, ["instancename"] = Instance, ["interfaces"] = new JsonArray("IMediaPlayer"), ["uuid"] = _uuid };
                    result = new JsonObject { ["objects"] = new JsonObject { ["object"] = new JsonArray(player) } };
                    break;
                case "Crpc.RegisterEvent":
                case Instance + ".RegisterEvent":
                    // A second registration of the same event replaces its handle. Both method
                    // names store into the same table.
                    lock (connection.Events)
                        connection.Events[(string)parameters["ev"]] = (string)parameters["handle"];
                    break;
                case Instance + ".GetProperty":
                    string name = (string)parameters["propName"];
                    JsonObject properties = Properties();
                    // PropertiesSupported lists every key of Properties plus its own name.
                    if (name == "PropertiesSupported")
                        result = new JsonObject { [name] = new JsonArray(properties.Select(property => (JsonNode)property.Key).Append(name).ToArray()) };
                    else if (properties.ContainsKey(name))
                        result = new JsonObject { [name] = properties[name].DeepClone() };
                    else
                        error = new JsonObject { ["code"] = -32001, ["message"] = "Property not found: " + name };
                    break;
                case Instance + ".Play": Command("/Play"); break;
                case Instance + ".Pause": Command("/Pause"); break;
                case Instance + ".NextTrack": Command("/Skip"); break;
                case Instance + ".PreviousTrack": Command("/Back"); break;
                // Toggles shuffle: a current value of 0 sends state=1, and 1 sends state=0.
                case Instance + ".Shuffle": Command("/Shuffle?state=" + (1 - Number("shuffle"))); break;
                // Cycles repeat 0→1, 1→2, 2→0; for example, 2 gives (2+1)%3 = 0.
                case Instance + ".Repeat": Command("/Repeat?state=" + (Number("repeat") + 1) % 3); break;
                default:
                    error = new JsonObject { ["code"] = -32601, ["message"] = "Method not found: " + request["method"] };
                    break;
            }
            // A request without an id still gets an answer, with "id":null.
            JsonObject answer = new JsonObject { ["jsonrpc"] = "2.0", ["id"] = request["id"] == null ? null : request["id"].DeepClone() };
            if (error == null)
                answer["result"] = result;
            // error is set even on success, so a successful answer carries "error":null beside
            // result.
            answer["error"] = error;
            return answer;
        }

        private JsonObject Properties()
        {
            // play and stream both map to playing, pause maps to paused, and every other state
            // maps to stopped; only stream sets StreamState.
            string state = Text("state");
            return new JsonObject
            {
                ["PlayerName"] = SpPlayerName,
                ["PlayerIconURL"] = SpPlayerIconUrl,
                ["PlayerState"] = state == "play" || state == "stream" ? "playing" : state == "pause" ? "paused" : "stopped",
                ["StreamState"] = state == "stream" ? "streaming" : "",
                ["Title"] = Text("title1"),
                ["Artist"] = Text("artist"),
                ["Album"] = Text("album"),
                ["TextLines"] = new JsonArray(Text("title1"), Text("title2"), Text("title3")),
                ["AlbumArtUrl"] = Absolute(Text("image")),
                ["ElapsedSec"] = _secs,
                ["TrackSec"] = Text("totlen") == "" ? -1 : Number("totlen"),
                ["ShuffleState"] = Number("shuffle"),
                ["RepeatState"] = Number("repeat")
            };
        }

        /// <summary>Sends each connection that registered StateChanged the properties that changed.</summary>
        private void CrpcStatusChanged()
        {
            // A key missing from the old snapshot reads as null and so counts as changed. Changed
            // values are cloned because each node still belongs to properties.
            JsonObject properties = Properties(), changed = new JsonObject();
            foreach (KeyValuePair<string, JsonNode> property in properties)
                if (_properties == null || !JsonNode.DeepEquals(property.Value, _properties[property.Key]))
                    changed[property.Key] = property.Value.DeepClone();
            // The snapshot is replaced even when nothing changed or nobody is registered.
            _properties = properties;
            if (changed.Count == 0)
                return;
            // The list stays locked through every send, so Serve cannot remove a connection
            // mid-loop; a slow TCP write delays the others.
            lock (_connections)
            {
                foreach (CrpcConnection connection in _connections)
                {
                    string handle;
                    lock (connection.Events)
                        if (!connection.Events.TryGetValue("StateChanged", out handle))
                            continue;
                    JsonObject parameters = new JsonObject { ["ev"] = "StateChanged", ["handle"] = handle, ["parameters"] = changed.DeepClone() };
                    // Events take their ids from the shared counter, so ids rise across all
                    // connections.
                    connection.Send(new JsonObject { ["jsonrpc"] = "2.0", ["method"] = Instance + ".Event", ["params"] = parameters, ["id"] = ++_eventId });
                }
            }
        }

        /// <summary>One CRPC peer: its framing, the events it registered, and where its pieces go.</summary>
        private class CrpcConnection
        {
            /// <summary>
            /// Maps an event name to the handle the peer gave when registering; guarded by locking
            /// this dictionary.
            /// </summary>
            public readonly Dictionary<string, string> Events = new Dictionary<string, string>();
            private readonly Action<string> _sendPiece;
            /// <summary>
            /// _received holds text not yet parsed into pieces; _message gathers the pieces of the
            /// message in progress.
            /// </summary>
            private string _received = "", _message = "";

            public CrpcConnection(Action<string> sendPiece) { _sendPiece = sendPiece; }

            /// <summary>Takes pieces ("205", c or e for more or last, "00", the length in hex, the text)
            /// and returns each message that is complete.</summary>
            public List<string> Receive(string data)
            {
                List<string> complete = new List<string>();
                _received += data;
                // Only the more/last flag at index 3 and the hex length at 6–7 are read. For
                // example, "205e0005hello" gives length 5 and completes "hello".
                while (_received.Length >= 8)
                {
                    int length;
                    if (!int.TryParse(_received.Substring(6, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out length))
                    {
                        _received = _message = ""; // what came before a bad header is lost with it
                        throw new FormatException("not a CRPC piece: " + data);
                    }
                    // A piece cut across reads waits here until the rest arrives.
                    if (_received.Length < 8 + length)
                        break;
                    _message += _received.Substring(8, length);
                    if (_received[3] == 'e')
                    {
                        complete.Add(_message);
                        _message = "";
                    }
                    _received = _received.Substring(8 + length);
                }
                return complete;
            }

            public void Send(JsonObject message)
            {
                string json = message.ToJsonString();
                // The lock is on the delegate, which is unique to this connection.
                lock (_sendPiece) // a message's pieces go out together: an event from the polling thread never lands inside an answer
                    for (int at = 0; at < json.Length; at += PieceLength)
                    {
                        string piece = json.Substring(at, Math.Min(PieceLength, json.Length - at));
                        // "x2" writes lowercase hex, which the HexNumber parse in Receive accepts.
                        _sendPiece("205" + (at + PieceLength >= json.Length ? "e" : "c") + "00" + piece.Length.ToString("x2") + piece);
                    }
            }
        }
    }
}
