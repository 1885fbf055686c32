namespace SCSInstallerWizard.View
{
    /// <summary>
    /// Interaction logic for DBCFinish.xaml
    /// </summary>
    public partial class DBCFinish : Intel.SCS.WizardUX.View.BaseStepView
    {
        public DBCFinish()
        {
            InitializeComponent();
        }
    }
}
