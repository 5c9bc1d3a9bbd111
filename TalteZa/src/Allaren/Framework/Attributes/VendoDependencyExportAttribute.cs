using System;

namespace Allaren.Framework.Attributes
{
    /// <summary>
    /// Marks a class as the implementation of a platform service (<see cref="ContractType"/>) that
    /// <see cref="VendoDependencyManager"/> hands out.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class VendoDependencyExportAttribute : Attribute
    {
        public VendoDependencyExportAttribute(Type contractType)
        {
            ContractType = contractType ?? throw new ArgumentNullException(nameof(contractType));
        }

        public Type ContractType { get; }
    }
}
