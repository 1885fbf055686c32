/*
 * Shows the job items returned by a SQL filter, keeps them sorted, and tells a listener which
 * platform is selected. Fetched items go into tempJobs, a list ordered by List.Sort through a
 * column and direction set statically on JobItem. That list is then copied into the bound list
 * jobs. A header click changes the sort direction glyphs and re-sorts tempJobs in memory, with no
 * new query. RefreshItem runs the query again, skips the call if a refresh is already in progress,
 * and restores a single selection by UUID. A single selection also loads the matching Platform and
 * passes a PlatformItemUserControl to the notifier.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using SylaVex.DatabaseObjects;
using SylaVex.Model;
using System;
using Gui.Forms;

namespace Gui.Utils {
    public class JobItemsDGV : ConsoleDGV {

        // Model collections
        private BindingList<JobItem> jobs = new BindingList<JobItem>();
        /// <summary>
        /// An empty or null filter makes RefreshItem clear the grid instead of querying.
        /// </summary>
        public string SQLFilter;
        /// <summary>
        /// Column 1 is the default sort column, used when the filter is empty and whenever the sort
        /// comes from the filter text.
        /// </summary>
        private const int columnIndex = 1;
        /// <summary>
        /// Guarded by LockObject; a refresh that finds it set returns at once instead of waiting.
        /// </summary>
        private bool inUse = false;
        private NotifyMe notifier;
        /// <summary>
        /// Sorted copy of the fetched items; GetJobItems fills it by ref during a refresh, and
        /// sorting rebuilds jobs from it.
        /// </summary>
        private List<JobItem> tempJobs;
        private object LockObject = new object();
        public JobItemsDGV(string filter, bool allowDelete, NotifyMe func, NotifyOfError errorFunc)
            : base(null, SelectedColumn.JobItemColumns, errorFunc) {
            //component setup
            InitializeComponent();
            Init(filter,allowDelete);
            notifier = func;
        }
        private void Init(string filter, bool allowDelete) {
            // Set before the first RefreshItem so that the initial load counts as outstanding.
            RequireRefresh = true;
            SQLFilter = filter;
            if (allowDelete) {
                AddDeleteAction(ScsStrings.Properties.Localised.Delete_Item_from_List);
            }
            //refresh item to fetch initial data
            RefreshItem(null, null);
            //set up data source
            BindingSource bindingSource = new BindingSource();
            bindingSource.DataSource = jobs;
            AutoGenerateColumns = false;
            
            DataSource = bindingSource;
            editing = false;
            // With no filter, column 1 starts with the toggle logic; otherwise the initial
            // direction is read from the filter's ASC or DESC text.
            if (string.IsNullOrEmpty(filter))
            {
                updateSort(columnIndex);
            }
            else
            {
                updateSort();
            }
            tempJobs = new List<JobItem>();
            // Applies the chosen comparison to tempJobs and copies the result into the bound list.
            SortJobItems(sortedColumn);
            ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(JobDGV_ColumnHeaderMouseClick);
        }
        private void JobDGV_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Clicks on the last column are ignored and leave the current sort as it is.
            if (e.ColumnIndex == this.Columns.Count-1)
                return;
            updateSort(e.ColumnIndex);
            SortOrder tempsortOrder = SortJobItems(e.ColumnIndex);
            
            Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = tempsortOrder;
        }
        private SortOrder SortJobItems(int i)
        {
            // The comparison is chosen by header text, so JobItem must recognise the column's
            // caption.
            JobItem.setColumn(Columns[i].HeaderText);
            tempJobs.Sort();
            // Returns the glyph that updateSort has already set, so the caller can apply it again
            // to the header.
            SortOrder sortOrder = Columns[i].HeaderCell.SortGlyphDirection;
            jobs.Clear();
            foreach (JobItem job in tempJobs)
            {
                jobs.Add(job);
            }
            return sortOrder;
        }
        private void updateSort(int colIndex)
        {
            // Toggle rule: a column showing Descending switches to Ascending, and any other column
            // switches to Descending. For example, clicking a new column gives Descending, and a
            // second click gives Ascending. Column 1 with no glyph is a special case that starts
            // at Ascending.
            SortOrder tempSortOrder = SortOrder.Descending;
            Columns[colIndex].SortMode = DataGridViewColumnSortMode.Programmatic;
            if (Columns[colIndex].HeaderCell.SortGlyphDirection == SortOrder.Descending ||
                (sortedColumn == 1 && Columns[1].HeaderCell.SortGlyphDirection == SortOrder.None))
            {
                tempSortOrder = SortOrder.Ascending;
            }
            // Clears every glyph first so that only the sorted column shows an arrow.
            foreach (DataGridViewColumn col in Columns)
            {
                col.HeaderCell.SortGlyphDirection = SortOrder.None;
            }
            JobItem.setDescending(tempSortOrder==SortOrder.Descending);
            sortedColumn = colIndex;
            sortorder = tempSortOrder;
            Columns[colIndex].HeaderCell.SortGlyphDirection = tempSortOrder;
        }
        private void updateSort()
        {
            // IndexOf finds the first occurrence of each keyword, and whichever appears later in
            // the text sets the direction. For example, "ORDER BY x ASC" gives asc ≥ 0 and desc =
            // -1, so Ascending. With neither keyword both are -1, which equals descIndex, so the
            // result is Descending.
            int ascIndex = SQLFilter.ToUpper().IndexOf(" ASC");
            int descIndex = SQLFilter.ToUpper().IndexOf(" DESC");
            int index=Math.Max(ascIndex, descIndex);
            SortOrder tempsortOrder = (descIndex==index)?SortOrder.Descending:SortOrder.Ascending;
            JobItem.setDescending(tempsortOrder == SortOrder.Descending);
            Columns[columnIndex].SortMode = DataGridViewColumnSortMode.Programmatic;
            foreach (DataGridViewColumn col in Columns)
            {
                col.HeaderCell.SortGlyphDirection = SortOrder.None;
            }
            sortedColumn = columnIndex;
            sortorder = tempsortOrder;
            Columns[sortedColumn].HeaderCell.SortGlyphDirection = Columns[columnIndex].HeaderCell.SortGlyphDirection = tempsortOrder;
        }
        protected override void ConsoleDGV_SelectionChanged(Object sender, EventArgs e) {
            base.ConsoleDGV_SelectionChanged(sender, e);

            // An empty selection sends null so that the listener can clear its detail view.
            if (this.SelectedRows == null || this.SelectedRows.Count < 1) {
                if (notifier != null) notifier(null);
                return;
            }



            // Details are pushed only for a single selection, and only when the notifier is set.
            if (this.SelectedRows.Count == 1 && this.selectedDGV && notifier != null) {
                JobItem ji = (JobItem)(this.SelectedRows[0].DataBoundItem);
                if (ji == null) return;
                Platform pf = new Platform();
                // The control is sent only when the platform with the item's UUID is found;
                // otherwise the listener is not called.
                if (PlatformTableModel.GetPlatform(ji.UUID, ref pf)) {
                    PlatformItemUserControl w = new PlatformItemUserControl(pf);
                    notifier.Invoke(w);
                }
            }
        }
        /// <summary>
        /// Unlike JobDGV, there is no confirmation here; each selected item is deleted separately,
        /// each failure is reported, and one refresh follows.
        /// </summary>
        protected override void DeleteItem(object o, EventArgs e) {
            foreach (DataGridViewRow item in SelectedRows) {
                var platformItem = (JobItem)item.DataBoundItem;
                string error;
                if (!JobsTableModel.DeleteJobItem(platformItem, out error)) {
                    AMT_SW_GUI.MessageManager.ShowErrorMessage(error, ScsStrings.Properties.Localised.Failed_to_delete_item);
                }
            }
            SylaVex.Utils.Utils.SetWaitCursor();
            this.RefreshItem();
            SylaVex.Utils.Utils.SetDefaultCursor();
        }

        public override bool AllRowsDisplayed()
        {
            // fullCount comes from the base class; this compares it with the number of rows now
            // bound.
            return this.fullCount <= this.RowCount;
        }
        public override void RefreshItem(object o, EventArgs e) {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            this.RefreshItem();
            Cursor.Current = Cursors.Default;
        }
        //Refresh the table
        public override void RefreshItem() {
           //perform the refresh as usual
            if (string.IsNullOrEmpty(SQLFilter))
            {
                this.jobs.Clear();
                return;
            }
            lock (LockObject)
            {
                if (inUse)
                    return;
                inUse = true;
            }
            string oldSelected = "";
            int selectedIndex = 0;
            bool oldSingle = false;
            if (this.selectedDGV && this.SelectedRows.Count == 1)
            {
                oldSingle = true;
                JobItem sel = (JobItem)this.SelectedRows[0].DataBoundItem;
                oldSelected = sel.UUID;
                selectedIndex = this.SelectedRows[0].Index;
            }
            int index = columnIndex;
            // Records which column shows a glyph, so the same column can get the glyph back at the
            // end; with no glyph it defaults to column 1.
            for (int i = 0; i < this.Columns.Count; i++)
            {
                if (Columns[i].HeaderCell.SortGlyphDirection != SortOrder.None)
                {
                    index = i;
                    break;
                }
            }
                
            if (this.selectedDGV)
            {
                string error = "";
                JobsTableModel.GetJobItems(ref tempJobs, SQLFilter, out error);
                // Sorts with whatever column and direction JobItem last received, so the sort
                // order survives a refresh.
                tempJobs.Sort();

                // The wait cursor is reset later only if this method set it, so a caller that set
                // it itself keeps control of it.
                bool updatecursor = System.Windows.Forms.Cursor.Current != Cursors.WaitCursor;
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                this.jobs.Clear();
                foreach (JobItem j in tempJobs)
                {
                    this.jobs.Add(j);
                }
                // Records the fetch error, which may be empty, in the shared Database error state
                // as well as reporting it to errorNotifier.
                Database.Me.SetError(Error.ModelError, error);
                RequireRefresh = false;
                AllRowsDisplayed();

                try
                {
                    if (this.Rows.Count > 0 & oldSingle)
                    {
                        // Rebinding can leave row 0 selected, so it is deselected before the
                        // search for the previously selected item.
                        this.Rows[0].Selected = false;
                        // Searches outward from the old position, checking one row below and then
                        // one row above on each pass. For example, old index 5 in 10 rows checks
                        // 6, 5, 7, 4, 8, 3 and so on, until the UUID is found or both directions
                        // go out of range.
                        int up = selectedIndex + 1;
                        int down = Math.Min(this.RowCount - 1, selectedIndex);
                        while (true)
                        {
                            if (up >= this.RowCount && down < 0)
                                break;
                            //check row is in range then check it is still there
                            if (up < this.RowCount)
                            {   
                                if (oldSelected == ((JobItem)this.Rows[up].DataBoundItem).UUID)
                                {
                                    this.Rows[up].Selected = true;
                                    if (this.Rows[up].Displayed)
                                        break;
                                    // Scrolls the found row to the top only when it is off screen.
                                    this.FirstDisplayedCell = this.Rows[up].Cells[0];
                                    break;
                                }
                                up = up + 1;
                            }
                            if (down >= 0)
                            {
                                try
                                {
                                    //row can be long gone, will throw a index out of range exception which should be handled here
                                    if (oldSelected == ((JobItem)this.Rows[down].DataBoundItem).UUID)
                                    {
                                        this.Rows[down].Selected = true;
                                        if (!this.Rows[down].Displayed)
                                        this.FirstDisplayedCell = this.Rows[down].Cells[0];
                                        break;
                                    }
                                }
                                catch { }
                                down = down - 1;

                            }
                        }
                    }
                }
                catch { }
                // Exceptions while restoring the selection are discarded, so the method still
                // reaches the lines that clear inUse.
                if(updatecursor)
                    System.Windows.Forms.Cursor.Current = Cursors.Default;

                if (errorNotifier != null)
                    errorNotifier(!string.IsNullOrEmpty(error), error);
            }
            lock (LockObject)
            {
                inUse = false;
            }
            // Puts the saved direction back on the column found before the reload.
            this.Columns[index].HeaderCell.SortGlyphDirection=sortorder;
        }
        private void InitializeComponent() {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // JobItemsDGV
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Receives the control to show for the selected platform, or null when nothing is
        /// selected.
        /// </summary>
        public delegate void NotifyMe(UserControl form);
    }
}
