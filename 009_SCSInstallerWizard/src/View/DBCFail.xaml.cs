namespace SCSInstallerWizard.View
{
    /// <summary>
    /// Interaction logic for DBCFail.xaml
    /// </summary>
    public partial class DBCFail : Intel.SCS.WizardUX.View.BaseStepView
    {
        public DBCFail()
        {
            InitializeComponent();
        }
    }
}
