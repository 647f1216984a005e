/*
 * Reads ECU identification values and fingerprint records from the connected unit, shows them on a
 * two-tab screen, and lets the user refresh, print or save them. Entering the screen, or a
 * tool-lock change, rebuilds the ID grid on the UI thread and queues RefreshECUID on the thread
 * pool. That worker reads each item through WebTool.Instance, writes results back to the grids
 * with Invoke, and fills the shared _fingerPrint array that the record spinner later reads from.
 * ECUIDRefreshBegin must run before any value cell is written, because it saves each cell's
 * original colours in the cell Tag that GetCellProperty reads back. While the tool is locked,
 * controls in LockedControls and rows whose Engineering attribute is engineering-only are hidden.
 */
using PRIVIVAN.DNL2.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GarriTec;

namespace RenveVo.Screens
{
    [Engineering(WebTool.ECUIDItem.NVMYProgStationOrganization, true)]
    [Engineering(WebTool.ECUIDItem.SerialNumber, true)]
    [Engineering(WebTool.ECUIDItem.MainHWNumber, true)]
    [Engineering(WebTool.ECUIDItem.SAMNameECU, true)]
    [Engineering("Engine Hours (FP)", false)]
    internal partial class ECUIDScreen : ScreenBase
    {
        /// <summary>
        /// Twenty fingerprint records, one for each spinner entry. Load creates the array with
        /// empty slots, and each RefreshECUID fills every slot with a new record before reading.
        /// </summary>
        private FingerPrintRecord[] _fingerPrint;

        /// <summary>
        /// Placeholder value shown while a read is pending, or when a filtered reply contains a
        /// 0x00 or 0xFF byte.
        /// </summary>
        private const string ECUID_INVALIDATA = "Empty";
        /// <summary>
        /// Shown when a read returned null or threw, or when a fingerprint record or item is null.
        /// </summary>
        private const string ECUID_NODATA = "NA";

        /// <summary>
        /// Retry count and timeout passed to every RequestECUId call on this screen.
        /// </summary>
        private const int ECUID_NUMRETRIES = 1;
        private const int ECUID_TIMEOUT = 500;

        public ECUIDScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Besides the base behaviour, toggles all six function buttons together, so refresh, save
        /// and print stay off while a read or save is running.
        /// </summary>
        public override void SetScreenEnabled(bool enabled)
        {
            base.SetScreenEnabled(enabled);

            // enable/disable function buttons
            buttonRefresh.Enabled = enabled;
            buttonRefresh_eng.Enabled = enabled;
            buttonSave_ECUID.Enabled = enabled;
            buttonSave_eng.Enabled = enabled;
            buttonPrint.Enabled = enabled;
            buttonPrint_eng.Enabled = enabled;
        }

        protected override void OnScreenChanged(ScreenBase newScreen, ScreenBase prevScreen)
        {
            base.OnScreenChanged(newScreen, prevScreen);

            // Runs only when this screen is entered, not when it is left or re-selected.
            if (prevScreen != this && newScreen == this)
            {
                this.dataGridViewID.ClearSelection();
                this.dataGridViewEngID.ClearSelection();

                // begin by selecting the 1st item (since we are currently in service mode)
                this.domainUpDownRecNum.SelectedIndex = this.domainUpDownRecNum.Items.Count - 1;
                // The spinner was just set to its last entry, which is Record #1 after Load
                // reversed the items. Its index is stored in Tag as the last known good position,
                // which ValidateDomainUpDownRecNum falls back to when the typed text is rejected.
                this.domainUpDownRecNum.Tag = domainUpDownRecNum.SelectedIndex;

                // Reuses the lock handler so that control visibility is applied and, when this
                // screen is active, the grid is rebuilt and refreshed.
                OnToolLockStateChanged();
            }
        }

