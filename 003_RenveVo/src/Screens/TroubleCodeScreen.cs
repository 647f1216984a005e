using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using PRIVIVAN.DNL2.Core;
using RenveVo.Properties;

namespace RenveVo.Screens
{
    /// <summary>
    /// Reads and clears the engine's trouble codes and shows the freeze frame of the selected code.
    /// </summary>
    internal class TroubleCodeScreen : ScreenBase
    {
        private readonly Button _read = new Button { Text = "Read", Location = new Point(20, 20), Size = new Size(100, 30) };
        private readonly Button _clear = new Button { Text = "Clear", Location = new Point(130, 20), Size = new Size(100, 30) };
        private readonly Label _message = new Label { Location = new Point(250, 28), Size = new Size(610, 20), BackColor = Color.Transparent };
        private readonly DataGridView _codes = new DataGridView
        {
            Location = new Point(20, 60), Size = new Size(840, 300), ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        private readonly TextBox _freezeFrame = new TextBox { Location = new Point(20, 395), Size = new Size(840, 60), ReadOnly = true, Multiline = true };
        /// <summary>
        /// Set while work runs. Filling and clearing the grid raises SelectionChanged, and without
        /// this flag that would start freeze-frame reads during a read.
        /// </summary>
        private bool _busy;

        public TroubleCodeScreen()
        {
            _codes.Columns.Add("Code", "Code");
            _codes.Columns.Add("Description", "Description");
            _codes.Columns.Add("State", "State");
            _codes.Columns.Add("Status", "Status");
            _codes.Columns["Code"].AutoSizeMode = _codes.Columns["State"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            _codes.Columns["Status"].FillWeight = 150;
            Controls.AddRange(new Control[] { _read, _clear, _message, _codes, _freezeFrame,
                new Label { Text = "Freeze frame:", Location = new Point(20, 372), AutoSize = true, BackColor = Color.Transparent } });
            _read.Click += (sender, e) => Run(ReadCodes);
            // Clearing and reading run as one piece of work, so the grid shows what is left after
            // the clear.
            _clear.Click += (sender, e) => Run(() => { ClearCodes(); ReadCodes(); });
            _codes.SelectionChanged += (sender, e) =>
            {
                if (!_busy && _codes.SelectedRows.Count == 1)
                {
                    // The row's Tag holds the TroubleCode that ReadCodes attached to it.
                    TroubleCode code = (TroubleCode)_codes.SelectedRows[0].Tag;
                    Run(() => ReadFreezeFrame(code));
                }
            };
        }

        public override void SetScreenEnabled(bool enabled)
        {
            base.SetScreenEnabled(enabled);
            _read.Enabled = enabled;
            _clear.Enabled = enabled;
            _codes.Enabled = enabled;
        }

        protected override void OnScreenChanged(ScreenBase newScreen, ScreenBase prevScreen)
        {
            base.OnScreenChanged(newScreen, prevScreen);
            if (newScreen == this && prevScreen != this)
                Run(ReadCodes);
        }

        /// <summary>
        /// Runs the ECU work on a pool thread with the screen and navigation off.
        /// </summary>
        private void Run(Action work)
        {
            _busy = true;
            CanAppClose = false;
            // The message is cleared at the start of each run, so selecting a code afterwards also
            // removes the clear's result text.
            _message.Text = "";
            MainForm.Instance.EnableStatusProgressBar(true);
            MainForm.Instance.SetNavigationEnabled(false);
            MainForm.Instance.SetScreenEnabled(false);
            ThreadPool.QueueUserWorkItem(state =>
            {
                // The work runs on the pool thread and moves each of its own UI updates through
                // Invoke.
                work();
                this.Invoke(() =>
                {
                    MainForm.Instance.ShowStatusMessage("");
                    MainForm.Instance.EnableStatusProgressBar(false);
                    MainForm.Instance.SetNavigationEnabled(true);
                    MainForm.Instance.SetScreenEnabled(true);
                    CanAppClose = true;
                    // The flag is cleared in the same UI step that re-enables the screen, so no
                    // selection can slip in between.
                    _busy = false;
                });
            });
        }

        private void ReadCodes()
        {
            // An empty default means a failed read empties the grid.
            IList<TroubleCode> codes = new List<TroubleCode>();
            this.Invoke(() => MainForm.Instance.ShowStatusMessage(Resources.ReadingTroubleCodes));
            try
            {
                codes = WebTool.Instance.RequestTroubleCodes(WebTool.Clients.ENG, 0x03, WebTool.TroubleCodeGroup.AllGroups);
            }
            catch (Exception ex)
            {
                Program.Log.ErrorException(Resources.ReadingTroubleCodesFailed, ex);
                this.Invoke(() => _message.Text = Resources.ReadingTroubleCodesFailed);
            }
            this.Invoke(() =>
            {
                _codes.Rows.Clear();
                foreach (TroubleCode code in codes)
                {
                    // A status of 0 is shown as unknown text rather than as the number.
                    string status = code.Status == 0 ? Resources.TroubleCodeStatusUnknown : code.Status.ToString();
                    // Rows.Add returns the new row's index, which is used to tag that row with its
                    // code.
                    _codes.Rows[_codes.Rows.Add(code.PCode, code.Description, code.ActiveStatus, status)].Tag = code;
                }
                // Nothing is left selected, so no freeze frame is read until the user picks a
                // code.
                _codes.ClearSelection();
                _freezeFrame.Text = "";
            });
        }

        private void ClearCodes()
        {
            this.Invoke(() => MainForm.Instance.ShowStatusMessage(Resources.ClearingTroubleCodes));
            // The message starts as success and is replaced only if the clear throws.
            string message = Resources.ClearedTroubleCode;
            try
            {
                WebTool.Instance.ClearDiagnosticInformation(WebTool.Clients.ENG, WebTool.TroubleCodeGroup.AllGroups);
            }
            catch (Exception ex)
            {
                Program.Log.ErrorException(Resources.ClearTroubleCodeFail, ex);
                message = Resources.ClearTroubleCodeFail;
            }
            this.Invoke(() => _message.Text = message);
        }

        private void ReadFreezeFrame(TroubleCode code)
        {
            this.Invoke(() => MainForm.Instance.ShowStatusMessage("Reading the freeze frame of " + code.PCode));
            string text;
            try
            {
                text = WebTool.Instance.RequestFreezeFrame(WebTool.Clients.ENG, code).ResponsePacket.Payload.ToHexString();
            }
            catch (Exception ex)
            {
                Program.Log.ErrorException("Failed to read the freeze frame of " + code.PCode, ex);
                text = "Reading the freeze frame failed: " + ex.Message;
            }
            this.Invoke(() => _freezeFrame.Text = text);
        }
    }
}
