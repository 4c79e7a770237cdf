/*
 * Checks finding a player by name: the Host static constructor points discovery at
 * DiscoveryAddress, where each test places a player named Den. One test checks that a name matches
 * regardless of case and that an unknown name stays offline. The other checks that DEBUG prints
 * the players found, and prints each request only while it is 1.
 */
using System;
using System.IO;
using BluOSPlayer;
using Xunit;

public class DiscoveryTests
{
    [Fact]
    public void ANameConnectsToTheAnnouncedPlayerAndAnUnknownNameStaysOffline()
    {
        using (new Player(Host.DiscoveryAddress, 11000, "Den", false))
        {
            Host unknown = new Host("NAMEORIP=Nobody");
            Host host = new Host("NAMEORIP=den");
            host.WaitFor("IS_OFFLINE_FB", "0");
            Assert.Equal("Den", host.Last("PLAYER_NAME$"));
            // This is checked after the other Host is online, which gives the unknown name as much
            // time and still only a single offline report.
            Assert.Equal(new[] { "1" }, unknown.Values("IS_OFFLINE_FB"));
        }
    }

    [Fact]
    public void DebugListsThePlayersAndPrintsRequestsWhileHeld()
    {
        TextWriter original = Console.Out;
        StringWriter console = new StringWriter();
        using (new Player(Host.DiscoveryAddress, 11000, "Den", false))
        {
            Host host = new Host("NAMEORIP=Den");
            host.WaitFor("IS_OFFLINE_FB", "0");
            Console.SetOut(console);
            try
            {
                host.Set("DEBUG", "1");
                host.Pulse("PLAY");
                Assert.Contains("BluOS: Den at 127.0.0.20:11000 (N130 4.2.0)", console.ToString());
                Assert.Contains("BluOS -> GET http://127.0.0.20:11000/Play", console.ToString());
                host.Set("DEBUG", "0");
                int printed = console.ToString().Length;
                host.Pulse("PAUSE");
                host.WaitFor("IS_PAUSED_FB", "1");
                Assert.DoesNotContain("BluOS -> GET", console.ToString().Substring(printed));
            }
            finally
            {
                // Console output is restored even when an assertion fails, so later tests do not
                // write into this StringWriter.
                Console.SetOut(original);
            }
        }
    }
}
