/*
 * Keeps a tray-resident, top-most window listing Plug and Play devices of the class in
 * getCOMPortsQuery whose first hardware ID contains a key from VendorsId.GetVendors(). A WMI
 * watcher started from the constructor fires on device arrival or removal. Each event, or the
 * Refresh item, reruns the scan on the UI thread, which refills the list and then shows or hides
 * the form. allowVisible and allowClose keep the form hidden until first shown and make closing
 * only hide it, except through Exit.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace UsbWatcher
{
    public partial class UsbWatcher : Form
    {

        private bool allowVisible;
        private bool allowClose;
        private ManagementEventWatcher watcher;
        public const string deviceChangeEventQuery = "SELECT * FROM Win32_DeviceChangeEvent WHERE EventType = 2 or EventType = 3";
        public const string getCOMPortsQuery = "SELECT HardwareID,name,Manufacturer FROM Win32_PnPEntity WHERE ClassGuid=\"{4d36e978-e325-11ce-bfc1-08002be10318}\"";

        /// <summary>
        /// Until ShowForm sets allowVisible, every show request becomes a hide, yet the handle is
        /// still created so Invoke in ShowPinPadDev has a window to marshal to.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            if (!allowVisible)
            {
                value = false;
                if (!IsHandleCreated) CreateHandle();
            }
            base.SetVisibleCore(value);
        }

        /// <summary>
        /// While allowClose is false the close box only hides the form; the Exit item sets it first
        /// so Application.Exit can close.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!allowClose)
            {
                Hide();
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        public UsbWatcher()
        {
            InitializeComponent();
            this.UsbWatcherNotifyIcon.BalloonTipTitle = "Usb Watcher";
            this.UsbWatcherNotifyIcon.Text = "Usb Watcher";
            this.UsbWatcherNotifyIcon.BalloonTipText = "Приложение свернуто";
            var rc = Screen.GetWorkingArea(this);
            // Puts the form in the bottom-right corner of the working area; StartPosition Manual
            // keeps this location.
            Location = new System.Drawing.Point(rc.Right - Size.Width, rc.Bottom - Size.Height);
            // Watcher is async void and not awaited, so the constructor returns before the watcher
            // has started.
            Watcher();
        }

        public void ShowForm()
        {
            this.allowVisible = true;
            Show();
            this.WindowState = FormWindowState.Normal;
        }

        private void UsbWatcherNotifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.ShowForm();
        }

        private void UsbWatcher_Resize(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Minimized)
            {
                // Minimizing moves the app to the tray.
                this.Hide();
                this.UsbWatcherNotifyIcon.Visible = true;
            }
            else if (this.WindowState == FormWindowState.Normal)
            {
                this.UsbWatcherNotifyIcon.Visible = false;
            }
        }

        private void RefreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ShowPinPadDev(sender, e);
        }

        private void CloseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.allowClose = true;
            Application.Exit();
        }

        //Start watcher
        public async void Watcher()
        {
            // EventArrived is raised off the UI thread; the field is set only after Start, so a
            // Dispose before then finds it null.
            await Task.Run(() =>
            {
                ManagementEventWatcher watcher = new ManagementEventWatcher(new WqlEventQuery(deviceChangeEventQuery));
                watcher.EventArrived += new EventArrivedEventHandler(this.ShowPinPadDev);
                watcher.Start();
                this.watcher = watcher;
            });
        }

        public ManagementObjectSearcher GetPnPDev()
        {
            return new ManagementObjectSearcher(@"root\CIMV2", getCOMPortsQuery);
        }

        //Thread for window update
        public void ShowPinPadDev(object sender, EventArgs e)
        {
            // The scan runs on the UI thread through Invoke, and the WMI event thread does not
            // block on it.
            new Thread(() =>
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    this.GetPinPadDev();
                }));
            }).Start();
        }


        //  Get devices by VendorId's
        public void GetPinPadDev()
        {
            this.UsbList.Items.Clear();
            var searcher = this.GetPnPDev();
            var devices = searcher.Get();
            if (devices.Count > 0)
            {
                foreach (ManagementObject device in devices)
                {
                    foreach (KeyValuePair<string, string> item in VendorsId.GetVendors())
                    {
                        // Only the first hardware ID is tested, case-sensitively; a device
                        // matching several keys is listed once per key.
                        if (((string[])device["HardwareID"])[0].Contains(item.Key))
                        {
                            this.UsbList.Items.Add(string.Format("{0} {1}", device["name"], device["Manufacturer"]));
                        }
                    }
                    device.Dispose();
                }
                // The form appears whenever anything matched, even if the user hid it.
                if (this.UsbList.Items.Count > 0)
                {
                    this.ShowForm();
                }
                else
                {
                    this.Hide();
                }
            }
            else
            {
                this.Hide();
            }
            devices.Dispose();
            searcher.Dispose();
        }
    }
}
