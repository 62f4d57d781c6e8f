/*
 * Drives the main window's offline features on the shared form. These are opening START, AVERAGE
 * and STREAM CSV files into their charts, the chart layout options, the memory split and time
 * estimate on the sync settings tab, status text set from another thread, and the log tab with
 * File > Exit. Sample lines come from the program's own GetString behind hand-written headers, and
 * each file goes through the real file dialog via the fixture. The exit test ends the form's UI
 * thread and then starts a new form, so later tests still find a running window.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace NordaLia.Tests
{
    [Collection("form")]
    public class MainWindowTests
    {
        readonly FormFixture f;
        public MainWindowTests(FormFixture fixture) { f = fixture; }

        // One sample line as the program writes it, built from a flash sample the way the recorder lays it out.
        static string Line(DATASET_TYPE type, int v, int i, byte flags, byte[] time = null)
        {
            var pt = new clsDataPoint();
            // The page copies the recorder's layout: four time bytes and then one flash sample at
            // offset 4.
            byte[] page = new byte[8];
            (time ?? new byte[4]).CopyTo(page, 0);
            clsDataPoint.Pack(v, i, flags, Common.BYTES_PER_SAMPLE).CopyTo(page, 4);
            // The time is read only for AVERAGE lines, the type whose header has a Raw Time
            // column.
            if (type == DATASET_TYPE.AVERAGE) pt.SetPtTime(page, 0);
            pt.SetPtData(page, 4);
            return pt.GetString(type);
        }

        static string WriteFile(string name, string text)
        {
            // Files go to the temp folder under fixed names, so writing the same name again
            // replaces the earlier content.
            string path = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllText(path, text);
            return path;
        }

        int Points(string chart, int series) { return f.Ui(() => f.Get<Chart>(chart).Series[series].Points.Count); }

        void Open(string path, string button = "btnOpenFile")
        {
            // The button is enabled first, because the fixture's Click asserts that it is enabled.
            f.Ui(() => f.Get<Button>(button).Enabled = true);
            f.Click(button);
            f.AnswerFileDialog(path);
            // Returning only once no modal form is left keeps the next dialog wait from finding
            // this one.
            f.WaitFor(() => !Application.OpenForms.Cast<Form>().Any(x => x.Modal), "the dialog to close");
        }

        [Fact]
        public void EveryTabOpensWithoutAnError()
        {
            var tabs = f.Get<TabControl>("tabControl");
            int count = f.Ui(() => tabs.TabPages.Count);
            Assert.True(count >= 8);
            for (int i = 0; i < count; i++)
            {
                f.Ui(() => tabs.SelectedIndex = i);
                // Each selection is confirmed before moving on, so every tab's switch handling
                // runs.
                f.WaitFor(() => tabs.SelectedIndex == i, "tab " + i);
            }
            f.Ui(() => tabs.SelectedIndex = 0);
            // Any error raised while switching tabs would appear in the log.
            Assert.DoesNotContain("ERROR", f.Log());
        }

        [Fact]
        public void OpenFilePlotsStartAverageAndStreamFiles()
        {
            // Five header lines come before the samples: type with scale names, rate and scales,
            // previous power down, power up, and column names.
            var start = new StringBuilder("START, ,VM,VO,IM,IO,IMax\r\nRATE_6000_sps, ,0.95,0,1,0,1000\r\nPrev. PD,12/1/2026 10:00:00 AM\r\nPU,12/1/2026 10:05:00 AM\r\nRaw,Voltage,Current,SYNC,MYST,ALT,GATE,D-C,A-C,FDR\r\n");
            // k runs from 2 to PTS_PER_PAGE - 1, giving PTS_PER_PAGE - 2 lines, the count the plot
            // must reach.
            for (int k = 2; k < Common.PTS_PER_PAGE; k++) start.Append(Line(DATASET_TYPE.START, 1000 + k, 300, 0x88));
            Open(WriteFile("start.csv", start + "\r\n"));
            f.WaitFor(() => f.Get<Chart>("chartStart").Series[0].Points.Count == Common.PTS_PER_PAGE - 2, "the start plot");
            Assert.Equal(1.0, f.Ui(() => f.Get<Chart>("chartStart").Series[2].Points[0].YValues[0]));  // GATE set
            // The label joins PU directly to the power-up time from the header.
            Assert.Equal("PU12/1/2026 10:05:00 AM", f.Text("lblPUTime"));
            for (int k = 0; k < 50; k++) start.Append(Line(DATASET_TYPE.START, 3000, 300, 0x88));   // a second page that ends early
            Open(WriteFile("start.csv", start.ToString()));
            // More points than one page plus 50 shows that the second page was read.
            f.WaitFor(() => f.Get<Chart>("chartStart").Series[0].Points.Count > Common.PTS_PER_PAGE - 2 + 50, "the two page start plot");

            byte[] time = { 0x6C, 0x4B, 0x2A, 0x00 }; // 2027-01-05 ...
            var avg = new StringBuilder("AVERAGE, ,VM,VO,IM,IO,IMax\r\nAvg. Data Time Period: 15,Rfield @ 25C: 1\r\nRaw Time,Raw,Voltage,Current,Temp Est,SYNC,MYST,ALT,GATE,D-C,A-C,FDR\r\n");
            for (int k = 0; k < Common.PTS_PER_AVG_PAGE; k++) avg.Append(Line(DATASET_TYPE.AVERAGE, 1500, 400, 0x80, time));
            Open(WriteFile("average.csv", avg + "\r\n"));
            // The average plot is counted on series 1.
            f.WaitFor(() => f.Get<Chart>("chartLong").Series[1].Points.Count == Common.PTS_PER_AVG_PAGE, "the average plot");

            var stream = new StringBuilder("STREAM, ,VM,VO,IM,IO,IMax\r\nRATE_6000_sps,12/1/2026,0.95,0,1,0,1000\r\nRaw,Voltage,Current,SYNC,DATA GOOD,MYST,ALT,GATE,D-C,A-C,FDR\r\n");
            for (int k = 0; k < 40; k++) stream.Append(Line(DATASET_TYPE.STREAM, 2000, 100, 0x80));
            // Stream files are opened through the trigger file button, not Open File.
            Open(WriteFile("stream.csv", stream.ToString()), "btnOpenTrigFile");
            f.WaitFor(() => f.Get<Chart>("chartStream2").Series[0].Points.Count > 0, "the stream plot");

            int before = Points("chartStart", 0);
            Open(WriteFile("other.csv", "SOMETHING,1,2\r\n1,2,3\r\n"));
            // A file with an unknown first field must leave the start chart as it was.
            Assert.Equal(before, Points("chartStart", 0));
        }

        [Fact]
        public void ChartOptionsRearrangeTheCharts()
        {
            f.Ui(() => f.Get<TabControl>("tabControl").SelectedTab = f.Get<TabPage>("tabpageStartsPlot"));
            var areas = f.Get<Chart>("chartStart").ChartAreas;
            f.Ui(() => f.Get<ComboBox>("cmbbxStartOptions").SelectedIndex = (int)START_MODE.VI);
            // VI hides the boolean chart area; the option with gate, sync and FDR shows it and
            // gives the VI area 70 percent of the height.
            Assert.False(f.Ui(() => areas["chartareaBool"].Visible));
            f.Ui(() => f.Get<ComboBox>("cmbbxStartOptions").SelectedIndex = (int)START_MODE.VI_GATE_SYNC_FDR);
            Assert.True(f.Ui(() => areas["chartareaBool"].Visible));
            Assert.Equal(70, f.Ui(() => areas["chartareaVI"].Position.Height));

            f.Ui(() => f.Get<RadioButton>("radbtnStartsDoubleY").Checked = true);
            // Double Y moves the current series to the secondary axis, and single Y moves it back.
            Assert.True(f.Ui(() => f.Get<Chart>("chartStart").Series[1].YAxisType == AxisType.Secondary));
            f.Ui(() => f.Get<RadioButton>("radbtnStartsSingleY").Checked = true);
            Assert.True(f.Ui(() => f.Get<Chart>("chartStart").Series[1].YAxisType == AxisType.Primary));
        }

        [Fact]
        public void MemorySplitAndEstimatedTimes()
        {
            f.Ui(() => f.Get<TabControl>("tabControl").SelectedTab = f.Get<TabPage>("tabpageSyncSettings"));
            f.Ui(() => f.Get<TextBox>("txtbxStartsPages").Text = "2000");
            // The two page counts share 8192 pages: 2000 starts leave 6192 for long data, and the
            // track bar follows.
            Assert.Equal("6192", f.Text("txtbxLongPages"));
            Assert.Equal(2000, f.Ui(() => f.Get<TrackBar>("trackbarMemUsage").Value));
            f.Ui(() => f.Get<TextBox>("txtbxLongPages").Text = "9000");
            // A long count of 9000 is clipped to 8192, which leaves 0 for starts.
            Assert.Equal("8192", f.Text("txtbxLongPages"));
            Assert.Equal("0", f.Text("txtbxStartsPages"));

            f.Ui(() =>
            {
                f.Get<TextBox>("txtbxStartsPages").Text = "4096";
                f.Get<ComboBox>("cmbbxSamplingRate").SelectedItem = enumSamplingRate.RATE_6000_sps;
                f.Get<ComboBox>("cmbbxLongPeriod").SelectedIndex = 0;
                f.Get<ComboBox>("cmbbxStarts").SelectedIndex = 0;
            });
            f.Click("btnCalcEstTime");
            // The estimate is done once the starts label ends in seconds.
            f.WaitFor(() => f.Get<Label>("lblEstStartsTime").Text.EndsWith(" seconds"), "the estimate");
            Assert.NotEqual("", f.Text("lblEstAvgSaveTime"));
        }

        [Fact]
        public void StatusTextSetFromAnotherThreadReachesTheStatusLabel()
        {
            // SetText is called from a worker thread, and the label must still change.
            var t = new System.Threading.Thread(() => f.Form.SetText(f.Get<Control>("statusStrip1"), f.Form.toolStripStatus, "from a worker"));
            t.Start();
            t.Join();
            f.WaitFor(() => f.Form.toolStripStatus.Text == "from a worker", "the status text");
        }

        [Fact]
        public void LogTabShowsTheLogAndExitCloses()
        {
            f.Ui(() => f.Form.LogInfo("hello from the test"));
            f.Ui(() => f.Get<TabControl>("tabControl").SelectedTab = f.Get<TabPage>("tabpageLog"));
            f.WaitFor(() => f.Get<TextBox>("txtbxLog").Visible && f.Get<TextBox>("txtbxLog").Text.Contains("hello from the test"), "the log");

            f.Form.BeginInvoke(new Action(() => f.Get<ToolStripMenuItem>("exitToolStripMenuItem").PerformClick()));
            // Ended joins the UI thread, so File > Exit must end the form's message loop within 20
            // s.
            Assert.True(f.Ended(20000), "File > Exit did not close the program");
            // A new form is started so the remaining tests have one to drive.
            f.Start();
        }
    }
}
