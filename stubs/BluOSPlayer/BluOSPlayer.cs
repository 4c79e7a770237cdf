// Stand-in for a BluOS player (a Bluesound/NAD device): answers the subset of the BluOS HTTP API that
// BluOSClient uses, and LSDP queries, from its own made-up state on a loopback address. See ../../README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace BluOSPlayer
{
    public class Player : IDisposable
    {
        // title, artist, album, length in seconds
        private static readonly string[][] Queue =
        {
            new[] { "Blue Train", "John Coltrane", "Blue Train", "643" },
            new[] { "So What", "Miles Davis", "Kind of Blue", "562" },
            new[] { "Take Five", "The Dave Brubeck Quartet", "Time Out", "324" }
        };
        private static readonly string[] Presets = { "Radio Paradise", "Jazz FM", "Classic Radio" };

        public readonly List<string> Requests = new List<string>();
        private readonly string _address, _name;
        private readonly int _port;
        private readonly bool _fixedVolume;
        private readonly HttpListener _http = new HttpListener();
        private readonly UdpClient _lsdp;
        private readonly object _lock = new object();
        private string _state = "stop";
        private int _track, _preset, _volume = 30, _mute, _repeat = 2, _shuffle, _etag = 1;
        private double _secs;
        private DateTime _since = DateTime.UtcNow;

        public Player(string address, int port, string name, bool fixedVolume)
        {
            _address = address;
            _port = port;
            _name = name;
            _fixedVolume = fixedVolume;
            _http.Prefixes.Add("http://" + address + ":" + port + "/");
            _http.Start();
            _lsdp = new UdpClient(new IPEndPoint(IPAddress.Parse(address), 11430));
            new Thread(ServeHttp) { IsBackground = true }.Start();
            new Thread(ServeLsdp) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            string address = "127.0.0.2", name = "Kitchen";
            int port = 11000;
            bool fixedVolume = false;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--address": address = args[++i]; break;
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--name": name = args[++i]; break;
                    case "--fixed-volume": fixedVolume = true; break;
                }
            }
            new Player(address, port, name, fixedVolume);
            Console.WriteLine("BluOS player stand-in '{0}' at http://{1}:{2}/ and LSDP {1}:11430", name, address, port);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Dispose()
        {
            _http.Close();
            _lsdp.Close();
        }

        private bool Playing { get { return _state == "play" || _state == "stream"; } }
        private int Secs { get { return (int)(_secs + (Playing ? (DateTime.UtcNow - _since).TotalSeconds : 0)); } }
        private double Db { get { return _fixedVolume ? 0 : Math.Round((_volume - 100) * 0.6, 1); } }

        private void ServeHttp()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = _http.GetContext();
                    new Thread(() =>
                    {
                        try
                        {
                            Answer(context);
                        }
                        catch (Exception) // a request it cannot read, or the player closed while a long-poll waited
                        {
                            context.Response.Abort();
                        }
                    }) { IsBackground = true }.Start();
                }
            }
            catch (Exception) { } // closed
        }

        private void Answer(HttpListenerContext context)
        {
            string request = context.Request.Url.PathAndQuery, line = request + " Accept-Language: " + context.Request.Headers["Accept-Language"];
            Console.WriteLine(line);
            lock (Requests)
                Requests.Add(line);
            System.Collections.Specialized.NameValueCollection query = context.Request.QueryString;
            XElement answer;
            lock (_lock)
            {
                switch (context.Request.Url.AbsolutePath)
                {
                    case "/SyncStatus":
                        answer = new XElement("SyncStatus", new XAttribute("name", _name), new XAttribute("icon", "/images/players/N130_nt.png"),
                            new XAttribute("volume", _fixedVolume ? -1 : _volume), new XAttribute("db", Db), new XAttribute("mute", _mute),
                            new XAttribute("model", "N130"), new XAttribute("brand", "Bluesound"), new XAttribute("id", _address + ":" + _port), new XAttribute("etag", _etag));
                        break;
                    case "/Status":
                        // long-poll: with the current etag, answer once something changes or the timeout ends
                        if (query["timeout"] != null && query["etag"] == _etag.ToString())
                            Monitor.Wait(_lock, TimeSpan.FromSeconds(int.Parse(query["timeout"])));
                        answer = Status();
                        break;
                    case "/Play":
                        Change(() => _state = _preset > 0 ? "stream" : "play");
                        answer = new XElement("state", _state);
                        break;
                    case "/Pause":
                        Change(() => _state = query["toggle"] == "1" && _state == "pause" ? (_preset > 0 ? "stream" : "play") : "pause");
                        answer = new XElement("state", _state);
                        break;
                    case "/Stop":
                        Change(() => _state = "stop");
                        answer = new XElement("state", _state);
                        break;
                    case "/Skip":
                    case "/Back":
                        int step = context.Request.Url.AbsolutePath == "/Skip" ? 1 : Secs > 4 ? 0 : Queue.Length - 1;
                        if (_preset == 0)
                            Change(() => { _track = (_track + step) % Queue.Length; _secs = 0; });
                        answer = new XElement("id", _track + 1);
                        break;
                    case "/Volume":
                        if (query["mute"] != null)
                            Change(() => _mute = int.Parse(query["mute"]));
                        else if (query["level"] != null && !_fixedVolume)
                            Change(() => _volume = Math.Min(100, int.Parse(query["level"])));
                        answer = new XElement("volume", new XAttribute("db", Db), new XAttribute("mute", _mute), _fixedVolume ? -1 : _volume);
                        break;
                    case "/Repeat":
                    case "/Shuffle":
                        if (context.Request.Url.AbsolutePath == "/Repeat")
                            Change(() => _repeat = int.Parse(query["state"]));
                        else
                            Change(() => _shuffle = int.Parse(query["state"]));
                        answer = new XElement("playlist", new XAttribute("repeat", _repeat), new XAttribute("shuffle", _shuffle));
                        break;
                    case "/Preset":
                        int id = int.Parse(query["id"]);
                        if (id >= 1 && id <= Presets.Length)
                            Change(() => { _preset = id; _state = "stream"; _secs = 0; });
                        answer = new XElement("state", _state);
                        break;
                    // Any path outside this subset gets an empty 404 here, whereas a real BluOS
                    // player serves a much larger HTTP API.
                    default:
                        answer = null;
                        break;
                }
            }
            byte[] body = Encoding.UTF8.GetBytes(answer == null ? "" : answer.ToString(SaveOptions.DisableFormatting));
            context.Response.StatusCode = answer == null ? 404 : 200;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        /// <summary>Changes the state under the lock, with the position kept, and wakes the long-polls.</summary>
        private void Change(Action change)
        {
            _secs = Secs;
            change();
            _since = DateTime.UtcNow;
            _etag++;
            Monitor.PulseAll(_lock);
        }

        private XElement Status()
        {
            bool radio = _preset > 0;
            string[] track = radio ? new[] { Presets[_preset - 1], "Internet radio", "", "" } : Queue[_track];
            XElement status = new XElement("status", new XAttribute("etag", _etag),
                new XElement("state", _state), new XElement("volume", _fixedVolume ? -1 : _volume), new XElement("db", Db),
                new XElement("mute", _mute), new XElement("repeat", _repeat), new XElement("shuffle", _shuffle), new XElement("secs", Secs),
                new XElement("title1", track[0]), new XElement("title2", track[1]), new XElement("title3", track[2]),
                new XElement("artist", track[1]), new XElement("album", track[2]),
                new XElement("image", radio ? "/Artwork?service=Radio&id=" + _preset : "/Artwork?service=LocalMusic&track=" + (_track + 1)));
            if (radio)
                status.Add(new XElement("streamUrl", "Radio:" + _preset));
            else
                status.Add(new XElement("totlen", track[3]));
            return status;
        }

        /// <summary>Answers a Query for players (class 0x0001, or 0xFFFF for all) with an Announce sent to its sender.</summary>
        private void ServeLsdp()
        {
            byte[] address = IPAddress.Parse(_address).GetAddressBytes();
            List<byte> announce = new List<byte> { 0, (byte)'A', 6, 0x90, 0x56, 0x82, address[3], (byte)(_port >> 8), (byte)_port, 4 };
            announce.AddRange(address);
            announce.AddRange(new byte[] { 1, 0, 1, 5 }); // one record, class 0x0001, five TXT entries
            // The model and version announced are fixed values here, whereas a real player
            // announces its own.
            foreach (string text in new[] { "name", _name, "port", _port.ToString(CultureInfo.InvariantCulture), "model", "N130", "version", "4.2.0", "zs", "0" })
            {
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                announce.Add((byte)bytes.Length);
                announce.AddRange(bytes);
            }
            announce[0] = (byte)announce.Count;
            announce.InsertRange(0, new byte[] { 6, (byte)'L', (byte)'S', (byte)'D', (byte)'P', 1 });
            try
            {
                while (true)
                {
                    IPEndPoint from = null;
                    byte[] query = _lsdp.Receive(ref from);
                    if (query.Length < 9 || Encoding.ASCII.GetString(query, 1, 4) != "LSDP" || (query[query[0] + 1] != 'Q' && query[query[0] + 1] != 'R'))
                        continue;
                    for (int at = query[0] + 3; at + 1 < query.Length; at += 2)
                        if ((query[at] << 8 | query[at + 1]) == 1 || (query[at] << 8 | query[at + 1]) == 0xFFFF)
                        {
                            _lsdp.Send(announce.ToArray(), announce.Count, from);
                            break;
                        }
                }
            }
            catch (Exception) { } // closed
        }
    }
}
