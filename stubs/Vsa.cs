// Stand-in for the vector signal analyser program's .NET interface (Agilent.SA.Vsa). The program
// is not on these machines: the stand-in keeps and prints what it is sent (see Session.cs), and
// its EVM reading is the percent given in the environment variable VSA_EVM_PERCENT.
using System;
using System.Collections.Generic;
using System.Globalization;
using Agilent.SA.Vsa.Interfaces;
using Stubs;

namespace Agilent.SA.Vsa
{
    public static class ApplicationFactory
    {
        internal static Application Running;

        /// <summary>The instance already running in this process, or null when none is.</summary>
        public static Application Create()
        {
            return Running;
        }

        public static Application Create(bool show, string host, string options, int timeout)
        {
            // host, options and timeout are ignored here. A new Application replaces any running
            // one without quitting it.
            Running = new Application();
            Running.Log("started", "show=" + show);
            return Running;
        }
    }

    public class Application : Reporter
    {
        private bool isVisible;
        private string title = "";

        public Application()
        {
            Resource = "VSA";
            Hardware = new Hardware(this);
            Display = new Display(this);
            Measurements = new Measurements(this);
        }

        public Hardware Hardware { get; }
        public Display Display { get; }
        public Measurements Measurements { get; }
        public bool IsVisible { get { return isVisible; } set { isVisible = Set("IsVisible", value); } }
        public string Title { get { return title; } set { title = Set("Title", value); } }

        public void Quit()
        {
            Log("Quit");
            if (ApplicationFactory.Running == this)
            {
                ApplicationFactory.Running = null;
            }
        }
    }

    public class HardwareConfiguration : Part
    {
        public HardwareConfiguration(Reporter owner) : base(owner) { Calibration = new Calibration(owner); }
        public Calibration Calibration { get; }
    }

    public class Calibration : Part
    {
        private bool isAutoCalibrateEnabled = true;
        public Calibration(Reporter owner) : base(owner) { }
        public bool IsAutoCalibrateEnabled { get { return isAutoCalibrateEnabled; } set { isAutoCalibrateEnabled = owner.Set("Calibration.IsAutoCalibrateEnabled", value); } }
    }
}

namespace Agilent.SA.Vsa.Interfaces
{
    public class Hardware : Part
    {
        public Hardware(Reporter owner) : base(owner) { Configurations = new List<HardwareConfiguration> { new HardwareConfiguration(owner) }; }
        public List<HardwareConfiguration> Configurations { get; }
    }

    public class Display : Part
    {
        public Display(Reporter owner) : base(owner) { Traces = new Traces(); }
        public Traces Traces { get; }

        public void Preset()
        {
            owner.Log("Display.Preset");
        }
    }

    public class Traces
    {
        /// <summary>
        /// The index is ignored. Each read gives a new, empty Trace, where the analyser would
        /// return the trace at that index.
        /// </summary>
        public Trace this[int index] { get { return new Trace(); } }
    }

    public class Trace
    {
        public MeasurementData MeasurementData { get; } = new MeasurementData();
    }

    public class MeasurementData
    {
        public const string EvmVariable = "VSA_EVM_PERCENT";

        /// <summary>
        /// Every summary item reads the EVM in percent given in VSA_EVM_PERCENT.
        /// </summary>
        public object Summary(int index)
        {
            string evm = Environment.GetEnvironmentVariable(EvmVariable);
            if (string.IsNullOrEmpty(evm))
            {
                throw new InvalidOperationException("No measurement data: the analyser stand-in reads EVM from " + EvmVariable);
            }
            return double.Parse(evm, CultureInfo.InvariantCulture);
        }
    }

    public class Measurements : Part
    {
        private readonly Dictionary<string, Measurement> byName = new Dictionary<string, Measurement>();
        private Measurement selectedItem;
        public Measurements(Reporter owner) : base(owner) { }

        public Measurement this[string name]
        {
            get
            {
                if (!byName.ContainsKey(name))
                {
                    byName[name] = new Measurement(owner, name);
                }
                return byName[name];
            }
        }

        public Measurement SelectedItem { get { return selectedItem; } set { selectedItem = owner.Set("Measurements.SelectedItem", value); } }

        /// <summary>
        /// Leaves one measurement, selected.
        /// </summary>
        public void Reset()
        {
            owner.Log("Measurements.Reset");
            byName.Clear();
            selectedItem = this["demod"];
        }
    }

    public class Measurement : Part
    {
        private readonly string name;
        private bool isContinuous = true;

        public Measurement(Reporter owner, string name) : base(owner)
        {
            this.name = name;
            Frequency = new MeasurementFrequency();
            Input = new MeasurementInput(owner, name);
            for (int chanIdx = 0; chanIdx < 4; chanIdx++)
            {
                Frequency.Channels.Add(new FrequencyChannel(owner, name + " Frequency.Channels[" + chanIdx + "].Center"));
            }
        }

        public MeasurementFrequency Frequency { get; }
        public MeasurementInput Input { get; }
        public bool IsContinuous { get { return isContinuous; } set { isContinuous = owner.Set(name + " IsContinuous", value); } }

        public void Pause()
        {
            owner.Log(name + " Pause");
        }

        public void Resume()
        {
            owner.Log(name + " Resume");
        }

        public void WaitForMeasurementDone(int timeout)
        {
            // Returns at once and ignores timeout, where the analyser would wait for the
            // measurement to finish.
            owner.Log(name + " WaitForMeasurementDone", timeout);
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class MeasurementFrequency
    {
        public List<FrequencyChannel> Channels { get; } = new List<FrequencyChannel>();
    }

    public class FrequencyChannel : Part
    {
        private readonly string member;
        private double center;
        public FrequencyChannel(Reporter owner, string member) : base(owner) { this.member = member; }
        public double Center { get { return center; } set { center = owner.Set(member, value); } }
    }

    public class MeasurementInput
    {
        public MeasurementInput(Reporter owner, string name) { Analog = new AnalogInput(owner, name); }
        public AnalogInput Analog { get; }
    }

    public class AnalogInput : Part
    {
        private readonly string name;

        public AnalogInput(Reporter owner, string name) : base(owner)
        {
            this.name = name;
            for (int chanIdx = 0; chanIdx < 4; chanIdx++)
            {
                Channels.Add(new AnalogChannel());
            }
        }

        public List<AnalogChannel> Channels { get; } = new List<AnalogChannel>();

        public void AutoRange()
        {
            // Only printed. Each channel's Range stays at 10 whatever the input, unlike a real
            // auto-range, which sets it from the signal.
            owner.Log(name + " Input.Analog.AutoRange");
        }
    }

    public class AnalogChannel
    {
        /// <summary>Input range in dBm.</summary>
        public double Range { get; set; } = 10;
    }
}
