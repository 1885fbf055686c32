/*
 * Shows a filtered list of Platform records in a data grid. It paints icons into the last-action
 * and connection-status columns and offers context-menu actions to view a platform's password,
 * delete platforms or move them to the managed state. Init sets the sort state from the filter,
 * registers the actions and calls RefreshItem. RefreshItem loads records through
 * PlatformTableModel into the scratch list tempPlatforms, sorts them and copies them into the
 * Platforms BindingList, which the grid shows through a BindingSource. Header clicks re-sort that
 * same list in place, and selection changes pass a detail control to the notifier callback. The
 * column indices used for icon painting are static and are only found when the header cells are
 * painted.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.ComponentModel;
using System.Security;
using SylaVex.DatabaseObjects;
using System.IO;
using SylaVex.Model;
using SylaVex.Controls;
using SylaVex.Utils;
using ScsStrings.Properties;
using AMT_SW_GUI;
using Gui.Forms;
using Gui.Properties;

namespace Gui.Utils
{
    public class PlatformDGV : ConsoleDGV
    {
        #region Public Actions
        /// <summary>
        /// Created only when WMIManager.EditorMeForStatus.LoggedIn is true, so it can be null,
        /// which is why every use checks for null first.
        /// </summary>
        private ActionItem GetPassword;
        /// <summary>
        /// Created under the same login condition as GetPassword and bound to the Delete key, so it
        /// is null when no one is logged in.
        /// </summary>
        private ActionItem DeleteAMT;
        /// <summary>
        /// Always created in Init. OnCellMouseEnter therefore uses it without a null check and
        /// shows or hides it to match the managed state of the row under the mouse.
        /// </summary>
        private ActionItem MoveToManaged;
        #endregion

        #region Properties
        /// <summary>
        /// Holds the SQL filter and sort text used by RefreshItem. Assigning this field directly
        /// does not reload the grid, while assigning through the PlatformFilter property does.
        /// </summary>
        public PlatformFilter Filter = null;

        /// <summary>
        /// Tempmorary system list used in operations.
        /// </summary>
        private List<Platform> tempPlatforms;

        /// <summary>
        /// Platform Filter
        /// </summary>
        public PlatformFilter PlatformFilter
        {
            get { return Filter; }
            // Reloads at once, so every assignment queries the database again with the new filter.
            set { Filter = value; RefreshItem(null, null);  }
        }

        /// <summary>
        /// Reentrancy flag for RefreshItem. It is read and written only inside lock(LockObject), so
        /// a call that finds it set returns at once instead of waiting.
        /// </summary>
        private bool inUse = false;
        /// <summary>
        /// Receives the detail control for the selected platform, or null to clear it. The
        /// single-filter constructor never sets it, and currUUID only becomes non-empty when this
        /// is non-null, so the unchecked notifier(null) call in ConsoleDGV_SelectionChanged is
        /// reached only when a notifier exists.
        /// </summary>
        private NotifyMe notifier;
        /// <summary>
        /// Default sort column. updateSort() uses it when the filter supplies its own SQL sort, and
        /// RefreshItem uses it as the fallback column when no header shows a sort glyph.
        /// </summary>
        private const int columnIndex = 1;

        /// <summary>
        /// Grid index of the last-action column, or -1 while unknown. It is static, so every
        /// PlatformDGV instance shares the value, and it is set only when that header cell is
        /// painted.
        /// </summary>
        private static int confLastActionColumn = -1;
        /// <summary>
        /// Grid index of the connection-status column, with the same -1 convention and the same
        /// sharing across instances as confLastActionColumn.
        /// </summary>
        private static int connStatusColumn = -1;

        /// <summary>
        /// Passed with fileFormat to PlatformTableModel.GetAllPlatforms on every load. Only the
        /// first constructor sets it, so it stays null otherwise.
        /// </summary>
        private string tmpCsvFilePath;
        /// <summary>
        /// export to csv supporting file path
        /// </summary>
        public string TmpCsvFilePath
        {
            get { return tmpCsvFilePath; }
            set { tmpCsvFilePath = value; }
        }

        /// <summary>
        /// UUID of the platform whose detail control was last sent to the notifier. Null or empty
        /// means no detail is shown, and RefreshItem empties it to force a rebuild after a reload.
        /// </summary>
        private string currUUID = null;
        #region File Format
        /// <summary>
        /// Export format handed to GetAllPlatforms together with TmpCsvFilePath. It defaults to
        /// Excel.
        /// </summary>
        private PlatformTableModel.FileFormat fileFormat = PlatformTableModel.FileFormat.Excel;
        public PlatformTableModel.FileFormat SelectedFileFormat
        {
            get { return fileFormat; }
            set { fileFormat = value; }
        }
        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// Takes a custom column set and an optional export path. filter must not be null, because
        /// Init reads filter.SQLSort straight away.
        /// </summary>
        public PlatformDGV(PlatformFilter filter, NotifyMe func, NotifyOfError refreshErrorFunc, SelectedColumn[] selectedColumns, string tmpCsvFilePath = null)
            : base(null, selectedColumns, refreshErrorFunc)
        {
            InitializeComponent();
            Init(filter);
            this.notifier = func;
            this.tmpCsvFilePath = tmpCsvFilePath;
        }
        /// <summary>
        /// Uses the standard platform column set and no export path.
        /// </summary>
        public PlatformDGV(PlatformFilter filter, NotifyMe func, NotifyOfError refreshErrorFunc)
            : base(null, SelectedColumn.PlatformsColumns, refreshErrorFunc)
        {
            InitializeComponent();
            Init(filter);
            this.notifier = func;
        }
        /// <summary>
        /// Builds a grid with no detail notifier and no error callback, so refresh errors are not
        /// passed on and selection changes produce no detail control.
        /// </summary>
        public PlatformDGV(PlatformFilter filter)
            : base(null, SelectedColumn.PlatformsColumns, null)
        {
            InitializeComponent();
            Init(filter);
        }
        #endregion

        #region Init

        /// <summary>
        /// Bound once through a BindingSource in Init. Sorting and reloading clear and refill this
        /// same list instead of replacing it, so the binding stays valid. As a field initializer it
        /// exists before Init runs.
        /// </summary>
        private BindingList<Platform> Platforms = new BindingList<Platform>();
        /// <summary>
        /// Guards only the test-and-set of inUse; the load itself runs outside the lock.
        /// </summary>
        private Object LockObject = new Object();

        /// <summary>
        /// The order matters. The sort state must be set before SortPlatforms and RefreshItem use
        /// sortedColumn and the Platform sort flags, and the list is filled before the
        /// BindingSource is attached.
        /// </summary>
        private void Init(PlatformFilter filter)
        {
            this.RequireRefresh = true;
            this.Filter = filter;
            // With no SQL sort, column 0 gets a toggled direction through updateSort(int).
            // Otherwise the direction is parsed from the SQL text and shown on column 1.
            if (string.IsNullOrEmpty(filter.SQLSort)) { updateSort(0); }
            else { updateSort(); }
            
            tempPlatforms = new List<Platform>();
            // Platforms is still empty here, so the call reorders nothing. Its effect is to pass
            // the sorted column's header text to Platform.setColumn before the first load sorts.
            SortPlatforms(sortedColumn);

            this.CellPainting += new DataGridViewCellPaintingEventHandler(Platform_DataGridView_CellPainting);

            //Context Menu
            if (WMIManager.EditorMeForStatus.LoggedIn)
            {
                GetPassword = AddActionInternal(
                   Localised.Get_Configured_Password,
                   null,
                   Keys.None,
                   new EventHandler(GetPlatformPassword)
                   , false, true, false, null
                   );
                DeleteAMT = AddActionInternal(
                    Localised.OPERATION_PLATFORM_DELETE,
                   null,
                   Keys.Delete,
                   new EventHandler(DeleteItem)
                   , false, true, false, null
                   );
            }

            MoveToManaged = AddActionInternal(
                Localised.Move_to_Managed_State,
               null,
               Keys.None,
               new EventHandler(MoveAmtToManaged)
               , false, true, false, null
               );
            
            this.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(PlatformDGV_ColumnHeaderMouseClick);

            // Loads data only if the base grid's selectedDGV flag is set. Otherwise only the
            // profile check and the sort glyph restore run.
            RefreshItem(null, null);
            BindingSource bindingSource = new BindingSource() { DataSource = Platforms };
            AutoGenerateColumns = false;
            DataSource = bindingSource;
            editing = false;

            // Stays disabled until exactly one configured platform is selected.
            if (GetPassword != null)
            {
                GetPassword.Enabled = false;
            }
        }
        /// <summary>
        /// Does two jobs. Header cells (row -1) record which grid columns hold last action and
        /// connection status by matching their text to the localised titles. Body cells in those
        /// columns are then painted by hand with background, text and icon. Body painting therefore
        /// depends on the headers having been painted first.
        /// </summary>
        void Platform_DataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                //Changed the font of status from configured to unconfigured
                #region Font Changing
                if (confLastActionColumn == e.ColumnIndex || connStatusColumn == e.ColumnIndex)
                {
                    // Custom painting, and e.Handled, happen only when the cell has a value and at
                    // least one row is selected. Otherwise the grid paints the cell the default
                    // way.
                    if (e.Value != null && this.SelectedRows.Count > 0)
                    {
                        e.Handled = true;
                        Image img = Resources.SystemConfigured;
                        Icon connectionIcon = Resources.scs_platforms_connected;
                        String value = e.Value.ToString();
                        Font font = new Font(e.CellStyle.Font, e.CellStyle.Font.Style);
                        // Both images and text start 3 pixels in from the cell's left edge.
                        int imgInitX = e.CellBounds.X + 3;
                        // Centres the text vertically. For example, a 22-pixel cell with a
                        // 15-pixel font gives Y plus 3.
                        int imgInitY = imgInitY = e.CellBounds.Y + (e.CellBounds.Height - font.Height) / 2;

                        // Treats the selection as one contiguous block that starts at the lower of
                        // the first and last selected row indices. For example, with rows 4 to 6
                        // selected, startRow is 4 and rows 4, 5 and 6 use the selection colours.
                        int startRow = Math.Min(this.SelectedRows[0].Index, this.SelectedRows[this.SelectedRows.Count - 1].Index);

                        if (startRow <= e.RowIndex && e.RowIndex < startRow + this.SelectedRows.Count)
                        {
                            // The text is offset by 1.5 times the width of SystemConfigured,
                            // whatever icon is drawn later. A 16-pixel image puts the text at 3 +
                            // 24 = 27 pixels.
                            e.Graphics.FillRectangle(new SolidBrush(e.CellStyle.SelectionBackColor), e.CellBounds);
                            e.Graphics.DrawString(value, new Font(e.CellStyle.Font, e.CellStyle.Font.Style), new SolidBrush(e.CellStyle.SelectionForeColor), imgInitX + (float)(img.Width * 1.5), imgInitY);
                        }
                        else
                        {
                            e.Graphics.FillRectangle(new SolidBrush(e.CellStyle.BackColor), e.CellBounds);
                            e.Graphics.DrawString(value, new Font(e.CellStyle.Font, e.CellStyle.Font.Style), new SolidBrush(e.CellStyle.ForeColor), imgInitX + (float)(img.Width * 1.5), imgInitY);
                        }

                        // Status values carry the IMG_COLUMN_SPACING suffix, so each comparison
                        // adds it to the localised status. A value that matches none of them keeps
                        // the SystemConfigured image.
                        if (confLastActionColumn == e.ColumnIndex)
                        {
                            if (value == Localised.PLATFORM_STATUS_UNCONFIGURED + Localised.IMG_COLUMN_SPACING)
                            {
                                img = Resources.SystemUnConfigured;
                            }
                            else if (value == Localised.PLATFORM_STATUS_CONFIGURATION_FAILED + Localised.IMG_COLUMN_SPACING)
                            {
                                img = Resources.SystemUnconfiguration_Failedl;
                            }
                            else if (value == Localised.PLATFORM_STATUS_CONFIGURATION_PENDING + Localised.IMG_COLUMN_SPACING)
                            {
                                img = Resources.SystemPending_Unconfiguration;
                            }
                            else if (value == Localised.PLATFORM_STATUS_CONFIGURATION_UPDATE_PENDING + Localised.IMG_COLUMN_SPACING)
                            {
                                img = Resources.SystemPending_Configuration;
                            }
                            else if (value == Localised.PLATFORM_STATUS_CONFIGURATION_UPDATE_FAILED + Localised.IMG_COLUMN_SPACING)
                            {
                                img = Resources.SystemConfigurationFailed;
                            }
                            else if (value == Localised.PLATFORM_STATUS_MISSING_DATA + Localised.IMG_COLUMN_SPACING)
                            {
                                img = Resources.SystemMissing_2;
                            }
                            else if (value == Localised.PLATFORM_STATUS_UNCONFIGURATION_FAILED + Localised.IMG_COLUMN_SPACING)
                            {
                                img = Resources.SystemConfigurationFailed;
                            }
                            else if (value == Localised.PLATFORM_STATUS_UNCONFIGURATION_PENDING + Localised.IMG_COLUMN_SPACING)
                            {
                                img = Resources.SystemPending_Configuration;
                            }
                            else if (value == Localised.UNKNOWN + Localised.IMG_COLUMN_SPACING)
                            {
                                img = Resources.SystemUnknown;
                            }
                            else if (value == Localised.PLATFORM_STATUS_HELLO_PENDING + Localised.IMG_COLUMN_SPACING)
                            {
                                img = Resources.SystemUnknown;
                            }
                            else if (value == Localised.PLATFORM_STATUS_FQDN_IN_USE + Localised.IMG_COLUMN_SPACING)
                            {
                                img = Resources.SystemMissing_2;
                            }
                            else if (value == Localised.CONFIG_SCRIPT_FAILED + Localised.IMG_COLUMN_SPACING)
                            {
                                img = Resources.SystemConfigurationFailed;
                            }
                            else if (value == Localised.CONN_CHECK_FAILED + Localised.IMG_COLUMN_SPACING)
                            {
                                img = Resources.SystemConfigurationFailed;
                            }

                            // Centres the chosen status image vertically in the cell, one pixel
                            // higher.
                            e.Graphics.DrawImage(img, imgInitX, e.CellBounds.Y - 1 + (e.CellBounds.Height - img.Size.Height) / 2);
                        }
                        else
                        {
                            // Any value other than the connected label, including unexpected text,
                            // gets the disconnected icon.
                            if (value != Localised.PLATFORM_CONNECTION_CONNECTED + Localised.IMG_COLUMN_SPACING)
                            {
                                connectionIcon = Resources.scs_platforms_disconnected;
                            }
                            e.Graphics.DrawIcon(connectionIcon, imgInitX, e.CellBounds.Y - 1 + (e.CellBounds.Height - img.Size.Height) / 2);
                        }
                    }
                }
                #endregion Font Changing
            }
            else if (e.RowIndex == -1)
            {
                // columnsChanged comes from the base grid. Clearing both indices before reading
                // the headers stops a stale index from a previous layout from painting icons into
                // the wrong column.
                if (columnsChanged)
                {
                    confLastActionColumn = connStatusColumn = -1;
                    columnsChanged = false;
                }

                // Matches the header text exactly. A renamed header or another language string
                // leaves the index at -1, and icons for that column are not drawn.
                if (e.Value != null && e.Value.ToString() == Localised.LAST_ACTION)
                {
                    confLastActionColumn = e.ColumnIndex;
                }
                if (e.Value != null && e.Value.ToString() == Localised.CONNECTION_STATUS)
                {
                    connStatusColumn = e.ColumnIndex;
                }
            }
        }
        #endregion Init
   
        #region Context Menu

        /// <summary>
        /// Only forwards to the base class.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Shows or hides Move to Managed as the mouse passes over rows, so a context menu opened
        /// over a row matches that row's ManagedState.
        /// </summary>
        protected override void OnCellMouseEnter(DataGridViewCellEventArgs e)
        {
            int r = -1;

            base.OnCellMouseEnter(e);

            r = e.RowIndex;
            // Header (-1) and out-of-range indices are ignored before Platforms is indexed.
            if (r < 0 || r > this.RowCount - 1)
            {                
                return;
            }

            // Indexes Platforms by grid row, which holds because the grid is bound straight to
            // this list and sorting reorders the list itself. States other than managed or
            // unmanaged leave visibility as it was.
            if (Platforms[r].ManagedState == Localised.PLATFORM_STATE_MANAGED)
            {
                this.MoveToManaged.Visible = false;
            }

            if (Platforms[r].ManagedState == Localised.PLATFORM_STATE_UNMANAGED)
            {
                this.MoveToManaged.Visible = true;
            }
        }

        protected override void ConsoleDGV_SelectionChanged(object sender, EventArgs e)
        {
            base.ConsoleDGV_SelectionChanged(sender, e);                       

            if (GetPassword != null)
            {
                // Disabled first, then turned back on below only for a single configured platform,
                // so multi-selection and empty selection leave it off.
                GetPassword.Enabled = false; 
            }

            // With no rows, the detail view is cleared once through notifier(null). currUUID is
            // then set to empty so later empty selections do not clear it again.
            if (this.SelectedRows == null || Platforms.Count == 0)
            {
                if (!string.IsNullOrEmpty(currUUID))
                {
                    notifier(null);
                    currUUID = "";
                }
                return;
            }
            // A selection of several rows leaves the detail control and currUUID unchanged.
            if (this.SelectedRows.Count == 1 && this.selectedDGV)
            {
                Platform p = (Platform)this.SelectedRows[0].DataBoundItem;
                if (GetPassword != null) { GetPassword.Enabled = (p != null && p.IsConfigured == true); }

                if (p == null)
                {
                    this.currUUID = String.Empty;
                    return;
                }
                else if (this.notifier != null && this.currUUID != p.UUID)
                {
                    this.currUUID = p.UUID;
                    PlatformItemUserControl puc = new PlatformItemUserControl(p);
                    notifier(puc);                    
                }
            }
        }

        /// <summary>
        /// Called when 'Get Password' menu item is clicked.
        /// Invokes Query form to show the password.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        private void GetPlatformPassword(Object o, EventArgs e)
        {
            // The worker and this method share the args array. Slot 0 holds the password, slot 1
            // the error message and slot 2 the success flag. GetPasswordFunc fills it while the
            // progress window is open, and it is read here after the window closes.
            ProgressFunc pf = new ProgressFunc(GetPasswordFunc);
            String message = String.Empty;
            // A placeholder SecureString that the worker replaces with the real result.
            SecureString pass = SecureStringUtil.String2SecureStr(String.Empty);
            bool ok = false;
            object[] args = new object[] { pass, message, ok };
            DialogResult result;
            using (ProgressWindow progress = new ProgressWindow(pf, args, Localised.GETTING_SYSYTEM_DATA, "", true, false))
            {
                result = ((Form)progress).ShowDialog();
            }
            // When the progress window is cancelled, neither the password nor an error is shown.
            if (result == DialogResult.Cancel)
            {
                return;
            }
            if ((bool)args[2])
            {                
                using (ViewPassword pwd = new ViewPassword((SecureString)args[0]))
                {
                    pwd.ShowDialog();
                }
            }
            else
            {
                MessageManager.ShowErrorMessage(
                    Localised.Failed_to_retrieve_password +
                    "\n" + (string)args[1],
                    Localised.OPERATION_STATE_FAILED);

            }
        }

        private void GetPasswordFunc(BackgroundWorker worker, DoWorkEventArgs e, object[] obj)
        {
            SecureString pass;
            String message;
            // Reads the first selected row. The action is enabled only while exactly one
            // configured platform is selected.
            Platform p = (Platform)this.SelectedRows[0].DataBoundItem;
            // The success flag is stored boxed in slot 2 and unboxed by GetPlatformPassword.
            obj[2] = PlatformTableModel.GetAdminPassword(p, out pass, out message);
            obj[0] = pass;
            obj[1] = message;
        }

        /// <summary>
        /// Called when 'Delete' menu item is clicked.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        protected override void DeleteItem(Object o, EventArgs e)
        {
            // Nothing is deleted unless the user answers Yes.
            if (DialogResult.Yes != MessageManager.ShowQuestionMessage(Localised.Are_you_sure_you_want_to_delete_the_system_s__, Localised.DELETE_CONFIRMATION))
            {
                return;
            }

            SylaVex.Utils.Utils.SetWaitCursor();

            //Create list of platforms
            List<Platform> platforms = new List<Platform>(from row in this.SelectedRows.Cast<DataGridViewRow>()
                                                          select (Platform)row.DataBoundItem);
            // Orders the selection with Platform's own comparison, the same one the grid sort
            // uses, so deletions run in display order.
            platforms.Sort();
            
            //Delete platforms
            foreach (Platform p in platforms)
            {
                string msg;
                // Stops at the first failure. Platforms deleted before it stay deleted, and those
                // after it are not tried.
                if (!PlatformTableModel.DeletePlatform(p.UUID, out msg))
                {
                    MessageManager.ShowErrorMessage(msg, string.Format(Localised.Failed_to_Delete, p.AMTFQDN));
                    break;
                }
            }

            //Refresh list
            RefreshItem(null, null);
            // Selects the first row after the reload, because the deleted rows can no longer be
            // selected.
            if (Rows.Count > 0)
            {
                Rows[0].Selected = true;
            }

            SylaVex.Utils.Utils.SetDefaultCursor();
        }

        /// <summary>
        /// Called when 'Move to Managed' menu item is clicked.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        private void MoveAmtToManaged(Object o, EventArgs e)
        {
            // Unlike delete, this asks for no confirmation. It uses the same ordered loop that
            // stops at the first failure.
            SylaVex.Utils.Utils.SetWaitCursor();

            //Create list of platforms
            List<Platform> platforms = new List<Platform>(from row in this.SelectedRows.Cast<DataGridViewRow>()
                                                          select (Platform)row.DataBoundItem);
            platforms.Sort();           

            //Move platforms to managed
            foreach (Platform p in platforms)
            {
                string msg;
                if (!PlatformTableModel.MovePlatformToManaged(p.UUID, out msg))
                {
                    MessageManager.ShowErrorMessage(msg, Localised.Failed_to_move_system_to_Managed_state + " " + p.AMTFQDN);
                    break;
                }
            }

            //Refresh list
            RefreshItem(null, null);

            SylaVex.Utils.Utils.SetDefaultCursor();
        }
   
        #endregion Context Menu

        #region Sort

        /// <summary>
        /// Each click flips the direction through updateSort, reorders the list and then sets the
        /// glyph that updateSort chose.
        /// </summary>
        private void PlatformDGV_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            //last column is expand  column with no name - do not sort
            if (e.ColumnIndex == this.Columns.Count - 1)
            {
                return;
            }
            updateSort(e.ColumnIndex);
            SortOrder so = SortPlatforms(e.ColumnIndex);
            this.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = so;
        }

        /// <summary>
        /// Copies Platforms into the shared tempPlatforms list, sorts it by the clicked column's
        /// header text and refills Platforms. The caller must have set the direction with
        /// Platform.setDescending first.
        /// </summary>
        private SortOrder SortPlatforms(int i)
        {
            tempPlatforms.Clear();
            foreach (Platform p in Platforms)
            {
                tempPlatforms.Add(p);
            }
            Platform.setColumn(this.Columns[i].HeaderText);
            tempPlatforms.Sort();
            SortOrder sortOrder = this.Columns[i].HeaderCell.SortGlyphDirection;
            Platforms.Clear();
            foreach (Platform p in tempPlatforms)
            {
                Platforms.Add(p);
            }
            return sortOrder;
        }
        /// <summary>
        /// Toggles the direction for a clicked column. It defaults to Descending and becomes
        /// Ascending if that column already shows Descending, or if column 1 is the sorted column
        /// but shows no glyph. A column clicked three times goes Descending, Ascending, Descending.
        /// All other glyphs are cleared.
        /// </summary>
        private void updateSort(int colIndex)
        {
            SortOrder sortOrder = SortOrder.Descending;
            this.Columns[colIndex].SortMode = DataGridViewColumnSortMode.Programmatic;
            if (this.Columns[colIndex].HeaderCell.SortGlyphDirection == SortOrder.Descending
                || sortedColumn == 1 && this.Columns[1].HeaderCell.SortGlyphDirection == SortOrder.None)
            {
                sortOrder = SortOrder.Ascending;
            }
            foreach (DataGridViewColumn column in this.Columns)
            {
                column.HeaderCell.SortGlyphDirection = SortOrder.None;
            }
            Platform.setDescending((sortOrder == SortOrder.Descending));
            this.sortedColumn = colIndex;
            this.sortorder = sortOrder;
            this.Columns[colIndex].HeaderCell.SortGlyphDirection = sortOrder;
        }
        /// <summary>
        /// Derives the direction from the filter's SQL sort text, and the later keyword wins. "Name
        /// ASC" gives asc 4 and desc -1, so Ascending. "A ASC, B DESC" gives Descending. With
        /// neither keyword both values are -1, desc equals max, and the result is Descending.
        /// </summary>
        private void updateSort()
        {
            //set sort Order on IU based on sort order on filter (as received from DB)
            int asc = this.Filter.SQLSort.ToUpper().IndexOf(" ASC");
            int desc = this.Filter.SQLSort.ToUpper().IndexOf(" DESC");
            int max = Math.Max(asc, desc);
            SortOrder sortOrder = desc == max ? SortOrder.Descending : SortOrder.Ascending;
            Platform.setDescending((sortOrder == SortOrder.Descending));
            this.Columns[columnIndex].SortMode = DataGridViewColumnSortMode.Programmatic;
            foreach (DataGridViewColumn column in this.Columns)
            {
                column.HeaderCell.SortGlyphDirection = SortOrder.None;
            }
            this.sortedColumn = columnIndex;
            this.sortorder = sortOrder;
            // The glyph always goes on column 1 here, whatever column the SQL text sorts by.
            this.Columns[sortedColumn].HeaderCell.SortGlyphDirection = this.Columns[columnIndex].HeaderCell.SortGlyphDirection = sortOrder;
        }
        #endregion Sort

        #region Refresh
        /// <summary>
        /// fullCount is the total that GetAllPlatforms reports for the filter. The result is true
        /// once every matching record has a row.
        /// </summary>
        public override bool AllRowsDisplayed()
        {
            return fullCount <= this.RowCount;
        }
        /// <summary>
        /// Event-handler form that shows the wait cursor around the actual refresh.
        /// </summary>
        public override void RefreshItem(object o, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            RefreshItem();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// A nested or concurrent call returns at once while a refresh is running. Every exit path
        /// clears inUse again under the lock.
        /// </summary>
        public override void RefreshItem()
        {
            lock (LockObject)
            {
                if (inUse)
                {
                    return;
                }
                inUse = true;
            }

            string msg, guid = "";
            int selIdx = 0;
            bool needSel = false;

            // Profiles load first. If they fail, the error is reported, the grid is emptied and no
            // platforms are loaded.
            if (!ProfileWMITableModel.GetAllProfiles(Database.Me.WMIProfiles, out msg))
            {
                if (errorNotifier != null)
                {
                    errorNotifier(!string.IsNullOrEmpty(msg), msg);
                }
                Platforms.Clear();
                lock (LockObject)
                {
                    inUse = false;
                }
                return;
            }

            //if only 1 row is selected, keep track of id
            if (this.selectedDGV && this.SelectedRows.Count == 1)
            {
                needSel = true;
                guid = ((Platform)SelectedRows[0].DataBoundItem).UUID;
                selIdx = SelectedRows[0].Index;
            }

            // Notes which column shows a sort glyph before reloading, falling back to column 1, so
            // the glyph can be restored at the end.
            int idx = columnIndex;
            for (int i = 0; i < Columns.Count; i++)
            {
                if (Columns[i].HeaderCell.SortGlyphDirection != SortOrder.None)
                {
                    idx = i;
                    break;
                }
            }

            if (this.selectedDGV)
            {
                //Get all platforms
                bool wasNotRotating = (Cursor.Current != Cursors.WaitCursor);
                Cursor.Current = Cursors.WaitCursor;

                // Fills tempPlatforms by reference using the filter's SQL and the query timeout.
                // It also sets fullCount and any message, and passes the export path and format.
                PlatformTableModel.GetAllPlatforms(ref tempPlatforms,
                    Filter.SQLFilter, Filter.SQLSort,
                    Gui.Properties.Settings.Default.QueryTimeoutSec,
                    out fullCount, out msg, tmpCsvFilePath, this.fileFormat);

                // Sorts again in memory with Platform's comparison, using the column and direction
                // last set through setColumn and setDescending.
                tempPlatforms.Sort();

                Platforms.Clear();
                foreach (Platform p in tempPlatforms)
                {
                    Platforms.Add(p);
                }
                // Stores the load message, which may be empty, as the configuration error.
                Database.Me.SetError(Error.Config, msg);

                //Refresh DGV 
                this.RequireRefresh = false;
                this.AllRowsDisplayed();
                // Disables the actions when the query found no records.
                setContexMenuDisplay();

                //Restore row selection (at the same index or next or previous)
                try
                {
                    // restore selection
                    if (Rows.Count > 0 & needSel)
                    {
                        Rows[0].Selected = false; //force event handler update
                        // Searches outward from the old row index, below and then above, for the
                        // same UUID. With selIdx 5 it checks rows 6, 5, 7, 4, 8, 3 and so on. If
                        // the platform is gone, no row stays selected.
                        int adr = selIdx + 1;
                        int selr = Math.Min(RowCount - 1, selIdx);
                        while (adr < RowCount || selr >= 0)
                        {
                            if (adr < RowCount)
                            {
                                if (guid == ((Platform)Rows[adr].DataBoundItem).UUID)
                                {
                                    Rows[adr].Selected = true;
                                    if (!Rows[adr].Displayed) this.FirstDisplayedCell = Rows[adr].Cells[0];
                                    // Emptying currUUID makes the selection handler rebuild the
                                    // detail control with the reloaded data.
                                    currUUID = "";
                                    ConsoleDGV_SelectionChanged(null, null);
                                    break;
                                }
                                adr++;
                            }
                            if (selr >= 0)
                            {
                                try
                                {
                                    if (guid == ((Platform)Rows[selr].DataBoundItem).UUID)
                                    {
                                        Rows[selr].Selected = true;
                                        if (!Rows[selr].Displayed)
                                            this.FirstDisplayedCell = Rows[selr].Cells[0];
                                        currUUID = "";
                                        ConsoleDGV_SelectionChanged(null, null);
                                        break;
                                    }
                                }
                                catch { }
                                selr--;
                            }
                        }
                    }

                    // An empty result clears the detail view through the selection handler.
                    if (Platforms.Count == 0)
                    {
                        ConsoleDGV_SelectionChanged(null, null);
                    }

                }
                catch { }
                // Restores the cursor only if this method was the one that set it.
                if (wasNotRotating) { Cursor.Current = Cursors.Default; }
                if (errorNotifier != null) { errorNotifier(!string.IsNullOrEmpty(msg), msg); }
            }
            lock (LockObject)
            {
                inUse = false;
            }
            // Runs even when no data was loaded. It puts the current sort direction back on the
            // column noted before the reload.
            Columns[idx].HeaderCell.SortGlyphDirection = sortorder;
        }
        /// <summary>
        /// When the query reported no records, all three actions are disabled. A positive count
        /// leaves their state unchanged.
        /// </summary>
        private void setContexMenuDisplay()
        {
            if (fullCount > 0)
            {
                return;
            }
            if (GetPassword != null)
            { 
               GetPassword.Enabled = false; 
            }
            if (DeleteAMT != null)
            { 
               DeleteAMT.Enabled = false;
            }
            if (MoveToManaged != null)
            { 
               MoveToManaged.Enabled = false;
            }
        }
        #endregion Refresh

        #region Nested type: NotifyMe
        /// <summary>
        /// Receives a PlatformItemUserControl for the selected platform, or null to clear the
        /// detail view.
        /// </summary>
        public delegate void NotifyMe(UserControl form);
        #endregion


        /// <summary>
        /// Work run by ProgressWindow on a BackgroundWorker. Results come back through the shared
        /// obj array, not a return value.
        /// </summary>
        private delegate void ProgressFunc(BackgroundWorker worker, DoWorkEventArgs e, object[] obj);

        /// <summary>
        /// Wraps no property settings; it only brackets the control in BeginInit/EndInit and
        /// SuspendLayout/ResumeLayout.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // PlatformDGV
            // 
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
