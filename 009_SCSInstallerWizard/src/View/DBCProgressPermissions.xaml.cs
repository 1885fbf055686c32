namespace SCSInstallerWizard.View
{
    /// <summary>
    /// Interaction logic for DBCProgressPermissions.xaml
    /// </summary>
    public partial class DBCProgressPermissions : Intel.SCS.WizardUX.View.BaseStepView
    {
        public DBCProgressPermissions()
        {
            InitializeComponent();
        }
    }
}
