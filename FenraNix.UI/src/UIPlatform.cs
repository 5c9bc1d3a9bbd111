/*
 * Base class for a UI platform: it holds the platform-wide registries and lazily created services,
 * and runs the pipeline that turns a context descriptor into a view. The constructor fills the
 * control-settings resolver and control builder tables. Derived classes supply the app context,
 * control manager, control factory and default message handler, and can replace the other
 * factories. CreateView builds a model through UIModelResolver, then a window model through
 * UIViewModelResolver (optionally overridden by a custom view), then a UIView through
 * UIViewResolver driving a UIViewBuilder, and times each step. OnInitialize publishes the
 * instance, and the static constructor wires how command results are executed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;
using FenraNix.UI.Controls;
using FenraNix.UI.Design;
using FenraNix.UI.Design.Controls;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Design.ViewModels;
using FenraNix.UI.Design.Views;
using FenraNix.UI.Runtime;
using FenraNix.UI.Styles;
using FenraNix.UI.Threading;
using FenraNix.UI.Windows;
using FenraNix.Utils;

namespace FenraNix.UI
{
    public abstract class UIPlatform
    {
        /// <summary>
        /// Set only in OnInitialize and read by the obsolete static Current, which stays null until
        /// some platform has initialized.
        /// </summary>
        private static UIPlatform s_current;

        #region Public properties

        public abstract UIPlatformKind Kind { get; }
        public abstract string SystemName { get; }
        public abstract string Name { get; }

        #endregion

        #region Abstract

        protected abstract UIAppContext GetCurrentAppContext(bool forPost);
        protected abstract ControlManager CreateControlManager();
        protected abstract ControlFactory CreateControlFactory();
        protected abstract IMessageHandler CreateDefaultMessageHandler();

        #endregion

        /// <summary>
        /// Every platform starts with the same built-in resolvers and the scheduler builder. A
        /// derived constructor can register more after this runs, and a later registration for the
        /// same key replaces the earlier one.
        /// </summary>
        protected UIPlatform()
        {
            EnumIconCache = new EnumIconCache(this);

            RegisterControlSettingsResolver(new BooleanControlSettingsResolver());
            RegisterControlSettingsResolver(new ButtonControlSettingsResolver());
            RegisterControlSettingsResolver(new ButtonsControlSettingsResolver());
            RegisterControlSettingsResolver(new ChartControlSettingsResolver());
            RegisterControlSettingsResolver(new ColorEditControlSettingsResolver());
            RegisterControlSettingsResolver(new CrumbBarControlSettingsResolver());
            RegisterControlSettingsResolver(new CustomControlSettingsResolver());
            RegisterControlSettingsResolver(new DateTimeControlSettingsResolver());
            RegisterControlSettingsResolver(new DateTimeRangeControlSettingsResolver());
            RegisterControlSettingsResolver(new DictionaryControlSettingsResolver());
            RegisterControlSettingsResolver(new DirectoryControlSettingsResolver());
            RegisterControlSettingsResolver(new FileControlSettingsResolver());
            RegisterControlSettingsResolver(new HtmlControlSettingsResolver());
            RegisterControlSettingsResolver(new ImageControlSettingsResolver());
            RegisterControlSettingsResolver(new InstanceControlSettingsResolver());
            RegisterControlSettingsResolver(new ListControlSettingsResolver());
            RegisterControlSettingsResolver(new LookupControlSettingsResolver());
            RegisterControlSettingsResolver(new MapControlSettingsResolver());
            RegisterControlSettingsResolver(new MultiWorkspaceControlSettingsResolver());
            RegisterControlSettingsResolver(new NavBarControlSettingsResolver());
            RegisterControlSettingsResolver(new NumericControlSettingsResolver());
            RegisterControlSettingsResolver(new ProgressControlSettingsResolver());
            RegisterControlSettingsResolver(new SchedulerControlSettingsResolver());
            RegisterControlSettingsResolver(new SearchControlSettingsResolver());
            RegisterControlSettingsResolver(new SectionsViewControlSettingsResolver());
            RegisterControlSettingsResolver(new SeparatorControlSettingsResolver());
            RegisterControlSettingsResolver(new StaticControlSettingsResolver());
            RegisterControlSettingsResolver(new StringControlSettingsResolver());
            RegisterControlSettingsResolver(new TabbedViewControlSettingsResolver());
            RegisterControlSettingsResolver(new TextControlSettingsResolver());
            RegisterControlSettingsResolver(new TimeSpanControlSettingsResolver());
            RegisterControlSettingsResolver(new TreeControlSettingsResolver());
            RegisterControlSettingsResolver(new ViewControlSettingsResolver());
            RegisterControlSettingsResolver(new WebControlSettingsResolver());
            RegisterControlSettingsResolver(new WorkspaceControlSettingsResolver());

            RegisterControlBuilder(new SchedulerControlBuilder());
        }

        /// <summary>
        /// An override must call this base method, otherwise this instance is neither the static
        /// current platform nor registered as the provider of the current UIAppContext.
        /// </summary>
        protected virtual void OnInitialize()
        {
            s_current = this;
            UIAppContext.RegisterCurrentContextProvider(GetCurrentAppContext);
        }
        /// <summary>
        /// Does nothing by default.
        /// </summary>
        protected internal virtual void EnsureAppContext(UIAppContext appContext)
        {
        }

        protected virtual IExceptionHandler CreateDefaultExceptionHandler() => new DefaultExceptionHandler();
        protected internal virtual WindowManager CreateWindowManager() => new WindowManager();
        protected virtual UIStyleManager CreateStyleManager() => new UIStyleManager(this);
        protected virtual UIThemeManager CreateThemeManager() => new UIThemeManager();
        protected virtual UIPlatformIcons CreateIcons() => new UIPlatformIcons();
        protected internal virtual DynamicViewSection CreateDynamicViewSection() => new DynamicViewSection();
        protected virtual IUIModelDescriptorResolver CreateModelDescriptorResolver() => new UIModelDescriptorResolver();
        protected internal virtual ModelColumnResolver CreateModelColumnResolver() => new ModelColumnResolver(this);
        protected internal virtual UIModelResolver CreateModelResolver() => new UIModelResolver(this);
        protected virtual UIViewModelResolver CreateViewModelResolver() => new UIViewModelResolver();
        protected virtual UIViewResolver CreateViewResolver() => new UIViewResolver();
        /// <summary>
        /// Convenience overload with no parent view and no section path.
        /// </summary>
        public UIView CreateView(UIContextDescriptor contextDescriptor, UIViewModelResolverSettings settings)
        {
            return CreateView(contextDescriptor, settings, null, null);
        }
        public virtual UIView CreateView(UIContextDescriptor contextDescriptor, UIViewModelResolverSettings settings, UIView parentView, string sectionPath)
        {
            Guard.ArgumentNotNull(contextDescriptor, nameof(contextDescriptor));

            // The three phases are timed separately with UtcNow, and the durations are stored on
            // the returned view. The view-model time includes the custom-view merging below.
            var modelTime = DateTime.UtcNow;
            var model = CreateModelCore(contextDescriptor, settings);
            var modelGenerationTime = DateTime.UtcNow - modelTime;

            // A model that builds its own view: its commands' places, then its view and members
            var customView = settings?.PartialView == true ? null : contextDescriptor.CustomViewProvider?.CreateViewModel();
            foreach (var command in customView?.Commands.OfType<UIElementCommand>() ?? Enumerable.Empty<UIElementCommand>())
                foreach (var element in model.MenuElements.Where(x => command.Command != null && x.Item == command.Command || command.Name != null && x.Name == command.Name))
                {
                    element.IsPrimary = command.IsPrimary;
                    // Non-primary commands copy their Section as given, so a non-primary command
                    // with Section None sets the element to None.
                    element.Section = command.IsPrimary && command.Section == Annotations.UICommandSection.None ? Annotations.UICommandSection.Container : command.Section; // a primary command out of the menus is the page's button, as a primary [UIAction]
                }

            var viewModelTime = DateTime.UtcNow;
            var viewModel = CreateViewModelCore(model, settings);
            if (customView?.View != null)
            {
                // Commands the custom view names only (buttons, list enter commands): the model's commands of that name
                foreach (var named in customView.View.Recursive(x => (x as IUIVisualModelTree)?.GetChildren()).SelectMany(x => new[] { (x as UIButtonModel)?.Command, ((x as UIDataControlModel)?.ControlSettings as ListControlSettings)?.EnterCommand }).Where(x => x is { Command: null, Name: not null }))
                    named.Command = model.MenuElements.OfType<UIElementCommand>().FirstOrDefault(x => x.Name == named.Name)?.Command;

                // The custom view replaces the generated layout as a whole. The startup and
                // focused members override the generated ones only when the custom view sets them.
                viewModel.View = customView.View;
                viewModel.StartupActiveMember = customView.StartupActiveMember ?? viewModel.StartupActiveMember;
                viewModel.FocusedMember = customView.FocusedMember ?? viewModel.FocusedMember;
            }
            var viewModelGenerationTime = DateTime.UtcNow - viewModelTime;

            // The section path is passed through unchanged to the new UIView.
            var view = CreateViewCore(contextDescriptor, viewModel, settings, sectionPath);
            view.ModelGenerationTime = modelGenerationTime;
            view.ViewModelGenerationTime = viewModelGenerationTime;

            return view;
        }

        /// <summary>
        /// Virtual so that a platform can use its own builder type; CreateViewCore calls it once
        /// per view.
        /// </summary>
        protected virtual UIViewBuilder CreateViewBuilder(UIView view, UIViewModelResolverSettings settings) => new UIViewBuilder(view, this, settings);

        /// <summary>
        /// With the default factory each call gets a new resolver, and its Settings are assigned
        /// before Resolve, so one view's settings are not carried into the next.
        /// </summary>
        protected internal UIModel CreateModelCore(UIContextDescriptor contextDescriptor, UIViewModelResolverSettings settings)
        {
            var modelResolver = CreateModelResolver();
            modelResolver.Settings = settings;

            return modelResolver.Resolve(contextDescriptor);
        }
        protected internal UIWindowModel CreateViewModelCore(UIModel model, UIViewModelResolverSettings settings)
        {
            var viewModelResolver = CreateViewModelResolver();
            viewModelResolver.Settings = settings;

            return viewModelResolver.CreateSectionModel(model);
        }
        /// <summary>
        /// The builder is handed to the resolver before CreateView runs, and Finish is called only
        /// after the full content exists. The recorded view time covers both steps.
        /// </summary>
        protected internal UIView CreateViewCore(UIContextDescriptor contextDescriptor, UIWindowModel model, UIViewModelResolverSettings settings, string sectionPath)
        {
            var viewTime = DateTime.UtcNow;
            var view = new UIView(contextDescriptor, sectionPath);
            var viewBuilder = CreateViewBuilder(view, settings);
            var viewResolver = CreateViewResolver();
            viewResolver.Builder = viewBuilder;
            view.Content = viewResolver.CreateView(model);
            viewBuilder.Finish();
            view.ViewGenerationTime = DateTime.UtcNow - viewTime;

            return view;
        }

        /// <summary>
        /// A resolver is stored under its attribute type, if it has one, and under each of its
        /// value types, so a lookup by either key reaches it. The indexer overwrites, so the last
        /// resolver registered for a type wins.
        /// </summary>
        protected void RegisterControlSettingsResolver(ControlSettingsResolver resolver)
        {
            var attributeType = resolver.AttributeType;
            if (attributeType != null)
                ControlSettingsResolvers[attributeType] = resolver;

            var valueTypes = resolver.ValueTypes;
            for (var i = 0; i < valueTypes.Count; i++)
                ControlSettingsResolvers[valueTypes[i]] = resolver;
        }
        /// <summary>
        /// Stores one builder per settings type; registering again for the same type replaces it.
        /// </summary>
        protected void RegisterControlBuilder(ControlBuilder builder)
        {
            ControlBuilders[builder.SettingsType] = builder;
        }
        protected internal virtual void RegisterFont(Assembly assembly, string attributeFontName, string attributeFontPath)
        {
        }

        /// <summary>
        /// Builds a data URL from an embedded resource and uses the file extension, without its
        /// dot, as the image subtype. A resource ending in ".png" gives
        /// "data:image/png;base64,...". Returns null when the image has no embedded stream, and the
        /// stream is disposed after encoding.
        /// </summary>
        protected internal virtual string GetResourceImageUrl(UIResourceImage image)
        {
            var stream = image.TryGetAsEmbeddedResourceStream();
            if (stream == null)
                return null;

            using (stream)
            {
                var type = System.IO.Path.GetExtension(image.ResourceName).Replace(".", "");
                var data = EncodeStream(stream);
                return "data:image/" + type + ";base64," + data;
            }

        }

        /// <summary>
        /// Reads the stream from its current position to the end into memory and returns it as
        /// Base64. The stream itself is neither rewound nor disposed here.
        /// </summary>
        internal static string EncodeStream(System.IO.Stream stream)
        {
            using (var ms = new System.IO.MemoryStream())
            {
                stream.CopyTo(ms);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// Keyed by the exact type passed to RegisterService, so a lookup must use that same type.
        /// </summary>
        internal Dictionary<Type, object> Services { get; } = new Dictionary<Type, object>();

        #region Menu


        /// <summary>
        /// Calls each registered provider in registration order and skips null sequences and null
        /// items. If any provider throws, even while its sequence is being enumerated, everything
        /// is discarded and an empty list is returned, so the other providers' items are lost as
        /// well.
        /// </summary>
        internal IList<UIMenuItem> GetCustomControlMenu(object control)
        {
            try
            {
                if (_customControlMenuProvider == null)
                    return Array.Empty<UIMenuItem>();

                return _customControlMenuProvider.GetInvocationList()
                   .Cast<Func<object, IEnumerable<UIMenuItem>>>()
                   .Select(x => x(control))
                   .Where(x => x != null)
                   .SelectMany(x => x)
                   .Where(x => x != null)
                   .ToList();
            }
            catch
            {
                return Array.Empty<UIMenuItem>();
            }
        }
        /// <summary>
        /// Providers are combined into one multicast delegate, so adding the same delegate twice
        /// makes it run twice.
        /// </summary>
        public void RegisterCustomControlMenuProvider(Func<object, IEnumerable<UIMenuItem>> controlMenuProvider)
        {
            _customControlMenuProvider += controlMenuProvider;
        }

        #endregion

        #region UIPlatform properties

        /// <summary>
        /// These fields back the lazily created services below. Each getter creates its value on
        /// first read through the matching factory and keeps it, and each setter replaces it and
        /// rejects null.
        /// </summary>
        private ControlManager _controlManager;
        private UIStyleManager _styleManager;
        private ControlFactory _defaultControlFactory;
        private UIThemeManager _themeManager;
        private IMessageHandler _defaultMessageHandler;
        private IExceptionHandler _defaultExceptionHandler;
        private ILinkResolver _defaultLinkResolver;
        private UIPlatformIcons _defaultIcons;
        private IUIModelDescriptorResolver _modelDescriptorResolver;
        private TypeColumnDescriptorProvider _typeColumnDescriptorProvider;
        private ListLayoutResolver _listLayoutResolver;
        private ITypeConverter _typeConverter;
        private DataSourceManager _dataSourceManager;
        private Func<object, IEnumerable<UIMenuItem>> _customControlMenuProvider;

        /// <summary>
        /// Returns whichever platform ran OnInitialize last, or null before any platform has done
        /// so.
        /// </summary>
        [Obsolete]
        public static UIPlatform Current => s_current;
        public ITypeConverter TypeConverter
        {
            // Falls back to a DefaultTypeConverter when nothing has been assigned.
            get => _typeConverter ?? (_typeConverter = new DefaultTypeConverter());
            set
            {
                Guard.ArgumentNotNull(value, nameof(value));
                _typeConverter = value;
            }
        }

        public UIStyleManager StyleManager => _styleManager ?? (_styleManager = CreateStyleManager());
        public UIThemeManager ThemeManager => _themeManager ?? (_themeManager = CreateThemeManager());

        public ControlManager ControlManager => _controlManager ?? (_controlManager = CreateControlManager());
        public ControlFactory ControlFactory
        {
            get => _defaultControlFactory ?? (_defaultControlFactory = CreateControlFactory());
            set
            {
                Guard.ArgumentNotNull(value, nameof(value));
                _defaultControlFactory = value;
            }
        }
        public IMessageHandler DefaultMessageHandler
        {
            get => _defaultMessageHandler ?? (_defaultMessageHandler = CreateDefaultMessageHandler());
            set
            {
                Guard.ArgumentNotNull(value, nameof(value));
                _defaultMessageHandler = value;
            }
        }
        public IExceptionHandler DefaultExceptionHandler
        {
            get => _defaultExceptionHandler ?? (_defaultExceptionHandler = CreateDefaultExceptionHandler());
            set
            {
                Guard.ArgumentNotNull(value, nameof(value));
                _defaultExceptionHandler = value;
            }
        }
        public object DefaultIcon { get; set; }
        public ILinkResolver DefaultLinkResolver
        {
            // Unlike the other services this one has no default, so it stays null until a resolver
            // is assigned.
            get => _defaultLinkResolver;
            set
            {
                Guard.ArgumentNotNull(value, nameof(value));
                _defaultLinkResolver = value;
            }
        }

        public UIPlatformIcons Icons => _defaultIcons ?? (_defaultIcons = CreateIcons());
        /// <summary>
        /// Created once in the constructor with this platform passed in.
        /// </summary>
        public EnumIconCache EnumIconCache { get; }

        public IUIModelDescriptorResolver ModelDescriptorResolver
        {
            get
            {
                if (_modelDescriptorResolver == null)
                    _modelDescriptorResolver = CreateModelDescriptorResolver();
                return _modelDescriptorResolver;
            }
            set
            {
                Guard.ArgumentNotNull(value, nameof(value));
                _modelDescriptorResolver = value;
            }
        }
        public DataSourceManager DataSourceManager => _dataSourceManager ?? (_dataSourceManager = new DataSourceManager(this));
        public TypeColumnDescriptorProvider TypeColumnDescriptorProvider
        {
            // The provider receives the CreateModelColumnResolver method itself, not a resolver,
            // so the platform's override decides what gets built.
            get => _typeColumnDescriptorProvider ?? (_typeColumnDescriptorProvider = new TypeColumnDescriptorProvider(CreateModelColumnResolver));
            set
            {
                Guard.ArgumentNotNull(value, nameof(value));
                _typeColumnDescriptorProvider = value;
            }
        }
        public ListLayoutResolver ListLayoutResolver
        {
            get => _listLayoutResolver ?? (_listLayoutResolver = new ListLayoutResolver());
            set
            {
                Guard.ArgumentNotNull(value, nameof(value));
                _listLayoutResolver = value;
            }
        }
        #endregion

        /// <summary>
        /// Filled by RegisterControlSettingsResolver and RegisterControlBuilder, with the
        /// constructor's built-in registrations going in first.
        /// </summary>
        internal IDictionary<Type, ControlSettingsResolver> ControlSettingsResolvers { get; } = new Dictionary<Type, ControlSettingsResolver>();
        internal IDictionary<Type, ControlBuilder> ControlBuilders { get; } = new Dictionary<Type, ControlBuilder>();

        /// <summary>
        /// Runs once, before the first instance is created or a static member is used. It sets
        /// UICommandBuilder's shared executors, so they are in place whichever platform subclass is
        /// created.
        /// </summary>
        static UIPlatform()
        {
            UICommandBuilder.ProgressExecutor = UIManager.ShowProgressAsync;
            // Dispatches a command's result by its runtime type. An Action runs synchronously and
            // completes at once, and a Func<Task> is invoked and its task returned. An
            // ExecutionPlan is wrapped in a UIBackgroundAction and shown with progress, a
            // UIBackgroundAction is shown directly, and a UIMessage is shown as a message. Any
            // other result, including null (type patterns never match null), throws.
            UICommandBuilder.ResultExecutor = (context, result) =>
            {
                switch (result)
                {
                    case Action value:
                        value();
                        return Task.CompletedTask;
                    case Func<Task> value:
                        return value();
                    case ExecutionPlan value:
                        return UIManager.ShowProgressAsync(context, UIBackgroundAction.Create(value, true));
                    case UIBackgroundAction value:
                        return UIManager.ShowProgressAsync(context, value);
                    case UIMessage value:
                        return UIManager.ShowMessageAsync(context, value);
                    default:
                        throw new Exception("Command returns unsupported result.");
                }
            };
        }

        /// <summary>
        /// Dictionary.Add throws when a service for TInterface is already registered, so each type
        /// can be registered only once.
        /// </summary>
        protected void RegisterService<TInterface>(TInterface instance)
        {
            Services.Add(typeof(TInterface), instance);
        }
        /// <summary>
        /// Looks up by exact typeof(T), so an instance registered under an interface is not found
        /// by its concrete type.
        /// </summary>
        public T GetService<T>() => (T)Services.TryGetValueDefault(typeof(T), null);
    }
}
