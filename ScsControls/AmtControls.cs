using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AMT_SW_GUI
{
    // The controls that the console's forms are built from: the standard controls in the console's
    // look. Each can be created into a container, as the designers do.

    public class AMT_Lable : Label
    {
        public AMT_Lable()
        {
        }

        public AMT_Lable(IContainer container) : this()
        {
            if (container != null)
                container.Add(this);
        }
    }

    public class AMT_CheckBox : CheckBox
    {
        public AMT_CheckBox()
        {
        }

        public AMT_CheckBox(IContainer container) : this()
        {
            if (container != null)
                container.Add(this);
        }
    }

    public class AMT_RadioButton : RadioButton
    {
        public AMT_RadioButton()
        {
        }

        public AMT_RadioButton(IContainer container) : this()
        {
            if (container != null)
                container.Add(this);
        }
    }

    /// <summary>
    /// The console's push button.
    /// </summary>
    public class AMT_OuterButton : Button
    {
        public AMT_OuterButton()
        {
        }

        public AMT_OuterButton(IContainer container) : this()
        {
            if (container != null)
                container.Add(this);
        }
    }

    /// <summary>
    /// A button inside a page; CanBeWide lets it grow with its caption.
    /// </summary>
    public class AMT_InnerButton : Button
    {
        public AMT_InnerButton()
        {
        }

        public AMT_InnerButton(IContainer container) : this()
        {
            if (container != null)
                container.Add(this);
        }

        [DefaultValue(false)]
        public bool CanBeWide
        {
            get { return AutoSize; }
            set { AutoSize = value; }
        }
    }

    public class AMT_small_Button : AMT_InnerButton
    {
        public AMT_small_Button()
        {
        }

        public AMT_small_Button(IContainer container) : base(container)
        {
        }
    }

    public class AMT_WideInnerButton : AMT_InnerButton
    {
        public AMT_WideInnerButton()
        {
        }

        public AMT_WideInnerButton(IContainer container) : base(container)
        {
        }
    }

    public class AMT_MediumOuterButton : AMT_OuterButton
    {
        public AMT_MediumOuterButton()
        {
        }

        public AMT_MediumOuterButton(IContainer container) : base(container)
        {
        }
    }

    public class AMT_WideOuterButton : AMT_OuterButton
    {
        public AMT_WideOuterButton()
        {
        }

        public AMT_WideOuterButton(IContainer container) : base(container)
        {
        }
    }

    public class AMT_SmallOuterButton : AMT_OuterButton
    {
        public AMT_SmallOuterButton()
        {
        }

        public AMT_SmallOuterButton(IContainer container) : base(container)
        {
        }
    }

    /// <summary>
    /// A wide button of a choice list: the selected one is drawn green, the others blue.
    /// </summary>
    public class AMT_GreenBlueWideOuterButton : AMT_OuterButton
    {
        private bool isSelected;

        public AMT_GreenBlueWideOuterButton()
        {
            FlatStyle = FlatStyle.Flat;
            BackColor = Color.SteelBlue;
            ForeColor = Color.White;
        }

        public AMT_GreenBlueWideOuterButton(IContainer container) : this()
        {
            if (container != null)
                container.Add(this);
        }

        [DefaultValue(false)]
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                BackColor = value ? Color.SeaGreen : Color.SteelBlue;
            }
        }
    }

    /// <summary>
    /// A link label; OverrideOnPaint leaves its drawing to the control underneath when set.
    /// </summary>
    public class AMT_LinkLable : LinkLabel
    {
        public AMT_LinkLable()
        {
        }

        public AMT_LinkLable(IContainer container) : this()
        {
            if (container != null)
                container.Add(this);
        }

        [DefaultValue(false)]
        public bool OverrideOnPaint { get; set; }
    }

    /// <summary>
    /// A blue link label, no wider than MaxWidth; its text can be shown selected.
    /// </summary>
    public class AMT_BlueLinkLable : LinkLabel
    {
        public AMT_BlueLinkLable()
        {
            LinkColor = Color.FromArgb(0, 59, 108);
        }

        /// <summary>
        /// Makes the link clickable or not.
        /// </summary>
        public void LinkState(bool enabled)
        {
            Enabled = enabled;
        }

        public AMT_BlueLinkLable(IContainer container) : this()
        {
            if (container != null)
                container.Add(this);
        }

        [DefaultValue(0)]
        public int MaxWidth
        {
            get { return MaximumSize.Width; }
            set { MaximumSize = new Size(value, MaximumSize.Height); }
        }

        public void SetSelection()
        {
            LinkColor = Color.FromArgb(0, 133, 66);
            Font = new Font(Font, FontStyle.Bold);
        }

        public void ClearSelection()
        {
            LinkColor = Color.FromArgb(0, 59, 108);
            Font = new Font(Font, FontStyle.Regular);
        }
    }

    /// <summary>
    /// A group box that, with PaintGroupBox, paints itself: its background (a gradient when
    /// BackgroundGradientMode says so), a border of BorderThickness with rounded corners, a shadow,
    /// and its GroupTitle and GroupImage in the top row unless HasNoTitleRoom.
    /// </summary>
    public class AMT_GroupBox : GroupBox
    {
        public enum GroupBoxGradientMode
        {
            None,
            Horizontal,
            Vertical
        }

        public AMT_GroupBox()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);
            BackgroundColor = Color.White;
            BackgroundGradientColor = Color.White;
            BorderColor = Color.FromArgb(164, 192, 223);
            BorderThickness = 1F;
            CustomGroupBoxColor = Color.White;
            ShadowColor = Color.DarkGray;
            ShadowThickness = 3;
            RoundCorners = 10;
        }

        public AMT_GroupBox(IContainer container) : this()
        {
            if (container != null)
                container.Add(this);
        }

        public Color BackgroundColor { get; set; }
        public Color BackgroundGradientColor { get; set; }
        public GroupBoxGradientMode BackgroundGradientMode { get; set; }
        public Color BorderColor { get; set; }
        public float BorderThickness { get; set; }
        public Color CustomGroupBoxColor { get; set; }
        public Image GroupImage { get; set; }
        public string GroupTitle { get; set; }
        public bool HasNoTitleRoom { get; set; }
        public bool PaintGroupBox { get; set; }
        public int RoundCorners { get; set; }
        public Color ShadowColor { get; set; }
        public bool ShadowControl { get; set; }
        public int ShadowThickness { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!PaintGroupBox)
            {
                base.OnPaint(e);
                return;
            }
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            int shadow = ShadowControl ? ShadowThickness : 0;
            Rectangle box = new Rectangle(0, 0, Width - 1 - shadow, Height - 1 - shadow);
            if (shadow > 0)
            {
                using (GraphicsPath shadowPath = RoundedBox(new Rectangle(box.X + shadow, box.Y + shadow, box.Width, box.Height)))
                using (Brush brush = new SolidBrush(ShadowColor))
                    e.Graphics.FillPath(brush, shadowPath);
            }
            using (GraphicsPath path = RoundedBox(box))
            {
                Brush fill = BackgroundGradientMode == GroupBoxGradientMode.None || box.Width <= 0 || box.Height <= 0
                    ? (Brush)new SolidBrush(BackgroundColor)
                    : new LinearGradientBrush(box, BackgroundColor, BackgroundGradientColor,
                        BackgroundGradientMode == GroupBoxGradientMode.Vertical ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal);
                using (fill)
                using (Pen border = new Pen(BorderColor, BorderThickness))
                {
                    e.Graphics.FillPath(fill, path);
                    e.Graphics.DrawPath(border, path);
                }
            }
            if (!HasNoTitleRoom)
            {
                int x = 6;
                if (GroupImage != null)
                {
                    e.Graphics.DrawImage(GroupImage, x, 4, 16, 16);
                    x += 20;
                }
                TextRenderer.DrawText(e.Graphics, GroupTitle ?? Text, Font, new Point(x, 5), ForeColor);
            }
        }

        private GraphicsPath RoundedBox(Rectangle box)
        {
            var path = new GraphicsPath();
            int radius = Math.Min(RoundCorners * 2, Math.Min(box.Width, box.Height));
            if (radius <= 0)
            {
                path.AddRectangle(box);
                return path;
            }
            path.AddArc(box.X, box.Y, radius, radius, 180, 90);
            path.AddArc(box.Right - radius, box.Y, radius, radius, 270, 90);
            path.AddArc(box.Right - radius, box.Bottom - radius, radius, radius, 0, 90);
            path.AddArc(box.X, box.Bottom - radius, radius, radius, 90, 90);
            path.CloseFigure();
            return path;
        }
    }

    /// <summary>
    /// A tab control whose tabs are drawn flat: the selected one from ActiveTabTopColor to
    /// ActiveTabBottomColor with ActiveTabBorderColor, the others with the Inactive colors, on
    /// BackgroundColor.
    /// </summary>
    public class AMTFlatTabControl : TabControl
    {
        public AMTFlatTabControl()
        {
            DrawMode = TabDrawMode.OwnerDrawFixed;
        }

        public Color ActiveTabBorderColor { get; set; }
        public Color ActiveTabBottomColor { get; set; }
        public Color ActiveTabTopColor { get; set; }
        public Color BackgroundColor { get; set; }
        public Color InactiveTabBorderColor { get; set; }
        public Color InactiveTabBottomColor { get; set; }
        public Color InactiveTabTopColor { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            bool active = e.Index == SelectedIndex;
            Rectangle tab = GetTabRect(e.Index);
            if (tab.Width <= 0 || tab.Height <= 0)
                return;
            using (Brush fill = new LinearGradientBrush(tab, active ? ActiveTabTopColor : InactiveTabTopColor,
                active ? ActiveTabBottomColor : InactiveTabBottomColor, LinearGradientMode.Vertical))
            using (Pen border = new Pen(active ? ActiveTabBorderColor : InactiveTabBorderColor))
            {
                e.Graphics.FillRectangle(fill, tab);
                e.Graphics.DrawRectangle(border, tab);
            }
            TextRenderer.DrawText(e.Graphics, TabPages[e.Index].Text, Font, tab, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
