using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GarriTec.Data.DataEngine;
using PRIVIVAN.DNL2.Core;
using RenveVo.Data;
using RenveVo.DataEngine;
using RenveVo.Properties;

namespace RenveVo.Screens
{
    /// <summary>
    /// Shows the items of a data group live, edits the data groups, and records and plays back
    /// the shown values.
    /// </summary>
    internal class DataItemScreen : ScreenBase
    {
        /// <summary>
        /// Shown in place of a value while the requester reports no data for an item.
        /// </summary>
        private const string NO_DATA = "No data";

        private readonly ComboBox _groups = new ComboBox { Location = new Point(100, 15), Size = new Size(220, 24), DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox _newName = new TextBox { Location = new Point(560, 16), Size = new Size(160, 24) };
        private readonly ListBox _available = new ListBox { Location = new Point(20, 55), Size = new Size(260, 370), DisplayMember = "Name" };
        private readonly DataGridView _values = new DataGridView
        {
            Location = new Point(400, 55), Size = new Size(460, 370), ReadOnly = true, AllowUserToAddRows = false,
            RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        /// <summary>
        /// Values are milliseconds of the recording: a large step moves 1 s, a small one 0.1 s.
        /// </summary>
        private readonly TrackBar _seek = new TrackBar { Location = new Point(400, 445), Size = new Size(360, 45), TickStyle = TickStyle.None, LargeChange = 1000, SmallChange = 100 };
        private readonly Label _time = new Label { Location = new Point(770, 450), AutoSize = true, BackColor = Color.Transparent };
        private readonly Button _deleteGroup, _newGroup, _save, _add, _remove, _record, _stop, _play;

        public DataItemScreen()
        {
            Controls.Add(new Label { Text = "Data group:", Location = new Point(20, 20), AutoSize = true, BackColor = Color.Transparent });
            _values.Columns.Add("ItemName", "Item");
            _values.Columns.Add("ItemValue", "Value");
            _values.Columns.Add("ItemUnit", "Unit");
            Controls.AddRange(new Control[] { _groups, _newName, _available, _values, _seek, _time });
            // Removes the group by its selected name, then refills the list, which selects the
            // first remaining group.
            _deleteGroup = AddButton("Delete", Resources.dialog_cancel_5, 330, 10, (sender, e) => { DataGroupConfig.DataGroups.Remove(Group.Name); FillGroups(null); });
            _newGroup = AddButton("New group", Resources.folder_new_5, 730, 10, (sender, e) => NewGroup());
            _save = AddButton("Save", Resources.document_save_7, 440, 10, (sender, e) => DataGroupConfig.SaveChanges());
            _add = AddButton("Add", Resources.list_add_3, 290, 180, (sender, e) => AddItem());
            _remove = AddButton("Remove", Resources.list_remove_3, 290, 220, (sender, e) => RemoveItem());
            _record = AddButton("Record", Resources.media_record, 20, 445, (sender, e) => Record());
            // Enabled only while the recorder is not idle.
            _stop = AddButton("Stop", Resources.media_playback_stop_3, 130, 445, (sender, e) => WebTool.Instance.DataRequester.StopDataRecorder());
            _play = AddButton("Play", Resources.media_playback_start_3, 240, 445, (sender, e) => Play());
            _groups.SelectedIndexChanged += (sender, e) => RequestGroupItems();
            // Scroll fires only for user moves, so the tick handler setting Value does not seek
            // back.
            _seek.Scroll += (sender, e) => WebTool.Instance.DataRequester.SeekRecording(_seek.Value);
        }

        /// <summary>
        /// Null when no group is selected; the selected item is a key of
        /// DataGroupConfig.DataGroups.
        /// </summary>
        private DataGroupConfig.DataGroup Group
        {
            get { return _groups.SelectedItem == null ? null : DataGroupConfig.DataGroups[(string)_groups.SelectedItem]; }
        }

        protected override void OnScreenChanged(ScreenBase newScreen, ScreenBase prevScreen)
        {
            base.OnScreenChanged(newScreen, prevScreen);

            // Handlers are attached only on entering and removed only on leaving, so each is
            // subscribed once.
            if (newScreen == this && prevScreen != this)
            {
                IDataRequester requester = WebTool.Instance.DataRequester;
                requester.DataItemReceived += Requester_DataItemReceived;
                requester.DataNotReceived += Requester_DataNotReceived;
                requester.Tick += Requester_Tick;
                requester.RecordingStopped += Requester_RecordingStopped;
                // Playback settings are taken from the configuration each time the screen is
                // entered.
                requester.PlayBackTickStep = WebTool.Instance.Configuration.RecordingTickStep;
                requester.PlayBackSpeed = WebTool.Instance.Configuration.RecordingPlayBackSpeed;
                // Fills the available items for the current lock state before the groups request
                // anything.
                OnToolLockStateChanged();
                // Reselects the previous group if it still exists; a selection change requests
                // that group's items.
                FillGroups(_groups.SelectedItem);
            }
            else if (prevScreen == this && newScreen != this)
            {
                IDataRequester requester = WebTool.Instance.DataRequester;
                requester.DataItemReceived -= Requester_DataItemReceived;
                requester.DataNotReceived -= Requester_DataNotReceived;
                requester.Tick -= Requester_Tick;
                requester.RecordingStopped -= Requester_RecordingStopped;
                // Stops the recorder and every request.
                requester.StopDataRecorder();
                // Leaving stops any recording, so the screen no longer keeps the app from closing.
                CanAppClose = true;
            }
        }

        protected override void OnToolLockStateChanged()
        {
            // Engineering-only items are offered only while the tool is unlocked.
            _available.Items.Clear();
            _available.Items.AddRange(WebTool.Instance.SelectedEcu.Data.GetAllDataItems()
                .Where(d => !d.EngineeringOnly || !WebTool.Instance.ToolLocked).ToArray());
        }

        private Button AddButton(string text, Image image, int x, int y, EventHandler click)
        {
            Button button = new Button { Text = text, Image = image, TextImageRelation = TextImageRelation.ImageBeforeText, Location = new Point(x, y), Size = new Size(100, 32) };
            button.Click += click;
            Controls.Add(button);
            return button;
        }

        /// <summary>
        /// When select is null or not found, the first group is taken; with no groups nothing gets
        /// selected, so the grid is cleared through RequestGroupItems directly.
        /// </summary>
        private void FillGroups(object select)
        {
            _groups.Items.Clear();
            _groups.Items.AddRange(DataGroupConfig.DataGroups.Keys.ToArray());
            _groups.SelectedItem = select;
            if (_groups.SelectedIndex < 0 && _groups.Items.Count > 0)
                _groups.SelectedIndex = 0;
            else if (_groups.Items.Count == 0)
                RequestGroupItems();
        }

        private void NewGroup()
        {
            // Blank or existing names add nothing, but the name is still passed on, so an existing
            // group gets selected.
            string name = _newName.Text.Trim();
            if (name.Length > 0 && !DataGroupConfig.DataGroups.ContainsKey(name))
                DataGroupConfig.DataGroups.Add(name, new DataGroupConfig.DataGroup(name, false));
            _newName.Clear();
            FillGroups(name);
        }

        private void AddItem()
        {
            DataItemDescriptor item = _available.SelectedItem as DataItemDescriptor;
            // An item already in the group, matched by tag, is not added twice.
            if (item != null && !Group.DataItems.Any(i => i.TagName == item.Tag))
            {
                // Stored by tag rather than descriptor; the group is requested again so the new
                // row shows.
                Group.DataItems.Add(new DataGroupConfig.DataItem(Group.Name, item.Tag));
                RequestGroupItems();
            }
        }

        private void RemoveItem()
        {
            if (_values.CurrentRow != null)
            {
                // The row's Tag holds the item's tag name, as set in AddRow.
                Group.DataItems.RemoveAll(i => i.TagName == (string)_values.CurrentRow.Tag);
                RequestGroupItems();
            }
        }

        /// <summary>
        /// Shows the chosen group's items and requests them at the configured interval.
        /// </summary>
        private void RequestGroupItems()
        {
            IDataRequester requester = WebTool.Instance.DataRequester;
            // All running requests stop before the rows are rebuilt, so only this group's items
            // stay requested.
            requester.StopAllRequests();
            _values.Rows.Clear();
            if (Group != null)
            {
                foreach (DataGroupConfig.DataItem item in Group.DataItems)
                {
                    DataItemDescriptor descriptor = WebTool.Instance.SelectedEcu.Data.GetDataItemByTagName(item.TagName);
                    // A tag the ECU does not know is shown under the tag itself and is still
                    // requested.
                    AddRow(item.TagName, descriptor == null ? item.TagName : descriptor.Name);
                    requester.RequestItemByTag(item.TagName, WebTool.Instance.Configuration.DataRequestDefInterval);
                }
            }
            UpdateControls();
        }

        private void AddRow(string tag, string name)
        {
            // The row keeps the tag so incoming values can find it; value and unit start empty.
            _values.Rows[_values.Rows.Add(name, "", "")].Tag = tag;
        }

        private void Record()
        {
            // Named after the group; Length is the configured limit in seconds, 0 meaning none.
            WebTool.Instance.DataRequester.StartRecording(new RecordingProperties { Name = Group.Name, Length = WebTool.Instance.Configuration.RecordingLength });
            UpdateControls();
        }

        private void Play()
        {
            IDataRequester requester = WebTool.Instance.DataRequester;
            // Plays LoadedRecording; Play is enabled only while one is loaded.
            requester.PlayRecording();
            // The recording's items replace the group's while it plays.
            _values.Rows.Clear();
            foreach (RequesterDataItem item in requester.LoadedRecording.RequestedDataItems.Values)
                AddRow(item.Tag, item.Name);
            // The recording's length is in milliseconds, matching the seek bar's steps.
            _seek.Maximum = requester.LoadedRecording.Length;
            UpdateControls();
        }

        private void UpdateControls()
        {
            IDataRequester requester = WebTool.Instance.DataRequester;
            // Editing, recording and playing need an idle recorder; while busy, Stop stays
            // available, and seeking too while playing.
            bool idle = requester.RecorderState == RecorderState.Idle;
            bool editable = idle && Group != null && !Group.ReadOnly;
            _groups.Enabled = _newGroup.Enabled = _save.Enabled = idle;
            _deleteGroup.Enabled = _add.Enabled = _remove.Enabled = editable;
            _record.Enabled = idle && Group != null;
            _play.Enabled = idle && requester.LoadedRecording != null;
            _stop.Enabled = !idle;
            _seek.Enabled = requester.RecorderState == RecorderState.Playing;
            // Only a running recording keeps the app from closing; playback does not.
            CanAppClose = requester.RecorderState != RecorderState.Recording;
            MainForm.Instance.SetNavigationEnabled(idle);
            MainForm.Instance.ShowStatusMessage(idle ? "" : requester.RecorderState == RecorderState.Recording ? "Recording data items" : "Playing back the recording");
        }

        private void Requester_DataItemReceived(RequesterDataItem item)
        {
            // A nonzero EnumId shows the enum text of the value truncated to an int (2.9 gives 2);
            // otherwise the unit converts the value before FormatString formats it.
            string value = item.EnumId != 0
                ? WebTool.Instance.SelectedEcu.Data.GetDataItemEnumValue(item.EnumId, (int)item.Value)
                : (item.Unit == null ? item.Value : item.Unit.GetValue(item.Value)).ToString(item.FormatString);
            // Enum values and items without a unit show no unit text.
            ShowValue(item.Tag, value, item.Unit == null || item.EnumId != 0 ? "" : item.Unit.ToString(item.UnitAbbreviate));
        }

        private void Requester_DataNotReceived(RequesterDataItem item)
        {
            ShowValue(item.Tag, NO_DATA, "");
        }

        /// <summary>
        /// Posted rather than invoked: the requester raises values while holding its lock, which
        /// the UI thread takes to stop requests.
        /// </summary>
        private void ShowValue(string tag, string value, string unit)
        {
            this.BeginInvoke(() =>
            {
                // Rows are found by their tag; a value for an item no longer shown is dropped.
                DataGridViewRow row = _values.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (string)r.Tag == tag);
                if (row != null)
                {
                    row.Cells[1].Value = value;
                    row.Cells[2].Value = unit;
                }
            });
        }

        private void Requester_Tick(DataRecorderTickArgs e)
        {
            // Posted for the same reason as in ShowValue.
            this.BeginInvoke(() =>
            {
                IDataRequester requester = WebTool.Instance.DataRequester;
                _time.Text = requester.ElapsedRecordingPlayBackTime.ToString("0.0") + " s";
                // While the thumb is dragged, the user sets the position.
                if (requester.RecorderState == RecorderState.Playing && !_seek.Capture)
                    _seek.Value = Math.Min(_seek.Maximum, (int)(requester.ElapsedRecordingPlayBackTime * 1000));
            });
        }

        private void Requester_RecordingStopped(DataRecorderEventArgs e)
        {
            // A stopped recording or playback returns to the group's live values.
            this.BeginInvoke(() => RequestGroupItems());
        }
    }
}
