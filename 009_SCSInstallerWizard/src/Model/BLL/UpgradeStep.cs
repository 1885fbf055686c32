/*
 * Holds one upgrade step for a bound view: its name, whether it is a service step, and a status
 * that moves from Pending to InProgress through Start and then to Done through Finish. Each move
 * raises PropertyChanged for StatusImageSource, so bound images reload. Status itself raises no
 * change notification.
 */
using System.ComponentModel;

namespace SCSInstallerWizard.Model.BLL
{
    public class UpgradeStep : INotifyPropertyChanged
    {
        public enum eStatus
        {
            Pending,
            InProgress,
            Done
        }

        public UpgradeStep.eStatus Status { get; private set; }
        /// <summary>
        /// Maps the status to a relative image path; Pending, and any other value, shows the bullet
        /// image.
        /// </summary>
        public string StatusImageSource
        {
            get
            {
                switch (Status)
                {
                    case (UpgradeStep.eStatus.InProgress): return "../../Images/scs_panes_right2.png";
                    case (UpgradeStep.eStatus.Done): return "../../Images/vi.png";
                    case (UpgradeStep.eStatus.Pending):
                    default: return "../../Images/bullet.png";
                }
            }
        }
        public bool IsServiceStep
        {
            get; private set;
        }
        public string StepName
        {
            get; private set;
        }

        public void Start()
        {
            this.Status = UpgradeStep.eStatus.InProgress;
            this.OnPropertyChanged("StatusImageSource");
        }

        public void Finish()
        {
            this.Status = UpgradeStep.eStatus.Done;
            this.OnPropertyChanged("StatusImageSource");
        }


        /// <summary>
        /// A new step always starts as Pending.
        /// </summary>
        public UpgradeStep(bool isServiceStep, string stepName)
        {
            this.Status = UpgradeStep.eStatus.Pending;
            this.IsServiceStep = isServiceStep;
            this.StepName = stepName;
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                this.PropertyChanged(this, e);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
