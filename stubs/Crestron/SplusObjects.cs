// Stand-in for the Crestron control processor's SIMPL+ runtime (the host that loads a compiled module):
// the types the module files use, with SIMPL+ semantics, and the few members a host needs to set
// parameters, drive inputs, hear of outputs and start modules. Not Crestron's code; see ../../README.md.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Crestron.SimplSharp;

namespace Crestron.Logos.SplusObjects
{
    public enum CrestronStringEncoding { eEncodingASCII, eEncodingUTF16 }

    /// <summary>A SIMPL+ string: keeps at most its declared length and compares by text.</summary>
    public class CrestronString
    {
        private readonly int _maxLength;
        private string _value = "";

        public CrestronString(CrestronStringEncoding encoding, int maxLength, SplusObject owner) : this(maxLength) { }
        protected CrestronString(int maxLength) { _maxLength = maxLength; }

        public static implicit operator CrestronString(string value)
        {
            CrestronString result = new CrestronString(int.MaxValue);
            result.UpdateValue(value);
            return result;
        }

        public static bool operator ==(CrestronString a, CrestronString b) { return a?.ToString() == b?.ToString(); }
        public static bool operator !=(CrestronString a, CrestronString b) { return !(a == b); }

        public void UpdateValue(string value)
        {
            value = value ?? "";
            _value = value.Length > _maxLength ? value.Substring(0, _maxLength) : value;
        }

        public void UpdateValue(CrestronString value) { UpdateValue(value.ToString()); }

        public SimplSharpString ToSimplSharpString() { return _value; }

        public override string ToString() { return _value; }
    }

    /// <summary>An input or parameter the host sets from text.</summary>
    public interface IHostSignal
    {
        void HostSet(string value);
    }

    public class SignalEventArgs : EventArgs
    {
        internal readonly int ArrayIndex;

        internal SignalEventArgs(int arrayIndex) { ArrayIndex = arrayIndex; }
    }

    public class InputChangeHandlerWrapper
    {
        private readonly Func<object, object> _handler;

        public InputChangeHandlerWrapper(Func<object, object> handler, bool unused) { _handler = handler; }

        internal static void Run(List<InputChangeHandlerWrapper> handlers, int arrayIndex)
        {
            foreach (InputChangeHandlerWrapper wrapper in handlers)
                wrapper._handler(new SignalEventArgs(arrayIndex));
        }
    }

    public class SplusExecutionContext
    {
        public int SourceCodeLine;
    }

    public class DigitalInput : IHostSignal
    {
        public readonly List<InputChangeHandlerWrapper> OnDigitalPush = new List<InputChangeHandlerWrapper>();
        public readonly List<InputChangeHandlerWrapper> OnDigitalRelease = new List<InputChangeHandlerWrapper>();
        private bool _high;

        public DigitalInput(uint number, SplusObject owner) { }

        public void HostSet(string value)
        {
            bool high = ushort.Parse(value) != 0;
            if (high == _high)
                return;
            _high = high;
            InputChangeHandlerWrapper.Run(high ? OnDigitalPush : OnDigitalRelease, 0);
        }
    }

    public class AnalogInput : IHostSignal
    {
        public readonly List<InputChangeHandlerWrapper> OnAnalogChange = new List<InputChangeHandlerWrapper>();

        public AnalogInput(uint number, SplusObject owner) { }

        public ushort UshortValue { get; private set; }

        public void HostSet(string value)
        {
            UshortValue = ushort.Parse(value);
            InputChangeHandlerWrapper.Run(OnAnalogChange, 0);
        }
    }

    public class StringInput : CrestronString, IHostSignal
    {
        public readonly List<InputChangeHandlerWrapper> OnSerialChange = new List<InputChangeHandlerWrapper>();
        private readonly int _arrayIndex;

        public StringInput(uint number, int maxLength, SplusObject owner) : base(maxLength) { }

        public StringInput(uint number, uint arrayBase, int maxLength, SplusObject owner) : base(maxLength)
        {
            _arrayIndex = (int)(number - arrayBase) + 1;
        }

        public void HostSet(string value)
        {
            UpdateValue(value);
            InputChangeHandlerWrapper.Run(OnSerialChange, _arrayIndex);
        }
    }

    public class StringParameter : IHostSignal
    {
        private string _value = "";

        public StringParameter(uint number, SplusObject owner) { }

        public SimplSharpString ToSimplSharpString() { return _value; }

        public void HostSet(string value) { _value = value; }
    }

    public class UShortParameter : IHostSignal
    {
        public UShortParameter(uint number, SplusObject owner) { }

        public ushort Value { get; private set; }

        public void HostSet(string value) { Value = ushort.Parse(value); }
    }

    /// <summary>An output keeps its last value and tells the host when it is set.</summary>
    public abstract class SplusOutput
    {
        internal string Name;
        private readonly SplusObject _owner;

        protected SplusOutput(SplusObject owner) { _owner = owner; }

        protected void Report(string value)
        {
            Action<string, string> outputChanged = _owner.OutputChanged;
            if (outputChanged != null)
                outputChanged(Name, value);
        }
    }

    /// <summary>A digital or analog output.</summary>
    public abstract class UShortOutput : SplusOutput
    {
        private ushort _value;

        protected UShortOutput(SplusObject owner) : base(owner) { }

        public ushort Value
        {
            get { return _value; }
            set { if (_value != value) { _value = value; Report(value.ToString()); } }
        }
    }

    public class DigitalOutput : UShortOutput
    {
        public DigitalOutput(uint number, SplusObject owner) : base(owner) { }
    }

    public class AnalogOutput : UShortOutput
    {
        public AnalogOutput(uint number, SplusObject owner) : base(owner) { }
    }

