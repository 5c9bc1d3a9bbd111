/*
 * Page that hosts one EventsVM list. One of the two SetInitializationParameters overloads must run
 * before InitializeAsync; the parameterless constructor is marked obsolete as an error, so
 * instances come from VendoAsyncClassFactory. InitializeAsync picks the list setup from EventKind
 * first and otherwise from ListKind, then makes the list a child page and adopts its view instance
 * id. The page caption and the address "tab" argument are derived from the same two values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Allaren.Framework;
using Allaren.Modules.CRM.Events.UI.Controllers;
using FenraNix.UI.Annotations;
using Allaren.UI.Controllers;
using Allaren.Data;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    [UIController(typeof(EventsPageController))]
    public class EventsPageVM : VendoPageVM, IInitializeAsync, IInitializeAsyncWithInitialParameters
    {
        public override bool Available => PageAvailable;

        [Obsolete("Initalize using VendoAsyncClassFactory", true)]
        public EventsPageVM()
        {
        }

        /// <summary>
        /// Access depends only on VendoPermissionManager.CanAccessEventsPages, and Available
        /// returns the same value.
        /// </summary>
        internal static bool PageAvailable => VendoPermissionManager.CanAccessEventsPages;

        public EventsListKind? ListKind { get; private set; }
        public int? EventKind { get; private set; }
        public bool ParametersInitializationDone { get; private set; }

        [UILayout(24)]
        [DisplayName("Zdarzenia")]
        public ListVM Events { get; private set; }

        public override ListVM GetActiveList()
        {
            return Events;
        }

        public override TalteZaPageType PageType => TalteZaPageType.Events;

        public override string ToString()
        {
            // For Mine, Commisioned or a specific kind, the list builds the caption around
            // AdditionalCaption. If the active list is not an EventsVM, or its caption is null,
            // the default title is used. For Priorities, or when nothing is set, it uses the first
            // non-empty of AdditionalCaption and the default title.
            if (ListKind == EventsListKind.Mine ||
                ListKind == EventsListKind.Commisioned ||
                EventKind != null)
                return (GetActiveList() as EventsVM)?.ToString(AdditionalCaption) ?? "Zdarzenia"._TX();

            return VendoDataHelper.FirstNotNullOrEmpty(AdditionalCaption, "Zdarzenia"._TX());
        }

        public async Task InitializeAsync()
        {
            // A kind filter uses the same two flags as Mine and passes a one-element kind array,
            // e.g. kind 5 gives new[] { 5 }.
            if (EventKind != null)
                Events = await VendoAsyncClassFactory.Create<EventsVM>(async x => { await x.SetInitializationParameters(this, null, null, true, false, new[] { EventKind.Value }); });
            else
            {
                // Mine and Commisioned differ only in the fifth argument, and Priorities passes
                // false as the fourth. A null ListKind reaches default and throws, which happens
                // when InitializeAsync runs without any prior SetInitializationParameters call.
                switch (ListKind)
                {
                    case EventsListKind.Mine:
                        Events = await VendoAsyncClassFactory.Create<EventsVM>(async x =>
                        {
                            await x.SetInitializationParameters(this, null, null, true, false, null);
                            x.Title = "Zdarzenia"._TX() + " - " + "Zdarzenia"._TX();
                        });
                        break;
                    case EventsListKind.Commisioned:
                        Events = await VendoAsyncClassFactory.Create<EventsVM>(async x =>
                        {
                            await x.SetInitializationParameters(this, null, null, true, true, null);
                            x.Title = "Zdarzenia"._TX() + " - " + "Zdarzenia"._TX();
                        });
                        break;
                    case EventsListKind.Priorities:
                        Events = await VendoAsyncClassFactory.Create<EventsVM>(async x =>
                        {
                            await x.SetInitializationParameters(this, null, null, false, false, null);
                            x.Title = "Zdarzenia"._TX() + " - " + "Zdarzenia - Priorytety"._TX();
                        });
                        break;
                    default: throw new NotSupportedException();
                }
            }

            // Needs Events to be assigned first; every branch above either assigns it or throws.
            ViewInstanceId = Events.ViewInstanceId;
            SetChild(Events, true);
        }

        /// <summary>
        /// Sets only ListKind and leaves any EventKind set earlier in place.
        /// </summary>
        public void SetInitializationParameters(EventsListKind kind)
        {
            ListKind = kind;
            ParametersInitializationDone = true;
        }

        /// <summary>
        /// Sets only EventKind. InitializeAsync checks it before ListKind.
        /// </summary>
        public void SetInitializationParameters(int eventKind)
        {
            EventKind = eventKind;
            ParametersInitializationDone = true;
        }

        protected override void AddAddressArguments(IDictionary<string, string> arguments)
        {
            base.AddAddressArguments(arguments);
            // ListKind is checked first here, so Mine gives tab=Mine, while kind 5 with no
            // ListKind gives tab=5.
            if (ListKind != null)
                arguments["tab"] = ListKind.ToString();
            else if (EventKind != null)
                arguments["tab"] = EventKind.ToString();
        }
    }
}
