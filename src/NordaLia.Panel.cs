/*
 * Builds panel command packets from the form's controls and sends them, and writes panel replies
 * back into those controls. Most handlers read a text box or check box, clamp the value or fall
 * back to the panel's stored value through Common.panel, pack the result into a clsPacket data
 * array and pass it to Common.SendPacket. Resistance and warning changes start in
 * BeginSettingPanelResistanceAndWarnings, which only switches Common's mode, resets Common.counter
 * and stops streaming. setpanelResistance and setPanelWarnings then build the packets, and a
 * rejected entry restarts streaming through PanelSendData. The remaining methods enable or disable
 * groups of controls for startup, SR mode and page requests.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.IO.Ports;
using Microsoft.Win32;
using System.Threading;
using System.Media;

namespace NordaLia
{
    public partial class NordaLia
    {
        #region Connection Functions
        #region Generic Connections Functions
        /// <summary>
        /// Sends maxCurrent plus six derived 32-bit values, one per divisor in div. Each value is
        /// maxCurrent/2047 scaled by 2^32 and divided by its divisor. maxCurrent 0 makes all six
        /// zero. Even at maxCurrent 65535 with the smallest divisor 750 the result is about 1.8e8,
        /// so it always fits in a uint.
        /// </summary>
        public void setPanelCurrentSensor(ushort maxCurrent)
        {
            // 2^32 is exactly representable as a double, so the scaling itself adds no rounding
            // before the final cast.
            double BITS = Math.Pow(2, 32);
            clsPacket pak = new clsPacket(CMD.PANEL_SET_CURR_SENSOR);

            double[] div = new double[6] { 6000, 3000, 2000, 1500, 1000, 750 };
            uint[] vals = new uint[6];

            for (int i = 0; i < 6; i++)
            {
                // The cast truncates toward zero. Example: maxCurrent 2047 with div 6000 gives
                // 4294967296 / 6000 = 715827.88, stored as 715827 (0x000AEC33).
                vals[i] = (uint)(((double)maxCurrent / 2047) * BITS / div[i]);
            }

            // Bytes 0 and 1 carry maxCurrent itself, LSB first.
            pak.data[0] = Common.GET_LSB_16(maxCurrent);
            pak.data[1] = Common.GET_MSB_16(maxCurrent);

            // Bytes 2 to 13 hold the B2,B1 pair of each of the six values in divisor order. Bytes
            // 14 to 25 then hold the B4,B3 pairs in the same order, so each value is split across
            // the two halves of the packet.
            pak.data[2] = Common.GET_B2_U32(vals[0]);
            pak.data[3] = Common.GET_B1_U32(vals[0]);
            pak.data[4] = Common.GET_B2_U32(vals[1]);
            pak.data[5] = Common.GET_B1_U32(vals[1]);
            pak.data[6] = Common.GET_B2_U32(vals[2]);
            pak.data[7] = Common.GET_B1_U32(vals[2]);
            pak.data[8] = Common.GET_B2_U32(vals[3]);
            pak.data[9] = Common.GET_B1_U32(vals[3]);
            pak.data[10] = Common.GET_B2_U32(vals[4]);
            pak.data[11] = Common.GET_B1_U32(vals[4]);
            pak.data[12] = Common.GET_B2_U32(vals[5]);
            pak.data[13] = Common.GET_B1_U32(vals[5]);

            pak.data[14] = Common.GET_B4_U32(vals[0]);
            pak.data[15] = Common.GET_B3_U32(vals[0]);
            pak.data[16] = Common.GET_B4_U32(vals[1]);
            pak.data[17] = Common.GET_B3_U32(vals[1]);
            pak.data[18] = Common.GET_B4_U32(vals[2]);
            pak.data[19] = Common.GET_B3_U32(vals[2]);
            pak.data[20] = Common.GET_B4_U32(vals[3]);
            pak.data[21] = Common.GET_B3_U32(vals[3]);
            pak.data[22] = Common.GET_B4_U32(vals[4]);
            pak.data[23] = Common.GET_B3_U32(vals[4]);
            pak.data[24] = Common.GET_B4_U32(vals[5]);
            pak.data[25] = Common.GET_B3_U32(vals[5]);
            Common.SendPacket(pak);
        }
        #endregion

        #region Panel Connection Functions
        /// <summary>
        /// Sends a rate code together with lock time and relay count, both multiplied by the
        /// selected rate p and capped at 255 so each fits in a byte. SelectedItem is unboxed
        /// directly as uint, so the combo box items must be boxed uint values.
        /// </summary>
        private void btnChangeDisplayRate_Click(object sender, EventArgs e)
        {
            uint rateToSend;
            uint p = (uint)(cmbbxDRateIndex.SelectedItem);

            // Maps the rates 1, 2, 4, 5, 8, 10 and 20 to codes 0 to 6. Any other value falls back
            // to code 4 and also forces p to 8, so the scaling below matches the code that is
            // sent.
            switch (p)
            {
                case 1:
                    rateToSend = 0;
                    break;
                case 2:
                    rateToSend = 1;
                    break;
                case 4:
                    rateToSend = 2;
                    break;
                case 5:
                    rateToSend = 3;
                    break;
                case 8:
                    rateToSend = 4;
                    break;
                case 10:
                    rateToSend = 5;
                    break;
                case 20:
                    rateToSend = 6;
                    break;
                default:
                    p = 8;
                    rateToSend = 4;
                    break;
            }

            double t;
            try
            {
                // A non-empty text box wins; otherwise the label showing the current setting is
                // used. Example: 3 at p 10 gives 30, while 30 at p 20 gives 600 and is capped to
                // 255.
                if (txtbxLock_Time.Text != null && txtbxLock_Time.Text != "")
                    t = double.Parse(txtbxLock_Time.Text);
                else t = double.Parse(lblLockTime.Text);
                t = t * p;
                if (t > 255)
                    t = 255;
            }
            catch
            {
                // When parsing fails, 5 is used as the final byte value and is not multiplied by
                // p.
                t = 5;
            }

            double r;
            try
            {
                // Uses the same text-box-then-label order and the same cap as the lock time.
                // Example: 2 at p 5 sends 10.
                if (txtbxRel_Max_Cnt.Text != null && txtbxRel_Max_Cnt.Text != "")
                    r = double.Parse(txtbxRel_Max_Cnt.Text);
                else r = double.Parse(lblRelayTime.Text);
                r = r * p;
                if (r > 255)
                    r = 255;
            }
            catch
            {
                // On a parse failure 2 is sent unscaled, matching the lock-time fallback above.
                r = 2;
            }

            clsPacket pak = new clsPacket(CMD.PANEL_SET_DISPLAY_RATE);
            pak.data[0] = (byte)rateToSend;
            pak.data[1] = (byte)t;
            pak.data[2] = (byte)r;
            Common.SendPacket(pak);
        }

        #region Relay Controls
        /// <summary>
        /// Each relay byte and the warning byte use bits 0 to 6 for FDR, Exciter, Temp, Voltage,
        /// Current, Connection and Sync in that order. Example: relay 1 with only Temp and Sync
        /// checked gives r1 = 4 + 64 = 68 (0x44).
        /// </summary>
        private void btnSetRelays_Click(object sender, EventArgs e)
        {
            byte r1 = 0;
            byte r2 = 0;
            byte r3 = 0;
            byte w = 0;
            byte other = 0;
            if (checkboxRelay1FDR.Checked)
                r1 += 1;
            if (checkboxRelay1Exciter.Checked)
                r1 += 2;
            if (checkboxRelay1Temp.Checked)
                r1 += 4;
            if (checkboxRelay1Voltage.Checked)
                r1 += 8;
            if (checkboxRelay1Current.Checked)
                r1 += 16;
            if (checkboxRelay1Connection.Checked)
                r1 += 32;
            if (checkboxRelay1Sync.Checked)
                r1 += 64;
            if (checkboxRelay2FDR.Checked)
                r2 += 1;
            if (checkboxRelay2Exciter.Checked)
                r2 += 2;
            if (checkboxRelay2Temp.Checked)
                r2 += 4;
            if (checkboxRelay2Voltage.Checked)
                r2 += 8;
            if (checkboxRelay2Current.Checked)
                r2 += 16;
            if (checkboxRelay2Connection.Checked)
                r2 += 32;
            if (checkboxRelay2Sync.Checked)
                r2 += 64;
            if (checkboxRelay3FDR.Checked)
                r3 += 1;
            if (checkboxRelay3Exciter.Checked)
                r3 += 2;
            if (checkboxRelay3Temp.Checked)
                r3 += 4;
            if (checkboxRelay3Voltage.Checked)
                r3 += 8;
            if (checkboxRelay3Current.Checked)
                r3 += 16;
            if (checkboxRelay3Connection.Checked)
                r3 += 32;
            if (checkboxRelay3Sync.Checked)
                r3 += 64;
            if (checkboxWarningFDR.Checked)
                w += 1;
            if (checkboxWarningExciter.Checked)
                w += 2;
            if (checkboxWarningTemp.Checked)
                w += 4;
            if (checkboxWarningVoltage.Checked)
                w += 8;
            if (checkboxWarningCurrent.Checked)
                w += 16;
            if (checkboxWarningConnection.Checked)
                w += 32;
            if (checkboxWarningSync.Checked)
                w += 64;

            // Only bits 4, 5 and 6 of the last byte are used, for the polarity of relays 1, 2 and
            // 3; bits 0 to 3 stay zero.
            if (checkboxRelay1Polarity.Checked)
                other += 16;
            if (checkboxRelay2Polarity.Checked)
                other += 32;
            if (checkboxRelay3Polarity.Checked)
                other += 64;

            // Packet order is warning mask, relay 1, relay 2, relay 3, then polarity.
            clsPacket pak = new clsPacket(CMD.PANEL_SET_RELAYS);
            pak.data[0] = w;
            pak.data[1] = r1;
            pak.data[2] = r2;
            pak.data[3] = r3;
            pak.data[4] = other;
            Common.SendPacket(pak);
        }

        /// <summary>
        /// Fills the relay and warning check boxes from a reply; data must hold at least four
        /// bytes, and bit 7 of each byte is ignored. This layout differs from the one
        /// btnSetRelays_Click sends: relays 1 to 3 are bytes 0 to 2, the warning mask is byte 3,
        /// and no polarity byte is read.
        /// </summary>
        public void setRelaySettings(byte[] data)
        {
            if ((data[0] & 0x1) == 0x1)
                checkboxRelay1FDR.Checked = true;
            else checkboxRelay1FDR.Checked = false;
            if ((data[0] & 0x2) == 0x2)
                checkboxRelay1Exciter.Checked = true;
            else checkboxRelay1Exciter.Checked = false;
            if ((data[0] & 0x4) == 0x4)
                checkboxRelay1Temp.Checked = true;
            else checkboxRelay1Temp.Checked = false;
            if ((data[0] & 0x8) == 0x8)
                checkboxRelay1Voltage.Checked = true;
            else checkboxRelay1Voltage.Checked = false;
            if ((data[0] & 0x10) == 0x10)
                checkboxRelay1Current.Checked = true;
            else checkboxRelay1Current.Checked = false;
            if ((data[0] & 0x20) == 0x20)
                checkboxRelay1Connection.Checked = true;
            else checkboxRelay1Connection.Checked = false;
            if ((data[0] & 0x40) == 0x40)
                checkboxRelay1Sync.Checked = true;
            else checkboxRelay1Sync.Checked = false;
            if ((data[1] & 0x1) == 0x1)
                checkboxRelay2FDR.Checked = true;
            else checkboxRelay2FDR.Checked = false;
            if ((data[1] & 0x2) == 0x2)
                checkboxRelay2Exciter.Checked = true;
            else checkboxRelay2Exciter.Checked = false;
            if ((data[1] & 0x4) == 0x4)
                checkboxRelay2Temp.Checked = true;
            else checkboxRelay2Temp.Checked = false;
            if ((data[1] & 0x8) == 0x8)
                checkboxRelay2Voltage.Checked = true;
            else checkboxRelay2Voltage.Checked = false;
            if ((data[1] & 0x10) == 0x10)
                checkboxRelay2Current.Checked = true;
            else checkboxRelay2Current.Checked = false;
            if ((data[1] & 0x20) == 0x20)
                checkboxRelay2Connection.Checked = true;
            else checkboxRelay2Connection.Checked = false;
            if ((data[1] & 0x40) == 0x40)
                checkboxRelay2Sync.Checked = true;
            else checkboxRelay2Sync.Checked = false;
            if ((data[2] & 0x1) == 0x1)
                checkboxRelay3FDR.Checked = true;
            else checkboxRelay3FDR.Checked = false;
            if ((data[2] & 0x2) == 0x2)
                checkboxRelay3Exciter.Checked = true;
            else checkboxRelay3Exciter.Checked = false;
            if ((data[2] & 0x4) == 0x4)
                checkboxRelay3Temp.Checked = true;
            else checkboxRelay3Temp.Checked = false;
            if ((data[2] & 0x8) == 0x8)
                checkboxRelay3Voltage.Checked = true;
            else checkboxRelay3Voltage.Checked = false;
            if ((data[2] & 0x10) == 0x10)
                checkboxRelay3Current.Checked = true;
            else checkboxRelay3Current.Checked = false;
            if ((data[2] & 0x20) == 0x20)
                checkboxRelay3Connection.Checked = true;
            else checkboxRelay3Connection.Checked = false;
            if ((data[2] & 0x40) == 0x40)
                checkboxRelay3Sync.Checked = true;
            else checkboxRelay3Sync.Checked = false;

            checkboxWarningFDR.Checked = ((data[3] & 0x1) == 0x1);
            checkboxWarningExciter.Checked = ((data[3] & 0x2) == 0x2);
            checkboxWarningTemp.Checked = ((data[3] & 0x4) == 0x4);
            checkboxWarningVoltage.Checked = ((data[3] & 0x8) == 0x8);
            checkboxWarningCurrent.Checked = ((data[3] & 0x10) == 0x10);
            checkboxWarningConnection.Checked = ((data[3] & 0x20) == 0x20);
            checkboxWarningSync.Checked = ((data[3] & 0x40) == 0x40);
        }
        #endregion

        #region Panel Scale Setting
        /// <summary>
        /// Reads PANEL_SCALE but does not change it, so the byte sent (0 when set, 8 when clear)
        /// depends on whatever last updated that flag.
        /// </summary>
        private void btnPanelScale_Click(object sender, EventArgs e)
        {
            if (PANEL_SCALE)
            {
                clsPacket pak = new clsPacket(CMD.PANEL_SET_ZERO_SCALE);
                pak.data[0] = 0;
                Common.SendPacket(pak);
            }
            else
            {
                clsPacket pak = new clsPacket(CMD.PANEL_SET_ZERO_SCALE);
                pak.data[0] = 8;
                Common.SendPacket(pak);
            }
        }
        #endregion

        #region Panel Resistance Commands

        private void btnSetPanelResistance_Click(object sender, EventArgs e)
        {
            BeginSettingPanelResistanceAndWarnings();
        }
        /// <summary>
        /// Does nothing in SR_DIRECT mode. Otherwise it enters SETTING_PANEL_RESISTANCE, resets
        /// Common.counter and asks the panel to stop streaming. The warnings button uses this same
        /// entry point, so both flows start from the same mode and counter.
        /// </summary>
        public void BeginSettingPanelResistanceAndWarnings()
        {
            if (Common.getMode() != PROGRAM_STATE.SR_DIRECT)
            {
                Common.setMode(PROGRAM_STATE.SETTING_PANEL_RESISTANCE);
                Common.counter = 0;
                PanelStopData();
            }
        }
        /*
         * Function Name: setpanelResistance 
         * Description: This function sets the baseline resistance of the panel to the value entered by the user,
         *              or to the panel's present value when no valid entry is given.
         * Inputs: None
         * Return Values: None
         */
        public void setpanelResistance()
        {
            int curr = Common.syncrite.config.GetMaxCurrent();
            ushort decPart;
            byte wholePart;
            double userInput;

            ushort intPart = 0;

            // Packet 0 has 68 data bytes: byte 0 is the packet index, bytes 1 to 3 hold the
            // resistance, and bytes 4 to 67 hold 32 two-byte table entries.
            pakArray[0] = new clsPacket(CMD.PANEL_SET_R25);
            pakArray[0].SetLen(68);    // The number of data samples   
            pakArrayIndex = 0;

            // The table steps current from getIMin toward getIWarning in iRange/1024 increments.
            // iIndex keeps counting across every packet, so each entry uses the next step.
            double maxI = Common.panel.getIWarning();
            double minI = Common.panel.getIMin();
            double iRange = maxI - minI;
            int iIndex = 0;

            try
            {
                // The entry is rounded to four decimals. An empty or non-numeric entry falls
                // through to the panel's stored value, for example getR25I 12 and getR25D 3456
                // give 12.3456.
                userInput = Math.Round(Double.Parse(txtbxPanelResistance.Text), 4);
            }
            catch
            {
                try
                {
                    userInput = Math.Round(Common.panel.getR25I() + (Common.panel.getR25D() / 10000.0), 4);
                }
                catch
                {
                    // Reached only when the stored value cannot be read either; it returns without
                    // calling PanelSendData.
                    MessageBox.Show("Resistance must be a numerical value between 0.0001 and 255.9999", "Number formatting Error");
                    return;
                }

            }
            if (userInput > 255.9999 || userInput <= 0)
            {
                MessageBox.Show("Resistance must be a numerical value between 0.0001 and 255.9999", "Number formatting Error");
                PanelSendData();   // streams again; the panel's answer ends SETTING_PANEL_RESISTANCE
            }
            else
            {
                // The byte cast drops the fraction, and decPart holds the remainder in
                // ten-thousandths. Example: 12.3456 splits into wholePart 12 and a remainder of
                // 0.3456 scaled by 10000. Because the upper bound is 255.9999, wholePart always
                // fits in a byte.
                wholePart = (byte)(userInput);
                try
                {
                    decPart = (ushort)(Math.Round(userInput - wholePart, 4) * 10000);
                }
                catch
                {
                    decPart = 0;
                }
                pakArray[0].data[0] = 0;
                pakArray[0].data[1] = wholePart;
                // The resistance fraction goes MSB first, while the table entries below go LSB
                // first.
                pakArray[0].data[2] = Common.GET_MSB_16(decPart);
                pakArray[0].data[3] = Common.GET_LSB_16(decPart);

                double setI;
                for (int i = 4; i < pakArray[0].GetLen(); i += 2)
                {
                    setI = minI + (iRange / 1024) * iIndex;
                    // Each entry is 259.5 / (resistance × current) in a fixed-point form with 10
                    // fractional bits, rounded. Example: resistance 10 and setI 50 give 259.5 /
                    // 500 × 1024 = 531.46, which is sent as 531.
                    intPart = (ushort)Math.Round(259.5 / (userInput * setI) * Math.Pow(2, 10));
                    iIndex++;
                    pakArray[0].data[i] = Common.GET_LSB_16(intPart);
                    pakArray[0].data[i + 1] = Common.GET_MSB_16(intPart);
                }
                // The later packets put their own index in byte 0 and start table entries at byte
                // 1. They take their length from the clsPacket constructor rather than from
                // SetLen.
                for (int i = 1; i < pakArray.Length; i++)
                {
                    pakArray[i] = new clsPacket(CMD.PANEL_SET_R25);
                    pakArray[i].data[0] = (byte)i;
                    for (int j = 1 /* first index is which packet we are on*/ ; j < pakArray[i].GetLen(); j += 2)
                    {
                        setI = minI + (iRange / 1024) * iIndex;
                        intPart = (ushort)Math.Round(259.5 / (userInput * setI) * Math.Pow(2, 10));
                        iIndex++;
                        pakArray[i].data[j] = Common.GET_LSB_16(intPart);
                        pakArray[i].data[j + 1] = Common.GET_MSB_16(intPart);
                    }
                }

                // Only the packet at pakArrayIndex is sent here, and nothing in this method
                // advances the index past 0.
                pakArrayIndex = 0;
                sendPanelResist();
            }

        }

        /// <summary>
        /// Thread.Sleep blocks the calling thread for 50 ms before each send. When this runs from a
        /// UI handler, the form stops responding for that time.
        /// </summary>
        public void sendPanelResist()
        {
            System.Threading.Thread.Sleep(50);
            Common.SendPacket(pakArray[pakArrayIndex]);
        }
        #endregion

        /// <summary>
        /// Acts only when the free-run button becomes checked; unchecking it or checking another
        /// trigger option does nothing here.
        /// </summary>
        private void radbtnTrigPos_CheckedChanged(object sender, EventArgs e)
        {
            if (radbtnTrigFreerun.Checked)
            {
                trig.SetTrigState(TRIG_STATE.FREE_RUN);
                PlotReset_Stream();
                tabcheck = true;
            }
        }

        public void getTime()
        {
            clsPacket pak = new clsPacket(CMD.PC_GET_TIME);
            // The request is addressed to the main micro through DEST_MAIN.
            pak.SetMicro(DEST_BIT.DEST_MAIN);
            Common.SendPacket(pak);
        }
        private void btnGetTime_Click(object sender, EventArgs e)
        {
            getTime();
        }

        private void btnCancelRequest_Click(object sender, EventArgs e)
        {
            // Only sets the flag; this handler does not stop any work itself.
            CANCEL_REQUEST = true; 
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // Toggles: a stopped sampling rate resumes, and any other rate stops.
            if (Common.syncrite.config.ReturnSamplingRate() == enumSamplingRate.RATE_STOPPED)
                resumeStreaming();
            else stopStreaming();
        }

        public void stopStreaming()
        {
            // Stopping is sent as the wireless module's maximum rate set to RATE_STOPPED.
            clsPacket pak = new clsPacket(CMD.PC_SET_MAX_WL_RATE);
            pak.SetMicro(DEST_BIT.DEST_WL);
            pak.data[0] = (byte)enumSamplingRate.RATE_STOPPED;
            Common.SendPacket(pak);
        }
        public void resumeStreaming()
        {
            clsPacket pak = new clsPacket(CMD.PC_SET_MAX_WL_RATE);
            pak.SetMicro(DEST_BIT.DEST_WL);
            // Resumes at the rate that config reports as previous, not at a fixed default.
            pak.data[0] = (byte)Common.syncrite.config.ReturnPreviousRate();
            Common.SendPacket(pak);
        }

        private void btnProcessData_Click(object sender, EventArgs e)
        {
            // Neither branch changes panelStreamingData, so the toggle depends on that flag being
            // updated when the panel answers.
            if (!panelStreamingData)
            {
                PanelSendData();
            }
            else
            {
                PanelStopData();
            }
        }
        public void PanelSendData()
        {
            clsPacket pak = new clsPacket(CMD.PANEL_SET_STREAMING);
            // Byte 0 of PANEL_SET_STREAMING is 1 to start and 0 to stop; PanelStopData sends the
            // same command with 0.
            pak.data[0] = 1;
            Common.SendPacket(pak);
        }

        public void PanelStopData()
        {
            clsPacket pak = new clsPacket(CMD.PANEL_SET_STREAMING);
            pak.data[0] = 0;
            Common.SendPacket(pak);
        }

        private void cmbbxStreamingOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is cast straight to the enum, so the combo items must follow the enum
            // order; with nothing selected the index is -1. The start and long combos below follow
            // the same rule.
            streamMode = (STREAM_MODE)cmbbxStreamingOptions.SelectedIndex;
            PlotReset_Stream();
        }

        private void cmbbxStartOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            startMode = (START_MODE)cmbbxStartOptions.SelectedIndex;
            setChartStartDivisions();
        }

        private void cmbbxLongOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            longMode = (LONG_MODE)cmbbxLongOptions.SelectedIndex;
            setChartLongDivisions();
        }

        private void btnSetHysteresis_Click(object sender, EventArgs e)
        {
            SetHysteresis();
        }

        /// <summary>
        /// Resends the warning packet with the panel's stored voltage, current and standard values
        /// and a new hysteresis. Stray characters stop with a message, while signs and fractions
        /// are absorbed: "-3.6" becomes 4.
        /// </summary>
        public void SetHysteresis()
        {
            int userHysteresis;
            try
            {
                userHysteresis = (int)(Math.Round(Math.Abs(Double.Parse(txtbxHysteresis.Text))));
            }
            catch
            {
                MessageBox.Show("Invalid entry for hysteresis. Value must be numerical.");
                return;
            }

            ushort tenBitV, tenBitI, warningL, warningH;
            byte i_min = Common.panel.getIMin();
            // Example: getIWarning 100 and i_min 36 give 64/64 × 16384 = 16384.
            ushort i_stdDiv = (ushort)((64.0 / (Common.panel.getIWarning() - i_min)) * Math.Pow(2, 14));

            // Example: getTHWarning 60 and getTLWarning 50 give temp 110, and hysteresis 4 then
            // sends warningH 114 and warningL 106.
            double temp = Common.panel.getTHWarning() + Common.panel.getTLWarning();

            // Voltage and current go out with four fractional bits (×16). Example: 250.5 becomes
            // 4008.
            tenBitV = (ushort)Math.Round(Common.panel.getVWarning() * 16, 0);
            tenBitI = (ushort)Math.Round(Common.panel.getIWarning() * 16, 0);
            warningH = (ushort)(temp + userHysteresis);
            warningL = (ushort)(temp - userHysteresis);

            clsPacket pak = new clsPacket(CMD.PANEL_SET_WARNINGS);
            pak.data[0] = (byte)((tenBitV >> 8) & 0xFF);
            pak.data[1] = (byte)(tenBitV & 0xFF);
            pak.data[2] = (byte)((tenBitI >> 8) & 0xFF);
            pak.data[3] = (byte)(tenBitI & 0xFF);
            pak.data[4] = (byte)((warningH >> 8) & 0xFF);
            pak.data[5] = (byte)(warningH & 0xFF);
            pak.data[6] = (byte)((warningL >> 8) & 0xFF);
            pak.data[7] = (byte)(warningL & 0xFF);
            pak.data[8] = (byte)((Common.panel.getExcSTD() >> 8) & 0xFF);
            pak.data[9] = (byte)(Common.panel.getExcSTD() & 0xFF);
            pak.data[10] = (byte)((i_stdDiv >> 8) & 0xFF);
            pak.data[11] = (byte)(i_stdDiv & 0xFF);
            pak.data[12] = i_min;

            Common.SendPacket(pak);
        }

        /*
         * Function Name: btnSetPanelWarnings_Click 
         * Description: This button sets the warning thresholds for all of the device warnings
         * Inputs: Void
         * Output: Void
         */
        private void btnSetPanelWarnings_Click(object sender, EventArgs e)
        {
            BeginSettingPanelResistanceAndWarnings();
        }

        /// <summary>
        /// Builds the warning packet from the text boxes. Each field that fails to parse takes the
        /// panel's stored value instead, and each parsed value is clamped to its range.
        /// </summary>
        public void setPanelWarnings()
        {
            ushort tenBitV, tenBitI, warningL, warningH, iStdDiv;
            byte i_min;
            double userVMax, userIMax, userTHigh, userTLow, userTemp;
            try
            {
                userVMax = double.Parse(txtbxPanelVoltageMax.Text);
                if (userVMax < 0)
                    userVMax = 0.0;
                // 4095.9375 × 16 = 65535, so this cap keeps the ×16 value below within a ushort.
                if (userVMax > 4095.9375)
                    userVMax = 4095.9375;
            }
            catch
            {
                userVMax = Common.panel.getVWarning();
            }
            try
            {
                userIMax = double.Parse(txtbxPanelCurrMax.Text);
                // The current entry is raised to at least 40, while the minimum current below is
                // clamped to 20–250. Together they make the 20-unit gap check possible at the
                // defaults.
                if (userIMax < 40)
                    userIMax = 40.0;
                if (userIMax > 4095.9375)
                    userIMax = 4095.9375;
            }
            catch
            {
                userIMax = Common.panel.getIWarning();
            }


            try
            {
                // byte.Parse throws for negatives or values above 255, so those entries take the
                // stored minimum current instead of the clamp.
                i_min = byte.Parse(txtbxMinCurrent.Text);
                if (i_min < 20)
                    i_min = 20;
                if (i_min > 250)
                    i_min = 250;
            }
            catch
            {
                i_min = Common.panel.getIMin();
            }
            // Example: IMax 40 with i_min 21 is rejected, while i_min 20 passes. The check also
            // keeps the divisor at 20 or more, so iStdDiv stays at or below 64/20 × 16384 =
            // 52428.8 and fits a ushort.
            if (userIMax - i_min < 20)
            {
                MessageBox.Show("Current Warning must be at least 20 greater than Minimum Current.");
                Common.counter = 1;   // nothing to set: stream again and end SETTING_PANEL_RESISTANCE
                PanelSendData();
            }
            else
            {
                iStdDiv = (ushort)((64.0 / (userIMax - i_min)) * Math.Pow(2, 14));
                double hysteresis = Common.panel.getHysteresis();
                // With no valid temperature entry, the midpoint of the stored high and low
                // thresholds is used.
                bool Tspecified = double.TryParse(txtbxPanelTempMax.Text, out userTemp);
                if (!Tspecified)
                    userTemp = (Common.panel.getTHWarning() + Common.panel.getTLWarning()) / 2.0;

                // Rounds to the nearest 0.5, with Math.Round sending exact midpoints to even.
                // Example: temperature 60 and hysteresis 5 give 62.5 and 57.5, which are sent as
                // 125 and 115 after ×2.
                userTHigh = (Math.Round((userTemp + (hysteresis / 2)) * 2) / 2);
                // The 0 to 32767.5 range doubles to at most 65535, which fits the ushort below.
                if (userTHigh < 0)
                    userTHigh = 0.0;
                else if (userTHigh > 32767.5)
                    userTHigh = 32767.5;
                userTLow = Math.Round((userTemp - (hysteresis / 2.0)) * 2) / 2.0;
                if (userTLow < 0)
                    userTLow = 0.0;
                else if (userTLow > 32767.5)
                    userTLow = 32767.5;
                tenBitV = (ushort)Math.Round(userVMax * 16, 0);
                tenBitI = (ushort)Math.Round(userIMax * 16, 0);
                warningH = (ushort)(userTHigh * 2);
                warningL = (ushort)(userTLow * 2);
                clsPacket pak = new clsPacket(CMD.PANEL_SET_WARNINGS);
                pak.data[0] = (byte)((tenBitV >> 8) & 0xFF);
                pak.data[1] = (byte)(tenBitV & 0xFF);
                pak.data[2] = (byte)((tenBitI >> 8) & 0xFF);
                pak.data[3] = (byte)(tenBitI & 0xFF);
                pak.data[4] = (byte)((warningH >> 8) & 0xFF);
                pak.data[5] = (byte)(warningH & 0xFF);
                pak.data[6] = (byte)((warningL >> 8) & 0xFF);
                pak.data[7] = (byte)(warningL & 0xFF);
                pak.data[8] = (byte)((Common.panel.getExcSTD() >> 8) & 0xFF);
                pak.data[9] = (byte)(Common.panel.getExcSTD() & 0xFF);
                pak.data[10] = (byte)((iStdDiv >> 8) & 0xFF);
                pak.data[11] = (byte)(iStdDiv & 0xFF);
                pak.data[12] = i_min;
                Common.SendPacket(pak);
            }
        }
        #endregion
        #region Auxillary Connection Functions
        private void btnIQ_Click(object sender, EventArgs e)
        {
            // Controls are disabled before the scan starts; ScanForDevices is left to restore
            // them.
            DisableAllControls();
            ScanForDevices();
        }

        private void btnReboot_Click(object sender, EventArgs e)
        {
            RebootPanelWirelessModule();
        }

        #endregion
        #endregion
        #region Settings Functions
        #region Panel Analog Scaling
        /// <summary>
        /// Outside SR_DIRECT, the request is deferred: the mode becomes MISC, Common.counter
        /// resets, PC_GET_MAX_WL_RATE is stored as pending and streaming is stopped first. In
        /// SR_DIRECT the rate is requested directly.
        /// </summary>
        private void btnGetMaxRate_Click(object sender, EventArgs e)
        {
            if (Common.getMode() != PROGRAM_STATE.SR_DIRECT)
            {
                Common.setMode(PROGRAM_STATE.MISC);
                Common.counter = 0;
                Common.pending_cmd = CMD.PC_GET_MAX_WL_RATE;
                PanelStopData();
            }
            else
            {
                Common.syncrite.requestMaxRate();
            }
        }

        /// <summary>
        /// Sends new current scaling and keeps the voltage pair from Common.panel, so only the
        /// current half changes. Any exception in the block, including a parse failure of either
        /// box, ends in the one message below.
        /// </summary>
        private void btnCurrentMultiplier_Click(object sender, EventArgs e)
        {
            try
            {
                float im = float.Parse(txtbxCurrentMultiplier.Text);
                if (im == 0)
                {
                    MessageBox.Show("Invalid entry. Current multiplier cannot be 0.");
                    return;
                }
                float io = float.Parse(txtbxCurrentOffset.Text);
                // The multiplier becomes 16.16 fixed point, for example 1.5 becomes 98304.
                int i_m = (int)(im * Math.Pow(2, 16));
                // The offset is scaled by the multiplier, by 2048 over the maximum current and by
                // 2^20. Example: offset 2, multiplier 1 and maximum current 2048 give 2097152.
                int i_o = (int)((io * im) * 2048.0f / Common.syncrite.config.GetMaxCurrent() * Math.Pow(2, 20));
                clsPacket pak = new clsPacket(CMD.PANEL_SET_OUTPUT_SCALING);
                // The packet holds four 32-bit values: voltage multiplier, voltage offset, current
                // multiplier and current offset, at offsets 0, 4, 8 and 12.
                Common.GET_BYTES_32(Common.panel.getVM()).CopyTo(pak.data, 0);
                Common.GET_BYTES_32(Common.panel.getVB()).CopyTo(pak.data, 4);
                Common.GET_BYTES_32(i_m).CopyTo(pak.data, 8);
                Common.GET_BYTES_32(i_o).CopyTo(pak.data, 12);
                Common.SendPacket(pak);
            }
            catch
            {
                MessageBox.Show("Invalid entry. Values for both multiplier and offset are needed.");
            }
        }

        /// <summary>
        /// The mirror of btnCurrentMultiplier_Click: it replaces the voltage pair and resends the
        /// stored current pair.
        /// </summary>
        private void btnVoltageMultiplier_Click(object sender, EventArgs e)
        {
            try
            {
                float vm = float.Parse(txtbxVoltageMultiplier.Text);
                if (vm == 0)
                {
                    MessageBox.Show("Invalid entry. Voltage multiplier cannot be 0.");
                    return;
                }
                float vo = float.Parse(txtbxVoltageOffset.Text);
                int v_m = (int)(-vm * Common.K * 2.048 * Math.Pow(2, 16));
                // 2^16 × 2^4 is 2^20 in total. Example: offset 0 and multiplier 1 give 2.5 × 2.048
                // × 1048576 = 5368709.12, sent as 5368709.
                int v_o = (int)((vo + 2.5f) * 2.048 * vm * Math.Pow(2, 16) * Math.Pow(2, 4));

                clsPacket pak = new clsPacket(CMD.PANEL_SET_OUTPUT_SCALING);
                Common.GET_BYTES_32(v_m).CopyTo(pak.data, 0);
                Common.GET_BYTES_32(v_o).CopyTo(pak.data, 4);
                Common.GET_BYTES_32(Common.panel.getIM()).CopyTo(pak.data, 8);
                Common.GET_BYTES_32(Common.panel.getIB()).CopyTo(pak.data, 12);
                Common.SendPacket(pak);
            }
            catch
            {
                MessageBox.Show("Invalid entry. Values for both multiplier and offset are needed.");
            }
        }

        /// <summary>
        /// Sends the fixed voltage multiplier with a zero voltage offset, and a current multiplier
        /// of 65536, which is 1.0 in 16.16 fixed point.
        /// </summary>
        private void btnRestoreVIDefaults_Click(object sender, EventArgs e)
        {
            int v_m = (int)(-0.9561901855468751 * Math.Pow(2, 16));
            int v_o = 0;
            int i_m = (int)(1 * Math.Pow(2, 16));
            // The numerator is 0, so for any nonzero maximum current this evaluates to 0.
            int i_o = (int)((0f / Common.syncrite.config.GetMaxCurrent()) * Math.Pow(2, 20));
            clsPacket pak = new clsPacket(CMD.PANEL_SET_OUTPUT_SCALING);
            Common.GET_BYTES_32(v_m).CopyTo(pak.data, 0);
            Common.GET_BYTES_32(v_o).CopyTo(pak.data, 4);
            Common.GET_BYTES_32(i_m).CopyTo(pak.data, 8);
            Common.GET_BYTES_32(i_o).CopyTo(pak.data, 12);

            Common.SendPacket(pak);
        }

        /// <summary>
        /// Inverts the packed scaling back into the Common globals and then refreshes the labels.
        /// Example: IM 98304 gives a current multiplier of 1.5.
        /// </summary>
        public void setVIScaleValuesFromPanel(int VM, int VO, int IM, int IO)
        {
            Common.VOLT_MULTIPLIER = VM / (2.048f * (float)Math.Pow(2, 16));
            Common.VOLT_OFFSET = VO / ((Common.VOLT_MULTIPLIER * (float)Math.Pow(2, 20) * 2.048f)) - 2.5f;
            Common.CURRENT_MULTIPLIER = IM / (float)Math.Pow(2, 16);
            // Undoes the offset packing in btnCurrentMultiplier_Click. Example: IO 2097152,
            // multiplier 1 and maximum current 2048 give 2097152 × 2048 / (2048 × 1048576) = 2.
            Common.CURRENT_OFFSET = (float)IO * Common.syncrite.config.GetMaxCurrent() / ((Common.CURRENT_MULTIPLIER) * (2048.0f * (float)Math.Pow(2, 20)));
            fillVIValues();
        }

        /// <summary>
        /// "0.####" shows at most four decimals and drops trailing zeros, so 1.5 is shown as "1.5".
        /// </summary>
        private void fillVIValues()
        {
            lblVoltageMultiplier.Text = (-Common.VOLT_MULTIPLIER / Common.K).ToString("0.####");
            lblVoltageOffset.Text = ((-Common.VOLT_OFFSET - 2.5f) * Common.K - 2.5f).ToString("0.####");
            lblCurrentMultiplier.Text = Common.CURRENT_MULTIPLIER.ToString("0.####");
            lblCurrentOffset.Text = (Common.CURRENT_OFFSET).ToString("0.####");
        }
        #endregion

        #region Graph Disabling/Enabling Commands



        /// <summary>
        /// startUpEnable re-enables all of these except btnSetPanelResistance, which is re-enabled
        /// only in leaveSRMode.
        /// </summary>
        public void startUpDisable()
        {
            disableButton(btnSetPanelResistance);
            disableButton(btnGetMaxRate);
            disableButton(btnInvertCurrent);
            disableButton(btnProcessData);
            disableButton(btnSetPanelWarnings);
            disableButton(btnGetStartData);
            disableButton(btnGetSelLongPages);
            disableButton(btnGetStartTimes);
        }

        public void startUpEnable()
        {
            enableButton(btnGetMaxRate);
            enableButton(btnInvertCurrent);
            enableButton(btnProcessData);
            enableButton(btnSetPanelWarnings);
            enableButton(btnGetStartData);
            enableButton(btnGetSelLongPages);
            enableButton(btnGetStartTimes);
        }
        #endregion

        #region Miscellaneous Button Event Handlers
        /// <summary>
        /// Any change of selection disables the export button for that list; neither handler
        /// enables it again.
        /// </summary>
        private void lstboxLongs_SelectedIndexChanged(object sender, EventArgs e)
        {
            disableButton(btnExportLongToFile);
        }

        private void lstboxStarts_SelectedIndexChanged(object sender, EventArgs e)
        {
            disableButton(btnExportStartToFile);
        }
        #endregion

        #region Mode Toggle Function Calls
        public void disableModeButtons()
        {
        }

        public void enableModeButtons()
        {
        }
        #endregion
        #endregion
        #region SR Mode Functions

        /// <summary>
        /// Opens the remote-address and connect controls and closes every panel configuration,
        /// scaling and reset control. Device info, rate and page requests stay open. timer.Interval
        /// is set to 350, and leaveSRMode does not change it back.
        /// </summary>
        public void enterSRMode()
        {
            enableButton(btnSetRemoteAddress);
            enableButton(btnEstablishConnection);
            disableButton(btnSaveSRDataToPanel);
            disableButton(btnGetSRDataFromPanel);

            disableButton(btnSetPanelResistance);
            disableButton(btnSetPanelWarnings);
            disableButton(btnGetPanelConfig);
            disableButton(btnSavePanelDisplay);
            disableButton(btnSetRelays);
            disableButton(btnPanelReset);
            disableButton(btnPanelFactoryReset);
            disableButton(btnPanelScale);
            disableButton(btnSetHysteresis);
            disableButton(btnChangeDisplayRate);
            disableButton(btnClearFaults);
            disableButton(btnIQ);
            disableButton(btnReboot);

            disableButton(btnCurrentMultiplier);
            disableButton(btnVoltageMultiplier);
            disableButton(btnRestoreVIDefaults);

            disableButton(btnProcessData);
            disableCheckBox(checkboxPanelLight);
            disableTrackBar(trackbarContrast);

            disableButton(btnRateToggle);

            disableButton(btnResetAndScan);
            disableButton(btnRebootSystem);
            disableButton(btnPanelReset);

            enableButton(btnGetDevInfo);
            enableButton(btnBTSetMaxRate);
            enableButton(btnGetMaxRate);

            enableButton(btnGetStartTimes);
            enableButton(btnGetStartData);
            enableButton(btnGetSelLongPages);

            enableButton(btnInvertCurrent);

            disableButton(btnSetNumRepeaters);
            disableTextBox(txtbxNumRepeaters);

            disableButton(btnExcSTD);
            disableTextBox(txtbxExcSTD);
            timer.Interval = 350;
        }

        /// <summary>
        /// Reverses most of enterSRMode and also opens the trigger, archive and repeater controls.
        /// btnRateToggle, btnBTSetMaxRate and btnGetMaxRate are left as they were.
        /// </summary>
        public void leaveSRMode()
        {

            enableButton(btnSaveSRAddressInfo);
            enableButton(btnTrigSetCommit);
            enableButton(btnForceTrig);
            enableButton(btnSelBaseName);
            enableButton(btnOpenTrigFile);
            enableButton(btnArchiveSettings);
            enableButton(btnSetNumRepeaters);
            enableTextBox(txtbxNumRepeaters);

            disableButton(btnSetRemoteAddress);
            disableButton(btnEstablishConnection);
            enableButton(btnSaveSRDataToPanel);
            enableButton(btnGetSRDataFromPanel);

            enableButton(btnSetPanelResistance);
            enableButton(btnSetPanelWarnings);
            enableButton(btnGetPanelConfig);
            enableButton(btnSavePanelDisplay);
            enableButton(btnSetRelays);
            enableButton(btnPanelReset);
            enableButton(btnPanelFactoryReset);
            enableButton(btnPanelScale);
            enableButton(btnSetHysteresis);
            enableButton(btnChangeDisplayRate);
            enableButton(btnClearFaults);
            enableButton(btnIQ);
            enableButton(btnReboot);
            enableButton(btnCurrentMultiplier);
            enableButton(btnVoltageMultiplier);
            enableButton(btnRestoreVIDefaults);
            enableButton(btnInvertCurrent);

            enableButton(btnProcessData);
            enableCheckBox(checkboxPanelLight);
            enableTrackBar(trackbarContrast);

            enableButton(btnGetDevInfo);

            enableButton(btnGetStartData);
            enableButton(btnGetSelLongPages);
            enableButton(btnGetStartTimes);

            enableButton(btnResetAndScan);
            enableButton(btnRebootSystem);
            enableButton(btnPanelReset);

            enableButton(btnExcSTD);
            enableTextBox(txtbxExcSTD);
        }

        /// <summary>
        /// Closes the page-request buttons, both lists and the scroll button; enableRawDataPage
        /// reopens exactly the same set.
        /// </summary>
        public void disableRawDataPage()
        {
            disableButton(btnGetStartData);
            disableButton(btnGetStartTimes);
            disableButton(btnGetSelLongPages);
            disableListBox(lstboxStarts);
            disableListBox(lstboxLongs);
            disableButton(btnScrollToRecordedPage);
        }


        public void enableRawDataPage()
        {
            enableButton(btnGetStartData);
            enableButton(btnGetStartTimes);
            enableButton(btnGetSelLongPages);
            enableListBox(lstboxStarts);
            enableListBox(lstboxLongs);
            enableButton(btnScrollToRecordedPage);
        }

        /// <summary>
        /// Covers only the three page-request buttons and leaves the lists as they are.
        /// </summary>
        public void disablePageRequests()
        {
            disableButton(btnGetStartData);
            disableButton(btnGetStartTimes);
            disableButton(btnGetSelLongPages);
        }
        public void enablePageRequests()
        {
            enableButton(btnGetStartData);
            enableButton(btnGetStartTimes);
            enableButton(btnGetSelLongPages);
        }
        /// <summary>
        /// Turns off the device, repeater, page, rate and counter requests, but turns btnRateToggle
        /// on. enablePanelSRControls also turns it on, so it ends up enabled either way.
        /// </summary>
        public void disablePanelSRControls()
        {
            disableButton(btnGetDevInfo);
            disableButton(btnSetNumRepeaters);
            disableButton(btnGetStartData);
            disableButton(btnGetStartTimes);
            disableButton(btnGetSelLongPages);
            disableButton(btnGetMaxRate);
            disableButton(btnBTSetMaxRate);
            disableButton(btnGetCounters);
            enableButton(btnRateToggle);
        }

        public void enablePanelSRControls()
        {
            enableButton(btnGetDevInfo);
            enableButton(btnSetNumRepeaters);
            enableButton(btnGetStartData);
            enableButton(btnGetStartTimes);
            enableButton(btnGetSelLongPages);
            enableButton(btnGetMaxRate);
            enableButton(btnBTSetMaxRate);
            enableButton(btnGetCounters);
            enableButton(btnRateToggle);
        }

        #endregion
    }
}
