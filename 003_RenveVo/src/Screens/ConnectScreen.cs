using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using PRIVIVAN.DNL2.Core;
using PRIVIVAN.DNL2.Core.EndPoints;

namespace RenveVo.Screens
{
    /// <summary>
    /// Lists the vehicle interfaces of the configured type and connects to the chosen one.
    /// </summary>
    internal class ConnectScreen : ScreenBase
    {
        private readonly ListBox _devices = new ListBox { Location = new Point(20, 50), Size = new Size(360, 120) };
        private readonly Button _connect = new Button { Text = "Connect", Location = new Point(20, 180), Size = new Size(100, 30) };
        private readonly Label _message = new Label { Location = new Point(20, 220), Size = new Size(500, 60) };

        public ConnectScreen()
        {
            Controls.Add(new Label { Text = "Vehicle interface:", Location = new Point(20, 25), AutoSize = true, BackColor = Color.Transparent });
            Controls.Add(_devices);
            Controls.Add(_connect);
            Controls.Add(_message);
            _message.BackColor = Color.Transparent;
            _connect.Click += (sender, e) => Connect();
            // Subscribed for the screen's whole lifetime, not only while it is shown.
            WebTool.Instance.DeviceConnectionStateChanged += WebTool_DeviceConnectionStateChanged;
        }

        protected override void OnScreenChanged(ScreenBase newScreen, ScreenBase prevScreen)
        {
            base.OnScreenChanged(newScreen, prevScreen);
            // Only on entering the screen; leaving it or staying on it keeps the list as it is.
            if (newScreen != this || prevScreen == this)
                return;

            _devices.Items.Clear();
            try
            {
                // Any failure while querying leaves the list empty and shows the reason instead.
                List<EndPointInfo> devices = EndPoint.QueryEndPointLocation(WebTool.Instance.Configuration.EndPointType);
                foreach (EndPointInfo info in devices)
                    _devices.Items.Add(info.ConnectionString);
                // A default index past the end of the list leaves the choice to the user.
                if (WebTool.Instance.Configuration.DefaultDeviceIndex < devices.Count)
                    _devices.SelectedIndex = WebTool.Instance.Configuration.DefaultDeviceIndex;
                _message.Text = devices.Count == 0 ? "No vehicle interface found." : "";
            }
            catch (Exception ex)
            {
                Program.Log.ErrorException("Failed to list the vehicle interfaces.", ex);
                _message.Text = "No vehicle interface found: " + ex.Message;
            }
            _connect.Enabled = _devices.Items.Count > 0;
        }

        private void Connect()
        {
            // Disabled until DeviceConnectionStateChanged reports back, so a second connect cannot
            // start meanwhile.
            _connect.Enabled = false;
            _message.Text = "Connecting...";
            MainForm.Instance.ShowStatusMessage("Connecting to the vehicle interface");
            MainForm.Instance.EnableStatusProgressBar(true);
            // The index is read here on the UI thread; the pool thread must not touch the ListBox.
            int index = _devices.SelectedIndex;
            // Connecting runs off the UI thread; its outcome arrives through
            // DeviceConnectionStateChanged.
            ThreadPool.QueueUserWorkItem(state => WebTool.Instance.Connect(index));
        }

        private void WebTool_DeviceConnectionStateChanged(WebTool.ConnectionStateChange reason, Exception e)
        {
            // The event may come from the pool thread, so the controls are updated on the UI
            // thread.
            this.Invoke(() =>
            {
                MainForm.Instance.ShowStatusMessage("");
                MainForm.Instance.EnableStatusProgressBar(false);
                _connect.Enabled = _devices.Items.Count > 0;
                // A null exception clears the message; any exception is shown as the failure.
                _message.Text = e == null ? "" : "Connection failed: " + e.Message;
            });
        }
    }
}
