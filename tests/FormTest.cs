/*
 * Shared setup for the form tests. A collection fixture puts the program's data files where the
 * form looks for them, and the FormTest base gives each test a fresh MIMODemoProgram, a private
 * temp folder, captured console output, and a timer that records and closes message boxes and
 * closes visible dialogs. Tests find controls by name and raise clicks or call non-public methods
 * through reflection, so no window has to be shown. FormTest subclasses share one collection and
 * the assembly runs tests one at a time, since they share Console.Out, Application.OpenForms, the
 * saved-state file and the program folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MIMOTestPlan;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MIMOTestPlan.Tests
{
    /// <summary>
    /// Binds ProgramFolder to the "form" collection, so one instance is created before the first
    /// FormTest and disposed after the last.
    /// </summary>
    [CollectionDefinition("form")]
    public class FormCollection : ICollectionFixture<ProgramFolder> { }

    /// <summary>
    /// The program reads its data files from Application.StartupPath, which under the test host
    /// is the host's own folder: they are copied there for the run and removed after it.
    /// </summary>
    public class ProgramFolder : IDisposable
    {
        /// <summary>
        /// The two paths the fixture may create under StartupPath, Default.xml and the whole
        /// Support Files folder; Dispose deletes both.
        /// </summary>
        private readonly string[] created = { Path.Combine(Application.StartupPath, "Default.xml"), Path.Combine(Application.StartupPath, "Support Files") };
        /// <summary>
        /// Copying happens only when the test binaries' folder differs from StartupPath. The
        /// trailing '/' of BaseDirectory is trimmed before comparing, and when the folders match
        /// nothing is copied or later deleted.
        /// </summary>
        private readonly bool copied = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory).TrimEnd('/') != Application.StartupPath;

        public ProgramFolder()
        {
            string from = AppDomain.CurrentDomain.BaseDirectory;
            if (copied)
            {
                File.Copy(Path.Combine(from, "Default.xml"), created[0], true);
                Directory.CreateDirectory(Path.Combine(created[1], "WLAN"));
                // Only the .csv files directly inside Support Files/WLAN are copied.
                foreach (string file in Directory.GetFiles(Path.Combine(from, "Support Files", "WLAN"), "*.csv"))
                {
                    File.Copy(file, Path.Combine(created[1], "WLAN", Path.GetFileName(file)), true);
                }
            }
        }

        public void Dispose()
        {
            if (copied)
            {
                File.Delete(created[0]);
                // The recursive delete removes the entire Support Files tree under StartupPath,
                // including anything written there during the run.
                Directory.Delete(created[1], true);
            }
        }
    }

    /// <summary>
    /// Each test gets a new main form with no saved state, the stand-ins' output captured, and
    /// every message box closed and recorded. Every file dialog is cancelled.
    /// </summary>
    [Collection("form")]
    public abstract class FormTest : IDisposable
    {
        protected readonly MIMODemoProgram form;
        /// <summary>
        /// Texts of the message boxes closed by the timer, in the order they were seen.
        /// </summary>
        protected readonly List<string> boxes = new List<string>();
        protected readonly StringWriter output = new StringWriter();
        protected readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        /// <summary>
        /// A Windows Forms timer ticks from the UI message loop, which keeps running inside a modal
        /// box, so CloseBoxes fires while the form waits on a box or dialog.
        /// </summary>
        private readonly Timer closer = new Timer { Interval = 50 };
        private readonly TextWriter console = Console.Out;

        protected FormTest()
        {
            Directory.CreateDirectory(dir);
            closer.Tick += CloseBoxes;
            closer.Start();
            Console.SetOut(output);
            // The empty saved state is written before the form is built, so no test starts from
            // state left by an earlier test's closed window.
            File.WriteAllText(Path.Combine(Application.UserAppDataPath, "lastState.xml"), "<FormState />");
            form = new MIMODemoProgram();
        }

        public void Dispose()
        {
            // Sessions are closed before the form is disposed, and the console is restored
            // afterwards, so output written while closing is still captured.
            form.closePxiHardware();
            form.Dispose();
            closer.Stop();
            Console.SetOut(console);
            Directory.Delete(dir, true);
        }

        private void CloseBoxes(object sender, EventArgs e)
        {
            // ToList takes a snapshot because closing a box changes Application.OpenForms during
            // enumeration. The text comes from the box's non-public msgbox_text field.
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                boxes.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                box.Close();
            }
            // Closing each visible dialog cancels any file dialog that a click opened.
            foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "DialogForm" && f.Visible).ToList())
            {
                dialog.Close();
            }
        }

        protected T Get<T>(string name) where T : Control
        {
            // Searches all nested controls; an unknown name throws IndexOutOfRangeException on the
            // empty result.
            return (T)form.Controls.Find(name, true)[0];
        }

        protected void Click(string name)
        {
            // Invokes the protected Control.OnClick, so the Click handlers run as on a real click
            // without the form being shown.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Get<Control>(name), new object[] { EventArgs.Empty });
        }

        protected void Call(string method, params object[] args)
        {
            // Finds only non-public instance methods; for any other name GetMethod returns null
            // and the Invoke call throws.
            typeof(MIMODemoProgram).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        protected string[] Items(string listBox)
        {
            return Get<ListBox>(listBox).Items.Cast<object>().Select(item => item.ToString()).ToArray();
        }

        protected void Init(int maxChannels)
        {
            // The channel count must be set before initButton is clicked.
            Get<NumericUpDown>("maxVSGChannelsControl").Value = maxChannels;
            Click("initButton");
        }

        protected static string Resource(object session)
        {
            // Any session object that is not a Stubs.Session makes this cast throw
            // InvalidCastException.
            return ((Stubs.Session)session).Resource;
        }

        /// <summary>
        /// Writes a .bin file of the given values with its .MARKERS and .ReadMe.
        /// </summary>
        protected void WriteBin(string name, double[] values, byte[] markers, double sampleRate, double rmsDb, int pulseMarker, int alcMarker)
        {
            // BinaryWriter stores each double as 8 little-endian bytes, with nothing written
            // before or after the values.
            using (BinaryWriter writer = new BinaryWriter(File.Create(Path.Combine(dir, name + ".bin"))))
            {
                Array.ForEach(values, writer.Write);
            }
            File.WriteAllBytes(Path.Combine(dir, name + ".MARKERS"), markers);
            File.WriteAllLines(Path.Combine(dir, name + ".ReadMe"), new[] { "Sample Rate (Hz): " + sampleRate, "RMS (dB): " + rmsDb,
                "Pulse Marker: " + pulseMarker, "ALC Hold Marker: " + alcMarker });
        }
    }
}
