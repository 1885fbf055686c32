namespace SCSInstallerWizard.View
{
    /// <summary>
    /// Interaction logic for Modify.xaml
    /// </summary>
    public partial class Modify : Intel.SCS.WizardUX.View.BaseStepView
    {
        public Modify()
        {
            InitializeComponent();
        }
    }
}
