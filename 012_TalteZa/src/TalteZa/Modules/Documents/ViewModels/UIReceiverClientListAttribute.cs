using System;
using Allaren.UI.Attributes;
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
        public KlientZapytanieKontekstTryb ContextType => KlientZapytanieKontekstTryb.DokumentOdbiorca;

        public UIReceiverClientListAttribute() : base(VendoListType.Clients)
        {
        }
    }
}
