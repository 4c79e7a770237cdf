using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Crestron.Logos.SplusObjects;
using Xunit;

// every test binds loopback addresses and ports; none runs beside another
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts both modules as the example host does and keeps every output change.</summary>
public class Host
{
    public const string DiscoveryAddress = "127.0.0.20";
    public readonly SplusObject[] Modules;
    private readonly List<KeyValuePair<string, string>> _outputs = new List<KeyValuePair<string, string>>();

    /// <summary>Hears each output change on the thread that made it, once it is kept.</summary>
    public Action<string, string> Heard = delegate { };

    static Host()
    {
        // Set before any Host starts modules, so every module finds it.
        Environment.SetEnvironmentVariable("BLUOS_LSDP_ADDRESS", DiscoveryAddress);
    }

    public Host(params string[] parameters)
    {
        Modules = Program.StartModules(parameters, (name, value) =>
        {
            lock (_outputs)
            {
                _outputs.Add(new KeyValuePair<string, string>(name, value));
                // Wakes WaitUntil to check again.
                Monitor.PulseAll(_outputs);
            }
            // Called outside the lock, so a handler that blocks for further output does not stop
            // other threads from recording it.
            Heard(name, value);
        });
    }

    /// <summary>Starts the modules with NAMEORIP set to the player's address and waits for its first status.</summary>
    public static Host Connect(string address, params string[] parameters)
    {
        List<string> all = new List<string>(parameters) { "NAMEORIP=" + address };
        Host host = new Host(all.ToArray());
        host.WaitFor("IS_OFFLINE_FB", "0");
        // Being online comes before the first status, so both are awaited.
        host.WaitUntil(() => host.Last("NOW_PLAYING_LINE1$") != null, "the first status");
        return host;
    }

    /// <summary>
    /// Program.Set gives false when no module has the input; the assertion then names it.
    /// </summary>
    public void Set(string name, string value) { Assert.True(Program.Set(Modules, name, value), name); }

    public void Pulse(string name)
    {
        Set(name, "1");
        Set(name, "0");
    }

    /// <summary>Every value the output took, in order.</summary>
    public List<string> Values(string name)
    {
        lock (_outputs)
            return _outputs.FindAll(output => output.Key == name).ConvertAll(output => output.Value);
    }

    public string Last(string name)
    {
        List<string> values = Values(name);
        return values.Count == 0 ? null : values[values.Count - 1];
    }

    /// <summary>Waits, ten seconds at most, until the output's last value is the one given.</summary>
    public void WaitFor(string name, string value) { WaitUntil(() => Last(name) == value, name + " = " + value); }

    public void WaitUntil(Func<bool> condition, string what)
    {
        Stopwatch waited = Stopwatch.StartNew();
        lock (_outputs)
            while (!condition() && waited.ElapsedMilliseconds < 10000)
                Monitor.Wait(_outputs, 100);
        Assert.True(condition(), "timed out waiting for " + what);
    }
}
