/*
 * Drives the modules against a player reached over loopback and checks that control inputs reach
 * it and that feedback outputs follow its state. The tests cover going online and offline,
 * transport, now-playing data, volume, mute, repeat, shuffle, presets, language and zone. Each
 * test creates a Player at a loopback address that no other test here uses. Most tests connect
 * through Host.Connect, which returns only once the player is online and its first status has set
 * NOW_PLAYING_LINE1$. Feedback is then awaited with WaitFor or WaitUntil, which fail after ten
 * seconds.
 */
using System.Threading;
using BluOSPlayer;
using Xunit;

public class BluOSPlayerTests
{
    [Fact]
    public void StartStaysOfflineUntilThePlayerAnswers()
    {
        // No player answers at this address yet, and the Host constructor, unlike Connect, does
        // not wait for one to come online.
        Host host = new Host("NAMEORIP=127.0.0.9");
        Thread.Sleep(2500); // longer than one retry
        // Values keeps every change in order, so a single "1" proves the offline state was
        // reported once and not again on each retry.
        Assert.Equal(new[] { "1" }, host.Values("IS_OFFLINE_FB"));
        // Leaving this using block disposes the player, and the wait after the block expects that
        // to take the module offline again.
        using (new Player("127.0.0.9", 11000, "Kitchen", false))
        {
            host.WaitFor("IS_OFFLINE_FB", "0");
            Assert.Equal("Kitchen", host.Last("PLAYER_NAME$"));
            // The icon URL is built from the player's address and port.
            Assert.Equal("http://127.0.0.9:11000/images/players/N130_nt.png", host.Last("PLAYER_ICON_URL$"));
        }
        host.WaitFor("IS_OFFLINE_FB", "1");
    }

    [Fact]
    public void TransportFollowsThePlayer()
    {
        using (new Player("127.0.0.10", 11000, "Kitchen", false))
        {
            Host host = Host.Connect("127.0.0.10");
            // A freshly made player reports stopped, so PLAY must clear that feedback as well as
            // set playing.
            host.WaitFor("IS_STOPPED_FB", "1");
            host.Pulse("PLAY");
            host.WaitFor("IS_PLAYING_FB", "1");
            host.WaitFor("IS_STOPPED_FB", "0");
            // PLAYPAUSE toggles: from playing it pauses, and from paused it plays again.
            host.Pulse("PLAYPAUSE");
            host.WaitFor("IS_PAUSED_FB", "1");
            host.Pulse("PLAYPAUSE");
            host.WaitFor("IS_PLAYING_FB", "1");
            host.Pulse("PAUSE");
            host.WaitFor("IS_PAUSED_FB", "1");
            // Skipping forward and back is seen through the title of the track now playing.
            host.Pulse("SKIP_FWD");
            host.WaitFor("NOW_PLAYING_LINE1$", "So What");
            host.Pulse("SKIP_BACK");
            host.WaitFor("NOW_PLAYING_LINE1$", "Blue Train");
        }
    }

    [Fact]
    public void NowPlayingIsShownAndThePositionCounts()
    {
        using (new Player("127.0.0.11", 11000, "Kitchen", false))
        {
            Host host = Host.Connect("127.0.0.11");
            host.Pulse("PLAY");
            // Before the first position arrives, Last returns null, which is read as 0; the wait
            // ends once at least two seconds have counted.
            host.WaitUntil(() => int.Parse(host.Last("CURRENT_SECS_FB#") ?? "0") >= 2, "the position to count");
            Assert.Equal("Blue Train", host.Last("NOW_PLAYING_LINE1$"));
            Assert.Equal("John Coltrane", host.Last("NOW_PLAYING_LINE2$"));
            Assert.Equal("Blue Train", host.Last("NOW_PLAYING_LINE3$"));
            Assert.Equal("http://127.0.0.11:11000/Artwork?service=LocalMusic&track=1", host.Last("NOW_PLAYING_URL$"));
            // Outputs ending in # still arrive as strings, so the number is compared as text.
            Assert.Equal("643", host.Last("TOTAL_SECS_FB#"));
        }
    }

