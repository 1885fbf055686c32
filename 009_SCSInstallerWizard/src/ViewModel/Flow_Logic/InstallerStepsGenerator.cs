/*
 * Drives the installer wizard as a state machine over the Step enum. The constructor marks feature
 * tasks for remove or upgrade flows, builds one view model per step in a map, and chooses the
 * starting step from Program.Cmd and whether installation is supported. GetNextStep computes the
 * next step from the current one, the command and the Service feature's state, then pushes it on a
 * history stack. GetPrevStep and HasPreviousStep walk that stack back, and GetCancelStep jumps to
 * FinishFailure. The view models are created once, so moving back and forth reuses the same
 * instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Intel.SCS.WizardUX.Model;
using Intel.SCS.WizardUX.ViewModel;
using SCSInstaller;
using SCSInstallerWizard.Model;
using SCSInstallerWizard.Model.DAL;
using SCSInstallerWizard.Properties;
using SCSInstallerWizard.View.Infrastructure;
using SCSInstallerWizard.ViewModel.ViewModels;
using Logger = SCSInstallerWizard.Model.DAL.Logger;
using Resources = CLIParser.Properties.Resources;

namespace SCSInstallerWizard.ViewModel.Flow_Logic
{
    /// <summary>
    /// Generates new Step ViewModels and collects Installer data.
    /// </summary>
    public class InstallerStepsGenerator : StepsGeneratorBase
    {
        /// <summary>
        /// The steps of the installer flow.
        /// </summary>
        private enum Step
        {
            #region Normal Install
            /// <summary>
            /// Start state with no view, which the first GetNextStep leaves.
            /// </summary>
            None,
            Welcome,
            LicenseAgreement,
            ModifyOrRemove,
            FeaturesSelection,
            Modify,
            AuthenticationSettings,
            DisableService,
            DatabaseSettings,
            EncryptionSettings,
            StorageKeyExtraction,
            Confirmation,
            Progress,
            FinishSuccess,
            FinishFailure
            #endregion
        }
        
        #region fields

        /// <summary>
        /// Current position in the flow, which GetNextStep branches on.
        /// </summary>
        private Step _currentStep;
        private Dictionary<Step, StepViewModel> stepsMap;
        /// <summary>
        /// History of visited steps with the current one on top. The starting step is never pushed,
        /// only steps returned by GetNextStep or GetCancelStep.
        /// </summary>
        readonly Stack<Step> Steps = new Stack<Step>();

        #endregion

        #region c'tors and methods

        /// <summary>
        /// Initializes new instance - order here is crucial and should not be changed.
        /// </summary>
        public InstallerStepsGenerator()
        {
            Logger.Log(Resources.StepsGenerator_start);
            var commonData = new ViewModelCommonData
                                {
                                    Product = ProductFactory<SCSProduct>.Installer.Product
                                };
            _currentStep = Step.None;

            // if the user chose to modify or remove, start from that step instead of the normal msi install flow
            if (Program.Cmd == InstallerFlow.Remove || Program.Cmd == InstallerFlow.Modify)
            {
                // Remove and Modify therefore take the ModifyOrRemove branch on their first
                // GetNextStep. Remove goes to StorageKeyExtraction when Service is installed and
                // to Confirmation otherwise, and Modify goes to Modify.
                _currentStep = Step.ModifyOrRemove;
            }

            Logger.Log(Resources._current_step_initialize);

            if (Program.Cmd == InstallerFlow.Remove)
            {
                // Only installed features get the Remove task, and other features keep theirs.
                // ToArray takes a snapshot before any task is changed.
                Array.ForEach(SCSInstaller.ProductFactory.Installer.Product.Features.Values.Where(f => f.IsInstalled).ToArray(), f => f.Task = InstallerTask.Remove);
            }
            else if (Program.Cmd == InstallerFlow.Upgrade)
            {
                // Likewise, only installed features get the Upgrade task.
                Array.ForEach(SCSInstaller.ProductFactory.Installer.Product.Features.Values.Where(f => f.IsInstalled).ToArray(), f => f.Task = InstallerTask.Upgrade);
            }

            Logger.Log(Resources.remove_all_tasks_if_needed);

            // Each step's view model is created here once, so values entered in a step survive
            // Back and Next.
            stepsMap = new Dictionary<Step, StepViewModel>
{
                   {Step.None, null},  //The first step itself is not visible.                   
                   {Step.Welcome, new WellcomeFormViewModel()},
                   {Step.LicenseAgreement, new LicenseAgreementViewModel(commonData)},
                   {Step.ModifyOrRemove, new RemoveOrModifyViewModel()},
                   {Step.FeaturesSelection, new FeatureSelectViewModel()},
                   {Step.Modify, new ModifyViewModel()},
                   {Step.AuthenticationSettings, new AuthenticationSettingswModel()},
                   {Step.DatabaseSettings, new DatabaseSettingsViewModel()},
                   {Step.DisableService, new DisableServiceViewModel()},
                   {Step.EncryptionSettings, new EncryptionSettingsViewModel()},
                   {Step.StorageKeyExtraction, new StorageKeyExtractionViewModel()},
                   {Step.Confirmation, new ConfirmationViewModel()},
                   {Step.Progress, new ProgressViewModel()},
                   {Step.FinishSuccess, new FinishSuccessViewModel()},
                   {Step.FinishFailure, new FinishFailureViewModel()}
                };


            Logger.Log(Resources.steps_map_initialize);
            // Each non-null view model gets its RaiseShowModal event wired to x_RaiseShowModal,
            // and the null entry for None is skipped.
            Array.ForEach(stepsMap.Values.ToArray(),
                          x => { if (x != null) x.RaiseShowModal += x_RaiseShowModal; });
            Logger.Log(Resources.RaiseShowModal_initialize);
            //init ended.

            Logger.Log(Resources.StepsGenerator_end);
            #region verification
            //If we don't support installation - don't move on with the flow!
            if (!Program.IsInstallSupported)
{
                // An unsupported machine overrides whatever flow was chosen. From None the flow
                // goes to Welcome and then to FinishFailure, and CurrentIsLast reports true
                // throughout.
                Program.Cmd = InstallerFlow.NotSupported;
                _currentStep = Step.None;
            }
            #endregion verification
        }
        
        public override Action OnClosing
        {
            get
            {
                // When the wizard runs from a temporary unpack folder, closing deletes the
                // unpacked files and then the running program. Otherwise closing does nothing
                // here.
                return () =>
                              {
                                  if (InstallationCommons.IsRunningFromTempFolder())
                                  {
                                      InstallationCommons commons = new InstallationCommons();
                                      commons.DeleteUnpackedFiles();
                                      commons.DeleteYourself();
                                  }
                              };
            }
        }
        #endregion

        public override StepViewModel GetCancelStep()
        {
            // Cancel jumps to FinishFailure from any step and records it in the history like any
            // other step.
            _currentStep = Step.FinishFailure;
            Steps.Push(_currentStep);
            return stepsMap[_currentStep];
        }

        public override StepViewModel GetNextStep()
        {
            switch (_currentStep)
            {
                case Step.None:

                    switch (Program.Cmd)
                    {
                        case InstallerFlow.Remove:
                            _currentStep = SCSInstaller.ProductFactory.Installer.Product.Features["Service"].IsInstalled ? Step.StorageKeyExtraction : Step.Confirmation;
                            break;
                        case InstallerFlow.Modify:
                            _currentStep = Step.Modify;
                            break;
                        case InstallerFlow.Upgrade:
                        case InstallerFlow.UpgradeNotSupported:
                        case InstallerFlow.NotSupported:
                            _currentStep = Step.Welcome;
                            break;
                        default:
                            // In a plain install, if any feature is already installed the user is
                            // sent to ModifyOrRemove, and otherwise to Welcome.
                            _currentStep = (SCSInstaller.ProductFactory.Installer.Product.Features.Any(x => x.Value.IsInstalled)) ? Step.ModifyOrRemove : Step.Welcome;
                            break;
                    }
                    break;
                case Step.Welcome:
                    switch (Program.Cmd)
                    {
                        case InstallerFlow.Upgrade:
                            // Program.Cmd is already Upgrade in this case, so this resolves to
                            // AuthenticationSettings when Service is installed and to Confirmation
                            // when it is not.
                            _currentStep = Program.Cmd == InstallerFlow.Upgrade ? SCSInstaller.ProductFactory.Installer.Product.Features["Service"].IsInstalled ? Step.AuthenticationSettings : Step.Confirmation : Step.FeaturesSelection;
                            break;
                        case InstallerFlow.UpgradeNotSupported:
                        case InstallerFlow.NotSupported:
                            // Unsupported runs show only Welcome before ending on the failure
                            // page.
                            _currentStep = Step.FinishFailure;
                            break;
                        default:
                            _currentStep = Step.LicenseAgreement;
                            break;
                    }
                    break;
                case Step.ModifyOrRemove:
                    // For example, Remove with Service installed gives StorageKeyExtraction,
                    // Remove without it gives Confirmation, and any other command gives Modify.
                    _currentStep = Program.Cmd == InstallerFlow.Remove ? SCSInstaller.ProductFactory.Installer.Product.Features["Service"].IsInstalled ? Step.StorageKeyExtraction : Step.Confirmation : Step.Modify;
                    break;
                case Step.LicenseAgreement:
                    // An Upgrade with Service installed asks for its settings again, and an
                    // Upgrade without it confirms directly. Other flows continue to
                    // FeaturesSelection.
                    _currentStep = Program.Cmd == InstallerFlow.Upgrade ? SCSInstaller.ProductFactory.Installer.Product.Features["Service"].IsInstalled ? Step.AuthenticationSettings : Step.Confirmation : Step.FeaturesSelection;
                    break;
                case Step.Modify:
                    //If we are installing service- we need to set the authentication 
                    //and database-settings - if we are uninstalling it, just do it!
                    _currentStep = SCSInstaller.ProductFactory.Installer.Product.Features["Service"].Task == InstallerTask.Install ? Step.AuthenticationSettings : SCSInstaller.ProductFactory.Installer.Product.Features["Service"].IsInstalled && SCSInstaller.ProductFactory.Installer.Product.Features["Service"].Task == InstallerTask.Remove ? Step.StorageKeyExtraction : Step.Confirmation;
                    break;
                case Step.FeaturesSelection:
                    // Only a Service being newly installed needs settings. Otherwise the flow goes
                    // straight to Confirmation.
                    _currentStep = SCSInstaller.ProductFactory.Installer.Product.Features["Service"].Task == InstallerTask.Install ? Step.AuthenticationSettings : Step.Confirmation;
                    break;
                case Step.AuthenticationSettings:
                case Step.DisableService:
                    // Leaving DisableService reruns this same check, so that step repeats while
                    // IsRCSServiceDisabled returns false.
                    if (NeedToDisableService())
                    {
                        _currentStep = Step.DisableService;
                        break;
                    }
                    // The checks run in order. DB mode goes to DatabaseSettings, an upgrade from a
                    // major version above 8 (for example 9.x) skips encryption, and everything
                    // else goes to EncryptionSettings.
                    if (SCSInstaller.ProductFactory.Installer.Product.Features["Service"].CurrentMode.Name == SCSInstallerWizard.Properties.Resources.FeatureSelectServiceDBMode)
                    {
                        _currentStep = Step.DatabaseSettings;
                        break;
                    }
                    if (Program.Cmd == InstallerFlow.Upgrade && SCSInstaller.ProductFactory.Installer.Product.InstalledVersion.Major > 8)
                    {
                        _currentStep = Step.Confirmation;
                        break;
                    }
                    _currentStep = Step.EncryptionSettings;
                    break;
                case Step.DatabaseSettings:
                    // if we are in upgrade mode and standard or we are not upgrading and we already initialized a database
                    if ((Program.Cmd == InstallerFlow.Upgrade && SCSInstaller.ProductFactory.Installer.Product.InstalledVersion.Major > 8)
                        || ((ServiceFeature)SCSInstaller.ProductFactory.Installer.Product.Features["Service"]).DBAltered)
                    {
                        _currentStep = Step.Confirmation;
                        break;
                    }
                    _currentStep = Step.EncryptionSettings;
                    break;
                case Step.EncryptionSettings:
                    _currentStep = Step.Confirmation;
                    break;
                case Step.StorageKeyExtraction:
                    _currentStep = Step.Confirmation;
                    break;
                case Step.Confirmation:
                    _currentStep = Step.Progress;
                    break;
                case Step.Progress:
                    // The product's SuccessfullyInstalled flag picks which finish page follows
                    // Progress.
                    _currentStep = SCSInstaller.ProductFactory.Installer.Product.SuccessfullyInstalled ? Step.FinishSuccess : Step.FinishFailure;
                    break;
                default:
                    // Only a value outside the enum reaches this line, because every named step
                    // has a case.
                    throw new ArgumentOutOfRangeException();
                case Step.FinishSuccess:
                case Step.FinishFailure:
                    // Finish steps have no successor, so the same step is pushed again and
                    // returned.
                    break;
            }
            // Every call pushes a step, even an unchanged one, so the history grows by one entry
            // per call.
            Steps.Push(_currentStep);
            return stepsMap[_currentStep];
        }

        public override StepViewModel GetPrevStep()
        {
            // Removes the current step and returns the one below it. Call this only when
            // HasPreviousStep is true, because Pop on an empty stack throws
            // InvalidOperationException. With a single entry, popping empties the stack and leaves
            // the current step unchanged.
            Steps.Pop();
            _currentStep = Steps.Count > 0 ? Steps.Peek() : _currentStep;
            return stepsMap[_currentStep];
        }


        public override bool HasPreviousStep()
        {
            // At least two entries are needed: the current step and one to go back to.
            return Steps.Count > 1;
        }

        public override bool CurrentIsFirst()
        {
            // Decided from the step alone, not from the history: the first page of either entry
            // path counts as first.
            return _currentStep == Step.Welcome || _currentStep == Step.ModifyOrRemove;
        }

        public override bool CurrentIsLast()
        {
            // Unsupported flows count as last at every step, not only on the finish pages.
            return _currentStep == Step.FinishSuccess || _currentStep == Step.FinishFailure || Program.Cmd == InstallerFlow.NotSupported || Program.Cmd == InstallerFlow.UpgradeNotSupported;
        }

        /// <summary>
        /// Title of the wizard.
        /// </summary>
        public override string Title
        {
            get { return SCSInstallerWizard.Properties.Resources.SCS_installer_Wizard; }
        }


        private bool NeedToDisableService()
        {
            // Disabling is needed unless the service is already disabled.
            if (InstallationCommons.IsRCSServiceDisabled())
            {
                return false;
            }
            return true;
        }

        #region Thank you for using string

        public override bool IsNonDBMode()
        {
            string selectedMode = SCSInstaller.ProductFactory.Installer.Product.Features["Service"].CurrentMode.Name;
            // Returns true only when a mode name is set and it equals the non-DB mode name. A null
            // or empty name, or any other mode, gives false.
            return !(string.IsNullOrEmpty(selectedMode) || selectedMode != SCSInstallerWizard.Properties.Resources.FeatureSelectServiceNonDBMode);
        }

        #endregion
    }
}
