/*
 * Manages the long-term chart's axis scaling, the CSV files written during triggered streaming,
 * the on-form log box, command timeouts and retries, and the button, port and flash-split handlers
 * of the main form. Many handlers only start device traffic through Common.syncrite or the panel
 * helpers, and the replies arrive elsewhere. When a command goes unanswered, Timer_Done decides
 * what happens next using shared state: Common.mode, Common.lastPacket, attemptCounter,
 * firstPacket and the missed-page count guarded by _locker. Streaming files follow a fixed order:
 * FileTrigNew opens the file, FileWritePoint appends rows, and FileTrigClose closes it, with
 * nextFileName prepared one file ahead.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Windows.Forms.DataVisualization.Charting;
using System.Diagnostics.Contracts;

namespace NordaLia
{
    public partial class NordaLia : Form
    {

        /// <summary>
        /// Rescales the Y axes of chartLong from the data already plotted. Voltage and current
        /// share one axis or get one axis each, depending on radbtnLongsSingleY. The temperature
        /// axis in the "chartareaBool" area is scaled separately. Each range is padded by 10% of
        /// its span, then floored and ceiled to whole numbers.
        /// </summary>
        private void ChartLongAxisCheck()
        {
            //Charting...
            double rounded_min, rounded_max;

            DataPoint voltage_max;
            DataPoint voltage_min;
            DataPoint current_max;
            DataPoint current_min;
            double max, min;

            // In single-axis mode, current is moved onto the primary axis and Y2 is hidden, so one
            // range has to cover both series.
            if (radbtnLongsSingleY.Checked)
            {
                //Single gui
                chartLong.ChartAreas.FindByName("chartareaVI").AxisY.Title = "";
                chartLong.ChartAreas.FindByName("chartareaVI").AxisY2.Enabled = AxisEnabled.False;
                chartLong.Series[SERIES_CURRENT].YAxisType = AxisType.Primary;

                // Scaling only runs when both series have points; otherwise the axes keep their
                // previous limits.
                if (chartLong.Series[SERIES_VOLTAGE].Points.Count > 0 && chartLong.Series[SERIES_CURRENT].Points.Count > 0)
                {

                    //Find the small and large points on both axes
                    voltage_min = chartLong.Series[SERIES_VOLTAGE].Points.FindMinByValue();
                    voltage_max = chartLong.Series[SERIES_VOLTAGE].Points.FindMaxByValue();
                    current_min = chartLong.Series[SERIES_CURRENT].Points.FindMinByValue();
                    current_max = chartLong.Series[SERIES_CURRENT].Points.FindMaxByValue();

                    //Get the max point from both the voltage and current and the min
                    max = Math.Max(voltage_max.YValues[0], current_max.YValues[0]);
                    min = Math.Min(voltage_min.YValues[0], current_min.YValues[0]);

                    //Set the max and min
                    rounded_min = Math.Floor(min - 0.1 * (max - min));
                    rounded_max = Math.Ceiling(max + 0.1 * (max - min));

                    // Flat data leaves a zero-width axis. For example, all values at 5 give 5 and
                    // 5, which this widens to 4 to 6.
                    if (rounded_max == rounded_min)
                    {
                        rounded_min--;
                        rounded_max++;
                    }
                    chartLong.ChartAreas.FindByName("chartareaVI").AxisY.Minimum = rounded_min;
                    chartLong.ChartAreas.FindByName("chartareaVI").AxisY.Maximum = rounded_max;
                }
            }
            else
            {
                // In dual-axis mode, current moves to the secondary axis. That lets voltage and
                // current use scales of different size.
                chartLong.ChartAreas.FindByName("chartareaVI").AxisY2.Enabled = AxisEnabled.True;
                chartLong.ChartAreas.FindByName("chartareaVI").AxisY2.Title = "Current (A)";
                chartLong.ChartAreas.FindByName("chartareaVI").AxisY.Title = "Voltage (V)";
                chartLong.Series[SERIES_CURRENT].YAxisType = AxisType.Secondary;

                if (chartLong.Series[SERIES_VOLTAGE].Points.Count > 0 && chartLong.Series[SERIES_CURRENT].Points.Count > 0)
                {
                    //Set the voltage Graph Max and Min
                    voltage_min = chartLong.Series[SERIES_VOLTAGE].Points.FindMinByValue();
                    voltage_max = chartLong.Series[SERIES_VOLTAGE].Points.FindMaxByValue();
                    // Same padding rule as above, using the voltage series alone. Example: 118.2
                    // to 121.8 has a span of 3.6, giving Floor(117.84) = 117 and Ceiling(122.16) =
                    // 123.
                    rounded_min = Math.Floor(voltage_min.YValues[0] - 0.1 * (voltage_max.YValues[0] - voltage_min.YValues[0]));
                    rounded_max = Math.Ceiling(voltage_max.YValues[0] + 0.1 * (voltage_max.YValues[0] - voltage_min.YValues[0]));

                    if (rounded_max == rounded_min)
                    {
                        rounded_min--;
                        rounded_max++;
                    }
                    chartLong.ChartAreas.FindByName("chartareaVI").AxisY.Minimum = rounded_min;
                    chartLong.ChartAreas.FindByName("chartareaVI").AxisY.Maximum = rounded_max;

                    //Set the current Graph Max and Min
                    current_min = chartLong.Series[SERIES_CURRENT].Points.FindMinByValue();
                    current_max = chartLong.Series[SERIES_CURRENT].Points.FindMaxByValue();
                    rounded_min = Math.Floor(current_min.YValues[0] - 0.1 * (current_max.YValues[0] - current_min.YValues[0]));
                    rounded_max = Math.Ceiling(current_max.YValues[0] + 0.1 * (current_max.YValues[0] - current_min.YValues[0]));

                    if (rounded_max == rounded_min)
                    {
                        rounded_min--;
                        rounded_max++;
                    }
                    chartLong.ChartAreas.FindByName("chartareaVI").AxisY2.Minimum = rounded_min;
                    chartLong.ChartAreas.FindByName("chartareaVI").AxisY2.Maximum = rounded_max;
                }
            }

            if (chartLong.Series[SERIES_TEMP].Points.Count > 0)
            {
                //Set the temp graph (bottom half)
                min = Math.Floor(chartLong.Series[SERIES_TEMP].Points.FindMinByValue().YValues[0]);
                max = Math.Floor(chartLong.Series[SERIES_TEMP].Points.FindMaxByValue().YValues[0]);
                rounded_min = Math.Floor(min - 0.1 * (max - min));
                rounded_max = Math.Ceiling(max + 0.1 * (max - min));

                if (rounded_max == rounded_min)
                {
                    rounded_min--;
                    rounded_max++;
                }
                chartLong.ChartAreas.FindByName("chartareaBool").AxisY.Minimum = rounded_min;
                chartLong.ChartAreas.FindByName("chartareaBool").AxisY.Maximum = rounded_max;
            }

            //hide some legend items
            chartLong.Series[SERIES_GATE].IsVisibleInLegend = false;
            chartLong.Series[SERIES_SYNC].IsVisibleInLegend = false;
            chartLong.Series[SERIES_FDR].IsVisibleInLegend = false;
            chartLong.Series[SERIES_IDC].IsVisibleInLegend = false;
            chartLong.Series[SERIES_VDC].IsVisibleInLegend = false;
            chartLong.Series[SERIES_AC].IsVisibleInLegend = false;

            //get rid of the crosshairs, they arent accurate
            chartLong.ChartAreas[CHART_AREA_VI].CursorX.Interval = 0.0;
            chartLong.ChartAreas[CHART_AREA_VI].CursorY.Interval = 0.0;
            chartLong.ChartAreas[CHART_AREA_TEMP].CursorX.Interval = 0.0;
            chartLong.ChartAreas[CHART_AREA_TEMP].CursorY.Interval = 0.0;


        }
        /// <summary>
        /// Creates a new file if the trig checkbox is checked.
        /// </summary>
        public void FileTrigNew(enumSamplingRate rate, DateTime time)
        {
            // Does nothing unless the trig object reports that writing to file is on.
            if (!trig.GetWriteToFile())
            {
                return;
            }

            try
            {
                // Opens the name prepared by the previous GetNextTrigFilename call, then prepares
                // the following name at once. nextFileName must therefore be set before the first
                // call.
                trig_writer = new StreamWriter(nextFileName);
                GetNextTrigFilename();
                // The header has three lines. The first gives the dataset type and the calibration
                // column names. The second gives the rate, the start time, and the calibration
                // values rounded to 4 places in Common.CultureFormat. The third names the
                // per-sample columns.
                trig_writer.Write(DATASET_TYPE.STREAM.ToString() + ", ,VM,VO,IM,IO,IMax\r\n" + rate.ToString() + "," + time.ToString() +
                                                                             "," + Math.Round(-Common.VOLT_MULTIPLIER / .4914629757f, 4).ToString(Common.CultureFormat)
                                                                             + "," + Math.Round(((-Common.VOLT_OFFSET - 2.5) * Common.K - 2.5), 4).ToString(Common.CultureFormat)
                                                                             + "," + Math.Round(Common.CURRENT_MULTIPLIER, 4).ToString(Common.CultureFormat)
                                                                             + "," + Math.Round(Common.CURRENT_OFFSET, 4).ToString(Common.CultureFormat)
                                                                             + "," + Common.syncrite.config.GetMaxCurrent().ToString(Common.CultureFormat)
                                                                             + "\r\nRaw,Voltage,Current,SYNC,DATA GOOD,MYST,ALT,GATE,D-C,A-C,FDR\r\n");
            }
            catch (Exception e)
            {
                // A failure to open or write is only logged, so streaming goes on without a file.
                LogError(e);
            }
        }
        /// <summary>
        /// Closes the file at the end of trigging
        /// </summary>
        public void FileTrigClose()
        {
            // Needs an existing writer and the write-to-file flag on. Otherwise it returns without
            // touching the file.
            if (trig_writer == null)
            {
                return;
            }

            if (!trig.GetWriteToFile())
            {
                return;
            }

            try
            {
                string written = ((FileStream)trig_writer.BaseStream).Name;   // trig_file_num already names the next file
                // Close flushes any buffered rows to disk before the saved name is logged.
                trig_writer.Close();
                LogInfo("Streaming file saved: " + written);
            }
            catch (Exception e)
            {
                LogError(e);
            }
        }
        /// <summary>
        /// writes a point to the open file. Does nothing if no file is open.
        /// </summary>
        /// <param name="pt">Data point to write</param>
        public void FileWritePoint(clsDataPoint pt)
        {
            // Called for each streamed point. Rows go out only while a writer exists and writing
            // to file is on, in the STREAM layout of clsDataPoint.GetString.
            if (trig_writer == null)
            {
                return;
            }

            if (!trig.GetWriteToFile())
            {
                return;
            }
            trig_writer.Write(pt.GetString(DATASET_TYPE.STREAM));
        }

        private void GetNextTrigFilename()
        {
            string starting;

            // Example: baseName "run" with trig_file_num 7 gives "run0007.csv" and leaves the
            // counter at 8.
            starting = baseName + trig_file_num.ToString("D4") + ".csv";
            trig_file_num++;

            // Existing files are never overwritten; the counter keeps stepping until a free name
            // is found. On exit, trig_file_num is always one past the number in nextFileName.
            while (File.Exists(starting))
            {
                starting = baseName + trig_file_num.ToString("D4") + ".csv";
                trig_file_num++;
            }
            nextFileName = starting;
        }


        //////////SECTION: Functions that calculate "real" data////////////
        private double IndexToLongSecs(int index)
        {
            // Converts a long-data sample index to seconds. Example: index 100 at 0.25 s per
            // sample gives 25.0, rounded to 3 decimals.
            return Math.Round((double)index * Common.syncrite.config.ReturnSecsPerLong(), 3);
        }
        private double IndexToStartsSeconds(int index)
        {
            // Same conversion for start samples, kept to 6 decimals because start samples are much
            // closer together.
            return Math.Round(index * Common.syncrite.config.ReturnSecsPerStartSamp(), 6);
        }

        /// <summary>
        /// Write an exception to the logger on the UI, indicating an error.
        /// </summary>
        /// <param name="ex">System.Exception a system exception</param>
        public void LogError(Exception ex)
        {
            // Adds the stack trace to the message and passes it on to the string overload, so both
            // paths share one format and one thread check.
            LogError(ex.Message + " \r\nStack trace: " + ex.StackTrace);
        }

        /// <summary>
        /// Write an error string to the logger on the ui, indicating an error.
        /// </summary>
        /// <param name="error">String containing the error</param>
        public void LogError(string error)
        {

            string err;
            // Each entry is one line holding the local time, the "ERROR:" tag and the text.
            err = DateTime.Now.ToLongTimeString() + ": ERROR: " + error + "\r\n";

            try
            {
                // Calls from a worker thread are queued to the UI thread with BeginInvoke through
                // SetLogText and do not wait for it. Calls on the UI thread append directly.
                if (txtbxLog.InvokeRequired)
                {
                    Common.SetLogCallback d = new Common.SetLogCallback(SetLogText);
                    this.BeginInvoke(d, new object[] { err });
                }
                else
                {
                    txtbxLog.AppendText(err);
                }
            }
            catch (Exception)
            {
                // the log box itself failed (e.g. the form is closing): logging this here again would only recurse
            }

        }

        /// <summary>
        /// Write an info string to the logger on the UI.
        /// </summary>
        /// <param name="info">String containing the info</param>
        public void LogInfo(string info)
        {
            String message;
            // Same format as LogError without the tag, and the same handoff to the UI thread.
            message = DateTime.Now.ToLongTimeString() + ": " + info + "\r\n";

            if (txtbxLog.InvokeRequired)
            {
                Common.SetLogCallback d = new Common.SetLogCallback(SetLogText);
                this.BeginInvoke(d, new object[] { message });
            }
            else
            {
                txtbxLog.AppendText(message);
            }
        }

        //////////SECTION: Functions that update elements on the UI////////
        private void Populate_USB_Com_Ports()
        {
            // The list is rebuilt from scratch. The "FIND" entry at index 0 is selected by
            // default, followed by the port names clsUSART reports.
            cmbbxComPorts.Items.Clear();
            cmbbxComPorts.Items.Add("FIND");
            cmbbxComPorts.Items.AddRange(clsUSART.GetPortNames());
            cmbbxComPorts.SelectedIndex = 0;
        }
        private void Populate_BT_Max_Rate()
        {

            // Each rate is added, then RATE_6000_sps is removed again, so it never stays in
            // cmbbxBTMaxRate.
            foreach (enumSamplingRate rate in Enum.GetValues(typeof(enumSamplingRate)))
            {
                cmbbxBTMaxRate.Items.Add(rate);
                cmbbxBTMaxRate.Items.Remove(enumSamplingRate.RATE_6000_sps);
            }
        }

        private void SetData(string text)
        {

        }
        /// <summary>
        /// Target of Common.SetLogCallback, so it runs on the UI thread when reached through
        /// BeginInvoke.
        /// </summary>
        private void SetLogText(string text)
        {
            txtbxLog.AppendText(text);
        }

        /// <summary>
        /// One-line setters shaped to fit callback delegates, so a control can be changed through
        /// Invoke. resetProgressBar uses setToolStripProgressBarValue this way.
        /// </summary>
        public void setLabelText(String text, Label label)
        {
            label.Text = text;
        }
        public void setButtonStatus(Boolean b, Button button)
        {
            button.Enabled = b;
        }
        public void setRadioButtonStatus(Boolean b, RadioButton button)
        {
            button.Enabled = b;
        }
        public void setCheckBoxStatus(Boolean b, CheckBox box)
        {
            box.Enabled = b;
        }
        public void setComboBoxStatus(Boolean b, ComboBox box)
        {
            box.Enabled = b;
        }
        public void setTextBoxStatus(Boolean b, TextBox box)
        {
            box.Enabled = b;
        }
        public void setTrackBarStatus(Boolean b, TrackBar bar)
        {
            bar.Enabled = b;
        }
        public void setListBoxStatus(Boolean b, ListBox box)
        {
            box.Enabled = b;
        }
        public void setFormStatus(Boolean b, Form form)
        {
            form.Enabled = b;
        }
        public void setToolStripProgressBarValue(int i, ToolStripProgressBar bar)
        {
            bar.Value = i;
        }
        /// <summary>
        /// Timer_Done, what to do when a command's timer runs out without recieving the proper packet.
        /// </summary>
        public void Timer_Done(Object sender, EventArgs eArgs)
        {

            // Stopped first so the timer cannot fire again while the timeout is being handled.
            timer.Stop();

            // In PASSING mode, timeouts are ignored.
            if (Common.mode == PROGRAM_STATE.PASSING)
            {
                return;
            }

            //Timeout with only expecting ACK.
            if (Common.pending_cmd == CMD.PANEL_SET_STREAMING && Common.pending_pkt.data[0] == (int)PANEL_CONN.STREAMING)
            {
                // A request to switch the panel to streaming expects only an acknowledgement. Its
                // timeout clears the pending command, waits for the wireless module to reset, and
                // scans for devices again instead of retrying.
                Common.pending_cmd = CMD.PC_CMD_NONE;
                Program.this_form.Wait(15000, "Waiting for Wireless Module Reset");
                Program.this_form.ScanForDevices();
            }
            else
            {
                // The message logs the attempt count before the retry limit is checked.
                Program.this_form.LogInfo("No response from " + Common.lastPacket.GetCmd().ToString() + ". Attempt: " + attemptCounter.ToString());
                // Below MAX_ATTEMPTS the same packet is resent. Once the limit is reached, the
                // code gives up as described below.
                if (attemptCounter < MAX_ATTEMPTS)
                {
                    Common.retryPacket(Common.lastPacket);
                }
                else
                {
                    // if we got a response from the panel and we couldn't talk to the sync-rite directly:
                    if (firstPacket)
                    {
                        // For the first exchange after opening the port, a panel that answered
                        // earlier means the Sync-Rite may be reachable directly. The code switches
                        // to TESTING, clears firstPacket and the attempt count, and asks for the
                        // device configuration.
                        if (Common.gotResponseFromPanel)
                        {
                            Program.this_form.LogInfo("Attempting to communicate directly with sync-Rite...");
                            firstPacket = false;
                            Common.setMode(PROGRAM_STATE.TESTING);
                            attemptCounter = 0;
                            Common.syncrite.GetDevConfig();
                        }
                        else
                        {
                            MessageBox.Show("Please establish communication with a Sync-Rite Plus Display Panel prior to communicating with a Sync-Rite via USB");
                            // closePort changes controls on the form, so it is run through Invoke
                            // before the mode drops to IDLE.
                            Invoke(new MethodInvoker(closePort));   // nothing to talk to on this port: let it go (closePort leaves SR mode too)
                            Common.setMode(PROGRAM_STATE.IDLE);
                        }
                    }
                    else
                    {
                        // Later failures are handled by the current mode. Most modes show a
                        // message, return to IDLE and reset the progress bar.
                        switch (Common.mode)
                        {
                            case PROGRAM_STATE.GETTING_INFO:
                                MessageBox.Show("Could not get device information. Command " + Common.lastPacket.GetCmd().ToString() + " had no response. Please try again.");
                                Common.setMode(PROGRAM_STATE.IDLE);
                                resetProgressBar();
                                break;

                            case PROGRAM_STATE.GETTING_PAGES:
                                //This is just a missed page. Try again!
                                if (Common.lastPacket.GetCmd() == CMD.PC_GET_PAGE)
                                {
                                    // A lost page request is not fatal. The page is counted as
                                    // missed and the next one is requested, unless a cancel is
                                    // pending, in which case the page transfer is wound down.
                                    if (!CANCEL_REQUEST)
                                    {
                                        skipPage();
                                    }
                                    else
                                    {
                                        stoprequest();
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("Could not get pages. Command " + Common.lastPacket.GetCmd().ToString() + " had no response. Please try again.");
                                    Program.this_form.enablePageRequests();
                                    Common.setMode(PROGRAM_STATE.IDLE);
                                    resetProgressBar();
                                }
                                break;

                            case PROGRAM_STATE.SETTING_PANEL_RESISTANCE:
                                MessageBox.Show("Could not set panel resistance. Command " + Common.lastPacket.GetCmd().ToString() + " had no response. Please try again.");
                                Common.setMode(PROGRAM_STATE.IDLE);
                                resetProgressBar();
                                break;

                            // Direct connections treat a lost page the same way as GETTING_PAGES.
                            // Any other lost command ends the operation.
                            case PROGRAM_STATE.SR_DIRECT:
                                if (Common.lastPacket.GetCmd() == CMD.PC_GET_PAGE)
                                {
                                    if (!CANCEL_REQUEST)
                                    {
                                        skipPage();
                                    }
                                    else
                                    {
                                        stoprequest();
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("Packet was lost. Command " + Common.lastPacket.GetCmd().ToString() + " had no response. Please try again.");
                                    Common.setMode(PROGRAM_STATE.IDLE);
                                    resetProgressBar();
                                }
                                break;

                            case PROGRAM_STATE.MISC:
                                // Besides returning to IDLE, MISC also disables the raw data page
                                // and restarts streaming.
                                MessageBox.Show("Packet was lost. Command " + Common.lastPacket.GetCmd().ToString() + " had no response. Please try again.");
                                resetProgressBar();
                                Program.this_form.disableRawDataPage();
                                Common.setMode(PROGRAM_STATE.IDLE);
                                resumeStreaming();
                                break;
                            case PROGRAM_STATE.STARTING_UP:
                                MessageBox.Show("Packet was lost. Command " + Common.lastPacket.GetCmd().ToString() + " had no response.");
                                // startUpEnable runs only when the lost command was
                                // PC_GET_MY_ADDRESS.
                                if (Common.lastPacket.GetCmd() == CMD.PC_GET_MY_ADDRESS)
                                {
                                    startUpEnable();
                                }
                                Common.setMode(PROGRAM_STATE.IDLE);
                                break;
                            default:
                                MessageBox.Show("Packet was lost. Command " + Common.lastPacket.GetCmd().ToString() + " had no response. Please try again.");
                                Common.setMode(PROGRAM_STATE.IDLE);
                                resetProgressBar();
                                break;
                        }
                        // Every mode-based outcome resets the counter, so the next command starts
                        // with a full set of retries.
                        attemptCounter = 0;
                    }
                }
            }


        }
        private void skipPage()
        {
            // Counts the miss, logs the page that failed, and requests the next page number given
            // by flash_req.
            missedPage();
            LogInfo("Could not retrieve page: " + Common.syncrite.flash.flash_req.GetCurrPageNum().ToString() + ". Continuing onto next page...");
            Common.syncrite.flash.GetFlashPage(Common.syncrite.flash.flash_req.GetNextPageNum());
        }

        private void stoprequest()
        {
            // Ends a page transfer: clears the miss count and re-enables page requests.
            resetMissedPages();
            Program.this_form.enablePageRequests();
            // When a panel connection was streaming before the transfer, the panel is told to send
            // data again. In every other case GetFlashPage is called with -1.
            if (Common.mode != PROGRAM_STATE.SR_DIRECT && panelWasStreamingData)
            {
                PanelSendData();
            }
            else
            {
                Common.syncrite.flash.GetFlashPage(-1);
            }
        }
        /// <summary>
        /// Sets the number of missed pages back to 0
        /// </summary>
        public void resetMissedPages()
        {
            // pagesMissed is read and changed only under _locker, so the counter stays consistent
            // across threads.
            lock (_locker)
            {
                pagesMissed = 0;
            }
        }
        /// <summary>
        /// increments the missed page counter
        /// </summary>
        public void missedPage()
        {
            lock (_locker)
            {
                pagesMissed++;
            }
        }
        /// <summary>
        /// Thread safe method of returning how many pages were missed.
        /// </summary>
        /// <returns></returns>
        public int getNumberofMissedPages()
        {
            lock (_locker)
            {
                return pagesMissed;
            }
        }
        /// <summary>
        /// Resets the progress bar counter to 0.
        /// </summary>
        public void resetProgressBar()
        {
            try
            {
                // Sets the bar straight away when the calling thread allows it. Any exception
                // falls back to a synchronous Invoke on the form, which blocks until the UI thread
                // has applied the value.
                toolStripProgressBar1.Value = Program.this_form.toolStripProgressBar1.Minimum;
            }
            catch
            {
                Common.setToolStripProgressBarCallBack d = new Common.setToolStripProgressBarCallBack(Program.this_form.setToolStripProgressBarValue);
                Program.this_form.Invoke(d, new object[] { Program.this_form.toolStripProgressBar1.Minimum, Program.this_form.toolStripProgressBar1 });
            }
        }
        /// <summary>
        /// Takes a string and updates the status bar label text to the string.
        /// </summary>
        /// <param name="s">String to set the new label text to.</param>
        public void SetToolStripStatusText(String s)
        {
            try
            {
                // Same pattern as resetProgressBar: try directly, and on failure invoke this same
                // method on the UI thread.
                Program.this_form.toolStripStatus.Text = s;
            }
            catch
            {
                Common.setToolStripStatusLabelCallBack d = new Common.setToolStripStatusLabelCallBack(Program.this_form.SetToolStripStatusText);
                Program.this_form.Invoke(d, new object[] { s });
            }
        }

        //////////SECTION: Setup/Control Button Code///////////////////////
        private void btnPCClearCounters_Click(object sender, EventArgs e)
        {
            // The PC-prefixed buttons call the device object directly, without the unlock check
            // the other buttons below use.
            Common.syncrite.ClearDevCounters();
        }
        private void btnPCGetConfig_Click(object sender, EventArgs e)
        {
            Common.syncrite.GetDevConfig();
        }
        private void btnPCSetConfig_Click(object sender, EventArgs e)
        {
            Common.syncrite.SetConfig();
        }
        private void btnPCEraseFlash_Click(object sender, EventArgs e)
        {
            Common.syncrite.EraseFlash();
        }
        private void btnPCGetPage_Click(object sender, EventArgs e)
        {
            // The page number comes from int.Parse with no try block here, so text that is not a
            // number throws out of the handler.
            Common.syncrite.flash.GetFlashPage(int.Parse(txtbxPageToGet.Text));
        }
        private void btnPCGetFWVer_Click(object sender, EventArgs e)
        {
            Common.syncrite.requestMainFWVersion();
            Common.syncrite.requestWLFWVersion();
        }
        private void btnPCGetDevStatus_Click(object sender, EventArgs e)
        {
            Common.syncrite.GetDevStatus();
        }
        private void btnCalcEstTime_Click(object sender, EventArgs e)
        {
            // If no item matches, rate stays at RATE_6000_sps, and i stays 0 when no long period
            // matches.
            int i = 0, startsToSave;
            enumSamplingRate rate = enumSamplingRate.RATE_6000_sps;
            double avgsExtractTime;

            // Matching is done by the displayed text, because SelectedItem is compared through
            // ToString.
            foreach (enumSamplingRate ratee in cmbbxSamplingRate.Items)
            {
                if (ratee.ToString() == cmbbxSamplingRate.SelectedItem.ToString())
                {
                    rate = ratee;
                    break;
                }
            }
            foreach (enumLongPeriod l in Enum.GetValues(typeof(enumLongPeriod)))
            {
                if (l.ToString() == cmbbxLongPeriod.SelectedItem.ToString())
                {
                    // The numeric value of the chosen enumLongPeriod member feeds the time
                    // estimate below.
                    i = (int)l;
                    break;
                }
            }
            try
            {
                // Integer division. Example: 500 start pages at 8 per start gives 62 starts. A
                // zero divisor or unparsable text throws and is logged by the catch.
                startsToSave = int.Parse(txtbxStartsPages.Text) / int.Parse(cmbbxStarts.SelectedItem.ToString());
                // i * 15 / 60 scales the period value. For example, i = 4 gives 1.0, which is
                // multiplied by PTS_PER_AVG_PAGE and divided by 60.
                avgsExtractTime = ((double)i * 15 / 60) * Common.PTS_PER_AVG_PAGE / 60.0;

                lblEstAvgSaveTime.Text = avgsExtractTime.ToString("F2");
                // The overwrite estimate is the long-page count times the per-page time, divided
                // by 60. All three labels are printed with two decimals.
                lblEstAvgOverwriteTime.Text = (((int.Parse(txtbxLongPages.Text) * avgsExtractTime) / 60.0)).ToString("F2");
                lblEstStartsTime.Text = Common.CalcStartTime(rate, startsToSave).ToString("F2") + " seconds";
            }
            catch (Exception err)
            {
                LogError(err);
            }
        }
        /// <summary>
        /// Called when clear status button is clicked
        /// </summary>
        private void btnClearStatus_Click(object sender, EventArgs e)
        {
            // When the device is locked, the command is not sent. The unlock form is shown and the
            // command is stored in Common.pending_cmd. The three handlers below follow the same
            // pattern.
            if (Common.syncrite.lock_status == enumLockStatus.SECURITY_UNLOCKED)
            {
                Common.syncrite.ClearDevStatus();
            }
            else
            {
                unlock_form.Show();
                Common.pending_cmd = CMD.PC_CLEAR_STATUS;
            }
        }
        /// <summary>
        /// Called when clear counters button is clicked
        /// </summary>
        private void btnClearCounters_Click(object sender, EventArgs e)
        {
            if (Common.syncrite.lock_status == enumLockStatus.SECURITY_UNLOCKED)
            {
                Common.syncrite.ClearDevCounters();
            }
            else
            {
                unlock_form.Show();
                Common.pending_cmd = CMD.PC_CLEAR_COUNTERS;
            }
        }
        private void btnCommitSettingChanges_Click(object sender, EventArgs e)
        {
            if (Common.syncrite.lock_status == enumLockStatus.SECURITY_UNLOCKED)
            {
                Common.syncrite.SetConfig();
            }
            else
            {
                unlock_form.Show();
                Common.pending_cmd = CMD.PC_SET_CONFIG;
            }
        }
        private void btnEraseFlash_Click(object sender, EventArgs e)
        {
            if (Common.syncrite.lock_status == enumLockStatus.SECURITY_UNLOCKED)
            {
                Common.syncrite.EraseFlash();
            }
            else
            {
                unlock_form.Show();
                Common.pending_cmd = CMD.PC_ERASE_FLASH;
            }
        }
        /// <summary>
        /// Public entry point that erases flash with no lock check.
        /// </summary>
        public void Erase_Flash()
        {
            Common.syncrite.EraseFlash();
        }
        private void btnExportLongToFile_Click(object sender, EventArgs e)
        {
            String avg_data;

            //Keep only the sections below the current section
            foreach (int i in lstboxLongs.SelectedIndices)
            {
                // Sections numbered at or above the one shown in lblCurrLongSection are dropped
                // from the selection before export.
                if (i >= int.Parse(lblCurrLongSection.Text))
                {
                    lstboxLongs.SelectedIndices.Remove(i);
                }
            }

            //Parse the strings
            int[] sections = new int[lstboxLongs.SelectedIndices.Count];
            int counter = 0;
            foreach (Object obj in lstboxLongs.SelectedItems)
            {
                // The section number is the first run of digits in each item's text. Example:
                // "Section 12" gives 12.
                sections[counter++] = int.Parse(Regex.Match(obj.ToString(), @"\d+").Value);
            }


            try
            {
                DialogResult result = saveFileDialog.ShowDialog();

                // The using declaration disposes the writer when the block ends, and the explicit
                // Close below runs first on success.
                if (result == DialogResult.OK && saveFileDialog.FileName != null)
                {
                    using StreamWriter sw = new StreamWriter(saveFileDialog.FileName);   // closed even when building the data fails

                    // The header follows the streaming layout, but adds the averaging period
                    // (seconds per long sample times LONG_TIMEBASE) and RField, and lists Raw Time
                    // and Temp Est columns.
                    avg_data = DATASET_TYPE.AVERAGE.ToString() + ", ,VM,VO,IM,IO,IMax\r\nAvg. Data Time Period: " + (Common.syncrite.config.ReturnSecsPerLong() * Common.LONG_TIMEBASE).ToString(Common.CultureFormat) +
                                                                        ",Rfield @ 25C: " + RField.ToString(Common.CultureFormat) +
                                                                        "," + Math.Round(-Common.VOLT_MULTIPLIER / .4914629757f, 4).ToString(Common.CultureFormat) +
                                                                        "," + Math.Round(((-Common.VOLT_OFFSET - 2.5) * Common.K - 2.5), 4).ToString(Common.CultureFormat) +
                                                                        "," + Math.Round(Common.CURRENT_MULTIPLIER, 4).ToString(Common.CultureFormat) +
                                                                        "," + Math.Round(Common.CURRENT_OFFSET, 4).ToString(Common.CultureFormat) +
                                                                        "," + Common.syncrite.config.GetMaxCurrent().ToString(Common.CultureFormat) +
                                                                        "\r\nRaw Time,Raw,Voltage,Current,Temp Est,SYNC,MYST,ALT,GATE,D-C,A-C,FDR\r\n";
                    sw.Write(avg_data);
                    // The body holds the long data for the chosen section numbers only.
                    sw.WriteLine(Common.syncrite.flash.ReturnLongDataString(sections));
                    sw.Close();
                    LogInfo("File saved: " + saveFileDialog.FileName);

                }

            }
            catch (Exception err)
            {
                LogError("Failed to save data to file: ");
                LogError(err);
            }
        }
        private void btnExportStartToFile_Click(object sender, EventArgs e)
        {

            // The start is requested again only when the selection differs from prevStartsIndex.
            if (lstboxStarts.SelectedItem != null && lstboxStarts.SelectedIndex != prevStartsIndex)
            {
                Common.syncrite.flash.GetStart(lstboxStarts.SelectedIndex);
            }

            // The list index is used directly as the start section number.
            int section = lstboxStarts.SelectedIndex;

            try
            {
                DialogResult result = saveFileDialog.ShowDialog();

                if (result == DialogResult.OK && saveFileDialog.FileName != null)
                {
                    using StreamWriter sw = new StreamWriter(saveFileDialog.FileName);   // closed even when building the data fails
                    sw.WriteLine(Common.syncrite.flash.ReturnStartDataString(section));
                    sw.Close();
                }

            }
            catch (Exception err)
            {
                LogError("Failed to save data to file: ");
                LogError(err);
            }
        }
        private void btnGetDevInfo_Click(object sender, EventArgs e)
        {
            // In direct or testing mode the Sync-Rite is asked for its configuration. Otherwise
            // the panel route is used.
            if (Common.getMode() == PROGRAM_STATE.SR_DIRECT
                || Common.getMode() == PROGRAM_STATE.TESTING)
                Common.syncrite.GetDevConfig();
            else
                getDevInfoPanel();
        }
        public void getDevInfoPanel()
        {
            // The panel route first sets GETTING_INFO and clears Common.counter, then stops panel
            // data. Timer_Done uses this mode to word its message if the request times out.
            Common.setMode(PROGRAM_STATE.GETTING_INFO);
            Common.counter = 0;
            PanelStopData();
        }

        //////////SECTION: Menustrip/File Tree and trackbar Related Code///
        public void btnOpenPort_Click(object sender, EventArgs e)
        {
            try
            {
                // Choosing the find entry probes every serial port in turn. Any other entry opens
                // that one port.
                if (cmbbxComPorts.SelectedItem.ToString() == find_text)
                {

                    clsUSART usart = Common.GetUSB_USART();
                    if (usart.IsPortOpen() == false)
                    {
                        // Ports are tried in the order SerialPort.GetPortNames returns them. A
                        // port that fails to open is force-closed, and the first that opens ends
                        // the loop.
                        foreach (string s in SerialPort.GetPortNames())
                        {
                            usart.OpenPort(s, Common.USB_BAUDRATE);
                            if (usart.IsPortOpen())
                            {
                                btnOpenPort.Text = "Close Port";
                                LogInfo("Opened " + usart.GetName());
                                labelUSBPort.Text = usart.GetName();
                                disableComboBox(cmbbxComPorts);
                                usart.clearTemp();
                                usart.ClearPort();
                                startUpDisable();
                                Common.GetUSB_USART().ClearPort();
                                // firstPacket marks the first exchange of a new connection, which
                                // Timer_Done treats specially. startup and STARTING_UP flag the
                                // same start-up phase, which begins by asking the panel to stop
                                // sending data.
                                firstPacket = true;
                                startup = true;
                                Common.GetUSB_USART().ClearPort();
                                Common.setMode(PROGRAM_STATE.STARTING_UP);
                                Common.counter = 0;
                                PanelStopData();
                                break;
                            }
                            else
                            {
                                usart.ForceClosePort();
                            }
                        }
                    }
                    else if (usart.IsPortOpen())
                    {
                        // With a direct Sync-Rite link the port closes right away. Otherwise
                        // closingPort is set and the panel is told to stop data, so the port is
                        // not closed in this handler.
                        if (Common.getMode() == PROGRAM_STATE.SR_DIRECT)
                        {
                            // CANCEL_REQUEST makes Timer_Done stop a page transfer instead of
                            // skipping ahead.
                            CANCEL_REQUEST = true;
                            closePort();
                            Common.setMode(PROGRAM_STATE.IDLE);
                        }
                        else
                        {
                            CANCEL_REQUEST = true;
                            closingPort = true;
                            Common.setMode(PROGRAM_STATE.IDLE);
                            PanelStopData();
                        }

                    }
                }
                else
                {
                    clsUSART usart = Common.GetUSB_USART();
                    if (usart.IsPortOpen() == false)
                    {
                        // Same opening sequence as the search path, using only the selected port
                        // name.
                        usart.OpenPort(cmbbxComPorts.SelectedItem.ToString(), Common.USB_BAUDRATE);
                        if (usart.IsPortOpen())
                        {
                            btnOpenPort.Text = "Close Port";
                            LogInfo("Opened " + usart.GetName());
                            labelUSBPort.Text = usart.GetName();
                            disableComboBox(cmbbxComPorts);
                            usart.clearTemp();
                            usart.ClearPort();
                            startUpDisable();
                            Common.GetUSB_USART().ClearPort();
                            firstPacket = true;
                            startup = true;
                            Common.GetUSB_USART().ClearPort();
                            Common.setMode(PROGRAM_STATE.STARTING_UP);
                            Common.counter = 0;
                            PanelStopData();
                        }
                        else
                        {
                            usart.ForceClosePort();
                        }
                    }
                    else
                    {
                        // Same close logic as above, except CANCEL_REQUEST is not set.
                        if (Common.getMode() == PROGRAM_STATE.SR_DIRECT)
                        {
                            closePort();
                            Common.setMode(PROGRAM_STATE.IDLE);
                        }
                        else
                        {
                            closingPort = true;
                            Common.setMode(PROGRAM_STATE.IDLE);
                            PanelStopData();
                        }
                    }
                }
            }
            catch (Exception error)
            {
                Program.this_form.LogError(error);
            }

            // A full garbage collection runs after every click, whether the port opened, closed or
            // failed.
            GC.Collect();
        }
        public void closePort()
        {
            // Restores the form to its closed-port state: button text, label, device history,
            // combo box, and leaving SR mode.
            clsUSART usart = Common.GetUSB_USART();
            if (Common.mode == PROGRAM_STATE.SR_DIRECT)
                Common.mode = PROGRAM_STATE.IDLE;   // the direct connection ends here: setMode would keep it until the port has closed in the background
            btnOpenPort.Text = "Open Port";
            usart.ClosePort();
            // Cleared here because a close that was waiting on closingPort is now done.
            closingPort = false;
            labelUSBPort.Text = "Port Closed";
            InvalidateDeviceHistory();
            cmbbxComPorts.SelectedItem = labelUSBPort.Text;
            enableComboBox(cmbbxComPorts);
            leaveSRMode();
        }
        private void btnPCGetCounters_Click(object sender, EventArgs e)
        {
            Common.syncrite.GetCounters();
        }
        private void btnRefreshPorts_Click(object sender, EventArgs e)
        {
            Populate_USB_Com_Ports();
        }
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void trackbarMemUsage_Scroll(object sender, EventArgs e)
        {
            // The trackbar value is the number of start pages, and the rest of NUM_FLASH_PAGES
            // goes to long pages, so the two boxes always add up to the total.
            txtbxStartsPages.Text = trackbarMemUsage.Value.ToString();
            txtbxLongPages.Text = (NordaLia.NUM_FLASH_PAGES - trackbarMemUsage.Value).ToString();
        }
        private void txtbxStartsPages_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Text that is not a number, such as an empty box while typing, throws and is
                // logged. Setting txtbxLongPages also raises that box's handler, so the two
                // handlers keep each other consistent.
                if (int.Parse(txtbxStartsPages.Text) <= NordaLia.NUM_FLASH_PAGES)
                {
                    trackbarMemUsage.Value = int.Parse(txtbxStartsPages.Text);
                    txtbxLongPages.Text = (NordaLia.NUM_FLASH_PAGES - int.Parse(txtbxStartsPages.Text)).ToString();
                }
                else if (int.Parse(txtbxStartsPages.Text) > NordaLia.NUM_FLASH_PAGES)
                {
                    // Values above the total are clamped. Example: entering more than
                    // NUM_FLASH_PAGES sets start pages to the total and long pages to 0.
                    txtbxStartsPages.Text = NordaLia.NUM_FLASH_PAGES.ToString();
                    trackbarMemUsage.Value = int.Parse(txtbxStartsPages.Text);
                    txtbxLongPages.Text = (NordaLia.NUM_FLASH_PAGES - int.Parse(txtbxStartsPages.Text)).ToString();
                }
            }
            catch (Exception err)
            {
                LogError(err);
            }
        }
        private void txtbxLongPages_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Mirror of the start-pages handler, with long pages as the input and start pages
                // derived as total minus long pages.
                if (int.Parse(txtbxLongPages.Text) <= NordaLia.NUM_FLASH_PAGES)
                {
                    txtbxStartsPages.Text = (NordaLia.NUM_FLASH_PAGES - int.Parse(txtbxLongPages.Text)).ToString();
                    trackbarMemUsage.Value = int.Parse(txtbxStartsPages.Text);
                }
                else if (int.Parse(txtbxLongPages.Text) > NordaLia.NUM_FLASH_PAGES)
                {
                    // Clamped the same way: long pages drop to the total, and the trackbar and
                    // start pages both go to 0.
                    txtbxLongPages.Text = NordaLia.NUM_FLASH_PAGES.ToString();
                    trackbarMemUsage.Value = NordaLia.NUM_FLASH_PAGES - int.Parse(txtbxLongPages.Text);
                    txtbxStartsPages.Text = (NordaLia.NUM_FLASH_PAGES - int.Parse(txtbxLongPages.Text)).ToString();
                }
            }
            catch (Exception err)
            {
                LogError(err);
            }
        }
    }
}
