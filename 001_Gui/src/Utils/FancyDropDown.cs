/*
 * A clickable header control that shows a title, an optional icon and an arrow, and toggles a
 * context menu just below itself. Callers fill a private list with addItem, may mark a separator
 * position with locateSeparator, then call RefreshItems to rebuild the menu from that list. The
 * header click handler and the menu's Opening, Opened, Closed and Click events share the menuOpen
 * and alreadyClosed flags, which decide whether a click opens or closes the menu and which header
 * images are shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ScsStrings.Properties;

namespace Gui.Utils
{
    using System.Resources;

    public partial class FancyDropDown : UserControl
    {
        /// <summary>
        /// True while the menu is shown; the menu's own events also set it, so it follows closes
        /// that bypass the header.
        /// </summary>
        private bool menuOpen;
        /// <summary>
        /// Strip position after which the separator is inserted; -1 means no separator.
        /// </summary>
        private int separatorIndex;
        /// <summary>
        /// Set when the menu closed because of a click over the header, so that same click does not
        /// reopen it.
        /// </summary>
        private bool alreadyClosed;
        private List<DropDownItem> Items;
        private bool _focused;

        public FancyDropDown()
        {
            InitializeComponent();

            Items = new List<DropDownItem>();

            RefreshItems();

            separatorIndex = -1;
            menuOpen = false;



            // Focus is passed to panel1 so its KeyUp handler gets Space and Enter, and Refresh
            // repaints the focus rectangle.
            this.GotFocus += (object sender, EventArgs args) =>
            {
                panel1.Focus();
                _focused = true;
                this.Refresh();
            };

            this.panel1.KeyUp += OnPanel1OnKeyPress;

            this.panel1.Leave += (object sender, EventArgs args) =>
            {
                _focused = false;
                this.Refresh();
            };

            this.panel1.Paint += (object sender, PaintEventArgs args) =>
            {
                if (_focused)
                {
                    ControlPaint.DrawFocusRectangle(Graphics.FromHwnd(panel1.Handle),
                        new Rectangle(0, 0, panel1.Width, panel1.Height));
                }
            };
        }

        private void OnPanel1OnKeyPress(object sender, KeyEventArgs keyEventArgs)
        {
            // KeyData includes modifier keys, so only a plain Space or Enter acts as a click.
            if (keyEventArgs.KeyData == Keys.Space || keyEventArgs.KeyData == Keys.Return)
            {
                this.pcbxArrow_Click(sender, keyEventArgs);
            }
        }

        [Category("Appearance")]
        public string TitleText
        {
            set
            {
                this.lblTitle.Text = value;
            }

            get
            {
                return this.lblTitle.Text;
            }
        }

        [Category("Appearance")]
        public Image Icon
        {
            set
            {
                // Shifts the label right by the icon width and narrows it by the same amount: with
                // the 18 px icon, x 15 and width 81 become x 33 and width 63, and each assignment
                // shifts it again.
                this.lblTitle.Location = new System.Drawing.Point(pctbxIcon.Size.Width + lblTitle.Location.X, lblTitle.Location.Y);
                this.lblTitle.Size = new System.Drawing.Size(lblTitle.Size.Width - pctbxIcon.Size.Width, lblTitle.Size.Height);
                this.pctbxIcon.Image = value;
            }

            get
            {
                return this.pctbxIcon.Image;
            }
        }

        public void clearItems()
        {
            this.Items.Clear();
        }

        public void addItem(DropDownItem item)
        {
            this.Items.Add(item);
        }

        public void locateSeparator()
        {
            // Records the current item count, so after two addItem calls the separator goes after
            // the second item.
            separatorIndex = Items.Count;
        }

        private void openMenu()
        {
            // Sizes the strip at 22 px per entry, so three entries give 66 px, and shows it at the
            // panel's bottom-left edge.
            this.cmstrpItems.Height = cmstrpItems.Items.Count * 22;
            Point p = new Point(1, this.panel1.Height);
            this.cmstrpItems.Show(this.panel1, p);
        }

        public void RefreshItems()
        {
            // This also drops the designer-made entries, and items appear only once this runs, so
            // call it after addItem or clearItems.
            cmstrpItems.Items.Clear();
            foreach (DropDownItem item in Items)
            {
                var tsmi = new ToolStripMenuItem() {Text=item.Text};
                this.cmstrpItems.Items.Add(tsmi);
                tsmi.Click += new EventHandler(item.FuncToRun);
                tsmi.Visible = true;
                // Checked against the strip count after the item is added, so the separator lands
                // right after that many entries.
                if (this.separatorIndex == this.cmstrpItems.Items.Count)
                    this.cmstrpItems.Items.Add(this.toolStripSeparator1);
            }
        }

        private void pcbxArrow_Click(object sender, EventArgs e)
        {
            // If open, close and restore the closed look; otherwise open unless the Closed handler
            // marked this click as the one that closed the menu; the flag is cleared either way.
            if (this.menuOpen)
            {
                cmstrpItems.Close();
                this.menuOpen = false;
                this.panel1.BackgroundImage = Gui.Properties.Resources.top_drop_down_round;
                this.pcbxArrow.Image = Gui.Properties.Resources.arrow_closed;
            }
            else if (!alreadyClosed)
            {
                this.openMenu();
                this.menuOpen = true;
                this.panel1.BackgroundImage = Gui.Properties.Resources.box_squares_corners;
                this.pcbxArrow.Image = Gui.Properties.Resources.arrow_opened;
            }
            alreadyClosed = false;
        }

        private void SutsMenuStrip_Opened(object sender, EventArgs e)
        {
            this.menuOpen = true;
        }

        private void SutsMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            this.menuOpen = false;
            this.panel1.BackgroundImage = Gui.Properties.Resources.top_drop_down_round;
            this.pcbxArrow.Image = Gui.Properties.Resources.arrow_closed;
            // Hit-tests the mouse from panel1's left edge to the arrow's right edge and from the
            // arrow's top to its bottom; with the designer layout that is x 0 to 117, y 11 to 26.
            Point mouseLocation = this.PointToClient(Control.MousePosition);
            if (mouseLocation.X >= this.panel1.Location.X &&
               mouseLocation.X <= this.pcbxArrow.Location.X + this.pcbxArrow.Width &&
               mouseLocation.Y >= this.pcbxArrow.Location.Y &&
               mouseLocation.Y <= this.pcbxArrow.Location.Y + this.panel1.Location.Y + this.pcbxArrow.Height)
            {
                alreadyClosed = true;
            }
        }

        private void SutsMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            this.menuOpen = true;
        }

        private void cmstrpItems_Click(object sender, EventArgs e)
        {
            this.menuOpen = false;
            this.panel1.BackgroundImage = Gui.Properties.Resources.top_drop_down_round;
            this.pcbxArrow.Image = Gui.Properties.Resources.arrow_closed;
        }
    }

    public class DropDownItem
    {
        public string Text;
        public item_click FuncToRun;

        public delegate void item_click(object sender, EventArgs e);

        /// <summary>
        /// accepts 2 parameters, one containing the name of the dropdown item, and the second containing the
        /// func to run, which sender is a ToolStripMenuItem object, and EventArgs an EventArgs one :D
        /// </summary>

        public DropDownItem(string text, item_click func)
        {
            this.Text = text;
            this.FuncToRun = func;
        }

    }
}
