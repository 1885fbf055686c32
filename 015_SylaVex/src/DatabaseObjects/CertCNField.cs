namespace SylaVex.DatabaseObjects
{
    /// <summary>
    /// The fields that make up the common name (CN) of a generated certificate; the order is the one that lists show.
    /// </summary>
    public enum CertCNField
    {
        FQDN,
        HOSTNAME,
        DN,
        UPN,
        SPN,
        SAM_ACCT,
        UUID,
        CONTENT_GEN_IDENTOTY_SERVICE_FQDN,
        CONTENT_GEN_IDENTOTY_SERVICE
    }
}
