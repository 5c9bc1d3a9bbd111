/*
 * Registers the events page as an exported app window. It gives the host the caption, the icon,
 * the sort order 8 and an availability flag. The page content is built on demand by wrapping a new
 * EventsPageVM in a UIModelContext.
 */
namespace TalteZa.Modules.CRM.Events
{
    using Allaren.Framework;
    using TalteZa.Modules.CRM.Events.ViewModels;
    using ELMEVEX.App;
    using ELMEVEX.App.Windows;
    using FenraNix.UI.Design.Views;
    using Allaren.UI.Windows;

    [VendoAppWindowExport]
    public class EventsWindow : VendoAppWindowBase
    {
        public override string Caption
        {
            get
            {
                return Resources.Names.Events;
            }
        }

        public override object Image
        {
            get
            {
                return AppIcons.Tasks;
            }
        }
        public override float Order
        {
            get
            {
                return 8;
            }
        }
        public override bool Available
        {
            get
            {
                // Availability comes from the page view model's static PageAvailable flag, not
                // from the window itself.
                return EventsPageVM.PageAvailable;
            }
        }

        public override object CreateContent(IAppWindowContainer container)
        {
            // Each call builds a new EventsPageVM, so every content instance gets its own view
            // model.
            return new FenraNix.UI.UIModelContext(new EventsPageVM());
        }
    }
}
