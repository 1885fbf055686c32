/*
 * Wizard step for modifying an installed product: the user picks features to add or remove. Every
 * member reads and writes the shared feature dictionary of ProductFactory.Installer.Product.
 * InitilizeInfo resets every task to Preserve on the first call only, then sorts features into an
 * install list and a removal list on each call. The checkbox command toggles one feature between
 * Preserve and Install or Remove, and the radio command sets a feature's mode. ExecutionDone is
 * true only while at least one feature is marked Install or Remove.
 */
namespace SCSInstallerWizard.ViewModel
{
    using Intel.SCS.WizardUX.Model;
    using Intel.SCS.WizardUX.ViewModel;
    using SCSInstaller;
    using SCSInstallerWizard.Model;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using Intel.SCSUICommons.Commands;

    public class ModifyViewModel : StepViewModel
    {
        /// <summary>
        /// Guards the one-time reset of tasks, so returning to this step keeps the choices already
        /// made.
        /// </summary>
        private bool _hasBeenInitialized;
        public ObservableCollection<Intel.SCS.WizardUX.Model.IFeature> ToRemove { get; set; }

        public ObservableCollection<Intel.SCS.WizardUX.Model.IFeature> ToInstall { get; set; }

        public bool HasToRemove { get; set; }

        public bool HasToInstall { get; set; }

        /// <summary>
        /// Exposes the installer's live dictionary directly rather than a copy, so task changes
        /// made here are seen by the rest of the installer.
        /// </summary>
        public Dictionary<string, IFeature> Features
        {
            get { return ProductFactory.Installer.Product.Features; }
        }

        public ModifyViewModel()
            : base(Properties.Resources.ModifyTitle)
        {
            SCSInstallerWizard.Model.DAL.Logger.Log("ModifyViewModel start");
            StepUserControl = new SCSInstallerWizard.View.Modify() { DataContext = this };
            this.ToRemove = new ObservableCollection<Intel.SCS.WizardUX.Model.IFeature>();
            this.ToInstall = new ObservableCollection<Intel.SCS.WizardUX.Model.IFeature>();
            SCSInstallerWizard.Model.DAL.Logger.Log("ModifyViewModel end");
        }

        #region Properties

        public override string NextButtonText
        {
            get { return Properties.Resources.ButtonNext; }
        }

        #endregion Properties

        #region Commands

        public ICommand CBChecked
        {
            get
            {
                // A new RelayCommand is built on each get; its parameter is the feature name,
                // matched exactly against FeatureName.
                return new RelayCommand(o =>
                    {
                        Intel.SCS.WizardUX.Model.IFeature changedFeature = ProductFactory.Installer.Product.Features.First(x => x.Value.FeatureName == o.ToString()).Value;
                        //change status of this feature            
                        if (changedFeature.Task == InstallerTask.None || changedFeature.Task == InstallerTask.Preserve)
                        {
                            // Toggles the feature: an installed feature at Preserve becomes Remove
                            // and an uninstalled one becomes Install. A second click lands in the
                            // else branch and returns it to Preserve.
                            changedFeature.Task = changedFeature.IsInstalled ? InstallerTask.Remove : InstallerTask.Install;
                            // Only a TLS opt-in feature being newly installed gets SetRegVal
                            // turned on; removing it leaves the flag untouched.
                            if (!changedFeature.IsInstalled && changedFeature.FeatureName.Equals(Properties.Resources.TlsOptInFeature_FeatureName_))
                            {
                                TlsOptInFeature f = changedFeature as TlsOptInFeature;
                                if (null != f)
                                {
                                    f.SetRegVal = true;
                                }
                                Model.DAL.Logger.Log(string.Format("Setting SetRegVal={0}", f.SetRegVal), Model.DAL.LogSeverity.Info);
                            }
                        }
                        else
                        {
                            changedFeature.Task = InstallerTask.Preserve;
                        }
                        // Recomputed after every toggle. For example, if all features are at
                        // Preserve the result is false; one Install makes it true.
                        ExecutionDone = Features.Any(x => x.Value.Task == InstallerTask.Install || x.Value.Task == InstallerTask.Remove);
                        OnPropertyChanged("Step", "ExecutionDone");
                    });
            }
        }

        public ICommand RBChecked
        {
            get
            {
                return new RelayCommand(o =>
                {
                    string name = o.ToString();
                    // Finds the first feature owning a mode whose name equals the parameter,
                    // ignoring case.
                    IFeature feature = ProductFactory.Installer.Product.Features.Where(x => x.Value.PossibleModes.Any(y => y.Name.ToLower().Equals(name.ToString().ToLower()))).Select(x => x.Value).First();
                    // The mode is then picked by exact name within that feature.
                    feature.CurrentMode = feature.PossibleModes.First(y => y.Name == name);
                    OnPropertyChanged("Step", "ExecutionDone");
                });
            }
        }

        #endregion Commands

        #region Overrides

        public override bool InitilizeInfo(out string err)
        {
            var retVal = base.InitilizeInfo(out err);

            if (!_hasBeenInitialized)
            {
                // Runs once, so every feature starts unchanged until the user ticks something.
                Array.ForEach(ProductFactory.Installer.Product.Features.ToArray(), x => x.Value.Task = InstallerTask.Preserve);
                _hasBeenInitialized = true;
            }
            //remove everything from lists.
            ToInstall.Clear();
            // Both lists are rebuilt on each entry so repeated calls do not add duplicates.
            ToRemove.Clear();

            //set new items.
            Array.ForEach(ProductFactory.Installer.Product.Features.Where(x => !x.Value.IsInstalled).Select(x => x.Value).ToArray(), x => this.ToInstall.Add(x));
            Array.ForEach(ProductFactory.Installer.Product.Features.Where(x => x.Value.IsInstalled).Select(x => x.Value).ToArray(), x => this.ToRemove.Add(x));
            // Flags are derived from the counts just rebuilt, e.g. zero uninstalled features gives
            // HasToInstall false.
            HasToInstall = this.ToInstall.Count > 0;
            HasToRemove = this.ToRemove.Count > 0;

            ExecutionDone = Features.Any(x => x.Value.Task == InstallerTask.Install || x.Value.Task == InstallerTask.Remove);
            // Raised explicitly because these are plain auto-properties that do not notify on
            // their own.
            OnPropertyChanged("ToInstall", "ToRemove", "HasToInstall", "HasToRemove");
            return retVal;
        }

        #endregion Overrides
    }
}