    public class StringOutput : SplusOutput
    {
        public StringOutput(uint number, SplusObject owner) : base(owner) { }

        public void UpdateValue(CrestronString value) { Report(value.ToString()); }
    }

    /// <summary>A 1-based array of inputs or outputs.</summary>
    public class InOutArray<T>
    {
        private readonly T[] _items;

        public InOutArray(int size, SplusObject owner) { _items = new T[size + 1]; }

        public T this[uint index]
        {
            get { return _items[index]; }
            set { _items[index] = value; }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SplusStructAttribute : Attribute
    {
        public SplusStructAttribute(int size, bool isNvram, bool unused) { }
    }

    public class SplusStructureBase
    {
        public SplusStructureBase(SplusObject caller) { }

        public void PopulateCustomAttributeList(bool unused) { }
    }

    public abstract class SplusObject
    {
        protected readonly Dictionary<uint, DigitalInput> m_DigitalInputList = new Dictionary<uint, DigitalInput>();
        protected readonly Dictionary<uint, AnalogInput> m_AnalogInputList = new Dictionary<uint, AnalogInput>();
        protected readonly Dictionary<uint, StringInput> m_StringInputList = new Dictionary<uint, StringInput>();
        protected readonly Dictionary<uint, DigitalOutput> m_DigitalOutputList = new Dictionary<uint, DigitalOutput>();
        protected readonly Dictionary<uint, AnalogOutput> m_AnalogOutputList = new Dictionary<uint, AnalogOutput>();
        protected readonly Dictionary<uint, StringOutput> m_StringOutputList = new Dictionary<uint, StringOutput>();
        protected readonly Dictionary<uint, object> m_ParameterList = new Dictionary<uint, object>();
        protected SplusStructureBase NVRAM;
        private ManualResetEventSlim _initializationComplete = new ManualResetEventSlim(false);

        /// <summary>Host: hears every output that is set, by its SIMPL+ name and value.</summary>
        public Action<string, string> OutputChanged;

        protected SplusObject(string instanceName, string referenceId, CrestronStringEncoding encoding) { }

        public abstract object FunctionMain(object obj);
        public abstract void LogosSplusInitialize();
        public abstract void LogosSimplSharpInitialize();

        protected void WaitForInitializationComplete() { _initializationComplete.Wait(); }

        protected SplusExecutionContext SplusThreadStartCode(SignalEventArgs args) { return new SplusExecutionContext(); }
        protected SplusExecutionContext SplusFunctionMainStartCode() { return new SplusExecutionContext(); }
        protected SplusExecutionContext SplusSimplSharpDelegateThreadStartCode() { return new SplusExecutionContext(); }

        protected void ObjectCatchHandler(Exception e) { CrestronConsole.PrintLine(GetType().Name + ": " + e); }
        protected void ObjectFinallyHandler(SignalEventArgs args) { }
        protected void ObjectFinallyHandler() { }

        /// <summary>Host: sets an input or parameter by its SIMPL+ name, e.g. VOLUME#, TAG$ or NAME$[3].
        /// Returns false when the module has no such input or parameter.</summary>
        public bool Set(string name, string value)
        {
            int bracket = name.IndexOf('[');
            // Turns a SIMPL+ name into the module's field name: VOLUME# becomes VOLUME__POUND__,
            // and NAME$[3] becomes NAME__DOLLAR__ indexed by 3. The lookup serves this host only;
            // Crestron's runtime wires signals from the SIMPL program instead.
            string field = (bracket < 0 ? name : name.Substring(0, bracket)).Replace("$", "__DOLLAR__").Replace("#", "__POUND__");
            FieldInfo info = GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
            object signal = info == null ? null : info.GetValue(this);
            if (signal != null && bracket >= 0)
                signal = signal.GetType().GetProperty("Item").GetValue(signal, new object[] { uint.Parse(name.Substring(bracket + 1).TrimEnd(']')) });
            IHostSignal input = signal as IHostSignal;
            if (input == null)
                return false;
            input.HostSet(value);
            return true;
        }

        /// <summary>Host: starts modules whose LogosSplusInitialize has run and whose parameters are set.</summary>
        public static void Start(params SplusObject[] modules)
        {
            ManualResetEventSlim initializationComplete = new ManualResetEventSlim(false);
            List<Thread> threads = new List<Thread>();
            foreach (SplusObject module in modules)
            {
                module._initializationComplete = initializationComplete;
                foreach (FieldInfo info in module.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                {
                    SplusOutput output = info.GetValue(module) as SplusOutput;
                    if (output != null)
                        output.Name = info.Name.Replace("__DOLLAR__", "$").Replace("__POUND__", "#");
                }
                module.LogosSimplSharpInitialize();
            }
            foreach (SplusObject module in modules)
            {
                SplusObject started = module;
                threads.Add(new Thread(() => started.FunctionMain(null)) { IsBackground = true });
            }
            threads.ForEach(t => t.Start());
            // Function Main threads wait on this event until every module's
            // LogosSimplSharpInitialize has run.
            initializationComplete.Set();
            // the processor runs Function Main ahead of the first input events
            threads.ForEach(t => t.Join(1000));
        }
    }
}

namespace Crestron.Logos.SplusLibrary
{
    using Crestron.Logos.SplusObjects;

    public static class Functions
    {
        public static bool TestForTrue(int value) { return value != 0; }
        public static int BoolToInt(bool value) { return value ? 1 : 0; }
        public static int Length(CrestronString value) { return value.ToString().Length; }
        public static CrestronString ItoA(int value) { return value.ToString(); }
        public static int GetLastModifiedArrayIndex(SignalEventArgs args) { return args.ArrayIndex; }
    }
}
