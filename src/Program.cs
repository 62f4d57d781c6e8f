/*
 * Runs a Windows Forms app that talks to a device over a serial link and shows small dialogs for
 * flash-erase progress, messages and password entry. Outbound commands are built by constructing a
 * clsPacket with a CMD, which sets the destination byte and a default payload length. Callers then
 * fill data, and GetU8Pak serialises the header, checksum and payload. Inbound bytes go one at a
 * time through RunPktRxStateMachine, or whole buffers through ProcessStreamingData and PassPacket,
 * and a finished packet is handed to Common.ProcessPacket on the form's thread through
 * Program.this_form.Invoke, so Main must set that field before any packet is received. clsConfig
 * holds the device configuration and packs it into a 20-byte payload, the same length
 * PC_SET_CONFIG sets by default.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using NordaLia.Properties;

namespace NordaLia
{
    public partial class NordaLia : Form
    {
        #region Declarations, Constants

        static readonly int NUM_FLASH_PAGES = 8192;
        /// <summary>
        /// Indices naming the plotted signal series; the nine values run from 0 to 8 with no
        /// repeats, so each series has its own slot.
        /// </summary>
        static readonly int SERIES_VOLTAGE = 0;
        static readonly int SERIES_CURRENT = 1;
        static readonly int SERIES_GATE = 2;
        static readonly int SERIES_SYNC = 3;
        static readonly int SERIES_FDR = 4;
        static readonly int SERIES_IDC = 5;
        static readonly int SERIES_VDC = 6;
        static readonly int SERIES_AC = 7;
        static readonly int SERIES_TEMP = 8;
        private static readonly string machineInfo = "SyncRiteNotes.txt";
        /// <summary>
        /// Public and static so any code in the process can lock on this single shared object.
        /// </summary>
        public static object _locker = new object();

        #endregion

        #region Form Startup

        /// <summary>
        /// Callback signature taking an integer and a packet; a matching method can be passed to
        /// Control.Invoke with those two arguments.
        /// </summary>
        public delegate void bgwTriggering_DoWorkCallback(int i, clsPacket pak);

        #endregion
    }

    #region Machine Information

    /// <summary>
    /// The private constructor means instances can only be created inside the class; GetLongsCount
    /// returns 0 and GetLong returns null for every argument.
    /// </summary>
    class longs_class
    {
        private longs_class() { }

        int GetLongsCount() { return 0; }
        long_class GetLong(int long_num) { return null; }

        class long_class { public long_class() { } }
    }

    /// <summary>
    /// Same shape as longs_class: only code inside the class can construct it, GetStartsCount
    /// returns 0 and GetStart returns null for any argument.
    /// </summary>
    class starts_class
    {
        private starts_class() { }

        int GetStartsCount() { return 0; }
        start_class GetStart(int start_num) { return null; }

        class start_class { public start_class() { } }
    }

    #endregion

    #region Unblock and Messages

    /**
     * The form showing progress while the device flash is erased
     */
    public class frmFlashEraseForm : Form
    {
        /// <summary>
        /// Stays null unless assigned, so Dispose skips it; base.Dispose still releases the
        /// progress bar as a child control.
        /// </summary>
        IContainer components = null;
        ProgressBar prgFlashErase;

        public frmFlashEraseForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on the UI thread once the form first appears, raising the bar by 5 every 1000 ms,
        /// so it takes 20 steps and about 20 seconds to reach 100. The form's message loop does not
        /// run during that time.
        /// </summary>
        private void frmFlashEraseForm_Shown(object sender, EventArgs e)
        {
            prgFlashErase.Value = 0;
            while (prgFlashErase.Value < 100)
            {
                System.Threading.Thread.Sleep(1000);
                // Update repaints at once because, with the thread sleeping, no paint messages are
                // processed between steps.
                prgFlashErase.Value = prgFlashErase.Value + 5; this.Update();
            }
            // Resets the bar after the loop, so the bar shows empty once the handler returns.
            prgFlashErase.Value = 0;
        }

        // Ensure components disposed
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        // Designer
        private void InitializeComponent()
        {
            this.prgFlashErase = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            //
            // prgFlashErase
            //
            this.prgFlashErase.Location = new System.Drawing.Point(12, 11);
            this.prgFlashErase.Name = "prgFlashErase";
            this.prgFlashErase.Size = new System.Drawing.Size(208, 23);
            this.prgFlashErase.TabIndex = 0;
            //
            // frmFlashEraseForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(232, 46);
            this.Controls.Add(this.prgFlashErase);
            this.Name = "frmFlashEraseForm";
            this.Text = "Erasing Flash, Please Wait...";
            this.Shown += new System.EventHandler(this.frmFlashEraseForm_Shown);
            this.ResumeLayout(false);
        }
    }

    /**
    * The form for giving a message
    */
    public class frmMessage : Form
    {
        /// <summary>
        /// Starts false, matching the designer's zero-height details box; Details_Click flips it
        /// after each resize.
        /// </summary>
        bool expanded;
        TextBox txtbxDetails;
        TextBox txtbxError;
        Button btnAccept;
        Button btnDetails;
        IContainer components = null;

        public frmMessage()
        {
            InitializeComponent();
        }
        
        /**
        * Constructs a message
        * @param message the message to display
        * @param details extra details to display
        */
        public frmMessage(string message, string details)
            : this()
        {
            // Sets the texts after the chained constructor has run InitializeComponent, so both
            // boxes already exist.
            txtbxError.Text = message;
            txtbxDetails.Text = details;
        }

        /**
        * Accepts and closes the message
        */
        private void btnAccept_Click(object sender, EventArgs e)
        {
            // Closes the window and then releases the form and its controls; nothing on the form
            // may be used after this handler.
            this.Close();
            Dispose();
        }

        private void Details_Click(object sender, EventArgs e)
        {
            // Collapsed to expanded: the form grows to 300 and the bottom-docked details box to
            // 150. Expanded to collapsed: the form goes back to 150 and the box to 0, hiding it
            // again.
            if (!expanded)
            {
                this.Height = 300;
                txtbxDetails.Height = 150;
                btnDetails.Text = "Collapse Details";
            }
            else
            {
                this.Height = 150;
                txtbxDetails.Height = 0;
                btnDetails.Text = "Expand Details";
            }

            expanded = !expanded;
        }
 
        // Ensure components disposed
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Designer
        private void InitializeComponent()
        {
            this.txtbxDetails = new System.Windows.Forms.TextBox();
            this.txtbxError = new System.Windows.Forms.TextBox();
            this.btnAccept = new System.Windows.Forms.Button();
            this.btnDetails = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // txtbxDetails
            //
            this.txtbxDetails.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.txtbxDetails.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.txtbxDetails.Location = new System.Drawing.Point(0, 112);
            this.txtbxDetails.Multiline = true;
            this.txtbxDetails.Name = "txtbxDetails";
            this.txtbxDetails.ReadOnly = true;
            this.txtbxDetails.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtbxDetails.Size = new System.Drawing.Size(346, 0);
            this.txtbxDetails.TabIndex = 0;
            //
            // txtbxError
            //
            this.txtbxError.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.txtbxError.Location = new System.Drawing.Point(12, 12);
            this.txtbxError.Multiline = true;
            this.txtbxError.Name = "txtbxError";
            this.txtbxError.ReadOnly = true;
            this.txtbxError.Size = new System.Drawing.Size(322, 56);
            this.txtbxError.TabIndex = 1;
            //
            // btnAccept
            //
            this.btnAccept.Location = new System.Drawing.Point(259, 74);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Size = new System.Drawing.Size(75, 23);
            this.btnAccept.TabIndex = 2;
            this.btnAccept.Text = "OK";
            this.btnAccept.UseVisualStyleBackColor = true;
            this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
            //
            // btnDetails
            //
            this.btnDetails.Location = new System.Drawing.Point(12, 74);
            this.btnDetails.Name = "btnDetails";
            this.btnDetails.Size = new System.Drawing.Size(105, 23);
            this.btnDetails.TabIndex = 4;
            this.btnDetails.Text = "Expand Details";
            this.btnDetails.UseVisualStyleBackColor = true;
            this.btnDetails.Click += new System.EventHandler(this.Details_Click);
            //
            // frmMessage
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(346, 112);
            this.Controls.Add(this.btnDetails);
            this.Controls.Add(this.btnAccept);
            this.Controls.Add(this.txtbxError);
            this.Controls.Add(this.txtbxDetails);
            this.Name = "frmMessage";
            this.Text = "Error";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /**
    * The form for unlocking a Syncrite device and setting the password
    */
    public class frmUnlock : Form
    {
        IContainer components = null;
        Label label1;
        TextBox txtbxPassword;
        Button btnTransmitPassword;

        public frmUnlock()
        {
            InitializeComponent();
        }

        /**
        * Sends the password to the Syncrite device to be checked
        */
        private void btnTransmitPassword_Click(object sender, EventArgs e)
        {
            // declare packet and configure to transmit a password
            clsPacket txPak = new clsPacket(CMD.PC_SEND_PASSWORD);

            // set packet length to the length of the password
            txPak.SetLen(txtbxPassword.TextLength);

            // copy password to packet data
            for (int i = 0; i < txtbxPassword.TextLength; i++)
            {
                // Each char is cast to one byte, so only its low 8 bits are sent, and a password
                // longer than the 1060-byte data buffer would throw here.
                txPak.data[i] = (byte)txtbxPassword.Text[i];
            }

            // send the packet
            Common.SendPacket(txPak);
        }

        // Ensure components disposed
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        // Designer
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtbxPassword = new System.Windows.Forms.TextBox();
            this.btnTransmitPassword = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Enter Password:";
            //
            // txtbxPassword
            //
            this.txtbxPassword.Location = new System.Drawing.Point(102, 19);
            this.txtbxPassword.Name = "txtbxPassword";
            this.txtbxPassword.Size = new System.Drawing.Size(100, 20);
            this.txtbxPassword.TabIndex = 1;
            this.txtbxPassword.UseSystemPasswordChar = true;
            //
            // btnTransmitPassword
            //
            this.btnTransmitPassword.Location = new System.Drawing.Point(223, 17);
            this.btnTransmitPassword.Name = "btnTransmitPassword";
            this.btnTransmitPassword.Size = new System.Drawing.Size(75, 23);
            this.btnTransmitPassword.TabIndex = 2;
            this.btnTransmitPassword.Text = "Transmit";
            this.btnTransmitPassword.UseVisualStyleBackColor = true;
            this.btnTransmitPassword.Click += new System.EventHandler(this.btnTransmitPassword_Click);
            //
            // frmUnlock
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(317, 67);
            this.Controls.Add(this.btnTransmitPassword);
            this.Controls.Add(this.txtbxPassword);
            this.Controls.Add(this.label1);
            this.Name = "frmUnlock";
            this.Text = "Unlock Syncrite";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    #endregion

    /// <summary>
    /// Packet in the serial protocol: on the wire it is a sync/destination byte, a command byte, a
    /// 16-bit length written most significant byte first, a 16-bit checksum in the same order, then
    /// len data bytes. One instance can also act as the receive buffer, keeping parse state between
    /// bytes.
    /// </summary>
    public class clsPacket
    {
        /// <summary>
        /// Size of data for packets built with the default constructor; the receive state machine
        /// drops any packet whose length is 1060 or more, so received data always fits.
        /// </summary>
        public const int USART_RX_DATA_BYTES = 1060;
        public const int USART_TX_DATA_BYTES = 1028;
        /// <summary>
        /// Header bytes in front of the payload: sync, cmd, two length bytes and two checksum
        /// bytes.
        /// </summary>
        public const int USART_TX_OVERHEAD_BYTES = 6;
        public const int CONT_DATA_OVERHEAD_PANEL = 4;
        public const int STR_SAMPLES = 50;
        public const int STR_DATA_OVERHEAD_PANEL = 4;
        /// <summary>
        /// Byte offsets into data for streamed panel packets: time at 0, sequence number at 2, rate
        /// at 4. Samples start after the 4-byte overhead, so the rate offset overlaps the first
        /// sample bytes.
        /// </summary>
        public const int STR_TIME_INDEX_PANEL = 0;
        public const int STR_RATE_INDEX_PANEL = 4;
        public const int STR_SEQ_INDEX_PANEL = 2;
        public const int RATE_INDEX = 4;
        public const int PD_TIME_INDEX = 2;
        public const int PU_TIME_INDEX = 6;

        /// <summary>
        /// Kept between calls so the same object can build one packet from many single-byte calls
        /// to RunPktRxStateMachine.
        /// </summary>
        public USART_RX_STATE state;
        /// <summary>
        /// Index in data where the next received payload byte is written.
        /// </summary>
        public ushort curr_pos;
        byte sync;
        byte cmd;
        ushort len;
        ushort chksum;
        public byte[] data;

        public clsPacket() { state = USART_RX_STATE.USART_RX_IDLE; curr_pos = 0; sync = 0; cmd = 0; len = 0; chksum = 0; data = new byte[USART_RX_DATA_BYTES]; }
        /// <summary>
        /// Chains to the default constructor first so data exists before FillDefaults writes
        /// payload bytes into it.
        /// </summary>
        public clsPacket(CMD type) : this() { this.cmd = (byte)type; FillDefaults(); }
        /// <summary>
        /// Copies the header fields, but data is the same array reference, so changes to one
        /// packet's payload show in the other. curr_pos is 0 and state takes the enum's default
        /// value.
        /// </summary>
        public clsPacket(clsPacket pak) { sync = pak.sync; cmd = pak.cmd; len = pak.len; chksum = pak.chksum; data = pak.data; }

        public void SetMicro(DEST_BIT micro) { sync = (byte)micro; }

        /// <summary>
        /// Sets the destination byte and the default payload length for the current command.
        /// PC_SEND_PASSWORD and PC_GET_LOCKED_STATUS leave len as it was, and the two SR_DATA
        /// commands leave sync unchanged. Commands not listed change nothing.
        /// </summary>
        void FillDefaults()
        {
            switch ((CMD)cmd)
            {
            case CMD.PC_CMD_NONE:
                break;
            case CMD.PC_GET_CONFIG:
                SetMicro(DEST_BIT.DEST_MAIN); len = 0; break;
            case CMD.PC_SET_CONFIG:
                SetMicro(DEST_BIT.DEST_MAIN); len = 20; break;
            case CMD.PC_ERASE_FLASH:
                SetMicro(DEST_BIT.DEST_MAIN);
                // Fixed two-byte payload written here so callers of PC_ERASE_FLASH need not fill
                // data themselves.
                data[0] = 0xAB; data[1] = 0xCD;
                len = 2; break;
            case CMD.PC_CLEAR_COUNTERS:
                SetMicro(DEST_BIT.DEST_MAIN); len = 0; break;
            case CMD.PC_GET_PAGE:
                SetMicro(DEST_BIT.DEST_MAIN); len = 2; break;
            case CMD.PC_GET_FW_VER:
                SetMicro(DEST_BIT.DEST_MAIN); len = 0; break;
            case CMD.PC_GET_DEV_STATUS:
                SetMicro(DEST_BIT.DEST_MAIN); len = 0; break;
            case CMD.PC_CLEAR_STATUS:
                SetMicro(DEST_BIT.DEST_MAIN); len = 0; break;
            case CMD.PC_GET_COUNTERS:
                SetMicro(DEST_BIT.DEST_MAIN); len = 0; break;
            case CMD.PC_GET_TIME:
                SetMicro(DEST_BIT.DEST_MAIN); len = 0; break;
            case CMD.PC_GET_UC_SERIAL:
                SetMicro(DEST_BIT.DEST_MAIN); len = 0; break;
            case CMD.PC_SEND_PASSWORD:
                SetMicro(DEST_BIT.DEST_MAIN); break;
            case CMD.PC_GET_LOCKED_STATUS:
                SetMicro(DEST_BIT.DEST_MAIN); break;
            case CMD.PC_GET_MY_ADDRESS:
                SetMicro(DEST_BIT.DEST_WL); len = 0; break;
            case CMD.PC_SET_WL_REM_ADDRESS:
                SetMicro(DEST_BIT.DEST_WL); len = 12; break;
            case CMD.PC_GET_WL_CONFIG:
                SetMicro(DEST_BIT.DEST_WL); len = 0; break;
            case CMD.PC_GET_WL_STATUS:
                SetMicro(DEST_BIT.DEST_WL); len = 0; break;
            case CMD.PC_SET_MAX_WL_RATE:
                SetMicro(DEST_BIT.DEST_WL); len = 1; break;
            case CMD.PC_GET_MAX_WL_RATE:
                SetMicro(DEST_BIT.DEST_WL); len = 0; break;
            case CMD.PC_GET_WL_MOD_FW_VER:
                SetMicro(DEST_BIT.DEST_WL); len = 0; break;
            case CMD.PC_WL_CONNECT:
                SetMicro(DEST_BIT.DEST_WL); len = 0; break;
            case CMD.PC_WL_SEND_TEST:
                SetMicro(DEST_BIT.DEST_WL);
                len = 6;
                data[0] = 0x01; data[1] = 0x48; data[2] = 0; data[3] = 0; data[4] = 0;
                // Sixth byte is the byte sum of the first two: 0x01 + 0x48 = 0x49.
                data[5] = (byte)(data[0] + data[1]);
                break;
            case CMD.PC_WL_RESET_WL:
                SetMicro(DEST_BIT.DEST_WL); len = 0; break;
            case CMD.PC_GET_REM_ADDRESS:
                SetMicro(DEST_BIT.DEST_WL); len = 0; break;
            case CMD.PC_GET_WL_CONN_STATE:
                SetMicro(DEST_BIT.DEST_WL); len = 0; break;
            case CMD.PC_SET_RATE_CONST:
                SetMicro(DEST_BIT.DEST_WL); len = 12; break;
            case CMD.PC_GET_RATE_CONST:
                SetMicro(DEST_BIT.DEST_WL); len = 0; break;
            case CMD.PC_REQ_SYNC:
                SetMicro(DEST_BIT.DEST_WL); len = 0; break;
            case CMD.PC_SYNC_OK:
                SetMicro(DEST_BIT.DEST_WL); len = 0; break;
            case CMD.PANEL_GET_STATUS:
                SetMicro(DEST_BIT.DEST_PANEL); len = 0; break;
            case CMD.PANEL_DISPLAY_CHANGE:
                SetMicro(DEST_BIT.DEST_PANEL); len = 2; break;
            case CMD.PANEL_GENERAL_CONFIG:
                SetMicro(DEST_BIT.DEST_PANEL); len = 1; break;
            case CMD.PANEL_SET_CURR_SENSOR:
                SetMicro(DEST_BIT.DEST_PANEL); len = 26; break;
            case CMD.PANEL_SET_OUTPUT_SCALING:
                SetMicro(DEST_BIT.DEST_PANEL); len = 16; break;
            case CMD.PANEL_SET_CURR_POLARITY:
                SetMicro(DEST_BIT.DEST_PANEL); len = 1; break;
            case CMD.PANEL_SET_R25:
                SetMicro(DEST_BIT.DEST_PANEL); len = 65; break;
            case CMD.PANEL_SET_WARNINGS:
                SetMicro(DEST_BIT.DEST_PANEL); len = 13; break;
            case CMD.PANEL_SET_DISPLAY_RATE:
                SetMicro(DEST_BIT.DEST_PANEL); len = 3; break;
            case CMD.PANEL_SAVE_SETTINGS:
                SetMicro(DEST_BIT.DEST_PANEL); len = 0; break;
            case CMD.PANEL_SET_ZERO_SCALE:
                SetMicro(DEST_BIT.DEST_PANEL); len = 1; break;
            case CMD.PANEL_SET_OUTPUT_MASK:
                SetMicro(DEST_BIT.DEST_PANEL); len = 1; break;
            case CMD.PANEL_SET_RELAYS:
                SetMicro(DEST_BIT.DEST_PANEL); len = 5; break;
            case CMD.PANEL_CLEAR_FAULTS:
                SetMicro(DEST_BIT.DEST_PANEL); len = 0; break;
            case CMD.PANEL_RESET:
                SetMicro(DEST_BIT.DEST_PANEL); len = 0; break;
            case CMD.PANEL_WIRELESS_RESET:
                SetMicro(DEST_BIT.DEST_PANEL); len = 0; break;
            case CMD.PANEL_SET_STREAMING:
                SetMicro(DEST_BIT.DEST_PANEL); len = 1; break;
            case CMD.PANEL_GET_SR_DATA:
                len = 0; break;
            case CMD.PANEL_SET_SR_DATA:
                len = 24; break;
            }
        }

        public void FillPakChksum() { chksum = GetCalcChksum(); }

        public DEST_BIT GetMicro() { return (DEST_BIT)sync; }
        public CMD GetCmd() { return (CMD)cmd; }
        public int GetLen() { return len; }
        /// <summary>
        /// Integer division, so bytes left over after the last whole sample are not counted.
        /// </summary>
        public int GetNumStreamingDataPts() { return len / Common.BYTES_PER_STREAMING_SAMPLE; }
        /// <summary>
        /// Counts 4-byte units minus one: len 20 gives 4, while any len below 4, including 0, gives
        /// -1.
        /// </summary>
        public int GetNumDataPts() { return len / 4 - 1; }

        /// <summary>
        /// Reads the rate byte at data[4] and divides it by Common.FULL_RATE in floating point, so
        /// a rate equal to FULL_RATE gives 1.0.
        /// </summary>
        public double GetPtPeriod()
        {
            double period = (byte)GetRate();
            period /= Common.FULL_RATE;
            return period;
        }

        public int GetChkSum() { return chksum; }
        public ushort GetFirstData() { return Common.MAKE_U16(data[0], data[1]); }

        /// <summary>
        /// Adds sync, cmd, both length bytes and the first len data bytes into a 16-bit sum that
        /// wraps modulo 65536. If len runs past the end of data, the exception path returns 0
        /// instead. For the PC_WL_SEND_TEST defaults, the data adds 0x01 + 0x48 + 0x49 = 0x92 on
        /// top of sync + cmd + 0 + 6.
        /// </summary>
        public ushort GetCalcChksum()
        {
            ushort sum = 0;
            sum += sync;
            sum += cmd;
            sum += Common.GET_MSB_16(len);
            sum += Common.GET_LSB_16(len);
            try
            {
                for (int i = 0; i < len; i++) sum += data[i];
            }
            catch
            {
                sum = 0;
            }
            return sum;
        }

        public int GetPktTxLen() { return len + USART_TX_OVERHEAD_BYTES; }

        /// <summary>
        /// Rate byte shared by streamed panel packets; RATE_INDEX and STR_RATE_INDEX_PANEL both
        /// point at offset 4.
        /// </summary>
        public enumSamplingRate GetRate() { return (enumSamplingRate)data[RATE_INDEX]; }

        /// <summary>
        /// For streamed panel packets the point starts at index × BYTES_PER_STREAMING_SAMPLE + 4,
        /// skipping the overhead bytes. Any other command passes the raw index on to clsDataPoint.
        /// </summary>
        public clsDataPoint GetDataPt(int index)
        {
            if (cmd == (byte)CMD.PANEL_GET_SR_DATA) return new clsDataPoint(data, (long)(index * Common.BYTES_PER_STREAMING_SAMPLE + STR_DATA_OVERHEAD_PANEL));
            else return new clsDataPoint(data, index);
        }

        /// <summary>
        /// Gives exactly the same result as GetDataPt for every command.
        /// </summary>
        public clsDataPoint GetDataPtPanel(int index)
        {
            if (cmd == (byte)CMD.PANEL_GET_SR_DATA) return new clsDataPoint(data, (long)(index * Common.BYTES_PER_STREAMING_SAMPLE + STR_DATA_OVERHEAD_PANEL));
            else return new clsDataPoint(data, index);
        }

        /// <summary>
        /// Builds a signed 32-bit time from data bytes 2 to 5 with Common.MAKE_S32 and converts it
        /// with Common.toDateTimeWithOffset; GetPUTime does the same from bytes 6 to 9.
        /// </summary>
        public DateTime GetPDTime()
        {
            int time = Common.MAKE_S32(data[PD_TIME_INDEX], data[PD_TIME_INDEX + 1], data[PD_TIME_INDEX + 2], data[PD_TIME_INDEX + 3]);
            return Common.toDateTimeWithOffset(time);
        }

        public DateTime GetPUTime()
        {
            int time = Common.MAKE_S32(data[PU_TIME_INDEX], data[PU_TIME_INDEX + 1], data[PU_TIME_INDEX + 2], data[PU_TIME_INDEX + 3]);
            return Common.toDateTimeWithOffset(time);
        }

        /// <summary>
        /// Same conversion as GetPDTime, but from the time field at the start of a streamed panel
        /// packet, bytes 0 to 3.
        /// </summary>
        public DateTime GetStrTime()
        {
            int time = Common.MAKE_S32(data[STR_TIME_INDEX_PANEL], data[STR_TIME_INDEX_PANEL + 1], data[STR_TIME_INDEX_PANEL + 2], data[STR_TIME_INDEX_PANEL + 3]);
            return Common.toDateTimeWithOffset(time);
        }

        /// <summary>
        /// The same bytes 0 to 3 as GetStrTime, returned as the raw integer without date
        /// conversion.
        /// </summary>
        public int GetIntTime() { return Common.MAKE_S32(data[0], data[1], data[2], data[3]); }

        /// <summary>
        /// Recomputes the checksum first, so the bytes sent always match the current header and
        /// payload. The array is exactly len + 6 bytes long, so a packet with len 0 gives just the
        /// 6-byte header.
        /// </summary>
        public byte[] GetU8Pak()
        {
            byte[] pak = new byte[len + USART_TX_OVERHEAD_BYTES];
            FillPakChksum();
            pak[0] = sync;
            pak[1] = cmd;
            pak[2] = Common.GET_MSB_16(len);
            pak[3] = Common.GET_LSB_16(len);
            pak[4] = Common.GET_MSB_16(chksum);
            pak[5] = Common.GET_LSB_16(chksum);
            for (int i = 0; i < len; i++) pak[USART_TX_OVERHEAD_BYTES + i] = data[i];
            return pak;
        }

        public void ProcessStreamingData(byte[] pkt)
        {
            // Needs at least two bytes, since the command is read from pkt[1]. Shorter buffers,
            // and buffers with any other command, are not processed, but the USART position is
            // still reset below.
            if (pkt.Length > 1)
            {
                if (pkt[1] == (byte)CMD.PANEL_GET_SR_DATA)
                {
                    // mark as a streamed panel data packet
                    sync = (byte)DEST_BIT.DEST_FAST_PC;
                    cmd = (byte)CMD.PANEL_GET_SR_DATA;

                    // Set pos to start of data
                    curr_pos = STR_DATA_OVERHEAD_PANEL;
                    // Length is fixed at 250 whatever pkt.Length is, and bytes are copied from
                    // offset 0, so data holds the incoming header bytes at the same offsets as in
                    // pkt.
                    len = 250;

                    state = USART_RX_STATE.USART_RX_IDLE;
                    for (int i = 0; i < pkt.Length && i < data.Length; i++) data[i] = pkt[i];   // the receive buffer stays for the packets that follow

                    Common.SetRxPacketCallback cbProcessPacket;
                    cbProcessPacket = new Common.SetRxPacketCallback(Common.ProcessPacket);
                    // Invoke runs ProcessPacket on the form's thread and waits for it, so the
                    // handler finishes reading this object before the next buffer overwrites it.
                    // Exceptions from the handler are logged rather than thrown.
                    try { Program.this_form.Invoke(cbProcessPacket, new object[] { this }); }
                    catch (Exception er) { Program.this_form.LogError(er); }
                }
            }
            Common.GetUSB_USART().resetPosition();
        }


        /// <summary>
        /// Consumes one received byte per call and moves through sync, command, length, checksum
        /// and data states.
        /// </summary>
        public void RunPktRxStateMachine(byte ch)
        {
            switch (state)
            {
            case USART_RX_STATE.USART_RX_IDLE:
                len = 0; curr_pos = 0; chksum = 0;
                // In idle, any byte other than the DEST_FAST_PC marker is discarded, so the parser
                // resynchronises on the next marker.
                if (ch == (byte)DEST_BIT.DEST_FAST_PC)
                {
                    sync = ch; state = USART_RX_STATE.USART_RX_CMD;
                }
                break;
            case USART_RX_STATE.USART_RX_CMD:
                cmd = ch;
                // A PANEL_GET_SR_DATA command returns the parser to idle without reading a length,
                // so these bytes do not pass through this parser.
                if (cmd == (byte)CMD.PANEL_GET_SR_DATA) state = USART_RX_STATE.USART_RX_IDLE;
                else state = USART_RX_STATE.USART_RX_LEN_MSB;
                break;
            case USART_RX_STATE.USART_RX_LEN_MSB:
                state = USART_RX_STATE.USART_RX_LEN_LSB;
                // Length arrives most significant byte first: the bytes 0x01 then 0x04 give len
                // 0x0104 = 260.
                len = (ushort)(ch << 8); break;
            case USART_RX_STATE.USART_RX_LEN_LSB:
                len |= ch; state = USART_RX_STATE.USART_RX_CRC_MSB;
                // Rejects lengths of 1060 or more, the size of data, so the data state can never
                // write past the buffer.
                if (len >= USART_RX_DATA_BYTES) state = USART_RX_STATE.USART_RX_IDLE;
                break;
            case USART_RX_STATE.USART_RX_CRC_MSB:
                // The received checksum is assembled in the same order as the length and kept in
                // chksum, where GetChkSum can read it.
                state = USART_RX_STATE.USART_RX_CRC_LSB; chksum = (ushort)(ch << 8); break;
            case USART_RX_STATE.USART_RX_CRC_LSB:
                chksum |= ch;
                // A zero-length packet has no data state, so it is handed on as soon as the
                // checksum is complete.
                if (len != 0) state = USART_RX_STATE.USART_RX_DATA;
                else
                {
                    state = USART_RX_STATE.USART_RX_IDLE;
                    Common.SetRxPacketCallback completePacketDelegate = new Common.SetRxPacketCallback(Common.ProcessPacket);
                    Program.this_form.Invoke(completePacketDelegate, new object[] { this });
                }
                break;
            case USART_RX_STATE.USART_RX_DATA:
                data[curr_pos] = ch; curr_pos++;
                // curr_pos stays below len, which the length check keeps under the buffer size, so
                // data[curr_pos] is always in range.
                if (curr_pos == len)
                {
                    state = USART_RX_STATE.USART_RX_IDLE;
                    Common.SetRxPacketCallback completePacketDelegate = new Common.SetRxPacketCallback(Common.ProcessPacket);
                    try { Program.this_form.Invoke(completePacketDelegate, new object[] { this }); }
                    catch (Exception ex) { Program.this_form.LogError(ex); }
                }
                break;
            default:
                state = USART_RX_STATE.USART_RX_IDLE;
                break;
            }
        }

        /// <summary>
        /// Hands a raw buffer to ProcessPacket as a packet with command 0xFF and len set to the
        /// byte count, truncated to 16 bits. sync keeps whatever value it had.
        /// </summary>
        public void PassPacket(byte[] packetData, int bytes)
        {
            cmd = 0xFF; len = (ushort)bytes;

            // Only grows the buffer and never shrinks it, so the array keeps at least its 1060
            // bytes.
            if (data.Length < bytes) data = new byte[bytes];   // keep room for the packets that follow the text
            for (int i = 0; i < bytes; i++) data[i] = packetData[i];

            Common.SetRxPacketCallback processPacketDelegate = new Common.SetRxPacketCallback(Common.ProcessPacket);
            try { Program.this_form.Invoke(processPacketDelegate, new object[] { this }); }
            catch (Exception ex) { Program.this_form.LogError(ex); }
        }

        /// <summary>
        /// FillDefaults rewrites len and sync for most commands, so set the length with SetLen
        /// after calling this, not before.
        /// </summary>
        public void SetCmd(CMD cmd)
        {
            this.cmd = (byte)cmd;
            FillDefaults();
        }

        /// <summary>
        /// Copies all 20 configuration bytes; the length must already be 20, as the PC_SET_CONFIG
        /// default sets it.
        /// </summary>
        public void SetDevConfig(clsConfig cfg)
        {
            byte[] u8Data = cfg.GetU8Data();
            for (int i = 0; i < u8Data.Length; i++) data[i] = u8Data[i];
        }

        /// <summary>
        /// Cast to 16 bits without a check: 70000 becomes 70000 − 65536 = 4464.
        /// </summary>
        public void SetLen(int len) { this.len = (ushort)len; }

        /// <summary>
        /// Writes the page number high byte first into the two-byte PC_GET_PAGE payload; page 8191
        /// becomes 0x1F, 0xFF.
        /// </summary>
        public void SetPage(int page)
        {
            data[0] = (byte)(page >> 8);
            data[1] = (byte)page;
        }


        /// <summary>
        /// Writes the sequence number high byte first at offsets 2 and 3, sets len to 250 and
        /// zeroes data from offset 4 up to 771. The rate argument is not read.
        /// </summary>
        public void MakeBlankStrPakPanel(enumSamplingRate rate, ushort seq_num)
        {
            data[STR_SEQ_INDEX_PANEL] = (byte)(seq_num >> 8);
            data[STR_SEQ_INDEX_PANEL + 1] = (byte)(seq_num);
            SetLen(250);
            for (int i = STR_DATA_OVERHEAD_PANEL; i < 772; i++) data[i] = 0x0;
        }

        public ushort GetSeqNumPanel() { return Common.MAKE_U16(data[STR_SEQ_INDEX_PANEL], data[STR_SEQ_INDEX_PANEL + 1]); }

        /// <summary>
        /// Hex without padding, so a value of 0x0A gives "A" instead of "0A".
        /// </summary>
        public string GetMicroHex() { return sync.ToString("X"); }
        public string GetCMDHex() { return cmd.ToString("X"); }
        public string GetLenHex() { return len.ToString("X"); }

        /// <summary>
        /// Lists the first len bytes in hex, each followed by a comma: bytes 0x01 and 0x48 give
        /// "data:,1,48,".
        /// </summary>
        public string dataToStringHex()
        {
            string s = "data:,";
            for (int i = 0; i < len; i++) s += data[i].ToString("X") + ",";
            return s;
        }

        /// <summary>
        /// Turns each byte straight into the char with the same code, then strips any trailing mix
        /// of CR and LF characters.
        /// </summary>
        public string dataToString()
        {
            char[] dataChar = new char[len];
            for (int i = 0; i < len; i++) dataChar[i] = (char)data[i];
            string returnString = new string(dataChar);
            returnString = returnString.TrimEnd("\r\n".ToCharArray());
            return returnString;
        }
    }

    static class Program
    {
        /// <summary>
        /// The packet class uses this form to marshal finished packets onto the UI thread, so it
        /// must be set before any receive code runs.
        /// </summary>
        public static NordaLia this_form;

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The form is stored before Application.Run so receive callbacks started by the form
            // can already reach it.
            this_form = new NordaLia();
            Application.Run(this_form);
        }
    }

    #region Data Classes

    /// <summary>
    /// Has no fields or behaviour beyond its public parameterless constructor.
    /// </summary>
    class clsSecurity
    {
        public clsSecurity() { }
    }

    /**
    * holds the device configuration
    */
    public class clsConfig
    {
        /// <summary>
        /// Starts stopped, so a first SetSampRate(RATE_STOPPED) changes nothing.
        /// </summary>
        enumSamplingRate normal_sampling_rate = enumSamplingRate.RATE_STOPPED;
        enumSyncSpeed sync_speed;
        enumSlipZeroTime slip_time;
        enumSamplingRate starts_sampling_rate;
        enumSamplingRate prev_normal_rate;
        ushort max_current = 1000;
        ushort secs_per_long;
        ENUM_SYNC_TYPE sync_type;

        /// <summary>
        /// The full range of a signed 32-bit int.
        /// </summary>
        const int SETTING_DEFAULT_MAX = 2147483647;
        const int SETTING_DEFAULT_MIN = -2147483648;

        public clsConfig() { }

        /// <summary>
        /// Only sends the request; it neither waits for nor reads a reply.
        /// </summary>
        public void GetConfigFromSyncrite()
        {
            // declare packet and configure to request the configuration
            clsPacket txPak = new clsPacket(CMD.PC_GET_CONFIG);

            // send the packet
            Common.SendPacket(txPak);
        }


        public ushort GetMaxCurrent() { return max_current; }
        public void setMaxCurrent(ushort curr) { max_current = curr; }

        public enumSyncSpeed ReturnSyncSpeed() { return sync_speed; }
        public enumSlipZeroTime ReturnSlipTime() { return slip_time; }
        public enumSamplingRate ReturnSamplingRate() { return normal_sampling_rate; }
        public enumSamplingRate ReturnPreviousRate() { return prev_normal_rate; }
        public enumSamplingRate ReturnStartsSamplingRate() { return starts_sampling_rate; }
        public int ReturnSecsPerLong() { return secs_per_long; }
        /// <summary>
        /// Converts the starts rate into a fraction of FULL_RATE, done as double division so it
        /// does not truncate to 0.
        /// </summary>
        public double ReturnSecsPerStartSamp() { return (int)starts_sampling_rate / (double)Common.FULL_RATE; }
        public ENUM_SYNC_TYPE ReturnSyncType() { return sync_type; }

        public void SetConfig(ushort sync_speed, int first_starts_page, int last_starts_page,
            int first_long_page, int last_long_page, int num_starts_to_record, int max_current,
            enumSamplingRate samp_rate, int secs_per_long, ENUM_SYNC_TYPE sync_type)
        {
            // The sync_speed word packs speed in bits 0 to 4 and slip time in bits 5 to 7: 0x0065
            // gives speed 5 and slip time 3.
            this.max_current = (ushort)max_current; this.sync_speed = (enumSyncSpeed)(sync_speed & 0x001F);
            this.slip_time = (enumSlipZeroTime)((sync_speed & 0x00E0) >> 5); this.starts_sampling_rate = samp_rate;
            this.secs_per_long = (ushort)secs_per_long; this.sync_type = sync_type;
            // Page bounds and the starts count are stored in the shared flash object, not in this
            // class; GetU8Data reads them back from there.
            Common.syncrite.flash.ConfigurePages(first_starts_page, last_starts_page, first_long_page, last_long_page, num_starts_to_record);
        }

        public void SetSampRate(enumSamplingRate samp_rate)
        {
            // Stopped to stopped is ignored, so prev_normal_rate keeps the last running rate. Any
            // other change saves the old rate first and sets Common.zeroRate to whether the new
            // rate is stopped.
            if (this.normal_sampling_rate == enumSamplingRate.RATE_STOPPED && samp_rate == enumSamplingRate.RATE_STOPPED) return;
            this.prev_normal_rate = this.normal_sampling_rate;
            this.normal_sampling_rate = samp_rate;
            if (samp_rate == enumSamplingRate.RATE_STOPPED) Common.zeroRate = true; else Common.zeroRate = false;
        }

        /// <summary>
        /// Packs ten 16-bit words into 20 bytes through GET_MSB_16 and GET_LSB_16, with the page
        /// and count values truncated to 16 bits.
        /// </summary>
        public byte[] GetU8Data()
        {
            byte[] data = new byte[20];
            // Reverses the packing in SetConfig: slip time 3 and speed 5 give the word 0x0065.
            ushort slipTimeAndSpeed = (ushort)((int)slip_time << 5 | (int)sync_speed);
            data[0] = Common.GET_MSB_16(slipTimeAndSpeed); data[1] = Common.GET_LSB_16(slipTimeAndSpeed);
            data[2] = Common.GET_MSB_16((ushort)Common.syncrite.flash.starts_first_page); data[3] = Common.GET_LSB_16((ushort)Common.syncrite.flash.starts_first_page);
            data[4] = Common.GET_MSB_16((ushort)Common.syncrite.flash.starts_last_page); data[5] = Common.GET_LSB_16((ushort)Common.syncrite.flash.starts_last_page);
            data[6] = Common.GET_MSB_16((ushort)Common.syncrite.flash.longs_first_page); data[7] = Common.GET_LSB_16((ushort)Common.syncrite.flash.longs_first_page);
            data[8] = Common.GET_MSB_16((ushort)Common.syncrite.flash.longs_last_page); data[9] = Common.GET_LSB_16((ushort)Common.syncrite.flash.longs_last_page);
            data[10] = Common.GET_MSB_16((ushort)Common.syncrite.flash.num_starts); data[11] = Common.GET_LSB_16((ushort)Common.syncrite.flash.num_starts);
            data[12] = Common.GET_MSB_16(max_current); data[13] = Common.GET_LSB_16(max_current);
            data[14] = Common.GET_MSB_16((ushort)starts_sampling_rate); data[15] = Common.GET_LSB_16((ushort)starts_sampling_rate);
            data[16] = Common.GET_MSB_16(secs_per_long); data[17] = Common.GET_LSB_16(secs_per_long);
            data[18] = Common.GET_MSB_16((ushort)sync_type); data[19] = Common.GET_LSB_16((ushort)sync_type);
            return data;
        }
    }
    #endregion
}
