namespace SCSInstallerWizard.View
{
    /// <summary>
    /// Interaction logic for DBCProgress.xaml
    /// </summary>
    public partial class DBCProgress : Intel.SCS.WizardUX.View.BaseStepView
    {
        public DBCProgress()
        {
            InitializeComponent();
        }
    }
}
