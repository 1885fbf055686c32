/*
 * Lets the user choose which trusted root certificates to keep, shown as a checked list with every
 * entry checked at first. OK checks that no more than four entries are checked, then Apply clears
 * the list passed to the constructor and refills it with the checked entries, so the caller's list
 * and TRsInProfile show the result. New adds a checked certificate from ClientCertForm, and View
 * opens the system certificate viewer for the selected entry. Selecting an unchecked entry whose
 * display name matches the 802.1x profile's trusted root shows a warning and checks it again.
 */
using System;
using System.Windows.Forms;
using SylaVex.DatabaseObjects;
using ScsStrings.Properties;
using Gui.Controls;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Drawing;
using Gui.Forms;
using AMT_SW_GUI;

namespace Gui.Forms
{
    public partial class TrustedRootsEditorForm : BaseForm
    {
        public DisplayCertificate SelectedTR { get; private set; }
        private List<DisplayCertificate> TrustedRootCertificates;
        public List<DisplayCertificate> TRsInProfile
        {
            get { return TrustedRootCertificates; }
        }
        private bool okPressedOnce;

        public TrustedRootsEditorForm(List<DisplayCertificate> TRs)
        {
            InitializeComponent();

            this.HelpID = "5075";
            this.helpBtnUC1.HelpPath = this.HelpID;

            // When the profile is not valid this starts true, so the red warning can appear before
            // OK is first pressed; otherwise it waits for the first OK.
            okPressedOnce = !(Program.WizardFlow.WIPProfile.Valid);

            // Kept as a reference, not copied, because Apply edits this same list in place.
            TrustedRootCertificates = TRs;

            //populate the cert list
            clbxClientCerts.Items.Clear();
            foreach (DisplayCertificate cert in TrustedRootCertificates)
            {
                clbxClientCerts.Items.Add(cert);
            }

            // Every loaded certificate starts checked, so pressing OK with no changes keeps the
            // list as given.
            for (int i = 0; i < clbxClientCerts.Items.Count; ++i)
                clbxClientCerts.SetItemChecked(i, true);
            // The list text comes from each item's FileLocation property.
            clbxClientCerts.DisplayMember = "FileLocation";

            SelectedTR = null;


        }

        #region Window events
        private void CancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();

        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Set before validating so that even the first OK press can turn the label red.
            okPressedOnce = true;
            if(ValidateData())
                if (Apply())
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
        }

#endregion

        #region Save functionality
        bool Apply()
        {
            // The list is cleared and refilled rather than replaced, so the list object the caller
            // passed in receives the new contents.
            TrustedRootCertificates.Clear();
            foreach (DisplayCertificate item in clbxClientCerts.CheckedItems)
            {
                TrustedRootCertificates.Add(item);
            }
            return true;
        }

        #endregion

        private void NewClientCert2_Click(object sender, EventArgs e)
        {
            using (ClientCertForm ccf = new ClientCertForm(TrustedRootCertificates))
            {
                if (DialogResult.OK == ccf.ShowDialog())
                {
                    // Contains compares items with their Equals method; a certificate already in
                    // the list is ignored and left as it is.
                    if (!clbxClientCerts.Items.Contains(ccf.Certificate))
                    {
                        int newTrIndex = clbxClientCerts.Items.Add(ccf.Certificate);
                        clbxClientCerts.SetItemChecked(newTrIndex, true);
                        // Only a certificate that is really added changes this: the first addition
                        // stores it, a second sets it back to null, and a third stores the new
                        // one.
                        if (this.SelectedTR == null) this.SelectedTR = ccf.Certificate;
                        else this.SelectedTR = null;
                    }
                }
            }
        }




        #region Add cert

