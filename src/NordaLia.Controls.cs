/*
 * Holds the main form's control-state helpers and the handlers that turn user actions into
 * clsPacket commands for the panel and its wireless link. Methods that can be reached from worker
 * threads check InvokeRequired and re-run their work on the UI thread before touching a control.
 * Most commands are built as a packet, tagged with a destination micro and sent through
 * Common.SendPacket. Multi-step operations such as reboots, resets and counter reads do not run at
 * once. They park a follow-up in Common.pending_cmd or Common.pending_pkt and switch Common's mode
 * before starting the first step. Per-device notes are kept in a plain text file keyed by the
 * device address.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading;

using System.Drawing.Imaging;
using System.IO;

using Microsoft.Win32;

using System.Text.RegularExpressions;

namespace NordaLia
{
    public partial class NordaLia : Form
    {
        // Disable Button Function
        public void DisableAllControls()
        {
            disableButton(btnClearFaults);
            disableButton(btnInvertCurrent);
            disableButton(btnGetMaxRate);
            disableButton(btnSetRemoteAddress);
            disableButton(btnEstablishConnection);
            disableButton(btnSetPanelWarnings);
            disableButton(btnSetPanelResistance);
            disableButton(btnGetDevInfo);
            disableButton(btnGetPanelConfig);
            disableButton(btnGetSRDataFromPanel);
            disableButton(btnSaveSRAddressInfo);
            disableButton(btnProcessData);
            disableButton(btnGetCounters);
            disableButton(btnRateToggle);
            disableButton(btnOpenFile);
            disableButton(btnCancelRequest);
            disableButton(btnGetStartData);
            disableButton(btnGetStartTimes);
            disableButton(btnExportStartToFile);
            disableButton(btnGetSelLongPages);
            disableButton(btnExportLongToFile);
            disableButton(btnSelBaseName);
            disableButton(btnOpenTrigFile);
            disableButton(btnTrigSetCommit);
            disableButton(btnForceTrig);
            disableButton(btnSavePanelDisplay);
            disableButton(btnChangeDisplayRate);
            disableButton(btnPanelScale);
            disableButton(btnSetRelays);
            disableButton(btnSetNumRepeaters);
            disableButton(btnPanelReset);
            disableButton(btnRebootSystem);
            disableButton(btnSetHysteresis);
            disableButton(btnIQ);
            disableButton(btnResetAndScan);
            disableButton(btnCurrentMultiplier);
            disableButton(btnVoltageMultiplier);
            disableButton(btnRestoreVIDefaults);
            disableButton(btnArchiveSettings);
            disableButton(btnReboot);
            disableButton(btnPanelFactoryReset);
        }

        /// <summary>
        /// Mirror of DisableAllControls; it also enables btnBTSetMaxRate, which DisableAllControls
        /// leaves untouched.
        /// </summary>
        public void EnableAllControls()
        {
            enableButton(btnClearFaults);
            enableButton(btnInvertCurrent);
            enableButton(btnBTSetMaxRate);
            enableButton(btnGetMaxRate);
            enableButton(btnSetRemoteAddress);
            enableButton(btnEstablishConnection);
            enableButton(btnSetPanelWarnings);
            enableButton(btnSetPanelResistance);
            enableButton(btnGetDevInfo);
            enableButton(btnGetPanelConfig);
            enableButton(btnGetSRDataFromPanel);
            enableButton(btnSaveSRAddressInfo);
            enableButton(btnProcessData);
            enableButton(btnGetCounters);
            enableButton(btnRateToggle);
            enableButton(btnOpenFile);
            enableButton(btnCancelRequest);
            enableButton(btnGetStartData);
            enableButton(btnGetStartTimes);
            enableButton(btnExportStartToFile);
            enableButton(btnGetSelLongPages);
            enableButton(btnExportLongToFile);
            enableButton(btnSelBaseName);
            enableButton(btnOpenTrigFile);
            enableButton(btnTrigSetCommit);
            enableButton(btnForceTrig);
            enableButton(btnSavePanelDisplay);
            enableButton(btnChangeDisplayRate);
            enableButton(btnPanelScale);
            enableButton(btnSetRelays);
            enableButton(btnSetNumRepeaters);
            enableButton(btnPanelReset);
            enableButton(btnRebootSystem);
            enableButton(btnSetHysteresis);
            enableButton(btnIQ);
            enableButton(btnResetAndScan);
            enableButton(btnCurrentMultiplier);
            enableButton(btnVoltageMultiplier);
            enableButton(btnRestoreVIDefaults);
            enableButton(btnArchiveSettings);
            enableButton(btnReboot);
            enableButton(btnPanelFactoryReset);

        }
        /// <summary>
        /// Every enable/disable helper below follows one pattern. Off the UI thread it wraps the
        /// matching Common callback around a status setter and calls Program.this_form.Invoke with
        /// (state, control). Invoke blocks until the UI thread has applied the change. On the UI
        /// thread it sets Enabled directly.
        /// </summary>
        public void enableButton(Button button)
        {
            // The return after Invoke keeps the direct assignment below from running on the worker
            // thread as well.
            if (button.InvokeRequired) {
                Common.setButtonCallback new_cmd = new Common.setButtonCallback(setButtonStatus);
                Program.this_form.Invoke(new_cmd, new object[] { true, button });
                return;
            }
            button.Enabled = true;
        }

        public void disableButton(Button button)
        {
            if (button.InvokeRequired)
            {
                Common.setButtonCallback new_cmd = new Common.setButtonCallback(setButtonStatus);
                Program.this_form.Invoke(new_cmd, new object[] { false, button });
                return;
            }
            button.Enabled = false;
        }

        public void enableRadioButton(RadioButton button)
        {
            if (button.InvokeRequired)
            {
                Common.setRadioButtonCallback new_cmd = new Common.setRadioButtonCallback(setRadioButtonStatus);
                Program.this_form.Invoke(new_cmd, new object[] { true, button });
                return;
            }
            button.Enabled = true;
        }

        public void disableRadioButton(RadioButton button)
        {
            if (button.InvokeRequired)
            {
                Common.setRadioButtonCallback new_cmd = new Common.setRadioButtonCallback(setRadioButtonStatus);
                Program.this_form.Invoke(new_cmd, new object[] { false, button });
                return;
            }
            button.Enabled = false;
        }


        public void enableCheckBox(CheckBox box)
        {
            if (box.InvokeRequired)
            {
                Common.setCheckBoxCallback new_cmd = new Common.setCheckBoxCallback(setCheckBoxStatus);
                Program.this_form.Invoke(new_cmd, new object[] { true, box });
                return;
            }
            box.Enabled = true;
        }

        public void disableCheckBox(CheckBox box)
        {
            if (box.InvokeRequired) {
                Common.setCheckBoxCallback new_cmd = new Common.setCheckBoxCallback(setCheckBoxStatus);
                Program.this_form.Invoke(new_cmd, new object[] { false, box });
                return;
            }
            box.Enabled = false;
        }

        public void enableComboBox(ComboBox box)
        {
            if (box.InvokeRequired) {
                Common.setComboBoxCallback new_cmd = new Common.setComboBoxCallback(setComboBoxStatus);
                Program.this_form.Invoke(new_cmd, new object[] { true, box });
                return;
            }
            box.Enabled = true;
        }

        public void disableComboBox(ComboBox box)
        {
            if (box.InvokeRequired) {
                Common.setComboBoxCallback new_cmd = new Common.setComboBoxCallback(setComboBoxStatus);
                Program.this_form.Invoke(new_cmd, new object[] { false, box });
                return;
            }
            box.Enabled = false;
        }

        public void enableTextBox(TextBox box)
        {
            if (box.InvokeRequired) {
                Common.setTextBoxCallback new_cmd = new Common.setTextBoxCallback(setTextBoxStatus);
                Program.this_form.Invoke(new_cmd, new object[] { true, box });
                return;
            }
            box.Enabled = true;
        }

        public void disableTextBox(TextBox box)
        {
            if (box.InvokeRequired) {
                Common.setTextBoxCallback new_cmd = new Common.setTextBoxCallback(setTextBoxStatus);
                Program.this_form.Invoke(new_cmd, new object[] { false, box });
                return;
            }
            box.Enabled = false;
        }

        public void enableTrackBar(TrackBar bar)
        {
            if (bar.InvokeRequired) {
                Common.setTrackBarCallback new_cmd = new Common.setTrackBarCallback(setTrackBarStatus);
                Program.this_form.Invoke(new_cmd, new object[] { true, bar });
                return;
            }
            bar.Enabled = true;
        }

        public void disableTrackBar(TrackBar bar)
        {
            if (bar.InvokeRequired) {
                Common.setTrackBarCallback new_cmd = new Common.setTrackBarCallback(setTrackBarStatus);
                Program.this_form.Invoke(new_cmd, new object[] { false, bar });
                return;
            }
            bar.Enabled = false;
        }

        public void enableListBox(ListBox box)
        {
            if (box.InvokeRequired) {
                Common.setListBoxCallback new_cmd = new Common.setListBoxCallback(setListBoxStatus);
                Program.this_form.Invoke(new_cmd, new object[] { true, box });
                return;
            }
            box.Enabled = true;
        }

        public void disableListBox(ListBox box)
        {
            if (box.InvokeRequired) {
                Common.setListBoxCallback new_cmd = new Common.setListBoxCallback(setListBoxStatus);
                Program.this_form.Invoke(new_cmd, new object[] { false, box });
                return;
            }
            box.Enabled = false;
        }

        /// <summary>
        /// Uses BeginInvoke, not Invoke, so a caller off the UI thread returns before the text is
        /// actually set. Code that reads the text right after the call may still see the old value.
        /// </summary>
        public void SetText(Control c, string s)
        {
            if (c.InvokeRequired) {
                Common.SetControlTextCallback threadsafetext = new Common.SetControlTextCallback(SetText);
                this.BeginInvoke(threadsafetext, new object[] { c, s });
                return;
            }
            else {
                c.Text = s;
                // Only TextBoxes are resized, to the rendered size of their new text in their own
                // font. Other controls keep their size.
                if (c is TextBox) {
                    Size size = TextRenderer.MeasureText(c.Text, c.Font);
                    c.Width = size.Width;
                    c.Height = size.Height;
                }
            }
        }

        /// <summary>
        /// The thread check is made on c, but the text goes to the status label l. c therefore only
        /// serves to decide whether marshalling is needed.
        /// </summary>
        public void SetText(Control c,ToolStripStatusLabel l, string s)
        {
            if (c.InvokeRequired) {
                Common.SetStatusTextCallback threadsafetext = new Common.SetStatusTextCallback(SetText);
                this.BeginInvoke(threadsafetext, new object[] { c, l, s });
                return;
            }
            else {
                l.Text = s;
            }
        }
        
        private void cmbbxComPorts_Click(object sender, EventArgs e)
        {
            Populate_USB_Com_Ports();
        }

        /// <summary>
        /// Switches to TESTING first and then reuses the stop handler with the same sender and
        /// args.
        /// </summary>
        private void btnTESTING_Click(object sender, EventArgs e)
        {
            Common.setMode(PROGRAM_STATE.TESTING);
            btnStop_Click(sender, e);
        }

        private void btnLEAVE_TEST_Click(object sender, EventArgs e)
        {
            Common.setMode(PROGRAM_STATE.IDLE);
        }

        private void btnEstablishConnection_Click(object sender, EventArgs e)
        {
            clsPacket pkt = new clsPacket(CMD.PC_WL_CONNECT);
            Common.SendPacketNoTimer(pkt);
        }
        private void btnSetRemoteAddress_Click(object sender, EventArgs e)
        {
            try
            {
                clsPacket pkt = new clsPacket(CMD.PC_SET_WL_REM_ADDRESS);
                pkt.SetMicro(DEST_BIT.DEST_WL);
                // The text must be only ASCII letters and digits and exactly Common.BT_ADDR_LEN
                // characters long. An empty string passes the regex but fails the length test.
                if (!Regex.IsMatch(txtbxRemoteAddress_input.Text, "^[a-zA-Z0-9]*$") || txtbxRemoteAddress_input.Text.Length!=Common.BT_ADDR_LEN)
                {
                    MessageBox.Show("Remote address must be 12 alphanumeric characters.");

                    return;
                }
                for (int i = 0; i < Common.BT_ADDR_LEN; i++)
                {
                    // Each character is sent as one byte. For the letters and digits allowed
                    // above, this is its ASCII code: 'A' becomes 0x41.
                    pkt.data[i] = (byte)txtbxRemoteAddress_input.Text[i];
                }
                pkt.SetLen(Common.BT_ADDR_LEN);
                Common.SendPacket(pkt);

            }
            catch (Exception)
            {
                MessageBox.Show("Remote address must be 12 alphanumeric characters.");
            }
        }

        private void btnSaveSRDataToPanel_Click(object sender, EventArgs e)
        {
            SaveSRDataToPanel();
        }
        /// <summary>
        /// Builds a 24-byte PANEL_SET_SR_DATA payload from the current device configuration, flash
        /// layout and firmware versions. Every field goes out as a 16-bit big-endian pair, high
        /// byte first.
        /// </summary>
        public void SaveSRDataToPanel()
        {
            clsPacket pkt = new clsPacket(CMD.PANEL_SET_SR_DATA);
            pkt.SetMicro(DEST_BIT.DEST_PANEL);
            int samplingRate = (int)Common.syncrite.config.ReturnStartsSamplingRate();
            int syncSpeed = (int)Common.syncrite.config.ReturnSyncSpeed();
            int startSlipTime = (int)Common.syncrite.config.ReturnSlipTime();
            // Packs the slip time above a 5-bit sync-speed field. Slip 3 and speed 10 give 96|10 =
            // 106 (0x006A). The two fields stay separate only while syncSpeed fits in 0–31.
            int slipTimeAndSpeed = (startSlipTime << 5) | syncSpeed;
            int starts_first_page = Common.syncrite.flash.starts_first_page;
            int starts_last_page = Common.syncrite.flash.starts_last_page;
            int longs_first_page = Common.syncrite.flash.longs_first_page;
            int longs_last_page = Common.syncrite.flash.longs_last_page;
            int num_starts = Common.syncrite.flash.num_starts;
            int secs_per_long = Common.syncrite.config.ReturnSecsPerLong();
            int syncType = (int)Common.syncrite.config.ReturnSyncType();
            // Firmware versions are sent as hundredths, rounded: 1.23 becomes 123, sent as 0x00
            // 0x7B.
            int main_fw = (int)Math.Round(100*Common.syncrite.getMainFWVersion());
            int wl_fw = (int)Math.Round(100 * Common.syncrite.getWLFWVersion());
            ushort repeaters = Common.panel.GetNumRepeaters();
            // Each shift and mask keeps only the low 16 bits of the value. Anything above 65535
            // loses its upper bits on the wire.
            pkt.data[0] = (byte)((samplingRate >> 8) & 0xFF);
            pkt.data[1] = (byte)(samplingRate & 0xFF);
            pkt.data[2] = (byte)((slipTimeAndSpeed >> 8) & 0xFF);
            pkt.data[3] = (byte)(slipTimeAndSpeed & 0xFF);
            pkt.data[4] = (byte)((starts_first_page >> 8) & 0xFF);
            pkt.data[5] = (byte)(starts_first_page & 0xFF);
            pkt.data[6] = (byte)((starts_last_page >> 8) & 0xFF);
            pkt.data[7] = (byte)(starts_last_page & 0xFF);
            pkt.data[8] = (byte)((longs_first_page >> 8) & 0xFF);
            pkt.data[9] = (byte)(longs_first_page & 0xFF);
            pkt.data[10] = (byte)((longs_last_page >> 8) & 0xFF);
            pkt.data[11] = (byte)(longs_last_page & 0xFF);
            pkt.data[12] = (byte)((num_starts >> 8) & 0xFF);
            pkt.data[13] = (byte)(num_starts & 0xFF);
            pkt.data[14] = (byte)((secs_per_long >> 8) & 0xFF);
            pkt.data[15] = (byte)(secs_per_long & 0xFF);
            pkt.data[16] = (byte)((syncType >> 8) & 0xFF);
            pkt.data[17] = (byte)(syncType & 0xFF);
            pkt.data[18] = (byte)((main_fw >> 8) & 0xFF);
            pkt.data[19] = (byte)(main_fw & 0xFF);
            pkt.data[20] = (byte)((wl_fw >> 8) & 0xFF);
            pkt.data[21] = (byte)(wl_fw & 0xFF);
            pkt.data[22] = (byte)((repeaters >> 8) & 0xFF);
            pkt.data[23] = (byte)(repeaters & 0xFF);
            Common.SendPacket(pkt);
        }

        /// <summary>
        /// Byte-for-byte the same packet as SaveSRDataToPanel. The only difference is that bytes
        /// 22–23 carry the repeater count typed by the user (via getRepeaters), not the panel's
        /// stored value.
        /// </summary>
        public void SetNumRepeaters()
        {
            clsPacket pkt = new clsPacket(CMD.PANEL_SET_SR_DATA);
            pkt.SetMicro(DEST_BIT.DEST_PANEL);
            int samplingRate = (int)Common.syncrite.config.ReturnStartsSamplingRate();
            int syncSpeed = (int)Common.syncrite.config.ReturnSyncSpeed();
            int startSlipTime = (int)Common.syncrite.config.ReturnSlipTime();
            int slipTimeAndSpeed = (startSlipTime << 5) | syncSpeed;
            int starts_first_page = Common.syncrite.flash.starts_first_page;
            int starts_last_page = Common.syncrite.flash.starts_last_page;
            int longs_first_page = Common.syncrite.flash.longs_first_page;
            int longs_last_page = Common.syncrite.flash.longs_last_page;
            int num_starts = Common.syncrite.flash.num_starts;
            int secs_per_long = Common.syncrite.config.ReturnSecsPerLong();
            int syncType = (int)Common.syncrite.config.ReturnSyncType();
            int main_fw = (int)Math.Round(100 * Common.syncrite.getMainFWVersion());
            int wl_fw = (int)Math.Round(100 * Common.syncrite.getWLFWVersion());
            ushort repeaters = getRepeaters();
            pkt.data[0] = (byte)((samplingRate >> 8) & 0xFF);
            pkt.data[1] = (byte)(samplingRate & 0xFF);
            pkt.data[2] = (byte)((slipTimeAndSpeed >> 8) & 0xFF);
            pkt.data[3] = (byte)(slipTimeAndSpeed & 0xFF);
            pkt.data[4] = (byte)((starts_first_page >> 8) & 0xFF);
            pkt.data[5] = (byte)(starts_first_page & 0xFF);
            pkt.data[6] = (byte)((starts_last_page >> 8) & 0xFF);
            pkt.data[7] = (byte)(starts_last_page & 0xFF);
            pkt.data[8] = (byte)((longs_first_page >> 8) & 0xFF);
            pkt.data[9] = (byte)(longs_first_page & 0xFF);
            pkt.data[10] = (byte)((longs_last_page >> 8) & 0xFF);
            pkt.data[11] = (byte)(longs_last_page & 0xFF);
            pkt.data[12] = (byte)((num_starts >> 8) & 0xFF);
            pkt.data[13] = (byte)(num_starts & 0xFF);
            pkt.data[14] = (byte)((secs_per_long >> 8) & 0xFF);
            pkt.data[15] = (byte)(secs_per_long & 0xFF);
            pkt.data[16] = (byte)((syncType >> 8) & 0xFF);
            pkt.data[17] = (byte)(syncType & 0xFF);
            pkt.data[18] = (byte)((main_fw >> 8) & 0xFF);
            pkt.data[19] = (byte)(main_fw & 0xFF);
            pkt.data[20] = (byte)((wl_fw >> 8) & 0xFF);
            pkt.data[21] = (byte)(wl_fw & 0xFF);
            pkt.data[22] = (byte)((repeaters >> 8) & 0xFF);
            pkt.data[23] = (byte)(repeaters & 0xFF);
            Common.SendPacket(pkt);
        }

        /// <summary>
        /// Forces IDLE mode before asking the panel for its stored device data.
        /// </summary>
        private void btnGetSRDataFromPanel_Click(object sender, EventArgs e)
        {
            Common.setMode(PROGRAM_STATE.IDLE);
            GetSRDataFromPanel();
            
        }

        public void GetSRDataFromPanel()
        {
            clsPacket pkt = new clsPacket(CMD.PANEL_GET_SR_DATA);
            pkt.SetMicro(DEST_BIT.DEST_PANEL);
            Common.SendPacket(pkt);
        }

        private void btnGetCounters_Click(object sender, EventArgs e)
        {
            // With the device attached directly, counters are read straight from it and none of
            // the panel handshake below applies.
            if (Common.getMode() == PROGRAM_STATE.SR_DIRECT) {
                Common.syncrite.GetCounters();
                return;
            }
            // The counter reset, MISC mode and pending command are all in place before
            // PanelStopData runs, so they are already set when its follow-up work sees them.
            Common.counter = 0;
            Common.setMode(PROGRAM_STATE.MISC);
            Common.pending_cmd = CMD.PC_GET_COUNTERS;
            PanelStopData();
        }

        private void btnSetNumRepeaters_Click(object sender, EventArgs e)
        {
            // Without a connection the repeater count is not sent. The handler instead queues a
            // request for the panel's stored data and stops panel data first.
            if (Common.connected)
            {
                SetNumRepeaters();
            }
            else
            {
                Common.pending_cmd = CMD.PANEL_GET_SR_DATA;
                PanelStopData();
            }
        }

        /// <summary>
        /// Reads the repeater count as a decimal with two places and returns it in hundredths:
        /// "1.5" gives 150. The value must lie between 0 and clsPanel.MAX_REPEATERS/100. Text that
        /// does not parse or falls outside that range makes the method fall back to the panel's
        /// current value instead of failing.
        /// </summary>
        private ushort getRepeaters()
        {
            double temp;
            bool success = Double.TryParse(txtbxNumRepeaters.Text, out temp);
            if (success && (temp >= 0 && temp <= clsPanel.MAX_REPEATERS /100.0)) {
                return (ushort)(Math.Round(temp,2)*100);
            }
            return Common.panel.GetNumRepeaters();
        }
        public void setRepeaterStatus(bool status)
        {

        }

        private void button1_Click(object sender, EventArgs e)
        {
            Common.syncrite.requestMyBTAddress();
        }

        /// <summary>
        /// If 6000 samples is selected, the selection first drops to 3000 and the trigger is
        /// re-applied. Only then is 6000 removed, so the box is never left pointing at a missing
        /// item. The items are boxed ints, so Remove(6000) matches by value.
        /// </summary>
        public void disableStreamOptions()
        {
            if (cmbbxStrSamples.Text != null && cmbbxStrSamples.Text == "6000") {
                cmbbxStrSamples.SelectedItem = 3000;
                SetTrigger();
            }
            cmbbxStrSamples.Items.Remove(6000);
        }

        /// <summary>
        /// Puts 6000 back at the end of the list only if it is absent, so repeated calls add no
        /// duplicates.
        /// </summary>
        public void enableStreamOptions()
        {
            if (!cmbbxStrSamples.Items.Contains(6000))
                cmbbxStrSamples.Items.Add(6000);
        }

        /// <summary>
        /// Marshals with a blocking Invoke. The caller's ring buffer is read on the UI thread while
        /// the caller waits, so the caller should not change it until this returns.
        /// </summary>
        public void FileAndPlot(List<clsDataPoint> ringbuf)
        {
            if (chartStream2.InvokeRequired) {
                Common.ChartCallBack new_cmd = new Common.ChartCallBack(FileAndPlotCallBack);
                Program.this_form.Invoke(new_cmd, new object[] { ringbuf, chartStream2 });
                return;
            }
            FileAndPlotCallBack(ringbuf, chartStream2);
        }

        /// <summary>
        /// The order is fixed: clear the chart and open a new trigger file, plot and write every
        /// point in buffer order, then end the plot and close the file. An empty buffer still
        /// resets the chart and produces a file with no points.
        /// </summary>
        private void FileAndPlotCallBack(List<clsDataPoint> ringbuf,System.Windows.Forms.DataVisualization.Charting.Chart chart)
        {
            
            PlotReset(chart);
            trig.FileOpenNew();
            PlotStart_Stream();
            clsDataPoint point;
            for (int i = 0; i < ringbuf.Count; i++)
            {
                point = ringbuf[i];
                PlotDataPoint_Stream(point);
                trig.FileWritePoint(point);
            }
            PlotEnd_Stream();
            trig.FileClose();
        }

        private void btnArchiveSettings_Click(object sender, EventArgs e)
        {
            CreatePanelAndSyncRiteSettingsFile();
        }

        /// <summary>
        /// Resistance controls are enabled only outside SR_DIRECT mode but are disabled in every
        /// mode. The label is written directly, without the InvokeRequired check the helpers use.
        /// </summary>
        public void SetCurrentSensorPresent(bool b)
        {
            CurrentSensorPresent = b;
            if (CurrentSensorPresent)
            {
                if (Common.mode != PROGRAM_STATE.SR_DIRECT)
                {
                    enableTextBox(txtbxPanelResistance);
                    enableButton(btnSetPanelResistance);
                }
                lblPanelCurrSensePresent.Text = "Present";
            }
            else
            {
                disableTextBox(txtbxPanelResistance);
                disableButton(btnSetPanelResistance);
                lblPanelCurrSensePresent.Text = "Not Present";
            }
        }

        private void btnResetAndScan_Click(object sender, EventArgs e)
        {
            // Does nothing in SR_DIRECT mode. Otherwise it locks the controls and sets IGNORE
            // mode. It then queues a PANEL_SET_STREAMING packet with code 2, the same code
            // ScanForDevices sends, to follow the wireless module reset.
            if (Common.mode != PROGRAM_STATE.SR_DIRECT)
            {
                DisableAllControls();
                Common.setMode(PROGRAM_STATE.IGNORE);
                Common.pending_cmd = CMD.PANEL_SET_STREAMING;
                Common.pending_pkt = new clsPacket(CMD.PANEL_SET_STREAMING);
                Common.pending_pkt.data[0] = 2;
                ResetPanelWirelessModule(true);
            }
        }

        /// <summary>
        /// Sends PANEL_SET_STREAMING with code 3, the code RebootSystem and btnRebootSystem_Click
        /// also queue as their pending packet.
        /// </summary>
        public void RebootPanelWirelessModule()
        {
            clsPacket pkt = new clsPacket(CMD.PANEL_SET_STREAMING);
            pkt.data[0] = 3;
            Common.SendPacket(pkt);
        }


        /// <summary>
        /// Blocks the UI thread for about time milliseconds. Callers on other threads are
        /// redirected onto it and wait until the loop ends.
        /// </summary>
        public void Wait(int time,string status="Waiting...")
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => Wait(time,status)));
            }
            else
            {
                Program.this_form.toolStripStatus.Text = status;
                Program.this_form.toolStripProgressBar1.Minimum = 0;
                Program.this_form.toolStripProgressBar1.Maximum = time;
                Program.this_form.toolStripProgressBar1.Value = 0;
                // The bar advances by 1000 per one-second sleep, so time is in milliseconds: 5000
                // gives five passes, about 5 s. Update() repaints by hand because the message loop
                // cannot run while Sleep blocks it.
                while (Program.this_form.toolStripProgressBar1.Value < time)
                {
                    Thread.Sleep(1000);
                    Program.this_form.toolStripProgressBar1.Value += 1000;
                    Program.this_form.Update();
                }
                Program.this_form.toolStripProgressBar1.Value = 0;
                Program.this_form.toolStripStatus.Text = Common.IDLE_TEXT;
            }
        }

        /// <summary>
        /// While rebootCount is below Common.MAX_REBOOT_COUNT, each call queues one more code-3
        /// packet behind another reboot. Once the limit is reached the sequence ends: controls are
        /// re-enabled, SR mode is left, and the device is asked for its maximum rate.
        /// </summary>
        public void RebootSystem()
        {
            if (Common.rebootCount < Common.MAX_REBOOT_COUNT)
            {
                Common.pending_cmd = CMD.PANEL_SET_STREAMING;
                Common.pending_pkt = new clsPacket(CMD.PANEL_SET_STREAMING);
                Common.pending_pkt.data[0] = 3;
                RebootPanelWirelessModule();
            }
            else
            {
                EnableAllControls();
                leaveSRMode();
                Common.pending_cmd = CMD.PC_SET_MAX_WL_RATE;
                Common.syncrite.requestMaxRate();   // its answer sets the rate from before the reboots back
            }
        }

        /// <summary>
        /// The rate is sent as a single byte holding the enum's underlying value, addressed to the
        /// wireless micro.
        /// </summary>
        public void SetSRWirelessRate(enumSamplingRate rate)
        {
            clsPacket pkt = new clsPacket(CMD.PC_SET_MAX_WL_RATE);
            pkt.SetMicro(DEST_BIT.DEST_WL);
            pkt.data[0] = (byte)rate;
            Common.SendPacket(pkt);
        }

        /// <summary>
        /// Blocks the UI thread for about 20 s, one tick per second, and leaves the bar full.
        /// FlashErased is what clears it and restores the idle status text.
        /// </summary>
        public void ErasingFlash()
        {
            Program.this_form.toolStripStatus.Text = "Erasing Flash - Please Wait...";
            Program.this_form.toolStripProgressBar1.Minimum = 0;
            Program.this_form.toolStripProgressBar1.Maximum = 20;
            Program.this_form.toolStripProgressBar1.Value = 0;
            while (Program.this_form.toolStripProgressBar1.Value < 20)
            {
                Thread.Sleep(1000);
                Program.this_form.toolStripProgressBar1.Value += 1;
                Program.this_form.Update();
            }
        }

        public void FlashErased()
        {
            Program.this_form.toolStripProgressBar1.Value = 0;
            Program.this_form.toolStripStatus.Text = Common.IDLE_TEXT;
            MessageBox.Show("Flash has finished erasing.","Done Erasing Flash",MessageBoxButtons.OK);
        }

        public void ScanForDevices()
        {
            
            clsPacket pkt = new clsPacket(CMD.PANEL_SET_STREAMING);
            // The scan is skipped entirely while the panel is in command mode. PASSING mode is set
            // before the packet goes out.
            if (!panelCmdMode)
            {
                Common.setMode(PROGRAM_STATE.PASSING);
                pkt.data[0] = 2;
                Common.SendPacket(pkt);
            }
        }

        /// <summary>
        /// Starts a full reboot sequence. rebootCount is set to -1 and the current sampling rate is
        /// saved in rateBeforeReset. The code-3 reboot is queued as the pending packet, and the
        /// wireless rate is stopped first.
        /// </summary>
        private void btnRebootSystem_Click(object sender, EventArgs e)
        {
            Common.rebootCount = -1;
            Common.setMode(PROGRAM_STATE.IDLE);
            Common.pending_cmd = CMD.PANEL_SET_STREAMING;
            Common.pending_pkt = new clsPacket(CMD.PANEL_SET_STREAMING);
            Common.pending_pkt.data[0] = 3;
            rateBeforeReset = Common.syncrite.config.ReturnSamplingRate();
            SetSRWirelessRate(enumSamplingRate.RATE_STOPPED);
        }

        private void btnSaveSRAddressInfo_Click(object sender, EventArgs e)
        {
            SaveSRAddressInfo(txtbxAddressInfo.Text);
        }


        /// <summary>
        /// The notes file holds one entry per device, in the form {address}{notes} followed by
        /// CRLF. The file is created empty if missing.
        /// </summary>
        public void SaveSRAddressInfo(string info)
        {
            if (!System.IO.File.Exists(machineInfo))
            {
                using (System.IO.FileStream fs = System.IO.File.Create(machineInfo)) { }
            }
            string text = System.IO.File.ReadAllText(machineInfo);
            // The lazy (.|\n|\r)*? lets notes span lines while stopping at the first }CRLF after
            // the address. Given "{X}{a}\r\n{Y}{b}\r\n", the entry for X matches only
            // "{X}{a}\r\n".
            string matchPattern = "{" + Common.syncrite.getSyncRiteAddress() + "}{(.|\n|\r)*?}\r\n";
            string replaceText = "{" + Common.syncrite.getSyncRiteAddress() + "}{" + info + "}\r\n";
            Regex rgx = new Regex(matchPattern);
            // An existing entry for this address is replaced in place. Otherwise the entry is
            // appended, so an address is never added twice by this method.
            if (rgx.IsMatch(text))
                text = rgx.Replace(text, replaceText);
            else
                text += replaceText;
            System.IO.File.WriteAllText(machineInfo,text);
        }

        public void GetSRAddressInfo()
        {
            if (!System.IO.File.Exists(machineInfo))
            {
                using (System.IO.File.Create(machineInfo)) { }
            }
            // Reads with the same {address}{notes}CRLF pattern SaveSRAddressInfo writes, creating
            // an empty file first if needed.
            string text = System.IO.File.ReadAllText(machineInfo);
            string matchPattern = "{" + Common.syncrite.getSyncRiteAddress() + "}{(.|\n|\r)*?}\r\n";
            string myEntry = "";
            Regex rgx = new Regex(matchPattern);
            if (rgx.IsMatch(text))
            {
                myEntry = rgx.Match(text).Value;
                // Skipping 15 characters drops the leading '{', a 12-character address and the
                // "}{" separator. TrimEnd then strips the closing brace and the line break.
                txtbxAddressInfo.Text= myEntry.Substring(15).TrimEnd('}','\r','\n');
            }
            else {
                txtbxAddressInfo.Text = Common.NO_DATA;
            }
            // Marked true whether or not an entry was found; a missing entry shows Common.NO_DATA.
            Common.haveSRAddressInfo = true;
        }

        private void button1_Click_1(object sender, EventArgs e)
        {
            txtbxLog.Clear();
        }

        private void btnScrollToRecordedPage_Click(object sender, EventArgs e)
        {
            // Turns the last recorded long page number into a list index by subtracting the first
            // long page. Pages 100 to 130 with last page 130 scroll to index 30.
            Common.AutoScrollListBox(lstboxLongs, (Common.syncrite.counters.getLastLong()) - Common.syncrite.flash.longs_first_page);
        }

        
        /// <summary>
        /// Clearing haveHistory also disables the raw-data page, so stale records cannot be
        /// browsed. ValidateDeviceHistory reverses this and stamps the local time.
        /// </summary>
        public void InvalidateDeviceHistory()
        {
            haveHistory = false;
            lblRecordsTime.Text = Common.NO_DATA;
            disableRawDataPage();
        }
        public void ValidateDeviceHistory()
        {
            haveHistory = true;
            lblRecordsTime.Text = DateTime.Now.ToString();
            enableRawDataPage();
        }

        private void btnExcSTD_Click(object sender, EventArgs e)
        {
            ushort excStd;
            try
            {
                // double.Parse throws on non-numeric text. The catch below reports it and returns
                // before any packet is built.
                var value = double.Parse(txtbxExcSTD.Text);
                if (value > 127.99804)
                {
                    value = 127.99804;
                    MessageBox.Show("Max value for excStd is 127.99804");
                }
                // Converts to fixed point with 9 fractional bits (×512): 1.5 becomes 768. The cap
                // 127.99804 gives 65534.996, which truncates to 65534 and so stays within a
                // ushort.
                excStd = (ushort)(value*512);
            }
            catch
            {

                MessageBox.Show("Invalid entry for excStd.\r\n Must be numberical value between 0 and 127.99804");
                return;
            }
            ushort vScale_excStd;
            ushort cScale_excStd;
            ushort vHighWarn;
            ushort vLowWarn;
            // Voltage and current warnings are sent in sixteenths, rounded. The temperature
            // warnings are doubled and truncated.
            vScale_excStd = (ushort)Math.Round((Common.panel.getVWarning() * 16),0);
            cScale_excStd = (ushort)Math.Round((Common.panel.getIWarning() * 16),0);
            vHighWarn = (ushort)(Common.panel.getTHWarning() * 2);
            vLowWarn = (ushort)(Common.panel.getTLWarning() * 2);
            byte cMin = Common.panel.getIMin();
            // Scale factor 64 / (IWarning − cMin) in 2^14 fixed point. With IWarning 66 and cMin 2
            // this is 1 × 16384 = 0x4000.
            ushort cScale_cMin = (ushort)(64.0 / (Common.panel.getIWarning() - cMin) * Math.Pow(2, 14));
            clsPacket pkt = new clsPacket(CMD.PANEL_SET_WARNINGS);
            // Payload layout: six 16-bit big-endian values (voltage scale, current scale, high and
            // low temperature warnings, excStd, cMin scale), then cMin as a single byte in
            // data[12].
            pkt.data[0] = (byte)((vScale_excStd >> 8) & 0xFF);
            pkt.data[1] = (byte)(vScale_excStd & 0xFF);
            pkt.data[2] = (byte)((cScale_excStd >> 8) & 0xFF);
            pkt.data[3] = (byte)(cScale_excStd & 0xFF);
            pkt.data[4] = (byte)((vHighWarn >> 8) & 0xFF);
            pkt.data[5] = (byte)(vHighWarn & 0xFF);
            pkt.data[6] = (byte)((vLowWarn >> 8) & 0xFF);
            pkt.data[7] = (byte)(vLowWarn & 0xFF);
            pkt.data[8] = (byte)((excStd >> 8) & 0xFF);
            pkt.data[9] = (byte)(excStd & 0xFF);
            pkt.data[10] = (byte)((cScale_cMin >> 8) & 0xFF);
            pkt.data[11] = (byte)(cScale_cMin & 0xFF);
            pkt.data[12] = cMin;
            Common.SendPacket(pkt);
        }

        /// <summary>
        /// Disposes the designer's component container only on explicit disposal, then lets the
        /// base Form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
