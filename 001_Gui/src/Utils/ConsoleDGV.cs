/*
 * Provides a read-only, full-row-select DataGridView base that binds to a data source, builds its
 * columns from a SelectedColumn array and hands New, Edit, View, Delete, Refresh, Clone, Import,
 * Export and Print to virtual handlers that derived grids override. Each Add...Action method
 * creates an ActionItem whose toolbar button, Actions menu entry and context menu entry share one
 * click handler. ConsoleDGV_SelectionChanged enables those items from the selection count, but
 * only while the grid is both selected and focused. Focus changes swap between two pairs of row
 * styles and disable the row-specific actions when focus leaves. A column-picker menu on the
 * header cells is matched by position with VisibleColumns, and SetColumns rebuilds the columns
 * from it and appends a blank fill column each time. Header cells are drawn by hand with images
 * and a sort arrow for sortedColumn.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using AMT_SW_GUI;

namespace Gui.Utils
{
    public class ConsoleDGV : DataGridView
    {
        /// <summary>
        /// Callback signature for errorNotifier, which the three-argument constructor stores.
        /// </summary>
        public delegate void NotifyOfError(bool errorSpecified, string error);
        /// <summary>
        /// Work signature handed to ProgressWindow; EasterEgg matches it so it can be passed as
        /// that window's work.
        /// </summary>
        private delegate void ProgressFunc(BackgroundWorker worker, DoWorkEventArgs e, Object[] obj);

        #region Supporting Classes

        /// <summary>
        /// Bundles the up to three controls created for one action so Enabled and Visible can be
        /// set on all of them at once; a field stays null when AddActionInternal was told not to
        /// create that surface.
        /// </summary>
        public class ActionItem
        {
            public ToolStripMenuItem menuItem;
            public ToolStripButton toolStripButton;
            public ToolStripMenuItem contextMenuItem;

            #region action properties
            /// <summary>
            /// Write-only; applies the value to each non-null control, so callers need not know
            /// which surfaces the action was placed on.
            /// </summary>
            public bool Enabled
            {
                set
                {
                    if (menuItem != null)
                        menuItem.Enabled = value;
                    if (toolStripButton != null)
                        toolStripButton.Enabled = value;
                    if (contextMenuItem != null)
                        contextMenuItem.Enabled = value;
                }
            }

            /// <summary>
            /// Same fan-out as Enabled, applied to visibility.
            /// </summary>
            public bool Visible
            {
                set
                {
                    if (menuItem != null)
                        menuItem.Visible = value;
                    if (toolStripButton != null)
                        toolStripButton.Visible = value;
                    if (contextMenuItem != null)
                        contextMenuItem.Visible = value;
                }
            }
            #endregion
        }
        #endregion

        #region Members
        
        /// <summary>
        /// When true, the next focus gain calls RefreshItem(null, null) and RefreshIfRequired calls
        /// RefreshItem(); nothing in this class clears it.
        /// </summary>
        public bool RequireRefresh;

        /// <summary>
        /// Holds the image-only buttons of actions added with AddOnToolStrip; SetVisible shows and
        /// hides it together with the grid.
        /// </summary>
        public ToolStrip ToolStrip;
        /// <summary>
        /// Drop-down entry that receives each action added with AddOnMenu and no parent item.
        /// </summary>
        public ToolStripMenuItem MenuItem;
        /// <summary>
        /// Column definitions matched by position with the columnSelectContextMenu items;
        /// SetColumns writes each item's check state back into the matching Display flag.
        /// </summary>
        public SelectedColumn[] VisibleColumns;

        public Panel SummaryPanel;

        /// <summary>
        /// One checkable item per SelectedColumn, built once in the constructor and attached to
        /// each header cell so the header's context menu is the column picker.
        /// </summary>
        private ContextMenuStrip columnSelectContextMenu;

        /// <summary>
        /// Set through SelectedDGV; together with inFocus it gates ConsoleDGV_SelectionChanged.
        /// </summary>
        protected bool selectedDGV;
        /// <summary>
        /// While true, OnMouseMove skips base handling entirely.
        /// </summary>
        protected bool editing;
        protected uint fullCount;
        protected const int MAX_ROWS = 1000;
        /// <summary>
        /// Set in OnGotFocus, cleared in OnLostFocus and when SelectedDGV is set to false.
        /// </summary>
        protected bool inFocus;
        /// <summary>
        /// Set by SetColumns after each rebuild; nothing in this class clears it.
        /// </summary>
        protected bool columnsChanged;
        /// <summary>
        /// Index of the column drawn with a sort arrow; -1 means none, which turns off both the
        /// arrow drawing and the header-click width step.
        /// </summary>
        protected int sortedColumn = -1;
        /// <summary>
        /// Picks the arrow image: Ascending draws the up arrow, any other value the down arrow.
        /// </summary>
        protected SortOrder sortorder;

        // actions
        private ActionItem Clone;
        /// <summary>
        /// Each action field holds the ActionItem from the latest matching Add...Action call and
        /// stays null until then, which is why every use is null-checked.
        /// </summary>
        private ActionItem New;
        private ActionItem Delete;
        private ActionItem Edit;
        private ActionItem View;
        private ActionItem RefreshList;
        private ActionItem Import;
        private ActionItem Export;
        private ActionItem Print;

        /// <summary>
        /// ColumnMouseArgs, ColumnHeaderTextArgs and ColumnIndexArgs record the last header click
        /// from ConsoleDGV_ColumnHeaderMouseClick; ColumnMouseArgs starts null.
        /// </summary>
        protected DataGridViewCellMouseEventArgs ColumnMouseArgs;
        protected string ColumnHeaderTextArgs;
        protected int ColumnIndexArgs;

        // less annoying grid view styles, taken from StandardTO stuff
        private DataGridViewCellStyle alternatingRowNoFocusCellStyle;
        /// <summary>
        /// The no-focus pair is applied after construction and on focus loss; the focus pair is
        /// copied from it and differs only in a dark blue selection with white text.
        /// </summary>
        private DataGridViewCellStyle defaultRowNoFocusCellStyle;
        private DataGridViewCellStyle defaultRowFocusCellStyle;
        private DataGridViewCellStyle alternatingRowFocusCellStyle;

        /// <summary>
        /// Callback passed to the three-argument constructor, stored as given.
        /// </summary>
        protected NotifyOfError errorNotifier;

        /// <summary>
        /// X offset within the header cell of the last mouse-down on a header with any button other
        /// than the right one.
        /// </summary>
        private int currentXLocation;
        /// <summary>
        /// Makes OnDataBindingComplete auto-size the columns only on the first completed binding.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Private lock taken only in SetCurrentCellAddressCore.
        /// </summary>
        private Object CurrCellLock = new Object();
        #endregion

        #region Overrides

        /// <summary>
        /// Refreshes first if flagged, then re-evaluates action states, then switches to the focus
        /// row styles; inFocus must be set before the SelectionChanged call, or that call would
        /// change nothing.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            inFocus = true;

            if (RequireRefresh)
            {
                RefreshItem(null, null);
            }
            ConsoleDGV_SelectionChanged(null, null);

            DefaultCellStyle = defaultRowFocusCellStyle;
            AlternatingRowsDefaultCellStyle = alternatingRowFocusCellStyle;
        }

        /// <summary>
        /// Clears inFocus and disables only the row-dependent actions, leaving New, Refresh, Import
        /// and Export as they were, then reverts to the no-focus styles so the selection looks
        /// muted.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            inFocus = false;

            if (Clone != null)
                Clone.Enabled = false;
            if (Delete != null)
                Delete.Enabled = false;
            if (Edit != null)
                Edit.Enabled = false;
            if (View != null)
                View.Enabled = false;

            DefaultCellStyle = defaultRowNoFocusCellStyle;
            AlternatingRowsDefaultCellStyle = alternatingRowNoFocusCellStyle;
        }
        #endregion

        #region Class Functions

        /// <summary>
        /// Returns the ActionItem for New, or null before AddNewAction has run.
        /// </summary>
        public ActionItem GetNewAction()
        {
            return (New);
        }

        /// <summary>
        /// Returns the ActionItem for Refresh, or null before AddRefreshAction has run.
        /// </summary>
        public ActionItem GetRefreshAction()
        {
            return (RefreshList);
        }

        /// <summary>
        /// Sets only column resizing; ToolStrip, MenuItem, the column picker and the cell styles
        /// stay null, so the Add...Action methods and SetVisible depend on the three-argument
        /// constructor.
        /// </summary>
        public ConsoleDGV()
        {
            AllowUserToResizeColumns = true;
            ColumnMouseArgs = null;
        }

        /// <summary>
        /// The first call with the flag unset only arms it, and each later call refreshes. Example:
        /// on a fresh grid call 1 runs no refresh and sets the flag; call 2 runs RefreshItem() and
        /// the flag stays true.
        /// </summary>
        public virtual void RefreshIfRequired()
        {
            if (RequireRefresh)
            {
                RefreshItem();
            }
            RequireRefresh = true;
        }

        /// <summary>
        /// Read-only view of fullCount; this class does not assign it, so it reads 0 unless a
        /// derived class does.
        /// </summary>
        public uint FullCount
        {
            get { return fullCount; }
        }

        /// <summary>
        /// Base version always reports true; it is virtual so a derived grid can answer otherwise.
        /// </summary>
        public virtual bool AllRowsDisplayed()
        {
            return (true);
        }

        /// <summary>
        /// Setting true runs BecameSelected; setting false drops inFocus, so
        /// ConsoleDGV_SelectionChanged stops enabling actions until focus returns.
        /// </summary>
        public virtual bool SelectedDGV
        {
            get { return selectedDGV; }
            set
            {
                selectedDGV = value;
                if (value == true)
                {
                    BecameSelected();
                }
                else
                {
                    inFocus = false;
                }
            }
        }

        /// <summary>
        /// Builds the styles inside BeginInit/EndInit and SuspendLayout, then the Actions menu,
        /// toolbar and column picker, hooks the events, and only then calls Setup so the binding
        /// and columns exist before first layout; picker items are created in the order of columns,
        /// which SetColumns relies on.
        /// </summary>
        public ConsoleDGV(Object dataSource, SelectedColumn[] columns, NotifyOfError func)
        {
            // StandardTab makes Tab move focus to the next control instead of the next cell.
            StandardTab = true;
            selectedDGV = false;
            errorNotifier = func;
            // based on template from StandardTO
            DataGridViewCellStyle ColumnHeaders = new DataGridViewCellStyle();
            alternatingRowNoFocusCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle RowHeaders = new DataGridViewCellStyle();

            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // Stays suspended until ResumeLayout(false) at the end of the constructor, after Setup
            // has added the columns.
            SuspendLayout();

            ShowCellToolTips = false;

            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            AllowUserToResizeColumns = true;
            BorderStyle = System.Windows.Forms.BorderStyle.None;
            ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            BackgroundColor = SystemColors.Window;
            CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            ColumnHeaders.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            ColumnHeaders.BackColor = System.Drawing.SystemColors.Control;
            ColumnHeaders.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            ColumnHeaders.ForeColor = System.Drawing.SystemColors.WindowText;
            ColumnHeaders.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            ColumnHeaders.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            ColumnHeaders.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            // the colours I care about
            ColumnHeaders.BackColor = Color.FromArgb(221, 225, 234);
            ColumnHeaders.ForeColor = Color.FromArgb(8, 96, 168);
            ColumnHeadersDefaultCellStyle = ColumnHeaders;
            ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            
            alternatingRowNoFocusCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            alternatingRowNoFocusCellStyle.BackColor = System.Drawing.SystemColors.Window;
            alternatingRowNoFocusCellStyle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            alternatingRowNoFocusCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            alternatingRowNoFocusCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            // more colours I care about
            alternatingRowNoFocusCellStyle.SelectionBackColor = Color.FromArgb(242, 235, 221);
            alternatingRowNoFocusCellStyle.SelectionForeColor = Color.Black;
            AlternatingRowsDefaultCellStyle = alternatingRowNoFocusCellStyle;
            Dock = DockStyle.Fill;
            Location = new System.Drawing.Point(0, 0);
            MultiSelect = true;
            RowHeaders.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            RowHeaders.BackColor = System.Drawing.SystemColors.Control;
            RowHeaders.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            RowHeaders.ForeColor = System.Drawing.SystemColors.WindowText;
            RowHeaders.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            RowHeaders.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            RowHeaders.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            RowHeadersDefaultCellStyle = RowHeaders;
            // Default rows copy the alternating style so font, alignment and selection colours
            // match; only the background differs, which gives the row banding.
            defaultRowNoFocusCellStyle = new DataGridViewCellStyle(alternatingRowNoFocusCellStyle);
            defaultRowNoFocusCellStyle.BackColor = Color.FromArgb(249, 251, 254); 
            defaultRowNoFocusCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            DefaultCellStyle = defaultRowNoFocusCellStyle;
            defaultRowFocusCellStyle = new DataGridViewCellStyle(defaultRowNoFocusCellStyle);
            defaultRowFocusCellStyle.SelectionBackColor = Color.FromArgb(31, 112, 176);
            defaultRowFocusCellStyle.SelectionForeColor = Color.White;
            alternatingRowFocusCellStyle = new DataGridViewCellStyle(alternatingRowNoFocusCellStyle);
            alternatingRowFocusCellStyle.SelectionBackColor = Color.FromArgb(31, 112, 176);
            alternatingRowFocusCellStyle.SelectionForeColor = Color.White;
            // Rows are 18 px high, read-only and not resizable; with FullRowSelect a click always
            // selects whole rows.
            RowHeadersVisible = false;
            RowTemplate.Height = 18;
            RowTemplate.ReadOnly = true;
            RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;

            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

            // Each action added with AddOnContextMenu and no parent lands in this strip.
            ContextMenuStrip = new ContextMenuStrip();

            // Top-level menu entry with a localised caption; AddActionInternal adds entries to its
            // drop-down.
            MenuItem = new ToolStripMenuItem(ScsStrings.Properties.Localised._Actions);
            ToolStrip = new ToolStrip();
            
            // Logo color makeover
            MenuItem.ForeColor = System.Drawing.Color.FromArgb(12, 46, 134);
            ToolStrip.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left)));
            ToolStrip.Dock = DockStyle.None;
            ToolStrip.Location = new System.Drawing.Point(50, 0);
            // Top item crappiness
            ToolStrip.BackgroundImage = Gui.Properties.Resources.top_slice_wide;
            ToolStrip.BackgroundImageLayout = ImageLayout.Stretch;
            ToolStrip.BackColor = Color.SkyBlue;
            ToolStrip.GripMargin = new System.Windows.Forms.Padding(122);
            ToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            ToolStrip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            ToolStrip.Margin = new System.Windows.Forms.Padding(220);
            // Of the 71 px strip height, 28 px top and 17 px bottom padding leave 26 px for the
            // buttons.
            ToolStrip.Padding = new System.Windows.Forms.Padding(0, 28, 0, 17);
            ToolStrip.RenderMode = ToolStripRenderMode.System;
            ToolStrip.Size = new System.Drawing.Size(303, 71);
            columnSelectContextMenu = new ContextMenuStrip();
            // Each picker item starts checked from Display; CheckOnClick flips the check before
            // Click fires, so SetColumns sees the new state.
            foreach (SelectedColumn column in columns)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(column.Title, null, SetColumns) { Checked = column.Display, CheckOnClick = true };
                columnSelectContextMenu.Items.Add(item);
            }

            // Now attach our event handlers
            CellPainting += new DataGridViewCellPaintingEventHandler(this.AMT_DataGridView_CellPainting);
            ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(ConsoleDGV_ColumnHeaderMouseClick);
            SelectionChanged += new EventHandler(ConsoleDGV_SelectionChanged);
            CellMouseDown += new DataGridViewCellMouseEventHandler(ConsoleDGV_MouseClicked);

            // Binds the data and builds the columns; must run after the picker is filled because
            // SetColumns reads its items.
            Setup(dataSource, columns);
            ConsoleDGV_SelectionChanged(null, null);
            ResumeLayout(false);
        }

        /// <summary>
        /// Base handling treats becoming the selected grid like losing focus: row actions go
        /// disabled and the no-focus styles apply until OnGotFocus runs.
        /// </summary>
        protected virtual void BecameSelected()
        {
            OnLostFocus(null);
        }

        /// <summary>
        /// Takes over painting for the header row only (RowIndex -1); body cells paint normally.
        /// </summary>
        void AMT_DataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex == -1)//paint the header
            {
                // Handled suppresses the default header drawing, so background, text, separator
                // and arrow all come from here.
                e.Handled = true;
                int x = e.CellBounds.X + 3;
                int y = e.CellBounds.Y + 4;
                // The background image is drawn at twice the cell width.
                e.Graphics.DrawImage(Gui.Properties.Resources.table_subheader_center, e.CellBounds.X, e.CellBounds.Y, e.CellBounds.Width * 2, e.CellBounds.Height);
                if (e.Value != null)
                {
                    // Text starts 3 px right and 4 px down from the cell corner, in the header
                    // font and colour.
                    e.Graphics.DrawString(e.Value.ToString(), e.CellStyle.Font, new SolidBrush(e.CellStyle.ForeColor), x, y);
                    // The separator is drawn 3 px left of and above the cell corner so it sits on
                    // the boundary with the previous column.
                    e.Graphics.DrawImage(Gui.Properties.Resources.table_header_seperator1, e.CellBounds.Left - 3, e.CellBounds.Y - 3);
                    // header stuff - this is a really crappy way to do this, but it works for now
                    if (sortedColumn != -1 && sortedColumn == e.ColumnIndex)
                    {
                        Graphics g = e.Graphics;
                        int width = 0;
                        if (e.Value != null)
                            width = (int)g.MeasureString(e.Value.ToString(), e.CellStyle.Font).Width;
                        // The arrow sits 15 px from the right edge, centred vertically; if that
                        // overlaps the text, the column is widened to text width plus 15. Example:
                        // X 100, width 80, so Right 180 and x 165; with text 70 px wide, 165 <=
                        // 170, so the width becomes 85.
                        x = e.CellBounds.Right - 15;
                        y = e.CellBounds.Y + e.CellBounds.Height / 2 - Gui.Properties.Resources.table_arrow_up.Height / 2;
                        e.Graphics.DrawImage(sortorder == SortOrder.Ascending ? Gui.Properties.Resources.table_arrow_up : Gui.Properties.Resources.table_arrow_down, x, y);
                        if (x <= e.CellBounds.X + width)
                        {
                            Columns[e.ColumnIndex].Width = width + 15;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A right-click on a body cell moves the current cell there, which in full-row mode
        /// selects that row so the context menu acts on it; if several rows are selected and the
        /// clicked row is one of them, the selection is kept so the menu applies to all of them.
        /// </summary>
        void ConsoleDGV_MouseClicked(object sender, DataGridViewCellMouseEventArgs args)
        {
            if (args.Button == MouseButtons.Right)
            {
                if (args.ColumnIndex > -1 && args.RowIndex > -1)
                {
                    if (SelectedRows.Count > 1)
                    {
                        DataGridViewRow row = Rows[args.RowIndex];
                        if (SelectedRows.Contains(row))
                        {
                            return;// Should not clear the selection
                        }


                    }
                    CurrentCell = Rows[args.RowIndex].Cells[args.ColumnIndex];
                }
            }
            else if (args.RowIndex == -1) // clicked on a header
            {
                // Reached only for mouse-downs with a button other than the right one on the
                // header row.
                currentXLocation = args.X;
            }
        }
        /// <summary>
        /// Records the clicked header's args, text and index; the MinimumWidth step runs only when
        /// a sort column is set and the click is not on the last column, which SetColumns makes the
        /// blank fill column.
        /// </summary>
        void ConsoleDGV_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            ColumnMouseArgs = e;
            if (sortedColumn >= 0 && Columns.Count - 1 != e.ColumnIndex)
            {
                if (sortedColumn == e.ColumnIndex)
                {
                    Columns[e.ColumnIndex].MinimumWidth += 20;
                    Columns[sortedColumn].MinimumWidth = Math.Max(Columns[sortedColumn].MinimumWidth - 20, 2);
                }
            }
            ColumnHeaderTextArgs = Columns[e.ColumnIndex].HeaderText;
            ColumnIndexArgs = e.ColumnIndex;
        }
        /// <summary>
        /// Holds CurrCellLock around the base call, so two threads cannot change the current cell
        /// at the same time.
        /// </summary>
        protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
        {
            bool ret = false;
            lock (CurrCellLock)
            {
                ret = base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
            }
            return (ret);
        }

        /// <summary>
        /// Replaces the default divider double-click sizing with sizing to the displayed rows only.
        /// </summary>
        protected override void OnColumnDividerDoubleClick(DataGridViewColumnDividerDoubleClickEventArgs e)
        {
            AutoResizeColumn(e.ColumnIndex, DataGridViewAutoSizeColumnMode.DisplayedCells);
        }

        /// <summary>
        /// Mouse moves get no base handling while editing is set.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!editing)
                base.OnMouseMove(e);
        }
        
        /// <summary>
        /// Delete always goes to DeleteItem, even when no Delete action was added or it is
        /// disabled, and gets no base handling; Return also gets no base handling here.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if ((e.KeyData & Keys.KeyCode) == Keys.Delete)
            {
                DeleteItem(null, null);
            }
            else if ((e.KeyData & Keys.KeyCode) == Keys.Return)
            {
                // Do nothing
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        /// <summary>
        /// Handles three control characters, each only at a specific selection count; anything else
        /// goes to base handling, and so does any exception thrown along the way.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar == (char)3 //Control C
                    && SelectedRows.Count == 1)
                {
                    // Columns with an empty header, such as the blank fill column, are not copied.
                    if (Columns[CurrentCell.ColumnIndex].HeaderText != "")
                        Clipboard.SetDataObject(CurrentCell.Value);
                }
                else if (e.KeyChar == (char)13 //Return
                    && SelectedRows.Count == 1)
                {
                    // Return with one row selected goes to EditItem whether or not an Edit action
                    // exists.
                    EditItem(null, null);
                }
                else if (e.KeyChar == (char)14 //Control N
                    && SelectedRows.Count == 3)
                {
                    // With exactly three rows selected, Ctrl+N asks a question; on Yes it shows
                    // five modal ProgressWindows in turn, each given EasterEgg as its work, and
                    // the closing message appears whatever the answer.
                    if (AMT_SW_GUI.MessageManager.ShowQuestionMessage("Begin random behavior?", "Random Behavior", null) == DialogResult.Yes)
                    {
                        ProgressFunc usefulStuff = new ProgressFunc(EasterEgg);
                        using(ProgressWindow foo = new ProgressWindow(usefulStuff, null, "Preparing random actions", "10 seconds to random behavior", false, false))
                        {
                            foo.ShowDialog();
                        }
                        using (ProgressWindow foo = new ProgressWindow(usefulStuff, null, "Getting list of systems", "8 seconds to random behavior", false, false))
                        {
                            foo.ShowDialog();
                        }
                        using (ProgressWindow foo = new ProgressWindow(usefulStuff, null, "Finding settings to re-arrange", "6 seconds to random behavior", false, false))
                        {
                            foo.ShowDialog();
                        }
                        // Seeded from the current millisecond (0 to 999); Next excludes its upper
                        // bound, so the counts shown run 11 to 58 seconds and 15 to 979 hours.
                        Random randomGenerator = new Random(DateTime.Now.Millisecond);
                        using (ProgressWindow foo = new ProgressWindow(usefulStuff, null, "Making crank-calls to random numbers", (randomGenerator.Next(11, 59)).ToString() + " seconds to random behavior", false, false))
                        {
                            foo.ShowDialog();
                        }
                        using (ProgressWindow foo = new ProgressWindow(usefulStuff, null, "Preparing to go out to a local pub", (randomGenerator.Next(15, 980)).ToString() + " hours to random behavior", false, false))
                        {
                            foo.ShowDialog();
                        }
                    }
                    AMT_SW_GUI.MessageManager.ShowMessage("Countdown failed, no random actions have been performed.", "Good day from the SCS team!", null);
                }
                else
                    base.OnKeyPress(e);
            }
            catch
            {
                //Keyboard class just be evil so bury any desapointing exceptions it throws
                base.OnKeyPress(e);
            }
        }

        /// <summary>
        /// Ignores its arguments and blocks the calling thread for 1950 ms, so each window's work
        /// lasts about two seconds.
        /// </summary>
        private void EasterEgg(System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e, Object[] obj)
        {
            Thread.Sleep(1950);
        }

        /// <summary>
        /// Changes nothing unless the grid is both selected and focused, so the states set by
        /// OnLostFocus persist. Example: with three rows selected, Delete is on and Edit, View and
        /// Clone are off, while New, Refresh, Import and Export are on at any count; Print is not
        /// touched here.
        /// </summary>
        protected virtual void ConsoleDGV_SelectionChanged(Object sender, EventArgs e)
        {
            if (SelectedDGV && inFocus)
            {
                if (New != null)
                    New.Enabled = true;
                if (Edit != null)
                    Edit.Enabled = SelectedRows.Count == 1;
                if (View != null)
                    View.Enabled = SelectedRows.Count == 1;
                if (Clone != null)
                    Clone.Enabled = SelectedRows.Count == 1;
                if (Delete != null)
                    Delete.Enabled = SelectedRows.Count >= 1;
                if (RefreshList != null)
                    RefreshList.Enabled = true;
                if (Import != null)
                    Import.Enabled = true;   // Hardcoded for now
                if (Export != null)
                    Export.Enabled = true;
            }
        }

        /// <summary>
        /// Called from a picker click, with o as the item, or from Setup, with null; it clears all
        /// columns and rebuilds them in picker order, then adds the fill column.
        /// </summary>
        protected void SetColumns(object o, EventArgs e)
        {
            if (o != null)
            {
                columnSelectContextMenu.Show();
                ToolStripMenuItem clicked = (ToolStripMenuItem)o;
                // Columns still holds the old set including the fill column, so a count of 2 means
                // one data column, and unchecking it is reverted so one data column always
                // remains. Example: with Name plus the fill column, unchecking Name is undone here
                // and the method returns without rebuilding.
                if (Columns.Count <= 2 && !clicked.Checked)
                {
                    clicked.Checked = true;
                    return;
                }
            }
            Columns.Clear();
            int i = 0;
            int j = 0;
            // i walks the picker items and j walks VisibleColumns, both advancing once per pass,
            // so the two must list the same columns in the same order and VisibleColumns needs at
            // least as many entries.
            while (i < columnSelectContextMenu.Items.Count)
            {
                SelectedColumn toolstripColumn = VisibleColumns[j];
                ToolStripMenuItem menuColumn = (ToolStripMenuItem)columnSelectContextMenu.Items[i];
                // Writes the check state back into the SelectedColumn, so Display carries over to
                // later rebuilds.
                toolstripColumn.Display = menuColumn.Checked;
                ++i;
                if (toolstripColumn.Display)
                {
                    DataGridViewColumn column = new DataGridViewTextBoxColumn();
                    // The column is added before it is configured, so column.Index is valid for
                    // the sorted-column check below.
                    Columns.Add(column);
                    column.HeaderText = toolstripColumn.Title;
                    column.Name = toolstripColumn.Name;
                    column.HeaderCell.ContextMenuStrip = columnSelectContextMenu;
                    // DataPropertyName ties the column to the bound property, since Setup turns
                    // off AutoGenerateColumns.
                    column.DataPropertyName = toolstripColumn.PropertyName;

                    // looks funny but is the best way to work out the width, as it delays the sorted col caring
                    column.MinimumWidth = 20 + toolstripColumn.Title.Length * 5;
                    if (column.Index == sortedColumn)
                        column.MinimumWidth += 20;     // so arrows are at the column end
                }
                ++j;
            }
            // add a blank colum which soaks up width
            DataGridViewColumn newColumn = new DataGridViewTextBoxColumn();
            // The fill column gets Fill sizing and the picker menu but no header text or data
            // property, so its header and cells stay empty.
            Columns.Add(newColumn);
            newColumn.HeaderCell.ContextMenuStrip = columnSelectContextMenu;
            newColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            columnsChanged = true;
        }
        
        /// <summary>
        /// Only on the first completed binding, each column is sized to its displayed cells; later
        /// bindings keep the current widths.
        /// </summary>
        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            base.OnDataBindingComplete(e);
            if (!initialized)
            {
                // process columns
                foreach (DataGridViewColumn column in Columns)
                {
                    AutoResizeColumn(column.Index, DataGridViewAutoSizeColumnMode.DisplayedCells);
                }
                initialized = true;
            }
        }
        /// <summary>
        /// Add a new button on the toolstrip and associate the event when "Add" button is pressed
        /// </summary>
        /// <param name="text">Text for the Add button</param>
        public void AddNewAction(String text)
        {
            // New goes on the menu, context menu and toolbar; Insert is shown beside the menu
            // entry and set as the context item's shortcut. The SelectionChanged call then brings
            // the new controls in line with the current selection.
            New = AddActionInternal(text, null, Keys.Insert, new EventHandler(NewItem), true, true, true, null);
            ConsoleDGV_SelectionChanged(null, null);
        }
        /// <summary>
        /// Add a new button on the toolstrip and associate the event when “Edit” button is pressed
        /// </summary>
        /// <param name="text">Text for the edit button</param>
        public void AddEditAction(String text)
        {
            // Edit goes on the menu and context menu but not the toolbar.
            Edit = AddActionInternal(text, null, Keys.None, new EventHandler(EditItem), true, true, false, null);
            ConsoleDGV_SelectionChanged(null, null);
        }
        /// <summary>
        /// Add a new button on the toolstrip and associate the event when “View” button is pressed
        /// </summary>
        /// <param name="text">Text on the view button</param>
        public void AddViewAction(String text)
        {
            // View goes on all three surfaces, and double-clicking a body row also views it.
            View = AddActionInternal(text, null, Keys.None, new EventHandler(ViewItem), true, true, true, null);
            CellDoubleClick += new DataGridViewCellEventHandler(ConsoleDGV_CellDoubleClick);
            ConsoleDGV_SelectionChanged(null, null);
        }
        /// <summary>
        /// Add a new button on the toolstrip and associate the event when “Import” button is pressed
        /// </summary>
        /// <param name="text">Text on the import button</param>
        public void AddImportAction(String text)
        {
            // Import, like Export and Print below, appears only on the menu and context menu.
            Import = AddActionInternal(text, null, Keys.None, new EventHandler(ImportItem), true, true, false, null);
            ConsoleDGV_SelectionChanged(null, null);
        }
        /// <summary>
        /// Add a new button on the toolstrip and associate the event when “Export” button is pressed
        /// </summary>
        /// <param name="text">Text on the export button</param>
        public void AddExportAction(String text)
        {
            Export = AddActionInternal(text, null, Keys.None, new EventHandler(ExportItem), true, true, false, null);
            ConsoleDGV_SelectionChanged(null, null);
        }
        /// <summary>
        /// Add a new button on the toolstrip and associate the event when “Print” button is pressed
        /// </summary>
        /// <param name="text">Text on the print button</param>
        public void AddPrintAction(String text)
        {
            Print = AddActionInternal(text, null, Keys.None, new EventHandler(PrintItem), true, true, false, null);
            ConsoleDGV_SelectionChanged(null, null);
        }
        /// <summary>
        /// Ignores header double-clicks and any selection other than exactly one row; otherwise it
        /// calls ViewItem.
        /// </summary>
        protected void ConsoleDGV_CellDoubleClick(Object sender, DataGridViewCellEventArgs e)
        {
            if (SelectedRows.Count != 1)
                return;
            if (e.RowIndex == -1)  // it's a header, do nothing
                return;
            ViewItem(null, null);
        }

        /// <summary>
        /// Add a new button on the toolstrip and associate the event when “Delete” button is pressed
        /// </summary>
        /// <param name="text">Text for the delete button</param>
        public void AddDeleteAction(String text)
        {
            // The Delete key is shown on the menu and set on the context item; OnKeyDown also
            // routes that key to DeleteItem.
            Delete = AddActionInternal(text, null, Keys.Delete, new EventHandler(DeleteItem), true, true, true, null);
            ConsoleDGV_SelectionChanged(null, null);
        }
        /// <summary>
        /// Add a new button on the toolstrip and associate the event when “Refresh” button is pressed
        /// </summary>
        /// <param name="text">Text for the refresh button</param>
        public void AddRefreshAction(String text)
        {
            // Refresh is placed on all three surfaces with F5 as its shortcut.
            RefreshList = AddActionInternal(text, null, Keys.F5, new EventHandler(RefreshItem), true, true, true, null);
            ConsoleDGV_SelectionChanged(null, null);
        }
        /// <summary>
        /// Add a new button on the toolstrip and associate the event when “Clone” button is pressed
        /// </summary>
        /// <param name="text">Text for the clone button</param>
        public void AddCloneAction(String text)
        {
            // Clone goes on all three surfaces with no shortcut.
            Clone = AddActionInternal(text, null, Keys.None, new EventHandler(CloneItem), true, true, true, null);
            ConsoleDGV_SelectionChanged(null, null);
        }
        /// <summary>
        /// function to be overridden by the belonging class and that will be called when “Add” button is pressed
        /// </summary>
        public virtual void NewItem(object o, EventArgs e)
        {
        }

        /// <summary>
        /// function to be overridden by the belonging class and that will be called when “Edit” button is pressed
        /// </summary>
        protected virtual void EditItem(Object o, EventArgs e)
        {

        }

        /// <summary>
        /// function to be overridden by the belonging class and that will be called when “Delete” button is pressed
        /// </summary>
        protected virtual void DeleteItem(Object o, EventArgs e)
        {

        }

        /// <summary>
        /// function to be overridden by the belonging class and that will be called when “Refresh” button is pressed
        /// </summary>
        public virtual void RefreshItem(Object o, EventArgs e)
        {
        }

        /// <summary>
        /// function to be overridden by the belonging class and that will be called if a refresh is required
        /// </summary>
        public virtual void RefreshItem()
        {
        }

        /// <summary>
        /// function to be overridden by the belonging class and that will be called when “Clone” button is pressed
        /// </summary>
        protected virtual void CloneItem(Object o, EventArgs e)
        {

        }

        /// <summary>
        /// function to be overridden by the belonging class and that will be called when “View” button is pressed
        /// </summary>
        public virtual void ViewItem(Object o, EventArgs e)
        {

        }

        /// <summary>
        /// function to be overridden by the belonging class and that will be called when “Import” button is pressed
        /// </summary>
        public virtual void ImportItem(Object o, EventArgs e)
        {

        }

        /// <summary>
        /// function to be overridden by the belonging class and that will be called when “Export” button is pressed
        /// </summary>
        public virtual void ExportItem(Object o, EventArgs e)
        {

        }

        /// <summary>
        /// function to be overridden by the belonging class and that will be called when “Print” button is pressed
        /// </summary>
        public virtual void PrintItem(Object o, EventArgs e)
        {

        }

        /// <summary>
        /// Add a new button on the toolstrip and associate the event when the specified key is pressed. Both buttons will 
        /// have the same text and event handling function. 
        /// </summary>
        /// <param name="text">The text of the buttons</param>
        /// <param name="image">The image of the toolstrip button</param>
        /// <param name="shortcutKey">The shortcut key associated with the buttons</param>
        /// <param name="onClick">The event handling function</param>
        public void AddAction(String text, Image image, Keys shortcutKey, EventHandler onClick, bool AddOnMenu, bool AddOnContextMenu, bool AddOnToolStrip)
        {
            // Public route to AddActionInternal that drops the returned ActionItem and places
            // entries at top level, so the caller cannot later toggle them as a group.
            AddActionInternal(text, image, shortcutKey, onClick, AddOnMenu, AddOnContextMenu, AddOnToolStrip, null);
        }
        /// <summary>
        /// Creates only the surfaces whose flag is set, all sharing text, image and onClick. With
        /// ParentItem, menu and context entries go into the parent's drop-downs, so the parent
        /// needs those same surfaces or its fields are null.
        /// </summary>
        protected ActionItem AddActionInternal(String text, Image image, Keys shortcutKey, EventHandler onClick, bool AddOnMenu, bool AddOnContextMenu, bool AddOnToolStrip, ActionItem ParentItem)
        {
            ActionItem item = new ActionItem();
            if (AddOnToolStrip)
            {
                ToolStripButton toolStripButton = new ToolStripButton(text, image, onClick);
                // Toolbar buttons show only their image.
                toolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
                ToolStrip.Items.Add(toolStripButton);
                item.toolStripButton = toolStripButton;
            }
            if (AddOnMenu)
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem(text, image, onClick);
                // The top menu entry only displays the shortcut as text, converted by
                // KeysConverter; Keys.None leaves it blank.
                if (shortcutKey != Keys.None)
                {
                    KeysConverter converter = new KeysConverter();
                    menuItem.ShortcutKeyDisplayString = (String)converter.ConvertToString(shortcutKey);
                }
                if (ParentItem == null)
                    MenuItem.DropDown.Items.Add(menuItem);
                else
                    ParentItem.menuItem.DropDown.Items.Add(menuItem);
                item.menuItem = menuItem;
            }
            if (AddOnContextMenu)
            {
                // The context item gets the shortcut itself through the constructor.
                ToolStripMenuItem contextMenuItem = new ToolStripMenuItem(text, image, onClick, shortcutKey);
                if (ParentItem == null)
                    ContextMenuStrip.Items.Add(contextMenuItem);
                else
                    ParentItem.contextMenuItem.DropDown.Items.Add(contextMenuItem);
                item.contextMenuItem = contextMenuItem;
            }
            return (item);
        }

        /// <summary>
        /// Reverses AddActionInternal by matching Text, removing at most the first match on each
        /// requested surface; the break or return right after each removal ends that loop, since
        /// the collection has just changed.
        /// </summary>
        protected void RemoveActionInternal(String text, bool AddOnMenu, bool AddOnContextMenu, bool AddOnToolStrip, ActionItem ParentItem)
        {
            if (AddOnToolStrip)
            {
                foreach (ToolStripButton button in ToolStrip.Items)
                {
                    if (button.Text == text)
                    {
                        ToolStrip.Items.Remove(button);
                        break;
                    }
                }
            }

            if (AddOnMenu)
            {
                if (ParentItem == null)
                {
                    foreach (ToolStripMenuItem menuItem in MenuItem.DropDown.Items)
                    {
                        if (menuItem.Text == text)
                        {
                            MenuItem.DropDown.Items.Remove(menuItem);
                            break;
                        }
                    }
                }
                else
                {
                    foreach (ToolStripMenuItem menuItem in ParentItem.menuItem.DropDown.Items)
                    {
                        if (menuItem.Text == text)
                        {
                            ParentItem.menuItem.DropDown.Items.Remove(menuItem);
                            break;
                        }
                    }
                }
            }

            if (AddOnContextMenu)
            {
                if (ParentItem == null)
                {
                    
                    foreach (ToolStripMenuItem contextMenuItem in ContextMenuStrip.Items)
                    {
                        if (contextMenuItem.Text == text)
                        {
                            ContextMenuStrip.Items.Remove(contextMenuItem);
                            return;
                        }
                    }
                }
                else
                {                    
                    foreach (ToolStripMenuItem contextMenuItem in ParentItem.contextMenuItem.DropDown.Items)
                    {
                        if (contextMenuItem.Text == text)
                        {
                            ParentItem.contextMenuItem.DropDown.Items.Remove(contextMenuItem);
                            return;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Set up to the items for this console
        /// </summary>
        /// <param name="dataSource">The source that will be used to populate the table</param>
        /// <param name="columns">The columns that will be visible</param>
        public void Setup(Object dataSource, SelectedColumn[] columns)
        {
            // A null dataSource keeps any existing binding and only rebuilds the columns;
            // AutoGenerateColumns is turned off before binding so only the columns from SetColumns
            // appear.
            if (dataSource != null)
            {
                BindingSource bindingSource = new BindingSource();
                bindingSource.DataSource = dataSource;
                AutoGenerateColumns = false;
                base.DataSource = bindingSource;

            }
            // Must be set before SetColumns, which reads it.
            VisibleColumns = columns;
            SetColumns(null, null);
            // Leaves no row selected after setup.
            ClearSelection();
        }

        /// <summary>
        /// Shows or hides the grid, the toolbar and the menu entry together; ToolStrip and MenuItem
        /// come from the three-argument constructor.
        /// </summary>
        public virtual void SetVisible(bool visible)
        {
            Visible = visible;
            ToolStrip.Visible = visible;
            MenuItem.Visible = visible;
        }
        #endregion

    }
}
