using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using RenveVo.Properties;

namespace RenveVo.Screens
{
    /// <summary>
    /// Shows and edits the tool's configuration, logs the user out and checks for updates.
    /// </summary>
    internal class SettingsScreen : ScreenBase
    {
        private readonly PropertyGrid _configuration = new PropertyGrid { Location = new Point(20, 20), Size = new Size(600, 440) };
        private readonly Button _logout = new Button { Text = "Log Out", Location = new Point(640, 20), Size = new Size(150, 30) };
        private readonly Button _update = new Button { Text = "Check for Updates", Location = new Point(640, 60), Size = new Size(150, 30) };

        public SettingsScreen()
        {
            Controls.AddRange(new Control[] { _configuration, _logout, _update });
            _configuration.PropertyValueChanged += Configuration_PropertyValueChanged;
            _logout.Click += (sender, e) => ThreadPool.QueueUserWorkItem(state => WebTool.Instance.Authentication.Logout());
            _update.Click += (sender, e) => WebTool.Instance.ServiceAutoUpdate(true, "", true);
        }

        protected override void OnScreenChanged(ScreenBase newScreen, ScreenBase prevScreen)
        {
            base.OnScreenChanged(newScreen, prevScreen);
            if (newScreen == this && prevScreen != this)
                _configuration.SelectedObject = WebTool.Instance.Configuration;
        }

        private void Configuration_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            // The data item descriptors hold their units, so they are made again in the new units.
            if (e.ChangedItem.PropertyDescriptor.Name == "CurrentUnitSystem")
                WebTool.Instance.Cache.Clear();
            // The interval is a user setting, kept for the next start.
            else if (e.ChangedItem.PropertyDescriptor.Name == "DataRequestDefInterval")
                Settings.Default.Save();
        }
    }
}
