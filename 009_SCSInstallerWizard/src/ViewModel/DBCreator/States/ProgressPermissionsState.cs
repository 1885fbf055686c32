/*
 * Retries database preparation through PrepareDBWithSpecialCred instead of PrepareDB and shows a
 * progress page with every button hidden. On entry, a worker thread builds a
 * DatabaseOperationsManager from the Service feature's SQL settings and runs the preparation. For
 * a fresh install or an upgrade from major version 8, it then loads the storage key file with the
 * returned password and stores the key on the feature as Base64 PFX. Failures are written to the
 * shared DBCCommonData as FailedByPermissions or Failed with a combined message, while success
 * leaves ReturnValue as it was. The thread ends by calling OnPostActionDone.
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
using RalleNix.Utils;

namespace SCSInstallerWizard.ViewModel.DBCreator.States
{
    internal class ProgressPermissionsState : StepViewModel
    {
        #region c'tor
        private readonly DBCCommonData _Data;

        public ProgressPermissionsState(DBCCommonData pData)
            : base(Program.Cmd == InstallerFlow.Upgrade ? Resources.DBUpgradeTitle : Resources.DBCreateTitle)
        {
            _Data = pData;
            StepUserControl = new DBCProgressPermissions
            {
                DataContext = this
            };
            ShowBack = false;
            ShowCancel = false;
            ShowNext = false;
        }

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
            // InitilizeInfo returns the base result at once without waiting for this thread. The
            // outcome is signalled only through OnPostActionDone at the end of the thread.
            var thread = new Thread(() =>
                                        {
                                            var service = (ServiceFeature)SCSInstaller.ProductFactory.Installer.Product.Features["Service"];
                                            // The feature's SQL password string is converted to a
                                            // SecureString for the manager.
                                            var initHelper = new DatabaseOperationsManager(service.SQLServer,
                                                                                           service.DBName,
                                                                                           service.SQLUsername,
                                                                                           SecureStringUtilities.ConvertToSecureString(service.SQLPassword), service.WinAuth);
                                            try
                                            {
                                                var password = initHelper.PrepareDBWithSpecialCred();
                                                // The key is loaded for any flow other than Upgrade,
                                                // and for Upgrade only when the installed major
                                                // version is 8. For example, an upgrade from 9.x
                                                // skips it, and so does a null InstalledVersion.
                                                if (Program.Cmd != InstallerFlow.Upgrade ||
                                                                       (SCSInstaller.ProductFactory.Installer.Product.InstalledVersion != null && SCSInstaller.ProductFactory.Installer.Product.InstalledVersion.Major == 8))
                                                {
                                                    // The password returned by PrepareDBWithSpecialCred
                                                    // decrypts the key file. Unlike in ProgressState, it
                                                    // is not saved on the feature.
                                                    var key = StorageKeyAccessor.GetDecryptedStorageKeyFromFile(initHelper.StorageKeyPath, SecureStringUtilities.ConvertToUnsecureString(password));
                                                    if (key == null)
                                                    {
                                                        // A null key is turned into a
                                                        // DBOperationFailedException so that the Failed
                                                        // branch below records it with the file path in the
                                                        // message.
                                                        throw new DBOperationFailedException(@"Failed loading the storage key. ", new DatabaseToolException(112, String.Format(@"Can't find {0}. ", initHelper.StorageKeyPath)));
                                                    }
                                                    var privateWithSecret = key.Export(X509ContentType.Pfx);
                                                    // The key is exported as PFX bytes and kept on the
                                                    // feature as Base64 text.
                                                    service.StorageKey = System.Convert.ToBase64String(privateWithSecret);
                                                }
                                            }
                                            catch (NoSufficientCredentialsException e)
                                            {
                                                // ReturnValue is written only on failure. On success
                                                // it keeps the Success that
                                                // FailPermissionsState.ValidateInfo set before this
                                                // step.
                                                _Data.ReturnValue = DBCCommonData.RetVal.FailedByPermissions;
                                                // Joins the outer message and the inner exception's
                                                // message on separate lines.
                                                _Data.ErrorMessage = e.Message + Environment.NewLine + e.InnerException.Message;
                                            }
                                            catch (DBOperationFailedException e)
                                            {
                                                _Data.ReturnValue = DBCCommonData.RetVal.Failed;
                                                _Data.ErrorMessage = e.Message + Environment.NewLine + e.InnerException.Message;
                                            }

                                            // Only the two caught exception types reach this line.
                                            // Any other exception ends the thread before the
                                            // password is cleared or OnPostActionDone runs.
                                            DatabaseOperationsManager.InstallerSQLPassword.Clear();

                                            // Passes true in every handled case, because the real
                                            // outcome travels in the shared ReturnValue.
                                            OnPostActionDone(true, "");
                                        });
            thread.Start();
            return base.InitilizeInfo(out err);
        }
        #endregion InitilizeInfo
    }
}
