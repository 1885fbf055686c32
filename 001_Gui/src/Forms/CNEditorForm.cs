/*
 * A dialog for choosing a certificate's CN fields: the user moves entries between an available
 * list and a selected list, and picks one selected entry in the combo box. The available list is
 * always rebuilt from the snapshot taken in the constructor, minus whatever is selected. GetCNs
 * turns the strings back into CertCNField values by their position in that snapshot, with the
 * combo's pick first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SylaVex.DatabaseObjects;

namespace Gui.Forms {
    public partial class CNEditorForm : BaseForm {
        private bool okPressedOnce;
        private bool adIntegrationEnabled;
        /// <summary>
        /// Snapshot of the available list's strings after the AD-only entries are dropped. A
        /// string's index here is taken as its CertCNField value, both ways.
        /// </summary>
        private string[] allCNStrings;

        public CNEditorForm(CertCNField[] cns, bool adIntegration) {
            InitializeComponent();
            this.HelpID = "8045";
            this.helpBtnUC1.HelpPath = HelpID;

            okPressedOnce = false;
            adIntegrationEnabled = adIntegration;
            // Without AD integration, the two identity-service entries are removed before the
            // snapshot, so they can never be offered or selected.
            if (!adIntegrationEnabled) {
                lbxAllCNs.Items.Remove(CertificateGenProps.CertCNFieldToString(CertCNField.CONTENT_GEN_IDENTOTY_SERVICE_FQDN));
                lbxAllCNs.Items.Remove(CertificateGenProps.CertCNFieldToString(CertCNField.CONTENT_GEN_IDENTOTY_SERVICE));
            }
            allCNStrings = new string[lbxAllCNs.Items.Count];
            for (int i = 0; i < lbxAllCNs.Items.Count; i++) {
                allCNStrings[i] = lbxAllCNs.Items[i].ToString();
            }
            if (cns != null) {
                for (int i = 0; i < cns.Length; i++) {
                    // Each preset field is cast to an int and used as an index into the snapshot.
                    // It is added to both the selected list and the combo, so the two always hold
                    // the same entries.
                    lbxSelectedCNs.Items.Add(allCNStrings[(int)cns[i]]);
                    cmbxCNs.Items.Add(allCNStrings[(int)cns[i]]);
                    updateAllStringList();
                }
                // The first preset field becomes the combo's pick, so GetCNs returns the presets
                // in their original order.
                if (cns.Length > 0) {
                    cmbxCNs.SelectedItem = allCNStrings[(int)cns[0]];
                }
            }
            // Called with nulls only to set the remove button's enabled state, since nothing is
            // selected yet.
            lbxSelectedCNs_SelectedIndexChanged(null, null);
        }
        private int getCNLocationInFullList(string cn) {
            for (int i = 0; i < allCNStrings.Length; i++) {
                if (cn == allCNStrings[i]) {
                    return i;
                }
            }
            // Returns -1 when the string is not in the snapshot.
            return -1;
        }

        /// <summary>
        /// Puts the combo's pick first, then every other selected entry in list order; e.g.
        /// selected [A, B, C] with B picked gives [B, A, C].
        /// </summary>
        public CertCNField[] GetCNs() {
            CertCNField[] CNs = new CertCNField[lbxSelectedCNs.Items.Count];
            CNs[0] = (CertCNField)getCNLocationInFullList(cmbxCNs.SelectedItem.ToString());
            int j = 1;
            for (int i = 0; i < lbxSelectedCNs.Items.Count; i++) {
                if (lbxSelectedCNs.Items[i].ToString() != cmbxCNs.SelectedItem.ToString()) {
                    CNs[j] = (CertCNField)getCNLocationInFullList(lbxSelectedCNs.Items[i].ToString());
                    j++;
                }
            }
            return CNs;
        }

        private void CancelBtn_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void OKButton_Click(object sender, EventArgs e) {
            okPressedOnce = true;
            if (ValidateData()) {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private bool Apply() {
            return true;
        }
        /// <summary>
        /// Labels turn red only once OK has been pressed. A valid state needs 1 to 6 selected
        /// entries and a combo pick.
        /// </summary>
        private bool ValidateData() {
            label4.ForeColor = (okPressedOnce && (lbxSelectedCNs.Items.Count < 1 || lbxSelectedCNs.Items.Count > 6)) ? Color.Red : label4.ForeColor;
            amT_Lable1.ForeColor = (okPressedOnce && cmbxCNs.SelectedIndex == -1) ? Color.Red : amT_Lable1.ForeColor;
            return (lbxSelectedCNs.Items.Count > 0 && cmbxCNs.SelectedIndex != -1 && lbxSelectedCNs.Items.Count <= 6);
        }

        private void lbxAllCNs_SelectedIndexChanged(object sender, EventArgs e) {
            btnAddCN.Enabled = (lbxAllCNs.SelectedIndex > -1);
        }

        private void lbxSelectedCNs_SelectedIndexChanged(object sender, EventArgs e) {
            btnRemoveCN.Enabled = (lbxSelectedCNs.SelectedIndex > -1);
        }

        private void btnAddCN_Click(object sender, EventArgs e) {
            int index = lbxAllCNs.SelectedIndex;
            object selected = lbxAllCNs.SelectedItem;
            lbxSelectedCNs.Items.Add(selected);
            cmbxCNs.Items.Add(selected);
            updateAllStringList();
            // Reselects the same index so the next entry moves under the cursor. Past the end, the
            // list stays unselected after the rebuild cleared it.
            if (index < lbxAllCNs.Items.Count) {
                lbxAllCNs.SelectedIndex = index;
            }
            btnAddCN.Enabled = (lbxAllCNs.SelectedIndex > -1);
            lbxSelectedCNs_SelectedIndexChanged(null, null);
        }
        /// <summary>
        /// Clears and refills in snapshot order, so available entries keep their original order
        /// whatever order they were added or removed in.
        /// </summary>
        private void updateAllStringList() {
            lbxAllCNs.Items.Clear();
            for (int i = 0; i < allCNStrings.Length; i++) {
                if (!lbxSelectedCNs.Items.Contains(allCNStrings[i])) {
                    lbxAllCNs.Items.Add(allCNStrings[i]);
                }
            }
        }
        private void btnRemoveCN_Click(object sender, EventArgs e) {
            int index = lbxSelectedCNs.SelectedIndex;
            object selected = lbxSelectedCNs.SelectedItem;
            lbxSelectedCNs.Items.Remove(selected);
            // If the combo's current pick is being removed, its selection is cleared first, so
            // ValidateData then requires a new pick.
            if (cmbxCNs.SelectedItem == selected) {
                cmbxCNs.SelectedIndex = -1;
            }

            cmbxCNs.Items.Remove(selected);
            updateAllStringList();
            if (index < lbxSelectedCNs.Items.Count) {
                lbxSelectedCNs.SelectedIndex = index;
            }
            btnAddCN.Enabled = (lbxAllCNs.SelectedIndex > -1);
            lbxSelectedCNs_SelectedIndexChanged(null, null);
        }
    }
}
