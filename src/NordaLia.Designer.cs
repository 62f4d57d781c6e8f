namespace NordaLia
{
    partial class NordaLia
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea2 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series3 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series4 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series5 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series6 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series7 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series8 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series9 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea3 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea4 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Series series10 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series11 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series12 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series13 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series14 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series15 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series16 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series17 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series18 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea5 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea6 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Series series19 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series20 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series21 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series22 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series23 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series24 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series25 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series26 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series27 = new System.Windows.Forms.DataVisualization.Charting.Series();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.lblLockStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelRealTime = new System.Windows.Forms.ToolStripStatusLabel();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabpagePanel = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbbxComPorts = new System.Windows.Forms.ComboBox();
            this.btnOpenPort = new System.Windows.Forms.Button();
            this.labelUSBPort = new System.Windows.Forms.Label();
            this.btnIQ = new System.Windows.Forms.Button();
            this.btnResetAndScan = new System.Windows.Forms.Button();
            this.btnPanelReset = new System.Windows.Forms.Button();
            this.btnReboot = new System.Windows.Forms.Button();
            this.btnRebootSystem = new System.Windows.Forms.Button();
            this.btnProcessData = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.lblNumRepeaters = new System.Windows.Forms.Label();
            this.txtbxNumRepeaters = new System.Windows.Forms.TextBox();
            this.btnSetNumRepeaters = new System.Windows.Forms.Button();
            this.groupboxPanelControls = new System.Windows.Forms.GroupBox();
            this.btnGetPanelConfig = new System.Windows.Forms.Button();
            this.btnSavePanelDisplay = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.lblPanelBTAddress = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblPanelRevNumber = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblPanelBTRevNumber = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblPanelCurrSensePresent = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblPanelScale = new System.Windows.Forms.Label();
            this.btnPanelScale = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.labelPanelPolarity = new System.Windows.Forms.Label();
            this.btnInvertCurrent = new System.Windows.Forms.Button();
            this.btnClearFaults = new System.Windows.Forms.Button();
            this.btnPanelFactoryReset = new System.Windows.Forms.Button();
            this.checkboxPanelLight = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.trackbarContrast = new System.Windows.Forms.TrackBar();
            this.lblContrast = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.cmbbxDRateIndex = new System.Windows.Forms.ComboBox();
            this.lblDispRate = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.txtbxLock_Time = new System.Windows.Forms.TextBox();
            this.lblLockTime = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.txtbxRel_Max_Cnt = new System.Windows.Forms.TextBox();
            this.lblRelayTime = new System.Windows.Forms.Label();
            this.btnChangeDisplayRate = new System.Windows.Forms.Button();
            this.groupBox17 = new System.Windows.Forms.GroupBox();
            this.label49 = new System.Windows.Forms.Label();
            this.label50 = new System.Windows.Forms.Label();
            this.label51 = new System.Windows.Forms.Label();
            this.label52 = new System.Windows.Forms.Label();
            this.label53 = new System.Windows.Forms.Label();
            this.checkboxRelay1FDR = new System.Windows.Forms.CheckBox();
            this.checkboxRelay2FDR = new System.Windows.Forms.CheckBox();
            this.checkboxRelay3FDR = new System.Windows.Forms.CheckBox();
            this.checkboxWarningFDR = new System.Windows.Forms.CheckBox();
            this.label54 = new System.Windows.Forms.Label();
            this.checkboxRelay1Exciter = new System.Windows.Forms.CheckBox();
            this.checkboxRelay2Exciter = new System.Windows.Forms.CheckBox();
            this.checkboxRelay3Exciter = new System.Windows.Forms.CheckBox();
            this.checkboxWarningExciter = new System.Windows.Forms.CheckBox();
            this.label55 = new System.Windows.Forms.Label();
            this.checkboxRelay1Temp = new System.Windows.Forms.CheckBox();
            this.checkboxRelay2Temp = new System.Windows.Forms.CheckBox();
            this.checkboxRelay3Temp = new System.Windows.Forms.CheckBox();
            this.checkboxWarningTemp = new System.Windows.Forms.CheckBox();
            this.label56 = new System.Windows.Forms.Label();
            this.checkboxRelay1Voltage = new System.Windows.Forms.CheckBox();
            this.checkboxRelay2Voltage = new System.Windows.Forms.CheckBox();
            this.checkboxRelay3Voltage = new System.Windows.Forms.CheckBox();
            this.checkboxWarningVoltage = new System.Windows.Forms.CheckBox();
            this.label57 = new System.Windows.Forms.Label();
            this.checkboxRelay1Current = new System.Windows.Forms.CheckBox();
            this.checkboxRelay2Current = new System.Windows.Forms.CheckBox();
            this.checkboxRelay3Current = new System.Windows.Forms.CheckBox();
            this.checkboxWarningCurrent = new System.Windows.Forms.CheckBox();
            this.label58 = new System.Windows.Forms.Label();
            this.checkboxRelay1Connection = new System.Windows.Forms.CheckBox();
            this.checkboxRelay2Connection = new System.Windows.Forms.CheckBox();
            this.checkboxRelay3Connection = new System.Windows.Forms.CheckBox();
            this.checkboxWarningConnection = new System.Windows.Forms.CheckBox();
            this.label59 = new System.Windows.Forms.Label();
            this.checkboxRelay1Sync = new System.Windows.Forms.CheckBox();
            this.checkboxRelay2Sync = new System.Windows.Forms.CheckBox();
            this.checkboxRelay3Sync = new System.Windows.Forms.CheckBox();
            this.checkboxWarningSync = new System.Windows.Forms.CheckBox();
            this.label60 = new System.Windows.Forms.Label();
            this.checkboxRelay1Polarity = new System.Windows.Forms.CheckBox();
            this.checkboxRelay2Polarity = new System.Windows.Forms.CheckBox();
            this.checkboxRelay3Polarity = new System.Windows.Forms.CheckBox();
            this.btnSetRelays = new System.Windows.Forms.Button();
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtbxPanelVoltageMax = new System.Windows.Forms.TextBox();
            this.lblVWarningValue = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.txtbxPanelCurrMax = new System.Windows.Forms.TextBox();
            this.lblIWarningValue = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.txtbxPanelTempMax = new System.Windows.Forms.TextBox();
            this.lblTWarningValue = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.txtbxMinCurrent = new System.Windows.Forms.TextBox();
            this.lblMinCurrent = new System.Windows.Forms.Label();
            this.btnSetPanelWarnings = new System.Windows.Forms.Button();
            this.label17 = new System.Windows.Forms.Label();
            this.txtbxHysteresis = new System.Windows.Forms.TextBox();
            this.btnSetHysteresis = new System.Windows.Forms.Button();
            this.labelHysteresis = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.txtbxPanelResistance = new System.Windows.Forms.TextBox();
            this.btnSetPanelResistance = new System.Windows.Forms.Button();
            this.label19 = new System.Windows.Forms.Label();
            this.txtbxExcSTD = new System.Windows.Forms.TextBox();
            this.btnExcSTD = new System.Windows.Forms.Button();
            this.lblexcStd = new System.Windows.Forms.Label();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.label20 = new System.Windows.Forms.Label();
            this.txtbxVoltageMultiplier = new System.Windows.Forms.TextBox();
            this.lblVoltageMultiplier = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.txtbxVoltageOffset = new System.Windows.Forms.TextBox();
            this.lblVoltageOffset = new System.Windows.Forms.Label();
            this.btnVoltageMultiplier = new System.Windows.Forms.Button();
            this.label22 = new System.Windows.Forms.Label();
            this.txtbxCurrentMultiplier = new System.Windows.Forms.TextBox();
            this.lblCurrentMultiplier = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.txtbxCurrentOffset = new System.Windows.Forms.TextBox();
            this.lblCurrentOffset = new System.Windows.Forms.Label();
            this.btnCurrentMultiplier = new System.Windows.Forms.Button();
            this.btnRestoreVIDefaults = new System.Windows.Forms.Button();
            this.btnArchiveSettings = new System.Windows.Forms.Button();
            this.tabpageRawData = new System.Windows.Forms.TabPage();
            this.lstboxStarts = new System.Windows.Forms.ListBox();
            this.btnGetStartTimes = new System.Windows.Forms.Button();
            this.btnGetStartData = new System.Windows.Forms.Button();
            this.btnExportStartToFile = new System.Windows.Forms.Button();
            this.label24 = new System.Windows.Forms.Label();
            this.lblPDTime = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.lblPUTime = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.lblCurrStartSection = new System.Windows.Forms.Label();
            this.lstboxLongs = new System.Windows.Forms.ListBox();
            this.btnGetSelLongPages = new System.Windows.Forms.Button();
            this.btnExportLongToFile = new System.Windows.Forms.Button();
            this.btnScrollToRecordedPage = new System.Windows.Forms.Button();
            this.label27 = new System.Windows.Forms.Label();
            this.lblCurrLongSection = new System.Windows.Forms.Label();
            this.btnCancelRequest = new System.Windows.Forms.Button();
            this.btnOpenFile = new System.Windows.Forms.Button();
            this.label28 = new System.Windows.Forms.Label();
            this.lblRecordsTime = new System.Windows.Forms.Label();
            this.tabpageStartsPlot = new System.Windows.Forms.TabPage();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.radbtnStartsSingleY = new System.Windows.Forms.RadioButton();
            this.radbtnStartsDoubleY = new System.Windows.Forms.RadioButton();
            this.label29 = new System.Windows.Forms.Label();
            this.cmbbxStartOptions = new System.Windows.Forms.ComboBox();
            this.chartStart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.tabpageAvgPlot = new System.Windows.Forms.TabPage();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.radbtnLongsSingleY = new System.Windows.Forms.RadioButton();
            this.radbtnLongsDoubleY = new System.Windows.Forms.RadioButton();
            this.label30 = new System.Windows.Forms.Label();
            this.cmbbxLongOptions = new System.Windows.Forms.ComboBox();
            this.chartLong = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.tabPageStreaming = new System.Windows.Forms.TabPage();
            this.chartStream2 = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.label31 = new System.Windows.Forms.Label();
            this.cmbbxStreamingOptions = new System.Windows.Forms.ComboBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.radbtnStreamSingleY = new System.Windows.Forms.RadioButton();
            this.radbtnStreamDoubleY = new System.Windows.Forms.RadioButton();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.radbtnTrigFreerun = new System.Windows.Forms.RadioButton();
            this.radbtnTrigNormal = new System.Windows.Forms.RadioButton();
            this.radbtnTrigSingle = new System.Windows.Forms.RadioButton();
            this.radbtnTrigStop = new System.Windows.Forms.RadioButton();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.label32 = new System.Windows.Forms.Label();
            this.cmbbxTrigSource = new System.Windows.Forms.ComboBox();
            this.label34 = new System.Windows.Forms.Label();
            this.cmbbxStrSamples = new System.Windows.Forms.ComboBox();
            this.label35 = new System.Windows.Forms.Label();
            this.txtbxTrigOffset = new System.Windows.Forms.TextBox();
            this.label36 = new System.Windows.Forms.Label();
            this.txtbxTrigThresh = new System.Windows.Forms.TextBox();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.radbtnTrigPos = new System.Windows.Forms.RadioButton();
            this.radbtnTrigNeg = new System.Windows.Forms.RadioButton();
            this.btnTrigSetCommit = new System.Windows.Forms.Button();
            this.btnForceTrig = new System.Windows.Forms.Button();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.radbtnTrigRecEn = new System.Windows.Forms.RadioButton();
            this.radbtnTrigRecDis = new System.Windows.Forms.RadioButton();
            this.btnSelBaseName = new System.Windows.Forms.Button();
            this.btnOpenTrigFile = new System.Windows.Forms.Button();
            this.tabpageSyncSettings = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnGetDevInfo = new System.Windows.Forms.Button();
            this.label37 = new System.Windows.Forms.Label();
            this.lblFirmwareRev = new System.Windows.Forms.Label();
            this.label38 = new System.Windows.Forms.Label();
            this.lblWLuCFWVer = new System.Windows.Forms.Label();
            this.label39 = new System.Windows.Forms.Label();
            this.lblWLModFWVer = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.txtbxSyncRiteAddress = new System.Windows.Forms.TextBox();
            this.label41 = new System.Windows.Forms.Label();
            this.lblRemoteAddress = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.txtbxRemoteAddress_input = new System.Windows.Forms.TextBox();
            this.btnSetRemoteAddress = new System.Windows.Forms.Button();
            this.btnEstablishConnection = new System.Windows.Forms.Button();
            this.label44 = new System.Windows.Forms.Label();
            this.txtbxAddressInfo = new System.Windows.Forms.TextBox();
            this.btnSaveSRAddressInfo = new System.Windows.Forms.Button();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.label45 = new System.Windows.Forms.Label();
            this.lblCurrMaxRate = new System.Windows.Forms.Label();
            this.label46 = new System.Windows.Forms.Label();
            this.cmbbxBTMaxRate = new System.Windows.Forms.ComboBox();
            this.btnBTSetMaxRate = new System.Windows.Forms.Button();
            this.btnGetMaxRate = new System.Windows.Forms.Button();
            this.btnRateToggle = new System.Windows.Forms.Button();
            this.btnSaveSRDataToPanel = new System.Windows.Forms.Button();
            this.btnGetSRDataFromPanel = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label47 = new System.Windows.Forms.Label();
            this.lblDeviceTotHours = new System.Windows.Forms.Label();
            this.label48 = new System.Windows.Forms.Label();
            this.lblDeviceStarts = new System.Windows.Forms.Label();
            this.label61 = new System.Windows.Forms.Label();
            this.lblDeviceSyncTrigs = new System.Windows.Forms.Label();
            this.label62 = new System.Windows.Forms.Label();
            this.lblDeviceRelTrigs = new System.Windows.Forms.Label();
            this.btnGetCounters = new System.Windows.Forms.Button();
            this.btnClearCounters = new System.Windows.Forms.Button();
            this.btnEraseFlash = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label63 = new System.Windows.Forms.Label();
            this.lblSyncSpeed = new System.Windows.Forms.Label();
            this.cmbbxSyncPercent = new System.Windows.Forms.ComboBox();
            this.label64 = new System.Windows.Forms.Label();
            this.lblSyncType = new System.Windows.Forms.Label();
            this.cmbbxSyncType = new System.Windows.Forms.ComboBox();
            this.label65 = new System.Windows.Forms.Label();
            this.lblStartsSamplingRate = new System.Windows.Forms.Label();
            this.cmbbxSamplingRate = new System.Windows.Forms.ComboBox();
            this.label66 = new System.Windows.Forms.Label();
            this.lblNumStarts = new System.Windows.Forms.Label();
            this.cmbbxStarts = new System.Windows.Forms.ComboBox();
            this.label67 = new System.Windows.Forms.Label();
            this.lblLongSecs = new System.Windows.Forms.Label();
            this.cmbbxLongPeriod = new System.Windows.Forms.ComboBox();
            this.label68 = new System.Windows.Forms.Label();
            this.lblMaxSenseCurr = new System.Windows.Forms.Label();
            this.txtbxShuntCurrent = new System.Windows.Forms.TextBox();
            this.label69 = new System.Windows.Forms.Label();
            this.lblStartsPages = new System.Windows.Forms.Label();
            this.txtbxStartsPages = new System.Windows.Forms.TextBox();
            this.label70 = new System.Windows.Forms.Label();
            this.lblLongPages = new System.Windows.Forms.Label();
            this.txtbxLongPages = new System.Windows.Forms.TextBox();
            this.label71 = new System.Windows.Forms.Label();
            this.lblSlipTime = new System.Windows.Forms.Label();
            this.label72 = new System.Windows.Forms.Label();
            this.lblStartsTime = new System.Windows.Forms.Label();
            this.lblEstStartsTime = new System.Windows.Forms.Label();
            this.label73 = new System.Windows.Forms.Label();
            this.lblAvgSaveTime = new System.Windows.Forms.Label();
            this.lblEstAvgSaveTime = new System.Windows.Forms.Label();
            this.label74 = new System.Windows.Forms.Label();
            this.lblAvgOverwriteTime = new System.Windows.Forms.Label();
            this.lblEstAvgOverwriteTime = new System.Windows.Forms.Label();
            this.label75 = new System.Windows.Forms.Label();
            this.lblPartNumber = new System.Windows.Forms.Label();
            this.label76 = new System.Windows.Forms.Label();
            this.lblLoops = new System.Windows.Forms.Label();
            this.trackbarMemUsage = new System.Windows.Forms.TrackBar();
            this.btnCalcEstTime = new System.Windows.Forms.Button();
            this.btnCommitSettingChanges = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label77 = new System.Windows.Forms.Label();
            this.labelVfield = new System.Windows.Forms.Label();
            this.lblVoltageWarning = new System.Windows.Forms.Label();
            this.label78 = new System.Windows.Forms.Label();
            this.labelIfield = new System.Windows.Forms.Label();
            this.lblCurrentWarning = new System.Windows.Forms.Label();
            this.lblInvalidI = new System.Windows.Forms.Label();
            this.label80 = new System.Windows.Forms.Label();
            this.labelTfield = new System.Windows.Forms.Label();
            this.labelTwarning = new System.Windows.Forms.Label();
            this.lblInvalidT = new System.Windows.Forms.Label();
            this.label81 = new System.Windows.Forms.Label();
            this.lblRfield25 = new System.Windows.Forms.Label();
            this.lblInvalidR = new System.Windows.Forms.Label();
            this.label82 = new System.Windows.Forms.Label();
            this.labelDataGood = new System.Windows.Forms.Label();
            this.labelSYNC = new System.Windows.Forms.Label();
            this.labelFDR = new System.Windows.Forms.Label();
            this.labelSCR1_Off = new System.Windows.Forms.Label();
            this.tabpageLog = new System.Windows.Forms.TabPage();
            this.txtbxLog = new System.Windows.Forms.TextBox();
            this.tabPageDebug = new System.Windows.Forms.TabPage();
            this.btnPCGetConfig = new System.Windows.Forms.Button();
            this.btnPCSetConfig = new System.Windows.Forms.Button();
            this.btnPCGetDevStatus = new System.Windows.Forms.Button();
            this.btnPCClearStatus = new System.Windows.Forms.Button();
            this.btnPCGetCounters = new System.Windows.Forms.Button();
            this.btnPCClearCounters = new System.Windows.Forms.Button();
            this.btnPCGetFWVer = new System.Windows.Forms.Button();
            this.btnPCEraseFlash = new System.Windows.Forms.Button();
            this.btnPCGetPage = new System.Windows.Forms.Button();
            this.txtbxPageToGet = new System.Windows.Forms.TextBox();
            this.bgwPackets = new System.ComponentModel.BackgroundWorker();
            this.bgwTriggering = new System.ComponentModel.BackgroundWorker();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabpagePanel.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupboxPanelControls.SuspendLayout();
            this.groupBox17.SuspendLayout();
            this.groupBox15.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.tabpageRawData.SuspendLayout();
            this.tabpageStartsPlot.SuspendLayout();
            this.groupBox13.SuspendLayout();
            this.tabpageAvgPlot.SuspendLayout();
            this.groupBox16.SuspendLayout();
            this.tabPageStreaming.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox14.SuspendLayout();
            this.groupBox12.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.tabpageSyncSettings.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabpageLog.SuspendLayout();
            this.tabPageDebug.SuspendLayout();
            this.SuspendLayout();
            //
            // menuStrip1
            //
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1000, 24);
            //
            // fileToolStripMenuItem
            //
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            //
            // exitToolStripMenuItem
            //
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(92, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            //
            // statusStrip1
            //
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatus,
            this.toolStripProgressBar1,
            this.lblLockStatus,
            this.toolStripStatusLabel2,
            this.labelRealTime});
            this.statusStrip1.Location = new System.Drawing.Point(0, 698);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1000, 22);
            //
            // toolStripStatus
            //
            this.toolStripStatus.Name = "toolStripStatus";
            this.toolStripStatus.Text = "Idle";
            //
            // toolStripProgressBar1
            //
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(150, 16);
            //
            // lblLockStatus
            //
            this.lblLockStatus.Name = "lblLockStatus";
            this.lblLockStatus.Text = "Lock status unknown";
            //
            // toolStripStatusLabel2
            //
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Text = "Device time:";
            //
            // labelRealTime
            //
            this.labelRealTime.Name = "labelRealTime";
            this.labelRealTime.Text = "-";
            //
            // tabControl
            //
            this.tabControl.Controls.Add(this.tabpagePanel);
            this.tabControl.Controls.Add(this.tabpageRawData);
            this.tabControl.Controls.Add(this.tabpageStartsPlot);
            this.tabControl.Controls.Add(this.tabpageAvgPlot);
            this.tabControl.Controls.Add(this.tabPageStreaming);
            this.tabControl.Controls.Add(this.tabpageSyncSettings);
            this.tabControl.Controls.Add(this.tabpageLog);
            this.tabControl.Controls.Add(this.tabPageDebug);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 24);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(1000, 674);
            this.tabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl_Selected);
            //
            // tabpagePanel
            //
            this.tabpagePanel.Controls.Add(this.groupBox4);
            this.tabpagePanel.Controls.Add(this.groupboxPanelControls);
            this.tabpagePanel.Controls.Add(this.groupBox17);
            this.tabpagePanel.Controls.Add(this.groupBox15);
            this.tabpagePanel.Controls.Add(this.groupBox8);
            this.tabpagePanel.Controls.Add(this.btnArchiveSettings);
            this.tabpagePanel.Location = new System.Drawing.Point(4, 22);
            this.tabpagePanel.Name = "tabpagePanel";
            this.tabpagePanel.Size = new System.Drawing.Size(992, 648);
            this.tabpagePanel.Text = "Panel";
            //
            // groupBox4
            //
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Controls.Add(this.cmbbxComPorts);
            this.groupBox4.Controls.Add(this.btnOpenPort);
            this.groupBox4.Controls.Add(this.labelUSBPort);
            this.groupBox4.Controls.Add(this.btnIQ);
            this.groupBox4.Controls.Add(this.btnResetAndScan);
            this.groupBox4.Controls.Add(this.btnPanelReset);
            this.groupBox4.Controls.Add(this.btnReboot);
            this.groupBox4.Controls.Add(this.btnRebootSystem);
            this.groupBox4.Controls.Add(this.btnProcessData);
            this.groupBox4.Controls.Add(this.label2);
            this.groupBox4.Controls.Add(this.lblNumRepeaters);
            this.groupBox4.Controls.Add(this.txtbxNumRepeaters);
            this.groupBox4.Controls.Add(this.btnSetNumRepeaters);
            this.groupBox4.Location = new System.Drawing.Point(6, 6);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(320, 196);
            this.groupBox4.Text = "Connection";
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 25);
            this.label1.Name = "label1";
            this.label1.Text = "COM port:";
            //
            // cmbbxComPorts
            //
            this.cmbbxComPorts.Location = new System.Drawing.Point(75, 22);
            this.cmbbxComPorts.Name = "cmbbxComPorts";
            this.cmbbxComPorts.Size = new System.Drawing.Size(125, 21);
            this.cmbbxComPorts.Click += new System.EventHandler(this.cmbbxComPorts_Click);
            //
            // btnOpenPort
            //
            this.btnOpenPort.Location = new System.Drawing.Point(208, 21);
            this.btnOpenPort.Name = "btnOpenPort";
            this.btnOpenPort.Size = new System.Drawing.Size(100, 23);
            this.btnOpenPort.Text = "Open Port";
            this.btnOpenPort.Click += new System.EventHandler(this.btnOpenPort_Click);
            //
            // labelUSBPort
            //
            this.labelUSBPort.AutoSize = true;
            this.labelUSBPort.Location = new System.Drawing.Point(75, 50);
            this.labelUSBPort.Name = "labelUSBPort";
            this.labelUSBPort.Text = "Port Closed";
            //
            // btnIQ
            //
            this.btnIQ.Location = new System.Drawing.Point(10, 72);
            this.btnIQ.Name = "btnIQ";
            this.btnIQ.Size = new System.Drawing.Size(145, 23);
            this.btnIQ.Text = "Scan for Devices";
            this.btnIQ.Click += new System.EventHandler(this.btnIQ_Click);
            //
            // btnResetAndScan
            //
            this.btnResetAndScan.Location = new System.Drawing.Point(163, 72);
            this.btnResetAndScan.Name = "btnResetAndScan";
            this.btnResetAndScan.Size = new System.Drawing.Size(145, 23);
            this.btnResetAndScan.Text = "Reset and Scan";
            this.btnResetAndScan.Click += new System.EventHandler(this.btnResetAndScan_Click);
            //
            // btnPanelReset
            //
            this.btnPanelReset.Location = new System.Drawing.Point(10, 101);
            this.btnPanelReset.Name = "btnPanelReset";
            this.btnPanelReset.Size = new System.Drawing.Size(145, 23);
            this.btnPanelReset.Text = "Reset Panel Wireless";
            this.btnPanelReset.Click += new System.EventHandler(this.btnPanelReset_Click);
            //
            // btnReboot
            //
            this.btnReboot.Location = new System.Drawing.Point(163, 101);
            this.btnReboot.Name = "btnReboot";
            this.btnReboot.Size = new System.Drawing.Size(145, 23);
            this.btnReboot.Text = "Reboot Panel Wireless";
            this.btnReboot.Click += new System.EventHandler(this.btnReboot_Click);
            //
            // btnRebootSystem
            //
            this.btnRebootSystem.Location = new System.Drawing.Point(10, 130);
            this.btnRebootSystem.Name = "btnRebootSystem";
            this.btnRebootSystem.Size = new System.Drawing.Size(145, 23);
            this.btnRebootSystem.Text = "Reboot System";
            this.btnRebootSystem.Click += new System.EventHandler(this.btnRebootSystem_Click);
            //
            // btnProcessData
            //
            this.btnProcessData.Location = new System.Drawing.Point(163, 130);
            this.btnProcessData.Name = "btnProcessData";
            this.btnProcessData.Size = new System.Drawing.Size(145, 23);
            this.btnProcessData.Text = "Start/Stop Panel Data";
            this.btnProcessData.Click += new System.EventHandler(this.btnProcessData_Click);
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 165);
            this.label2.Name = "label2";
            this.label2.Text = "Repeaters:";
            //
            // lblNumRepeaters
            //
            this.lblNumRepeaters.AutoSize = true;
            this.lblNumRepeaters.Location = new System.Drawing.Point(85, 165);
            this.lblNumRepeaters.Name = "lblNumRepeaters";
            this.lblNumRepeaters.Text = "-";
            //
            // txtbxNumRepeaters
            //
            this.txtbxNumRepeaters.Location = new System.Drawing.Point(123, 162);
            this.txtbxNumRepeaters.Name = "txtbxNumRepeaters";
            this.txtbxNumRepeaters.Size = new System.Drawing.Size(48, 20);
            //
            // btnSetNumRepeaters
            //
            this.btnSetNumRepeaters.Location = new System.Drawing.Point(178, 160);
            this.btnSetNumRepeaters.Name = "btnSetNumRepeaters";
            this.btnSetNumRepeaters.Size = new System.Drawing.Size(130, 23);
            this.btnSetNumRepeaters.Text = "Set Repeaters";
            this.btnSetNumRepeaters.Click += new System.EventHandler(this.btnSetNumRepeaters_Click);
            //
            // groupboxPanelControls
            //
            this.groupboxPanelControls.Controls.Add(this.btnGetPanelConfig);
            this.groupboxPanelControls.Controls.Add(this.btnSavePanelDisplay);
            this.groupboxPanelControls.Controls.Add(this.label3);
            this.groupboxPanelControls.Controls.Add(this.lblPanelBTAddress);
            this.groupboxPanelControls.Controls.Add(this.label4);
            this.groupboxPanelControls.Controls.Add(this.lblPanelRevNumber);
            this.groupboxPanelControls.Controls.Add(this.label5);
            this.groupboxPanelControls.Controls.Add(this.lblPanelBTRevNumber);
            this.groupboxPanelControls.Controls.Add(this.label6);
            this.groupboxPanelControls.Controls.Add(this.lblPanelCurrSensePresent);
            this.groupboxPanelControls.Controls.Add(this.label7);
            this.groupboxPanelControls.Controls.Add(this.lblPanelScale);
            this.groupboxPanelControls.Controls.Add(this.btnPanelScale);
            this.groupboxPanelControls.Controls.Add(this.label8);
            this.groupboxPanelControls.Controls.Add(this.labelPanelPolarity);
            this.groupboxPanelControls.Controls.Add(this.btnInvertCurrent);
            this.groupboxPanelControls.Controls.Add(this.btnClearFaults);
            this.groupboxPanelControls.Controls.Add(this.btnPanelFactoryReset);
            this.groupboxPanelControls.Controls.Add(this.checkboxPanelLight);
            this.groupboxPanelControls.Controls.Add(this.label9);
            this.groupboxPanelControls.Controls.Add(this.trackbarContrast);
            this.groupboxPanelControls.Controls.Add(this.lblContrast);
            this.groupboxPanelControls.Controls.Add(this.label10);
            this.groupboxPanelControls.Controls.Add(this.cmbbxDRateIndex);
            this.groupboxPanelControls.Controls.Add(this.lblDispRate);
            this.groupboxPanelControls.Controls.Add(this.label11);
            this.groupboxPanelControls.Controls.Add(this.txtbxLock_Time);
            this.groupboxPanelControls.Controls.Add(this.lblLockTime);
            this.groupboxPanelControls.Controls.Add(this.label12);
            this.groupboxPanelControls.Controls.Add(this.txtbxRel_Max_Cnt);
            this.groupboxPanelControls.Controls.Add(this.lblRelayTime);
            this.groupboxPanelControls.Controls.Add(this.btnChangeDisplayRate);
            this.groupboxPanelControls.Location = new System.Drawing.Point(6, 208);
            this.groupboxPanelControls.Name = "groupboxPanelControls";
            this.groupboxPanelControls.Size = new System.Drawing.Size(320, 392);
            this.groupboxPanelControls.Text = "Panel";
            //
            // btnGetPanelConfig
            //
            this.btnGetPanelConfig.Location = new System.Drawing.Point(10, 20);
            this.btnGetPanelConfig.Name = "btnGetPanelConfig";
            this.btnGetPanelConfig.Size = new System.Drawing.Size(145, 23);
            this.btnGetPanelConfig.Text = "Get Panel Config";
            this.btnGetPanelConfig.Click += new System.EventHandler(this.btnGetPanelConfig_Click);
            //
            // btnSavePanelDisplay
            //
            this.btnSavePanelDisplay.Location = new System.Drawing.Point(163, 20);
            this.btnSavePanelDisplay.Name = "btnSavePanelDisplay";
            this.btnSavePanelDisplay.Size = new System.Drawing.Size(145, 23);
            this.btnSavePanelDisplay.Text = "Save Panel Settings";
            this.btnSavePanelDisplay.Click += new System.EventHandler(this.btnSavePanelDisplay_Click);
            //
            // label3
            //
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 52);
            this.label3.Name = "label3";
            this.label3.Text = "BT address:";
            //
            // lblPanelBTAddress
            //
            this.lblPanelBTAddress.AutoSize = true;
            this.lblPanelBTAddress.Location = new System.Drawing.Point(130, 52);
            this.lblPanelBTAddress.Name = "lblPanelBTAddress";
            this.lblPanelBTAddress.Text = "-";
            //
            // label4
            //
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 72);
            this.label4.Name = "label4";
            this.label4.Text = "Panel revision:";
            //
            // lblPanelRevNumber
            //
            this.lblPanelRevNumber.AutoSize = true;
            this.lblPanelRevNumber.Location = new System.Drawing.Point(130, 72);
            this.lblPanelRevNumber.Name = "lblPanelRevNumber";
            this.lblPanelRevNumber.Text = "-";
            //
            // label5
            //
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 92);
            this.label5.Name = "label5";
            this.label5.Text = "BT revision:";
            //
            // lblPanelBTRevNumber
            //
            this.lblPanelBTRevNumber.AutoSize = true;
            this.lblPanelBTRevNumber.Location = new System.Drawing.Point(130, 92);
            this.lblPanelBTRevNumber.Name = "lblPanelBTRevNumber";
            this.lblPanelBTRevNumber.Text = "-";
            //
            // label6
            //
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 112);
            this.label6.Name = "label6";
            this.label6.Text = "Current sensor:";
            //
            // lblPanelCurrSensePresent
            //
            this.lblPanelCurrSensePresent.AutoSize = true;
            this.lblPanelCurrSensePresent.Location = new System.Drawing.Point(130, 112);
            this.lblPanelCurrSensePresent.Name = "lblPanelCurrSensePresent";
            this.lblPanelCurrSensePresent.Text = "-";
            //
            // label7
            //
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(10, 137);
            this.label7.Name = "label7";
            this.label7.Text = "Output scale:";
            //
            // lblPanelScale
            //
            this.lblPanelScale.AutoSize = true;
            this.lblPanelScale.Location = new System.Drawing.Point(130, 137);
            this.lblPanelScale.Name = "lblPanelScale";
            this.lblPanelScale.Text = "-";
            //
            // btnPanelScale
            //
            this.btnPanelScale.Location = new System.Drawing.Point(218, 132);
            this.btnPanelScale.Name = "btnPanelScale";
            this.btnPanelScale.Size = new System.Drawing.Size(90, 23);
            this.btnPanelScale.Text = "Toggle Scale";
            this.btnPanelScale.Click += new System.EventHandler(this.btnPanelScale_Click);
            //
            // label8
            //
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(10, 166);
            this.label8.Name = "label8";
            this.label8.Text = "Current polarity:";
            //
            // labelPanelPolarity
            //
            this.labelPanelPolarity.AutoSize = true;
            this.labelPanelPolarity.Location = new System.Drawing.Point(130, 166);
            this.labelPanelPolarity.Name = "labelPanelPolarity";
            this.labelPanelPolarity.Text = "-";
            //
            // btnInvertCurrent
            //
            this.btnInvertCurrent.Location = new System.Drawing.Point(218, 161);
            this.btnInvertCurrent.Name = "btnInvertCurrent";
            this.btnInvertCurrent.Size = new System.Drawing.Size(90, 23);
            this.btnInvertCurrent.Text = "Invert Current";
            this.btnInvertCurrent.Click += new System.EventHandler(this.btnInvertCurrent_Click);
            //
            // btnClearFaults
            //
            this.btnClearFaults.Location = new System.Drawing.Point(10, 192);
            this.btnClearFaults.Name = "btnClearFaults";
            this.btnClearFaults.Size = new System.Drawing.Size(145, 23);
            this.btnClearFaults.Text = "Clear Faults";
            this.btnClearFaults.Click += new System.EventHandler(this.btnClearFaults_Click);
            //
            // btnPanelFactoryReset
            //
            this.btnPanelFactoryReset.Location = new System.Drawing.Point(163, 192);
            this.btnPanelFactoryReset.Name = "btnPanelFactoryReset";
            this.btnPanelFactoryReset.Size = new System.Drawing.Size(145, 23);
            this.btnPanelFactoryReset.Text = "Factory Reset";
            this.btnPanelFactoryReset.Click += new System.EventHandler(this.btnPanelFactoryReset_Click);
            //
            // checkboxPanelLight
            //
            this.checkboxPanelLight.AutoSize = true;
            this.checkboxPanelLight.Location = new System.Drawing.Point(10, 230);
            this.checkboxPanelLight.Name = "checkboxPanelLight";
            this.checkboxPanelLight.Text = "Backlight";
            this.checkboxPanelLight.CheckedChanged += new System.EventHandler(this.checkboxPanelLight_CheckedChanged);
            //
            // label9
            //
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(95, 231);
            this.label9.Name = "label9";
            this.label9.Text = "Contrast:";
            //
            // trackbarContrast
            //
            this.trackbarContrast.Location = new System.Drawing.Point(162, 222);
            this.trackbarContrast.Name = "trackbarContrast";
            this.trackbarContrast.Size = new System.Drawing.Size(110, 45);
            this.trackbarContrast.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ChangeDisplaySettings);
            //
            // lblContrast
            //
            this.lblContrast.AutoSize = true;
            this.lblContrast.Location = new System.Drawing.Point(282, 231);
            this.lblContrast.Name = "lblContrast";
            this.lblContrast.Text = "0";
            //
            // label10
            //
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(10, 278);
            this.label10.Name = "label10";
            this.label10.Text = "Display rate (/s):";
            //
            // cmbbxDRateIndex
            //
            this.cmbbxDRateIndex.Items.AddRange(new object[] {
            ((uint)(1u)),
            ((uint)(2u)),
            ((uint)(4u)),
            ((uint)(5u)),
            ((uint)(8u)),
            ((uint)(10u)),
            ((uint)(20u))});
            this.cmbbxDRateIndex.Location = new System.Drawing.Point(135, 275);
            this.cmbbxDRateIndex.Name = "cmbbxDRateIndex";
            this.cmbbxDRateIndex.Size = new System.Drawing.Size(65, 21);
            //
            // lblDispRate
            //
            this.lblDispRate.AutoSize = true;
            this.lblDispRate.Location = new System.Drawing.Point(208, 278);
            this.lblDispRate.Name = "lblDispRate";
            this.lblDispRate.Text = "-";
            //
            // label11
            //
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(10, 304);
            this.label11.Name = "label11";
            this.label11.Text = "Lock time (s):";
            //
            // txtbxLock_Time
            //
            this.txtbxLock_Time.Location = new System.Drawing.Point(135, 301);
            this.txtbxLock_Time.Name = "txtbxLock_Time";
            this.txtbxLock_Time.Size = new System.Drawing.Size(65, 20);
            //
            // lblLockTime
            //
            this.lblLockTime.AutoSize = true;
            this.lblLockTime.Location = new System.Drawing.Point(208, 304);
            this.lblLockTime.Name = "lblLockTime";
            this.lblLockTime.Text = "0";
            //
            // label12
            //
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(10, 330);
            this.label12.Name = "label12";
            this.label12.Text = "Relay time (s):";
            //
            // txtbxRel_Max_Cnt
            //
            this.txtbxRel_Max_Cnt.Location = new System.Drawing.Point(135, 327);
            this.txtbxRel_Max_Cnt.Name = "txtbxRel_Max_Cnt";
            this.txtbxRel_Max_Cnt.Size = new System.Drawing.Size(65, 20);
            //
            // lblRelayTime
            //
            this.lblRelayTime.AutoSize = true;
            this.lblRelayTime.Location = new System.Drawing.Point(208, 330);
            this.lblRelayTime.Name = "lblRelayTime";
            this.lblRelayTime.Text = "0";
            //
            // btnChangeDisplayRate
            //
            this.btnChangeDisplayRate.Location = new System.Drawing.Point(10, 356);
            this.btnChangeDisplayRate.Name = "btnChangeDisplayRate";
            this.btnChangeDisplayRate.Size = new System.Drawing.Size(145, 23);
            this.btnChangeDisplayRate.Text = "Set Display Rate";
            this.btnChangeDisplayRate.Click += new System.EventHandler(this.btnChangeDisplayRate_Click);
            //
            // groupBox17
            //
            this.groupBox17.Controls.Add(this.label49);
            this.groupBox17.Controls.Add(this.label50);
            this.groupBox17.Controls.Add(this.label51);
            this.groupBox17.Controls.Add(this.label52);
            this.groupBox17.Controls.Add(this.label53);
            this.groupBox17.Controls.Add(this.checkboxRelay1FDR);
            this.groupBox17.Controls.Add(this.checkboxRelay2FDR);
            this.groupBox17.Controls.Add(this.checkboxRelay3FDR);
            this.groupBox17.Controls.Add(this.checkboxWarningFDR);
            this.groupBox17.Controls.Add(this.label54);
            this.groupBox17.Controls.Add(this.checkboxRelay1Exciter);
            this.groupBox17.Controls.Add(this.checkboxRelay2Exciter);
            this.groupBox17.Controls.Add(this.checkboxRelay3Exciter);
            this.groupBox17.Controls.Add(this.checkboxWarningExciter);
            this.groupBox17.Controls.Add(this.label55);
            this.groupBox17.Controls.Add(this.checkboxRelay1Temp);
            this.groupBox17.Controls.Add(this.checkboxRelay2Temp);
            this.groupBox17.Controls.Add(this.checkboxRelay3Temp);
            this.groupBox17.Controls.Add(this.checkboxWarningTemp);
            this.groupBox17.Controls.Add(this.label56);
            this.groupBox17.Controls.Add(this.checkboxRelay1Voltage);
            this.groupBox17.Controls.Add(this.checkboxRelay2Voltage);
            this.groupBox17.Controls.Add(this.checkboxRelay3Voltage);
            this.groupBox17.Controls.Add(this.checkboxWarningVoltage);
            this.groupBox17.Controls.Add(this.label57);
            this.groupBox17.Controls.Add(this.checkboxRelay1Current);
            this.groupBox17.Controls.Add(this.checkboxRelay2Current);
            this.groupBox17.Controls.Add(this.checkboxRelay3Current);
            this.groupBox17.Controls.Add(this.checkboxWarningCurrent);
            this.groupBox17.Controls.Add(this.label58);
            this.groupBox17.Controls.Add(this.checkboxRelay1Connection);
            this.groupBox17.Controls.Add(this.checkboxRelay2Connection);
            this.groupBox17.Controls.Add(this.checkboxRelay3Connection);
            this.groupBox17.Controls.Add(this.checkboxWarningConnection);
            this.groupBox17.Controls.Add(this.label59);
            this.groupBox17.Controls.Add(this.checkboxRelay1Sync);
            this.groupBox17.Controls.Add(this.checkboxRelay2Sync);
            this.groupBox17.Controls.Add(this.checkboxRelay3Sync);
            this.groupBox17.Controls.Add(this.checkboxWarningSync);
            this.groupBox17.Controls.Add(this.label60);
            this.groupBox17.Controls.Add(this.checkboxRelay1Polarity);
            this.groupBox17.Controls.Add(this.checkboxRelay2Polarity);
            this.groupBox17.Controls.Add(this.checkboxRelay3Polarity);
            this.groupBox17.Controls.Add(this.btnSetRelays);
            this.groupBox17.Location = new System.Drawing.Point(332, 6);
            this.groupBox17.Name = "groupBox17";
            this.groupBox17.Size = new System.Drawing.Size(340, 250);
            this.groupBox17.Text = "Relay and Warning Assignments";
            //
            // label49
            //
            this.label49.AutoSize = true;
            this.label49.Location = new System.Drawing.Point(95, 20);
            this.label49.Name = "label49";
            this.label49.Text = "Relay 1";
            //
            // label50
            //
            this.label50.AutoSize = true;
            this.label50.Location = new System.Drawing.Point(150, 20);
            this.label50.Name = "label50";
            this.label50.Text = "Relay 2";
            //
            // label51
            //
            this.label51.AutoSize = true;
            this.label51.Location = new System.Drawing.Point(205, 20);
            this.label51.Name = "label51";
            this.label51.Text = "Relay 3";
            //
            // label52
            //
            this.label52.AutoSize = true;
            this.label52.Location = new System.Drawing.Point(260, 20);
            this.label52.Name = "label52";
            this.label52.Text = "Warning";
            //
            // label53
            //
            this.label53.AutoSize = true;
            this.label53.Location = new System.Drawing.Point(10, 41);
            this.label53.Name = "label53";
            this.label53.Text = "FDR:";
            //
            // checkboxRelay1FDR
            //
            this.checkboxRelay1FDR.AutoSize = true;
            this.checkboxRelay1FDR.Location = new System.Drawing.Point(111, 40);
            this.checkboxRelay1FDR.Name = "checkboxRelay1FDR";
            //
            // checkboxRelay2FDR
            //
            this.checkboxRelay2FDR.AutoSize = true;
            this.checkboxRelay2FDR.Location = new System.Drawing.Point(166, 40);
            this.checkboxRelay2FDR.Name = "checkboxRelay2FDR";
            //
            // checkboxRelay3FDR
            //
            this.checkboxRelay3FDR.AutoSize = true;
            this.checkboxRelay3FDR.Location = new System.Drawing.Point(221, 40);
            this.checkboxRelay3FDR.Name = "checkboxRelay3FDR";
            //
            // checkboxWarningFDR
            //
            this.checkboxWarningFDR.AutoSize = true;
            this.checkboxWarningFDR.Location = new System.Drawing.Point(276, 40);
            this.checkboxWarningFDR.Name = "checkboxWarningFDR";
            //
            // label54
            //
            this.label54.AutoSize = true;
            this.label54.Location = new System.Drawing.Point(10, 63);
            this.label54.Name = "label54";
            this.label54.Text = "Exciter:";
            //
            // checkboxRelay1Exciter
            //
            this.checkboxRelay1Exciter.AutoSize = true;
            this.checkboxRelay1Exciter.Location = new System.Drawing.Point(111, 62);
            this.checkboxRelay1Exciter.Name = "checkboxRelay1Exciter";
            //
            // checkboxRelay2Exciter
            //
            this.checkboxRelay2Exciter.AutoSize = true;
            this.checkboxRelay2Exciter.Location = new System.Drawing.Point(166, 62);
            this.checkboxRelay2Exciter.Name = "checkboxRelay2Exciter";
            //
            // checkboxRelay3Exciter
            //
            this.checkboxRelay3Exciter.AutoSize = true;
            this.checkboxRelay3Exciter.Location = new System.Drawing.Point(221, 62);
            this.checkboxRelay3Exciter.Name = "checkboxRelay3Exciter";
            //
            // checkboxWarningExciter
            //
            this.checkboxWarningExciter.AutoSize = true;
            this.checkboxWarningExciter.Location = new System.Drawing.Point(276, 62);
            this.checkboxWarningExciter.Name = "checkboxWarningExciter";
            //
            // label55
            //
            this.label55.AutoSize = true;
            this.label55.Location = new System.Drawing.Point(10, 85);
            this.label55.Name = "label55";
            this.label55.Text = "Temperature:";
            //
            // checkboxRelay1Temp
            //
            this.checkboxRelay1Temp.AutoSize = true;
            this.checkboxRelay1Temp.Location = new System.Drawing.Point(111, 84);
            this.checkboxRelay1Temp.Name = "checkboxRelay1Temp";
            //
            // checkboxRelay2Temp
            //
            this.checkboxRelay2Temp.AutoSize = true;
            this.checkboxRelay2Temp.Location = new System.Drawing.Point(166, 84);
            this.checkboxRelay2Temp.Name = "checkboxRelay2Temp";
            //
            // checkboxRelay3Temp
            //
            this.checkboxRelay3Temp.AutoSize = true;
            this.checkboxRelay3Temp.Location = new System.Drawing.Point(221, 84);
            this.checkboxRelay3Temp.Name = "checkboxRelay3Temp";
            //
            // checkboxWarningTemp
            //
            this.checkboxWarningTemp.AutoSize = true;
            this.checkboxWarningTemp.Location = new System.Drawing.Point(276, 84);
            this.checkboxWarningTemp.Name = "checkboxWarningTemp";
            //
            // label56
            //
            this.label56.AutoSize = true;
            this.label56.Location = new System.Drawing.Point(10, 107);
            this.label56.Name = "label56";
            this.label56.Text = "Voltage:";
            //
            // checkboxRelay1Voltage
            //
            this.checkboxRelay1Voltage.AutoSize = true;
            this.checkboxRelay1Voltage.Location = new System.Drawing.Point(111, 106);
            this.checkboxRelay1Voltage.Name = "checkboxRelay1Voltage";
            //
            // checkboxRelay2Voltage
            //
            this.checkboxRelay2Voltage.AutoSize = true;
            this.checkboxRelay2Voltage.Location = new System.Drawing.Point(166, 106);
            this.checkboxRelay2Voltage.Name = "checkboxRelay2Voltage";
            //
            // checkboxRelay3Voltage
            //
            this.checkboxRelay3Voltage.AutoSize = true;
            this.checkboxRelay3Voltage.Location = new System.Drawing.Point(221, 106);
            this.checkboxRelay3Voltage.Name = "checkboxRelay3Voltage";
            //
            // checkboxWarningVoltage
            //
            this.checkboxWarningVoltage.AutoSize = true;
            this.checkboxWarningVoltage.Location = new System.Drawing.Point(276, 106);
            this.checkboxWarningVoltage.Name = "checkboxWarningVoltage";
            //
            // label57
            //
            this.label57.AutoSize = true;
            this.label57.Location = new System.Drawing.Point(10, 129);
            this.label57.Name = "label57";
            this.label57.Text = "Current:";
            //
            // checkboxRelay1Current
            //
            this.checkboxRelay1Current.AutoSize = true;
            this.checkboxRelay1Current.Location = new System.Drawing.Point(111, 128);
            this.checkboxRelay1Current.Name = "checkboxRelay1Current";
            //
            // checkboxRelay2Current
            //
            this.checkboxRelay2Current.AutoSize = true;
            this.checkboxRelay2Current.Location = new System.Drawing.Point(166, 128);
            this.checkboxRelay2Current.Name = "checkboxRelay2Current";
            //
            // checkboxRelay3Current
            //
            this.checkboxRelay3Current.AutoSize = true;
            this.checkboxRelay3Current.Location = new System.Drawing.Point(221, 128);
            this.checkboxRelay3Current.Name = "checkboxRelay3Current";
            //
            // checkboxWarningCurrent
            //
            this.checkboxWarningCurrent.AutoSize = true;
            this.checkboxWarningCurrent.Location = new System.Drawing.Point(276, 128);
            this.checkboxWarningCurrent.Name = "checkboxWarningCurrent";
            //
            // label58
            //
            this.label58.AutoSize = true;
            this.label58.Location = new System.Drawing.Point(10, 151);
            this.label58.Name = "label58";
            this.label58.Text = "Connection:";
            //
            // checkboxRelay1Connection
            //
            this.checkboxRelay1Connection.AutoSize = true;
            this.checkboxRelay1Connection.Location = new System.Drawing.Point(111, 150);
            this.checkboxRelay1Connection.Name = "checkboxRelay1Connection";
            //
            // checkboxRelay2Connection
            //
            this.checkboxRelay2Connection.AutoSize = true;
            this.checkboxRelay2Connection.Location = new System.Drawing.Point(166, 150);
            this.checkboxRelay2Connection.Name = "checkboxRelay2Connection";
            //
            // checkboxRelay3Connection
            //
            this.checkboxRelay3Connection.AutoSize = true;
            this.checkboxRelay3Connection.Location = new System.Drawing.Point(221, 150);
            this.checkboxRelay3Connection.Name = "checkboxRelay3Connection";
            //
            // checkboxWarningConnection
            //
            this.checkboxWarningConnection.AutoSize = true;
            this.checkboxWarningConnection.Location = new System.Drawing.Point(276, 150);
            this.checkboxWarningConnection.Name = "checkboxWarningConnection";
            //
            // label59
            //
            this.label59.AutoSize = true;
            this.label59.Location = new System.Drawing.Point(10, 173);
            this.label59.Name = "label59";
            this.label59.Text = "Sync:";
            //
            // checkboxRelay1Sync
            //
            this.checkboxRelay1Sync.AutoSize = true;
            this.checkboxRelay1Sync.Location = new System.Drawing.Point(111, 172);
            this.checkboxRelay1Sync.Name = "checkboxRelay1Sync";
            //
            // checkboxRelay2Sync
            //
            this.checkboxRelay2Sync.AutoSize = true;
            this.checkboxRelay2Sync.Location = new System.Drawing.Point(166, 172);
            this.checkboxRelay2Sync.Name = "checkboxRelay2Sync";
            //
            // checkboxRelay3Sync
            //
            this.checkboxRelay3Sync.AutoSize = true;
            this.checkboxRelay3Sync.Location = new System.Drawing.Point(221, 172);
            this.checkboxRelay3Sync.Name = "checkboxRelay3Sync";
            //
            // checkboxWarningSync
            //
            this.checkboxWarningSync.AutoSize = true;
            this.checkboxWarningSync.Location = new System.Drawing.Point(276, 172);
            this.checkboxWarningSync.Name = "checkboxWarningSync";
            //
            // label60
            //
            this.label60.AutoSize = true;
            this.label60.Location = new System.Drawing.Point(10, 195);
            this.label60.Name = "label60";
            this.label60.Text = "Polarity:";
            //
            // checkboxRelay1Polarity
            //
            this.checkboxRelay1Polarity.AutoSize = true;
            this.checkboxRelay1Polarity.Location = new System.Drawing.Point(111, 194);
            this.checkboxRelay1Polarity.Name = "checkboxRelay1Polarity";
            //
            // checkboxRelay2Polarity
            //
            this.checkboxRelay2Polarity.AutoSize = true;
            this.checkboxRelay2Polarity.Location = new System.Drawing.Point(166, 194);
            this.checkboxRelay2Polarity.Name = "checkboxRelay2Polarity";
            //
            // checkboxRelay3Polarity
            //
            this.checkboxRelay3Polarity.AutoSize = true;
            this.checkboxRelay3Polarity.Location = new System.Drawing.Point(221, 194);
            this.checkboxRelay3Polarity.Name = "checkboxRelay3Polarity";
            //
            // btnSetRelays
            //
            this.btnSetRelays.Location = new System.Drawing.Point(10, 218);
            this.btnSetRelays.Name = "btnSetRelays";
            this.btnSetRelays.Size = new System.Drawing.Size(145, 23);
            this.btnSetRelays.Text = "Set Relays";
            this.btnSetRelays.Click += new System.EventHandler(this.btnSetRelays_Click);
            //
            // groupBox15
            //
            this.groupBox15.Controls.Add(this.label13);
            this.groupBox15.Controls.Add(this.txtbxPanelVoltageMax);
            this.groupBox15.Controls.Add(this.lblVWarningValue);
            this.groupBox15.Controls.Add(this.label14);
            this.groupBox15.Controls.Add(this.txtbxPanelCurrMax);
            this.groupBox15.Controls.Add(this.lblIWarningValue);
            this.groupBox15.Controls.Add(this.label15);
            this.groupBox15.Controls.Add(this.txtbxPanelTempMax);
            this.groupBox15.Controls.Add(this.lblTWarningValue);
            this.groupBox15.Controls.Add(this.label16);
            this.groupBox15.Controls.Add(this.txtbxMinCurrent);
            this.groupBox15.Controls.Add(this.lblMinCurrent);
            this.groupBox15.Controls.Add(this.btnSetPanelWarnings);
            this.groupBox15.Controls.Add(this.label17);
            this.groupBox15.Controls.Add(this.txtbxHysteresis);
            this.groupBox15.Controls.Add(this.btnSetHysteresis);
            this.groupBox15.Controls.Add(this.labelHysteresis);
            this.groupBox15.Controls.Add(this.label18);
            this.groupBox15.Controls.Add(this.txtbxPanelResistance);
            this.groupBox15.Controls.Add(this.btnSetPanelResistance);
            this.groupBox15.Controls.Add(this.label19);
            this.groupBox15.Controls.Add(this.txtbxExcSTD);
            this.groupBox15.Controls.Add(this.btnExcSTD);
            this.groupBox15.Controls.Add(this.lblexcStd);
            this.groupBox15.Location = new System.Drawing.Point(332, 262);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Size = new System.Drawing.Size(340, 250);
            this.groupBox15.Text = "Warnings (new value / panel value)";
            //
            // label13
            //
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(10, 25);
            this.label13.Name = "label13";
            this.label13.Text = "Voltage warning (V):";
            //
            // txtbxPanelVoltageMax
            //
            this.txtbxPanelVoltageMax.Location = new System.Drawing.Point(165, 22);
            this.txtbxPanelVoltageMax.Name = "txtbxPanelVoltageMax";
            this.txtbxPanelVoltageMax.Size = new System.Drawing.Size(50, 20);
            //
            // lblVWarningValue
            //
            this.lblVWarningValue.AutoSize = true;
            this.lblVWarningValue.Location = new System.Drawing.Point(270, 25);
            this.lblVWarningValue.Name = "lblVWarningValue";
            this.lblVWarningValue.Text = "-";
            //
            // label14
            //
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(10, 51);
            this.label14.Name = "label14";
            this.label14.Text = "Current warning (A):";
            //
            // txtbxPanelCurrMax
            //
            this.txtbxPanelCurrMax.Location = new System.Drawing.Point(165, 48);
            this.txtbxPanelCurrMax.Name = "txtbxPanelCurrMax";
            this.txtbxPanelCurrMax.Size = new System.Drawing.Size(50, 20);
            //
            // lblIWarningValue
            //
            this.lblIWarningValue.AutoSize = true;
            this.lblIWarningValue.Location = new System.Drawing.Point(270, 51);
            this.lblIWarningValue.Name = "lblIWarningValue";
            this.lblIWarningValue.Text = "-";
            //
            // label15
            //
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(10, 77);
            this.label15.Name = "label15";
            this.label15.Text = "Temp. warning (C):";
            //
            // txtbxPanelTempMax
            //
            this.txtbxPanelTempMax.Location = new System.Drawing.Point(165, 74);
            this.txtbxPanelTempMax.Name = "txtbxPanelTempMax";
            this.txtbxPanelTempMax.Size = new System.Drawing.Size(50, 20);
            //
            // lblTWarningValue
            //
            this.lblTWarningValue.AutoSize = true;
            this.lblTWarningValue.Location = new System.Drawing.Point(270, 77);
            this.lblTWarningValue.Name = "lblTWarningValue";
            this.lblTWarningValue.Text = "-";
            //
            // label16
            //
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(10, 103);
            this.label16.Name = "label16";
            this.label16.Text = "Min. current (A):";
            //
            // txtbxMinCurrent
            //
            this.txtbxMinCurrent.Location = new System.Drawing.Point(165, 100);
            this.txtbxMinCurrent.Name = "txtbxMinCurrent";
            this.txtbxMinCurrent.Size = new System.Drawing.Size(50, 20);
            //
            // lblMinCurrent
            //
            this.lblMinCurrent.AutoSize = true;
            this.lblMinCurrent.Location = new System.Drawing.Point(270, 103);
            this.lblMinCurrent.Name = "lblMinCurrent";
            this.lblMinCurrent.Text = "-";
            //
            // btnSetPanelWarnings
            //
            this.btnSetPanelWarnings.Location = new System.Drawing.Point(10, 126);
            this.btnSetPanelWarnings.Name = "btnSetPanelWarnings";
            this.btnSetPanelWarnings.Size = new System.Drawing.Size(145, 23);
            this.btnSetPanelWarnings.Text = "Set Warnings";
            this.btnSetPanelWarnings.Click += new System.EventHandler(this.btnSetPanelWarnings_Click);
            //
            // label17
            //
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(10, 165);
            this.label17.Name = "label17";
            this.label17.Text = "Hysteresis (C):";
            //
            // txtbxHysteresis
            //
            this.txtbxHysteresis.Location = new System.Drawing.Point(165, 162);
            this.txtbxHysteresis.Name = "txtbxHysteresis";
            this.txtbxHysteresis.Size = new System.Drawing.Size(50, 20);
            //
            // btnSetHysteresis
            //
            this.btnSetHysteresis.Location = new System.Drawing.Point(220, 160);
            this.btnSetHysteresis.Name = "btnSetHysteresis";
            this.btnSetHysteresis.Size = new System.Drawing.Size(45, 23);
            this.btnSetHysteresis.Text = "Set";
            this.btnSetHysteresis.Click += new System.EventHandler(this.btnSetHysteresis_Click);
            //
            // labelHysteresis
            //
            this.labelHysteresis.AutoSize = true;
            this.labelHysteresis.Location = new System.Drawing.Point(270, 165);
            this.labelHysteresis.Name = "labelHysteresis";
            this.labelHysteresis.Text = "-";
            //
            // label18
            //
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(10, 193);
            this.label18.Name = "label18";
            this.label18.Text = "Field resistance (Ohm):";
            //
            // txtbxPanelResistance
            //
            this.txtbxPanelResistance.Location = new System.Drawing.Point(165, 190);
            this.txtbxPanelResistance.Name = "txtbxPanelResistance";
            this.txtbxPanelResistance.Size = new System.Drawing.Size(50, 20);
            //
            // btnSetPanelResistance
            //
            this.btnSetPanelResistance.Location = new System.Drawing.Point(220, 188);
            this.btnSetPanelResistance.Name = "btnSetPanelResistance";
            this.btnSetPanelResistance.Size = new System.Drawing.Size(45, 23);
            this.btnSetPanelResistance.Text = "Set";
            this.btnSetPanelResistance.Click += new System.EventHandler(this.btnSetPanelResistance_Click);
            //
            // label19
            //
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(10, 221);
            this.label19.Name = "label19";
            this.label19.Text = "Excitation std.:";
            //
            // txtbxExcSTD
            //
            this.txtbxExcSTD.Location = new System.Drawing.Point(165, 218);
            this.txtbxExcSTD.Name = "txtbxExcSTD";
            this.txtbxExcSTD.Size = new System.Drawing.Size(50, 20);
            //
            // btnExcSTD
            //
            this.btnExcSTD.Location = new System.Drawing.Point(220, 216);
            this.btnExcSTD.Name = "btnExcSTD";
            this.btnExcSTD.Size = new System.Drawing.Size(45, 23);
            this.btnExcSTD.Text = "Set";
            this.btnExcSTD.Click += new System.EventHandler(this.btnExcSTD_Click);
            //
            // lblexcStd
            //
            this.lblexcStd.AutoSize = true;
            this.lblexcStd.Location = new System.Drawing.Point(270, 221);
            this.lblexcStd.Name = "lblexcStd";
            this.lblexcStd.Text = "-";
            //
            // groupBox8
            //
            this.groupBox8.Controls.Add(this.label20);
            this.groupBox8.Controls.Add(this.txtbxVoltageMultiplier);
            this.groupBox8.Controls.Add(this.lblVoltageMultiplier);
            this.groupBox8.Controls.Add(this.label21);
            this.groupBox8.Controls.Add(this.txtbxVoltageOffset);
            this.groupBox8.Controls.Add(this.lblVoltageOffset);
            this.groupBox8.Controls.Add(this.btnVoltageMultiplier);
            this.groupBox8.Controls.Add(this.label22);
            this.groupBox8.Controls.Add(this.txtbxCurrentMultiplier);
            this.groupBox8.Controls.Add(this.lblCurrentMultiplier);
            this.groupBox8.Controls.Add(this.label23);
            this.groupBox8.Controls.Add(this.txtbxCurrentOffset);
            this.groupBox8.Controls.Add(this.lblCurrentOffset);
            this.groupBox8.Controls.Add(this.btnCurrentMultiplier);
            this.groupBox8.Controls.Add(this.btnRestoreVIDefaults);
            this.groupBox8.Location = new System.Drawing.Point(678, 6);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(305, 198);
            this.groupBox8.Text = "Analog Output Scaling (new value / panel value)";
            //
            // label20
            //
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(10, 25);
            this.label20.Name = "label20";
            this.label20.Text = "Voltage multiplier:";
            //
            // txtbxVoltageMultiplier
            //
            this.txtbxVoltageMultiplier.Location = new System.Drawing.Point(140, 22);
            this.txtbxVoltageMultiplier.Name = "txtbxVoltageMultiplier";
            this.txtbxVoltageMultiplier.Size = new System.Drawing.Size(65, 20);
            //
            // lblVoltageMultiplier
            //
            this.lblVoltageMultiplier.AutoSize = true;
            this.lblVoltageMultiplier.Location = new System.Drawing.Point(212, 25);
            this.lblVoltageMultiplier.Name = "lblVoltageMultiplier";
            this.lblVoltageMultiplier.Text = "-";
            //
            // label21
            //
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(10, 51);
            this.label21.Name = "label21";
            this.label21.Text = "Voltage offset:";
            //
            // txtbxVoltageOffset
            //
            this.txtbxVoltageOffset.Location = new System.Drawing.Point(140, 48);
            this.txtbxVoltageOffset.Name = "txtbxVoltageOffset";
            this.txtbxVoltageOffset.Size = new System.Drawing.Size(65, 20);
            //
            // lblVoltageOffset
            //
            this.lblVoltageOffset.AutoSize = true;
            this.lblVoltageOffset.Location = new System.Drawing.Point(212, 51);
            this.lblVoltageOffset.Name = "lblVoltageOffset";
            this.lblVoltageOffset.Text = "-";
            //
            // btnVoltageMultiplier
            //
            this.btnVoltageMultiplier.Location = new System.Drawing.Point(10, 75);
            this.btnVoltageMultiplier.Name = "btnVoltageMultiplier";
            this.btnVoltageMultiplier.Size = new System.Drawing.Size(140, 23);
            this.btnVoltageMultiplier.Text = "Set Voltage Scaling";
            this.btnVoltageMultiplier.Click += new System.EventHandler(this.btnVoltageMultiplier_Click);
            //
            // label22
            //
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(10, 113);
            this.label22.Name = "label22";
            this.label22.Text = "Current multiplier:";
            //
            // txtbxCurrentMultiplier
            //
            this.txtbxCurrentMultiplier.Location = new System.Drawing.Point(140, 110);
            this.txtbxCurrentMultiplier.Name = "txtbxCurrentMultiplier";
            this.txtbxCurrentMultiplier.Size = new System.Drawing.Size(65, 20);
            //
            // lblCurrentMultiplier
            //
            this.lblCurrentMultiplier.AutoSize = true;
            this.lblCurrentMultiplier.Location = new System.Drawing.Point(212, 113);
            this.lblCurrentMultiplier.Name = "lblCurrentMultiplier";
            this.lblCurrentMultiplier.Text = "-";
            //
            // label23
            //
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(10, 139);
            this.label23.Name = "label23";
            this.label23.Text = "Current offset:";
            //
            // txtbxCurrentOffset
            //
            this.txtbxCurrentOffset.Location = new System.Drawing.Point(140, 136);
            this.txtbxCurrentOffset.Name = "txtbxCurrentOffset";
            this.txtbxCurrentOffset.Size = new System.Drawing.Size(65, 20);
            //
            // lblCurrentOffset
            //
            this.lblCurrentOffset.AutoSize = true;
            this.lblCurrentOffset.Location = new System.Drawing.Point(212, 139);
            this.lblCurrentOffset.Name = "lblCurrentOffset";
            this.lblCurrentOffset.Text = "-";
            //
            // btnCurrentMultiplier
            //
            this.btnCurrentMultiplier.Location = new System.Drawing.Point(10, 163);
            this.btnCurrentMultiplier.Name = "btnCurrentMultiplier";
            this.btnCurrentMultiplier.Size = new System.Drawing.Size(140, 23);
            this.btnCurrentMultiplier.Text = "Set Current Scaling";
            this.btnCurrentMultiplier.Click += new System.EventHandler(this.btnCurrentMultiplier_Click);
            //
            // btnRestoreVIDefaults
            //
            this.btnRestoreVIDefaults.Location = new System.Drawing.Point(155, 163);
            this.btnRestoreVIDefaults.Name = "btnRestoreVIDefaults";
            this.btnRestoreVIDefaults.Size = new System.Drawing.Size(140, 23);
            this.btnRestoreVIDefaults.Text = "Restore Defaults";
            this.btnRestoreVIDefaults.Click += new System.EventHandler(this.btnRestoreVIDefaults_Click);
            //
            // btnArchiveSettings
            //
            this.btnArchiveSettings.Location = new System.Drawing.Point(678, 212);
            this.btnArchiveSettings.Name = "btnArchiveSettings";
            this.btnArchiveSettings.Size = new System.Drawing.Size(150, 23);
            this.btnArchiveSettings.Text = "Archive Settings to File";
            this.btnArchiveSettings.Click += new System.EventHandler(this.btnArchiveSettings_Click);
            //
            // tabpageRawData
            //
            this.tabpageRawData.Controls.Add(this.lstboxStarts);
            this.tabpageRawData.Controls.Add(this.btnGetStartTimes);
            this.tabpageRawData.Controls.Add(this.btnGetStartData);
            this.tabpageRawData.Controls.Add(this.btnExportStartToFile);
            this.tabpageRawData.Controls.Add(this.label24);
            this.tabpageRawData.Controls.Add(this.lblPDTime);
            this.tabpageRawData.Controls.Add(this.label25);
            this.tabpageRawData.Controls.Add(this.lblPUTime);
            this.tabpageRawData.Controls.Add(this.label26);
            this.tabpageRawData.Controls.Add(this.lblCurrStartSection);
            this.tabpageRawData.Controls.Add(this.lstboxLongs);
            this.tabpageRawData.Controls.Add(this.btnGetSelLongPages);
            this.tabpageRawData.Controls.Add(this.btnExportLongToFile);
            this.tabpageRawData.Controls.Add(this.btnScrollToRecordedPage);
            this.tabpageRawData.Controls.Add(this.label27);
            this.tabpageRawData.Controls.Add(this.lblCurrLongSection);
            this.tabpageRawData.Controls.Add(this.btnCancelRequest);
            this.tabpageRawData.Controls.Add(this.btnOpenFile);
            this.tabpageRawData.Controls.Add(this.label28);
            this.tabpageRawData.Controls.Add(this.lblRecordsTime);
            this.tabpageRawData.Location = new System.Drawing.Point(4, 22);
            this.tabpageRawData.Name = "tabpageRawData";
            this.tabpageRawData.Size = new System.Drawing.Size(992, 648);
            this.tabpageRawData.Text = "Raw Data";
            //
            // lstboxStarts
            //
            this.lstboxStarts.Location = new System.Drawing.Point(6, 6);
            this.lstboxStarts.Name = "lstboxStarts";
            this.lstboxStarts.Size = new System.Drawing.Size(220, 589);
            this.lstboxStarts.SelectedIndexChanged += new System.EventHandler(this.lstboxStarts_SelectedIndexChanged);
            //
            // btnGetStartTimes
            //
            this.btnGetStartTimes.Location = new System.Drawing.Point(236, 6);
            this.btnGetStartTimes.Name = "btnGetStartTimes";
            this.btnGetStartTimes.Size = new System.Drawing.Size(170, 23);
            this.btnGetStartTimes.Text = "Get Start Times";
            this.btnGetStartTimes.Click += new System.EventHandler(this.btnGetStartTimes_Click);
            //
            // btnGetStartData
            //
            this.btnGetStartData.Location = new System.Drawing.Point(236, 35);
            this.btnGetStartData.Name = "btnGetStartData";
            this.btnGetStartData.Size = new System.Drawing.Size(170, 23);
            this.btnGetStartData.Text = "Get Start Data";
            this.btnGetStartData.Click += new System.EventHandler(this.btnGetStartData_Click);
            //
            // btnExportStartToFile
            //
            this.btnExportStartToFile.Location = new System.Drawing.Point(236, 64);
            this.btnExportStartToFile.Name = "btnExportStartToFile";
            this.btnExportStartToFile.Size = new System.Drawing.Size(170, 23);
            this.btnExportStartToFile.Text = "Export Start to File";
            this.btnExportStartToFile.Click += new System.EventHandler(this.btnExportStartToFile_Click);
            //
            // label24
            //
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(236, 100);
            this.label24.Name = "label24";
            this.label24.Text = "Power down:";
            //
            // lblPDTime
            //
            this.lblPDTime.AutoSize = true;
            this.lblPDTime.Location = new System.Drawing.Point(330, 100);
            this.lblPDTime.Name = "lblPDTime";
            this.lblPDTime.Text = "-";
            //
            // label25
            //
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(236, 122);
            this.label25.Name = "label25";
            this.label25.Text = "Power up:";
            //
            // lblPUTime
            //
            this.lblPUTime.AutoSize = true;
            this.lblPUTime.Location = new System.Drawing.Point(330, 122);
            this.lblPUTime.Name = "lblPUTime";
            this.lblPUTime.Text = "-";
            //
            // label26
            //
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(236, 144);
            this.label26.Name = "label26";
            this.label26.Text = "Latest start:";
            //
            // lblCurrStartSection
            //
            this.lblCurrStartSection.AutoSize = true;
            this.lblCurrStartSection.Location = new System.Drawing.Point(330, 144);
            this.lblCurrStartSection.Name = "lblCurrStartSection";
            this.lblCurrStartSection.Text = "-";
            //
            // lstboxLongs
            //
            this.lstboxLongs.Location = new System.Drawing.Point(490, 6);
            this.lstboxLongs.Name = "lstboxLongs";
            this.lstboxLongs.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstboxLongs.Size = new System.Drawing.Size(220, 589);
            this.lstboxLongs.SelectedIndexChanged += new System.EventHandler(this.lstboxLongs_SelectedIndexChanged);
            //
            // btnGetSelLongPages
            //
            this.btnGetSelLongPages.Location = new System.Drawing.Point(720, 6);
            this.btnGetSelLongPages.Name = "btnGetSelLongPages";
            this.btnGetSelLongPages.Size = new System.Drawing.Size(170, 23);
            this.btnGetSelLongPages.Text = "Get Selected Avg. Pages";
            this.btnGetSelLongPages.Click += new System.EventHandler(this.btnGetSelLongPages_Click);
            //
            // btnExportLongToFile
            //
            this.btnExportLongToFile.Location = new System.Drawing.Point(720, 35);
            this.btnExportLongToFile.Name = "btnExportLongToFile";
            this.btnExportLongToFile.Size = new System.Drawing.Size(170, 23);
            this.btnExportLongToFile.Text = "Export Avg. Data to File";
            this.btnExportLongToFile.Click += new System.EventHandler(this.btnExportLongToFile_Click);
            //
            // btnScrollToRecordedPage
            //
            this.btnScrollToRecordedPage.Location = new System.Drawing.Point(720, 64);
            this.btnScrollToRecordedPage.Name = "btnScrollToRecordedPage";
            this.btnScrollToRecordedPage.Size = new System.Drawing.Size(170, 23);
            this.btnScrollToRecordedPage.Text = "Scroll to Recording Page";
            this.btnScrollToRecordedPage.Click += new System.EventHandler(this.btnScrollToRecordedPage_Click);
            //
            // label27
            //
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(720, 100);
            this.label27.Name = "label27";
            this.label27.Text = "Recording page:";
            //
            // lblCurrLongSection
            //
            this.lblCurrLongSection.AutoSize = true;
            this.lblCurrLongSection.Location = new System.Drawing.Point(825, 100);
            this.lblCurrLongSection.Name = "lblCurrLongSection";
            this.lblCurrLongSection.Text = "0";
            //
            // btnCancelRequest
            //
            this.btnCancelRequest.Location = new System.Drawing.Point(720, 130);
            this.btnCancelRequest.Name = "btnCancelRequest";
            this.btnCancelRequest.Size = new System.Drawing.Size(170, 23);
            this.btnCancelRequest.Text = "Cancel Request";
            this.btnCancelRequest.Click += new System.EventHandler(this.btnCancelRequest_Click);
            //
            // btnOpenFile
            //
            this.btnOpenFile.Location = new System.Drawing.Point(720, 159);
            this.btnOpenFile.Name = "btnOpenFile";
            this.btnOpenFile.Size = new System.Drawing.Size(170, 23);
            this.btnOpenFile.Text = "Open Data File...";
            this.btnOpenFile.Click += new System.EventHandler(this.btnOpenFile_Click);
            //
            // label28
            //
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(720, 195);
            this.label28.Name = "label28";
            this.label28.Text = "History read:";
            //
            // lblRecordsTime
            //
            this.lblRecordsTime.AutoSize = true;
            this.lblRecordsTime.Location = new System.Drawing.Point(815, 195);
            this.lblRecordsTime.Name = "lblRecordsTime";
            this.lblRecordsTime.Text = "No data";
            //
            // tabpageStartsPlot
            //
            this.tabpageStartsPlot.Controls.Add(this.groupBox13);
            this.tabpageStartsPlot.Controls.Add(this.label29);
            this.tabpageStartsPlot.Controls.Add(this.cmbbxStartOptions);
            this.tabpageStartsPlot.Controls.Add(this.chartStart);
            this.tabpageStartsPlot.Location = new System.Drawing.Point(4, 22);
            this.tabpageStartsPlot.Name = "tabpageStartsPlot";
            this.tabpageStartsPlot.Size = new System.Drawing.Size(992, 648);
            this.tabpageStartsPlot.Text = "Starts Plot";
            //
            // groupBox13
            //
            this.groupBox13.Controls.Add(this.radbtnStartsSingleY);
            this.groupBox13.Controls.Add(this.radbtnStartsDoubleY);
            this.groupBox13.Location = new System.Drawing.Point(6, 2);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.Size = new System.Drawing.Size(200, 44);
            this.groupBox13.Text = "Y Axis";
            //
            // radbtnStartsSingleY
            //
            this.radbtnStartsSingleY.AutoSize = true;
            this.radbtnStartsSingleY.Checked = true;
            this.radbtnStartsSingleY.Location = new System.Drawing.Point(10, 18);
            this.radbtnStartsSingleY.Name = "radbtnStartsSingleY";
            this.radbtnStartsSingleY.Text = "Single";
            this.radbtnStartsSingleY.CheckedChanged += new System.EventHandler(this.radbtnStartsSingleY_CheckedChanged);
            //
            // radbtnStartsDoubleY
            //
            this.radbtnStartsDoubleY.AutoSize = true;
            this.radbtnStartsDoubleY.Location = new System.Drawing.Point(100, 18);
            this.radbtnStartsDoubleY.Name = "radbtnStartsDoubleY";
            this.radbtnStartsDoubleY.Text = "Dual";
            //
            // label29
            //
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(220, 19);
            this.label29.Name = "label29";
            this.label29.Text = "Display:";
            //
            // cmbbxStartOptions
            //
            this.cmbbxStartOptions.Location = new System.Drawing.Point(285, 16);
            this.cmbbxStartOptions.Name = "cmbbxStartOptions";
            this.cmbbxStartOptions.Size = new System.Drawing.Size(180, 21);
            this.cmbbxStartOptions.SelectedIndexChanged += new System.EventHandler(this.cmbbxStartOptions_SelectedIndexChanged);
            //
            // chartStart
            //
            chartArea1.Name = "chartareaVI";
            this.chartStart.ChartAreas.Add(chartArea1);
            chartArea2.Name = "chartareaBool";
            this.chartStart.ChartAreas.Add(chartArea2);
            this.chartStart.Location = new System.Drawing.Point(6, 52);
            this.chartStart.Name = "chartStart";
            series1.ChartArea = "chartareaVI";
            series1.Name = "Voltage";
            this.chartStart.Series.Add(series1);
            series2.ChartArea = "chartareaVI";
            series2.Name = "Current";
            this.chartStart.Series.Add(series2);
            series3.ChartArea = "chartareaBool";
            series3.Name = "Gate";
            this.chartStart.Series.Add(series3);
            series4.ChartArea = "chartareaBool";
            series4.Name = "Sync";
            this.chartStart.Series.Add(series4);
            series5.ChartArea = "chartareaBool";
            series5.Name = "FDR";
            this.chartStart.Series.Add(series5);
            series6.ChartArea = "chartareaBool";
            series6.Name = "IDC";
            this.chartStart.Series.Add(series6);
            series7.ChartArea = "chartareaBool";
            series7.Name = "VDC";
            this.chartStart.Series.Add(series7);
            series8.ChartArea = "chartareaBool";
            series8.Name = "AC";
            this.chartStart.Series.Add(series8);
            series9.ChartArea = "chartareaBool";
            series9.Name = "Temp";
            this.chartStart.Series.Add(series9);
            this.chartStart.Size = new System.Drawing.Size(976, 586);
            //
            // tabpageAvgPlot
            //
            this.tabpageAvgPlot.Controls.Add(this.groupBox16);
            this.tabpageAvgPlot.Controls.Add(this.label30);
            this.tabpageAvgPlot.Controls.Add(this.cmbbxLongOptions);
            this.tabpageAvgPlot.Controls.Add(this.chartLong);
            this.tabpageAvgPlot.Location = new System.Drawing.Point(4, 22);
            this.tabpageAvgPlot.Name = "tabpageAvgPlot";
            this.tabpageAvgPlot.Size = new System.Drawing.Size(992, 648);
            this.tabpageAvgPlot.Text = "Average Plot";
            //
            // groupBox16
            //
            this.groupBox16.Controls.Add(this.radbtnLongsSingleY);
            this.groupBox16.Controls.Add(this.radbtnLongsDoubleY);
            this.groupBox16.Location = new System.Drawing.Point(6, 2);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Size = new System.Drawing.Size(200, 44);
            this.groupBox16.Text = "Y Axis";
            //
            // radbtnLongsSingleY
            //
            this.radbtnLongsSingleY.AutoSize = true;
            this.radbtnLongsSingleY.Checked = true;
            this.radbtnLongsSingleY.Location = new System.Drawing.Point(10, 18);
            this.radbtnLongsSingleY.Name = "radbtnLongsSingleY";
            this.radbtnLongsSingleY.Text = "Single";
            this.radbtnLongsSingleY.CheckedChanged += new System.EventHandler(this.radbtnLongsSingleY_CheckedChanged);
            //
            // radbtnLongsDoubleY
            //
            this.radbtnLongsDoubleY.AutoSize = true;
            this.radbtnLongsDoubleY.Location = new System.Drawing.Point(100, 18);
            this.radbtnLongsDoubleY.Name = "radbtnLongsDoubleY";
            this.radbtnLongsDoubleY.Text = "Dual";
            //
            // label30
            //
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(220, 19);
            this.label30.Name = "label30";
            this.label30.Text = "Display:";
            //
            // cmbbxLongOptions
            //
            this.cmbbxLongOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbbxLongOptions.Location = new System.Drawing.Point(285, 16);
            this.cmbbxLongOptions.Name = "cmbbxLongOptions";
            this.cmbbxLongOptions.Size = new System.Drawing.Size(180, 21);
            this.cmbbxLongOptions.SelectedIndexChanged += new System.EventHandler(this.cmbbxLongOptions_SelectedIndexChanged);
            //
            // chartLong
            //
            chartArea3.Name = "chartareaVI";
            this.chartLong.ChartAreas.Add(chartArea3);
            chartArea4.Name = "chartareaBool";
            this.chartLong.ChartAreas.Add(chartArea4);
            this.chartLong.Location = new System.Drawing.Point(6, 52);
            this.chartLong.Name = "chartLong";
            series10.ChartArea = "chartareaVI";
            series10.Name = "Voltage";
            this.chartLong.Series.Add(series10);
            series11.ChartArea = "chartareaVI";
            series11.Name = "Current";
            this.chartLong.Series.Add(series11);
            series12.ChartArea = "chartareaBool";
            series12.Name = "Gate";
            this.chartLong.Series.Add(series12);
            series13.ChartArea = "chartareaBool";
            series13.Name = "Sync";
            this.chartLong.Series.Add(series13);
            series14.ChartArea = "chartareaBool";
            series14.Name = "FDR";
            this.chartLong.Series.Add(series14);
            series15.ChartArea = "chartareaBool";
            series15.Name = "IDC";
            this.chartLong.Series.Add(series15);
            series16.ChartArea = "chartareaBool";
            series16.Name = "VDC";
            this.chartLong.Series.Add(series16);
            series17.ChartArea = "chartareaBool";
            series17.Name = "AC";
            this.chartLong.Series.Add(series17);
            series18.ChartArea = "chartareaBool";
            series18.Name = "Temp";
            this.chartLong.Series.Add(series18);
            this.chartLong.Size = new System.Drawing.Size(976, 586);
            //
            // tabPageStreaming
            //
            this.tabPageStreaming.Controls.Add(this.chartStream2);
            this.tabPageStreaming.Controls.Add(this.label31);
            this.tabPageStreaming.Controls.Add(this.cmbbxStreamingOptions);
            this.tabPageStreaming.Controls.Add(this.groupBox6);
            this.tabPageStreaming.Controls.Add(this.groupBox9);
            this.tabPageStreaming.Controls.Add(this.groupBox14);
            this.tabPageStreaming.Controls.Add(this.groupBox11);
            this.tabPageStreaming.Location = new System.Drawing.Point(4, 22);
            this.tabPageStreaming.Name = "tabPageStreaming";
            this.tabPageStreaming.Size = new System.Drawing.Size(992, 648);
            this.tabPageStreaming.Text = "Streaming";
            //
            // chartStream2
            //
            chartArea5.Name = "chartareaVI";
            this.chartStream2.ChartAreas.Add(chartArea5);
            chartArea6.Name = "chartareaBool";
            this.chartStream2.ChartAreas.Add(chartArea6);
            this.chartStream2.Location = new System.Drawing.Point(6, 6);
            this.chartStream2.Name = "chartStream2";
            series19.ChartArea = "chartareaVI";
            series19.Name = "Voltage";
            this.chartStream2.Series.Add(series19);
            series20.ChartArea = "chartareaVI";
            series20.Name = "Current";
            this.chartStream2.Series.Add(series20);
            series21.ChartArea = "chartareaBool";
            series21.Name = "Gate";
            this.chartStream2.Series.Add(series21);
            series22.ChartArea = "chartareaBool";
            series22.Name = "Sync";
            this.chartStream2.Series.Add(series22);
            series23.ChartArea = "chartareaBool";
            series23.Name = "FDR";
            this.chartStream2.Series.Add(series23);
            series24.ChartArea = "chartareaBool";
            series24.Name = "IDC";
            this.chartStream2.Series.Add(series24);
            series25.ChartArea = "chartareaBool";
            series25.Name = "VDC";
            this.chartStream2.Series.Add(series25);
            series26.ChartArea = "chartareaBool";
            series26.Name = "AC";
            this.chartStream2.Series.Add(series26);
            series27.ChartArea = "chartareaBool";
            series27.Name = "Temp";
            this.chartStream2.Series.Add(series27);
            this.chartStream2.Size = new System.Drawing.Size(730, 632);
            //
            // label31
            //
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(742, 12);
            this.label31.Name = "label31";
            this.label31.Text = "Display:";
            //
            // cmbbxStreamingOptions
            //
            this.cmbbxStreamingOptions.Location = new System.Drawing.Point(800, 9);
            this.cmbbxStreamingOptions.Name = "cmbbxStreamingOptions";
            this.cmbbxStreamingOptions.Size = new System.Drawing.Size(182, 21);
            this.cmbbxStreamingOptions.SelectedIndexChanged += new System.EventHandler(this.cmbbxStreamingOptions_SelectedIndexChanged);
            //
            // groupBox6
            //
            this.groupBox6.Controls.Add(this.radbtnStreamSingleY);
            this.groupBox6.Controls.Add(this.radbtnStreamDoubleY);
            this.groupBox6.Location = new System.Drawing.Point(742, 38);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(240, 46);
            this.groupBox6.Text = "Y Axis";
            //
            // radbtnStreamSingleY
            //
            this.radbtnStreamSingleY.AutoSize = true;
            this.radbtnStreamSingleY.Checked = true;
            this.radbtnStreamSingleY.Location = new System.Drawing.Point(10, 19);
            this.radbtnStreamSingleY.Name = "radbtnStreamSingleY";
            this.radbtnStreamSingleY.Text = "Single";
            this.radbtnStreamSingleY.CheckedChanged += new System.EventHandler(this.radbtnStreamSingleY_CheckedChanged);
            //
            // radbtnStreamDoubleY
            //
            this.radbtnStreamDoubleY.AutoSize = true;
            this.radbtnStreamDoubleY.Location = new System.Drawing.Point(120, 19);
            this.radbtnStreamDoubleY.Name = "radbtnStreamDoubleY";
            this.radbtnStreamDoubleY.Text = "Dual";
            //
            // groupBox9
            //
            this.groupBox9.Controls.Add(this.radbtnTrigFreerun);
            this.groupBox9.Controls.Add(this.radbtnTrigNormal);
            this.groupBox9.Controls.Add(this.radbtnTrigSingle);
            this.groupBox9.Controls.Add(this.radbtnTrigStop);
            this.groupBox9.Location = new System.Drawing.Point(742, 90);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(240, 70);
            this.groupBox9.Text = "Trigger Mode";
            //
            // radbtnTrigFreerun
            //
            this.radbtnTrigFreerun.AutoSize = true;
            this.radbtnTrigFreerun.Location = new System.Drawing.Point(10, 20);
            this.radbtnTrigFreerun.Name = "radbtnTrigFreerun";
            this.radbtnTrigFreerun.Text = "Free Run";
            this.radbtnTrigFreerun.CheckedChanged += new System.EventHandler(this.radbtnTrigFreerun_CheckedChanged);
            //
            // radbtnTrigNormal
            //
            this.radbtnTrigNormal.AutoSize = true;
            this.radbtnTrigNormal.Location = new System.Drawing.Point(120, 20);
            this.radbtnTrigNormal.Name = "radbtnTrigNormal";
            this.radbtnTrigNormal.Text = "Normal";
            this.radbtnTrigNormal.CheckedChanged += new System.EventHandler(this.radbtnTrigNormal_CheckedChanged);
            //
            // radbtnTrigSingle
            //
            this.radbtnTrigSingle.AutoSize = true;
            this.radbtnTrigSingle.Location = new System.Drawing.Point(10, 44);
            this.radbtnTrigSingle.Name = "radbtnTrigSingle";
            this.radbtnTrigSingle.Text = "Single";
            this.radbtnTrigSingle.CheckedChanged += new System.EventHandler(this.radbtnTrigSingle_CheckedChanged);
            //
            // radbtnTrigStop
            //
            this.radbtnTrigStop.AutoSize = true;
            this.radbtnTrigStop.Checked = true;
            this.radbtnTrigStop.Location = new System.Drawing.Point(120, 44);
            this.radbtnTrigStop.Name = "radbtnTrigStop";
            this.radbtnTrigStop.Text = "Stop";
            this.radbtnTrigStop.CheckedChanged += new System.EventHandler(this.radbtnTrigStop_CheckedChanged);
            //
            // groupBox14
            //
            this.groupBox14.Controls.Add(this.label32);
            this.groupBox14.Controls.Add(this.cmbbxTrigSource);
            this.groupBox14.Controls.Add(this.label34);
            this.groupBox14.Controls.Add(this.cmbbxStrSamples);
            this.groupBox14.Controls.Add(this.label35);
            this.groupBox14.Controls.Add(this.txtbxTrigOffset);
            this.groupBox14.Controls.Add(this.label36);
            this.groupBox14.Controls.Add(this.txtbxTrigThresh);
            this.groupBox14.Controls.Add(this.groupBox12);
            this.groupBox14.Controls.Add(this.btnTrigSetCommit);
            this.groupBox14.Controls.Add(this.btnForceTrig);
            this.groupBox14.Location = new System.Drawing.Point(742, 166);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Size = new System.Drawing.Size(240, 246);
            this.groupBox14.Text = "Trigger Settings";
            //
            // label32
            //
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(10, 24);
            this.label32.Name = "label32";
            this.label32.Text = "Source:";
            //
            // cmbbxTrigSource
            //
            this.cmbbxTrigSource.Location = new System.Drawing.Point(130, 21);
            this.cmbbxTrigSource.Name = "cmbbxTrigSource";
            this.cmbbxTrigSource.Size = new System.Drawing.Size(100, 21);
            //
            // label34
            //
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(10, 51);
            this.label34.Name = "label34";
            this.label34.Text = "Samples:";
            //
            // cmbbxStrSamples
            //
            this.cmbbxStrSamples.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbbxStrSamples.Location = new System.Drawing.Point(130, 48);
            this.cmbbxStrSamples.Name = "cmbbxStrSamples";
            this.cmbbxStrSamples.Size = new System.Drawing.Size(100, 21);
            //
            // label35
            //
            this.label35.AutoSize = true;
            this.label35.Location = new System.Drawing.Point(10, 78);
            this.label35.Name = "label35";
            this.label35.Text = "Offset (samples):";
            //
            // txtbxTrigOffset
            //
            this.txtbxTrigOffset.Location = new System.Drawing.Point(130, 75);
            this.txtbxTrigOffset.Name = "txtbxTrigOffset";
            this.txtbxTrigOffset.Size = new System.Drawing.Size(100, 20);
            this.txtbxTrigOffset.Text = "500";
            //
            // label36
            //
            this.label36.AutoSize = true;
            this.label36.Location = new System.Drawing.Point(10, 105);
            this.label36.Name = "label36";
            this.label36.Text = "Threshold:";
            //
            // txtbxTrigThresh
            //
            this.txtbxTrigThresh.Location = new System.Drawing.Point(130, 102);
            this.txtbxTrigThresh.Name = "txtbxTrigThresh";
            this.txtbxTrigThresh.Size = new System.Drawing.Size(100, 20);
            this.txtbxTrigThresh.Text = "0";
            //
            // groupBox12
            //
            this.groupBox12.Controls.Add(this.radbtnTrigPos);
            this.groupBox12.Controls.Add(this.radbtnTrigNeg);
            this.groupBox12.Location = new System.Drawing.Point(10, 128);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Size = new System.Drawing.Size(220, 46);
            this.groupBox12.Text = "Edge";
            //
            // radbtnTrigPos
            //
            this.radbtnTrigPos.AutoSize = true;
            this.radbtnTrigPos.Checked = true;
            this.radbtnTrigPos.Location = new System.Drawing.Point(10, 19);
            this.radbtnTrigPos.Name = "radbtnTrigPos";
            this.radbtnTrigPos.Text = "Rising";
            this.radbtnTrigPos.CheckedChanged += new System.EventHandler(this.radbtnTrigPos_CheckedChanged);
            //
            // radbtnTrigNeg
            //
            this.radbtnTrigNeg.AutoSize = true;
            this.radbtnTrigNeg.Location = new System.Drawing.Point(110, 19);
            this.radbtnTrigNeg.Name = "radbtnTrigNeg";
            this.radbtnTrigNeg.Text = "Falling";
            //
            // btnTrigSetCommit
            //
            this.btnTrigSetCommit.Location = new System.Drawing.Point(10, 182);
            this.btnTrigSetCommit.Name = "btnTrigSetCommit";
            this.btnTrigSetCommit.Size = new System.Drawing.Size(220, 23);
            this.btnTrigSetCommit.Text = "Apply Trigger Settings";
            this.btnTrigSetCommit.Click += new System.EventHandler(this.btnTrigSetCommit_Click);
            //
            // btnForceTrig
            //
            this.btnForceTrig.Location = new System.Drawing.Point(10, 211);
            this.btnForceTrig.Name = "btnForceTrig";
            this.btnForceTrig.Size = new System.Drawing.Size(220, 23);
            this.btnForceTrig.Text = "Force Trigger";
            this.btnForceTrig.Click += new System.EventHandler(this.btnForceTrig_Click);
            //
            // groupBox11
            //
            this.groupBox11.Controls.Add(this.radbtnTrigRecEn);
            this.groupBox11.Controls.Add(this.radbtnTrigRecDis);
            this.groupBox11.Controls.Add(this.btnSelBaseName);
            this.groupBox11.Controls.Add(this.btnOpenTrigFile);
            this.groupBox11.Location = new System.Drawing.Point(742, 418);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new System.Drawing.Size(240, 108);
            this.groupBox11.Text = "Save Triggers to File";
            //
            // radbtnTrigRecEn
            //
            this.radbtnTrigRecEn.AutoSize = true;
            this.radbtnTrigRecEn.Location = new System.Drawing.Point(10, 19);
            this.radbtnTrigRecEn.Name = "radbtnTrigRecEn";
            this.radbtnTrigRecEn.Text = "Enabled";
            this.radbtnTrigRecEn.CheckedChanged += new System.EventHandler(this.radbtnTrigRecEn_CheckedChanged);
            //
            // radbtnTrigRecDis
            //
            this.radbtnTrigRecDis.AutoSize = true;
            this.radbtnTrigRecDis.Checked = true;
            this.radbtnTrigRecDis.Location = new System.Drawing.Point(120, 19);
            this.radbtnTrigRecDis.Name = "radbtnTrigRecDis";
            this.radbtnTrigRecDis.Text = "Disabled";
            //
            // btnSelBaseName
            //
            this.btnSelBaseName.Location = new System.Drawing.Point(10, 45);
            this.btnSelBaseName.Name = "btnSelBaseName";
            this.btnSelBaseName.Size = new System.Drawing.Size(220, 23);
            this.btnSelBaseName.Text = "Select Base File Name...";
            this.btnSelBaseName.Click += new System.EventHandler(this.btnSelBaseName_Click);
            //
            // btnOpenTrigFile
            //
            this.btnOpenTrigFile.Location = new System.Drawing.Point(10, 74);
            this.btnOpenTrigFile.Name = "btnOpenTrigFile";
            this.btnOpenTrigFile.Size = new System.Drawing.Size(220, 23);
            this.btnOpenTrigFile.Text = "Open Trigger File...";
            this.btnOpenTrigFile.Click += new System.EventHandler(this.btnOpenTrigFile_Click);
            //
            // tabpageSyncSettings
            //
            this.tabpageSyncSettings.Controls.Add(this.groupBox1);
            this.tabpageSyncSettings.Controls.Add(this.groupBox7);
            this.tabpageSyncSettings.Controls.Add(this.groupBox5);
            this.tabpageSyncSettings.Controls.Add(this.groupBox3);
            this.tabpageSyncSettings.Controls.Add(this.groupBox2);
            this.tabpageSyncSettings.Location = new System.Drawing.Point(4, 22);
            this.tabpageSyncSettings.Name = "tabpageSyncSettings";
            this.tabpageSyncSettings.Size = new System.Drawing.Size(992, 648);
            this.tabpageSyncSettings.Text = "Sync-Rite Settings";
            //
            // groupBox1
            //
            this.groupBox1.Controls.Add(this.btnGetDevInfo);
            this.groupBox1.Controls.Add(this.label37);
            this.groupBox1.Controls.Add(this.lblFirmwareRev);
            this.groupBox1.Controls.Add(this.label38);
            this.groupBox1.Controls.Add(this.lblWLuCFWVer);
            this.groupBox1.Controls.Add(this.label39);
            this.groupBox1.Controls.Add(this.lblWLModFWVer);
            this.groupBox1.Controls.Add(this.label40);
            this.groupBox1.Controls.Add(this.txtbxSyncRiteAddress);
            this.groupBox1.Controls.Add(this.label41);
            this.groupBox1.Controls.Add(this.lblRemoteAddress);
            this.groupBox1.Controls.Add(this.label43);
            this.groupBox1.Controls.Add(this.txtbxRemoteAddress_input);
            this.groupBox1.Controls.Add(this.btnSetRemoteAddress);
            this.groupBox1.Controls.Add(this.btnEstablishConnection);
            this.groupBox1.Controls.Add(this.label44);
            this.groupBox1.Controls.Add(this.txtbxAddressInfo);
            this.groupBox1.Controls.Add(this.btnSaveSRAddressInfo);
            this.groupBox1.Location = new System.Drawing.Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(320, 340);
            this.groupBox1.Text = "Sync-Rite Device";
            //
            // btnGetDevInfo
            //
            this.btnGetDevInfo.Location = new System.Drawing.Point(10, 20);
            this.btnGetDevInfo.Name = "btnGetDevInfo";
            this.btnGetDevInfo.Size = new System.Drawing.Size(160, 23);
            this.btnGetDevInfo.Text = "Get Sync-Rite Settings";
            this.btnGetDevInfo.Click += new System.EventHandler(this.btnGetDevInfo_Click);
            //
            // label37
            //
            this.label37.AutoSize = true;
            this.label37.Location = new System.Drawing.Point(10, 54);
            this.label37.Name = "label37";
            this.label37.Text = "Main firmware:";
            //
            // lblFirmwareRev
            //
            this.lblFirmwareRev.AutoSize = true;
            this.lblFirmwareRev.Location = new System.Drawing.Point(155, 54);
            this.lblFirmwareRev.Name = "lblFirmwareRev";
            this.lblFirmwareRev.Text = "-";
            //
            // label38
            //
            this.label38.AutoSize = true;
            this.label38.Location = new System.Drawing.Point(10, 74);
            this.label38.Name = "label38";
            this.label38.Text = "Wireless uC firmware:";
            //
            // lblWLuCFWVer
            //
            this.lblWLuCFWVer.AutoSize = true;
            this.lblWLuCFWVer.Location = new System.Drawing.Point(155, 74);
            this.lblWLuCFWVer.Name = "lblWLuCFWVer";
            this.lblWLuCFWVer.Text = "-";
            //
            // label39
            //
            this.label39.AutoSize = true;
            this.label39.Location = new System.Drawing.Point(10, 94);
            this.label39.Name = "label39";
            this.label39.Text = "Wireless module FW:";
            //
            // lblWLModFWVer
            //
            this.lblWLModFWVer.AutoSize = true;
            this.lblWLModFWVer.Location = new System.Drawing.Point(155, 94);
            this.lblWLModFWVer.Name = "lblWLModFWVer";
            this.lblWLModFWVer.Text = "-";
            //
            // label40
            //
            this.label40.AutoSize = true;
            this.label40.Location = new System.Drawing.Point(10, 117);
            this.label40.Name = "label40";
            this.label40.Text = "Sync-Rite address:";
            //
            // txtbxSyncRiteAddress
            //
            this.txtbxSyncRiteAddress.Location = new System.Drawing.Point(155, 114);
            this.txtbxSyncRiteAddress.Name = "txtbxSyncRiteAddress";
            this.txtbxSyncRiteAddress.ReadOnly = true;
            this.txtbxSyncRiteAddress.Size = new System.Drawing.Size(155, 20);
            //
            // label41
            //
            this.label41.AutoSize = true;
            this.label41.Location = new System.Drawing.Point(10, 142);
            this.label41.Name = "label41";
            this.label41.Text = "Remote address:";
            //
            // lblRemoteAddress
            //
            this.lblRemoteAddress.AutoSize = true;
            this.lblRemoteAddress.Location = new System.Drawing.Point(155, 142);
            this.lblRemoteAddress.Name = "lblRemoteAddress";
            this.lblRemoteAddress.Text = "-";
            //
            // label43
            //
            this.label43.AutoSize = true;
            this.label43.Location = new System.Drawing.Point(10, 167);
            this.label43.Name = "label43";
            this.label43.Text = "New remote address:";
            //
            // txtbxRemoteAddress_input
            //
            this.txtbxRemoteAddress_input.Location = new System.Drawing.Point(155, 164);
            this.txtbxRemoteAddress_input.Name = "txtbxRemoteAddress_input";
            this.txtbxRemoteAddress_input.Size = new System.Drawing.Size(155, 20);
            //
            // btnSetRemoteAddress
            //
            this.btnSetRemoteAddress.Location = new System.Drawing.Point(10, 192);
            this.btnSetRemoteAddress.Name = "btnSetRemoteAddress";
            this.btnSetRemoteAddress.Size = new System.Drawing.Size(145, 23);
            this.btnSetRemoteAddress.Text = "Set Remote Address";
            this.btnSetRemoteAddress.Click += new System.EventHandler(this.btnSetRemoteAddress_Click);
            //
            // btnEstablishConnection
            //
            this.btnEstablishConnection.Location = new System.Drawing.Point(163, 192);
            this.btnEstablishConnection.Name = "btnEstablishConnection";
            this.btnEstablishConnection.Size = new System.Drawing.Size(147, 23);
            this.btnEstablishConnection.Text = "Establish Connection";
            this.btnEstablishConnection.Click += new System.EventHandler(this.btnEstablishConnection_Click);
            //
            // label44
            //
            this.label44.AutoSize = true;
            this.label44.Location = new System.Drawing.Point(10, 226);
            this.label44.Name = "label44";
            this.label44.Text = "Notes for this Sync-Rite:";
            //
            // txtbxAddressInfo
            //
            this.txtbxAddressInfo.Location = new System.Drawing.Point(10, 244);
            this.txtbxAddressInfo.Multiline = true;
            this.txtbxAddressInfo.Name = "txtbxAddressInfo";
            this.txtbxAddressInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtbxAddressInfo.Size = new System.Drawing.Size(300, 56);
            //
            // btnSaveSRAddressInfo
            //
            this.btnSaveSRAddressInfo.Location = new System.Drawing.Point(10, 306);
            this.btnSaveSRAddressInfo.Name = "btnSaveSRAddressInfo";
            this.btnSaveSRAddressInfo.Size = new System.Drawing.Size(145, 23);
            this.btnSaveSRAddressInfo.Text = "Save Notes";
            this.btnSaveSRAddressInfo.Click += new System.EventHandler(this.btnSaveSRAddressInfo_Click);
            //
            // groupBox7
            //
            this.groupBox7.Controls.Add(this.label45);
            this.groupBox7.Controls.Add(this.lblCurrMaxRate);
            this.groupBox7.Controls.Add(this.label46);
            this.groupBox7.Controls.Add(this.cmbbxBTMaxRate);
            this.groupBox7.Controls.Add(this.btnBTSetMaxRate);
            this.groupBox7.Controls.Add(this.btnGetMaxRate);
            this.groupBox7.Controls.Add(this.btnRateToggle);
            this.groupBox7.Controls.Add(this.btnSaveSRDataToPanel);
            this.groupBox7.Controls.Add(this.btnGetSRDataFromPanel);
            this.groupBox7.Location = new System.Drawing.Point(6, 352);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(320, 132);
            this.groupBox7.Text = "Data Rate";
            //
            // label45
            //
            this.label45.AutoSize = true;
            this.label45.Location = new System.Drawing.Point(10, 24);
            this.label45.Name = "label45";
            this.label45.Text = "Current rate:";
            //
            // lblCurrMaxRate
            //
            this.lblCurrMaxRate.AutoSize = true;
            this.lblCurrMaxRate.Location = new System.Drawing.Point(155, 24);
            this.lblCurrMaxRate.Name = "lblCurrMaxRate";
            this.lblCurrMaxRate.Text = "-";
            //
            // label46
            //
            this.label46.AutoSize = true;
            this.label46.Location = new System.Drawing.Point(10, 49);
            this.label46.Name = "label46";
            this.label46.Text = "Max. wireless rate:";
            //
            // cmbbxBTMaxRate
            //
            this.cmbbxBTMaxRate.Location = new System.Drawing.Point(155, 46);
            this.cmbbxBTMaxRate.Name = "cmbbxBTMaxRate";
            this.cmbbxBTMaxRate.Size = new System.Drawing.Size(95, 21);
            //
            // btnBTSetMaxRate
            //
            this.btnBTSetMaxRate.Location = new System.Drawing.Point(255, 45);
            this.btnBTSetMaxRate.Name = "btnBTSetMaxRate";
            this.btnBTSetMaxRate.Size = new System.Drawing.Size(55, 23);
            this.btnBTSetMaxRate.Text = "Set";
            this.btnBTSetMaxRate.Click += new System.EventHandler(this.btnBTSetMaxRate_Click);
            //
            // btnGetMaxRate
            //
            this.btnGetMaxRate.Location = new System.Drawing.Point(10, 73);
            this.btnGetMaxRate.Name = "btnGetMaxRate";
            this.btnGetMaxRate.Size = new System.Drawing.Size(145, 23);
            this.btnGetMaxRate.Text = "Get Rate";
            this.btnGetMaxRate.Click += new System.EventHandler(this.btnGetMaxRate_Click);
            //
            // btnRateToggle
            //
            this.btnRateToggle.Location = new System.Drawing.Point(163, 73);
            this.btnRateToggle.Name = "btnRateToggle";
            this.btnRateToggle.Size = new System.Drawing.Size(147, 23);
            this.btnRateToggle.Text = "Stop Streaming Data";
            this.btnRateToggle.Click += new System.EventHandler(this.btnStop_Click);
            //
            // btnSaveSRDataToPanel
            //
            this.btnSaveSRDataToPanel.Location = new System.Drawing.Point(10, 102);
            this.btnSaveSRDataToPanel.Name = "btnSaveSRDataToPanel";
            this.btnSaveSRDataToPanel.Size = new System.Drawing.Size(145, 23);
            this.btnSaveSRDataToPanel.Text = "Save Data to Panel";
            this.btnSaveSRDataToPanel.Click += new System.EventHandler(this.btnSaveSRDataToPanel_Click);
            //
            // btnGetSRDataFromPanel
            //
            this.btnGetSRDataFromPanel.Location = new System.Drawing.Point(163, 102);
            this.btnGetSRDataFromPanel.Name = "btnGetSRDataFromPanel";
            this.btnGetSRDataFromPanel.Size = new System.Drawing.Size(147, 23);
            this.btnGetSRDataFromPanel.Text = "Get Data from Panel";
            this.btnGetSRDataFromPanel.Click += new System.EventHandler(this.btnGetSRDataFromPanel_Click);
            //
            // groupBox5
            //
            this.groupBox5.Controls.Add(this.label47);
            this.groupBox5.Controls.Add(this.lblDeviceTotHours);
            this.groupBox5.Controls.Add(this.label48);
            this.groupBox5.Controls.Add(this.lblDeviceStarts);
            this.groupBox5.Controls.Add(this.label61);
            this.groupBox5.Controls.Add(this.lblDeviceSyncTrigs);
            this.groupBox5.Controls.Add(this.label62);
            this.groupBox5.Controls.Add(this.lblDeviceRelTrigs);
            this.groupBox5.Controls.Add(this.btnGetCounters);
            this.groupBox5.Controls.Add(this.btnClearCounters);
            this.groupBox5.Controls.Add(this.btnEraseFlash);
            this.groupBox5.Location = new System.Drawing.Point(6, 490);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(320, 142);
            this.groupBox5.Text = "Counters";
            //
            // label47
            //
            this.label47.AutoSize = true;
            this.label47.Location = new System.Drawing.Point(10, 22);
            this.label47.Name = "label47";
            this.label47.Text = "Total hours:";
            //
            // lblDeviceTotHours
            //
            this.lblDeviceTotHours.AutoSize = true;
            this.lblDeviceTotHours.Location = new System.Drawing.Point(150, 22);
            this.lblDeviceTotHours.Name = "lblDeviceTotHours";
            this.lblDeviceTotHours.Text = "-";
            //
            // label48
            //
            this.label48.AutoSize = true;
            this.label48.Location = new System.Drawing.Point(10, 42);
            this.label48.Name = "label48";
            this.label48.Text = "Starts:";
            //
            // lblDeviceStarts
            //
            this.lblDeviceStarts.AutoSize = true;
            this.lblDeviceStarts.Location = new System.Drawing.Point(150, 42);
            this.lblDeviceStarts.Name = "lblDeviceStarts";
            this.lblDeviceStarts.Text = "-";
            //
            // label61
            //
            this.label61.AutoSize = true;
            this.label61.Location = new System.Drawing.Point(10, 62);
            this.label61.Name = "label61";
            this.label61.Text = "Sync triggers:";
            //
            // lblDeviceSyncTrigs
            //
            this.lblDeviceSyncTrigs.AutoSize = true;
            this.lblDeviceSyncTrigs.Location = new System.Drawing.Point(150, 62);
            this.lblDeviceSyncTrigs.Name = "lblDeviceSyncTrigs";
            this.lblDeviceSyncTrigs.Text = "-";
            //
            // label62
            //
            this.label62.AutoSize = true;
            this.label62.Location = new System.Drawing.Point(10, 82);
            this.label62.Name = "label62";
            this.label62.Text = "Relay triggers:";
            //
            // lblDeviceRelTrigs
            //
            this.lblDeviceRelTrigs.AutoSize = true;
            this.lblDeviceRelTrigs.Location = new System.Drawing.Point(150, 82);
            this.lblDeviceRelTrigs.Name = "lblDeviceRelTrigs";
            this.lblDeviceRelTrigs.Text = "-";
            //
            // btnGetCounters
            //
            this.btnGetCounters.Location = new System.Drawing.Point(10, 108);
            this.btnGetCounters.Name = "btnGetCounters";
            this.btnGetCounters.Size = new System.Drawing.Size(95, 23);
            this.btnGetCounters.Text = "Get Counters";
            this.btnGetCounters.Click += new System.EventHandler(this.btnGetCounters_Click);
            //
            // btnClearCounters
            //
            this.btnClearCounters.Location = new System.Drawing.Point(110, 108);
            this.btnClearCounters.Name = "btnClearCounters";
            this.btnClearCounters.Size = new System.Drawing.Size(100, 23);
            this.btnClearCounters.Text = "Clear Counters";
            this.btnClearCounters.Click += new System.EventHandler(this.btnClearCounters_Click);
            //
            // btnEraseFlash
            //
            this.btnEraseFlash.Location = new System.Drawing.Point(215, 108);
            this.btnEraseFlash.Name = "btnEraseFlash";
            this.btnEraseFlash.Size = new System.Drawing.Size(95, 23);
            this.btnEraseFlash.Text = "Erase Flash";
            this.btnEraseFlash.Click += new System.EventHandler(this.btnEraseFlash_Click);
            //
            // groupBox3
            //
            this.groupBox3.Controls.Add(this.label63);
            this.groupBox3.Controls.Add(this.lblSyncSpeed);
            this.groupBox3.Controls.Add(this.cmbbxSyncPercent);
            this.groupBox3.Controls.Add(this.label64);
            this.groupBox3.Controls.Add(this.lblSyncType);
            this.groupBox3.Controls.Add(this.cmbbxSyncType);
            this.groupBox3.Controls.Add(this.label65);
            this.groupBox3.Controls.Add(this.lblStartsSamplingRate);
            this.groupBox3.Controls.Add(this.cmbbxSamplingRate);
            this.groupBox3.Controls.Add(this.label66);
            this.groupBox3.Controls.Add(this.lblNumStarts);
            this.groupBox3.Controls.Add(this.cmbbxStarts);
            this.groupBox3.Controls.Add(this.label67);
            this.groupBox3.Controls.Add(this.lblLongSecs);
            this.groupBox3.Controls.Add(this.cmbbxLongPeriod);
            this.groupBox3.Controls.Add(this.label68);
            this.groupBox3.Controls.Add(this.lblMaxSenseCurr);
            this.groupBox3.Controls.Add(this.txtbxShuntCurrent);
            this.groupBox3.Controls.Add(this.label69);
            this.groupBox3.Controls.Add(this.lblStartsPages);
            this.groupBox3.Controls.Add(this.txtbxStartsPages);
            this.groupBox3.Controls.Add(this.label70);
            this.groupBox3.Controls.Add(this.lblLongPages);
            this.groupBox3.Controls.Add(this.txtbxLongPages);
            this.groupBox3.Controls.Add(this.label71);
            this.groupBox3.Controls.Add(this.lblSlipTime);
            this.groupBox3.Controls.Add(this.label72);
            this.groupBox3.Controls.Add(this.lblStartsTime);
            this.groupBox3.Controls.Add(this.lblEstStartsTime);
            this.groupBox3.Controls.Add(this.label73);
            this.groupBox3.Controls.Add(this.lblAvgSaveTime);
            this.groupBox3.Controls.Add(this.lblEstAvgSaveTime);
            this.groupBox3.Controls.Add(this.label74);
            this.groupBox3.Controls.Add(this.lblAvgOverwriteTime);
            this.groupBox3.Controls.Add(this.lblEstAvgOverwriteTime);
            this.groupBox3.Controls.Add(this.label75);
            this.groupBox3.Controls.Add(this.lblPartNumber);
            this.groupBox3.Controls.Add(this.label76);
            this.groupBox3.Controls.Add(this.lblLoops);
            this.groupBox3.Controls.Add(this.trackbarMemUsage);
            this.groupBox3.Controls.Add(this.btnCalcEstTime);
            this.groupBox3.Controls.Add(this.btnCommitSettingChanges);
            this.groupBox3.Location = new System.Drawing.Point(332, 6);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(651, 412);
            this.groupBox3.Text = "Sync-Rite Settings (current value / new value)";
            //
            // label63
            //
            this.label63.AutoSize = true;
            this.label63.Location = new System.Drawing.Point(10, 25);
            this.label63.Name = "label63";
            this.label63.Text = "Sync percent:";
            //
            // lblSyncSpeed
            //
            this.lblSyncSpeed.AutoSize = true;
            this.lblSyncSpeed.Location = new System.Drawing.Point(190, 25);
            this.lblSyncSpeed.Name = "lblSyncSpeed";
            this.lblSyncSpeed.Text = "-";
            //
            // cmbbxSyncPercent
            //
            this.cmbbxSyncPercent.Items.AddRange(new object[] {
            enumSyncSpeed.SYNC_90_0_PERCENT,
            enumSyncSpeed.SYNC_90_5_PERCENT,
            enumSyncSpeed.SYNC_91_0_PERCENT,
            enumSyncSpeed.SYNC_91_5_PERCENT,
            enumSyncSpeed.SYNC_92_0_PERCENT,
            enumSyncSpeed.SYNC_92_5_PERCENT,
            enumSyncSpeed.SYNC_93_0_PERCENT,
            enumSyncSpeed.SYNC_93_5_PERCENT,
            enumSyncSpeed.SYNC_94_0_PERCENT,
            enumSyncSpeed.SYNC_94_5_PERCENT,
            enumSyncSpeed.SYNC_95_0_PERCENT,
            enumSyncSpeed.SYNC_95_5_PERCENT,
            enumSyncSpeed.SYNC_96_0_PERCENT,
            enumSyncSpeed.SYNC_96_5_PERCENT,
            enumSyncSpeed.SYNC_97_0_PERCENT,
            enumSyncSpeed.SYNC_97_5_PERCENT,
            enumSyncSpeed.SYNC_98_0_PERCENT,
            enumSyncSpeed.SYNC_98_5_PERCENT,
            enumSyncSpeed.SYNC_99_0_PERCENT,
            enumSyncSpeed.SYNC_99_5_PERCENT});
            this.cmbbxSyncPercent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbbxSyncPercent.Location = new System.Drawing.Point(390, 22);
            this.cmbbxSyncPercent.Name = "cmbbxSyncPercent";
            this.cmbbxSyncPercent.Size = new System.Drawing.Size(170, 21);
            //
            // label64
            //
            this.label64.AutoSize = true;
            this.label64.Location = new System.Drawing.Point(10, 51);
            this.label64.Name = "label64";
            this.label64.Text = "Sync type:";
            //
            // lblSyncType
            //
            this.lblSyncType.AutoSize = true;
            this.lblSyncType.Location = new System.Drawing.Point(190, 51);
            this.lblSyncType.Name = "lblSyncType";
            this.lblSyncType.Text = "-";
            //
            // cmbbxSyncType
            //
            this.cmbbxSyncType.Items.AddRange(new object[] {
            ENUM_SYNC_TYPE.SYNC_TYPE_VOLTAGE,
            ENUM_SYNC_TYPE.SYNC_TYPE_ALT});
            this.cmbbxSyncType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbbxSyncType.Location = new System.Drawing.Point(390, 48);
            this.cmbbxSyncType.Name = "cmbbxSyncType";
            this.cmbbxSyncType.Size = new System.Drawing.Size(170, 21);
            //
            // label65
            //
            this.label65.AutoSize = true;
            this.label65.Location = new System.Drawing.Point(10, 77);
            this.label65.Name = "label65";
            this.label65.Text = "Starts sampling rate:";
            //
            // lblStartsSamplingRate
            //
            this.lblStartsSamplingRate.AutoSize = true;
            this.lblStartsSamplingRate.Location = new System.Drawing.Point(190, 77);
            this.lblStartsSamplingRate.Name = "lblStartsSamplingRate";
            this.lblStartsSamplingRate.Text = "-";
            //
            // cmbbxSamplingRate
            //
            this.cmbbxSamplingRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbbxSamplingRate.Location = new System.Drawing.Point(390, 74);
            this.cmbbxSamplingRate.Name = "cmbbxSamplingRate";
            this.cmbbxSamplingRate.Size = new System.Drawing.Size(170, 21);
            //
            // label66
            //
            this.label66.AutoSize = true;
            this.label66.Location = new System.Drawing.Point(10, 103);
            this.label66.Name = "label66";
            this.label66.Text = "Number of starts:";
            //
            // lblNumStarts
            //
            this.lblNumStarts.AutoSize = true;
            this.lblNumStarts.Location = new System.Drawing.Point(190, 103);
            this.lblNumStarts.Name = "lblNumStarts";
            this.lblNumStarts.Text = "-";
            //
            // cmbbxStarts
            //
            this.cmbbxStarts.Items.AddRange(new object[] {
            1,
            2,
            4,
            8,
            16,
            32,
            64,
            128});
            this.cmbbxStarts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbbxStarts.Location = new System.Drawing.Point(390, 100);
            this.cmbbxStarts.Name = "cmbbxStarts";
            this.cmbbxStarts.Size = new System.Drawing.Size(170, 21);
            //
            // label67
            //
            this.label67.AutoSize = true;
            this.label67.Location = new System.Drawing.Point(10, 129);
            this.label67.Name = "label67";
            this.label67.Text = "Avg. data period:";
            //
            // lblLongSecs
            //
            this.lblLongSecs.AutoSize = true;
            this.lblLongSecs.Location = new System.Drawing.Point(190, 129);
            this.lblLongSecs.Name = "lblLongSecs";
            this.lblLongSecs.Text = "-";
            //
            // cmbbxLongPeriod
            //
            this.cmbbxLongPeriod.Items.AddRange(new object[] {
            enumLongPeriod.RATE_QUARTER_SEC,
            enumLongPeriod.RATE_HALF_SEC,
            enumLongPeriod.RATE_1_SEC,
            enumLongPeriod.RATE_2_SEC,
            enumLongPeriod.RATE_3_SEC,
            enumLongPeriod.RATE_4_SEC,
            enumLongPeriod.RATE_5_SEC,
            enumLongPeriod.RATE_6_SEC,
            enumLongPeriod.RATE_8_SEC,
            enumLongPeriod.RATE_10_SEC,
            enumLongPeriod.RATE_12_SEC,
            enumLongPeriod.RATE_15_SEC,
            enumLongPeriod.RATE_20_SEC,
            enumLongPeriod.RATE_25_SEC,
            enumLongPeriod.RATE_30_SEC});
            this.cmbbxLongPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbbxLongPeriod.Location = new System.Drawing.Point(390, 126);
            this.cmbbxLongPeriod.Name = "cmbbxLongPeriod";
            this.cmbbxLongPeriod.Size = new System.Drawing.Size(170, 21);
            //
            // label68
            //
            this.label68.AutoSize = true;
            this.label68.Location = new System.Drawing.Point(10, 155);
            this.label68.Name = "label68";
            this.label68.Text = "Max. sensor current (A):";
            //
            // lblMaxSenseCurr
            //
            this.lblMaxSenseCurr.AutoSize = true;
            this.lblMaxSenseCurr.Location = new System.Drawing.Point(190, 155);
            this.lblMaxSenseCurr.Name = "lblMaxSenseCurr";
            this.lblMaxSenseCurr.Text = "0";
            this.lblMaxSenseCurr.TextChanged += new System.EventHandler(this.lblMaxSenseCurr_TextChanged);
            //
            // txtbxShuntCurrent
            //
            this.txtbxShuntCurrent.Location = new System.Drawing.Point(390, 152);
            this.txtbxShuntCurrent.Name = "txtbxShuntCurrent";
            this.txtbxShuntCurrent.Size = new System.Drawing.Size(80, 20);
            this.txtbxShuntCurrent.Text = "1000";
            //
            // label69
            //
            this.label69.AutoSize = true;
            this.label69.Location = new System.Drawing.Point(10, 181);
            this.label69.Name = "label69";
            this.label69.Text = "Flash pages for starts:";
            //
            // lblStartsPages
            //
            this.lblStartsPages.AutoSize = true;
            this.lblStartsPages.Location = new System.Drawing.Point(190, 181);
            this.lblStartsPages.Name = "lblStartsPages";
            this.lblStartsPages.Text = "-";
            //
            // txtbxStartsPages
            //
            this.txtbxStartsPages.Location = new System.Drawing.Point(390, 178);
            this.txtbxStartsPages.Name = "txtbxStartsPages";
            this.txtbxStartsPages.Size = new System.Drawing.Size(80, 20);
            this.txtbxStartsPages.Text = "4096";
            this.txtbxStartsPages.TextChanged += new System.EventHandler(this.txtbxStartsPages_TextChanged);
            //
            // label70
            //
            this.label70.AutoSize = true;
            this.label70.Location = new System.Drawing.Point(10, 207);
            this.label70.Name = "label70";
            this.label70.Text = "Flash pages for avg. data:";
            //
            // lblLongPages
            //
            this.lblLongPages.AutoSize = true;
            this.lblLongPages.Location = new System.Drawing.Point(190, 207);
            this.lblLongPages.Name = "lblLongPages";
            this.lblLongPages.Text = "-";
            //
            // txtbxLongPages
            //
            this.txtbxLongPages.Location = new System.Drawing.Point(390, 204);
            this.txtbxLongPages.Name = "txtbxLongPages";
            this.txtbxLongPages.Size = new System.Drawing.Size(80, 20);
            this.txtbxLongPages.Text = "4096";
            this.txtbxLongPages.TextChanged += new System.EventHandler(this.txtbxLongPages_TextChanged);
            //
            // label71
            //
            this.label71.AutoSize = true;
            this.label71.Location = new System.Drawing.Point(10, 233);
            this.label71.Name = "label71";
            this.label71.Text = "Slip time:";
            //
            // lblSlipTime
            //
            this.lblSlipTime.AutoSize = true;
            this.lblSlipTime.Location = new System.Drawing.Point(190, 233);
            this.lblSlipTime.Name = "lblSlipTime";
            this.lblSlipTime.Text = "-";
            //
            // label72
            //
            this.label72.AutoSize = true;
            this.label72.Location = new System.Drawing.Point(10, 259);
            this.label72.Name = "label72";
            this.label72.Text = "Time per start:";
            //
            // lblStartsTime
            //
            this.lblStartsTime.AutoSize = true;
            this.lblStartsTime.Location = new System.Drawing.Point(190, 259);
            this.lblStartsTime.Name = "lblStartsTime";
            this.lblStartsTime.Text = "-";
            //
            // lblEstStartsTime
            //
            this.lblEstStartsTime.AutoSize = true;
            this.lblEstStartsTime.Location = new System.Drawing.Point(390, 259);
            this.lblEstStartsTime.Name = "lblEstStartsTime";
            this.lblEstStartsTime.Text = "-";
            //
            // label73
            //
            this.label73.AutoSize = true;
            this.label73.Location = new System.Drawing.Point(10, 285);
            this.label73.Name = "label73";
            this.label73.Text = "Avg. page fills in:";
            //
            // lblAvgSaveTime
            //
            this.lblAvgSaveTime.AutoSize = true;
            this.lblAvgSaveTime.Location = new System.Drawing.Point(190, 285);
            this.lblAvgSaveTime.Name = "lblAvgSaveTime";
            this.lblAvgSaveTime.Text = "-";
            //
            // lblEstAvgSaveTime
            //
            this.lblEstAvgSaveTime.AutoSize = true;
            this.lblEstAvgSaveTime.Location = new System.Drawing.Point(390, 285);
            this.lblEstAvgSaveTime.Name = "lblEstAvgSaveTime";
            this.lblEstAvgSaveTime.Text = "-";
            //
            // label74
            //
            this.label74.AutoSize = true;
            this.label74.Location = new System.Drawing.Point(10, 311);
            this.label74.Name = "label74";
            this.label74.Text = "Avg. data overwritten in:";
            //
            // lblAvgOverwriteTime
            //
            this.lblAvgOverwriteTime.AutoSize = true;
            this.lblAvgOverwriteTime.Location = new System.Drawing.Point(190, 311);
            this.lblAvgOverwriteTime.Name = "lblAvgOverwriteTime";
            this.lblAvgOverwriteTime.Text = "-";
            //
            // lblEstAvgOverwriteTime
            //
            this.lblEstAvgOverwriteTime.AutoSize = true;
            this.lblEstAvgOverwriteTime.Location = new System.Drawing.Point(390, 311);
            this.lblEstAvgOverwriteTime.Name = "lblEstAvgOverwriteTime";
            this.lblEstAvgOverwriteTime.Text = "-";
            //
            // label75
            //
            this.label75.AutoSize = true;
            this.label75.Location = new System.Drawing.Point(10, 337);
            this.label75.Name = "label75";
            this.label75.Text = "Sensor part number:";
            //
            // lblPartNumber
            //
            this.lblPartNumber.AutoSize = true;
            this.lblPartNumber.Location = new System.Drawing.Point(190, 337);
            this.lblPartNumber.Name = "lblPartNumber";
            this.lblPartNumber.Text = "-";
            //
            // label76
            //
            this.label76.AutoSize = true;
            this.label76.Location = new System.Drawing.Point(10, 363);
            this.label76.Name = "label76";
            this.label76.Text = "Sensor loops:";
            //
            // lblLoops
            //
            this.lblLoops.AutoSize = true;
            this.lblLoops.Location = new System.Drawing.Point(190, 363);
            this.lblLoops.Name = "lblLoops";
            this.lblLoops.Text = "-";
            //
            // trackbarMemUsage
            //
            this.trackbarMemUsage.Location = new System.Drawing.Point(480, 176);
            this.trackbarMemUsage.Maximum = 8192;
            this.trackbarMemUsage.Name = "trackbarMemUsage";
            this.trackbarMemUsage.Size = new System.Drawing.Size(160, 45);
            this.trackbarMemUsage.TickFrequency = 512;
            this.trackbarMemUsage.Value = 4096;
            this.trackbarMemUsage.Scroll += new System.EventHandler(this.trackbarMemUsage_Scroll);
            //
            // btnCalcEstTime
            //
            this.btnCalcEstTime.Location = new System.Drawing.Point(390, 229);
            this.btnCalcEstTime.Name = "btnCalcEstTime";
            this.btnCalcEstTime.Size = new System.Drawing.Size(170, 23);
            this.btnCalcEstTime.Text = "Calculate Estimates";
            this.btnCalcEstTime.Click += new System.EventHandler(this.btnCalcEstTime_Click);
            //
            // btnCommitSettingChanges
            //
            this.btnCommitSettingChanges.Location = new System.Drawing.Point(390, 333);
            this.btnCommitSettingChanges.Name = "btnCommitSettingChanges";
            this.btnCommitSettingChanges.Size = new System.Drawing.Size(170, 23);
            this.btnCommitSettingChanges.Text = "Commit Settings";
            this.btnCommitSettingChanges.Click += new System.EventHandler(this.btnCommitSettingChanges_Click);
            //
            // groupBox2
            //
            this.groupBox2.Controls.Add(this.label77);
            this.groupBox2.Controls.Add(this.labelVfield);
            this.groupBox2.Controls.Add(this.lblVoltageWarning);
            this.groupBox2.Controls.Add(this.label78);
            this.groupBox2.Controls.Add(this.labelIfield);
            this.groupBox2.Controls.Add(this.lblCurrentWarning);
            this.groupBox2.Controls.Add(this.lblInvalidI);
            this.groupBox2.Controls.Add(this.label80);
            this.groupBox2.Controls.Add(this.labelTfield);
            this.groupBox2.Controls.Add(this.labelTwarning);
            this.groupBox2.Controls.Add(this.lblInvalidT);
            this.groupBox2.Controls.Add(this.label81);
            this.groupBox2.Controls.Add(this.lblRfield25);
            this.groupBox2.Controls.Add(this.lblInvalidR);
            this.groupBox2.Controls.Add(this.label82);
            this.groupBox2.Controls.Add(this.labelDataGood);
            this.groupBox2.Controls.Add(this.labelSYNC);
            this.groupBox2.Controls.Add(this.labelFDR);
            this.groupBox2.Controls.Add(this.labelSCR1_Off);
            this.groupBox2.Location = new System.Drawing.Point(332, 424);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(651, 150);
            this.groupBox2.Text = "Field Readings";
            //
            // label77
            //
            this.label77.AutoSize = true;
            this.label77.Location = new System.Drawing.Point(10, 24);
            this.label77.Name = "label77";
            this.label77.Text = "Field voltage (V):";
            //
            // labelVfield
            //
            this.labelVfield.AutoSize = true;
            this.labelVfield.Location = new System.Drawing.Point(165, 24);
            this.labelVfield.Name = "labelVfield";
            this.labelVfield.Text = "-";
            //
            // lblVoltageWarning
            //
            this.lblVoltageWarning.AutoSize = true;
            this.lblVoltageWarning.Location = new System.Drawing.Point(235, 24);
            this.lblVoltageWarning.Name = "lblVoltageWarning";
            this.lblVoltageWarning.Text = "Voltage warning";
            this.lblVoltageWarning.Visible = false;
            //
            // label78
            //
            this.label78.AutoSize = true;
            this.label78.Location = new System.Drawing.Point(10, 46);
            this.label78.Name = "label78";
            this.label78.Text = "Field current (A):";
            //
            // labelIfield
            //
            this.labelIfield.AutoSize = true;
            this.labelIfield.Location = new System.Drawing.Point(165, 46);
            this.labelIfield.Name = "labelIfield";
            this.labelIfield.Text = "-";
            //
            // lblCurrentWarning
            //
            this.lblCurrentWarning.AutoSize = true;
            this.lblCurrentWarning.Location = new System.Drawing.Point(235, 46);
            this.lblCurrentWarning.Name = "lblCurrentWarning";
            this.lblCurrentWarning.Text = "Current warning";
            this.lblCurrentWarning.Visible = false;
            //
            // lblInvalidI
            //
            this.lblInvalidI.AutoSize = true;
            this.lblInvalidI.Location = new System.Drawing.Point(400, 46);
            this.lblInvalidI.Name = "lblInvalidI";
            this.lblInvalidI.Text = "Invalid current";
            this.lblInvalidI.Visible = false;
            //
            // label80
            //
            this.label80.AutoSize = true;
            this.label80.Location = new System.Drawing.Point(10, 68);
            this.label80.Name = "label80";
            this.label80.Text = "Field temperature (C):";
            //
            // labelTfield
            //
            this.labelTfield.AutoSize = true;
            this.labelTfield.Location = new System.Drawing.Point(165, 68);
            this.labelTfield.Name = "labelTfield";
            this.labelTfield.Text = "-";
            //
            // labelTwarning
            //
            this.labelTwarning.AutoSize = true;
            this.labelTwarning.Location = new System.Drawing.Point(235, 68);
            this.labelTwarning.Name = "labelTwarning";
            this.labelTwarning.Text = "Temperature warning";
            this.labelTwarning.Visible = false;
            //
            // lblInvalidT
            //
            this.lblInvalidT.AutoSize = true;
            this.lblInvalidT.Location = new System.Drawing.Point(400, 68);
            this.lblInvalidT.Name = "lblInvalidT";
            this.lblInvalidT.Text = "Invalid temperature";
            this.lblInvalidT.Visible = false;
            //
            // label81
            //
            this.label81.AutoSize = true;
            this.label81.Location = new System.Drawing.Point(10, 90);
            this.label81.Name = "label81";
            this.label81.Text = "R field @ 25C (Ohm):";
            //
            // lblRfield25
            //
            this.lblRfield25.AutoSize = true;
            this.lblRfield25.Location = new System.Drawing.Point(165, 90);
            this.lblRfield25.Name = "lblRfield25";
            this.lblRfield25.Text = "-";
            //
            // lblInvalidR
            //
            this.lblInvalidR.AutoSize = true;
            this.lblInvalidR.Location = new System.Drawing.Point(400, 90);
            this.lblInvalidR.Name = "lblInvalidR";
            this.lblInvalidR.Text = "Invalid R field";
            this.lblInvalidR.Visible = false;
            //
            // label82
            //
            this.label82.AutoSize = true;
            this.label82.Location = new System.Drawing.Point(10, 120);
            this.label82.Name = "label82";
            this.label82.Text = "Indicators:";
            //
            // labelDataGood
            //
            this.labelDataGood.AutoSize = true;
            this.labelDataGood.Location = new System.Drawing.Point(165, 120);
            this.labelDataGood.Name = "labelDataGood";
            this.labelDataGood.Text = "DATA GOOD";
            //
            // labelSYNC
            //
            this.labelSYNC.AutoSize = true;
            this.labelSYNC.Location = new System.Drawing.Point(250, 120);
            this.labelSYNC.Name = "labelSYNC";
            this.labelSYNC.Text = "SYNC";
            //
            // labelFDR
            //
            this.labelFDR.AutoSize = true;
            this.labelFDR.Location = new System.Drawing.Point(300, 120);
            this.labelFDR.Name = "labelFDR";
            this.labelFDR.Text = "FDR";
            //
            // labelSCR1_Off
            //
            this.labelSCR1_Off.AutoSize = true;
            this.labelSCR1_Off.Location = new System.Drawing.Point(345, 120);
            this.labelSCR1_Off.Name = "labelSCR1_Off";
            this.labelSCR1_Off.Text = "SCR1 OFF";
            //
            // tabpageLog
            //
            this.tabpageLog.Controls.Add(this.txtbxLog);
            this.tabpageLog.Location = new System.Drawing.Point(4, 22);
            this.tabpageLog.Name = "tabpageLog";
            this.tabpageLog.Size = new System.Drawing.Size(992, 648);
            this.tabpageLog.Text = "Log";
            //
            // txtbxLog
            //
            this.txtbxLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtbxLog.Location = new System.Drawing.Point(0, 0);
            this.txtbxLog.Multiline = true;
            this.txtbxLog.Name = "txtbxLog";
            this.txtbxLog.ReadOnly = true;
            this.txtbxLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtbxLog.Size = new System.Drawing.Size(992, 648);
            //
            // tabPageDebug
            //
            this.tabPageDebug.Controls.Add(this.btnPCGetConfig);
            this.tabPageDebug.Controls.Add(this.btnPCSetConfig);
            this.tabPageDebug.Controls.Add(this.btnPCGetDevStatus);
            this.tabPageDebug.Controls.Add(this.btnPCClearStatus);
            this.tabPageDebug.Controls.Add(this.btnPCGetCounters);
            this.tabPageDebug.Controls.Add(this.btnPCClearCounters);
            this.tabPageDebug.Controls.Add(this.btnPCGetFWVer);
            this.tabPageDebug.Controls.Add(this.btnPCEraseFlash);
            this.tabPageDebug.Controls.Add(this.btnPCGetPage);
            this.tabPageDebug.Controls.Add(this.txtbxPageToGet);
            this.tabPageDebug.Location = new System.Drawing.Point(4, 22);
            this.tabPageDebug.Name = "tabPageDebug";
            this.tabPageDebug.Size = new System.Drawing.Size(992, 648);
            this.tabPageDebug.Text = "Debug";
            //
            // btnPCGetConfig
            //
            this.btnPCGetConfig.Location = new System.Drawing.Point(10, 10);
            this.btnPCGetConfig.Name = "btnPCGetConfig";
            this.btnPCGetConfig.Size = new System.Drawing.Size(150, 23);
            this.btnPCGetConfig.Text = "Get Config";
            this.btnPCGetConfig.Click += new System.EventHandler(this.btnPCGetConfig_Click);
            //
            // btnPCSetConfig
            //
            this.btnPCSetConfig.Location = new System.Drawing.Point(170, 10);
            this.btnPCSetConfig.Name = "btnPCSetConfig";
            this.btnPCSetConfig.Size = new System.Drawing.Size(150, 23);
            this.btnPCSetConfig.Text = "Set Config";
            this.btnPCSetConfig.Click += new System.EventHandler(this.btnPCSetConfig_Click);
            //
            // btnPCGetDevStatus
            //
            this.btnPCGetDevStatus.Location = new System.Drawing.Point(10, 39);
            this.btnPCGetDevStatus.Name = "btnPCGetDevStatus";
            this.btnPCGetDevStatus.Size = new System.Drawing.Size(150, 23);
            this.btnPCGetDevStatus.Text = "Get Device Status";
            this.btnPCGetDevStatus.Click += new System.EventHandler(this.btnPCGetDevStatus_Click);
            //
            // btnPCClearStatus
            //
            this.btnPCClearStatus.Location = new System.Drawing.Point(170, 39);
            this.btnPCClearStatus.Name = "btnPCClearStatus";
            this.btnPCClearStatus.Size = new System.Drawing.Size(150, 23);
            this.btnPCClearStatus.Text = "Clear Status";
            this.btnPCClearStatus.Click += new System.EventHandler(this.btnClearStatus_Click);
            //
            // btnPCGetCounters
            //
            this.btnPCGetCounters.Location = new System.Drawing.Point(10, 68);
            this.btnPCGetCounters.Name = "btnPCGetCounters";
            this.btnPCGetCounters.Size = new System.Drawing.Size(150, 23);
            this.btnPCGetCounters.Text = "Get Counters";
            this.btnPCGetCounters.Click += new System.EventHandler(this.btnPCGetCounters_Click);
            //
            // btnPCClearCounters
            //
            this.btnPCClearCounters.Location = new System.Drawing.Point(170, 68);
            this.btnPCClearCounters.Name = "btnPCClearCounters";
            this.btnPCClearCounters.Size = new System.Drawing.Size(150, 23);
            this.btnPCClearCounters.Text = "Clear Counters";
            this.btnPCClearCounters.Click += new System.EventHandler(this.btnPCClearCounters_Click);
            //
            // btnPCGetFWVer
            //
            this.btnPCGetFWVer.Location = new System.Drawing.Point(10, 97);
            this.btnPCGetFWVer.Name = "btnPCGetFWVer";
            this.btnPCGetFWVer.Size = new System.Drawing.Size(150, 23);
            this.btnPCGetFWVer.Text = "Get FW Version";
            this.btnPCGetFWVer.Click += new System.EventHandler(this.btnPCGetFWVer_Click);
            //
            // btnPCEraseFlash
            //
            this.btnPCEraseFlash.Location = new System.Drawing.Point(170, 97);
            this.btnPCEraseFlash.Name = "btnPCEraseFlash";
            this.btnPCEraseFlash.Size = new System.Drawing.Size(150, 23);
            this.btnPCEraseFlash.Text = "Erase Flash";
            this.btnPCEraseFlash.Click += new System.EventHandler(this.btnPCEraseFlash_Click);
            //
            // btnPCGetPage
            //
            this.btnPCGetPage.Location = new System.Drawing.Point(10, 126);
            this.btnPCGetPage.Name = "btnPCGetPage";
            this.btnPCGetPage.Size = new System.Drawing.Size(150, 23);
            this.btnPCGetPage.Text = "Get Page";
            this.btnPCGetPage.Click += new System.EventHandler(this.btnPCGetPage_Click);
            //
            // txtbxPageToGet
            //
            this.txtbxPageToGet.Location = new System.Drawing.Point(170, 128);
            this.txtbxPageToGet.Name = "txtbxPageToGet";
            this.txtbxPageToGet.Size = new System.Drawing.Size(80, 20);
            this.txtbxPageToGet.Text = "0";
            //
            // bgwPackets
            //
            this.bgwPackets.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwPackets_DoWork);
            this.bgwPackets.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwPackets_RunWorkerCompleted);
            //
            // bgwTriggering
            //
            this.bgwTriggering.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwTriggering_DoWork_Panel);
            this.bgwTriggering.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwTriggering_RunWorkerCompleted);
            //
            // NordaLia
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 720);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "NordaLia";
            this.Text = "NordaLia";
            this.Load += new System.EventHandler(this.NordaLia_Load);
            this.Resize += new System.EventHandler(this.NordaLia_Resize);
            this.tabPageDebug.ResumeLayout(false);
            this.tabPageDebug.PerformLayout();
            this.tabpageLog.ResumeLayout(false);
            this.tabpageLog.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabpageSyncSettings.ResumeLayout(false);
            this.tabpageSyncSettings.PerformLayout();
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            this.groupBox12.ResumeLayout(false);
            this.groupBox12.PerformLayout();
            this.groupBox14.ResumeLayout(false);
            this.groupBox14.PerformLayout();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.tabPageStreaming.ResumeLayout(false);
            this.tabPageStreaming.PerformLayout();
            this.groupBox16.ResumeLayout(false);
            this.groupBox16.PerformLayout();
            this.tabpageAvgPlot.ResumeLayout(false);
            this.tabpageAvgPlot.PerformLayout();
            this.groupBox13.ResumeLayout(false);
            this.groupBox13.PerformLayout();
            this.tabpageStartsPlot.ResumeLayout(false);
            this.tabpageStartsPlot.PerformLayout();
            this.tabpageRawData.ResumeLayout(false);
            this.tabpageRawData.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.groupBox15.ResumeLayout(false);
            this.groupBox15.PerformLayout();
            this.groupBox17.ResumeLayout(false);
            this.groupBox17.PerformLayout();
            this.groupboxPanelControls.ResumeLayout(false);
            this.groupboxPanelControls.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.tabpagePanel.ResumeLayout(false);
            this.tabpagePanel.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabControl.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
