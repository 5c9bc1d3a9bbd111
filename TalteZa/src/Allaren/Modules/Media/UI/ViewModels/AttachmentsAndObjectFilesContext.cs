/*
 * List context that holds a factory for the owning record's info, settable only at initialization.
 */
using System;
using Allaren.Modules.CRM.Events.UI.ViewModels;
using Allaren.UI.EntityUI;

namespace Allaren.Modules.Media.UI.ViewModels
{
    public class AttachmentsAndObjectFilesContext : ListVMContext
    {
        public Func<IRecordInfo> OwnerProvider { get; init; }
    }
}
