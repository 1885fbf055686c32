using System;
using System.Drawing;
using System.Windows.Forms;
using AMT_SW_GUI;
using Gui.Forms;
using ScsStrings.Properties;
using SylaVex.DatabaseObjects;

namespace Gui.ProfileWizard
{
    /// <summary>
    /// The profile's access control list: its users (digest and directory), added, edited and
    /// removed through ACL_DetailsForm.
    /// </summary>
    public class ProfileAclPage : UserControl, IProfilePage
    {
        private static readonly Object instanceLock = new Object();
        private static ProfileAclPage instance;

        private readonly ListBox listBoxAcl = new ListBox { Location = new Point(10, 10), Size = new Size(360, 180), DisplayMember = "UserName" };
        private readonly Button AclNewButton = new Button { Location = new Point(380, 10), Size = new Size(90, 24) };
        private readonly Button AclChangeButton = new Button { Location = new Point(380, 40), Size = new Size(90, 24) };
        private readonly Button AclRemoveButton = new Button { Location = new Point(380, 70), Size = new Size(90, 24) };

        protected ProfileAclPage()
        {
            AclNewButton.Text = Localised.ADD;
            AclChangeButton.Text = Localised.EDIT;
            AclRemoveButton.Text = Localised.REMOVE;
            AclNewButton.Click += (s, e) => Edit(null);
            AclChangeButton.Click += (s, e) => Edit(listBoxAcl.SelectedItem as AclEntry);
            AclRemoveButton.Click += (s, e) =>
            {
                Program.WizardFlow.WIPProfile.AclList.Remove(listBoxAcl.SelectedItem as AclEntry);
                SetData();
            };
            listBoxAcl.SelectedIndexChanged += (s, e) => SetPageFieldsEnabling();
            listBoxAcl.DoubleClick += (s, e) => Edit(listBoxAcl.SelectedItem as AclEntry);
            Size = new Size(480, 200);
            Controls.AddRange(new Control[] { listBoxAcl, AclNewButton, AclChangeButton, AclRemoveButton });
            SetData();
        }

        public static ProfileAclPage Me()
        {
            lock (instanceLock)
            {
                return instance ?? (instance = new ProfileAclPage());
            }
        }

        public static void DisposeMe()
        {
            lock (instanceLock)
            {
                if (instance != null)
                    instance.Dispose();
            }
        }

        public void KillPage()
        {
            lock (instanceLock)
            {
                if (instance != null)
                    instance.Dispose();
                instance = null;
            }
        }

        public string HelpID
        {
            get { return "4130"; }
        }

        public String GetPageTitle()
        {
            return String.Format(Localised.PROFILE_OPTIONAL_TITLE_HEADER, Localised.PROFILE_ACL_TITLE);
        }

        public AMT_BlueLinkLable GetConnectedLinkLabel()
        {
            return Parent != null ? ((ProfileWizardForm)Parent.Parent).GetACLLink : null;
        }

        public bool IsEnabled()
        {
            return Program.WizardFlow.WIPProfile.ACLEnabled && !Program.WizardFlow.WIPProfile.ACL3rdParty;
        }

        public void SetPageFieldsEnabling()
        {
            bool isEnabled = IsEnabled();
            listBoxAcl.Enabled = AclNewButton.Enabled = isEnabled;
            AclChangeButton.Enabled = AclRemoveButton.Enabled = isEnabled && listBoxAcl.SelectedItem != null;
        }

        public void SetData()
        {
            listBoxAcl.Items.Clear();
            foreach (AclEntry entry in Program.WizardFlow.WIPProfile.AclList)
                listBoxAcl.Items.Add(entry);
            SetPageFieldsEnabling();
        }

        /// <summary>
        /// The entries are edited in the profile itself.
        /// </summary>
        public bool GetData()
        {
            return ValidateData();
        }

        /// <summary>
        /// An enabled list needs at least one user.
        /// </summary>
        public bool ValidateData()
        {
            return !IsEnabled() || Program.WizardFlow.WIPProfile.AclList.Count > 0;
        }

        public void AttemptToLeave()
        {
        }

        public IProfilePage GetNextPage(bool isNew)
        {
            return ProfileDomainsPage.Me();
        }

        public IProfilePage GetPreviousPage(bool isNew)
        {
            return ProfileADPage.Me();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Clears the shared instance on any dispose, so Me() never returns a disposed page.
            instance = null;
        }

        private void Edit(AclEntry entry)
        {
            int index = entry == null ? -1 : Program.WizardFlow.WIPProfile.AclList.IndexOf(entry);
            using (var form = new ACL_DetailsForm(entry, entry == null ? SylaVex.Utils.Utils.OperationType.Add : SylaVex.Utils.Utils.OperationType.Modify, index))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                    SetData();
            }
        }
    }
}
