namespace SCSInstallerWizard.View
{
    /// <summary>
    /// Interaction logic for StorageKeyExtraction.xaml
    /// </summary>
    public partial class StorageKeyExtraction : Intel.SCS.WizardUX.View.BaseStepView
    {
        public StorageKeyExtraction()
        {
            InitializeComponent();
        }
    }
}
