// Stand-in for the VSG driver's interop assembly (Agilent.AgM938x.Interop). Neither the driver
// nor the instrument is on these machines: each session keeps what it is sent, prints it (see
// Session.cs), holds a catalogue of waveforms and sequences, and plays them at once or when the
// reference's trigger reaches its trigger input.
using System.Collections.Generic;
using System.IO;
using Stubs;

namespace Agilent.AgM938x.Interop
{
    public enum AgM938xMarkerEnum { AgM938xMarkerNone, AgM938xMarker1, AgM938xMarker2, AgM938xMarker3, AgM938xMarker4 }
    public enum AgM938xOutputPulseModeEnum { AgM938xOutputPulseModeNotPulsed, AgM938xOutputPulseModePulseOnWithTrigger }
    public enum AgM938xPXIResourceTypeEnum { AgM938xPXIResourceTypeTTL_TRIGGER }
    /// <summary>Cast from a PXI trigger line number.</summary>
    public enum AgM938xPXIResourcesEnum { }
    public enum AgM938xStartEventEnum { AgM938xStartEventImmediate, AgM938xStartEventExternalTrigger }
    public enum AgM938xSynthesizerPLLModeEnum { AgM938xSynthesizerPLLModeWide = 0, AgM938xSynthesizerPLLModeNarrow = 1 }
    public enum AgM938xTimeoutModeEnum { AgM938xTimeoutModeTimeoutAbort }
    public enum AgM938xTriggerSlopeEnum { AgM938xTriggerSlopePositive }
    public enum AgM938xTriggerTerminationEnum { AgM938xTriggerTermination50Ohm }
    /// <summary>PXI trigger line N has the value N + 2.</summary>
    public enum AgM938xTriggerEnum
    {
        AgM938xTriggerPXITrigger0 = 2, AgM938xTriggerPXITrigger1, AgM938xTriggerPXITrigger2, AgM938xTriggerPXITrigger3,
        AgM938xTriggerPXITrigger4, AgM938xTriggerPXITrigger5, AgM938xTriggerPXITrigger6, AgM938xTriggerPXITrigger7
    }

    public interface IAgM938xEx : ISession
    {
        VsgRF RF { get; }
        VsgALC ALC { get; }
        VsgModulation Modulation { get; }
        VsgModules Modules { get; }
        VsgTriggers Triggers { get; }
        VsgSystem System { get; }
        VsgCalibration Calibration { get; }
    }

    public class AgM938x : Session, IAgM938xEx
    {
        public VsgRF RF { get; }
        public VsgALC ALC { get; }
        public VsgModulation Modulation { get; }
        public VsgModules Modules { get; }
        public VsgTriggers Triggers { get; }
        public VsgSystem System { get; }
        public VsgCalibration Calibration { get; }

        public AgM938x()
        {
            RF = new VsgRF(this);
            ALC = new VsgALC(this);
            Modulation = new VsgModulation(this);
            Modules = new VsgModules(this);
            Triggers = new VsgTriggers(this);
            System = new VsgSystem(this);
            Calibration = new VsgCalibration(this);
        }

        /// <summary>
        /// A trigger pulse on PXI trigger line value (line + 2) starts what is armed on every open
        /// channel that listens there.
        /// </summary>
        public static void Trigger(int value)
        {
            foreach (Session session in Open.ToArray())
            {
                AgM938x vsg = session as AgM938x;
                if (vsg != null && (int)vsg.Triggers.ExternalTrigger.Input == value)
                {
                    vsg.Modulation.Start();
                }
            }
        }
    }

    public class VsgRF : Part
    {
        private double frequency, level;
        private bool outputEnabled;
        private AgM938xOutputPulseModeEnum outputPulseMode;
        public VsgRF(Reporter owner) : base(owner) { }
        public double Frequency { get { return frequency; } set { frequency = owner.Set("RF.Frequency", value); } }
        public double Level { get { return level; } set { level = owner.Set("RF.Level", value); } }
        public bool OutputEnabled { get { return outputEnabled; } set { outputEnabled = owner.Set("RF.OutputEnabled", value); } }
        public AgM938xOutputPulseModeEnum OutputPulseMode { get { return outputPulseMode; } set { outputPulseMode = owner.Set("RF.OutputPulseMode", value); } }
    }

