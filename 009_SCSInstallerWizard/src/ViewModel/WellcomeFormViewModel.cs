/*
 * Drives the welcome step of the installer wizard. The constructor binds a WelcomeForm to this
 * object. Its properties derive the greeting, the installed feature list and the next-button label
 * from the installer flow held in Program.Cmd. InitilizeInfo runs the base initialization, shows
 * an unpacking modal, and starts a worker thread that marks execution done and clears the modal.
 */
using Intel.SCS.WizardUX.Model;
using Intel.SCS.WizardUX.ViewModel;
using SCSInstaller;
using SCSInstallerWizard.Model.DAL;
using SCSInstallerWizard.View;
using SCSInstallerWizard.View.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace SCSInstallerWizard.ViewModel
{
    public class WellcomeFormViewModel : StepViewModel
    {
        bool _isUpgradeFlow = false;

        public WellcomeFormViewModel()
            : base(Properties.Resources.WelcomeScreenTitle)
        {
            Logger.Log("WellcomeFormViewModel start");

            // The form's DataContext is this instance, so the form's bindings read the properties
            // below.
            this.StepUserControl = new WelcomeForm()
            {
                DataContext = this
            };
            Logger.Log("WellcomeFormViewModel end");
        }

        public string WelcomeText
        {

            get
            {
                switch (Program.Cmd)
                {
                    case InstallerFlow.None:
                        return Properties.Resources.WelcomeStringNewInstall;
                    case InstallerFlow.Modify:
                        return Properties.Resources.WelcomeStringNewInstall;
                    // Upgrade and Remove share one message; the format string receives the
                    // installed version first, then the product version.
                    case InstallerFlow.Upgrade:
                    case InstallerFlow.Remove:
                        return String.Format(Properties.Resources.WelcomeUpgradeString,
                            ProductFactory.Installer.Product.InstalledVersion,
                            ProductFactory.Installer.Product.ProductVersion);
                    case InstallerFlow.UpgradeNotSupported:
                        return String.Format(Properties.Resources.UpgradeNotSupported, ProductFactory.Installer.Product.InstalledVersion.ToString(), ProductFactory.Installer.Product.ProductVersion.ToString());
                    case InstallerFlow.NotSupported:
                        return Properties.Resources.NotSupportErrorMessage;
                    default:
                        return Properties.Resources.WelcomeStringNewInstall;
                }
            }
        }

        public Dictionary<string, IFeature> Features
        {
            get
            {
                // Builds a new dictionary on every read, keeping only entries whose feature
                // reports IsInstalled; the dictionary is empty when no feature is installed.
                return ProductFactory.Installer.Product.Features.Where(feature => feature.Value.IsInstalled).ToDictionary(feature => feature.Key, feature => feature.Value);
            }
        }
        
        public override string NextButtonText
        {
            get
            {
                // In the two unsupported flows the button reads Finish instead of Next.
                if (Program.Cmd == InstallerFlow.NotSupported || Program.Cmd == InstallerFlow.UpgradeNotSupported)
                {
                    return Properties.Resources.ButtonFinish;
                }
                else
                {
                    return Properties.Resources.ButtonNext;
                }
            }
        }

        public bool IsUpgradeFlow
        {
            get
            {
                // The getter overwrites the field from Program.Cmd on every read, so a value
                // stored through the setter is replaced at the next get.
                _isUpgradeFlow = Program.Cmd == InstallerFlow.Upgrade;
                return _isUpgradeFlow;
            }
            set
            {
                _isUpgradeFlow = value;
            }
        }

        public override bool InitilizeInfo(out string err)
        {

            Logger.Log("WellcomeFormViewModel InitializeInfo Enter");
            // The base result and error are returned unchanged; the worker thread started below
            // does not alter them.
            var result = base.InitilizeInfo(out err);

            ShowModal(true, Properties.Resources.UnpackingFiles);
            // The method returns right after starting the thread, without waiting for it.
            Thread unpackingThread = new Thread(() =>
            {
                this.ExecutionDone = true;
                Dispatcher.CurrentDispatcher.Invoke(new Action(() =>
                {
                    ShowModal(false, "");
                }));
            });
            unpackingThread.Start();

            return result;
        }
    }
}
