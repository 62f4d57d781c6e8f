/*
 * xUnit tests that press the main form's recorder buttons through the shared fixture of the "form"
 * collection, answer its dialogs, wait for the program to fall idle and then check labels, list
 * boxes, chart series and written files. Run, Items and Curve wrap the click, wait and UI-thread
 * reads that every test repeats. Some steps need an earlier read: selecting average pages first
 * reads the counters to find the page being recorded, and the start-data test lists the start
 * times before reading a start. Files are written in the working directory, and DEVICE_LOG names
 * the device's log used to count page requests.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace NordaLia.Tests
{
    // The recorder's jobs through the panel, against the stand-in's defaults (stubs/DeviceStandIn: 250 V, 40 A,
    // max current 1000 A, rate 1000 sps, 3 starts 20 h apart, the n-th one powered down 30 + 15 n minutes).
    [Collection("form")]
    public class RecorderTests
    {
        /// <summary>
        /// The fixture is shared by every test in the collection, so labels and lists keep whatever
        /// an earlier test left in them.
        /// </summary>
        readonly FormFixture f;
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test: the port is
        /// opened and the log is cleared, letting Run's checks see only this test's messages.
        /// </summary>
        public RecorderTests(FormFixture fixture) { f = fixture; f.OpenPort(); f.Ui(() => f.Get<TextBox>("txtbxLog").Clear()); }

        /// <summary>
        /// Clicks a button, waits until the program is idle (what names the step in a timeout
        /// message), then fails if the log reports a missing reply or a lost packet.
        /// </summary>
        void Run(string button, string what)
        {
            f.Click(button);
            f.WaitIdle(what);
            Assert.DoesNotContain("No response", f.Log());
            Assert.DoesNotContain("Packet was lost", f.Log());
        }

        /// <summary>
        /// Reads a list box's items as strings on the UI thread.
        /// </summary>
        string[] Items(string list) { return f.Ui(() => f.Get<ListBox>(list).Items.Cast<object>().Select(o => o.ToString()).ToArray()); }

        // (x, y) of the points of one curve
        (double x, double y)[] Curve(string chart, int i)
        {
            // Copies X and the first Y value of every point of series i, read on the UI thread.
            return f.Ui(() => { var p = f.Get<Chart>(chart).Series[i].Points; return Enumerable.Range(0, p.Count).Select(k => (p[k].XValue, p[k].YValues[0])).ToArray(); });
        }

        [Fact]
        public void GetSyncRiteInfoShowsTheRecordersSettingsCountersAndVersions()
        {
            // These two labels are blanked so the values checked below must come from this read
            // and not from an earlier test.
            f.Ui(() => { f.Get<Label>("lblFirmwareRev").Text = f.Get<Label>("lblDeviceStarts").Text = ""; });
            Run("btnGetDevInfo", "Get Sync-Rite info");
            var expected = new (string, string)[] {
                ("lblMaxSenseCurr", "1000"), ("lblSyncSpeed", ((enumSyncSpeed)10).ToString()), ("lblSlipTime", ((enumSlipZeroTime)3).ToString()),
                ("lblStartsSamplingRate", "RATE_3000_sps"), ("lblLongSecs", "1 second(s)"), ("lblSyncType", "SYNC_TYPE_VOLTAGE"),
                ("lblStartsPages", "1024"), ("lblLongPages", "7168"), ("lblNumStarts", "8"), ("lblDeviceTotHours", "72"),
                ("lblDeviceStarts", "3"), ("lblDeviceSyncTrigs", "3"), ("lblDeviceRelTrigs", "0"), ("lblFirmwareRev", "2.14"),
                ("lblWLuCFWVer", "1.07"), ("txtbxSyncRiteAddress", "0006664A21C7"), ("lblPanelCurrSensePresent", "Present"),
                ("lblCurrMaxRate", "RATE_1000_sps"), ("lblStartsTime", "11.26 second(s)"), ("lblAvgSaveTime", "2.20 minute(s)"),
                ("lblAvgOverwriteTime", "262.83 hour(s)") };
            // Comparing "label=value" strings makes a failure name the label that differs.
            foreach (var (label, value) in expected) Assert.Equal(label + "=" + value, label + "=" + f.Text(label));
        }

        [Fact]
        public void GetSyncRiteInfoLeavesAPanelInCommandModePassingItsText()
        {
            var pak = new clsPacket(CMD.PANEL_SEND_CONNECTION);
            // The connection packet reports command mode, with the form's current
            // panelStreamingData carried as bit 0x8.
            pak.data[0] = (byte)((int)PANEL_CONN.CMD_MODE | (f.Ui(() => f.Form.panelStreamingData) ? 0x8 : 0));
            pak.FillPakChksum();
            try
            {
                // GETTING_INFO puts the program in the middle of an info request; the finally
                // block returns it to IDLE for the tests that follow.
                f.Ui(() => Common.setMode(PROGRAM_STATE.GETTING_INFO));
                // BeginInvoke queues the packet without waiting, so a modal message box raised by
                // ProcessPacket cannot block this thread; the sleep gives such a box time to
                // appear.
                f.Form.BeginInvoke(new Action(() => Common.ProcessPacket(pak)));
                System.Threading.Thread.Sleep(1000);
                bool asked = f.Ui(() => Application.OpenForms.Cast<Form>().Any(x => x != f.Form && x.Visible && x.Modal));
                // Any box is answered before the assertion so that a failure does not leave it
                // open over the shared form.
                if (asked) f.AnswerMessage();
                Assert.False(asked, "a message box over the panel's command mode");
                Assert.Equal(PROGRAM_STATE.PASSING, Common.mode);
            }
            finally { f.Ui(() => Common.setMode(PROGRAM_STATE.IDLE)); }
        }

        [Fact]
        public void GetCountersShowsTheCountersAndStarsTheRecordedOnes()
        {
            f.Ui(() => f.Get<Label>("lblCurrStartSection").Text = "");
            Run("btnGetCounters", "Get counters");
            Assert.Equal("3", f.Text("lblDeviceStarts"));
            Assert.Equal("2", f.Text("lblCurrStartSection"));
            // Index 2 is the third start, the one the recorder is on, marked with a leading "*".
            Assert.StartsWith("*2", Items("lstboxStarts")[2]);
            int last = int.Parse(f.Text("lblCurrLongSection"));
            Assert.InRange(last, 1024, 8191);
            // Exactly one average page is starred, and it is the page the counters name; 8191 is
            // 1024 start pages plus 7168 average pages, minus one.
            Assert.Equal(new[] { "*" + last }, Items("lstboxLongs").Where(s => s.StartsWith("*")).ToArray());
            Assert.Single(Items("lstboxStarts"), s => s.StartsWith("*"));
        }

        string[] StartTimes()
        {
            Run("btnGetStartTimes", "Get start times");
            return Items("lstboxStarts");
        }

        /// <summary>
        /// Counts PC_GET_PAGE entries in the device log: splitting on the token yields one piece
        /// more than its occurrences, so a text holding it twice gives 3 - 1 = 2.
        /// </summary>
        static int PageRequests() { return File.ReadAllText(Environment.GetEnvironmentVariable("DEVICE_LOG")).Split(new[] { "PC_GET_PAGE" }, StringSplitOptions.None).Length - 1; }

        [Fact]
        public void GetStartTimesListsPowerDownAndUpOfEveryStart()
        {
            int requests = PageRequests();
            string[] starts = StartTimes();
            Assert.Equal(8, PageRequests() - requests);   // the first page of each start, once
            DateTime[] pu = new DateTime[3];
            for (int k = 0; k < 3; k++)
            {
                string[] parts = starts[k].Split('\t');
                // The first column is "k:", with "*" before index 2, the start being recorded.
                Assert.Equal((k == 2 ? "*" : "") + k + ":", parts[0]);
                DateTime pd = DateTime.Parse(parts[1].Trim());
                pu[k] = DateTime.Parse(parts[2].Trim());
                // Each power-down lasted 30 + 15 k minutes, i.e. 30, 45 and 60.
                Assert.Equal(30 + 15 * k, Math.Round((pu[k] - pd).TotalMinutes));
            }
            Assert.Equal(20, Math.Round((pu[2] - pu[1]).TotalHours));
            // The last power-up is expected about six hours before now, within a tenth of an hour.
            Assert.InRange((DateTime.Now - pu[2]).TotalHours, 5.9, 6.1);
            // The list holds one row for each of the 8 start records, not just the 3 recorded.
            Assert.Equal(8, starts.Length);
        }

        void GetStart(int which)
        {
            // The selected index chooses which start btnGetStartData reads.
            f.Ui(() => f.Get<ListBox>("lstboxStarts").SelectedIndex = which);
            Run("btnGetStartData", "Get start data");
        }

        [Fact]
        public void GetStartDataPlotsTheRecord()
        {
            string entry = StartTimes()[1];
            GetStart(1);
            // 1024 start pages over 8 start records gives 128 pages per start, times PTS_PER_PAGE
            // points, less two.
            int n = 1024 / 8 * Common.PTS_PER_PAGE - 2;
            for (int i = 0; i < 5; i++) Assert.Equal(n, Curve("chartStart", i).Length);
            var volts = Curve("chartStart", 0);
            // At 3000 samples a second, n points span (n - 1) / 3000 seconds, checked to three
            // decimal places.
            Assert.Equal((n - 1) / 3000.0, volts[n - 1].x - volts[0].x, 3);
            Assert.InRange(volts[n - 1].y, 240, 260);                                 // the field applied at the end
            Assert.InRange(volts.Take(n / 2).Max(p => p.y), 300, 400);                 // induced while it accelerates
            Assert.Contains(Curve("chartStart", 4), p => p.y != 0);                   // the FDR conducted
            Assert.Contains(f.Text("lblPDTime"), entry);
            Assert.Contains(f.Text("lblPUTime").Replace("PU", ""), entry);
        }

        void SelectAverages(int count)   // the ones before the page being recorded
        {
            Run("btnGetCounters", "Get counters");
            // lblCurrLongSection counts pages over the whole memory; subtracting the 1024 start
            // pages gives its index in lstboxLongs.
            int last = int.Parse(f.Text("lblCurrLongSection")) - 1024;
            // Selects the count pages just before that index: with index 50 and count 3, items 47,
            // 48 and 49. It needs at least count pages before the recorded one.
            f.Ui(() => { var l = f.Get<ListBox>("lstboxLongs"); l.ClearSelected(); for (int i = last - count; i < last; i++) l.SetSelected(i, true); });
        }

        [Fact]
        public void GetSelectedAveragePagesPlotsThemAgainstTime()
        {
            SelectAverages(3);
            Run("btnGetSelLongPages", "Get selected average pages");
            // Each average page gives PTS_PER_AVG_PAGE points, one per second.
            int n = 3 * Common.PTS_PER_AVG_PAGE;
            var volts = Curve("chartLong", 0);
            Assert.Equal(n, volts.Length);
            Assert.All(volts, p => Assert.InRange(p.y, 245, 255));
            Assert.All(Curve("chartLong", 1), p => Assert.InRange(p.y, 39, 42));
            DateTime first = DateTime.FromOADate(volts[0].x), last = DateTime.FromOADate(volts[n - 1].x);
            // X values are OLE automation dates; n points a second apart span n - 1 seconds.
            Assert.Equal(n - 1, Math.Round((last - first).TotalSeconds));                   // one a second
            // The newest point lies no further back than the three pages' length in minutes plus
            // one.
            Assert.InRange((DateTime.Now - last).TotalMinutes, 0, 3 * Common.PTS_PER_AVG_PAGE / 60.0 + 1);
            Assert.True(f.Ui(() => f.Get<Chart>("chartLong").Series.Any(s => s.Name.Contains("Temp") && s.Points.Count == n)));
        }

        void ExportAndOpen(string export, string chart, int series, string name)
        {
            // The curve is copied before export so it can be compared with what the file gives
            // back.
            var before = Curve(chart, series);
            string path = Path.GetFullPath(name);
            File.Delete(path);
            f.Click(export);
            f.AnswerFileDialog(path);
            // The export is done when the file exists and no modal form, such as the save dialog,
            // is still open.
            f.WaitFor(() => File.Exists(path) && !Application.OpenForms.Cast<Form>().Any(x => x.Modal), "the export");
            // Clearing the series means the point count in the wait below can only be reached by
            // reopening the file.
            f.Ui(() => f.Get<Chart>(chart).Series[series].Points.Clear());
            f.Click("btnOpenFile");
            f.AnswerFileDialog(path);
            f.WaitFor(() => f.Get<Chart>(chart).Series[series].Points.Count == before.Length, "the exported curve");
            Assert.All(before.Zip(Curve(chart, series), (b, a) => Math.Abs(b.y - a.y)), d => Assert.InRange(d, 0, 0.1));   // as written, to 0.1
        }

        [Fact]
        public void ExportedStartAndAverageOpenAgainAsTheSameCurves()
        {
            GetStart(0);
            ExportAndOpen("btnExportStartToFile", "chartStart", 0, "recorder-start.csv");
            SelectAverages(2);
            Run("btnGetSelLongPages", "Get selected average pages");
            ExportAndOpen("btnExportLongToFile", "chartLong", 0, "recorder-average.csv");
        }

        [Fact]
        public void CancelStopsAPageReadAndScrollShowsTheRecordedPage()
        {
            f.Ui(() => f.Get<ListBox>("lstboxStarts").SelectedIndex = 0);
            f.Click("btnGetStartData");
            // Waits until a page read is under way and has passed page 10, so the cancel
            // interrupts it part way.
            f.WaitFor(() => Common.mode == PROGRAM_STATE.GETTING_PAGES && Common.pageRequested > 10, "the page read");
            f.Click("btnCancelRequest");
            f.WaitIdle("the cancelled read");
            // 11 to 126 keeps pageRequested where the cancel left it, below the 128 pages of a
            // whole start.
            Assert.InRange(Common.pageRequested, 11, 1024 / 8 - 2);   // a whole read ends on -1

            Run("btnGetCounters", "Get counters");
            // Scrolling to the top first means the scroll button has to move the list.
            f.Ui(() => f.Get<ListBox>("lstboxLongs").TopIndex = 0);
            f.Click("btnScrollToRecordedPage");
            int recorded = int.Parse(f.Text("lblCurrLongSection")) - 1024;
            var list = f.Get<ListBox>("lstboxLongs");
            // The recorded page index must be a real item of the list.
            Assert.InRange(recorded, 1, f.Ui(() => list.Items.Count - 1));
            // The recorded item must lie between the top visible row and the number of rows that
            // fit in the box.
            Assert.InRange(recorded - f.Ui(() => list.TopIndex), 0, f.Ui(() => list.ClientSize.Height / list.ItemHeight));
        }

        [Fact]
        public void RateToggleStopsAndResumesTheStream()
        {
            Run("btnGetMaxRate", "get max rate");   // opening a start file takes its rate for the stream's
            Assert.Equal("RATE_1000_sps", f.Text("lblCurrMaxRate"));
            // Each click flips both the rate label and the button text; the second click restores
            // the rate other tests expect.
            Run("btnRateToggle", "stop streaming");
            Assert.Equal("RATE_STOPPED", f.Text("lblCurrMaxRate"));
            Assert.Equal("Resume Streaming Data", f.Text("btnRateToggle"));
            Run("btnRateToggle", "resume streaming");
            Assert.Equal("RATE_1000_sps", f.Text("lblCurrMaxRate"));
            Assert.Equal("Stop Streaming Data", f.Text("btnRateToggle"));
        }

        [Fact]
        public void SetMaxWirelessRateAndGetItBack()
        {
            foreach (var rate in new[] { enumSamplingRate.RATE_2000_sps, enumSamplingRate.RATE_1000_sps })
            {
                // The loop ends on 1000 sps, the rate the other tests assume.
                f.Ui(() => f.Get<ComboBox>("cmbbxBTMaxRate").SelectedItem = rate);
                Run("btnBTSetMaxRate", "set max rate");
                Assert.Equal(rate.ToString(), f.Text("lblCurrMaxRate"));
                // Blanking the label makes the next check depend on the value read back from the
                // device.
                f.Ui(() => f.Get<Label>("lblCurrMaxRate").Text = "");
                Run("btnGetMaxRate", "get max rate");
                Assert.Equal(rate.ToString(), f.Text("lblCurrMaxRate"));
            }
        }

        [Fact]
        public void SyncRiteDataAndRepeatersGoToThePanelAndComeBack()
        {
            Run("btnGetDevInfo", "Get Sync-Rite info");
            f.Ui(() => Common.syncrite.setMainFWVersion(3.01));   // as read from a later recorder: the panel keeps 100 x version in 16 bits
            Run("btnSaveSRDataToPanel", "save SR data to the panel");
            f.Ui(() => { f.Get<Label>("lblFirmwareRev").Text = f.Get<Label>("lblNumStarts").Text = ""; });
            Run("btnGetSRDataFromPanel", "get SR data from the panel");
            // 3.01 coming back unchanged shows the version kept its two decimals through the
            // panel.
            Assert.Equal("3.01", f.Text("lblFirmwareRev"));
            Assert.Equal("1.07", f.Text("lblWLuCFWVer"));
            Assert.Equal("8", f.Text("lblNumStarts"));
            Assert.Equal("RATE_3000_sps", f.Text("lblStartsSamplingRate"));

            // Each entry is written to the panel and read back: 3 shows 3, 11 shows 3, and 0 shows
            // 0.
            foreach (var (entry, shown) in new[] { ("3", "3"), ("11", "3"), ("0", "0") })
            {
                f.Ui(() => f.Get<TextBox>("txtbxNumRepeaters").Text = entry);
                Run("btnSetNumRepeaters", "set repeaters " + entry);
                f.Ui(() => f.Get<Label>("lblNumRepeaters").Text = "");
                Run("btnGetSRDataFromPanel", "read back repeaters");
                Assert.Equal(shown, f.Text("lblNumRepeaters"));
            }
            Run("btnGetDevInfo", "Get Sync-Rite info");   // the panel keeps the recorder's own data again
        }

        [Fact]
        public void NotesAreKeptPerSyncRiteAddress()
        {
            // The notes file holds {address}{text} entries; one for another address is written
            // first so the save must keep it.
            File.WriteAllText("SyncRiteNotes.txt", "{0006664F0000}{other unit}\r\n");
            f.Ui(() => f.Get<TextBox>("txtbxAddressInfo").Text = "pump 3,\r\nnorth bay");
            f.Click("btnSaveSRAddressInfo");
            // The entry for this recorder's address keeps the line break inside its text.
            f.WaitFor(() => File.ReadAllText("SyncRiteNotes.txt").Contains("{0006664A21C7}{pump 3,\r\nnorth bay}"), "the notes file");
            Assert.Contains("{0006664F0000}{other unit}\r\n", File.ReadAllText("SyncRiteNotes.txt"));
            f.Ui(() => f.Get<TextBox>("txtbxAddressInfo").Text = "");
            // Reading the info fills the note box back from the file by the recorder's address.
            Run("btnGetDevInfo", "Get Sync-Rite info");
            Assert.Equal("pump 3,\r\nnorth bay", f.Text("txtbxAddressInfo"));
        }

        [Fact]
        public void ArchiveSettingsWritesPanelAndRecorderSettings()
        {
            // Older archives are deleted so that exactly one file is found after the click.
            foreach (string old in Directory.GetFiles(".", "Panel_SR_settings_*.txt")) File.Delete(old);
            f.Click("btnArchiveSettings");
            f.WaitFor(() => Directory.GetFiles(".", "Panel_SR_settings_*.txt").Length == 1, "the archive");
            string text = File.ReadAllText(Directory.GetFiles(".", "Panel_SR_settings_*.txt")[0]);
            Assert.Contains("PANEL SETTINGS:", text);
            Assert.Contains("0006664F3D5E", text);
            Assert.Contains("Number of Start Records: 8\r\n", text);
            Assert.Contains("Starts Sampling Rate: RATE_3000_sps\r\n", text);
            // The archive's values must match what the form shows for the same settings.
            Assert.Contains("Max Current: " + f.Text("lblMaxSenseCurr"), text);
            Assert.Contains("Slip Time: " + f.Text("lblSlipTime"), text);
        }
    }
}
