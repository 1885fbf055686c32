/*
 * Final page of the database wizard. It shows a success message worded for an upgrade or a
 * creation and offers only a Close button. Entering it flags the installer's Service feature as
 * having its database altered. InstallerStepsGenerator checks that flag after DatabaseSettings to
 * go straight to Confirmation and skip EncryptionSettings.
 */
using Intel.SCS.WizardUX.View;
using Intel.SCS.WizardUX.ViewModel;
using SCSInstaller;
using SCSInstallerWizard.Model;
using SCSInstallerWizard.Properties;
using SCSInstallerWizard.View;
using SCSInstallerWizard.View.Infrastructure;
using Logger = SCSInstallerWizard.Model.DAL.Logger;

namespace SCSInstallerWizard.ViewModel.DBCreator.States
{
    internal class FinishState : StepViewModel
    {

        #region c'tor

        public FinishState(DBCCommonData pData)
            : base(Program.Cmd == InstallerFlow.Upgrade ? Resources.DBUpgradeTitle : Resources.DBCreateTitle)
        {
            StepUserControl = new DBCFinish { DataContext = this };
            ShowBack = false;
            ShowCancel = true;
            ShowNext = false;
        }

        public string Succedded
        {
            get
            {
                return Program.Cmd == InstallerFlow.Upgrade ?
                                                  Resources.DBUpgradeSucceded :
                                                     Resources.DBCreationSucceded;
            }
        }

        public override bool InitilizeInfo(out string err)
        {
            ((ServiceFeature)SCSInstaller.ProductFactory.Installer.Product.Features["Service"]).DBAltered = true;
            // Raised so the view re-reads the message text for the current flow.
            OnPropertyChanged("Succedded");
            return base.InitilizeInfo(out err);
        }

        public override string CancelButtonText
        {
            get { return Resources.ButtonClose; }
        }
        public override string NextButtonText
        {
            get { return Program.Cmd == InstallerFlow.Upgrade ? Resources.ButtonUpgrade : Resources.ButtonCreate; }
        }
        #endregion
    }
}
