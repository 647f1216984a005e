using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.WindowsAPICodePack.Taskbar;
using PRIVIVAN.DNL2.Core;
using NLog;
using RenveVo.Forms;
using RenveVo.Properties;
using RenveVo.Screens;

namespace RenveVo
{
    /// <summary>
    /// Main form class for the application
    /// </summary>
    public partial class MainForm : Form
    {

        #region Screen Management

        private ScreenManager _screenManager;

        #endregion

        #region Instance Methods and Properties

        /// <summary>
        /// This is set by the constructor and is null until a MainForm exists. The most recently
        /// constructed form wins.
        /// </summary>
        private static MainForm _this;

        public static MainForm Instance
        {
            get { return _this; }
        }

        /// <summary>
        /// Gets or sets the text displayed in the window title bar
        /// </summary>
        public string WindowCaption
        {
            get { return _windowCaption; }
            set
            {
                _windowCaption = value;
                Text = _windowCaption;
            }
        }

        /// <summary>
        /// Gets the currently displayed screen
        /// </summary>
        public ScreenBase ActiveScreen
        {
            get { return _screenManager.ActiveScreen; }
        }

        /// <summary>
        /// Gets the screen manager
        /// </summary>
        public ScreenManager ScreenManager
        {
            get { return _screenManager; }
        }

        /// <summary>
        /// Screen to display once a device connects
        /// </summary>
        public object PostConnectScreen { get; set; }

        /// <summary>
        /// Gets a value indicating whether the navigation buttons are enabled
        /// </summary>
        public bool IsNavigationEnabled { get; private set; }

        #endregion


        #region Form Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            _this = this;

            // This is computed once from the designer caption plus the version.
            // RefreshTitleBarText always starts from it, so the suffix is never appended twice.
            _defaultWindowCaption = Text + " " + Program.VersionString;
        }

        /// <summary>
        /// Displays a message on the status bar
        /// </summary>
        /// <param name="text">Message to display</param>
        public void ShowStatusMessage(string text)
        {
            toolStripStatusLabelMessage.Text = text;
        }

        /// <summary>
        /// Toggles the status bar progress indicator
        /// </summary>
        /// <param name="enabled">Value indicating whether the progress indicator should be displayed</param>
        public void EnableStatusProgressBar(bool enabled)
        {
            toolStripProgressBar1.Visible = enabled;
        }

        /// <summary>
        /// Toggles the navigation buttons
        /// </summary>
        /// <param name="enabled">Value indicating whether the buttons should be enabled</param>
        public void SetNavigationEnabled(bool enabled)
        {
            // Stores the requested state, not the per-button result, so
            // Instance_ToolLockedStateChanged can re-apply it when the lock changes.
            IsNavigationEnabled = enabled;
            if (!enabled)
            {
                // Disabling reads neither Tag nor WebTool, which is why MainForm_Load can call
                // this before the tags are assigned.
                foreach (Control ctrl in panelNavigation.Controls)
                    ctrl.Enabled = false;
            }
            else
            {
                foreach (Control ctrl in panelNavigation.Controls)
                {
                    // A button is enabled when its function is enabled, or when the tool is
                    // unlocked and the function is marked as unlocked in engineering mode. Each
                    // button's Tag must already be a key in ToolFunctions, so the tags set in
                    // MainForm_Load have to be in place before any call with true.
                    ctrl.Enabled = (!WebTool.Instance.ToolLocked && WebTool.Instance.ToolFunctions[(string)ctrl.Tag].UnlockedInEngMode)
                                    || (WebTool.Instance.ToolFunctions[(string)ctrl.Tag].Enabled);
                }
            }
        }

        /// <summary>
        /// Toggles other screen controls
        /// </summary>
        /// <param name="enabled">Value indicating whether the controls should be enabled</param>
        public void SetScreenEnabled(bool enabled)
        {
            ActiveScreen.SetScreenEnabled(enabled);
        }

        /// <summary>
        /// Closes an application form with a specified name
        /// </summary>
        /// <param name="name"></param>
        public void CloseAppForm(string name)
        {
            Form form = GetAppForm<Form>(name);
            if (form != null)
                form.Close();
        }

