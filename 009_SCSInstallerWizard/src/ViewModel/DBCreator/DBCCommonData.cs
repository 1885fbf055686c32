/*
 * Holds the state the database-creation wizard steps share: the result of the last attempt, its
 * error text and number, and a create flag.
 */
namespace SCSInstallerWizard.ViewModel.DBCreator
{
    internal class DBCCommonData : Intel.SCS.WizardUX.ViewModel.ViewModelCommonData
    {
        internal enum RetVal { Success = 0, Failed = 1, FailedByPermissions = 2 }
        public string ErrorMessage { get; set; }
        public int ErrorNumber { get; set; }
        public RetVal ReturnValue { get; set; }
        public bool CreateEnabled { get; set; }
    }
}