        protected override void OnToolLockStateChanged()
        {
            // Locked tab pages are removed from the tab control rather than hidden, because a
            // TabPage's visibility does not remove its tab. The Contains checks keep removals and
            // additions from repeating when the state is applied twice.
            if(WebTool.Instance.ToolLocked)
            {
                foreach (Control control in LockedControls)
                {
                    // special processing for TabPage (container)
                    if (control is TabPage)
                    {
                        // remove if currently visible
                        if(this.quatazaTabControlContent.TabPages.Contains(control as TabPage))
                            this.quatazaTabControlContent.TabPages.Remove(control as TabPage);    
                    }
                    else
                        control.Hide();
                }
            }
            else
            {
                foreach (Control control in LockedControls)
                {
                    // special processing for TabPage (container)
                    if (control is TabPage)
                    {
                        // show if not currently visible
                        if (!this.quatazaTabControlContent.TabPages.Contains(control as TabPage))
                            this.quatazaTabControlContent.TabPages.Add(control as TabPage);
                    }
                    else
                        control.Show();
                }
            }

            // resize tab control
            if (this.quatazaTabControlContent.TabPages.Count == 1)
                this.quatazaTabControlContent.SimpleMode = true;
            else
                this.quatazaTabControlContent.SimpleMode = false;

            // do the ECU ID work if we are the current screen
            if (MainForm.Instance.ActiveScreen == this)
            {
                // BuildIDGrid runs here on the calling thread and recreates the rows, so it must
                // finish before the queued refresh writes to those rows by index.
                this.BuildIDGrid();
                // The ECU reads block, so they run on a pool thread. All grid updates inside
                // RefreshECUID go through Invoke.
                ThreadPool.QueueUserWorkItem((state) => { this.RefreshECUID(); });
            }
        }

        private void ECUIDRefreshBegin()
        {
            // Marshalled to the UI thread because this method is called from the pool thread.
            this.Invoke(()=>{

                // clear values and assume failure
                foreach (DataGridViewRow aRow in this.dataGridViewID.Rows)
                {
                    aRow.Cells[1].Value = ECUID_INVALIDATA;

                    // Saves the cell's current colours in its Tag before greying the text.
                    // GetCellProperty later reads these values back to restore the colour, and it
                    // fails on any cell whose Tag was not set here.
                    aRow.Cells[1].Tag = new Dictionary<string, Color>() { { "ForeColor", aRow.Cells[1].Style.ForeColor }, { "BackColor", aRow.Cells[1].Style.BackColor } };
                    aRow.Cells[1].Style.ForeColor = System.Drawing.Color.LightGray;
                }

                // Engineering rows are only reset to the placeholder. Their colours are not saved
                // or changed.
                foreach (DataGridViewRow aRow in this.dataGridViewEngID.Rows)
                    aRow.Cells[1].Value = ECUID_INVALIDATA;

                // update screen status
                MainForm.Instance.ShowStatusMessage("Reading ECU ID Information");
                MainForm.Instance.EnableStatusProgressBar(true);
                // Navigation and the whole screen are disabled until ECUIDRefreshComplete turns
                // them back on.
                MainForm.Instance.SetNavigationEnabled(false);
                MainForm.Instance.SetScreenEnabled(false);
            });
        }

        private void ECUIDRefreshComplete()
        {
            // Restores every ID value cell to the fore colour saved in ECUIDRefreshBegin. This
            // covers rows that PutItemInGrid never reached.
            this.Invoke(()=>
            {
                // reset fore color
                foreach (DataGridViewRow aRow in this.dataGridViewID.Rows)
                    aRow.Cells[1].Style.ForeColor = GetCellProperty(aRow.Cells[1], "ForeColor");

                // update screen status
                MainForm.Instance.ShowStatusMessage("");
                MainForm.Instance.EnableStatusProgressBar(false);
                MainForm.Instance.SetNavigationEnabled(true);
                MainForm.Instance.SetScreenEnabled(true);
            });

            // do upload report
            try
            {
                // Runs on the worker thread, outside Invoke, after the screen is re-enabled. A
                // failure here is only logged and is not shown to the user.
                WebTool.Instance.CreateUploadReport();
            }
            catch(Exception e)
            {
                Program.Log.ErrorException("Failed to create upload report.", e);
            }
        }

