namespace SCSInstallerWizard.View
{
    /// <summary>
    /// Interaction logic for AuthenticationSettings.xaml
    /// </summary>
    public partial class AuthenticationSettings : Intel.SCS.WizardUX.View.BaseStepView
    {
        public AuthenticationSettings()
        {
            InitializeComponent();
        }
    }
}
