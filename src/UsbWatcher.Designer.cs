namespace UsbWatcher
{
    partial class UsbWatcher
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && (watcher != null))
            {
                watcher.Stop();
                watcher.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UsbWatcher));
            this.UsbWatcherNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.UsbWatcherContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.RefreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CloseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UsbList = new System.Windows.Forms.ListBox();
            this.UsbWatcherContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // UsbWatcherNotifyIcon
            // 
            this.UsbWatcherNotifyIcon.ContextMenuStrip = this.UsbWatcherContextMenuStrip;
            this.UsbWatcherNotifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("UsbWatcherNotifyIcon.Icon")));
            this.UsbWatcherNotifyIcon.Text = "notifyIcon";
            this.UsbWatcherNotifyIcon.Visible = true;
            this.UsbWatcherNotifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.UsbWatcherNotifyIcon_MouseDoubleClick);
            // 
            // UsbWatcherContextMenuStrip
            // 
            this.UsbWatcherContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RefreshToolStripMenuItem,
            this.CloseToolStripMenuItem});
            this.UsbWatcherContextMenuStrip.Name = "UsbWatcherContextMenuStrip";
            this.UsbWatcherContextMenuStrip.Size = new System.Drawing.Size(125, 48);
            // 
            // RefreshToolStripMenuItem
            // 
            this.RefreshToolStripMenuItem.Name = "RefreshToolStripMenuItem";
            this.RefreshToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.RefreshToolStripMenuItem.Text = "Обновить";
            this.RefreshToolStripMenuItem.Click += new System.EventHandler(this.RefreshToolStripMenuItem_Click);
            // 
            // CloseToolStripMenuItem
            // 
            this.CloseToolStripMenuItem.Name = "CloseToolStripMenuItem";
            this.CloseToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.CloseToolStripMenuItem.Text = "Выход";
            this.CloseToolStripMenuItem.Click += new System.EventHandler(this.CloseToolStripMenuItem_Click);
            // 
            // UsbList
            // 
            this.UsbList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.UsbList.FormattingEnabled = true;
            this.UsbList.Location = new System.Drawing.Point(0, 0);
            this.UsbList.Name = "UsbList";
            this.UsbList.Size = new System.Drawing.Size(334, 78);
            this.UsbList.TabIndex = 2;
            // 
            // UsbWatcher
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(334, 79);
            this.Controls.Add(this.UsbList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UsbWatcher";
            this.Opacity = 0.6D;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Usb Watcher";
            this.TopMost = true;
            this.Resize += new System.EventHandler(this.UsbWatcher_Resize);
            this.UsbWatcherContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.NotifyIcon UsbWatcherNotifyIcon;
        private System.Windows.Forms.ContextMenuStrip UsbWatcherContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem RefreshToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CloseToolStripMenuItem;
        private System.Windows.Forms.ListBox UsbList;
    }
}
