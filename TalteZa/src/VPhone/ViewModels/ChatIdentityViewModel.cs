/*
 * Carries a chat identity's name, a record link and an optional active flag for display. The flag
 * is nullable so the view can tell a missing value apart from an inactive identity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Allaren.Modules.Chat.Logic.VPhone;
using Allaren.UI.EntityUI;
using Allaren.UI.ViewModels;

namespace VPhone.ViewModels
{
    public class ChatIdentityViewModel : VendoViewModelBase
    {
        private bool? _isActive;
        private (int FileId, ChatExternalSenderDataType ImageType)? _externalSender;

        [DisplayName("Nazwa")]
        [UILayout(19)]
        public String DisplayName { get; }
        public IRecordInfo DisplayNameLink { get; }

        [DisplayName("Aktywny")]
        [UILayout(25)]
        public bool IsActive => this._isActive.GetValueOrDefault();

        /// <summary>
        /// False when no activity value was given, letting the view leave the active field unread
        /// instead of showing false.
        /// </summary>
        public Boolean IsActiveCanRead => this._isActive != null;


        public ChatIdentityViewModel(String name, Boolean? isActive, IRecordInfo link)
        {
            this.DisplayName = name;
            this._isActive = isActive;
            this.DisplayNameLink = link;
        }


        public override String ToString()
        {
            return this.DisplayName;
        }
    }
}
