namespace SylaVex.Utils
{
    /// <summary>
    /// The outcome of reading a USB record.
    /// </summary>
    public enum UsbStatus
    {
        ok,
        error
    }
}