        /// <summary>
        /// Returns a reference to a currently displayed application form
        /// </summary>
        /// <typeparam name="T">Form type - simply pass <see cref="Form"/> if not sure of the type</typeparam>
        /// <param name="name">Form name</param>
        /// <returns>Form object or null if not found</returns>
        public T GetAppForm<T>(string name) where T : Form
        {
            lock (this)
            {
                bool isDone = false; //at times we get exceptions if we're enumerating open forms while a form loses focus - repeat then...
                int startTime = Environment.TickCount;
                Form appForm = null;
                // Retries for up to 1000 ms when enumerating OpenForms throws. The subtraction
                // stays correct when TickCount wraps, because int arithmetic is unchecked by
                // default. If every attempt fails, or no form has the name, the result is null.
                while (!isDone && ((Environment.TickCount - startTime) < 1000)) //this *should never* take more than 1 second...
                {
                    try
                    {
                        foreach (Form f in Application.OpenForms)
                        {
                            if (f.Name == name)
                            {
                                appForm = f;
                                break;
                            }
                        }
                        isDone = true;
                    }
                    catch (Exception ex)
                    {
                        Program.Log.ErrorException("Error getting app form: " + name, ex);
                    }
                }
                // This is also null when the form is found but is not a T.
                return appForm as T;
            }
        }
        public void AuthenticateUser(object nextScreen = null)
        {
            // log out current user
            WebTool.Instance.Authentication.Clear();
            RefreshTitleBarText();

            // show the login screen
            _screenManager.ActivateScreen("LoginScreen", nextScreen);
        }

        #endregion

        private string _windowCaption;
        private readonly string _defaultWindowCaption;
        private bool _userAskedForDealerId;
        #region Window Control Events

        private void MainForm_Load(object sender, EventArgs e)
        {
            WindowCaption = _defaultWindowCaption;
            PostConnectScreen = null;

            _screenManager = new ScreenManager();
            _screenManager.ContainerControl = panelContent;
            // Screens must be registered before any ActivateScreen call below.
            RegisterScreens();

            //set display defaults
            SetNavigationEnabled(false);
            ShowStatusMessage("");
            EnableStatusProgressBar(false);

            // These strings are the ToolFunctions keys that SetNavigationEnabled looks up.
            buttonData.Tag = "DataItems";
            buttonDTC.Tag = "TroubleCodes";
            buttonECUID.Tag = "EcuId";
            buttonFlash.Tag = "Reflash";
            buttonFunctions.Tag = "SpecFunc";
            buttonSettings.Tag = "Settings";

            // Without a WebTool, no WebTool handlers are attached and no screen is activated.
            // Navigation stays disabled.
            if (!IsWebToolReady())
                return;

            // System info is logged on a pool thread so form loading does not wait for it.
            Task.Factory.StartNew(() => SystemInfo.Log(LogLevel.Info, true));
            HookupNavButtonEventHandlers();
            RefreshTitleBarText();

            //create event handlers
            WebTool.Instance.PropertyChanged += Instance_PropertyChanged;
            WebTool.Instance.Authentication.LoginChanged += Authentication_LoginChanged;
            WebTool.Instance.DownloadingUpdates += Instance_DownloadingUpdates;
            WebTool.Instance.UpdatesPending += Instance_UpdatesPending;
            WebTool.Instance.UpdateError += Instance_UpdateError;
            WebTool.Instance.DeviceConnectionStateChanged += WebTool_DeviceConnectionStateChange;
            WebTool.Instance.ToolLockedStateChanged += Instance_ToolLockedStateChanged;


            //activate the first screen
            _screenManager.ActivateScreen("ConnectScreen");
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            try
            {
                WebTool.Instance.ConfigureWebProxy();
            }
            catch (Exception ex)
            {
                Program.Log.ErrorException("Error configuring web proxy.", ex);
            }

            // The lock event fires only on a change, so the handler is called once directly to
            // apply the starting state to the label, taskbar overlay, title and buttons.
            Instance_ToolLockedStateChanged(WebTool.Instance.ToolLocked);

            // check for updates in a few seconds
            Utility.DelayCall(2500, () =>
            {
                WebTool.Instance.ServiceAutoUpdate(true, "", true);
            });

            //clean up partial calibration files
            WebTool.Instance.DeletePartialCalibrations();

        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A single screen reporting CanAppClose false cancels the close. Screens are disposed
            // and the device disconnected only when the close goes ahead.
            foreach (var screen in _screenManager)
            {
                if (!screen.CanAppClose)
                {
                    e.Cancel = true;
                    break;
                }
            }

            if (e.Cancel)
            {
                ShowStatusMessage("Please wait for the operation to complete");
                return;
            }

            _screenManager.Dispose();
            WebTool.Instance.Disconnect();
        }

