using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Security.Principal;

using System.Collections.ObjectModel;

using Intel.SCS.WizardUX.ViewModel;
using Intel.SCS.WizardUX.Model;
using SCSInstaller;
using SCSInstallerWizard;
using SCSInstallerWizard.Model;
using SCSInstallerWizard.Model.DAL;
using SCSInstallerWizard.View;
using SCSInstallerWizard.Properties;
using Intel.SCS.WizardUX.View;
using SCSInstallerWizard.View.Infrastructure;
using System.Diagnostics;
using Intel.SCSUICommons.Commands;


namespace SCSInstallerWizard.ViewModel
{
    /// <summary>
    /// Wizard step that picks the account the service logs on as and checks that account's password
    /// on a worker thread before the wizard moves on.
    /// </summary>
    public class AuthenticationSettingswModel : StepViewModel
    {
 		/// <summary>
 		/// The native dialog writes the chosen account name into the buffer. Callers pass the
 		/// buffer's capacity as size.
 		/// </summary>
 		[DllImport("IAMT_MP_InstallDll.dll")]
        public static extern int ShowADDialog(IntPtr Parent, 
                                            [MarshalAs(UnmanagedType.LPWStr)]StringBuilder csUserName, int size);
        public String ChooseSettings
        {
            get
            {
                
                if (Program.Cmd == InstallerFlow.Upgrade)
                {
                        return Properties.Resources.AuthSettingsChooseUserForUpgrade;
                }
                    return Properties.Resources.AuthSettingsChooseUser;

            }
        }

        public String UserName
        {
            get
            {
                return ((ServiceFeature)SCSInstaller.ProductFactory.Installer.Product.Features["Service"]).LogonUserName;
            }
            // Any change of account clears the stored password, so a password entered for one
            // account is not kept for another.
            set
            {
                 ((ServiceFeature)SCSInstaller.ProductFactory.Installer.Product.Features["Service"]).LogonUserName = value;
                 ((ServiceFeature)SCSInstaller.ProductFactory.Installer.Product.Features["Service"]).LogonUserPassword = null;
                 
                this.OnPropertyChanged("UserName");
                
            }
        }

        public String NewName
        {
            set
            {
                // Empty names and the current name are ignored, so setting the same name again
                // keeps the stored password.
                if (!String.IsNullOrEmpty(value)
                    && !(UserName != null && UserName.Equals(value)))
                {
                    UserName = value;
                    if (!PossibleNames.Contains(value))
                    {
                        PossibleNames.Add(value);
                    }
                }
            }
        }

        public Boolean nonUpgradeFlow
        {
            get 
            {
                return  Program.Cmd != InstallerFlow.Upgrade;
            }
        }

        /// <summary>
        /// Returns a string that the binding turns into Visibility. Browsing is hidden in the
        /// upgrade flow, where the account is only confirmed.
        /// </summary>
        public String isBrowseVisible { 
            get
            {
                if (!nonUpgradeFlow)
                {
                    return "Hidden";
                }
                else
                {
                    return "Visible";
                }
            }
        }

        public String WelcomeMessage1
        {
             get
            {
                if (!nonUpgradeFlow)
                {
                    return Properties.Resources.AuthSettingsConfirmUser;
                }
                else
                {
                    return Properties.Resources.AuthSettingsChooseUser;
                }
            }
        }

        public ObservableCollection<String> PossibleNames { get; set; }

        public AuthenticationSettingswModel()
            : base(Resources.AuthSettingsTitle)
        {
            Logger.Log("AuthenticationSettingswModel start");
            PossibleNames = new ObservableCollection<String>();
            this.StepUserControl = new AuthenticationSettings { DataContext = this };
            this.ExecutionDone = true;
            Logger.Log("AuthenticationSettingswModel end");
        }

        /// <summary>
        /// Fills the list with the current name, or sets Network Service when no name is set.
        /// Network Service and the current Windows identity are always offered, each only once.
        /// </summary>
        public override bool InitilizeInfo(out string err)
        {
            if (!string.IsNullOrEmpty(this.UserName))
            {
                if (!PossibleNames.Contains(this.UserName))
                {
                    PossibleNames.Add(this.UserName);
                }
            }
            else 
            {
                // Setting the name through the property also clears the stored password.
                this.UserName = "Network Service";
            }


            if (!PossibleNames.Contains("Network Service"))
            {
                PossibleNames.Add("Network Service");
            }
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            if (identity != null && !PossibleNames.Contains(identity.Name))
            {
                PossibleNames.Add(identity.Name);
            }

            this.OnPropertyChanged(new string[] { "ChooseSettings", "PossibleNames", "UserName"});
            return base.InitilizeInfo(out err);
        }

        public ICommand Browse
        {
            get
            {
                return new RelayCommand(o =>
                {
                    IntPtr mainWindowHandle = Process.GetCurrentProcess().MainWindowHandle;
                    StringBuilder lpUserName = new StringBuilder(512);
                    int iRetVal = ShowADDialog(mainWindowHandle, lpUserName, 512);
                    // Only a return of 0 takes the picked name. Any other result leaves the name
                    // and the list unchanged.
                    if (iRetVal == 0)
                    {
                        String temp = lpUserName.ToString();
                        PossibleNames.Add(temp);
                        this.UserName = temp;
                        this.OnPropertyChanged(new string[] {"PossibleNames", "UserName" });
                    }
                });
            }
        }


        private delegate void GUIPostAction(object p, out String password);

        public override String NextButtonText
        {
            get { return Resources.ButtonNext; }
        }


        /// <summary>
        /// Runs on a worker thread so the credential check does not block the UI. The password box
        /// is read and cleared only through the Dispatcher, because WPF controls belong to the UI
        /// thread.
        /// </summary>
        public override void ValidateInfo(object param)
        {
            Thread r = new Thread(new ParameterizedThreadStart((p) =>
                {
                    GUIPostAction caller = delegate(object pInner, out String password)
                    {
                        AuthenticationSettings asc = (pInner as ContentControl).Content as AuthenticationSettings;
                        password = asc.SrvPass.Password;
                    };
                    String pass = "";
                    object[] args = new object[] { p, pass };
                    Application.Current.Dispatcher.Invoke(caller, args);
                    // The out parameter comes back in args[1] after Dispatcher.Invoke, not in
                    // pass.
                    pass = args[1].ToString();
                    String msg = String.Empty;
                    InstallationCommons common = new InstallationCommons();
                    // An empty account name fails at once and clears the password box.
                    if(String.IsNullOrEmpty(this.UserName))
                    {
                        msg = Resources.WrongCredentials;
                        Application.Current.Dispatcher.Invoke(new Action<object>((pInner) =>
                        {
                            AuthenticationSettings asc = (pInner as ContentControl).Content as AuthenticationSettings;
                            asc.SrvPass.Password = String.Empty;
                        }), p);
                    }
                    else if (!this.UserName.ToLower().Equals("network service") && !this.UserName.ToLower().Equals("networkservice") && !common.CheckUserCredentials(this.UserName, pass))
                    {
                        msg = Resources.WrongCredentials;
                        Application.Current.Dispatcher.Invoke(new Action<object>((pInner) =>
                        {
                            AuthenticationSettings asc = (pInner as ContentControl).Content as AuthenticationSettings;
                            asc.SrvPass.Password = String.Empty;
                        }), p);
                    }
                    
                    ((ServiceFeature)SCSInstaller.ProductFactory.Installer.Product.Features["Service"]).LogonUserPassword = pass;
                    this.OnPostActionDone(msg == String.Empty, msg);
                }));
            r.Start(param);
        }
    }
}
