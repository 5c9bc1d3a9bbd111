using System;
using Allaren.UI.Attributes;
using TalteZa.Modules.CRM.Clients.ViewModels;
using TalteZa.UI.Lists;

namespace TalteZa.Modules.Documents.ViewModels
{
    /// <summary>
    /// The client list editor of a document's buyer: the clients list (<see cref="VendoListType.Clients"/>) in the buyer's context
    /// (<see cref="KlientZapytanieKontekstTryb.DokumentNabywca"/>, the clients the list offers for that role).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UIBuyerClientListAttribute : VendoUIListLookupAttribute
    {
        public KlientZapytanieKontekstTryb ContextType => KlientZapytanieKontekstTryb.DokumentNabywca;

        public UIBuyerClientListAttribute() : base(VendoListType.Clients)
        {
        }

        /// <summary>The clients list the editor opens: the clients of the buyer's context.</summary>
        public override object GetDataSource()
        {
            var clients = new ClientsVM(ContextType) { EnterAction = null };
            clients.SetIsSelectMode(true);
            return clients;
        }
    }
}
