/*
 * Lets the user build a list of directory security groups, shown by short display names, while
 * keeping each group's distinguished name (DN) behind it. The constructor builds the DN-to-name
 * table from Database.Me.SecurityGroups, or from the preselected DNs when that is null. From that
 * table it derives a display-name-to-DN index and the initial list entries, and Load fills the
 * combo box from the same table. Add and Enter both go through AddValue, and Remove deletes the
 * selected entries. Each of these keeps lstSecurityGroups and SelectedGroups in step, so
 * SelectedGroups holds the result as display name to DN.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AMT_SW_GUI;
using Microsoft.Win32;
using SylaVex.DatabaseObjects;
using System.Runtime.InteropServices;
using Gui.Properties;
namespace Gui.Forms
{
    public partial class SelectADSecGroups : BaseForm
    {
        [DllImport("user32.dll")]
        static extern IntPtr SetFocus(IntPtr hWnd);
        /// <summary>
        /// Keyed by display name and valued by DN; it always holds the same names as
        /// lstSecurityGroups.
        /// </summary>
        public Dictionary<string, string> SelectedGroups { get; private set; }
        /// <summary>
        /// DN to short group name; every display name is derived from this table.
        /// </summary>
        Dictionary<string, string> AllAvailableGroups { get; set; }
        /// <summary>
        /// Reverse index from display name to DN, used by AddValue to accept only known names.
        /// </summary>
        Dictionary<string, string> AvailableGroupsByPrettyName { get; set; }

        public SelectADSecGroups(List<string> pSelected)
        {
            InitializeComponent();
            this.SelectedGroups = new Dictionary<string, string>();

            // Without a group table from the database, only the preselected DNs are available,
            // each named by its CN.
            if (Database.Me.SecurityGroups == null)
                this.AllAvailableGroups = FakeSecurityGroupDescriptors(pSelected);
            else
                this.AllAvailableGroups = Database.Me.SecurityGroups;


            this.AvailableGroupsByPrettyName = new Dictionary<string, string>();

            // Dictionary.Add throws on a repeated key, so two DNs yielding the same display name
            // here would stop construction.
            foreach (string dnStr in this.AllAvailableGroups.Keys)
            {
                this.AvailableGroupsByPrettyName.Add(MakeUniquePrettyGroupName(dnStr), dnStr);
            }
            foreach (string groupDNStr in pSelected)
            {
                // A preselected DN missing from the table cannot go through
                // MakeUniquePrettyGroupName, which indexes the table directly, so it is named by
                // its CN instead.
                string prettyName = this.AllAvailableGroups.ContainsKey(groupDNStr) ? MakeUniquePrettyGroupName(groupDNStr) : DNToSAMAName(groupDNStr);
                this.lstSecurityGroups.Items.Add(prettyName);
                this.SelectedGroups.Add(prettyName, groupDNStr);
            }

        }


        private Dictionary<string, string> FakeSecurityGroupDescriptors(List<string> comprehensiveList)
        {
            Dictionary<string, string> toReturn = new Dictionary<string, string>();
            foreach (string groupDNStr in comprehensiveList)
            {
                toReturn.Add(groupDNStr, DNToSAMAName(groupDNStr));
            }
            return toReturn;
        }

        /// <summary>
        /// Returns the text after the first '=' of the first comma-separated part that begins with
        /// cn= in any case. For example, CN=Admins,OU=Groups,DC=corp,DC=local gives Admins, and a
        /// DN with no such part is returned whole.
        /// </summary>
        private string DNToSAMAName(string dn)
        {
            foreach (string rdn in dn.Split(','))
            {
                if (rdn.ToLower().StartsWith("cn="))
                    return rdn.Split(new char[] { '=' }, 2)[1];
            }
            return dn;
        }


        private string MakeUniquePrettyGroupName(string dnStr)
        {
            string sama = this.AllAvailableGroups[dnStr];
            // If there are other groups with the same SAMA, prepend the ADS domain name with a backslash
            IEnumerable<string> otherGroupsSharingSAMA =
                        from @group in this.AllAvailableGroups
                        where @group.Value.ToLower() == sama.ToLower()
                        select @group.Key;
            if (otherGroupsSharingSAMA.Count() > 1)
            {
                return FindDomainName(dnStr) + "\\" + sama;
            }
            return sama;
        }


        private string FindDomainName(string dnStr)
        {
            // Keeps only the dc= parts, lower-cased and rejoined, e.g. dc=eu,dc=corp,dc=local.
            string supposedDomain = String.Join(",", (from rdn
                                                      in dnStr.Split(',')
                                                      where rdn.ToLower().StartsWith("dc=")
                                                      select rdn).ToArray()).ToLower();
            // Tries the full suffix, then drops the leftmost part while a comma remains. For
            // dc=eu,dc=corp,dc=local it tries that and dc=corp,dc=local, then returns Unknown
            // without looking up dc=local alone.
            while (true)
            {
                // Stored keys are lower-cased before comparing with the already lower-cased
                // suffix, so the match ignores case; an empty value counts as no match.
                string domain = (from dmn in Database.Me.Domains
                                 where dmn.Key.ToLower().Equals(supposedDomain)
                                 select dmn.Value).FirstOrDefault();
                if (!string.IsNullOrEmpty(domain))
                    return domain;

                if (!supposedDomain.Contains(','))
                    return "Unknown";
                supposedDomain = supposedDomain.Split(new char[] { ',' }, 2)[1];
                if (supposedDomain.Contains(','))
                    continue;
                return "Unknown";
            }
        }

        private void SelectADSecGroups_Load(object sender, EventArgs e)
        {
            this.cmbSecGroups.Items.AddRange((from dnStr in this.AllAvailableGroups.Keys
                                              select MakeUniquePrettyGroupName(dnStr)).ToArray());
                                                  
        }

        /// <summary>
        /// Runs on every repaint, not only the first. Each time the form paints, the combo box
        /// regains focus and, while the list is empty, is set dropped down again.
        /// </summary>
        private void SelectADSecGroups_Paint(object sender, PaintEventArgs e)
        {
            this.cmbSecGroups.MaxDropDownItems = 10;
            if (this.lstSecurityGroups.Items.Count == 0)
                this.cmbSecGroups.DroppedDown = true;
            // Focus on Combo so it is easier for the user to see all he has to see
            this.Focus();
            this.cmbSecGroups.Focus();
        }

        private void cmbSecGroups_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter with non-empty text adds it and is marked handled; other keys pass through
            // unchanged.
            if ((e.KeyData == Keys.Return) && !string.IsNullOrEmpty(this.cmbSecGroups.Text))
            {
                AddValue();
                e.Handled = true;
            }
        }


        private void AddValue()
        {
            // The trimmed text is written back so the box shows what was tested. Matching against
            // display names is exact and case-sensitive, and unknown names or names already listed
            // are ignored without a message.
            this.cmbSecGroups.Text = this.cmbSecGroups.Text.Trim();
            if (this.AvailableGroupsByPrettyName.ContainsKey(this.cmbSecGroups.Text) &&
                    !this.lstSecurityGroups.Items.Contains(this.cmbSecGroups.Text))
            {
                this.lstSecurityGroups.Items.Add(this.cmbSecGroups.Text);
                this.SelectedGroups.Add(this.cmbSecGroups.Text, this.AvailableGroupsByPrettyName[this.cmbSecGroups.Text]);
            }
        }


        private void btnRemove_Click(object sender, EventArgs e)
        {
            // The i-- right after indexing cancels the loop's i++, so each pass reads
            // SelectedItems[0] until removals empty the selection. For example, with three
            // selected, index 0 is read three times while Count drops 3, 2, 1, 0.
            for (int i = 0; i < this.lstSecurityGroups.SelectedItems.Count; i++)
            {
                object obj = this.lstSecurityGroups.SelectedItems[i--];
                if (this.lstSecurityGroups.Items.Contains(obj))
                {
                    this.lstSecurityGroups.Items.Remove(obj);
                    // SelectedGroups is keyed by the same display string, so removing by
                    // obj.ToString() keeps both collections in step.
                    this.SelectedGroups.Remove(obj.ToString());
                }
            }
            // When deleting odd number of items lsits scrollbar shows up. Show scrolbar is set to true at Initiialization 
            this.lstSecurityGroups.ScrollAlwaysVisible = false;
            // Reset scroll bar values
            this.lstSecurityGroups.ScrollAlwaysVisible = true;

        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddValue();
        }

        private void cmbSecGroups_DropDown(object sender, EventArgs e)
        {
            // List-item autocomplete is off while the list is open and restored to SuggestAppend,
            // the designer setting, when it closes.
            this.cmbSecGroups.AutoCompleteMode = AutoCompleteMode.None;
        }

        private void cmbSecGroups_DropDownClosed(object sender, EventArgs e)
        {
            this.cmbSecGroups.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        }
    }
}
