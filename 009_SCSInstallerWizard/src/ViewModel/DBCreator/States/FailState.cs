/*
 * Wizard step that shows why creating or upgrading the database failed, with Close and the create
 * or upgrade button but no Back. The message is copied from the shared DBCCommonData when the step
 * is initialized, not when it is built. It therefore shows the failure recorded by the progress
 * step that ran before it.
 */
using Intel.SCS.WizardUX.View;
using Intel.SCS.WizardUX.ViewModel;
using SCSInstallerWizard.Properties;
using SCSInstallerWizard.View;
using SCSInstallerWizard.View.Infrastructure;

namespace SCSInstallerWizard.ViewModel.DBCreator.States
{
    internal class FailState : StepViewModel
    {
        private readonly DBCCommonData _Data;
        private string errorMessage;
        public string ErrorMessage
        {
            get { return errorMessage; }
            private set
            {
                errorMessage = value;
                // Notifies the bound view so it redraws the text when InitilizeInfo replaces it.
                OnPropertyChanged("ErrorMessage");
            }
        }

        public FailState(DBCCommonData pData)
            : base(Program.Cmd == InstallerFlow.Upgrade ? Resources.DBUpgradeTitle : Resources.DBCreateTitle)
        {
            _Data = pData;
            ErrorMessage = errorMessage;
            StepUserControl = new DBCFail { DataContext = this };
            ShowBack = false;
            ShowCancel = true;
            ShowNext = true;
        }
        public override string CancelButtonText
        {
            get { return Resources.ButtonClose; }
        }
        /// <summary>
        /// Initialzie the step's model.
        /// </summary>
        public override bool InitilizeInfo(out string err)
        {
            // Re-read from the shared data each time the step is entered.
            ErrorMessage = _Data.ErrorMessage;
            return base.InitilizeInfo(out err);
        }

        public override string NextButtonText
        {
            get { return Program.Cmd == InstallerFlow.Upgrade ? Resources.ButtonUpgrade : Resources.ButtonCreate; }
        }
    }
}
