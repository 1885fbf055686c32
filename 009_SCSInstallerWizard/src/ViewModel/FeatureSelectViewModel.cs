using System.Windows;
using System.Linq;
using System.Windows.Input;
using Intel.SCS.WizardUX.Model;
using Intel.SCS.WizardUX.View;
using Intel.SCS.WizardUX.ViewModel;
using Intel.SCSUICommons.Controls;
using SCSInstallerWizard.Model;
using SCSInstallerWizard.View;
using System;
using Intel.SCSUICommons.Commands;

namespace SCSInstallerWizard.ViewModel
{
    /// <summary>
    /// FeatureSelect ViewModel
    /// </summary>
    internal class FeatureSelectViewModel : StepViewModel
    {
        /// <summary>
        /// Set to true in the constructor and never changed in this class.
        /// </summary>
        public bool IsDBMode { get; set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="FeatureSelectViewModel"/> has initialized already
        /// </summary>
        /// <value>
        /// We use this only in DB creator project.
        /// We have this in order to be able to answer the question:
        /// Is this the first Init of the Features data or is it going backward to it?
        /// </value>
        private bool _hasBeenInitialized { get; set; }

        /// <summary>
        /// Gets a reference to the "Features" dictionary
        /// </summary>
        /// <returns>The features dictionary</returns>
        /// <remarks>
        /// we "bypass" the ProductModel - the only way we could have the
        /// features dictionary inside the product was to GetUPDFeatures
        /// when installing. but now the install workflow happens only at the end
        /// so we have to bypass it for now.
        /// </remarks>
        public System.Collections.Generic.Dictionary<string, IFeature> Features
        {
            get
            {
                // Read live from the installer's product on every access, so changing a feature
                // here changes the product's own feature object.
                return SCSInstaller.ProductFactory.Installer.Product.Features;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureSelectViewModel"/> class.
        /// </summary>
        public FeatureSelectViewModel() : base(Properties.Resources.FeatureSelectionTitle)
        {
            Model.DAL.Logger.Log("FeatureSelectViewModel start");
            StepUserControl = new FeatureSelect { DataContext = this };
            IsDBMode = true;
            Model.DAL.Logger.Log("FeatureSelectViewModel end");
        }

        public override string NextButtonText
        {
            get
            {
                return Properties.Resources.ButtonNext;
            }
        }

        /// <summary>
        /// Runs on every entry to the step, including when the user comes back to it. Defaults are
        /// applied only on the first entry, so going back keeps the user's earlier choices. Next is
        /// enabled only while at least one feature is set to Install or Remove.
        /// </summary>
        public override bool InitilizeInfo(out string err)
        {
            var retVal = base.InitilizeInfo(out err);

            if (!_hasBeenInitialized)
            {
                // in this mode, the features dictionary will always have all the features
                Array.ForEach(SCSInstaller.ProductFactory.Installer.Product.Features.Values.ToArray(), x => x.SetDefaultMode());

                // don't call Init() again
                _hasBeenInitialized = true;
            }

            // if all features are preserve - can't go forward.
            ExecutionDone = Features.Any(x => x.Value.Task == InstallerTask.Install || x.Value.Task == InstallerTask.Remove);

            // Refreshes the bindings for the step, the Next state and the subtitle after the
            // defaults may have changed.
            this.OnPropertyChanged("Step", "ExecutionDone", "FeatureSelectSubTitle");
            
            return retVal;
        }

        /// <summary>
        /// Grabs the selected feature on a check-box checked
        /// Sets the selected feature mode to the selected one
        /// </summary>
        public ICommand RBChecked
        {
            get
            {
                // The parameter is a mode name. The feature is found by a case-insensitive match
                // against every feature's possible modes, and the first match wins, so mode names
                // should be unique across features. The mode is then picked with a case-sensitive
                // match, so a parameter that differs only in case throws there.
                return new RelayCommand(o => 
                    {
                        string theChosenMode = o.ToString();
                        // Choose the requested feature
                        IFeature theCheckedFeature = (SCSInstaller.ProductFactory.Installer.Product.Features.Where(x => x.Value.PossibleModes.Any(y => y.Name.ToLower().Equals(theChosenMode.ToString().ToLower()))).Select(x => x.Value)).First();

                        theCheckedFeature.CurrentMode = theCheckedFeature.PossibleModes.First(y => y.Name == theChosenMode);

                        OnPropertyChanged("Step","ExecutionDone");
                    });
            }
        }

        /// <summary>
        /// The TLS opt-in feature must be in the dictionary, or First throws. The warning appears
        /// when the feature will end up installed: it is already installed and kept, or it is about
        /// to be installed. If the user declines, OnPostActionDone is not called and the step does
        /// not advance.
        /// </summary>
        public override void ValidateInfo(object param)
        {
            //*** HANDLE MODAL DIALOG ***//
            IFeature tlsOptInFeature = SCSInstaller.ProductFactory.Installer.Product.Features.First(x => x.Value.FeatureName == Properties.Resources.TlsOptInFeature_FeatureName_).Value;

            bool tlsOptIn_isInstalled_preserve = tlsOptInFeature.IsInstalled && tlsOptInFeature.Task.Equals(InstallerTask.Preserve);
            bool tlsOptIn_isNotInstalled_install = tlsOptInFeature.Task.Equals(InstallerTask.Install);

            // If TLS OptIn feature is selected to install or preserve = dialog message
            if (tlsOptIn_isInstalled_preserve || tlsOptIn_isNotInstalled_install)
            {
                MessageBoxView.WarnConfirm(Properties.Resources.TlsOptInFeature_WarningMessageTitle, Properties.Resources.TlsOptInFeature_WarningMessage, r =>
                    {
                        if (r == true)
                        {
                            OnPostActionDone(true);
                        }
                    }, true);
                // Returning here stops the unconditional OnPostActionDone below from also running.
                return;
            }

            OnPostActionDone(true);         
        }

        /// <summary>
        /// Gets a reference to the check-box checked command
        /// </summary>
        /// <returns>The updated state</returns>
        public ICommand CBChecked
        {
            get
            {
                // The parameter is a FeatureName. A check moves Preserve to Remove when the
                // feature is installed, or to Install when it is not. Unchecking puts it back to
                // Preserve.
                return new RelayCommand(o =>
                    {
                        // grab the requested feature
                        IFeature theFeature = (SCSInstaller.ProductFactory.Installer.Product.Features.First(x => x.Value.FeatureName == o.ToString())).Value;

                        // check if the task was preserve, we change it.
                        if (theFeature.Task == InstallerTask.Preserve)
                        {
                            // switch the state to remove if it was installed, and to install if it was not.
                            theFeature.Task = theFeature.IsInstalled ? InstallerTask.Remove : InstallerTask.Install;

                            // If TLS OptIn feature is installed for the first time
                            if (!theFeature.IsInstalled && theFeature.FeatureName.Equals(Properties.Resources.TlsOptInFeature_FeatureName_))
                            {
                                // Setting the TlsOptIn
                                TlsOptInFeature tlsOptIn = theFeature as TlsOptInFeature;
                                if (tlsOptIn != null)
                                {
                                    // SetRegVal is set only when TLS opt-in is being installed for
                                    // the first time.
                                    tlsOptIn.SetRegVal = true;
                                }
                                Model.DAL.Logger.Log(String.Format("Setting SetRegVal={0}", tlsOptIn.SetRegVal), Model.DAL.LogSeverity.Info);
                            }
                        }
                        else
                        {
                            // preserve the state
                            theFeature.Task = InstallerTask.Preserve;
                        }

                        // if all features are preserve - can't go forward.
                        ExecutionDone = Features.Any(x => x.Value.Task == InstallerTask.Install || x.Value.Task == InstallerTask.Remove);

                        OnPropertyChanged("Step", "ExecutionDone");
                    });
            }
        }
    }
}
