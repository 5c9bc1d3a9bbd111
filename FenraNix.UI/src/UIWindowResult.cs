/*
 * Holds two values that are fixed at construction: an applied flag and a nullable result.
 */
namespace FenraNix.UI
{
    public class UIWindowResult
    {
        public bool Applied { get; }
        public bool? Result { get; }

        public UIWindowResult(bool applied, bool? result)
        {
            Applied = applied;
            Result = result;
        }
    }
}
