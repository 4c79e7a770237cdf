using System;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;

namespace Crestron.MediaPlayerValidator
{
    /// <summary>Builds the "direct connect" message that tells a media player to connect straight to a source.</summary>
    public class MediaPlayerValidator
    {
        /// <summary>Returns {"ver":…,"tag":…,"src":…,"ip":[…]} for the comma-separated IPv4 addresses in
        /// directConnect, or "" when an argument is empty or an address is not a valid IPv4 address.</summary>
        public string GenerateDirectConnectMessage(string version, string tag, string source, string directConnect)
        {
            if (string.IsNullOrEmpty(version) || string.IsNullOrEmpty(tag) || string.IsNullOrEmpty(source) || string.IsNullOrEmpty(directConnect))
                return "";
            string[] addresses = directConnect.Split(',');
            for (int i = 0; i < addresses.Length; i++)
            {
                IPAddress address;
                addresses[i] = addresses[i].Trim();
                if (!IPAddress.TryParse(addresses[i], out address) || address.AddressFamily != AddressFamily.InterNetwork || address.ToString() != addresses[i])
                    return "";
            }
            return JsonSerializer.Serialize(new { ver = version, tag = tag, src = source, ip = addresses });
        }
    }
}
