/*
 * Drives the main form through its controls: opening channels, changing RF settings, playing
 * waveforms and sequences, loading waveform and sequence config files, building custom sequences,
 * measuring EVM, and saving, restoring and closing. Each test starts from FormTest's fresh form,
 * most call Init to open sessions, then set control values or click buttons by name. They then
 * check the sessions the form holds in M9381 and M9300. Captured console output shows the order of
 * driver calls during a click, and boxes collects any message the form raised.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Agilent.AgM938x.Interop;
using Agilent.AgM9300.Interop;
using Agilent.SA.Vsa;
using FormSerialisation;
using Xunit;

namespace MIMOTestPlan.Tests
{
    public class JobTests : FormTest
    {
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        public void InitOpensTheDiscoveredChannelsAndLoadsTheDefaultLists(int maxChannels)
        {
            // Slots follow the channel index: channel 0 is SLOT2, so with four channels the last
            // is SLOT5, and the reference is in SLOT10.
            Init(maxChannels);

            Assert.Equal(maxChannels, form.numChannels);
            // All four array entries are checked, so every entry at or past maxChannels must stay
            // null.
            for (int chanIdx = 0; chanIdx < 4; chanIdx++)
            {
                if (chanIdx < maxChannels)
                {
                    Assert.True(form.M9381[chanIdx].Initialized);
                    Assert.Equal("PXI0::CHASSIS1::SLOT" + (chanIdx + 2) + "::FUNC0::INSTR", Resource(form.M9381[chanIdx]));
                    Assert.Equal(AgM938xTriggerEnum.AgM938xTriggerPXITrigger3, form.M9381[chanIdx].Triggers.ExternalTrigger.Input);
                    Arb arb = form.M9381[chanIdx].Modulation.IQ.Waveforms["802.11ac 80MHz"];
                    // Each channel gets its own 80 MHz file, Ch1 to Ch4, and the RMS from that
                    // file's second ReadMe line must reach the session. double.Parse accepts the
                    // space left after the label.
                    string[] readMe = File.ReadAllLines("Support Files/WLAN/Waveforms/11ac_80MHz_Ch" + (chanIdx + 1) + ".ReadMe");
                    Assert.Equal(160e6, arb.SampleRate);
                    Assert.Equal(double.Parse(readMe[1].Substring("RMS (dB):".Length)), arb.Rms);
                }
                else
                {
                    Assert.Null(form.M9381[chanIdx]);
                }
            }
            Assert.True(form.M9300.Initialized);
            Assert.Equal("PXI0::CHASSIS1::SLOT10::FUNC0::INSTR", Resource(form.M9300));
            // The default lists hold two waveforms and two sequences, with the first waveform
            // selected.
            Assert.Equal(new[] { "802.11n 20MHz", "802.11ac 80MHz" }, Items("waveformListBox"));
            Assert.Equal(new[] { "11n Burst", "11n then 11ac" }, Items("sequenceListBox"));
            Assert.Equal(0, Get<ListBox>("waveformListBox").SelectedIndex);
            Assert.Empty(boxes);
        }

        [Fact]
        public void RfChangesReachEveryChannelAndTrackChannelOne()
        {
            Init(2);
            // Channel 2 is set first; with tracking on, moving channel 1 to 5210 MHz leaves
            // channel 2 at 5310, still 100 MHz above it.
            Get<NumericUpDown>("Freq2MHzControl").Value = 5300;
            Get<NumericUpDown>("FreqMHzControl").Value = 5210;
            Get<NumericUpDown>("Amp_dBmControl").Value = -5;

            Assert.Equal(5.21e9, form.M9381[0].RF.Frequency);
            Assert.Equal(5.31e9, form.M9381[1].RF.Frequency);
            Assert.All(form.M9381.Take(2), vsg => Assert.Equal(-5, vsg.RF.Level));

            // With tracking off only channel 1 moves, and switching pulse blanking off makes every
            // channel not pulsed.
            Get<CheckBox>("trackFrequencyChangesCheckBox").Checked = false;
            Get<CheckBox>("pulseBlankingEnableCheckBox").Checked = false;
            Get<NumericUpDown>("FreqMHzControl").Value = 5220;

            Assert.Equal(5.22e9, form.M9381[0].RF.Frequency);
            Assert.Equal(5.31e9, form.M9381[1].RF.Frequency);
            Assert.All(form.M9381.Take(2), vsg => Assert.Equal(AgM938xOutputPulseModeEnum.AgM938xOutputPulseModeNotPulsed, vsg.RF.OutputPulseMode));

            // Tracking is back on for these changes; the expected channel 2 results are 6 GHz and
            // 19 dBm.
            Get<CheckBox>("trackFrequencyChangesCheckBox").Checked = true;
            Get<NumericUpDown>("AmpCh2_dBmControl").Value = 10;
            Get<NumericUpDown>("FreqMHzControl").Value = 5990;
            Get<NumericUpDown>("Amp_dBmControl").Value = 15;
            Assert.Equal(new[] { 5.99e9, 6e9 }, form.M9381.Take(2).Select(vsg => vsg.RF.Frequency));
            Assert.Equal(new[] { 15.0, 19.0 }, form.M9381.Take(2).Select(vsg => vsg.RF.Level));
        }

        [Fact]
        public void PlayWaveformArmsEveryChannelThenTriggersThemOnce()
        {
            Init(2);
            // With RF output disabled, the play button starts nothing on any channel.
            Get<CheckBox>("RfEnableControl").Checked = false;
            Click("playWaveformButton");
            Assert.All(form.M9381.Take(2), vsg => Assert.Null(vsg.Modulation.Playing));

            Get<CheckBox>("RfEnableControl").Checked = true;
            // Clearing the captured output leaves only this click's driver calls.
            output.GetStringBuilder().Clear();
            Click("playWaveformButton");

            string[] lines = output.ToString().Split('\n');
            // Exactly one GenerateTrigger may appear, and both channels' PlayArb calls waiting on
            // the external trigger must come before it. So every channel is armed before the
            // single trigger starts them together.
            int trigger = Array.FindIndex(lines, line => line.Contains("GenerateTrigger"));
            Assert.Single(lines, line => line.Contains("GenerateTrigger"));
            Assert.Equal(2, lines.Take(trigger).Count(line => line.Contains("PlayArb 802.11n 20MHz AgM938xStartEventExternalTrigger")));
            Assert.Equal(AgM9300TriggerEnum.AgM9300TriggerPXITrigger3, form.M9300.ReferenceBase2.ProgrammableOutputTrigger2.Destination);
            Assert.All(form.M9381.Take(2), vsg =>
            {
                Assert.Equal("802.11n 20MHz", vsg.Modulation.Playing);
                Assert.Equal(vsg.RF.Level, vsg.Calibration.PowerSearch.Reference);
                // Playing also sets the power search reference to the channel's RF level and loads
                // a waveform named zeros at 80 MHz on each channel.
                Assert.Equal(80e6, vsg.Modulation.IQ.Waveforms["zeros"].SampleRate);
            });
            Assert.Empty(boxes);
        }

        [Fact]
        public void PlaySequencePlaysTheSelectedSequenceOnEveryChannel()
        {
            Init(2);
            Get<RadioButton>("sequenceRadioButton").Checked = true;
            Get<ListBox>("sequenceListBox").SelectedIndex = 1;
            // Clearing the waveform selection shows that sequence mode plays without a selected
            // waveform.
            Get<ListBox>("waveformListBox").SelectedIndex = -1;
            Click("playWaveformButton");

            Assert.All(form.M9381.Take(2), vsg =>
            {
                Assert.Equal("11n then 11ac", vsg.Modulation.Playing);
                // The default sequences play at scale 0.5.
                Assert.Equal(0.5, vsg.Modulation.Scale);
            });
            Assert.Empty(boxes);
        }

        [Fact]
        public void WaveformsFromAConfigFileSetTheChannelFrequenciesWhenSelected()
        {
            WriteBin("u", new double[] { 0.5, -0.5, 0.25, 0 }, new byte[] { 1, 0 }, 1e6, 3, 1, 2);
            // After name, folder and the two channel files come the channel 1 and channel 2
            // frequencies in MHz. Setting the path before Init makes Init load this file instead
            // of the default list.
            File.WriteAllLines(Path.Combine(dir, "wf.csv"), new[] { "A," + dir + "/,u.bin,u.bin,2400,2450", "B," + dir + "/,u.bin,u.bin,5500,5550" });
            Get<TextBox>("waveformConfigFileTextBox").Text = Path.Combine(dir, "wf.csv");
            Init(2);
            Assert.Equal(new[] { "A", "B" }, Items("waveformListBox"));

            Get<ListBox>("waveformListBox").SelectedIndex = 1;
            Assert.Equal(5.5e9, form.M9381[0].RF.Frequency);
            Assert.Equal(5.55e9, form.M9381[1].RF.Frequency);

            // With waveform frequencies off, selecting A leaves channel 1 at B's 5.5 GHz.
            Get<CheckBox>("useWaveformFrequenciesCheckBox").Checked = false;
            Get<ListBox>("waveformListBox").SelectedIndex = 0;
            Assert.Equal(5.5e9, form.M9381[0].RF.Frequency);

            // Reloading the same file must replace the list rather than append to it.
            Click("loadWaveformConfigFileButton");
            Assert.Equal(new[] { "A", "B" }, Items("waveformListBox"));
            Assert.Empty(boxes);
        }

        [Fact]
        public void SequencesFromAConfigFileAreBuiltOnEveryChannel()
        {
            WriteBin("u", new double[] { 0.5, -0.5, 0.25, 0 }, new byte[] { 1, 0 }, 1e6, 3, 1, 2);
            File.WriteAllLines(Path.Combine(dir, "wf.csv"), new[] { "A," + dir + "/,u.bin,u.bin", "B," + dir + "/,u.bin,u.bin" });
            // Each line is a sequence name followed by waveform and repetition pairs, so S2 plays
            // A 3 times and then B 5 times.
            File.WriteAllLines(Path.Combine(dir, "seq.csv"), new[] { "S1,A,7", "S2,A,3,B,5" });
            Get<TextBox>("waveformConfigFileTextBox").Text = Path.Combine(dir, "wf.csv");
            Get<TextBox>("sequenceConfigFileTextBox").Text = Path.Combine(dir, "seq.csv");
            Init(2);

            Click("loadSequencesFromConfigFileButton");
            Assert.Equal(new[] { "S1", "S2" }, Items("sequenceListBox"));
            Assert.All(form.M9381.Take(2), vsg =>
            {
                // Every built sequence ends with a step named after the sequence plus "zeros",
                // repeated once. Its next is Step plus one more than the user step count: Step2
                // after S1's single step, Step3 after S2's two.
                Assert.Equal(new[] { "A 7 ", "S1zeros 1 Step2" }, Steps(vsg, "S1"));
                Assert.Equal(new[] { "A 3 ", "B 5 ", "S2zeros 1 Step3" }, Steps(vsg, "S2"));
            });

            // arbScale is set before C is loaded; playing a sequence of C must then use 0.7, where
            // the default sequences played at 0.5.
            form.arbScale = 0.7;
            form.LoadWaveforms(form.M9381, "C", dir + "/", new ArrayList { "u.bin", "u.bin" }, new ArrayList());
            File.WriteAllLines(Path.Combine(dir, "seq2.csv"), new[] { "T1,C,1", "T2,C,2" });
            form.LoadSequencesFromFile(Path.Combine(dir, "seq2.csv"));
            form.updateSequenceListUI();
            Get<ListBox>("waveformListBox").SelectedIndex = 0;
            Get<RadioButton>("sequenceRadioButton").Checked = true;
            Get<ListBox>("sequenceListBox").SelectedIndex = 1;
            Click("playWaveformButton");
            Assert.All(form.M9381.Take(2), vsg => Assert.Equal(0.7, vsg.Modulation.Scale));
            Assert.Empty(boxes);
        }

        [Fact]
        public void CustomSequencesAreBuiltFromOneOrTwoWaveforms()
        {
            Init(2);
            // The combo box is clicked before an index is chosen; index 1 is the 802.11ac
            // waveform, repeated 5 times.
            Click("newSeqWf1ComboBox");
            Get<ComboBox>("newSeqWf1ComboBox").SelectedIndex = 1;
            Get<NumericUpDown>("newSeqWf1RepetitionsControl").Value = 5;
            Get<TextBox>("newSequenceNameTextBox").Text = "One";
            Click("createCustomSequenceButton");
            Click("newSeqWf2ComboBox");
            // The second sequence keeps the first combo's choice and 5 repetitions, then adds the
            // 802.11n waveform at the 1000 repetitions the second control holds.
            Get<ComboBox>("newSeqWf2ComboBox").SelectedIndex = 0;
            Get<TextBox>("newSequenceNameTextBox").Text = "Two";
            Click("createCustomSequenceButton");

            Assert.Equal(new[] { "11n Burst", "11n then 11ac", "One", "Two" }, Items("sequenceListBox"));
            Assert.All(form.M9381.Take(2), vsg =>
            {
                Assert.Equal(new[] { "802.11ac 80MHz 5 ", "Onezeros 1 Step2" }, Steps(vsg, "One"));
                Assert.Equal(new[] { "802.11ac 80MHz 5 ", "802.11n 20MHz 1000 ", "Twozeros 1 Step3" }, Steps(vsg, "Two"));
            });
            Assert.Empty(boxes);

            // Clicking the first combo again and then creating must raise the select-a-waveform
            // message and leave the list at four.
            Click("newSeqWf1ComboBox");
            Click("createCustomSequenceButton");
            Assert.Equal(new[] { "Please select a waveform before creating a seuqence." }, boxes);
            Assert.Equal(4, Items("sequenceListBox").Length);
        }

        private static string[] Steps(IAgM938xEx vsg, string sequence)
        {
            // Joins each step's segments with commas, then appends repetitions and next, giving
            // strings such as "A 7 " when next is empty.
            return vsg.Modulation.Sequence.Sequences[sequence].Select(step => string.Join(",", step.Segments) + " " + step.Repetitions + " " + step.Next).ToArray();
        }

        [Fact]
        public void MeasureShowsTheAnalysersEvmInDb()
        {
            // The value set here is expected back in the results as 20·log10(2.5/100), about
            // -32.04 dB.
            Environment.SetEnvironmentVariable("VSA_EVM_PERCENT", "2.5");
            Get<CheckBox>("useVSACheckBox").Checked = true;
            Init(3);
            // The test expects Create to hand back the analyser the form opened, so its settings
            // and visibility can be checked.
            Agilent.SA.Vsa.Application vsa = ApplicationFactory.Create();
            Click("measureButton");

            Assert.Contains("RMS EVM     -32.04 dB", Get<TextBox>("resultsBox").Text);
            Assert.Contains("EVM speed:  Elapsed Time:", Get<TextBox>("resultsBox").Text);
            // With three channels, the third analyser channel is centred at 5.2 GHz.
            Assert.Equal(5.2e9, vsa.Measurements.SelectedItem.Frequency.Channels[2].Center);

            Environment.SetEnvironmentVariable("VSA_EVM_PERCENT", null);
            // Without the variable there is no EVM result, and the click must raise exactly one
            // box.
            Click("measureButton");
            Assert.Contains("No measurement data", Assert.Single(boxes));

            Get<CheckBox>("vsaDisplayEnableCheckBox").Checked = false;
            Assert.False(vsa.IsVisible);
            Click("closeButton");
            Assert.Null(ApplicationFactory.Create());
        }

        [Fact]
        public void StateIsSavedLoadedAndReset()
        {
            Init(2);
            Get<NumericUpDown>("FreqMHzControl").Value = 2400;
            Get<CheckBox>("pulseBlankingEnableCheckBox").Checked = false;
            string file = Path.Combine(dir, "state.xml");
            // State is saved at 2400 MHz with blanking off, then changed so the load can be seen
            // to restore both.
            FormSerialisor.Serialise(form, file);
            Get<NumericUpDown>("FreqMHzControl").Value = 3000;
            Get<CheckBox>("pulseBlankingEnableCheckBox").Checked = true;

            FormSerialisor.Deserialise(form, file);
            Assert.Equal(2400, Get<NumericUpDown>("FreqMHzControl").Value);
            // Restoring channel 1's frequency also sets channel 2, and both sessions end at 2.4
            // GHz.
            Assert.Equal(2400, Get<NumericUpDown>("Freq2MHzControl").Value);
            Assert.False(Get<CheckBox>("pulseBlankingEnableCheckBox").Checked);
            Assert.All(form.M9381.Take(2), vsg => Assert.Equal(2.4e9, vsg.RF.Frequency));

            Get<NumericUpDown>("Amp_dBmControl").Value = -10;
            // Defaults are 5200 MHz, -2 dBm and pulse blanking on, and they are pushed to both
            // channels.
            Click("loadDefaultSettingsButton");
            Assert.Equal(5200, Get<NumericUpDown>("FreqMHzControl").Value);
            Assert.Equal(-2, Get<NumericUpDown>("Amp_dBmControl").Value);
            Assert.True(Get<CheckBox>("pulseBlankingEnableCheckBox").Checked);
            Assert.All(form.M9381.Take(2), vsg => Assert.Equal(5.2e9, vsg.RF.Frequency));
            // Both buttons open file dialogs that CloseBoxes cancels, and cancelling must raise no
            // message.
            Click("saveStateButton");
            Click("loadStateButton");
            Assert.Empty(boxes);

            // A missing file makes loadGuiState raise two message boxes.
            Call("loadGuiState", Path.Combine(dir, "missing.xml"));
            Assert.Equal(2, boxes.Count);
        }

        [Fact]
        public void ClosingTheWindowSavesTheStateTheNextStartRestores()
        {
            Get<NumericUpDown>("FreqMHzControl").Value = 2400;
            // Closing the shown window saves the state that a newly built form restores.
            form.Show();
            form.Close();
            using (MIMODemoProgram next = new MIMODemoProgram())
            {
                Assert.Equal(2400, ((NumericUpDown)next.Controls.Find("FreqMHzControl", true)[0]).Value);
            }
            Assert.Empty(boxes);
        }

        [Fact]
        public void CloseEndsTheSessionsAndRestoresThePreInitControls()
        {
            Init(2);
            // References are kept because Close sets the form's array entries to null.
            IAgM938xEx[] channels = form.M9381.Take(2).ToArray();
            IAgM9300Ex reference = form.M9300;
            Get<NumericUpDown>("FreqMHzControl").Value = 3000;
            Click("closeButton");
            // Default settings still apply after close.
            Click("loadDefaultSettingsButton");

            Assert.All(channels, vsg => Assert.False(vsg.Initialized));
            Assert.False(reference.Initialized);
            Assert.Null(form.M9381[0]);
            Assert.True(Get<Button>("initButton").Enabled);
            Assert.False(Get<Button>("closeButton").Enabled);
            Assert.False(Get<NumericUpDown>("FreqMHzControl").Enabled);
            Assert.True(Get<NumericUpDown>("maxVSGChannelsControl").Enabled);
            // The waveform list keeps its two entries after close.
            Assert.Equal(2, Items("waveformListBox").Length);
            Assert.Equal(5200, Get<NumericUpDown>("FreqMHzControl").Value);
            Assert.Empty(boxes);
        }
    }
}
