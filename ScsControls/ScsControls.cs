using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ScsControls
{
    /// <summary>
    /// The console's forms: F1 (help requested) goes to BaseForm_HelpRequested.
    /// </summary>
    public class BaseForm : Form
    {
        public BaseForm()
        {
            HelpRequested += BaseForm_HelpRequested;
        }

        protected virtual void BaseForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            hlpevent.Handled = true;
        }
    }

    /// <summary>
    /// A panel drawn as a box: filled with FillColor, bordered with BorderColor, its corners rounded
    /// with the radius RoundCorners.
    /// </summary>
    public class InnerPane : Panel
    {
        public InnerPane()
        {
            BorderColor = Color.FromArgb(180, 190, 200);
            FillColor = Color.White;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        public Color BorderColor { get; set; }

        public Color FillColor { get; set; }

        public int RoundCorners { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle box = new Rectangle(0, 0, Width - 1, Height - 1);
            using (GraphicsPath path = new GraphicsPath())
            {
                int radius = RoundCorners * 2;
                if (radius > 0)
                {
                    path.AddArc(box.X, box.Y, radius, radius, 180, 90);
                    path.AddArc(box.Right - radius, box.Y, radius, radius, 270, 90);
                    path.AddArc(box.Right - radius, box.Bottom - radius, radius, radius, 0, 90);
                    path.AddArc(box.X, box.Bottom - radius, radius, radius, 90, 90);
                    path.CloseFigure();
                }
                else
                {
                    path.AddRectangle(box);
                }
                using (Brush fill = new SolidBrush(FillColor))
                using (Pen border = new Pen(BorderColor))
                {
                    e.Graphics.FillPath(fill, path);
                    e.Graphics.DrawPath(border, path);
                }
            }
        }
    }
}
