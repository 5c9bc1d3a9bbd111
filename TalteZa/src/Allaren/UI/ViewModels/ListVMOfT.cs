namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// A list opened with a context (<typeparamref name="TContext"/>) whose items are <typeparamref name="TItem"/>.
    /// </summary>
    public class ListVM<TContext, TItem> : ListVM
        where TContext : class
        where TItem : class
    {
        public ListVM(TContext context, bool customSupportSearchFilter = true, bool autoSearch = true, bool online = false, bool autoLoad = true)
            : base(customSupportSearchFilter, autoSearch, online, autoLoad)
        {
            Context = context;
        }

        public TContext Context { get; protected set; }

        public new TItem FocusedItem
        {
            get => base.FocusedItem as TItem;
            set => base.FocusedItem = value;
        }
    }
}