        /// <summary>
        /// Row order defines the grid indexes 0 to 8 that RefreshECUID passes to PutIdItemInGrid
        /// and PutItemInGrid, so adding or reordering rows here requires matching index changes
        /// there. Each row's Tag holds the item it shows, which is matched against the class's
        /// Engineering attributes.
        /// </summary>
        private void BuildIDGrid()
        {
            this.dataGridViewID.Rows.Clear();

            int rowIndex;
            rowIndex = this.dataGridViewID.Rows.Add(new object[] { "Calibration ID", ECUID_INVALIDATA });
            this.dataGridViewID.Rows[rowIndex].Tag = WebTool.ECUIDItem.CalibrationID;
            rowIndex = this.dataGridViewID.Rows.Add(new object[] { "Programming Date", ECUID_INVALIDATA });
            this.dataGridViewID.Rows[rowIndex].Tag = WebTool.ECUIDItem.NVMYProgDate;
            rowIndex = this.dataGridViewID.Rows.Add(new object[] { "Serial Number", ECUID_INVALIDATA });
            this.dataGridViewID.Rows[rowIndex].Tag = WebTool.ECUIDItem.SerialNumber;
            rowIndex = this.dataGridViewID.Rows.Add(new object[] { "Programming Station", ECUID_INVALIDATA });
            this.dataGridViewID.Rows[rowIndex].Tag = WebTool.ECUIDItem.NVMYProgStationOrganization;
            rowIndex = this.dataGridViewID.Rows.Add(new object[] { "Engine Serial Number", ECUID_INVALIDATA });
            this.dataGridViewID.Rows[rowIndex].Tag = WebTool.ECUIDItem.NVMYVin;
            rowIndex = this.dataGridViewID.Rows.Add(new object[] { "Main Hardware Number", ECUID_INVALIDATA });
            this.dataGridViewID.Rows[rowIndex].Tag = WebTool.ECUIDItem.MainHWNumber;
            rowIndex = this.dataGridViewID.Rows.Add(new object[] { "SAM Name", ECUID_INVALIDATA });
            this.dataGridViewID.Rows[rowIndex].Tag = WebTool.ECUIDItem.SAMNameECU;
            rowIndex = this.dataGridViewID.Rows.Add(new object[] { "Engine Hours", ECUID_INVALIDATA });
            this.dataGridViewID.Rows[rowIndex].Tag = WebTool.ECUIDItem.EngineHours;
            rowIndex = this.dataGridViewID.Rows.Add(new object[] { "Engine Hours (FP)", ECUID_INVALIDATA });
            // The Tag here is a string, not an ECUIDItem, because it must match the string
            // identifier in the class attribute for this row.
            this.dataGridViewID.Rows[rowIndex].Tag = "Engine Hours (FP)";

            // set visibility of items based on the tool lock state
            var engineeringAttribs = DNLReflection.FindAttribute<EngineeringAttribute>(typeof(ECUIDScreen)).ToDictionary(x => x.Identifier, x => x);
            // Each attribute Identifier must be unique, because ToDictionary rejects duplicate
            // keys. Rows with no attribute stay visible. When the tool is locked, rows marked
            // engineering-only are hidden, so SerialNumber disappears while "Engine Hours (FP)"
            // remains. When unlocked, every row is shown.
            foreach (DataGridViewRow aRow in this.dataGridViewID.Rows)
                if (engineeringAttribs.ContainsKey(aRow.Tag))
                    aRow.Visible = WebTool.Instance.ToolLocked ? !engineeringAttribs[aRow.Tag].EngineeringOnly : true;
        }

        /// <summary>
        /// Engineering rows are added once, at load. Their order (boot, appli, calib, calib naming,
        /// enghour) must match grid indexes 0 to 4 in LoadFingerPrintRecordToGrid.
        /// </summary>
        private void ECUIDScreen_Load(object sender, EventArgs e)
        {
            // populate engineering grid with parameter names (hard coded!)
            dataGridViewEngID.Rows.Add(new object[] { "fp_boot_blif_cu", ECUID_INVALIDATA });
            dataGridViewEngID.Rows.Add(new object[] { "fp_appli_blif_cu", ECUID_INVALIDATA });
            dataGridViewEngID.Rows.Add(new object[] { "fp_calib_blif_cu", ECUID_INVALIDATA });
            dataGridViewEngID.Rows.Add(new object[] { "fp_calib_naming_blif_cu", ECUID_INVALIDATA });
            dataGridViewEngID.Rows.Add(new object[] { "fp_enghour_blif_cu", ECUID_INVALIDATA });

            // flip items in domainUpDownRecNum (service mode we want to see last info generated)
            domainUpDownRecNum.Items.Reverse();

            // preallocate FP items (NOTE: only initializes static items)
            this._fingerPrint = new FingerPrintRecord[20];

            // The engineering tab and the ECU ID save button are passed to LockControl, and
            // OnToolLockStateChanged shows or hides the controls listed in LockedControls.
            LockControl(this.tabPageEngECUID);
            LockControl(this.buttonSave_ECUID);
        }
        
