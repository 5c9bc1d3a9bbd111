using System.Reflection;

namespace Allaren.Utils
{
    public static class PropertyInvokeHelperExtensions
    {
        /// <summary>The compiled getter and setter of the property (<see cref="PropertyInvokeHelper.GetOrCreate"/>).</summary>
        public static PropertyInvokeHelper GetOrCreate(this PropertyInfo propertyInfo) => PropertyInvokeHelper.GetOrCreate(propertyInfo);
    }
}
