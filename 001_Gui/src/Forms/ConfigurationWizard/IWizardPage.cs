namespace Gui.Forms.ConfigurationWizard
{
    /// <summary>
    /// A page of the local configuration wizard, as WizardForm drives it.
    /// </summary>
    public interface IWizardPage
    {
        string HelpID { get; }

        string GetPageTitle();

        bool IsEnabled();

        void SetPageFieldsEnabling();

        bool ValidateData();

        bool NextButtonWasClicked();

        /// <summary>
        /// A page whose Next runs Action before moving on.
        /// </summary>
        bool IsActionPage();

        bool Action(out string error);

        bool IsLastPage();

        IWizardPage GetNextPage();

        IWizardPage GetPreviousPage();

        void KillPage();
    }
}
