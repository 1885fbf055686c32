using System.Drawing;
using System.Windows.Forms;
using SylaVex.Common;

namespace Gui.Controls
{
    /// <summary>
    /// A list of grouped items (Groupable) that shows each group's name above its first item.
    /// </summary>
    public class GroupListBox : ListBox
    {
        private const int HeaderHeight = 18;

        public GroupListBox()
        {
            DrawMode = DrawMode.OwnerDrawVariable;
        }

        private string GroupOf(int index)
        {
            Groupable<string, string> item = index >= 0 && index < Items.Count ? Items[index] as Groupable<string, string> : null;
            return item == null ? null : item.Group;
        }

        private bool StartsGroup(int index)
        {
            string group = GroupOf(index);
            return group != null && (index == 0 || group != GroupOf(index - 1));
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);
            e.ItemHeight = Font.Height + 4 + (StartsGroup(e.Index) ? HeaderHeight : 0);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= Items.Count)
                return;
            Rectangle bounds = e.Bounds;
            using (Brush back = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(back, bounds);
            if (StartsGroup(e.Index))
            {
                using (Font bold = new Font(Font, FontStyle.Bold))
                    TextRenderer.DrawText(e.Graphics, GroupOf(e.Index), bold, new Rectangle(bounds.X + 2, bounds.Y, bounds.Width, HeaderHeight), SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
                bounds = new Rectangle(bounds.X, bounds.Y + HeaderHeight, bounds.Width, bounds.Height - HeaderHeight);
            }
            bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            if (selected)
                e.Graphics.FillRectangle(SystemBrushes.Highlight, bounds);
            TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), Font, new Rectangle(bounds.X + 12, bounds.Y, bounds.Width - 12, bounds.Height),
                selected ? SystemColors.HighlightText : ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }
    }
}
