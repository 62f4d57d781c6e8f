/*
 * Main window of a Windows Forms app that holds packet, streaming and trigger state and plots
 * voltage, current and temperature samples from flash pages on charts. The constructor builds the
 * controls and two save dialogs. The Load handler then fills the combo boxes from enums and fixed
 * lists, puts the program in the idle state, creates a 500 ms timer, sets the memory trackbar
 * range and builds the trigger helper from the default sample count. Each CreateGraph overload
 * resets a chart, hands the pages to a start or long plotter chosen by dataset type, then rescales
 * and repaints the chart. The plotters write every sample's time and readings into the voltage,
 * current and temperature series.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Timers;
using System.IO;
using System.Threading;
using Microsoft.Win32;

namespace NordaLia
{
    public partial class NordaLia : Form
    {
        #region Class Variables
        #region data containers
        // array of received packets
        public clsPacket[] pakArray = new clsPacket[32];
        // keeps track of index for current packet in array
        public int pakArrayIndex = -1;
        // variable that handles time offset between computer time and panel time
        public TimeSpan TimeOffset;
        public clsPacket[] packetList;
        #endregion
        #region mode tracker
        // tab view
        private const int TAB_MAIN = 0;
        /// <summary>
        /// Tab positions numbered 0 to 6 in steps of one, alongside TAB_MAIN.
        /// </summary>
        private const int TAB_RAW = 1;
        private const int TAB_STARTS = 2;
        private const int TAB_AVG = 3;
        private const int TAB_STREAM = 4;
        private const int TAB_SETTINGS = 5;
        private const int TAB_LOG = 6;
        public readonly string find_text = "FIND";
        #endregion
        #region calculated values for voltage, current and temperature
        private double VCalc = 0;
        private double ICalc = 0;
        private double TCalc = 0;
        #endregion
        #region RFIELD variable
        // RField value
        public double RField = 0;
        #endregion
        #region streaming variables and flags
        /// <summary>
        /// These public flags and counters all start false, zero or stopped. They are shared state
        /// that any code holding the form can read and change.
        /// </summary>
        public bool panelStreamingData = false;
        public bool panelWasStreamingData = false;
        public bool panelCmdMode = false;
        public bool streamingTrigger = false;
        public bool streamAfterPages = false;
        public bool firstPacket = true;
        public bool haveStart = false;
        public bool haveLong = false;
        // start up flag
        public bool startup = false;
        /// <summary>
        /// Starts at -1, which is below any real list index.
        /// </summary>
        private int prevStartsIndex = -1;
        public bool closingPort = false;
        //date and time info
        public bool haveHistory = false;
        public int pagesMissed = 0;
        public enumSamplingRate rateBeforeReset = enumSamplingRate.RATE_STOPPED;
        #endregion
        #region chart constants
        public int currentPolarity = 1;
        private const int CHART_AREA_VI = 0;
        private const int CHART_AREA_BOOL = 1;
        private const int CHART_AREA_TEMP = 1;
        #endregion
        #region window aftermath
        // our little sync counter
        public int SyncTimer = 0;
        // lockObject variable for access to txtbxLog
        private object LockThis = new object();
        /// <summary>
        /// Created in the Load handler, not in the constructor, so it is null until Load has run.
        /// </summary>
        public System.Timers.Timer timer;
        private bool tabcheck = false;
        /// <summary>
        /// Number of streaming samples. Populate_Streaming_Samples sets it from the selected combo
        /// box item and passes it to clsTriggering.
        /// </summary>
        private int StrPts;
        /// <summary>
        /// Starts at 0, and rates start at RATE_STOPPED, so the first comparison runs against these
        /// values.
        /// </summary>
        private ushort prev_seq_num = 0;
        public enumSamplingRate prev_rate = enumSamplingRate.RATE_STOPPED;
        private SaveFileDialog saveFileDialog;
        public frmUnlock unlock_form;
        public clsTriggering trig;
        public string LAST_START;
        public bool PANEL_SCALE;
        public bool CurrentSensorPresent = false;
        public bool PANEL_POLARITY = true;
        //cancel request flag
        public bool CANCEL_REQUEST = false;
        public int attemptCounter = 0;
        /// <summary>
        /// Upper limit that pairs with attemptCounter, which starts at 0.
        /// </summary>
        public int MAX_ATTEMPTS = 4; //random guess
        private int trig_file_num = 0;
        private SaveFileDialog saveTrigDialog;
        private string baseName;
        private string nextFileName;
        private StreamWriter trig_writer;
        #endregion
        #region mode enums
        /// <summary>
        /// Default modes at startup: voltage/current for streaming and starts, and
        /// voltage/current/temperature for long data.
        /// </summary>
        public STREAM_MODE streamMode = STREAM_MODE.VI;
        public START_MODE startMode = START_MODE.VI;
        public LONG_MODE longMode = LONG_MODE.VI_T;
        #endregion
        #endregion

        #region Controls
        /// <summary>
        /// Designer-created controls. None of them exist until InitializeComponent has run in the
        /// constructor, and the Load handler relies on that.
        /// </summary>
        private IContainer components = null;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private TabPage tabPageDebug;
        private Button btnPCClearCounters;
        private Button btnPCGetConfig;
        private Button btnPCClearStatus;
        private Button btnPCGetDevStatus;
        private Button btnPCGetFWVer;
        private Button btnPCGetPage;
        private Button btnPCEraseFlash;
        private Button btnPCSetConfig;
        private TextBox txtbxPageToGet;
        private Button btnPCGetCounters;
        private StatusStrip statusStrip1;
        public ToolStripStatusLabel toolStripStatus;
        public ToolStripProgressBar toolStripProgressBar1;
        public ToolStripStatusLabel lblLockStatus;
        public ToolStripStatusLabel lblTimeCurr;
        public BackgroundWorker bgwPackets;
        public BackgroundWorker bgwTriggering;
        private TabPage tabpageLog;
        public TextBox txtbxLog;
        private TabPage tabpageRawData;
        private SplitContainer splitContainer2;
        private Button btnGetStartTimes;
        private Button btnOpenFile;
        private Label label36;
        private Label label25;
        public Label lblPDTime;
        public Label lblPUTime;
        public Button btnExportStartToFile;
        public ListBox lstboxStarts;
        private TabPage tabpageSyncSettings;
        public Label lblCurrMaxRate;
        private Button btnBTSetMaxRate;
        private ComboBox cmbbxBTMaxRate;
        private GroupBox groupBox4;
        private Label label37;
        private Button btnOpenPort;
        private GroupBox groupBox3;
        private Label lblEstAvgOverwriteTime;
        private Label lblEstAvgSaveTime;
        public Label lblMaxSenseCurr;
        private Label label22;
        public ComboBox cmbbxLongPeriod;
        public TextBox txtbxShuntCurrent;
        public Label lblSyncType;
        private Label label29;
        public ComboBox cmbbxSyncType;
        private Button btnCalcEstTime;
        public Label lblEstStartsTime;
        public ComboBox cmbbxSamplingRate;
        private Label label14;
        private Label label11;
        public ComboBox cmbbxStarts;
        public TextBox txtbxLongPages;
        public TextBox txtbxStartsPages;
        public TrackBar trackbarMemUsage;
        private Button btnCommitSettingChanges;
        public Label lblSyncSpeed;
        public ComboBox cmbbxSyncPercent;
        public Label lblWLuCFWVer;
        private Label label43;
        public Label lblFirmwareRev;
        public Label label1;
        private TabControl tabControl;
        public Button btnExportLongToFile;
        public ListBox lstboxLongs;
        private Label labelSCR1_Off;
        private Label labelFDR;
        private Label labelSYNC;
        private Label label18;
        private Label label39;
        private Label label40;
        public Label labelPanelPolarity;
        private GroupBox groupBox2;
        private Label labelTwarning;
        private Label label23;
        private Label lblRfield25;
        private Label label24;
        private Label labelTfield;
        private Label label26;
        private Label labelVfield;
        private Label label27;
        private Label labelIfield;
        public Label labelUSBPort;
        private GroupBox groupBox5;
        private Label label45;
        private Label label44;
        private Label label15;
        private SplitContainer splitContainer4;
        private SplitContainer splitContainer5;
        private Label label46;
        private Label label47;
        public Label lblPartNumber;
        public Label lblLoops;
        private Label label31;
        private Label label30;
        private TabPage tabpagePanel;
        public Label label55;
        public Label label52;
        public Label label53;
        public Label label54;
        public Label label50;
        public Label label49;
        public Label label60;
        public Label label59;
        public Label label58;
        public Label label57;
        public Label label56;
        public Label label51;
        private Button btnSetRelays;
        public ComboBox cmbbxDRateIndex;
        private Button btnChangeDisplayRate;
        private Button btnSavePanelDisplay;
        private Button btnPanelReset;
        private Button btnClearFaults;
        private Label lblContrast;
        private Label label34;
        private TrackBar trackbarContrast;
        public GroupBox groupboxPanelControls;
        public CheckBox checkboxWarningFDR;
        public CheckBox checkboxRelay3FDR;
        public CheckBox checkboxRelay2FDR;
        public CheckBox checkboxRelay1FDR;
        public CheckBox checkboxWarningSync;
        public CheckBox checkboxRelay3Sync;
        public CheckBox checkboxRelay2Sync;
        public CheckBox checkboxRelay1Sync;
        public CheckBox checkboxWarningConnection;
        public CheckBox checkboxRelay3Connection;
        public CheckBox checkboxRelay2Connection;
        public CheckBox checkboxRelay1Connection;
        public CheckBox checkboxWarningCurrent;
        public CheckBox checkboxRelay3Current;
        public CheckBox checkboxRelay2Current;
        public CheckBox checkboxRelay1Current;
        public CheckBox checkboxWarningVoltage;
        public CheckBox checkboxRelay3Voltage;
        public CheckBox checkboxRelay2Voltage;
        public CheckBox checkboxRelay1Voltage;
        public CheckBox checkboxWarningTemp;
        public CheckBox checkboxRelay3Temp;
        public CheckBox checkboxRelay2Temp;
        public CheckBox checkboxRelay1Temp;
        public CheckBox checkboxWarningExciter;
        public CheckBox checkboxRelay3Exciter;
        public CheckBox checkboxRelay2Exciter;
        public CheckBox checkboxRelay1Exciter;
        public CheckBox checkboxRelay3Polarity;
        public CheckBox checkboxRelay2Polarity;
        public CheckBox checkboxRelay1Polarity;
        private Panel panel1;
        public Label lblPanelScale;
        private Button btnPanelScale;
        public Button btnGetPanelConfig;
        public Label lblPanelCurrSensePresent;
        public Label label61;
        public Label label38;
        public Label label28;
        private TabPage tabPageStreaming;
        public Chart chartStream2;
        private RadioButton radbtnStreamDoubleY;
        private RadioButton radbtnStreamSingleY;
        private GroupBox groupBox9;
        public RadioButton radbtnTrigSingle;
        public RadioButton radbtnTrigStop;
        public RadioButton radbtnTrigNormal;
        public RadioButton radbtnTrigFreerun;
        private GroupBox groupBox14;
        private Button btnOpenTrigFile;
        private Button btnSelBaseName;
        private Button btnTrigSetCommit;
        private ComboBox cmbbxStrSamples;
        private Label label68;
        private TextBox txtbxTrigOffset;
        private Label label69;
        private RadioButton radbtnTrigNeg;
        private RadioButton radbtnTrigPos;
        private Label label70;
        public TextBox txtbxTrigThresh;
        private GroupBox groupBox12;
        private Button btnForceTrig;
        private GroupBox groupBox6;
        private TabPage tabpageStartsPlot;
        private SplitContainer splitContainer1;
        private RadioButton radbtnStartsDoubleY;
        private RadioButton radbtnStartsSingleY;
        private Chart chartStart;
        public TabPage tabpageAvgPlot;
        private SplitContainer splitContainer3;
        private RadioButton radbtnLongsDoubleY;
        private RadioButton radbtnLongsSingleY;
        private Chart chartLong;
        private ComboBox cmbbxComPorts;
        private Button btnCancelRequest;
        public Button btnGetStartData;
        public Button btnGetSelLongPages;
        public Button btnRateToggle;
        private Label lblInvalidI;
        private Label lblInvalidT;
        private Label lblInvalidR;
        public ToolStripStatusLabel lblStreamingBaseFile;
        private ComboBox cmbbxTrigSource;
        private ComboBox cmbbxStreamingOptions;
        private Label label65;
        private Label label66;
        private ComboBox cmbbxStartOptions;
        private Label label67;
        public CheckBox checkboxPanelLight;
        private TextBox txtbxPanelResistance;
        private Button btnSetPanelResistance;
        private Label lblVoltageWarning;
        private Label label71;
        private Label labelDataGood;
        private Label label12;
        public Label lblCurrStartSection;
        public Label lblCurrLongSection;
        private Label label13;
        private Label lblCurrentWarning;
        public Label lblLongPages;
        public Label lblAvgOverwriteTime;
        public Label lblAvgSaveTime;
        private Label label10;
        private Label label35;
        private Label label8;
        private Label label19;
        public Label lblLongSecs;
        public Label label63;
        public Label label62;
        public Label label48;
        private TextBox txtbxPanelVoltageMax;
        private TextBox txtbxPanelCurrMax;
        private TextBox txtbxPanelTempMax;
        private Button btnSetPanelWarnings;
        private Label label7;
        public Label lblStartsPages;
        public Label lblNumStarts;
        private Label label9;
        private Label label16;
        private Label label17;
        public Label lblStartsTime;
        public Label lblTWarningValue;
        public Label lblIWarningValue;
        public Label lblVWarningValue;
        public Label labelHysteresis;
        private Button btnSetHysteresis;
        private TextBox txtbxHysteresis;
        private Button btnIQ;
        public TextBox txtbxLock_Time;
        public TextBox txtbxRel_Max_Cnt;
        private Button btnReboot;
        private Button btnGetMaxRate;
        private Label label72;
        public Label lblSlipTime;
        private TextBox txtbxVoltageMultiplier;
        private Label lblVoltageMultiplier;
        private Label label77;
        private Button btnVoltageMultiplier;
        private TextBox txtbxVoltageOffset;
        private Label lblVoltageOffset;
        private Label label75;
        private TextBox txtbxCurrentMultiplier;
        private Label lblCurrentMultiplier;
        private Label label73;
        private Button btnCurrentMultiplier;
        private TextBox txtbxCurrentOffset;
        private Label lblCurrentOffset;
        private Label label41;
        private Button btnRestoreVIDefaults;
        public Label label64;
        public Label lblRelayTime;
        public Label lblLockTime;
        public Label lblDispRate;
        public Label lblPanelBTAddress;
        private Label label76;
        private ToolStripStatusLabel toolStripStatusLabel2;
        public ToolStripStatusLabel labelRealTime;
        public Button btnGetDevInfo;
        public Button btnInvertCurrent;
        public Button btnProcessData;
        public Label lblWLModFWVer;
        private Label label20;
        private Label label21;
        public Label lblexcStd;
        public Button btnSaveSRDataToPanel;
        public Button btnGetSRDataFromPanel;
        public Label lblStartsSamplingRate;
        private GroupBox groupBox1;
        private Button btnEraseFlash;
        public Label lblDeviceTotHours;
        public Label label2;
        public Label label3;
        private Button btnClearCounters;
        public Label label4;
        public Label lblDeviceRelTrigs;
        public Label label5;
        public Label lblDeviceSyncTrigs;
        public Label lblDeviceStarts;
        private Button btnGetCounters;
        public Label label80;
        private Label label82;
        public Label lblRecordsTime;
        private PictureBox pictureBox1;
        public Label lblMinCurrent;
        public Label label84;
        private TextBox txtbxMinCurrent;
        protected RadioButton radbtnTrigRecDis;
        protected RadioButton radbtnTrigRecEn;
        private Button btnPanelFactoryReset;
        private TextBox txtbxNumRepeaters;
        public Button btnSetNumRepeaters;
        public Label lblNumRepeaters;
        private Label label32;
        private ComboBox cmbbxLongOptions;
        private Label label78;
        public Label lblPanelRevNumber;
        private Label label74;
        public Label lblPanelBTRevNumber;
        private GroupBox groupBox11;
        private GroupBox groupBox8;
        private GroupBox groupBox7;
        private GroupBox groupBox13;
        private GroupBox groupBox16;
        private GroupBox groupBox17;
        private GroupBox groupBox15;
        internal TextBox txtbxSyncRiteAddress;
        public Label lblRemoteAddress;
        internal TextBox txtbxRemoteAddress_input;
        private Button btnEstablishConnection;
        public Label label81;
        private Button btnSetRemoteAddress;
        private Button btnArchiveSettings;
        private Button btnResetAndScan;
        private TextBox txtbxAddressInfo;
        public Button btnSaveSRAddressInfo;
        public Label label6;
        private Button btnRebootSystem;
        public Button btnScrollToRecordedPage;
        public TextBox txtbxExcSTD;
        private Button btnExcSTD;
        #endregion

        public NordaLia()
        {
            // Must run first, because both dialogs and every later handler use controls that this
            // call creates.
            InitializeComponent();

            // The report dialog is limited to CSV files. The trigger dialog below gets no filter
            // here.
            saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "Comma separated files (*.csv)|*.csv";

            saveTrigDialog = new SaveFileDialog();
        }
        #region window load functions
        /// <summary>
        /// The order matters: the combo box population runs before fixComboBoxValues, and
        /// Populate_Streaming_Samples must run before anything reads trig or StrPts. Each Populate
        /// call appends items, so running Load again would add duplicate entries.
        /// </summary>
        private void NordaLia_Load(object sender, EventArgs e)
        {
            Populate_BT_Max_Rate();
            Populate_USB_Com_Ports();
            Populate_Streaming_Options();
            Populate_Trigger_Sources();
            Populate_Start_Options();
            Populate_Long_Options();
            Populate_Sampling_Rate();

            // Created once here and hidden at once, so later code can show and reuse the same
            // instance.
            unlock_form = new frmUnlock();
            unlock_form.Hide();

            //reset progress bar
            toolStripProgressBar1.Value = 0;

            // Sets the shared program state to idle before the timer or any data request exists.
            Common.setMode(PROGRAM_STATE.IDLE);
            // status and tcb are locals. Nothing shown keeps them after Load returns.
            clsStatusChecker status = new clsStatusChecker(10);
            TimerCallback tcb = status.CheckStatus;

            // A new System.Timers.Timer is not enabled, so Timer_Done does not run until something
            // starts it. Elapsed fires on a thread-pool thread unless SynchronizingObject is set,
            // so the handler runs off the UI thread.
            timer = new System.Timers.Timer();
            timer.Interval = 500;
            timer.Elapsed += new ElapsedEventHandler(Timer_Done);

            // Lets the trackbar cover every flash page count from 0 up to NUM_FLASH_PAGES.
            trackbarMemUsage.Minimum = 0;
            trackbarMemUsage.Maximum = NUM_FLASH_PAGES;

            // Builds trig with the default count, 1000, taken from the selected item.
            Populate_Streaming_Samples();

            fillVIValues();

            // Axis setup runs after the VI values are filled, before the user can plot anything.
            ChartLongAxisCheck();
            ChartStartAxisCheck();
            StreamingAxisCheck();

            // Runs last, after the items are loaded. Switching to DropDownList does not clear
            // existing items.
            fixComboBoxValues();
        }

        /// <summary>
        /// DropDownList stops typing into these six boxes, so a value can only be one of the listed
        /// items. The sampling rate, sample count and long option boxes are not changed here.
        /// </summary>
        private void fixComboBoxValues()
        {
            cmbbxTrigSource.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbbxStreamingOptions.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbbxStartOptions.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbbxComPorts.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbbxBTMaxRate.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbbxDRateIndex.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// Adds every enumSamplingRate value as an item, in the order Enum.GetValues returns them,
        /// which is sorted by underlying value. The enum values themselves are stored, so
        /// SelectedItem can be cast back to enumSamplingRate.
        /// </summary>
        private void Populate_Sampling_Rate()
        {
            foreach (enumSamplingRate rate in Enum.GetValues(typeof(enumSamplingRate)))
            {
                cmbbxSamplingRate.Items.Add(rate);
            }
        }
        /// <summary>
        /// Stores STREAM_MODE values themselves, so the selection casts straight back to the enum.
        /// No item is selected here.
        /// </summary>
        private void Populate_Streaming_Options()
        {
            foreach (STREAM_MODE option in Enum.GetValues(typeof(STREAM_MODE)))
                cmbbxStreamingOptions.Items.Add(option);
        }

        /// <summary>
        /// Fixed sample counts from 100 to 6000. They are boxed ints, which is why SelectedItem can
        /// be cast to int.
        /// </summary>
        private void Populate_Streaming_Samples()
        {
            cmbbxStrSamples.Items.Add(100);
            cmbbxStrSamples.Items.Add(200);
            cmbbxStrSamples.Items.Add(500);
            cmbbxStrSamples.Items.Add(1000);
            cmbbxStrSamples.Items.Add(1500);
            cmbbxStrSamples.Items.Add(2000);
            cmbbxStrSamples.Items.Add(3000);
            cmbbxStrSamples.Items.Add(6000);

            // Index 3 is the fourth item, 1000. So StrPts becomes 1000 and clsTriggering is built
            // with 1000.
            cmbbxStrSamples.SelectedIndex = 3;
            StrPts = (int)cmbbxStrSamples.SelectedItem;
            trig = new clsTriggering(StrPts);
        }

        /// <summary>
        /// Same pattern as the streaming options: enum values added unselected, in ascending value
        /// order.
        /// </summary>
        private void Populate_Start_Options()
        {
            foreach (START_MODE option in Enum.GetValues(typeof(START_MODE)))
                cmbbxStartOptions.Items.Add(option);
        }


        private void Populate_Long_Options()
        {
            foreach (LONG_MODE option in Enum.GetValues(typeof(LONG_MODE)))
                cmbbxLongOptions.Items.Add(option);
        }

        /// <summary>
        /// Selects the first item, which is the lowest-valued TRIG_SOURCE. If the enum had no
        /// values, setting index 0 would throw ArgumentOutOfRangeException.
        /// </summary>
        private void Populate_Trigger_Sources()
        {
            foreach (TRIG_SOURCE source in Enum.GetValues(typeof(TRIG_SOURCE)))
                cmbbxTrigSource.Items.Add(source);

            cmbbxTrigSource.SelectedIndex = 0;
        }
        #endregion

        #region Resize Functions
        private void NordaLia_Resize(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Returns the streaming chart control itself so code outside the form can draw on it.
        /// </summary>
        public Chart GetChartStreaming()
        {
            return this.chartStream2;
        }
        #endregion
        #region chart load functions
        /// <summary>
        /// Overload that takes a list of page indices. It plots only the AVERAGE type; any other
        /// type still resets, rescales and repaints the chart but adds no points.
        /// </summary>
        public void CreateGraph(Chart chart, clsFlashPage[] pages, DATASET_TYPE type, int[] list)
        {
            PlotReset(chart);
            if (type == DATASET_TYPE.AVERAGE)
            {
                CreateLongGraph(chart, pages, type, list);
            }
            // ResetAutoValues makes the chart recompute automatic axis ranges for the new points,
            // and Invalidate asks for a repaint.
            chart.ResetAutoValues();
            chart.Invalidate();
        }

        /// <summary>
        /// Overload for a contiguous page range from first to last. START goes to the start
        /// plotter, AVERAGE to the long plotter, and any other type leaves the chart reset and
        /// empty.
        /// </summary>
        public void CreateGraph(Chart chart, clsFlashPage[] pages, DATASET_TYPE type, int first, int last)
        {
            PlotReset(chart);
            if (type == DATASET_TYPE.START)
                CreateStartGraph(chart, pages, type, first, last);
            else if (type == DATASET_TYPE.AVERAGE)
                CreateLongGraph(chart, pages, type, first, last);
            chart.ResetAutoValues();
            chart.Invalidate();
        }

        /// <summary>
        /// Same as the range overload, except rate is passed on to the start plotter. For AVERAGE,
        /// rate is not passed to CreateLongGraph.
        /// </summary>
        public void CreateGraph(Chart chart, clsFlashPage[] pages, DATASET_TYPE type, int first, int last, double rate)
        {
            PlotReset(chart);
            if (type == DATASET_TYPE.START)
                CreateStartGraph(chart, pages, type, first, last, rate);
            else if (type == DATASET_TYPE.AVERAGE)
                CreateLongGraph(chart, pages, type, first, last);
            chart.ResetAutoValues();
            chart.Invalidate();
        }

        /// <summary>
        /// Plots the pages named in list, in list order. A repeated index adds that page's points
        /// twice, and an index outside pages throws. For each page, samples 0 to num_samples - 1
        /// are read, so num_samples must not exceed the length of data_pts.
        /// </summary>
        public void CreateLongGraph(Chart chart, clsFlashPage[] pages, DATASET_TYPE type, int[] list)
        {
            //save number of points to check for overflow
            int total_samples = 0;

            //this loop updates the x-axis lebels so that they are
            //differnt from the Start API page labels
            foreach (ChartArea area in chart.ChartAreas)
            {
                // Sets both the primary and secondary X axes of every area to month/day plus time
                // of day, for example 03/14 09:26:53.
                area.AxisX.LabelStyle.Format = "MM/dd HH:mm:ss";
                area.AxisX2.LabelStyle.Format = "MM/dd HH:mm:ss";
            }

            foreach (int i in list)
            {
                for (int k = 0; k < pages[i].num_samples; k++)
                {
                    //time stamp
                    chart.Series[SERIES_VOLTAGE].Points.AddXY(pages[i].data_pts[k].time, pages[i].data_pts[k].voltage);
                    // Each sample adds one point to each of the three series at the same X time.
                    // With 2 pages of 100 samples, each series gains 200 points and total_samples
                    // ends at 200.
                    chart.Series[SERIES_CURRENT].Points.AddXY(pages[i].data_pts[k].time, pages[i].data_pts[k].current);
                    chart.Series[SERIES_TEMP].Points.AddXY(pages[i].data_pts[k].time, pages[i].data_pts[k].temp_est);

                    total_samples++;
                }
            }
            // Forces a full garbage collection after the loops end.
            GC.Collect();
        }

        /// <summary>
        /// Range version of the long plotter. It walks page indices from first to last inclusive:
        /// first=2, last=4 plots pages 2, 3 and 4, while first greater than last plots nothing. An
        /// index outside pages throws.
        /// </summary>
        public void CreateLongGraph(Chart chart, clsFlashPage[] pages, DATASET_TYPE type, int first, int last)
        {
            //save number of points to check for overflow 
            int total_samples = 0;

            //this loop updates the x-axis lebels so that they are
            //differnt from the Start API page labels
            foreach (ChartArea area in chart.ChartAreas)
            {
                area.AxisX.LabelStyle.Format = "MM/dd HH:mm:ss";
                area.AxisX2.LabelStyle.Format = "MM/dd HH:mm:ss";
            }

            // Same per-sample steps as the list version, so page order on the chart follows
            // ascending index.
            for (int i = first; i <= last; i++)
            {
                for (int k = 0; k < pages[i].num_samples; k++)
                {
                    //time stamp
                    chart.Series[SERIES_VOLTAGE].Points.AddXY(pages[i].data_pts[k].time, pages[i].data_pts[k].voltage);
                    chart.Series[SERIES_CURRENT].Points.AddXY(pages[i].data_pts[k].time, pages[i].data_pts[k].current);
                    chart.Series[SERIES_TEMP].Points.AddXY(pages[i].data_pts[k].time, pages[i].data_pts[k].temp_est);

                    total_samples++;
                }
            }
            // As in the list version, a collection is forced once all pages have been added.
            GC.Collect();
        }
        #endregion
    }
}
