namespace SylaVex.DatabaseObjects
{
    /// <summary>
    /// An object that compares its content with another of its kind.
    /// </summary>
    public interface IComparison
    {
        bool IsEqual(IComparison o);
    }
}
