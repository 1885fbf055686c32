using System;
using System.Drawing;
using System.Windows.Forms;
using AMT_SW_GUI;
using ScsStrings.Properties;

namespace Gui.Forms.ConfigurationWizard
{
    /// <summary>
    /// The last page of the USB key preparation: the key is ready.
    /// </summary>
    public class ManualUSBFinishPage : UserControl, IWizardPage
    {
        private static readonly Object instanceLock = new Object();
        private static ManualUSBFinishPage instance;

        protected ManualUSBFinishPage()
        {
            Controls.Add(new AMT_Lable { Location = new Point(10, 10), Size = new Size(560, 60), Text = Localised.Selected_USB_key_now_ready_to_be_used_for_configuration_ });
        }

        public static ManualUSBFinishPage Me()
        {
            lock (instanceLock)
            {
                return instance ?? (instance = new ManualUSBFinishPage());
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
            get { return "3040"; }
        }

        public string GetPageTitle()
        {
            return Localised.Configuration_USB_Key_Created_Successfully;
        }

        public bool IsEnabled()
        {
            return true;
        }

        public void SetPageFieldsEnabling()
        {
            ((WizardForm)(this.Parent.Parent.Parent)).WizardBtnNextText = Localised.FINISH_;
            ((WizardForm)(this.Parent.Parent.Parent)).WizardBtnCancelEnabled = false;
        }

        public bool ValidateData()
        {
            return true;
        }

        public bool NextButtonWasClicked()
        {
            return false;
        }

        public bool IsActionPage()
        {
            return false;
        }

        public bool Action(out string error)
        {
            error = string.Empty;
            return true;
        }

        public bool IsLastPage()
        {
            return true;
        }

        public IWizardPage GetNextPage()
        {
            return null;
        }

        public IWizardPage GetPreviousPage()
        {
            return null;
        }
    }
}
