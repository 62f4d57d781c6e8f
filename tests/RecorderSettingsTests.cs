using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace NordaLia.Tests
{
    // Recorder settings, security, wireless and the direct connection. The jobs that change the recorder run on
    // a stand-in of their own (DEVICE_LINK + "9"), so the one on DEVICE_LINK keeps its defaults for the others.
    [Collection("form")]
    public class RecorderSettingsTests : IDisposable
    {
        readonly FormFixture f;
        readonly string own = FormFixture.DeviceLink + "9";
        /// <summary>
        /// The log's length when the test began; Log() cuts everything before it away.
        /// </summary>
        readonly int logStart;
        bool ownStarted;

        public RecorderSettingsTests(FormFixture fixture) { f = fixture; logStart = f.Log().Length; }

        /// <summary>What this test's exchanges logged.</summary>
        string Log() { return f.Log().Substring(logStart); }

        static void Device(string args)
        {
            // Walks up from the test binaries' directory until one holds stubs/device.sh.
            // TrimEnd('/') makes GetDirectoryName step to the parent rather than strip a trailing
            // slash.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "device.sh"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            // Standard error is redirected so a failure message can quote what the script
            // reported.
            var p = Process.Start(new ProcessStartInfo(Path.Combine(dir, "stubs", "device.sh"), args) { UseShellExecute = false, RedirectStandardError = true });
            // Reading standard error to its end before waiting keeps the script from blocking on a
            // full pipe.
            string errors = p.StandardError.ReadToEnd();
            // Fails the test if the script runs past 180 s or exits with a non-zero code.
            Assert.True(p.WaitForExit(180000) && p.ExitCode == 0, "device.sh " + args + ": " + errors);
        }

        /// <summary>Starts this test's own stand-in (stubs/device.sh options) and moves the port to it.</summary>
        void OwnStandIn(string options = "")
        {
            Device("--link " + own + " " + options);
            ownStarted = true;
            // The port is closed before it moves, so the program never holds two links.
            f.ClosePort();
            // With --no-panel the port stays closed; that test opens it itself through OpenOwn,
            // without waiting for a panel.
            if (!options.Contains("--no-panel")) f.OpenPort(own);
        }

        public void Dispose()
        {
            if (!ownStarted) return;
            f.Ui(() =>
            {
                // ToArray takes a snapshot because closing a form removes it from
                // Application.OpenForms. Modal dialogs are closed so their wait ends; other forms
                // are only hidden.
                foreach (Form left in Application.OpenForms.Cast<Form>().Where(x => x != f.Form && x.Visible).ToArray())
                    if (left.Modal) left.Close(); else left.Hide();
            });
            f.ClosePort();
            Device("stop --link " + own);
            f.OpenPort();
            // others read the log from its start: the retries these jobs log by design (the fall back to a direct
            // connection retries a silent panel) are not theirs
            f.Ui(() => Get<TextBox>("txtbxLog").Clear());
        }

        T Get<T>(string name) { return f.Get<T>(name); }

        /// <summary>Fills in the settings tab's recorder settings, as Commit settings and the debug tab's Set Config send them.</summary>
        void Settings(enumSyncSpeed sync, enumSamplingRate rate, ENUM_SYNC_TYPE type, enumLongPeriod period, int starts, string shunt, string startPages)
        {
            // Runs on the UI thread. Each SelectedItem needs a value of the combo's item type, so
            // enums and an int are passed as they are.
            f.Ui(() =>
            {
                Get<ComboBox>("cmbbxSyncPercent").SelectedItem = sync;
                Get<ComboBox>("cmbbxSamplingRate").SelectedItem = rate;
                Get<ComboBox>("cmbbxSyncType").SelectedItem = type;
                Get<ComboBox>("cmbbxLongPeriod").SelectedItem = period;
                Get<ComboBox>("cmbbxStarts").SelectedItem = starts;
                Get<TextBox>("txtbxShuntCurrent").Text = shunt;
                Get<TextBox>("txtbxStartsPages").Text = startPages;
            });
        }

        string LockStatus() { return f.Ui(() => f.Form.lblLockStatus.Text); }

        /// <summary>
        /// The start list's entries as text, in list order.
        /// </summary>
        string[] Starts() { return f.Ui(() => Get<ListBox>("lstboxStarts").Items.Cast<object>().Select(o => o.ToString()).ToArray()); }

        static readonly string Blank = new DateTime(1970, 1, 1).ToString();   // the time the program shows for erased flash

        /// <summary>Types a password into the unlock form and transmits it; waits for the recorder's lock status.</summary>
        void Unlock(string password)
        {
            // The unlock form must be showing before a password can be typed into it.
            f.WaitFor(() => f.Form.unlock_form.Visible, "the unlock form");
            f.Ui(() =>
            {
                // Cleared first, so the wait below passes only on a status that this password
                // brought.
                f.Form.lblLockStatus.Text = "";
                // Single requires the unlock form to have exactly one text box and one button;
                // otherwise it throws.
                f.Form.unlock_form.Controls.OfType<TextBox>().Single().Text = password;
                f.Form.unlock_form.Controls.OfType<Button>().Single().PerformClick();
            });
            f.WaitFor(() => f.Form.lblLockStatus.Text != "", "the lock status");
        }

        /// <summary>Clicks a protected button on a locked recorder: it answers with its lock status, the next click asks for the password.</summary>
        void ClickLocked(string button)
        {
            // The first click on a locked recorder only brings back its lock status, allowed up to
            // 60 s.
            f.Click(button);
            f.WaitFor(() => f.Form.lblLockStatus.Text == "SECURITY_LOCKED", "the recorder's lock status", 60000);
            f.Click(button);
            // A wrong password must leave the recorder locked with the unlock form still open.
            Unlock("wrong");
            Assert.Equal("SECURITY_LOCKED", LockStatus());
            Assert.True(f.Ui(() => f.Form.unlock_form.Visible));
            Unlock("gen7");
            Assert.Equal("SECURITY_UNLOCKED", LockStatus());
            f.WaitFor(() => !f.Form.unlock_form.Visible, "the unlock form to close");
        }

        [Fact]
        public void CommitSettingsStoresTheConfigurationOnceTheRecorderIsUnlocked()
        {
            OwnStandIn("--locked --password gen7");
            Settings(enumSyncSpeed.SYNC_97_5_PERCENT, enumSamplingRate.RATE_1500_sps, ENUM_SYNC_TYPE.SYNC_TYPE_ALT, enumLongPeriod.RATE_5_SEC, 4, "500", "2048");

            ClickLocked("btnCommitSettingChanges");
            // The recorder answers the commit with its configuration, which the program logs as an
            // unrecognized command once it is idle.
            f.WaitFor(() => Log().Contains("Unrecognized command: SYNC_SEND_CONFIG"), "the recorder to take the configuration");

            f.Click("btnGetDevInfo");
            f.WaitIdle("Get Sync-Rite info");
            var expected = new (string, string)[] {
                ("lblSyncSpeed", "SYNC_97_5_PERCENT"), ("lblStartsSamplingRate", "RATE_1500_sps"), ("lblSyncType", "SYNC_TYPE_ALT"),
                ("lblLongSecs", "5 second(s)"), ("lblNumStarts", "4"), ("lblMaxSenseCurr", "500"),
                ("lblStartsPages", "2048"), ("lblLongPages", "6144"), ("lblSlipTime", "GARRITIX_STD_3_5_SEC") };
            // Each label's name is prefixed to both sides, so a failed assert names the label that
            // differs.
            foreach (var (label, value) in expected) Assert.Equal(label + "=" + value, label + "=" + f.Text(label));
        }

        [Fact]
        public void ClearCountersReadsBackClearedCountersOnceTheRecorderIsUnlocked()
        {
            OwnStandIn("--locked --password gen7");
            Assert.Equal("3", f.Text("lblDeviceStarts"));
            ClickLocked("btnClearCounters");
            f.WaitFor(() => f.Text("lblDeviceStarts") == "0", "the cleared counters");
            // Blanked, so only Get counters can fill them again.
            f.Ui(() => { foreach (string l in new[] { "lblDeviceTotHours", "lblDeviceStarts", "lblDeviceSyncTrigs" }) Get<Label>(l).Text = ""; });
            f.Click("btnGetCounters");
            f.WaitIdle("Get counters");
            foreach (string l in new[] { "lblDeviceTotHours", "lblDeviceStarts", "lblDeviceSyncTrigs", "lblDeviceRelTrigs" }) Assert.Equal(l + "=0", l + "=" + f.Text(l));
        }

        [Fact]
        public void EraseFlashRunsTheProgressBarAndLeavesBlankPages()
        {
            OwnStandIn("--locked --password gen7");
            // The highest value the progress bar reached during the erase.
            int progress = 0;
            var erased = new System.Threading.ManualResetEventSlim();
            new System.Threading.Thread(() =>   // the UI thread is busy with the program's wait: read the bar from here
            {
                while (!erased.Wait(200)) progress = Math.Max(progress, f.Form.toolStripProgressBar1.Value);
            }).Start();
            ClickLocked("btnEraseFlash");
            Assert.StartsWith("Done Erasing Flash: Flash has finished erasing.", f.AnswerMessage());
            erased.Set();
            // The bar must have risen to between 5 and 20 at its highest.
            Assert.InRange(progress, 5, 20);
            // Once the erase is done the bar is back at 0.
            Assert.Equal(0, f.Ui(() => f.Form.toolStripProgressBar1.Value));

            f.Click("btnGetStartTimes");
            f.WaitIdle("Get start times");
            Assert.Equal(8, Starts().Length);
            // Splitting on Blank gives one piece more than there are matches, so each start entry
            // must show the blank time exactly twice.
            Assert.All(Starts(), s => Assert.Equal(2, s.Split(new[] { Blank }, StringSplitOptions.None).Length - 1));
        }

        /// <summary>
        /// Counts occurrences in this test's log: splitting gives one piece more than there are
        /// matches, e.g. "a x b x" on "x" gives 3 pieces, so 2.
        /// </summary>
        int Count(string text) { return Log().Split(new[] { text }, StringSplitOptions.None).Length - 1; }

        /// <summary>Clicks a debug tab button and waits until the program has handled the recorder's answer.</summary>
        void DebugButton(string button, Func<bool> handled)
        {
            f.Click(button);
            f.WaitFor(handled, button + "'s answer");
            // Waiting for the reply timer as well means the exchange has ended, not only been
            // answered.
            f.WaitFor(() => !f.Form.timer.Enabled, "the reply timer to stop");
        }

        [Fact]
        public void DebugTabButtonsSendTheirCommandsAndTheAnswersReachTheProgram()
        {
            OwnStandIn();
            string unknown = "Unrecognized command: ";   // how IDLE logs an answer it has no use for
            // Each Count expected here is one more than the last for the same answer, since every
            // button adds one logged reply.
            DebugButton("btnPCGetConfig", () => Count(unknown + "SYNC_SEND_CONFIG") == 1);
            Settings(enumSyncSpeed.SYNC_95_0_PERCENT, enumSamplingRate.RATE_3000_sps, ENUM_SYNC_TYPE.SYNC_TYPE_VOLTAGE, enumLongPeriod.RATE_1_SEC, 8, "1000", "1024");
            DebugButton("btnPCSetConfig", () => Count(unknown + "SYNC_SEND_CONFIG") == 2);
            DebugButton("btnPCGetDevStatus", () => Count(unknown + "SYNC_SEND_DEV_STATUS") == 1);
            DebugButton("btnPCClearStatus", () => Count(unknown + "SYNC_SEND_DEV_STATUS") == 2);
            f.Ui(() => Get<Label>("lblDeviceStarts").Text = "");
            DebugButton("btnPCGetCounters", () => f.Text("lblDeviceStarts") == "3");
            DebugButton("btnPCClearCounters", () => f.Text("lblDeviceStarts") == "0");
            DebugButton("btnPCGetFWVer", () => Count(unknown + "SYNC_SEND_FW_VER") == 1 && Count(unknown + "WL_SEND_FW_VER") == 1);

            // a page is read only while the recorder does not stream
            f.Click("btnPCGetPage");
            // The page request is refused while the recorder streams.
            Assert.StartsWith("Sampling rate not stopped: Could not get start.", f.AnswerMessage());
            f.Click("btnRateToggle");
            f.WaitIdle("stop streaming");
            f.Ui(() => Get<TextBox>("txtbxPageToGet").Text = "1");
            DebugButton("btnPCGetPage", () => Count(unknown + "SYNC_SEND_PAGE") == 1);
            // The program recorded page 1 as the page it asked for.
            Assert.Equal(1, Common.pageRequested);
        }

        static readonly string[] Controls = { "btnClearFaults", "btnInvertCurrent", "btnGetMaxRate", "btnSetPanelWarnings", "btnSetPanelResistance",
            "btnGetDevInfo", "btnGetPanelConfig", "btnGetSRDataFromPanel", "btnSaveSRAddressInfo", "btnProcessData", "btnGetCounters", "btnRateToggle",
            "btnOpenFile", "btnCancelRequest", "btnGetStartData", "btnGetStartTimes", "btnGetSelLongPages", "btnSelBaseName", "btnOpenTrigFile",
            "btnTrigSetCommit", "btnForceTrig", "btnSavePanelDisplay", "btnChangeDisplayRate", "btnPanelScale", "btnSetRelays", "btnSetNumRepeaters",
            "btnPanelReset", "btnRebootSystem", "btnSetHysteresis", "btnIQ", "btnResetAndScan", "btnCurrentMultiplier", "btnVoltageMultiplier",
            "btnRestoreVIDefaults", "btnArchiveSettings", "btnReboot", "btnPanelFactoryReset" };   // the ones DisableAllControls disables

        /// <summary>
        /// Lists the buttons still disabled; an empty list means the job re-enabled all of them.
        /// </summary>
        string[] Disabled() { return f.Ui(() => Controls.Where(c => !Get<Button>(c).Enabled).ToArray()); }

        /// <summary>Waits until the panel streams again: it reports the rate it streams at.</summary>
        void WaitStreaming(string what, int ms)
        {
            // The panel streams again only when it shows its rate, the program has its streaming
            // flag set, and no reply is awaited.
            f.WaitFor(() => f.Text("lblCurrMaxRate") == "RATE_1000_sps" && f.Form.panelStreamingData && !f.Form.timer.Enabled, what, ms);
            f.WaitIdle(what);
        }

        [Fact]
        public void ResetAndScanAndInquiryScanForRecordersAndComeBackToIdle()
        {
            OwnStandIn();
            foreach (string button in new[] { "btnResetAndScan", "btnIQ" })
            {
                // Counted before each scan, so the wait and asserts cover only this button's scan.
                int scans = Count("Inquiry Done");
                // Blanked, so WaitStreaming sees the rate reported after this scan.
                f.Ui(() => Get<Label>("lblCurrMaxRate").Text = "");
                f.Click(button);
                f.WaitFor(() => Count("Inquiry Done") == scans + 1, button + "'s scan", 60000);
                WaitStreaming("the panel to stream again after " + button, 30000);
                Assert.Equal(scans + 1, Count("0006664A21C7,SYNC-RITE,1F00"));   // the module's text, passed through to the log
                Assert.Empty(Disabled());
            }
        }

        [Fact]
        public void RebootWirelessModuleAndRebootSystemRunToTheirEnds()
        {
            OwnStandIn();
            f.Ui(() => Get<Label>("lblCurrMaxRate").Text = "");
            f.Click("btnRebootSystem");
            // Rebooting the system first stops the recorder's streaming.
            f.WaitFor(() => f.Text("lblCurrMaxRate") == "RATE_STOPPED", "the recorder to stop streaming");
            // The log line reports two reboots after the first, three in all, and may take up to
            // 60 s.
            f.WaitFor(() => Log().Contains("Rebooted panel wireless module 2 time(s)."), "three reboots of the panel's module", 60000);
            WaitStreaming("the rate from before", 30000);
            // Streaming resumed, so the toggle again offers to stop it.
            Assert.Equal("Stop Streaming Data", f.Text("btnRateToggle"));
            Assert.Empty(Disabled());

            f.Click("btnReboot");
            // The last reboot ends with the program no longer connected and no reply pending.
            f.WaitFor(() => !Common.connected && !f.Form.timer.Enabled, "the panel to report the link down");
        }

        /// <summary>Opens the port on this test's stand-in without waiting for the panel's startup exchange.</summary>
        void OpenOwn()
        {
            f.Ui(() => { var ports = Get<ComboBox>("cmbbxComPorts"); ports.Items.Clear(); ports.Items.Add(own); ports.SelectedIndex = 0; });
            f.Click("btnOpenPort");
        }

        /// <summary>Waits until a direct exchange with the recorder has ended: nothing is waiting for an answer any more.</summary>
        void WaitDirect(Func<bool> done, string what)
        {
            // Direct mode, no reply pending and the caller's condition must all hold together.
            Func<bool> quiet = () => Common.mode == PROGRAM_STATE.SR_DIRECT && !f.Form.timer.Enabled && done();
            // After each pass the test waits 1 s and checks again on the UI thread; if an exchange
            // started meanwhile, the loop waits once more.
            do { f.WaitFor(quiet, what); System.Threading.Thread.Sleep(1000); } while (!f.Ui(quiet));
        }

        int Points(string chart, int series) { return f.Ui(() => Get<System.Windows.Forms.DataVisualization.Charting.Chart>(chart).Series[series].Points.Count); }

        [Fact]
        public void WithoutItsPanelTheRecorderIsReadAndSetDirectly()
        {
            f.OpenPort();   // the program has talked to a panel
            OwnStandIn("--no-panel");
            OpenOwn();
            string[] shown = { "lblFirmwareRev", "lblWLuCFWVer", "lblWLModFWVer", "lblRemoteAddress", "txtbxSyncRiteAddress", "lblNumStarts", "lblDeviceStarts", "lblCurrMaxRate" };
            // With no panel answering, the program falls back to the recorder directly and shows
            // its rate.
            WaitDirect(() => f.Text("lblCurrMaxRate") == "RATE_1000_sps", "the fall back to a direct connection");
            Assert.Contains("Attempting to communicate directly with sync-Rite...", Log());
            Assert.Equal(PROGRAM_STATE.SR_DIRECT, Common.mode);

            // Blanked, so the values checked next come from this Get Sync-Rite info.
            f.Ui(() => { foreach (string c in shown) Get<Control>(c).Text = ""; });
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new System.Globalization.CultureInfo("de-DE");   // a PC with a decimal comma
            try
            {
                f.Click("btnGetDevInfo");
                WaitDirect(() => f.Text("lblCurrMaxRate") != "", "Get Sync-Rite info");
            }
            finally { System.Globalization.CultureInfo.DefaultThreadCurrentCulture = null; }
            // The versions are expected with a decimal point even though the culture above uses a
            // decimal comma.
            string[] values = { "2.14", "1.07", "4.77", "0006664F3D5E", "0006664A21C7", "8", "3", "RATE_1000_sps" };
            Assert.Equal(shown.Zip(values, (c, v) => c + "=" + v), shown.Select(c => c + "=" + f.Text(c)));

            // Too short (11 characters), too long (13) and a non-alphanumeric character: each is
            // refused.
            foreach (string wrong in new[] { "0006664F3D5", "0006664F3D5E0", "0006664F-D5E" })
            {
                f.Ui(() => Get<TextBox>("txtbxRemoteAddress_input").Text = wrong);
                f.Click("btnSetRemoteAddress");
                Assert.StartsWith(": Remote address must be 12 alphanumeric characters.", f.AnswerMessage());
            }
            f.Ui(() => Get<TextBox>("txtbxRemoteAddress_input").Text = "0006664F0A01");
            f.Click("btnSetRemoteAddress");
            // A valid 12-character address is set and read back on the label.
            WaitDirect(() => f.Text("lblRemoteAddress") == "0006664F0A01", "the new remote address");

            string standInLog = Path.Combine(Environment.GetEnvironmentVariable("DEVICE_STATE_DIR") ?? "/tmp/nordalia-device", Path.GetFileName(own), "device.log");
            f.Click("btnEstablishConnection");
            // The connect command is confirmed at the recorder through its own log, not the
            // program's.
            f.WaitFor(() => File.ReadAllText(standInLog).Contains("<- DEST_WL PC_WL_CONNECT"), "the connect command at the recorder");

            f.Click("btnGetStartTimes");
            WaitDirect(() => Starts().Take(3).All(s => s.Contains(":\t")), "the start times");
            // The first three starts hold recorded times; the other five show the erased-flash
            // time.
            Assert.Equal(new[] { false, false, false, true, true, true, true, true }, Starts().Select(s => s.Contains(Blank)));
            f.Ui(() => Get<ListBox>("lstboxStarts").SelectedIndex = 1);
            f.Click("btnGetStartData");
            // Integer arithmetic: 1024 / 8 = 128, times PTS_PER_PAGE, less 2 points.
            int samples = 1024 / 8 * Common.PTS_PER_PAGE - 2;
            WaitDirect(() => Points("chartStart", 0) == samples, "the start's plot");
            f.Ui(() => { var l = Get<ListBox>("lstboxLongs"); l.ClearSelected(); l.SetSelected(0, true); l.SetSelected(1, true); });
            f.Click("btnGetSelLongPages");
            // Two long periods are selected, so series 1 holds two average pages of points.
            WaitDirect(() => Points("chartLong", 1) == 2 * Common.PTS_PER_AVG_PAGE, "the average pages' plot");

            // a program that has not talked to a panel yet does not go to the recorder directly
            f.ClosePort();
            Common.gotResponseFromPanel = false;   // as it is on a fresh start
            OpenOwn();
            // With no panel seen since start, the program refuses the direct connection with this
            // message.
            Assert.StartsWith(": Please establish communication with a Sync-Rite Plus Display Panel prior to communicating with a Sync-Rite via USB", f.AnswerMessage());
            f.WaitFor(() => !Common.GetUSB_USART().IsPortOpen() && f.Text("btnOpenPort") == "Open Port", "the port to close");
            // After refusing, the program closes the port and goes back to idle.
            Assert.Equal(PROGRAM_STATE.IDLE, Common.mode);
        }
    }
}
