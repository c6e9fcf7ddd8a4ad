/*
 * Checks the form's file readers against files the test writes itself. These are a .bin waveform
 * with its .MARKERS and .ReadMe files, a big-endian .WAVEFORM/.MARKERS/.HEADER set, a time window
 * cut from a .bin file, and the CSV data log. Each test writes into FormTest's per-test temp
 * folder dir, calls the form's loading or logging methods directly, then reads the result back
 * from the channel sessions or the written file. Message boxes raised along the way land in boxes,
 * so Assert.Empty(boxes) shows that no error was reported.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Agilent.AgM938x.Interop;
using Xunit;

namespace MIMOTestPlan.Tests
{
    public class FileTests : FormTest
    {
        /// <summary>
        /// Reverses the array in place and returns that same array. BitConverter yields host byte
        /// order, so on a little-endian host this gives the big-endian bytes that the .WAVEFORM and
        /// .HEADER files are built from.
        /// </summary>
        private static byte[] BigEndian(byte[] bytes)
        {
            Array.Reverse(bytes);
            return bytes;
        }

        [Fact]
        public void UserWaveformFilesReachTheChannelsWithWhatTheyHold()
        {
            // Channel 0's file: four doubles, marker bytes 1 and 2, 1 MHz, 3.5 dB RMS, pulse
            // marker 3 and ALC marker 4. The asserts below read these markers back as Marker3 and
            // Marker4.
            WriteBin("u", new double[] { 0.5, -0.5, 0.25, 0 }, new byte[] { 1, 2 }, 1e6, 3.5, 3, 4);
            // Big-endian 16-bit samples. The asserts expect each one over 32768: 16384 becomes
            // 0.5, -32768 becomes -1 and 8192 becomes 0.25.
            File.WriteAllBytes(Path.Combine(dir, "w.WAVEFORM"), new short[] { 16384, -32768, 0, 8192 }.SelectMany(value => BigEndian(BitConverter.GetBytes(value))).ToArray());
            File.WriteAllBytes(Path.Combine(dir, "w.MARKERS"), new byte[] { 3, 0 });
            // The header is an 85-byte block of fixed offsets: a big-endian double sample rate at
            // 50, marker numbers in bytes 62 and 64, a double at 73 and a float at 81. Every other
            // byte stays zero.
            byte[] header = new byte[85];
            BigEndian(BitConverter.GetBytes(2e6)).CopyTo(header, 50);
            header[62] = 1;
            header[64] = 2;
            BigEndian(BitConverter.GetBytes(0.5)).CopyTo(header, 73);
            BigEndian(BitConverter.GetBytes(70f)).CopyTo(header, 81);
            File.WriteAllBytes(Path.Combine(dir, "w.HEADER"), header);
            // Two channels, so each of the two files below has a session to reach.
            Init(2);

            // The list order assigns files to channels: u.bin goes to channel 0 and w.WAVEFORM to
            // channel 1.
            form.LoadWaveforms(form.M9381, "User", dir + "/", new ArrayList { "u.bin", "w.WAVEFORM" }, new ArrayList());
            form.updateWaveformListUI();

            Assert.Contains("User", Items("waveformListBox"));
            Arb bin = form.M9381[0].Modulation.IQ.Waveforms["User"];
            Assert.Equal(new double[] { 0.5, -0.5, 0.25, 0 }, bin.Samples);
            Assert.Equal(new byte[] { 1, 2 }, bin.Markers);
            Assert.Equal(new object[] { 1e6, 3.5, 0.5, AgM938xMarkerEnum.AgM938xMarker3, AgM938xMarkerEnum.AgM938xMarker4 },
                new object[] { bin.SampleRate, bin.Rms, bin.Scale, bin.RfMarker, bin.AlcMarker });
            Arb waveform = form.M9381[1].Modulation.IQ.Waveforms["User"];
            Assert.Equal(new double[] { 0.5, -1, 0, 0.25 }, waveform.Samples);
            Assert.Equal(new byte[] { 3, 0 }, waveform.Markers);
            Assert.Equal(new object[] { 2e6, AgM938xMarkerEnum.AgM938xMarker1, AgM938xMarkerEnum.AgM938xMarker2 },
                new object[] { waveform.SampleRate, waveform.RfMarker, waveform.AlcMarker });
            // RMS and scale differ from the raw header values at 73 and 81, so they are compared
            // to a precision instead of exactly.
            Assert.Equal(6.0206, waveform.Rms, 4);
            Assert.Equal(0.7, waveform.Scale, 6);
            Assert.Empty(boxes);
        }

        [Fact]
        public void ShortWaveformIsTheWindowFromStartTime()
        {
            // Writes 40 doubles with 20 marker bytes at 16 Hz. The expected window fits two
            // doubles and one marker per sample: a 0.5 s start skips 8 samples (16 doubles), and
            // 0.25 s keeps 4 samples, which is doubles 16 to 23 plus 4 markers.
            WriteBin("s", Enumerable.Range(0, 40).Select(i => (double)i).ToArray(), Enumerable.Range(0, 20).Select(i => (byte)i).ToArray(), 16, 2, 1, 2);
            IAgM938xEx vsg = new AgM938x();

            // The window is stored under the given name with "Short" appended.
            form.loadShortVsgWaveform(ref vsg, dir + "/", "s.bin", 0.5, 0.25, "S");
            Arb arb = vsg.Modulation.IQ.Waveforms["SShort"];
            Assert.Equal(new double[] { 16, 17, 18, 19, 20, 21, 22, 23 }, arb.Samples);
            Assert.Equal(4, arb.Markers.Length);
            Assert.Equal(16, arb.SampleRate);
            Assert.Empty(boxes);

            // A 3 s window needs 48 samples but only 20 exist, and a .wfm name is refused
            // outright. Each call must raise its own message and add no TShort entry.
            form.loadShortVsgWaveform(ref vsg, dir + "/", "s.bin", 0.5, 3, "T");
            form.loadShortVsgWaveform(ref vsg, dir + "/", "s.wfm", 0, 0.25, "T");
            Assert.Equal(new[] { "Waveform shorter than requested time", "Can not load short version of Signal Studio Waveform" }, boxes);
            Assert.False(vsg.Modulation.IQ.Waveforms.ContainsKey("TShort"));
        }

        [Fact]
        public void DataLogWritesHeadersSummaryFormulasAndDataRows()
        {
            // loggingData is turned on before openDataLog. The expected file shows tstName and
            // freqString in the header rows even though they are set after createHeader.
            form.loggingData = true;
            form.openDataLog(dir, "log.csv");
            form.createHeader(2);
            form.tstName = "EVM";
            form.freqString = "5200";
            foreach (double value in new[] { -32.04, -30.5 })
            {
                // Each pass logs one DUT. The format "0.00" turns -30.5 into -30.50 while 1.5
                // stays 1.5, and addResultsFooter's 12 fills a Time column before endDutLog ends
                // the row.
                form.logDataItems(new[] { "RMS EVM", "Power" }, new[] { "dB", "dBm" }, new[] { "0.00", "0.0" }, new[] { value, 1.5 });
                form.addResultsFooter("EVM speed: ", 12);
                form.endDutLog();
            }
            form.closeDataLog();

            // Expects three header rows, then five summary rows from row 4 (so RANGE is MAX row 4
            // minus MIN row 5), then data from row 9. The formula ranges end at 9 plus the count
            // given to createHeader, B9:B11 here.
            Assert.Equal(new[] {
                "Test,EVM,EVM,EVM,,",
                "Freq (MHz),5200,5200,,,",
                "Step,RMS EVM,Power,Time,,",
                "MAX,=MAX(B9:B11),=MAX(C9:C11),=MAX(D9:D11),",
                "MIN,=MIN(B9:B11),=MIN(C9:C11),=MIN(D9:D11),",
                "AVERAGE,=AVERAGE(B9:B11),=AVERAGE(C9:C11),=AVERAGE(D9:D11),",
                "STDEV,=STDEV(B9:B11),=STDEV(C9:C11),=STDEV(D9:D11),",
                "RANGE,=B4-B5,=C4-C5,=D4-D5,",
                ",-32.04,1.5,12,,",
                ",-30.50,1.5,12,," }, File.ReadAllLines(Path.Combine(dir, "log.csv")));
        }

        [Fact]
        public void DataLogColumnsPastZTakeTwoLetters()
        {
            form.loggingData = true;
            form.openDataLog(dir, "wide.csv");
            form.createHeader(1);
            // 27 values plus the time column fill B through AC: V24 lands in Z, V25 in AA, V26 in
            // AB and the time in AC, so the column letters must roll over to two.
            string[] names = Enumerable.Range(0, 27).Select(i => "V" + i).ToArray();
            form.logDataItems(names, names, names.Select(name => "0").ToArray(), new double[27]);
            form.addResultsFooter("", 1);
            form.endDutLog();
            form.closeDataLog();

            // Index 3 is the MAX row; with createHeader(1) its ranges run from row 9 to row 10.
            string max = File.ReadAllLines(Path.Combine(dir, "wide.csv"))[3];
            Assert.Contains(",=MAX(Z9:Z10),=MAX(AA9:AA10),=MAX(AB9:AB10),=MAX(AC9:AC10),", max);
        }
    }
}
