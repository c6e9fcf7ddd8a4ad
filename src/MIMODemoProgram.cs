/*
 * Runs a form that drives up to four RF signal generator channels, a reference module that fires
 * their common start trigger and, if chosen at init, a vector signal analyzer application that
 * measures EVM. Init discovers the chassis devices, opens one driver session per active channel
 * and one for the reference, and pushes the form's RF settings. It then loads waveform and
 * sequence catalogs from CSV config files into the instruments and into the waveforms and
 * sequences lists, whose order matches the two list boxes. Playing stops the channels, plays a
 * short all-zero waveform while each channel runs a power search, applies the results, arms every
 * channel on external trigger and fires one pulse from the reference. Form state is saved to an
 * XML file when the form closes and read back at startup, and a set of helpers builds result text
 * and CSV log rows with summary spreadsheet formulas.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.IO;
using Agilent.AgM938x.Interop;

using Agilent.SA.Vsa;
using Agilent.SA.Vsa.Interfaces;
using Agilent.Autobot.Lib;
using Application = System.Windows.Forms.Application;

namespace MIMOTestPlan
{
	/// <summary>
	/// Main form. It holds one driver session per active VSG channel (up to four), one for the
	/// reference and optionally the VSA application. numChannels, set at init and 0 after close, bounds
	/// every channel loop.
	/// </summary>
	public class MIMODemoProgram : System.Windows.Forms.Form
	{
        /// <summary>
        /// When true, logDataItem and addResultsFooter append values to loggingString and endDutLog
        /// writes that row to logFile; createHeader resets the rows only while it is set.
        /// </summary>
        public bool loggingData;
        /// <summary>
        /// Gates whether logDataItem and nextTest add text to resultsString; addResultsHeader and
        /// addResultsFooter write to it regardless.
        /// </summary>
        public bool updateResultWindow = true;
        /// <summary>
        /// Set by createHeader while logging and cleared by endDutLog once the three header rows
        /// and the summary formula rows have been written, so each log gets its headers once.
        /// </summary>
        public bool generateHeader;
        /// <summary>
        /// Text shown in resultsBox after a measurement; it grows with each measurement and is
        /// cleared only by the Init button.
        /// </summary>
        public string resultsString;
        /// <summary>
        /// Only incremented, by nextTest.
        /// </summary>
        public int testIndex;
        /// <summary>
        /// Number of data rows that endDutLog's summary formulas span; set by createHeader whether
        /// or not logging is on.
        /// </summary>
        private int dutCount;
        /// <summary>
        /// Test label that measEVM writes into the results and that logDataItem and
        /// addResultsFooter copy into the test header row.
        /// </summary>
        public string tstName;
        /// <summary>
        /// Copied into the frequency header row once per logged item while headers are being
        /// generated.
        /// </summary>
        public string freqString;
        /// <summary>
        /// Writer opened by openDataLog; logLine, endDutLog and closeDataLog write through it, so
        /// openDataLog has to run first.
        /// </summary>
        private TextWriter logFile;
        /// <summary>
        /// Current CSV data row; createHeader and endDutLog reset it to a single leading comma,
        /// which leaves the first column, headed Step, empty in data rows.
        /// </summary>
        public StringBuilder loggingString = new StringBuilder();
        /// <summary>
        /// Column names row, starting with Step; endDutLog also reuses it to build each summary
        /// formula row.
        /// </summary>
        public StringBuilder headerString = new StringBuilder();
        /// <summary>
        /// Test-name and frequency rows written above the column names; each gains one cell per
        /// logged item, so all three header rows stay aligned.
        /// </summary>
        public StringBuilder testHeaderString = new StringBuilder();
        public StringBuilder freqHeaderString = new StringBuilder();
        /// <summary>
        /// Reference module session, created in initHardware and initialized only when a reference
        /// was found; playWaveform uses its programmable output trigger to start the channels.
        /// </summary>
        public Agilent.AgM9300.Interop.IAgM9300Ex M9300;
        /// <summary>
        /// Times the EVM measurement in measureButton_Click.
        /// </summary>
        private System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
        private System.Diagnostics.Stopwatch sw2 = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// One driver session per channel; only indices below numChannels are created, and
        /// closePxiHardware sets closed ones back to null.
        /// </summary>
        public Agilent.AgM938x.Interop.IAgM938xEx[] M9381 = new Agilent.AgM938x.Interop.IAgM938xEx[4];
        /// <summary>
        /// Default names shown in the resource boxes. Init copies the boxes in, then initHardware
        /// overwrites an entry for each source it discovers.
        /// </summary>
        public String[] M9381resource = { "M9381Chan1", "M9381Chan2", "M9381Chan3", "M9381Chan4" };
        /// <summary>
        /// Shown in the reference box at startup; initHardware replaces it with the discovered
        /// reference address when one is found.
        /// </summary>
        public String M9300resource = "M9300";
        /// <summary>
        /// Per-source trigger line numbers taken from chassis routing in initHardware; the first
        /// two become PXI resource hints and the third, offset by 2, selects each channel's
        /// external trigger input.
        /// </summary>
        public int[] sourceExtTrig = new int[4];
        public int[] sourceALCTrig = new int[4];
        /// <summary>
        /// Stays 0 for a source whose UseReferenceListenTrig is false.
        /// </summary>
        public int[] referenceListenTrig = new int[4];
        /// <summary>
        /// VSA application object; created in initHardware only when use89600VSA is set, and null
        /// otherwise.
        /// </summary>
        private Agilent.SA.Vsa.Application vsa;
        /// <summary>
        /// True only when initHardware had to start the VSA application itself; closePxiHardware
        /// quits the application only in that case.
        /// </summary>
        private bool vsaIsCreated;
        
        /// <summary>
        /// Copied from useVSACheckBox at init and fixed there, since the box stays disabled until
        /// Close; gates measEVM, the VSA part of closing and the display toggle.
        /// </summary>
        public bool use89600VSA;
        /// <summary>
        /// Count of active channels; once sources are found it lies between 1 and the max VSG
        /// control's value, and per-channel arrays are used at indices 0 to numChannels - 1.
        /// </summary>
        public int numChannels;
        /// <summary>
        /// Copied from simulateBox at init; selects Simulate=true or false in both driver option
        /// strings.
        /// </summary>
        public bool simulateHardware;
        /// <summary>
        /// Backplane trigger number reported by the chassis reference; playWaveform adds 2 to it
        /// and uses the result as the reference's output trigger destination. It changes only if
        /// the reference reports UseBackplaneExtTrig.
        /// </summary>
        public int triggerToSource;
	    public string examplesDirectory = "C:\\Program Files (x86)\\Agilent\\M938x\\Example Waveforms\\";
	    public string applicationDirectory = Application.StartupPath+"\\";
	    /// <summary>
	    /// Sample rate, RMS and scale of the last parsed waveform header; loadVsgWaveform and
	    /// loadShortVsgWaveform set them and pass them to the upload call.
	    /// </summary>
	    public double arbSampleRate;
	    /// <summary>
	    /// Starting scale; the .bin branches read no scale, so they pass this value or whatever the
	    /// last .WAVEFORM header left here.
	    /// </summary>
	    public double arbScale = 0.5;
	    public double arbRmsValue;
	    /// <summary>
	    /// Last channel 1 amplitude and frequency seen by readGuiControls, used to work out how far
	    /// channel 1 moved. They match the form's starting values of -2 dBm and 5200 MHz, so the
	    /// first call sees a change of zero.
	    /// </summary>
	    public double mAmplitude = -2;
	    public double mFrequency = 5200;
	    public double scaleFactorOffset = 1;
	    /// <summary>
	    /// Name of the waveform played in waveform mode; playWaveform sets it from the selected
	    /// list item.
	    /// </summary>
	    public String mWaveformHandle = "WF1";

	    public Agilent.AgM938x.Interop.AgM938xMarkerEnum rfMarker;
	    public Agilent.AgM938x.Interop.AgM938xMarkerEnum alcMarker;
	    public double rfLevelOffset;

	    /// <summary>
	    /// Set at the end of an init that raised no exception and cleared by closePxiHardware; the
	    /// Play button does nothing while it is false.
	    /// </summary>
	    public bool mInitComplete;
	    public double[] spectrumData = new double[53];
	    private System.Diagnostics.Stopwatch sw1 = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// WaveformEntry and SequenceEntry lists, created anew by each initHardware and null before
        /// the first init. The list boxes are rebuilt from them in the same order, so a list box
        /// index is also an index into these lists.
        /// </summary>
        private ArrayList waveforms, sequences;
        /// <summary>
        /// One RMS and one scale value per sequence, added by createSequence for channel 1's
        /// session only and cleared together with sequences, so entry i belongs to the i-th
        /// sequence in the list.
        /// </summary>
        private ArrayList seqRMSValues = new ArrayList();
        private ArrayList seqScaleValues = new ArrayList();
        
        private System.Windows.Forms.TextBox vsg1ResourceStringBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Button initButton;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel errorStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel testStatusLabel;
        private System.Windows.Forms.CheckBox simulateBox;
        private System.Windows.Forms.TextBox vsg2ResourceStringBox;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox referenceResourceStringBox;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox chassisResourceStringBox;
        private System.Windows.Forms.Label chassisVSGResourceLabel;
        private System.Windows.Forms.TextBox vsg3ResourceStringBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox vsg4ResourceStringBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label21;
        internal System.Windows.Forms.NumericUpDown numChannelsControl;
        private System.Windows.Forms.TextBox chassisVSAResourceStringBox;
        private System.Windows.Forms.Label chassisVSAResourceLabel;
        internal System.Windows.Forms.CheckBox vsaChassisEnableCheckBox;
        private System.Windows.Forms.TabPage testSettingsPage;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox wfFileChan4Box;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox wfFileChan3Box;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox wfFileChan1Box;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox wfFileChan2Box;
        private System.Windows.Forms.Button loadWaveformButton;
        private System.Windows.Forms.Button playWaveformButton;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton sequenceRadioButton;
        private System.Windows.Forms.RadioButton continuousRadioButton;
        internal System.Windows.Forms.GroupBox AnalogBox;
        internal System.Windows.Forms.CheckBox trackAmplitudeChangesCheckBox;
        internal System.Windows.Forms.Label label26;
        internal System.Windows.Forms.NumericUpDown AmpCh4_dBmControl;
        internal System.Windows.Forms.Label label27;
        internal System.Windows.Forms.Label label24;
        internal System.Windows.Forms.NumericUpDown AmpCh2_dBmControl;
        internal System.Windows.Forms.Label label25;
        internal System.Windows.Forms.Label label13;
        internal System.Windows.Forms.NumericUpDown AmpCh3_dBmControl;
        internal System.Windows.Forms.Label label23;
        internal System.Windows.Forms.Label label4;
        internal System.Windows.Forms.Label label15;
        internal System.Windows.Forms.Label label16;
        internal System.Windows.Forms.NumericUpDown Freq4MHzControl;
        internal System.Windows.Forms.Label label11;
        internal System.Windows.Forms.Label label14;
        internal System.Windows.Forms.CheckBox pulseBlankingEnableCheckBox;
        internal System.Windows.Forms.NumericUpDown Freq3MHzControl;
        internal System.Windows.Forms.Label label8;
        internal System.Windows.Forms.Label label10;
        internal System.Windows.Forms.NumericUpDown Freq2MHzControl;
        internal System.Windows.Forms.NumericUpDown Amp_dBmControl;
        internal System.Windows.Forms.Label Frequency;
        internal System.Windows.Forms.CheckBox ModEnableControl;
        internal System.Windows.Forms.NumericUpDown FreqMHzControl;
        internal System.Windows.Forms.CheckBox RfEnableControl;
        internal System.Windows.Forms.Label Label2;
        internal System.Windows.Forms.Label Label3;
        private System.Windows.Forms.TabPage measurementPage;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TextBox resultsBox;
        private System.Windows.Forms.CheckBox vsaDisplayEnableCheckBox;
        private System.Windows.Forms.Button measureButton;
        private System.Windows.Forms.TabPage hwConfigPage;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.CheckBox useVSACheckBox;
        private System.Windows.Forms.TextBox hardwareDetailsTextBox;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.ListBox waveformListBox;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.ListBox sequenceListBox;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.ListBox listBox2;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TextBox newWaveformNameTextBox;
        internal System.Windows.Forms.Label label37;
        private System.Windows.Forms.ComboBox newSeqWf2ComboBox;
        internal System.Windows.Forms.Label label36;
        private System.Windows.Forms.ComboBox newSeqWf1ComboBox;
        private System.Windows.Forms.Button createCustomSequenceButton;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.TextBox newSequenceNameTextBox;
        internal System.Windows.Forms.Label label34;
        internal System.Windows.Forms.NumericUpDown newSeqWf1RepetitionsControl;
        internal System.Windows.Forms.Label label33;
        internal System.Windows.Forms.NumericUpDown newSeqWf2RepetitionsControl;
        private System.Windows.Forms.Button loadWaveformConfigFileButton;
        private System.Windows.Forms.Button loadSequencesFromConfigFileButton;
        internal System.Windows.Forms.CheckBox trackFrequencyChangesCheckBox;
        internal System.Windows.Forms.CheckBox narrowBWPLLCheckbox;
        internal System.Windows.Forms.Label label20;
        /// <summary>
        /// Caps numChannels and the number of sources read from each chassis during initHardware;
        /// its range is 1 to 4.
        /// </summary>
        internal System.Windows.Forms.NumericUpDown maxVSGChannelsControl;
        internal System.Windows.Forms.CheckBox useWaveformFrequenciesCheckBox;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.TextBox sequenceConfigFileTextBox;
        private System.Windows.Forms.TextBox waveformConfigFileTextBox;
        private System.Windows.Forms.Button loadDefaultSettingsButton;
        private System.Windows.Forms.Button loadStateButton;
        private System.Windows.Forms.Button saveStateButton;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;

	    /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Fills the resource boxes with defaults, restores the last saved form state, then sets
		/// the enable states the form starts with.
		/// </summary>
		public MIMODemoProgram()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            vsg1ResourceStringBox.Text = M9381resource[0];
            vsg2ResourceStringBox.Text = M9381resource[1];
            vsg3ResourceStringBox.Text = M9381resource[2];
            vsg4ResourceStringBox.Text = M9381resource[3];

            referenceResourceStringBox.Text = M9300resource;
            // Runs after the defaults above, so any values the saved state restores replace them;
            // a missing or unreadable file only shows a message.
            loadGuiState(Application.UserAppDataPath + "\\lastState.xml");
            // These run after the state load, so they take effect over anything it set on the same
            // properties.
            useVSACheckBox.Enabled = true;            
            closeButton.Enabled = false;
            loadWaveformButton.Enabled = false;
            maxVSGChannelsControl.Enabled = true;
            trackAmplitudeChangesCheckBox.Checked = true;
            continuousRadioButton.Checked = true;
            waveformListBox.Enabled = true;
            sequenceListBox.Enabled = false;
            loadWaveformConfigFileButton.Enabled = false;
            loadSequencesFromConfigFileButton.Enabled = false;
            // numChannels is still 0 here, so the channel 2 to 4 resource boxes and amplitude
            // controls end up disabled.
            setupForNumChannels();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.vsg1ResourceStringBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.closeButton = new System.Windows.Forms.Button();
            this.initButton = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.errorStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.testStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.simulateBox = new System.Windows.Forms.CheckBox();
            this.vsg2ResourceStringBox = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.referenceResourceStringBox = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.chassisResourceStringBox = new System.Windows.Forms.TextBox();
            this.chassisVSGResourceLabel = new System.Windows.Forms.Label();
            this.vsg3ResourceStringBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.vsg4ResourceStringBox = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.vsaChassisEnableCheckBox = new System.Windows.Forms.CheckBox();
            this.chassisVSAResourceStringBox = new System.Windows.Forms.TextBox();
            this.chassisVSAResourceLabel = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.numChannelsControl = new System.Windows.Forms.NumericUpDown();
            this.testSettingsPage = new System.Windows.Forms.TabPage();
            this.loadDefaultSettingsButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label37 = new System.Windows.Forms.Label();
            this.newSeqWf2ComboBox = new System.Windows.Forms.ComboBox();
            this.label36 = new System.Windows.Forms.Label();
            this.newSeqWf1ComboBox = new System.Windows.Forms.ComboBox();
            this.createCustomSequenceButton = new System.Windows.Forms.Button();
            this.label35 = new System.Windows.Forms.Label();
            this.newSequenceNameTextBox = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.newSeqWf1RepetitionsControl = new System.Windows.Forms.NumericUpDown();
            this.label33 = new System.Windows.Forms.Label();
            this.newSeqWf2RepetitionsControl = new System.Windows.Forms.NumericUpDown();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label39 = new System.Windows.Forms.Label();
            this.label38 = new System.Windows.Forms.Label();
            this.sequenceConfigFileTextBox = new System.Windows.Forms.TextBox();
            this.waveformConfigFileTextBox = new System.Windows.Forms.TextBox();
            this.loadSequencesFromConfigFileButton = new System.Windows.Forms.Button();
            this.label32 = new System.Windows.Forms.Label();
            this.loadWaveformConfigFileButton = new System.Windows.Forms.Button();
            this.newWaveformNameTextBox = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.wfFileChan4Box = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.wfFileChan3Box = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.wfFileChan1Box = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.wfFileChan2Box = new System.Windows.Forms.TextBox();
            this.loadWaveformButton = new System.Windows.Forms.Button();
            this.AnalogBox = new System.Windows.Forms.GroupBox();
            this.useWaveformFrequenciesCheckBox = new System.Windows.Forms.CheckBox();
            this.narrowBWPLLCheckbox = new System.Windows.Forms.CheckBox();
            this.trackFrequencyChangesCheckBox = new System.Windows.Forms.CheckBox();
            this.trackAmplitudeChangesCheckBox = new System.Windows.Forms.CheckBox();
            this.label26 = new System.Windows.Forms.Label();
            this.AmpCh4_dBmControl = new System.Windows.Forms.NumericUpDown();
            this.label27 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.AmpCh2_dBmControl = new System.Windows.Forms.NumericUpDown();
            this.label25 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.AmpCh3_dBmControl = new System.Windows.Forms.NumericUpDown();
            this.label23 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.Freq4MHzControl = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.pulseBlankingEnableCheckBox = new System.Windows.Forms.CheckBox();
            this.Freq3MHzControl = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.Freq2MHzControl = new System.Windows.Forms.NumericUpDown();
            this.Amp_dBmControl = new System.Windows.Forms.NumericUpDown();
            this.Frequency = new System.Windows.Forms.Label();
            this.ModEnableControl = new System.Windows.Forms.CheckBox();
            this.FreqMHzControl = new System.Windows.Forms.NumericUpDown();
            this.RfEnableControl = new System.Windows.Forms.CheckBox();
            this.Label2 = new System.Windows.Forms.Label();
            this.Label3 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.sequenceRadioButton = new System.Windows.Forms.RadioButton();
            this.continuousRadioButton = new System.Windows.Forms.RadioButton();
            this.playWaveformButton = new System.Windows.Forms.Button();
            this.measurementPage = new System.Windows.Forms.TabPage();
            this.label28 = new System.Windows.Forms.Label();
            this.resultsBox = new System.Windows.Forms.TextBox();
            this.vsaDisplayEnableCheckBox = new System.Windows.Forms.CheckBox();
            this.measureButton = new System.Windows.Forms.Button();
            this.hwConfigPage = new System.Windows.Forms.TabPage();
            this.label20 = new System.Windows.Forms.Label();
            this.maxVSGChannelsControl = new System.Windows.Forms.NumericUpDown();
            this.label29 = new System.Windows.Forms.Label();
            this.useVSACheckBox = new System.Windows.Forms.CheckBox();
            this.hardwareDetailsTextBox = new System.Windows.Forms.TextBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.waveformListBox = new System.Windows.Forms.ListBox();
            this.label18 = new System.Windows.Forms.Label();
            this.sequenceListBox = new System.Windows.Forms.ListBox();
            this.label30 = new System.Windows.Forms.Label();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.label31 = new System.Windows.Forms.Label();
            this.saveStateButton = new System.Windows.Forms.Button();
            this.loadStateButton = new System.Windows.Forms.Button();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numChannelsControl)).BeginInit();
            this.testSettingsPage.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.newSeqWf1RepetitionsControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.newSeqWf2RepetitionsControl)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.AnalogBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AmpCh4_dBmControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AmpCh2_dBmControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AmpCh3_dBmControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Freq4MHzControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Freq3MHzControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Freq2MHzControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Amp_dBmControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FreqMHzControl)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.measurementPage.SuspendLayout();
            this.hwConfigPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.maxVSGChannelsControl)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vsg1ResourceStringBox
            // 
            this.vsg1ResourceStringBox.Location = new System.Drawing.Point(980, 218);
            this.vsg1ResourceStringBox.Multiline = true;
            this.vsg1ResourceStringBox.Name = "vsg1ResourceStringBox";
            this.vsg1ResourceStringBox.Size = new System.Drawing.Size(224, 34);
            this.vsg1ResourceStringBox.TabIndex = 3;
            this.vsg1ResourceStringBox.Text = "M9381Chan1";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(983, 200);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(160, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "M9381A VSG 1 Resource String";
            // 
            // closeButton
            // 
            this.closeButton.Location = new System.Drawing.Point(134, 22);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(56, 23);
            this.closeButton.TabIndex = 9;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // initButton
            // 
            this.initButton.Location = new System.Drawing.Point(59, 22);
            this.initButton.Name = "initButton";
            this.initButton.Size = new System.Drawing.Size(58, 23);
            this.initButton.TabIndex = 8;
            this.initButton.Text = "Init";
            this.initButton.UseVisualStyleBackColor = true;
            this.initButton.Click += new System.EventHandler(this.initButton_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.errorStatusLabel,
            this.testStatusLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 678);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(888, 22);
            this.statusStrip1.TabIndex = 10;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // errorStatusLabel
            // 
            this.errorStatusLabel.Name = "errorStatusLabel";
            this.errorStatusLabel.Size = new System.Drawing.Size(51, 17);
            this.errorStatusLabel.Text = "No Error";
            // 
            // testStatusLabel
            // 
            this.testStatusLabel.Name = "testStatusLabel";
            this.testStatusLabel.Size = new System.Drawing.Size(95, 17);
            this.testStatusLabel.Text = "Press Init to Start";
            // 
            // simulateBox
            // 
            this.simulateBox.AutoSize = true;
            this.simulateBox.Location = new System.Drawing.Point(59, 98);
            this.simulateBox.Name = "simulateBox";
            this.simulateBox.Size = new System.Drawing.Size(121, 17);
            this.simulateBox.TabIndex = 75;
            this.simulateBox.Text = "Simulated Hardware";
            this.simulateBox.UseVisualStyleBackColor = true;
            // 
            // vsg2ResourceStringBox
            // 
            this.vsg2ResourceStringBox.Location = new System.Drawing.Point(979, 280);
            this.vsg2ResourceStringBox.Multiline = true;
            this.vsg2ResourceStringBox.Name = "vsg2ResourceStringBox";
            this.vsg2ResourceStringBox.Size = new System.Drawing.Size(224, 42);
            this.vsg2ResourceStringBox.TabIndex = 82;
            this.vsg2ResourceStringBox.Text = "M9381Chan2";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(982, 264);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(160, 13);
            this.label9.TabIndex = 83;
            this.label9.Text = "M9381A VSG 2 Resource String";
            // 
            // referenceResourceStringBox
            // 
            this.referenceResourceStringBox.Location = new System.Drawing.Point(980, 163);
            this.referenceResourceStringBox.Multiline = true;
            this.referenceResourceStringBox.Name = "referenceResourceStringBox";
            this.referenceResourceStringBox.Size = new System.Drawing.Size(223, 29);
            this.referenceResourceStringBox.TabIndex = 84;
            this.referenceResourceStringBox.TextChanged += new System.EventHandler(this.M9300ResourceStringBox_TextChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(977, 147);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(179, 13);
            this.label12.TabIndex = 85;
            this.label12.Text = "M9300A Reference Resource String";
            // 
            // chassisResourceStringBox
            // 
            this.chassisResourceStringBox.Location = new System.Drawing.Point(977, 463);
            this.chassisResourceStringBox.Multiline = true;
            this.chassisResourceStringBox.Name = "chassisResourceStringBox";
            this.chassisResourceStringBox.Size = new System.Drawing.Size(224, 23);
            this.chassisResourceStringBox.TabIndex = 86;
            // 
            // chassisVSGResourceLabel
            // 
            this.chassisVSGResourceLabel.AutoSize = true;
            this.chassisVSGResourceLabel.Location = new System.Drawing.Point(980, 445);
            this.chassisVSGResourceLabel.Name = "chassisVSGResourceLabel";
            this.chassisVSGResourceLabel.Size = new System.Drawing.Size(165, 13);
            this.chassisVSGResourceLabel.TabIndex = 87;
            this.chassisVSGResourceLabel.Text = "M9018A Chassis Resource String";
            // 
            // vsg3ResourceStringBox
            // 
            this.vsg3ResourceStringBox.Enabled = false;
            this.vsg3ResourceStringBox.Location = new System.Drawing.Point(979, 343);
            this.vsg3ResourceStringBox.Multiline = true;
            this.vsg3ResourceStringBox.Name = "vsg3ResourceStringBox";
            this.vsg3ResourceStringBox.Size = new System.Drawing.Size(224, 29);
            this.vsg3ResourceStringBox.TabIndex = 92;
            this.vsg3ResourceStringBox.Text = "M9381Chan3";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(982, 327);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(160, 13);
            this.label6.TabIndex = 93;
            this.label6.Text = "M9381A VSG 3 Resource String";
            // 
            // vsg4ResourceStringBox
            // 
            this.vsg4ResourceStringBox.Enabled = false;
            this.vsg4ResourceStringBox.Location = new System.Drawing.Point(977, 394);
            this.vsg4ResourceStringBox.Multiline = true;
            this.vsg4ResourceStringBox.Name = "vsg4ResourceStringBox";
            this.vsg4ResourceStringBox.Size = new System.Drawing.Size(224, 32);
            this.vsg4ResourceStringBox.TabIndex = 94;
            this.vsg4ResourceStringBox.Text = "M9381Chan4";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(980, 378);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(160, 13);
            this.label7.TabIndex = 95;
            this.label7.Text = "M9381A VSG 4 Resource String";
            // 
            // vsaChassisEnableCheckBox
            // 
            this.vsaChassisEnableCheckBox.AutoSize = true;
            this.vsaChassisEnableCheckBox.Checked = true;
            this.vsaChassisEnableCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vsaChassisEnableCheckBox.Location = new System.Drawing.Point(986, 508);
            this.vsaChassisEnableCheckBox.Name = "vsaChassisEnableCheckBox";
            this.vsaChassisEnableCheckBox.Size = new System.Drawing.Size(122, 17);
            this.vsaChassisEnableCheckBox.TabIndex = 90;
            this.vsaChassisEnableCheckBox.Text = "Enable VSA Chassis";
            this.vsaChassisEnableCheckBox.UseVisualStyleBackColor = true;
            this.vsaChassisEnableCheckBox.Click += new System.EventHandler(this.vsaEnableChanged);
            // 
            // chassisVSAResourceStringBox
            // 
            this.chassisVSAResourceStringBox.Location = new System.Drawing.Point(977, 556);
            this.chassisVSAResourceStringBox.Multiline = true;
            this.chassisVSAResourceStringBox.Name = "chassisVSAResourceStringBox";
            this.chassisVSAResourceStringBox.Size = new System.Drawing.Size(224, 23);
            this.chassisVSAResourceStringBox.TabIndex = 103;
            // 
            // chassisVSAResourceLabel
            // 
            this.chassisVSAResourceLabel.AutoSize = true;
            this.chassisVSAResourceLabel.Location = new System.Drawing.Point(980, 538);
            this.chassisVSAResourceLabel.Name = "chassisVSAResourceLabel";
            this.chassisVSAResourceLabel.Size = new System.Drawing.Size(189, 13);
            this.chassisVSAResourceLabel.TabIndex = 104;
            this.chassisVSAResourceLabel.Text = "M9018A VSA Chassis Resource String";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(977, 82);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(103, 13);
            this.label21.TabIndex = 102;
            this.label21.Text = "Number of Channels";
            // 
            // numChannelsControl
            // 
            this.numChannelsControl.Location = new System.Drawing.Point(979, 98);
            this.numChannelsControl.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numChannelsControl.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numChannelsControl.Name = "numChannelsControl";
            this.numChannelsControl.Size = new System.Drawing.Size(76, 20);
            this.numChannelsControl.TabIndex = 90;
            this.numChannelsControl.ThousandsSeparator = true;
            this.numChannelsControl.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numChannelsControl.ValueChanged += new System.EventHandler(this.numChannelsChanged);
            // 
            // testSettingsPage
            // 
            this.testSettingsPage.Controls.Add(this.loadDefaultSettingsButton);
            this.testSettingsPage.Controls.Add(this.groupBox1);
            this.testSettingsPage.Controls.Add(this.groupBox3);
            this.testSettingsPage.Controls.Add(this.AnalogBox);
            this.testSettingsPage.Location = new System.Drawing.Point(4, 22);
            this.testSettingsPage.Name = "testSettingsPage";
            this.testSettingsPage.Padding = new System.Windows.Forms.Padding(3);
            this.testSettingsPage.Size = new System.Drawing.Size(648, 637);
            this.testSettingsPage.TabIndex = 2;
            this.testSettingsPage.Text = "Rx Test Settings";
            this.testSettingsPage.UseVisualStyleBackColor = true;
            // 
            // loadDefaultSettingsButton
            // 
            this.loadDefaultSettingsButton.Location = new System.Drawing.Point(46, 546);
            this.loadDefaultSettingsButton.Name = "loadDefaultSettingsButton";
            this.loadDefaultSettingsButton.Size = new System.Drawing.Size(106, 45);
            this.loadDefaultSettingsButton.TabIndex = 105;
            this.loadDefaultSettingsButton.Text = "Load Default Settings";
            this.loadDefaultSettingsButton.UseVisualStyleBackColor = true;
            this.loadDefaultSettingsButton.Click += new System.EventHandler(this.loadDefaultSettings);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label37);
            this.groupBox1.Controls.Add(this.newSeqWf2ComboBox);
            this.groupBox1.Controls.Add(this.label36);
            this.groupBox1.Controls.Add(this.newSeqWf1ComboBox);
            this.groupBox1.Controls.Add(this.createCustomSequenceButton);
            this.groupBox1.Controls.Add(this.label35);
            this.groupBox1.Controls.Add(this.newSequenceNameTextBox);
            this.groupBox1.Controls.Add(this.label34);
            this.groupBox1.Controls.Add(this.newSeqWf1RepetitionsControl);
            this.groupBox1.Controls.Add(this.label33);
            this.groupBox1.Controls.Add(this.newSeqWf2RepetitionsControl);
            this.groupBox1.Location = new System.Drawing.Point(278, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(338, 263);
            this.groupBox1.TabIndex = 101;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Sequence Builder";
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Location = new System.Drawing.Point(23, 96);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(65, 13);
            this.label37.TabIndex = 108;
            this.label37.Text = "Waveform 2";
            // 
            // newSeqWf2ComboBox
            // 
            this.newSeqWf2ComboBox.FormattingEnabled = true;
            this.newSeqWf2ComboBox.Location = new System.Drawing.Point(26, 112);
            this.newSeqWf2ComboBox.Name = "newSeqWf2ComboBox";
            this.newSeqWf2ComboBox.Size = new System.Drawing.Size(216, 21);
            this.newSeqWf2ComboBox.TabIndex = 107;
            this.newSeqWf2ComboBox.Click += new System.EventHandler(this.clickWaveform2);
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Location = new System.Drawing.Point(23, 33);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(65, 13);
            this.label36.TabIndex = 106;
            this.label36.Text = "Waveform 1";
            // 
            // newSeqWf1ComboBox
            // 
            this.newSeqWf1ComboBox.FormattingEnabled = true;
            this.newSeqWf1ComboBox.Location = new System.Drawing.Point(26, 49);
            this.newSeqWf1ComboBox.Name = "newSeqWf1ComboBox";
            this.newSeqWf1ComboBox.Size = new System.Drawing.Size(216, 21);
            this.newSeqWf1ComboBox.TabIndex = 105;
            this.newSeqWf1ComboBox.Click += new System.EventHandler(this.clickWaveform1);
            // 
            // createCustomSequenceButton
            // 
            this.createCustomSequenceButton.Location = new System.Drawing.Point(95, 201);
            this.createCustomSequenceButton.Name = "createCustomSequenceButton";
            this.createCustomSequenceButton.Size = new System.Drawing.Size(147, 36);
            this.createCustomSequenceButton.TabIndex = 104;
            this.createCustomSequenceButton.Text = "Create Sequence";
            this.createCustomSequenceButton.UseVisualStyleBackColor = true;
            this.createCustomSequenceButton.Click += new System.EventHandler(this.createCustomSequence);
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.Location = new System.Drawing.Point(23, 156);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(87, 13);
            this.label35.TabIndex = 103;
            this.label35.Text = "Sequence Name";
            // 
            // newSequenceNameTextBox
            // 
            this.newSequenceNameTextBox.Location = new System.Drawing.Point(26, 172);
            this.newSequenceNameTextBox.Multiline = true;
            this.newSequenceNameTextBox.Name = "newSequenceNameTextBox";
            this.newSequenceNameTextBox.Size = new System.Drawing.Size(306, 20);
            this.newSequenceNameTextBox.TabIndex = 102;
            this.newSequenceNameTextBox.Text = "User Sequence 1";
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(256, 34);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(60, 13);
            this.label34.TabIndex = 56;
            this.label34.Text = "Repetitions";
            // 
            // newSeqWf1RepetitionsControl
            // 
            this.newSeqWf1RepetitionsControl.Location = new System.Drawing.Point(256, 50);
            this.newSeqWf1RepetitionsControl.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.newSeqWf1RepetitionsControl.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.newSeqWf1RepetitionsControl.Name = "newSeqWf1RepetitionsControl";
            this.newSeqWf1RepetitionsControl.Size = new System.Drawing.Size(76, 20);
            this.newSeqWf1RepetitionsControl.TabIndex = 55;
            this.newSeqWf1RepetitionsControl.ThousandsSeparator = true;
            this.newSeqWf1RepetitionsControl.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(256, 97);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(60, 13);
            this.label33.TabIndex = 54;
            this.label33.Text = "Repetitions";
            // 
            // newSeqWf2RepetitionsControl
            // 
            this.newSeqWf2RepetitionsControl.Location = new System.Drawing.Point(256, 113);
            this.newSeqWf2RepetitionsControl.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.newSeqWf2RepetitionsControl.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.newSeqWf2RepetitionsControl.Name = "newSeqWf2RepetitionsControl";
            this.newSeqWf2RepetitionsControl.Size = new System.Drawing.Size(76, 20);
            this.newSeqWf2RepetitionsControl.TabIndex = 53;
            this.newSeqWf2RepetitionsControl.ThousandsSeparator = true;
            this.newSeqWf2RepetitionsControl.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label39);
            this.groupBox3.Controls.Add(this.label38);
            this.groupBox3.Controls.Add(this.sequenceConfigFileTextBox);
            this.groupBox3.Controls.Add(this.waveformConfigFileTextBox);
            this.groupBox3.Controls.Add(this.loadSequencesFromConfigFileButton);
            this.groupBox3.Controls.Add(this.label32);
            this.groupBox3.Controls.Add(this.loadWaveformConfigFileButton);
            this.groupBox3.Controls.Add(this.newWaveformNameTextBox);
            this.groupBox3.Controls.Add(this.label22);
            this.groupBox3.Controls.Add(this.wfFileChan4Box);
            this.groupBox3.Controls.Add(this.label17);
            this.groupBox3.Controls.Add(this.wfFileChan3Box);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.wfFileChan1Box);
            this.groupBox3.Controls.Add(this.label19);
            this.groupBox3.Controls.Add(this.wfFileChan2Box);
            this.groupBox3.Controls.Add(this.loadWaveformButton);
            this.groupBox3.Location = new System.Drawing.Point(40, 297);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(576, 243);
            this.groupBox3.TabIndex = 100;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "User Waveforms";
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Location = new System.Drawing.Point(7, 206);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(136, 13);
            this.label39.TabIndex = 107;
            this.label39.Text = "Sequence Config FileName";
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.Location = new System.Drawing.Point(7, 155);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(136, 13);
            this.label38.TabIndex = 106;
            this.label38.Text = "Waveform Config FileName";
            // 
            // sequenceConfigFileTextBox
            // 
            this.sequenceConfigFileTextBox.Enabled = false;
            this.sequenceConfigFileTextBox.Location = new System.Drawing.Point(149, 190);
            this.sequenceConfigFileTextBox.Multiline = true;
            this.sequenceConfigFileTextBox.Name = "sequenceConfigFileTextBox";
            this.sequenceConfigFileTextBox.Size = new System.Drawing.Size(307, 45);
            this.sequenceConfigFileTextBox.TabIndex = 105;
            // 
            // waveformConfigFileTextBox
            // 
            this.waveformConfigFileTextBox.Enabled = false;
            this.waveformConfigFileTextBox.Location = new System.Drawing.Point(149, 139);
            this.waveformConfigFileTextBox.Multiline = true;
            this.waveformConfigFileTextBox.Name = "waveformConfigFileTextBox";
            this.waveformConfigFileTextBox.Size = new System.Drawing.Size(307, 45);
            this.waveformConfigFileTextBox.TabIndex = 104;
            // 
            // loadSequencesFromConfigFileButton
            // 
            this.loadSequencesFromConfigFileButton.Location = new System.Drawing.Point(464, 190);
            this.loadSequencesFromConfigFileButton.Name = "loadSequencesFromConfigFileButton";
            this.loadSequencesFromConfigFileButton.Size = new System.Drawing.Size(106, 45);
            this.loadSequencesFromConfigFileButton.TabIndex = 103;
            this.loadSequencesFromConfigFileButton.Text = "Load Sequences From Config File";
            this.loadSequencesFromConfigFileButton.UseVisualStyleBackColor = true;
            this.loadSequencesFromConfigFileButton.Click += new System.EventHandler(this.loadSequencesFromConfigFileClicked);
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(44, 25);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(81, 13);
            this.label32.TabIndex = 101;
            this.label32.Text = "Waveform Alias";
            // 
            // loadWaveformConfigFileButton
            // 
            this.loadWaveformConfigFileButton.Location = new System.Drawing.Point(464, 139);
            this.loadWaveformConfigFileButton.Name = "loadWaveformConfigFileButton";
            this.loadWaveformConfigFileButton.Size = new System.Drawing.Size(106, 45);
            this.loadWaveformConfigFileButton.TabIndex = 102;
            this.loadWaveformConfigFileButton.Text = "Load Waveforms From Config File";
            this.loadWaveformConfigFileButton.UseVisualStyleBackColor = true;
            this.loadWaveformConfigFileButton.Click += new System.EventHandler(this.loadWaveformsFromConfigFileButtonClicked);
            // 
            // newWaveformNameTextBox
            // 
            this.newWaveformNameTextBox.Location = new System.Drawing.Point(149, 22);
            this.newWaveformNameTextBox.Multiline = true;
            this.newWaveformNameTextBox.Name = "newWaveformNameTextBox";
            this.newWaveformNameTextBox.Size = new System.Drawing.Size(307, 20);
            this.newWaveformNameTextBox.TabIndex = 100;
            this.newWaveformNameTextBox.Text = "User Waveform 1";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(43, 113);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(88, 13);
            this.label22.TabIndex = 99;
            this.label22.Text = "Chan 4 FileName";
            // 
            // wfFileChan4Box
            // 
            this.wfFileChan4Box.Enabled = false;
            this.wfFileChan4Box.Location = new System.Drawing.Point(149, 113);
            this.wfFileChan4Box.Multiline = true;
            this.wfFileChan4Box.Name = "wfFileChan4Box";
            this.wfFileChan4Box.Size = new System.Drawing.Size(307, 15);
            this.wfFileChan4Box.TabIndex = 98;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(43, 94);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(88, 13);
            this.label17.TabIndex = 97;
            this.label17.Text = "Chan 3 FileName";
            // 
            // wfFileChan3Box
            // 
            this.wfFileChan3Box.Enabled = false;
            this.wfFileChan3Box.Location = new System.Drawing.Point(149, 94);
            this.wfFileChan3Box.Multiline = true;
            this.wfFileChan3Box.Name = "wfFileChan3Box";
            this.wfFileChan3Box.Size = new System.Drawing.Size(307, 16);
            this.wfFileChan3Box.TabIndex = 96;
            this.wfFileChan3Box.TextChanged += new System.EventHandler(this.wfFileChan3Box_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(43, 54);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(88, 13);
            this.label5.TabIndex = 91;
            this.label5.Text = "Chan 1 FileName";
            // 
            // wfFileChan1Box
            // 
            this.wfFileChan1Box.Enabled = false;
            this.wfFileChan1Box.Location = new System.Drawing.Point(149, 54);
            this.wfFileChan1Box.Multiline = true;
            this.wfFileChan1Box.Name = "wfFileChan1Box";
            this.wfFileChan1Box.Size = new System.Drawing.Size(307, 17);
            this.wfFileChan1Box.TabIndex = 90;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(43, 74);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(88, 13);
            this.label19.TabIndex = 64;
            this.label19.Text = "Chan 2 FileName";
            // 
            // wfFileChan2Box
            // 
            this.wfFileChan2Box.Enabled = false;
            this.wfFileChan2Box.Location = new System.Drawing.Point(149, 74);
            this.wfFileChan2Box.Multiline = true;
            this.wfFileChan2Box.Name = "wfFileChan2Box";
            this.wfFileChan2Box.Size = new System.Drawing.Size(307, 16);
            this.wfFileChan2Box.TabIndex = 63;
            this.wfFileChan2Box.TextChanged += new System.EventHandler(this.wfFileChan2Box_TextChanged);
            // 
            // loadWaveformButton
            // 
            this.loadWaveformButton.Location = new System.Drawing.Point(464, 19);
            this.loadWaveformButton.Name = "loadWaveformButton";
            this.loadWaveformButton.Size = new System.Drawing.Size(106, 45);
            this.loadWaveformButton.TabIndex = 62;
            this.loadWaveformButton.Text = "Load User Waveform Files";
            this.loadWaveformButton.UseVisualStyleBackColor = true;
            this.loadWaveformButton.Click += new System.EventHandler(this.loadWaveformButton_Click);
            // 
            // AnalogBox
            // 
            this.AnalogBox.Controls.Add(this.useWaveformFrequenciesCheckBox);
            this.AnalogBox.Controls.Add(this.narrowBWPLLCheckbox);
            this.AnalogBox.Controls.Add(this.trackFrequencyChangesCheckBox);
            this.AnalogBox.Controls.Add(this.trackAmplitudeChangesCheckBox);
            this.AnalogBox.Controls.Add(this.label26);
            this.AnalogBox.Controls.Add(this.AmpCh4_dBmControl);
            this.AnalogBox.Controls.Add(this.label27);
            this.AnalogBox.Controls.Add(this.label24);
            this.AnalogBox.Controls.Add(this.AmpCh2_dBmControl);
            this.AnalogBox.Controls.Add(this.label25);
            this.AnalogBox.Controls.Add(this.label13);
            this.AnalogBox.Controls.Add(this.AmpCh3_dBmControl);
            this.AnalogBox.Controls.Add(this.label23);
            this.AnalogBox.Controls.Add(this.label4);
            this.AnalogBox.Controls.Add(this.label15);
            this.AnalogBox.Controls.Add(this.label16);
            this.AnalogBox.Controls.Add(this.Freq4MHzControl);
            this.AnalogBox.Controls.Add(this.label11);
            this.AnalogBox.Controls.Add(this.label14);
            this.AnalogBox.Controls.Add(this.pulseBlankingEnableCheckBox);
            this.AnalogBox.Controls.Add(this.Freq3MHzControl);
            this.AnalogBox.Controls.Add(this.label8);
            this.AnalogBox.Controls.Add(this.label10);
            this.AnalogBox.Controls.Add(this.Freq2MHzControl);
            this.AnalogBox.Controls.Add(this.Amp_dBmControl);
            this.AnalogBox.Controls.Add(this.Frequency);
            this.AnalogBox.Controls.Add(this.ModEnableControl);
            this.AnalogBox.Controls.Add(this.FreqMHzControl);
            this.AnalogBox.Controls.Add(this.RfEnableControl);
            this.AnalogBox.Controls.Add(this.Label2);
            this.AnalogBox.Controls.Add(this.Label3);
            this.AnalogBox.Location = new System.Drawing.Point(40, 4);
            this.AnalogBox.Name = "AnalogBox";
            this.AnalogBox.Size = new System.Drawing.Size(218, 287);
            this.AnalogBox.TabIndex = 70;
            this.AnalogBox.TabStop = false;
            this.AnalogBox.Text = "RF Settings";
            this.AnalogBox.Enter += new System.EventHandler(this.AnalogBox_Enter);
            // 
            // useWaveformFrequenciesCheckBox
            // 
            this.useWaveformFrequenciesCheckBox.AutoSize = true;
            this.useWaveformFrequenciesCheckBox.Checked = true;
            this.useWaveformFrequenciesCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.useWaveformFrequenciesCheckBox.Location = new System.Drawing.Point(6, 23);
            this.useWaveformFrequenciesCheckBox.Name = "useWaveformFrequenciesCheckBox";
            this.useWaveformFrequenciesCheckBox.Size = new System.Drawing.Size(184, 17);
            this.useWaveformFrequenciesCheckBox.TabIndex = 103;
            this.useWaveformFrequenciesCheckBox.Text = "Use Frequencies From Config File";
            this.useWaveformFrequenciesCheckBox.UseVisualStyleBackColor = true;
            // 
            // narrowBWPLLCheckbox
            // 
            this.narrowBWPLLCheckbox.AutoSize = true;
            this.narrowBWPLLCheckbox.Checked = true;
            this.narrowBWPLLCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.narrowBWPLLCheckbox.Location = new System.Drawing.Point(118, 242);
            this.narrowBWPLLCheckbox.Name = "narrowBWPLLCheckbox";
            this.narrowBWPLLCheckbox.Size = new System.Drawing.Size(103, 17);
            this.narrowBWPLLCheckbox.TabIndex = 102;
            this.narrowBWPLLCheckbox.Text = "Narrow BW PLL";
            this.narrowBWPLLCheckbox.UseVisualStyleBackColor = true;
            this.narrowBWPLLCheckbox.CheckedChanged += new System.EventHandler(this.M9381_ValueChanged);
            // 
            // trackFrequencyChangesCheckBox
            // 
            this.trackFrequencyChangesCheckBox.AutoSize = true;
            this.trackFrequencyChangesCheckBox.Checked = true;
            this.trackFrequencyChangesCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.trackFrequencyChangesCheckBox.Location = new System.Drawing.Point(6, 41);
            this.trackFrequencyChangesCheckBox.Name = "trackFrequencyChangesCheckBox";
            this.trackFrequencyChangesCheckBox.Size = new System.Drawing.Size(152, 17);
            this.trackFrequencyChangesCheckBox.TabIndex = 101;
            this.trackFrequencyChangesCheckBox.Text = "Track Frequency Changes";
            this.trackFrequencyChangesCheckBox.UseVisualStyleBackColor = true;
            // 
            // trackAmplitudeChangesCheckBox
            // 
            this.trackAmplitudeChangesCheckBox.AutoSize = true;
            this.trackAmplitudeChangesCheckBox.Checked = true;
            this.trackAmplitudeChangesCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.trackAmplitudeChangesCheckBox.Location = new System.Drawing.Point(6, 141);
            this.trackAmplitudeChangesCheckBox.Name = "trackAmplitudeChangesCheckBox";
            this.trackAmplitudeChangesCheckBox.Size = new System.Drawing.Size(148, 17);
            this.trackAmplitudeChangesCheckBox.TabIndex = 100;
            this.trackAmplitudeChangesCheckBox.Text = "Track Amplitude Changes";
            this.trackAmplitudeChangesCheckBox.UseVisualStyleBackColor = true;
            this.trackAmplitudeChangesCheckBox.CheckedChanged += new System.EventHandler(this.M9381_ValueChanged);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(184, 221);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(28, 13);
            this.label26.TabIndex = 99;
            this.label26.Text = "dBm";
            // 
            // AmpCh4_dBmControl
            // 
            this.AmpCh4_dBmControl.DecimalPlaces = 2;
            this.AmpCh4_dBmControl.Enabled = false;
            this.AmpCh4_dBmControl.Location = new System.Drawing.Point(109, 217);
            this.AmpCh4_dBmControl.Maximum = new decimal(new int[] {
            19,
            0,
            0,
            0});
            this.AmpCh4_dBmControl.Minimum = new decimal(new int[] {
            130,
            0,
            0,
            -2147483648});
            this.AmpCh4_dBmControl.Name = "AmpCh4_dBmControl";
            this.AmpCh4_dBmControl.Size = new System.Drawing.Size(75, 20);
            this.AmpCh4_dBmControl.TabIndex = 98;
            this.AmpCh4_dBmControl.ThousandsSeparator = true;
            this.AmpCh4_dBmControl.Value = new decimal(new int[] {
            2,
            0,
            0,
            -2147483648});
            this.AmpCh4_dBmControl.ValueChanged += new System.EventHandler(this.M9381_ValueChanged);
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(109, 200);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(75, 13);
            this.label27.TabIndex = 97;
            this.label27.Text = "Ch4 Amplitude";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(81, 221);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(28, 13);
            this.label24.TabIndex = 96;
            this.label24.Text = "dBm";
            // 
            // AmpCh2_dBmControl
            // 
            this.AmpCh2_dBmControl.DecimalPlaces = 2;
            this.AmpCh2_dBmControl.Enabled = false;
            this.AmpCh2_dBmControl.Location = new System.Drawing.Point(6, 217);
            this.AmpCh2_dBmControl.Maximum = new decimal(new int[] {
            19,
            0,
            0,
            0});
            this.AmpCh2_dBmControl.Minimum = new decimal(new int[] {
            130,
            0,
            0,
            -2147483648});
            this.AmpCh2_dBmControl.Name = "AmpCh2_dBmControl";
            this.AmpCh2_dBmControl.Size = new System.Drawing.Size(75, 20);
            this.AmpCh2_dBmControl.TabIndex = 95;
            this.AmpCh2_dBmControl.ThousandsSeparator = true;
            this.AmpCh2_dBmControl.Value = new decimal(new int[] {
            2,
            0,
            0,
            -2147483648});
            this.AmpCh2_dBmControl.ValueChanged += new System.EventHandler(this.M9381_ValueChanged);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(6, 200);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(75, 13);
            this.label25.TabIndex = 94;
            this.label25.Text = "Ch2 Amplitude";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(184, 182);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(28, 13);
            this.label13.TabIndex = 93;
            this.label13.Text = "dBm";
            // 
            // AmpCh3_dBmControl
            // 
            this.AmpCh3_dBmControl.DecimalPlaces = 2;
            this.AmpCh3_dBmControl.Enabled = false;
            this.AmpCh3_dBmControl.Location = new System.Drawing.Point(109, 178);
            this.AmpCh3_dBmControl.Maximum = new decimal(new int[] {
            19,
            0,
            0,
            0});
            this.AmpCh3_dBmControl.Minimum = new decimal(new int[] {
            130,
            0,
            0,
            -2147483648});
            this.AmpCh3_dBmControl.Name = "AmpCh3_dBmControl";
            this.AmpCh3_dBmControl.Size = new System.Drawing.Size(75, 20);
            this.AmpCh3_dBmControl.TabIndex = 92;
            this.AmpCh3_dBmControl.ThousandsSeparator = true;
            this.AmpCh3_dBmControl.Value = new decimal(new int[] {
            2,
            0,
            0,
            -2147483648});
            this.AmpCh3_dBmControl.ValueChanged += new System.EventHandler(this.M9381_ValueChanged);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(109, 161);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(75, 13);
            this.label23.TabIndex = 91;
            this.label23.Text = "Ch3 Amplitude";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(81, 182);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(28, 13);
            this.label4.TabIndex = 90;
            this.label4.Text = "dBm";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(181, 118);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(29, 13);
            this.label15.TabIndex = 51;
            this.label15.Text = "MHz";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(109, 99);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(65, 13);
            this.label16.TabIndex = 49;
            this.label16.Text = "Chan 4 Freq";
            // 
            // Freq4MHzControl
            // 
            this.Freq4MHzControl.DecimalPlaces = 3;
            this.Freq4MHzControl.Enabled = false;
            this.Freq4MHzControl.Location = new System.Drawing.Point(109, 116);
            this.Freq4MHzControl.Maximum = new decimal(new int[] {
            6000,
            0,
            0,
            0});
            this.Freq4MHzControl.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Freq4MHzControl.Name = "Freq4MHzControl";
            this.Freq4MHzControl.Size = new System.Drawing.Size(75, 20);
            this.Freq4MHzControl.TabIndex = 50;
            this.Freq4MHzControl.ThousandsSeparator = true;
            this.Freq4MHzControl.Value = new decimal(new int[] {
            5200,
            0,
            0,
            0});
            this.Freq4MHzControl.ValueChanged += new System.EventHandler(this.M9381_ValueChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(181, 78);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(29, 13);
            this.label11.TabIndex = 48;
            this.label11.Text = "MHz";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(109, 59);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(65, 13);
            this.label14.TabIndex = 46;
            this.label14.Text = "Chan 3 Freq";
            // 
            // pulseBlankingEnableCheckBox
            // 
            this.pulseBlankingEnableCheckBox.AutoSize = true;
            this.pulseBlankingEnableCheckBox.Checked = true;
            this.pulseBlankingEnableCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.pulseBlankingEnableCheckBox.Location = new System.Drawing.Point(81, 266);
            this.pulseBlankingEnableCheckBox.Name = "pulseBlankingEnableCheckBox";
            this.pulseBlankingEnableCheckBox.Size = new System.Drawing.Size(132, 17);
            this.pulseBlankingEnableCheckBox.TabIndex = 89;
            this.pulseBlankingEnableCheckBox.Text = "Pulse Blanking Enable";
            this.pulseBlankingEnableCheckBox.UseVisualStyleBackColor = true;
            this.pulseBlankingEnableCheckBox.CheckedChanged += new System.EventHandler(this.M9381_ValueChanged);
            // 
            // Freq3MHzControl
            // 
            this.Freq3MHzControl.DecimalPlaces = 3;
            this.Freq3MHzControl.Enabled = false;
            this.Freq3MHzControl.Location = new System.Drawing.Point(109, 76);
            this.Freq3MHzControl.Maximum = new decimal(new int[] {
            6000,
            0,
            0,
            0});
            this.Freq3MHzControl.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Freq3MHzControl.Name = "Freq3MHzControl";
            this.Freq3MHzControl.Size = new System.Drawing.Size(75, 20);
            this.Freq3MHzControl.TabIndex = 47;
            this.Freq3MHzControl.ThousandsSeparator = true;
            this.Freq3MHzControl.Value = new decimal(new int[] {
            5200,
            0,
            0,
            0});
            this.Freq3MHzControl.ValueChanged += new System.EventHandler(this.M9381_ValueChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(78, 118);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(29, 13);
            this.label8.TabIndex = 45;
            this.label8.Text = "MHz";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 99);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(65, 13);
            this.label10.TabIndex = 43;
            this.label10.Text = "Chan 2 Freq";
            // 
            // Freq2MHzControl
            // 
            this.Freq2MHzControl.DecimalPlaces = 3;
            this.Freq2MHzControl.Enabled = false;
            this.Freq2MHzControl.Location = new System.Drawing.Point(6, 116);
            this.Freq2MHzControl.Maximum = new decimal(new int[] {
            6000,
            0,
            0,
            0});
            this.Freq2MHzControl.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Freq2MHzControl.Name = "Freq2MHzControl";
            this.Freq2MHzControl.Size = new System.Drawing.Size(75, 20);
            this.Freq2MHzControl.TabIndex = 44;
            this.Freq2MHzControl.ThousandsSeparator = true;
            this.Freq2MHzControl.Value = new decimal(new int[] {
            5200,
            0,
            0,
            0});
            this.Freq2MHzControl.ValueChanged += new System.EventHandler(this.M9381_ValueChanged);
            // 
            // Amp_dBmControl
            // 
            this.Amp_dBmControl.DecimalPlaces = 2;
            this.Amp_dBmControl.Enabled = false;
            this.Amp_dBmControl.Location = new System.Drawing.Point(6, 178);
            this.Amp_dBmControl.Maximum = new decimal(new int[] {
            19,
            0,
            0,
            0});
            this.Amp_dBmControl.Minimum = new decimal(new int[] {
            130,
            0,
            0,
            -2147483648});
            this.Amp_dBmControl.Name = "Amp_dBmControl";
            this.Amp_dBmControl.Size = new System.Drawing.Size(75, 20);
            this.Amp_dBmControl.TabIndex = 37;
            this.Amp_dBmControl.ThousandsSeparator = true;
            this.Amp_dBmControl.Value = new decimal(new int[] {
            2,
            0,
            0,
            -2147483648});
            this.Amp_dBmControl.ValueChanged += new System.EventHandler(this.M9381_ValueChanged);
            // 
            // Frequency
            // 
            this.Frequency.AutoSize = true;
            this.Frequency.Location = new System.Drawing.Point(6, 59);
            this.Frequency.Name = "Frequency";
            this.Frequency.Size = new System.Drawing.Size(65, 13);
            this.Frequency.TabIndex = 34;
            this.Frequency.Text = "Chan 1 Freq";
            // 
            // ModEnableControl
            // 
            this.ModEnableControl.AutoSize = true;
            this.ModEnableControl.Checked = true;
            this.ModEnableControl.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ModEnableControl.Location = new System.Drawing.Point(6, 242);
            this.ModEnableControl.Name = "ModEnableControl";
            this.ModEnableControl.Size = new System.Drawing.Size(114, 17);
            this.ModEnableControl.TabIndex = 68;
            this.ModEnableControl.Text = "Modulation Enable";
            this.ModEnableControl.UseVisualStyleBackColor = true;
            this.ModEnableControl.CheckedChanged += new System.EventHandler(this.M9381_ValueChanged);
            // 
            // FreqMHzControl
            // 
            this.FreqMHzControl.DecimalPlaces = 3;
            this.FreqMHzControl.Enabled = false;
            this.FreqMHzControl.Location = new System.Drawing.Point(6, 76);
            this.FreqMHzControl.Maximum = new decimal(new int[] {
            6000,
            0,
            0,
            0});
            this.FreqMHzControl.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.FreqMHzControl.Name = "FreqMHzControl";
            this.FreqMHzControl.Size = new System.Drawing.Size(75, 20);
            this.FreqMHzControl.TabIndex = 35;
            this.FreqMHzControl.ThousandsSeparator = true;
            this.FreqMHzControl.Value = new decimal(new int[] {
            5200,
            0,
            0,
            0});
            this.FreqMHzControl.ValueChanged += new System.EventHandler(this.M9381_ValueChanged);
            // 
            // RfEnableControl
            // 
            this.RfEnableControl.AutoSize = true;
            this.RfEnableControl.Checked = true;
            this.RfEnableControl.CheckState = System.Windows.Forms.CheckState.Checked;
            this.RfEnableControl.Location = new System.Drawing.Point(6, 266);
            this.RfEnableControl.Name = "RfEnableControl";
            this.RfEnableControl.Size = new System.Drawing.Size(76, 17);
            this.RfEnableControl.TabIndex = 66;
            this.RfEnableControl.Text = "RF Enable";
            this.RfEnableControl.UseVisualStyleBackColor = true;
            this.RfEnableControl.CheckedChanged += new System.EventHandler(this.M9381_ValueChanged);
            // 
            // Label2
            // 
            this.Label2.AutoSize = true;
            this.Label2.Location = new System.Drawing.Point(6, 161);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(75, 13);
            this.Label2.TabIndex = 36;
            this.Label2.Text = "Ch1 Amplitude";
            this.Label2.Click += new System.EventHandler(this.Label2_Click);
            // 
            // Label3
            // 
            this.Label3.AutoSize = true;
            this.Label3.Location = new System.Drawing.Point(78, 78);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(29, 13);
            this.Label3.TabIndex = 41;
            this.Label3.Text = "MHz";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.sequenceRadioButton);
            this.groupBox2.Controls.Add(this.continuousRadioButton);
            this.groupBox2.Location = new System.Drawing.Point(697, 34);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(86, 46);
            this.groupBox2.TabIndex = 98;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Playback";
            // 
            // sequenceRadioButton
            // 
            this.sequenceRadioButton.AutoSize = true;
            this.sequenceRadioButton.Location = new System.Drawing.Point(6, 28);
            this.sequenceRadioButton.Name = "sequenceRadioButton";
            this.sequenceRadioButton.Size = new System.Drawing.Size(74, 17);
            this.sequenceRadioButton.TabIndex = 1;
            this.sequenceRadioButton.Text = "Sequence";
            this.sequenceRadioButton.UseVisualStyleBackColor = true;
            this.sequenceRadioButton.CheckedChanged += new System.EventHandler(this.playbackModeChanged);
            // 
            // continuousRadioButton
            // 
            this.continuousRadioButton.AutoSize = true;
            this.continuousRadioButton.Checked = true;
            this.continuousRadioButton.Location = new System.Drawing.Point(6, 12);
            this.continuousRadioButton.Name = "continuousRadioButton";
            this.continuousRadioButton.Size = new System.Drawing.Size(74, 17);
            this.continuousRadioButton.TabIndex = 0;
            this.continuousRadioButton.TabStop = true;
            this.continuousRadioButton.Text = "Waveform";
            this.continuousRadioButton.UseVisualStyleBackColor = true;
            this.continuousRadioButton.CheckedChanged += new System.EventHandler(this.playbackModeChanged);
            // 
            // playWaveformButton
            // 
            this.playWaveformButton.Location = new System.Drawing.Point(697, 431);
            this.playWaveformButton.Name = "playWaveformButton";
            this.playWaveformButton.Size = new System.Drawing.Size(124, 23);
            this.playWaveformButton.TabIndex = 99;
            this.playWaveformButton.Text = "Play Waveform";
            this.playWaveformButton.UseVisualStyleBackColor = true;
            this.playWaveformButton.Click += new System.EventHandler(this.playWaveformButtonClicked);
            // 
            // measurementPage
            // 
            this.measurementPage.Controls.Add(this.label28);
            this.measurementPage.Controls.Add(this.resultsBox);
            this.measurementPage.Controls.Add(this.vsaDisplayEnableCheckBox);
            this.measurementPage.Location = new System.Drawing.Point(4, 22);
            this.measurementPage.Name = "measurementPage";
            this.measurementPage.Padding = new System.Windows.Forms.Padding(3);
            this.measurementPage.Size = new System.Drawing.Size(648, 637);
            this.measurementPage.TabIndex = 1;
            this.measurementPage.Text = "Tx Test ";
            this.measurementPage.UseVisualStyleBackColor = true;
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(34, 51);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(66, 13);
            this.label28.TabIndex = 11;
            this.label28.Text = "Test Results";
            // 
            // resultsBox
            // 
            this.resultsBox.Location = new System.Drawing.Point(37, 67);
            this.resultsBox.Multiline = true;
            this.resultsBox.Name = "resultsBox";
            this.resultsBox.ReadOnly = true;
            this.resultsBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.resultsBox.Size = new System.Drawing.Size(551, 489);
            this.resultsBox.TabIndex = 10;
            // 
            // vsaDisplayEnableCheckBox
            // 
            this.vsaDisplayEnableCheckBox.AutoSize = true;
            this.vsaDisplayEnableCheckBox.Checked = true;
            this.vsaDisplayEnableCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vsaDisplayEnableCheckBox.Location = new System.Drawing.Point(37, 28);
            this.vsaDisplayEnableCheckBox.Name = "vsaDisplayEnableCheckBox";
            this.vsaDisplayEnableCheckBox.Size = new System.Drawing.Size(153, 17);
            this.vsaDisplayEnableCheckBox.TabIndex = 3;
            this.vsaDisplayEnableCheckBox.Text = "Enable 89600 VSA Display";
            this.vsaDisplayEnableCheckBox.UseVisualStyleBackColor = true;
            this.vsaDisplayEnableCheckBox.CheckedChanged += new System.EventHandler(this.vsaDisplayEnableCheckBox_CheckedChanged);
            // 
            // measureButton
            // 
            this.measureButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.measureButton.Location = new System.Drawing.Point(697, 620);
            this.measureButton.Name = "measureButton";
            this.measureButton.Size = new System.Drawing.Size(109, 21);
            this.measureButton.TabIndex = 0;
            this.measureButton.Text = "Measure";
            this.measureButton.UseVisualStyleBackColor = true;
            this.measureButton.Click += new System.EventHandler(this.measureButton_Click);
            // 
            // hwConfigPage
            // 
            this.hwConfigPage.Controls.Add(this.label20);
            this.hwConfigPage.Controls.Add(this.maxVSGChannelsControl);
            this.hwConfigPage.Controls.Add(this.label29);
            this.hwConfigPage.Controls.Add(this.useVSACheckBox);
            this.hwConfigPage.Controls.Add(this.hardwareDetailsTextBox);
            this.hwConfigPage.Controls.Add(this.initButton);
            this.hwConfigPage.Controls.Add(this.simulateBox);
            this.hwConfigPage.Controls.Add(this.closeButton);
            this.hwConfigPage.Location = new System.Drawing.Point(4, 22);
            this.hwConfigPage.Name = "hwConfigPage";
            this.hwConfigPage.Padding = new System.Windows.Forms.Padding(3);
            this.hwConfigPage.Size = new System.Drawing.Size(648, 637);
            this.hwConfigPage.TabIndex = 0;
            this.hwConfigPage.Text = "Hardware Configuration";
            this.hwConfigPage.UseVisualStyleBackColor = true;
            this.hwConfigPage.TextChanged += new System.EventHandler(this.numChannelsChanged);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(57, 56);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(121, 13);
            this.label20.TabIndex = 79;
            this.label20.Text = "Max # of VSG Channels";
            // 
            // maxVSGChannelsControl
            // 
            this.maxVSGChannelsControl.Enabled = false;
            this.maxVSGChannelsControl.Location = new System.Drawing.Point(59, 72);
            this.maxVSGChannelsControl.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.maxVSGChannelsControl.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.maxVSGChannelsControl.Name = "maxVSGChannelsControl";
            this.maxVSGChannelsControl.Size = new System.Drawing.Size(75, 20);
            this.maxVSGChannelsControl.TabIndex = 78;
            this.maxVSGChannelsControl.ThousandsSeparator = true;
            this.maxVSGChannelsControl.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(57, 130);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(88, 13);
            this.label29.TabIndex = 77;
            this.label29.Text = "Hardware Details";
            // 
            // useVSACheckBox
            // 
            this.useVSACheckBox.AutoSize = true;
            this.useVSACheckBox.Location = new System.Drawing.Point(205, 98);
            this.useVSACheckBox.Name = "useVSACheckBox";
            this.useVSACheckBox.Size = new System.Drawing.Size(102, 17);
            this.useVSACheckBox.TabIndex = 76;
            this.useVSACheckBox.Text = "Use 89600 VSA";
            this.useVSACheckBox.UseVisualStyleBackColor = true;
            // 
            // hardwareDetailsTextBox
            // 
            this.hardwareDetailsTextBox.Location = new System.Drawing.Point(60, 146);
            this.hardwareDetailsTextBox.Multiline = true;
            this.hardwareDetailsTextBox.Name = "hardwareDetailsTextBox";
            this.hardwareDetailsTextBox.ReadOnly = true;
            this.hardwareDetailsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.hardwareDetailsTextBox.Size = new System.Drawing.Size(529, 448);
            this.hardwareDetailsTextBox.TabIndex = 12;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.hwConfigPage);
            this.tabControl1.Controls.Add(this.testSettingsPage);
            this.tabControl1.Controls.Add(this.measurementPage);
            this.tabControl1.Location = new System.Drawing.Point(23, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(656, 663);
            this.tabControl1.TabIndex = 98;
            // 
            // waveformListBox
            // 
            this.waveformListBox.FormattingEnabled = true;
            this.waveformListBox.Location = new System.Drawing.Point(697, 101);
            this.waveformListBox.Name = "waveformListBox";
            this.waveformListBox.ScrollAlwaysVisible = true;
            this.waveformListBox.Size = new System.Drawing.Size(176, 147);
            this.waveformListBox.TabIndex = 106;
            this.waveformListBox.SelectedIndexChanged += new System.EventHandler(this.wfSelectionChanged);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(694, 85);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(92, 13);
            this.label18.TabIndex = 105;
            this.label18.Text = "Select Waveform:";
            // 
            // sequenceListBox
            // 
            this.sequenceListBox.FormattingEnabled = true;
            this.sequenceListBox.Location = new System.Drawing.Point(697, 267);
            this.sequenceListBox.Name = "sequenceListBox";
            this.sequenceListBox.ScrollAlwaysVisible = true;
            this.sequenceListBox.Size = new System.Drawing.Size(176, 147);
            this.sequenceListBox.TabIndex = 108;
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(694, 251);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(92, 13);
            this.label30.TabIndex = 107;
            this.label30.Text = "Select Sequence:";
            // 
            // listBox2
            // 
            this.listBox2.FormattingEnabled = true;
            this.listBox2.Location = new System.Drawing.Point(697, 486);
            this.listBox2.Name = "listBox2";
            this.listBox2.ScrollAlwaysVisible = true;
            this.listBox2.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBox2.Size = new System.Drawing.Size(176, 121);
            this.listBox2.TabIndex = 110;
            this.listBox2.Visible = false;
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(694, 470);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(112, 13);
            this.label31.TabIndex = 109;
            this.label31.Text = "Select Measurements:";
            this.label31.Visible = false;
            // 
            // saveStateButton
            // 
            this.saveStateButton.Location = new System.Drawing.Point(974, 596);
            this.saveStateButton.Name = "saveStateButton";
            this.saveStateButton.Size = new System.Drawing.Size(106, 45);
            this.saveStateButton.TabIndex = 103;
            this.saveStateButton.Text = "Save State";
            this.saveStateButton.UseVisualStyleBackColor = true;
            this.saveStateButton.Click += new System.EventHandler(this.saveState);
            // 
            // loadStateButton
            // 
            this.loadStateButton.Location = new System.Drawing.Point(1098, 596);
            this.loadStateButton.Name = "loadStateButton";
            this.loadStateButton.Size = new System.Drawing.Size(106, 45);
            this.loadStateButton.TabIndex = 104;
            this.loadStateButton.Text = "Load State";
            this.loadStateButton.UseVisualStyleBackColor = true;
            this.loadStateButton.Click += new System.EventHandler(this.loadState);
            // 
            // MIMODemoProgram
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(888, 700);
            this.Controls.Add(this.listBox2);
            this.Controls.Add(this.loadStateButton);
            this.Controls.Add(this.label31);
            this.Controls.Add(this.saveStateButton);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.sequenceListBox);
            this.Controls.Add(this.label30);
            this.Controls.Add(this.waveformListBox);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.playWaveformButton);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.measureButton);
            this.Controls.Add(this.vsaChassisEnableCheckBox);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.chassisVSAResourceStringBox);
            this.Controls.Add(this.chassisVSAResourceLabel);
            this.Controls.Add(this.referenceResourceStringBox);
            this.Controls.Add(this.label21);
            this.Controls.Add(this.chassisVSGResourceLabel);
            this.Controls.Add(this.numChannelsControl);
            this.Controls.Add(this.vsg2ResourceStringBox);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.vsg1ResourceStringBox);
            this.Controls.Add(this.vsg3ResourceStringBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.vsg4ResourceStringBox);
            this.Controls.Add(this.chassisResourceStringBox);
            this.Name = "MIMODemoProgram";
            this.Text = "MIMO M9381A Demo Tool";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MIMODemoProgram_FormClosing);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numChannelsControl)).EndInit();
            this.testSettingsPage.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.newSeqWf1RepetitionsControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.newSeqWf2RepetitionsControl)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.AnalogBox.ResumeLayout(false);
            this.AnalogBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AmpCh4_dBmControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AmpCh2_dBmControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AmpCh3_dBmControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Freq4MHzControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Freq3MHzControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Freq2MHzControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Amp_dBmControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FreqMHzControl)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.measurementPage.ResumeLayout(false);
            this.measurementPage.PerformLayout();
            this.hwConfigPage.ResumeLayout(false);
            this.hwConfigPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.maxVSGChannelsControl)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// Restores form control values from an XML state file. On any failure the exception text
        /// and the file path are shown and the form keeps its current values.
        /// </summary>
        private void loadGuiState(String fileName)
        {
            try
            {
                FormSerialisation.FormSerialisor.Deserialise(this, fileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Error Loading Saved State from:\n" + fileName + "\nCheck GUI Settings.");
            }
        }
        /// <summary>
        /// Enables the channel n resource box only when numChannels is at least n. Channel 2 to 4
        /// amplitudes are editable only with amplitude tracking off, since with it on
        /// readGuiControls derives them from channel 1; for example numChannels 3 with tracking off
        /// enables channels 2 and 3 and disables channel 4.
        /// </summary>
        private void setupForNumChannels()
        {
            if (numChannels > 1)
            {
                vsg2ResourceStringBox.Enabled = true;
            }
            else
            {
                vsg2ResourceStringBox.Enabled = false;
            }
            if (numChannels > 2)
            {
                vsg3ResourceStringBox.Enabled = true;
            }
            else
            {
                vsg3ResourceStringBox.Enabled = false;
            }
            if (numChannels > 3)
            {
                vsg4ResourceStringBox.Enabled = true;
            }
            else
            {
                vsg4ResourceStringBox.Enabled = false;
            }
            if (!trackAmplitudeChangesCheckBox.Checked)
            {
                if (numChannels > 1)
                {
                    AmpCh2_dBmControl.Enabled = true;
                }
                else
                {
                    AmpCh2_dBmControl.Enabled = false;
                }
                if (numChannels > 2)
                {
                    AmpCh3_dBmControl.Enabled = true;
                }
                else
                {
                    AmpCh3_dBmControl.Enabled = false;
                }
                if (numChannels > 3)
                {
                    AmpCh4_dBmControl.Enabled = true;
                }
                else
                {
                    AmpCh4_dBmControl.Enabled = false;
                }
            }
            else
            {
                AmpCh2_dBmControl.Enabled = false;
                AmpCh3_dBmControl.Enabled = false;
                AmpCh4_dBmControl.Enabled = false;
            }
        }
        
        /// <summary>
        /// Runs one EVM measurement without auto-ranging, appends its elapsed time and shows the
        /// accumulated results.
        /// </summary>
        private void measureButton_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            testStatusLabel.Text = "Measuring";
            double[] ranges = new double[4];
            // Placeholder ranges; measEVM overwrites only the first numChannels entries, and only
            // when the VSA is in use.
            for( int i = 0; i < 4; i++){
                ranges[i] = -99;
            }
            // The stopwatch spans the whole of measEVM, including the wait for the acquisition,
            // and the footer is added even when measEVM did nothing.
            sw.Reset();
            sw.Start();
            measEVM(false, ref ranges);
            addResultsFooter("EVM speed: ", sw.ElapsedMilliseconds);
            testStatusLabel.Text = "Measurement Complete";
            // resultsString still holds earlier measurements, since only Init clears it, so the
            // box shows the whole history.
            resultsBox.Text = resultsString;
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// Does nothing unless the VSA application was chosen at init. It sets the demodulation
        /// measurement's channel centers from the form, optionally auto-ranges, reports each
        /// channel's range back through range, runs one acquisition and logs RMS EVM in dB.
        /// </summary>
        private void measEVM(bool performAutoRange, ref double[] range)
        {
            if (use89600VSA)
            {
                try
                {
                    // Used both as the results heading and, through tstName, as the test name in
                    // log headers.
                    tstName = "802.11ac 2SS 80 MHz BW";
                    addResultsHeader( tstName );
                    addResultsHeader( "Frequency = " + FreqMHzControl.Value.ToString( "0.0" ) + " MHz");
                    vsa.Measurements.SelectedItem = vsa.Measurements["demod"];
                    // Single acquisition rather than continuous, so Resume below starts one
                    // acquisition that WaitForMeasurementDone can wait on.
                    vsa.Measurements.SelectedItem.IsContinuous = false;
                    // The controls hold MHz and the value is converted to Hz: 5200 MHz becomes
                    // 5.2e9.
                    vsa.Measurements.SelectedItem.Frequency.Channels[0].Center = (double)FreqMHzControl.Value * 1000000;
                    // Centers for channels 2 to 4 are set only for active channels; analyzer
                    // channels beyond numChannels keep their earlier centers.
                    if (numChannels > 1)
                    {
                        vsa.Measurements.SelectedItem.Frequency.Channels[1].Center = (double)Freq2MHzControl.Value * 1000000;
                    }
                    if (numChannels > 2)
                    {
                        vsa.Measurements.SelectedItem.Frequency.Channels[2].Center = (double)Freq3MHzControl.Value * 1000000;
                    }
                    if (numChannels > 3)
                    {
                        vsa.Measurements.SelectedItem.Frequency.Channels[3].Center = (double)Freq4MHzControl.Value * 1000000;
                    }
                    if( performAutoRange ){
                        // AutoRange runs before the ranges are read back below, so with it the
                        // caller receives the new ranges.
                        vsa.Measurements.SelectedItem.Input.Analog.AutoRange();
                    }
                    // range must hold at least numChannels entries; measureButton_Click passes
                    // four.
                    for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                    {
                        range[chanIdx] = vsa.Measurements.SelectedItem.Input.Analog.Channels[chanIdx].Range;
                    }
                    vsa.Measurements.SelectedItem.Resume();
                    // A timeout is reported but does not end the method: the EVM is still read
                    // from whatever data the trace holds.
                    try
                    {
                        vsa.Measurements.SelectedItem.WaitForMeasurementDone(3000);
                    }
                    catch (System.TimeoutException)
                    {
                        MessageBox.Show("Timeout measuring EVM");
                    }
                    // Summary item 2 of trace 4 is read as a percent string and parsed with the
                    // current culture.
                    string evmString = vsa.Display.Traces[4].MeasurementData.Summary(2).ToString(); // returns as % EVM
                    double evm = double.Parse( evmString );
                    // Converts percent EVM to dB: 1 % gives 20 * log10(0.01) = -40 dB, and 3.16 %
                    // gives about -30 dB.
                    evm = 20 * Math.Log10( evm / 100 );
                    logDataItem( "RMS EVM", "dB", "0.00", evm );
                }
                catch (Exception ex)
                {
                    // Any analyzer or parse failure is shown, and the results keep the two heading
                    // lines but no EVM line.
                    MessageBox.Show(ex.Message);
                }
            }
        }
        /// <summary>
        /// Opens the hardware, applies the form settings and loads waveforms and sequences, then
        /// switches the controls to their initialized state.
        /// </summary>
        private void initButton_Click(object sender, System.EventArgs e)
        {
            testStatusLabel.Text = "Initializing Hardware";
            this.Refresh();
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            // Channel count controls are locked while sessions are open; closing unlocks them.
            numChannelsControl.Enabled = false;
            maxVSGChannelsControl.Enabled = false;
            resultsBox.Text = "";
            resultsString = "";
            // The boxes are copied in first, but initHardware overwrites an entry for each source
            // it discovers.
            M9381resource[0] = vsg1ResourceStringBox.Text;
            M9381resource[1] = vsg2ResourceStringBox.Text;
            M9381resource[2] = vsg3ResourceStringBox.Text;
            M9381resource[3] = vsg4ResourceStringBox.Text;
            
            M9300resource = referenceResourceStringBox.Text;
            simulateHardware = simulateBox.Checked;
            
            examplesDirectory = "C:\\Program Files (x86)\\Agilent\\M938x\\Example Waveforms\\";

            applicationDirectory = Application.StartupPath + "\\";
            try
            {
                // Order matters: initHardware sets numChannels and opens the sessions,
                // setupForNumChannels then uses that count, and readGuiControls pushes the form's
                // RF settings to the open sessions.
                initHardware();
                setupForNumChannels();            
                readGuiControls();

                // With no waveform config file named, the built-in file pair for the channel count
                // is loaded and any sequence file name is dropped; otherwise the named waveform
                // file is loaded, followed by the sequence file if one is named.
                if (waveformConfigFileTextBox.Text.Length == 0)
                {
                    loadDefaultWaveforms();
                    sequenceConfigFileTextBox.Text = "";
                }
                else
                {
                    LoadWaveformsFromFile(waveformConfigFileTextBox.Text);
                    if (sequenceConfigFileTextBox.Text.Length != 0)
                    {
                        LoadSequencesFromFile(sequenceConfigFileTextBox.Text);
                    }
                    updateWaveformListUI();
                    updateSequenceListUI();
                }
                // Reached only when nothing above threw; initHardware shows its own errors and
                // returns normally, so a failure inside it does not keep this flag from being set.
                mInitComplete = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // The control changes below run whether or not init threw.
            testStatusLabel.Text = "Initialized";
            closeButton.Enabled = true;
            initButton.Enabled = false;
            simulateBox.Enabled = false;
            vsaChassisEnableCheckBox.Enabled = false;
            
            loadWaveformConfigFileButton.Enabled = true;
            loadSequencesFromConfigFileButton.Enabled = true;
            
            loadWaveformButton.Enabled = true;
            // Frequencies are unlocked for active channels only; channel 2 to 4 amplitudes were
            // already set by setupForNumChannels according to amplitude tracking.
            FreqMHzControl.Enabled = true;
            if (numChannels > 1)
            {
                Freq2MHzControl.Enabled = true;
            }
            if (numChannels > 2)
            {
                Freq3MHzControl.Enabled = true;
            }
            if (numChannels > 3)
            {
                Freq4MHzControl.Enabled = true;
            }
            Amp_dBmControl.Enabled = true;
            testStatusLabel.Text = "Initialization Complete";
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Closes all sessions and returns the controls to their pre-init state, including the VSA
        /// and channel-count controls locked at init.
        /// </summary>
        private void closeButton_Click(object sender, System.EventArgs e)
        {
            testStatusLabel.Text = "Closing Hardware";
            closePxiHardware();
            testStatusLabel.Text = "Press Init to Start";
            closeButton.Enabled = false;
            initButton.Enabled = true;
            simulateBox.Enabled = true;
            loadWaveformButton.Enabled = false;
            FreqMHzControl.Enabled = false;
            Freq2MHzControl.Enabled = false;
            Freq3MHzControl.Enabled = false;
            Freq4MHzControl.Enabled = false;
            Amp_dBmControl.Enabled = false;
            AmpCh2_dBmControl.Enabled = false;
            AmpCh3_dBmControl.Enabled = false;
            AmpCh4_dBmControl.Enabled = false;
            numChannelsControl.Enabled = true;
            vsaChassisEnableCheckBox.Enabled = true;
            useVSACheckBox.Enabled = true;
            maxVSGChannelsControl.Enabled = true;

            loadWaveformConfigFileButton.Enabled = false;
            loadSequencesFromConfigFileButton.Enabled = false;
        }

        /// <summary>
        /// Resets the controls and clears the list boxes and hardware details, saves the form
        /// state, then closes the hardware.
        /// </summary>
        private void MIMODemoProgram_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            testStatusLabel.Text = "Closing Hardware";
            this.Refresh();
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            numChannelsControl.Enabled = true;
            vsaChassisEnableCheckBox.Enabled = true;
            
            
            useVSACheckBox.Enabled = true;
            maxVSGChannelsControl.Enabled = true;
            
            closeButton.Enabled = false;
            initButton.Enabled = true;
            simulateBox.Enabled = true;
            loadWaveformButton.Enabled = false;

            waveformListBox.Items.Clear();
            sequenceListBox.Items.Clear();
            hardwareDetailsTextBox.Clear();

            loadWaveformConfigFileButton.Enabled = false;
            loadSequencesFromConfigFileButton.Enabled = false;

            // Same path the constructor loads from, so the next start resumes these settings.
            FormSerialisation.FormSerialisor.Serialise(this, Application.UserAppDataPath + "\\lastState.xml");
            
            closePxiHardware();
            
        }

        /// <summary>
        /// Handler for every RF control: re-evaluates which amplitude boxes are editable and sends
        /// all settings again. Setting a channel 2 to 4 control from readGuiControls raises this
        /// handler again, so readGuiControls is re-entered.
        /// </summary>
        private void M9381_ValueChanged(object sender, System.EventArgs e)
        {
            setupForNumChannels();
            readGuiControls();
        }
        /// <summary>
        /// NumericUpDown throws ArgumentOutOfRangeException for a value outside its Minimum and
        /// Maximum, so the shifted value is held at the nearer limit.
        /// </summary>
        private static decimal shiftWithinRange(NumericUpDown control, double delta)
        {
            // For example a value of -125 dBm shifted by -10 gives -135, which is held at the -130
            // minimum; the delta is converted to decimal first so the clamp compares decimals.
            return Math.Max(control.Minimum, Math.Min(control.Maximum, control.Value + (decimal)delta));
        }
        /// <summary>
        /// Sends every RF setting from the form to each active channel and applies it. Playback is
        /// stopped first, so a running waveform has to be started again afterwards. Before init
        /// and after close numChannels is 0, so the channel loops are skipped and only mFrequency
        /// and mAmplitude change.
        /// </summary>
        private void readGuiControls()
        {
            
            // Every settings change stops playback on each active channel; before init the loop is
            // empty and only the status label changes.
            stopPlayback();
            // mFrequency is updated before the tracked channels change, so when those changes
            // re-enter readGuiControls the nested call sees no difference. Example: channel 1 goes
            // from 5200 to 5210 MHz, deltaFreq is 10, channel 2 moves from 5200 to 5210, and the
            // nested call computes 5210 - 5210 = 0.
            double deltaFreq = (double)FreqMHzControl.Value - mFrequency;
            mFrequency = (double)FreqMHzControl.Value;
            // With tracking on, channels 2 to numChannels move by the same amount as channel 1,
            // keeping their offsets from it; with it off they keep their own values.
            if (trackFrequencyChangesCheckBox.Checked)
            {
                if (numChannels > 1)
                {
                    // For example, channel 2 at 5995 MHz plus 10 stops at 6000 MHz.
                    Freq2MHzControl.Value = shiftWithinRange(Freq2MHzControl, deltaFreq);
                }
                if (numChannels > 2)
                {
                    Freq3MHzControl.Value = shiftWithinRange(Freq3MHzControl, deltaFreq);
                }
                if (numChannels > 3)
                {
                    Freq4MHzControl.Value = shiftWithinRange(Freq4MHzControl, deltaFreq);
                }
            }
            double deltaAmplitude = (double)Amp_dBmControl.Value - mAmplitude;
            // As with frequency, mAmplitude is updated before the other amplitudes change, so
            // nested calls see zero. The sums are held within -130 to 19 dBm.
            mAmplitude = (double)Amp_dBmControl.Value;
            if (trackAmplitudeChangesCheckBox.Checked)
            {
                if (numChannels > 1)
                {
                    AmpCh2_dBmControl.Value = shiftWithinRange(AmpCh2_dBmControl, deltaAmplitude);
                }
                if (numChannels > 2)
                {
                    AmpCh3_dBmControl.Value = shiftWithinRange(AmpCh3_dBmControl, deltaAmplitude);
                }
                if (numChannels > 3)
                {
                    AmpCh4_dBmControl.Value = shiftWithinRange(AmpCh4_dBmControl, deltaAmplitude);
                }
            }
            // RF pulse support, default on
            AgM938xOutputPulseModeEnum pulseing = AgM938xOutputPulseModeEnum.AgM938xOutputPulseModeNotPulsed;
            if (pulseBlankingEnableCheckBox.Checked)
            {
                pulseing = AgM938xOutputPulseModeEnum.AgM938xOutputPulseModePulseOnWithTrigger;
            }
            // Pulse mode is written for all channels before the loop below calls Apply on each.
            for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
            {
                M9381[chanIdx].RF.OutputPulseMode = pulseing;
            }

            for (int chanIdx=0; chanIdx < numChannels; chanIdx++)
            {
                // The 1 GHz and -99 dBm starting values apply only to an index above 3.
                double freq = 1.0e9;
                switch (chanIdx)
                {
                    case 0:
                        // MHz from the control to Hz for the driver: 5200 becomes 5.2e9.
                        freq = (double)FreqMHzControl.Value * 1.0e6;
                        break;
                    case 1:
                        freq = (double)Freq2MHzControl.Value * 1.0e6;
                        break;
                    case 2:
                        freq = (double)Freq3MHzControl.Value * 1.0e6;
                        break;
                    case 3:
                        freq = (double)Freq4MHzControl.Value * 1.0e6;
                        break;
                }
                M9381[chanIdx].RF.Frequency = freq;
                double amp = -99;
                switch (chanIdx)
                {
                    case 0:
                        amp = (double)Amp_dBmControl.Value;
                        break;
                    case 1:
                        amp = (double)AmpCh2_dBmControl.Value;
                        break;
                    case 2:
                        amp = (double)AmpCh3_dBmControl.Value;
                        break;
                    case 3:
                        amp = (double)AmpCh4_dBmControl.Value;
                        break;
                }
                M9381[chanIdx].RF.Level = amp;
                // Output enable, modulation enable and PLL mode are shared by all channels; only
                // frequency and level differ per channel.
                M9381[chanIdx].RF.OutputEnabled = RfEnableControl.Checked;
                M9381[chanIdx].Modulation.Enabled = ModEnableControl.Checked;
                // Checked passes enum value 1 and unchecked passes 0.
                M9381[chanIdx].Modules.Synthesizer.PLLMode = (AgM938xSynthesizerPLLModeEnum)(narrowBWPLLCheckbox.Checked ? 1 : 0);
                // Apply is called once per channel after all its properties are set.
                M9381[chanIdx].Apply();
            } 
        }
        /// <summary>
        /// Replaces the instrument catalogs and both lists with the built-in WLAN waveform and
        /// sequence files for the active channel count; with a count outside 1 to 4 nothing is
        /// loaded. Selecting the first waveform at the end raises wfSelectionChanged, which can
        /// apply that waveform's frequencies.
        /// </summary>
        private void loadDefaultWaveforms()
        {
            waveformListBox.Items.Clear();
            sequenceListBox.Items.Clear();
            // LoadWaveformsFromFile below also stops and clears each channel's catalog before
            // loading.
            stopPlayback();
            
            switch (numChannels)
            {
                // The waveform file is loaded first: loading it clears all sequences, and the
                // sequences loaded next name its waveforms.
                case 1:
                    LoadWaveformsFromFile(@Application.StartupPath + "\\Support Files\\WLAN\\Single Channel Waveforms.csv");
                    LoadSequencesFromFile(@Application.StartupPath + "\\Support Files\\WLAN\\Single Channel Sequences.csv");
                    break;
                case 2:
                    LoadWaveformsFromFile(@Application.StartupPath + "\\Support Files\\WLAN\\Dual Channel Waveforms.csv");
                    LoadSequencesFromFile(@Application.StartupPath + "\\Support Files\\WLAN\\Dual Channel Sequences.csv");
                    break;
                case 3:
                    LoadWaveformsFromFile(@Application.StartupPath + "\\Support Files\\WLAN\\Three Channel Waveforms.csv");
                    LoadSequencesFromFile(@Application.StartupPath + "\\Support Files\\WLAN\\Three Channel Sequences.csv");
                    break;
                case 4:
                    LoadWaveformsFromFile(@Application.StartupPath + "\\Support Files\\WLAN\\Four Channel Waveforms.csv");
                    LoadSequencesFromFile(@Application.StartupPath + "\\Support Files\\WLAN\\Four Channel Sequences.csv");
                    break;
            }
            updateWaveformListUI();
            updateSequenceListUI();
            if (waveformListBox.Items.Count > 0)
            {
                waveformListBox.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Asks for one waveform file per active channel, uploads them to every channel under the
        /// alias in the name box, and plays if modulation is enabled.
        /// </summary>
        private void loadWaveformButton_Click(object sender, System.EventArgs e)
        {
            
            testStatusLabel.Text = "Loading User Waveforms";
            openFileDialog1.Filter="Signal Studio files (*.wfm)|*.wfm|WAVEFORM files (*.WAVEFORM)|*.WAVEFORM|All files (*.*)|*.*";
            // The name is cleared before channel 1, and by a cancel on any later dialog, so a
            // cancelled dialog leaves an empty name, which fails at FileInfo and is shown by the
            // catch below.
            openFileDialog1.FileName = "";
            openFileDialog1.Title = "Select waveform for Channel 1";
            openFileDialog1.ShowDialog();

            wfFileChan1Box.Text = openFileDialog1.FileName;
            if (numChannels > 1)
            {
                openFileDialog1.Title = "Select waveform for Channel 2";
                if (openFileDialog1.ShowDialog() != DialogResult.OK)
                {
                    openFileDialog1.FileName = "";
                }
                wfFileChan2Box.Text = openFileDialog1.FileName;
            }
            if (numChannels > 2)
            {
                openFileDialog1.Title = "Select waveform for Channel 3";
                if (openFileDialog1.ShowDialog() != DialogResult.OK)
                {
                    openFileDialog1.FileName = "";
                }
                wfFileChan3Box.Text = openFileDialog1.FileName;
            }
            if (numChannels > 3)
            {
                openFileDialog1.Title = "Select waveform for Channel 4";
                if (openFileDialog1.ShowDialog() != DialogResult.OK)
                {
                    openFileDialog1.FileName = "";
                }
                wfFileChan4Box.Text = openFileDialog1.FileName;
            }

            try
            {
                // FileInfo objects are made only for active channels; later channels' entries stay
                // null and are not read, since the loops below also stop at numChannels.
                FileInfo fileInfo1 = new FileInfo(wfFileChan1Box.Text);
                FileInfo fileInfo2 = null;
                if (numChannels > 1)
                {
                    fileInfo2 = new FileInfo(wfFileChan2Box.Text);
                }
                FileInfo fileInfo3 = null;
                if (numChannels > 2)
                {
                    fileInfo3 = new FileInfo(wfFileChan3Box.Text);
                }
                FileInfo fileInfo4 = null;
                if (numChannels > 3)
                {
                    fileInfo4 = new FileInfo(wfFileChan4Box.Text);
                }
                      
                for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                {
                    // Each channel is stopped before its catalog is changed.
                    M9381[chanIdx].Modulation.Stop();
                }
                
                // Only bare file names are kept: every channel's file is read from channel 1's
                // folder, so with channel 1 at C:\a\x.wfm, channel 2's C:\b\y.wfm is read as
                // C:\a\y.wfm.
                ArrayList fileNames = new ArrayList();
                for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                {
                    string filename = "";
                    switch (chanIdx)
                    {
                        case 0:
                            filename = fileInfo1.Name;
                            break;
                        case 1:
                            filename = fileInfo2.Name;
                            break;
                        case 2:
                            filename = fileInfo3.Name;
                            break;
                        case 3:
                            filename = fileInfo4.Name;
                            break;
                    }
                    fileNames.Add(filename);
                }
                // No frequencies are stored for these waveforms, so getFreq returns -999 for them
                // and selecting one leaves the channel frequencies alone.
                ArrayList freqs = new ArrayList();
                // LoadWaveforms removes any waveform with the same alias first, then appends a new
                // entry to waveforms even if an entry with that alias already exists.
                LoadWaveforms(M9381, newWaveformNameTextBox.Text, fileInfo1.DirectoryName + "\\", fileNames, freqs);

                if (ModEnableControl.Checked)
                {
                    // Plays whatever the list boxes currently select, which may differ from the
                    // waveform just loaded; the list is rebuilt only afterwards.
                    playWaveform();
                }
                testStatusLabel.Text = "Waveform " + newWaveformNameTextBox.Text + " Loaded chan 1: " + fileInfo1.Name;
                if (numChannels > 1)
                {
                    testStatusLabel.Text += " chan 2: " + fileInfo2.Name;
                }
                if (numChannels > 2)
                {
                    testStatusLabel.Text += " chan 3: " + fileInfo3.Name;
                }
                if (numChannels > 3)
                {
                    testStatusLabel.Text += " chan 4: " + fileInfo4.Name;
                }

                updateWaveformListUI();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            
            // Overwrites the loaded or error status set above.
            testStatusLabel.Text = "User Waveforms Finished Loading";
        }
        /// <summary>
        /// Stops modulation on each active channel. An exception ends the loop early and is shown;
        /// the status label is set in either case.
        /// </summary>
        private void stopPlayback()
        {
            try
            {
                for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                {
                    M9381[chanIdx].Modulation.Stop();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            testStatusLabel.Text = "Waveform playback stopped";
        }
        /// <summary>
        /// Starts the selected waveform or sequence on all active channels together. It stops the
        /// channels, plays a zero waveform while each channel runs a power search, applies the
        /// search results, arms every channel on external trigger with the waveform or sequence,
        /// then fires one trigger from the reference.
        /// </summary>
        private void playWaveform()
        {
                // Cannot create a sequence while playing ARB
            try
            {
                stopPlayback();
                String zerosHandle = "";
                String seqName = "";
                int playIdx = 0;
                if (continuousRadioButton.Checked)
                {
                    // List indices are shifted by one, so 0 means nothing selected; playIdx - 1 is
                    // the list position again.
                    playIdx = waveformListBox.SelectedIndex + 1;
                }
                else
                {
                    playIdx = sequenceListBox.SelectedIndex + 1;            
                    // With no sequence selected SelectedItem is null, so this call fails into the
                    // catch below.
                    seqName = sequenceListBox.SelectedItem.ToString();
                }

                if (continuousRadioButton.Checked)
                {
                    // The waveform list selection is read only in waveform mode. With nothing
                    // selected, SelectedItem is null and the call fails into the catch below.
                    mWaveformHandle = waveformListBox.SelectedItem.ToString();
                    // Waveform mode uploads a shared waveform named zeros on every channel below;
                    // sequence mode uses the zero waveform createSequence already made for that
                    // sequence, named Seq1zeros for Seq1.
                    zerosHandle = "zeros";
                }
                else
                {
                    zerosHandle = seqName + "zeros";
                }
                // Short pause after stopping; the same 100 ms pause follows each start below.
                System.Threading.Thread.Sleep(100);

                double rmsValue = 0;
                double scaleFactor = 0;
                double sampleRate = 0;
                AgM938xMarkerEnum pulseMarkerSelection = AgM938xMarkerEnum.AgM938xMarkerNone;
                AgM938xMarkerEnum alcMarkerSelection = AgM938xMarkerEnum.AgM938xMarkerNone;

                if (continuousRadioButton.Checked)
                {
                    for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                    {
                        // Reads the selected waveform's sample rate, RMS and scale from each
                        // channel, so that channel's zeros waveform is uploaded with the same
                        // values.
                        M9381[chanIdx].Modulation.IQ.ArbInformation(mWaveformHandle,
                                                        out sampleRate,
                                                        out rmsValue,
                                                        out scaleFactor,
                                                        out alcMarkerSelection,
                                                        out pulseMarkerSelection);
                        createZerosWaveform( ref M9381[chanIdx], zerosHandle, sampleRate, rmsValue, scaleFactor);
                    }
                }
                else
                {
                    // Sequence mode uses channel 1's values stored when the sequence was created,
                    // at the sequence's list position.
                    rmsValue = (double)seqRMSValues[playIdx - 1];
                    scaleFactor = (double)seqScaleValues[playIdx - 1];
                }
                
                // play the waveform
                for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                {
                    // The zeros waveform starts at once on every channel, and the power search
                    // below runs while it plays.
                    M9381[chanIdx].Modulation.PlayArb(zerosHandle, AgM938xStartEventEnum.AgM938xStartEventImmediate);
                }
                System.Threading.Thread.Sleep(100);
               
                    for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                    {
                        // RF output is blanked while each search runs.
                        M9381[chanIdx].Calibration.PowerSearch.BlankRFDuringSearch = true;
                    }
                    double[] satRef = new double[numChannels];
                    double[] satLevel = new double[numChannels];
                    for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                    {
                        // Each channel returns its own reference and level, held per channel until
                        // they are applied.
                        M9381[chanIdx].Calibration.PowerSearch.DoPowerSearch( out satRef[chanIdx], out satLevel[chanIdx] );
                    }
                    // Playback stops before the results are applied, and the final start below is
                    // armed on the trigger rather than immediate.
                    stopPlayback();
                    System.Threading.Thread.Sleep(100);
                    for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                    {
                        M9381[chanIdx].Calibration.PowerSearch.UsePowerSearchResult( satRef[chanIdx], satLevel[chanIdx] );
                    }
                   
                // The reference's output trigger destination is first set to front panel trigger 2
                // and applied, then set to the enum value triggerToSource + 2 with a 0.0001 s (100
                // microsecond) pulse and applied again.
                M9300.ReferenceBase2.ProgrammableOutputTrigger2.Destination = Agilent.AgM9300.Interop.AgM9300TriggerEnum.AgM9300TriggerFrontPanelTrigger2;
                M9300.Apply();
                M9300.ReferenceBase2.ProgrammableOutputTrigger2.Destination = (Agilent.AgM9300.Interop.AgM9300TriggerEnum)(triggerToSource+2);
                M9300.ReferenceBase2.ProgrammableOutputTrigger2.PulseWidth = 0.0001;
                M9300.Apply();

                if (continuousRadioButton.Checked)
                {
                    for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                    {
                        // Channels are armed on external trigger, so none starts yet.
                        M9381[chanIdx].Modulation.PlayArb(mWaveformHandle, AgM938xStartEventEnum.AgM938xStartEventExternalTrigger);
                    }
                    System.Threading.Thread.Sleep(100);
                }
                else
                {
                    for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                    {
                        // The sequence's stored scale is set on each channel before play.
                        M9381[chanIdx].Modulation.Scale = scaleFactor;
                    }
                    for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                    {
                        M9381[chanIdx].Modulation.Sequence.Play(seqName, AgM938xStartEventEnum.AgM938xStartEventExternalTrigger);
                    }
                    System.Threading.Thread.Sleep(100);
                }
                // Fired once, only after every channel has been armed.
                M9300.ReferenceBase2.ProgrammableOutputTrigger2.GenerateTrigger();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // Set even after a failure, which has already been shown.
            testStatusLabel.Text = "Waveform playback initiated";
        }
        /// <summary>
        /// Replaces the named waveform on one channel with nine zero values at the given sample
        /// rate and RMS; any waveform of that name is removed first so the upload takes its place.
        /// Both callers stop playback before calling it.
        /// </summary>
        private void createZerosWaveform(ref Agilent.AgM938x.Interop.IAgM938xEx vsg, String wfName, double sampleRate, double rmsValue, double scaleFactor)
        {
            double[] zeros = { 0, 0, 0, 0, 0, 0, 0, 0, 0 };

            // Cannot create a sequence while playing ARB
            vsg.Modulation.IQ.RemoveArb(wfName);

            vsg.Modulation.IQ.UploadArbDoubles(wfName, ref zeros, sampleRate, rmsValue, 1);
        }
        /// <summary>
        /// Discovers chassis devices, sets numChannels, opens the reference and channel sessions,
        /// optionally starts or attaches to the VSA application, and writes initial RF, trigger,
        /// modulation and PLL settings to every channel. Each stage catches and shows its own
        /// exceptions, so later stages still run after a failure.
        /// </summary>
        public void initHardware()
        {
            int errorCode = -1;
            string errorDescription = string.Empty;
            bool idQuery = true;
            bool resetDevice = false;
            // Both option strings carry the simulate flag; driver tracing is on for the channels
            // and off for the reference.
            string optionString = string.Format("QueryInstrStatus=true, Simulate={0}, M9381Setup= Model=M9381A, Trace=true",
                                                simulateHardware ? "true" : "false");
            string optionString2 = string.Format("QueryInstrStatus=true, Simulate={0}, M9300Setup= Model=, Trace=false",
                                                 simulateHardware ? "true" : "false");
            
            // The VSA choice is fixed here; the box stays disabled until Close.
            use89600VSA = useVSACheckBox.Checked;
            useVSACheckBox.Enabled = false;

            // New empty lists each init, so entries from an earlier session are dropped.
            waveforms = new ArrayList();
            sequences = new ArrayList();

            try
            {
                ResponseLogger logger = new ResponseLogger();
                // A failed software check is only reported; init continues.
                Agilent.Autobot.Lib.Prereq.PrereqChecker.SystemSupportsMinimumSoftware(logger);
                if (!logger.Passed)
                {
                    MessageBox.Show("Recommended software versions not met: " + logger.ToString());
                }

                Agilent.Autobot.Lib.VirtualChassis[] chassisArray = VirtualChassisBuilder.VirtualizePxiDevices();
                bool foundM9300A = false;
                int count = 0;
                // Each chassis adds its index and device counts to the hardware details box.
                foreach (Agilent.Autobot.Lib.VirtualChassis chassis in chassisArray)
                {
                    hardwareDetailsTextBox.Text = hardwareDetailsTextBox.Text + "Chassis " + count + System.Environment.NewLine;
                    chassis.IdentifyDevices();
                    if (chassis.Sources.Count > 0)
                    {
                        hardwareDetailsTextBox.Text = hardwareDetailsTextBox.Text + "Number of M9381A VSGs: " + chassis.Sources.Count + System.Environment.NewLine;
                        // Every chassis that has sources overwrites numChannels, so the last such
                        // chassis decides it. Example: 3 sources with a maximum of 4 gives 3, and
                        // 6 sources with a maximum of 4 gives 4.
                        numChannels = (int)Math.Min(chassis.Sources.Count, maxVSGChannelsControl.Value);
                    }
                    if (chassis.Receivers.Count > 0)
                    {
                        hardwareDetailsTextBox.Text = hardwareDetailsTextBox.Text + "Number of M9391A VSAs: " + chassis.Receivers.Count + System.Environment.NewLine;
                    }
                    // The chassis is configured and its trigger routing set up, then closed again
                    // before the sources' settings are read.
                    chassis.ConfigureChassis();
                    chassis.SetupDevice(logger = new ResponseLogger());
                    if (!logger.Passed)
                    {
                        MessageBox.Show("Failure routing triggers on chassis: " + logger.ToString());
                    }
                    chassis.CloseDevice();

                     // sourceCount starts again at 0 for each chassis, and sources beyond the
                     // maximum channel count are not read.
                     int sourceCount = 0;
                    foreach( Agilent.Autobot.Lib.VirtualSource source in chassis.Sources ){
                        sourceExtTrig[sourceCount] = source.ExtTrigInput;
                        sourceALCTrig[sourceCount] = source.AlcHoldTrig;
                        if (source.UseReferenceListenTrig)
                        {
                            referenceListenTrig[sourceCount] = source.ReferenceListenTrig;
                        }
                        // Discovered addresses replace the addresses copied from the form.
                        M9381resource[sourceCount] = source.GetVisaAddress();
                        sourceCount++;
                        if (sourceCount == maxVSGChannelsControl.Value)
                        {
                            break;
                        }
                    }

                    // A reference is looked for only in a chassis that has sources;
                    // triggerToSource changes only if that reference uses a backplane trigger.
                    if (sourceCount > 0)
                    {
                        Agilent.Autobot.Lib.VirtualReference vsgRef = chassis.GetSlot10Ref();
                        if (vsgRef != null)
                        {
                            if (vsgRef.UseBackplaneExtTrig)
                            {
                                triggerToSource = vsgRef.BackplaneExtTrig;
                            }
                            M9300resource = vsgRef.GetVisaAddress();
                            foundM9300A = true;
                        }
                    }
                    count++;
                }

                // Session objects are created only for active channels; higher entries stay null.
                for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                {
                    M9381[chanIdx] = new Agilent.AgM938x.Interop.AgM938x();
                }

                // The reference object is created in every case but initialized only if one was
                // found; closePxiHardware closes it only when it reports Initialized.
                M9300 = new Agilent.AgM9300.Interop.AgM9300();
                if (foundM9300A)
                {
                    M9300.Initialize(M9300resource, idQuery, resetDevice, optionString2);
                    // Drains the reference's error queue, printing each entry to the console,
                    // until it reports code 0.
                    do
                    {
                        M9300.Utility.ErrorQuery(out errorCode, out errorDescription);
                        if (errorCode != 0)
                            System.Console.WriteLine(errorDescription);

                    } while (errorCode != 0);
                }
                for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                {
                    // Initialize the M9381A
                    M9381[chanIdx].Initialize(M9381resource[chanIdx], idQuery, resetDevice, optionString);
                    hardwareDetailsTextBox.Text = hardwareDetailsTextBox.Text + "VSG address = " + M9381resource[chanIdx] + " initialized" + System.Environment.NewLine;
                    do
                    {
                        M9381[chanIdx].Utility.ErrorQuery(out errorCode, out errorDescription);
                        if (errorCode != 0)
                            System.Console.WriteLine(errorDescription);

                    } while (errorCode != 0);
                }
                // With no sources found numChannels stays as it was, 0 on a first init, and no
                // channel is opened.
                if (numChannels < 1)
                {
                    hardwareDetailsTextBox.Text += "No hardware found.";
                }

                for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                {
                    // Gives the driver hints for the ALC and external trigger lines, using the
                    // line numbers the chassis routing reported for this source.
                    M9381[chanIdx].System.PXIResources.AddHint("M9311A", "M9310A", "ALC TRIGGER", AgM938xPXIResourceTypeEnum.AgM938xPXIResourceTypeTTL_TRIGGER, (AgM938xPXIResourcesEnum)sourceALCTrig[chanIdx]);
                    M9381[chanIdx].System.PXIResources.AddHint("M9301A", "M9311A", "EXTERNAL TRIGGER", AgM938xPXIResourceTypeEnum.AgM938xPXIResourceTypeTTL_TRIGGER, (AgM938xPXIResourcesEnum)sourceExtTrig[chanIdx]);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error initializing hardware: " + ex.Message);
            }
            if (use89600VSA)
            {
                try
                {
                    // A null result leads to starting a new instance with Create(true, null, null,
                    // -1); only that case sets vsaIsCreated.
                    vsa = ApplicationFactory.Create();
                    vsaIsCreated = false;

                    if (vsa == null)
                    {
                        // got a null Application, let's create a new Application
                        // and set it to visible		
                        vsa = ApplicationFactory.Create(true, null, null, -1);

                        vsaIsCreated = true;
                    }

                    // bring the Application to the front
                    vsa.IsVisible = true;
                    // set the Application title
                    vsa.Title = "MIMO PXI VSA Demo";

                    // Uses the first hardware configuration, turns off automatic calibration,
                    // presets the display, resets measurements and leaves the selected measurement
                    // paused in single mode, so measEVM starts each acquisition itself.
                    HardwareConfiguration hw = vsa.Hardware.Configurations[0];
                    Calibration cal = hw.Calibration;

                    cal.IsAutoCalibrateEnabled = false;
                    vsa.Display.Preset();
                    vsa.Measurements.Reset();
                    vsa.Measurements.SelectedItem.Pause();
                    vsa.Measurements.SelectedItem.IsContinuous = false;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error initializing 89600 VSA software: " + ex.Message);
                }
            }

            try
            {
                // ALC Setup- default to off for now since we can't measure the amplitude
                for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                {
                    M9381[chanIdx].ALC.Enabled = false;
                }
                // RF Setup
                bool enable_output = RfEnableControl.Checked;
                // RF output and modulation enables come from the form checkboxes.
                for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                {
                    M9381[chanIdx].RF.OutputEnabled = enable_output;
                }

                // RF pulse support
                AgM938xOutputPulseModeEnum pulseing = AgM938xOutputPulseModeEnum.AgM938xOutputPulseModeNotPulsed;
                
                if (pulseBlankingEnableCheckBox.Checked)
                {
                    pulseing = AgM938xOutputPulseModeEnum.AgM938xOutputPulseModePulseOnWithTrigger;
                }
                for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                {
                    M9381[chanIdx].RF.OutputPulseMode = pulseing;
                }
                for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                {
                    // Each channel listens on the trigger line from chassis routing offset by 2,
                    // with positive slope, 0.5 level, 50 ohm termination, 0.01 holdoff and abort
                    // on timeout.
                    M9381[chanIdx].Triggers.ExternalTrigger.Configure(enableOutput: true, holdoff: 0.01, level: 0.5, 
                            slope: AgM938xTriggerSlopeEnum.AgM938xTriggerSlopePositive, trigIn: (AgM938xTriggerEnum)referenceListenTrig[chanIdx]+2, 
                            termination: AgM938xTriggerTerminationEnum.AgM938xTriggerTermination50Ohm, timeoutDelay: 10000, timeout: AgM938xTimeoutModeEnum.AgM938xTimeoutModeTimeoutAbort);
                }

                // Modulation Setup
                bool enable_modulation = ModEnableControl.Checked;
                for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                {
                    M9381[chanIdx].Modulation.Enabled = enable_modulation;
                }

                for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                {
                    M9381[chanIdx].Modules.Synthesizer.PLLMode = (AgM938xSynthesizerPLLModeEnum)(narrowBWPLLCheckbox.Checked ? 1 : 0);
                }
            }
            catch (Exception ex)
            {
                // Failures while configuring channels are shown; init still returns normally.
                MessageBox.Show(ex.Message);
            }
            
        }
        /// <summary>
        /// Closes and drops only sessions that exist and are initialized; channels beyond
        /// numChannels are not touched. The VSA title is always cleared, but the application is
        /// quit only if this program started it. numChannels then goes back to 0, as before init.
        /// </summary>
        public void closePxiHardware()
        {
            try
            {
                // This loop runs before numChannels is reset below, because it needs the count of
                // sessions that were opened.
                for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                {
                    if (M9381[chanIdx] != null && M9381[chanIdx].Initialized)
                    {
                        M9381[chanIdx].Close();
                        M9381[chanIdx] = null;
                    }
                }
                if (M9300 != null && M9300.Initialized)
                {
                    M9300.Close();
                    M9300 = null;
                }
                if (use89600VSA)
                {
                    // The title is cleared in any case; a VSA application started elsewhere stays
                    // open.
                    vsa.Title = "";
                    if( vsaIsCreated )
                    {
                        vsa.Quit();
                    }
                }
                mInitComplete = false;
                numChannels = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Builds a sequence that plays waveformName numReps times followed by one pass of a zero
        /// waveform made for it, after removing any sequence of that name. Each AddStep is followed
        /// by the segment and repetition count for that step.
        /// </summary>
        public void createSequence(ref Agilent.AgM938x.Interop.IAgM938xEx vsg, String sequenceName, String waveformName, int numReps)
        {
            vsg.Modulation.Sequence.Remove(sequenceName);
            
            // The zeros name is the sequence name plus zeros, the same name playWaveform builds in
            // sequence mode: Seq1 gives Seq1zeros.
            String zerosName = sequenceName + "zeros";

            double rmsValue = 0;
            double scaleFactor = 0;
            double sampleRate = 0;
            AgM938xMarkerEnum pulseMarkerSelection = AgM938xMarkerEnum.AgM938xMarkerNone;
            AgM938xMarkerEnum alcMarkerSelection = AgM938xMarkerEnum.AgM938xMarkerNone;
            // The zero waveform copies this waveform's sample rate and RMS, and channel 1's RMS
            // and scale are kept for playback.
            vsg.Modulation.IQ.ArbInformation(waveformName,
                                            out sampleRate,
                                            out rmsValue,
                                            out scaleFactor,
                                            out alcMarkerSelection,
                                            out pulseMarkerSelection
                                            );
            // Stored only for channel 1's session, so one value per sequence is added whatever the
            // channel count.
            if (vsg.Equals(M9381[0]))
            {
                seqRMSValues.Add(rmsValue);
                seqScaleValues.Add(scaleFactor);
            }
            createZerosWaveform(ref vsg, zerosName, sampleRate, rmsValue, scaleFactor);

            vsg.Modulation.Sequence.Create(sequenceName);

            // The sequence's RMS power is taken from the waveform.
            vsg.Modulation.RmsPower = rmsValue;
            vsg.Modulation.Sequence.AddStep("Step1");
            
            vsg.Modulation.Sequence.AddSegment(waveformName);
            
            // From the form the count is 1 to 100000; from a sequence file it is whatever the
            // column holds.
            vsg.Modulation.Sequence.StepRepetitions = numReps;
            
            vsg.Modulation.Sequence.AddStep("Step2");
            
            vsg.Modulation.Sequence.AddSegment(zerosName);

            vsg.Modulation.Sequence.StepRepetitions = 1;
            
            vsg.Modulation.Sequence.NextStep("Step2");

            vsg.Modulation.Sequence.End();
        }
        /// <summary>
        /// Two-waveform version: waveformName1 numReps1 times, waveformName2 numReps2 times, then
        /// one pass of zeros. The zero waveform, the stored values and the sequence RMS power all
        /// come from waveformName1 only.
        /// </summary>
        public void createSequence(ref Agilent.AgM938x.Interop.IAgM938xEx vsg, String sequenceName, String waveformName1, int numReps1, String waveformName2, int numReps2)
        {
            vsg.Modulation.Sequence.Remove(sequenceName);

            String zerosName = sequenceName + "zeros";

            double rmsValue = 0;
            double scaleFactor = 0;
            double sampleRate = 0;
            AgM938xMarkerEnum pulseMarkerSelection = AgM938xMarkerEnum.AgM938xMarkerNone;
            AgM938xMarkerEnum alcMarkerSelection = AgM938xMarkerEnum.AgM938xMarkerNone;
            vsg.Modulation.IQ.ArbInformation(waveformName1,
                                            out sampleRate,
                                            out rmsValue,
                                            out scaleFactor,
                                            out alcMarkerSelection,
                                            out pulseMarkerSelection
                                            );
            if (vsg.Equals(M9381[0]))
            {
                seqRMSValues.Add(rmsValue);
                seqScaleValues.Add(scaleFactor);
            }
            createZerosWaveform(ref vsg, zerosName, sampleRate, rmsValue, scaleFactor);

            vsg.Modulation.Sequence.Create(sequenceName);

            vsg.Modulation.RmsPower = rmsValue;
            vsg.Modulation.Sequence.AddStep("Step1");

            vsg.Modulation.Sequence.AddSegment(waveformName1);

            vsg.Modulation.Sequence.StepRepetitions = numReps1;

            vsg.Modulation.Sequence.AddStep("Step2");

            vsg.Modulation.Sequence.AddSegment(waveformName2);

            vsg.Modulation.Sequence.StepRepetitions = numReps2;

            vsg.Modulation.Sequence.AddStep("Step3");

            vsg.Modulation.Sequence.AddSegment(zerosName);

            vsg.Modulation.Sequence.StepRepetitions = 1;

            vsg.Modulation.Sequence.NextStep("Step3");

            vsg.Modulation.Sequence.End();
        }
        
        /// <summary>
        /// Uploads one waveform file to a channel under arbReference, choosing the reader by text
        /// in the file name: .wfm or .SECUREWAVE is passed to the driver as a file, .WAVEFORM is
        /// read as big-endian 16-bit I/Q with .MARKERS and .HEADER companions, and .bin as
        /// little-endian doubles with .MARKERS and .ReadMe companions. The match is on text
        /// anywhere in the name, so x.wfm.bak takes the first branch, and a name matching none
        /// uploads nothing and raises no error.
        /// </summary>
        public void loadVsgWaveform(ref Agilent.AgM938x.Interop.IAgM938xEx vsg, String filePath, String fileName, String arbReference)
        {
            try
            {
                if (fileName.Contains(".wfm") || fileName.Contains(".SECUREWAVE"))
                {
                    vsg.Modulation.IQ.UploadArbAgilentFile(arbReference, filePath + fileName);
                }
                else
                {
                    if (fileName.Contains(".WAVEFORM"))
                    {
                        AgM938xMarkerEnum rfMarker;
                        AgM938xMarkerEnum alcMarker;
                        FileInfo fileInfo1 = new FileInfo(filePath + fileName);
                        long iqFileLength = fileInfo1.Length / 2;
                        FileStream stream2 = new FileStream(filePath + fileName, FileMode.Open);
                        BinaryReader reader2 = new BinaryReader(stream2);

                        // read in the complex samples
                        double[] complexSamples = new double[iqFileLength];
                        for (int m = 0; m < iqFileLength; m++)
                        {
                            byte[] temp2 = reader2.ReadBytes(2);
                            // The file's values are big-endian while BitConverter uses the
                            // machine's order, which on a little-endian machine means reversing
                            // the two bytes.
                            Array.Reverse(temp2);
                            // Scales a 16-bit value into -1 to just under 1: -32768 gives -1.0 and
                            // 16384 gives 0.5.
                            complexSamples[m] = (double)BitConverter.ToInt16(temp2, 0) / 32768;
                        }
                        reader2.Close();
                        stream2.Close();

                        String markersName = fileName.Replace(".WAVEFORM", ".MARKERS");
                        FileStream stream = new FileStream(filePath + markersName, FileMode.Open);
                        BinaryReader reader = new BinaryReader(stream);

                        // read in the markers
                        byte[] markerSamples = new byte[iqFileLength / 2];
                        // One marker byte per I/Q pair, read from the start of the markers file.
                        for (int z = 0; z < iqFileLength / 2; z++)
                        {
                            markerSamples[z] = reader.ReadByte();
                        }
                        reader.Close();
                        stream.Close();

                        //get parameters from the header file
                        String headerName = fileName.Replace(".WAVEFORM", ".HEADER");
                        FileStream stream3 = new FileStream(filePath + headerName, FileMode.Open);
                        BinaryReader reader3 = new BinaryReader(stream3);

                        // read in the sample rate
                        for (int z = 0; z < 50; z++)
                        {
                            // Header layout as read here: 50 skipped bytes, an 8-byte big-endian
                            // sample rate, 4 skipped bytes, the pulse marker byte, 1 skipped byte,
                            // the ALC marker byte, 8 skipped bytes, an 8-byte RMS and a 4-byte
                            // scale.
                            reader3.ReadByte();
                        }
                        byte[] temp = reader3.ReadBytes(8);
                        Array.Reverse(temp);
                        arbSampleRate = BitConverter.ToDouble(temp, 0);
                        // A negative sample rate is replaced with 125000000.
                        if (arbSampleRate < 0) { arbSampleRate = 125000000; }

                        // read in marker 1
                        for (int h = 0; h < 4; h++)
                        {
                            reader3.ReadByte();
                        }
                        Byte inByte = reader3.ReadByte();
                        // Marker numbers 1 to 4 select that marker; any other byte selects none.
                        switch (inByte)
                        {
                            case (1):
                                rfMarker = AgM938xMarkerEnum.AgM938xMarker1;
                                break;
                            case (2):
                                rfMarker = AgM938xMarkerEnum.AgM938xMarker2;
                                break;
                            case (3):
                                rfMarker = AgM938xMarkerEnum.AgM938xMarker3;
                                break;
                            case (4):
                                rfMarker = AgM938xMarkerEnum.AgM938xMarker4;
                                break;
                            default:
                                rfMarker = AgM938xMarkerEnum.AgM938xMarkerNone;
                                break;
                        }
                        // read in marker 2
                        reader3.ReadByte();
                        inByte = reader3.ReadByte();
                        switch (inByte)
                        {
                            case (1):
                                alcMarker = AgM938xMarkerEnum.AgM938xMarker1;
                                break;
                            case (2):
                                alcMarker = AgM938xMarkerEnum.AgM938xMarker2;
                                break;
                            case (3):
                                alcMarker = AgM938xMarkerEnum.AgM938xMarker3;
                                break;
                            case (4):
                                alcMarker = AgM938xMarkerEnum.AgM938xMarker4;
                                break;
                            default:
                                alcMarker = AgM938xMarkerEnum.AgM938xMarkerNone;
                                break;
                        }

                        //read in rms
                        for (int h = 0; h < 8; h++)
                        {
                            reader3.ReadByte();
                        }
                        temp = reader3.ReadBytes(8);
                        Array.Reverse(temp);
                        // The stored value is converted to dB with -20 * log10, so 0.5 gives about
                        // 6.02 and 1.0 gives 0.
                        arbRmsValue = -20 * Math.Log10(BitConverter.ToDouble(temp, 0));

                        //read in scalefactor
                        byte[] temp4 = reader3.ReadBytes(4);
                        Array.Reverse(temp4);
                        // The float is a percent: 70 gives 0.7, and a negative value becomes 0.9.
                        arbScale = BitConverter.ToSingle(temp4, 0) / 100;
                        if (arbScale < 0) { arbScale = 0.9; }

                        reader3.Close();
                        stream3.Close();

                        // The parsed values also stay in arbSampleRate, arbRmsValue and arbScale
                        // after the upload.
                        vsg.Modulation.IQ.UploadArbDoublesWithMarkers(arbReference,
                                       ref complexSamples,
                                       ref markerSamples,
                                       arbSampleRate,
                                       arbRmsValue,
                                       arbScale,
                                       rfMarker,
                                       alcMarker
                                       );

                    }
                    else if (fileName.Contains(".bin"))
                    {
                        AgM938xMarkerEnum rfMarker;
                        AgM938xMarkerEnum alcMarker;
                        FileInfo fileInfo1 = new FileInfo(filePath + fileName);
                        // Eight bytes per double, two doubles per sample: a 16000-byte file holds
                        // 2000 values and 1000 samples.
                        long iqFileLength = fileInfo1.Length / 8;
                        FileStream stream2 = new FileStream(filePath + fileName, FileMode.Open);
                        BinaryReader reader2 = new BinaryReader(stream2);
                        // read in the complex samples
                        double[] complexSamples = new double[iqFileLength];
                        for (int m = 0; m < iqFileLength; m++)
                        {
                            // BinaryReader reads little-endian doubles, so no byte reversal is
                            // needed here.
                            complexSamples[m] = reader2.ReadDouble();
                        }
                        reader2.Close();
                        stream2.Close();

                        String markersName = fileName.Replace(".bin", ".MARKERS");
                        FileStream stream = new FileStream(filePath + markersName, FileMode.Open);
                        BinaryReader reader = new BinaryReader(stream);

                        // read in the markers
                        byte[] markerSamples = new byte[iqFileLength / 2];
                        for (int z = 0; z < iqFileLength / 2; z++)
                        {
                            markerSamples[z] = reader.ReadByte();
                        }
                        reader.Close();
                        stream.Close();

                        //get parameters from the header file
                        String headerName = fileName.Replace(".bin", ".ReadMe");
                        System.IO.FileStream fileStream = new System.IO.FileStream(filePath + headerName, System.IO.FileMode.Open);
                        System.IO.TextReader textReader = new System.IO.StreamReader(fileStream);
                        // The ReadMe lines are read in a fixed order, sample rate, RMS in dB,
                        // pulse marker and ALC hold marker, each with its label removed and
                        // leading spaces trimmed; for example Sample Rate (Hz): 160000000 gives
                        // 1.6e8. Numbers are parsed with the current culture.
                        string value = textReader.ReadLine();
                        arbSampleRate = Convert.ToDouble(value.Replace("Sample Rate (Hz):", "").TrimStart(" ".ToCharArray()));
                        value = textReader.ReadLine();
                        arbRmsValue = Convert.ToDouble(value.Replace("RMS (dB):", "").TrimStart(" ".ToCharArray()));

                        // read in marker 1
                        value = textReader.ReadLine();
                        int rfMarkerChoice = Convert.ToInt32(value.Replace("Pulse Marker:", "").TrimStart(" ".ToCharArray()));
                        switch (rfMarkerChoice)
                        {
                            case (1):
                                rfMarker = AgM938xMarkerEnum.AgM938xMarker1;
                                break;
                            case (2):
                                rfMarker = AgM938xMarkerEnum.AgM938xMarker2;
                                break;
                            case (3):
                                rfMarker = AgM938xMarkerEnum.AgM938xMarker3;
                                break;
                            case (4):
                                rfMarker = AgM938xMarkerEnum.AgM938xMarker4;
                                break;
                            default:
                                rfMarker = AgM938xMarkerEnum.AgM938xMarkerNone;
                                break;
                        }
                        // read in marker 2
                        value = textReader.ReadLine();
                        // Here the removed label includes its trailing space and no trim follows.
                        int alcHoldMarker = Convert.ToInt32(value.Replace("ALC Hold Marker: ", ""));
                        switch (alcHoldMarker)
                        {
                            case (1):
                                alcMarker = AgM938xMarkerEnum.AgM938xMarker1;
                                break;
                            case (2):
                                alcMarker = AgM938xMarkerEnum.AgM938xMarker2;
                                break;
                            case (3):
                                alcMarker = AgM938xMarkerEnum.AgM938xMarker3;
                                break;
                            case (4):
                                alcMarker = AgM938xMarkerEnum.AgM938xMarker4;
                                break;
                            default:
                                alcMarker = AgM938xMarkerEnum.AgM938xMarkerNone;
                                break;
                        }

                        textReader.Close();
                        fileStream.Close();
                        // The ReadMe supplies no scale, so the current arbScale is passed: 0.5 at
                        // start, or whatever the last .WAVEFORM header set.
                        vsg.Modulation.IQ.UploadArbDoublesWithMarkers(arbReference,
                                       ref complexSamples,
                                       ref markerSamples,
                                       arbSampleRate,
                                       arbRmsValue,
                                       arbScale,
                                       rfMarker,
                                       alcMarker
                                       );

                    }
                }
            }
            catch (Exception e)
            {
                // Errors are shown, not passed on; LoadWaveforms then asks the driver about the
                // name anyway.
                MessageBox.Show(e.Message);
            }
        }
        /// <summary>
        /// Uploads only a time window of a .WAVEFORM or .bin file, starting startTime seconds in
        /// and lasting timeToLoad seconds, under arbReference plus Short. A .wfm or .SECUREWAVE
        /// name is refused with an exception, which, like every other failure here, ends in a
        /// message box. Unlike loadVsgWaveform, negative header values are kept as read.
        /// </summary>
        public void loadShortVsgWaveform(ref Agilent.AgM938x.Interop.IAgM938xEx vsg, String filePath, String fileName, double startTime, double timeToLoad, String arbReference)
        {
            try
            {
                if (fileName.Contains(".wfm") || fileName.Contains(".SECUREWAVE"))
                {
                    throw new Exception("Can not load short version of Signal Studio Waveform");
                }
                else if (fileName.Contains(".WAVEFORM"))
                {
                    AgM938xMarkerEnum rfMarker;
                    AgM938xMarkerEnum alcMarker;
                    String headerName = fileName.Replace(".WAVEFORM", ".HEADER");
                    FileStream stream3 = new FileStream(filePath + headerName, FileMode.Open);
                    BinaryReader reader3 = new BinaryReader(stream3);

                    // read in the sample rate
                    for (int z = 0; z < 50; z++)
                    {
                        reader3.ReadByte();
                    }
                    byte[] temp = reader3.ReadBytes(8);
                    Array.Reverse(temp);
                    arbSampleRate = BitConverter.ToDouble(temp, 0);

                    // read in marker 1
                    for (int h = 0; h < 4; h++)
                    {
                        reader3.ReadByte();
                    }
                    Byte inByte = reader3.ReadByte();
                    switch (inByte)
                    {
                        case (1):
                            rfMarker = AgM938xMarkerEnum.AgM938xMarker1;
                            break;
                        case (2):
                            rfMarker = AgM938xMarkerEnum.AgM938xMarker2;
                            break;
                        case (3):
                            rfMarker = AgM938xMarkerEnum.AgM938xMarker3;
                            break;
                        case (4):
                            rfMarker = AgM938xMarkerEnum.AgM938xMarker4;
                            break;
                        default:
                            rfMarker = AgM938xMarkerEnum.AgM938xMarkerNone;
                            break;
                    }
                    // read in marker 2
                    reader3.ReadByte();
                    inByte = reader3.ReadByte();
                    switch (inByte)
                    {
                        case (1):
                            alcMarker = AgM938xMarkerEnum.AgM938xMarker1;
                            break;
                        case (2):
                            alcMarker = AgM938xMarkerEnum.AgM938xMarker2;
                            break;
                        case (3):
                            alcMarker = AgM938xMarkerEnum.AgM938xMarker3;
                            break;
                        case (4):
                            alcMarker = AgM938xMarkerEnum.AgM938xMarker4;
                            break;
                        default:
                            alcMarker = AgM938xMarkerEnum.AgM938xMarkerNone;
                            break;
                    }

                    //read in rms
                    for (int h = 0; h < 8; h++)
                    {
                        reader3.ReadByte();
                    }
                    temp = reader3.ReadBytes(8);
                    Array.Reverse(temp);
                    arbRmsValue = -20 * Math.Log10(BitConverter.ToDouble(temp, 0));

                    //read in scalefactor
                    byte[] temp4 = reader3.ReadBytes(4);
                    Array.Reverse(temp4);
                    arbScale = BitConverter.ToSingle(temp4, 0) / 100;

                    reader3.Close();
                    stream3.Close();

                    // get the length of the waveform
                    FileInfo fileInfo1 = new FileInfo(filePath + fileName);
                    long iqFileLength = fileInfo1.Length / 2;
                    // Two values make one sample.
                    double originalTime = iqFileLength / 2 / arbSampleRate;
                    // A window that would run past the end is refused before any samples are read.
                    if (originalTime < (timeToLoad + startTime))
                    {
                        throw new Exception("Waveform shorter than requested time");
                    }
                    // Counts are in values, two per sample: 0.5 s at 1 MHz keeps 1,000,000 values,
                    // and a 0.2 s start skips 400,000 values of 2 bytes each.
                    iqFileLength = (int)(timeToLoad * arbSampleRate * 2);
                    int startIndex = (int)(startTime * arbSampleRate * 2);
                            
                    FileStream stream2 = new FileStream(filePath + fileName, FileMode.Open);
                    BinaryReader reader2 = new BinaryReader(stream2);
                    // read in the complex samples
                    double[] complexSamples = new double[iqFileLength];
                    for (int m = 0; m < startIndex; m++)
                    {
                        reader2.ReadBytes(2);
                    }
                    for (int m = 0; m < iqFileLength; m++)
                    {
                        byte[] temp5 = reader2.ReadBytes(2);
                        Array.Reverse(temp5);
                        complexSamples[m] = (double)BitConverter.ToInt16(temp5, 0) / 32768;
                    }
                    reader2.Close();
                    stream2.Close();

                    String markersName = fileName.Replace(".WAVEFORM", ".MARKERS");
                    FileStream stream = new FileStream(filePath + markersName, FileMode.Open);
                    BinaryReader reader = new BinaryReader(stream);

                    // read in the markers
                    byte[] markerSamples = new byte[iqFileLength / 2];
                    // Half as many marker bytes as values, one per sample.
                    for (int z = 0; z < iqFileLength / 2; z++)
                    {
                        markerSamples[z] = reader.ReadByte();
                    }
                    reader.Close();
                    stream.Close();

                    // Uploaded under a separate name, so a full waveform loaded under the plain
                    // alias is left in place.
                    vsg.Modulation.IQ.UploadArbDoublesWithMarkers(arbReference + "Short",
                                    ref complexSamples,
                                    ref markerSamples,
                                    arbSampleRate,
                                    arbRmsValue,
                                    arbScale,
                                    rfMarker,
                                    alcMarker
                                    );
                }
                else if (fileName.Contains(".bin"))
                {
                    AgM938xMarkerEnum rfMarker;
                    AgM938xMarkerEnum alcMarker;

                    //get parameters from the header file
                    String headerName = fileName.Replace(".bin", ".ReadMe");
                    System.IO.FileStream fileStream = new System.IO.FileStream(filePath + headerName, System.IO.FileMode.Open);
                    System.IO.TextReader textReader = new System.IO.StreamReader(fileStream);
                    string value = textReader.ReadLine();
                    arbSampleRate = Convert.ToDouble(value.Replace("Sample Rate (Hz):", "").TrimStart(" ".ToCharArray()));
                    value = textReader.ReadLine();
                    arbRmsValue = Convert.ToDouble(value.Replace("RMS (dB):", "").TrimStart(" ".ToCharArray()));

                    // read in marker 1
                    value = textReader.ReadLine();
                    int rfMarkerChoice = Convert.ToInt32(value.Replace("Pulse Marker:", "").TrimStart(" ".ToCharArray()));
                    switch (rfMarkerChoice)
                    {
                        case (1):
                            rfMarker = AgM938xMarkerEnum.AgM938xMarker1;
                            break;
                        case (2):
                            rfMarker = AgM938xMarkerEnum.AgM938xMarker2;
                            break;
                        case (3):
                            rfMarker = AgM938xMarkerEnum.AgM938xMarker3;
                            break;
                        case (4):
                            rfMarker = AgM938xMarkerEnum.AgM938xMarker4;
                            break;
                        default:
                            rfMarker = AgM938xMarkerEnum.AgM938xMarkerNone;
                            break;
                    }
                    // read in marker 2
                    value = textReader.ReadLine();
                    int alcHoldMarker = Convert.ToInt32(value.Replace("ALC Hold Marker: ", ""));
                    switch (alcHoldMarker)
                    {
                        case (1):
                            alcMarker = AgM938xMarkerEnum.AgM938xMarker1;
                            break;
                        case (2):
                            alcMarker = AgM938xMarkerEnum.AgM938xMarker2;
                            break;
                        case (3):
                            alcMarker = AgM938xMarkerEnum.AgM938xMarker3;
                            break;
                        case (4):
                            alcMarker = AgM938xMarkerEnum.AgM938xMarker4;
                            break;
                        default:
                            alcMarker = AgM938xMarkerEnum.AgM938xMarkerNone;
                            break;
                    }
                    textReader.Close();
                    fileStream.Close();

                    // get the length of the waveform
                    FileInfo fileInfo1 = new FileInfo(filePath + fileName);
                    // .bin values are 8 bytes each; the length check and window sizes then work as
                    // in the .WAVEFORM branch.
                    long iqFileLength = fileInfo1.Length / 8;
                    double originalTime = iqFileLength / 2 / arbSampleRate;
                    if (originalTime < (timeToLoad + startTime))
                    {
                        throw new Exception("Waveform shorter than requested time");
                    }
                    iqFileLength = (int)(timeToLoad * arbSampleRate * 2);
                    int startIndex = (int)(startTime * arbSampleRate * 2);
                    
                    FileStream stream2 = new FileStream(filePath + fileName, FileMode.Open);
                    BinaryReader reader2 = new BinaryReader(stream2);
                    // read in the complex samples
                    double[] complexSamples = new double[iqFileLength];
                    // Skips whole doubles up to the start of the window.
                    for (int m = 0; m < startIndex; m++)
                    {
                        reader2.ReadDouble();
                    }
                    for (int m = 0; m < iqFileLength; m++)
                    {
                        complexSamples[m] = reader2.ReadDouble();
                    }
                    reader2.Close();
                    stream2.Close();

                    String markersName = fileName.Replace(".bin", ".MARKERS");
                    FileStream stream = new FileStream(filePath + markersName, FileMode.Open);
                    BinaryReader reader = new BinaryReader(stream);

                    // read in the markers
                    byte[] markerSamples = new byte[iqFileLength / 2];
                    for (int z = 0; z < iqFileLength / 2; z++)
                    {
                        markerSamples[z] = reader.ReadByte();
                    }
                    reader.Close();
                    stream.Close();

                    vsg.Modulation.IQ.UploadArbDoublesWithMarkers(arbReference + "Short",
                                    ref complexSamples,
                                    ref markerSamples,
                                    arbSampleRate,
                                    arbRmsValue,
                                    arbScale,
                                    rfMarker,
                                    alcMarker
                                    );
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
        private void monitorButton_Click(object sender, System.EventArgs e)
        {
                
        }
		private void scaleOffsetBox_TextChanged(object sender, System.EventArgs e)
		{
		    
		}

		private void M9300ResourceStringBox_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void radioButton4_CheckedChanged(object sender, System.EventArgs e)
		{
		
		}

		private void groupBox1_Enter(object sender, System.EventArgs e)
		{
		
		}

        private void wfFileChan2Box_TextChanged(object sender, EventArgs e)
        {

        }

        private void AnalogBox_Enter(object sender, EventArgs e)
        {

        }

        private void label20_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Creates or overwrites the log file. If that fails, a message is shown and the same open
        /// is tried once more; an error from the second try goes to the caller.
        /// </summary>
        public void openDataLog(String filePath, String fileName)
        {
            String filename = System.IO.Path.Combine(filePath, fileName);

            try
            {
                logFile = new StreamWriter(filename, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + Environment.NewLine + "Is Log File open in Excel?");
                logFile = new StreamWriter(filename, false);
            }
        }
        /// <summary>
        /// Starts a new log: when logging, clears the four rows and seeds each with its first
        /// column, so data rows start empty under Step, and turns header generation on.
        /// </summary>
        public void createHeader(int numReps)
        {
            if (loggingData)
            {
                loggingString.Remove(0, loggingString.Length);
                loggingString.Append(",");
                generateHeader = true;
                headerString.Remove(0, headerString.Length);
                testHeaderString.Remove(0, testHeaderString.Length);
                freqHeaderString.Remove(0, freqHeaderString.Length);
                testHeaderString.Append("Test,");
                freqHeaderString.Append("Freq (MHz),");
                headerString.Append("Step,");
            }
            dutCount = numReps;
        }
        /// <summary>
        /// Logs parallel arrays item by item; dataNames sets the count, so the other arrays must be
        /// at least as long.
        /// </summary>
        public void logDataItems(string[] dataNames, string[] unitNames, string[] numFormats, double[] dataValues)
        {
            for (int i = 0; i < dataNames.Length; i++)
            {
                logDataItem(dataNames[i], unitNames[i], numFormats[i], dataValues[i]);
            }
        }
        /// <summary>
        /// Sends one value to up to three places: a line in the results text, a column in each
        /// header row, and a cell in the data row. For example RMS EVM, dB, 0.00 and -40.123 give
        /// the line RMS EVM     -40.12 dB.
        /// </summary>
        private void logDataItem(string dataName, string unitName, string numFormat, double dataValue)
        {
            if (updateResultWindow)
            {
                resultsString = resultsString + dataName + "     " + dataValue.ToString(numFormat) + " " + unitName + Environment.NewLine;
            }
            if (generateHeader)
            {
                headerString.Append(dataName + ",");
                freqHeaderString.Append(freqString + ",");
                testHeaderString.Append(tstName + ",");
            }
            if (loggingData)
            {
                loggingString.Append(dataValue.ToString(numFormat) + ",");
            }
        }
        /// <summary>
        /// Writes the text as given; callers add their own newlines.
        /// </summary>
        public void logLine(string dataLine)
        {
            logFile.Write(dataLine);
        }
        /// <summary>
        /// Closes the writer opened by openDataLog.
        /// </summary>
        public void closeDataLog()
        {
            logFile.Close();
        }
        public void addResultsHeader(string testName)
        {
            // Adds a blank line and the name with a colon; measEVM calls it twice, for the test
            // name and the frequency line.
            resultsString = resultsString + Environment.NewLine + testName + ":" + Environment.NewLine;
        }
        public void addResultsFooter(string testName, long testTime_ms)
        {
            // Each footer adds two columns to every row, the time and an empty spacer, matching
            // Time and a blank cell in the header.
            resultsString = resultsString + Environment.NewLine + testName + " Elapsed Time:  " + testTime_ms.ToString() + Environment.NewLine + Environment.NewLine;
            if (loggingData)
            {
                loggingString.Append(testTime_ms.ToString() + ",,");
            }
            if (generateHeader)
            {
                headerString.Append("Time,,");
                testHeaderString.Append(tstName + ",,");
                freqHeaderString.Append(",,");
            }
        }
        /// <summary>
        /// Counts tests and, when results are shown, adds a blank line between them.
        /// </summary>
        public void nextTest()
        {
            testIndex++;
            if (updateResultWindow)
            {
                resultsString +=  Environment.NewLine;
            }
        }
        /// <summary>
        /// The first time after createHeader, writes the three header rows and the summary rows; on
        /// every call it then appends the current data row and resets it.
        /// </summary>
        public void endDutLog()
        {
            if (loggingData)
            {
                if (generateHeader)
                {
                    testHeaderString.Append(Environment.NewLine);
                    logLine(testHeaderString.ToString());
                    freqHeaderString.Append(Environment.NewLine);
                    logLine(freqHeaderString.ToString());
                    headerString.Append(Environment.NewLine);
                    logLine(headerString.ToString());
                    generateHeader = false;
                    string start = headerString.ToString();
                    // The row ends with a comma before the newline, so the last split piece is
                    // only the newline and is not counted: Step,RMS EVM,Time,, plus a newline
                    // splits into 5 pieces and gives 4 headers.
                    string[] words = start.Split(',');
                    int numHeaders = words.Length - 1;
                    headerString.Remove(0, headerString.Length);
                    String[] letters = { "A", "B", "C", "D",
                                            "E", "F", "G", "H",
                                            "I", "J", "K", "L",
                                            "M", "N", "O", "P",
                                            "Q", "R", "S", "T",
                                            "U", "V", "W", "X",
                                            "Y", "Z" };
                    String[] alphabet = new string[numHeaders];
                    int offset = -1;
                    int offset2 = -1;
                    int curPos = 0;
                    // Builds spreadsheet column letters for each header: A to Z, then AA to AZ, BA
                    // and on, then three letters once two letters run out. Index 26 gives AA and
                    // index 27 gives AB.
                    for (int curAlpha = 0; curAlpha < numHeaders; curAlpha++)
                    {
                        if (offset2 < 0)
                        {
                            alphabet[curAlpha] = letters[curPos];
                        }
                        else if (offset < 0)
                        {
                            alphabet[curAlpha] = letters[offset2] + letters[curPos];
                        }
                        else
                        {
                            alphabet[curAlpha] = letters[offset] + letters[offset2] + letters[curPos];
                        }
                        curPos++;
                        if (curPos >= letters.Length)
                        {
                            curPos = 0;
                            offset2++;
                        }
                        if (offset2 >= letters.Length)
                        {
                            curPos = 0;
                            offset2 = 0;
                            offset++;
                        }
                    }

                    String[] calcs = { "MAX", "MIN", "AVERAGE", "STDEV", "RANGE" };
                    // Rows 1 to 3 are the header rows and rows 4 to 8 hold MAX, MIN, AVERAGE,
                    // STDEV and RANGE, so data starts at row 9: with dutCount 10 the formulas
                    // cover rows 9 to 19. RANGE is row 4 minus row 5, that is MAX minus MIN.
                    int firstFormula = 4 + calcs.Length;
                    int lastFormula = firstFormula + dutCount;
                    foreach (String calc in calcs)
                    {
                        headerString.Append(calc + ",");
                        // Column 0, Step, and the last header are skipped, and blank headers get
                        // an empty cell. With the 4 headers above, columns B and C get formulas
                        // such as =MAX(B9:B19).
                        for (int curHeader = 1; curHeader < numHeaders - 1; curHeader++)
                        {
                            if (words[curHeader] == "")
                            {
                                headerString.Append(",");
                            }
                            else if (calc != "RANGE")
                            {
                                headerString.Append("=" + calc + "(" + alphabet[curHeader] + firstFormula.ToString() + ":" + alphabet[curHeader] + lastFormula.ToString() + "),");
                            }
                            else
                            {
                                headerString.Append("=" + alphabet[curHeader] + "4-" + alphabet[curHeader] + "5,");
                            }
                        }
                        headerString.Append(Environment.NewLine);
                        logLine(headerString.ToString());
                        headerString.Remove(0, headerString.Length);
                    }
                }
                // The data row is written on every call and reset to its leading comma for the
                // next one.
                loggingString.Append(Environment.NewLine);
                logLine(loggingString.ToString());
                loggingString.Remove(0, loggingString.Length);
                loggingString.Append(",");
            }
        }

        private void WriteArray(String filePath, String fileName, double[] dataArray)
        {
            String filename = System.IO.Path.Combine(filePath, fileName);
            TextWriter logFile = new StreamWriter(filename, false);
          
            for (int m = 0; m < dataArray.Length; m++)
            {
                logFile.WriteLine(dataArray[m].ToString( "0.00" ) );
            }
            logFile.Close();
        }
        private void Write89600file(String filePath, String fileName, double[] dataArray, double centerFreq, double sampleRate)
        {
            String filename = System.IO.Path.Combine(filePath, fileName);
            TextWriter logFile = new StreamWriter(filename, false);
            logFile.WriteLine("InputCenter\t" + centerFreq.ToString());
            logFile.WriteLine("InputZoom\tTRUE");
            logFile.WriteLine("InputRefImped\t50.0");
            logFile.WriteLine("XStart\t0.0");
            logFile.WriteLine("XDelta\t" + (1/sampleRate).ToString());
            logFile.WriteLine("YScale\t1.0");
            for (int m = 0; m < dataArray.Length; m += 2)
            {
                logFile.WriteLine(dataArray[m].ToString( "0.000000" ) + "\t" + dataArray[m+1].ToString("0.000000"));
            }
            logFile.Close();
        }
        private void playWaveformButtonClicked(object sender, EventArgs e)
        {
            // Plays only after init with modulation and RF output both enabled; otherwise the
            // click does nothing.
            if (mInitComplete && ModEnableControl.Checked && RfEnableControl.Checked)
            {
                playWaveform();
            }
        }
        /// <summary>
        /// setupForNumChannels reads numChannels, not this control's value, so this only refreshes
        /// enable states.
        /// </summary>
        private void numChannelsChanged(object sender, EventArgs e)
        {
            setupForNumChannels();
        }
        private void vsaEnableChanged(object sender, EventArgs e)
        {
            setupForNumChannels();
        }

        private void Label2_Click(object sender, EventArgs e)
        {

        }
        private void enableDisplay(bool enableDisplay)
        {
            // Does nothing unless the VSA was chosen at init and created.
            if (use89600VSA && vsa != null)
            {
                vsa.IsVisible = enableDisplay;
            }
        }
        private void vsaDisplayEnableCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            enableDisplay(vsaDisplayEnableCheckBox.Checked);
        }
        /// <summary>
        /// Exactly one of the two lists is usable, matching the playback mode playWaveform reads.
        /// </summary>
        private void playbackModeChanged(object sender, EventArgs e)
        {
            if (continuousRadioButton.Checked)
            {
                waveformListBox.Enabled = true;
                sequenceListBox.Enabled = false;
            }
            else
            {
                sequenceListBox.Enabled = true;
                waveformListBox.Enabled = false;
            }

        }
        private void repsChanged(object sender, EventArgs e)
        {
            loadDefaultWaveforms();
        }

        
        /// <summary>
        /// Builds a sequence from one or two waveforms chosen in the combo boxes and loads it on
        /// all active channels under the name box text. Waveform 1 is required and waveform 2 is
        /// added only when selected. The new sequence is appended to the list without clearing it.
        /// </summary>
        private void createCustomSequence(object sender, EventArgs e)
        {
            try
            {
                string waveformName1 = "";
                string waveformName2 = "";
                if (newSeqWf1ComboBox.SelectedIndex > -1)
                {
                    waveformName1 = newSeqWf1ComboBox.SelectedItem.ToString();
                }
                if (newSeqWf2ComboBox.SelectedIndex > -1)
                {
                    waveformName2 = newSeqWf2ComboBox.SelectedItem.ToString();
                }
                if (waveformName1.Equals(""))
                {
                    MessageBox.Show("Please select a waveform before creating a seuqence.");
                }
                else
                {
                    string seqName = newSequenceNameTextBox.Text;
                
                    ArrayList sequenceSteps = new ArrayList();
                    sequenceSteps.Add(new SequenceStep(waveformName1, (int)newSeqWf1RepetitionsControl.Value));
                    if (!waveformName2.Equals(""))
                    {
                        sequenceSteps.Add(new SequenceStep(waveformName2, (int)newSeqWf2RepetitionsControl.Value));
                    }
                    // No frequencies are kept for custom sequences.
                    ArrayList freqs = new ArrayList();
                    LoadSequences(M9381, seqName, sequenceSteps, freqs);
                    updateSequenceListUI();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error creating custom sequence: " + ex.Message);
            }
        }

        /// <summary>
        /// Refills the combo box from the waveform list on each click, so it offers the waveforms
        /// loaded at that moment.
        /// </summary>
        private void clickWaveform1(object sender, EventArgs e)
        {
            ComboBox.ObjectCollection items = newSeqWf1ComboBox.Items;
            items.Clear();
            int numItems = waveformListBox.Items.Count;
            for (int i = 0; i < numItems; i++)
            {
                items.Add(waveformListBox.Items[i]);
            }
        }

        private void clickWaveform2(object sender, EventArgs e)
        {
            ComboBox.ObjectCollection items = newSeqWf2ComboBox.Items;
            items.Clear();
            int numItems = waveformListBox.Items.Count;
            for (int i = 0; i < numItems; i++)
            {
                items.Add(waveformListBox.Items[i]);
            }
        }

        /// <summary>
        /// Cancelling the dialog leaves everything already loaded in place.
        /// </summary>
        private void loadWaveformsFromConfigFileButtonClicked(object sender, EventArgs e)
        {
            testStatusLabel.Text = "Loading waveforms";
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            this.Refresh();
            string fileName = "";
            openFileDialog1.Filter = "Comma-Separated files (*.csv)|*.csv";
            openFileDialog1.FileName = "";
            openFileDialog1.InitialDirectory = Application.StartupPath + "\\Support Files";
            openFileDialog1.Title = "Select waveform config file";
            if (openFileDialog1.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            fileName = openFileDialog1.FileName;
            
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            this.Refresh();
            // Loading a waveform file clears every waveform and sequence, so the sequence list is
            // refreshed too and the sequence file name is dropped.
            LoadWaveformsFromFile(fileName);
            updateWaveformListUI();
            updateSequenceListUI();
            sequenceConfigFileTextBox.Text = "";
            System.Windows.Forms.Cursor.Current = Cursors.Default;
            testStatusLabel.Text = "Finished loading waveforms";
            waveformConfigFileTextBox.Text = fileName;
            this.Refresh();
        }

        private void loadSequencesFromConfigFileClicked(object sender, EventArgs e)
        {
            testStatusLabel.Text = "Loading Sequences";
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            this.Refresh();
            string fileName = "";
            openFileDialog1.Filter = "Comma-Separated files (*.csv)|*.csv";
            openFileDialog1.FileName = "";
            openFileDialog1.InitialDirectory = Application.StartupPath + "\\Support Files";
            openFileDialog1.Title = "Select sequence config file";
            if (openFileDialog1.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            fileName = openFileDialog1.FileName;

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            this.Refresh();

            
            // Only sequences are replaced; the waveforms they name must already be loaded.
            LoadSequencesFromFile(fileName);
            updateSequenceListUI();
            System.Windows.Forms.Cursor.Current = Cursors.Default;
            testStatusLabel.Text = "Finished loading waveforms";
            sequenceConfigFileTextBox.Text = fileName;
            this.Refresh();
        }

        /// <summary>
        /// When config frequencies are in use and waveform mode is on, sets each active channel's
        /// frequency from the selected waveform's entry, skipping channels whose value is not above
        /// 0.
        /// </summary>
        private void wfSelectionChanged(object sender, EventArgs e)
        {
            int freqIndex = 0;
            if (!useWaveformFrequenciesCheckBox.Checked)
            {
                return;
            }
            if (continuousRadioButton.Checked)
            {
                freqIndex = waveformListBox.SelectedIndex;
                bool curSetting = trackFrequencyChangesCheckBox.Checked;
                // Tracking is turned off while the values are set, so changing channel 1 does not
                // also shift channels 2 to 4, and restored afterwards. Each assignment still
                // raises M9381_ValueChanged, which stops playback and resends all settings.
                trackFrequencyChangesCheckBox.Checked = false;
                for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                {
                    if (getWaveformFreq(freqIndex, chanIdx) > 0)
                    {
                        switch (chanIdx)
                        {
                            case 0:
                                FreqMHzControl.Value = (decimal)getWaveformFreq(freqIndex, chanIdx);
                                break;
                            case 1:
                                Freq2MHzControl.Value = (decimal)getWaveformFreq(freqIndex, chanIdx);
                                break;
                            case 2:
                                Freq3MHzControl.Value = (decimal)getWaveformFreq(freqIndex, chanIdx);
                                break;
                            case 3:
                                Freq4MHzControl.Value = (decimal)getWaveformFreq(freqIndex, chanIdx);
                                break;
                        }
                    }
                }
                trackFrequencyChangesCheckBox.Checked = curSetting;
            }
            else
            {
                freqIndex = sequenceListBox.SelectedIndex + 1;
            }
        }

        private void wfFileChan3Box_TextChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Record for one loaded waveform: alias, folder, per-channel file names, the RMS, scale
        /// and sample rate read back from the driver, and optional per-channel frequencies in MHz.
        /// Only the alias and the frequencies are read back out.
        /// </summary>
        class WaveformEntry
        {
            private String arbName;
            private String filePath;
            private ArrayList fileName;
            private ArrayList rmsValue;
            private ArrayList scaleFactor;
            private ArrayList sampleRate;
            private ArrayList freqs;

            public WaveformEntry(String ArbName, String path, ArrayList name, ArrayList rmsValue, ArrayList scaleFactor, ArrayList sampleRate, ArrayList freqs)
            {
                arbName = ArbName;
                filePath = path;
                fileName = name;
                this.rmsValue = rmsValue;
                this.scaleFactor = scaleFactor;
                this.sampleRate = sampleRate;
                this.freqs = freqs;
            }
            public String getArbName()
            {
                return arbName;
            }
            /// <summary>
            /// Returns -999 when the entry has no frequencies; otherwise index must be below the
            /// count of frequencies.
            /// </summary>
            public double getFreq(int index)
            {
                if (freqs.Count > 0)
                {
                    return (double)freqs[index];
                }
                else
                {
                    return -999;
                }
                
            }

        }

        /// <summary>
        /// Also returns -999 for an index past the end of the list, or for -1 when nothing is selected.
        /// </summary>
        private double getWaveformFreq(int wfIdx, int chanIdx)
        {
            // -999 means no frequency; wfSelectionChanged applies a value only if it is above 0.
            if (wfIdx < 0 || waveforms.Count <= wfIdx)
            {
                return -999;
            }
            WaveformEntry wf = (WaveformEntry)waveforms[wfIdx];
            return wf.getFreq(chanIdx);
        }

        /// <summary>
        /// Record for one loaded sequence; only its name is read back, to fill the sequence list.
        /// </summary>
        class SequenceEntry
        {
            private String name;
            private ArrayList sequenceSteps;
            private ArrayList rmsValue;
            private ArrayList scaleFactor;
            private ArrayList sampleRate;
            private ArrayList freqs;
            public SequenceEntry(String name, ArrayList sequenceSteps, ArrayList rmsValue, ArrayList scaleFactor, ArrayList sampleRate, ArrayList freqs)
            {
                this.name = name;
                this.sequenceSteps = sequenceSteps;
                this.rmsValue = rmsValue;
                this.scaleFactor = scaleFactor;
                this.sampleRate = sampleRate;
                this.freqs = freqs;
            }
            public String getName()
            {
                return name;
            }

        }
        /// <summary>
        /// One sequence step: a waveform alias and how many times it repeats.
        /// </summary>
        class SequenceStep
        {
            private string arbName;
            private int numReps;
            public String getArbName()
            {
                return arbName;
            }
            public int getNumReps()
            {
                return numReps;
            }
            public SequenceStep(String name, int reps)
            {
                arbName = name;
                numReps = reps;
            }
        }
        /// <summary>
        /// Saves the form state to a user-chosen XML file; cancelling saves nothing.
        /// </summary>
        private void saveState(object sender, EventArgs e)
        {
            saveFileDialog1.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
            saveFileDialog1.InitialDirectory = Application.StartupPath;
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                FormSerialisation.FormSerialisor.Serialise(this, saveFileDialog1.FileName);
            }
        }
        /// <summary>
        /// Loads a user-chosen state file through loadGuiState; cancelling changes nothing.
        /// </summary>
        private void loadState(object sender, EventArgs e)
        {
            openFileDialog1.Title = "Select state file";
            openFileDialog1.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
            openFileDialog1.FileName = "";
            openFileDialog1.InitialDirectory = Application.StartupPath;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                loadGuiState(openFileDialog1.FileName);
            }
        }
        private void loadDefaultSettings(object sender, EventArgs e)
        {
            // Selections are cleared first, then the form is restored from Default.xml in the
            // program folder.
            waveformListBox.SelectedItem = null;
            sequenceListBox.SelectedItem = null;
            loadGuiState(Application.StartupPath + "\\Default.xml");
        }
        /// <summary>
        /// Rebuilds the list box from waveforms, so list positions match indices into waveforms.
        /// </summary>
        public void updateWaveformListUI()
        {
            waveformListBox.Items.Clear();
            foreach (WaveformEntry wf in waveforms)
            {
                waveformListBox.Items.Add(wf.getArbName());
            }
        }
        public void updateSequenceListUI()
        {
            // Rebuilds the sequence list from sequences in the same order.
            sequenceListBox.Items.Clear();
            foreach (SequenceEntry seq in sequences)
            {
                sequenceListBox.Items.Add(seq.getName());
            }
        }
		/// <summary>
		/// For each active channel, removes any waveform called name, uploads that channel's file
		/// from path under name and reads back its sample rate, RMS and scale; then appends one
		/// entry holding all channels' values. fileName needs at least numChannels entries.
		/// </summary>
		public void LoadWaveforms(Agilent.AgM938x.Interop.IAgM938xEx[] vsg, 
            String name,           
            String path,
			ArrayList fileName,
            ArrayList freqs)
		{
            ArrayList setRMSValues = new ArrayList();
            ArrayList setScaleValues = new ArrayList();
            ArrayList setSampleRateValues = new ArrayList();

            double rmsValue = 0;
            double scaleFactor = 0;
            double sampleRate = 0;
            AgM938xMarkerEnum pulseMarkerSelection = AgM938xMarkerEnum.AgM938xMarkerNone;
            AgM938xMarkerEnum alcMarkerSelection = AgM938xMarkerEnum.AgM938xMarkerNone;

            for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
            {
                // Removing first lets the upload reuse an alias the channel already holds.
                vsg[chanIdx].Modulation.IQ.RemoveArb(name);
                // loadVsgWaveform joins path and file name by plain concatenation, so path must
                // end with a separator.
                loadVsgWaveform(ref vsg[chanIdx], path, (String)fileName[chanIdx], name);
                vsg[chanIdx].Modulation.IQ.ArbInformation(name,
                                                out sampleRate,
                                                out rmsValue,
                                                out scaleFactor,
                                                out alcMarkerSelection,
                                                out pulseMarkerSelection
                                                );

                setRMSValues.Add(rmsValue);
                setScaleValues.Add(scaleFactor);
                setSampleRateValues.Add(sampleRate);
            }
            waveforms.Add(new WaveformEntry(name, path, fileName, setRMSValues, setScaleValues, setSampleRateValues, freqs));
		}
        /// <summary>
        /// On each active channel, stops modulation, removes any sequence called name and builds
        /// it: one step uses the single-waveform createSequence, anything more uses only the first
        /// two steps. RMS, scale and sample rate are read back from the first step's waveform, then
        /// one entry is appended to sequences.
        /// </summary>
        public void LoadSequences(Agilent.AgM938x.Interop.IAgM938xEx[] vsg,
            String name,
            ArrayList sequenceSteps,
            ArrayList freqs )
        {
            ArrayList setRMSValues = new ArrayList();
            ArrayList setScaleValues = new ArrayList();
            ArrayList setSampleRateValues = new ArrayList();
            double rmsValue = 0;
            double scaleFactor = 0;
            double sampleRate = 0;
            AgM938xMarkerEnum pulseMarkerSelection = AgM938xMarkerEnum.AgM938xMarkerNone;
            AgM938xMarkerEnum alcMarkerSelection = AgM938xMarkerEnum.AgM938xMarkerNone;
                
            for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
            {
                vsg[chanIdx].Modulation.Stop();
                vsg[chanIdx].Modulation.Sequence.Remove(name);
                if (sequenceSteps.Count == 1)
                {
                    createSequence(ref vsg[chanIdx], name, ((SequenceStep)sequenceSteps[0]).getArbName(), ((SequenceStep)sequenceSteps[0]).getNumReps());
                }
                else
                {
                    createSequence(ref vsg[chanIdx], name, ((SequenceStep)sequenceSteps[0]).getArbName(), ((SequenceStep)sequenceSteps[0]).getNumReps(),
                        ((SequenceStep)sequenceSteps[1]).getArbName(), ((SequenceStep)sequenceSteps[1]).getNumReps());
                }
                vsg[chanIdx].Modulation.IQ.ArbInformation(((SequenceStep)sequenceSteps[0]).getArbName(),
                                                out sampleRate,
                                                out rmsValue,
                                                out scaleFactor,
                                                out alcMarkerSelection,
                                                out pulseMarkerSelection
                                                );

                setRMSValues.Add(rmsValue);
                setScaleValues.Add(scaleFactor);
                setSampleRateValues.Add(sampleRate);
            }
            sequences.Add(new SequenceEntry(name, sequenceSteps, setRMSValues, setScaleValues, setSampleRateValues, freqs));

        }
        /// <summary>
        /// Clears every waveform and sequence, then loads one waveform per CSV line: alias, folder,
        /// one file name per active channel, then optionally one frequency in MHz per channel. With
        /// two channels, WF A,C:\wf\,a1.wfm,a2.wfm,5180,5200 loads a1 and a2 under WF A with
        /// frequencies 5180 and 5200.
        /// </summary>
        public void LoadWaveformsFromFile( String filename )
        {
            resetAllWaveformsAndSequences();
            TextReader textReader = null;
            try
            {
                FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);

                textReader = new StreamReader(fileStream);
                // Peek returns -1 at the end of the file, which ends the loop.
                while (textReader.Peek() > 0)
                {
                    string value = textReader.ReadLine();
                    string[] data = value.Split(',');
                    ArrayList fileNames = new ArrayList();
                    ArrayList freqs = new ArrayList();
                    for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                    {
                        fileNames.Add(data[2 + chanIdx]);
                    }
                    // Frequencies are read only when the line has more columns than alias, folder
                    // and file names; the if governs just the loop that follows.
                    if (data.Length > (numChannels + 2))
                    for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
                    {
                        // Frequency columns follow the file names: with two channels they are
                        // columns 4 and 5, counting from 0.
                        freqs.Add(Convert.ToDouble(data[2+numChannels+chanIdx]));
                    }
                    // GetFullPath resolves a relative folder against the current directory and
                    // keeps a trailing separator, to which the file name is appended.
                    LoadWaveforms(M9381, data[0], System.IO.Path.GetFullPath(data[1]), fileNames, freqs);
                }
                textReader.Close();
                fileStream.Close();
            }
            catch (Exception ex)
            {
                // A failing line ends the load: earlier lines stay loaded and later lines are
                // skipped.
                MessageBox.Show(ex.Message);
                if (textReader != null)
                {
                    textReader.Close();
                }
            }
        }
        /// <summary>
        /// Stops and clears the catalog on each active channel, then empties the waveform and
        /// sequence lists and the stored sequence values. Init must have run first, since the lists
        /// are created there.
        /// </summary>
        public void resetAllWaveformsAndSequences()
        {
            for (int chanIdx = 0; chanIdx < numChannels; chanIdx++)
            {
                M9381[chanIdx].Modulation.Stop();
                M9381[chanIdx].Modulation.ClearCatalog();
            }
            waveforms.Clear();
            sequences.Clear();
            seqRMSValues.Clear();
            seqScaleValues.Clear();
        }
        public void LoadSequencesFromFile(String filename)
        {
            // Only the lists are cleared. Sequences on the instruments stay until they are removed
            // by name or their catalog is cleared.
            sequences.Clear();
            seqRMSValues.Clear();
            seqScaleValues.Clear();

            // Errors opening the file are not caught here and go to the caller.
            FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);

            TextReader textReader = new StreamReader(fileStream);
            // Each line is name, waveform, repetitions, and optionally a second waveform and its
            // repetitions, for example Seq1,WF A,1000,WF B,10. A bad line is shown and skipped,
            // and reading goes on.
            while (textReader.Peek() > 0)
            {
                try
                {
                    string value = textReader.ReadLine();
                    string[] data = value.Split(',');
                    string name = data[0];
                    ArrayList sequenceSteps = new ArrayList();
                    sequenceSteps.Add(new SequenceStep(data[1], Convert.ToInt32(data[2])));
                    // An empty fourth column means a one-waveform sequence.
                    if (data.Length > 3 && !data[3].Equals(""))
                    {
                        sequenceSteps.Add(new SequenceStep(data[3], Convert.ToInt32(data[4])));
                    }
                    ArrayList freqs = new ArrayList();
                    LoadSequences(M9381, name, sequenceSteps, freqs);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            textReader.Close();
            fileStream.Close();
        }


    }
}
