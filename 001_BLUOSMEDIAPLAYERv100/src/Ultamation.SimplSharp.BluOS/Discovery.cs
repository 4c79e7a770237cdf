/*
 * Finds BluOS players on the network through LSDP, so a client configured with a player's name can
 * learn its address. StartDiscovery opens one UDP socket for the whole program and starts the
 * Listen thread; every calling client also sends its own short burst of Query packets. Listen
 * passes each received packet to ReadAnnounce, which fills the shared Discovered table.
 * FindDiscovered reads that table and ListDiscoveredDevices prints it, and the table's lock also
 * guards the socket's creation.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Crestron.SimplSharp;

namespace Ultamation.SimplSharp.BluOS
{
    /// <summary>LSDP discovery of BluOS players, shared by every client on the processor (one socket on port 11430).</summary>
    public partial class BluOSClient
    {
        private const int LsdpPort = 11430;
        // header 06 'LSDP' 01, then a Query asking for a unicast reply ('R') from class 0x0001, players
        private static readonly byte[] LsdpQuery = { 6, (byte)'L', (byte)'S', (byte)'D', (byte)'P', 1, 5, (byte)'R', 1, 0, 1 };
        /// <summary>
        /// Keyed by the announcing node's identifier, so a repeat Announce replaces that node's
        /// entry. Each value holds name, address, port, model and version in that order, and any of
        /// these is null when the record lacks it.
        /// </summary>
        private static readonly Dictionary<string, string[]> Discovered = new Dictionary<string, string[]>();
        private static UdpClient _lsdp;

        /// <summary>Prints one line per discovered player, or one line saying none were found.</summary>
        public void ListDiscoveredDevices()
        {
            lock (Discovered)
            {
                if (Discovered.Count == 0)
                    CrestronConsole.PrintLine("BluOS: no players discovered");
                foreach (string[] player in Discovered.Values)
                    CrestronConsole.PrintLine("BluOS: {0} at {1}:{2} ({3} {4})", player[0], player[1], player[2], player[3], player[4]);
            }
        }

        /// <summary>The address of the announced player of that name, ignoring case, or null.</summary>
        private static string FindDiscovered(string name)
        {
            lock (Discovered)
            {
                foreach (string[] player in Discovered.Values)
                    if (string.Equals(player[0], name, StringComparison.OrdinalIgnoreCase))
                        return player[1];
            }
            return null;
        }

        /// <summary>Opens the socket on the adapter's address once, then sends Queries at 0, 1, 2, 3, 5, 7 and 10 s
        /// (each up to 250 ms late) to BLUOS_LSDP_ADDRESS, the broadcast address unless set.</summary>
        private static void StartDiscovery(string adapterAddress)
        {
            lock (Discovered)
            {
                // Only the first client creates and binds the socket and starts the listener;
                // later clients reuse the socket and only add their own query burst.
                if (_lsdp == null)
                {
                    _lsdp = new UdpClient { EnableBroadcast = true };
                    // other programs on the processor listen on the same port
                    _lsdp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                    _lsdp.Client.Bind(new IPEndPoint(IPAddress.Parse(adapterAddress), LsdpPort));
                    new Thread(Listen) { IsBackground = true }.Start();
                }
            }
            string target = Environment.GetEnvironmentVariable("BLUOS_LSDP_ADDRESS") ?? "255.255.255.255";
            Random random = new Random();
            new Thread(() =>
            {
                DateTime start = DateTime.UtcNow;
                foreach (int second in new[] { 0, 1, 2, 3, 5, 7, 10 })
                {
                    // Each time is measured from the start of the burst rather than from the last
                    // send, so a slow send does not shift the later ones; the query for second 5
                    // goes out 5000 to 5249 ms after the start.
                    TimeSpan wait = start.AddMilliseconds(second * 1000 + random.Next(250)) - DateTime.UtcNow;
                    if (wait > TimeSpan.Zero)
                        Thread.Sleep(wait);
                    try
                    {
                        _lsdp.Send(LsdpQuery, LsdpQuery.Length, target, LsdpPort);
                    }
                    catch (SocketException e)
                    {
                        CrestronConsole.PrintLine("BluOS: LSDP query to {0} failed: {1}", target, e.Message);
                    }
                }
            }) { IsBackground = true }.Start();
        }

        private static void Listen()
        {
            while (true)
            {
                // Stays null if Receive fails before a packet arrives, and the error is then
                // logged with an empty endpoint.
                IPEndPoint from = null;
                try
                {
                    ReadAnnounce(_lsdp.Receive(ref from));
                }
                catch (Exception e)
                {
                    CrestronConsole.PrintLine("BluOS: LSDP packet from {0} not read: {1}", from, e.Message);
                }
            }
        }

        /// <summary>Keeps name, address, port, model and version of each player an Announce message names.</summary>
        private static void ReadAnnounce(byte[] packet)
        {
            // Byte 0 gives the header length, which is also where the first message starts;
            // packets shorter than a header or without the LSDP tag are ignored.
            if (packet.Length < 6 || Encoding.ASCII.GetString(packet, 1, 4) != "LSDP")
                return;
            // Each message starts with its own length byte, followed by a type byte. A zero length
            // ends the walk because it would not advance, and only 'A' (Announce) messages are
            // read.
            for (int message = packet[0]; message + 1 < packet.Length && packet[message] > 0; message += packet[message])
            {
                if (packet[message + 1] != 'A')
                    continue;
                int at = message + 2;
                string node = ReadText(packet, ref at);
                // The address is a length byte followed by that many bytes, so a length of 4 gives
                // an IPv4 address such as 192.168.1.20.
                string address = new IPAddress(new ReadOnlySpan<byte>(packet, at + 1, packet[at])).ToString();
                at += 1 + packet[at];
                int records = packet[at++];
                for (int record = 0; record < records; record++)
                {
                    /// <summary>
                    /// Each record starts with a big-endian two-byte class, so bytes 00 01 give
                    /// class 1, followed by a count of key/value text pairs.
                    /// </summary>
                    int recordClass = packet[at] << 8 | packet[at + 1];
                    int count = packet[at + 2];
                    at += 3;
                    Dictionary<string, string> txt = new Dictionary<string, string>();
                    for (int i = 0; i < count; i++)
                    {
                        string key = ReadText(packet, ref at);
                        txt[key] = ReadText(packet, ref at);
                    }
                    /// <summary>
                    /// Records of other classes are still read through, so that at reaches the next
                    /// record, and are then skipped.
                    /// </summary>
                    if (recordClass != 1)
                        continue;
                    string name, port, model, version;
                    txt.TryGetValue("name", out name);
                    txt.TryGetValue("port", out port);
                    txt.TryGetValue("model", out model);
                    txt.TryGetValue("version", out version);
                    lock (Discovered)
                        Discovered[node] = new[] { name, address, port, model, version };
                }
            }
        }

        /// <summary>
        /// Reads one length-prefixed UTF-8 string and moves at past it: bytes 04 'n' 'a' 'm' 'e'
        /// give "name" and advance at by 5.
        /// </summary>
        private static string ReadText(byte[] packet, ref int at)
        {
            string text = Encoding.UTF8.GetString(packet, at + 1, packet[at]);
            at += 1 + packet[at];
            return text;
        }
    }
}
