namespace SCSInstallerWizard.View
{
    /// <summary>
    /// Interaction logic for WelcomeForm.xaml
    /// </summary>
    public partial class WelcomeForm : Intel.SCS.WizardUX.View.BaseStepView
    {
        public WelcomeForm()
        {
            InitializeComponent();
        }
    }
}
