namespace SCSInstallerWizard.View
{
    /// <summary>
    /// Interaction logic for Progress.xaml
    /// </summary>
    public partial class Progress : Intel.SCS.WizardUX.View.BaseStepView
    {
        public Progress()
        {
            InitializeComponent();
        }
    }
}
