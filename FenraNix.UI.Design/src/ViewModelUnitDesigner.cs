/*
 * Holds the editable state of one view-model unit: the builder being designed, its source and
 * context, lazily built designer wrappers for its models, and the tool windows shown in the
 * workspace. Selection lives in the document outline window: ActiveElement reads its focused item,
 * and the other Active* properties derive the selected model, property, root property and group
 * property from it. Changes to the model list call IncrementVersion, which drops the cached
 * optimized builder and bumps Version. Save copies Version into SavedVersion, so the two differ
 * after any counted change since the last save.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.Design.Resources;
using FenraNix.Utils;

namespace FenraNix.UI.Design;

[UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.Edit))]
[UIState(nameof(StateContainer), true)]
[UIWindow(UIWindowType.Editor)]
[UIWindowLayout(LayoutType = UILayoutEngineType.Ubuntu, Width = 1150, Height = 880)]
[UIController(typeof(ViewModelUnitDesignerController), typeof(ViewModelUnitDesignerDebugController))]
public class ViewModelUnitDesigner : IValidatable
{
    /// <summary>
    /// Filled on first read of StateContainer, either from the layout resource or as an empty
    /// dictionary.
    /// </summary>
    private IDictionary<string, object> _stateContainer;
    private DesignViewModelUnitBuilder _builder;
    /// <summary>
    /// Cache for OptimizedBuilder, cleared by IncrementVersion.
    /// </summary>
    private DesignViewModelUnitBuilder _optimizedBuilder;
    /// <summary>
    /// Cache for Models, cleared whenever Builder is replaced because it wraps the previous
    /// builder's model list.
    /// </summary>
    private IList<ViewModelDesignerElement> _models;

    public Action SaveAction { get; set; }
    public IDictionary<string, object> StateContainer
    {
        get
        {
            if (_stateContainer == null)
            {
                // The resource is looked up by the runtime type, so a subclass reads its own
                // layout resource; null or empty content yields an empty dictionary.
                var md = DeveloperResourceUtils.GetLayoutResourceContent(GetType());
                // TypeNameHandling.Auto lets stored values come back as the types recorded in the
                // JSON instead of plain JSON tokens.
                _stateContainer = !string.IsNullOrEmpty(md) ? Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(md, new Newtonsoft.Json.JsonSerializerSettings() { TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Auto }) : new Dictionary<string, object>();
            }
            return _stateContainer;
        }
    }
    public DesignViewModelUnitBuilder Builder
    {
        get => _builder;
        internal set
        {
            if (value == null) throw new ArgumentNullException(nameof(value));

            // Assigning the same instance again changes nothing and does not bump Version.
            if (_builder != value)
            {
                _builder = value;
                _models = null;

                IncrementVersion();
            }
        }
    }
    /// <summary>
    /// Built on first access with ToOptimized(false) and reused until IncrementVersion clears it,
    /// so Validate sees a fresh optimized builder after each counted change.
    /// </summary>
    public DesignViewModelUnitBuilder OptimizedBuilder => _optimizedBuilder ?? (_optimizedBuilder = Builder.ToOptimized(false));

    public ViewModelDesignerContext Context { get; }
    public DesignViewModelSource Source { get; }

    public int Version { get; private set; }
    public int SavedVersion { get; private set; }

    public IList<ViewModelDesignerElement> Models
    {
        get
        {
            if (_models == null)
            {
                // Proxy list over Builder.Models: the first delegate wraps each model builder in a
                // ViewModelDesigner and the last one unwraps a designer back to its Builder, so
                // Add and Remove on Models act on the builder's own list; the middle delegate
                // throws NotSupportedException.
                _models = Builder.Models.ToTransformProxyList<DesignViewModelBuilder, ViewModelDesignerElement>(x => new ViewModelDesigner(this, x), x => { throw new NotSupportedException(); }, x => ((ViewModelDesigner)x).Builder);
            }
            return _models;
        }
    }
    /// <summary>
    /// The first model is treated as the root; null when the list is empty.
    /// </summary>
    public ViewModelDesigner RootModel => (ViewModelDesigner)Models.FirstOrDefault();
    public ViewModelDesignerElement ActiveElement => DocumentOutline.ElementsFocusedItem;
    /// <summary>
    /// Either the selected model or, when a property is selected, the designer that owns that
    /// property.
    /// </summary>
    public ViewModelDesigner ActiveModel => ActiveElement as ViewModelDesigner ?? ActiveProperty?.Designer;
    public ViewModelDesignerProperty ActiveProperty => ActiveElement as ViewModelDesignerProperty;
    public ViewModelDesignerProperty ActiveRootProperty
    {
        get
        {
            var p = ActiveProperty;
            // A related property is mapped to its RootProperty; any other property is returned
            // unchanged.
            if (p != null && p.IsRelatedProperty)
                p = p.RootProperty;
            return p;
        }
    }
    public ViewModelDesignerProperty ActiveGroupProperty
    {
        get
        {
            var p = ActiveProperty;
            if (p == null) return null;
            // A non-group property yields its ParentGroupProperty, which may be null when it sits
            // in no group.
            if (!p.IsGroupProperty)
                p = p.ParentGroupProperty;
            return p;
        }
    }
    [UIWorkspace(IdMember = nameof(ViewModelUnitDesignerWindow.WindowId), IsPanelMember = nameof(ViewModelUnitDesignerWindow.IsPanel))]
    public IList<ViewModelUnitDesignerWindow> Windows { get; }
    internal DocumentOutlineWindow DocumentOutline { get; }
    internal ViewPreviewWindow PreviewWindow { get; }


    public ViewModelUnitDesigner(DesignViewModelUnitBuilder builder, DesignViewModelSource source = null, ViewModelDesignerContext context = null)
    {
        // Only the builder is required; source and context fall back to fresh default instances.
        _builder = builder ?? throw new ArgumentNullException(nameof(builder));
        Source = source ?? new DesignViewModelSource();
        Context = context ?? new ViewModelDesignerContext();

        // The outline and preview windows are kept as members because selection and layout
        // commands reach them directly; they also open the Windows list.
        DocumentOutline = new DocumentOutlineWindow(this);
        PreviewWindow = new ViewPreviewWindow(this);

        Windows = new List<ViewModelUnitDesignerWindow>()
        {
            DocumentOutline,
            new SettingsWindow(this),
            PreviewWindow,
            new CodePreviewWindow(this),
            new DictionaryPreviewWindow(this),
            new JsonPreviewWindow(this),
            new SourceEditorWindow(this),
        };

        // The optional global initializer runs last, after all windows exist, and receives this
        // designer's context.
        ViewModelDesignerSettings.DesignerContextInitializer?.Invoke(Context);
    }


    public void Select(ViewModelDesignerElement element) => DocumentOutline.ElementsFocusedItem = element;
    /// <summary>
    /// Adding through Models also adds the builder to Builder.Models; the new model is then counted
    /// as a change and selected.
    /// </summary>
    public void AddModel(DesignViewModelBuilder builder)
    {
        var designer = new ViewModelDesigner(this, builder);
        Models.Add(designer);

        IncrementVersion();
        Select(designer);
    }
    /// <summary>
    /// A property copy is renamed from a prefix chosen by kind (Group, Column or Property), a model
    /// copy from "Model"; any other element type is ignored.
    /// </summary>
    public void Duplicate(ViewModelDesignerElement element)
    {
        switch (element)
        {
            case ViewModelDesignerProperty p:
                {
                    var md = p.Designer;
                    var pb = new DesignViewModelPropertyBuilder(p.Builder) { Name = md.GetNextPropertyName(p.IsGroupProperty ? "Group" : p.IsColumnProperty ? "Column" : "Property", false) };
                    md.AddProperty(pb);
                    break;
                }
            case ViewModelDesigner m:
                {
                    var mb = new DesignViewModelBuilder(m.Builder) { Name = GetNextModelName("Model", false) };
                    AddModel(mb);
                    break;
                }
        }
    }
    public void Remove(ViewModelDesignerElement element)
    {
        switch (element)
        {
            case ViewModelDesignerProperty p:
                {
                    var md = p.Designer;
                    md.Properties.Remove(p);

                    // Removing a group orphans its members by clearing their ParentGroupName
                    // instead of deleting them.
                    if (p.IsGroupProperty)
                    {
                        foreach (var x in md.Properties)
                            if (x.ParentGroupName == element.Name)
                                x.ParentGroupName = null;
                    }

                    md.RaiseOnStructureChanged(true);

                    break;
                }
            case ViewModelDesigner m:
                {
                    // The root model is never removed; after another model is removed, selection
                    // moves to the root.
                    if (m.IsRoot) return;
                    Models.Remove(m);

                    IncrementVersion();

                    if (RootModel != null)
                        Select(RootModel);

                    break;
                }
        }
    }
    public void Save()
    {
        SaveAction?.Invoke();
        // SavedVersion is updated even when SaveAction is null.
        SavedVersion = Version;
    }
    public void Validate(DataStateBuilder builder)
    {
        // Validation tries to create the unit from the optimized builder against Source and
        // reports into the given DataStateBuilder.
        OptimizedBuilder.TryCreate(Source, builder);
    }

    internal void IncrementVersion()
    {
        // Dropping the cache here is what keeps OptimizedBuilder in step with Builder.
        _optimizedBuilder = null;
        Version++;
    }
    /// <summary>
    /// Finds the first unused name by counting up from 1, or from the bare prefix when noNumber is
    /// true; with models "Model1" and "Model2" the default call returns "Model3", and with noNumber
    /// and no "Model" it returns "Model". Comparison is case-sensitive and models with null or
    /// empty names are skipped.
    /// </summary>
    internal string GetNextModelName(string prefix = "Model", bool noNumber = false)
    {
        var no = noNumber ? 0 : 1;
        while (Models.Any(x => !string.IsNullOrEmpty(x.Name) && x.Name.Equals(prefix + (no == 0 ? "" : no.ToString(CultureInfo.InvariantCulture)))))
            no++;
        return no == 0 ? prefix : prefix + no.ToString(CultureInfo.InvariantCulture);
    }
}
