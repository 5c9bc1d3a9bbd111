/*
 * MEF export that registers a marked class under the fixed AllarenController contract name,
 * exported as type object.
 */
using System.ComponentModel.Composition;
using JetBrains.Annotations;

namespace Allaren.Api
{
    [PublicAPI]
    public class AllarenApiControllerExportAttribute : ExportAttribute
    {
        public const string ContractName = "AllarenController";

        public AllarenApiControllerExportAttribute() : base(ContractName, typeof(object))
        {
        }
    }
}
