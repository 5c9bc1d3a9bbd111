using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Framework;

namespace Allaren.Modules.Chat.UI.ViewModels
{
    /// <summary>
    /// The chat page of a record (a document's "Chat" page): sends the record's link (vendo://tid/type:id, the address
    /// its card gives) by chat, through <see cref="SendEntityLinkByChat"/>.
    /// </summary>
    [UIController]
    public class ObjectChatVM : TalteZaVM, IInitializeAsync, IInitializeAsyncWithInitialParameters
    {
        private TypDanychRekordu _dataType;
        private int _recordId;

        [UILayout(0), UILabel(Show = false)]
        public SendEntityLinkByChat Send { get; private set; }

        public void SetInitializationParameters(TypDanychRekordu dataType, int recordId)
        {
            _dataType = dataType;
            _recordId = recordId;
        }

        public Task InitializeAsync()
        {
            Send = new SendEntityLinkByChat("vendo://tid/" + (int)_dataType + ":" + _recordId);
            SetChild(Send, true);
            return Task.CompletedTask;
        }

        public override string ToString() => Send?.ToString() ?? "Chat";
    }
}