        private void RefreshECUID()
        {
            // clear read items and populate items not requiring request
            ECUIDRefreshBegin();

            // New records each run, so a field that fails to read cannot keep data from an earlier
            // refresh.
            for (int i = 0; i < _fingerPrint.Length; i++)
                _fingerPrint[i] = new FingerPrintRecord();
            
            // fill item in grid (handle any possible exceptions)
            PutIdItemInGrid(WebTool.ECUIDItem.CalibrationID, 0, filter: false, process: (byte[] value) =>
            {
                return WebTool.Instance.ConvertCalibrationIdToString(value);
            });
            PutIdItemInGrid(WebTool.ECUIDItem.NVMYProgDate, 1, filter: false, process: (byte[] value) =>
            {
                // The raw date is converted to local time and shown as the long date followed by
                // the long time.
                DateTime dt = WebTool.Instance.ConvertRawProgrammingDate(value).ToLocalTime();
                return dt.ToLongDateString()+" "+dt.ToLongTimeString();
            });
            PutIdItemInGrid(WebTool.ECUIDItem.SerialNumber, 2);
            // Filtering is off for this item. The raw bytes are shown in hex, so 0x00 or 0xFF
            // bytes still appear.
            PutIdItemInGrid(WebTool.ECUIDItem.NVMYProgStationOrganization, 3, filter: false, process: (byte[] value) =>
            {
                return value.ToHexString();
            }, filterBytes: new byte[]{0x00, 0xFF});
            PutIdItemInGrid(WebTool.ECUIDItem.NVMYVin, 4);
            PutIdItemInGrid(WebTool.ECUIDItem.MainHWNumber, 5);
            PutIdItemInGrid(WebTool.ECUIDItem.SAMNameECU, 6);
            PutIdItemInGrid(WebTool.ECUIDItem.EngineHours, 7, filter: false, process: (byte[] value) =>
            {
                // The first two bytes form a big-endian count in tenths of an hour. For example,
                // 0x01 0x2C gives 300, times 0.1 gives 30, shown as "30.00". A reply shorter than
                // two bytes throws, and PutItemInGrid then shows "NA".
                return ((UInt16)((value[0] << 8) + value[1]) * 0.1f).ToString("0.00");
            });
            // This row is not read through RequestECUId, so it calls PutItemInGrid directly with
            // its own read.
            PutItemInGrid(8, () =>
            {
                return WebTool.Instance.ReadFpEngineHours(1000).ToString("0.00");
            });

            // engineering items

            // collect all finger print parameters (though they relate the same data)
            ReadFingerPrintItem(WebTool.ECUIDItem.FpAppliBlifCu);
            // Every fingerprint item is read before the grid is filled, because one reply can span
            // several records.
            ReadFingerPrintItem(WebTool.ECUIDItem.FpBootBlifCu);
            ReadFingerPrintItem(WebTool.ECUIDItem.FpCalibBlifCu);
            ReadFingerPrintItem(WebTool.ECUIDItem.FpCalibNamingBlifCu);
            ReadFingerPrintItem(WebTool.ECUIDItem.FpEnghourBlifCu);

            // put the finger print into the grid
            LoadFingerPrintRecordToGrid(0);

            // Must run even when reads fail. Each read above catches its own exceptions, so
            // control always reaches this call and the screen is re-enabled.
            ECUIDRefreshComplete();
        }

        /// <summary>
        /// With filter on (the default), any 0x00 or 0xFF byte in the reply makes the cell "Empty".
        /// Otherwise the reply is passed to process if one is given, or decoded as ASCII. A null
        /// reply returns null, which PutItemInGrid shows as "NA".
        /// </summary>
        private void PutIdItemInGrid(WebTool.ECUIDItem item, int gridIndex, bool filter = true, Func<byte[], string> process = null, params byte[] filterBytes)
        {
            this.PutItemInGrid(gridIndex, () =>
            {
                byte[] value = WebTool.Instance.RequestECUId(item, ECUID_NUMRETRIES, ECUID_TIMEOUT);
                // Every raw reply, null included, is traced before any filtering.
                LogECUIDItem(item, value);

                if (value == null)
                    return null;
                else if (filter && value.ContainsOneOf(new byte[] { 0x00, 0xFF }))
                    return ECUID_INVALIDATA;
                else if (process != null)
                    return process(value);
                else
                    return Encoding.ASCII.GetString(value);
            });
        }

