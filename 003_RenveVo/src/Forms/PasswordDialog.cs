using System;
using System.Drawing;
using System.Windows.Forms;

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
            _ok.Click += (sender, e) =>
            {
                Cursor = Cursors.WaitCursor;
                string failure = CheckUnlock(_password.Text);
                Cursor = Cursors.Default;
                _message.Text = failure;
                if (failure == null)
                    DialogResult = DialogResult.OK;
            };
        }

        /// <summary>
        /// Locking needs no password, so a locking dialog closes at once.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (LockTool)
                DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The lock state changes once the dialog is closed: changed while it is open, Mono's
        /// main window does not get the keyboard back.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (DialogResult == DialogResult.OK)
                WebTool.Instance.ToolLocked = LockTool;
        }

        /// <summary>
        /// Validates the logged-in user's password again with the flash service; only an OEM user
        /// may unlock the tool.
        /// </summary>
        /// <param name="password">The password of the logged-in user.</param>
        /// <returns>Why the tool stays locked, or null when it may be unlocked.</returns>
        public static string CheckUnlock(string password)
        {
            Authentication auth = WebTool.Instance.Authentication;
            if (!auth.UserLoggedIn)
                return "Nobody is logged in. Log in as an OEM user first.";
            try
            {
                auth.Login(auth.UserName, password);
            }
            catch (Authentication.LoginException ex)
            {
                return ex.ReturnCode == FlashServiceReturnCode.Error_Auth ? "Wrong password." : "The password was not accepted: " + ex.ReturnCode;
            }
            catch (Exception ex)
            {
                Program.Log.ErrorException("Failed to validate the password.", ex);
                return "The password could not be checked: " + ex.Message;
            }
            if (auth.UserType != UserType.OEM)
                return auth.UserName + " is not an OEM user, so the tool stays locked.";
            return null;
        }
    }
}