    public class VsgALC : Part
    {
        private bool enabled;
        public VsgALC(Reporter owner) : base(owner) { }
        public bool Enabled { get { return enabled; } set { enabled = owner.Set("ALC.Enabled", value); } }
    }

    public class VsgModules : Part
    {
        public VsgModules(Reporter owner) : base(owner) { Synthesizer = new VsgSynthesizer(owner); }
        public VsgSynthesizer Synthesizer { get; }
    }

    public class VsgSynthesizer : Part
    {
        private AgM938xSynthesizerPLLModeEnum pllMode;
        public VsgSynthesizer(Reporter owner) : base(owner) { }
        public AgM938xSynthesizerPLLModeEnum PLLMode { get { return pllMode; } set { pllMode = owner.Set("Modules.Synthesizer.PLLMode", value); } }
    }

    public class VsgTriggers : Part
    {
        public VsgTriggers(Reporter owner) : base(owner) { ExternalTrigger = new VsgExternalTrigger(owner); }
        public VsgExternalTrigger ExternalTrigger { get; }
    }

    public class VsgExternalTrigger : Part
    {
        public VsgExternalTrigger(Reporter owner) : base(owner) { }
        /// <summary>The trigger input that starts what is armed.</summary>
        public AgM938xTriggerEnum Input { get; private set; }

        public void Configure(bool enableOutput, double holdoff, double level, AgM938xTriggerSlopeEnum slope, AgM938xTriggerEnum trigIn,
            AgM938xTriggerTerminationEnum termination, int timeoutDelay, AgM938xTimeoutModeEnum timeout)
        {
            // Only the input is kept. The other arguments are printed and change nothing here,
            // unlike on the instrument, where they set holdoff, level, slope, termination and
            // timeout.
            Input = trigIn;
            owner.Log("Triggers.ExternalTrigger.Configure", "enableOutput=" + enableOutput, "holdoff=" + holdoff, "level=" + level,
                "slope=" + slope, "trigIn=" + trigIn, "termination=" + termination, "timeoutDelay=" + timeoutDelay, "timeout=" + timeout);
        }
    }

    public class VsgSystem : Part
    {
        public VsgSystem(Reporter owner) : base(owner) { PXIResources = new VsgPXIResources(owner); }
        public VsgPXIResources PXIResources { get; }
    }

    public class VsgPXIResources : Part
    {
        public VsgPXIResources(Reporter owner) : base(owner) { }

        public void AddHint(string fromModel, string toModel, string use, AgM938xPXIResourceTypeEnum type, AgM938xPXIResourcesEnum resource)
        {
            // The hint is only printed and routes nothing. So here, whether a trigger starts a
            // session depends only on the input given to ExternalTrigger.Configure.
            owner.Log("System.PXIResources.AddHint", fromModel, toModel, use, type, (int)resource);
        }
    }

    public class VsgCalibration : Part
    {
        public VsgCalibration(AgM938x owner) : base(owner) { PowerSearch = new VsgPowerSearch(owner); }
        public VsgPowerSearch PowerSearch { get; }
    }

    public class VsgPowerSearch : Part
    {
        private readonly AgM938x vsg;
        private bool blankRFDuringSearch;
        public VsgPowerSearch(AgM938x owner) : base(owner) { vsg = owner; }
        public bool BlankRFDuringSearch { get { return blankRFDuringSearch; } set { blankRFDuringSearch = owner.Set("Calibration.PowerSearch.BlankRFDuringSearch", value); } }
        /// <summary>The result in use, as last handed to UsePowerSearchResult.</summary>
        public double Reference { get; private set; }
        public double Level { get; private set; }

