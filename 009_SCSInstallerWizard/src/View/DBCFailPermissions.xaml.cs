namespace SCSInstallerWizard.View
{
    /// <summary>
    /// Interaction logic for DBCFailPermissions.xaml
    /// </summary>
    public partial class DBCFailPermissions : Intel.SCS.WizardUX.View.BaseStepView
    {
        public DBCFailPermissions()
        {
            InitializeComponent();
        }
    }
}
