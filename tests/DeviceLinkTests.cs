/*
 * Opens the serial link from the main tab and checks the device settings the startup exchange
 * fills in, then checks that closing resets the button.
 */
using System.Windows.Forms;
using Xunit;

namespace NordaLia.Tests
{
    [Collection("form")]
    public class DeviceLinkTests
    {
        readonly FormFixture f;
        public DeviceLinkTests(FormFixture fixture) { f = fixture; }

        [Fact]
        public void OpenPortShowsTheDevicesSettingsAndClosePortCloses()
        {
            // Closing first makes OpenPort run its full exchange, because it returns early on an
            // open port.
            f.ClosePort();
            f.OpenPort();
            Assert.Equal("0006664A21C7", f.Text("txtbxSyncRiteAddress"));
            Assert.Equal("1000", f.Text("lblMaxSenseCurr"));
            Assert.Equal(enumSamplingRate.RATE_1000_sps.ToString(), f.Text("lblCurrMaxRate"));
            Assert.Equal("Close Port", f.Text("btnOpenPort"));
            Assert.DoesNotContain("No response", f.Log());

            f.ClosePort();
            Assert.Equal("Open Port", f.Text("btnOpenPort"));
        }
    }
}
