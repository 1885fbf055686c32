namespace SCSInstallerWizard.View
{
    /// <summary>
    /// Interaction logic for FinishSuccess.xaml
    /// </summary>
    public partial class FinishSuccess : Intel.SCS.WizardUX.View.BaseStepView
    {
        public FinishSuccess()
        {
            InitializeComponent();
        }
    }
}
