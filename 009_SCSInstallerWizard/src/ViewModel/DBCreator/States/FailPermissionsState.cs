/*
 * Wizard step shown after a permissions failure while preparing the database. It lets the user
 * enter other SQL credentials. When the user confirms, it marks the shared result as Success and
 * reports the step done. The credentials are stored in static properties of
 * DatabaseOperationsManager rather than in this view model, so they outlive the step, and
 * ProgressPermissionsState clears the password after its attempt.
 */
using System.Security;
using System.Windows.Input;
using Intel.SCS.WizardUX.View;
using Intel.SCS.WizardUX.ViewModel;
using Intel.SCSUICommons.Commands;
using SCSInstallerWizard.Model.BLL;
using SCSInstallerWizard.Properties;
using SCSInstallerWizard.View;
using SCSInstallerWizard.View.Infrastructure;

namespace SCSInstallerWizard.ViewModel.DBCreator.States
{
    internal sealed class FailPermissionsState : StepViewModel
    {
        #region CreateDB command

        private readonly DBCCommonData _Data;

        public ICommand CreateDB
        {
            get
            {
                // A new RelayCommand is built on each read and runs ValidateInfo.
                return new RelayCommand(ValidateInfo);
            }
        }

        #endregion
        public override string NextButtonText
        {
            get { return Program.Cmd == InstallerFlow.Upgrade ? Resources.ButtonUpgrade : Resources.ButtonCreate; }
        }

        /// <summary>
        /// Validate data (overriden).
        /// </summary>
        public override void ValidateInfo(object param)
        {
            // Nothing is checked here. ProgressPermissionsState writes ReturnValue only on
            // failure, so this Success is what it reports when its attempt goes through.
            _Data.ReturnValue = DBCCommonData.RetVal.Success;
            OnPostActionDone(true, "");
        }

        public string ErrorMessage
        {
            get { return Resources.The_installer_does_not_have_sufficient_permissions_to_create_the_database_; }
        }

        public string SQLUsername
        {
            get
            {
                return DatabaseOperationsManager.InstallerSQLUserName;
            }
            set
            {
                DatabaseOperationsManager.InstallerSQLUserName = value;
            }
        }
        public SecureString SQLPassword
        {
            get
            {
                return DatabaseOperationsManager.InstallerSQLPassword;
            }
            set
            {
                DatabaseOperationsManager.InstallerSQLPassword = value;
            }
        }
        public override string CancelButtonText
        {
            get { return Resources.ButtonClose; }
        }
        public FailPermissionsState(DBCCommonData pData)
            : base(Program.Cmd == InstallerFlow.Upgrade ? Resources.DBUpgradeTitle : Resources.DBCreateTitle)
        {
            _Data = pData;
            StepUserControl = new DBCFailPermissions { DataContext = this };
            ShowBack = false;
            ShowCancel = true;
            ShowNext = true;
            // Raised so the bound view reads any credentials the static properties already hold.
            OnPropertyChanged("SQLUsername", "SQLPassword");
        }
    }
}
