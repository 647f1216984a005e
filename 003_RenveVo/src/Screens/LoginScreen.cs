using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using PRIVIVAN.DNL2.Core;

namespace RenveVo.Screens
{
    /// <summary>
    /// Logs the user in to the dealer web services, then returns to the screen it was opened for.
    /// </summary>
    internal class LoginScreen : ScreenBase
    {
        private readonly TextBox _user = new TextBox { Location = new Point(120, 22), Size = new Size(200, 22) };
        private readonly TextBox _password = new TextBox { Location = new Point(120, 52), Size = new Size(200, 22), UseSystemPasswordChar = true };
        private readonly Button _login = new Button { Text = "Log In", Location = new Point(120, 85), Size = new Size(95, 30) };
        private readonly Button _cancel = new Button { Text = "Cancel", Location = new Point(225, 85), Size = new Size(95, 30) };
        private readonly Label _message = new Label { Location = new Point(20, 125), Size = new Size(500, 60), BackColor = Color.Transparent };
        private ScreenBase _returnScreen;

        public LoginScreen()
        {
            Controls.Add(new Label { Text = "User name:", Location = new Point(20, 25), AutoSize = true, BackColor = Color.Transparent });
            Controls.Add(new Label { Text = "Password:", Location = new Point(20, 55), AutoSize = true, BackColor = Color.Transparent });
            Controls.AddRange(new Control[] { _user, _password, _login, _cancel, _message });
            _login.Click += (sender, e) => Login();
            // Cancel goes back without logging in, and the ECU screen then shows its log-in
            // message instead of asking again.
            _cancel.Click += (sender, e) => MainForm.Instance.ScreenManager.ActivateScreen(_returnScreen);
        }

        /// <summary>
        /// The base is not called. Every control, Cancel included, is switched while a log-in runs.
        /// </summary>
        public override void SetScreenEnabled(bool enabled)
        {
            foreach (Control control in Controls)
                control.Enabled = enabled;
        }

        protected override void OnScreenChanged(ScreenBase newScreen, ScreenBase prevScreen)
        {
            base.OnScreenChanged(newScreen, prevScreen);
            if (newScreen != this || prevScreen == this)
                return;

            // MainForm.AuthenticateUser names the screen to return to as the previous one.
            _returnScreen = prevScreen;
            // The password is cleared on each arrival, but the user name is kept.
            _password.Text = "";
            _message.Text = "";
        }

        private void Login()
        {
            string user = _user.Text;
            string password = _password.Text;
            // The navigation state is saved because this screen can be entered with navigation
            // off, and it is restored exactly as it was afterwards.
            bool navigationEnabled = MainForm.Instance.IsNavigationEnabled;
            CanAppClose = false;
            _message.Text = "";
            MainForm.Instance.ShowStatusMessage("Logging in");
            MainForm.Instance.EnableStatusProgressBar(true);
            MainForm.Instance.SetNavigationEnabled(false);
            MainForm.Instance.SetScreenEnabled(false);

            ThreadPool.QueueUserWorkItem(state =>
            {
                string failure = null;
                try
                {
                    WebTool.Instance.Authentication.Login(user, password);
                }
                catch (Authentication.LoginException ex)
                {
                    // A rejected log-in shows its return code and is not logged. Other exceptions
                    // are logged with their message.
                    failure = "Log in failed: " + ex.ReturnCode;
                }
                catch (Exception ex)
                {
                    Program.Log.ErrorException("Log in failed.", ex);
                    failure = "Log in failed: " + ex.Message;
                }

                this.Invoke(() =>
                {
                    CanAppClose = true;
                    MainForm.Instance.ShowStatusMessage("");
                    MainForm.Instance.EnableStatusProgressBar(false);
                    MainForm.Instance.SetNavigationEnabled(navigationEnabled);
                    MainForm.Instance.SetScreenEnabled(true);
                    // A successful log-in sets null, which clears the label.
                    _message.Text = failure;
                    if (failure == null)
                        MainForm.Instance.ScreenManager.ActivateScreen(_returnScreen);
                });
            });
        }
    }
}