        /// <summary>
        /// Returns the RF level as the reference and a level 10 dB below it.
        /// </summary>
        public void DoPowerSearch(out double reference, out double level)
        {
            // No search is run here. For example, an RF.Level of -20 gives a reference of -20 and
            // a level of -30, whatever the output is doing.
            reference = vsg.RF.Level;
            level = vsg.RF.Level - 10;
            owner.Log("Calibration.PowerSearch.DoPowerSearch", "reference=" + reference, "level=" + level);
        }

        public void UsePowerSearchResult(double reference, double level)
        {
            Reference = reference;
            Level = level;
            owner.Log("Calibration.PowerSearch.UsePowerSearchResult", "reference=" + reference, "level=" + level);
        }
    }

    public class VsgModulation : Part
    {
        private bool enabled;
        private double scale, rmsPower;
        public VsgModulation(AgM938x owner) : base(owner)
        {
            IQ = new VsgIQ(owner);
            Sequence = new VsgSequence(owner);
        }
        public VsgIQ IQ { get; }
        public VsgSequence Sequence { get; }
        public bool Enabled { get { return enabled; } set { enabled = owner.Set("Modulation.Enabled", value); } }
        public double Scale { get { return scale; } set { scale = owner.Set("Modulation.Scale", value); } }
        public double RmsPower { get { return rmsPower; } set { rmsPower = owner.Set("Modulation.RmsPower", value); } }
        /// <summary>The waveform or sequence now playing, and the one waiting for the trigger.</summary>
        public string Playing { get; private set; }
        public string Armed { get; private set; }

        public void PlayArb(string name, AgM938xStartEventEnum startEvent)
        {
            if (!IQ.Waveforms.ContainsKey(name))
            {
                throw new KeyNotFoundException("Waveform not in catalog: " + name);
            }
            owner.Log("Modulation.PlayArb", name, startEvent);
            Play(name, startEvent);
        }

        internal void Play(string name, AgM938xStartEventEnum startEvent)
        {
            Armed = name;
            if (startEvent == AgM938xStartEventEnum.AgM938xStartEventImmediate)
            {
                Start();
            }
        }

        internal void Start()
        {
            if (Armed != null)
            {
                Playing = Armed;
                Armed = null;
                owner.Log("playing", Playing);
            }
        }

        public void Stop()
        {
            Playing = Armed = null;
            owner.Log("Modulation.Stop");
        }

        public void ClearCatalog()
        {
            IQ.Waveforms.Clear();
            Sequence.Sequences.Clear();
            owner.Log("Modulation.ClearCatalog");
        }
    }

    /// <summary>
    /// One waveform in the catalogue, with what was passed when it was uploaded.
    /// </summary>
    public class Arb
    {
        public double[] Samples;
        public byte[] Markers;
        public double SampleRate, Rms, Scale;
        public AgM938xMarkerEnum RfMarker, AlcMarker;
    }

    public class VsgIQ : Part
    {
        public VsgIQ(Reporter owner) : base(owner) { }
        public Dictionary<string, Arb> Waveforms { get; } = new Dictionary<string, Arb>();

        public void UploadArbDoubles(string name, ref double[] data, double sampleRate, double rms, double scale)
        {
            Waveforms[name] = new Arb { Samples = data, SampleRate = sampleRate, Rms = rms, Scale = scale };
            owner.Log("Modulation.IQ.UploadArbDoubles", name, "sampleRate=" + sampleRate, "rms=" + rms, "scale=" + scale);
        }

        public void UploadArbDoublesWithMarkers(string name, ref double[] data, ref byte[] markers, double sampleRate, double rms, double scale,
            AgM938xMarkerEnum rfMarker, AgM938xMarkerEnum alcMarker)
        {
            Waveforms[name] = new Arb { Samples = data, Markers = markers, SampleRate = sampleRate, Rms = rms, Scale = scale, RfMarker = rfMarker, AlcMarker = alcMarker };
            owner.Log("Modulation.IQ.UploadArbDoublesWithMarkers", name, "sampleRate=" + sampleRate, "rms=" + rms, "scale=" + scale,
                "rfMarker=" + rfMarker, "alcMarker=" + alcMarker);
        }

