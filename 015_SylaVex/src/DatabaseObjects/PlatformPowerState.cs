namespace SylaVex.DatabaseObjects
{
    /// <summary>
    /// The power states in which the firmware is on; the values are the ones sent to the service.
    /// </summary>
    public enum PlatformPowerState
    {
        S0_ONLY = 0,
        ALWAYS_ON = 5
    }
}
