/*
 * Wraps an INotificationsService to show and close notifications, each addressed by a tag plus an
 * integer id that is the notification kind, or −1 when none is given. The Show overloads all end
 * in the five-argument Show, which fills missing icons from the static providers, rewires the
 * actions through PrepareActions and hands everything to the service. Build returns a
 * NotificationBuilder holding a NotificationData; the builder's setters fill it, and its Show,
 * like NotificationData.Show, calls back into the same helper, so icons and actions are prepared
 * only when shown. NotificationActionBuilder configures one action for the builder's AddAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allaren.Framework;
using ELMEVEX.Utils;

namespace TalteZa.Device.Helpers
{
    public class NotificationsHelper
    {
        /// <summary>
        /// Lazily created shared instance behind Default; it resolves its service on first use.
        /// </summary>
        private static NotificationsHelper s_default;
        private INotificationsService m_service;

        public static Func<string> DefaultSmallIconProvider { get; set; }
        public static Func<string> DefaultLargeIconProvider { get; set; }

        public static NotificationsHelper Default
        {
            get => s_default ?? (s_default = new NotificationsHelper());
        }

        public INotificationsService Service
        {
            // Resolved from the dependency manager on first read unless set or passed to Get; a
            // null result is not cached, so the lookup repeats.
            get => m_service ?? (m_service = VendoDependencyManager.Get<INotificationsService>());
            set => m_service = value;
        }

        private NotificationsHelper()
        {
        }

        /// <summary>
        /// Creates a separate helper bound to the given service instead of the shared Default one.
        /// </summary>
        public static NotificationsHelper Get(INotificationsService service)
        {
            Guard.ArgumentNotNull(service, nameof(service));

            return new NotificationsHelper
            {
                m_service = service
            };
        }

        public int Show(string title, string content)
        {
            // A fresh GUID with dashes replaced by underscores gives a tag no other notification
            // shares; the id is −1.
            return Show(Guid.NewGuid().ToString().Replace("-", "_"), -1, title, content);
        }

        public int Show(string tag, NotificationKind kind, string title, string content, IList<NotificationAction> actions)
        {
            return Show(tag, (int) kind, title, content, actions);
        }

        public int Show(string tag, NotificationKind kind, string title, string content, NotificationOptions options = null)
        {
            return Show(tag, (int) kind, title, content, options);
        }

        public int Show(string tag, int customKind, string title, string content, IList<NotificationAction> actions)
        {
            return Show(tag, customKind, title, content, new NotificationOptions() {Actions = actions});
        }
        
        /// <summary>
        /// The kind number is used directly as the notification id and returned, so callers can
        /// later close by tag and kind.
        /// </summary>
        public int Show(string tag, int customKind, string title, string content, NotificationOptions options = null)
        {
            var id = customKind;

            // The passed options object is filled in place, so the caller's instance gains default
            // icons and wrapped actions.
            if (options == null)
                options = new NotificationOptions();

            if (string.IsNullOrEmpty(options.SmallIcon))
                options.SmallIcon = DefaultSmallIconProvider?.Invoke();

            if (string.IsNullOrEmpty(options.LargeIcon))
                options.LargeIcon = DefaultLargeIconProvider?.Invoke();

            
            // Must run on every show path, since closing after an action happens only inside the
            // wrapped delegates.
            options.Actions = PrepareActions(options.Actions);

            Service.Show(tag, id, title, content, options);

            return id;
        }

        public NotificationBuilder Build(string tag, int customKind, string title, string content)
        {
            // Tag, Id, Title and Content setters are internal, so only these Build overloads set
            // them.
            var builder = new NotificationBuilder(this);
            builder.Tag(tag);
            builder.Id(customKind);
            builder.Title(title);
            builder.Content(content);

            return builder;
        }

        public NotificationBuilder Build(string tag, NotificationKind kind, string title, string content)
        {
            return Build(tag, (int) kind, title, content);
        }

        public NotificationBuilder Build(NotificationKind kind, string title, string content)
        {
            // The tag is left null; only the kind number identifies the notification.
            return Build(null, (int) kind, title, content);
        }

        public NotificationBuilder Build(int customKind, string title, string content)
        {
            return Build(null, customKind, title, content);
        }

        public NotificationBuilder Build(string tag, string title, string content)
        {
            return Build(tag, -1, title, content);
        }
        
        public NotificationBuilder Build(string title, string content)
        {
            return Build(Guid.NewGuid().ToString().Replace("-", "_"), -1, title, content);
        }

        public void Close(string tag, int id)
        {
            Service.Close(tag, id);
        }

        public void Close(int id)
        {
            Service.Close(id);
        }

        public void Close(NotificationKind kind)
        {
            Service.Close((int) kind);
        }

        /// <summary>
        /// Returns the same list, changed in place; null passes through as null.
        /// </summary>
        private IList<NotificationAction> PrepareActions(IList<NotificationAction> actions)
        {
            if (actions != null)
            {
                // A lone action without a type becomes the notification's click action.
                if (actions.Count == 1 && actions.First().Type == null)
                {
                    actions.First().Type = NotificationActionType.Click;

                    var singleAction = actions.First();
                    // The delegate is captured before being replaced; reading
                    // singleAction.Delegate inside the wrapper would call the wrapper itself and
                    // recurse.
                    var originalSingleAction = singleAction.Delegate;

                    singleAction.Delegate = x =>
                    {
                        originalSingleAction?.Invoke(x);

                        // The cast unboxes the args' object Id, so it expects an int there.
                        if (singleAction.AutoCloseAfter)
                            Service.Close(x.Tag, (int) x.Id);
                    };
                }
                else
                {
                    // These flags let only the first Click and the first SwipeOut action keep
                    // their type.
                    var areBtnsBoundWithClick = false;
                    var areBtnsBoundWithSwipeOut = false;

                    // With several actions, or a single one that already has a type, each goes
                    // through this loop; untyped actions keep a null Type.
                    for (var i = 0; i < actions.Count; i++)
                    {
                        var action = actions[i];

                        // Later duplicates become buttons: types Click, Click, SwipeOut leave the
                        // second as a Button titled "Action 1" if it had no title, while SwipeOut
                        // stays because no earlier action claimed it.
                        void resolveDuplicateBinding(NotificationActionType type, ref bool flag)
                        {
                            if (action.Type == type)
                            {
                                if (flag)
                                {
                                    action.Type = NotificationActionType.Button;

                                    if (string.IsNullOrEmpty(action.Title))
                                        action.Title = $"Action {i}";
                                }

                                flag = true;
                            }
                        }

                        resolveDuplicateBinding(NotificationActionType.Click, ref areBtnsBoundWithClick);
                        resolveDuplicateBinding(NotificationActionType.SwipeOut, ref areBtnsBoundWithSwipeOut);

                        // action is declared inside the loop body, so each wrapper captures its
                        // own action and original delegate rather than the last one.
                        var originalAction = action.Delegate;

                        action.Delegate = x =>
                        {
                            originalAction?.Invoke(x);

                            if (action.AutoCloseAfter)
                                Service.Close(x.Tag, (int) x.Id);
                        };
                    }
                }
            }

            return actions;
        }
    }

    /// <summary>
    /// Everything needed to show or close one notification later; Show and Close go back through
    /// the helper that created it, using Id as the kind.
    /// </summary>
    public class NotificationData
    {
        private NotificationsHelper m_helper;

        public string Tag { get; set; }
        public int Id { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        /// <summary>
        /// Starts non-null so builder calls can set options directly.
        /// </summary>
        public NotificationOptions Options { get; set; } = new NotificationOptions();

        internal NotificationData(NotificationsHelper helper)
        {
            m_helper = helper;
        }

        public void Show()
        {
            m_helper.Show(Tag, Id, Title, Content, Options);
        }
        
        public void Close()
        {
            m_helper.Close(Tag, Id);
        }
    }

    /// <summary>
    /// Fluent builder over one NotificationData; each call mutates the same data and returns this
    /// for chaining.
    /// </summary>
    public class NotificationBuilder
    {
        private NotificationsHelper m_helper;
        private NotificationData m_data;

        internal NotificationBuilder(NotificationsHelper helper)
        {
            Guard.ArgumentNotNull(helper, nameof(helper));
            
            m_helper = helper;
            m_data = new NotificationData(m_helper);
        }

        public NotificationBuilder SmallIcon(string base64)
        {
            m_data.Options.SmallIcon = base64;

            return this;
        }

        public NotificationBuilder LargeIcon(string base64)
        {
            m_data.Options.LargeIcon = base64;

            return this;
        }

        public NotificationBuilder BigText(string bigText)
        {
            m_data.Options.BigText = bigText;

            return this;
        }

        /// <summary>
        /// Sets the flag rather than text; it is already true by default.
        /// </summary>
        public NotificationBuilder BigText(bool takeFromContent)
        {
            m_data.Options.BigTextFromContent = takeFromContent;

            return this;
        }

        public NotificationBuilder Summary(string summary)
        {
            m_data.Options.Summary = summary;

            return this;
        }

        public NotificationBuilder AddAction(NotificationAction action)
        {
            Guard.ArgumentNotNull(action, nameof(action));
            
            // The list is created on first add, so Options.Actions stays null when no action is
            // added.
            if (m_data.Options.Actions == null)
                m_data.Options.Actions = new List<NotificationAction>();
            
            m_data.Options.Actions.Add(action);
                
            return this;
        }
        
        /// <summary>
        /// The callback configures a fresh action builder, and the finished action is added like
        /// any other.
        /// </summary>
        public NotificationBuilder AddAction(Action<NotificationActionBuilder> builder)
        {
            Guard.ArgumentNotNull(builder, nameof(builder));
            
            var actionBuilder = new NotificationActionBuilder();
            builder.Invoke(actionBuilder);

            return AddAction(actionBuilder.Get());
        }

        public NotificationData Get() => m_data;
        /// <summary>
        /// Shows immediately and returns the data so the caller can Close it later.
        /// </summary>
        public NotificationData Show()
        {
            m_data.Show();
            
            return m_data;
        }

        internal NotificationBuilder Tag(string tag)
        {
            m_data.Tag = tag;

            return this;
        }
        
        internal NotificationBuilder Id(int id)
        {
            m_data.Id = id;

            return this;
        }

        internal NotificationBuilder Title(string title)
        {
            m_data.Title = title;

            return this;
        }

        internal NotificationBuilder Content(string content)
        {
            m_data.Content = content;

            return this;
        }
    }

    /// <summary>
    /// Its constructor and Get are internal, so callers receive it through
    /// NotificationBuilder.AddAction.
    /// </summary>
    public class NotificationActionBuilder
    {
        private NotificationAction m_action = new NotificationAction();
        
        internal NotificationActionBuilder() {}

        public NotificationActionBuilder Title(string title)
        {
            m_action.Title = title;
            
            return this;
        }
        
        public NotificationActionBuilder Type(NotificationActionType type)
        {
            m_action.Type = type;
            
            return this;
        }

        public NotificationActionBuilder AutoCloseAfter(bool autoCloseAfter)
        {
            m_action.AutoCloseAfter = autoCloseAfter;
            
            return this;
        }

        public NotificationActionBuilder Delegate(Action<NotificationActionArgs> action)
        {
            m_action.Delegate = action;
            
            return this;
        }

        internal NotificationAction Get()
        {
            return m_action;
        }
    }
}
