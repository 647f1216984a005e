/*
 * Base form for screens that are hosted inside another control instead of being shown as windows.
 * It paints a vertical gradient background, gives each instance a sequential Id, and reacts to
 * events from the ScreenManager it is attached to and from the WebTool lock state. Subclasses
 * override the empty virtual hooks (OnScreenChanged, OnResetScreen, OnToolLockStateChanged,
 * SetScreenEnabled) instead of subscribing to those events themselves. The background brush is
 * rebuilt on every invalidation so that it always spans the current size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PRIVIVAN.DNL2.Core;
using static PRIVIVAN.DNL2.Core.Log;
using ExtensionMethods = PRIVIVAN.DNL2.Core.ExtensionMethods;

namespace RenveVo
{
    public class ScreenBase : Form
    {
        #region Fields

        private ScreenManager _screenManager;

        private Color _bkgGradientStart = ProfessionalColors.ToolStripGradientBegin;
        private Color _bkgGradientEnd = ProfessionalColors.ToolStripGradientEnd;

        private LinearGradientBrush _backgroundBrush;

        private int _id;
        /// <summary>
        /// Shared by all screens, so the first screen constructed gets Id 0, the next gets 1, and
        /// so on.
        /// </summary>
        private static int _nextId;

        private bool _canAppClose = true;

        protected List<Control> _lockedControls;
        #endregion

        #region Properties

        public int Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Checks to see if it is safe for the application to close without user consent.
        /// </summary>
        public bool CanAppClose
        {
            get { return _canAppClose; }
            // Only subclasses can change this flag, and it starts as true.
            protected set { _canAppClose = value; }
        }

        public LinearGradientBrush BackgroundBrush
        {
            get { return _backgroundBrush; }
            set { _backgroundBrush = value; }
        }

        public ScreenManager ScreenManager
        {
            get { return _screenManager; }
            // Every screen registered with a manager receives all of that manager's ScreenChanged
            // and ScreenReset events, not only the ones about itself. Detaching from the previous
            // manager first keeps a screen from handling the events of two managers.
            set
            {
                if (_screenManager != null)
                {
                    _screenManager.ScreenChanged -= _screenManager_ScreenChanged;
                    _screenManager.ScreenReset -= _screenManager_ScreenReset;
                }

                _screenManager = value;

                _screenManager.ScreenChanged += _screenManager_ScreenChanged;
                _screenManager.ScreenReset += _screenManager_ScreenReset;
            }
        }

        protected List<Control> LockedControls
        {
            get { return _lockedControls; }
        }
        #endregion

        public ScreenBase()
        {
            InitializeComponent();

            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            // These replace the field initialisers, so the default background runs from light grey
            // (240,240,240) at the top to white at the bottom.
            _bkgGradientStart = Color.FromArgb(0xff, 0xf0, 0xf0, 0xf0);
            _bkgGradientEnd = Color.FromArgb(0xff, 0xff, 0xff, 0xff);

            // Sized to the form as InitializeComponent left it; later invalidations replace this
            // brush at the current size.
            _backgroundBrush = new LinearGradientBrush(new Rectangle(0, 0, Width, Height), _bkgGradientStart, _bkgGradientEnd, LinearGradientMode.Vertical);

            // A non-top-level form can be added to another control's Controls collection, which is
            // how ScreenManager hosts it.
            TopLevel = false;

            GenerateId();

            _lockedControls = new List<Control>();

            // From here on, the WebTool singleton holds a delegate to this screen through this
            // event.
            WebTool.Instance.ToolLockedStateChanged += Instance_ToolLockedStateChanged;
        }

        public virtual void SetScreenEnabled(bool enabled) { }

        protected void LockControl(Control control)
        {
            // Only appends to the list, so the same control added twice appears twice.
            _lockedControls.Add(control);
        }

        protected virtual void OnScreenChanged(ScreenBase newScreen, ScreenBase prevScreen) {}
        protected virtual void OnResetScreen(ScreenBase screen) {}

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Fills the whole client area; for example, a 400x300 screen uses a brush spanning
            // (0,0,400,300) from its top colour to its bottom colour.
            e.Graphics.FillRectangle(_backgroundBrush, ClientRectangle);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Skipped when either dimension is zero, because a gradient brush cannot span an empty
            // rectangle. Invalidate leads to OnInvalidated, which resizes the brush.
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
                // Each invalidation rebuilds the brush at the current size but keeps the two
                // colours of the brush it replaces. A brush assigned through BackgroundBrush
                // therefore keeps its colours and is stretched to fill this screen. The old brush is
                // then released.
                LinearGradientBrush oldBrush = _backgroundBrush;
                _backgroundBrush = new LinearGradientBrush(new Rectangle(0, 0, Width, Height), _backgroundBrush.LinearColors[0], _backgroundBrush.LinearColors[1], LinearGradientMode.Vertical);
                oldBrush.Dispose();
            }
        }

        protected virtual void OnToolLockStateChanged() { }

        private void _screenManager_ScreenChanged(ScreenBase newScreen, ScreenBase prevScreen)
        {
            // Every screen of the manager gets this event, but only the screen becoming active
            // clears the main form's progress bar and status text.
            if (this == newScreen)
            {
                MainForm.Instance.EnableStatusProgressBar(false);
                MainForm.Instance.ShowStatusMessage("");
            }
            // An exception from a subclass hook is logged here instead of escaping the multicast
            // call, so the remaining ScreenChanged subscribers are still invoked.
            try
            {
                OnScreenChanged(newScreen, prevScreen);
            }
            catch (Exception e)
            {
                AppLog.ErrorException("Failed to open screen", e);
            }
        }

        private void _screenManager_ScreenReset(ScreenBase screenToReset)
        {
            // Called on every registered screen with the target screen, so an override that should
            // reset only itself must compare screenToReset with this.
            OnResetScreen(screenToReset);
        }

        private void GenerateId()
        {
            // Takes the counter's current value and then advances it; for example, after three
            // screens have been built, _nextId is 3.
            _id = _nextId;
            _nextId++;
        }

        private void Instance_ToolLockedStateChanged(bool toolLocked)
        {
            // OnToolLockStateChanged runs through ExtensionMethods.Invoke on MainForm.Instance
            // instead of directly in this handler, and the toolLocked value is not passed on to
            // the hook.
            ExtensionMethods.Invoke(MainForm.Instance, () =>
            {
                OnToolLockStateChanged();
            });
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ScreenBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ScreenBase";
            this.Text = "ScreenBase";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
