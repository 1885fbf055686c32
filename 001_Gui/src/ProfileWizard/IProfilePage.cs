using AMT_SW_GUI;

namespace Gui.ProfileWizard
{
    /// <summary>
    /// A page of the profile wizard, as ProfileWizardForm drives it: it shows (SetData) and takes back
    /// (GetData) its part of the profile.
    /// </summary>
    public interface IProfilePage
    {
        string HelpID { get; }

        string GetPageTitle();

        AMT_BlueLinkLable GetConnectedLinkLabel();

        bool IsEnabled();

        void SetPageFieldsEnabling();

        void SetData();

        bool GetData();

        bool ValidateData();

        void AttemptToLeave();

        IProfilePage GetNextPage(bool isNew);

        IProfilePage GetPreviousPage(bool isNew);

        void KillPage();
    }
}
