namespace ELMEVEX.Utils
{
    /// <summary>
    /// Types of filter part combinations
    /// </summary>
    public enum FilterPartType
    {
        And,
        AndNot,
        Or
    }
}
