/*
 * Runs the first step of the database wizard. Its title, messages and button labels switch between
 * creating and upgrading a database, depending on whether Program.Cmd is InstallerFlow.Upgrade.
 * The constructor binds a DBCWelcome control to this object as its data context, so the view reads
 * the message properties. InitilizeInfo clears the service feature's DBAltered flag before
 * deferring to the base step.
 */
using System.Windows.Forms;
using Intel.SCS.WizardUX.ViewModel;
using SCSInstallerWizard.Model;
using SCSInstallerWizard.Properties;
using SCSInstallerWizard.View;
using SCSInstallerWizard.View.Infrastructure;

namespace SCSInstallerWizard.ViewModel.DBCreator.States
{
    class WelcomeState : StepViewModel
    {
        private readonly DBCCommonData _Data;

        public string WelcomeMessage1
        {
            get
            {
                if (Program.Cmd != InstallerFlow.Upgrade)
                    return Resources.DBNotExist;           

                // Builds "Major.Minor" from SCSProduct.ScsVersion, so version 12.1 gives "12.1",
                // which is placed into the upgrade message.
                var dbVer = string.Format("{0}.{1}", SCSProduct.ScsVersion.Major, SCSProduct.ScsVersion.Minor);
                return string.Format(Resources.DBNotUpgraded, dbVer);
            }
        }

        public bool ShowUpgrade
        {
            get
            {
                return Program.Cmd == InstallerFlow.Upgrade;
            }
        }

        public string WelcomeMessage3
        {
            get
            {
                return Program.Cmd == InstallerFlow.Upgrade ? Resources.Click2UpgradeDB : Resources.Click2CreateDB;
            }
        }
        
        public WelcomeState(DBCCommonData pData)
            : base(Program.Cmd == InstallerFlow.Upgrade ? Resources.DBUpgradeTitle : Resources.DBCreateTitle)
        {
            _Data = pData;
            StepUserControl = new DBCWelcome { DataContext = this };

            // Back is hidden because no step comes before this one.
            ShowBack = false;
            ShowCancel = true;
            ShowNext = true;
        }

        public override bool InitilizeInfo(out string err)
        {
            ((ServiceFeature)SCSInstaller.ProductFactory.Installer.Product.Features["Service"]).DBAltered = false;
            // DBAltered is reset each time this step initializes; the cast throws if the "Service"
            // feature is not a ServiceFeature.
            return base.InitilizeInfo(out err);
        }

        public override string CancelButtonText 
        {
            get { return Resources.ButtonClose;}
        }

        public override string NextButtonText
        {
            get
            {
                return Program.Cmd != InstallerFlow.Upgrade ? Resources.ButtonCreate : Resources.ButtonUpgrade;
            }
        }
    }
}
