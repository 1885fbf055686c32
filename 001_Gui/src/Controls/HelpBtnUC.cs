using System;
using System.Drawing;
using System.Windows.Forms;
using Gui.Utils;

namespace Gui.Controls
{
    /// <summary>
    /// The help button of a form or page: it opens the help topic HelpPath, or runs ShowHelp when
    /// that is set.
    /// </summary>
    public class HelpBtnUC : UserControl
    {
        private readonly Button button;

        public event Action ShowHelp;

        public HelpBtnUC()
        {
            Size = new Size(24, 24);
            button = new Button { Text = "?", Dock = DockStyle.Fill, FlatStyle = FlatStyle.Flat, TabStop = false };
            button.FlatAppearance.BorderSize = 0;
            button.Click += (s, e) =>
            {
                if (ShowHelp != null)
                    ShowHelp();
                else
                    AccessorUtils.ShowHelpBrowser(HelpPath);
            };
            Controls.Add(button);
        }

        /// <summary>
        /// The help topic's ID.
        /// </summary>
        public string HelpPath { get; set; }
    }
}
