/*
 * Wraps the serial port: it opens it with RTS handshaking and writes packets. Incoming bytes are
 * read either from the DataReceived event or, under Mono, by a polling background thread. Each
 * read chunk lands in the shared temp buffer, and handleReceivedBytes routes it. A chunk that
 * starts with the streaming-data header is parsed as a whole streaming packet, pass-through mode
 * forwards the raw bytes, and anything else is fed byte by byte into rx_pkt's receive state
 * machine. rx_pkt keeps its parsing state across chunks.
 */
using System;
using System.IO.Ports;

namespace NordaLia
{
    public class clsUSART
    {
        #region Fields
        SerialPort port;
        clsPacket rx_pkt;

        /// <summary>
        /// Carry each chunk from port_DataReceived to handleReceivedBytes; only the first
        /// bytes_read bytes of temp are from the latest read.
        /// </summary>
        byte[] temp;
        int bytes_read;

        object locker = new object();

        /// <summary>
        /// Largest chunk one read takes, and the size of temp.
        /// </summary>
        public static int MAX_BYTES_PER_PACKET = 2500;
        #endregion

        #region Constructor
        public clsUSART()
        {
            rx_pkt = new clsPacket();
            port = new SerialPort();
            port.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived);
            temp = new byte[MAX_BYTES_PER_PACKET];
        }
        #endregion

        public void ReadData(byte[] buf, int offset, int count)
        {
            port.Read(buf, offset, count);
        }

        public void ReadExistingData()
        {
            port.ReadExisting();
        }

        #region Class Methods
        public static String[] GetPortNames()
        {
            return SerialPort.GetPortNames();
        }

        public bool IsPortOpen()
        {
            if(port == null)
                return false;
            else if (port.IsOpen)
                return true;
            else
                return false;
        }

        public void ClearIncoming()
        {
            port.DiscardInBuffer();
        }

        public void ClearPort()
        {
            try
            {
                port.DiscardInBuffer();
                port.DiscardOutBuffer();
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("Lost Communication", "Port Error");
            }
        }

