/*
 * Null-tolerant name lookup on an IDynamicModel; a null model yields null.
 */
namespace FenraNix.UI.Design
{
    internal static class DynamicModelExtensions
    {
        public static object TryGetValue(this IDynamicModel model, string name)
        {
            return model != null ? model[name] : null;
        }
    }
}