        #endregion

        #region WebTool Events


        /// <summary>
        /// Handles the <see cref="WebTool.DeviceConnectionStateChanged"/> event
        /// </summary>
        /// <param name="reason">The property of the connection that changed.</param>
        /// <param name="e"><see cref="WebToolException"/> initialized in the event of a failed <see cref="WebTool.Connect"/> operation.</param>
        private void WebTool_DeviceConnectionStateChange(WebTool.ConnectionStateChange reason, Exception e)
        {
            // Connection events can be raised off the UI thread, and everything below touches
            // controls.
            this.Invoke(() => //make sure we're on the main UI thread
            {
                if (reason == WebTool.ConnectionStateChange.Connected)
                {
                    SetNavigationEnabled(true);
                    bool loginScreenShown = false;

                    // show info screen by default on connect
                    var screen = PostConnectScreen ?? "ECUIDScreen";
                    var requester = WebTool.Instance.DataRequester;
                    requester.ToString(); //prevents compiler warnings

                    var dealerId = WebTool.Instance.DealerId;
                    // An empty dealer id and "0" both count as missing, the same test
                    // RefreshTitleBarText uses.
                    if (dealerId == "" || dealerId == "0")
                    {
                        // only need to warn about missing dealer id once per session
                        if (!_userAskedForDealerId)
                        {
                            // get user's Id
                            loginScreenShown = AskToLoginForDealerId();
                            // On Yes, the intended screen is passed to the login screen as its
                            // next screen instead of being activated here.
                            if (loginScreenShown)
                                AuthenticateUser(screen);
                        }
                    }

                    if(!loginScreenShown)
                        _screenManager.ActivateScreen(screen);
                }
            });
        }
        #endregion

        #region User Events

