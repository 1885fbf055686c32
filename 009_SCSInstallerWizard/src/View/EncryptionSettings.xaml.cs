namespace SCSInstallerWizard.View
{
    /// <summary>
    /// Interaction logic for EncryptionSettings.xaml
    /// </summary>
    public partial class EncryptionSettings : Intel.SCS.WizardUX.View.BaseStepView
    {
        public EncryptionSettings()
        {
            InitializeComponent();
        }
    }
}
