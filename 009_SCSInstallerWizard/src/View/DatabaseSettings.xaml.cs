namespace SCSInstallerWizard.View
{
    /// <summary>
    /// Interaction logic for DatabaseSettings.xaml
    /// </summary>
    public partial class DatabaseSettings : Intel.SCS.WizardUX.View.BaseStepView
    {
        public DatabaseSettings()
        {
            InitializeComponent();
        }
    }
}
