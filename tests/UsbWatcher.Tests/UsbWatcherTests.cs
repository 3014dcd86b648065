using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace UsbWatcher.Tests
{
    // One class, so that the tests, which share WMI_DEVICES, never run in parallel.
    public class UsbWatcherTests
    {
        /// <summary>
        /// Class GUID in the first column of every serial-port row below.
        /// </summary>
        private const string Ports = "{4d36e978-e325-11ce-bfc1-08002be10318}";
        /// <summary>
        /// The first HardwareID carries VID_0B00, a key in VendorsId, so a scan lists this row as
        /// Name and Manufacturer joined by a space: "Ingenico Telium (COM3) Ingenico".
        /// </summary>
        private const string Ingenico = Ports + "\tUSB\\VID_0B00&PID_0060&REV_0100,USB\\VID_0B00&PID_0060\tIngenico Telium (COM3)\tIngenico\n";
        /// <summary>
        /// The scan test expects none of these rows to be listed. VID_0403 is not a key in
        /// VendorsId. The keyboard has a known vendor but another class GUID. VID_11CA is known but
        /// appears only in the second HardwareID.
        /// </summary>
        private const string OtherDevices =
            Ports + "\tUSB\\VID_0403&PID_6001&REV_0600\tUSB Serial Port (COM4)\tFTDI\n" +
            "{4d36e96b-e325-11ce-bfc1-08002be10318}\tUSB\\VID_0B00&PID_0001\tHID Keyboard Device\tIngenico\n" +
            Ports + "\tFTDIBUS\\COMPORT&VID_0403,USB\\VID_11CA&PID_0219\tVeriFone VX820 (COM5)\tVeriFone\n";

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh file name.
        /// </summary>
        private readonly string devices = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

        // A new form shown as Application.Run shows it, watching a device file of its own.
        private UsbWatcher NewForm(string table)
        {
            File.WriteAllText(this.devices, table);
            Environment.SetEnvironmentVariable("WMI_DEVICES", this.devices);
            var form = new UsbWatcher();
            // The first test asserts that the form is hidden again after Show.
            form.Show();
            return form;
        }

        private static string[] Listed(UsbWatcher form)
        {
            // Each item is the "Name Manufacturer" string the scan added to the control named
            // UsbList.
            return ((ListBox)form.Controls["UsbList"]).Items.Cast<string>().ToArray();
        }

        // Pumps the form's messages, so that ShowPinPadDev's Invoke runs, until done or time is up.
        private static bool Pump(Func<bool> done, double seconds = 10)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < seconds)
            {
                Application.DoEvents();
            }
            // Checks once more instead of throwing, so a timeout gives false. Pump(() => false, n)
            // is used as a plain wait of n seconds.
            return done();
        }

        private static void Click(UsbWatcher form, string item)
        {
            // GetField returns null if the field is renamed, and the cast then throws
            // NullReferenceException.
            var field = typeof(UsbWatcher).GetField(item, BindingFlags.NonPublic | BindingFlags.Instance);
            ((ToolStripMenuItem)field.GetValue(form)).PerformClick();
        }

        [Fact]
        public void StartsInTheTrayAndShowFormShowsIt()
        {
            using (var form = this.NewForm(""))
            {
                Assert.False(form.Visible);
                form.ShowForm();
                Assert.True(form.Visible);
            }
        }

        [Fact]
        public void CloseOnlyHides()
        {
            using (var form = this.NewForm(""))
            {
                form.ShowForm();
                form.Close();
                Assert.False(form.Visible);
                Assert.False(form.IsDisposed);
            }
        }

        [Fact]
        public void TrayMenuRescansAndExits()
        {
            using (var form = this.NewForm(Ingenico))
            {
                Click(form, "RefreshToolStripMenuItem");
                // The rescan's result reaches the form through its message queue, so the test
                // pumps messages until the form is visible.
                Assert.True(Pump(() => form.Visible));
                Assert.Equal(new[] { "Ingenico Telium (COM3) Ingenico" }, Listed(form));
                Click(form, "CloseToolStripMenuItem");
                // Unlike form.Close, which the previous test shows only hides the form, this menu
                // item is expected to dispose it.
                Assert.True(form.IsDisposed);
            }
        }

        [Fact]
        public void ScanListsOnlyPortsWithAPinPadVendorInTheFirstHardwareId()
        {
            using (var form = this.NewForm(Ingenico + OtherDevices))
            {
                form.GetPinPadDev();
                Assert.Equal(new[] { "Ingenico Telium (COM3) Ingenico" }, Listed(form));
                Assert.True(form.Visible);
                File.WriteAllText(this.devices, OtherDevices);
                form.GetPinPadDev();
                Assert.Empty(Listed(form));
                Assert.False(form.Visible);
                // Lets the watcher's rescans of the rewritten file finish before the form is disposed.
                Pump(() => false, 1);
            }
        }

        [Fact]
        public void PlugInShowsTheDeviceAndUnplugHidesIt()
        {
            using (var form = this.NewForm(""))
            {
                // Watcher() starts watching on a pool thread: plug the device in again until it is seen.
                for (var tries = 0; tries < 10 && !form.Visible; tries++)
                {
                    File.WriteAllText(this.devices, Ingenico);
                    Pump(() => form.Visible, 1);
                }
                Assert.True(form.Visible);
                Assert.Equal(new[] { "Ingenico Telium (COM3) Ingenico" }, Listed(form));
                // An empty table stands for unplugging the device. The form should then hide.
                File.WriteAllText(this.devices, "");
                Assert.True(Pump(() => !form.Visible));
                Pump(() => false, 1);
            }
        }
    }
}
