/*
 * Wizard step that waits for the RCSServer Windows service to be disabled before the user may go
 * on. A one-second timer polls InstallationCommons.IsRCSServiceDisabled. Only when the result
 * differs from the cached value does it flip the cache and refresh the status text, the two
 * visibility flags and ExecutionDone. The AttemptDisable command tries to disable and stop the
 * service through WMI, then runs the same change check at once. Two flags record whether the
 * button was used and whether a disabled state was already seen, and together they pick the
 * message shown when the service is found enabled.
 */
using Intel.SCS.WizardUX.Model;
using Intel.SCS.WizardUX.View;
using Intel.SCS.WizardUX.ViewModel;
using Intel.SCSUICommons.Controls;
using SCSInstallerWizard.Model.DAL;
using System;
using System.Management;
using System.Timers;
using System.Windows;
using System.Windows.Input;

using SCSInstallerWizard.Properties;
using Intel.SCSUICommons.Commands;

namespace SCSInstallerWizard.ViewModel
{
    public class DisableServiceViewModel : StepViewModel
    {
        private bool isClickedDisableRCS = false;
        private bool isRCSDisabledManuallyByUser = false;
        public bool IsRCSEnabled
        {
            // The disable control stays enabled until the step is done.
            get { return !ExecutionDone; }
        }
        public string DisableRCSServiceStatus
        {
            get;
            private set;
        }
        public string ImageSource
        {
            get;
            private set;
        }
        public Visibility VVisible
        {
            get;
            private set;
        }
        public Visibility XVisible
        {
            get;
            private set;
        }

        /// <summary>
        /// Read once at construction. The timer compares against this cached state, so the first
        /// update comes only when the service state changes after the page is built.
        /// </summary>
        private bool isServiceWasDisabled = InstallationCommons.IsRCSServiceDisabled();
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the updates below run off
        /// the UI thread.
        /// </summary>
        private Timer checkRCSDisabledTimer = new Timer(1000);

        public DisableServiceViewModel() : base(Resources.DisableServiceTitle)
        {
            Model.DAL.Logger.Log("DisableServiceViewModel start");
            StepUserControl = new SCSInstallerWizard.View.DisableService { DataContext = this };
            DisableRCSServiceStatus = "";
            ExecutionDone = false;
            VVisible = Visibility.Hidden;
            XVisible = Visibility.Hidden;
            checkRCSDisabledTimer.Elapsed += CallUpdateWindowData;
            checkRCSDisabledTimer.Enabled = true;
            checkRCSDisabledTimer.Start();
            Model.DAL.Logger.Log("DisableServiceViewModel end");
        }

        void CallUpdateWindowData(object sender, ElapsedEventArgs e)
        {
            // The state is unchanged since the last poll, so there is nothing to refresh.
            if (isServiceWasDisabled == InstallationCommons.IsRCSServiceDisabled())
            {
                return;
            }
            else
            {
                isServiceWasDisabled = !isServiceWasDisabled;
                UpdateWindowData();
            }
        }

        public override bool InitilizeInfo(out string err)
        {
            return base.InitilizeInfo(out err);
        }

        public override string NextButtonText
        {
            get { return Resources.ButtonNext; }
        }

        private void UpdateWindowData()
        {
            if (isServiceWasDisabled == true)
            {
                // Disabled: the step is done, the success status and VVisible show, and the flags
                // mark any later re-enable as manual.
                ExecutionDone = true;
                DisableRCSServiceStatus = Resources.DisableRCSSucceed;
                isClickedDisableRCS = false;
                isRCSDisabledManuallyByUser = true;
                VVisible = Visibility.Visible;
                XVisible = Visibility.Hidden;
            }
            else
            {
                ExecutionDone = false;
                // Still enabled after the button gives the failure message, and enabled again
                // after a disabled state was seen gives the manual message. In any other case the
                // status and XVisible keep their previous values.
                if (isClickedDisableRCS == true)
                {
                    DisableRCSServiceStatus = Resources.DisableRCSUnsuccessful;
                    XVisible = Visibility.Visible;

                }
                else if (isRCSDisabledManuallyByUser == true)
                {
                    DisableRCSServiceStatus = Resources.RCSEnabledManually;
                    XVisible = Visibility.Visible;
                }
                VVisible = Visibility.Hidden;
            }
            OnPropertyChanged(new string[] { "DisableRCSServiceStatus", "IsRCSEnabled", "VVisible", "XVisible" });
        }

        public ICommand AttemptDisable
        {
            get
            {
                return new RelayCommand(o =>
                    {
                        this.ShowModal(true, Resources.AttemptingDisable);
                        try
                        {
                            {
                                // Opens the WMI Win32_Service object for RCSServer.
                                // ChangeStartMode sets its start type to Disabled, then
                                // StopService stops it.
                                using (var con = new ManagementObject(@"\root\cimv2:win32_Service.Name='RCSServer'"))
                                {
                                    var args = new object[] { "Disabled" };
                                    con.InvokeMethod("ChangeStartMode", args);
                                    con.InvokeMethod("StopService", null);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                        // Any WMI failure was swallowed above, so the outcome is judged only by
                        // the service state check that follows.
                        isClickedDisableRCS = true;
                        isRCSDisabledManuallyByUser = false;
                        // Runs the timer's change check at once. If the service state has not
                        // changed, nothing on the page is updated here.
                        CallUpdateWindowData(null, null);
                        this.ShowModal(false, "");
                    });
            }
        }
    }
}
