using System;
using System.ComponentModel;
using System.Drawing;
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

    public class AMT_GroupBox : GroupBox
    {
        public AMT_GroupBox()
        {
        }

        public AMT_GroupBox(IContainer container) : this()
        {
            if (container != null)
                container.Add(this);
        }
    }

    public class AMTFlatTabControl : TabControl
    {
    }
}
