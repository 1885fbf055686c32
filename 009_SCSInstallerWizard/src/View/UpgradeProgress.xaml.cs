namespace SCSInstallerWizard.View
{
    /// <summary>
    /// Interaction logic for UpgradeProgress.xaml
    /// </summary>
    public partial class UpgradeProgress : Intel.SCS.WizardUX.View.BaseStepView
    {
        public UpgradeProgress()
        {
            InitializeComponent();
        }
    }
}
