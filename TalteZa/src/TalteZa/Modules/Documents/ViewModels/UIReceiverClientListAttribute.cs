using System;
using Allaren.UI.Attributes;
using TalteZa.Modules.CRM.Clients.ViewModels;
using TalteZa.UI.Lists;

namespace TalteZa.Modules.Documents.ViewModels
{
    /// <summary>
    /// The client list editor of a document's receiver: the clients list (<see cref="VendoListType.Clients"/>) in the receiver's context
    /// (<see cref="KlientZapytanieKontekstTryb.DokumentOdbiorca"/>, the clients the list offers for that role).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UIReceiverClientListAttribute : VendoUIListLookupAttribute
    {
        private static int? s_clientId;

        public KlientZapytanieKontekstTryb ContextType => KlientZapytanieKontekstTryb.DokumentOdbiorca;

        public UIReceiverClientListAttribute() : base(VendoListType.Clients)
        {
        }

        /// <summary>The clients list the editor opens: the clients of the receiver's context (the receivers of the client given by <see cref="SetClient"/>).</summary>
        public override object GetDataSource()
        {
            var clients = new ClientsVM(ContextType) { EnterAction = null };
            clients.SetIsSelectMode(true);
            clients.SetClient(s_clientId);
            return clients;
        }

        /// <summary>Sets the client (the document's buyer) whose receivers the editor offers.</summary>
        public static void SetClient(int? clientId)
        {
            s_clientId = clientId;
        }
    }
}