        /// <summary>
        /// getItem runs on the calling worker thread. Only the cell write is marshalled to the UI.
        /// Any exception from getItem is logged at debug level and leaves item null, so the cell
        /// shows "NA" instead of aborting the refresh.
        /// </summary>
        private void PutItemInGrid(int gridIndex, Func<string> getItem)
        {
            string item = null;

            try
            {
                item = getItem();
            }
            catch (Exception e)
            {
                Program.Log.DebugException("Error placing ECU ID item in grid.", e);
            }

            this.Invoke(() =>
            {
                // Restores the colour saved by ECUIDRefreshBegin, so a cell turns from grey to
                // normal as soon as its own value arrives.
                dataGridViewID["ItemValue", gridIndex].Style.ForeColor = GetCellProperty(dataGridViewID["ItemValue", gridIndex], "ForeColor");

                if (item == null)
                    dataGridViewID["ItemValue", gridIndex].Value = ECUID_NODATA;
                else
                    dataGridViewID["ItemValue", gridIndex].Value = item;
            });
        }

        private void ReadFingerPrintItem(WebTool.ECUIDItem item)
        {
            byte[] data = null;
            // Declared outside the try so the catch knows how many records were copied before the
            // failure.
            int i = 0;
            try
            {
                // read item
                data = WebTool.Instance.RequestECUId(item, ECUID_NUMRETRIES, ECUID_TIMEOUT);

                // place into position (FP item) in finger print
                var recordSize = this._fingerPrint[0][item].Length;  // find out how many bytes we are reading for the fp item (since item can be larger than a record)
                // Items larger than one record are split evenly across consecutive records: record
                // i takes bytes [i*recordSize, (i+1)*recordSize) of the reply. A short or null
                // reply throws inside the copy; the exception is logged, and the records not yet
                // filled lose the item, so the grid shows them as no data.
                var numberOfRecords = FingerPrintRecord.GetNumberOfRecordsForItem(item);
                for (i = 0; i < numberOfRecords; i++)
                    Array.Copy(data, i * recordSize, this._fingerPrint[i][item], 0, recordSize);
            }
            catch (Exception e)
            {
                Program.Log.DebugException("Error reading finger print item " + item + ".", e);
                // Starts at the first record not yet copied and clears only that record and the
                // ones after it.
                for (; i < FingerPrintRecord.GetNumberOfRecordsForItem(item); i++)
                    this._fingerPrint[i][item] = null;
            }
        }

        /// <summary>
        /// This function writes finger print items to the engineering grid 
        /// </summary>
        /// <param name="gridIndex">The grid index we are writing to</param>
        /// <param name="record">The record number of the Finger Print</param>
        /// <param name="item">Which item within the record</param>
        private void PutFingerPrintItemInGrid(int gridIndex, int record, WebTool.ECUIDItem item)
        {
            // Guards against record numbers above the array. The spinner callers pass 0 to 19.
            if (record >= this._fingerPrint.Length)
                return;

            this.Invoke(() =>
            {
                // Slots are null until the first refresh, and an item is null after a failed read.
                // Both cases show "NA".
                if (this._fingerPrint[record] != null && this._fingerPrint[record][item] != null)
                    dataGridViewEngID["EngItemValue", gridIndex].Value = this._fingerPrint[record][item].ToHexString();
                else
                    dataGridViewEngID["EngItemValue", gridIndex].Value = ECUID_NODATA;
            });
        }

        private void domainUpDownRecNum_Validating(object sender, CancelEventArgs e)
        {
            ValidateDomainUpDownRecNum();
        }

        private void domainUpDownRecNum_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter applies the typed text immediately, without waiting for focus to leave.
            if (e.KeyChar == (char)Keys.Return)
                this.ValidateDomainUpDownRecNum();
        }