        public void ClosePort()
        {
            // Close runs on a thread-pool thread, so the caller returns at once and the log call
            // happens from that thread. ForceClosePort does the same work on the caller's thread.
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(closePort));
        }

        public void ForceClosePort() {
            port.Close();
            Program.this_form.LogInfo("Closed COM Port: " + port.PortName);
        }

        private void closePort(object state)
        {
            port.Close();
            Program.this_form.LogInfo("Closed COM Port: " + port.PortName);
        }

        public void OpenPort(string PortName, int BaudRate)
        {
            try
            {
                port.PortName = PortName;
                port.BaudRate = BaudRate;
                // With 100 ms timeouts, a stalled read or write throws a TimeoutException quickly.
                port.Handshake = Handshake.RequestToSend;
                port.RtsEnable = true;
                port.StopBits = StopBits.One;
                port.Parity = Parity.None;
                port.WriteTimeout = 100;
                port.ReadTimeout = 100;
                port.Open();
                // Started only after Open succeeds, since the Mono reader loops while the port is
                // open.
                StartMonoReader();
            }
            catch (Exception)
            {
                Program.this_form.LogError(port.PortName + " could not be successfully opened");
                port.Close();
            }
        }

        public void OpenPortForTest(string PortName, int BaudRate)
        {
            try
            {
                port.PortName = PortName;
                port.BaudRate = BaudRate;
                port.Handshake = Handshake.RequestToSend;
                // DataReceived is raised only once at least 6 bytes are waiting, and the timeouts
                // are 10 s.
                port.ReceivedBytesThreshold = 6;
                port.RtsEnable = true;
                port.StopBits = StopBits.One;
                port.Parity = Parity.None;
                port.WriteTimeout = 10000;
                port.ReadTimeout = 10000;
                port.Open();
                StartMonoReader();
            }
            catch (Exception)
            {
                Program.this_form.LogError(port.PortName + " could not be successfully opened");
                port.Close();
            }
        }

        public void SendPacket(clsPacket pkt)
        {
            if (port.IsOpen)
            {
                try
                {
                    // Only the packet's transmit length is written from its byte array.
                    port.Write(pkt.GetU8Pak(), 0, pkt.GetPktTxLen());
                }
                catch (Exception e)
                {
                    System.Windows.Forms.MessageBox.Show("Port not communicating", "Failed to Send Packet");
                    Program.this_form.LogError(e);
                    return;   // nothing was sent: no erase to wait for
                }

                if (pkt.GetCmd() == CMD.PC_ERASE_FLASH)
                {
                    // the recorder acknowledges once it has erased: wait for that first, then time its reply
                    Program.this_form.timer.Stop();
                    Program.this_form.toolStripStatus.Text = "Erasing Flash - Please Wait...";

                    Program.this_form.toolStripProgressBar1.Minimum = 0;
                    Program.this_form.toolStripProgressBar1.Maximum = 20;
                    Program.this_form.toolStripProgressBar1.Value = 0;

                    // Blocks the calling thread for about 20 seconds, one progress step per
                    // second, with Update repainting the form between sleeps.
                    while (Program.this_form.toolStripProgressBar1.Value < Program.this_form.toolStripProgressBar1.Maximum)
                    {
                        System.Threading.Thread.Sleep(1000);
                        Program.this_form.toolStripProgressBar1.Value++;
                        Program.this_form.Update();
                    }
                    Program.this_form.timer.Start();
                }
            }
            else
            {
                // The form's timer is stopped so it does not keep trying to transmit on a closed
                // port.
                Program.this_form.timer.Stop();
                System.Windows.Forms.MessageBox.Show("Port must be open before attempting to transmit", "Port Error");
            }
        }

        public bool DataReceivedCheck()
        {
            try
            {
                // BytesToRead throws when the port is closed, which the catch turns into false.
                if (port.BytesToRead != 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                if (port.IsOpen) Program.this_form.LogError(e);   // else the port was closed under the read
                return false;
            }
        }

        // Mono's SerialPort never raises DataReceived: there, read in the background while the port is open
        private void StartMonoReader()
        {
            // The Mono.Runtime type exists only under Mono, so on .NET this returns and the event
            // does the reading.
            if (Type.GetType("Mono.Runtime") == null)
                return;
            // A background thread, so it does not keep the process alive. It ends once the port
            // closes and calls the handler with null event arguments.
            new System.Threading.Thread(() =>
            {
                while (port.IsOpen)
                {
                    if (DataReceivedCheck())
                        port_DataReceived(port, null);
                    else
                        System.Threading.Thread.Sleep(5);
                }
            }) { IsBackground = true }.Start();
        }

        private void port_DataReceived(Object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // Keeps reading while bytes remain, so data that arrives during handling is taken
                // in the same event. Each Read returns up to 2500 bytes, possibly fewer, and each
                // chunk is routed on its own.
                while (port.BytesToRead != 0)
                {
                    bytes_read = port.Read(temp, 0, MAX_BYTES_PER_PACKET);
                    handleReceivedBytes();
                }
            }
            catch (Exception exc)
            {
                if (port.IsOpen) Program.this_form.LogError(exc);   // else the port was closed under the read
            }
        }

        private void handleReceivedBytes()
        {
            // Only the first two bytes of a chunk are looked at, so a streaming packet takes this
            // path only when a read starts at its header.
            if (((temp[0] == (byte)DEST_BIT.DEST_FAST_PC) && (temp[1] == (byte)CMD.PANEL_GET_SR_DATA)))
            {
                rx_pkt.ProcessStreamingData(temp);
                // Bytes past the fixed streaming-packet length (overhead plus samples × bytes per
                // sample) go to the state machine. If the read is no longer than that, the loop
                // does nothing.
                for (int cnt = clsPacket.STR_DATA_OVERHEAD_PANEL + clsPacket.STR_SAMPLES * Common.BYTES_PER_STREAMING_SAMPLE; cnt < bytes_read; cnt++)
                    rx_pkt.RunPktRxStateMachine(temp[cnt]);   // a reply read along with the stream packet
            }
            else if(Common.mode == PROGRAM_STATE.PASSING)
                rx_pkt.PassPacket(temp, bytes_read);
            else
            {
                // The state machine keeps its position between chunks, so a reply split over two
                // reads is still assembled.
                for (int cnt = 0; cnt < bytes_read; cnt++)
                    rx_pkt.RunPktRxStateMachine(temp[cnt]);
            }      
        }

        public string GetName()
        {
            return port.PortName;
        }

        public SerialPort getPort()
        {
            return port;
        }

        public void setPortThreshold(int t)
        {
            // Sets how many bytes must be waiting before DataReceived is raised.
            port.ReceivedBytesThreshold = t;
        }

        public void clearTemp()
        {
            // Gives a fresh zeroed buffer and sets rx_pkt.curr_pos back to 0; resetPosition below
            // does only the latter.
            this.temp = new byte[clsUSART.MAX_BYTES_PER_PACKET];
            this.rx_pkt.curr_pos = 0;
        }

        public void resetPosition()
        {
            this.rx_pkt.curr_pos = 0;
        }

        #endregion
    }
}
