/*
 * Loads a NetworkSettings object into radio buttons, a checkbox and a method combo box, and on OK
 * turns the current choices back into the FQDNSource, IPSource and DDNS properties for the caller
 * to read. The constructor seeds the controls, and each change to the FQDN choice re-runs
 * validateData, which paints the shared-method option red while the combo has no selection. The
 * result properties are filled only in btnOk_Click, so callers read them after the dialog closes
 * with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SylaVex.DatabaseObjects;
using AMT_SW_GUI;
using Gui.Controls;
using Gui.Utils;
using Db = SylaVex.DatabaseObjects;
using WizardLogic = SylaVex;
using ScsStrings.Properties;

namespace Gui.Forms
{
    /// <summary>
    /// Network settings form component
    /// </summary>
    public partial class NetworkSettingsForm : BaseForm
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="settings">network settings</param>
        public NetworkSettingsForm(Db.NetworkSettings settings)
        {
            // Must run first: every later line touches controls created here.
            InitializeComponent();
            this.HelpID = "5125";
            helpBtnUC1.HelpPath = HelpID;

            // With null settings the designer defaults stand: shared method, dynamic DNS update
            // and DHCP checked.
            if(settings != null)
            { 
                // Any FQDN source other than NameFILE counts as the shared method.
                rbtnSharedMethod.Checked = settings.FQDNSource != Db.NetworkSettings.AMTNameSource.NameFILE;
                chbxSharedFQDN.Checked = settings.SharedFQDN;

                rbtnDNSNoUpdate.Checked = (settings.DDNS == Db.NetworkSettings.DNSUpdateOptions.DNSNoUpdate);
                rbtnDNSOnlyDHCPUpdate.Checked = (settings.DDNS == Db.NetworkSettings.DNSUpdateOptions.DNSOnlyDHCPUpdate);
                // Any DDNS value matching neither other option falls back to full update, so one
                // DNS option is always checked.
                rbtnDNSDynamicUpdate.Checked = (settings.DDNS == Db.NetworkSettings.DNSUpdateOptions.DNSFullUpdate)
                    || (!rbtnDNSOnlyDHCPUpdate.Checked && !rbtnDNSNoUpdate.Checked);

                // The combo index mirrors the enum's integer value, e.g. a source of value 2
                // selects the third item; a value of 10 or more leaves the combo unselected, which
                // validateData then flags.
                if(rbtnSharedMethod.Checked && (int)settings.FQDNSource < 10)
                {
                    cmbxFQDNMethod.SelectedIndex = (int)settings.FQDNSource;
                }

                rbtnFileFQDN.Checked = !rbtnSharedMethod.Checked;

                // If IPSource matches none of the three, all three end up unchecked and
                // btnOk_Click then reports IPFile.
                rbtnUseStatic.Checked = (settings.IPSource == Db.NetworkSettings.IPNameSource.HostStaticIP);
                rbtnFile.Checked = (settings.IPSource == Db.NetworkSettings.IPNameSource.IPFile);
                rbtnDHCP.Checked = (settings.IPSource == Db.NetworkSettings.IPNameSource.DHCP);
            }
        }

        #region PROPERTIESS
        /// <summary>
        /// Set only by btnOk_Click; until OK is pressed it holds the enum's default value.
        /// </summary>
        public Db.NetworkSettings.AMTNameSource FQDNSource
        {
            get;
            private set;
        }

        public Db.NetworkSettings.IPNameSource IPSource
        {
            get;
            private set;
        }

        public Db.NetworkSettings.DNSUpdateOptions DDNS
        {
            get;
            private set;
        }

        /// <summary>
        /// Read live from the checkbox, so unlike the other results it also reflects the box after
        /// Cancel.
        /// </summary>
        public bool SharedFQDN
        {
            get
            {
                return chbxSharedFQDN.Checked;
            }
        }
        #endregion

        #region EVENT HANDLERS


        /// <summary>
        /// OK button handler
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Reverses the constructor's mapping, so the combo's item order must match the enum
            // numbering; with no selection the cast gives -1, which validation below rejects.
            this.FQDNSource = rbtnSharedMethod.Checked ? 
                (Db.NetworkSettings.AMTNameSource)cmbxFQDNMethod.SelectedIndex
                : Db.NetworkSettings.AMTNameSource.NameFILE;
            // Anything not DHCP or static, including no IP option checked, becomes IPFile.
            if(rbtnDHCP.Checked)
            {
                this.IPSource= Db.NetworkSettings.IPNameSource.DHCP;
            }
            else if(rbtnUseStatic.Checked)
            {
                this.IPSource= Db.NetworkSettings.IPNameSource.HostStaticIP;
            }
            else
            {
                this.IPSource= Db.NetworkSettings.IPNameSource.IPFile;
            }

            // As in the constructor, anything other than the two explicit options means full
            // update.
            if (rbtnDNSOnlyDHCPUpdate.Checked)
            {
                this.DDNS = Db.NetworkSettings.DNSUpdateOptions.DNSOnlyDHCPUpdate;
            }
            else if (rbtnDNSNoUpdate.Checked)
            {
                this.DDNS = Db.NetworkSettings.DNSUpdateOptions.DNSNoUpdate;
            }
            else
            {
                this.DDNS = Db.NetworkSettings.DNSUpdateOptions.DNSFullUpdate;
            }

            // data validation
            if(!validateData())
            {
                // The properties assigned above stay changed while the dialog remains open for
                // correction.
                MessageManager.ShowMessage(Localised.INCOMPLETE, Localised.INCOMPLETE_TITLE, this);
                return;
            }

            // all OK, close the form
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

   

        /// <summary>
        /// validates the form data
        /// </summary>
        private bool validateData()
        {
            // The one rule checked is that the shared method needs a combo selection; the same
            // pass sets or clears the red marking.
            bool retVal = true;
            // check the shared method
            if (rbtnFileFQDN.Checked)
            {
                rbtnSharedMethod.ForeColor = SystemColors.ControlText;
            }
            else
            {
                if (cmbxFQDNMethod.SelectedIndex < 0)
                {
                    rbtnSharedMethod.ForeColor = Color.Red;
                    retVal = false;
                }
                else
                {
                    rbtnSharedMethod.ForeColor = SystemColors.ControlText;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Cancel button handler
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // close the form
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void rbtnHostFQDN_CheckedChanged(object sender, EventArgs e)
        {
            // The combo is only usable with the shared method; revalidating then refreshes the
            // marking.
            this.cmbxFQDNMethod.Enabled = this.rbtnSharedMethod.Checked;
            validateData();
        }

        private void cmbxFQDNMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Revalidates so the red marking clears as soon as an item is picked.
            validateData();
        }

        private void txbPath_TextChanged(object sender, EventArgs e)
        {
            validateData();
        }

        private void rbtnFileFQDN_CheckedChanged(object sender, EventArgs e)
        {
            validateData();
        }

        private void rbtnDNSNoUpdate_CheckedChanged(object sender, EventArgs e)
        {
            this.validateData();
        }

        private void rbtnDNSOnlyDHCPUpdate_CheckedChanged(object sender, EventArgs e)
        {
            this.validateData();
        }

        private void rbtnDNSDynamicUpdate_CheckedChanged(object sender, EventArgs e)
        {
            this.validateData();
        }

        #endregion EVENT HANDLERS

  
    }
}