    [Fact]
    public void VolumeFollowsAndAFixedVolumeIsReported()
    {
        using (new Player("127.0.0.12", 11000, "Kitchen", false))
        using (new Player("127.0.0.13", 11000, "Fixed", true))
        {
            Host host = Host.Connect("127.0.0.12");
            host.Set("VOLUME#", "40");
            host.WaitFor("VOLUME_FB#", "40");
            host.WaitFor("VOLUME_DB_FB#", "65500"); // -36 dB
            // A separate Host is connected to the fixed player, since one Host follows one player.
            Host.Connect("127.0.0.13").WaitFor("VOLUME_IS_FIXED_FB", "1");
        }
    }

    [Fact]
    public void MuteFollows()
    {
        using (new Player("127.0.0.14", 11000, "Kitchen", false))
        {
            Host host = Host.Connect("127.0.0.14");
            host.Pulse("MUTE_ON");
            host.WaitFor("MUTE_ON_FB", "1");
            host.WaitFor("MUTE_OFF_FB", "0");
            host.Pulse("MUTE_OFF");
            host.WaitFor("MUTE_OFF_FB", "1");
        }
    }

    [Fact]
    public void RepeatFollows()
    {
        using (new Player("127.0.0.15", 11000, "Kitchen", false))
        {
            Host host = Host.Connect("127.0.0.15");
            host.Pulse("REPEAT_ALL");
            host.WaitFor("REPEAT_ALL_FB", "1");
            host.Pulse("REPEAT_TRACK");
            host.WaitFor("REPEAT_TRACK_FB", "1");
            host.WaitFor("REPEAT_ALL_FB", "0");
            host.Pulse("REPEAT_OFF");
            host.WaitFor("REPEAT_OFF_FB", "1");
        }
    }

    [Fact]
    public void ShuffleFollows()
    {
        using (new Player("127.0.0.16", 11000, "Kitchen", false))
        {
            Host host = Host.Connect("127.0.0.16");
            host.Pulse("SHUFFLE_ON");
            host.WaitFor("SHUFFLE_ON_FB", "1");
            host.Pulse("SHUFFLE_OFF");
            host.WaitFor("SHUFFLE_OFF_FB", "1");
        }
    }

    [Fact]
    public void RecallPresetStreams()
    {
        using (new Player("127.0.0.17", 11000, "Kitchen", false))
        {
            Host host = Host.Connect("127.0.0.17");
            host.Set("RECALL_PRESET#", "2");
            host.WaitFor("IS_STREAMING_FB", "1");
            host.WaitFor("NOW_PLAYING_LINE1$", "Jazz FM");
            host.WaitFor("NOW_PLAYING_LINE2$", "Internet radio");
        }
    }

    [Fact]
    public void ThePlayerReceivesTheLanguage()
    {
        using (Player player = new Player("127.0.0.18", 11000, "Kitchen", false))
        {
            // Connect has already waited for the first status, so the SyncStatus request carrying
            // the LANGUAGE parameter is recorded by now.
            Host host = Host.Connect("127.0.0.18", "LANGUAGE=fr");
            lock (player.Requests)
                Assert.Contains("/SyncStatus Accept-Language: fr", player.Requests);
            // Changing LANGUAGE_CODE$ at run time applies to later requests, checked here through
            // the Play request.
            host.Set("LANGUAGE_CODE$", "de");
            host.Pulse("PLAY");
            lock (player.Requests)
                Assert.Contains("/Play Accept-Language: de", player.Requests);
        }
    }

    [Fact]
    public void Zone2TalksToPort11010()
    {
        // ZONE=2 moves the module to port 11010, and only that port answers at this address, so
        // the name can come only from that player.
        using (new Player("127.0.0.19", 11010, "Zone 2", false))
            Assert.Equal("Zone 2", Host.Connect("127.0.0.19", "ZONE=2").Last("PLAYER_NAME$"));
    }
}
