/*
 * Builds the database-creator wizard's step graph. Each state object gets the same DBCCommonData
 * instance, so a result written by one step is what the next transition reads. The table maps each
 * step to a function that picks the following step, and the two progress steps branch on
 * data.ReturnValue. The finish step has no entry, and the completed table is handed to the base
 * class through Init.
 */
using System.Collections.Generic;
using Intel.SCS.WizardUX.Model;
using Intel.SCS.WizardUX.ViewModel;
using SCSInstallerWizard.Model;
using SCSInstallerWizard.Model.DAL;
using SCSInstallerWizard.Properties;
using SCSInstallerWizard.ViewModel.DBCreator;
using SCSInstallerWizard.ViewModel.DBCreator.States;

namespace SCSInstallerWizard.ViewModel.Flow_Logic
{
    public class DBCStepsGenerator : StepsGeneratorBase
    {
        public override string Title
        {
            get { return Resources.SCS_installer_Wizard; }
        }

        public DBCStepsGenerator()
        {
            var data = new DBCCommonData { Product = ProductFactory<SCSProduct>.Installer.Product };
            var stepWelcome = new WelcomeState(data);
            var stepProgress = new ProgressState(data);
            var stepFailPermissions = new FailPermissionsState(data);
            var stepFail = new FailState(data);
            var stepProgressPermissions = new ProgressPermissionsState(data);
            var stepFinish = new FinishState(data);

            // The next step is worked out only when the function runs, not when the table is
            // built, so each progress step reads ReturnValue as the progress step left it.
            // Stepping past a failure page goes back to the matching progress step, so the user
            // can retry.
            var table = new Dictionary<StepViewModel, System.Func<StepViewModel>>
            {
                    {stepWelcome, () => stepProgress},                    
                    {
                        stepProgress, () => 
                        {
                            if (data.ReturnValue == DBCCommonData.RetVal.Success)
                            {
                                return stepFinish;
                            }
                            else if (data.ReturnValue == DBCCommonData.RetVal.Failed)
                            {
                                return stepFail;
                            }
                            else if (data.ReturnValue == DBCCommonData.RetVal.FailedByPermissions)
                            {
                                return stepFailPermissions;
                            }
                            // A ReturnValue other than Success, Failed or FailedByPermissions
                            // gives no next step from the ordinary progress step.
                            return null;
                        }
                    },                    
                    {stepFail  , () => stepProgress},
                    {stepFailPermissions, () => stepProgressPermissions},
                    {
                        stepProgressPermissions, () =>
                        {
                            if (data.ReturnValue == DBCCommonData.RetVal.Success)
                            {
                                return stepFinish;
                            }
                            else if (data.ReturnValue == DBCCommonData.RetVal.FailedByPermissions)
                            {
                                return stepFailPermissions;
                            }
                            // Unlike the ordinary progress step, any value other than Success or
                            // FailedByPermissions (Failed included) leads to the general failure
                            // step.
                            return stepFail;
                        }
                    }
            };

            Init(table);
        }
    }
}
