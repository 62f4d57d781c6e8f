/*
 * Exercises the live streaming path: the panel's stream packets are parsed by clsPacket, decoded
 * into clsDataPoint samples, collected in clsTriggering's ring buffer and plotted on chartStream2.
 * On top of that come the trigger modes, trigger files and the sync settings tab. Each test first
 * calls Streaming, which opens the port and turns Process data on only if it is off, so the tests
 * can run in any order against the one shared form. Private state is read by reflection: the ring
 * buffer, prev_seq_num and the panel's warning levels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace NordaLia.Tests
{
    /// <summary>Live data from the panel's stream: the stand-in streams --volts 250 --amps 40 with 3 % ripple at 1000 sps.</summary>
    [Collection("form")]
    public class LiveDataTests
    {
        readonly FormFixture f;
        public LiveDataTests(FormFixture fixture) { f = fixture; }

        clsTriggering Trig { get { return f.Form.trig; } }
        /// <summary>
        /// Reads clsTriggering's private ringbuf by reflection; callers copy it to an array inside
        /// Ui before enumerating it.
        /// </summary>
        List<clsDataPoint> Ring { get { return (List<clsDataPoint>)typeof(clsTriggering).GetField("ringbuf", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Trig); } }
        /// <summary>
        /// Collects one series' Y values on the UI thread; the tests read series 0 as voltage, 1 as
        /// current and 2 to 4 as the gate, sync and FDR traces.
        /// </summary>
        double[] Chart(int series) { return f.Ui(() => { var p = f.Get<Chart>("chartStream2").Series[series].Points; return Enumerable.Range(0, p.Count).Select(k => p[k].YValues[0]).ToArray(); }); }
        /// <summary>
        /// A change in this last seen sequence number shows that new stream packets have arrived.
        /// </summary>
        int Seq() { return f.Ui(() => (int)f.Get<ushort>("prev_seq_num")); }

        /// <summary>Opens the port and starts the panel's stream with Process data if it is not running; waits for packets.</summary>
        void Streaming()
        {
            f.OpenPort();
            // Process data toggles the stream, so it is clicked only when the stream is off.
            if (!f.Ui(() => f.Form.panelStreamingData)) f.Click("btnProcessData");
            f.WaitFor(() => f.Form.panelStreamingData, "the panel to stream");
            // The sequence number is sampled after streaming starts, so the next wait needs at
            // least one more packet.
            int seq = Seq();
            f.WaitFor(() => Seq() != seq, "stream packets");
        }

        /// <summary>
        /// Shows the streaming tab and checks the given radio button there on the UI thread.
        /// </summary>
        void Check(string radio) { f.Ui(() => { f.Get<TabControl>("tabControl").SelectedTab = f.Get<TabPage>("tabPageStreaming"); f.Get<RadioButton>(radio).Checked = true; }); }

        /// <summary>
        /// Fills every trigger field and commits with the button; the tests below expect the form
        /// to check and clip the values at this commit.
        /// </summary>
        void SetTrigger(int source, string thresh, bool positive, int samples, string offset)
        {
            f.Ui(() =>
            {
                f.Get<ComboBox>("cmbbxTrigSource").SelectedIndex = source;
                f.Get<TextBox>("txtbxTrigThresh").Text = thresh;
                f.Get<RadioButton>(positive ? "radbtnTrigPos" : "radbtnTrigNeg").Checked = true;
                // SelectedItem matches by value, so samples must equal one of the combo's int
                // items.
                f.Get<ComboBox>("cmbbxStrSamples").SelectedItem = samples;
                f.Get<TextBox>("txtbxTrigOffset").Text = offset;
            });
            f.Click("btnTrigSetCommit");
        }

        /// <summary>Waits for the next capture plotted on the streaming chart and returns its voltages.</summary>
        double[] NextCapture()
        {
            f.Ui(() => f.Form.PlotReset(f.Get<Chart>("chartStream2")));   // a capture is plotted at once on the UI thread
            // The chart was just cleared, so any point now comes from a capture plotted after the
            // reset.
            f.WaitFor(() => f.Get<Chart>("chartStream2").Series[0].Points.Count > 0, "a capture");
            return Chart(0);
        }

        [Fact]
        public void ProcessDataStartsAndStopsThePanelsStream()
        {
            Streaming();
            f.Click("btnProcessData");
            f.WaitFor(() => !f.Form.panelStreamingData, "the stream to stop");
            // The pause lets packets already under way arrive before the sequence number is
            // sampled; the next second must then bring none.
            System.Threading.Thread.Sleep(500);
            int seq = Seq();
            System.Threading.Thread.Sleep(1000);
            Assert.Equal(seq, Seq());
            f.Click("btnProcessData");
            f.WaitFor(() => f.Form.panelStreamingData && Seq() != seq, "the stream to start again");
        }

        [Fact]
        public void StreamPacketsReachTheTriggeringDecoded()
        {
            Streaming();
            Check("radbtnTrigStop");
            // The ring buffer must still fill while triggering is stopped.
            f.WaitFor(() => Ring.Count >= 50, "samples in the ring buffer");
            clsDataPoint[] pts = f.Ui(() => Ring.ToArray());
            // Only samples flagged DATA_GOOD are averaged or checked.
            clsDataPoint[] good = pts.Where(p => p.DATA_GOOD).ToArray();
            Assert.True(good.Length >= 50, "good samples: " + good.Length);
            Assert.InRange(good.Average(p => p.voltage), 245, 255);
            // The current range leans upward, because the field current may run a little above 40.
            Assert.InRange(good.Average(p => p.current), 39, 42);
            // Every good sample has A_C set and FDR clear, while SYNC and GATE each show up at
            // least once.
            Assert.All(good, p => Assert.True(p.A_C && !p.FDR));
            Assert.Contains(good, p => p.SYNC);
            Assert.Contains(good, p => p.GATE);
        }

        [Fact]
        public void StreamPacketsKeepTheReceiveBufferAndBlankOnesTheirSequenceNumber()
        {
            var blank = new clsPacket(CMD.STREAMING_DATA);
            blank.MakeBlankStrPakPanel(enumSamplingRate.RATE_1000_sps, 0x1234);
            // A blank panel packet must report the sequence number it was built with.
            Assert.Equal(0x1234, blank.GetSeqNumPanel());

            var pak = new clsPacket();
            byte[] stream = new byte[4 + clsPacket.STR_SAMPLES * Common.BYTES_PER_STREAMING_SAMPLE];
            // Bytes 2 and 3 hold the sequence number high byte first, so 0x12 then 0x34 gives
            // 0x1234.
            stream[0] = 0x12; stream[1] = (byte)CMD.PANEL_GET_SR_DATA; stream[2] = 0x12; stream[3] = 0x34;
            pak.ProcessStreamingData(stream);
            Assert.Equal(0x1234, pak.GetSeqNumPanel());
            var page = new clsPacket(CMD.SYNC_SEND_PAGE);   // a reply longer than the stream packet, read into the same packet
            page.SetMicro(DEST_BIT.DEST_FAST_PC);
            // The length is two bytes past a page and the last byte is nonzero, so the checksum
            // only matches if the packet's buffer grows to the longer reply.
            page.SetLen(Common.PAGE_BYTES + 2);
            page.data[Common.PAGE_BYTES + 1] = 0x5A;
            // The reply is fed one byte at a time through the receive state machine of the same
            // packet that just held the stream.
            foreach (byte b in page.GetU8Pak()) pak.RunPktRxStateMachine(b);
            Assert.Equal(CMD.SYNC_SEND_PAGE, pak.GetCmd());
            Assert.Equal(pak.GetChkSum(), pak.GetCalcChksum());
        }

        [Fact]
        public void FreeRunShowsTheLiveSignalScrolling()
        {
            Streaming();
            // Two hundred samples with the option that also shows the gate, sync and FDR traces.
            f.Ui(() => { f.Get<ComboBox>("cmbbxStrSamples").SelectedItem = 200; f.Get<ComboBox>("cmbbxStreamingOptions").SelectedIndex = (int)STREAM_MODE.VI_GATE_SYNC_FDR; });
            f.Click("btnTrigSetCommit");
            Check("radbtnTrigFreerun");
            f.WaitFor(() => f.Get<Chart>("chartStream2").Series[0].Points.Count == 200, "a full chart");
            double first = f.Ui(() => f.Get<Chart>("chartStream2").Series[0].Points[0].XValue);
            // A full chart whose first X value keeps growing shows that the window scrolls instead
            // of stopping.
            f.WaitFor(() => f.Get<Chart>("chartStream2").Series[0].Points[0].XValue > first, "the chart to scroll");
            Assert.All(new[] { 1, 2, 3, 4 }, s => Assert.Equal(200, Chart(s).Length));
            Assert.True(f.Ui(() => f.Get<Chart>("chartStream2").ChartAreas["chartareaBool"].Visible));
            // Zero points are dropped, as the capture check below also treats zeros as gaps.
            double[] v = Chart(0).Where(x => x != 0).ToArray(), i = Chart(1).Where(x => x != 0).ToArray();
            Assert.InRange(v.Average(), 245, 255);
            Assert.InRange(i.Average(), 39, 42);
            // With 3 % ripple on 250 V the peak is near 250 × 1.03 = 257.5, inside 255 to 259.
            Assert.InRange(v.Max(), 255, 259);
            Assert.Contains(1.0, Chart(2));   // gate
            Assert.Contains(3.0, Chart(3));   // sync
            Assert.DoesNotContain(5.0, Chart(4));   // no FDR while running
            // Triggering is left stopped for the tests that follow.
            Check("radbtnTrigStop");
        }

        [Fact]
        public void TriggerCapturesAroundTheCrossing()
        {
            Streaming();
            SetTrigger((int)TRIG_SOURCE.VOLTAGE, "256.5", true, 500, "9999");
            Assert.Equal("450", f.Text("txtbxTrigOffset"));   // clipped to samples - 50
            // A threshold that does not parse keeps the last good value, 256.5, and is reported in
            // the log.
            SetTrigger((int)TRIG_SOURCE.VOLTAGE, "high", true, 500, "100");
            Assert.Equal("256.5", f.Text("txtbxTrigThresh"));
            Assert.Contains("high is not a valid value", f.Log());

            Check("radbtnTrigNormal");
            for (int k = 0; k < 2; k++)   // Normal re-arms after each capture
            {
                double[] v = NextCapture();
                Assert.Equal(500, v.Length);
                // With an offset of 100, index 99 is the first sample over 256.5 and an earlier
                // one is below it: a rising crossing.
                Assert.True(v[99] > 256.5 && v.Take(99).Min() < 256.5, "trigger sample " + v[99]);
                for (int j = 0; j + 25 < v.Length; j++)   // no sample left out: the ripple repeats every 25 samples at 1000 sps
                    Assert.True(v[j] == 0 || v[j + 25] == 0 || v[j] == v[j + 25], "sample " + j);
            }
            Check("radbtnTrigSingle");
            NextCapture();
            // Single takes one capture and then switches back to Stop, radio button included.
            f.WaitFor(() => Trig.GetTrigState() == TRIG_STATE.STOPPED && f.Get<RadioButton>("radbtnTrigStop").Checked, "Single to stop");

            Check("radbtnTrigNormal");
            // Force Trig in Normal takes one capture at once and then leaves triggering stopped.
            f.Click("btnForceTrig");
            double[] forced = NextCapture();
            f.WaitFor(() => Trig.GetTrigState() == TRIG_STATE.STOPPED, "Force Trig to stop");
            f.Ui(() => f.Form.PlotReset(f.Get<Chart>("chartStream2")));
            f.Click("btnForceTrig");   // with Stop: the last capture again
            f.WaitFor(() => f.Get<Chart>("chartStream2").Series[0].Points.Count == 500, "the last capture");
            // While stopped, Force Trig plots the last capture again, point for point.
            Assert.Equal(forced, Chart(0));
        }

        [Fact]
        public void StopDuringACaptureDropsItAndStaysStopped()
        {
            Streaming();
            // 6000 samples at 1000 sps take 6 s to fill, which leaves time to press Stop while the
            // trigger is TRIGGERED.
            SetTrigger((int)TRIG_SOURCE.VOLTAGE, "250", true, 6000, "50");
            Check("radbtnTrigNormal");
            f.WaitFor(() => Trig.GetTrigState() == TRIG_STATE.TRIGGERED, "a trigger");
            Check("radbtnTrigStop");
            System.Threading.Thread.Sleep(9000);   // past the trigger timer: 6000 samples at 1000 sps give it 7.5 s
            // An empty posted action that runs within 10 s shows that the UI thread is still
            // pumping messages.
            Assert.True(f.Form.BeginInvoke(new Action(() => { })).AsyncWaitHandle.WaitOne(10000), "the UI thread does not answer");
            Assert.Equal(TRIG_STATE.STOPPED, f.Ui(() => Trig.GetTrigState()));
        }

        [Fact]
        public void TriggerFilesRecordEachCaptureAndOpenAgain()
        {
            Streaming();
            string dir = Path.Combine(Directory.GetCurrentDirectory(), "trig"), baseName = Path.Combine(dir, "cap");
            Directory.CreateDirectory(dir);
            // A file that already holds the first number must be skipped and left unchanged, so
            // captures go to 0001 and 0002.
            File.WriteAllText(baseName + "0000.csv", "taken");
            SetTrigger((int)TRIG_SOURCE.VOLTAGE, "250", false, 200, "50");
            f.Click("btnSelBaseName");
            f.AnswerFileDialog(baseName);
            // Recording is turned on only after the base name has been chosen in the dialog.
            f.Ui(() => f.Get<RadioButton>("radbtnTrigRecEn").Checked = true);
            Check("radbtnTrigNormal");
            f.WaitFor(() => File.Exists(baseName + "0002.csv"), "two trigger files");
            Check("radbtnTrigStop");
            f.Ui(() => f.Get<RadioButton>("radbtnTrigRecDis").Checked = true);

            string[] lines = File.ReadAllLines(baseName + "0001.csv");
            Assert.StartsWith("STREAM", lines[0]);
            // Three header lines plus 200 samples make 203 lines, which is why the voltages are
            // read after skipping 3.
            Assert.Equal(203, lines.Length);
            Assert.Equal("taken", File.ReadAllText(baseName + "0000.csv"));
            // The voltage is the second field, parsed with the invariant culture to match the
            // file's decimal points.
            double[] volts = lines.Skip(3).Select(l => double.Parse(l.Split(',')[1], System.Globalization.CultureInfo.InvariantCulture)).ToArray();

            f.Ui(() => f.Form.PlotReset(f.Get<Chart>("chartStream2")));
            f.Click("btnOpenTrigFile");
            f.AnswerFileDialog(baseName + "0001.csv");
            f.WaitFor(() => f.Get<Chart>("chartStream2").Series[0].Points.Count > 0, "the file plotted");
            // Opening the trigger file plots exactly the voltages it recorded.
            Assert.Equal(volts, Chart(0));
        }

        [Fact]
        public void SyncRiteTabShowsLiveFieldValuesLightsAndWarnings()
        {
            Streaming();
            f.Ui(() => f.Get<TabControl>("tabControl").SelectedTab = f.Get<TabPage>("tabpageSyncSettings"));
            double v = 0, a = 0, r = 0;
            // Both labels must parse as numbers before the values are checked.
            f.WaitFor(() => double.TryParse(f.Get<Label>("labelVfield").Text, out v) && double.TryParse(f.Get<Label>("labelIfield").Text, out a), "field values");
            // Fuchsia is the data good light lit.
            f.WaitFor(() => f.Get<Label>("labelDataGood").ForeColor == Color.Fuchsia, "the data good light");
            Assert.True(double.TryParse(f.Text("lblRfield25"), out r) && r > 0, "R field " + f.Text("lblRfield25"));
            Assert.InRange(v, 249, 251);
            Assert.InRange(a, 39.5, 41.5);   // --amps 40, up to 3 % more while the field is cold
            Assert.InRange(double.Parse(f.Text("labelTfield")), Math.Round(v * 259.5 / (a * r) - 234.5) - 1, Math.Round(v * 259.5 / (a * r) - 234.5) + 1);
            // Expected lights for the running stream: SCR1 off light green, FDR black, SYNC blue,
            // and no warning shown.
            Assert.Equal(Color.LightGreen, f.Ui(() => f.Get<Label>("labelSCR1_Off").ForeColor));
            Assert.Equal(Color.Black, f.Ui(() => f.Get<Label>("labelFDR").ForeColor));
            Assert.Equal(Color.Blue, f.Ui(() => f.Get<Label>("labelSYNC").ForeColor));
            Assert.False(f.Ui(() => f.Get<Label>("lblVoltageWarning").Visible || f.Get<Label>("lblCurrentWarning").Visible || f.Get<Label>("labelTwarning").Visible));

            // the panel's warning levels below the field's voltage and current
            FieldInfo[] w = new[] { "vWarning", "iWarning", "tHWarning" }.Select(n => typeof(clsPanel).GetField(n, BindingFlags.Instance | BindingFlags.NonPublic)).ToArray();
            // The private warning levels are saved so the finally block can put them back.
            object[] held = w.Select(x => x.GetValue(Common.panel)).ToArray();
            try
            {
                // The stored levels carry the scaling shown: 200 V as 200 × 16 = 3200, 30 A as
                // 480, and the temperature level 50 as 100.
                f.Ui(() => { w[0].SetValue(Common.panel, (ushort)(200 * 16)); w[1].SetValue(Common.panel, (ushort)(30 * 16)); w[2].SetValue(Common.panel, (ushort)(50 * 2)); });
                f.WaitFor(() => f.Get<Label>("lblVoltageWarning").Visible && f.Get<Label>("lblCurrentWarning").Visible && f.Get<Label>("labelTwarning").Visible, "the warnings");
            }
            finally { f.Ui(() => { for (int k = 0; k < w.Length; k++) w[k].SetValue(Common.panel, held[k]); }); }
        }
    }
}
