/*
 * Wizard step that obtains the storage key certificate for the Service feature, either by
 * generating a new key file or by decrypting an existing one with a password typed in the view.
 * FilePath and GenerateKeyFile decide ExecutionDone. InitilizeInfo picks a default according to
 * whether the Service runs in the non-DB mode. ValidateInfo does the work on a new thread and
 * reads the password from the view through the dispatcher. On success it stores the certificate as
 * Base64 PFX in ServiceFeature.StorageKey before reporting through OnPostActionDone.
 */
using Intel.SCS.WizardUX.Model;
using Intel.SCS.WizardUX.View;
using Intel.SCS.WizardUX.ViewModel;
using SCSInstaller;
using SCSInstallerWizard.Model.DAL;
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using SCSInstallerWizard.Properties;
using System.Windows.Interop;
using System.Diagnostics;
using SCSInstallerWizard.Model;
using Intel.SCSUICommons.Commands;

namespace SCSInstallerWizard.ViewModel
{
    public class EncryptionSettingsViewModel : StepViewModel
    {                
        private string _filePath = string.Empty;
        private bool _GenerateKeyFile = false;
        /// <summary>
        /// Stays true until the non-DB default has been applied, so InitilizeInfo sets
        /// GenerateKeyFile only on entering non-DB mode.
        /// </summary>
        private bool defaultNonDBMode = true;
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                // Recomputes ExecutionDone but raises no change for FilePath itself; Browse raises
                // it.
                updateExecutionDone();
            }
        }
        public bool GenerateKeyFile
        {
            get { return _GenerateKeyFile; }
            set
            {
                // Does not recompute ExecutionDone; RBChecked does that after setting this.
                _GenerateKeyFile = value;
                OnPropertyChanged("GenerateKeyFile");
            }
        }

        public bool NonDBMode
        {
            // Compares the Service feature's current mode name with the non-DB mode's display
            // string.
            get { return (ProductFactory.Installer.Product.Features["Service"] as ServiceFeature).CurrentMode.Name == Resources.FeatureSelectServiceNonDBMode; }
        }

        public EncryptionSettingsViewModel()
            : base(Resources.EncryptSettingsTitle)
        {
            Model.DAL.Logger.Log("EncryptionSettingsViewModel start");
            StepUserControl = new SCSInstallerWizard.View.EncryptionSettings { DataContext = this };
            ExecutionDone = true;
            Model.DAL.Logger.Log("EncryptionSettingsViewModel end");
        }

        public System.Windows.Input.ICommand RBChecked
        {
            get
            {
                return new RelayCommand(o =>
                {
                    var selected = o.ToString();
                    // Only the parameter text "GenerateKey" turns generation on. Any other value
                    // means an existing key file is used.
                    GenerateKeyFile = selected == "GenerateKey";
                    updateExecutionDone();
                });
            }
        }

        public System.Windows.Input.ICommand Browse
        {
            get
            {
                return new RelayCommand(o =>
                {
                    var handle = Process.GetCurrentProcess().MainWindowHandle;
                    var fileDialog = new Microsoft.Win32.OpenFileDialog();
                    fileDialog.Filter = Resources.StorageKeyDlgFilter;
                    fileDialog.InitialDirectory = InstallationCommons.OriginalExecutionPath;
                    // The dialog is parented to the process's main window, found from its handle,
                    // and starts in the folder the installer was launched from.
                    var window = HwndSource.FromHwnd(handle).RootVisual as Window;
                    if (fileDialog.ShowDialog(window) == true)
                    {
                        FilePath = fileDialog.FileName;
                        OnPropertyChanged("FilePath");
                    }
                });
            }
        }

        public override bool InitilizeInfo(out string err)
        {
            // The first non-DB visit defaults to generating, and later non-DB visits keep the
            // user's choice and only re-notify. DB mode turns generation off and re-arms the
            // default, so going non-DB, then DB, then non-DB again resets generation to true.
            if (NonDBMode && defaultNonDBMode)
            {
                defaultNonDBMode = false;
                GenerateKeyFile = true;
            }
            else if (!NonDBMode)
            {
                defaultNonDBMode = true;
                GenerateKeyFile = false;
            }
            else
            {
                OnPropertyChanged("GenerateKeyFile");
            }

            OnPropertyChanged("NonDBMode");

            return base.InitilizeInfo(out err);  
        }

        public override string NextButtonText
        {
            get { return Resources.ButtonNext; }
        }

        public override void ValidateInfo(object param)
        {            
            // Runs off the UI thread so key generation or decryption does not block the window.
            // param is passed through as p, the ContentControl whose Content is the
            // EncryptionSettings view.
            var postValidation = new Thread((p) =>
            {
                X509Certificate2 cert;
                if (GenerateKeyFile)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        this.ShowModal(true, Resources.GeneratingKey);
                    }));
                    try
                    {
                        // Writes RCSStorage.key in the launch folder and returns its certificate.
                        // A DatabaseToolException fails the step with its message, and the finally
                        // block closes the modal in every case.
                        cert = StorageKeyAccessor.GenerateStorageKey(Path.Combine(InstallationCommons.OriginalExecutionPath, "RCSStorage.key"));
                    }
                    catch (DatabaseToolException err)
                    {
                        OnPostActionDone(false, err.Message);
                        return;
                    }
                    finally
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            this.ShowModal(false, "");
                        }));
                    }
                }
                else
                {
                    var password = "";
                    var invokeArgs = new object[] { p, password };
                    // The password box is read on the UI thread through the GUIPostAction
                    // delegate, and the value is then read back from invokeArgs[1] after the call.
                    Application.Current.Dispatcher.Invoke(new GUIPostAction((object pInner, out string pass) =>
                    {
                        var content = (pInner as ContentControl).Content as View.EncryptionSettings;
                        pass = content.SrvPass.Password;
                    }), invokeArgs);
                    password = invokeArgs[1].ToString();

                    // An empty password fails at once, without trying to decrypt.
                    if (String.IsNullOrEmpty(password))
                    {
                        OnPostActionDone(false, Resources.PasswordMustBeGiven);
                        return;
                    }

                    cert = StorageKeyAccessor.GetDecryptedStorageKeyFromFile(FilePath, password);

                    // A null result covers a wrong file or password alike. The password box is
                    // cleared on the UI thread before the step fails.
                    if (cert == null)
                    {

                        (Application.Current == null ? System.Windows.Threading.Dispatcher.CurrentDispatcher : Application.Current.Dispatcher).Invoke(new Action<Object>((pInner) =>
                        {
                            var content = (pInner as ContentControl).Content as View.EncryptionSettings;
                            content.SrvPass.Password = string.Empty;
                        }), p);

                        OnPostActionDone(false, Resources.WrongFileOrPassword);
                        return;
                    }
                }
                ((ServiceFeature)ProductFactory.Installer.Product.Features["Service"]).StorageKey = System.Convert.ToBase64String(cert.Export(X509ContentType.Pfx));
                OnPostActionDone(true, string.Empty);
            });

            postValidation.Start(param);
        }

        private void updateExecutionDone()
        {
            // Next is allowed once a key file is chosen or generation is selected. For example, an
            // empty path with generation off gives false.
            ExecutionDone =
                !string.IsNullOrEmpty(_filePath) ||
                GenerateKeyFile;
        }

        /// <summary>
        /// Signature used to read the password on the UI thread and hand it back through the out
        /// parameter.
        /// </summary>
        private delegate void GUIPostAction(object p, out string password);
    }
}
