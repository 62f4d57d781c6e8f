// Stand-in for the Sync-Rite Plus display panel and the Sync-Rite recorder behind it (a test tool, not
// part of NordaLia). It sits at the far end of a pseudo-terminal (socat, see stubs/device.sh) where the
// panel's USB serial port would be, and answers NordaLia's commands the way the program's handlers in
// Common.cs read them, keeping the state the commands set. This file: options, the link, framing and the
// commands; Signal.cs: what the recorder measures and keeps in flash.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using NordaLia;

namespace DeviceStandIn
{
    /// <summary>
    /// Answers framed command packets arriving on a serial-style file path and keeps the state
    /// those commands set. Options.Parse turns the arguments into settings. Main fails with exit
    /// code 2 and the usage text on a bad option, and then builds the device state from those
    /// settings. Run opens the path twice, once for reading and once for writing, and reassembles
    /// packets byte by byte from a destination byte, a command byte, a 16-bit length and a 16-bit
    /// checksum. Bytes already collected are dropped after 250 ms of silence or when the length is
    /// over the maximum. Receive checks the checksum with clsPacket and dispatches under one lock
    /// to the recorder or panel handler, each of which answers with a framed reply. While panel
    /// streaming is on, a background thread also sends paced sample packets, and a second lock
    /// keeps its writes and the replies from interleaving.
    /// </summary>
    class Options
    {
        public string Port, Password = "syncrite";
        public double Volts = 250, Amps = 40, ClockOffset = 0;
        public bool Locked, Panel = true, Sensor = true, Quiet, CleanStream = true;
        public int MaxCurrent = 1000, Starts = 3;
        public byte Rate = (byte)enumSamplingRate.RATE_1000_sps;

        public const string Usage = "usage: DeviceStandIn --port PATH [--volts V] [--amps A] [--max-current A] [--rate SPS|stopped]\n" +
            "       [--password NAME] [--locked] [--no-panel] [--no-sensor] [--starts N] [--clock-offset SECONDS] [--quiet]";

        public static Options Parse(string[] args)
        {
            var o = new Options();
            for (int i = 0; i < args.Length; i++)
            {
                string Next() { if (++i >= args.Length) throw new ArgumentException(args[i - 1] + " needs a value"); return args[i]; }
                double Num() => double.Parse(Next(), CultureInfo.InvariantCulture);
                switch (args[i])
                {
                    case "--port": o.Port = Next(); break;
                    case "--volts": o.Volts = Num(); break;
                    case "--amps": o.Amps = Num(); break;
                    case "--max-current": o.MaxCurrent = (int)Num(); break;
                    case "--password": o.Password = Next(); break;
                    case "--locked": o.Locked = true; break;
                    case "--no-panel": o.Panel = false; break;
                    case "--no-sensor": o.Sensor = false; break;
                    case "--starts": o.Starts = (int)Num(); break;
                    case "--clock-offset": o.ClockOffset = Num(); break;
                    case "--quiet": o.Quiet = true; break;
                    case "--rate":
                        string r = Next();
                        o.Rate = r == "stopped" ? (byte)255 : (byte)(6000 / int.Parse(r, CultureInfo.InvariantCulture));
                        if (!Enum.IsDefined(typeof(enumSamplingRate), (int)o.Rate)) throw new ArgumentException("--rate: 6000, 3000, 2000, 1500, 1000, 750 or stopped");
                        break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }
            if (o.Port == null) throw new ArgumentException("--port is required");
            if (o.MaxCurrent < 1 || o.MaxCurrent > 65535) throw new ArgumentException("--max-current: 1..65535");
            return o;
        }
    }

    partial class StandIn
    {
        const byte REPLY_SYNC = (byte)DEST_BIT.DEST_FAST_PC;  // every reply starts with 0x12
        const int MAX_CMD_LEN = clsPacket.USART_TX_DATA_BYTES;

        readonly Options o;
        readonly object gate = new object();    // all device state below
        readonly object txLock = new object();  // one packet on the wire at a time
        FileStream rx, tx;

