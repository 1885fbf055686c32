namespace SCSInstallerWizard.View
{
    /// <summary>
    /// Interaction logic for DBCWelcome.xaml
    /// </summary>
    public partial class DBCWelcome : Intel.SCS.WizardUX.View.BaseStepView
    {
        public DBCWelcome()
        {
            InitializeComponent();
        }
    }
}
