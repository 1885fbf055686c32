/*
 * Runs the wizard step where the user chooses whether to export the storage key to a file
 * protected by a password typed twice. Every setter reruns SetExecutionDone, so the Next button
 * follows the checkbox, the path and both password boxes as they change. On Next, ValidateInfo
 * checks password strength and then the match. Only then does it export the key on a worker
 * thread, sending UI calls to the dispatcher and reporting the outcome through OnPostActionDone.
 * The Save command fills FilePath from a save dialog.
 */
using System;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Intel.SCS.WizardUX.ViewModel;
using SCSInstallerWizard.Model;
using SCSInstallerWizard.Model.DAL;
using SCSInstallerWizard.Properties;
using SCSInstallerWizard.View;
using Microsoft.Win32;
using Intel.SCSUICommons.Controls;
using Intel.SCSUICommons.Commands;

namespace SCSInstallerWizard.ViewModel.ViewModels
{
    internal class StorageKeyExtractionViewModel : StepViewModel
    {
        private bool _extractKey;
        private string _filePath;
        private SecureString password1;
        private SecureString password2;

        public StorageKeyExtractionViewModel() : base(Resources.ExtractKeyTitle)
        {
            // This runs before the password fields are created and still works: FilePath is null,
            // so SetExecutionDone stops at the path check and never reads the passwords.
            ExtractKey = true;
            StepUserControl = new StorageKeyExtraction { DataContext = this };
            this.password1 = new SecureString();
            this.password2 = new SecureString();
        }

        public bool ExtractKey
        {
            get { return _extractKey; }
            set
            {
                _extractKey = value;
                SetExecutionDone();
                OnPropertyChanged("ExtractKey");
            }
        }

