/*
 * Handles the form's device and panel commands, CSV loading for the charts, trigger settings and
 * the live field readout. Most request buttons work in one of two ways. In SR_DIRECT mode they
 * call Common.syncrite at once. In other modes they set the program mode, Common.currRequest and
 * Common.counter, then start with PanelStopData, stopStreaming or getTime. btnOpenFile_Click turns
 * a parsed CSV into flash pages or stream points and draws them on the chart that matches the file
 * type. bgwTriggering_DoWork_Panel fills sequence gaps with blank packets before passing each
 * streaming packet to the trigger and to FieldCalcPanel. FieldCalcPanel averages voltage and
 * current and sets the warning labels.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO;


namespace NordaLia
{
    public partial class NordaLia : Form
    { 

        #region Still in Test
        /// <summary>
        /// In SR_DIRECT mode the rate is sent at once. In other modes the command is only stored in
        /// Common.pending_cmd, with the mode set to MISC and counter set to 0, and panel streaming
        /// is stopped first. Sending the stored command is left to the code that reads pending_cmd.
        /// </summary>
        private void btnBTSetMaxRate_Click(object sender, EventArgs e)
        {
            if (Common.getMode() == PROGRAM_STATE.SR_DIRECT)
            {
                //SR Direct
                SetMaxWLRate();
            }
            else
            {
                Common.setMode(PROGRAM_STATE.MISC);
                Common.counter = 0;
                Common.pending_cmd = CMD.PC_SET_MAX_WL_RATE;
                PanelStopData();
            }
        }
        public void SetMaxWLRate()
        {
 
            try
            {
                // The packet is addressed to the wireless micro. data[0] is filled only when a
                // combo item's text equals the selected item's text, so with no match it keeps the
                // value the packet was built with.
                clsPacket pkt = new clsPacket(CMD.PC_SET_MAX_WL_RATE);
                pkt.SetMicro(DEST_BIT.DEST_WL);

                foreach (enumSamplingRate elem in Program.this_form.cmbbxBTMaxRate.Items)
                {
                    // If nothing is selected, SelectedItem is null and this line throws. The catch
                    // below logs that, and no packet is sent.
                    if (elem.ToString() == Program.this_form.cmbbxBTMaxRate.SelectedItem.ToString())
                    {
                        pkt.data[0] = (byte)elem;
                        break;
                    }
                }
                Common.SendPacket(pkt);
            }
            catch (Exception e)
            {
                LogError(e);
            }


        }

        private void StartUpGetConnection()
        {
            // Sends PANEL_SET_STREAMING with a zero first data byte and no micro set.
            clsPacket pkt = new clsPacket(CMD.PANEL_SET_STREAMING);
            pkt.data[0] = 0;
            Common.SendPacket(pkt);
        }       
        private void btnGetWirelessSettings_Click(object sender, EventArgs e)
        {
            // Only asks for the current maximum rate. Displaying the reply is left to other code.
            Common.syncrite.requestMaxRate();
        }

        private void btnGetStartData_Click(object sender, EventArgs e)
        {
            // Nothing happens if no start is selected or the selected item's text is empty.
            if (lstboxStarts.SelectedItem == null || lstboxStarts.SelectedItem.ToString() == "") return;

            resetMissedPages();

            Program.this_form.CANCEL_REQUEST = false;
            // The selected index is kept in prevStartsIndex before the request starts.
            prevStartsIndex = lstboxStarts.SelectedIndex;
            
            if (Common.getMode() == PROGRAM_STATE.SR_DIRECT)
            {
                // In direct mode the flash start is requested by its list index.
                Common.syncrite.flash.GetStart(lstboxStarts.SelectedIndex);
            }
            else
            {
                // Non-direct requests go through the same three-way start as
                // btnGetStartTimes_Click and btnGetSelLongPages_Click. Counter 0 means panel
                // streaming was stopped, 1 means device streaming was stopped, and 2 means neither
                // was running, so the chain goes straight to getTime.
                Common.setMode(PROGRAM_STATE.GETTING_PAGES);
                Common.currRequest = CURRENT_REQUEST.START;
                if (panelStreamingData)
                {
                    Common.counter = 0;
                    PanelStopData();
                }
                else
                {
                    if (Common.syncrite.config.ReturnSamplingRate() != enumSamplingRate.RATE_STOPPED)
                    {
                        Common.counter = 1;
                        stopStreaming();
                    }
                    else
                    {
                        Common.counter = 2;
                        getTime();
                    }
                }

            }

        }

        private void btnUnlock_Click(object sender, EventArgs e)
        {

            // Each click creates a new frmUnlock and replaces the reference held in unlock_form.
            unlock_form = new frmUnlock();
            unlock_form.Show();

        }

        //Open file for charting
        private void btnOpenFile_Click(object sender, EventArgs e)
        {

            // The file's kind is read from the first cell of row CSV_FILE_TYPE. That cell is
            // compared with the DATASET_TYPE names, and the aliases CONT and LONG are also
            // accepted. If nothing matches, type stays NONE, the switch below has no case for it,
            // and nothing is drawn.
            clsFileParser file = new clsFileParser();
            clsFlashPage[] pages;
            DATASET_TYPE type = DATASET_TYPE.NONE;
            //Log comes out as an array of string[] 
            //Each cell of the array is comma deliniated
            //The index of the array is the line number
            List<string[]> log;
            int pts_in_parse;
            enumSamplingRate read_rate = enumSamplingRate.RATE_6000_sps;
            int range;
            OpenFileDialog dlg = new OpenFileDialog();
            // The dialog's result is not checked. A cancelled dialog leaves FileName empty, and
            // the next check stops on that.
            dlg.ShowDialog();

            if (dlg.FileName != "")
            {
                log = file.parseCSV(dlg.FileName);
                foreach (DATASET_TYPE elem in Enum.GetValues(typeof(DATASET_TYPE)))
                {
                    if (elem.ToString() == log[Common.CSV_FILE_TYPE][0])
                    {
                        type = elem;
                        break;
                    }
                }
                // The two aliases are checked after the enum loop, so they win over any earlier
                // match.
                if (log[Common.CSV_FILE_TYPE][0] == "CONT") type = DATASET_TYPE.STREAM;
                else if (log[Common.CSV_FILE_TYPE][0] == "LONG") type = DATASET_TYPE.AVERAGE;


                clsDataPoint[] stream_points;

                switch (type)
                {
                    case DATASET_TYPE.START:
                        // The point count is the rows after the START header offset, less 3. For
                        // example, with 1000 rows, an offset of 10 and 100 points per page, 987
                        // points give Ceiling(9.87) = 10 pages, so a partial last page still gets
                        // a page.
                        pts_in_parse = log.Count - Common.CSV_FILE_OFFSET_STARTS - 3;
                        pages = new clsFlashPage[(int)(Math.Ceiling((double)(pts_in_parse) / Common.PTS_PER_PAGE))];
                        for (int i = 0; i < pages.Length; i++)
                        {
                            pages[i] = new clsFlashPage(type);
                        }
                        // The rate name in row CSV_FILE_STARTS_RATE becomes read_rate. If the name
                        // matches no value, read_rate keeps its RATE_6000_sps default.
                        foreach (enumSamplingRate elem in Enum.GetValues(typeof(enumSamplingRate)))
                        {
                            if (elem.ToString() == log[Common.CSV_FILE_STARTS_RATE][0])
                            {
                                read_rate = elem;
                                break;
                            }
                        }


                        // This repeats the same match to store the rate in the device config as
                        // well. That happens only on a match, so an unknown name leaves the config
                        // unchanged.
                        foreach (enumSamplingRate elem in Enum.GetValues(typeof(enumSamplingRate)))
                            if (elem.ToString() == log[Common.CSV_FILE_STARTS_RATE][0])
                            {
                                Common.syncrite.config.SetSampRate(elem);
                                break;
                            }
                        // The label shows the first two cells of the row joined with no separator.
                        lblPDTime.Text = log[Common.CSV_FILE_STARTS_PD_INDEX][0] + log[Common.CSV_FILE_STARTS_PD_INDEX][1];
                        lblPUTime.Text = log[Common.CSV_FILE_STARTS_PU_INDEX][0] + log[Common.CSV_FILE_STARTS_PU_INDEX][1];

                        ClearChartSeries(chartStart);

                        for (int ind_page = 0; ind_page < pages.Length; ind_page++)
                        {
                            // range never moves. Each parsed row is removed from log, so the next
                            // row moves into log[range]. The inner loop ends when the page is full
                            // or when no rows remain after the offset.
                            range = Common.CSV_FILE_OFFSET_STARTS;
                            for (int ind_pt = 0; ind_pt < Common.PTS_PER_PAGE && range < log.Count; ind_pt++)   // the last page may end early
                            {
                                // On the first page, points 0 and 1 are skipped and keep their
                                // freshly built values. Parsing starts at point 2.
                                if (ind_page == 0 && ind_pt == 0) ind_pt = 2;
                                try
                                {
                                    pages[ind_page].data_pts[ind_pt].SetFileString(type, log[range]);
                                    log.RemoveAt(range);
                                }
                                catch (Exception ex)
                                {
                                    LogError(ex);
                                    // A row that fails to parse is logged and removed too. If it
                                    // were not removed, the loop would read the same bad row
                                    // again.
                                    log.RemoveAt(range);
                                }
                            }
                        }
                        GC.Collect();
                        // The last argument is FULL_RATE divided by the integer value of
                        // read_rate, computed as a double. For example, 6000 over 3000 gives 2.0.
                        DisplayDataSet(chartStart, pages, DATASET_TYPE.START, 0, pages.Length - 1, (double)Common.FULL_RATE / (int)read_rate);
                        break;
                    case DATASET_TYPE.AVERAGE:

                        // AVERAGE files subtract 1 rather than 3 and use PTS_PER_AVG_PAGE. They
                        // have no rate, PD or PU rows to read, and page 0 starts at point 0.
                        pts_in_parse = log.Count - Common.CSV_FILE_OFFSET_LONGS - 1;
                        pages = new clsFlashPage[(int)(Math.Ceiling((double)(pts_in_parse) / Common.PTS_PER_AVG_PAGE))];
                        for (int i = 0; i < pages.Length; i++)
                        {
                            pages[i] = new clsFlashPage(type);
                        }

                        ClearChartSeries(chartLong);
                        for (int ind_page = 0; ind_page < pages.Length; ind_page++)
                        {
                            range = Common.CSV_FILE_OFFSET_LONGS;
                            for (int ind_pt = 0; ind_pt < Common.PTS_PER_AVG_PAGE && range < log.Count; ind_pt++)   // the last page may end early
                            {
                                try
                                {
                                    pages[ind_page].data_pts[ind_pt].SetFileString(type, log[range]);
                                    log.RemoveAt(range);
                                }
                                catch (Exception ex)
                                {
                                    LogError(ex);
                                    log.RemoveAt(range);
                                }
                            }
                        }

                        GC.Collect();
                        DisplayDataSet(chartLong, pages, DATASET_TYPE.AVERAGE, 0, pages.Length - 1);
                        break;
                    case DATASET_TYPE.STREAM:
                        // STREAM files give one point per row after CSV_FILE_OFFSET_CONT. Their
                        // rate is read straight from row 1, cell 0.
                        pts_in_parse = log.Count - Common.CSV_FILE_OFFSET_CONT;
                        stream_points = new clsDataPoint[pts_in_parse];
                        for (int i = 0; i < pts_in_parse; i++) stream_points[i] = new clsDataPoint();
                        foreach (enumSamplingRate elem in Enum.GetValues(typeof(enumSamplingRate)))
                        {
                            if (elem.ToString() == log[1][0])
                            {
                                read_rate = elem;
                                break;
                            }
                        }
                        // If no streaming option is selected, index 3 is selected before plotting
                        // starts.
                        if (cmbbxStreamingOptions.SelectedIndex < 0) cmbbxStreamingOptions.SelectedIndex = 3;
                        ClearChartSeries(chartStream2);
                        range = Common.CSV_FILE_OFFSET_CONT;
                        // Each point is plotted as soon as it is parsed. Unlike the page cases,
                        // the first failed row ends the loop, so later rows are never drawn.
                        for (int ind_pt = 0; ind_pt < stream_points.Length; ind_pt++)
                        {
                            try
                            {
                                stream_points[ind_pt].SetFileString(type, log[range]);
                                PlotStreamFilePoint(stream_points[ind_pt]);
                                log.RemoveAt(range);
                            }
                            catch (Exception ex)
                            {
                                LogError(ex);
                                break;
                            }
                        }
                        GC.Collect();
                        break;
                }
            }

        }
        private void PlotStreamFilePoint(clsDataPoint pt)
        {
            PlotDataPoint_Stream(pt);
        }

        private void btnGetStartTimes_Click(object sender, EventArgs e)
        {
            // The request kind is set before the mode branch, so it also applies in direct mode.
            resetMissedPages();

            Common.currRequest = CURRENT_REQUEST.PU_PD;

            Program.this_form.CANCEL_REQUEST = false;
            if (Common.getMode() == PROGRAM_STATE.SR_DIRECT)
            {
                Common.syncrite.flash.GetPUPDTimes();
            }
            else
            {
                Common.setMode(PROGRAM_STATE.GETTING_PAGES);
                if (panelStreamingData)
                {
                    Common.counter = 0;
                    // panelWasStreamingData records whether the panel stream was running when this
                    // request began. It is true here and false in the other branch.
                    panelWasStreamingData = true;
                    PanelStopData();
                }
                else
                {
                    panelWasStreamingData = false;

                    if (Common.syncrite.config.ReturnSamplingRate() != enumSamplingRate.RATE_STOPPED)
                    {
                        Common.counter = 1;
                        stopStreaming();
                    }
                    else
                    {
                        Common.counter = 2;
                        getTime();
                    }
                }

            }

        }
        private void radbtnTrigRecEn_CheckedChanged(object sender, EventArgs e)
        {
            if (radbtnTrigRecEn.Checked) trig.FileWriteEnable();
            else trig.FileWriteDisabled();
        }

        private void btnSelBaseName_Click(object sender, EventArgs e)
        {
            // The file counter goes back to 0 whenever a new base name is chosen. The name is then
            // worked out from baseName by GetNextTrigFilename.
            trig_file_num = 0;
            saveTrigDialog.ShowDialog();
            baseName = saveTrigDialog.FileName;
            GetNextTrigFilename();
        }
        private void radbtnTrigFreerun_CheckedChanged(object sender, EventArgs e)
        {
            if (radbtnTrigFreerun.Checked)
            {
                disableStreamOptions();
                trig.SetTrigState(TRIG_STATE.FREE_RUN);
                PlotReset_Stream();
                // tabcheck remembers that free run was chosen. tabControl_Selected uses it to
                // switch free run back on when the streaming tab is shown again.
                tabcheck = true;
            }

        }

        private void radbtnTrigNormal_CheckedChanged(object sender, EventArgs e)
        {
            if (radbtnTrigNormal.Checked)
            {
                enableStreamOptions();
                trig.SetTrigState(TRIG_STATE.PRE_TRIG);
                // Normal and single (below) differ only in the repeat setting: TRIG_ALWAYS here
                // and TRIG_ONCE there.
                trig.SetTrigRepeat(TRIG_REPEAT.TRIG_ALWAYS);
                PlotReset_Stream();
                tabcheck = false;
            }
        }

        private void radbtnTrigStop_CheckedChanged(object sender, EventArgs e)
        {
            if (radbtnTrigStop.Checked)
            {
                enableStreamOptions();
                // Unlike the other modes, stopping does not call PlotReset_Stream.
                trig.SetTrigState(TRIG_STATE.STOPPED);
                tabcheck = false;
            }
        }

        private void radbtnTrigSingle_CheckedChanged(object sender, EventArgs e)
        {
            if (radbtnTrigSingle.Checked)
            {
                enableStreamOptions();
                trig.SetTrigState(TRIG_STATE.PRE_TRIG);
                trig.SetTrigRepeat(TRIG_REPEAT.TRIG_ONCE);
                PlotReset_Stream();
                tabcheck = false;
            }
        }

        private void btnTrigSetCommit_Click(object sender, EventArgs e)
        {
            SetTrigger();
        }

        public void SetTrigger()
        {
            // The combo index is cast straight to TRIG_SOURCE, so the item order must match the
            // enum's order.
            trig.SetTrigSource((TRIG_SOURCE)cmbbxTrigSource.SelectedIndex);

            // If the offset text is not an integer, it is replaced with the trigger's current
            // offset before the range checks below.
            if (!int.TryParse(txtbxTrigOffset.Text, out _))
            {
                LogError(txtbxTrigOffset.Text + " is not a valid value.");
                txtbxTrigOffset.Text = trig.GetTrigOffset().ToString();
            }
            // The offset is clamped to the range 0 to (samples − 50). With 1000 samples, 990
            // becomes 950 and −5 becomes 0. The cast needs the selected item to be a boxed int.
            if (int.Parse(txtbxTrigOffset.Text) > (int)cmbbxStrSamples.SelectedItem - 50)
                txtbxTrigOffset.Text = ((int)cmbbxStrSamples.SelectedItem - 50).ToString();
            if (int.Parse(txtbxTrigOffset.Text) < 0)
                txtbxTrigOffset.Text = 0.ToString();
            try
            {
                // A valid threshold is applied and written back in normalized form. A parse
                // failure restores the trigger's current threshold in the box.
                trig.SetTrigThresh(double.Parse(txtbxTrigThresh.Text));
                txtbxTrigThresh.Text = double.Parse(txtbxTrigThresh.Text).ToString();
            }
            catch
            {
                LogError(txtbxTrigThresh.Text + " is not a valid value.");
                txtbxTrigThresh.Text = trig.GetTrigThresh().ToString();
            }


            if (radbtnTrigPos.Checked)
                trig.SetTrigEdge(TRIG_EDGE.POSITIVE);
            else trig.SetTrigEdge(TRIG_EDGE.NEGATIVE);

            // The sample count is read from the combo's text and stored both in numPoints and
            // through SetTrigNumSamples. The offset is applied last, after clamping.
            trig.numPoints = int.Parse(cmbbxStrSamples.Text);
            trig.SetTrigNumSamples(int.Parse(cmbbxStrSamples.Text));
            trig.SetTrigOffset(int.Parse(txtbxTrigOffset.Text));
        }

        private void btnForceTrig_Click(object sender, EventArgs e)
        {
            trig.ForceTrig();
        }

        private void btnOpenTrigFile_Click(object sender, EventArgs e)
        {
            // Checking the Stop radio button first runs its handler, which stops triggering. The
            // normal file loader runs after that.
            radbtnTrigStop.Checked = true;
            btnOpenFile_Click(sender, e);
        }

        private void btnGetSelLongPages_Click(object sender, EventArgs e)
        {
            resetMissedPages();


            Program.this_form.CANCEL_REQUEST = false;

            Common.currRequest = CURRENT_REQUEST.LONG;
            if (Common.getMode() == PROGRAM_STATE.SR_DIRECT)
            {
                int[] selects = new int[lstboxLongs.SelectedIndices.Count];
                int ind_selects = 0;
                foreach (object elem in lstboxLongs.SelectedItems)
                {
                    // Each selected item's number is the first run of digits in its text, so "Page
                    // 12" gives 12. Text with no digits makes int.Parse throw here.
                    selects[ind_selects++] = int.Parse(System.Text.RegularExpressions.Regex.Match(elem.ToString(), @"\d+").Value);
                }
                Common.syncrite.flash.GetLongPages(selects);
            }
            else
            {
                Common.setMode(PROGRAM_STATE.GETTING_PAGES);
                if (panelStreamingData)
                {
                    panelWasStreamingData = true;
                    Common.counter = 0;
                    PanelStopData();
                }
                else
                {
                    panelWasStreamingData = false;
                    if (Common.syncrite.config.ReturnSamplingRate() != enumSamplingRate.RATE_STOPPED)
                    {
                        Common.counter = 1;
                        stopStreaming();
                    }
                    else
                    {
                        Common.counter = 2;
                        getTime();
                    }
                }

            }
        }
        public void bgwPackets_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            clsPacket packet = (clsPacket)e.Argument;
            // Runs on the BackgroundWorker thread. The packet comes in as the worker's argument.
            Common.ProcessRxPacket_Idle(packet);

        }

        public void bgwPackets_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            LogInfo("RunWorkerCompleted! - packets");
        }

        public void bgwTriggering_DoWork_Panel(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            ushort diff = 0;
            clsPacket pkt = (clsPacket)e.Argument;
            // The ushort cast makes the gap count wrap with the sequence numbers. With prev 65535
            // and new 1, the gap is (ushort)(−65535) = 1, and a blank packet is made for 0. A
            // repeated number gives (ushort)(−1) = 65535, which the next line caps at 10.
            diff = (ushort)(pkt.GetSeqNumPanel() - prev_seq_num - 1);
            if (diff > 10) diff = 10;
            for (int i = 0; i < diff; i++)
            {
                // The cast wraps the numbers of the blank packets. prev 65535 + 1 becomes 0.
                ushort seq_num = (ushort)(prev_seq_num + i + 1);
                clsPacket new_pkt = new clsPacket(CMD.STREAMING_DATA);
                // Blank packets use the rate of the real packet and are passed to the trigger
                // ahead of it, so the gap is filled in sequence order.
                new_pkt.MakeBlankStrPakPanel(pkt.GetRate(), seq_num);
                Program.this_form.trig.AddPacketPanel(new_pkt, diff);
            }
            Program.this_form.trig.AddPacketPanel(pkt, diff);
            prev_seq_num = pkt.GetSeqNumPanel();
            FieldCalcPanel(pkt, diff);
        }

        private void FieldCalcPanel(clsPacket pkt, int missing)
        {
            // The rate's enum name is stripped to its number, so RATE_6000_sps becomes "6000". A
            // stopped or zero rate ends the method before anything is updated.
            string read_rate_string = Common.syncrite.config.ReturnSamplingRate().ToString().Replace("RATE_", "").Replace("_sps", "");
            if (read_rate_string == "0" || read_rate_string == "STOPPED") return;
            clsDataPoint pt = pkt.GetDataPt(0);
            // The indicator lights are updated from the first point of every packet, whichever tab
            // is shown. The averages below are computed only on the sync settings tab.
            IndicatorLightsPanel(pt, int.Parse(read_rate_string));
            if (tabControl.SelectedTab == tabpageSyncSettings)
            {
                int PTS_regard = 0;
                // Integer math: 2 missing packets at rate 6000 give 1536/6000 = 0, and 10 missing
                // at rate 60 give 7680/60 = 128.
                int packs_missed = (missing*768)/int.Parse(read_rate_string);
                VCalc = 0;
                ICalc = 0;
                int ERROR_STATE = 0;
                for (int i = 0; i < pkt.GetNumStreamingDataPts(); i++)
                {
                    pt = pkt.GetDataPt(i);
                    PTS_regard++;
                    VCalc += pt.voltage;
                    ICalc += pt.current;
                }
                // The missed amount is subtracted from the count of summed points, so a gap lowers
                // the divisor. A count of 0 returns without updating, so there is no division by
                // zero.
                PTS_regard -= (packs_missed);
                if (PTS_regard == 0) return;
                ICalc /= PTS_regard;
                if (ICalc < 0) ERROR_STATE = 2;
                VCalc /= PTS_regard;
                // The voltage warning is shown when the average voltage is at or above the panel's
                // warning level.
                if (VCalc < Common.panel.getVWarning())
                {
                    lblVoltageWarning.Visible = false;
                }
                else
                {
                    lblVoltageWarning.Visible = true;
                }
                labelVfield.Text = Math.Round(VCalc, 1).ToString();
                // With no current sensor, every current and temperature flag is hidden and the
                // fields show placeholder text. Only the voltage is shown.
                if (!CurrentSensorPresent)
                {
                    lblInvalidI.Visible = false;
                    lblInvalidR.Visible = false;
                    lblInvalidT.Visible = false;
                    labelTwarning.Visible = false;
                    lblCurrentWarning.Visible = false;
                    labelIfield.Text = Common.NO_DATA;
                    labelTfield.Text = Common.NO_DATA;
                    lblRfield25.Text = Common.N_A;
                    
                }
                else
                {
                    labelIfield.Text = Math.Round(ICalc, 1).ToString();
                    // For example, V = 100, I = 2 and RField = 50 give 100 × 259.5 / 100 − 234.5 =
                    // 25.
                    TCalc = ((VCalc * 259.5 / (ICalc * RField)) - 234.5);
                    labelTfield.Text = Math.Round(TCalc,0).ToString();

                    // State 3 is set after state 2 and can overwrite it. State 1 is set only when
                    // no other state was set, so the order of precedence is 3, then 2, then 1.
                    if (RField <= 0) ERROR_STATE = 3;

                    if (ICalc >= Common.panel.getIWarning()) lblCurrentWarning.Visible = true;
                    else lblCurrentWarning.Visible = false;

                    if (TCalc <= 0 && ERROR_STATE == 0) ERROR_STATE = 1;

                    switch (ERROR_STATE)
                    {
                        case 0:
                            // In the normal state, readings at or above 765 are flagged invalid.
                            // Readings above the high warning level and below 765 show the
                            // warning.
                            if (TCalc >= 765)
                            {
                                lblInvalidI.Visible = false;
                                lblInvalidR.Visible = false;
                                lblInvalidT.Visible = true;
                                labelTwarning.Visible = false;
                            }
                            else if (TCalc > Common.panel.getTHWarning() && TCalc < 765)
                            {
                                lblInvalidI.Visible = false;
                                lblInvalidR.Visible = false;
                                lblInvalidT.Visible = false;
                                labelTwarning.Visible = true;
                            }
                            else
                            {
                                lblInvalidI.Visible = false;
                                lblInvalidR.Visible = false;
                                lblInvalidT.Visible = false;
                                // Between the low and high warning levels the warning label is
                                // left as it was. It is hidden only once the reading drops below
                                // the low level, so the warning does not flicker near one
                                // threshold.
                                if (TCalc < Common.panel.getTLWarning()) labelTwarning.Visible = false;
                            }
                            break;
                        case 1:
                            lblInvalidI.Visible = false;
                            lblInvalidR.Visible = false;
                            lblInvalidT.Visible = true;
                            labelTwarning.Visible = false;
                            break;
                        case 2:
                            lblInvalidI.Visible = true;
                            lblInvalidR.Visible = false;
                            lblInvalidT.Visible = false;
                            labelTwarning.Visible = false;
                            // An invalid current or resistance state also hides the current
                            // warning. The invalid-temperature state leaves it as the earlier
                            // check set it.
                            lblCurrentWarning.Visible = false;
                            break;
                        case 3:
                            lblInvalidI.Visible = false;
                            lblInvalidR.Visible = true;
                            lblInvalidT.Visible = false;
                            labelTwarning.Visible = false;
                            lblCurrentWarning.Visible = false;
                            break;
                    }
                }
            }
        }

        private void IndicatorLightsPanel(clsDataPoint data_pt, int rate)
        {
            // If the data-good flag is clear, all four labels turn black and the other flags are
            // ignored.
            if (data_pt.DATA_GOOD) labelDataGood.ForeColor = System.Drawing.Color.Fuchsia;
            else
            {
                BlackOutIndicatorLabels();
                return;
            }
            if (data_pt.FDR) labelFDR.ForeColor = System.Drawing.Color.Red;
            else labelFDR.ForeColor = System.Drawing.Color.Black;
            if (data_pt.A_C) labelSCR1_Off.ForeColor = System.Drawing.Color.LightGreen;
            else labelSCR1_Off.ForeColor = System.Drawing.Color.Black;
            if (data_pt.SYNC) labelSYNC.ForeColor = System.Drawing.Color.Blue;
            else labelSYNC.ForeColor = System.Drawing.Color.Black;
        }
        public void BlackOutIndicatorLabels()
        {
            labelFDR.ForeColor = System.Drawing.Color.Black;
            labelSCR1_Off.ForeColor = System.Drawing.Color.Black;
            labelDataGood.ForeColor = System.Drawing.Color.Black;
            labelSYNC.ForeColor = System.Drawing.Color.Black;
        }
        private void bgwTriggering_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            LogInfo("RunWorkerCompleted! - triggering");
        }
        public void setRField(double r)
        {
            RField = r;
            // The value is always stored, but the label is updated only when a current sensor is
            // present.
            if(CurrentSensorPresent) lblRfield25.Text = r.ToString();
        }

        public double getRField()
        {
            return RField;
        }

        private void tabControl_Selected(object sender, TabControlEventArgs e)
        {
            if (tabControl.SelectedTab == tabPageStreaming)
            {
                radbtnStreamSingleY.Checked = true;
                StreamingAxisCheck();
                // Coming back to the streaming tab switches free run back on if it was running
                // when the tab was left.
                if (tabcheck) radbtnTrigFreerun.Checked = true;
            }
            else
            {
                if (radbtnTrigFreerun.Checked)
                {
                    // Checking Stop raises radbtnTrigStop_CheckedChanged at once, and that handler
                    // sets tabcheck to false. The next line must come after it so free run is
                    // still remembered.
                    radbtnTrigStop.Checked = true;
                    tabcheck = true;
                }

                
                if (tabControl.SelectedTab == tabpageAvgPlot)
                    ChartLongAxisCheck();
                else if (tabControl.SelectedTab == tabpageStartsPlot)
                    ChartStartAxisCheck();
                else if (tabControl.SelectedTab == tabpageRawData)
                    if (!haveHistory)
                        disableRawDataPage();

            }
        }

        private void btnInvertCurrent_Click(object sender, EventArgs e)
        {
            if (Common.mode != PROGRAM_STATE.SR_DIRECT)
            {
                int data = 0;
                clsPacket pkt = new clsPacket(CMD.PANEL_SET_CURR_POLARITY);
                // In panel mode, the byte sent is 2 when the stored polarity is false and 0 when
                // it is true. The panel's reply is expected to change the display.
                if (!PANEL_POLARITY) data = 2;
                pkt.data[0] = (byte)data;
                Common.SendPacket(pkt);
            }
            else
            {
                // In direct mode the polarity is toggled locally. A currentPolarity of 1 passes
                // true, which sets −1 and "Negative", and the reverse also holds.
                DisplayPolarity(currentPolarity == 1);
            }
        }


        private void StartsStopData_Click(object sender, EventArgs e)
        {
            try
            {
                // Builds the same max-rate packet as SetMaxWLRate, then asks for the rate back so
                // the new value can be read.
                clsPacket pkt = new clsPacket(CMD.PC_SET_MAX_WL_RATE);
                pkt.SetMicro(DEST_BIT.DEST_WL);

                foreach (enumSamplingRate elem in Program.this_form.cmbbxBTMaxRate.Items)
                {
                    if (elem.ToString() == Program.this_form.cmbbxBTMaxRate.SelectedItem.ToString())
                    {
                        pkt.data[0] = (byte)elem;
                        break;
                    }
                }
                Common.SendPacket(pkt);
                Common.syncrite.requestMaxRate();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

        }
        private void GetTime_Click(object sender, EventArgs e)
        {
            clsPacket pkt = new clsPacket(CMD.PC_GET_TIME);
            // The time request is addressed to the main micro.
            pkt.SetMicro(DEST_BIT.DEST_MAIN);
            Common.SendPacket(pkt);
        }

        private void lblMaxSenseCurr_TextChanged(object sender, EventArgs e)
        {
            // Each known maximum current picks the part-number text, the loop-count text and the
            // current multiplier. The pairs 62/63, 66/67 and 83/84 map to the same entry, so
            // either rounding of a fractional rating is recognized.
            switch (Common.syncrite.config.GetMaxCurrent())
            {
                case 50:
                    lblPartNumber.Text = "10187117-F01";
                    lblLoops.Text = "4 Loops";
                    Common.CURRENT_SENSOR_MULTIPLIER = 50.0;
                    break;
                case 62:
                    lblPartNumber.Text = "10187117-F02";
                    lblLoops.Text = "4 Loops";
                    Common.CURRENT_SENSOR_MULTIPLIER = 62.5;
                    break;
                case 63:
                    lblPartNumber.Text = "10187117-F02";
                    lblLoops.Text = "4 Loops";
                    Common.CURRENT_SENSOR_MULTIPLIER = 62.5;
                    break;
                case 66:
                    lblPartNumber.Text = "10187117-F01";
                    lblLoops.Text = "3 Loops";
                    Common.CURRENT_SENSOR_MULTIPLIER = 66.6667;
                    break;
                case 67:
                    lblPartNumber.Text = "10187117-F01";
                    lblLoops.Text = "3 Loops";
                    Common.CURRENT_SENSOR_MULTIPLIER = 66.6667;
                    break;
                case 75:
                    lblPartNumber.Text = "10187117-F03";
                    lblLoops.Text = "4 Loops";
                    Common.CURRENT_SENSOR_MULTIPLIER = 75.0;
                    break;
                case 83:
                    lblPartNumber.Text = "10187117-F02";
                    lblLoops.Text = "3 Loops";
                    Common.CURRENT_SENSOR_MULTIPLIER = 83.3333;
                    break;
                case 84:
                    lblPartNumber.Text = "10187117-F02";
                    lblLoops.Text = "3 Loops";
                    Common.CURRENT_SENSOR_MULTIPLIER = 83.3333;
                    break;
                case 100:
                    lblPartNumber.Text = "10187117-F01";
                    lblLoops.Text = "2 Loops";
                    Common.CURRENT_SENSOR_MULTIPLIER = 100;
                    break;
                case 125:
                    lblPartNumber.Text = "10187117-F02";
                    lblLoops.Text = "2 Loops";
                    Common.CURRENT_SENSOR_MULTIPLIER = 125;
                    break;
                case 150:
                    lblPartNumber.Text = "10187117-F03";
                    lblLoops.Text = "2 Loops";
                    Common.CURRENT_SENSOR_MULTIPLIER = 150;
                    break;
                case 200:
                    lblPartNumber.Text = "10187117-F01";
                    lblLoops.Text = "1 Loop";
                    Common.CURRENT_SENSOR_MULTIPLIER = 200;
                    break;
                case 250:
                    lblPartNumber.Text = "10187117-F02";
                    lblLoops.Text = "1 Loop";
                    Common.CURRENT_SENSOR_MULTIPLIER = 250;
                    break;
                case 300:
                    lblPartNumber.Text = "10187117-F03";
                    lblLoops.Text = "1 Loop";
                    Common.CURRENT_SENSOR_MULTIPLIER = 300;
                    break;
                case 400:
                    lblPartNumber.Text = "10187117-F04";
                    lblLoops.Text = "1 Loop";
                    Common.CURRENT_SENSOR_MULTIPLIER = 400;
                    break;
                case 500:
                    lblPartNumber.Text = "10187117-F05";
                    lblLoops.Text = "1 Loop";
                    Common.CURRENT_SENSOR_MULTIPLIER = 500;
                    break;
                case 600:
                    lblPartNumber.Text = "10187117-F06";
                    lblLoops.Text = "1 Loop";
                    Common.CURRENT_SENSOR_MULTIPLIER = 600;
                    break;
                case 800:
                    lblPartNumber.Text = "10187117-F07";
                    lblLoops.Text = "1 Loop";
                    Common.CURRENT_SENSOR_MULTIPLIER = 800;
                    break;
                case 1000:
                    lblPartNumber.Text = "10187117-F08";
                    lblLoops.Text = "1 Loop";
                    Common.CURRENT_SENSOR_MULTIPLIER = 1000.0;
                    break;
                case 1200:
                    lblPartNumber.Text = "10187117-F09";
                    lblLoops.Text = "1 Loop";
                    Common.CURRENT_SENSOR_MULTIPLIER = 1200;
                    break;
                default:
                    lblPartNumber.Text = "Sensor not identified";
                    lblLoops.Text = "Sensor not identified";
                    // For any other value, the label's own text becomes the multiplier. Text that
                    // is not a number makes double.Parse throw.
                    Common.CURRENT_SENSOR_MULTIPLIER = double.Parse(lblMaxSenseCurr.Text);
                    break;
            }
        }

        private void btnGetPanelConfig_Click(object sender, EventArgs e)
        {
            setPanelGenConfig();
        }

        public void getPanelStatus()
        {
            clsPacket pkt = new clsPacket(CMD.PANEL_GET_STATUS);
            Common.SendPacket(pkt);
        }


        public void setPanelGenConfig()
        {
            clsPacket pkt = new clsPacket(CMD.PANEL_GENERAL_CONFIG);
            pkt.data[0] = 0;
            // The mask bit is set when the sensor is absent. setGenPanelSettings reads the same
            // bit in the same inverted way.
            if (!CurrentSensorPresent)
            {
                pkt.data[0] += clsPanel.CURRENT_SENSOR_MASK;
            }
            Common.SendPacket(pkt);
        }
        #endregion

        public void setGenPanelSettings(byte data)
        {

            // Setting Checked raises checkboxPanelLight_CheckedChanged when the value changes, and
            // that handler sends a display-change packet back to the panel.
            checkboxPanelLight.Checked = ((data & clsPanel.BACKLIGHT_MASK) == clsPanel.BACKLIGHT_MASK);
            DisplayPolarity(((data & clsPanel.POLARITY_MASK) == clsPanel.POLARITY_MASK));
            // A set sensor bit means no current sensor, so the flag is negated before use.
            SetCurrentSensorPresent(!((data & clsPanel.CURRENT_SENSOR_MASK) == clsPanel.CURRENT_SENSOR_MASK));
            // PANEL_SCALE is true for the 0-5V / 0-20mA range and false for 1-5V / 4-20mA.
            if ((data & clsPanel.OUTPUT_RANGE_MASK) == clsPanel.OUTPUT_RANGE_MASK)
            {
                lblPanelScale.Text = "0-5V & 0-20mA";
                PANEL_SCALE = true;
            }
            else
            {
                lblPanelScale.Text = "1-5V & 4-20mA";
                PANEL_SCALE = false;
            }
            checkboxRelay1Polarity.Checked = ((data & clsPanel.POLARITY_1_MASK) == clsPanel.POLARITY_1_MASK);
            checkboxRelay2Polarity.Checked = ((data & clsPanel.POLARITY_2_MASK) == clsPanel.POLARITY_2_MASK);
            checkboxRelay3Polarity.Checked = ((data & clsPanel.POLARITY_3_MASK) == clsPanel.POLARITY_3_MASK);
        }

        public void DisplayPolarity(bool b)
        {
            // true means a negative polarity and a currentPolarity of −1. false gives +1 and
            // "Positive".
            PANEL_POLARITY = b;
            if (b)
            {
                currentPolarity = -1;
                labelPanelPolarity.Text = "Negative";
            }
            else
            {
                currentPolarity = 1;
                labelPanelPolarity.Text = "Positive";
            }
        }

        /// <summary>
        /// Runs on a mouse event from the contrast control. It sends the contrast value as one byte
        /// and the backlight as 0 or 1, without the reply timer.
        /// </summary>
        private void ChangeDisplaySettings(object sender, MouseEventArgs e)
        {
            
            clsPacket pkt = new clsPacket(CMD.PANEL_DISPLAY_CHANGE);
            int contrast, lightdata = 0;
            lblContrast.Text = trackbarContrast.Value.ToString();
            contrast = trackbarContrast.Value;
            if (checkboxPanelLight.Checked) lightdata = 1;
            pkt.data[0] = (byte)contrast;
            pkt.data[1] = (byte)lightdata;
            Common.SendPacketNoTimer(pkt);
            
        }

        private void checkboxPanelLight_CheckedChanged(object sender, EventArgs e)
        {
            // Sends the same packet as ChangeDisplaySettings but does not update the contrast
            // label.
            clsPacket pkt = new clsPacket(CMD.PANEL_DISPLAY_CHANGE);
            int contrast, lightdata = 0;
            contrast = trackbarContrast.Value;
            if (checkboxPanelLight.Checked) lightdata = 1;
            pkt.data[0] = (byte)contrast;
            pkt.data[1] = (byte)lightdata;
            Common.SendPacketNoTimer(pkt);
        }

        private void btnClearFaults_Click(object sender, EventArgs e)
        {
            clsPacket pkt = new clsPacket(CMD.PANEL_CLEAR_FAULTS);
            Common.SendPacket(pkt);
        }

        private void btnPanelFactoryReset_Click(object sender, EventArgs e)
        {
            // The reset happens only when the user confirms and the USB port is open. Otherwise
            // nothing is sent and nothing is saved.
            if (MessageBox.Show("Are you sure you want to reset the panel to factory default settings? All current panel settings will be lost, and the program will close.",
                "Panel Factory Reset", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                clsUSART usb = Common.GetUSB_USART();
                if (usb.IsPortOpen())
                {
                    // The panel settings are written to a file before the reset packet is sent,
                    // because the reset also closes the program.
                    CreatePanelSettingsFile();
                    PanelFactoryReset();
                }
            }
        }
        private void CreatePanelSettingsFile()
        {
            // The timestamp format uses dashes and underscores. The file is opened by a relative
            // name, so it lands in the process's working directory.
            String currentTime = DateTime.Now.ToString("MMM-d-yyyy_h-m-s-tt");
            StreamWriter settingsOut = new StreamWriter("Panel_settings_" + currentTime + ".txt");
            settingsOut.WriteLine("File created on:" + currentTime + "\r\n");
            settingsOut.WriteLine("PANEL SETTINGS:\r\n" + Common.panel.ToString() + "\r\n");
            settingsOut.Close();
            LogInfo("Saved panel settings to Panel_settings_" + currentTime + ".txt");
        }
        private void CreatePanelAndSyncRiteSettingsFile()
        {
            String currentTime = DateTime.Now.ToString("MMM-d-yyyy_h-m-s-tt");
            // Uses the same file layout as CreatePanelSettingsFile, with a Panel_SR_settings_
            // prefix and the device settings added at the end.
            StreamWriter settingsOut = new StreamWriter("Panel_SR_settings_" + currentTime + ".txt");
            settingsOut.WriteLine("File created on:" + currentTime + "\r\n");
            settingsOut.WriteLine("PANEL SETTINGS:\r\n" + Common.panel.ToString() + "\r\n");
            settingsOut.WriteLine("SYNC-RITE SETTINGS:\r\n" + SyncRiteSettingsToString());
            settingsOut.Close();
            LogInfo("Saved panel settings to Panel_SR_settings_" + currentTime + ".txt");
        }

        private string SyncRiteSettingsToString()
        {
            return "Synchronizing Percent: " + Common.syncrite.config.ReturnSyncSpeed().ToString() +
                "\r\nSlip Time: " + Common.syncrite.config.ReturnSlipTime().ToString() +
                "\r\nSynchronization Method: " + Common.syncrite.config.ReturnSyncType().ToString() +
                "\r\nNumber of Start Records: " + Common.syncrite.flash.num_starts.ToString() +
                "\r\nTotal Pages for Starts: " + Common.syncrite.flash.TotalStartPages().ToString() +
                "\r\nTotal Pages for Avg. Data: " + Common.syncrite.flash.TotalLongPages().ToString() +
                "\r\nStarts Sampling Rate: " + Common.syncrite.config.ReturnStartsSamplingRate().ToString() +
                "\r\nAvg. Data Time Period: " + (Common.syncrite.config.ReturnSecsPerLong() * Common.LONG_TIMEBASE).ToString()
                + "\r\nMax Current: " + Common.syncrite.config.GetMaxCurrent().ToString() + "\r\n";
        }
        private void PanelFactoryReset()
        {
            clsPacket pkt = new clsPacket(CMD.PANEL_RESET);
            // The reset is sent without the reply timer, and the application exits right after the
            // message box is closed.
            Common.SendPacketNoTimer(pkt);
            MessageBox.Show("Program will now close.", "Port Disposed");
            Application.Exit();
        }

        private void btnPanelReset_Click(object sender, EventArgs e)
        {
            ResetPanelWirelessModule(false);
        }
        public void ResetPanelWirelessModule(bool timer)
        {
            clsPacket pkt = new clsPacket(CMD.PANEL_WIRELESS_RESET);
            // The packet's data length is set to 0. The flag decides whether it is sent with the
            // reply timer or without it.
            pkt.SetLen(0);
            if (timer)
            Common.SendPacket(pkt);
            else
            Common.SendPacketNoTimer(pkt);
        }

        private void btnSavePanelDisplay_Click(object sender, EventArgs e)
        {
            clsPacket pkt = new clsPacket(CMD.PANEL_SAVE_SETTINGS);
            Common.SendPacket(pkt);
        }

        private void btnSetPanelCurrSensor_Click(object sender, EventArgs e)
        {
            // The panel's current sensor is set from the maximum current stored in the device
            // config.
            setPanelCurrentSensor(Common.syncrite.config.GetMaxCurrent());
        }


    }
}