        // recorder
        byte[] config = new byte[20];           // clsConfig.GetU8Data's layout
        enumLockStatus lockStatus;
        int badPasswords;
        byte rate, lastRate;                    // wireless rate (enumSamplingRate, 255 stopped) and the last running one
        string myAddress = "0006664A21C7", remoteAddress;
        ushort resetFlags = 0x0080, statusFlags0;  // RESET_POR: it was powered up
        // panel
        byte[] status;                          // PANEL_SEND_STATUS image, clsPanel.setVals' layout
        byte[] srData;                          // 24 bytes from PANEL_SET_SR_DATA, null while the EEPROM is blank
        bool panelStreaming, cmdMode;
        DateTime linkUpAt = DateTime.MinValue;  // wireless link to the recorder is down until then
        ushort seq;

        static int Main(string[] args)
        {
            Options o;
            try { o = Options.Parse(args); }
            catch (Exception e) { Console.Error.WriteLine(e.Message); Console.Error.WriteLine(Options.Usage); return 2; }
            return new StandIn(o).Run();
        }

        StandIn(Options o)
        {
            this.o = o;
            lockStatus = o.Locked ? enumLockStatus.SECURITY_LOCKED : enumLockStatus.SECURITY_UNLOCKED;
            rate = o.Rate;
            lastRate = rate == 255 ? (byte)enumSamplingRate.RATE_1000_sps : rate;
            ushort[] cfg = { 3 << 5 | 10 /* GARRITIX_STD_3_5_SEC, SYNC_95_0_PERCENT */, 0, 1023, 1024, 8191, 8, (ushort)o.MaxCurrent,
                             (ushort)enumSamplingRate.RATE_3000_sps, 4 /* RATE_1_SEC */, 0 /* SYNC_TYPE_VOLTAGE */ };
            for (int i = 0; i < cfg.Length; i++) Put16(config, 2 * i, cfg[i]);
            status = FactoryPanel();
            remoteAddress = Encoding.ASCII.GetString(status, 48, 12);  // paired with the panel
            InitHistory();
        }

