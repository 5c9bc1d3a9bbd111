using System;
using System.ComponentModel.Composition;
using Allaren.Modules.Documents.Data.Entities;

namespace Allaren.Data.Helpers
{
    /// <summary>
    /// Exports the field states of the documents of a kind (a <see cref="DocumentFieldStatesHelper"/> with a parameterless constructor);
    /// <see cref="DocumentFieldStatesHelper.GetHelperForKind(object, EDocumentKind)"/> gives it to the cards of the Allaren half.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class DocumentFieldStatesHelperExportAttribute : ExportAttribute
    {
        public DocumentFieldStatesHelperExportAttribute(EDocumentKind kind)
            : base(ContractNameOf(kind), typeof(DocumentFieldStatesHelper))
        {
            Kind = kind;
        }

        public EDocumentKind Kind { get; }

        public static string ContractNameOf(EDocumentKind kind) => "DocumentFieldStates." + kind;
    }
}
