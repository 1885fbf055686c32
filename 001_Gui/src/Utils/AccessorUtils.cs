/*
 * Runs long work for the GUI behind a modal ProgressWindow, passing inputs and results through an
 * object array that the window hands to a ProgressFunc callback. InitAMTData loads system data and
 * UpdateCAs loads the CA list. copyBINFile formats a USB drive and writes Setup.bin through
 * CopyProgress, which shows retry dialogs on failure. ShowHelpBrowser builds a localized help URL,
 * falling back from the current culture to its parent and then to en-us.
 */
using System;
using System.IO;
using AMT_SW_GUI;
using ScsStrings.Properties;
using SylaVex.DatabaseObjects;
using System.ComponentModel;
using System.Windows.Forms;
using SylaVex.Common;
using SylaVex.Utils;


namespace Gui.Utils
{
    class AccessorUtils
    {
        /// <summary>
        /// Signature of the work run for a ProgressWindow: it reports progress through the worker
        /// and passes results back by writing into the object array.
        /// </summary>
        public delegate void ProgressFunc(BackgroundWorker worker, DoWorkEventArgs e, object[] obj);

        public enum OP_STATUS
        {
            SUCCESS,
            ERROR,
            CANCELED
        }

        public static bool InitAMTData(out string error)
        {
            bool success = false;
            // Slot layout shared with Database.WaitForGetHostAndMe: slots 1 and 2 carry the AMT
            // and USB data, and slot 3 starts empty. Slot 0 is cast as the success flag and slot 3
            // as the error text, both only after ShowDialog returns.
            object[] ps = new object[4];
            ps[1] = Database.Me.AMTData;
            ps[2] = Database.Me.usbData;
            ps[3] = String.Empty;
            using (ProgressWindow pw = new ProgressWindow(new ProgressFunc(Database.WaitForGetHostAndMe), ps, Localised.GETTING_SYSYTEM_DATA, "", false, false))
            {
                pw.ShowDialog();
            }
            success = (bool)ps[0];
            error = (string)ps[3];
            return success;
        }

        public static void UpdateCAs()
        {
            // GetCAs runs on its own thread, while the modal window, driven by
            // Database.WaitForCAsUpdate with no arguments, blocks the caller until it closes.
            System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(Database.Me.GetCAs));
            t.Start();
            using (ProgressWindow pw = new ProgressWindow(new ProgressFunc(Database.WaitForCAsUpdate),null,Localised.LOADING_CA_LIST,"",true,true))
            {
                pw.ShowDialog();
            }           
        }

        public static OP_STATUS copyBINFile(USBData usb)
        {
            if (usb == null)
            {
                return OP_STATUS.ERROR;
            }
            ProgressFunc function = new ProgressFunc(AccessorUtils.CopyProgress);
            OP_STATUS status = OP_STATUS.ERROR;
            // Slot 0 holds the drive name used as the path prefix and slot 1 holds the DriveInfo.
            // Slot 2 starts as false, so if the callback never stores an OP_STATUS there, the
            // result stays ERROR.
            object[] objs = new object[3];
            objs[0] = usb.SelectedDrive.ToString();
            objs[1] = usb.SelectedDrive;
            objs[2] = false;
            using (ProgressWindow pw = new ProgressWindow(function, objs, "", "", false, true))
            {
                pw.ShowDialog();
                pw.Close();
            }
            if (objs[2] is OP_STATUS)
            {
                status = (OP_STATUS)objs[2];
            }
            return status;

        }

