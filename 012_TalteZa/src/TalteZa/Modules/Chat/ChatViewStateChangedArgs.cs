using ELMEVEX.ComponentModel;
using TalteZa.ChangeLog;
using ELMEVEX.Utils;
using TalteZa.Entities;
using TalteZa.Extensions;
using TalteZa.Modules.Chat.Json;
using TalteZa.UI.Commands;
using TalteZa.Modules.Chat.ViewModels;
using TalteZa.Modules.Chat.Models;
using TalteZa.Resources;

namespace TalteZa.Modules.Chat
{
    public class ChatViewStateChangedArgs
    {
        public bool IsOpened { get; set; }
    }
}
