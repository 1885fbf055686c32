/*
 * Wizard step for an already-installed product, where the user chooses between modifying and
 * removing it. InitilizeInfo makes Modify the default when no flow is set and briefly shows an
 * unpacking modal. The RBChecked command stores the selected flow in Program.Cmd. ValidateInfo
 * then acts on that flow: on Remove it marks every installed feature for removal, and it rejects
 * the step when no flow is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using Intel.SCS.WizardUX.Model;
using Intel.SCS.WizardUX.ViewModel;
using SCSInstallerWizard.ViewModel;
using SCSInstallerWizard.Model;
using SCSInstallerWizard.Model.BLL;
using SCSInstallerWizard.Model.DAL;
using SCSInstallerWizard.Properties;
using SCSInstallerWizard.View;
using SCSInstallerWizard.View.Infrastructure;
using Intel.SCSUICommons.Commands;

namespace SCSInstallerWizard.ViewModel
{
    public class RemoveOrModifyViewModel : StepViewModel
    {
        public bool IsModifyChecked { get; set; }
        public List<string> PossibleNames { get; set; }

        public RemoveOrModifyViewModel()
            : base(Resources.WelcomeScreenTitle)
        {
            StepUserControl = new RemoveOrModify() { DataContext = this };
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
            bool res = base.InitilizeInfo(out err);

            // Only an unset flow is replaced; a flow that is already set is kept.
            if (Program.Cmd == InstallerFlow.None)
            {
                IsModifyChecked = true;
                Program.Cmd = InstallerFlow.Modify;
            }
            
            OnPropertyChanged("IsModifyChecked");

            ShowModal(true, Resources.UnpackingFiles);

            // free the UI on other thread...so it will show
            Dispatcher uiDispatcher = Dispatcher.CurrentDispatcher;
            // The worker thread hides the modal through the dispatcher captured on the calling
            // thread, so ShowModal runs back on that thread.
            new System.Threading.Thread( () => 
            { 
                ExecutionDone = true; 
                uiDispatcher.Invoke(new Action(() => { ShowModal(false, ""); }));
            }).Start();

            ExecutionDone = true;
            OnPropertyChanged("ExecutionDone");

            return res;
        }

        public ICommand RBChecked
        {
            get
            {
                return new RelayCommand((o) =>
                {
                    // The command parameter must be the name of an InstallerFlow member;
                    // Enum.Parse throws otherwise.
                    Program.Cmd = (InstallerFlow)Enum.Parse(typeof(InstallerFlow), o.ToString());
                    ExecutionDone = true;

                    OnPropertyChanged(new string[] {"Step", "ExecutionDone"});
                });
            }
        }



        public override void ValidateInfo(object param)
        {
            switch (Program.Cmd)
            {
                case InstallerFlow.None:
                    // Reports failure and returns before the success report below.
                    OnPostActionDone(false, string.Empty);
                    return;
                case InstallerFlow.Remove:
                    // ToList snapshots the installed features before their tasks change; features
                    // that are not installed keep their task.
                    foreach (IFeature f in SCSInstaller.ProductFactory.Installer.Product.Features.Values.Where(x => x.IsInstalled).ToList() )
                    {
                        f.Task = InstallerTask.Remove;
                    }

                    break;
                case InstallerFlow.Modify:

                    break;

                default:
                    break;
            }
            OnPostActionDone(true, string.Empty);
        }
    }
}
