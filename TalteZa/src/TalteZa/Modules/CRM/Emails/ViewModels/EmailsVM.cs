/*
 * Provides one mail list for a single mail type. It loads items through the event repository with
 * the current filter and opens an event card when an item is entered. The nested filter view model
 * edits an email list filter model: a date range and three status flags. Clearing the filter
 * leaves only in-realization items.
 */
using System;
using ELMEVEX.UI.Attributes;
using ELMEVEX.UI;
using Allaren.Collections.ObjectModel;
using Allaren.UI.ViewModels;
using ELMEVEX;
using TalteZa.Models.CRM;
using TalteZa.Modules.CRM.Emails.Controllers;
using TalteZa.Entities;
using Allaren.Data.Repositories;
using TalteZa.Data.Repositories;
using TalteZa.Data.Settings;

namespace TalteZa.Modules.CRM.Emails.ViewModels
{
    [UIController(typeof(EmailsController))]
    public class EmailsVM : ListVM
    {
        EMailType m_type;

        public EmailsVM(EMailType type)
            : base(true)
        {
            // The type goes into metadata under the Type name as well as into the field. The
            // loader lambda reads the field each time it runs.
            Metadata.SetValue(nameof(Type), type);
            m_type = type;
            // The filter is read when the loader runs, not here, so the filter assigned two lines
            // below is the one used. When the filter is missing or holds another model type, null
            // is passed instead.
            Items = new ReportSource<EmailListItemModel, EmailListItemVM>(x => Data.UnitOfWork.Instance.EventRepository.GetEmailList(m_type, x, (Filter?.Filter as EmailListFilter)), x => new EmailListItemVM(x), 100);
            // Opens the event card for the focused key, and the list is refreshed only when the
            // card's callback value is not null.
            EnterAction = () => Modules.Documents.Logic.CardManager.ShowCard<Entities.Event>(FocusedItemKey, x => x.WhenNotNull(Refresh));
            Filter = new FilterVM();
        }

        public override string ToString()
        {
            switch (m_type)
            {
                case EMailType.Inbox:
                    return Resources.Names.Inbox;

                case EMailType.Outbox:
                    return Resources.Names.Outbox;

                default:
                    return Resources.Names.Mail;
            }
        }

        class FilterVM : Lite.UI.ViewModels.FilterVM<EmailListFilter>
        {
            public FilterVM()
                : base("EmailFilter")
            {

            }

            /// <summary>
            /// The flag defers building the range until first read, so it reflects the model's
            /// start and end at that moment rather than at construction.
            /// </summary>
            bool _periodInitialized;
            DateTimeRange _period;
            [UILayout(0)]
            public DateTimeRange Period
            {
                get
                {
                    if (!_periodInitialized)
                    {
                        _period = new DateTimeRange(Model.Start, Model.End);
                        _periodInitialized = true;
                    }

                    return _period;
                }
                set
                {
                    // The model changes only when SetValue reports a new value. The interval
                    // computed from the range, not the range itself, supplies the start and end
                    // written to the model.
                    if (SetValue(nameof(Period), ref _period, value))
                    {
                        var interval = _period.GetInterval();
                        Model.Start = interval.Start;
                        Model.End = interval.End;
                    }
                }
            }
            [UILayout(1)]
            public bool InRealization { get => Model.InRealization; set => SetValue(nameof(InRealization), () => Model.InRealization, x => Model.InRealization = x, value); }
            [UILayout(2)]
            public bool Executed { get => Model.Executed; set => SetValue(nameof(Executed), () => Model.Executed, x => Model.Executed = x, value); }
            [UILayout(3)]
            public bool Canceled { get => Model.Canceled; set => SetValue(nameof(Canceled), () => Model.Canceled, x => Model.Canceled = x, value); }

            protected override void ClearCore()
            {
                // Reset goes through the property setters, so each flag is updated via SetValue.
                InRealization = true;
                Executed = false;
                Canceled = false;
            }
        }
    }
}
