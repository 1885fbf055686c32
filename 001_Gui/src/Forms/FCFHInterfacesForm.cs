/*
 * Dialog for choosing OS, BIOS or both through three radio buttons in one panel, so exactly one is
 * checked. The constructor preselects a button from its two flags, and the OS and BIOS properties
 * read the choice back, with Both counting toward each. OK closes with DialogResult.OK when Apply
 * returns true; Cancel closes with DialogResult.Cancel.
 */
using System;

namespace Gui.Forms
{
    public partial class FCFHInterfacesForm : BaseForm
    {
        public bool OS
        {
            get { return rbtnOS.Checked || rbtnBoth.Checked; }
        }
        public bool BIOS
        {
            get { return rbtnBIOS.Checked || rbtnBoth.Checked; } 
        }

        public FCFHInterfacesForm(bool os, bool bios)
        {
            this.InitializeComponent();
            
            // If neither flag is set, the OS button is checked, so OS then reads true.
            if (bios && os) 
                rbtnBoth.Checked = true;
            else if (bios) 
                rbtnBIOS.Checked = true;
            else 
                rbtnOS.Checked = true;

            HelpID = "5120";
            helpBtnUC1.HelpPath = HelpID;
        }

        #region Generic Page code

        public bool Apply()
        {
            return true;
        }
        #endregion

        #region control events

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (Apply())
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
        }


        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
        #endregion
        public override string ToString()
        {
            return "ProfileGeneralPage";
        }
    }
}
