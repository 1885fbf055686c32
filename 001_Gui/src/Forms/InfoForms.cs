using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Gui.Models;
using Gui.Utils;
using ScsStrings.Properties;
using SylaVex.DatabaseObjects;
using SylaVex.Model;

namespace Gui.Forms
{
    /// <summary>
    /// What the activator found on this computer: Intel AMT, its version, state and modes.
    /// </summary>
    public class SystemInfo : ScsControls.BaseForm
    {
        public SystemInfo()
        {
            Text = Localised.SYSTEM_INFORMATION;
            ClientSize = new Size(420, 260);
            StartPosition = FormStartPosition.CenterParent;
            SystemData amt = SylaVex.DatabaseObjects.Database.Me.AMTData;
            var list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.None };
            list.Columns.Add(string.Empty, 160);
            list.Columns.Add(string.Empty, 240);
            foreach (var row in new[]
            {
                new[] { "Intel AMT", amt.IsAMT.ToString() },
                new[] { "Enabled", amt.IsAMTEnabled.ToString() },
                new[] { "Version", amt.VersionOfAMT == null ? string.Empty : amt.VersionOfAMT.VersionString },
                new[] { Localised.UUID, amt.UUID },
                new[] { "FQDN", amt.FQDN },
                new[] { "State", amt.State.ToString() },
                new[] { "Control mode", amt.ConfigMode.ToString() },
                new[] { "TLS", amt.ProvTLSMode.ToString() },
                new[] { "Host based configuration", amt.HBPSupport.ToString() }
            })
            {
                list.Items.Add(new ListViewItem(row));
            }
            Controls.Add(list);
        }
    }

    /// <summary>
    /// A profile of the service, read only.
    /// </summary>
    public class ProfileViewer : ScsControls.BaseForm
    {
        public ProfileViewer(WMIProfile profile)
        {
            Text = profile.Name;
            ClientSize = new Size(560, 480);
            StartPosition = FormStartPosition.CenterParent;
            var text = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, BackColor = SystemColors.Window };
            Controls.Add(text);
            string error;
            if (ProfileWMITableModel.GetProfile(ref profile, true, out error))
                ProfilePreviewInRichtxt.FillProfileText(text, profile);
            else
                text.Text = error;
        }
    }

    /// <summary>
    /// The operation log of a system: the list, and the entry that is selected in it.
    /// </summary>
    public class OpLogsDGVViewer : ScsControls.BaseForm
    {
        private readonly Panel pnlDetails = new Panel { Dock = DockStyle.Bottom, Height = 140 };

        public OpLogsDGVViewer(LogItemFilter filter)
        {
            Text = Localised.OPERATION_LOG;
            ClientSize = new Size(720, 480);
            StartPosition = FormStartPosition.CenterParent;
            var logs = new LogDGV(filter, ShowDetails) { Dock = DockStyle.Fill };
            Controls.Add(logs);
            Controls.Add(pnlDetails);
            Shown += (s, e) => logs.RefreshItem();
        }

        private void ShowDetails(UserControl details)
        {
            pnlDetails.Controls.Clear();
            details.Dock = DockStyle.Fill;
            pnlDetails.Controls.Add(details);
        }
    }

    /// <summary>
    /// One entry of an operation log.
    /// </summary>
    public class OpLogItemUserControl : UserControl
    {
        public OpLogItemUserControl(LogItem log)
        {
            var text = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
            text.Text = string.Join(Environment.NewLine, new[]
            {
                log.OperationTimeTextPlus, log.SeverityTextPlus, log.OperationText, log.OriginatorServer, log.Description
            }.Where(line => !string.IsNullOrEmpty(line)).ToArray());
            Controls.Add(text);
        }
    }

    /// <summary>
    /// What the solutions found on a system: the data kept on the system and in the service.
    /// </summary>
    public class SolutionDiscoveryForm : ScsControls.BaseForm
    {
        public SolutionDiscoveryForm(SolutionDiscoveryViewModel discovery)
        {
            Text = discovery.FQDN + " (" + discovery.UUID + ")";
            ClientSize = new Size(720, 420);
            StartPosition = FormStartPosition.CenterParent;
            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            split.Panel1.Controls.Add(new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, DataSource = discovery.LocalSolutions.ToList() });
            split.Panel2.Controls.Add(new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, DataSource = discovery.RemoteSolutions.ToList() });
            Controls.Add(split);
        }
    }
}
