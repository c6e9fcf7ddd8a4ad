// Stand-in for the PXI reference's driver interop assembly (Agilent.AgM9300.Interop). Neither the
// driver nor the instrument is on these machines: the session keeps and prints what it is sent
// (see Session.cs), and GenerateTrigger starts what is armed on the open VSG channels that listen
// on the destination line.
using Stubs;

namespace Agilent.AgM9300.Interop
{
    /// <summary>PXI trigger line N has the value N + 2.</summary>
    public enum AgM9300TriggerEnum
    {
        AgM9300TriggerFrontPanelTrigger2 = 1,
        AgM9300TriggerPXITrigger0 = 2, AgM9300TriggerPXITrigger1, AgM9300TriggerPXITrigger2, AgM9300TriggerPXITrigger3,
        AgM9300TriggerPXITrigger4, AgM9300TriggerPXITrigger5, AgM9300TriggerPXITrigger6, AgM9300TriggerPXITrigger7
    }

    public interface IAgM9300Ex : ISession
    {
        ReferenceBase ReferenceBase2 { get; }
    }

    public class AgM9300 : Session, IAgM9300Ex
    {
        public AgM9300()
        {
            ReferenceBase2 = new ReferenceBase(this);
        }

        public ReferenceBase ReferenceBase2 { get; }
    }

    public class ReferenceBase : Part
    {
        public ReferenceBase(Reporter owner) : base(owner) { ProgrammableOutputTrigger2 = new OutputTrigger(owner); }
        public OutputTrigger ProgrammableOutputTrigger2 { get; }
    }

    public class OutputTrigger : Part
    {
        private AgM9300TriggerEnum destination;
        private double pulseWidth;
        public OutputTrigger(Reporter owner) : base(owner) { }
        public AgM9300TriggerEnum Destination { get { return destination; } set { destination = owner.Set("ReferenceBase2.ProgrammableOutputTrigger2.Destination", value); } }
        public double PulseWidth { get { return pulseWidth; } set { pulseWidth = owner.Set("ReferenceBase2.ProgrammableOutputTrigger2.PulseWidth", value); } }

        public void GenerateTrigger()
        {
            owner.Log("ReferenceBase2.ProgrammableOutputTrigger2.GenerateTrigger", destination);
            Agilent.AgM938x.Interop.AgM938x.Trigger((int)destination);
        }
    }
}
