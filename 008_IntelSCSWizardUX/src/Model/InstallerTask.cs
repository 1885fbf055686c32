namespace Intel.SCS.WizardUX.Model
{
    public enum InstallerTask
    {
        /// <summary>
        /// Zero, so default(InstallerTask) and unset fields mean Preserve.
        /// </summary>
        Preserve = 0,
        /// <summary>
        /// No change to the feature: the same as Preserve.
        /// </summary>
        None = Preserve,
        Install = 1,
        ReInstall = 2,
        Remove = 3,
        Change = 4,
        Upgrade = 5
    }
}
