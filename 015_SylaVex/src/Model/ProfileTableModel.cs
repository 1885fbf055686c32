using SylaVex.Controls;

namespace SylaVex.Model
{
    /// <summary>
    /// What the profiles of the service are set with, and whether the service answers.
    /// </summary>
    public class ProfileTableModel
    {
        public enum SetOperation
        {
            ADD,
            EDIT,
            CLONE
        }

        public static bool Ping(out string error)
        {
            return WMIManager.EditorMeForStatus.Ping(out error);
        }
    }
}
