using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AMT_SW_GUI;
using ScsStrings.Properties;
using SylaVex.DatabaseObjects;

namespace Gui.Forms
{
    /// <summary>
    /// Defines a job: its name, description, operation (with the profile for a configuration), the
    /// systems it runs on (a filter) and when it starts. OK gives the job in TheJob; the caller
    /// creates or updates it through JobsTableModel.
    /// </summary>
    public class JobDefinitionForm : ScsControls.BaseForm
    {
        private readonly TextBox txbName = new TextBox { Location = new Point(120, 12), Width = 300 };
        private readonly TextBox txbDescription = new TextBox { Location = new Point(120, 42), Width = 300 };
        private readonly ComboBox cmbxOperation = new ComboBox { Location = new Point(120, 72), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox cmbxProfile = new ComboBox { Location = new Point(120, 102), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly Button btnSystems = new Button { Location = new Point(120, 132), Width = 120 };
        private readonly Label lblSystems = new Label { Location = new Point(250, 137), AutoSize = true };
        private readonly CheckBox chbxStart = new CheckBox { Location = new Point(12, 164), AutoSize = true };
        private readonly DateTimePicker dtpStart = new DateTimePicker { Location = new Point(120, 162), Width = 200, Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm" };
        private PlatformFilter filter;

        public JobDefinitionForm(Job job, bool isNew)
        {
            TheJob = job ?? new Job();
            Text = isNew ? Localised.NEW_JOB : TheJob.Name;
            ClientSize = new Size(440, 240);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            AddLabel(Localised.JOB_NAME, 15);
            AddLabel(Localised.JOB_DESCRIPTION, 45);
            AddLabel(Localised.JOB_OPERATION, 75);
            AddLabel(Localised.PROFILE, 105);
            btnSystems.Text = Localised.JOB_SYSTEMS;
            chbxStart.Text = Localised.JOB_START_AUTOMATICALLY;
            cmbxOperation.Items.AddRange(Enum.GetValues(typeof(Job.Operation)).Cast<object>().ToArray());
            cmbxProfile.Items.AddRange(SylaVex.DatabaseObjects.Database.Me.WMIProfiles.Select(p => (object)p.Name).ToArray());
            cmbxOperation.SelectedIndexChanged += (s, e) => cmbxProfile.Enabled = (Job.Operation)cmbxOperation.SelectedItem == Job.Operation.CONFIGURE;
            chbxStart.CheckedChanged += (s, e) => dtpStart.Enabled = chbxStart.Checked;
            btnSystems.Click += (s, e) => EditSystems();
            var ok = new Button { Text = Localised.OK, Location = new Point(260, 204), DialogResult = DialogResult.None };
            var cancel = new Button { Text = Localised.Cancel, Location = new Point(345, 204), DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) => Apply();
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { txbName, txbDescription, cmbxOperation, cmbxProfile, btnSystems, lblSystems, chbxStart, dtpStart, ok, cancel });

            txbName.Text = TheJob.Name;
            txbDescription.Text = TheJob.Description;
            cmbxOperation.SelectedItem = TheJob.op;
            cmbxProfile.SelectedItem = TheJob.parameters.profileName;
            filter = new PlatformFilter { Name = TheJob.FilterName, SQLFilter = TheJob.SQLQuery };
            lblSystems.Text = TheJob.FilterName;
            chbxStart.Checked = TheJob.type == Job.StartType.AUTOMATIC;
            dtpStart.Value = TheJob.startTime > dtpStart.MinDate ? TheJob.startTime : DateTime.Now;
            dtpStart.Enabled = chbxStart.Checked;
            txbName.Enabled = isNew;
        }

        public Job TheJob { get; private set; }

        private void AddLabel(string text, int y)
        {
            Controls.Add(new Label { Text = text, Location = new Point(12, y), AutoSize = true });
        }

        private void EditSystems()
        {
            using (var form = new PlatformFilterFormAdHoc(filter, string.IsNullOrEmpty(filter.SQLFilter), true))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    filter = form.Filter;
                    lblSystems.Text = filter.Name;
                }
            }
        }

        /// <summary>
        /// A job needs a name, an operation, its systems, and for a configuration a profile.
        /// </summary>
        private void Apply()
        {
            bool configure = cmbxOperation.SelectedItem is Job.Operation && (Job.Operation)cmbxOperation.SelectedItem == Job.Operation.CONFIGURE;
            if (string.IsNullOrEmpty(txbName.Text.Trim()) || cmbxOperation.SelectedItem == null || string.IsNullOrEmpty(filter.SQLFilter)
                || (configure && cmbxProfile.SelectedItem == null))
            {
                MessageManager.ShowErrorMessage(Localised.INCOMPLETE, Localised.INCOMPLETE_TITLE, this);
                return;
            }
            TheJob.Name = txbName.Text.Trim();
            TheJob.Description = txbDescription.Text;
            TheJob.op = (Job.Operation)cmbxOperation.SelectedItem;
            TheJob.parameters.profileName = configure ? (string)cmbxProfile.SelectedItem : null;
            TheJob.FilterName = filter.Name;
            TheJob.SQLQuery = filter.SQLFilter;
            TheJob.type = chbxStart.Checked ? Job.StartType.AUTOMATIC : Job.StartType.MANUAL;
            TheJob.startTime = chbxStart.Checked ? dtpStart.Value : DateTime.Now;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
