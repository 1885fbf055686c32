/*
 * Shows log entries in a sortable grid built on ConsoleDGV. Entries come from LogTableModel using
 * the filter's SQL filter and sort, are sorted again in memory by LogItem's static column and
 * direction settings, and are copied into one bound list. A Severity column is painted as an image
 * followed by text. Picking a single row hands an OpLogItemUserControl to the caller's callback,
 * and a reload puts the selection back on the entry with the same WMIID. Because the LogItem sort
 * settings and statusStatusColumn are static, every grid instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using SylaVex.DatabaseObjects;
using Gui.Forms;
using SylaVex;
using SylaVex.Model;
using System.Drawing;
using SylaVex.Utils;
using ScsStrings.Properties;

namespace Gui.Utils
{
    public class LogDGV : ConsoleDGV
    {
        /// <summary>
        /// Static, so it is shared by every grid. -1 means no Severity header has been seen yet;
        /// header painting fills it in.
        /// </summary>
        static int statusStatusColumn = -1;
        private bool editable;
        private bool innerpane = false;
        private LogItemFilter Filter;
        /// <summary>
        /// Bound to the grid through a BindingSource. Reloads and sorts clear and refill this same
        /// list instead of replacing it, so the binding stays attached.
        /// </summary>
        private BindingList<LogItem> logs = new BindingList<LogItem>();

        /// <summary>
        /// Scratch list used for sorting; RefreshItem also passes it by ref to GetAllLogs to
        /// receive freshly loaded rows.
        /// </summary>
        private List<LogItem> tempLogs;

        private NotifyMe notifier;

        public delegate void NotifyMe(UserControl form);

        public bool HasEdit { get { return editable; } }



        public LogItemFilter LogItemFilter
        {
            get { return Filter; }
            // Assigning a filter reloads the grid at once.
            set
            {
                Filter = value;
                RefreshItem(null, null);
            }
        }

        public LogDGV(LogItemFilter filter, NotifyMe func)
            : base(null, SelectedColumn.LogSpecificPlatformColumns, null)
        {
            initLogDGV(filter, false, true);
            // The notifier is set after init, so selection changes raised during construction send
            // no controls to the caller.
            notifier = func;
        }

        private void initLogDGV(LogItemFilter filter, bool hasEdit, bool insidePlatform)
        {
            editable = hasEdit;
            InitializeComponent();
            RequireRefresh = true;
            Filter = filter;
            innerpane = insidePlatform;

            // With no SQL sort, column 1 is sorted through the click toggle rule; otherwise the
            // direction is read from the SQL text.
            if (string.IsNullOrEmpty(Filter.SQLSort))
                updateSort(1);
            else
                updateSort();

            // Must exist before SortLogs, which clears it. Here logs is still empty, so this first
            // sort mainly sets LogItem's comparison column.
            tempLogs = new List<LogItem>();
            SortLogs(sortedColumn);
            Columns[sortedColumn].MinimumWidth += 20;
            ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(LogDGV_ColumnHeaderMouseClick);
            // selectedDGV gates the actual load in RefreshItem; without it a refresh only updates
            // the count and the glyph.
            if (insidePlatform) selectedDGV = true;

            // Fills logs before the binding is created, so the grid opens populated.
            RefreshItem(null, null);
            BindingSource b = new BindingSource { DataSource = logs };
            this.AutoGenerateColumns = false;
            this.DataSource = b;
            this.CellPainting += new DataGridViewCellPaintingEventHandler(Log_DataGridView_CellPainting);
        }

        private void Log_DataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Custom painting happens only for body cells of the Severity column while some row is
            // selected; every other cell is left to default painting.
            if (e.RowIndex > -1 && statusStatusColumn == e.ColumnIndex && e.Value != null && this.SelectedRows.Count > 0)
            {
                e.Handled = true;
                string s = e.Value.ToString();
                Image img = LogItem.GetLogImage(s);
                s = s + Localised.IMG_COLUMN_SPACING;
                Font f = new Font(e.CellStyle.Font, e.CellStyle.Font.Style);
                int x = e.CellBounds.X + 3;
                int y = e.CellBounds.Y + (e.CellBounds.Height - f.Height) / 2;

                // Treats the selection as a contiguous block starting at the first selected row.
                // For example, first index 4 and count 2 paints rows 4 and 5 in selection colours.
                if (SelectedRows[0].Index <= e.RowIndex
                    && e.RowIndex < SelectedRows[0].Index + SelectedRows.Count)
                {
                    using (SolidBrush back = new SolidBrush(e.CellStyle.SelectionBackColor), fore = new SolidBrush(e.CellStyle.SelectionForeColor))
                    {
                        e.Graphics.FillRectangle(back, e.CellBounds);
                        // Text starts 1.5 image widths past the 3 pixel padding: a 16 pixel image
                        // puts it 27 pixels from the cell's left edge.
                        e.Graphics.DrawString(s, f,
                            fore, (float)(x + ((float)img.Width * 1.5)), (float)(y));
                    }
                }
                else
                {
                    using (SolidBrush back = new SolidBrush(e.CellStyle.BackColor), fore = new SolidBrush(e.CellStyle.ForeColor))
                    {
                        e.Graphics.FillRectangle(back, e.CellBounds);
                        e.Graphics.DrawString(s, f,
                            fore, (float)(x + ((float)img.Width * 1.5)), (float)(y));
                    }
                }
                f.Dispose();

                if (statusStatusColumn == e.ColumnIndex)
                {
                    // The image is drawn last, vertically centred and raised by one pixel, in the
                    // gap left before the text.
                    e.Graphics.DrawImage(img, x, (e.CellBounds.Y - 1) + ((e.CellBounds.Height - img.Size.Height) / 2));
                }
            }
            else if (e.RowIndex == -1)
            {
                // After the base class reports a column change, the cached index is cleared so the
                // next header pass finds Severity again.
                if (columnsChanged)
                {
                    statusStatusColumn = -1;
                    columnsChanged = false;
                }

                // The Severity column is recognised purely by its header text.
                if (e.Value != null && e.Value.ToString() == "Severity")
                {
                    statusStatusColumn = e.ColumnIndex;
                }
            }
        }

        protected override void ConsoleDGV_SelectionChanged(object sender, EventArgs e)
        {
            base.ConsoleDGV_SelectionChanged(sender, e);
            if (SelectedRows == null) return;

            // Only a single selection in a loading grid that has a callback produces a detail
            // control.
            if (SelectedRows.Count == 1 && selectedDGV && notifier != null)
            {
                LogItem log = (LogItem)SelectedRows[0].DataBoundItem;
                if (log == null)
                    return;

                OpLogItemUserControl op = new OpLogItemUserControl(log);
                notifier(op);
            }
        }


        void LogDGV_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // The last column never triggers sorting.
            if (e.ColumnIndex == Columns.Count - 1)
                return;
            updateSort(e.ColumnIndex);
            SortOrder temp = SortLogs(e.ColumnIndex);
            Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = temp;
        }

        /// <summary>
        /// Copies the bound rows, sets LogItem's static comparison column from the column name,
        /// sorts with LogItem's comparison, then refills logs in place. Returns the glyph
        /// updateSort already set.
        /// </summary>
        private SortOrder SortLogs(int i)
        {
            tempLogs.Clear();
            foreach (LogItem log in logs)
            {
                tempLogs.Add(log);
            }
            LogItem.setColumn(this.Columns[i].Name);
            tempLogs.Sort();
            SortOrder temp = Columns[i].HeaderCell.SortGlyphDirection;
            logs.Clear();
            foreach (LogItem log in tempLogs)
            {
                logs.Add(log);
            }
            return temp;
        }

        /// <summary>
        /// Toggle rule: a column showing Descending, or the current sort column showing no glyph,
        /// becomes Ascending; anything else becomes Descending. Clicking a new column therefore
        /// gives Descending, then Ascending, then Descending. All other glyphs are cleared.
        /// </summary>
        private void updateSort(int columnIndex)
        {
            SortOrder temp = SortOrder.Descending;
            Columns[columnIndex].SortMode = DataGridViewColumnSortMode.Programmatic;

            if (this.Columns[columnIndex].HeaderCell.SortGlyphDirection == SortOrder.Descending ||
                (sortedColumn == columnIndex && this.Columns[columnIndex].HeaderCell.SortGlyphDirection == SortOrder.None)
                )
            {
                temp = SortOrder.Ascending;
            }

            foreach (DataGridViewColumn column in Columns)
                column.HeaderCell.SortGlyphDirection = SortOrder.None;
            LogItem.setDescending(temp == SortOrder.Descending);
            sortedColumn = columnIndex;
            sortorder = temp;
            Columns[columnIndex].HeaderCell.SortGlyphDirection = temp;
        }
        private void updateSort()
        {
            int columnIndex = 1;
            // The later of " ASC" and " DESC" decides the direction. "Date ASC" gives end1 4 and
            // end2 -1, so Ascending; if neither is found both are -1, end2 equals end, and the
            // result is Descending. The sort column is always 1, whatever column the SQL names.
            int end1 = (Filter.SQLSort.ToUpper().IndexOf(" ASC"));
            int end2 = (Filter.SQLSort.ToUpper().IndexOf(" DESC"));
            int end = Math.Max(end1, end2);
            SortOrder temp = (end2 == end) ? SortOrder.Descending : SortOrder.Ascending;
            LogItem.setDescending(temp == SortOrder.Descending);
            Columns[columnIndex].SortMode = DataGridViewColumnSortMode.Programmatic;

            foreach (DataGridViewColumn column in Columns)
                column.HeaderCell.SortGlyphDirection = SortOrder.None;
            sortedColumn = columnIndex;
            sortorder = temp;
            Columns[sortedColumn].HeaderCell.SortGlyphDirection = Columns[columnIndex].HeaderCell.SortGlyphDirection = temp;
        }

        public override void RefreshItem(object o, EventArgs e)
        {
            // Shows a wait cursor for the length of the reload.
            Cursor.Current = Cursors.WaitCursor;
            RefreshItem();
            Cursor.Current = Cursors.Default;
        }

        public override void RefreshItem()
        {
            // fullCount feeds AllRowsDisplayed.
            LogTableModel.GetLogsCount(Filter.SQLFilter, out fullCount);
            int sortIndex = 1;

            // Finds the column currently showing a glyph, defaulting to 1; the glyph from
            // sortorder is put back on it at the end.
            for (int i = 0; i < Columns.Count; ++i)
            {
                if (this.Columns[i].HeaderCell.SortGlyphDirection != SortOrder.None)
                {
                    sortIndex = i;
                    break;
                }
            }

            if (selectedDGV)
            {
                string wmiid = "";
                int index = 0;
                bool found = false;
                // The entry to reselect is remembered only when exactly one row is selected.
                if (this.SelectedRows.Count == 1)
                {
                    found = true;
                    wmiid = ((LogItem)this.SelectedRows[0].DataBoundItem).WMIID;
                    index = this.SelectedRows[0].Index;
                }
                SylaVex.Utils.Utils.SetWaitCursor();
                string error;
                // Rows arrive ordered by the SQL sort but are then sorted again with LogItem's
                // static settings, so the in-memory order is what the grid shows.
                LogTableModel.GetAllLogs(ref tempLogs, Filter.SQLFilter, Filter.SQLSort, out error);
                tempLogs.Sort();
                logs.Clear();
                foreach (LogItem log in tempLogs)
                {
                    logs.Add(log);
                }

                // Hands the load error text to the database error state.
                Database.Me.SetError(Error.DatabaseError, error);
                RequireRefresh = false;
                // Any exception raised while reselecting is discarded, and the cursor is still
                // reset afterwards.
                try
                {
                    if (Rows.Count > 0 & found)
                    {
                        Rows[0].Selected = false;
                        int res, res2;

                        // Searches outward from the old position. res rises from index+1 and res2
                        // falls from index, clamped to the last row. With index 5 and 8 rows it
                        // checks 6, 5, then 7, 4, then only 3, 2, 1, 0. The first row with the
                        // same WMIID is selected and scrolled into view.
                        for (res = index + 1, res2 = Math.Min(RowCount - 1, index); ; res2--, res++)
                        {
                            if (res >= RowCount & res2 < 0)
                                break;
                            if (res < RowCount)
                            {
                                if (wmiid == ((LogItem)this.Rows[res].DataBoundItem).WMIID)
                                {
                                    Rows[res].Selected = true;
                                    if (!Rows[res].Displayed)
                                        FirstDisplayedCell = Rows[res].Cells[0];
                                    break;
                                }
                            }

                            if (res2 >= 0)
                            {
                                try
                                {
                                    if (wmiid == ((LogItem)this.Rows[res2].DataBoundItem).WMIID)
                                    {
                                        Rows[res2].Selected = true;
                                        if (!Rows[res2].Displayed)
                                            FirstDisplayedCell = Rows[res2].Cells[0];
                                        break;
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
                catch { }
                SylaVex.Utils.Utils.SetDefaultCursor();
            }

            if (selectedDGV)
                AllRowsDisplayed();
            Columns[sortIndex].HeaderCell.SortGlyphDirection = sortorder;
        }


        /// <summary>
        /// An inner-pane grid always counts as complete; otherwise the grid is complete when it
        /// holds at least the filtered total.
        /// </summary>
        public override bool AllRowsDisplayed()
        {
            if (innerpane) return true;
            return fullCount <= this.RowCount;
        }

        /// <summary>
        /// Editing is a no-op for log rows.
        /// </summary>
        protected override void EditItem(object sender, EventArgs e)
        {
        }









        #region Code

        /// <summary>
        /// Designer-style setup that only brackets initialisation and layout; no properties are
        /// set.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // LogDGV
            // 
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }

}
