using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NordaLia.Tests
{
    /// <summary>
    /// Runs the program's main form on its own UI thread, as Program.Main does, for the whole test run.
    /// The test thread drives it through Invoke and waits while the form's message loop keeps running.
    /// </summary>
    public class FormFixture : IDisposable
    {
        public NordaLia Form;
        Thread ui;

        public FormFixture()
        {
            // A directory per process becomes the current directory, so files the program writes
            // by relative path land there and runs do not collide.
            string dir = Path.Combine(Path.GetTempPath(), "nordalia-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            Start();
        }

        /// <summary>Starts the form again once a test has closed it.</summary>
        public void Start()
        {
            var loaded = new ManualResetEvent(false);
            ui = new Thread(() =>
            {
                // Code that reaches the form through Program.this_form finds this instance.
                Program.this_form = Form = new NordaLia();
                Form.Load += (s, e) => loaded.Set();
                Application.Run(Form);
            });
            // Windows Forms needs an STA thread for its dialogs and controls.
            ui.SetApartmentState(ApartmentState.STA);
            // As a background thread, it cannot keep the test process alive if the message loop
            // never ends.
            ui.IsBackground = true;
            ui.Start();
            // Invoke needs the form's handle, which exists once Load has fired.
            Assert.True(loaded.WaitOne(60000), "the main form did not load");
        }

        /// <summary>
        /// This is true once Application.Run has returned and the UI thread has ended.
        /// </summary>
        public bool Ended(int ms) { return ui.Join(ms); }

        public T Get<T>(string name)
        {
            // Designer fields are private, hence the reflection. A wrong name makes GetField give
            // null, and the call then throws NullReferenceException.
            return (T)typeof(NordaLia).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(Form);
        }

        /// <summary>
        /// Invoke blocks until the delegate has run on the UI thread, and it rethrows the
        /// delegate's exception here.
        /// </summary>
        public void Ui(Action a) { Form.Invoke(a); }

        public T Ui<T>(Func<T> f) { return (T)Form.Invoke(f); }

        public string Text(string control) { return Ui(() => Get<Control>(control).Text); }

        /// <summary>Clicks a button as a user does, without waiting for the handler (it may open a modal dialog).</summary>
        public void Click(string button)
        {
            Ui(() =>
            {
                Control c = Get<Button>(button);
                Assert.True(c.Enabled, button + " is disabled");
                while (c != null && !(c is TabPage)) c = c.Parent;
                // PerformClick does nothing unless the button can be selected, and a button on a
                // tab that is not shown is not visible.
                if (c != null) Get<TabControl>("tabControl").SelectedTab = (TabPage)c;
            });
            // BeginInvoke lets the test thread go on while a handler sits in a modal dialog.
            Form.BeginInvoke(new Action(() => Get<Button>(button).PerformClick()));
        }

        public void WaitFor(Func<bool> condition, string what, int ms = 30000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            // The condition runs on the UI thread so it can read controls, polled every 100 ms.
            while (!Ui(condition))
            {
                // On timeout, the message lists every open form with its controls' text, the
                // program mode, the counter and the log.
                if (DateTime.Now > end)
                    Assert.Fail("timed out waiting for " + what + "\r\nOpen: " + Ui(() => string.Join(" | ", Application.OpenForms.Cast<Form>().Select(x => x.Text + ": " + string.Join(" ", x.Controls.Cast<Control>().Select(c => c.Text)))))
                        + " mode " + Common.mode + " counter " + Common.counter + "\r\nLog:\r\n" + Log());
                Thread.Sleep(100);
            }
        }

        public string Log() { return Ui(() => Get<TextBox>("txtbxLog").Text); }

        /// <summary>Waits for a modal dialog other than the main form and returns it.</summary>
        public Form Modal(int ms = 20000)
        {
            Form found = null;
            // Only ShowDialog sets Modal, so forms that are shown but not modal are not returned.
            WaitFor(() => (found = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != Form && f.Visible && f.Modal)) != null, "a dialog", ms);
            return found;
        }

        /// <summary>Answers the next MessageBox with its first button and returns its text.</summary>
        public string AnswerMessage()
        {
            Form box = Modal();
            return Ui(() =>
            {
                // The message text is held in this field on Mono's message box. Elsewhere GetField
                // gives null, and the text then concatenates as empty.
                string text = box.Text + ": " + box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(box)  // Mono draws the message
                    + " " + string.Join(" ", box.Controls.Cast<Control>().Select(c => c.Text));
                // Setting DialogResult ends ShowDialog with OK.
                box.DialogResult = DialogResult.OK;
                box.Close();
                return text;
            });
        }

        /// <summary>Answers the next open or save file dialog with the given path.</summary>
        public void AnswerFileDialog(string path)
        {
            Form dlg = Modal();
            Ui(() =>
            {
                Control[] all = Descendants(dlg).ToArray();
                // The file name box is the visible editable combo box.
                all.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown && c.Visible).Text = path;
                // The button text may carry an '&' mnemonic.
                all.OfType<Button>().First(b => b.Text.Replace("&", "") == "Open" || b.Text.Replace("&", "") == "Save").PerformClick();
            });
        }

        static System.Collections.Generic.IEnumerable<Control> Descendants(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control d in Descendants(child)) yield return d;
            }
        }

        /// <summary>The program's end of the link to the device stand-in (stubs/with-device.sh).</summary>
        public static string DeviceLink { get { return Environment.GetEnvironmentVariable("DEVICE_LINK") ?? "/dev/ttyUSB0"; } }

        /// <summary>Opens the port on the device stand-in from the main tab, as a user does, and waits for the startup exchange to end.</summary>
        public void OpenPort(string link = null)
        {
            // An open port means the startup exchange has already run.
            if (Ui(() => Common.GetUSB_USART().IsPortOpen())) return;
            Ui(() =>
            {
                var ports = Get<ComboBox>("cmbbxComPorts");
                // The list holds only this link, so index 0 selects it.
                ports.Items.Clear();
                ports.Items.Add(link ?? DeviceLink);
                ports.SelectedIndex = 0;
            });
            Click("btnOpenPort");
            WaitIdle("the startup exchange");
        }

        /// <summary>Waits until an exchange has run to its end: the program stays IDLE with its controls enabled.</summary>
        public void WaitIdle(string what, int ms = 60000)
        {
            // The program can pass through IDLE between steps of an exchange, so idle must still
            // hold after a 1.5 s pause before the wait ends.
            Func<bool> idle = () => Common.mode == PROGRAM_STATE.IDLE && Get<Button>("btnGetDevInfo").Enabled;
            do
            {
                WaitFor(idle, what, ms);
                Thread.Sleep(1500);
            } while (!Ui(idle));
        }

        public void ClosePort()
        {
            // btnOpenPort toggles, so clicking it on a closed port would open it.
            if (!Ui(() => Common.GetUSB_USART().IsPortOpen())) return;
            Click("btnOpenPort");
            WaitFor(() => !Common.GetUSB_USART().IsPortOpen(), "the port to close");
        }

        public void Dispose()
        {
            // BeginInvoke does not block if the loop has already ended, and a form that is gone
            // throws, which is ignored. The port is closed before the UI thread exits.
            try { Form.BeginInvoke(new Action(() => { LetGoOfThePort(); Application.ExitThread(); })); } catch { }
        }

        /// <summary>As the program's process ends with its form: the port's reader must not hand the panel's stream to a closed form.</summary>
        static void LetGoOfThePort() { Common.GetUSB_USART().getPort().Close(); }
    }

    [CollectionDefinition("form")]
    public class FormCollection : ICollectionFixture<FormFixture> { }
}
