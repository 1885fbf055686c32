using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AMT_SW_GUI
{
    public delegate void TextChangedEventHandler(object sender, EventArgs e);

    /// <summary>
    /// An IPv4 address (or, with IsSubnet, a subnet mask) typed in four boxes of one octet each. Text
    /// is "a.b.c.d"; with the boxes empty it is "...".
    /// </summary>
    public class AMT_IPAddress : UserControl
    {
        private readonly TextBox[] octets = new TextBox[4];

        public new event TextChangedEventHandler TextChanged;

        public AMT_IPAddress()
        {
            Size = new Size(130, 20);
            for (int i = 0; i < octets.Length; i++)
            {
                TextBox octet = new TextBox { MaxLength = 3, TextAlign = HorizontalAlignment.Center, BorderStyle = BorderStyle.FixedSingle };
                octet.KeyPress += (s, e) =>
                {
                    if (e.KeyChar == '.')
                    {
                        e.Handled = true;
                        SelectNextControl((Control)s, true, true, false, true);
                    }
                    else if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
                    {
                        e.Handled = true;
                    }
                };
                octet.TextChanged += (s, e) =>
                {
                    if (TextChanged != null)
                        TextChanged(this, EventArgs.Empty);
                };
                octets[i] = octet;
                Controls.Add(octet);
            }
            LayoutOctets();
        }

        /// <summary>
        /// The control holds a subnet mask rather than an address.
        /// </summary>
        [DefaultValue(false)]
        public bool IsSubnet { get; set; }

        [Browsable(true)]
        public override string Text
        {
            get { return string.Join(".", Array.ConvertAll(octets, o => o.Text.Trim())); }
            set
            {
                string[] parts = (value ?? string.Empty).Split('.');
                for (int i = 0; i < octets.Length; i++)
                    octets[i].Text = i < parts.Length ? parts[i].Trim() : string.Empty;
            }
        }

        /// <summary>
        /// Each box holds a number from 0 to 255; a subnet mask's bits are ones, then zeros.
        /// </summary>
        public bool IsValid()
        {
            uint value = 0;
            foreach (TextBox octet in octets)
            {
                byte part;
                if (!byte.TryParse(octet.Text.Trim(), out part))
                    return false;
                value = (value << 8) | part;
            }
            return !IsSubnet || (~value & (~value + 1)) == 0;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            LayoutOctets();
        }

        private void LayoutOctets()
        {
            if (octets[octets.Length - 1] == null)
                return;
            int width = Math.Max(Width / octets.Length, 20);
            for (int i = 0; i < octets.Length; i++)
            {
                octets[i].SetBounds(i * width, 0, width - 4, Height);
            }
        }
    }
}
