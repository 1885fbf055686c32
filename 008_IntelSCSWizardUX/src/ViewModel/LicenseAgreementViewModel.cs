/*
 * License step of the wizard: loads the product's license text into its view and blocks moving on
 * until the user accepts. ExecutionDone starts false and follows IsAgree each time the
 * radio-button command runs, and the Next tooltip clears once the user has agreed. ValidateInfo
 * reports success only when IsAgree is true; otherwise it reports an error message and the wizard
 * stays here.
 */
using System.Diagnostics;
using System.Windows.Input;
using Intel.SCS.WizardUX.View;
using Intel.SCSUICommons.Commands;
using Intel.SCS.WizardUX.Properties;

namespace Intel.SCS.WizardUX.ViewModel
{
    public class LicenseAgreementViewModel : StepViewModel
    {

        /// <summary>
        /// Read from the product once at construction, so a later change to Product.License is not
        /// shown.
        /// </summary>
        private readonly string _license;

        private bool _isAgree;

        public bool IsAgree
        {
            get { return _isAgree; }
            set
            {
                _isAgree = value;
                OnPropertyChanged("IsAgree");
            }
        }
        
        public LicenseAgreementViewModel(ViewModelCommonData pData)
            : base("License Agreement")
        {
            _license = pData.Product.License;
            // The view binds to this instance; InitilizeInfo casts StepUserControl back to
            // LicenseAgreement, so it must remain that type.
            StepUserControl = new LicenseAgreement { DataContext = this };
            NextTooltipText = Resources.ConfirmationNextToolTip; 
            ExecutionDone = false;
        }


        /// <summary>
        /// Because of the Conditional attribute, the compiler drops calls to this method unless
        /// DEBUG is defined.
        /// </summary>
        [Conditional("DEBUG")]
        private void AgreeOnDebug()
        {
            IsAgree = true;
            ExecutionDone = true;
        }

        public ICommand RBChecked
        {
            get
            {
                // A new command is built on each get. It copies IsAgree into ExecutionDone, so
                // unchecking the radio button sets ExecutionDone back to false and restores the
                // tooltip.
                return new RelayCommand(o =>
                    {
                        ExecutionDone = IsAgree;
                        setTooltipText();
                        OnPropertyChanged("Step", "ExecutionDone");
                    });
            }
        }

        private void setTooltipText()
        {
            if (ExecutionDone)
            {
                NextTooltipText = null;
            }
            else
            {
                NextTooltipText = Resources.ConfirmationNextToolTip;
            }
            OnPropertyChanged("ShowNextTooltip");
        }

        /// <summary>
        /// Keeps the base result and returns it. The busy message wraps the synchronous license
        /// load, and the tooltip is then set from the current ExecutionDone.
        /// </summary>
        public override bool InitilizeInfo(out string err)
        {
            var result = base.InitilizeInfo(out err);
            ShowModal(true,  Resources.LoadingLicenseAgreement);
            (StepUserControl as LicenseAgreement).LoadLicenseAgreement(_license);
            ShowModal(false, "");
            setTooltipText();
            return result;
        }

        public override string NextButtonText
        {
            get
            {
                return Resources.Next;
            }
        }

        /// <summary>
        /// False with a message makes MainViewModel show an error and stay on this step; true moves
        /// the wizard on.
        /// </summary>
        public override void ValidateInfo(object param)
        {

            if (!IsAgree)
            {
                OnPostActionDone(
                    false,
                    Resources.You_must_accept_license_terms);
                return;
            }
            OnPostActionDone(true, string.Empty);
        }
    }
}
