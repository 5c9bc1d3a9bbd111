/*
 * Presents a chat member for display by reading its ID and name from the wrapped identity on each
 * access, alongside an active flag fixed at construction.
 */
using System;
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Allaren.Modules.Chat.Logic.VPhone.Identities;
using Allaren.UI.ViewModels;

namespace VPhone.ViewModels
{
    public class ChatMemberViewModel : VendoViewModelBase
    {
        public ChatUserIdentity Identity { get; }
        public String FullID => this.Identity.FullId;

        [DisplayName("Nazwa")]
        [UILayout(14)]
        public String DisplayName => this.Identity.DisplayName;

        [DisplayName("Aktywny")]
        [UILayout(17)]
        public Boolean IsActive { get; }
        /// <summary>
        /// Always false, so the active flag cannot be edited from the view.
        /// </summary>
        public Boolean IsActiveCanWrite => false;


        public ChatMemberViewModel(ChatUserIdentity identity, bool isActive)
        {
            this.Identity = identity;
            this.IsActive = isActive;
        }


        [DisplayName("Zamknij")]
        public void Close()
        {
        }
        /// <summary>
        /// Uses the identity's current display name as the member's string form.
        /// </summary>
        public override String ToString()
        {
            return this.DisplayName;
        }
    }
}