        private void ViewClientCert2_Click(object sender, EventArgs e)
        {
            if (clbxClientCerts.SelectedIndex != -1)
            {
                DisplayCertificate cert = (DisplayCertificate)this.clbxClientCerts.SelectedItem;
                Cursor.Current = Cursors.WaitCursor;
                // The selected item is cast to X509Certificate2 so the system certificate dialog
                // can show it, with this form as its owner.
                X509Certificate2UI.DisplayCertificate((X509Certificate2)cert, this.Handle);
                Cursor.Current = Cursors.Default;
            }
        }




        private bool ValidateData()
        {
            // With five checked items and okPressedOnce true the label turns red; in every other
            // case it keeps its current colour, so this line never clears the red.
            label4.ForeColor = ((okPressedOnce && clbxClientCerts.CheckedItems.Count > 4)? Color.Red: label4.ForeColor);

            // Four checked certificates is the most that passes; OK does nothing until the count
            // drops to four.
            return (clbxClientCerts.CheckedItems.Count <= 4);
        }

        private void clbxClientCerts_MouseUp(object sender, MouseEventArgs e)
        {
            // Checking again after each click or key press keeps the warning colour up to date
            // while the user edits.
            ValidateData();
        }

        private void clbxClientCerts_KeyUp(object sender, KeyEventArgs e)
        {
            ValidateData();
        }

        #endregion

        public override string ToString()
        {
            return "TrustedRootsEditorForm";
        }

        private void clbxClientCerts_MouseMove(object sender, MouseEventArgs e)
        {
            System.Drawing.Point mousePosition = new System.Drawing.Point(e.X, e.Y);
            // Identify the item the mouse is hovering over.
            int index = clbxClientCerts.IndexFromPoint(mousePosition);
            // IndexFromPoint returns -1 when the pointer is not over an item, and this range check
            // skips that case.
            if (index < clbxClientCerts.Items.Count && index >= 0)
            {
                if (clbxClientCerts.Items[index] is FileBasedTrustedRoot)
                {
                    // The tooltip is set only when its text would change, so it is not reset on
                    // every mouse move over the same item.
                    if (this.toolTip1.GetToolTip(clbxClientCerts) != ((FileBasedTrustedRoot)clbxClientCerts.Items[index]).FileLocation)
                    {
                        this.toolTip1.SetToolTip(this.clbxClientCerts, ((FileBasedTrustedRoot)clbxClientCerts.Items[index]).FileLocation);
                    }
                }
                else if (clbxClientCerts.Items[index] is DisplayCertificate)
                {
                    if (this.toolTip1.GetToolTip(clbxClientCerts) != ((DisplayCertificate)clbxClientCerts.Items[index]).DisplayName)
                    {
                        this.toolTip1.SetToolTip(this.clbxClientCerts, ((DisplayCertificate)clbxClientCerts.Items[index]).DisplayName);
                    }
                }
                else
                {
                    this.toolTip1.SetToolTip(this.clbxClientCerts, "");
                }
            }
        }

        private void clbxClientCerts_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (clbxClientCerts.SelectedIndex != -1)
            {
                DisplayCertificate cert = (DisplayCertificate)this.clbxClientCerts.SelectedItem;
                // let's check if this is a tr used with 802.1x - prevent deleting
                if (Program.WizardFlow.WIPProfile._8021xProfile == null)
                    return;
                // The match is made on DisplayName, and the warning is shown only when the
                // matching entry is now unchecked.
                if (Program.WizardFlow.WIPProfile._8021xProfile.TrustedRootCert!=null 
                    && cert.DisplayName == Program.WizardFlow.WIPProfile._8021xProfile.TrustedRootCert.DisplayName
                    && !clbxClientCerts.CheckedItems.Contains(cert))
                {
                    MessageManager.ShowWarningMessage(Localised.This_trusted_root_certificate_is_used_by_a_802_1x_setup_and_cannot_be_removed_,
                        Localised.Trusted_root_certificate_removal, MessageBoxButtons.OK);
                    // just to re-check so it wont be unchecked !!!
                    clbxClientCerts.SetItemChecked(clbxClientCerts.SelectedIndex, true);
                }

            }
        }
    }
}
