using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using PRIVIVAN.DNL2.Core;

namespace RenveVo.Screens
{
    /// <summary>
    /// Reprograms the ECU with a calibration from the flash service or, unlocked, from an S-record file.
    /// </summary>
    internal class ECUProgrammingScreen : ScreenBase
    {
        private readonly ListBox _calibrations = new ListBox { Location = new Point(20, 45), Size = new Size(360, 120) };
        private readonly Button _program = new Button { Text = "Program", Location = new Point(20, 175), Size = new Size(100, 30) };
        private readonly QuatazaProgressBar _progress = new QuatazaProgressBar { Location = new Point(20, 215), Size = new Size(500, 25) };
        private readonly Label _message = new Label { Location = new Point(20, 250), Size = new Size(600, 45), BackColor = Color.Transparent };
        private readonly GroupBox _hexBox = new GroupBox { Text = "S-record file", Location = new Point(20, 300), Size = new Size(600, 90), BackColor = Color.Transparent };
        private readonly TextBox _hexFile = new TextBox { Location = new Point(10, 22), Size = new Size(470, 22) };
        private readonly TextBox _calibrationId = new TextBox { Location = new Point(120, 55), Size = new Size(150, 22) };
        private readonly Button _programHex = new Button { Text = "Program File", Location = new Point(280, 52), Size = new Size(110, 28) };
        private readonly CustomerReflash _reflash = new CustomerReflash();
        private readonly List<CustomerReflash.Calibration> _available = new List<CustomerReflash.Calibration>();
        private Reflash.ReflashStatus _status;

        public ECUProgrammingScreen()
        {
            var browse = new Button { Text = "Browse...", Location = new Point(490, 20), Size = new Size(100, 26) };
            _hexBox.Controls.AddRange(new Control[] { _hexFile, browse, new Label { Text = "Calibration ID:", Location = new Point(10, 58), AutoSize = true }, _calibrationId, _programHex });
            Controls.Add(new Label { Text = "Calibrations for this ECU:", Location = new Point(20, 22), AutoSize = true, BackColor = Color.Transparent });
            Controls.AddRange(new Control[] { _calibrations, _program, _progress, _message, _hexBox });
            LockControl(_hexBox);
            browse.Click += (sender, e) =>
            {
                using (var dialog = new OpenFileDialog { Filter = "S-record files (*.mot;*.srec;*.s19)|*.mot;*.srec;*.s19|All files (*.*)|*.*" })
                    if (dialog.ShowDialog() == DialogResult.OK)
                        _hexFile.Text = dialog.FileName;
            };
            _program.Click += (sender, e) => ProgramCalibration();
            _programHex.Click += (sender, e) =>
            {
                // Both texts are read on the UI thread before the work is queued, since the pool
                // thread must not touch the controls.
                string file = _hexFile.Text, calibrationId = _calibrationId.Text;
                Run(flash => flash.FlashHexImage(file, calibrationId));
            };
        }

        public override void SetScreenEnabled(bool enabled)
        {
            base.SetScreenEnabled(enabled);
            // Program stays off with an empty list even when the screen is enabled, because there
            // is nothing to program.
            _program.Enabled = enabled && _calibrations.Items.Count > 0;
            _hexBox.Enabled = enabled;
        }

        protected override void OnScreenChanged(ScreenBase newScreen, ScreenBase prevScreen)
        {
            base.OnScreenChanged(newScreen, prevScreen);
            // Only an arrival from another screen reloads; leaving, or activating the screen while
            // it is already shown, keeps its state.
            if (newScreen != this || prevScreen == this)
                return;

            // Lock visibility is set before the screen is refilled, so the S-record box is visible
            // only when the tool is unlocked.
            OnToolLockStateChanged();
            _calibrations.Items.Clear();
            _progress.Value = 0;
            _message.Text = "";
            SetScreenEnabled(true);
            // Without a log-in the flash service is not asked, and the list stays empty.
            if (!WebTool.Instance.Authentication.UserLoggedIn)
            {
                // Back from a cancelled log-in the screen stays empty, rather than asking again.
                if (prevScreen is LoginScreen)
                    _message.Text = "Log in to program the ECU.";
                else
                    this.BeginInvoke(() => MainForm.Instance.AuthenticateUser("FlashScreen"));
                return;
            }

            // The busy message is also written to the label, and is kept there until the read
            // ends.
            SetBusy(true, "Reading the calibrations for this ECU");
            ThreadPool.QueueUserWorkItem(state =>
            {
                string message;
                // _available is refilled here and read on the UI thread only after the Invoke
                // below, so its order matches the list box items.
                _available.Clear();
                try
                {
                    _reflash.NewReflash();
                    _reflash.IdentifyECU();
                    FlashServiceReturnCode code = _reflash.GetAvailableCalibrations(_available);
                    message = "ECU calibration ID: " + _reflash.EcuId.CalibrationID +
                        (code == FlashServiceReturnCode.OK ? "" : ". The flash service has no calibration for it: " + code);
                }
                catch (Exception ex)
                {
                    Program.Log.ErrorException("Failed to read the calibrations for the ECU.", ex);
                    message = "Failed to read the calibrations for the ECU: " + ex.Message;
                }

                this.Invoke(() =>
                {
                    foreach (CustomerReflash.Calibration calibration in _available)
                        _calibrations.Items.Add(calibration.Name);
                    if (_calibrations.Items.Count > 0)
                        _calibrations.SelectedIndex = 0;
                    // EcuId can be null when identifying the ECU threw, and then the ID box is
                    // left empty.
                    _calibrationId.Text = _reflash.EcuId == null ? "" : _reflash.EcuId.CalibrationID;
                    SetBusy(false, message);
                });
            });
        }

