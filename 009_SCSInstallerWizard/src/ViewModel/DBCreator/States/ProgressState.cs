/*
 * First attempt at preparing the SCS database, shown as a progress page with no buttons. On entry,
 * a worker thread builds a DatabaseOperationsManager from the Service feature's SQL settings,
 * calls PrepareDB and saves the returned storage key password on the feature. For a fresh install
 * or an upgrade from major version 8, it then decrypts the storage key file with that password and
 * saves the key on the feature as Base64 PFX. The outcome goes into the shared DBCCommonData as
 * Success, FailedByPermissions or Failed with a message, and the thread then calls
 * OnPostActionDone.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Intel.SCS.WizardUX.View;
using Intel.SCS.WizardUX.ViewModel;
using SCSInstaller;
using SCSInstallerWizard.Model;
using SCSInstallerWizard.Model.BLL;
using SCSInstallerWizard.Model.DAL;
using SCSInstallerWizard.Properties;
using SCSInstallerWizard.View;
using SCSInstallerWizard.View.Infrastructure;
using Logger = SCSInstallerWizard.Model.DAL.Logger;
using SecureStringUtilities = RalleNix.Utils.SecureStringUtilities;

namespace SCSInstallerWizard.ViewModel.DBCreator.States
{
    internal class ProgressState : StepViewModel
    {
        #region c'tor
        public ProgressState(DBCCommonData pData)
            : base(Program.Cmd == InstallerFlow.Upgrade ? Resources.DBUpgradeTitle : Resources.DBCreateTitle)
        {
            StepUserControl = new DBCProgress { DataContext = this };
            _Data = pData;
            ShowBack = false;
            ShowCancel = false;
            ShowNext = false;
        }

        private readonly DBCCommonData _Data;

        public string ProgressText
        {
            get { return Program.Cmd == InstallerFlow.Upgrade ? Resources.Upgrading_the_intel_scs_database : Resources.Prepraing_the_intel_scs_database; }
        }

        public override string NextButtonText
        {
            get { return Program.Cmd == InstallerFlow.Upgrade ? Resources.ButtonUpgrade : Resources.ButtonCreate; }
        }

        public override string CancelButtonText
        {
            get { return Resources.ButtonClose; }
        }

        #endregion

        #region InitilizeInfo

        public override bool InitilizeInfo(out string err)
        {
            // InitilizeInfo does not wait for this thread and returns the base result straight
            // away. ReturnValue is final only once OnPostActionDone has been called.
            var thread = new Thread(() =>
                                        {
                                            var service = (ServiceFeature)SCSInstaller.ProductFactory.Installer.Product.Features["Service"];
                                            var initHelper = new DatabaseOperationsManager(service.SQLServer,
                                                                                           service.DBName,
                                                                                           service.SQLUsername,
                                                                                           SecureStringUtilities.
                                                                                               ConvertToSecureString(
                                                                                                   service.SQLPassword), service.WinAuth);
                            try
                            {
                                // Unlike in ProgressPermissionsState, the password is kept on the
                                // feature. The key step reads it back from there to open the key
                                // file.
                                service.StorageKeyPassword = initHelper.PrepareDB();
                                // For example, Install or Modify flows load the key, and an
                                // Upgrade from 8.x loads it. An Upgrade from a later major
                                // version, or with no installed version, leaves StorageKey as it
                                // was.
                                if (Program.Cmd != InstallerFlow.Upgrade ||
                                    (SCSInstaller.ProductFactory.Installer.Product.InstalledVersion != null &&
                                    SCSInstaller.ProductFactory.Installer.Product.InstalledVersion.Major == 8))
                                {
                                    X509Certificate2 key = StorageKeyAccessor.GetDecryptedStorageKeyFromFile(initHelper.StorageKeyPath, SecureStringUtilities.ConvertToUnsecureString(service.StorageKeyPassword));
                                    if (key == null)
                                    {
                                        // A missing key is raised as DBOperationFailedException so
                                        // that the Failed branch records it, with the file path
                                        // carried in the inner exception's message.
                                        throw new DBOperationFailedException(@"Failed loading the storage key. ",
                                                                             new DatabaseToolException(112,
                                                                                                       String.Format(
                                                                                                           @"Can't find {0}. ",
                                                                                                           initHelper.
                                                                                                               StorageKeyPath)));
                                    }
                                    service.StorageKey = System.Convert.ToBase64String(key.Export(X509ContentType.Pfx));
                                }
                                // Success is written only after PrepareDB and the optional key
                                // step complete without an exception.
                                _Data.ReturnValue = DBCCommonData.RetVal.Success;
                            }
                            catch (NoSufficientCredentialsException e)
                            {
                                // A credentials problem is recorded as FailedByPermissions rather
                                // than Failed.
                                _Data.ReturnValue = DBCCommonData.RetVal.FailedByPermissions;
                                // This joined text is what FailState copies into its own
                                // ErrorMessage when it is entered.
                                _Data.ErrorMessage = e.Message + Environment.NewLine + e.InnerException.Message;
                            }
                            catch (DBOperationFailedException e)
                            {
                                _Data.ReturnValue = DBCCommonData.RetVal.Failed;
                                _Data.ErrorMessage = e.Message + Environment.NewLine + e.InnerException.Message;
                            }
                            // Passes true in every handled case, because the outcome is read from
                            // ReturnValue.
                            OnPostActionDone(true, "");
                        });
            thread.Start();
            return base.InitilizeInfo(out err);
        }
        #endregion InitilizeInfo
    }
}
