using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using PRIVIVAN.DNL2.Core;

namespace RenveVo.Screens
{
    /// <summary>
    /// Shows the engine RPM profile: for each speed range its limit and the minutes spent in it.
    /// </summary>
    internal class SpecialFunctionsScreen : ScreenBase
    {
        private readonly DataGridView _profile = new DataGridView
        {
            Location = new Point(20, 45), Size = new Size(600, 200), ReadOnly = true, AllowUserToAddRows = false,
            RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        private readonly Button _read = new Button { Text = "Read", Location = new Point(640, 45), Size = new Size(100, 30) };

        public SpecialFunctionsScreen()
        {
            Controls.Add(new Label { Text = "Engine RPM profile:", Location = new Point(20, 20), AutoSize = true, BackColor = Color.Transparent });
            _profile.Columns.Add("Range", "Range");
            _profile.Columns.Add("Limit", "Speed limit C_N_OP_LIM (rpm)");
            _profile.Columns.Add("Minutes", "Time in range N_OP_RG_MIN (min)");
            Controls.AddRange(new Control[] { _profile, _read });
            _read.Click += (sender, e) => ReadProfile();
        }

        /// <summary>
        /// The base is not called. Only Read is switched, and the grid is read-only anyway.
        /// </summary>
        public override void SetScreenEnabled(bool enabled)
        {
            _read.Enabled = enabled;
        }

        protected override void OnScreenChanged(ScreenBase newScreen, ScreenBase prevScreen)
        {
            base.OnScreenChanged(newScreen, prevScreen);
            if (newScreen == this && prevScreen != this)
                ReadProfile();
        }

        private void ReadProfile()
        {
            // The old rows go before the read, so a failed read leaves the grid empty rather than
            // showing an old profile.
            _profile.Rows.Clear();
            CanAppClose = false;
            MainForm.Instance.ShowStatusMessage("Reading the RPM profile");
            MainForm.Instance.EnableStatusProgressBar(true);
            MainForm.Instance.SetNavigationEnabled(false);
            MainForm.Instance.SetScreenEnabled(false);

            ThreadPool.QueueUserWorkItem(state =>
            {
                // An empty default means a failed read adds no rows.
                IList<WebTool.RPMProfile> profile = new List<WebTool.RPMProfile>();
                string message = "";
                try
                {
                    profile = WebTool.Instance.GetRPMProfileData(WebTool.Clients.ENG);
                }
                catch (Exception ex)
                {
                    Program.Log.ErrorException("Failed to read the RPM profile.", ex);
                    message = "The RPM profile could not be read: " + ex.Message;
                }

                this.Invoke(() =>
                {
                    for (int i = 0; i < profile.Count; i++)
                        _profile.Rows.Add(i + 1, profile[i].C_N_OP_LIM, profile[i].N_OP_RG_MIN);
                    CanAppClose = true;
                    // On success the message is empty, which clears the status bar.
                    MainForm.Instance.ShowStatusMessage(message);
                    MainForm.Instance.EnableStatusProgressBar(false);
                    // Navigation is always re-enabled here, rather than being restored to the
                    // state it had before.
                    MainForm.Instance.SetNavigationEnabled(true);
                    MainForm.Instance.SetScreenEnabled(true);
                });
            });
        }
    }
}