        /// <summary>
        /// The file's contents are encrypted, so only its name is kept.
        /// </summary>
        public void UploadArbAgilentFile(string name, string fileName)
        {
            // The file is opened and closed at once, so a missing or unreadable file throws, but
            // nothing is read from it, unlike the driver, which loads the waveform.
            using (new FileStream(fileName, FileMode.Open, FileAccess.Read)) { }
            // SampleRate and Rms stay 0, so ArbInformation reports 0 for both and a scale of 1 for
            // a waveform uploaded this way.
            Waveforms[name] = new Arb { Scale = 1 };
            owner.Log("Modulation.IQ.UploadArbAgilentFile", name, fileName);
        }

        public void ArbInformation(string name, out double sampleRate, out double rms, out double scale,
            out AgM938xMarkerEnum alcMarker, out AgM938xMarkerEnum rfMarker)
        {
            Arb arb;
            if (!Waveforms.TryGetValue(name, out arb))
            {
                throw new KeyNotFoundException("Waveform not in catalog: " + name);
            }
            sampleRate = arb.SampleRate;
            rms = arb.Rms;
            scale = arb.Scale;
            alcMarker = arb.AlcMarker;
            rfMarker = arb.RfMarker;
        }

        public void RemoveArb(string name)
        {
            Waveforms.Remove(name);
            owner.Log("Modulation.IQ.RemoveArb", name);
        }
    }

    /// <summary>
    /// One step of a sequence: its waveforms, how often it repeats and the step that follows.
    /// </summary>
    public class SequenceStep
    {
        public string Name, Next;
        public List<string> Segments = new List<string>();
        public int Repetitions = 1;
    }

    public class VsgSequence : Part
    {
        private readonly AgM938x vsg;
        private string building;
        private List<SequenceStep> steps;
        public VsgSequence(AgM938x owner) : base(owner) { vsg = owner; }
        public Dictionary<string, List<SequenceStep>> Sequences { get; } = new Dictionary<string, List<SequenceStep>>();

        public void Create(string name)
        {
            building = name;
            steps = new List<SequenceStep>();
            owner.Log("Modulation.Sequence.Create", name);
        }

        public void AddStep(string name)
        {
            steps.Add(new SequenceStep { Name = name });
            owner.Log("Modulation.Sequence.AddStep", name);
        }

        public void AddSegment(string waveformName)
        {
            if (!vsg.Modulation.IQ.Waveforms.ContainsKey(waveformName))
            {
                throw new KeyNotFoundException("Waveform not in catalog: " + waveformName);
            }
            steps[steps.Count - 1].Segments.Add(waveformName);
            owner.Log("Modulation.Sequence.AddSegment", waveformName);
        }

        public int StepRepetitions
        {
            get { return steps[steps.Count - 1].Repetitions; }
            set { steps[steps.Count - 1].Repetitions = owner.Set("Modulation.Sequence.StepRepetitions", value); }
        }

        public void NextStep(string name)
        {
            steps[steps.Count - 1].Next = name;
            owner.Log("Modulation.Sequence.NextStep", name);
        }

        public void End()
        {
            Sequences[building] = steps;
            owner.Log("Modulation.Sequence.End", building);
        }

        public void Remove(string name)
        {
            Sequences.Remove(name);
            owner.Log("Modulation.Sequence.Remove", name);
        }

        public void Play(string name, AgM938xStartEventEnum startEvent)
        {
            if (!Sequences.ContainsKey(name))
            {
                throw new KeyNotFoundException("Sequence not in catalog: " + name);
            }
            owner.Log("Modulation.Sequence.Play", name, startEvent);
            // Only the sequence name is armed. Its steps, repetitions and next-step links are not
            // played through. A segment removed from the catalogue after End is not checked.
            vsg.Modulation.Play(name, startEvent);
        }
    }
}
