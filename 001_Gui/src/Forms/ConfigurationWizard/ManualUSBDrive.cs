using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AMT_SW_GUI;
using Gui.Utils;
using ScsStrings.Properties;
using SylaVex.Common;
using SylaVex.DatabaseObjects;
using SylaVex.Model;

namespace Gui.Forms.ConfigurationWizard
{
    /// <summary>
    /// Writes the configuration that ManualUSBConfigData gathered to a removable drive: the
    /// activator creates the setup file, which is copied to the chosen drive.
    /// </summary>
    public class ManualUSBDrive : UserControl, IWizardPage
    {
        private static readonly Object instanceLock = new Object();
        private static ManualUSBDrive instance;
        private bool NextButtonClicked;

        private readonly AMT_Lable lblDrive = new AMT_Lable { Location = new Point(10, 12), AutoSize = true };
        private readonly ComboBox UsbDriveList = new ComboBox { Location = new Point(160, 9), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };

        protected ManualUSBDrive()
        {
            lblDrive.Text = Localised.Configure_via_USB_Key;
            Controls.AddRange(new Control[] { lblDrive, UsbDriveList });
        }

        public static ManualUSBDrive Me()
        {
            lock (instanceLock)
            {
                return instance ?? (instance = new ManualUSBDrive());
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
            return Localised.Prepare_a_USB_Key_for_Manual_Configuration___;
        }

        public bool IsEnabled()
        {
            return true;
        }

        /// <summary>
        /// Lists the removable drives that are ready.
        /// </summary>
        public void SetPageFieldsEnabling()
        {
            ((WizardForm)(this.Parent.Parent.Parent)).WizardBtnNextText = Localised.NEXT_;
            NextButtonClicked = false;
            UsbDriveList.Items.Clear();
            foreach (DriveInfo drive in DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Removable && d.IsReady))
                UsbDriveList.Items.Add(drive);
            if (UsbDriveList.Items.Count > 0)
                UsbDriveList.SelectedIndex = 0;
        }

        public bool ValidateData()
        {
            bool valid = UsbDriveList.SelectedItem != null;
            lblDrive.ForeColor = valid || !NextButtonClicked ? SystemColors.ControlText : Color.Red;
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
        /// Creates the setup file for this computer and copies it to the drive.
        /// </summary>
        public bool Action(out string error)
        {
            USBData usb = Database.Me.usbData;
            usb.SelectedDrive = (DriveInfo)UsbDriveList.SelectedItem;
            if (!new ActivatorTableModel().CreateUSBFile(usb.OldPassword, usb.NewPassword, Constants.DEFAULT_TLSPSK_FILE_NAME_WITH_TEMP_PATH,
                usb.powerPackegeStr, usb.hostName, usb.domainName, usb.usingDHCP, usb.localHostIP, usb.subnetMaskIP, usb.gatewayAddrIP,
                usb.DNSaddrIP, usb.secondaryDNSaddrIP, Database.Me.AMTData.isKVMSupported, usb.enableKVM, usb.enableUserConsent, usb.enableRemoteITConsentKVM, out error))
            {
                error = Localised.FINISH_USB_FAILURE_HEADER + Environment.NewLine + error;
                return false;
            }
            usb.SuccessCopyBin = AccessorUtils.copyBINFile(usb) == AccessorUtils.OP_STATUS.SUCCESS;
            error = usb.SuccessCopyBin ? string.Empty : Localised.COPY_CONFIG_FILE_FAILED;
            return usb.SuccessCopyBin;
        }

        public bool IsLastPage()
        {
            return false;
        }

        public IWizardPage GetNextPage()
        {
            return ManualUSBFinishPage.Me();
        }

        public IWizardPage GetPreviousPage()
        {
            return ManualUSBConfigData.Me();
        }
    }
}
