/*
 * Five roles; without explicit values they number 0 through 4.
 */
namespace DatabaseUtils
{
        public enum SCS_UserRole
        {
            EnterpriseAdministrator,
            Administrator,
            Operator,
            LogViewer,
            ConfigurationClient
        }
}
