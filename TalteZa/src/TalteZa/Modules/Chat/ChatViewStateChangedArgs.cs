/*
 * Carries a single IsOpened flag describing the chat view's state.
 */
using ELMEVEX.ComponentModel;
using ELMEVEX.Utils;
using TalteZa.Entities;
using TalteZa.Modules.Chat.ViewModels;
using TalteZa.Resources;

namespace TalteZa.Modules.Chat
{
    public class ChatViewStateChangedArgs
    {
        public bool IsOpened { get; set; }
    }
}
