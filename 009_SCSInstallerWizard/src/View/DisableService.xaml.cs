namespace SCSInstallerWizard.View
{
    /// <summary>
    /// Interaction logic for DisableService.xaml
    /// </summary>
    public partial class DisableService : Intel.SCS.WizardUX.View.BaseStepView
    {
        public DisableService()
        {
            InitializeComponent();
        }
    }
}
