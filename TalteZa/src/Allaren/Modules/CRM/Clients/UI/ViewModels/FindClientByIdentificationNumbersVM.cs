/*
 * Dialog that looks up a client by NIP and/or REGON. Validate and Confirm both require at least
 * one of the two numbers. Confirm runs the repository lookup behind a loading indicator and fills
 * the forename, surname and code on the Client it gets back. It then opens that client in a
 * ClientVM dialog and, once that dialog ends, closes itself with a true result.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Modules.CRM.Clients.Data.Entities;
using Allaren.Modules.CRM.Clients.Data.Repositories;
using Allaren.UI;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.CRM.Clients.UI.ViewModels
{
    [UIController()]
    [UIView(ActiveMemberProperty = nameof(ActiveMember))]
    public class FindClientByIdentificationNumbersVM : TalteZaVM
    {
        private string _nip;
        private string _regon;
        /// <summary>
        /// Named by the view's ActiveMemberProperty; it starts as Nip, so that field is the active
        /// one when the dialog opens.
        /// </summary>
        [UIBrowsable(false)]
        public string ActiveMember { get; set; } = nameof(Nip);

        [UILayout(0)]
        public string Nip
        {
            get => _nip;
            set => SetValue(nameof(Nip), ref _nip, value);
        }

        [UILayout(1)]
        public string Regon
        {
            get => _regon;
            set => SetValue(nameof(Regon), ref _regon, value);
        }

        [DisplayName("Szukaj")]
        [UIIcon(typeof(AppIcons), "Ok")]
        public async Task<IUICommandResult> Confirm()
        {
            // Repeats the check from Validate, so Confirm throws a message instead of querying
            // with two empty values.
            if (string.IsNullOrEmpty(Nip) && string.IsNullOrEmpty(Regon))
            {
                throw new Exception(NetTranslationsHelper._TX("Brak danych do wyszukania"));
            }

            var rep = VendoUnitOfWork.Instance.GetRepository<IClientRepository>();
            var client = await VendoUIManager.ShowActionLoadingAsync(this, async () =>
            {
                return rep.FindByIdentityService(Nip, Regon);
            });

            // A lookup that finds nothing ends the command with an exception carrying a translated
            // message, and the dialog stays open.
            if (client == null)
            {
                throw new Exception(NetTranslationsHelper._TX("Nie znaleziono klienta o podanych danych"));
            }

            // For natural persons and farmers the name is split on single spaces: "A B C" gives
            // forename "A" and surname "B", the third word is dropped, and a one-word name leaves
            // the surname null.
            if (client.ETyp == API.DTO.CRM.KlientTyp.OsobaFizyczna || client.ETyp == API.DTO.CRM.KlientTyp.Rolnik)
            {
                var split = client.Name.Split(' ');
                client.Forename = split.ElementAtOrDefault(0);
                client.Surname = split.ElementAtOrDefault(1);
            }

            // The code is the whole name in upper case, for every client type.
            client.Code = client.Name.ToUpper();
            await VendoUIManager.ShowDialogAsync(await VendoAsyncClassFactory.CreateEntityVM<ClientVM, Client>(client));
            return UICommand.Close(true);
        }

        public override string ToString()
            => NetTranslationsHelper._TX("Dodaj");

        public override void Validate(DataStateBuilder stateBuilder)
        {
            if (string.IsNullOrEmpty(Nip) && string.IsNullOrEmpty(Regon))
            {
                // The error is attached to both fields, so each of them is marked when both are
                // empty.
                stateBuilder.AddError(new[] { nameof(Nip), nameof(Regon) }, NetTranslationsHelper._TX("Przynajmniej jedno pole musi być uzupełnione."));
            }
            base.Validate(stateBuilder);
        }
    }
}