        /// <summary>
        /// Accepts text of the form "Record #n", case-insensitively. The spinner is in reverse
        /// order, so n maps to index Count - n: with 20 entries, "Record #1" gives index 19 and
        /// "Record #20" gives index 0. Text that fails the prefix check, fails to parse or exceeds
        /// the count is replaced by the entry at the index stored in Tag.
        /// </summary>
        private void ValidateDomainUpDownRecNum()
        {
            if (String.Compare(this.domainUpDownRecNum.Text, 0, "Record #", 0, 8, true) == 0)
            {
                try
                {
                    // attempt to parse
                    int record = Convert.ToInt32(this.domainUpDownRecNum.Text.Substring(8, this.domainUpDownRecNum.Text.Length - 8));

                    // check for errors
                    if (record <= this.domainUpDownRecNum.Items.Count)
                    {
                        // valid record, use last count and subtract from max count to correlate with the field entry
                        this.domainUpDownRecNum.SelectedIndex = this.domainUpDownRecNum.Items.Count - record;
                    }
                    else
                    {
                        // error, record does not exist, revert to last known good use stored tag
                        this.domainUpDownRecNum.Text = (string)this.domainUpDownRecNum.Items[(int)this.domainUpDownRecNum.Tag];
                    }
                }
                catch (Exception)
                {
                    // error parsing, revert to last known good use stored tag
                    this.domainUpDownRecNum.Text = (string)this.domainUpDownRecNum.Items[(int)this.domainUpDownRecNum.Tag];
                }
            }
            else
            {
                // error, no text, revert to last known good use stored tag
                this.domainUpDownRecNum.Text = (string)this.domainUpDownRecNum.Items[(int)this.domainUpDownRecNum.Tag];
            }

            // last known good
            if (this.domainUpDownRecNum.SelectedIndex >= 0)
                this.domainUpDownRecNum.Tag = this.domainUpDownRecNum.SelectedIndex;
        }

        private void buttonSave_ECUID_Click(object sender, EventArgs e)
        {
            SaveECUID();
        }

        /// <summary>
        /// Both tabs share one save routine, so the engineering tab writes the same file content as
        /// the ECU ID tab.
        /// </summary>
        private void buttonSave_eng_Click(object sender, EventArgs e)
        {
            SaveECUID();
        }

        private void buttonPrint_Click(object sender, EventArgs e)
        {
            PrintEcuIdReport();
        }

        private void buttonPrint_eng_Click(object sender, EventArgs e)
        {
            PrintEcuIdReport();
        }

        /// <summary>
        /// Both print buttons print the same "EcuIdReport" entry. Its refresh flags are set before
        /// every print, and a failure is both logged and shown to the user.
        /// </summary>
        private void PrintEcuIdReport()
        {
            try
            {
                WebTool.Instance.Reports["EcuIdReport"].DisableScreenOnRefresh = true;
                WebTool.Instance.Reports["EcuIdReport"].DisplayReportNameOnRefresh = true;
                ReportManager.PrintReport(WebTool.Instance.Reports["EcuIdReport"]);
            }
            catch (Exception e)
            {
                Program.Log.ErrorException("An error has occurred while printing the report.", e);
                PRIVIVANMessageBox.Show("An error has occurred while printing the report. <br /><hr /><span style=\"color:maroon;font-style:italic;font-weight:bold\">" + e.Message + "</span>", PRIVIVANMessageBox.PRIVIVANMessageBoxButton.Ok);
            }
        }

        /// <summary>
        /// The dialog runs on the UI thread. ECUIDSaver.Save runs on a pool thread, and the screen
        /// and navigation stay disabled until onSaveFinished re-enables them through Invoke.
        /// </summary>
        private void SaveECUID()
        {
            saveFileDialog1.Filter = "Text File (*.txt)|*.txt|All Files (*.*)|*.*";
            saveFileDialog1.FileName = "ECUID_Report";
            if (saveFileDialog1.ShowDialog() != DialogResult.OK)
                return;

            // lock out screen
            MainForm.Instance.SetScreenEnabled(false);

            // write screen feedback
            MainForm.Instance.ShowStatusMessage("Saving ECU ID");
            MainForm.Instance.EnableStatusProgressBar(true);
            MainForm.Instance.SetNavigationEnabled(false);

            // Captured by both closures. The worker sets it in its catch before the finally runs
            // onSaveFinished, so the message box reads the outcome of this save.
            Exception saveError = null;
            Action onSaveFinished = new Action(() =>
            {
                this.Invoke(() =>
                {
                    MessageBox.Show(saveError == null ? "ECU ID Saved Successfully Saved" : "The ECU ID could not be saved: " + saveError.Message);

                    // reset screen
                    MainForm.Instance.SetScreenEnabled(true);
                    MainForm.Instance.SetNavigationEnabled(true);
                    MainForm.Instance.ShowStatusMessage("");
                    MainForm.Instance.EnableStatusProgressBar(false);
                });
            });

            // save in thread
            ThreadPool.QueueUserWorkItem((state) =>
            {
                try
                {
                    // save
                    ECUIDSaver.Save(saveFileDialog1.FileName);
                }
                catch(Exception ex)
                {
                    Program.Log.ErrorException("Failed to save the ECU ID.", ex);
                    saveError = ex;
                }
                finally
                {
                    // Runs on success and failure alike, so the screen is always unlocked.
                    onSaveFinished();
                }
            });
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            ThreadPool.QueueUserWorkItem((state) => { this.RefreshECUID(); });
        }