        int Run()
        {
            try
            {
                rx = new FileStream(o.Port, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
                tx = new FileStream(o.Port, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            }
            catch (Exception e) { Console.Error.WriteLine("cannot open " + o.Port + ": " + e.Message); return 1; }
            Log(true, "ready on " + o.Port + (o.Panel ? " as panel + recorder" : " as recorder (no panel)") +
                string.Format(CultureInfo.InvariantCulture, ", {0} V {1} A, max current {2} A, rate {3}, {4}",
                              o.Volts, o.Amps, o.MaxCurrent, (enumSamplingRate)rate, lockStatus));
            if (o.Panel) new Thread(StreamLoop) { IsBackground = true }.Start();

            // framing as clsPacket.GetU8Pak writes it: sync(destination) cmd lenMSB lenLSB chkMSB chkLSB data
            var buf = new byte[4096];
            var head = new List<byte>(6);
            byte[] data = null;
            int have = 0;
            DateTime last = DateTime.MinValue;
            while (true)
            {
                int n;
                try { n = rx.Read(buf, 0, buf.Length); }
                catch (IOException e) { Log("link closed: " + e.Message); return 0; }
                if (n <= 0) { Log("link closed"); return 0; }
                DateTime now = DateTime.UtcNow;
                if ((now - last).TotalMilliseconds > 250 && head.Count > 0) { Log("dropped a partial packet"); head.Clear(); data = null; }
                last = now;
                for (int i = 0; i < n; i++)
                {
                    byte b = buf[i];
                    if (data != null) { data[have++] = b; }
                    else if (head.Count > 0 || b == (byte)DEST_BIT.DEST_MAIN || b == (byte)DEST_BIT.DEST_WL || b == (byte)DEST_BIT.DEST_PANEL)
                    {
                        head.Add(b);
                        if (head.Count == 4 && (head[2] << 8 | head[3]) > MAX_CMD_LEN) { head.Clear(); continue; }  // not a packet: resync
                        if (head.Count == 6) { data = new byte[head[2] << 8 | head[3]]; have = 0; }
                    }
                    if (data != null && have == data.Length)
                    {
                        try { Receive(head[0], head[1], Common.MAKE_U16(head[4], head[5]), data); }
                        catch (Exception e) { Log("error: " + e); }
                        head.Clear(); data = null;
                    }
                }
            }
        }

        void Receive(byte dest, byte cmdByte, ushort chksum, byte[] data)
        {
            var pak = new clsPacket((CMD)cmdByte);   // the program's own checksum: GetCalcChksum
            pak.SetMicro((DEST_BIT)dest);
            pak.SetLen(data.Length);
            Array.Copy(data, pak.data, data.Length);
            CMD cmd = (CMD)cmdByte;
            Log("<- " + (DEST_BIT)dest + " " + cmd + " [" + data.Length + "] " + BitConverter.ToString(data.Take(8).ToArray()) + (data.Length > 8 ? "-.." : ""));
            bool toPanel = dest == (byte)DEST_BIT.DEST_PANEL;
            if (toPanel && !o.Panel) return;                       // nobody there
            if (!toPanel && o.Panel && !LinkUp) { Log("   recorder out of reach"); return; }
            if (pak.GetCalcChksum() != chksum) { Reply(toPanel ? CMD.PANEL_BAD_PACKET : CMD.SYNC_CHKSUM_BAD); return; }
            if (!toPanel && o.Panel) Thread.Sleep(15);   // a wireless hop
            lock (gate)
            {
                if (toPanel) Panel(cmd, data);
                else Recorder(cmd, (DEST_BIT)dest, data);
            }
        }

        bool LinkUp => !cmdMode && DateTime.UtcNow >= linkUpAt;

        // ----- the recorder -----
        void Recorder(CMD cmd, DEST_BIT dest, byte[] d)
        {
            bool locked = lockStatus != enumLockStatus.SECURITY_UNLOCKED;
            switch (cmd)
            {
                case CMD.PC_GET_CONFIG: Reply(CMD.SYNC_SEND_CONFIG, config); break;
                case CMD.PC_SET_CONFIG:
                    if (locked) { Reply(CMD.SYNC_LOCKED_STATUS, (byte)lockStatus); break; }
                    if (d.Length >= 20) config = d.Take(20).ToArray();
                    Reply(CMD.SYNC_SEND_CONFIG, config);
                    break;
                case CMD.PC_GET_COUNTERS: Reply(CMD.SYNC_SEND_COUNTERS, Counters()); break;
                case CMD.PC_CLEAR_COUNTERS:
                    if (locked) { Reply(CMD.SYNC_LOCKED_STATUS, (byte)lockStatus); break; }
                    ClearCounters();
                    Reply(CMD.SYNC_SEND_COUNTERS, Counters());
                    break;
                case CMD.PC_GET_DEV_STATUS: Reply(CMD.SYNC_SEND_DEV_STATUS, DevStatus()); break;
                case CMD.PC_CLEAR_STATUS:
                    if (locked) { Reply(CMD.SYNC_LOCKED_STATUS, (byte)lockStatus); break; }
                    resetFlags = statusFlags0 = 0;
                    Reply(CMD.SYNC_SEND_DEV_STATUS, DevStatus());
                    break;
                case CMD.PC_GET_FW_VER:
                    if (dest == DEST_BIT.DEST_WL) Reply(CMD.WL_SEND_FW_VER, 1, 7);   // wireless micro 1.07
                    else Reply(CMD.SYNC_SEND_FW_VER, 2, 14);                         // main micro 2.14
                    break;
                case CMD.PC_GET_WL_MOD_FW_VER: Reply(CMD.WL_SEND_MOD_FW_VER, Encoding.ASCII.GetBytes("Ver 4.77 11/23/09\r\n")); break;
                case CMD.PC_GET_TIME: Reply(CMD.SYNC_SEND_TIME, Common.GET_BYTES_32(PackTime(Clock))); break;
                case CMD.PC_GET_MY_ADDRESS: Reply(CMD.WL_SEND_MY_ADDRESS, Encoding.ASCII.GetBytes(myAddress)); break;
                case CMD.PC_GET_REM_ADDRESS: Reply(CMD.WL_SEND_REM_ADDRESS, Encoding.ASCII.GetBytes(remoteAddress)); break;
                case CMD.PC_SET_WL_REM_ADDRESS:
                    if (d.Length >= 12) remoteAddress = Encoding.ASCII.GetString(d, 0, 12);
                    Reply(CMD.SYNC_SEND_TIME, Common.GET_BYTES_32(PackTime(Clock)));  // SR_Direct's SYNC_SEND_TIME case reads this as the acknowledgement
                    break;
                case CMD.PC_GET_MAX_WL_RATE: Reply(CMD.WL_SEND_MAX_WL_RATE, rate); break;
                case CMD.PC_SET_MAX_WL_RATE:
                    byte r = d.Length > 0 ? d[0] : rate;
                    if (r == 0) r = 255;
                    if (Enum.IsDefined(typeof(enumSamplingRate), (int)r)) { rate = r; if (r != 255) lastRate = r; }
                    Reply(CMD.WL_SEND_MAX_WL_RATE, rate);
                    break;
                case CMD.PC_GET_WL_CONN_STATE: Reply(CMD.WL_SEND_WL_CONN_STATE, (byte)(LinkUp || !o.Panel ? 1 : 0)); break;
                case CMD.PC_WL_SEND_TEST: Reply(CMD.PC_WL_SEND_TEST, d); break;
                case CMD.PC_SEND_PASSWORD:
                    if (lockStatus != enumLockStatus.SECURITY_HARD_LOCKED)
                    {
                        bool ok = Encoding.ASCII.GetString(d) == o.Password;
                        badPasswords = ok ? 0 : badPasswords + 1;
                        lockStatus = ok ? enumLockStatus.SECURITY_UNLOCKED : badPasswords >= 3 ? enumLockStatus.SECURITY_HARD_LOCKED : enumLockStatus.SECURITY_LOCKED;
                    }
                    Reply(CMD.SYNC_LOCKED_STATUS, (byte)lockStatus);
                    break;
                case CMD.PC_GET_LOCKED_STATUS: Reply(CMD.SYNC_LOCKED_STATUS, (byte)lockStatus); break;
                case CMD.PC_GET_PAGE:
                    if (d.Length < 2) { Reply(CMD.SYNC_CHKSUM_BAD); break; }
                    int page = Common.MAKE_U16(d[0], d[1]);
                    var reply = new byte[2 + Common.PAGE_BYTES];
                    reply[0] = d[0]; reply[1] = d[1];
                    FlashPage(page).CopyTo(reply, 2);
                    Reply(CMD.SYNC_SEND_PAGE, reply);
                    break;
                case CMD.PC_ERASE_FLASH:
                    if (locked) { Reply(CMD.SYNC_LOCKED_STATUS, (byte)lockStatus); break; }
                    if (d.Length < 2 || d[0] != 0xAB || d[1] != 0xCD) { Log("   erase key wrong, ignored"); break; }
                    EraseFlash();
                    Reply(CMD.SYNC_ACK_ERASE_FLASH);
                    break;
                default: Log("   not answered"); break;
            }
        }

        byte[] Counters()
        {
            var c = new byte[14];
            int[] v = CounterValues();
            for (int i = 0; i < 7; i++) Put16(c, 2 * i, (ushort)v[i]);
            return c;
        }

        byte[] DevStatus()   // PAK_STATUS_BYTES
        {
            var s = new byte[10];
            Put16(s, 0, resetFlags);
            Put16(s, 2, statusFlags0);
            Put16(s, 4, (ushort)(o.Sensor ? 1 : 0));   // SYNC_FLAGS_1.CURRENT_D_C_PRESENT
            int[] v = CounterValues();
            Put16(s, 6, (ushort)v[5]);
            Put16(s, 8, (ushort)v[6]);
            return s;
        }

        // ----- the panel -----
        void Panel(CMD cmd, byte[] d)
        {
            int need = cmd == CMD.PANEL_SET_STREAMING || cmd == CMD.PANEL_GENERAL_CONFIG || cmd == CMD.PANEL_SET_CURR_POLARITY
                    || cmd == CMD.PANEL_SET_ZERO_SCALE || cmd == CMD.PANEL_SET_OUTPUT_MASK ? 1
                : cmd == CMD.PANEL_DISPLAY_CHANGE ? 2 : cmd == CMD.PANEL_SET_DISPLAY_RATE ? 3 : cmd == CMD.PANEL_SET_RELAYS ? 5
                : cmd == CMD.PANEL_SET_WARNINGS ? 13 : cmd == CMD.PANEL_SET_OUTPUT_SCALING ? 16 : cmd == CMD.PANEL_SET_SR_DATA ? 24
                : cmd == CMD.PANEL_SET_CURR_SENSOR ? 26 : cmd == CMD.PANEL_SET_R25 ? 3 : 0;
            if (d.Length < need) { Reply(CMD.PANEL_BAD_PACKET); return; }
            switch (cmd)
            {
                case CMD.PANEL_SET_STREAMING:
                    switch (d[0])
                    {
                        case 0: panelStreaming = false; break;
                        case 1: panelStreaming = true; break;
                        case 2:   // the wireless module goes to command mode and scans; NordaLia is in PASSING mode and reads only text
                            cmdMode = true;
                            new Thread(Inquiry) { IsBackground = true }.Start();
                            return;
                        case 3: cmdMode = false; linkUpAt = DateTime.UtcNow.AddSeconds(2.5); break;  // reboots it
                        default: Reply(CMD.PANEL_BAD_PACKET); return;
                    }
                    Reply(CMD.PANEL_SEND_CONNECTION, Connection());
                    return;
                case CMD.PANEL_GET_STATUS: Reply(CMD.PANEL_SEND_STATUS, status); return;
                case CMD.PANEL_GET_SR_DATA:
                    var sr = new byte[26];
                    Put16(sr, 0, rate);
                    if (srData != null) srData.CopyTo(sr, 2); else for (int i = 2; i < 26; i++) sr[i] = 0xFF;  // blank EEPROM
                    Reply(CMD.PANEL_SEND_SR_DATA, sr);
                    return;
                case CMD.PANEL_SET_SR_DATA: srData = d.Take(24).ToArray(); break;
                case CMD.PANEL_SET_CURR_SENSOR: status[0] = d[1]; status[1] = d[0]; break;  // sent LSB first, reported MSB first
                case CMD.PANEL_SET_OUTPUT_SCALING: Array.Copy(d, 0, status, 2, 16); break;
                case CMD.PANEL_SET_WARNINGS:
                    Array.Copy(d, 0, status, 18, 8);    // voltage, current, temperature high and low
                    Array.Copy(d, 8, status, 28, 2);    // excSTD
                    status[47] = d[12];                 // minimum current
                    break;
                case CMD.PANEL_SET_R25:
                    if (d[0] == 0) { status[32] = d[1]; if (d.Length >= 4) { status[30] = d[2]; status[31] = d[3]; } }  // the rest is its lookup table
                    break;
                case CMD.PANEL_SET_DISPLAY_RATE: status[33] = d[0]; status[34] = d[1]; status[35] = d[2]; break;
                case CMD.PANEL_GENERAL_CONFIG: SetGen(clsPanel.CURRENT_SENSOR_MASK, d[0]); break;
                case CMD.PANEL_SET_CURR_POLARITY: SetGen(clsPanel.POLARITY_MASK, d[0]); break;
                case CMD.PANEL_SET_ZERO_SCALE: SetGen(clsPanel.OUTPUT_RANGE_MASK, d[0]); break;
                case CMD.PANEL_SET_OUTPUT_MASK: status[38] = d[0]; break;
                case CMD.PANEL_SET_RELAYS:
                    status[39] = d[0]; status[40] = d[1]; status[41] = d[2]; status[42] = d[3];
                    SetGen((byte)(clsPanel.POLARITY_1_MASK | clsPanel.POLARITY_2_MASK | clsPanel.POLARITY_3_MASK), d[4]);
                    break;
                case CMD.PANEL_DISPLAY_CHANGE: status[36] = d[0]; SetGen(clsPanel.BACKLIGHT_MASK, d[1]); return;  // no answer
                case CMD.PANEL_SAVE_SETTINGS: case CMD.PANEL_CLEAR_FAULTS: break;
                case CMD.PANEL_WIRELESS_RESET: cmdMode = false; linkUpAt = DateTime.UtcNow.AddSeconds(2.5); return;  // resets, no answer
                case CMD.PANEL_RESET:   // factory defaults; it reboots instead of answering
                    status = FactoryPanel(); srData = null; panelStreaming = cmdMode = false; linkUpAt = DateTime.UtcNow.AddSeconds(2.5);
                    return;
                default: Log("   not answered"); return;
            }
            Reply(CMD.PANEL_GOOD_PACKET);
        }

        void SetGen(byte mask, byte value) => status[37] = (byte)(status[37] & ~mask | value & mask);

        byte[] Connection()
        {
            PANEL_CONN state = cmdMode ? PANEL_CONN.CMD_MODE : !LinkUp ? PANEL_CONN.NO_CONNECTION
                : rate == 255 ? PANEL_CONN.NO_STREAMING : PANEL_CONN.STREAMING;
            // [1]: the rate it streams at, or while stopped the one to resume (GETTING_PAGES sends it back as PC_SET_MAX_WL_RATE)
            return new[] { (byte)((int)state | (panelStreaming ? (int)SR_AVAIL.SR_AVAIL << 3 : 0)), rate == 255 ? lastRate : rate };
        }

        byte[] FactoryPanel()
        {
            var s = new byte[60];
            Put16(s, 0, (ushort)o.MaxCurrent);
            Common.GET_BYTES_32((int)(-0.9561901855468751 * 65536)).CopyTo(s, 2);   // VM, VB, IM, IB as btnRestoreVIDefaults sets them
            Common.GET_BYTES_32(0).CopyTo(s, 6);
            Common.GET_BYTES_32(65536).CopyTo(s, 10);
            Common.GET_BYTES_32(0).CopyTo(s, 14);
            Put16(s, 18, (ushort)(Math.Max(o.Volts * 1.2, 50) * 16));    // voltage warning, 1/16 V
            Put16(s, 20, (ushort)(Math.Max(o.Amps * 1.25, 40) * 16));    // current warning, 1/16 A
            Put16(s, 22, 135 * 2); Put16(s, 24, 125 * 2);                // temperature warning 130 C +- 5, 1/2 C
            Put16(s, 28, 2 * 512);                                        // excSTD 2.0
            double r25 = o.Amps > 0 && o.Volts > 0 ? Math.Min(255.9999, o.Volts / o.Amps / 1.25) : 5;  // commissioned: about 90 C hot
            s[32] = (byte)r25;
            Put16(s, 30, (ushort)Math.Round((r25 - s[32]) * 10000));
            s[33] = 4; s[34] = 5 * 8; s[35] = 2 * 8;                      // 8 Hz display, lock 5 s, relay 2 s
            s[36] = 20;                                                   // contrast
            s[37] = (byte)(clsPanel.BACKLIGHT_MASK | (o.Sensor ? 0 : clsPanel.CURRENT_SENSOR_MASK));
            s[39] = 0x7F; s[40] = clsPanel.FDR_MASK; s[41] = clsPanel.SYNC_MASK; s[42] = (byte)(clsPanel.TEMP_MASK | clsPanel.CURRENT_MASK);
            s[43] = 1; s[44] = 6; s[45] = 4; s[46] = 77;                 // panel 1.06, its wireless module 4.77
            s[47] = 20;                                                   // minimum current
            Encoding.ASCII.GetBytes("0006664F3D5E").CopyTo(s, 48);
            return s;
        }

        // The wireless module's inquiry, as raw text: NordaLia reads it in PASSING mode until "Inquiry Done".
        void Inquiry()
        {
            string[] lines = { "Inquiry,T=7,COD=0\r\n", "Found 1\r\n", myAddress + ",SYNC-RITE,1F00\r\n", "Inquiry Done\r\n" };
            for (int i = 0; i < lines.Length; i++)
            {
                Thread.Sleep(i == 1 ? 2000 : 150);
                Send(Encoding.ASCII.GetBytes(lines[i]));
                Log("-> " + lines[i].TrimEnd());
            }
        }

        // Panel stream: [0x12][0x7D][seq MSB][seq LSB][50 samples of BYTES_PER_STREAMING_SAMPLE], paced by the wireless rate.
        // No byte after the first is 0x12 (sequence numbers skip such values, samples move a count),
        // since NordaLia's receiver takes any 0x12 in a stream packet for the start of a reply.
        void StreamLoop()
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            double due = 0;
            long sample = 0;
            while (true)
            {
                byte[] pkt = null;
                double wait;
                lock (gate)
                {
                    if (!panelStreaming || rate == 255 || !LinkUp) { due = clock.Elapsed.TotalSeconds; wait = 0.02; }
                    else
                    {
                        double sps = 6000.0 / rate;
                        if (clock.Elapsed.TotalSeconds - due > 1) due = clock.Elapsed.TotalSeconds;  // fell behind: skip, don't burst
                        if (clock.Elapsed.TotalSeconds >= due)
                        {
                            pkt = new byte[4 + clsPacket.STR_SAMPLES * Common.BYTES_PER_STREAMING_SAMPLE];
                            pkt[0] = REPLY_SYNC; pkt[1] = (byte)CMD.PANEL_GET_SR_DATA;
                            if (o.CleanStream) while ((byte)seq == REPLY_SYNC || seq >> 8 == REPLY_SYNC) seq++;
                            pkt[2] = (byte)(seq >> 8); pkt[3] = (byte)seq;
                            seq++;
                            for (int i = 0; i < clsPacket.STR_SAMPLES; i++, sample++)
                                StreamSample(sample / sps).CopyTo(pkt, 4 + i * Common.BYTES_PER_STREAMING_SAMPLE);
                            due += clsPacket.STR_SAMPLES / sps;
                        }
                        wait = Math.Max(0, due - clock.Elapsed.TotalSeconds);
                    }
                }
                if (pkt != null) Send(pkt);
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(Math.Min(wait, 0.02)));
            }
        }

        // ----- the wire -----
        void Reply(CMD cmd, params byte[] data)
        {
            var pak = new clsPacket(cmd);   // the program's own framing: GetU8Pak
            pak.SetMicro((DEST_BIT)REPLY_SYNC);
            pak.SetLen(data.Length);
            Array.Copy(data, pak.data, data.Length);
            Send(pak.GetU8Pak());
            Log("-> " + cmd + " [" + data.Length + "]");
        }

        void Send(byte[] bytes)
        {
            lock (txLock)
            {
                try { tx.Write(bytes, 0, bytes.Length); tx.Flush(); }
                catch (IOException e) { Log("write failed: " + e.Message); }
            }
        }

        void Log(string s) => Log(false, s);

        void Log(bool always, string s)   // device.sh waits for the "ready on" line, --quiet or not
        {
            if (always || !o.Quiet) Console.Error.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + s);
        }

        static void Put16(byte[] b, int at, ushort v) { b[at] = Common.GET_MSB_16(v); b[at + 1] = Common.GET_LSB_16(v); }
    }
}