        public static void CopyProgress(BackgroundWorker worker, DoWorkEventArgs e, object[] obj)
        {
            if (obj == null || obj.Length < 3)
            {
                return;
            }
            obj[2] = false;
            bool retryNeeded;
            OP_STATUS status;
            string letter = obj[0] as string;
            DriveInfo drive = (DriveInfo)obj[1];
            // Drives of 2 GiB or more set this flag, which is passed to both formatting and
            // validation. For example, a 4 GiB drive gives true and a 1 GiB drive gives false.
            bool driveNeededFat32 = (ulong)drive.TotalSize >= 2147483648ul;
            // Each pass formats, copies and validates again from scratch. The loop repeats only
            // when the user picks Retry in one of the dialogs.
            do
            {
                status = OP_STATUS.SUCCESS;
                retryNeeded = false;
                worker.ReportProgress(5);
                USBFormating.BinFileStatus result = 0;
                try
                {
                    string errMsg = "";
                    string warningMsg = "";
                    worker.ReportProgress(5, Localised.FORMATTING_DRIVE_UPDATE);
                    if (!USBFormating.formatDrive(worker, letter, drive, driveNeededFat32))
                    {
                        warningMsg = Localised.FORMAT_FAILED;
                        worker.ReportProgress(100);
                        status = OP_STATUS.ERROR;
                    }
                    else
                    {
                        worker.ReportProgress(85, Localised.COPYING_BIN_UPDATE);
                        // Overwrites any existing Setup.bin at the root of the drive with the
                        // temporary file, so that validation checks this fresh copy.
                        File.Copy(Constants.DEFAULT_TLSPSK_FILE_NAME_WITH_TEMP_PATH, letter + "Setup.bin", true);
                        worker.ReportProgress(90);
                        result = USBFormating.ValidateBin(letter + "Setup.bin", driveNeededFat32);
                        // NotFound or UnknownProblem is treated as a failure. Other flags fall
                        // through to the warning check below.
                        if ((result & USBFormating.BinFileStatus.NotFound) != 0 || (result & USBFormating.BinFileStatus.UnknownProblem) != 0)
                        {
                            warningMsg = Localised.COPY_FAILED;
                            worker.ReportProgress(100);
                            status = OP_STATUS.ERROR;
                        }
                    }

                    // Failure dialog: Retry runs the whole sequence again and Cancel turns the
                    // result into CANCELED. Any other answer leaves it as ERROR.
                    if (status != OP_STATUS.SUCCESS)
                    {
                        errMsg = warningMsg;
                        errMsg += Localised.RETRY_MESSAGE;
                        DialogResult ret = MessageBox.Show(errMsg, Localised.USB_CREATION_FAILURE_TITLE,
                                                MessageBoxButtons.RetryCancel);
                        if (ret == DialogResult.Retry)
                        {
                            retryNeeded = true;
                        }
                        else if (ret == DialogResult.Cancel)
                        {
                            status = OP_STATUS.CANCELED;
                        }

                    }
                    else if ((result & USBFormating.BinFileStatus.NotAtLBA0) != 0 || (result & USBFormating.BinFileStatus.Fragmented) != 0)
                    {
                        // Reached only after a successful copy whose position or fragmentation
                        // flags are set. Retry repeats the sequence, Abort gives CANCELED, and
                        // Ignore keeps SUCCESS despite the warning.
                        errMsg = Localised.KEYS_COPIED_WITH_ERRORS;
                        if ((result & USBFormating.BinFileStatus.NotAtLBA0) != 0)
                        {
                            errMsg += warningMsg = Localised.USB_WRONG_PLACE;
                        }
                        if ((result & USBFormating.BinFileStatus.Fragmented) != 0)
                        {
                            warningMsg += Localised.FILE_FRAGMENTED;
                            errMsg += Localised.FILE_FRAGMENTED;
                        }
                        errMsg += Localised.RETRY_IGNORE_MESSAGE;
                        DialogResult ret = MessageBox.Show(errMsg, Localised.USB_WARNING_TITLE,
                                                MessageBoxButtons.AbortRetryIgnore);
                        if (ret == DialogResult.Retry)
                        {
                            retryNeeded = true;
                        }
                        else if (ret == DialogResult.Abort)
                        {
                            worker.ReportProgress(100);
                            status = OP_STATUS.CANCELED;
                        }
                    }
                }
                catch
                {
                    // Any exception ends the loop with ERROR and no prompt, because retryNeeded
                    // was reset at the start of the pass and is only set by a dialog.
                    status = OP_STATUS.ERROR;
                }
            }
            while (retryNeeded);

            worker.ReportProgress(100);
            // This final status is what copyBINFile reads back from slot 2 after the window
            // closes.
            obj[2] = status;
           
        }

        static public void ShowHelpBrowser(string ID = null, string skinName = null, string searchString = null, string firstPickSearchString = null)
        {
            var browser = new System.Windows.Forms.WebBrowser();
            System.Globalization.CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Looks for csh.js under helpfiles for the current culture, then its parent, then
            // en-us. For example, de-DE tries helpfiles\de-DE, then helpfiles\de, then
            // helpfiles\en-us. If none of them exists, it shows an error and returns without
            // navigating.
            string helpfilesPath = Path.Combine("helpfiles", currentCulture.Name);
            if(!File.Exists(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, helpfilesPath, "csh.js")))
            {
                // The language culture is not supported, fallback to next Parent culture
                helpfilesPath = Path.Combine("helpfiles", currentCulture.Parent.Name);
                if (!File.Exists(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, helpfilesPath, "csh.js")))
                {
                    helpfilesPath = Path.Combine("helpfiles", "en-us");
                    if (!File.Exists(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, helpfilesPath, "csh.js")))
                    {
                        MessageManager.ShowErrorMessage(Localised.ERR_HELP_BROW_CAN_NOT_FIND_FILES, Localised.ERR_HELP_BROW_CAN_NOT_FIND_FILES_CAP);
                        return;
                    }
                }
            }
            string helpRedirectionFilePath = "helpRedirection.htm";
            string paramSeperator = "?";
            // Parameters are joined with ? before the first one and & after it. For example, ID 42
            // with no other arguments under de-DE gives
            // helpRedirection.htm?id=42&helpfilespath=helpfiles/de-DE/.
            if (!String.IsNullOrEmpty(ID))
            {
                helpRedirectionFilePath = helpRedirectionFilePath + "?id=" + ID;
                paramSeperator = "&";
            }
            if (!String.IsNullOrEmpty(skinName))
            {
                helpRedirectionFilePath = helpRedirectionFilePath + paramSeperator + "skinname=" + skinName;
                paramSeperator = "&";
            }
            if (!String.IsNullOrEmpty(searchString))
            {
                helpRedirectionFilePath = helpRedirectionFilePath + paramSeperator + "searchString=" + searchString;
                paramSeperator = "&";
                // firstpicksearchstring is added in single quotes, and only together with
                // searchString.
                if (!string.IsNullOrEmpty(firstPickSearchString))
                {
                    helpRedirectionFilePath = helpRedirectionFilePath + "&firstpicksearchstring='" + firstPickSearchString + "'";
                }
            }

            // The help folder path is always appended last, with a trailing separator.
            helpRedirectionFilePath = helpRedirectionFilePath + paramSeperator + "helpfilespath=" + helpfilesPath.Replace('\\', '/') + "/";

            // Navigates to the URL using the WebBrowser control
            browser.Url = new Uri(new Uri(System.AppDomain.CurrentDomain.BaseDirectory), helpRedirectionFilePath);
        }

    }
}
