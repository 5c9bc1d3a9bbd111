/*
 * Chooses how to print an entity and runs that choice. On iOS it always prints online, when
 * offline it always hands the entity to MobilePrintingManager, and otherwise it asks the user for
 * a PrintMode. Online printing asks the API for an export of the entity and then opens the file or
 * attaches it to an email. That happens in two delegates passed to a progress window: the first
 * fills locals that the second reads.
 */
using TalteZa.Entities;
using Vendo.API.DTO;
using Allaren.Logic;
using Allaren.UI;
using TalteZa.Device;
using TalteZa.Resources;
using TalteZa.UI.ViewModels;
using Vendo.API.DTO.Media.Wydruki;
using Allaren.Framework;
using System;
using System.Linq;
using ELMEVEX;
using TalteZa.Data;

namespace TalteZa.Printing
{
    public static class PrintingManager
    {
        public static void PrintEntity(ILogicEntity entity)
        {
            ELMEVEX.Utils.Guard.ArgumentNotNull(entity, nameof(entity));

            // The iOS check comes before the online check, so iOS never falls back to mobile
            // printing, even when offline.
            if (AppContext.IsIos)
            {
                PrintOnline(entity, false);

                return;
            }

            if (!AppContext.IsOnline)
            {
                MobilePrintingManager.Print(entity);

                return;
            }

            object[] excludedValues = null;

            if (AppContext.IsIos) // Print is not supported for ios
            {
                excludedValues = new object[] { PrintMode.Mobile };
            }

            VendoUIManager.ShowSelectDialog(new EnumDictionaryVM(typeof(PrintMode), false, excludeItems: excludedValues), selectedPrintMode =>
                    {
                        // A null result means the dialog closed with no choice, so nothing prints.
                        if (selectedPrintMode == null)
                            return;

                        // The focused row's Key holds the enum value. If FocusedItem is not a
                        // DisplayVM, the `as` cast yields null and the `.Key` access throws.
                        PrintMode printMode = (PrintMode)(selectedPrintMode.FocusedItem as Allaren.UI.ViewModels.DisplayVM).Key;

                        // Pdf, HtmlPrintOnPrinter and PdfWithEmail all use the online export, and
                        // only PdfWithEmail sends email. Any other mode prints on the device.
                        if (printMode == PrintMode.Pdf || printMode == PrintMode.HtmlPrintOnPrinter || printMode == PrintMode.PdfWithEmail)
                        {
                            PrintOnline(entity, printMode == PrintMode.PdfWithEmail);
                        }
                        else
                        {
                            MobilePrintingManager.Print(entity);
                        }
                    }
                );
        }

        public static bool CanPrintEntityBase(ILogicEntity entity)
        {
            // This mirrors PrintEntity: iOS can only print online, so an entity must pass
            // IsInVendo there, while other platforms only need IsCreated.
            if (AppContext.IsIos)
            {
                return entity.IsInVendo();
            }

            return entity.IsCreated();
        }

        #region Private methods

        private static void PrintOnline(ILogicEntity entity, bool sendViaEmail)
        {
            // These three locals are shared by the two delegates. The second delegate expects the
            // first to have finished and filled them.
            WydrukEksportWynikDTO result = null;
            string[] emails = null;
            string content = null;

            VendoUIManager.ShowProgressWindow(null, Names.DownloadingPrint,
            () =>
                {
                    WydrukEksportDTO dto = new WydrukEksportDTO
                    {
                        ObiektTID = new TIDDTO
                        {
                            ID = entity.Id.Value,
                            DataType = entity.GetDataType()
                        }
                    };

                    result = ProfileManager.Instance.Api.VendoUserContext.MediaWydruki.Eksport(dto);

                    if (sendViaEmail)
                    {
                        // Addresses and body text are gathered only for a Document with a buyer or
                        // receiver client. In every other case emails and content stay null when
                        // the message is built.
                        if (entity is Document doc && (doc.BuyerClientId.HasValue || doc.ReceiverClientId.HasValue))
                        {
                            // If buyer and receiver are the same client, the id appears twice in
                            // this array.
                            int[] clientIds = new[] { doc.BuyerClientId, doc.ReceiverClientId }
                                .Where(x => x.HasValue).Select(x => x.Value).ToArray();
                            emails = UnitOfWork.Instance.EmailAddressRepository.GetList(TypDanychRekordu.Klient, clientIds)
                                .Select(x => x.Address).ToArray();
                            content = doc.Description;
                        }
                    }
                },

            async () =>
            {
                try
                {
                    // The attachment or file name is the entity's text run through ToIdentifier,
                    // with ".pdf" appended.
                    string fileIdentity = $"{entity.ToString().ToIdentifier()}.pdf";

                    if (!sendViaEmail)
                        await VendoDependencyManager.Get<IMediaService>().Open(result.Zawartosc, fileIdentity);
                    else
                        await VendoDependencyManager.Get<ICommunicationService>().SendEmail(x =>
                        {
                            x.Subject = entity.ToString();
                            x.Content = content;
                            x.Emails = emails;
                            x.AddAttachment(result.Zawartosc, fileIdentity);
                        });
                }
                catch (Exception ex)
                {
                    UIManager.ShowException(null, ex);
                }
            });
        }

        #endregion Private methods
    }
}
