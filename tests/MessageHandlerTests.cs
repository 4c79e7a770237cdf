/*
 * Checks the message sent to the media player: a JSON object of VERSION$, TAG$, the selected
 * source and that source's comma-separated DIRECTCONNECT addresses. It is sent when SEND_MESSAGE
 * pulses or when the selected source's addresses change. No player is started, since these outputs
 * come from the modules alone.
 */
using Xunit;

public class MessageHandlerTests
{
    private const string Output = "MESSAGE_TO_MEDIA_PLAYER$";

    [Fact]
    public void SendMessageSendsOnceAndNeedsVersionAndTag()
    {
        Host host = new Host();
        host.Set("TAG$", "abc");
        host.Set("DIRECTCONNECT_FROM_DEVICE$[2]", "127.0.0.1,127.0.0.5");
        host.Set("SOURCE_SELECTED", "2");
        host.Pulse("SEND_MESSAGE");
        // There is no VERSION$ yet, so the pulse sends nothing.
        Assert.Empty(host.Values(Output));

        host.Set("VERSION$", "1.0");
        host.Pulse("SEND_MESSAGE");
        // Repeating the pulse leaves exactly one message in the outputs.
        host.Pulse("SEND_MESSAGE");
        Assert.Equal(new[] { "{\"ver\":\"1.0\",\"tag\":\"abc\",\"src\":\"2\",\"ip\":[\"127.0.0.1\",\"127.0.0.5\"]}" }, host.Values(Output));

        // With TAG$ empty, new addresses for the selected source send nothing.
        host.Set("TAG$", "");
        host.Set("DIRECTCONNECT_FROM_DEVICE$[2]", "127.0.0.6");
        Assert.Single(host.Values(Output));
    }

    [Fact]
    public void DirectConnectSendsForTheSelectedSourceAndKeepsTheOthers()
    {
        Host host = new Host();
        host.Set("VERSION$", "1.0");
        host.Set("TAG$", "t");
        host.Set("SOURCE_SELECTED", "1");
        host.Set("DIRECTCONNECT_FROM_DEVICE$[1]", "127.0.0.1");
        Assert.Equal("{\"ver\":\"1.0\",\"tag\":\"t\",\"src\":\"1\",\"ip\":[\"127.0.0.1\"]}", host.Last(Output));

        // Addresses for a source that is not selected are kept, and sent once that source is
        // selected and SEND_MESSAGE pulses.
        host.Set("DIRECTCONNECT_FROM_DEVICE$[24]", "127.0.0.24");
        Assert.Single(host.Values(Output));
        host.Set("SOURCE_SELECTED", "24");
        host.Pulse("SEND_MESSAGE");
        Assert.Equal("{\"ver\":\"1.0\",\"tag\":\"t\",\"src\":\"24\",\"ip\":[\"127.0.0.24\"]}", host.Last(Output));
    }

    [Fact]
    public void AnInvalidAddressSendsNothing()
    {
        Host host = new Host();
        host.Set("VERSION$", "1.0");
        host.Set("TAG$", "t");
        host.Set("SOURCE_SELECTED", "1");
        host.Set("DIRECTCONNECT_FROM_DEVICE$[1]", "127.0.0.1,300.1.1.1");
        // 300 is out of range for an IPv4 part and a host name is not taken either, so neither
        // list is ever sent.
        host.Set("DIRECTCONNECT_FROM_DEVICE$[1]", "player.local");
        host.Pulse("SEND_MESSAGE");
        Assert.Empty(host.Values(Output));
    }
}
