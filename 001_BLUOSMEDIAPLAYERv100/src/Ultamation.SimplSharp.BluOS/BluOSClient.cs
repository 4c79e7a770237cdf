/*
 * Keeps one BluOS player zone's status mirrored onto SIMPL+ outputs and sends the player commands
 * over HTTP GET. Initialise sets the zone's port, then starts, in this order, the shared
 * discovery, the CRPC server, a background Run thread and a one-second Tick timer. Run resolves
 * the address, reads /SyncStatus, then long-polls /Status and hands each reply to ApplyStatus.
 * ApplyStatus stores the reply in _status and fires a callback only for values that differ from
 * the last ones reported. Tick and ApplyStatus share _status, _secs and _reported under one lock,
 * while the Direct... and RecallPreset methods send one-shot commands through the same Get helper.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using Crestron.SimplSharp;

namespace Ultamation.SimplSharp.BluOS
{
    public delegate void UshortDelegate(ushort value);
    public delegate void StringDelegate(SimplSharpString value);

    /// <summary>Drives one zone of a BluOS player over its HTTP API, reports its status to SIMPL+ through
    /// the Update... delegates, and serves it to Crestron media player objects (CRPC).</summary>
    public partial class BluOSClient
    {
        /// <summary>
        /// The order gives the reported state number, which is the index plus one: "play" is 1,
        /// "connecting" is 5, and any other or missing state is 0.
        /// </summary>
        private static readonly string[] States = { "play", "pause", "stop", "stream", "connecting" };
        /// <summary>
        /// Shared by all clients and given no timeout of its own, because each Get sets its own
        /// limit; the long-poll waits up to 110 s, which is more than HttpClient's default 100 s.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        public UshortDelegate UpdateConnectionState, UpdateDeviceInfo, UpdateDeviceState, UpdateDeviceVolume, UpdateDeviceVolumeDb,
            UpdateDeviceVolumeFixed, UpdateDeviceMute, UpdateDeviceRepeat, UpdateDeviceShuffle, UpdateDevicePosition, UpdateDeviceLength;
        public StringDelegate CrpcMessageOut, UpdateDeviceLine1, UpdateDeviceLine2, UpdateDeviceLine3, UpdateDeviceUrl;
        public string SpPlayerName = "";
        public string SpPlayerIconUrl = "";

        /// <summary>
        /// Holds the last value sent for each status key, so Changed fires a callback only on a
        /// change; clearing it makes the next status resend everything. Its lock also guards
        /// _status and _secs.
        /// </summary>
        private readonly Dictionary<string, object> _reported = new Dictionary<string, object>();
        private XElement _status = new XElement("status");
        private string _nameOrIp, _baseUrl, _etag, _language = "";
        private int _port, _secs;
        private bool _debug, _online;
        private Timer _ticker;

        /// <summary>Starts talking to the player: nameOrIp is its IPv4 address or its announced name; each zone
        /// of a multi-zone player has its own port. crpcPort, when not 0, takes CRPC connections.</summary>
        public void Initialise(ushort crpcPort, ushort adapter, SimplSharpString nameOrIp, ushort zone, SimplSharpString language)
        {
            _nameOrIp = nameOrIp.ToString();
            // Zone 1 (or 0) uses port 11000 and each later zone adds 10, so zone 3 talks to port
            // 11020.
            _port = zone <= 1 ? 11000 : 11000 + 10 * (zone - 1);
            _language = language.ToString();
            string adapterAddress = CrestronEthernetHelper.GetEthernetParameter(CrestronEthernetHelper.ETHERNET_PARAMETER_TO_GET.GET_CURRENT_IP_ADDRESS, (short)adapter);
            // Discovery starts before Run, so a player given by name can be found while Run waits
            // for it.
            StartDiscovery(adapterAddress);
            StartCrpc(crpcPort, adapterAddress);
            new Thread(Run) { IsBackground = true }.Start();
            _ticker = new Timer(Tick, null, 1000, 1000);
        }

        public void Debug(ushort on) { _debug = on != 0; }
        public void SetLanguage(SimplSharpString code) { _language = code.ToString(); }

        public void DirectPlay() { Command("/Play"); }
        public void DirectPause() { Command("/Pause"); }
        public void DirectSkipFwd() { Command("/Skip"); }
        public void DirectSkipBack() { Command("/Back"); }
        public void DirectMute(ushort on) { Command("/Volume?mute=" + on); }
        public void DirectRepeat(ushort state) { Command("/Repeat?state=" + state); }
        public void DirectShuffle(ushort on) { Command("/Shuffle?state=" + on); }
        public void DirectVolume(ushort level) { Command("/Volume?level=" + level); }
        public void RecallPreset(ushort preset) { Command("/Preset?id=" + preset); }

        /// <summary>Connects, reads /SyncStatus, then long-polls /Status; when the player stops answering,
        /// reports it offline and tries again.</summary>
        private void Run()
        {
            while (true)
            {
                IPAddress ip;
                // An IPv4 literal is used as given; anything else is taken as a name and looked up
                // among the discovered players, which gives null until that player has announced
                // itself.
                string address = IPAddress.TryParse(_nameOrIp, out ip) && ip.AddressFamily == AddressFamily.InterNetwork ? _nameOrIp : FindDiscovered(_nameOrIp);
                if (address == null)
                {
                    Thread.Sleep(500);
                    continue;
                }
                _baseUrl = "http://" + address + ":" + _port;
                try
                {
                    // A player that does not answer within 5 s, or returns a non-success status,
                    // throws here and so is never marked online.
                    XElement sync = XElement.Parse(Get("/SyncStatus", 5));
                    SpPlayerName = (string)sync.Attribute("name") ?? "";
                    SpPlayerIconUrl = Absolute((string)sync.Attribute("icon"));
                    // After a reconnect every value is reported afresh, and the old etag is
                    // dropped so the first poll answers at once.
                    lock (_reported)
                        _reported.Clear();
                    _etag = null;
                    if (UpdateDeviceInfo != null)
                        UpdateDeviceInfo(1);
                    SetOnline(true);
                    while (true)
                    {
                        DateTime started = DateTime.UtcNow;
                        // With an etag the player holds the request until its status changes or
                        // 100 s pass, and the 110 s limit leaves a margin; the first request has
                        // no etag and answers immediately.
                        ApplyStatus(XElement.Parse(Get(_etag == null ? "/Status" : "/Status?timeout=100&etag=" + _etag, 110)));
                        // consecutive long-polls at least a second apart
                        TimeSpan wait = started.AddSeconds(1) - DateTime.UtcNow;
                        if (wait > TimeSpan.Zero)
                            Thread.Sleep(wait);
                    }
                }
                catch (Exception e)
                {
                    // Any failure, whether HTTP, timeout or XML parsing, leaves both loops,
                    // reports offline and retries the whole connect after 2 s, address lookup
                    // included.
                    if (_debug)
                        CrestronConsole.PrintLine("BluOS: {0}: {1}", _baseUrl, e.Message);
                    SetOnline(false);
                    Thread.Sleep(2000);
                }
            }
        }

        private void SetOnline(bool online)
        {
            // The callback fires only on a real change, so repeated failures while already offline
            // report nothing.
            if (online == _online)
                return;
            _online = online;
            if (UpdateConnectionState != null)
                UpdateConnectionState((ushort)(online ? 1 : 0));
        }

        private void ApplyStatus(XElement status)
        {
            lock (_reported)
            {
                _status = status;
                _etag = (string)status.Attribute("etag");
                // Each status resets _secs from the player's own count, and Tick advances it in
                // between.
                _secs = Number("secs");
                int volume = Number("volume");
                Report("state", (ushort)(Array.IndexOf(States, Text("state")) + 1), UpdateDeviceState);
                // A fixed-volume player reports -1, which is sent as the fixed flag rather than as
                // a level; a missing volume reads as 0.
                if (volume >= 0)
                    Report("volume", (ushort)volume, UpdateDeviceVolume);
                // Decibels are rounded and passed as a 16-bit two's complement value: -25.4 rounds
                // to -25, which is sent as 65511. A missing value sends 0.
                Report("db", (ushort)(short)Math.Round(double.Parse(Text("db") == "" ? "0" : Text("db"), CultureInfo.InvariantCulture)), UpdateDeviceVolumeDb);
                Report("fixed", (ushort)(volume == -1 ? 1 : 0), UpdateDeviceVolumeFixed);
                Report("mute", (ushort)Number("mute"), UpdateDeviceMute);
                Report("repeat", (ushort)Number("repeat"), UpdateDeviceRepeat);
                Report("shuffle", (ushort)Number("shuffle"), UpdateDeviceShuffle);
                Report("secs", (ushort)_secs, UpdateDevicePosition);
                Report("totlen", (ushort)Number("totlen"), UpdateDeviceLength);
                Report("title1", Text("title1"), UpdateDeviceLine1);
                Report("title2", Text("title2"), UpdateDeviceLine2);
                Report("title3", Text("title3"), UpdateDeviceLine3);
                Report("image", Absolute(Text("image")), UpdateDeviceUrl);
                CrpcStatusChanged();
            }
        }

        /// <summary>The player does not report each second, so the position advances here while playing.</summary>
        private void Tick(object unused)
        {
            lock (_reported)
            {
                // Counts only while online and playing or streaming, one step per second, so 42
                // becomes 43; a paused or stopped position stays where it is.
                if (_online && (Text("state") == "play" || Text("state") == "stream"))
                    Report("secs", (ushort)++_secs, UpdateDevicePosition);
            }
        }

        private void Report(string key, ushort value, UshortDelegate callback)
        {
            if (Changed(key, value) && callback != null)
                callback(value);
        }

        private void Report(string key, string value, StringDelegate callback)
        {
            if (Changed(key, value) && callback != null)
                callback(value);
        }

        /// <summary>
        /// Values are compared as boxed objects with Equals, so each key must keep the one type its
        /// Report overload gives it.
        /// </summary>
        private bool Changed(string key, object value)
        {
            object last;
            if (_reported.TryGetValue(key, out last) && Equals(last, value))
                return false;
            _reported[key] = value;
            return true;
        }

        private string Text(string element) { return (string)_status.Element(element) ?? ""; }

        /// <summary>
        /// A missing or non-integer element reads as 0, so a status without a mute element reports
        /// unmuted.
        /// </summary>
        private int Number(string element)
        {
            int value;
            return int.TryParse(Text(element), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        private string Absolute(string url)
        {
            // Full http URLs pass unchanged and null becomes empty. Other paths are joined to the
            // base URL with exactly one slash, so "/Artwork?x" and "Artwork?x" both become the
            // base URL followed by /Artwork?x.
            return string.IsNullOrEmpty(url) || url.StartsWith("http") ? url ?? "" : _baseUrl + (url.StartsWith("/") ? "" : "/") + url;
        }

        private void Command(string request)
        {
            // Failures are logged even when debug is off and are never thrown, so a command sent
            // while the player is offline only prints a line.
            try
            {
                Get(request, 5);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("BluOS: {0} failed: {1}", request, e.Message);
            }
        }

        /// <summary>
        /// Blocks the calling thread until the reply body arrives. A timeout or non-success status
        /// throws, and Run treats that as the player going offline.
        /// </summary>
        private string Get(string request, int timeoutSeconds)
        {
            using (HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Get, _baseUrl + request))
            using (CancellationTokenSource timeout = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds)))
            {
                // An empty language code sends no Accept-Language header.
                if (_language != "")
                    message.Headers.TryAddWithoutValidation("Accept-Language", _language);
                if (_debug)
                    CrestronConsole.PrintLine("BluOS -> GET {0} (Accept-Language: {1})", message.RequestUri, _language);
                string answer = Http.SendAsync(message, timeout.Token).Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
                if (_debug)
                    CrestronConsole.PrintLine("BluOS <- {0}", answer);
                return answer;
            }
        }
    }
}
