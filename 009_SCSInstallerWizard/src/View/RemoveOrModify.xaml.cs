namespace SCSInstallerWizard.View
{
    /// <summary>
    /// Interaction logic for RemoveOrModify.xaml
    /// </summary>
    public partial class RemoveOrModify : Intel.SCS.WizardUX.View.BaseStepView
    {
        public RemoveOrModify()
        {
            InitializeComponent();
        }
    }
}
