/*
 * View model for a dialog that sends one chosen employee a chat message, with the address given at
 * construction appended on its own line. Send checks that a recipient is selected, then passes the
 * text to the chat message repository with a single person member.
 */
using FenraNix.UI.Annotations;
using Allaren.Data;
using Allaren.Modules.Chat.Data.Entities;
using Allaren.Modules.Chat.Data.Repositories;
using Allaren.Resources;
using Allaren.UI.Attributes;
using Allaren.UI.ViewModels;
using Names = TalteZa.Resources.Names;

namespace Allaren.Modules.Chat.UI.ViewModels
{
    [UIController]
    public class SendEntityLinkByChat : TalteZaVM
    {
        private readonly string _address;
        private string _message;
        private int? _employee;

        [UILayout(0)]
        [UIAllarenDictionary(AllarenDictionaryType.Employee)]
        public int? Employee { get => _employee; set => SetValue(nameof(Employee), ref _employee, value); }

        [UILayout(1), UIString(UIStringType.Textbox, 1, 12)]
        public string Message { get => _message; set => SetValue(nameof(Message), ref _message, value); }

        [UIIcon(typeof(AppIcons), nameof(AppIcons.Ok))]
        public void Send()
        {
            // Without a recipient it throws the localized message before anything is sent.
            if (Employee == null) throw new System.Exception(Names.SendEntityLinkByChat_Send_Nie_wybrano_odbiorcy);
            // Example: message "See this" and address "ABC" give "See this\nABC"; a null Message
            // leaves just a newline before the address.
            var m = $"{Message}\n{_address}";

            var repo = AllarenUnitOfWork.Instance.GetRepository<IChatMessageRepository>();
            repo.Send(new[] { new ConversationMember { Id = Employee.Value, Type = ConversationMemberType.Person } }, m, null);
        }
        public SendEntityLinkByChat(string address)
        {
            this._address = address;
        }
        public override string ToString() => Names.SendEntityLinkByChat_ToString_Wyslij_chatem;
    }
}
