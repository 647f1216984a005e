using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using PRIVIVAN.DNL2.Core;

namespace RenveVo.Forms
{
    /// <summary>
    /// Locks the tool, or unlocks it once the logged-in OEM user's password is validated again by
    /// the flash service.
    /// </summary>
    public class PasswordDialog : Form
    {
        private readonly TextBox _password = new TextBox { Location = new Point(12, 35), Size = new Size(300, 22), UseSystemPasswordChar = true };
        private readonly Button _ok = new Button { Text = "Unlock", Location = new Point(136, 65), Size = new Size(85, 28) };
        private readonly Button _cancel = new Button { Text = "Cancel", Location = new Point(227, 65), Size = new Size(85, 28), DialogResult = DialogResult.Cancel };
        private readonly Label _message = new Label { Location = new Point(12, 100), Size = new Size(300, 40) };

        /// <summary>
        /// Gets or sets a value indicating whether the dialog locks the tool instead of unlocking it.
        /// </summary>
        public bool LockTool { get; set; }

        public PasswordDialog()
        {
            Text = "Unlock";
            ClientSize = new Size(324, 145);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            Controls.Add(new Label { Text = "Password of " + WebTool.Instance.Authentication.UserName + ":", Location = new Point(12, 12), AutoSize = true });
            Controls.AddRange(new Control[] { _password, _ok, _cancel, _message });
            AcceptButton = _ok;
            CancelButton = _cancel;
            _ok.Click += (sender, e) => Unlock();
        }

        /// <summary>
        /// Locking needs no password, so a locking dialog locks and closes at once.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (LockTool)
            {
                WebTool.Instance.ToolLocked = true;
                DialogResult = DialogResult.OK;
            }
        }

        private void Unlock()
        {
            Authentication auth = WebTool.Instance.Authentication;
            if (!auth.UserLoggedIn)
            {
                _message.Text = "Nobody is logged in. Log in as an OEM user first.";
                return;
            }

            string password = _password.Text;
            _ok.Enabled = false;
            _message.Text = "Checking the password...";
            ThreadPool.QueueUserWorkItem(state =>
            {
                string failure = null;
                try
                {
                    auth.Login(auth.UserName, password);
                    if (auth.UserType != UserType.OEM)
                        failure = "The tool stays locked: " + auth.UserName + " is not an OEM user.";
                }
                catch (Authentication.LoginException ex)
                {
                    failure = ex.ReturnCode == FlashServiceReturnCode.Error_Auth ? "Wrong password." : "The password was not accepted: " + ex.ReturnCode;
                }
                catch (Exception ex)
                {
                    Program.Log.ErrorException("Failed to validate the password.", ex);
                    failure = "The password could not be checked: " + ex.Message;
                }

                this.Invoke(() =>
                {
                    _ok.Enabled = true;
                    _message.Text = failure;
                    if (failure != null)
                        return;
                    WebTool.Instance.ToolLocked = false;
                    DialogResult = DialogResult.OK;
                });
            });
        }
    }
}
