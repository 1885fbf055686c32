namespace SCSInstallerWizard.View
{
    /// <summary>
    /// Interaction logic for Confirmation.xaml
    /// </summary>
    public partial class Confirmation : Intel.SCS.WizardUX.View.BaseStepView
    {
        public Confirmation()
        {
            InitializeComponent();
        }
    }
}
