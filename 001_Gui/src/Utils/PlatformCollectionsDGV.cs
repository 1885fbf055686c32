/*
 * Shows platform collections as grid rows, each holding a saved filter and counts of matching
 * platforms by status. RefreshItem reloads the collections from CollectionTableModel, puts an
 * all-platforms row and a network-setting-mismatch row in front of the stored ones, fills each
 * row's counts through createCollectionView, and then tries to reselect the row whose filter
 * matches the one selected before. New, edit and delete go through PlatformFilterForm and
 * CollectionTableModel and end with a refresh. The view actions copy a row's filter, may AND one
 * status condition onto it, and open PlatformsDGVViewer. The column-only action is added or
 * removed as the mouse moves across columns, tracked by hasCrossFilterView and column.
 */
namespace Gui.Utils
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using Gui.Forms;
    using ScsStrings.Properties;
    using SylaVex.DatabaseObjects;
    using SylaVex.Model;
    using SylaVex.Utils;
    using AMT_SW_GUI;
    using Filter = SylaVex.DatabaseObjects.Filter;

    /// <summary>
    /// Defines the <see cref="PlatformCollectionsDGV" />
    /// </summary>
    public class PlatformCollectionsDGV : ConsoleDGV
    {
        /// <summary>
        /// Defines the LockObject
        /// </summary>
        private object LockObject = new object();

        /// <summary>
        /// Defines the collectionsList
        /// </summary>
        private BindingList<PlatformCollectionView> collectionsList = new BindingList<PlatformCollectionView>();

        /// <summary>
        /// Defines the ViewSystems
        /// </summary>
        private ConsoleDGV.ActionItem ViewSystems;

        /// <summary>
        /// Defines the ViewSystemsCollumn
        /// </summary>
        private ConsoleDGV.ActionItem ViewSystemsCollumn;

        /// <summary>
        /// Defines the inUse
        /// </summary>
        private bool inUse;

        /// <summary>
        /// Defines the column
        /// </summary>
        private int column = -1;

        /// <summary>
        /// Defines the hasCrossFilterView
        /// </summary>
        private bool hasCrossFilterView;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCollectionsDGV"/> class.
        /// </summary>
        /// <param name="func">The func<see cref="NotifyOfError"/></param>
        public PlatformCollectionsDGV(NotifyOfError func)
            : base(null, SelectedColumn.PlatformsCollectionColumns, func)
        {
            // Runs the designer-style init, which only suspends layout and brackets begin/end
            // init; no child controls are created.
            this.InitializeComponent();
            // Fills collectionsList before the grid is bound to it, so the first binding already
            // sees the loaded rows.
            this.RefreshItem(null, null);
            // The grid binds through a BindingSource over the BindingList, so the Clear and Add
            // calls in RefreshItem reach the grid as list change notifications.
            var bs = new BindingSource() { DataSource = this.collectionsList };
            // Columns are not generated from PlatformCollectionView properties; the set comes from
            // the PlatformsCollectionColumns selection passed to the base constructor, and the
            // hover code matches those columns by DataPropertyName.
            this.AutoGenerateColumns = false;
            this.DataSource = bs;
            this.editing = false;
            this.CellDoubleClick += new DataGridViewCellEventHandler(this.ConsoleDGV_CellDoubleClick);
            // ViewSystems is assigned only here, at the end of the constructor, which is why the
            // selection handler checks it for null.
            this.ViewSystems = this.AddActionInternal(Localised.Show_Systems, Properties.Resources.ShowSys, Keys.None, this.ViewSystemsInCollection, false, true, false, null);
        }

        /// <summary>
        /// The ConsoleDGV_SelectionChanged
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        protected override void ConsoleDGV_SelectionChanged(object sender, EventArgs e)
        {
            // The base handler runs first so its own state is updated before this grid's action is
            // enabled or disabled.
            base.ConsoleDGV_SelectionChanged(sender, e);
            // Selection changes that occur before the constructor assigns ViewSystems, such as
            // during the first refresh, find it null.
            if (this.ViewSystems != null)
            {
                // Viewing makes sense only for exactly one row whose Total count is not zero; this
                // is the same test as allowView.
                this.ViewSystems.Enabled = this.SelectedRows.Count == 1 && ((PlatformCollectionView)this.SelectedRows[0].DataBoundItem).Total != 0;
            }
        }

        /// <summary>
        /// The ViewSystemsInCollection
        /// </summary>
        /// <param name="o">The o<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        private void ViewSystemsInCollection(object o, EventArgs e)
        {
            // The event form and the public form share one path, so menu clicks and callers from
            // outside get the same checks.
            this.ViewSystemsInCollection();
        }

        /// <summary>
        /// The ViewSystemsInCollection
        /// </summary>
        public void ViewSystemsInCollection()
        {
            // Stops unless exactly one row is selected and its Total is not zero.
            if (!this.allowView())
            {
                return;
            }

            // The cast below requires each bound item to be a PlatformCollectionView, which holds
            // because collectionsList only ever receives those.
            if (this.SelectedRows.Count > 0 && this.SelectedRows[0] != null)
            {
                PlatformCollectionView selRow = (PlatformCollectionView)this.SelectedRows[0].DataBoundItem;
                PlatformFilter platformFi = new PlatformFilter();
                // The filter is copied into a new PlatformFilter so the viewer works on its own
                // instance rather than on the one stored in the row.
                platformFi.CopyFrom(selRow.filter);
                using (PlatformsDGVViewer form = new PlatformsDGVViewer(platformFi, null))
                {
                    // The dialog is shown only when the viewer reports no error from building
                    // itself.
                    if (!form.hasError)
                    {
                        form.ShowDialog();
                    }

                    //if the view go back on list refresh
                    this.RefreshItem();
                }
            }
        }

        /// <summary>
        /// Prepares a PlatformDGV for the single selected collection with JSON as the file format
        /// and the given temporary path, refreshes it once and disposes it; no window is shown.
        /// Exits at once under the same one-row, non-zero-Total rule as viewing.
        /// </summary>
        internal void JsonSerializeSystemsFromCollection(string tmpJsonFilePath)
        {
            if (!this.allowView())
            {
                return;
            }

            if (this.SelectedRows.Count > 0 && this.SelectedRows[0] != null)
            {
                PlatformCollectionView selRow = (PlatformCollectionView)this.SelectedRows[0].DataBoundItem;
                PlatformFilter platformFi = new PlatformFilter();
                // Works on a copy of the row's filter, as the other view paths do, so the stored
                // filter is left unchanged.
                platformFi.CopyFrom(selRow.filter);
                using (PlatformDGV form = new PlatformDGV(platformFi)
                {
                    SelectedDGV = true,
                    TmpCsvFilePath = tmpJsonFilePath,
                    SelectedFileFormat = SylaVex.Model.PlatformTableModel.FileFormat.JSON
                })
                {
                    // The one refresh is the only call made on the grid before it is disposed.
                    form.RefreshItem();
                }
            }
        }

        /// <summary>
        /// The ExportSystemsFromCollection
        /// </summary>
        public void ExportSystemsFromCollection(string tmpCsvFilePath)
        {
            // Same gate as viewing: one selected row whose Total is not zero.
            if (!this.allowView())
            {
                return;
            }

            if (this.SelectedRows.Count > 0 && this.SelectedRows[0] != null)
            {
                PlatformCollectionView selRow = (PlatformCollectionView)this.SelectedRows[0].DataBoundItem;
                PlatformFilter platformFi = new PlatformFilter();
                platformFi.CopyFrom(selRow.filter);
                // The viewer receives the temporary CSV path instead of null; it is only
                // constructed and disposed here, never shown.
                using (PlatformsDGVViewer form = new PlatformsDGVViewer(platformFi, tmpCsvFilePath))
                {
                }
            }
        }

        /// <summary>
        /// The ViewSystemsInCollectionAndColumn
        /// </summary>
        /// <param name="o">The o<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        private void ViewSystemsInCollectionAndColumn(object o, EventArgs e)
        {
            // column holds the index from the last OnCellMouseEnter; the last column never gets
            // the column-only action, so a request from there is dropped.
            if (this.column >= this.Columns.Count - 1)
            {
                return;
            }

            // Builds the filter the same way as ViewSystemsInCollection, then narrows it by the
            // hovered column's status condition.
            PlatformCollectionView selRow = (PlatformCollectionView)this.SelectedRows[0].DataBoundItem;
            PlatformFilter platformFi = new PlatformFilter();
            platformFi.CopyFrom(selRow.filter);
            // Keeps the row's own condition so that andSQLStrings can join it with the column
            // condition; for example a row condition A and the Lost column give "A AND
            // (ConnectionStatus = n)".
            string newSQL = platformFi.SQLFilter;
            DataGridViewColumn cI = this.Columns[this.column];

            // Only these five DataPropertyName values change the filter; for any other column the
            // viewer gets the row's filter unchanged.
            if (cI.DataPropertyName == @"LastOperationFailed")
            {
                platformFi.SQLFilter = andSQLStrings(newSQL, getLastOpFailedString());
            }
            else if (cI.DataPropertyName == @"Lost")
            {
                platformFi.SQLFilter = andSQLStrings(newSQL, getLostString());
            }
            else if (cI.DataPropertyName == @"Configured")
            {
                platformFi.SQLFilter = andSQLStrings(newSQL, getConfiguredString());
            }
            else if (cI.DataPropertyName == @"Unmanaged")
            {
                platformFi.SQLFilter = andSQLStrings(newSQL, getUnmanagedString());
            }
            else if (cI.DataPropertyName == @"HostMismatch")
            {
                platformFi.SQLFilter = andSQLStrings(newSQL, GetNetworkSettingsSyncString());
            }

            // Unlike the whole-collection view, the list is not refreshed after this dialog
            // closes.
            using (PlatformsDGVViewer form = new PlatformsDGVViewer(platformFi, null))
            {
                if (!form.hasError)
                {
                    form.ShowDialog();
                }
            }
        }

        /// <summary>
        /// The OnCellMouseEnter
        /// </summary>
        /// <param name="e">The e<see cref="DataGridViewCellEventArgs"/></param>
        protected override void OnCellMouseEnter(DataGridViewCellEventArgs e)
        {
            // Keeps the base hover handling, then records which column the pointer is over for the
            // column-only action.
            base.OnCellMouseEnter(e);
            this.column = e.ColumnIndex;
            // The last column does not get the per-column action. Row headers are hidden, so the
            // index is never -1.
            if (this.column >= this.Columns.Count - 1)
            {
                // hasCrossFilterView records whether the column-only action is present, so it is
                // removed once and not on every hover.
                if (this.hasCrossFilterView)
                {
                    this.ViewSystemsCollumn = null;
                    this.hasCrossFilterView = false;
                    this.RemoveActionInternal(Localised.Show_Systems__this_column_only_, false, true, false, null);
                }

                return;
            }

            DataGridViewColumn cI = this.Columns[this.column];
            // The five status columns are the ones that have an SQL condition in this class;
            // hovering any of them makes sure the column-only action exists, adding it once only.
            if (cI.DataPropertyName == @"LastOperationFailed" || cI.DataPropertyName == @"Lost" || cI.DataPropertyName == @"Unmanaged" || cI.DataPropertyName == @"HostMismatch" || cI.DataPropertyName == @"Configured")
            {
                if (!this.hasCrossFilterView)
                {
                    this.ViewSystemsCollumn = this.AddActionInternal(Localised.Show_Systems__this_column_only_, null, Keys.None, this.ViewSystemsInCollectionAndColumn, false, true, false, null);
                    this.hasCrossFilterView = true;
                }
            }
            else
            {
                // Any other column removes the column-only action if it is present, so it is
                // offered only while a status column is hovered.
                if (this.hasCrossFilterView && cI.DataPropertyName != @"LastOperationFailed" && cI.DataPropertyName != @"Lost" && cI.DataPropertyName != @"Unmanaged" && cI.DataPropertyName != @"HostMismatch" && cI.DataPropertyName != @"Configured")
                {
                    this.ViewSystemsCollumn = null;
                    this.hasCrossFilterView = false;
                    this.RemoveActionInternal(Localised.Show_Systems__this_column_only_, false, true, false, null);
                }
            }

            // Enables the action only for one selected row whose count in the hovered column is
            // not zero, so the viewer is not opened for an empty result.
            if (this.hasCrossFilterView)
            {
                if (cI.DataPropertyName == @"LastOperationFailed")
                {
                    this.ViewSystemsCollumn.Enabled = this.SelectedRows.Count == 1 && ((PlatformCollectionView)this.SelectedRows[0].DataBoundItem).LastOperationFailed != 0;
                }
                else if (cI.DataPropertyName == @"Lost")
                {
                    this.ViewSystemsCollumn.Enabled = this.SelectedRows.Count == 1 && ((PlatformCollectionView)this.SelectedRows[0].DataBoundItem).Lost != 0;
                }
                else if (cI.DataPropertyName == @"Configured")
                {
                    this.ViewSystemsCollumn.Enabled = this.SelectedRows.Count == 1 && ((PlatformCollectionView)this.SelectedRows[0].DataBoundItem).Configured != 0;
                }
                else if (cI.DataPropertyName == @"Unmanaged")
                {
                    this.ViewSystemsCollumn.Enabled = this.SelectedRows.Count == 1 && ((PlatformCollectionView)this.SelectedRows[0].DataBoundItem).Unmanaged != 0;
                }
                else if (cI.DataPropertyName == @"HostMismatch")
                {
                    // The HostMismatch column never enables the action; createCollectionView sets
                    // Hostmismatch to 0 without running a query.
                    this.ViewSystemsCollumn.Enabled = false;
                }
            }
        }

        /// <summary>
        /// The NewItem
        /// </summary>
        /// <param name="o">The o<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        public override void NewItem(object o, EventArgs e)
        {
            // The event form forwards to the public NewItem so both share one path.
            this.NewItem();
        }

        /// <summary>
        /// The validateNewName
        /// </summary>
        /// <param name="f">The f<see cref="PlatformFilter"/></param>
        /// <returns>The <see cref="bool"/></returns>
        private bool validateNewName(PlatformFilter f)
        {
            // this location is active only following new
            // verify that does not exist a filter with same filter
            return this.collectionsList.All(coll => coll.filter.Name != f.Name);
        }

        /// <summary>
        /// The validateEditName
        /// </summary>
        /// <param name="f">The f<see cref="PlatformFilter"/></param>
        /// <returns>The <see cref="bool"/></returns>
        private bool validateEditName(PlatformFilter f)
        {
            // this location is active only following edit
            // verify that does not exist a filter with same filter
            return this.collectionsList.All(coll => coll.filter.Name != f.Name || coll.filter.WMIID == f.WMIID);
        }

        /// <summary>
        /// The NewItem
        /// </summary>
        public void NewItem()
        {
            // A null filter with true makes PlatformFilterForm open in new mode, and
            // validateNewName rejects any name already used by a row in the list.
            PlatformFilter filter = null;
            using (PlatformFilterForm form = new PlatformFilterForm(filter, true, this.validateNewName))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    PlatformFilter filterCreated = form.Filter;
                    string wmiid, error;
                    // The collection is stored first; on failure the error is shown and the list
                    // is not refreshed, so the grid keeps its earlier rows.
                    if (!CollectionTableModel.CreateCollection(CollectionType.PLATFORM, filterCreated.Name, filterCreated.SQLFilter, out error, out wmiid))
                    {
                        MessageManager.ShowErrorMessage(error, Localised.FAILED_COLLECTION_CREATE);
                        return;
                    }

                    // Stores the identifier returned by the store on the form's filter; the row
                    // shown after refresh is rebuilt from the reloaded definitions.
                    filterCreated.WMIID = wmiid;
                    Utils.SetWaitCursor();
                    // The wait cursor covers the refresh because each row runs several count
                    // queries.
                    this.RefreshItem();
                    Utils.SetDefaultCursor();
                }
            }
        }

        /// <summary>
        /// The DeleteItem
        /// </summary>
        /// <param name="o">The o<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        protected override void DeleteItem(object o, EventArgs e)
        {
            // The event form forwards to the public DeleteItem so both share one path.
            this.DeleteItem();
        }

        /// <summary>
        /// The DeleteItem
        /// </summary>
        public void DeleteItem()
        {
            // With nothing selected the method returns before asking for confirmation.
            if (this.SelectedRows.Count == 0)
            {
                return;
            }

            // Any answer but Yes cancels the whole delete.
            if (DialogResult.Yes != MessageManager.ShowWarningMessage(Localised.DELETE_VIEWS_APPROVE, Localised.DELETE_CONFIRMATION, MessageBoxButtons.YesNo))
            {
                return;
            }

            // Each selected collection is deleted by its WMIID; a failure is shown for that row
            // and the loop goes on with the rest.
            foreach (DataGridViewRow row in this.SelectedRows)
            {
                PlatformCollectionView selRow = (PlatformCollectionView)row.DataBoundItem;
                Filter platformFi = selRow.filter;
                string error;
                if (!CollectionTableModel.DeleteCollection(CollectionType.PLATFORM, platformFi.WMIID, out error))
                {
                    MessageManager.ShowErrorMessage(error, Localised.FAILED_COLLECTION_DELETE);
                }
            }

            // A single refresh after the loop reloads the list once, whether some deletes failed
            // or not.
            Utils.SetWaitCursor();
            this.RefreshItem();
            Utils.SetDefaultCursor();
        }

        /// <summary>
        /// The RefreshItem
        /// </summary>
        /// <param name="o">The o<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        public override void RefreshItem(object o, EventArgs e)
        {
            // Sets the wait cursor directly around the refresh; the other paths use
            // Utils.SetWaitCursor instead.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            this.RefreshItem();
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// The allowEdit
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public bool allowEdit()
        {
            // Rows 0 and 1 hold the built-in all-platforms and network-mismatch rows that
            // RefreshItem puts first, so only the later, stored collections can be edited.
            return this.SelectedRows.Count == 1 && this.SelectedRows[0].Index > 1;
        }

        /// <summary>
        /// The allowView
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public bool allowView()
        {
            // Total is the count for the row's whole filter, so a collection that matches no
            // platform cannot be viewed or exported.
            return this.SelectedRows.Count == 1 && ((PlatformCollectionView)this.SelectedRows[0].DataBoundItem).Total != 0;
        }

        /// <summary>
        /// The allowDelete
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public bool allowDelete()
        {
            // With no rows selected there is nothing to delete.
            if (this.SelectedRows.Count < 1)
            {
                return false;
            }

            // Every selected row must come after the two built-in rows; one built-in row in the
            // selection blocks the whole delete.
            return this.SelectedRows.Cast<DataGridViewRow>().All(row => row.Index >= 2);
        }

        /// <summary>
        /// The RefreshItem
        /// </summary>
        public override void RefreshItem()
        {
            // RequireRefresh is set before the reentry check, so a call that is turned away still
            // leaves it marked as needing refresh.
            this.RequireRefresh = true;
            lock (this.LockObject)
            {
                // inUse, checked and set under LockObject, lets only one refresh run at a time; a
                // second call returns at once and does not wait.
                if (this.inUse)
                {
                    return;
                }

                this.inUse = true;
            }

            string error = string.Empty;
            Filter selSQLFilter = new Filter();
            int selIndx = 0;
            bool hasSelSQLFilter = false;
            // The filter and index of a single selected row are saved before the list is rebuilt
            // so that row can be found again afterwards.
            if (this.selectedDGV && this.SelectedRows.Count == 1)
            {
                hasSelSQLFilter = true;
                selSQLFilter = ((PlatformCollectionView)this.SelectedRows[0].DataBoundItem).filter;
                selIndx = this.SelectedRows[0].Index;
            }

            // When selectedDGV is false the list is not reloaded; only inUse is cleared and the
            // error notifier is called.
            if (this.selectedDGV)
            {
                var platformCollections = new System.Collections.ArrayList();
                var platformCollectionViews = new System.Collections.ArrayList();
                // The list is rebuilt when the definitions call succeeds or leaves error empty;
                // otherwise it is cleared and the error goes to the notifier below.
                if (CollectionTableModel.GetCollectionsDefinitions(CollectionType.PLATFORM, ref platformCollections, out error) || string.IsNullOrEmpty(error))
                {
                    var allFilter = new PlatformFilter()
                    {
                        Name = Localised.ALL_PLATFORMS
                    };
                    var allCollView = new PlatformCollectionView(allFilter);
                    // The network-mismatch row has a fixed name and uses the same condition as the
                    // HostMismatch column filter.
                    var netFilter = new PlatformFilter() { Name = Localised.NETWORK_SETTING_MISMATCH, SQLFilter = GetNetworkSettingsSyncString() };
                    var netView = new PlatformCollectionView(netFilter);
                    // If the all-platforms counts fail, neither built-in row nor any stored
                    // collection is added, and the list is cleared and left empty.
                    if (this.createCollectionView(allFilter, allCollView))
                    {
                        platformCollectionViews.Add(allCollView);
                        // The mismatch row is added only if its counts load; the stored
                        // collections are added next, whatever their own counts returned.
                        if (this.createCollectionView(netFilter, netView))
                        {
                            platformCollectionViews.Add(netView);
                        }
                        foreach (PlatformFilter pc in platformCollections)
                        {
                            PlatformCollectionView cv = new PlatformCollectionView(pc);
                            // The result is ignored: a collection whose counts fail is still
                            // listed, with only the counts filled before the failure.
                            this.createCollectionView(pc, cv);
                            platformCollectionViews.Add(cv);
                        }
                    }

                    // The bound list is cleared and refilled in place, so the existing
                    // BindingSource and grid stay attached to the same list.
                    this.collectionsList.Clear();
                    foreach (PlatformCollectionView p in platformCollectionViews)
                    {
                        this.collectionsList.Add(p);
                    }

                    // Cleared only on this path, after the list is replaced.
                    this.RequireRefresh = false;
                    try
                    {
                        if (this.Rows.Count > 0 & hasSelSQLFilter)
                        {
                            // Row 0 is unselected first so that the row found below is the only
                            // one the search selects.
                            this.Rows[0].Selected = false;
                            // The search goes outward from the old index: minBound moves down from
                            // selIndx + 1, maxBound moves up from selIndx, clamped to the last
                            // row. Rows are matched by SQLFilter text.
                            int minBound = selIndx + 1;
                            // Example: with selIndx 3 and 6 rows, the rows tried are 4, 3, 5, 2,
                            // then 1 and 0 once minBound passes the end.
                            int maxBound = Math.Min(this.RowCount - 1, selIndx);
                            while (true)
                            {
                                // The loop ends when both cursors have left the row range with no
                                // match, leaving nothing selected.
                                if (minBound >= this.RowCount && maxBound < 0)
                                {
                                    break;
                                }

                                if (minBound < this.RowCount)
                                {
                                    if (selSQLFilter.SQLFilter == ((PlatformCollectionView)this.Rows[minBound].DataBoundItem).filter.SQLFilter)
                                    {
                                        this.Rows[minBound].Selected = true;
                                        // A matching row that is already visible is just selected;
                                        // otherwise it is scrolled into view by making its first
                                        // cell the first displayed cell.
                                        if (this.Rows[minBound].Displayed)
                                        {
                                            break;
                                        }

                                        this.FirstDisplayedCell = this.Rows[minBound].Cells[0];
                                        break;
                                    }

                                    minBound++;
                                }

                                if (maxBound >= 0)
                                {
                                    try
                                    {
                                        // Reading a row's bound item can throw here; the inner
                                        // catch swallows it and the search goes on to the next
                                        // row.
                                        if (selSQLFilter.SQLFilter == ((PlatformCollectionView)this.Rows[maxBound].DataBoundItem).filter.SQLFilter)
                                        {
                                            this.Rows[maxBound].Selected = true;
                                            if (!this.Rows[maxBound].Displayed)
                                            {
                                                this.FirstDisplayedCell = this.Rows[maxBound].Cells[0];
                                            }

                                            break;
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    maxBound--;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    this.collectionsList.Clear();
                }
            }

            lock (this.LockObject)
            {
                // inUse is cleared under the same lock on every path that got past the reentry
                // check, so later refreshes are not blocked.
                this.inUse = false;
            }

            if (this.errorNotifier != null)
            {
                // The notifier gets a flag that is true when error is not empty, plus the message;
                // a refresh that did nothing passes false and an empty string.
                this.errorNotifier(!string.IsNullOrEmpty(error), error);
            }
        }

        /// <summary>
        /// The createCollectionView
        /// </summary>
        /// <param name="filter">The filter<see cref="PlatformFilter"/></param>
        /// <param name="c">The c<see cref="PlatformCollectionView"/></param>
        /// <returns>The <see cref="bool"/></returns>
        private bool createCollectionView(PlatformFilter filter, PlatformCollectionView c)
        {
            // Runs one count query per status, each on the collection's filter ANDed with that
            // status condition, and stores the result on the view; it returns false at the first
            // failed query, leaving later counts unchanged.
            uint count;
            if (!PlatformTableModel.GetPlatformsCount(filter.SQLFilter, out count))
            {
                return false;
            }

            c.Total = count;

            // For example a collection filter F gives "F AND (ConfigurationStatus = a OR ...)";
            // when F is null or empty, andSQLStrings returns only the status condition.
            string filterLastOpFailed = andSQLStrings(filter.SQLFilter, getLastOpFailedString());
            if (!PlatformTableModel.GetPlatformsCount(filterLastOpFailed, out count))
            {
                return false;
            }

            c.LastOperationFailed = count;

            string filterLost = andSQLStrings(filter.SQLFilter, getLostString());
            if (!PlatformTableModel.GetPlatformsCount(filterLost, out count))
            {
                return false;
            }

            c.Lost = count;

            string filterUnmanaged = andSQLStrings(filter.SQLFilter, getUnmanagedString());
            if (!PlatformTableModel.GetPlatformsCount(filterUnmanaged, out count))
            {
                return false;
            }

            c.Unmanaged = count;

            // The host-mismatch count is not queried; it is set to 0.
            c.Hostmismatch = 0;

            string filterConfigured = andSQLStrings(filter.SQLFilter, getConfiguredString());
            if (!PlatformTableModel.GetPlatformsCount(filterConfigured, out count))
            {
                return false;
            }

            c.Configured = count;
            return true;
        }

        /// <summary>
        /// The andSQLStrings
        /// </summary>
        /// <param name="SQLa">The SQLa<see cref="string"/></param>
        /// <param name="SQLb">The SQLb<see cref="string"/></param>
        /// <returns>The <see cref="string"/></returns>
        private static string andSQLStrings(string SQLa, string SQLb)
        {
            // An empty side adds nothing, so no dangling AND is produced; for example "" and "B"
            // give "B", and "A" and "B" give "A AND B".
            if (string.IsNullOrEmpty(SQLa))
            {
                return SQLb;
            }

            if (string.IsNullOrEmpty(SQLb))
            {
                return SQLa;
            }

            // The status conditions come wrapped in parentheses, so their inner ORs stay grouped
            // when joined with AND.
            return SQLa + " AND " + SQLb;
        }

        /// <summary>
        /// The getLastOpFailedString
        /// </summary>
        /// <returns>The <see cref="string"/></returns>
        private static string getLastOpFailedString()
        {
            // CONFIG_ERROR, NO_POWER_RETRY, CONN_RETRY, COMMUNICATION_ERROR, RM_ERROR, CRL_ERROR
            return "(ConfigurationStatus = " + (int)PlatformInfo.ConfigurationStatusConsole.CONFIG_ERROR + " OR ConfigurationStatus = " + (int)PlatformInfo.ConfigurationStatusConsole.CONN_RETRY + " OR ConfigurationStatus = " + (int)PlatformInfo.ConfigurationStatusConsole.CRL_ERROR + " OR ConfigurationStatus = " + (int)PlatformInfo.ConfigurationStatusConsole.RM_ERROR + " OR ConfigurationStatus = " + (int)PlatformInfo.ConfigurationStatusConsole.COMMUNICATION_ERROR + " OR ConfigurationStatus = " + (int)PlatformInfo.ConfigurationStatusConsole.NO_POWER_RETRY + ")";
        }

        /// <summary>
        /// The getLostString
        /// </summary>
        /// <returns>The <see cref="string"/></returns>
        private static string getLostString()
        {
            // LOST
            return "(ConnectionStatus = " + (int)PlatformInfo.ConnectionStatusConsole.LOST + ")";
        }

        /// <summary>
        /// The getUnmanagedString
        /// </summary>
        /// <returns>The <see cref="string"/></returns>
        private static string getUnmanagedString()
        {
            // UNConfigured
            return "(ManagedState = " + (int)PlatformInfo.ManagedStateConsole.UNCONFIGURED + ")";
        }

        /// <summary>
        /// Builds the condition for platforms flagged HOST_MISMATCH whose ManagedState is PKI, both
        /// parts parenthesised. It is public, and this class uses it for the built-in mismatch row
        /// and for the HostMismatch column filter.
        /// </summary>
        public static string GetNetworkSettingsSyncString()
        {
            // PKI
            return "((HostMismatch = " + (int)PlatformInfo.HostMistmatch.HOST_MISMATCH + ") AND (ManagedState = " + (int)PlatformInfo.ManagedStateConsole.PKI + "))";
        }

        /// <summary>
        /// The getConfiguredString
        /// </summary>
        /// <returns>The <see cref="string"/></returns>
        private static string getConfiguredString()
        {
            // This set shares CONN_RETRY, CRL_ERROR, RM_ERROR, COMMUNICATION_ERROR and
            // NO_POWER_RETRY with the last-operation-failed set, so one platform can count in both
            // the Configured and LastOperationFailed columns.
            return "(ConfigurationStatus = " + (int)PlatformInfo.ConfigurationStatusConsole.CIRA_CONFIGURED
                 + " OR ConfigurationStatus = " + (int)PlatformInfo.ConfigurationStatusConsole.TLS_PSK_COMPLETED
                 + " OR ConfigurationStatus = " + (int)PlatformInfo.ConfigurationStatusConsole.KERBIROS_CONFIGURED
                 + " OR ConfigurationStatus = " + (int)PlatformInfo.ConfigurationStatusConsole.COMMUNICATION_ERROR
                 + " OR ConfigurationStatus = " + (int)PlatformInfo.ConfigurationStatusConsole.NO_POWER_RETRY
                 + " OR ConfigurationStatus = " + (int)PlatformInfo.ConfigurationStatusConsole.CRL_ERROR
                 + " OR ConfigurationStatus = " + (int)PlatformInfo.ConfigurationStatusConsole.CONN_RETRY
                 + " OR ConfigurationStatus = " + (int)PlatformInfo.ConfigurationStatusConsole.RM_ERROR
                 + " OR ConfigurationStatus = " + (int)PlatformInfo.ConfigurationStatusConsole.TLS_ADMIN_CONTROL
                 + ")";
        }

        /// <summary>
        /// The EditItem
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        protected override void EditItem(object sender, EventArgs e)
        {
            // The event form forwards to the public EditItem so both share one path.
            this.EditItem();
        }

        /// <summary>
        /// The ViewItem
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        public override void ViewItem(object sender, EventArgs e)
        {
            // Viewing an item opens the whole collection's systems, the same path as the Show
            // Systems action.
            this.ViewSystemsInCollection();
        }

        /// <summary>
        /// The EditItem
        /// </summary>
        public void EditItem()
        {
            // editing blocks a second edit while one dialog is open, for example a double-click
            // during an edit; allowEdit keeps the two built-in rows from being edited.
            if (this.editing || !this.allowEdit())
            {
                return;
            }

            this.editing = true;
            PlatformCollectionView selRow = (PlatformCollectionView)this.SelectedRows[0].DataBoundItem;
            // The row's own filter, not a copy, is handed to the form; its WMIID identifies the
            // collection in the update call.
            PlatformFilter platformFi = selRow.filter;
            // False opens the form in edit mode, and validateEditName lets the name match only the
            // collection with this WMIID.
            using (PlatformFilterForm form = new PlatformFilterForm(platformFi, false, this.validateEditName))
            {
                // The dialog opens only when the form reports Legal; otherwise the method just
                // clears editing.
                if (form.Legal && form.ShowDialog() == DialogResult.OK)
                {
                    string error;
                    // The stored collection is updated with the form's name and SQL under the
                    // original WMIID; a failure is shown, and the list is still refreshed
                    // afterwards.
                    if (!CollectionTableModel.UpdateCollection(CollectionType.PLATFORM, form.Filter.Name, form.Filter.SQLFilter, platformFi.WMIID, out error))
                    {
                        MessageManager.ShowErrorMessage(error, Localised.FAILED_COLLECTION_UPDATE);
                    }

                    Utils.SetWaitCursor();
                    this.RefreshItem();
                    Utils.SetDefaultCursor();
                }
            }

            // Reset after the dialog is disposed, whether or not the edit was made.
            this.editing = false;
        }

        /// <summary>
        /// The InitializeComponent
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();

            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
