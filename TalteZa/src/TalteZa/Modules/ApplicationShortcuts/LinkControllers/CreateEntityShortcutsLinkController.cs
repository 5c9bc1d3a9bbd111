/*
 * Handles "/create" links by turning a numeric record type into the card for creating a new
 * document, event, article, order or client. The optional kind is cast to the target's own enum,
 * or to a raw id for events, and a null kind stays null. Clients take no kind.
 */
using ELMEVEX.Utils;
using Allaren.API.DTO;
using Allaren.API.DTO.Magazyn;
using TalteZa.Entities;
using TalteZa.Modules.ApplicationShortcuts.ViewModels;
using TalteZa.Modules.Documents.Logic;
using Allaren.Logic;

namespace TalteZa.Modules.ApplicationShortcuts.LinkControllers
{
    [LinkController("/create")]
    public class CreateEntityShortcutsLinkController : ILinkController
    {
        /// <summary>
        /// Example: a type equal to Dokument with kind 3 opens the create-document card preset to
        /// (EDocumentKind)3. A type matching none of these branches does nothing and raises no
        /// error.
        /// </summary>
        public void ShowNew(int type, int? kind)
        {
            var value = (TypDanychRekordu)type;
            if (value == TypDanychRekordu.Dokument)
                ShowNewDocument(kind);
            else if (value == TypDanychRekordu.Zdarzenie)
                ShowNewEvent(kind);
            else if (value == TypDanychRekordu.Towar)
                ShowNewArticle(kind);
            else if (value == TypDanychRekordu.Zamowienie)
                ShowNewOrder(kind);
            else if (value == TypDanychRekordu.Klient)
                ShowNewClient();
        }

        private void ShowNewDocument(int? kind)
        {
            // default(EDocumentKind?) is null, so a missing kind opens the card with no preset.
            CardManager.ShowCreateDocumentCard(kind.HasValue ? (EDocumentKind)kind : default(EDocumentKind?));
        }

        private void ShowNewArticle(int? kind)
        {
            CardManager.ShowCreateArticleCard(kind.HasValue ? (TowarRodzaj?)kind : null);
        }

        private void ShowNewEvent(int? kindId)
        {
            CardManager.ShowCreateEventCard(kindId: kindId);
        }

        private void ShowNewOrder(int? type)
        {
            CardManager.ShowCreateOrderCard(type.HasValue ? (EOrderType?)type : null);
        }

        private void ShowNewClient()
        {
            CardManager.ShowCreateClientCard();
        }
    }
}
