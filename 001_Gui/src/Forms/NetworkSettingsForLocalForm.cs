/*
 * A dialog for a profile's network settings. The constructor copies the profile's IP, subnet,
 * FQDN, name source, shared-FQDN flag, DDNS option and IP source into the controls, and the
 * read-only properties turn the controls back into those values for the caller. Each address or
 * FQDN edit, combo change, manual-IP or manual-FQDN toggle and OK click runs ValidateData, which
 * refreshes the legality flags, error marks and red labels. Error marks and red text stay hidden
 * until OK has been clicked once; after that, edits update them live.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ScsControls;
using SylaVex.Utils;
using SylaVex.DatabaseObjects;


namespace Gui.Forms
{
	public partial class NetworkSettingsForLocalForm : BaseForm
	{

		/// <summary>
		/// Set by the first OK click and never cleared. Until then, ValidateData still computes
		/// validity but shows no errors.
		/// </summary>
		private bool okPressedOnce = false;
		private bool fqdnLegal = false;
		private bool IPLegal = false;
		private bool SubnetLegal = false;

		public string FQDN
		{
			get 
			{
				if (rbtnSetFQDN.Checked)
					return txbFQDN.Text ;
				else
					return string.Empty;

			}
		}

		public string IP
		{
			get
			{
				// An address control whose text is only the three separator dots counts as blank.
				// Both IP and Subnet read blank unless the manual-IP option is checked.
				if (amT_IPAddress1.Text == "..." || !rbtnSetIP.Checked )
					return "";
				else
					return amT_IPAddress1.Text ;
			}
		}

		public string Subnet
		{
			get
			{
				if (amT_IPAddress2.Text == "..." || !rbtnSetIP.Checked)
					return "";
				else
					return amT_IPAddress2.Text ;
			}
		}

		public bool SharedFQDN
		{
			get { return chbxSharedFQDN.Checked; }
		}

        public SylaVex.DatabaseObjects.NetworkSettings.DNSUpdateOptions DDNS
        {
            get
            {
                if (rbtnDNSDynamicUpdate.Checked)
                    return SylaVex.DatabaseObjects.NetworkSettings.DNSUpdateOptions.DNSFullUpdate;
                else if (rbtnDNSOnlyDHCPUpdate.Checked)
                    return SylaVex.DatabaseObjects.NetworkSettings.DNSUpdateOptions.DNSOnlyDHCPUpdate;
                else if (rbtnDNSNoUpdate.Checked)
                    return SylaVex.DatabaseObjects.NetworkSettings.DNSUpdateOptions.DNSNoUpdate;
                else
                    return SylaVex.DatabaseObjects.NetworkSettings.DNSUpdateOptions.DNSNotValide;
            }
        }

		public SylaVex.DatabaseObjects.NetworkSettings.AMTNameSource SourceFQDN
		{
			get
			{
				// For a host-derived name, the combo index is cast straight to the enum, so the
				// combo item order must match the AMTNameSource values. For example, index 2
				// yields the source whose value is 2, and index -1 (no selection) casts to -1.
				if (rbtnSetFQDN.Checked)
					return SylaVex.DatabaseObjects.NetworkSettings.AMTNameSource.NameAMT;
				else if (rbtnHostFQDN.Checked)
                    return (SylaVex.DatabaseObjects.NetworkSettings.AMTNameSource)cmbxFQDNMethod.SelectedIndex;
                else
					return SylaVex.DatabaseObjects.NetworkSettings.AMTNameSource.NameNone;
			}
		}

		public bool SyncStaticIP
		{
			get { return rbtnUseStatic.Checked; }
		}

		public NetworkSettingsForLocalForm(SylaVex.DatabaseObjects.Profile p)
		{
			InitializeComponent();

			HelpID = "4520";
			helpBtnUC1.HelpPath = this.HelpID;

			if (p != null)
			{
				try { this.amT_IPAddress1.Text = p.Network.IP; }
					catch { this.amT_IPAddress1.Text = ""; }

				try { this.amT_IPAddress2.Text = p.Network.Subnet; }
					catch { this.amT_IPAddress2.Text = ""; }

				this.txbFQDN.Text = p.Network.NewAMTFQDN ;

				// Any source other than NameAMT selects the host option. The combo below then
				// picks the matching entry.
				rbtnHostFQDN.Checked = p.Network.FQDNSource != SylaVex.DatabaseObjects.NetworkSettings.AMTNameSource.NameAMT;  
				
				chbxSharedFQDN.Checked = p.Network.SharedFQDN;

                rbtnDNSNoUpdate.Checked = p.Network.DDNS == SylaVex.DatabaseObjects.NetworkSettings.DNSUpdateOptions.DNSNoUpdate;
                rbtnDNSOnlyDHCPUpdate.Checked = p.Network.DDNS == SylaVex.DatabaseObjects.NetworkSettings.DNSUpdateOptions.DNSOnlyDHCPUpdate;
                // Dynamic update is also chosen when DDNS matches neither of the other two
                // options, so an unrecognised stored value falls back to dynamic.
                rbtnDNSDynamicUpdate.Checked = p.Network.DDNS == SylaVex.DatabaseObjects.NetworkSettings.DNSUpdateOptions.DNSFullUpdate || (!rbtnDNSOnlyDHCPUpdate.Checked && !rbtnDNSNoUpdate.Checked);

				// A source numbered 10 or higher leaves the combo unselected. ValidateData then
				// rejects the host option until the user picks an entry.
				if (rbtnHostFQDN.Checked && (int)p.Network.FQDNSource < 10)	// local FQDN
					cmbxFQDNMethod.SelectedIndex = (int)p.Network.FQDNSource;					

				rbtnSetFQDN.Checked = !rbtnHostFQDN.Checked;

				rbtnUseStatic.Checked = p.Network.IPSource == SylaVex.DatabaseObjects.NetworkSettings.IPNameSource.HostStaticIP ;
				
				rbtnDHCP.Checked = p.Network.IPSource == SylaVex.DatabaseObjects.NetworkSettings.IPNameSource.DHCP;  
				
				rbtnSetIP.Checked = p.Network.IPSource == SylaVex.DatabaseObjects.NetworkSettings.IPNameSource.IPAMT;  
			}
			// Setting Checked to the value it already has raises no CheckedChanged. These direct
			// calls therefore make sure the Enabled states and the first validation pass run at
			// least once.
			rbtnSetIP_CheckedChanged(null,null);
			rbtnSetFQDN_CheckedChanged(null, null);
		}


		private void btnOk_Click(object sender, EventArgs e)
		{
			// Set before validating, so the first click already shows the error marks and red
			// labels.
			this.okPressedOnce = true;

			if (ValidateData())
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void amT_IPAddress2_Leave(object sender, EventArgs e)
		{
			ValidateData();
		}
		
		private void amT_IPAddress2_TextChanged(object sender, EventArgs e)
		{
			ValidateData();
		}

		private void amT_IPAddress1_TextChanged(object sender, EventArgs e)
		{
			ValidateData();
		}

		/// <summary>
		/// Returns true only when both addresses are valid (if manual IP is chosen) and the FQDN
		/// choice is valid. It also updates the error provider and label colours as a side effect.
		/// </summary>
		private bool ValidateData()
		{
			bool isValid = true;
						
			if (rbtnSetIP.Checked)
			{
				this.SubnetLegal = amT_IPAddress2.IsValid();
				this.IPLegal = amT_IPAddress1.IsValid();
								
				if (!SubnetLegal && okPressedOnce)
				{
					this.scS_ErrorProvider1.SetError(amT_IPAddress2, ScsStrings.Properties.Localised.illegal_format);						
				}
				else
				{
					this.scS_ErrorProvider1.SetError(amT_IPAddress2, string.Empty);
				}

				if (!IPLegal && okPressedOnce)
				{
					this.scS_ErrorProvider1.SetError(amT_IPAddress1, ScsStrings.Properties.Localised.illegal_format);
				}
				else
				{
					this.scS_ErrorProvider1.SetError(amT_IPAddress1, string.Empty);	
				}

				rbtnSetIP.ForeColor = okPressedOnce && ( !SubnetLegal || !IPLegal ) ? Color.Red : SystemColors.ControlText;
				isValid = SubnetLegal && IPLegal ;				
			}
			else
			{
				this.scS_ErrorProvider1.SetError(amT_IPAddress2, string.Empty);
				this.scS_ErrorProvider1.SetError(amT_IPAddress1, string.Empty);
				rbtnSetIP.ForeColor = SystemColors.ControlText;
			}

			if (rbtnSetFQDN.Checked)
			{
				fqdnLegal = SylaVex.Utils.Utils.ValidateFQDN(txbFQDN.Text, false);
				// The label turns red only while the FQDN box is enabled.
				rbtnSetFQDN.ForeColor = okPressedOnce && !fqdnLegal && txbFQDN.Enabled ? Color.Red : SystemColors.ControlText;
                rbtnHostFQDN.ForeColor = SystemColors.ControlText;
				isValid &= fqdnLegal;
			}
			else
			{
				rbtnSetFQDN.ForeColor = SystemColors.ControlText;
                rbtnHostFQDN.ForeColor = okPressedOnce && cmbxFQDNMethod.SelectedIndex < 0 ? Color.Red : SystemColors.ControlText;
				// The host option is valid only once a combo entry is selected.
				isValid &= cmbxFQDNMethod.SelectedIndex >= 0;
			}
			
			return isValid;
		}

		private void rbtnSetFQDN_CheckedChanged(object sender, EventArgs e)
		{
			this.txbFQDN.Enabled = rbtnSetFQDN.Checked;
			ValidateData();
		}

		private void rbtnSetIP_CheckedChanged(object sender, EventArgs e)
		{
			amT_IPAddress1.Enabled = amT_IPAddress2.Enabled = rbtnSetIP.Checked;
			ValidateData();
		}

		private void textBox1_TextChanged(object sender, EventArgs e)
		{
			ValidateData();
		}

		private void rbtnHostFQDN_CheckedChanged(object sender, EventArgs e)
		{
			// This handler does not revalidate. Both FQDN radios share panel1, so the same toggle
			// also fires rbtnSetFQDN_CheckedChanged, and that handler runs ValidateData.
			this.cmbxFQDNMethod.Enabled = rbtnHostFQDN.Checked;

		}

        private void cmbxFQDNMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            ValidateData();
        }
	}
}
