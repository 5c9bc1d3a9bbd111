using TalteZa.Entities;
using TalteZa.Resources;

namespace TalteZa.UI.ViewModels
{
    public class LogicEntityElementVM<T> : TalteZaVM where T : class, ILogicEntity
    {
        internal new virtual T Model => (Parent as LogicEntityElementVM<T>)?.Model ?? (Parent as Allaren.UI.ViewModels.EntityVM<T>)?.Model;
        internal MobileRecord MobileRecord => (Parent as LogicEntityElementVM<T>)?.MobileRecord ?? (Parent as LogicEntityVM<T>)?.MobileRecord;

        internal bool IsRecordBlocked => (Parent as LogicEntityElementVM<T>)?.IsRecordBlocked ?? (Parent as LogicEntityVM<T>)?.IsRecordBlocked ?? false;
    }
}
