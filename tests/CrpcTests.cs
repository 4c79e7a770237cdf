/*
 * Checks the CRPC bridge, where JSON-RPC 2.0 messages framed into pieces go in through
 * CRPC_TO_DEVICE$ or a TCP port. Answers and events come back the same way through
 * CRPC_FROM_DEVICE$. Frame and Request build the input, Messages rejoins the output pieces into
 * parsed messages, and Answer and PlayingEvent pick out the replies and events a test expects. The
 * tests cover the Crpc and MediaPlayer1 methods and their errors, joining and splitting long
 * messages, and dropping a piece with a bad header. They also check that an event is held back
 * until a split answer is whole, and that the same protocol is served over TCP.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;
using BluOSPlayer;
using Xunit;

public class CrpcTests
{
    private const string Input = "CRPC_TO_DEVICE$", Output = "CRPC_FROM_DEVICE$";

    /// <summary>
    /// A piece is "205", a kind character ('e' ends a message, 'c' continues it), "00", the payload
    /// length as two hex digits, then the payload; a 26-character payload gives the header
    /// 205e001a.
    /// </summary>
    private static string Frame(string json, char kind = 'e') { return "205" + kind + "00" + json.Length.ToString("x2") + json; }

    private static string Request(int id, string method, string parameters = "null")
    {
        return "{\"jsonrpc\":\"2.0\",\"id\":" + id + ",\"method\":\"" + method + "\",\"params\":" + parameters + "}";
    }

    /// <summary>The complete messages in a run of pieces.</summary>
    private static List<JsonNode> Messages(string pieces)
    {
        List<JsonNode> messages = new List<JsonNode>();
        string message = "";
        // The loop stops at the first piece whose header or payload is not all there yet, so a run
        // cut short yields only the messages completed before it.
        for (int at = 0; at + 8 <= pieces.Length && at + 8 + Convert.ToInt32(pieces.Substring(at + 6, 2), 16) <= pieces.Length; at += 8 + Convert.ToInt32(pieces.Substring(at + 6, 2), 16))
        {
            message += pieces.Substring(at + 8, Convert.ToInt32(pieces.Substring(at + 6, 2), 16));
            // Payloads of 'c' pieces build up until an 'e' piece closes the message, which is then
            // parsed and the buffer emptied.
            if (pieces[at + 3] == 'e')
            {
                messages.Add(JsonNode.Parse(message));
                message = "";
            }
        }
        return messages;
    }

    /// <summary>
    /// Answers carry no method, which tells them apart from events; null is returned when no answer
    /// has that id.
    /// </summary>
    private static JsonNode Answer(List<JsonNode> messages, int id) { return messages.FirstOrDefault(m => m["method"] == null && (int)m["id"] == id); }

    private static bool PlayingEvent(List<JsonNode> messages)
    {
        // Only a StateChanged event registered under handle sg that reports the playing state
        // counts.
        return messages.Any(m => (string)m["method"] == "MediaPlayer1.Event" && (string)m["params"]["handle"] == "sg" && (string)m["params"]["parameters"]["PlayerState"] == "playing");
    }

    [Fact]
    public void RegisterGetObjectsAndGetPropertyAnswer()
    {
        using (new Player("127.0.0.21", 11000, "Kitchen", false))
        {
            Host host = Host.Connect("127.0.0.21");
            host.Set(Input, Frame(Request(1, "Crpc.Register")));
            host.Set(Input, Frame(Request(2, "Crpc.GetObjects")));
            host.Set(Input, Frame(Request(3, "MediaPlayer1.GetProperty", "{\"propName\":\"Title\"}")));
            host.Set(Input, Frame(Request(4, "MediaPlayer1.GetProperty", "{\"propName\":\"Lyrics\"}")));
            host.Set(Input, Frame(Request(5, "MediaPlayer1.Dance")));
            // The output is read straight after the Sets with no wait, so every answer must
            // already be out by the time Set returns.
            List<JsonNode> messages = Messages(string.Concat(host.Values(Output)));
            Assert.Equal("Kitchen", (string)Answer(messages, 1)["result"]["name"]);
            Assert.Equal("MediaPlayer1", (string)Answer(messages, 2)["result"]["objects"]["object"][0]["instancename"]);
            Assert.Equal("Blue Train", (string)Answer(messages, 3)["result"]["Title"]);
            // Asking for a property the player does not have gives -32001, while an unknown method
            // gives the JSON-RPC method-not-found code -32601.
            Assert.Equal(-32001, (int)Answer(messages, 4)["error"]["code"]);
            Assert.Equal(-32601, (int)Answer(messages, 5)["error"]["code"]);
        }
    }

    [Fact]
    public void TransportMethodsActAndStateChangedArrives()
    {
        using (new Player("127.0.0.22", 11000, "Kitchen", false))
        {
            Host host = Host.Connect("127.0.0.22");
            // Registering StateChanged under handle sg is what later lets PlayingEvent find the
            // event.
            host.Set(Input, Frame(Request(1, "MediaPlayer1.RegisterEvent", "{\"ev\":\"StateChanged\",\"handle\":\"sg\"}")));
            host.Set(Input, Frame(Request(2, "MediaPlayer1.Play")));
            host.WaitFor("IS_PLAYING_FB", "1");
            host.WaitUntil(() => PlayingEvent(Messages(string.Concat(host.Values(Output)))), "a StateChanged event");
            host.Set(Input, Frame(Request(3, "MediaPlayer1.Pause")));
            host.WaitFor("IS_PAUSED_FB", "1");
            host.Set(Input, Frame(Request(4, "MediaPlayer1.NextTrack")));
            host.WaitFor("NOW_PLAYING_LINE1$", "So What");
        }
    }

    [Fact]
    public void PiecesAreJoinedAndLongAnswersSplit()
    {
        using (new Player("127.0.0.23", 11000, "Kitchen", false))
        {
            Host host = Host.Connect("127.0.0.23");
            string request = Request(1, "MediaPlayer1.GetProperty", "{\"propName\":\"Title\"}");
            // The first 30 characters go as a 'c' piece, which must not be answered until the rest
            // arrives.
            host.Set(Input, Frame(request.Substring(0, 30), 'c'));
            Assert.Empty(host.Values(Output));
            host.Set(Input, Frame(request.Substring(30)));
            Assert.Equal("Blue Train", (string)Answer(Messages(string.Concat(host.Values(Output))), 1)["result"]["Title"]);

            // a piece with a bad header is dropped with what came before it, and the next message is answered
            host.Set(Input, Frame(request.Substring(0, 30), 'c'));
            host.Set(Input, "205e00zz" + request.Substring(30));
            host.Set(Input, Frame(request));
            // There are two answers in all: one for the first whole request and one for the
            // request framed in a single piece. The broken piece and the 'c' piece before it gave
            // none.
            Assert.Equal(2, Messages(string.Concat(host.Values(Output))).Count);
            host.Set(Input, Frame(Request(2, "MediaPlayer1.GetProperty", "{\"propName\":\"PropertiesSupported\"}")));
            // Skipping the two earlier answers leaves only the pieces of the long
            // PropertiesSupported answer. These must come as one 'c' piece then one 'e' piece,
            // each no longer than 255 characters including its header.
            List<string> pieces = host.Values(Output).Skip(2).ToList();
            Assert.Equal(new[] { 'c', 'e' }, pieces.Select(piece => piece[3]));
            Assert.All(pieces, piece => Assert.True(piece.Length <= 255));
            Assert.Contains("RepeatState", Answer(Messages(string.Concat(pieces)), 2)["result"]["PropertiesSupported"].ToJsonString());
        }
    }

    [Fact]
    public void AnEventWaitsUntilTheAnswerBeingSentIsWhole()
    {
        using (new Player("127.0.0.25", 11000, "Kitchen", false))
        using (HttpClient app = new HttpClient())
        {
            Host host = Host.Connect("127.0.0.25");
            host.Set(Input, Frame(Request(1, "MediaPlayer1.RegisterEvent", "{\"ev\":\"StateChanged\",\"handle\":\"sg\"}")));
            // the player is changed from elsewhere while the first piece of a long answer goes out
            host.Heard = (name, piece) =>
            {
                // Heard runs on the thread sending the piece, so the hook acts at the first 'c'
                // piece of the long answer, before its 'e' piece can be sent.
                if (name != Output || piece[3] != 'c')
                    return;
                // The hook is unhooked at once so that pieces sent later, including those caused
                // below, do not start it again.
                host.Heard = delegate { };
                int sent = host.Values(Output).Count;
                // The HTTP call changes shuffle on the player directly, so the module learns of it
                // from the player and not from this input.
                app.GetStringAsync("http://127.0.0.25:11000/Shuffle?state=1").Wait();
                // This gives an event up to three seconds to slip in between the two pieces;
                // SpinUntil simply returns false if nothing more is sent.
                SpinWait.SpinUntil(() => host.Values(Output).Count > sent, 3000);
            };
            host.Set(Input, Frame(Request(2, "MediaPlayer1.GetProperty", "{\"propName\":\"PropertiesSupported\"}")));
            host.WaitUntil(() => host.Values(Output).Any(piece => piece.Contains("\"ShuffleState\":1")), "the StateChanged event");
            // Messages joins a 'c' piece with whatever piece comes next, so an event sent between
            // the two pieces would break the joined JSON and the answer would not be found.
            Assert.NotNull(Answer(Messages(string.Concat(host.Values(Output))), 2));
        }
    }

    [Fact]
    public void ATcpConnectionToTheCrpcPortIsServed()
    {
        using (new Player("127.0.0.24", 11000, "Kitchen", false))
        using (TcpClient tcp = new TcpClient())
        {
            // CRPCPORT=50012 opens the same protocol on a TCP port, reached here on 127.0.0.1.
            Host.Connect("127.0.0.24", "CRPCPORT=50012");
            tcp.Connect("127.0.0.1", 50012);
            tcp.ReceiveTimeout = 10000;
            StreamWriter writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true };
            // Two frames go in one write, so the server must split a stream that holds several
            // pieces.
            writer.Write(Frame(Request(1, "Crpc.Register")) + Frame(Request(2, "MediaPlayer1.RegisterEvent", "{\"ev\":\"StateChanged\",\"handle\":\"sg\"}")));
            writer.Write(Frame(Request(3, "MediaPlayer1.Play")));
            StreamReader reader = new StreamReader(tcp.GetStream());
            string received = "";
            char[] buffer = new char[4096];
            // TCP reads can end anywhere in a piece, so text builds up until Messages finds the
            // playing event; the ten-second ReceiveTimeout ends the test if the event never comes.
            while (!PlayingEvent(Messages(received)))
            {
                int read = reader.Read(buffer, 0, buffer.Length);
                Assert.True(read > 0, "the connection closed");
                received += new string(buffer, 0, read);
            }
            // The Register answer lists the connection with the port it came in on.
            Assert.Equal(50012, (int)Answer(Messages(received), 1)["result"]["connectionslist"][0]["port"]);
        }
    }
}
