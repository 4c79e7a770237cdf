// Stand-in for the Crestron control processor's SIMPL# runtime (Crestron.SimplSharp): only the members
// the modules and their libraries call. Not Crestron's code; see ../../README.md.
using System;
using System.Threading;

namespace Crestron.SimplSharp
{
    /// <summary>A SIMPL# string handed between SIMPL+ and C#.</summary>
    public class SimplSharpString
    {
        private readonly string _value;

        public SimplSharpString(string value) { _value = value ?? ""; }

        public static implicit operator SimplSharpString(string value) { return new SimplSharpString(value); }

        public override string ToString() { return _value; }
    }

    public static class CrestronConsole
    {
        public static void PrintLine(string message, params object[] args)
        {
            Console.WriteLine(args.Length == 0 ? message : string.Format(message, args));
        }
    }

    public static class CrestronEthernetHelper
    {
        public enum ETHERNET_PARAMETER_TO_GET { GET_CURRENT_IP_ADDRESS }

        /// <summary>This machine stands in for the processor: every adapter answers the loopback address.</summary>
        public static string GetEthernetParameter(ETHERNET_PARAMETER_TO_GET parameter, short adapterId)
        {
            return "127.0.0.1";
        }
    }

    public class CCriticalSection { }

    public class CEvent
    {
        private readonly AutoResetEvent _event = new AutoResetEvent(false);

        public void Close() { _event.Close(); }
        public bool Reset() { return _event.Reset(); }
        public bool Set() { return _event.Set(); }
        public bool Wait(int timeOutInMs) { return _event.WaitOne(timeOutInMs); }
    }

    public class CMutex
    {
        private readonly SemaphoreSlim _mutex = new SemaphoreSlim(1, 1);

        public void Close() { _mutex.Dispose(); }
        public void ReleaseMutex() { _mutex.Release(); }
        public bool WaitForMutex() { _mutex.Wait(); return true; }
    }
}

namespace Amib.Threading
{
    /// <summary>The processor's thread pool library: module 002 names its namespace and uses nothing in it.</summary>
    internal static class SmartThreadPool { }
}
