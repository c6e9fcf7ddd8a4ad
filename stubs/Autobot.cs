// Stand-in for the PXI chassis discovery library (Agilent.Autobot.Lib). No chassis is on these
// machines: discovery finds one chassis holding four VSG sources and the reference in slot 10,
// with the reference driving the PXI trigger line that every source listens on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Agilent.Autobot.Lib
{
    public class ResponseLogger
    {
        private readonly StringBuilder lines = new StringBuilder();
        public bool Passed { get; set; } = true;

        public void Log(string line)
        {
            lines.AppendLine(line);
            Console.WriteLine(line);
        }

        public override string ToString()
        {
            return lines.ToString();
        }
    }

    public static class VirtualChassisBuilder
    {
        public static VirtualChassis[] VirtualizePxiDevices()
        {
            return new VirtualChassis[] { new VirtualChassis() };
        }
    }

    public class VirtualChassis
    {
        /// <summary>The line the reference drives and the sources listen on, and the ALC hold line.</summary>
        public const int ReferenceTriggerLine = 3, AlcHoldTriggerLine = 4;

        public List<VirtualSource> Sources { get; } = new List<VirtualSource>();
        public ArrayList Receivers { get; } = new ArrayList();

        public void IdentifyDevices()
        {
            Sources.Clear();
            for (int slot = 2; slot <= 5; slot++)
            {
                Sources.Add(new VirtualSource { Slot = slot, ExtTrigInput = ReferenceTriggerLine, AlcHoldTrig = AlcHoldTriggerLine,
                    ReferenceListenTrig = ReferenceTriggerLine, UseReferenceListenTrig = true });
            }
            Console.WriteLine("Chassis IdentifyDevices: " + Sources.Count + " sources");
        }

        public void ConfigureChassis()
        {
            Console.WriteLine("Chassis ConfigureChassis");
        }

        public void SetupDevice(ResponseLogger logger)
        {
            logger.Log("Chassis SetupDevice: PXI trigger line " + ReferenceTriggerLine + " routed from the reference to the sources");
        }

        public void CloseDevice()
        {
            Console.WriteLine("Chassis CloseDevice");
        }

        public VirtualReference GetSlot10Ref()
        {
            return new VirtualReference { Slot = 10, BackplaneExtTrig = ReferenceTriggerLine, UseBackplaneExtTrig = true };
        }
    }

    public class VirtualDevice
    {
        public int Slot;

        public string GetVisaAddress()
        {
            return "PXI0::CHASSIS1::SLOT" + Slot + "::FUNC0::INSTR";
        }
    }

    public class VirtualSource : VirtualDevice
    {
        public int ExtTrigInput, AlcHoldTrig, ReferenceListenTrig;
        public bool UseReferenceListenTrig;
    }

    public class VirtualReference : VirtualDevice
    {
        public int BackplaneExtTrig;
        public bool UseBackplaneExtTrig;
    }
}

namespace Agilent.Autobot.Lib.Prereq
{
    public static class PrereqChecker
    {
        /// <summary>
        /// The stand-in drivers are what is installed, so the logger stays Passed.
        /// </summary>
        public static void SystemSupportsMinimumSoftware(ResponseLogger logger)
        {
            logger.Log("Prereq: stand-in drivers installed");
        }
    }
}
