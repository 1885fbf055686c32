namespace SCSInstallerWizard.View
{
    /// <summary>
    /// Interaction logic for FinishFailure.xaml
    /// </summary>
    public partial class FinishFailure : Intel.SCS.WizardUX.View.BaseStepView
    {
        public FinishFailure()
        {
            InitializeComponent();
        }
    }
}