        private void NavigationButton_Click(object sender, EventArgs e)
        {
            _screenManager.ActivateScreen(sender);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Attaches event handlers to each navigation button so that a screen is activated 
        /// when the user clicks a bottom navigation button.
        /// </summary>
        private void HookupNavButtonEventHandlers()
        {
            foreach (Control item in panelNavigation.Controls)
            {
                // True only when the control's runtime type is Button or a base of Button. A
                // control of a Button subclass gets no click handler.
                if (item.GetType().IsAssignableFrom(typeof (Button)))
                {
                    item.Click += NavigationButton_Click;
                }
            }
        }

        /// <summary>
        /// This method adds <see cref="ScreenBase"/> instances to the <see cref="_screenManager"/> instance.
        /// Screens that do not have navigation buttons are specified with only two corresponding arguments. Not 
        /// sure if we like that because it assumes (without checking) that the second argument is a string. 
        /// Being more explicit about registering dialog screens is more safe.
        /// </summary>
        private void RegisterScreens()
        {
            // Apparently, parameterless constructors CAN get parameters added to them after compiling, so
            // it's safer to just be explicit here and avoid searching for the parameterless constructor.
            ScreenBase screen = new ECUIDScreen();
            // The button is the key NavigationButton_Click passes as sender. The string is the key
            // used by name lookups, and it must match "ECUIDScreen" in the connect handler,
            // "ConnectScreen" in MainForm_Load and "LoginScreen" in AuthenticateUser.
            _screenManager.RegisterScreen(screen, screen, buttonECUID, "ECUIDScreen");

            screen = new ECUProgrammingScreen();
            _screenManager.RegisterScreen(screen, screen, buttonFlash, "FlashScreen");

            screen = new TroubleCodeScreen();
            _screenManager.RegisterScreen(screen, screen, buttonDTC, "DTCScreen");

            screen = new DataItemScreen();
            _screenManager.RegisterScreen(screen, screen, buttonData, "DataScreen");

            screen = new SpecialFunctionsScreen();
            _screenManager.RegisterScreen(screen, screen, buttonFunctions, "FunctionsScreen");

            screen = new SettingsScreen();
            _screenManager.RegisterScreen(screen, screen, buttonSettings, "SettingsScreen");

            // With no button, this screen can only be activated by name.
            screen = new ConnectScreen();
            _screenManager.RegisterScreen(screen, screen, "ConnectScreen");

            screen = new LoginScreen();
            _screenManager.RegisterScreen(screen, screen, "LoginScreen");
        }

        /// <summary>
        /// The initial pre-flight check to ensure that we've got a valid <see cref="WebTool.Instance"/> object 
        /// before bothering to do anything else.
        /// </summary>
        /// <returns></returns>
        private bool IsWebToolReady()
        {
            try
            {
                // Creating the instance can throw. A failure is logged, shown to the user, and
                // reported as false.
                return WebTool.Instance != null;
            }
            catch (Exception ex)
            {
                Program.Log.ErrorException("Unable to create a WebTool instance.", ex);
                PRIVIVANMessageBox.Show("The application has been misconfigured. Please see the error log for more details.", PRIVIVANMessageBox.PRIVIVANMessageBoxButton.Ok);
                return false;
            }
        }

        #endregion

        #region Tool Lock Stuffs

        private void MainForm_KeyUp(object sender, KeyEventArgs e)
        {
            // All shortcuts need Ctrl+Shift. KeyPreview is set in the designer, so they work while
            // a child control has focus. C, E, D and Space act only when the tool is unlocked,
            // while U, L, B, 1 and 2 act in either state.
            if (e.Control && e.Shift)
            {
                if(e.KeyCode == Keys.U || e.KeyCode == Keys.L)
                {
                    e.Handled = true;
                    // L opens the dialog to lock the tool, and U opens it to unlock.
                    using (var dialog = new PasswordDialog() {LockTool = e.KeyCode == Keys.L})
                        dialog.ShowDialog();
                }
                else if (e.KeyCode == Keys.B)
                {
                    Program.UploadBugReport(true, true);
                }
                else if (e.KeyCode == Keys.C && !WebTool.Instance.ToolLocked)
                {
                    throw new Exception("Forced Crash");
                }
                else if (e.KeyCode == Keys.E && !WebTool.Instance.ToolLocked)
                {
                    this.SetNavigationEnabled(true);
                }
                else if (e.KeyCode == Keys.D && !WebTool.Instance.ToolLocked)
                {
                    this.SetNavigationEnabled(false);
                }
                else if (e.KeyCode == Keys.Space && !WebTool.Instance.ToolLocked)
                {
                    AuthenticateUser();
                }
                else if (e.KeyCode == Keys.D1)
                {
                    // Sets all six logs to Trace.
                    Program.SaveLogLevel(Program.Log.NLog, LogLevel.Trace);
                    Program.SaveLogLevel(Program.FlashLog.NLog, LogLevel.Trace);
                    Program.SaveLogLevel(PRIVIVAN.DNL2.Core.Log.GetLog("Vehicle Communications").NLog, LogLevel.Trace);
                    Program.SaveLogLevel(PRIVIVAN.DNL2.Core.Log.GetLog("DNL").NLog, LogLevel.Trace);
                    Program.SaveLogLevel(PRIVIVAN.DNL2.Core.Log.GetLog("Updater").NLog, LogLevel.Trace);
                    Program.SaveLogLevel(PRIVIVAN.DNL2.Core.Log.GetLog("Data Items").NLog, LogLevel.Trace);
                    MessageBox.Show("Logging Enabled");

                }
                else if (e.KeyCode == Keys.D2)
                {
                    // Keeps the main and updater logs at Trace and turns the other four off.
                    Program.SaveLogLevel(Program.Log.NLog, LogLevel.Trace);
                    Program.SaveLogLevel(Program.FlashLog.NLog, LogLevel.Off);
                    Program.SaveLogLevel(PRIVIVAN.DNL2.Core.Log.GetLog("Vehicle Communications").NLog, LogLevel.Off);
                    Program.SaveLogLevel(PRIVIVAN.DNL2.Core.Log.GetLog("DNL").NLog, LogLevel.Off);
                    Program.SaveLogLevel(PRIVIVAN.DNL2.Core.Log.GetLog("Updater").NLog, LogLevel.Trace);
                    Program.SaveLogLevel(PRIVIVAN.DNL2.Core.Log.GetLog("Data Items").NLog, LogLevel.Off);
                    MessageBox.Show("Logging Set To Default");

                }
            }
        }
        private void Instance_ToolLockedStateChanged(bool toolLocked)
        {
            // update status label
            toolStripStatusLabelLocked.Visible = !toolLocked;
            // The overlay and status label are shown while the tool is unlocked.
            DisplayLockedOverlayIcon(!toolLocked);

            // refresh titlebar info since caption text is different based lockstate
            RefreshTitleBarText();

            // update toolstrip label styles
            ToolStripUpdated();

            // reenable buttons appropriately
            SetNavigationEnabled(this.IsNavigationEnabled);
        }

        #endregion
        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "DealerId")
            {
                RefreshTitleBarText();
            }
        }
        private void Authentication_LoginChanged(Authentication sender, Authentication.LoginChangeReason reason)
        {
            RefreshTitleBarText();
        }
        private void RefreshTitleBarText()
        {
            var caption = _defaultWindowCaption;

            if (WebTool.Instance.Authentication.UserLoggedIn)
            {
                caption += " - " + WebTool.Instance.Authentication.UserName;
            }

            if (WebTool.Instance.DealerId != "" && WebTool.Instance.DealerId != "0")
            {
                caption += " (Dealer ID " + WebTool.Instance.DealerId + ")";
            }

            // The caption differs only by this suffix, based on the lock state.
            if (!WebTool.Instance.ToolLocked)
                caption += " [UNLOCKED]";

            // Login and property-change events may arrive off the UI thread.
            this.Invoke(() => WindowCaption = caption);
        }
        private void DisplayLockedOverlayIcon(bool displayed)
        {
            try
            {
                // Taskbar overlays need Windows 7 or later. On older systems this step is skipped.
                if (TaskbarManager.IsPlatformSupported)
                {
                    if (displayed)
                    {
                        // The taskbar keeps its own copy, so the icon and its handle are released here.
                        IntPtr handle = global::RenveVo.Properties.Resources.object_unlocked_2.GetHicon();
                        using (var icon = System.Drawing.Icon.FromHandle(handle))
                            TaskbarManager.Instance.SetOverlayIcon(icon, "Unlocked");
                        PRIVIVAN.Win32.NativeAPI.User32.DestroyIcon(handle);
                    }
                    else
                    {
                        // A null icon removes the overlay.
                        TaskbarManager.Instance.SetOverlayIcon(null, "");
                    }
                }
            }
            catch (Exception ex)
            {
                Program.Log.ErrorException("Error displaying overlay icon.", ex);
            }
        }



        private void Instance_UpdatesPending(object sender, EventArgs e)
        {
            // The status bar shows the downloaded update; clicking it installs the update.
            this.Invoke(() => { toolStripStatusLabelUpdate.Visible = true; ToolStripUpdated(); });

            // Once an update has been declined, no further prompt is shown.
            if (Program.UpdateDeclined)
            {
                return;
            }

            var show = false;
            // The prompt appears for any version string that differs from the running one, not
            // only a newer one.
            if (WebTool.Instance.Updater.CurrentManifest != null && WebTool.Instance.Updater.GetVersionStringForUpdate() != Program.VersionString)
            {
                show = true;
            }

            if (show == false)
            {
                return;
            }

            // No prompt is shown while an update is already running.
            if (WebTool.Instance.Updater.UpdateInProgress)
            {
                return;
            }

            var result = MessageBox.Show(WebTool.Instance.Updater.CurrentManifest.Message, "Update Available", MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                WebTool.Instance.ServiceAutoUpdate(false, "", true);
            }
            else
            {
                Program.UpdateDeclined = true;
            }
        }

        private void Instance_DownloadingUpdates(object sender, EventArgs e)
        {
        }

        private void Instance_UpdateError(object sender, EventArgs e)
        {

        }

        private void toolStripStatusLabelUpdate_Click(object sender, EventArgs e)
        {
            WebTool.Instance.ServiceAutoUpdate(false, "", true);
        }

        private void ToolStripUpdated()
        {
            // The divider goes to the right of the rightmost visible label of the two. When the
            // update label shows, the locked label loses its border.
            if (toolStripStatusLabelUpdate.Visible)
            {
                this.toolStripStatusLabelUpdate.BorderSides = ToolStripStatusLabelBorderSides.Right;
                this.toolStripStatusLabelLocked.BorderSides = ToolStripStatusLabelBorderSides.None;
                return;
            }

            this.toolStripStatusLabelLocked.BorderSides = ToolStripStatusLabelBorderSides.Right;
        }
        private bool AskToLoginForDealerId()
        {
            _userAskedForDealerId = true;
            // The flag is set before the dialog, so the prompt appears at most once per form
            // lifetime whatever the answer. No is the default button, and only Yes returns true.
            return PRIVIVANMessageBox.Show("User login is required so that this software may be updated.<br /><br /><b>Would you like to do this now?</b>", PRIVIVANMessageBox.PRIVIVANMessageBoxButton.Yes | PRIVIVANMessageBox.PRIVIVANMessageBoxButton.No) == PRIVIVANMessageBox.PRIVIVANMessageBoxResult.Yes;
        }

    }
}
