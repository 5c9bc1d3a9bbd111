/*
 * Lists the user's current work item, if any, followed by the recent activities kept by
 * UserActivitiesManager, both filtered by the search text. Enter opens the focused entry's card.
 * The list reloads whenever the activity history or the current work changes, with each reload
 * posted through UIManager.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.UI.Attributes;
using ELMEVEX.Utils;
using Allaren.Collections.ObjectModel;
using TalteZa.Modules.CRM.Events.Data;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.UserActivities.Controllers;
using TalteZa.UI.Lists;
using Allaren.UI.ViewModels;
using Allaren.UI;

namespace TalteZa.Modules.UserActivities.ViewModels
{
    [UIController(typeof(UserActivitiesController))]
    public class UserActivitiesVM : ListVM
    {
        protected UserActivityItemVM FocusedActivity => FocusedItem as UserActivityItemVM;

        public UserActivitiesVM() : base(autoSearch: true)
        {
            Items = new ReportSource<UserActivityItem, UserActivityItemVM>(x =>
            {
                var items = new List<UserActivityItem>();

                var work = WorkManager.Current;
                if(work != null)
                {
                    // The lookup is waited on synchronously; a null result leaves the current-work
                    // row out, and the true flag makes its row display in blue.
                    var w = ListLookupManager.Lookup(work.DataType, work.ID).GetAwaiter().GetResult();
                    if (w != null)
                        items.Add(new UserActivityItem(work.DataType, work.ID, $"Aktualna praca: {w.DisplayName}", true));
                }

                items.AddRange(from a in UserActivitiesManager.Current.Activities
                               where FilterBuildHelper.CreateFilter(x ?? string.Empty, true).Invoke(a.Item3 ?? "")
                               select new UserActivityItem(a));

                return items;

            }, x => new UserActivityItemVM(x));

            EnterAction = () =>
            {
                if (FocusedActivity != null)
                    CardManager.ShowCard(FocusedActivity.Type, FocusedActivity.Id);
            };

            // Each handler is removed before being added, so one instance is never subscribed
            // twice; while subscribed, both event sources hold a reference to this view model.
            UserActivitiesManager.Current.CollectionChanged -= WorkManager_WorkChanged;
            UserActivitiesManager.Current.CollectionChanged += WorkManager_WorkChanged;
            WorkManager.WorkChanged -= WorkManager_WorkChanged;
            WorkManager.WorkChanged += WorkManager_WorkChanged;
        }

        private void WorkManager_WorkChanged(object sender, System.EventArgs e)
        {
            // Events can come from other threads, such as a Push from a card opened elsewhere, so
            // Refresh is handed to UIManager.Post for this view model instead of running inline.
            UIManager.Post(this, Refresh);
        }

        public override string ToString() => "Aktywność";
    }
}
