/*
 * Dispatches every received packet to a handler chosen by the shared mode, and keeps the static
 * state those handlers share. Each handler first compares the received checksum with the computed
 * one and resends lastPacket on a mismatch. It then moves a multi-step exchange with the syncrite
 * device or the panel forward: it stores the reply, often bumps counter, stops the response timer
 * and sends the next request. Outgoing packets go through SendPacket or retryPacket, which record
 * lastPacket and count resends in the form's attemptCounter against MAX_ATTEMPTS. pending_cmd and
 * pending_pkt carry a deferred action from one reply to a later one. The display helpers copy the
 * decoded values into form labels and list boxes, and setMode keeps the buttons and status text in
 * step with mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Globalization;
using System.Threading;




namespace NordaLia
{
    /// <summary>
    /// Compared with bit 3 of the first data byte of a PANEL_SEND_CONNECTION reply, which the
    /// StartingUp and Idle handlers extract as (data[0] &gt;&gt; 3) &amp; 1.
    /// </summary>
    public enum SR_AVAIL { SR_NOT_AVAIL = 0, SR_AVAIL = 1 };

    /// <summary>
    /// All members are static, so every handler and display helper reads and writes the same mode,
    /// counter, pending command, port and device objects.
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// Four times BT_BAUDRATE: 115200 × 4 = 460800 baud.
        /// </summary>
        public static readonly int USB_BAUDRATE = 115200 * 4;
        public static readonly int BT_BAUDRATE = 115200;

        public const int PAK_MORE_DATA_BIT = 7;
        public const int PAK_OVERHEAD_BYTES = 6;
        public const int PAK_PAGE_DATA_OFFSET = 2;

        public const int CSV_FILE_TYPE = 0;
        public const int CSV_FILE_STARTS_RATE = 1;
        public const int CSV_FILE_STARTS_PD_INDEX = 2;
        public const int CSV_FILE_STARTS_PU_INDEX = 3;
        public const int CSV_FILE_OFFSET_STARTS = 5;
        public const int CSV_FILE_OFFSET_LONGS = 3;
        public const int CSV_FILE_OFFSET_CONT = 3;

        /// <summary>
        /// Equals PTS_PER_PAGE (264) times BYTES_PER_SAMPLE (4).
        /// </summary>
        public const int PAGE_BYTES = 1056;
        public const int STR_MAX_BYTES = 768;
        public const int BYTES_PER_SAMPLE = 4;
        public const int BYTES_PER_STREAMING_SAMPLE = 5;

        /// <summary>
        /// Equal to 1/16.
        /// </summary>
        public const double PANEL_MULTIPLIER = .0625;
        /// <summary>
        /// Divisor in CalcStartPeriod: a sampling-rate enum value n gives a period of n / 6000
        /// seconds, so a value of 6 gives 1 ms.
        /// </summary>
        public const int FULL_RATE = 6000;
        public const int BT_ADDR_LEN = 12;

        /// <summary>
        /// Written to the status strip when the Idle handler receives the flash-erase
        /// acknowledgement.
        /// </summary>
        public const string IDLE_TEXT = "Idle";
        public const string NO_DATA = "No data";
        public const string N_A = "N/A";
        public const string INVALID_R = "Invalid R_field";
        /// <summary>
        /// Converts the config's secs-per-long value to seconds in the display helpers and in
        /// CalcLongTime; a stored value of 8 shows as 8 × 0.25 = 2 second(s).
        /// </summary>
        public const double LONG_TIMEBASE = .25;
        /// <summary>
        /// DEFAULT_V_OFFSET, DEFAULT_I_MULT and DEFAULT_I_OFFSET seed the mutable VOLT_OFFSET,
        /// CURRENT_MULTIPLIER and CURRENT_OFFSET fields further down; VOLT_MULTIPLIER starts from
        /// its own literal instead of DEFAULT_V_MULT.
        /// </summary>
        public const float DEFAULT_V_MULT = .95f;
        public const float DEFAULT_V_OFFSET = -2.5f;
        public const float DEFAULT_I_MULT = 1f;
        public const float DEFAULT_I_OFFSET = 0;
        public const float K = .4914629f;
        public const int MAX_REBOOT_COUNT = 2;

        public static int[] PACKET_LENGTH = {
											6, 3, 11, 1, 4, 3, 4, 5, 6, 2, 2, 17, 2, 2, 13,
											2, 2, 2, 2, 2, 1, 17, 3, 2, 2, 1, 1, 58, 2, 6
										};

        /// <summary>
        /// Big-endian byte pickers. The cast to byte keeps only the low 8 bits after the shift, so
        /// GET_MSB_16(0x1234) gives 0x12 and GET_LSB_16(0x1234) gives 0x34.
        /// </summary>
        public static byte GET_MSB_16(ushort dat)
        {
            return (byte)(dat >> 8);
        }
        public static byte GET_LSB_16(ushort dat)
        {
            return (byte)dat;
        }
        /// <summary>
        /// B1 is the most significant byte: for 0x11223344, B1 is 0x11, B2 is 0x22, B3 is 0x33 and
        /// B4 is 0x44.
        /// </summary>
        public static byte GET_B1_U32(uint dat)
        {
            return (byte)(dat >> 24);
        }
        public static byte GET_B2_U32(uint dat)
        {
            return (byte)(dat >> 16);
        }
        public static byte GET_B3_U32(uint dat)
        {
            return (byte)(dat >> 8);
        }
        public static byte GET_B4_U32(uint dat)
        {
            return (byte)(dat);
        }
        /// <summary>
        /// Returns a new 4-byte array, most significant byte first. A negative int shifts in sign
        /// bits, but each byte cast drops them, so -2 gives FF FF FF FE.
        /// </summary>
        public static byte[] GET_BYTES_32(int dat)
        {
            return new byte[] { (byte)(dat >> 24), (byte)(dat >> 16), (byte)(dat >> 8), (byte)(dat) };
        }
        /// <summary>
        /// Signed counterparts of the U32 pickers. The right shift of a negative int is arithmetic,
        /// yet the byte cast keeps only the low 8 bits, so each result equals the unsigned version
        /// for the same bit pattern.
        /// </summary>
        public static byte GET_B2_32(int dat)
        {
            return (byte)(dat >> 16);
        }
        public static byte GET_B3_32(int dat)
        {
            return (byte)(dat >> 8);
        }
        public static byte GET_B4_32(int dat)
        {
            return (byte)(dat);
        }
       
        /// <summary>
        /// Both bytes are promoted to int before the shift. The Int16 cast then reads bit 15 as the
        /// sign, so MAKE_16(0xFF, 0xFE) is -2 where MAKE_U16 gives 65534.
        /// </summary>
        public static Int16 MAKE_16(byte msb, byte lsb)
        {
            return (Int16)((msb << 8) | lsb);

        }
        /// <summary>
        /// Used throughout to decode the big-endian 16-bit fields of replies; bytes 0x01 and 0x2C
        /// give 300, and 0xFF 0xFF gives 65535, the value tested as the 'panel not set up' marker.
        /// </summary>
        public static UInt16 MAKE_U16(byte msb, byte lsb)
        {
            return (UInt16)((msb << 8) | lsb);

        }
        /// <summary>
        /// The first byte, promoted to int and shifted left by 24, lands in the sign bit, so a
        /// first byte of 0x80 or more gives a negative result; MAKE_S32 computes the same
        /// expression.
        /// </summary>
        public static Int32 MAKE_32(byte first, byte second, byte third, byte fourth)
        {
            return (first << 24) | (second << 16) | (third << 8) | (fourth);

        }
        /// <summary>
        /// Every byte is widened to Int64 before its shift, so the first byte reaches bits 32-39
        /// without wrapping; the result is never negative and is at most 2^40 − 1.
        /// </summary>
        public static Int64 MAKE_40(byte first, byte second, byte third, byte fourth, byte fifth)
        {
            return ((Int64)first << 32) | ((Int64)second << 24) | ((Int64)third << 16) | ((Int64)fourth << 8) | (Int64)fifth;

        }
        public static Int32 MAKE_S32(byte first, byte second, byte third, byte fourth)
        {
            return (first << 24) | (second << 16) | (third << 8) | (fourth);

        }
        /// <summary>
        /// The int expression goes negative when first is 0x80 or more; the UInt32 cast, in the
        /// default unchecked context, keeps the bit pattern, so 0x80,0,0,0 gives 2147483648.
        /// </summary>
        public static UInt32 MAKE_U32(byte first, byte second, byte third, byte fourth)
        {
            return (UInt32)((first << 24) | (second << 16) | (third << 8) | (fourth));
        }
        /// <summary>
        /// Exposes the private port object; setMode uses it to test whether the port is open.
        /// </summary>
        public static clsUSART GetUSB_USART()
        {
            return USB_USART;
        }

        /// <summary>
        /// Entry point for each received packet. Because the handler is chosen from mode, the same
        /// command code can mean a different step depending on which exchange is under way, and a
        /// mode value with no case here reaches no handler.
        /// </summary>
        public static void ProcessPacket(clsPacket pak)
        {
            if (pak.GetCmd() == CMD.PANEL_GET_SR_DATA && mode != PROGRAM_STATE.IDLE && mode != PROGRAM_STATE.SR_DIRECT)
                return;   // a panel stream packet: the other modes' handlers would fail it on its checksum and retry
            switch (mode)
            {
                case PROGRAM_STATE.GETTING_INFO:
                    ProcessRxPacket_GettingInfo(pak);
                    break;
                case PROGRAM_STATE.GETTING_PAGES:
                    ProcessRxPacket_GettingPages(pak);
                    break;
                case PROGRAM_STATE.SETTING_PANEL_RESISTANCE:
                    ProcessRxPacket_SettingPanelResistance(pak);
                    break;
                case PROGRAM_STATE.PASSING:
                    ProcessRxPacket_Passing(pak);
                    break;
                case PROGRAM_STATE.TESTING:
                    ProcessRxPacket_Testing(pak);
                    break;
                case PROGRAM_STATE.IDLE:
                    ProcessRxPacket_Idle(pak);
                    break;
                case PROGRAM_STATE.SR_DIRECT:
                    ProcessRxPacket_SR_Direct(pak);
                    break;                
                case PROGRAM_STATE.STARTING_UP:
                    ProcessRxPacket_StartingUp(pak);
                    break;
                case PROGRAM_STATE.MISC:
                    ProcessRxPacket_Misc(pak);
                    break;
                // In IGNORE mode packets are dropped without touching the timer, counter or
                // attemptCounter.
                case PROGRAM_STATE.IGNORE:
                    IgnoreData();
                    break;
            }
        }
        /// <summary>
        /// Drives the information chain. The first PANEL_SEND_CONNECTION reply (counter 0) calls
        /// GetSyncriteInfo and moves counter to 1. While counter is 1, each device reply is stored
        /// and triggers the next request: config, counters, status, main firmware, wireless
        /// firmware, own address and then getTime. The time reply moves counter to 2. From there
        /// PANEL_GOOD_PACKET acknowledgements step through the panel set-up, and PANEL_SEND_STATUS
        /// ends with PanelSendData.
        /// </summary>
        public static void ProcessRxPacket_GettingInfo(clsPacket pak)
        {
            // STREAMING_DATA skips the checksum test. Any other mismatched packet resends
            // lastPacket while attemptCounter is below MAX_ATTEMPTS, and after that gives up: it
            // returns to IDLE and sets CANCEL_REQUEST.
            if ((pak.GetCmd() != CMD.STREAMING_DATA) && (pak.GetChkSum() != pak.GetCalcChksum()))
            {
                // Stops the response timer that SendPacket or retryPacket started, before deciding
                // whether to resend.
                Program.this_form.timer.Stop();

                if (Program.this_form.attemptCounter < Program.this_form.MAX_ATTEMPTS)
                {
                    Program.this_form.LogInfo("Bad incoming packet: checksum error on packet " + pak.GetCmd().ToString() + ". Attempt: " + counter);
                    retryPacket(lastPacket);
                }
                else
                {
                    MessageBox.Show(String.Format("Bad Checksum on incoming packet.\r\nChecksum: {0} . Calc Checksum: {1}. Max attempts exceeded. Check connection and try again." ,pak.GetChkSum(), pak.GetCalcChksum()));
                    setMode(PROGRAM_STATE.IDLE);
                    Program.this_form.CANCEL_REQUEST = true;
                    Program.this_form.attemptCounter = 0;
                    setMode(PROGRAM_STATE.IDLE);
                    
                }
                return;
            }
            switch (pak.GetCmd())
            {
                case CMD.PANEL_SEND_CONNECTION:
                    Program.this_form.timer.Stop();
                    Program.this_form.firstPacket = false;
                    // The low three bits of data[0] hold the connection state, checked against the
                    // PANEL_CONN cases (0-3 by the log text); bit 3 (0x8) is read separately below
                    // as the panel's streaming flag.
                    switch (pak.data[0] & 0x7)
                    {
                        case (int) PANEL_CONN.NO_CONNECTION:
                            connected = false;
                            break;
                        case (int)PANEL_CONN.NO_STREAMING:
                            connected = true;                            
                            // A panel that is linked but not streaming is recorded as
                            // RATE_STOPPED, and zeroRate tells later handlers that the rate is
                            // forced to zero.
                            syncrite.config.SetSampRate(enumSamplingRate.RATE_STOPPED);
                            zeroRate = true;
                            break;
                        case (int)PANEL_CONN.STREAMING:
                            connected = true;
                            // data[1] carries the sampling-rate enum value and is cast without a
                            // range check.
                            syncrite.config.SetSampRate((enumSamplingRate)(pak.data[1]));
                            zeroRate = false;                            
                            break;
                        case (int)PANEL_CONN.CMD_MODE:
                            connected = false;
                            // Command mode switches to PASSING, so later packets go to
                            // ProcessRxPacket_Passing and are logged as text.
                            if (mode != PROGRAM_STATE.PASSING)
                            {
                                setMode(PROGRAM_STATE.PASSING);
                            }
                            break;
                        default:
                            connected = false; // set to false for bad data.
                            Program.this_form.LogInfo("Bad data from panel connection status. Received value " + (pak.data[0] & 0x7) + ", but value should be in the range of 0-3");
                            // A state value outside 0-3 resends the last request while attempts
                            // remain; after that only a message box is shown, and mode is left
                            // unchanged.
                            if (Program.this_form.attemptCounter < Program.this_form.MAX_ATTEMPTS)
                                retryPacket(lastPacket);
                            else
                              MessageBox.Show("Could get connection status of panel");
                            break;

                    }
                    displayDeviceWLRate();
                    // Bit 3 of data[0] is the streaming-available flag, the same bit that the
                    // SR_AVAIL values describe.
                    Program.this_form.panelStreamingData = (pak.data[0] & 0x8) != 0; 
                    

                    if (connected)
                    {
                        // counter 0 marks the first connection reply of the chain, so it starts
                        // the device queries and moves counter to 1; a later connected reply ends
                        // the chain and returns to IDLE.
                        if (counter == 0)
                        {
                            counter++;
                            syncrite.GetSyncriteInfo();
                        }
                        else
                        {
                            Program.this_form.startUpEnable();   // also ends the start-up when the panel had no recorder data yet
                            setMode(PROGRAM_STATE.IDLE);
                        }
                    }
                    else if (mode != PROGRAM_STATE.PASSING)   // in command mode the panel passes the wireless module's text
                    {
                        MessageBox.Show("Currently no wireless connection.");
                        setMode(PROGRAM_STATE.IDLE);
                    }
                    

                    break;
                case CMD.SYNC_SEND_CONFIG:
                    // The counter == 1 guards on the config, counters, status, version and address
                    // replies mean such a reply arriving outside the query step is ignored, and
                    // the timer is left running.
                    if (counter == 1)
                    {
                        Program.this_form.timer.Stop();
                        // Twenty data bytes decode as ten big-endian 16-bit fields in order; the
                        // eighth (bytes 14-15) is cast to a sampling-rate enum and the tenth
                        // (bytes 18-19) to a sync type.
                        syncrite.config.SetConfig(
                            MAKE_U16(pak.data[0], pak.data[1]),
                            MAKE_U16(pak.data[2], pak.data[3]),
                            MAKE_U16(pak.data[4], pak.data[5]),
                            MAKE_U16(pak.data[6], pak.data[7]),
                            MAKE_U16(pak.data[8], pak.data[9]),
                            MAKE_U16(pak.data[10], pak.data[11]),
                            MAKE_U16(pak.data[12], pak.data[13]),
                            (enumSamplingRate)MAKE_U16(pak.data[14], pak.data[15]),
                            MAKE_U16(pak.data[16], pak.data[17]),
                            (ENUM_SYNC_TYPE)MAKE_U16(pak.data[18], pak.data[19]));
                        
                        displayDeviceConfig();
                        // Each stored reply sends the request for the next item, so the replies
                        // arrive in the order of the cases below.
                        syncrite.GetCounters();
                    }
                    break;
                case CMD.SYNC_SEND_COUNTERS:
                    if (counter == 1)
                    {
                        Program.this_form.timer.Stop();
                        // Seven big-endian 16-bit counters from bytes 0-13, built as plain ints,
                        // so each lies in 0-65535.
                        syncrite.counters.setCounters(
                            (pak.data[0] << 8) | pak.data[1],
                            (pak.data[2] << 8) | pak.data[3],
                            (pak.data[4] << 8) | pak.data[5],
                            (pak.data[6] << 8) | pak.data[7],
                            (pak.data[8] << 8) | pak.data[9],
                            (pak.data[10] << 8) | pak.data[11],
                            (pak.data[12] << 8) | pak.data[13]);
                        displayDeviceCounters();
                        Program.this_form.ValidateDeviceHistory();
                        Program.this_form.enableRawDataPage();
                        syncrite.GetDevStatus();
                    }

                    break;
                case CMD.SYNC_SEND_DEV_STATUS:
                    if (counter == 1)
                    {

                        Program.this_form.timer.Stop();
                        // Bit 0 of status byte 5 sets whether the current sensor is shown as
                        // present.
                        Program.this_form.SetCurrentSensorPresent((pak.data[5] & 0x01) != 0);
                        syncrite.requestMainFWVersion();
                    }

                    break;
                case CMD.SYNC_SEND_FW_VER:
                    if (counter == 1)
                    {
                        Program.this_form.timer.Stop();
                        // The version arrives as a whole-number byte and a hundredths byte: data 2
                        // and 15 give 2 + 15 / 100 = 2.15.
                        syncrite.setMainFWVersion(pak.data[0] + Convert.ToDouble(pak.data[1]) / 100);
                        displayDeviceMainFW();
                        syncrite.requestWLFWVersion();
                    }
                    break;
                case CMD.WL_SEND_FW_VER:
                    if (counter == 1)
                    {
                        Program.this_form.timer.Stop();
                        syncrite.setWLFWVersion(pak.data[0] + Convert.ToDouble(pak.data[1]) / 100);
                        displayDeviceWLFW();
                        syncrite.requestMyBTAddress();
                    }
                    break;
                case CMD.WL_SEND_MY_ADDRESS:
                    if (counter == 1)
                    {
                        // Each data byte becomes one char with no text decoding, so the address
                        // string has exactly GetLen() characters, and bytes above 0x7F map to the
                        // same-numbered code points.
                        char[] myChar = new char[pak.GetLen()];
                        for (int i = 0; i < pak.GetLen(); i++)
                        {
                            myChar[i] = (char)pak.data[i];
                            
                        }
                        String result = new String(myChar, 0, pak.GetLen());
                        syncrite.setSyncRiteAddress(result);
                        displayDeviceBTAddress();

                        Program.this_form.getTime();
                    }
                    break;
                case CMD.SYNC_SEND_TIME:
                    if (counter == 1)
                    {
                        Program.this_form.timer.Stop();
                        counter++;
                        // counter moves to 2 here, so the PANEL_GOOD_PACKET steps below begin at
                        // case 2.
                        syncrite.setSyncTime(toDateTimeNoOffset(pak.GetIntTime()));
                        // TimeOffset is PC time minus device time; toDateTimeWithOffset adds it
                        // back. A device reading of 10:00:00 taken when the PC shows 10:00:05
                        // gives an offset of 5 s.
                        DateTime d = DateTime.Now;
                        //This is the offset between the Syncrite clock and the computer clock
                        Program.this_form.TimeOffset = d - syncrite.getSyncTime();

                        Program.this_form.setPanelCurrentSensor(syncrite.config.GetMaxCurrent());
                    }
                    break;
                case CMD.PANEL_GOOD_PACKET:
                    Program.this_form.timer.Stop();
                    // Each panel acknowledgement performs one set-up step: counter 2 sends the
                    // general config, 3 saves the device data to the panel and 4 asks for panel
                    // status. At 5 or more an acknowledgement only stops the timer.
                    switch (counter)
                    {
                        case 2:
                            counter++;
                            Program.this_form.setPanelGenConfig();
                            break;
                        case 3:
                            counter++;
                            Program.this_form.SaveSRDataToPanel();
                            break;
                        case 4:
                            counter++;
                            Program.this_form.getPanelStatus();
                            break;
                    }
                    break;
                case CMD.PANEL_SEND_STATUS:
                    Program.this_form.timer.Stop();
                    // The status reply refreshes the panel display and hands control back to the
                    // panel data flow through PanelSendData.
                    panel.setVals(pak);
                    displayPanelConfig();
                    Program.this_form.PanelSendData();
                    break;
                case CMD.STREAMING_DATA:
                    break;
                // The device rejected the outgoing packet; this mode does not resend it, it logs
                // lastPacket's checksum and returns to IDLE.
                case CMD.SYNC_CHKSUM_BAD:
                    Program.this_form.LogInfo("Checksum to Syncrite was bad for out going Command: " + lastPacket.GetChkSum().ToString());
                    setMode(PROGRAM_STATE.IDLE);
                    break;
                default:
                    break;


            }

        }
        /// <summary>
        /// Runs a page download around a pause in panel streaming, with counter tracking the phase.
        /// The first connection reply stops streaming, a stopped-rate reply asks for the time, and
        /// the time reply starts fetching the pages chosen by currRequest. Page replies go to the
        /// flash reader. A later connection reply sends back the panel's rate, and the rate reply
        /// at counter 4 or more ends the download and resets counter.
        /// </summary>
        public static void ProcessRxPacket_GettingPages(clsPacket pak)
        {
            if ((pak.GetCmd() != CMD.STREAMING_DATA) && (pak.GetChkSum() != pak.GetCalcChksum()))
            {
                Program.this_form.timer.Stop();

                Program.this_form.LogInfo("Bad incoming packet: checksum error on packet " + pak.GetCmd().ToString() + ". Attempt: " + counter);
                // Clears the port, the partial-packet buffer and the read position, then waits 50
                // ms, so the resend starts from empty buffers.
                USB_USART.ClearPort();
                USB_USART.clearTemp();
                USB_USART.resetPosition();
                Thread.Sleep(50);
                if (Program.this_form.attemptCounter < Program.this_form.MAX_ATTEMPTS)
                {
                    retryPacket(lastPacket);
                }
                else
                {
                    Program.this_form.enablePageRequests();
                    // When attempts run out on a page request, the page is recorded as missed
                    // instead of ending the download. After a cancel, streaming is restored if the
                    // panel had been streaming; otherwise -1 is passed to GetFlashPage.
                    if (lastPacket.GetCmd() == CMD.PC_GET_PAGE)
                    {
                        if (!Program.this_form.CANCEL_REQUEST)
                        {
                            Program.this_form.missedPage();                            
                        }
                        else
                        {
                            if (Program.this_form.panelWasStreamingData)
                                Program.this_form.PanelSendData();                        
                            else
                                syncrite.flash.GetFlashPage(-1);
                                                                                          

                        }

                    }
                    else
                    {
                        MessageBox.Show(String.Format("Bad Checksum on incoming packet.\r\nChecksum: {0} . Calc Checksum: {1}.", pak.GetChkSum(), pak.GetCalcChksum()));
                        setMode(PROGRAM_STATE.IDLE);
                        Program.this_form.CANCEL_REQUEST = true;
                        Program.this_form.attemptCounter = 0;
                        setMode(PROGRAM_STATE.IDLE);
                    }
                    
                }
                return;
            }
            switch (pak.GetCmd())
            {
                case CMD.SYNC_SEND_PAGE:                   
                    // The reply's first two bytes are its big-endian page number. A reply that
                    // does not match pageRequested is dropped without stopping the timer, so the
                    // timeout path still applies to the page that was asked for.
                    if (MAKE_U16(pak.data[0], pak.data[1]) == pageRequested)
                    {                        
                        Program.this_form.timer.Stop();
                        if (!Program.this_form.CANCEL_REQUEST)
                        {
                            syncrite.flash.ProcessPageData(pak);
                            // A curr_page of -1 after ProcessPageData marks the end of a PU_PD
                            // set. counter then goes up, and the collected data is processed for
                            // the panel.
                            if (currRequest == CURRENT_REQUEST.PU_PD && syncrite.flash.flash_req.curr_page == -1)
                            {
                                counter++;
                                Program.this_form.enablePageRequests();
                                syncrite.flash.ProcessDataSetPanel();
                            }
                        }
                        else
                        {
                            // After a cancel, the page is not stored; counter still advances and
                            // panel streaming is resumed.
                            counter++;
                            Program.this_form.enablePageRequests();
                            Program.this_form.PanelSendData();
                        }
                    
                    }
                    break;

                case CMD.WL_SEND_MAX_WL_RATE: // run this code after the first page is gathered.
                    Program.this_form.timer.Stop();
                    syncrite.config.SetSampRate((enumSamplingRate)(pak.data[0]));
                    Program.this_form.lblCurrMaxRate.Text = ((enumSamplingRate)(pak.data[0])).ToString();
                    // A stopped rate (RATE_STOPPED or 0) while counter is 1 confirms that
                    // streaming has halted. The 250 ms wait and the buffer clears drop any
                    // leftover streaming bytes before the time request.
                    if (counter == 1 && (pak.data[0] == (byte)enumSamplingRate.RATE_STOPPED || pak.data[0] == 0))
                    {
                        Program.this_form.timer.Stop();                       
                        counter++;
                        Program.this_form.btnRateToggle.Text = "Resume Streaming Data";
                        Thread.Sleep(250);
                        USB_USART.clearTemp();
                        USB_USART.ClearPort();
                        Program.this_form.BlackOutIndicatorLabels();                        
                        Program.this_form.getTime();

                        
                    }
                    else if (counter >= 4)
                    {
                        Program.this_form.timer.Stop();
                        if (pak.data[0] != (byte)enumSamplingRate.RATE_STOPPED && pak.data[0] != 0)
                        {
                            Program.this_form.btnRateToggle.Text = "Stop Streaming Data";
                        }                        
                        setMode(PROGRAM_STATE.IDLE);
                        counter = 0;

                    }

                    break;
                case CMD.PANEL_SEND_CONNECTION:
                    // The first connection reply records that the panel was streaming and stops
                    // it. A later one raises counter again and asks for the rate the panel
                    // reported in data[1] to be set back.
                    if (counter == 0)
                    {
                        Program.this_form.timer.Stop();
                        counter++;
                        Program.this_form.panelStreamingData = false;
                        Program.this_form.panelWasStreamingData = true;
                        Program.this_form.stopStreaming();
                    }
                    else
                    {
                        Program.this_form.timer.Stop();
                        counter++;
                        Program.this_form.panelStreamingData = true;
                        // Built here with DEST_WL as its destination. SendPacket records it as
                        // lastPacket, so a bad reply resends this rate request.
                        clsPacket pkt = new clsPacket(CMD.PC_SET_MAX_WL_RATE);
                        pkt.SetMicro(DEST_BIT.DEST_WL);
                        pkt.data[0] = pak.data[1]; // max rate
                        Program.this_form.timer.Start();
                        SendPacket(pkt);
                    }
                   break;
                case CMD.SYNC_SEND_TIME:

                    Program.this_form.timer.Stop();
                    // The device time updates TimeOffset before the page requests start, so page
                    // timestamps decoded with toDateTimeWithOffset use a fresh offset.
                    DateTime nTime = toDateTimeNoOffset(pak.GetIntTime());
                    DateTime comp = DateTime.Now;
                    Program.this_form.TimeOffset = comp - nTime;
                    Program.this_form.labelRealTime.Text = comp.ToString();
                    Program.this_form.resetMissedPages();                    
                    Program.this_form.disablePageRequests();
                    // currRequest picks the page set: PU_PD times, the selected long pages or the
                    // selected start. Any other value just re-enables the page buttons.
                    switch (currRequest)
                    {
                        case CURRENT_REQUEST.PU_PD:
                            syncrite.flash.GetPUPDTimes();
                            break;
                        case CURRENT_REQUEST.LONG:
                            int[] items = new int[Program.this_form.lstboxLongs.SelectedIndices.Count]; 
                            int cnt = 0;
                            foreach (Object item in Program.this_form.lstboxLongs.SelectedItems)
                                items[cnt++] = Int32.Parse(System.Text.RegularExpressions.Regex.Match(item.ToString(), @"\d+").Value);
                            syncrite.flash.GetLongPages(items);
                            break;
                        case CURRENT_REQUEST.START:
                            syncrite.flash.GetStart(Program.this_form.lstboxStarts.SelectedIndex);
                            break;
                        default:
                            Program.this_form.enablePageRequests();
                            break;
                    }
                    break;
                case CMD.STREAMING_DATA:
                    break;

                case CMD.SYNC_CHKSUM_BAD:
                    Program.this_form.timer.Stop();
                    // Once attempts are used up, a counter of 4 or more moves on to the next flash
                    // page; otherwise the user is told and the mode returns to IDLE.
                    if (Program.this_form.attemptCounter < Program.this_form.MAX_ATTEMPTS)
                        retryPacket(lastPacket);
                    else
                    {
                        if (counter >= 4)
                        {
                            syncrite.flash.GetFlashPage(syncrite.flash.flash_req.GetNextPageNum());                                
                        }
                        else
                        {
                            MessageBox.Show("Bad packet sent to Sync-Rite: " + lastPacket.GetCmd().ToString() + "\n Try again");
                            Program.this_form.attemptCounter = 0;
                            setMode(PROGRAM_STATE.IDLE);
                        }                       
                       
                    }
                    return;


                default:
                    break;


            }

        }
        /// <summary>
        /// Sends panel warnings and resistance packets one acknowledgement at a time. At counter 0,
        /// the connection reply sends the warnings, their acknowledgement asks for status, and the
        /// status reply moves counter to 1 and starts the resistance packets. At counter 1, each
        /// acknowledgement sends the next pakArray element, the final status reply refreshes the
        /// display, and the next connection reply returns to IDLE.
        /// </summary>
        public static void ProcessRxPacket_SettingPanelResistance(clsPacket pak)
        {
            if ((pak.GetCmd() != CMD.STREAMING_DATA) && (pak.GetChkSum() != pak.GetCalcChksum()))
            {
                Program.this_form.timer.Stop();
                Program.this_form.LogInfo("Bad incoming packet: checksum error on packet " + pak.GetCmd().ToString());
                USB_USART.ClearPort();
                USB_USART.clearTemp();
                USB_USART.resetPosition();
                // Waits 500 ms after clearing the buffers, ten times the pause used in page mode,
                // before any resend.
                Thread.Sleep(500);
                if (Program.this_form.attemptCounter < Program.this_form.MAX_ATTEMPTS)
                {
                    Program.this_form.LogInfo("Checksum error on: " +pak.GetCmd().ToString() + ". Attempt " +Program.this_form.attemptCounter);
                    retryPacket(lastPacket);
                }
                else
                {
                    MessageBox.Show("Could not change settings due to checksum errors. " +
                        String.Format("Bad Checksum on incoming packet.\r\nChecksum: {0} . Calc Checksum: {1}.", pak.GetChkSum(), pak.GetCalcChksum()));
                    Program.this_form.attemptCounter = 0;
                    setMode(PROGRAM_STATE.IDLE);   

                }
                return;
            }
            switch (pak.GetCmd())
            {
                case CMD.PANEL_SEND_CONNECTION:
                    // Only the NO_STREAMING and STREAMING states set connected; any other state
                    // leaves the previous value in place.
                    if ((pak.data[0] & 7) == (int)PANEL_CONN.NO_STREAMING || (pak.data[0] & 7) == (int)PANEL_CONN.STREAMING)
                        connected = true;
                    Program.this_form.timer.Stop();
                    if (counter == 0)
                    {
                        Program.this_form.setPanelWarnings();
                    }
                    else if (counter == 1)
                    {
                        setMode(PROGRAM_STATE.IDLE);
                    }
                    break;
                case CMD.PANEL_GOOD_PACKET:
                    if (counter == 0)
                    {
                        Program.this_form.timer.Stop();
                        Program.this_form.getPanelStatus(); 

                    }
                    else
                    {
                        Program.this_form.timer.Stop();
                        // One pakArray element is sent per acknowledgement until the last index,
                        // then status is requested. With 3 elements, acknowledgements at index 0
                        // and 1 send elements 1 and 2, and the one at index 2 asks for status.
                        if (Program.this_form.pakArrayIndex < Program.this_form.pakArray.Length - 1)
                        {
                            Program.this_form.pakArrayIndex++;
                            Program.this_form.sendPanelResist();
                        }
                        else
                        {
                            Program.this_form.getPanelStatus();
                        }
                    }
                    break;
                case CMD.PANEL_SEND_STATUS:
                    if (counter == 0)
                    {
                        Program.this_form.timer.Stop();
                        panel.setVals(pak);
                        counter++;
                        Program.this_form.setpanelResistance();  
                    }
                    else if (counter == 1)
                        {
                            Program.this_form.timer.Stop();
                            panel.setVals(pak);
                            displayPanelConfig();
                            Program.this_form.PanelSendData();
                        }
                    break;
                case CMD.STREAMING_DATA:                                   
                    break;
                // The panel rejected the last packet; it is resent while attempts remain,
                // otherwise the mode returns to IDLE.
                case CMD.PANEL_BAD_PACKET:
                    Program.this_form.timer.Stop();
                    if (Program.this_form.attemptCounter < Program.this_form.MAX_ATTEMPTS)
                    {
                        retryPacket(lastPacket);
                    }
                    else
                    {
                        MessageBox.Show("Errors with sending packet: " + lastPacket.GetCmd().ToString());
                        setMode(PROGRAM_STATE.IDLE);
                    }
                    break;
                default:
                    Program.this_form.LogInfo("Unrecognized packet: " + pak.GetCmd().ToString());
                    break;


            }                     
        }

        /// <summary>
        /// In command mode every packet's data is logged as text from the wireless module. When
        /// that text reports a finished inquiry or no devices, controls are restored and the panel
        /// is sent PANEL_SET_STREAMING with CMD_MODE. pending_cmd and pending_pkt record that
        /// NO_STREAMING should follow.
        /// </summary>
        public static void ProcessRxPacket_Passing(clsPacket pak)
        {
            // No checksum test is made in this mode.
            Program.this_form.timer.Stop();
            string result = pak.dataToString();
            Program.this_form.LogInfo(result);
            if (result.Contains("Inquiry Done") || result.Contains("No Devices Found"))
            {

                Program.this_form.EnableAllControls();
                Program.this_form.leaveSRMode();
                clsPacket tempPkt = new clsPacket(CMD.PANEL_SET_STREAMING);
                tempPkt.data[0] = (int)PANEL_CONN.CMD_MODE;
                Program.this_form.panelCmdMode = false;
                // setMode runs before SendPacket, so the reply to tempPkt reaches
                // ProcessRxPacket_Idle, which reads pending_cmd and pending_pkt.
                setMode(PROGRAM_STATE.IDLE);
                pending_cmd = CMD.PANEL_SET_STREAMING;
                pending_pkt = new clsPacket(CMD.PANEL_SET_STREAMING);
                pending_pkt.data[0] = (int)PANEL_CONN.NO_STREAMING;
                SendPacket(tempPkt);
                
            }
        }

        /// <summary>
        /// Handles rate, time and config replies in testing mode. The rate and time replies update
        /// the display only. The config reply also moves the program into SR_DIRECT and asks for
        /// the counters.
        /// </summary>
        public static void ProcessRxPacket_Testing(clsPacket pak)
        {
            if ((pak.GetCmd() != CMD.STREAMING_DATA) && (pak.GetChkSum() != pak.GetCalcChksum()))
            {
                Program.this_form.timer.Stop();

                if (Program.this_form.attemptCounter < Program.this_form.MAX_ATTEMPTS)
                {
                    Program.this_form.LogInfo("Bad incoming packet: checksum error on packet " + pak.GetCmd().ToString() + ". Attempt: " + counter);
                    retryPacket(lastPacket);
                }
                else
                {
                    MessageBox.Show(String.Format("Bad Checksum on incoming packet.\r\nChecksum: {0} . Calc Checksum: {1}. Max attempts exceeded. Check connection and try again.", pak.GetChkSum(), pak.GetCalcChksum()));
                    setMode(PROGRAM_STATE.IDLE);
                    Program.this_form.CANCEL_REQUEST = true;
                    Program.this_form.attemptCounter = 0;
                    setMode(PROGRAM_STATE.IDLE);

                }
                return;
            }
            Program.this_form.timer.Stop();
            switch (pak.GetCmd())
            {
                case CMD.WL_SEND_MAX_WL_RATE:
                    syncrite.config.SetSampRate((enumSamplingRate)(pak.data[0]));
                    if (pak.data[0] == (byte)enumSamplingRate.RATE_STOPPED)
                    {
                        Program.this_form.btnRateToggle.Text = "Resume Streaming Data";
                    }
                    else
                    {
                        Program.this_form.btnRateToggle.Text = "Stop Streaming Data";
                    }                  
                    Program.this_form.lblCurrMaxRate.Text = syncrite.config.ReturnSamplingRate().ToString(); 
                    break;
                case CMD.SYNC_SEND_TIME:
                    syncrite.setSyncTime(toDateTimeNoOffset(pak.GetIntTime()));
                    Program.this_form.LogInfo("Got Syncrite Time: " + syncrite.getSyncTime()); 
                    Program.this_form.labelRealTime.Text = DateTime.Now.ToString();
                    break;
                case CMD.SYNC_SEND_CONFIG:
                    Program.this_form.timer.Stop();
                    syncrite.config.SetConfig(
                        MAKE_U16(pak.data[0], pak.data[1]),
                        MAKE_U16(pak.data[2], pak.data[3]),
                        MAKE_U16(pak.data[4], pak.data[5]),
                        MAKE_U16(pak.data[6], pak.data[7]),
                        MAKE_U16(pak.data[8], pak.data[9]),
                        MAKE_U16(pak.data[10], pak.data[11]),
                        MAKE_U16(pak.data[12], pak.data[13]),
                        (enumSamplingRate)MAKE_U16(pak.data[14], pak.data[15]),
                        MAKE_U16(pak.data[16], pak.data[17]),
                        (ENUM_SYNC_TYPE)MAKE_U16(pak.data[18], pak.data[19]));
                    Program.this_form.firstPacket = false;
                    Program.this_form.DisplayPolarity(Program.this_form.currentPolarity == -1);
                    displayDeviceConfig();
                    // Entering SR_DIRECT calls enterSRMode, and from then on setMode refuses other
                    // modes while the port is open, so the counters reply is handled by
                    // ProcessRxPacket_SR_Direct.
                    setMode(PROGRAM_STATE.SR_DIRECT);
                    syncrite.GetCounters();
                    break;

            }
        }

        /// <summary>
        /// Handles one-off and unprompted replies while idle. Stream packets for DEST_FAST_PC go to
        /// the trigger worker, and an unlocked status runs the protected command saved in
        /// pending_cmd. Connection and rate replies finish operations recorded in pending_cmd and
        /// pending_pkt: turning streaming on or off, entering command mode, or reading the device
        /// data stored in the panel.
        /// </summary>
        public static void ProcessRxPacket_Idle(clsPacket pak)
        {
            // PANEL_GET_SR_DATA as well as STREAMING_DATA skips the checksum test here, since both
            // go to the stream path below.
            if ((pak.GetCmd() != CMD.STREAMING_DATA) && (pak.GetCmd() != CMD.PANEL_GET_SR_DATA) && (pak.GetChkSum() != pak.GetCalcChksum()))
            {
                Program.this_form.timer.Stop();

                if (Program.this_form.attemptCounter < Program.this_form.MAX_ATTEMPTS)
                {
                    Program.this_form.LogInfo("Bad incoming packet: checksum error on packet " + pak.GetCmd().ToString() + ". Attempt: " + counter);
                    retryPacket(lastPacket);
                }
                else
                {
                    MessageBox.Show(String.Format("Bad Checksum on incoming packet.\r\nChecksum: {0} . Calc Checksum: {1}. Max attempts exceeded. Check connection and try again.", pak.GetChkSum(), pak.GetCalcChksum()));
                    setMode(PROGRAM_STATE.IDLE);
                    Program.this_form.CANCEL_REQUEST = true;
                    Program.this_form.attemptCounter = 0;
                    setMode(PROGRAM_STATE.IDLE);
                    
                }
                return;
            }
            switch (pak.GetCmd())
            {
                case CMD.SYNC_SEND_COUNTERS:
                    Program.this_form.timer.Stop();                      
                    syncrite.counters.setCounters(
                        (pak.data[0] << 8) | pak.data[1],
                        (pak.data[2] << 8) | pak.data[3],
                        (pak.data[4] << 8) | pak.data[5],
                        (pak.data[6] << 8) | pak.data[7],
                        (pak.data[8] << 8) | pak.data[9],
                        (pak.data[10] << 8) | pak.data[11],
                        (pak.data[12] << 8) | pak.data[13]);
                    displayDeviceCounters();
                    Program.this_form.ValidateDeviceHistory();
                    Program.this_form.enableRawDataPage();
                    break;
                case CMD.SYNC_ACK_ERASE_FLASH:
                    Program.this_form.timer.Stop();
                    Program.this_form.toolStripProgressBar1.Value = 0;
                    Program.this_form.toolStripStatus.Text = IDLE_TEXT;
                    MessageBox.Show("Flash has finished erasing.", "Done Erasing Flash", MessageBoxButtons.OK);
                    break;
                case CMD.SYNC_CHKSUM_BAD:
                    Program.this_form.timer.Stop();
                    Program.this_form.LogInfo("Bad Checksum. Was: " + pak.GetCalcChksum().ToString() + " should be: " + pak.GetChkSum().ToString());                    
                    break;
                case CMD.SYNC_SEND_TIME:
                    Program.this_form.timer.Stop();
                    DateTime newTime = toDateTimeNoOffset(pak.GetIntTime());
                    DateTime comp = DateTime.Now;
                    Program.this_form.TimeOffset = comp - newTime;
                    Program.this_form.labelRealTime.Text = comp.ToString();
                    break;
                case CMD.PANEL_GET_SR_DATA:
                case CMD.STREAMING_DATA:
                    // Only packets addressed to DEST_FAST_PC are passed on. The worker method is
                    // called directly on this thread with the packet as DoWorkEventArgs.Argument.
                    if (pak.GetMicro() == DEST_BIT.DEST_FAST_PC)
                    {
                        DoWorkEventArgs arg = new DoWorkEventArgs(pak);
                        Program.this_form.bgwTriggering_DoWork_Panel(0, arg);
                    }
                    break;
                case CMD.PANEL_SEND_SR_DATA:
                    Program.this_form.timer.Stop();
                    // 0xFFFF in bytes 4-5, the first config field, marks a panel that has never
                    // been given the device data; only a log line is written, and the values
                    // already held are kept.
                    if (MAKE_U16(pak.data[4], pak.data[5]) == 0xFFFF)
                    {
                        Program.this_form.LogInfo("Panel not set up yet. Save data to panel");
                    }
                    else
                    {
                        // This layout differs from the device's own config reply. Bytes 0-1 hold
                        // the sampling rate, bytes 2-3 the starts rate, and the config fields
                        // begin at byte 4. The max current comes from panel.getMaxCurr() instead
                        // of the packet.
                        syncrite.config.SetSampRate((enumSamplingRate)MAKE_U16(pak.data[0], pak.data[1]));
                        syncrite.config.SetConfig(MAKE_U16(pak.data[4], pak.data[5]),
                               MAKE_U16(pak.data[6], pak.data[7]),
                               MAKE_U16(pak.data[8], pak.data[9]),
                               MAKE_U16(pak.data[10], pak.data[11]),
                               MAKE_U16(pak.data[12], pak.data[13]),
                               MAKE_U16(pak.data[14], pak.data[15]),
                               panel.getMaxCurr(),
                               (enumSamplingRate)MAKE_U16(pak.data[2], pak.data[3]),
                               MAKE_U16(pak.data[16], pak.data[17]),
                               (ENUM_SYNC_TYPE)MAKE_U16(pak.data[18], pak.data[19]));

                        double mainFWVer = MAKE_U16(pak.data[20], pak.data[21]) / 100.0;   // stored by SaveSRDataToPanel as 100 x version
                        syncrite.setMainFWVersion(mainFWVer);
                        double wlFWVer = MAKE_U16(pak.data[22], pak.data[23]) / 100.0;
                        syncrite.setWLFWVersion(wlFWVer);
                        // The repeater count is stored as a 16-bit value and shown divided by 100,
                        // so 250 shows as 2.5.
                        panel.SetNumRepeaters(MAKE_U16(pak.data[24], pak.data[25]));
                        displayPanelDeviceInfo();
                    }
                    
                    // The connection handler below sets PANEL_SET_SR_DATA when this read was
                    // requested through PANEL_GET_SR_DATA; it is cleared here and the repeater
                    // count is set next, otherwise the panel data flow resumes.
                    if (pending_cmd == CMD.PANEL_SET_SR_DATA)
                    {
                        pending_cmd = CMD.PC_CMD_NONE;
                        Program.this_form.SetNumRepeaters();
                    }
                    else
                    {
                        
                        Program.this_form.PanelSendData();
                    }
                    break;
                case CMD.SYNC_LOCKED_STATUS:
                    Program.this_form.timer.Stop();
                    syncrite.SetLockStatus(pak);
                    Program.this_form.lblLockStatus.Text = syncrite.lock_status.ToString();
                    // The protected command saved in pending_cmd runs only once the device reports
                    // SECURITY_UNLOCKED; any other lock state leaves it pending.
                    if (syncrite.lock_status == enumLockStatus.SECURITY_UNLOCKED)
                    {
                        Program.this_form.unlock_form.Hide();
                        switch (pending_cmd)
                        {
                            case CMD.PC_CLEAR_COUNTERS:
                                syncrite.ClearDevCounters();
                                break;
                            case CMD.PC_CLEAR_STATUS:
                                syncrite.ClearDevStatus();
                                break;
                            case CMD.PC_ERASE_FLASH:
                                Program.this_form.Erase_Flash();
                                break;
                            case CMD.PC_SET_CONFIG:
                                syncrite.SetConfig();
                                break;



                        }
                        // Cleared whatever the command was, including values that have no case
                        // above.
                        pending_cmd = CMD.PC_CMD_NONE;
                    }
                    break;
                case CMD.PC_WL_SEND_TEST:
                    Program.this_form.timer.Stop();
                    break;
                case CMD.WL_SEND_MY_ADDRESS:
                    {
                        Program.this_form.timer.Stop();
                        char[] myChar = new char[pak.GetLen()];
                        for (int i = 0; i < pak.GetLen(); i++)
                        {
                            myChar[i] = (char)pak.data[i];
                        }
                        String result = new String(myChar, 0, pak.GetLen());
                        syncrite.setSyncRiteAddress(result);
                        displayDeviceBTAddress();
                    }
                    break;
                case CMD.WL_SEND_MAX_WL_RATE:
                    Program.this_form.timer.Stop();
                    syncrite.config.SetSampRate((enumSamplingRate)(pak.data[0]));
                    if (pak.data[0] == (byte)enumSamplingRate.RATE_STOPPED)
                    {
                        Program.this_form.btnRateToggle.Text = "Resume Streaming Data";
                    }
                    else
                    {
                        Program.this_form.btnRateToggle.Text = "Stop Streaming Data";
                    }
                    Program.this_form.lblCurrMaxRate.Text = syncrite.config.ReturnSamplingRate().ToString();
                    // pending_pkt.data[0] holds the streaming state that was asked for. STREAMING
                    // waits 15 s and rescans, and CMD_MODE waits 10 s and reboots, leaving
                    // pending_cmd set. Any other value clears pending_cmd and resumes panel data.
                    if (pending_cmd == CMD.PANEL_SET_STREAMING)
                    {                      
                        if (pending_pkt.data[0] == (int)PANEL_CONN.STREAMING)
                        {                           
                            pending_cmd = CMD.PC_CMD_NONE;
                            Program.this_form.Wait(15000, "Waiting for Wireless Module Reset");
                                
                            Program.this_form.ScanForDevices();
                        }
                        else if (pending_pkt.data[0] == (int)PANEL_CONN.CMD_MODE)
                        {             
                            Program.this_form.Wait(10000, "Set rate to stopped. waiting to reset module: ");
                            Program.this_form.RebootSystem();
                        }
                        else
                        {                        
                            pending_cmd = CMD.PC_CMD_NONE;
                            Program.this_form.PanelSendData();
                        }
                    }
                    else if (pending_cmd == CMD.PC_SET_MAX_WL_RATE)
                    {
                        pending_cmd = CMD.PANEL_SET_STREAMING;
                        pending_pkt.data[0] = (int) PANEL_CONN.NO_STREAMING;
                        Program.this_form.SetSRWirelessRate(Program.this_form.rateBeforeReset); // restore sampling rate.
                    }
                    break;                
                case CMD.WL_SEND_WL_CONN_STATE:
                    Program.this_form.timer.Stop();
                    break; 
                case CMD.WL_SYNC:
                    Program.this_form.timer.Stop();
                    // Answers the wireless sync request at once.
                    syncrite.SendSyncOK();
                    break;
                case CMD.PANEL_SEND_STATUS:
                    Program.this_form.timer.Stop();
                    panel.setVals(pak);
                    displayPanelConfig();
                    break;
                case CMD.PANEL_GOOD_PACKET:
                    Program.this_form.timer.Stop();
                    // An acknowledgement after PANEL_SET_SR_DATA reads the stored data back; any
                    // other acknowledgement asks for panel status, whose reply refreshes the panel
                    // display.
                    if(lastPacket.GetCmd() == CMD.PANEL_SET_SR_DATA)
                        Program.this_form.GetSRDataFromPanel();
                    else
                    {
                        clsPacket pkt = new clsPacket(CMD.PANEL_GET_STATUS);
                        SendPacket(pkt);
                    }
                    
                    break;
                case CMD.PANEL_SEND_CONNECTION:
                    Program.this_form.timer.Stop();
                    // Bit 3 clear means the panel has no stream, so a port that is closing can be
                    // closed now. With the bit set while closing, lastPacket is resent until
                    // attemptCounter reaches MAX_ATTEMPTS, after which the port is closed anyway.
                    if (((pak.data[0] >> 3) & 1) == (int)SR_AVAIL.SR_NOT_AVAIL)
                    {
                        Program.this_form.panelStreamingData = false; 
                        if (Program.this_form.closingPort)
                        {
                            Program.this_form.closePort();
                            // This break leaves the outer switch, skipping the connection-state
                            // decoding below.
                            break;
                        }                       
                    }
                    else
                    {
                        Program.this_form.panelStreamingData = true;
                        if (Program.this_form.closingPort)
                        {
                            if (Program.this_form.attemptCounter < Program.this_form.MAX_ATTEMPTS)
                            {
                                retryPacket(lastPacket);
                            }
                            else
                            {
                                Program.this_form.closePort();
                                MessageBox.Show("Could not stop data stream before closing port.");
                            }
                        }
                        
                    }                  			        
					switch(pak.data[0] & 0x7)
					{
						case (int)PANEL_CONN.NO_CONNECTION:
							connected = false;
							// A PANEL_SET_STREAMING request that ends with no connection is
							// finished according to the state asked for. NO_STREAMING waits 3 s
							// and resumes data, and STREAMING waits 16 s and rescans. CMD_MODE
							// disables controls, counts a reboot and reboots.
							if(pending_cmd == CMD.PANEL_SET_STREAMING)
							{
                                switch (pending_pkt.data[0])
                                {
                                    case (int)PANEL_CONN.NO_STREAMING:
                                        Program.this_form.Wait(3000, "Waiting to check connection...");
                                        pending_cmd = CMD.PC_CMD_NONE;
                                        pending_pkt = null;
                                        Program.this_form.PanelSendData();
                                        break;
                                    case (int)PANEL_CONN.STREAMING:
                                        pending_cmd = CMD.PC_CMD_NONE;
                                        Program.this_form.Wait(16000, "Waiting for Wireless Module Reset");
                                        Program.this_form.ScanForDevices();
                                        break;
                                    case (int)PANEL_CONN.CMD_MODE:
                                        Program.this_form.DisableAllControls();
                                        // ++rebootCount runs before the text is built, so the
                                        // first reboot shows 1.
                                        Program.this_form.Wait(8000, "Waiting for Wireless Module Reset Number: " + ++rebootCount);
                                        Program.this_form.LogInfo("Rebooted panel wireless module " + rebootCount + " time(s).");
                                        Program.this_form.RebootSystem();
                                        break;
                                }
							}
							break;
						case (int)PANEL_CONN.NO_STREAMING:
							connected = true;
                            zeroRate = true;
                            // A pending PANEL_GET_SR_DATA means the data stored in the panel is
                            // read next; pending becomes PANEL_SET_SR_DATA so the
                            // PANEL_SEND_SR_DATA reply takes its repeater branch.
                            if (pending_cmd == CMD.PANEL_GET_SR_DATA)
                            {
                                pending_cmd = CMD.PANEL_SET_SR_DATA;
                                Program.this_form.GetSRDataFromPanel();
                            }
                            else
                            {
                                Program.this_form.enablePanelSRControls();
                                // The own address is requested only while haveSRAddressInfo is
                                // false.
                                if (!haveSRAddressInfo)
                                    syncrite.requestMyBTAddress();
                            }
                            break;
						case (int)PANEL_CONN.STREAMING:
							connected = true;
                            zeroRate = false;
                            syncrite.config.SetSampRate((enumSamplingRate)(pak.data[1]));
                            // The rate in data[1] decides zeroRate again, so a STREAMING state
                            // that reports RATE_STOPPED still counts as zero rate.
                            if (syncrite.config.ReturnSamplingRate() == enumSamplingRate.RATE_STOPPED)
                                zeroRate = true;
                            displayDeviceWLRate();
                            if (pending_cmd == CMD.PANEL_GET_SR_DATA)
                            {
                                pending_cmd = CMD.PANEL_SET_SR_DATA;
                                Program.this_form.GetSRDataFromPanel();
                            }
                            else
                            {
                                Program.this_form.enablePanelSRControls();
                                if (!haveSRAddressInfo)
                                    syncrite.requestMyBTAddress();
                            }
							break;
						case (int)PANEL_CONN.CMD_MODE:
							connected = false;
                           
                            if (mode != PROGRAM_STATE.PASSING)
                            {
                                setMode(PROGRAM_STATE.PASSING);
                            }
							break;
						default:
							connected = false; // set to false for bad data.
							Program.this_form.LogInfo("Bad data from panel connection status. Received value " + (pak.data[0] & 0x7) + ", but value should be in the range of 0-3");
							if(Program.this_form.attemptCounter < Program.this_form.MAX_ATTEMPTS)
								retryPacket(lastPacket);
							else
								MessageBox.Show("Could get connection status of panel");
							break;

					}
                    break;
                case CMD.PANEL_BAD_PACKET:
                    Program.this_form.timer.Stop();
                    // -1 resets the resistance-packet index after the panel rejects a packet in
                    // idle.
                    Program.this_form.pakArrayIndex = -1;
                    break;

                default:
                    Program.this_form.timer.Stop();
                    Program.this_form.LogInfo("Unrecognized command: " + pak.GetCmd().ToString());
                    break;

            }
            // Runs after every packet that passed the checksum test. When the streaming trigger is
            // set, a NO_STREAMING request goes straight to the port, bypassing SendPacket, so
            // lastPacket, attemptCounter and the timer stay as they were.
            if (Program.this_form.streamingTrigger)
            {
                clsPacket tempPak = new clsPacket(CMD.PANEL_SET_STREAMING);
                tempPak.data[0] = (int)PANEL_CONN.NO_STREAMING;
                USB_USART.SendPacket(tempPak);
                Program.this_form.streamingTrigger = false;
            }
        }
        /// <summary>
        /// Handles replies while connected directly to the device. Each reply in the chain requests
        /// the next item in turn: config, counters, status, main firmware, wireless firmware,
        /// module firmware, remote address, own address, max rate and time. Flash pages and stream
        /// packets are handled here too.
        /// </summary>
        public static void ProcessRxPacket_SR_Direct(clsPacket pak)
        {            
            if (pak.GetCmd() != CMD.STREAMING_DATA && pak.GetCmd() != CMD.PANEL_GET_SR_DATA && pak.GetChkSum() != pak.GetCalcChksum())
            {
                Program.this_form.timer.Stop();

                Program.this_form.LogInfo("Bad incoming packet: checksum error on packet " + pak.GetCmd().ToString());
                USB_USART.ClearPort();
                USB_USART.clearTemp();
                USB_USART.resetPosition();
                Thread.Sleep(500);
                if (Program.this_form.attemptCounter < Program.this_form.MAX_ATTEMPTS)
                {
                    retryPacket(lastPacket);
                }
                else
                {
                    // When a page request keeps failing, the page is logged as missed and the next
                    // page number is requested, so one bad page does not stop the download.
                    if (lastPacket.GetCmd() == CMD.PC_GET_PAGE)
                    {
                        if (!Program.this_form.CANCEL_REQUEST)
                        {
                            Program.this_form.missedPage();
                            Program.this_form.LogInfo("Could not retrieve page: " + syncrite.flash.flash_req.GetCurrPageNum() + "Continuing onto next page...");                            
                            syncrite.flash.GetFlashPage(syncrite.flash.flash_req.GetNextPageNum());                            
                        }
                        else
                        {

                            syncrite.flash.GetFlashPage(-1);
                                

                        }

                    }
                    else
                    {
                        MessageBox.Show(String.Format("Bad Checksum on incoming packet.\r\nChecksum: {0} . Calc Checksum {1}.", pak.GetChkSum(), pak.GetCalcChksum()));
                        setMode(PROGRAM_STATE.IDLE);
                        Program.this_form.CANCEL_REQUEST = true;
                        Program.this_form.attemptCounter = 0;
                        setMode(PROGRAM_STATE.IDLE);

                    }
                   
                }
                return;
            }
            
            switch (pak.GetCmd())
            {
                case CMD.SYNC_SEND_PAGE:
                    Program.this_form.timer.Stop();
                    if (!Program.this_form.CANCEL_REQUEST)
                    {
                        syncrite.flash.ProcessPageData(pak);
                        // When the PU_PD set completes (curr_page -1), the data goes to
                        // ProcessDataSetSR instead of the ProcessDataSetPanel call used in page
                        // mode.
                        if (currRequest == CURRENT_REQUEST.PU_PD && syncrite.flash.flash_req.curr_page == -1)
                            syncrite.flash.ProcessDataSetSR();
                    }
                    else
                    {
                        syncrite.flash.GetFlashPage(-1);
                       
                    }

                    break;
                case CMD.SYNC_SEND_CONFIG:
                    Program.this_form.timer.Stop();
                    syncrite.config.SetConfig(
                        MAKE_U16(pak.data[0], pak.data[1]),
                        MAKE_U16(pak.data[2], pak.data[3]),
                        MAKE_U16(pak.data[4], pak.data[5]),
                        MAKE_U16(pak.data[6], pak.data[7]),
                        MAKE_U16(pak.data[8], pak.data[9]),
                        MAKE_U16(pak.data[10], pak.data[11]),
                        MAKE_U16(pak.data[12], pak.data[13]),
                        (enumSamplingRate)MAKE_U16(pak.data[14], pak.data[15]),
                        MAKE_U16(pak.data[16], pak.data[17]),
                        (ENUM_SYNC_TYPE)MAKE_U16(pak.data[18], pak.data[19]));
                    displayDeviceConfig();
                    Program.this_form.DisplayPolarity(Program.this_form.currentPolarity == -1);
                    syncrite.GetCounters();
                    break;
                case CMD.SYNC_SEND_COUNTERS:
                    Program.this_form.timer.Stop();
                    syncrite.counters.setCounters(
                        (pak.data[0] << 8) | pak.data[1],
                        (pak.data[2] << 8) | pak.data[3],
                        (pak.data[4] << 8) | pak.data[5],
                        (pak.data[6] << 8) | pak.data[7],
                        (pak.data[8] << 8) | pak.data[9],
                        (pak.data[10] << 8) | pak.data[11],
                        (pak.data[12] << 8) | pak.data[13]);
                    displayDeviceCounters();
                    Program.this_form.ValidateDeviceHistory();
                    Program.this_form.enableRawDataPage();
                    syncrite.GetDevStatus();
                    break;
                case CMD.SYNC_SEND_DEV_STATUS:
                    Program.this_form.timer.Stop();
                    Program.this_form.SetCurrentSensorPresent((pak.data[5] & 0x01) != 0);
                    syncrite.requestMainFWVersion();
                    break;
                case CMD.SYNC_SEND_FW_VER:
                    Program.this_form.timer.Stop();
                    syncrite.setMainFWVersion(pak.data[0] + Convert.ToDouble(pak.data[1]) / 100);
                    displayDeviceMainFW();
                    syncrite.requestWLFWVersion();
                    break;
                case CMD.WL_SEND_FW_VER:
                    Program.this_form.timer.Stop();
                    syncrite.setWLFWVersion(pak.data[0] + Convert.ToDouble(pak.data[1]) / 100);
                    displayDeviceWLFW();
                    syncrite.GetWLModFW();
                    break;
                case CMD.WL_SEND_MOD_FW_VER:
                    Program.this_form.timer.Stop();
                    char[] myChar = new char[pak.GetLen()];
                    for (int i = 0; i < pak.GetLen(); i++)
                    {
                        myChar[i] = (char)pak.data[i];
                    }
                    String result = new String(myChar, 0, pak.GetLen());
                    double btVersion;   // 0 when the reply holds no version
                    // Takes the first digits-dot-digits run from the module's reply text, so "Ver
                    // 6.15 build" gives 6.15; en-US parsing keeps the dot as the decimal separator
                    // whatever the PC's regional settings.
                    Double.TryParse(System.Text.RegularExpressions.Regex.Match(result, @"[0-9]+\.[0-9]+").Value, NumberStyle, CultureFormat, out btVersion);
                    syncrite.setBTVersion(btVersion);
                    displayDeviceWLModFW(); 
                    syncrite.requestRemAddress();
                    break;
                case CMD.SYNC_SEND_TIME:
                    Program.this_form.timer.Stop();
                    // When the last packet sent set the remote address, this reply only leads to
                    // reading the remote address back; otherwise it updates the device time and
                    // TimeOffset.
                    if (lastPacket.GetCmd() == CMD.PC_SET_WL_REM_ADDRESS)
                    {
                        syncrite.requestRemAddress();
                    }
                    else
                    {
                        syncrite.setSyncTime(toDateTimeNoOffset(pak.GetIntTime()));                        
                        DateTime d = DateTime.Now;
                        //This is the offset between the Syncrite clock and the computer clock
                        Program.this_form.TimeOffset = d - syncrite.getSyncTime();
                    }
                        
                    break;
                case CMD.PANEL_GET_SR_DATA:
                case CMD.STREAMING_DATA:                    
                    DoWorkEventArgs arg = new DoWorkEventArgs(pak);
                    // Unlike the Idle handler, this path has no destination filter: every stream
                    // packet goes to the trigger worker.
                    Program.this_form.bgwTriggering_DoWork_Panel(0, arg);
                    break;
                case CMD.SYNC_LOCKED_STATUS:
                    break;
                case CMD.PC_WL_SEND_TEST:
                    break;
                case CMD.WL_SEND_MY_ADDRESS:
                    {
                        Program.this_form.timer.Stop();
                        char[] tempchar = new char[pak.GetLen()];
                        for (int i = 0; i < pak.GetLen(); i++)
                        {
                            tempchar[i] = (char)pak.data[i];
                        }
                        String tempresult = new String(tempchar, 0, pak.GetLen());
                        syncrite.setSyncRiteAddress(tempresult);
                        displayDeviceBTAddress();
                        syncrite.requestMaxRate();
                    }
                    break;
                case CMD.WL_SEND_REM_ADDRESS:
                    {
                        Program.this_form.timer.Stop();
                        char[] newmyChar = new char[pak.GetLen()];
                        for (int i = 0; i < pak.GetLen(); i++)
                        {
                            newmyChar[i] = (char)pak.data[i];
                        }
                        String newresult = new String(newmyChar, 0, pak.GetLen());
                        syncrite.setRemoteAddress(newresult);
                        displayDeviceRemoteAddress();
                        syncrite.requestMyBTAddress();
                    }
                    break;
                case CMD.WL_SEND_MAX_WL_RATE:
                    Program.this_form.timer.Stop();
                    syncrite.config.SetSampRate((enumSamplingRate)(pak.data[0]));
                    Program.this_form.lblCurrMaxRate.Text = ((enumSamplingRate)(pak.data[0])).ToString();
                    // The start-data and long-page buttons are enabled once the rate is known,
                    // near the end of the direct-mode chain.
                    Program.this_form.enableButton(Program.this_form.btnGetStartData);
                    Program.this_form.enableButton(Program.this_form.btnGetSelLongPages);
                    if (pak.data[0] == (byte)enumSamplingRate.RATE_STOPPED)
                        Program.this_form.btnRateToggle.Text = "Resume Streaming Data";
                    else
                        Program.this_form.btnRateToggle.Text = "Stop Streaming Data";
                    Program.this_form.getTime();

                    break;
                case CMD.WL_SEND_RATE_CONST:
                    break;
                case CMD.WL_SEND_WL_CONN_STATE:
                    break;                
                case CMD.WL_SYNC:
                    syncrite.SendSyncOK();
                    break;
                default:
                    Program.this_form.LogInfo("unrecognized packet command: " + pak.GetCmd().ToString() + " may need to be inserted into switch options.");
                    break;
            }
        }
        /// <summary>
        /// Handles the start-up chain. The first connection reply decodes the link state and asks
        /// for panel status, and the status reply asks for the device data stored in the panel.
        /// That data is loaded and the own address requested, or device info is gathered when the
        /// panel holds none, or start-up ends when there is no connection. The address reply hands
        /// over to PanelSendData, and a later connection reply ends start-up in IDLE.
        /// </summary>
        public static void ProcessRxPacket_StartingUp(clsPacket pak)
        {
            if ((pak.GetCmd() != CMD.STREAMING_DATA) && (pak.GetChkSum() != pak.GetCalcChksum()))
            {
                Program.this_form.timer.Stop();
                
                // Clears the incoming buffer, the partial packet and the read position, with no
                // wait before the resend.
                USB_USART.ClearIncoming();
                USB_USART.clearTemp();
                USB_USART.resetPosition();
                if (Program.this_form.attemptCounter < Program.this_form.MAX_ATTEMPTS)
                {                    
                    Program.this_form.LogInfo("Bad incoming packet: checksum error on packet " + pak.GetCmd().ToString() + ". Attempt: " + counter);
                    retryPacket(lastPacket);
                }
                else
                {
                    MessageBox.Show(String.Format("Bad Checksum on incoming packet.\r\nChecksum: {0} . Calc Checksum: {1}. Max attempts exceeded. Check connection and try again.", pak.GetChkSum(), pak.GetCalcChksum()));
                    setMode(PROGRAM_STATE.IDLE);
                    Program.this_form.CANCEL_REQUEST = true;
                    Program.this_form.attemptCounter = 0;
                    setMode(PROGRAM_STATE.IDLE);
                    
                }
                return;
            }
            switch (pak.GetCmd())
            {
                case CMD.PANEL_SEND_CONNECTION:
                    gotResponseFromPanel = true;
                    if (counter == 0)
                    {
                        Program.this_form.timer.Stop();
                        connected = false;
                        // States other than NO_CONNECTION and NO_STREAMING, out-of-range values
                        // included, also clear zeroRate; the low-bit test below then marks every
                        // non-zero state as connected.
                        switch (pak.data[0] & 0x7)
                        {
                            case (int)PANEL_CONN.NO_CONNECTION:
                                connected = false;
                                break;
                            case (int)PANEL_CONN.NO_STREAMING:
                                connected = true;
                                break;
                            default:
                                connected = true;
                                zeroRate = false;
                                break;
                        }
                        if ((pak.data[0] & 7) != 0)
                        {
                            connected = true;
                        }
                        Program.this_form.panelStreamingData = ((pak.data[0] >> 3) & 1) == (int)SR_AVAIL.SR_AVAIL; 
                        counter++;
                        Program.this_form.firstPacket = false;
                        Program.this_form.getPanelStatus();
                        
                    }
                    else
                    {
                        Program.this_form.timer.Stop();
                        Program.this_form.panelStreamingData = true;
                        Program.this_form.startUpEnable();
                        setMode(PROGRAM_STATE.IDLE);
                        // This break leaves the case early, so a later connection reply skips the
                        // rate update below.
                        break;
                        
                    }
                   
                    // Reached only for the first connection reply; data[1] is the rate, and
                    // zeroRate is set when it is RATE_STOPPED.
                    syncrite.config.SetSampRate((enumSamplingRate)(pak.data[1]));
                    if (syncrite.config.ReturnSamplingRate() == enumSamplingRate.RATE_STOPPED)
                        zeroRate = true;
                    displayDeviceWLRate();
                    
                    break;
                case CMD.PANEL_SEND_STATUS:
                    Program.this_form.timer.Stop();
                    panel.setVals(pak);
                    displayPanelConfig();
                    Program.this_form.GetSRDataFromPanel();
                    break;
                case CMD.PANEL_SEND_SR_DATA:
                    Program.this_form.timer.Stop();
                    if (connected)
                    {
                        // 0xFFFF means the panel holds no device data, so startup is flagged and
                        // the device info is gathered through getDevInfoPanel instead.
                        if (MAKE_U16(pak.data[4], pak.data[5]) == 0xFFFF)
                        {
                            Program.this_form.startup = true;
                            Program.this_form.getDevInfoPanel();
                        }
                        else
                        {
                            // zeroRate from the connection reply overrides the stored rate, so a
                            // panel that is not streaming shows RATE_STOPPED even when it stored
                            // another rate.
                            if (zeroRate)
                                syncrite.config.SetSampRate(enumSamplingRate.RATE_STOPPED);
                            else
                                syncrite.config.SetSampRate((enumSamplingRate)MAKE_U16(pak.data[0], pak.data[1]));
                            syncrite.config.SetConfig(MAKE_U16(pak.data[4], pak.data[5]),
                                   MAKE_U16(pak.data[6], pak.data[7]),
                                   MAKE_U16(pak.data[8], pak.data[9]),
                                   MAKE_U16(pak.data[10], pak.data[11]),
                                   MAKE_U16(pak.data[12], pak.data[13]),
                                   MAKE_U16(pak.data[14], pak.data[15]),
                                   panel.getMaxCurr(),
                                   (enumSamplingRate)MAKE_U16(pak.data[2], pak.data[3]),
                                   MAKE_U16(pak.data[16], pak.data[17]),
                                   (ENUM_SYNC_TYPE)MAKE_U16(pak.data[18], pak.data[19]));

                            double mainFWVer = MAKE_U16(pak.data[20], pak.data[21]) / 100.0;   // stored by SaveSRDataToPanel as 100 x version
                            syncrite.setMainFWVersion(mainFWVer);
                            double wlFWVer = MAKE_U16(pak.data[22], pak.data[23]) / 100.0;
                            syncrite.setWLFWVersion(wlFWVer);
                            panel.SetNumRepeaters(MAKE_U16(pak.data[24], pak.data[25]));
                            displayPanelDeviceInfo();
                            syncrite.requestMyBTAddress();
                        }
                    }
                    else
                    {
                        panel.SetNumRepeaters(MAKE_U16(pak.data[24], pak.data[25]));
                        DisplayRepeaterInfo();
                        Program.this_form.startUpEnable();
                        setMode(PROGRAM_STATE.IDLE);
                    }
                    break;
                case CMD.WL_SEND_MY_ADDRESS:
                    {
                        Program.this_form.timer.Stop();
                        char[] myChar = new char[pak.GetLen()];
                        for (int i = 0; i < pak.GetLen(); i++)
                        {
                            myChar[i] = (char)pak.data[i];
                        }
                        String result = new String(myChar, 0, pak.GetLen());
                        syncrite.setSyncRiteAddress(result);
                        displayDeviceBTAddress();
                        Program.this_form.PanelSendData();
                    }
                    break;
                case CMD.PANEL_GOOD_PACKET:
                    Program.this_form.timer.Stop();
                    break;
                case CMD.STREAMING_DATA:
                    
                    break;
                case CMD.SYNC_CHKSUM_BAD:
                    break;
                default:
                    // Unhandled replies are logged with destination, command, length and data for
                    // inspection.
                    Program.this_form.LogInfo("dest: " + pak.GetMicro().ToString() + ",\t cmd: " + pak.GetCmd().ToString() + ",\t len: " + pak.GetLen().ToString() + "," + pak.dataToString());                    
                    break;
            }
        }

        /// <summary>
        /// Runs one deferred request after a connection check. The first connection reply moves
        /// counter to 1 and sends the request chosen by pending_cmd: counters, own address, a
        /// max-rate set or a max-rate read. The matching reply is stored and control returns to the
        /// panel data flow through PanelSendData. A later connection reply returns to IDLE.
        /// </summary>
        public static void ProcessRxPacket_Misc(clsPacket pak)
        {
            if ((pak.GetCmd() != CMD.STREAMING_DATA) && (pak.GetChkSum() != pak.GetCalcChksum()))
            {
                Program.this_form.timer.Stop();
                Program.this_form.LogInfo("Bad incoming packet: checksum error on packet " + pak.GetCmd().ToString());
                if (Program.this_form.attemptCounter < Program.this_form.MAX_ATTEMPTS)
                {
                    retryPacket(lastPacket);
                    return;
                }
                else
                {
                    MessageBox.Show(String.Format("Bad Checksum on incoming packet.\r\nChecksum: {0} . Calc Checksum: {1}.", pak.GetChkSum(), pak.GetCalcChksum()));
                    Program.this_form.attemptCounter = 0;
                    // On final failure the raw-data page is disabled before returning to IDLE.
                    Program.this_form.disableRawDataPage();
                    setMode(PROGRAM_STATE.IDLE);
                    return;
                }
            }
            switch (pak.GetCmd())
            {
                case CMD.SYNC_SEND_COUNTERS:
                    Program.this_form.timer.Stop();
                    syncrite.counters.setCounters(
                        (pak.data[0] << 8) | pak.data[1],
                        (pak.data[2] << 8) | pak.data[3],
                        (pak.data[4] << 8) | pak.data[5],
                        (pak.data[6] << 8) | pak.data[7],
                        (pak.data[8] << 8) | pak.data[9],
                        (pak.data[10] << 8) | pak.data[11],
                        (pak.data[12] << 8) | pak.data[13]);
                    displayDeviceCounters();
                    Program.this_form.ValidateDeviceHistory();
                    Program.this_form.enableRawDataPage();
                    Program.this_form.PanelSendData();
                    break;
                case CMD.PANEL_SEND_CONNECTION:
                    Program.this_form.timer.Stop();
                    if ((pak.data[0] & 0x7) == (int)PANEL_CONN.NO_STREAMING || (pak.data[0] & 0x7) == (int)PANEL_CONN.STREAMING)
                        connected = true;
                    if (counter == 0)
                    {
                        counter++;
                        switch (pending_cmd)
                        {
                            case CMD.PC_GET_COUNTERS:
                                syncrite.GetCounters();
                                break;
                            case CMD.PC_GET_MY_ADDRESS:
                                syncrite.requestMyBTAddress();
                                break;
                            case CMD.PC_SET_MAX_WL_RATE:
                                Program.this_form.SetMaxWLRate();
                                break;
                            case CMD.PC_GET_MAX_WL_RATE:
                                syncrite.requestMaxRate();
                                break;
                        }

                    }
                    else
                    {
                        setMode(PROGRAM_STATE.IDLE);
                    }
                    break;
                case CMD.WL_SEND_MAX_WL_RATE:
                    Program.this_form.timer.Stop();
                    syncrite.config.SetSampRate((enumSamplingRate)(pak.data[0]));
                    if (pak.data[0] == (byte)enumSamplingRate.RATE_STOPPED)
                    {
                        Program.this_form.btnRateToggle.Text = "Resume Streaming Data";
                    }
                    else
                    {
                        Program.this_form.btnRateToggle.Text = "Stop Streaming Data";
                    }
                    Program.this_form.lblCurrMaxRate.Text = syncrite.config.ReturnSamplingRate().ToString();
                    Program.this_form.PanelSendData();
                    break;
                case CMD.WL_SEND_MY_ADDRESS:
                    Program.this_form.timer.Stop();
                    char[] myChar = new char[pak.GetLen()];
                    for (int i = 0; i < pak.GetLen(); i++)
                    {
                        myChar[i] = (char)pak.data[i];
                    }
                    String result = new String(myChar, 0, pak.GetLen());
                    syncrite.setSyncRiteAddress(result);
                    displayDeviceBTAddress();
                    Program.this_form.PanelSendData();
                    break;

            }

        }
        /// <summary>
        /// IGNORE mode discards packets through this method, which does nothing.
        /// </summary>
        private static void IgnoreData()
        {
        }

        /// <summary>
        /// Refreshes every device-info label from syncrite and panel, rebuilds both list boxes and
        /// computes the averaging times. Any exception on the way shows a message window, stops the
        /// timer and returns to IDLE.
        /// </summary>
        public static void displayPanelDeviceInfo()
        {

            try
            {
                Program.this_form.lblSlipTime.Text = syncrite.config.ReturnSlipTime().ToString();
                Program.this_form.lblSyncSpeed.Text = syncrite.config.ReturnSyncSpeed().ToString();
                Program.this_form.lblStartsPages.Text = syncrite.flash.TotalStartPages().ToString();
                Program.this_form.lblLongPages.Text = syncrite.flash.TotalLongPages().ToString();
                Program.this_form.lblNumStarts.Text = syncrite.flash.NumStarts().ToString();
                Program.this_form.lblSyncType.Text = syncrite.config.ReturnSyncType().ToString();
                Program.this_form.lblLongSecs.Text = (syncrite.config.ReturnSecsPerLong() * LONG_TIMEBASE).ToString() + " second(s)";
                Program.this_form.lblStartsSamplingRate.Text = syncrite.config.ReturnStartsSamplingRate().ToString();
                Program.this_form.lblStartsTime.Text = CalcStartTime(syncrite.config.ReturnStartsSamplingRate(), syncrite.flash.PagesPerStart()).ToString("F2") + " second(s)";
                Program.this_form.lblMaxSenseCurr.Text = syncrite.config.GetMaxCurrent().ToString();
                // The start list is rebuilt as 0 to NumStarts − 1. The old selection is kept only
                // if it is still inside the new list, so index 5 survives with 8 starts but not
                // with 4.
                int cur_index = Program.this_form.lstboxStarts.SelectedIndex;
                Program.this_form.lstboxStarts.Items.Clear();
                for (int i = 0; i < syncrite.flash.NumStarts(); i++)
                    Program.this_form.lstboxStarts.Items.Add(i.ToString());
                if (Program.this_form.lstboxStarts.Items.Count > cur_index)
                {
                    Program.this_form.lstboxStarts.SelectedIndex = cur_index;
                }
                else
                {
                    AutoScrollListBox(Program.this_form.lstboxStarts, -1);
                }
                // The selected long indices are saved before Clear removes them, and are reapplied
                // only when the last saved index is below the new item count.
                int[] temp = new int[Program.this_form.lstboxLongs.SelectedIndices.Count]; 
                Program.this_form.lstboxLongs.SelectedIndices.CopyTo(temp, 0);
                Program.this_form.lstboxLongs.BeginUpdate();
                Program.this_form.lstboxLongs.Items.Clear();
                for (int i = 0; i < syncrite.flash.TotalLongPages(); i++)
                    Program.this_form.lstboxLongs.Items.Add((syncrite.flash.longs_first_page + i).ToString());                
                Program.this_form.lstboxLongs.EndUpdate();
                if (temp.Length != 0 && Program.this_form.lstboxLongs.Items.Count > temp[temp.Length - 1])
                {
                    foreach (int a in temp)
                    {
                        Program.this_form.lstboxLongs.SetSelected(a, true);
                    }
                }
                else
                {
                    AutoScrollListBox(Program.this_form.lstboxLongs, -1);  
                }
                
                // Minutes to fill one averaged page: secs-per-long × 0.25 s × 132 points / 60. A
                // stored value of 4 gives 1 × 132 / 60 = 2.20 minute(s). The overwrite time
                // multiplies by the long page count and divides by 60 for hours.
                double avg_long = (syncrite.config.ReturnSecsPerLong() * LONG_TIMEBASE) * (PTS_PER_AVG_PAGE / 60.0);
                Program.this_form.lblAvgSaveTime.Text = avg_long.ToString("F2") + " minute(s)";
                Program.this_form.lblAvgOverwriteTime.Text = ((avg_long * syncrite.flash.TotalLongPages()) / 60.0).ToString("F2") + " hours(s)";
                Program.this_form.lblDeviceTotHours.Text = syncrite.counters.getTotalHours().ToString();
                Program.this_form.lblDeviceStarts.Text = syncrite.counters.getTotalStarts().ToString();
                Program.this_form.lblDeviceSyncTrigs.Text = syncrite.counters.getSyncTrigs().ToString();
                Program.this_form.lblDeviceRelTrigs.Text = syncrite.counters.getRelayTrigs().ToString();
                Program.this_form.lblCurrStartSection.Text = syncrite.counters.getLastStart().ToString();
                Program.this_form.lblCurrLongSection.Text = syncrite.counters.getLastLong().ToString();
                Program.this_form.lblFirmwareRev.Text = syncrite.getMainFWVersion().ToString("0.00", CultureInfo.InvariantCulture);
                Program.this_form.lblWLuCFWVer.Text = syncrite.getWLFWVersion().ToString("0.00", CultureInfo.InvariantCulture);
                Program.this_form.lblCurrMaxRate.Text = syncrite.config.ReturnSamplingRate().ToString();
                Program.this_form.labelRealTime.Text = DateTime.Now.ToString();

                // The shared step counter is advanced here, so callers inside a step chain see it
                // one higher after this call.
                counter++;
                Program.this_form.lblWLModFWVer.Text = syncrite.getBTVersion().ToString("0.00", CultureInfo.InvariantCulture);
                Program.this_form.lblNumRepeaters.Text = (panel.GetNumRepeaters() / 100.0).ToString();
            }
            catch (Exception ee)
            {
                // Any failure while filling the labels leaves the rest unfilled and ends the
                // current exchange.
                setMode(PROGRAM_STATE.IDLE);
                Program.this_form.timer.Stop();
                Form msg = new frmMessage("Could not get full information. Click \"Get Sync-Rite Settings\" to try again.", ee.ToString());
                msg.Show();                
            }

        }
        public static void DisplayRepeaterInfo()
        {
            Program.this_form.lblNumRepeaters.Text = (panel.GetNumRepeaters() / 100.0).ToString();
        }
        /// <summary>
        /// The rate button offers a resume only when the rate is stopped and the previous rate was
        /// not; with both stopped it is disabled.
        /// </summary>
        public static void displayWirelessInfo()
        {
            Program.this_form.lblWLModFWVer.Text = "v" + syncrite.getBTVersion().ToString("0.00", CultureInfo.InvariantCulture);
            Program.this_form.lblRemoteAddress.Text = syncrite.getRemoteAddress();
            if (syncrite.config.ReturnSamplingRate() == enumSamplingRate.RATE_STOPPED)
            {
                if (syncrite.config.ReturnPreviousRate() == enumSamplingRate.RATE_STOPPED)
                {
                    Program.this_form.disableButton(Program.this_form.btnRateToggle);
                }
                else
                {
                    Program.this_form.enableButton(Program.this_form.btnRateToggle);
                    Program.this_form.btnRateToggle.Text = "Resume Previous Rate";
                }
            }
            else
            {
                Program.this_form.enableButton(Program.this_form.btnRateToggle);
                Program.this_form.btnRateToggle.Text = "Stop Streaming Data";
            }
        }
        public static void displayPanelConfig()
        {
            Program.this_form.lblPanelBTAddress.Text = panel.getBTAddress();
            Program.this_form.txtbxRemoteAddress_input.Text = panel.getBTAddress();
            Program.this_form.groupboxPanelControls.Enabled = true;
            Program.this_form.lblVWarningValue.Text = panel.getVWarning().ToString();
            Program.this_form.lblIWarningValue.Text = panel.getIWarning().ToString();
            Program.this_form.lblMinCurrent.Text = panel.getIMin().ToString();
            // The temperature label shows the midpoint of the high and low warnings, so 60 and 40
            // show 50.
            Program.this_form.lblTWarningValue.Text = ((panel.getTHWarning() + panel.getTLWarning()) /2.0).ToString();
            int rateIndex = panel.getDRateIndex();
            // A rate index from the panel beyond the combo's entries falls back to index 0.
            if (rateIndex >= Program.this_form.cmbbxDRateIndex.Items.Count)
                rateIndex = 0;
            Program.this_form.cmbbxDRateIndex.SelectedIndex = rateIndex;
            Program.this_form.lblDispRate.Text = Program.this_form.cmbbxDRateIndex.SelectedItem.ToString();

            // display Lock Time
            Program.this_form.lblLockTime.Text = (panel.getLockTime() / double.Parse(Program.this_form.cmbbxDRateIndex.SelectedItem.ToString())).ToString();
            // Like the lock time above, the relay time is a count divided by the display rate
            // parsed from the label text; a count of 50 at rate 10 shows 5.
            Program.this_form.lblRelayTime.Text = (panel.getRelayMaxCount() / double.Parse(Program.this_form.lblDispRate.Text)).ToString();
            Program.this_form.setGenPanelSettings(panel.getGenSettings());
            Program.this_form.setRelaySettings(panel.getRelayMasks());
            // The R field is the integer part plus the decimal part in ten-thousandths, rounded to
            // 4 places: 25 and 1234 give 25.1234.
            Program.this_form.setRField(Math.Round(panel.getR25I() + ((double)panel.getR25D()) / 10000, 4));

            Program.this_form.lblPanelBTRevNumber.Text = panel.getPanelBTRev().ToString();
            Program.this_form.lblPanelRevNumber.Text = panel.getPanelRev().ToString();
            Program.this_form.lblexcStd.Text = (panel.getExcSTD() / 512.0).ToString();
        }
        /// <summary>
        /// Uses the same list rebuilding and averaging-time math as displayPanelDeviceInfo, without
        /// its try/catch, counter labels, firmware labels or counter increment.
        /// </summary>
        public static void displayDeviceConfig()
        {
            Program.this_form.lblMaxSenseCurr.Text = syncrite.config.GetMaxCurrent().ToString();
            Program.this_form.lblSyncSpeed.Text = syncrite.config.ReturnSyncSpeed().ToString();
            Program.this_form.lblSlipTime.Text = syncrite.config.ReturnSlipTime().ToString();
            Program.this_form.lblStartsSamplingRate.Text = syncrite.config.ReturnStartsSamplingRate().ToString();
            Program.this_form.lblLongSecs.Text = (syncrite.config.ReturnSecsPerLong() * LONG_TIMEBASE).ToString() + " second(s)";
            Program.this_form.lblSyncType.Text = syncrite.config.ReturnSyncType().ToString();
            Program.this_form.lblStartsPages.Text = syncrite.flash.TotalStartPages().ToString();
            Program.this_form.lblLongPages.Text = syncrite.flash.TotalLongPages().ToString();
            Program.this_form.lblNumStarts.Text = syncrite.flash.NumStarts().ToString();
            Program.this_form.lblStartsTime.Text = CalcStartTime(syncrite.config.ReturnStartsSamplingRate(), syncrite.flash.PagesPerStart()).ToString("F2") + " second(s)";
            

            int cur_index = Program.this_form.lstboxStarts.SelectedIndex;
            Program.this_form.lstboxStarts.Items.Clear();
            for (int i = 0; i < syncrite.flash.NumStarts(); i++)
                Program.this_form.lstboxStarts.Items.Add(i.ToString());
            if (Program.this_form.lstboxStarts.Items.Count > cur_index)
            {
                Program.this_form.lstboxStarts.SelectedIndex = cur_index;
            }
            else
            {
                AutoScrollListBox(Program.this_form.lstboxStarts, -1);
            }
            int[] temp = new int[Program.this_form.lstboxLongs.SelectedIndices.Count];
            Program.this_form.lstboxLongs.SelectedIndices.CopyTo(temp, 0);
            Program.this_form.lstboxLongs.BeginUpdate();
            Program.this_form.lstboxLongs.Items.Clear();
            for (int i = 0; i < syncrite.flash.TotalLongPages(); i++)
                Program.this_form.lstboxLongs.Items.Add((syncrite.flash.longs_first_page + i).ToString());
            Program.this_form.lstboxLongs.EndUpdate();
            if (temp.Length != 0 && Program.this_form.lstboxLongs.Items.Count > temp[temp.Length - 1])
            {
                foreach (int a in temp)
                {
                    Program.this_form.lstboxLongs.SetSelected(a, true);
                }
            }
            else
            {
                AutoScrollListBox(Program.this_form.lstboxLongs, -1);
            }
            double avg_long = (syncrite.config.ReturnSecsPerLong() * LONG_TIMEBASE) * (PTS_PER_AVG_PAGE / 60.0);
            Program.this_form.lblAvgSaveTime.Text = avg_long.ToString("F2") + " minute(s)";
            Program.this_form.lblAvgOverwriteTime.Text = ((avg_long * syncrite.flash.TotalLongPages()) / 60.0).ToString("F2") + " hour(s)";

        }
        /// <summary>
        /// Marks the last recorded start and long page with an asterisk and scrolls to them when
        /// nothing is selected. Values from the device outside the list ranges are logged and left
        /// unmarked.
        /// </summary>
        public static void displayDeviceCounters()
        {
            int last_start = syncrite.counters.getLastStart();
            // A valid last start lies in 0 to num_starts − 1.
            if (last_start > -1 && last_start < syncrite.flash.num_starts)
            {
                int prev_selected_index = Program.this_form.lstboxStarts.SelectedIndex;
                // StarCurrentIndex rewrites every start item as starts_first_page plus its
                // position, with the marker on last_start.
                StarCurrentIndex(Program.this_form.lstboxStarts, last_start, syncrite.flash.starts_first_page);
                Program.this_form.lblCurrStartSection.Text = syncrite.counters.getLastStart().ToString();
                if (prev_selected_index == -1)
                {
                    AutoScrollListBox(Program.this_form.lstboxStarts, last_start);
                }
            }
            else
            {
                Program.this_form.LogError("Invalid data from Sync-Rite. Last recorded save reported as:  " + syncrite.counters.getLastStart().ToString() + ",but starts limited to the range of 0 to " + (syncrite.flash.num_starts - 1));

            }
            int[] temp = new int[Program.this_form.lstboxLongs.SelectedIndices.Count];
            Program.this_form.lstboxLongs.SelectedIndices.CopyTo(temp, 0);
            // The last long is a page number; subtracting longs_first_page gives its list index,
            // so page 105 with a first page of 100 is item 5.
            int last_long = syncrite.counters.getLastLong() - syncrite.flash.longs_first_page;
            if (last_long > -1 && last_long < Program.this_form.lstboxLongs.Items.Count)
            {
                StarCurrentIndex(Program.this_form.lstboxLongs, last_long, syncrite.flash.longs_first_page);
                Program.this_form.lblCurrLongSection.Text = syncrite.counters.getLastLong().ToString();
                if (Program.this_form.lstboxLongs.SelectedIndices.Count <= 0)
                {
                    AutoScrollListBox(Program.this_form.lstboxLongs, last_long);
                }
            }
            else
            {
                Program.this_form.LogError("Invalid data from Sync-Rite. Average page currently being recorded reported as " + syncrite.counters.getLastLong().ToString() + ",but average pages limited to the range of " + syncrite.flash.longs_first_page + " to " + syncrite.flash.longs_last_page);
            }            
            Program.this_form.lblDeviceTotHours.Text = syncrite.counters.getTotalHours().ToString();
            Program.this_form.lblDeviceStarts.Text = syncrite.counters.getTotalStarts().ToString();
            Program.this_form.lblDeviceSyncTrigs.Text = syncrite.counters.getSyncTrigs().ToString();
            Program.this_form.lblDeviceRelTrigs.Text = syncrite.counters.getRelayTrigs().ToString();
        }
        
        //This function keeps the listbox from doing weird things during selections.
        public static void AutoScrollListBox(ListBox l, int i)
        {
            // An i of -1 scrolls to the top; otherwise TopIndex is set so that item i sits on the
            // last fully visible row.
            if (l.Items.Count >= i - 1)
            {
                if (i >= 0)
                {
                    // adjust is the number of fully visible rows. A 160-pixel list with 16-pixel
                    // items has 10, so i = 25 gives TopIndex 16 and shows items 16-25.
                    int adjust = l.ClientSize.Height / l.ItemHeight;
                    l.TopIndex = Math.Max(i - adjust + 1, 0);
                }
                else
                {
                    l.TopIndex = 0;
                }
            }
            else
            {
                Program.this_form.LogError("The listbox has no entries");
            }
            
        }
        /// <summary>
        /// Rewrites every item as initial plus its position and prefixes "*" only at index; the
        /// other items become boxed ints, which the list shows through ToString. With initial 100
        /// and index 2, the items read 100, 101, *102 and so on.
        /// </summary>
        public static void StarCurrentIndex(ListBox l, int index, int initial)
        {
            l.BeginUpdate();
            for (int i = 0; i < l.Items.Count; i++)
            {
                if (i == index)
                    l.Items[i] = "*" + (initial + i).ToString();
                else
                    l.Items[i] = (initial + i);
            }
            l.EndUpdate();
        }
        public static void displayDeviceStatus()
        { }

        /// <summary>
        /// Firmware versions are formatted with the invariant culture and two decimals, so 2.1
        /// shows as 2.10 with a dot.
        /// </summary>
        public static void displayDeviceMainFW()
        {
            Program.this_form.lblFirmwareRev.Text = syncrite.getMainFWVersion().ToString("0.00", CultureInfo.InvariantCulture);
        }
        public static void displayDeviceWLFW()
        {
            Program.this_form.lblWLuCFWVer.Text = syncrite.getWLFWVersion().ToString("0.00", CultureInfo.InvariantCulture);
        }
        public static void displayDeviceWLModFW()
        {
            Program.this_form.lblWLModFWVer.Text = syncrite.getBTVersion().ToString("0.00", CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Besides showing the address, this calls the form's GetSRAddressInfo.
        /// </summary>
        public static void displayDeviceBTAddress()
        {
            Program.this_form.txtbxSyncRiteAddress.Text = syncrite.getSyncRiteAddress();
            Program.this_form.GetSRAddressInfo();
        }
        public static void displayDeviceRemoteAddress()
        {
            Program.this_form.lblRemoteAddress.Text = syncrite.getRemoteAddress();
        }
        public static void displayDeviceWLRate()
        {
            Program.this_form.lblCurrMaxRate.Text = syncrite.config.ReturnSamplingRate().ToString();
        }

        /// <summary>
        /// secs × pages × 0.25 × 132, so 4 and 10 give 4 × 10 × 0.25 × 132 = 1320.
        /// </summary>
        public static double CalcLongTime(int secs_per_long, int num_pages_per_long)
        {
            return secs_per_long * num_pages_per_long * LONG_TIMEBASE * PTS_PER_AVG_PAGE;
        }
        /// <summary>
        /// The enum's integer value n gives a period of n / 6000 seconds; a value of 10 gives about
        /// 0.00167 s.
        /// </summary>
        public static double CalcStartPeriod(enumSamplingRate rate)
        {
            return (1.0 / FULL_RATE) * ((int)rate);
        }
        /// <summary>
        /// Period × pages × 264 points per page, so a rate value of 1 with 4 pages gives 4 × 264 /
        /// 6000 = 0.176 s.
        /// </summary>
        public static double CalcStartTime(enumSamplingRate rate, int num_pages)
        {
            return CalcStartPeriod(rate) * num_pages * PTS_PER_PAGE;
        }
        /// <summary>
        /// Normal send path: records pkt for resends, resets attemptCounter to 0 and starts the
        /// response timer before writing, so every handler's retry test counts from this send.
        /// </summary>
        public static void SendPacket(clsPacket pkt)
        {
            lastPacket = pkt;
            Program.this_form.attemptCounter = 0;
            Program.this_form.timer.Start();            
            USB_USART.SendPacket(pkt);
        }
        /// <summary>
        /// Works like SendPacket but adds one to attemptCounter instead of resetting it; every call
        /// in this file is guarded by attemptCounter &lt; MAX_ATTEMPTS.
        /// </summary>
        public static void retryPacket(clsPacket pkt)
        {
            lastPacket = pkt;
            Program.this_form.attemptCounter++;
            Program.this_form.timer.Start();            
            USB_USART.SendPacket(pkt); 
        }
        /// <summary>
        /// Sets lastPacket so that a checksum failure can still resend it, but neither starts the
        /// timer nor changes attemptCounter.
        /// </summary>
        public static void SendPacketNoTimer(clsPacket pkt)
        {
            lastPacket = pkt;
            USB_USART.SendPacket(pkt);            
        }
        /// <summary>
        /// Appends one line per call to a CSV file in the current working directory, opening and
        /// closing it each time; exceptions are logged, not thrown.
        /// </summary>
        public static void writePacketDataToFile(clsPacket pkt)
        {
            try
            {
                StreamWriter sw = File.AppendText("Test Packets.csv");
                string line = "dest: " + pkt.GetMicroHex() + ",cmd: " + pkt.GetCMDHex() + ",len: " + pkt.GetLenHex() + "," + pkt.dataToStringHex();
                sw.WriteLine(line);
                sw.Close();
            }
            catch (Exception e)
            {
                Program.this_form.LogError("Failed to save data to file: ");
                Program.this_form.LogError(e);
            }

        }
        /// <summary>
        /// Unpacks a packed 32-bit time: bits 26-31 are years after 2000, 22-25 the month, 17-21
        /// the day, 12-16 the hour, 6-11 the minute and 0-5 the second. The form's TimeOffset is
        /// then added to turn device time into PC time.
        /// </summary>
        public static DateTime toDateTimeWithOffset(int t)
        {
            DateTime DT;
            int year = (t >> 26 & 63) + 2000;
            int month = (t >> 22 & 15);
            int day = (t >> 17 & 31);
            int hour = (t >> 12 & 31);
            int min = (t >> 6 & 63);
            int sec = (t & 63);

            // A month field of 0 is read as December of the previous year, with the day moved one
            // later.
            if (month == 0)
            {
                month = 12;
                year--;
                day++;
            }
            try
            {
                DT = new DateTime(year, month, day, hour, min, sec) + Program.this_form.TimeOffset;
            }
            catch
            {
                // When construction throws for an out-of-range field, such as month 13 or a day
                // past the month's end, the result falls to the fixed value built in the else
                // branch.
                if (month < 1)
                {
                    if (day < 1)
                    {
                        month = 11;
                        day = 30;
                    }
                    else
                        month = 12;
                    year--;
                    DT = new DateTime(year, month, day, hour, min, sec) + Program.this_form.TimeOffset;
                }
                else
                    DT = new DateTime(1970, 1, 1, 0, 0, 0);
            }
            return DT;
        }
        /// <summary>
        /// Same decoding without adding TimeOffset; the device-time replies use it, because the raw
        /// device time is what the offset is computed from.
        /// </summary>
        public static DateTime toDateTimeNoOffset(int t)
        {
            DateTime DT;
            int year = (t >> 26 & 63) + 2000;
            int month = (t >> 22 & 15);
            int day = (t >> 17 & 31);
            int hour = (t >> 12 & 31);
            int min = (t >> 6 & 63);
            int sec = (t & 63);

            if (month == 0)
            {
                month = 12;
                year--;
                day++;
            }
            try
            {
                DT = new DateTime(year, month, day, hour, min, sec);
            }
            catch
            {
                if (month < 1)
                {
                    if (day < 1)
                    {
                        month = 11;
                        day = 30;
                    }
                    else
                        month = 12;
                    year--;
                    DT = new DateTime(year, month, day, hour, min, sec);
                }
                else
                    DT = new DateTime(1970, 1, 1, 0, 0, 0);
            }
            return DT;
        }
        public static PROGRAM_STATE getMode()
        {
            return mode;
        }

        /// <summary>
        /// While mode is SR_DIRECT and the port is open, every call is refused, including one to
        /// SR_DIRECT itself, and only the status text is refreshed; leaving direct mode needs the
        /// port closed first.
        /// </summary>
        public static void setMode(PROGRAM_STATE m)
        {
            if(mode == PROGRAM_STATE.SR_DIRECT && GetUSB_USART().IsPortOpen())
            {
                Program.this_form.Invoke(new MethodInvoker(() => Program.this_form.toolStripStatus.Text =  mode.ToString()));
                return;
            }

            mode = m;
            // SR_DIRECT calls enterSRMode; IDLE resets the progress bar and enables the mode
            // buttons; any other mode disables them.
            if (mode == PROGRAM_STATE.SR_DIRECT)
                Program.this_form.enterSRMode();
            else if (mode == PROGRAM_STATE.IDLE)
            {
                Program.this_form.setToolStripProgressBarValue(Program.this_form.toolStripProgressBar1.Minimum, Program.this_form.toolStripProgressBar1);
                Program.this_form.enableModeButtons();
            }
            else
                Program.this_form.disableModeButtons();
            try
            {
                // The status text is set through Invoke so the update runs on the form's thread;
                // any exception from it is discarded.
                Program.this_form.Invoke(new MethodInvoker(() => Program.this_form.toolStripStatus.Text = mode.ToString()));
            }
            catch
            {

            }
        }


        //Setting Up:

        public static float VOLT_MULTIPLIER = -.4668832f;
        /// <summary>
        /// These fields are mutable statics that start from the DEFAULT_ constants above.
        /// </summary>
        public static float VOLT_OFFSET = DEFAULT_V_OFFSET;
        public static float CURRENT_MULTIPLIER = DEFAULT_I_MULT;
        public static float CURRENT_OFFSET = DEFAULT_I_OFFSET;
        public static double CURRENT_SENSOR_MULTIPLIER = 1000;

        public static int shift = 4;

        /// <summary>
        /// PTS_PER_AVG_PAGE is computed once, at type initialisation, as 264 / 2 = 132; later
        /// changes to PTS_PER_PAGE do not update it.
        /// </summary>
        public static int PTS_PER_PAGE = 264;
        public static int PTS_PER_AVG_PAGE = (PTS_PER_PAGE / 2);
        public static int MAX_CURRENT_SENSE = 1000;


        /// <summary>
        /// The en-US culture and Number style are used to parse the module-firmware version, so
        /// "6.15" reads as 6.15 whatever the PC's regional settings.
        /// </summary>
        public static readonly System.Globalization.CultureInfo CultureFormat = new System.Globalization.CultureInfo("en-US");
        public static readonly System.Globalization.NumberStyles NumberStyle = System.Globalization.NumberStyles.Number;

        #region Global variables

        /// <summary>
        /// The single port object that every send helper writes to; other code reaches it through
        /// GetUSB_USART.
        /// </summary>
        private static clsUSART USB_USART = new clsUSART();
        public static clsSyncrite syncrite = new clsSyncrite();
        public static clsPanel panel = new clsPanel();
        /// <summary>
        /// Starts as an empty packet rather than null; the Idle handler reads pending_pkt.data[0]
        /// whenever pending_cmd is PANEL_SET_STREAMING.
        /// </summary>
        public static clsPacket pending_pkt = new clsPacket();
        public static clsPacket lastPacket = new clsPacket();
        /// <summary>
        /// PC_CMD_NONE means no deferred action; handlers set it before a request and act on it
        /// when the matching reply arrives.
        /// </summary>
        public static CMD pending_cmd = CMD.PC_CMD_NONE;
        /// <summary>
        /// Read by ProcessPacket to choose a handler; setMode changes it and keeps the buttons and
        /// status text in step.
        /// </summary>
        public static PROGRAM_STATE mode = PROGRAM_STATE.IDLE;
        /// <summary>
        /// Chooses what the GettingPages time reply fetches, and whether a finished page set is
        /// processed as PU_PD data.
        /// </summary>
        public static CURRENT_REQUEST currRequest = CURRENT_REQUEST.NONE;
        public static bool connected = false;
        public static bool gotResponseFromPanel = false;
        public static bool zeroRate = false;
        /// <summary>
        /// A step counter shared by every handler, with a different meaning in each mode. Handlers
        /// compare it with 0, 1, 2 and higher, and in this file only GettingPages sets it back to
        /// 0.
        /// </summary>
        public static int counter = 0;
        /// <summary>
        /// In GettingPages, the page number that the next SYNC_SEND_PAGE reply must carry in bytes
        /// 0-1; -1 matches no 16-bit value, so no page is accepted until it is set.
        /// </summary>
        public static int pageRequested = -1;
        /// <summary>
        /// Counts panel wireless reboots made through the CMD_MODE path; it only increases in this
        /// file.
        /// </summary>
        public static int rebootCount = 0;        
        /// <summary>
        /// While false, the Idle connection handler asks for the device's own address.
        /// </summary>
        public static bool haveSRAddressInfo = false;
        /// <summary>
        /// Delegate types for passing control updates to the form's thread with Invoke.
        /// </summary>
        public delegate void SetControlTextCallback(System.Windows.Forms.Control c, string s);        
        public delegate void SetStatusTextCallback(System.Windows.Forms.Control c, System.Windows.Forms.ToolStripStatusLabel l, string s);
        public delegate void setRadioButtonCallback(bool b, System.Windows.Forms.RadioButton button);
        public delegate void setButtonCallback(bool b, System.Windows.Forms.Button button);
        public delegate void SetDataCallback(string text);
        public delegate void SetLogCallback(string text);
        public delegate void setListBoxCallback(bool b, System.Windows.Forms.ListBox box);
        public delegate void setTextBoxCallback(bool b, System.Windows.Forms.TextBox box);
        public delegate void setCheckBoxCallback(bool b, System.Windows.Forms.CheckBox box);
        public delegate void setComboBoxCallback(bool b, System.Windows.Forms.ComboBox box);
        public delegate void setToolStripStatusLabelCallBack(string text);
        public delegate void setFormCallback(bool b, System.Windows.Forms.Form form);
        public delegate void setToolStripProgressBarCallBack(int value, System.Windows.Forms.ToolStripProgressBar bar);
        public delegate void SetRxPacketCallback(clsPacket pak);
        public delegate void setPortCallback(int t);
        public delegate void ChartCallBack(List<clsDataPoint> data, System.Windows.Forms.DataVisualization.Charting.Chart chart);
        public delegate void ClearChartCallBack(System.Windows.Forms.DataVisualization.Charting.Chart chart);
        public delegate void setTrackBarCallback(bool b, System.Windows.Forms.TrackBar bar);


        #endregion Global variables
    }
}
