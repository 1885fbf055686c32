using System;
using System.Text;
using System.Windows.Forms;

using SylaVex.DatabaseObjects;

namespace Gui.Forms
{
    /// <summary>
    /// Useful to view information of Remote Configuration Solutions.
    /// SolutionData items are discovered.
    /// </summary>
    public partial class SolutionInfoDetailsUserControl : UserControl
    {
        private static readonly string Close = ScsStrings.Properties.Localised.Close;
        private static readonly string Expand = ScsStrings.Properties.Localised.Expand;

        /// <summary>
        /// Solution Discovery
        /// </summary>
        private readonly SolutionData _solutionDiscovery;

        private bool _expanded;

        /// <summary>
        /// The control starts collapsed. The tree is filled on the first expansion.
        /// </summary>
        public SolutionInfoDetailsUserControl(SolutionData solutionDiscovery)
        {
            InitializeComponent();
            _solutionDiscovery = solutionDiscovery;

            GetHeaderText();
            // Set expanded proper value
            Expanded = false;
        }

        /// <summary>
        /// The header holds the solution name, then the part of ComponentID after its first dot,
        /// then the discovery time or a no-data note. For "A.B" this adds " - B". With no dot,
        /// IndexOf gives -1 and the index 0, and a trailing dot gives an index equal to Length, so
        /// nothing is added in either case.
        /// </summary>
        private void GetHeaderText()
        {
            var sb = new StringBuilder();
            sb.Append(_solutionDiscovery.SolutionName);
            if (_solutionDiscovery.ComponentID != null)
            {
                // Only the product ID
                int productIdIndex = (_solutionDiscovery.ComponentID.IndexOf('.')) + 1;
                if (productIdIndex > 0 && productIdIndex < _solutionDiscovery.ComponentID.Length)
                {
                    string productId = _solutionDiscovery.ComponentID.Substring(productIdIndex);
                    sb.Append(" - " + productId);
                }
            }
            sb.Append(HasDiscoveryData
                ? string.Format(ScsStrings.Properties.Localised.__last_discovery_time___0__, _solutionDiscovery.LastUpdateTime)
                : ScsStrings.Properties.Localised.__No_discovery_data_);

            label1.Text = sb.ToString();
        }

        private void llblRcsData_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Without discovery data the link does nothing and the panel stays collapsed.
            if (HasDiscoveryData)
                Expanded = !Expanded;
        }

        private void customLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var handler = CustomAction;
            if (handler != null)
            {
                handler(_solutionDiscovery);
                // The header and tree are rebuilt from the SolutionData after the handler returns.
                GetHeaderText();
                UpdateTree();
                ExpandRoot();
            }
        }

        private bool HasDiscoveryData
        {
            get { return !String.IsNullOrEmpty(_solutionDiscovery.Data); }
        }

        #region Properties

        public string CustomActionLabel
        {
            set { customLabel.Text = value; customLabel.Visible = true; }
        }

        public bool ExpandLabelVisible
        {
            set
            {
                lblExpand.Visible = value;
                // Hiding the link forces the panel open, because nothing else could expand it.
                if (!value)
                    Expanded = true;
            }
        }

        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                _expanded = value;

                if (_expanded)
                {
                    // This runs before sizing, so the tree is filled before its preferred height
                    // is read.
                    OnXmlTreeExpanded();
                    lblExpand.Text = Close;
                    // The expanded height is the header plus the tree's preferred height.
                    // Collapsing shrinks the control back to the header alone.
                    Height = label1.Height + treeView1.PreferredSize.Height;
                    treeView1.Visible = true;

                    ExpandRoot();
                }
                else
                {
                    lblExpand.Text = Expand;
                    Height = label1.Height;
                    treeView1.Visible = false;
                }
            }
        }

        #endregion

        #region events

        public delegate void SolutionDiscoveryHandler(SolutionData solutionDiscovery);

        /// <summary>
        /// When user first expands XML tree
        /// </summary>
        public event SolutionDiscoveryHandler XmlTreeExpanded;

        /// <summary>
        /// When user clicks custom action label
        /// </summary>
        public event SolutionDiscoveryHandler CustomAction;

        public void OnXmlTreeExpanded()
        {
            // Only an empty tree raises the event and fills the tree. It fires on the first
            // expansion, and again on later expansions while the tree stays empty.
            if (treeView1.GetNodeCount(true) == 0)
            {
                SolutionDiscoveryHandler handler = XmlTreeExpanded;
                if (handler != null)
                {
                    // The handler runs before UpdateTree, so Data it sets is used for the tree.
                    handler(_solutionDiscovery);
                }
                UpdateTree();
            }
        }

        private void UpdateTree()
        {
            if (!String.IsNullOrEmpty(_solutionDiscovery.Data))
            {
                // Exceptions from CreateTree are swallowed and never leave the control.
                try
                {
                    treeView1.CreateTree(_solutionDiscovery.Data);
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion events

        private void ExpandRoot()
        {
            foreach (TreeNode rootNode in treeView1.Nodes)
            {
                rootNode.Expand();
            }
        }
    }
}
