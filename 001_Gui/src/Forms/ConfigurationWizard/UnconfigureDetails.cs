using System;
using System.Drawing;
using System.Windows.Forms;
using AMT_SW_GUI;
using Gui.Program;
using ScsStrings.Properties;
using SylaVex.DatabaseObjects;
using SylaVex.Model;
using SylaVex.Utils;

namespace Gui.Forms.ConfigurationWizard
{
    /// <summary>
    /// Removes the Intel AMT settings from this computer: the admin password is asked for, then the
    /// activator unconfigures it.
    /// </summary>
    public class UnconfigureDetails : UserControl, IWizardPage
    {
        private static readonly Object instanceLock = new Object();
        private static UnconfigureDetails instance;
        private bool NextButtonClicked;

        private readonly AMT_Lable lblInfo = new AMT_Lable { Location = new Point(10, 10), Size = new Size(560, 40) };
        private readonly AMT_Lable lblPassword = new AMT_Lable { Location = new Point(10, 60), AutoSize = true };
        private readonly TextBox txbPassword = new TextBox { Location = new Point(160, 57), Width = 200, UseSystemPasswordChar = true };

        protected UnconfigureDetails()
        {
            lblInfo.Text = Localised.OPERATION_UNCONFIGURE;
            lblPassword.Text = Localised.Enter_Password;
            txbPassword.TextChanged += (s, e) => ValidateData();
            Controls.AddRange(new Control[] { lblInfo, lblPassword, txbPassword });
        }

        public static UnconfigureDetails Me()
        {
            lock (instanceLock)
            {
                return instance ?? (instance = new UnconfigureDetails());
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
            get { return "3030"; }
        }

        public string GetPageTitle()
        {
            return Localised.OPERATION_UNCONFIGURE;
        }

        public bool IsEnabled()
        {
            return true;
        }

        public void SetPageFieldsEnabling()
        {
            ((WizardForm)(this.Parent.Parent.Parent)).WizardBtnNextText = Localised.NEXT_;
            NextButtonClicked = false;
        }

        public bool ValidateData()
        {
            bool valid = txbPassword.Text.Length > 0;
            lblPassword.ForeColor = valid || !NextButtonClicked ? SystemColors.ControlText : Color.Red;
            return valid;
        }

        public bool NextButtonWasClicked()
        {
            bool ret = NextButtonClicked;
            NextButtonClicked = true;
            return ret;
        }

        public bool IsActionPage()
        {
            return true;
        }

        /// <summary>
        /// Unconfigures this computer's Intel AMT with the admin password.
        /// </summary>
        public bool Action(out string error)
        {
            SystemData amt = Database.Me.AMTData;
            return new ActivatorTableModel().UnConfigure(out error, SecureStringUtil.String2SecureStr(txbPassword.Text), amt.ConfigMode,
                amt.HBPSupport == SystemData.Supported.Supported, amt.VersionOfAMT.VersionString, string.Empty);
        }

        public bool IsLastPage()
        {
            return false;
        }

        public IWizardPage GetNextPage()
        {
            return FinishPage.Me();
        }

        public IWizardPage GetPreviousPage()
        {
            return LocalOptionsPage.Me();
        }
    }
}
