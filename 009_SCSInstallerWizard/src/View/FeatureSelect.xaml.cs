namespace SCSInstallerWizard.View
{
    /// <summary>
    /// Interaction logic for FeatureSelect.xaml
    /// </summary>
    public partial class FeatureSelect : Intel.SCS.WizardUX.View.BaseStepView
    {
        public FeatureSelect()
        {
            InitializeComponent();
        }
    }
}