        protected override void OnToolLockStateChanged()
        {
            foreach (Control control in LockedControls)
                control.Visible = !WebTool.Instance.ToolLocked;
        }

        /// <summary>
        /// Downloads the chosen calibration when it is not installed, then programs it between the
        /// flash service's begin and complete.
        /// </summary>
        private void ProgramCalibration()
        {
            if (_calibrations.SelectedIndex < 0)
                return;
            // The list box index maps into _available because its items are added from it in the
            // same order.
            _reflash.CalibrationToProgram = _available[_calibrations.SelectedIndex];
            string name = _reflash.CalibrationToProgram.Name;
            Run(flash =>
            {
                string path = WebTool.GetCalibrationFilePath(name);
                if (!_reflash.IsCalibrationInstalled(name))
                {
                    this.Invoke(() => _message.Text = "Downloading " + name);
                    // The folder is created first because the download writes straight into it.
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    // An interrupted download stays ".partial" until DeletePartialCalibrations.
                    using (var client = new WebClient())
                        client.DownloadFile(WebTool.Instance.Configuration.ServerCalibrationURL + name, path + ".partial");
                    // The file gets its final name only after a complete download, so the
                    // calibration path never holds a half-written file.
                    File.Move(path + ".partial", path);
                }

                // A failed begin throws before the try, so ProgrammingComplete is called only
                // after a successful begin.
                FlashServiceReturnCode code = _reflash.BeginProgramming();
                if (code != FlashServiceReturnCode.OK)
                    throw new FlashServiceException(code, "The flash service did not begin the programming: " + code);
                try
                {
                    flash.FlashBinaryImage(path);
                }
                finally
                {
                    // This runs even when flashing throws, so the flash service always hears the
                    // end state, with the last status message unless the state is Finished.
                    _reflash.ProgrammingComplete(flash.State.ToString(), flash.State == Reflash.ReflashState.Finished ? "" : _status.Message, true);
                }
            });
        }

        /// <summary>
        /// Programs on a pool thread, showing the progress and messages of the reflash.
        /// </summary>
        private void Run(Action<Reflash> program)
        {
            var flash = new Reflash();
            // Status events are raised off the UI thread, so they are moved onto it before they
            // touch the controls.
            flash.ReflashStatusReceived += status => this.Invoke(() =>
            {
                _status = status;
                _progress.Value = (int)status.Progress;
                _message.Text = status.Message + (status.ErrorException == null ? "" : ": " + status.ErrorException.Message);
            });
            _progress.Value = 0;
            // The application cannot close while the ECU is being programmed, and it can close
            // again only once the work has ended.
            CanAppClose = false;
            SetBusy(true, "Programming the ECU");
            ThreadPool.QueueUserWorkItem(state =>
            {
                string failure = null;
                try
                {
                    program(flash);
                }
                catch (Exception ex)
                {
                    Program.Log.ErrorException("Programming failed.", ex);
                    failure = "Programming failed: " + ex.Message;
                }

                this.Invoke(() =>
                {
                    CanAppClose = true;
                    // An empty message leaves the last status or failure text in the label.
                    SetBusy(false, "");
                    if (failure != null)
                        _message.Text = failure;
                });
            });
        }

        private void SetBusy(bool busy, string message)
        {
            // An empty message keeps the label's current text rather than blanking it.
            if (message != "")
                _message.Text = message;
            // The status bar shows the message only while busy, and it is cleared when the work
            // ends.
            MainForm.Instance.ShowStatusMessage(busy ? message : "");
            MainForm.Instance.EnableStatusProgressBar(busy);
            MainForm.Instance.SetNavigationEnabled(!busy);
            MainForm.Instance.SetScreenEnabled(!busy);
        }
    }
}
