/*
 * Shows an FQDN and a UUID in labels, plus one detail control per solution. Assigning
 * SolutionsDiscoveryData builds a SolutionInfoDetailsUserControl for each item, passes it through
 * the overridable CustomizeDetailsControl hook, sizes it to the panel and appends it to
 * flowLayoutPanel1.
 */
using System;
using System.Collections.Generic;
using SylaVex.DatabaseObjects;
using System.Windows.Forms;
using System.Linq;
using System.Data;
using Gui.Properties;

namespace Gui.Forms
{
    public partial class SolutionLocalDataUserControl : UserControl
    {
        public SolutionLocalDataUserControl()
        {
            InitializeComponent();
        }

        public IEnumerable<SolutionData> SolutionsDiscoveryData
        {
            set
            {
                // Items are copied and ordered by SolutionName; each assignment appends controls
                // and leaves any added earlier in place.
                foreach (SolutionData solution in new List<SolutionData>(value).OrderBy(arg => arg.SolutionName))
                {
                    SolutionInfoDetailsUserControl solutionControl = new SolutionInfoDetailsUserControl(solution);
                    CustomizeDetailsControl(solutionControl);
                    // Width fills the panel less the control's margins and 20 more pixels, e.g.
                    // 500 - 3 - 3 - 20 = 474.
                    solutionControl.Width = this.flowLayoutPanel1.Width - solutionControl.Margin.Left -
                                           solutionControl.Margin.Right - 20;
                    this.flowLayoutPanel1.Controls.Add(solutionControl);
                }
            }
        }

        /// <summary>
        /// Empty here; a subclass can override it to adjust each detail control before it is sized
        /// and added.
        /// </summary>
        protected virtual void CustomizeDetailsControl(SolutionInfoDetailsUserControl control)
        {
        }

        public string FQDN
        {
            get { return this.lblFQDN.Text; }
            set { this.lblFQDN.Text = value; }
        }

        public string UUID
        {
            get { return this.lblUUID.Text; }
            set { this.lblUUID.Text = value; }
        }

        private void lblUUID_Click(object sender, EventArgs e)
        {
        }
    }
}