        public string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                SetExecutionDone();
                OnPropertyChanged("FilePath");
            }
        }

        private void SetExecutionDone()
        {
            // With export off, Next is always enabled. With it on, Next needs a non-empty path and
            // both passwords non-empty; for example, a chosen path with an empty confirmation box
            // leaves Next disabled.
            ExecutionDone = ExtractKey
                ? (!string.IsNullOrEmpty(FilePath) && isPasswordsNotEmpty())
                : true;
            OnPropertyChanged("ExecutionDone");
        }

        public override string NextButtonText
        {
            get
            {
                return Resources.ButtonNext;
            }
        }

        public override bool InitilizeInfo(out string err)
        {
            // Recomputed before the base call, so returning to this step shows a Next state that
            // matches the values already entered.
            SetExecutionDone();
            return base.InitilizeInfo(out err);
        }

        private bool isBothPasswordsMatch()
        {
            return RalleNix.Utils.SecureStringUtilities.IsEqualTo(this.Password1, this.Password2);
        }

        private bool isPasswordsNotEmpty()
        {
            // Only emptiness is checked here. Strength and matching are checked when Next is
            // pressed.
            return !(this.Password1.Length == 0 || this.Password2.Length == 0);
        }

        /// <summary>
        /// The password of the user.
        /// </summary>
        public SecureString Password1
        {
            get
            {
                return this.password1;
            }

            set
            {
                this.password1 = value;
                SetExecutionDone();
                this.OnPropertyChanged("Password1");
            }
        }

        /// <summary>
        /// The password of the user.
        /// </summary>
        public SecureString Password2
        {
            get
            {
                return this.password2;
            }

            set
            {
                this.password2 = value;
                SetExecutionDone();
                this.OnPropertyChanged("Password2");
            }
        }

        /// <summary>
        /// Accepts a password of 8 to maxlen characters that contains at least one digit, one
        /// lowercase letter, one uppercase letter and one allowed symbol. For example, "Abcdef1!"
        /// passes, and "Abcdefg1" fails for lack of a symbol. Any other character, such as ':' or
        /// ',', rejects the password at once.
        /// </summary>
        private static bool IsStrongPassword(SecureString password, int maxlen, bool withoutUnderscore = false)
        {
            if (password == null)
            {
                return false;
            }

            if (password.Length < 8 || password.Length > maxlen)
            {
                return false;
            }

            bool lowerCaseChar = false;
            bool upperCaseChar = false;
            bool digit = false;
            bool symbol = false;
            string pass = RalleNix.Utils.SecureStringUtilities.ConvertToUnsecureString(password);
            const string SYMBOLS_WITHOUT_UNDERSCORE = "! @ # $ % ^ & * ( ) - + = [ ] { } \\ | ; ' ` ~ < > . / ?";
            // The symbol list is space-separated, so a space counts as a symbol. When
            // withoutUnderscore is true, '_' is still allowed by the final check but no longer
            // counts as the required symbol.
            string allowedsymbols = withoutUnderscore ? SYMBOLS_WITHOUT_UNDERSCORE : SYMBOLS_WITHOUT_UNDERSCORE + " _";

            foreach (Char item in pass)
            {
                if (Char.IsDigit(item))
                {
                    digit = true;
                }
                else if (Char.IsLower(item))
                {
                    lowerCaseChar = true;
                }
                else if (Char.IsUpper(item))
                {
                    upperCaseChar = true;
                }
                else if (allowedsymbols.Contains(Char.ToString(item)))
                {
                     symbol = true;
                }
                else if (item != '_')
                {
                    return false;
                }
            }

            return digit && lowerCaseChar && upperCaseChar && symbol;
        }

        public override void ValidateInfo(object param)
        {           
            if (ExtractKey)
            {
                // extractKeyView is null when the control's content is not a StorageKeyExtraction;
                // ClearPasswordFields then does nothing.
                StorageKeyExtraction extractKeyView = (param as ContentControl).Content as StorageKeyExtraction;

                // Only the first password is tested for strength, with 32 as the upper length
                // limit.
                if (!IsStrongPassword(Password1,32))
                {
                    OnPostActionDone(false, Properties.Resources.Please_enter_a_strong_password);
                    // A weak password clears both boxes. A mismatch clears only the confirmation
                    // box, so the user keeps the first entry.
                    ClearPasswordFields(extractKeyView, true);
                }
                else if (!isBothPasswordsMatch())
                {
                    OnPostActionDone(false, Properties.Resources.The_passwords_does_not_match);
                    ClearPasswordFields(extractKeyView, false);
                }
                else
                {
                    // The export runs off the UI thread so the waiting dialog can show. Every UI
                    // call from this thread goes through Dispatcher.Invoke.
                    new Thread(delegate()  
                    {
                        MessageBoxResult mbRes = MessageBoxResult.No;
                        //custom dialog - Show_Please_wait
                        do 
                        {
                            //Show modal dialog
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { this.ShowModal(true, Resources.Extracting_the_RCS_storage_key); }));

                            try
                            {
                                // mbRes is reset to No on each pass and nothing in the loop sets
                                // it to Yes, so the body runs once.
                                mbRes = MessageBoxResult.No;

                                // Extract storage key                           
                                StorageKeyAccessor.ExtractStorageKey(FilePath, this.Password1, null);

                                // After reading Configuration is updated - now the device is connected for sure
                                (SCSInstaller.ProductFactory.Installer.Product.Features["Service"] as ServiceFeature).Connected = true;
                            }
                            catch (Exception ex)
                            {
                                //Show error
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { MessageBoxView.Error(String.Format(Properties.Resources.Failed_extracting_storage_key, ex.Message.TrimEnd('\n', '\r'))); }));

                                //Hide modal dialog
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { this.ShowModal(false, ""); }));

                                // On failure, the error box is shown and then the waiting dialog
                                // is hidden before the step reports false. The return skips the
                                // success path below.
                                OnPostActionDone(false);
                                return;
                            }
                        } while (mbRes == MessageBoxResult.Yes);

                        //Hide modal dialog
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { this.ShowModal(false, ""); }));

                        // Reached only after the export and the connection flag update have
                        // completed without an exception.
                        OnPostActionDone(true);
                    }).Start();                    
                }
            }
            else
            {
                // The reported result starts as true and becomes false only if the Ask callback
                // received something other than true before OnPostActionDone reads it.
                bool mbRes = true;
                MessageBoxView.Ask(Properties.Resources.Are_you_sure_you_don_t_want_to_extract_it_, r => { if (r != true) { mbRes = false; } }, false);
                OnPostActionDone(mbRes);
            }
        }

        private void ClearPasswordFields(StorageKeyExtraction extractKeyView, bool deletePasswordField)
        {
            if (extractKeyView == null)
            {
                return;
            }

            if (deletePasswordField)
            {
                // The view's password boxes get new empty SecureString values, while this class's
                // Password1 and Password2 change only through their setters.
                extractKeyView.SrvPass.Password = new SecureString();
            }
            extractKeyView.SrvPassConf.Password = new SecureString();
        }

        public ICommand Save
        {
            get
            {
                return new RelayCommand(o =>
                {
                    // Create SaveFileDialog
                    SaveFileDialog  dlg = new SaveFileDialog()
                    {
                        DefaultExt = ".key",
                        Filter = "Storage Key (.key)|*.key|All Files (*.*)|*.*"
                    };

                    // Display SaveFileDialog by calling ShowDialog method
                    bool? result = dlg.ShowDialog();

                    // Get the selected file name
                    if (result == true)
                    {
                        // Setting FilePath reruns SetExecutionDone; cancelling the dialog leaves
                        // the previous path unchanged.
                        FilePath = dlg.FileName;
                    }
                });
            }
        }
    }
}
