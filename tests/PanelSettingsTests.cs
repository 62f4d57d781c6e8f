using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace NordaLia.Tests
{
    /// <summary>
    /// The panel tab's jobs against the stand-in, whose panel starts with its factory settings (250 V, 40 A):
    /// each test that changes a setting sets it back, so every test can read the factory settings.
    /// </summary>
    [Collection("form")]
    public class PanelSettingsTests : IDisposable
    {
        readonly FormFixture f;
        public PanelSettingsTests(FormFixture fixture)
        {
            f = fixture;
            f.OpenPort();
            // Empties the warning and resistance entries so no entry left in the shared form by an
            // earlier test is sent; each test then types only the boxes it needs.
            Type("txtbxPanelVoltageMax", "", "txtbxPanelCurrMax", "", "txtbxMinCurrent", "", "txtbxPanelTempMax", "", "txtbxPanelResistance", "");
        }

        public void Dispose() { f.ClosePort(); }   // as the other tests expect to find it

        /// <summary>
        /// The labels the read back fills, in the same order as the values in Factory; Labels()
        /// with no names joins these.
        /// </summary>
        static readonly string[] Shown = { "lblPanelBTAddress", "lblPanelRevNumber", "lblPanelBTRevNumber", "lblVWarningValue", "lblIWarningValue",
            "lblMinCurrent", "lblTWarningValue", "lblDispRate", "lblLockTime", "lblRelayTime", "lblPanelScale", "labelPanelPolarity", "lblRfield25",
            "lblexcStd", "labelHysteresis", "lblVoltageMultiplier", "lblVoltageOffset", "lblCurrentMultiplier", "lblCurrentOffset" };
        /// <summary>
        /// The Shown labels' factory values joined by single spaces; "1-5V &amp; 4-20mA" holds
        /// spaces itself, so this is only ever compared whole, never split.
        /// </summary>
        const string Factory = "0006664F3D5E 1.06 4.77 300 50 20 130 8 5 2 1-5V & 4-20mA Positive 5 2 10 0.95 -2.5 1 0";
        static readonly string[] Boxes = { "Relay1", "Relay2", "Relay3", "Warning" };
        /// <summary>
        /// Together with Boxes this names each check box "checkbox" + box + cause, e.g.
        /// checkboxRelay1FDR: 4 × 7 = 28 boxes.
        /// </summary>
        static readonly string[] Causes = { "FDR", "Exciter", "Temp", "Voltage", "Current", "Connection", "Sync" };

        // The packets of cmd that the panel has received, as the stand-in logs them, and how many.
        static string[] Got(string cmd)
        {
            using (var r = new StreamReader(new FileStream(Environment.GetEnvironmentVariable("DEVICE_LOG"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return r.ReadToEnd().Split('\n').Where(l => l.Contains("<- DEST_PANEL " + cmd + " ")).Select(l => l.Trim()).ToArray();
        }
        /// <summary>
        /// The log keeps every earlier test's packets, so tests take a count before a job and
        /// compare it with the count after.
        /// </summary>
        static int Sent(string cmd) { return Got(cmd).Length; }

        string Labels(params string[] names) { return string.Join(" ", (names.Length > 0 ? names : Shown).Select(f.Text)); }

        // The relay and warning check boxes as "1000000 0000001 0010100 1111111" (FDR first).
        string Relays()
        {
            // Read on the UI thread; each group is seven digits in Causes order, and groups follow
            // Boxes order.
            return f.Ui(() => string.Join(" ", Boxes.Select(b => string.Concat(Causes.Select(c => f.Get<CheckBox>("checkbox" + b + c).Checked ? "1" : "0")))));
        }
        void SetRelays(string bits)
        {
            // Each group is seven digits plus a separating space, so group b starts at index 8 ×
            // b. For example, box 2, cause 3 (Relay3, Voltage) reads bits[19], the fourth digit of
            // the third group.
            f.Ui(() => { for (int b = 0; b < 4; b++) for (int c = 0; c < 7; c++) f.Get<CheckBox>("checkbox" + Boxes[b] + Causes[c]).Checked = bits[b * 8 + c] == '1'; });
        }

        void Type(params string[] controlAndText)
        {
            // Takes name and text pairs, so the array must have an even length; an odd one throws
            // at controlAndText[i + 1].
            f.Ui(() => { for (int i = 0; i < controlAndText.Length; i += 2) f.Get<Control>(controlAndText[i]).Text = controlAndText[i + 1]; });
        }

        // Clicks a job's button, blanks what the panel shows, and waits until the program has read the panel back and is idle.
        void Job(string button, string label = "lblPanelBTAddress", Action blank = null)
        {
            // Counted before the click, so the wait below passes only on a status read that this
            // job caused.
            int reads = Sent("PANEL_GET_STATUS");
            f.Click(button);
            // Blanking after the click means the label can only leave "-" when the program writes
            // it again. The blank action lets a caller clear more controls in the same UI call.
            f.Ui(() => { foreach (var l in Shown) f.Get<Control>(l).Text = "-"; blank?.Invoke(); });
            // Both conditions are needed: a new PANEL_GET_STATUS packet alone could pass before
            // the answer is shown.
            f.WaitFor(() => Sent("PANEL_GET_STATUS") > reads && f.Get<Control>(label).Text != "-", button + "'s read back");
            f.WaitIdle(button);
        }

        // Clicks a job's button that the program refuses: answers its message and returns it.
        string Refused(string button)
        {
            f.Click(button);
            string text = f.AnswerMessage();
            f.WaitIdle(button);
            return text;
        }

        [Fact]
        public void GetPanelConfigShowsThePanelsSettings()
        {
            Job("btnGetPanelConfig");
            Assert.Equal(Factory, Labels());
            // Factory relays: Relay1 on FDR only, Relay2 on Sync only, Relay3 on Temp and Current,
            // and the warning on all seven causes.
            Assert.Equal("1000000 0000001 0010100 1111111", Relays());
            Assert.DoesNotContain("No response", f.Log());
        }

        [Fact]
        public void SetWarningsSetsTheNewLevels()
        {
            int r25 = Sent("PANEL_SET_R25");
            // Current warning 65 is 40 above minimum 25, so the 20-apart rule that the next test
            // checks lets this through.
            Type("txtbxPanelVoltageMax", "280", "txtbxPanelCurrMax", "65", "txtbxMinCurrent", "25", "txtbxPanelTempMax", "120");
            Job("btnSetPanelWarnings");
            // Hysteresis keeps its factory 10, since no hysteresis is typed here.
            Assert.Equal("280 65 25 120 10", Labels("lblVWarningValue", "lblIWarningValue", "lblMinCurrent", "lblTWarningValue", "labelHysteresis"));
            Assert.Equal(r25 + 32, Sent("PANEL_SET_R25"));   // on through SETTING_PANEL_RESISTANCE

            // Types the factory levels back so the final read matches Factory.
            Type("txtbxPanelVoltageMax", "300", "txtbxPanelCurrMax", "50", "txtbxMinCurrent", "20", "txtbxPanelTempMax", "130");
            Job("btnSetPanelWarnings");
            Assert.Equal(Factory, Labels());
        }

        [Fact]
        public void SetWarningsRefusesACurrentWarningTooCloseToTheMinimum()
        {
            int sent = Sent("PANEL_SET_WARNINGS");
            // 50 − 35 = 15, which is less than the required 20; the factory pair 50 and 20 is 30
            // apart.
            Type("txtbxPanelCurrMax", "50", "txtbxMinCurrent", "35");
            Assert.Contains("Current Warning must be at least 20 greater than Minimum Current.", Refused("btnSetPanelWarnings"));
            // A refused entry sends no warnings packet at all.
            Assert.Equal(sent, Sent("PANEL_SET_WARNINGS"));
        }

        [Fact]
        public void SetPanelResistanceSendsAllR25PacketsAndShowsTheRField()
        {
            int r25 = Sent("PANEL_SET_R25");
            Type("txtbxPanelResistance", "3.1416");
            Job("btnSetPanelResistance", "lblRfield25");
            Assert.Equal("3.1416", f.Text("lblRfield25"));
            Assert.Equal(r25 + 32, Sent("PANEL_SET_R25"));
            // Checks the program's own stored value as a double, compared exactly with the typed
            // 3.1416.
            Assert.Equal(3.1416, f.Ui(() => f.Form.getRField()));

            // 5 is the factory resistance that Factory lists for lblRfield25.
            Type("txtbxPanelResistance", "5");
            Job("btnSetPanelResistance", "lblRfield25");
            Assert.Equal(Factory, Labels());
        }

        [Fact]
        public void SetPanelResistanceRefusesAnEntryOutOfRange()
        {
            // Each entry lies just outside 0.0001 to 255.9999, one below and one above.
            foreach (string entry in new[] { "0", "256" })
            {
                int r25 = Sent("PANEL_SET_R25");
                Type("txtbxPanelResistance", entry);
                Assert.Contains("Resistance must be a numerical value between 0.0001 and 255.9999", Refused("btnSetPanelResistance"));
                Assert.Equal(r25, Sent("PANEL_SET_R25"));
            }
        }

        [Fact]
        public void SetHysteresisShowsTheNewValueAndRefusesANonNumber()
        {
            Type("txtbxHysteresis", "6");
            Job("btnSetHysteresis", "labelHysteresis");
            // The temperature warning stays 130, so setting hysteresis leaves the warning level as
            // it was.
            Assert.Equal("6 130", Labels("labelHysteresis", "lblTWarningValue"));

            int sent = Sent("PANEL_SET_WARNINGS");
            Type("txtbxHysteresis", "warm");
            Assert.Contains("Invalid entry for hysteresis. Value must be numerical.", Refused("btnSetHysteresis"));
            // The refused hysteresis entry must send no PANEL_SET_WARNINGS packet.
            Assert.Equal(sent, Sent("PANEL_SET_WARNINGS"));

            Type("txtbxHysteresis", "10");
            Job("btnSetHysteresis", "labelHysteresis");
            Assert.Equal(Factory, Labels());
        }

        [Fact]
        public void SetRelaysReadsBackTheRelayAndWarningBoxes()
        {
            SetRelays("0110000 1000011 0001000 0101010");
            Job("btnSetRelays", blank: () => SetRelays("0000000 0000000 0000000 0000000"));   // the read back fills them again
            Assert.Equal("0110000 1000011 0001000 0101010", Relays());

            // The factory pattern, restored so later tests read it.
            SetRelays("1000000 0000001 0010100 1111111");
            Job("btnSetRelays");
            Assert.Equal("1000000 0000001 0010100 1111111", Relays());
        }

        [Fact]
        public void ChangeDisplayRateShowsRateLockAndRelayTime()
        {
            Type("txtbxLock_Time", "3", "txtbxRel_Max_Cnt", "4");
            // SelectedItem matches by Equals, so the value is a boxed uint; a boxed int 10 would
            // not equal a uint item.
            f.Ui(() => f.Get<ComboBox>("cmbbxDRateIndex").SelectedItem = 10u);
            Job("btnChangeDisplayRate", "lblRelayTime");
            Assert.Equal("10 3 4", Labels("lblDispRate", "lblLockTime", "lblRelayTime"));

            Type("txtbxLock_Time", "5", "txtbxRel_Max_Cnt", "2");
            f.Ui(() => f.Get<ComboBox>("cmbbxDRateIndex").SelectedItem = 8u);
            Job("btnChangeDisplayRate", "lblRelayTime");
            // Rate 8, lock 5 and relay time 2 are the factory values in Factory.
            Assert.Equal(Factory, Labels());
        }

        [Fact]
        public void ContrastBacklightAndSaveDisplayChangeThePanelsDisplay()
        {
            int changes = Sent("PANEL_DISPLAY_CHANGE");
            f.Ui(() =>
            {
                var bar = f.Get<TrackBar>("trackbarContrast");
                bar.Value = 7;
                // Setting Value raises no mouse-up, so the non-public OnMouseUp is invoked by
                // reflection to run the bar's MouseUp handlers as a release would.
                typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(bar, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
            });
            Assert.Equal("7", f.Text("lblContrast"));
            f.Ui(() => f.Get<CheckBox>("checkboxPanelLight").Checked = false);
            // Two packets: one from the contrast release and one from unchecking the backlight.
            f.WaitFor(() => Sent("PANEL_DISPLAY_CHANGE") == changes + 2, "two display changes");
            Assert.EndsWith("[2] 07-01", Got("PANEL_DISPLAY_CHANGE")[changes]);      // contrast 7, backlight on
            Assert.EndsWith("[2] 07-00", Got("PANEL_DISPLAY_CHANGE")[changes + 1]);  // backlight off
            // Reading the panel back must keep the backlight unchecked, so the panel holds the
            // change.
            Job("btnGetPanelConfig");
            Assert.False(f.Ui(() => f.Get<CheckBox>("checkboxPanelLight").Checked));

            f.Ui(() => f.Get<CheckBox>("checkboxPanelLight").Checked = true);
            // The third display change turns the backlight on again before saving.
            f.WaitFor(() => Sent("PANEL_DISPLAY_CHANGE") == changes + 3, "the backlight on");
            int saves = Sent("PANEL_SAVE_SETTINGS");
            Job("btnSavePanelDisplay");
            // One save sends exactly one PANEL_SAVE_SETTINGS packet.
            Assert.Equal(saves + 1, Sent("PANEL_SAVE_SETTINGS"));
            Assert.True(f.Ui(() => f.Get<CheckBox>("checkboxPanelLight").Checked));
            Assert.Equal(Factory, Labels());
        }

        [Fact]
        public void PanelScaleAndInvertCurrentToggle()
        {
            // Each click toggles: the first gives 0-5V & 0-20mA, the second returns to the factory
            // scale.
            Job("btnPanelScale", "lblPanelScale");
            Assert.Equal("0-5V & 0-20mA", f.Text("lblPanelScale"));
            Job("btnPanelScale", "lblPanelScale");
            Assert.Equal("1-5V & 4-20mA", f.Text("lblPanelScale"));

            // Polarity toggles the same way; the second click restores Positive, which Factory
            // checks.
            Job("btnInvertCurrent", "labelPanelPolarity");
            Assert.Equal("Negative", f.Text("labelPanelPolarity"));
            Job("btnInvertCurrent", "labelPanelPolarity");
            Assert.Equal(Factory, Labels());
        }

        [Fact]
        public void ClearFaultsAndPanelResetAreAcknowledged()
        {
            Job("btnClearFaults");
            Assert.Equal(Factory, Labels());

            int resets = Sent("PANEL_WIRELESS_RESET");
            // Not run through Job: the reset is confirmed by its packet rather than by a status
            // read.
            f.Click("btnPanelReset");
            f.WaitFor(() => Sent("PANEL_WIRELESS_RESET") == resets + 1, "the wireless reset");
            System.Threading.Thread.Sleep(3000);   // the panel's link comes back up
            f.WaitIdle("the wireless reset");
            Assert.DoesNotContain("No response", f.Log());
        }

        [Fact]
        public void ExcSTDShowsTheNewValueClipsAndRefuses()
        {
            Type("txtbxExcSTD", "3.5");
            Job("btnExcSTD", "lblexcStd");
            Assert.Equal("3.5", f.Text("lblexcStd"));

            Type("txtbxExcSTD", "200");
            f.Click("btnExcSTD");
            Assert.Contains("Max value for excStd is 127.99804", f.AnswerMessage());
            // 200 is over the limit, so the program clips it: the label is expected to show 65534
            // / 512.0 = 127.99609375, formatted by ToString in the current culture.
            f.WaitFor(() => f.Get<Control>("lblexcStd").Text == (65534 / 512.0).ToString(), "the clipped value");

            int sent = Sent("PANEL_SET_WARNINGS");
            Type("txtbxExcSTD", "lots");
            Assert.Contains("Invalid entry for excStd.", Refused("btnExcSTD"));
            Assert.Equal(sent, Sent("PANEL_SET_WARNINGS"));

            Type("txtbxExcSTD", "2");
            Job("btnExcSTD", "lblexcStd");
            Assert.Equal(Factory, Labels());
        }

        [Fact]
        public void VoltageAndCurrentScalingShowAndScaleTheValues()
        {
            // The same packed sample is built before and after the change, so any difference comes
            // from the scaling alone.
            var before = new clsDataPoint(clsDataPoint.Pack(3000, 1000, 0x80, Common.BYTES_PER_STREAMING_SAMPLE), 0L);
            // Voltage multiplier 1.9 is twice the factory 0.95, and current multiplier 2 is twice
            // the factory 1. The offsets stay at their factory -2.5 and 0, so both values should
            // double.
            Type("txtbxVoltageMultiplier", "1.9", "txtbxVoltageOffset", "-2.5", "txtbxCurrentMultiplier", "2", "txtbxCurrentOffset", "0");
            Job("btnVoltageMultiplier", "lblVoltageMultiplier");
            Job("btnCurrentMultiplier", "lblCurrentMultiplier");
            Assert.Equal("1.9 -2.5 2 0", Labels("lblVoltageMultiplier", "lblVoltageOffset", "lblCurrentMultiplier", "lblCurrentOffset"));
            var after = new clsDataPoint(clsDataPoint.Pack(3000, 1000, 0x80, Common.BYTES_PER_STREAMING_SAMPLE), 0L);
            // Compared to one decimal place.
            Assert.Equal(2 * before.voltage, after.voltage, 1);
            Assert.Equal(2 * before.current, after.current, 1);

            foreach (string box in new[] { "txtbxVoltageMultiplier", "txtbxCurrentMultiplier" })
            {
                int sent = Sent("PANEL_SET_OUTPUT_SCALING");
                Type(box, "0");
                // The button name comes from the box name, e.g. txtbxVoltageMultiplier becomes
                // btnVoltageMultiplier.
                Assert.Contains("multiplier cannot be 0.", Refused(box.Replace("txtbx", "btn")));
                Assert.Equal(sent, Sent("PANEL_SET_OUTPUT_SCALING"));
            }

            Job("btnRestoreVIDefaults", "lblVoltageMultiplier");
            Assert.Equal(Factory, Labels());
            // After restoring defaults the voltage must match the first sample to six decimal
            // places.
            Assert.Equal(before.voltage, new clsDataPoint(clsDataPoint.Pack(3000, 1000, 0x80, Common.BYTES_PER_STREAMING_SAMPLE), 0L).voltage, 6);
        }

        [Fact]
        public void PanelFactoryResetSavesTheSettingsResetsThePanelAndCloses()
        {
            // Hysteresis 4 differs from the factory 10, so the saved settings file shows that it
            // holds the current values.
            Type("txtbxHysteresis", "4");
            Job("btnSetHysteresis", "labelHysteresis");
            int resets = Sent("PANEL_RESET");
            f.Click("btnPanelFactoryReset");
            // Two messages in turn: the confirmation first, then the notice that the program
            // closes.
            Assert.Contains("Are you sure", f.AnswerMessage());
            Assert.Contains("Program will now close.", f.AnswerMessage());
            // Allows up to 20 s for the program to end.
            Assert.True(f.Ended(20000), "the program did not close");
            Assert.Equal(resets + 1, Sent("PANEL_RESET"));
            // Takes the newest settings file in the working directory by last write time.
            string saved = Directory.GetFiles(".", "Panel_settings_*.txt").OrderBy(File.GetLastWriteTime).Last();
            Assert.Contains("panel address: 0006664F3D5E", File.ReadAllText(saved));
            Assert.Contains("Temp. Hysteresis: 4", File.ReadAllText(saved));

            f.Start();
            f.Ui(() => Common.GetUSB_USART().ForceClosePort());   // the port closed with the program
            System.Threading.Thread.Sleep(3000);                   // the panel reboots
            f.OpenPort();
            Job("btnGetPanelConfig");
            // The reset panel reads back factory values again, hysteresis 10 included, so no
            // setting has to be set back.
            Assert.Equal(Factory, Labels());
        }
    }
}