        /// <summary>
        /// Grid indexes 0 to 4 must match the row order added in ECUIDScreen_Load.
        /// </summary>
        private void LoadFingerPrintRecordToGrid(int record)
        {
            PutFingerPrintItemInGrid(0, record, WebTool.ECUIDItem.FpBootBlifCu);
            PutFingerPrintItemInGrid(1, record, WebTool.ECUIDItem.FpAppliBlifCu);
            PutFingerPrintItemInGrid(2, record, WebTool.ECUIDItem.FpCalibBlifCu);
            PutFingerPrintItemInGrid(3, record, WebTool.ECUIDItem.FpCalibNamingBlifCu);
            PutFingerPrintItemInGrid(4, record, WebTool.ECUIDItem.FpEnghourBlifCu);
        }

        private void domainUpDownRecNum_SelectedItemChanged(object sender, EventArgs e)
        {
            // just fill grid if selection is valid
            try
            {
                // Takes the number after the eight-character "Record #" prefix and converts it to
                // a zero-based record: "Record #5" gives record 4. Text that does not parse
                // throws, and the empty catch leaves the grid unchanged.
                int record = Convert.ToInt32(this.domainUpDownRecNum.Text.Substring(8, this.domainUpDownRecNum.Text.Length - 8)) - 1;

                // load selected FP record data
                LoadFingerPrintRecordToGrid(record);
            }
            catch (Exception) { }


        }

        private void buttonRefresh_eng_Click(object sender, EventArgs e)
        {
            ThreadPool.QueueUserWorkItem((state) => { this.RefreshECUID(); });
        }

        /// <summary>
        /// Writes each byte as two hex digits followed by a space. For example, bytes 0x12 and 0xAB
        /// log as "CalibrationID=12 AB ", and a null reply logs as "{null}".
        /// </summary>
        private void LogECUIDItem(WebTool.ECUIDItem item, byte[] value)
        {
            StringBuilder data = new StringBuilder();
            if (value == null)
                data.Append("{null}");
            else
                foreach (byte b in value)
                    data.Append(b.ToString("X2") + " ");

            Program.Log.Trace(item.ToString() + "=" + data.ToString());
        }

        /// <summary>
        /// This function de-selects the selected row as different tab pages are selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewID_SelectionChanged(object sender, EventArgs e)
        {
            // remove event to prevent segfault
            dataGridViewID.SelectionChanged -= dataGridViewID_SelectionChanged;
            // The handler is detached while clearing, so the SelectionChanged raised by
            // ClearSelection does not call this handler again. The finally re-attaches it even if
            // clearing throws. As a result, rows never stay selected.
            try
            {
                // clear selection
                dataGridViewID.ClearSelection();
            }
            finally
            {
                // set event back
                dataGridViewID.SelectionChanged += dataGridViewID_SelectionChanged;
            }
        }

        /// <summary>
        /// This function de-selects the selected row as different tab pages are selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewEngID_SelectionChanged(object sender, EventArgs e)
        {
            // remove event to prevent segfault
            dataGridViewEngID.SelectionChanged -= dataGridViewEngID_SelectionChanged;
            // Same detach, clear and re-attach pattern as dataGridViewID_SelectionChanged, applied
            // to the engineering grid.
            try
            {
                // clear selection
                dataGridViewEngID.ClearSelection();
            }
            finally
            {
                // set event back
                dataGridViewEngID.SelectionChanged += dataGridViewEngID_SelectionChanged;
            }
        }

        /// <summary>
        /// Reads back a colour saved by ECUIDRefreshBegin. If the cell's Tag is not that
        /// dictionary, or the key is missing, this throws, so callers must run after the refresh
        /// has begun.
        /// </summary>
        private Color GetCellProperty(DataGridViewCell cell, string property)
        {
            return (cell.Tag as Dictionary<string, Color>)[property];
        }
    }
}
