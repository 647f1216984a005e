/*
 * Shows a modal message box that displays HTML text in an embedded browser and has up to three
 * buttons, above a translucent overlay that covers the main form. Show builds the dialog and
 * creates the overlay. It maps each requested flag to one of the designer buttons through
 * _buttonProps, writes the page, starts a thread-pool fade of the overlay, and then blocks in
 * ShowDialog. A button click stores the matching result and closes the dialog. While the dialog is
 * open it follows the main form's SizeChanged to move the overlay and recentre itself, and
 * FormClosed removes the overlay and that subscription. The form paints its own vertical gradient,
 * and the brush for it is rebuilt whenever the form is invalidated.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PRIVIVAN.DNL2.Core;
using RenveVo.Properties;

namespace RenveVo
{
    internal partial class PRIVIVANMessageBox : Form
    {
        /// <summary>
        /// Tick count taken right after the overlay is created; the fade measures elapsed
        /// milliseconds from it.
        /// </summary>
        private int _fadeInStartTime;
        private Form _transparentForm;
        /// <summary>
        /// Fade length in milliseconds; the overlay reaches TARGETOPACITY when it ends.
        /// </summary>
        private const int FADE_IN_TIME = 1200;
        private const double TARGETOPACITY = 0.7;

        // To add more options, extend PRIVIVANMessageBoxButton enum and _buttonProps dict
        [Flags]
        public enum PRIVIVANMessageBoxButton : int
        {
            /// <summary>
            /// Bit values, so callers can combine buttons, e.g. Ok | Cancel = 0x3.
            /// </summary>
            Ok = 0x1,
            Cancel = 0x2,
            Yes = 0x4,
            No = 0x8,
            Retry = 0x10,
            Abort = 0x20,
            Ignore = 0x40
        }

        /// <summary>
        /// Sequential values rather than flags, because a dialog returns one result. Ok is 0 and is
        /// also the default set in the Load handler, so closing without a button click reports Ok.
        /// </summary>
        public enum PRIVIVANMessageBoxResult : int
        {
            Ok = 0x0,
            Cancel = 0x1,
            Yes = 0x2,
            No = 0x3,
            Retry = 0x4,
            Abort = 0x5,
            Ignore = 0x6
        }

        /// <summary>
        /// Describes how one flag appears: its image and caption, which designer button (matched by
        /// Name) shows it, and the result it returns.
        /// </summary>
        private struct ButtonProperties
        {
            public Image Image;
            public string Text;
            public string ButtonName;
            public PRIVIVANMessageBoxResult Result;
        }

        // Background gradient colour
        private Color _bkgGradientStart = ProfessionalColors.ToolStripGradientBegin;
        private Color _bkgGradientEnd = ProfessionalColors.ToolStripGradientEnd;

        /// <summary>
        /// Several flags share a designer button: Ok, Yes and Retry use buttonOk; Cancel, No and
        /// Ignore use buttonCancel; Abort uses buttonAbort. Only one flag per shared button can be
        /// shown at a time.
        /// </summary>
        private Dictionary<PRIVIVANMessageBoxButton, ButtonProperties> _buttonProps =
            new Dictionary<PRIVIVANMessageBoxButton, ButtonProperties>
            {
                {
                    PRIVIVANMessageBoxButton.Ok, new ButtonProperties
                    {
                        Image = Resources.dialog_ok_2_big,
                        Text = @"OK",
                        ButtonName = @"buttonOk",
                        Result = PRIVIVANMessageBoxResult.Ok
                    }
                },
                {
                    PRIVIVANMessageBoxButton.Cancel, new ButtonProperties
                    {
                        Image = Resources.dialog_cancel_5,
                        Text = @"Cancel",
                        ButtonName = @"buttonCancel",
                        Result = PRIVIVANMessageBoxResult.Cancel
                    }
                },
                {
                    PRIVIVANMessageBoxButton.Yes, new ButtonProperties
                    {
                        Image = Resources.dialog_ok_2_big,
                        Text = @"Yes",
                        ButtonName = @"buttonOk",
                        Result = PRIVIVANMessageBoxResult.Yes
                    }
                },
                {
                    PRIVIVANMessageBoxButton.No, new ButtonProperties
                    {
                        Image = Resources.dialog_cancel_7_big,
                        Text = @"No",
                        ButtonName = @"buttonCancel",
                        Result = PRIVIVANMessageBoxResult.No
                    }
                },
                {
                    PRIVIVANMessageBoxButton.Abort, new ButtonProperties
                    {
                        Image = Resources.dialog_cancel_5,
                        Text = @"Abort",
                        ButtonName = @"buttonAbort",
                        Result = PRIVIVANMessageBoxResult.Abort
                    }
                },
                {
                    PRIVIVANMessageBoxButton.Retry, new ButtonProperties
                    {
                        Image = Resources.edit_redo_7,
                        Text = @"Retry",
                        ButtonName = @"buttonOk",
                        Result = PRIVIVANMessageBoxResult.Retry
                    }
                },
                {
                    PRIVIVANMessageBoxButton.Ignore, new ButtonProperties
                    {
                        Image = Resources.user_busy_2,
                        Text = @"Ignore",
                        ButtonName = @"buttonCancel",
                        Result = PRIVIVANMessageBoxResult.Ignore
                    }
                },
            };

        private PRIVIVANMessageBox()
        {
            // The embedded WebBrowser control needs a single-threaded apartment, so construction
            // on any other thread fails here.
            if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
                throw new Exception("PRIVIVANMessageBox can only be used from a single threaded apartment thread.");

            InitializeComponent();
            // Double buffering with all painting in WM_PAINT lets OnPaint fill the gradient
            // without flicker.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            // These replace the field initialisers. OnInvalidated copies the colours from the
            // previous brush, so these two stay the gradient colours for the life of the form.
            _bkgGradientStart = Color.FromArgb(255, 175, 175, 175); //grey
            _bkgGradientEnd = Color.FromArgb(255, 255, 255, 255); //white

            // Built at the designer size; OnInvalidated rebuilds it at the current size.
            _backgroundBrush = new LinearGradientBrush(new Rectangle(0, 0, Width, Height), 
                _bkgGradientStart, _bkgGradientEnd, LinearGradientMode.Vertical);

            // MainForm.Instance outlives this dialog, so the handler is removed again in
            // PRIVIVANMessageBox_FormClosed; otherwise the main form would keep this instance alive and
            // keep calling it after the overlay is disposed.
            MainForm.Instance.SizeChanged += Instance_SizeChanged;
        }

        #region Show Method

        public static PRIVIVANMessageBoxResult Show(String text, PRIVIVANMessageBoxButton buttons)
        {
            var messageBox = new PRIVIVANMessageBox();
            // The overlay is created before the dialog is shown, so it sits beneath the dialog. It
            // is only displayed if the main form is visible.
            messageBox.DisplayTransparentForm();
            messageBox._fadeInStartTime = Environment.TickCount;

            // Buttons are enabled in this order, and a later flag overwrites an earlier one on a
            // shared button. For example, Ok | Yes leaves buttonOk captioned Yes, and Cancel | No
            // leaves No. If no flag is set, no button is visible.
            if ((buttons & PRIVIVANMessageBoxButton.Ok) == PRIVIVANMessageBoxButton.Ok)
            {
                EnableButton(messageBox, PRIVIVANMessageBoxButton.Ok);
            }

            if ((buttons & PRIVIVANMessageBoxButton.Cancel) == PRIVIVANMessageBoxButton.Cancel)
            {
                EnableButton(messageBox, PRIVIVANMessageBoxButton.Cancel);
            }

            if ((buttons & PRIVIVANMessageBoxButton.Abort) == PRIVIVANMessageBoxButton.Abort)
            {
                EnableButton(messageBox, PRIVIVANMessageBoxButton.Abort);
            }

            if ((buttons & PRIVIVANMessageBoxButton.Ignore) == PRIVIVANMessageBoxButton.Ignore)
            {
                EnableButton(messageBox, PRIVIVANMessageBoxButton.Ignore);
            }

            if ((buttons & PRIVIVANMessageBoxButton.No) == PRIVIVANMessageBoxButton.No)
            {
                EnableButton(messageBox, PRIVIVANMessageBoxButton.No);
            }

            if ((buttons & PRIVIVANMessageBoxButton.Retry) == PRIVIVANMessageBoxButton.Retry)
            {
                EnableButton(messageBox, PRIVIVANMessageBoxButton.Retry);
            }

            if ((buttons & PRIVIVANMessageBoxButton.Yes) == PRIVIVANMessageBoxButton.Yes)
            {
                EnableButton(messageBox, PRIVIVANMessageBoxButton.Yes);
            }

            // The caller's text goes into the body unescaped, so it is rendered as HTML markup.
            StringBuilder sBuilder = new StringBuilder();
            sBuilder.Append(@"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Transitional//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">");
            sBuilder.Append(@"<html><body>");
            sBuilder.Append(text);
            sBuilder.Append(@"</body></html>");

            // Mono's browser has no Document to write into, so the page is given as a whole.
            messageBox.webBrowserMessage.DocumentText = sBuilder.ToString();

            // Started before ShowDialog; the worker reaches the overlay only through Invoke.
            BeginFadeAnimation(messageBox);
            messageBox.ShowInTaskbar = false;
            // Blocks until button_Click calls Close; the FormClosed handler has already removed
            // the overlay when this returns.
            messageBox.ShowDialog();
            messageBox.Dispose();
            // The result is a plain field, so it can still be read after Dispose.
            return messageBox._result;
        }

        #endregion

        /// <summary>
        /// Runs on a thread-pool thread and changes opacity only through Invoke on the overlay.
        /// Opacity rises linearly in steps of about 100 ms; for example, at dt = 600 it is 600/1200
        /// × 0.7 = 0.35. A final step sets exactly 0.7.
        /// </summary>
        private static void BeginFadeAnimation(PRIVIVANMessageBox me)
        {
            ThreadPool.QueueUserWorkItem(
                state =>
                {
                    try
                    {
                        int dt;
                        while ((dt = Environment.TickCount - me._fadeInStartTime) < FADE_IN_TIME)
                        {
                            me._transparentForm.Invoke(() =>
                            {
                                me._transparentForm.Opacity = (dt / (double) FADE_IN_TIME)*TARGETOPACITY;
                            });

                            Thread.Sleep(100);
                        }

                        me._transparentForm.Invoke(() =>
                        {
                            me._transparentForm.Opacity = TARGETOPACITY;
                        });
                    }
                    catch (Exception e)
                    {
                        Program.Log.ErrorException("Error during PRIVIVANMessageBox fade animation", e);
                    }
                }
                );
        }

        private static void EnableButton(PRIVIVANMessageBox me, PRIVIVANMessageBoxButton button)
        {
            // Finds the designer button by its Name in Controls; if no control has that name,
            // nothing changes.
            var btn = me.Controls[me._buttonProps[button].ButtonName] as Button;
            if (btn != null)
            {
                btn.Visible = true;
                btn.Text = me._buttonProps[button].Text;
                btn.Image = me._buttonProps[button].Image;
                // The flag is kept in Tag so that button_Click can look up the result.
                btn.Tag = button;
            }
        }

        private void DisplayTransparentForm()
        {
            // The colour is opaque; the see-through effect comes from Opacity, which the fade or
            // Instance_SizeChanged sets.
            _transparentForm = new Form {BackColor = Color.FromArgb(255, 113, 110, 100), ShowInTaskbar = false, Visible = false, Icon = MainForm.Instance.Icon};
            // While the main form is hidden, the overlay exists but stays unshown;
            // Instance_SizeChanged shows it once the main form changes size.
            if (MainForm.Instance.Visible)
            {
                if (MainForm.Instance.WindowState == FormWindowState.Maximized)
                {
                    _transparentForm.WindowState = FormWindowState.Maximized;
                }
                else
                {
                    _transparentForm.Size = MainForm.Instance.Size;
                }
                _transparentForm.Show(MainForm.Instance);
                _transparentForm.Location = MainForm.Instance.Location;
                // A disabled overlay takes no input, and being owned by the main form keeps it
                // above that form.
                _transparentForm.Enabled = false;
            }
        }

        private LinearGradientBrush _backgroundBrush;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Fills the whole client area with the gradient after base painting.
            e.Graphics.FillRectangle(_backgroundBrush, ClientRectangle);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // A LinearGradientBrush cannot be built on a zero-width or zero-height rectangle, so
            // the size is checked here and again in OnInvalidated.
            if (Width > 0 && Height > 0)
            {
                Invalidate();
            }
        }

        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            base.OnInvalidated(e);
            if (Width > 0 && Height > 0)
            {
                // The brush is rebuilt at the current size, reusing the colours of the previous
                // brush, so the gradient always spans the whole form. The old brush is then released.
                LinearGradientBrush oldBrush = _backgroundBrush;
                // LinearColors[0] and [1] are the start and end colours of the old brush.
                _backgroundBrush = new LinearGradientBrush(new Rectangle(0, 0, Width, Height), _backgroundBrush.LinearColors[0],
                    _backgroundBrush.LinearColors[1], LinearGradientMode.Vertical);
                oldBrush.Dispose();
            }
        }

        /// <summary>
        /// Removes the overlay, detaches the handler as the constructor explains, and then brings
        /// the main form back to the front.
        /// </summary>
        private void PRIVIVANMessageBox_FormClosed(object sender, FormClosedEventArgs e)
        {
            _transparentForm.Close();
            _transparentForm.Dispose();
            MainForm.Instance.SizeChanged -= Instance_SizeChanged;
            MainForm.Instance.Show();
            MainForm.Instance.Select();
            MainForm.Instance.BringToFront();
        }

        private PRIVIVANMessageBoxResult _result;

        private void PRIVIVANMessageBox_Load(object sender, EventArgs e)
        {
            if (MainForm.Instance.Visible)
            {
                // Centres the dialog on the main form. For example, with the main form at (100,
                // 50) and sized 800×600, and the dialog 487×262: X = 100 + 400 − 243 = 257 and Y =
                // 50 + 300 − 131 = 219.
                Location = new Point(
                    MainForm.Instance.Location.X + (MainForm.Instance.Width / 2) - (Width / 2),
                    MainForm.Instance.Location.Y + (MainForm.Instance.Height / 2) - (Height / 2)
                    );
            }
            else
            {
                // With the main form hidden, the dialog is centred in the primary screen's working
                // area instead.
                Location = new Point(
                    Screen.PrimaryScreen.WorkingArea.Width / 2 - Width / 2,
                    Screen.PrimaryScreen.WorkingArea.Height / 2 - Height / 2);
            }

            _result = PRIVIVANMessageBoxResult.Ok;
        }

        private void button_Click(object sender, EventArgs e)
        {
            // Only buttons enabled through EnableButton are visible, so the Tag holds a flag that
            // _buttonProps contains.
            _result = _buttonProps[(PRIVIVANMessageBoxButton)((Button) sender).Tag].Result;
            Close();
        }

        private void Instance_SizeChanged(object sender, EventArgs e)
        {
            // Nothing changes while the main form is minimized, so the overlay keeps its last size
            // and position.
            if(MainForm.Instance.WindowState != FormWindowState.Minimized)
            {
                _transparentForm.Size = MainForm.Instance.Size;
                if (!_transparentForm.Visible)
                {
                    // The fade needs a shown overlay, so one shown only now takes the final opacity.
                    _transparentForm.Opacity = TARGETOPACITY;
                    _transparentForm.Show(MainForm.Instance);
                }
                _transparentForm.Location = MainForm.Instance.Location;
                _transparentForm.Enabled = false;
                _transparentForm.BringToFront();
                // Same centring as the Load handler, which keeps the dialog in the middle of the
                // resized main form.
                Location = new Point(
                MainForm.Instance.Location.X + (MainForm.Instance.Width / 2) - (Width / 2),
                MainForm.Instance.Location.Y + (MainForm.Instance.Height / 2) - (Height / 2)
                );
                BringToFront();
            }
        }
    }
}
