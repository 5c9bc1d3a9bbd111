/*
 * Supplies the commands of the unit designer window and their Can* enable checks, working on the
 * designer's current selection. Edit commands build new property or model builders, mostly from
 * the context's prototypes, and hand them to the active model designer or the unit designer. File
 * commands export and import the whole unit through DesignViewModelSerializer, and layout commands
 * move layout state between the preview, Source.StateContainer and Builder.State. On closing, a
 * save prompt appears when Version and SavedVersion differ.
 */
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Resources;

namespace FenraNix.UI.Design;

[UIWindowEvents(OnClosing = nameof(OnClosing))]
internal class ViewModelUnitDesignerController
{
    private ViewModelUnitDesigner UnitDesigner { get; }
    /// <summary>
    /// Re-read on every access, so each command acts on the model selected at the moment it runs.
    /// </summary>
    private ViewModelDesigner ModelDesigner => UnitDesigner.ActiveModel;


    /// <summary>
    /// Group identifiers that commands below refer to by nameof in their UIGroup attributes.
    /// </summary>
    [UIGroup]
    [UICommandSection(UICommandSection.Group)]
    [UIOrder(13)]
    public string EditGroup => "Edit";
    [UIGroup]
    [UICommandSection(UICommandSection.Group)]
    [UIOrder(16)]
    public string LayoutGroup => "Layout";

    public ViewModelUnitDesignerController(ViewModelUnitDesigner unitDesigner)
    {
        UnitDesigner = unitDesigner;
    }

    [UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.Save))]
    public void Save() => UnitDesigner.Save();
    [UICommand(UICommandSection.File)]
    [UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.ArrowUp))]
    public IUICommandResult Export()
    {
        // Offers "ViewModel.json" for saving and writes the current Builder into the chosen
        // stream.
        return
            UICommand.FileSave(new UIFileSource("ViewModel.json",
                s => DesignViewModelSerializer.UnitToStream(s, UnitDesigner.Builder)));
    }
    [UICommand(UICommandSection.File)]
    [UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.ArrowDown))]
    public IUICommandResult Import()
    {
        return UICommand.FileSelect(async file =>
        {
            using (var stream = await file.GetContentStreamAsync())
            {
                var builder = DesignViewModelSerializer.UnitFromStream(stream);
                // The imported state is copied into a new dictionary for the source before the
                // builder is swapped, and an absent state becomes an empty dictionary.
                UnitDesigner.Source.StateContainer = builder.State != null ? new System.Collections.Generic.Dictionary<string, object>(builder.State) : new System.Collections.Generic.Dictionary<string, object>();
                // Going through the Builder setter resets the model wrappers and bumps Version.
                UnitDesigner.Builder = builder;
            }
            return null;
        });
    }

    [UIGroup(nameof(EditGroup))]
    [UICommand(UIKey.Control | UIKey.M, Order = 10), UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.AddGroup))]
    public void AddModel()
    {
        // With no existing models the name comes out as "Model1".
        var builder = new DesignViewModelBuilder
        {
            Name = UnitDesigner.GetNextModelName()
        };
        UnitDesigner.AddModel(builder);
    }
    [UIGroup(nameof(EditGroup))]
    [UICommand(UIKey.Control | UIKey.G, Order = 20), UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.AddGroup), UIPlatformIconAccent.Gray)]
    public void AddGroup()
    {
        var md = ModelDesigner;
        // The parent of the active group is used, so the new group becomes a sibling of the
        // selected group; when that group is top-level, g is null and the new group is added at
        // the top level.
        var g = UnitDesigner.ActiveGroupProperty?.ParentGroupProperty;

        var ab = new DesignViewModelAttributeBuilder(typeof(UIGroupAttribute));
        if (!string.IsNullOrEmpty(g?.Name))
        {
            ab["GroupName"] = g.Name;
            // GroupName together with IsDefinition places the new group definition inside the
            // parent group.
            ab["IsDefinition"] = true;
        }

        var pb = new DesignViewModelPropertyBuilder(typeof(string), md.GetNextPropertyName("Group", false))
        {
            Source = DesignViewModelPropertySource.Expression,
            Attributes = { ab }
        };
        md.AddProperty(pb);
    }
    public bool CanAddGroup() => ModelDesigner != null;
    [UIGroup(nameof(EditGroup))]
    [UICommand(UIKey.Control | UIKey.P, Order = 30), UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.Add))]
    public IUICommandResult AddProperty()
    {
        var pg = UnitDesigner.ActiveGroupProperty;
        var md = ModelDesigner;

        var menu = new UIMenu();
        // One menu section per prototype kind; the first item of each kind starts a new group.
        foreach (var pgr in UnitDesigner.Context.Prototypes.GroupBy(x => x.Kind))
        {
            var first = true;
            foreach (var item in pgr)
            {
                // The menu actions capture md and pg as they were when the menu was built, not
                // when an item is clicked; nullable is always false here.
                menu.Add(item.Name, () => AddProperty(item, false)).BeginGroup = first;
                first = false;
            }
        }
        return menu;

        void AddProperty(ViewModelDesignerPropertyPrototype item, bool nullable)
        {
            var type = item.PropertyType;
            if (nullable)
                type = typeof(System.Nullable<>).MakeGenericType(type);

            var pb = new DesignViewModelPropertyBuilder(type, md.GetNextPropertyName("Property", false))
            {
                Source = DesignViewModelPropertySource.Dictionary
            };
            if (item.AttributeType != null)
                pb.Attributes.Add(new DesignViewModelAttributeBuilder(item.AttributeType));
            // Every new property gets the prototype's attribute (if any) plus a layout attribute,
            // and joins the active group through a UIGroup attribute when one is selected.
            pb.Attributes.Add(new DesignViewModelAttributeBuilder(typeof(UILayoutAttribute)));
            if (pg?.Name != null)
            {
                var gab = pb.GetOrCreateAttribute<UIGroupAttribute>();
                gab["GroupName"] = pg.Name;
            }

            md.AddProperty(pb);
        }
    }
    public bool CanAddProperty() => ModelDesigner != null;
    [UIGroup(nameof(EditGroup))]
    [UICommand(UIKey.Control | UIKey.E, Order = 40), UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.Add), UIPlatformIconAccent.Green)]
    public IUICommandResult AddFromModel()
    {
        var md = ModelDesigner;
        var vm = new ObjectBrowserViewModel
        {
            Model = UnitDesigner.Source.Model,
            TypeDescriptorOnlyForRoot = true,
            SelectDelegate = node =>
            {
                // The chosen node and all its related and child properties, taken recursively and
                // without duplicates, each become one model-member property.
                var nodes = node.Recursive(x => x.RelatedProperties.Concat(x.ChildrenProperties)).Distinct();
                ViewModelDesignerProperty first = null;
                foreach (var n in nodes)
                {
                    // The Expression is the member's full path, which binds the new property to
                    // that member of the source model.
                    var builder = new DesignViewModelPropertyBuilder(n.Property) { Source = DesignViewModelPropertySource.ModelMember, Expression = n.FullName };
                    // Copied layout and order attributes are dropped and replaced with a fresh
                    // layout attribute.
                    builder.RemoveAttribute<UILayoutAttribute>();
                    builder.RemoveAttribute<UIOrderAttribute>();
                    builder.GetOrCreateAttribute<UILayoutAttribute>();
                    var mvdp = new ViewModelDesignerProperty(md, builder);
                    // Properties go straight into the list, so the structure-changed event is
                    // raised once for the whole batch and the first new property is selected.
                    md.Properties.Add(mvdp);
                    if (first == null) first = mvdp;
                }
                if (first != null)
                {
                    md.RaiseOnStructureChanged(true);
                    UnitDesigner.Select(first);
                }
            }
        };

        return UICommand.ShowWindow(vm);
    }
    /// <summary>
    /// Also requires a known ModelType, since the browser works over the source model.
    /// </summary>
    public IUICommandStatus CanAddFromModel() => UICommandStatus.CreateAbsolute(ModelDesigner != null && UnitDesigner.Source.ModelType != null);
    [UIGroup(nameof(EditGroup))]
    [UICommand(UIKey.Control | UIKey.E, Order = 50), UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.Add), UIPlatformIconAccent.Purple)]
    public IUICommandResult AddColumn()
    {
        var md = UnitDesigner.ActiveModel;

        var menu = new UIMenu();
        // Only primitive prototypes are offered, followed by "Object" in its own group.
        var columns = UnitDesigner.Context.Prototypes.Where(x => x.Kind == ViewModelDesignerPropertyPrototypeKind.Primitive);
        var first = true;
        foreach (var x in columns)
        {
            AddMenuItem(x.Name, x.PropertyType, first);
            first = false;
        }
        AddMenuItem("Object", typeof(object), true);

        return menu;

        void AddMenuItem(string name, System.Type type, bool beginGroup = false)
        {
            var menuItem = menu.Add(name, () => AddCommand(type));
            if (beginGroup)
                menuItem.BeginGroup = true;
        }
        void AddCommand(System.Type propertyType)
        {
            // Columns have no data source and carry a list-column attribute.
            var builder = new DesignViewModelPropertyBuilder(propertyType, md.GetNextPropertyName("Column", true))
            {
                Source = DesignViewModelPropertySource.None
            };
            builder.Attributes.Add(new DesignViewModelAttributeBuilder(typeof(UIListColumnAttribute)));

            md.AddProperty(builder);
        }
    }
    public bool CanAddColumn()
    {
        var m = UnitDesigner.ActiveModel;
        // Columns are refused for the root model.
        return m != null && !m.IsRoot;
    }
    [UIGroup(nameof(EditGroup))]
    [UICommand(UIKey.Control | UIKey.E, Order = 60), UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.Add), UIPlatformIconAccent.Blue)]
    public IUICommandResult AddExpression()
    {
        // Expression names are the active root property's name plus a type suffix: with root
        // property "Total" and suffix "Object" the name is "TotalObject"; with nothing selected,
        // rp is null and the name is just the suffix.
        var rp = UnitDesigner.ActiveRootProperty;
        var md = UnitDesigner.ActiveModel;

        var menu = new UIMenu();
        var columns = UnitDesigner.Context.Prototypes.Where(x => x.Kind == ViewModelDesignerPropertyPrototypeKind.Primitive);
        var first = true;
        foreach (var item in columns)
        {
            AddMenuItem(item.Name, () => AddCommand(item.PropertyType, item.Name), first);
            first = false;
        }
        AddMenuItem("Object", () => AddCommand(typeof(object), "Object"), true);

        return menu;

        void AddMenuItem(string suffix, System.Action action, bool beginGroup = false)
        {
            var name = rp?.Name + suffix;
            var existingProperty = md.Properties.FirstOrDefault(x => x.Name == name);
            var icon = existingProperty != null ? (object)UIPlatformIcons.Check : null;

            // If that name already exists, the item gets a check icon and selects the existing
            // property instead of adding a new one.
            if (existingProperty != null)
                action = () => UnitDesigner.Select(existingProperty);

            var menuItem = menu.Add(icon, suffix, action);
            if (beginGroup)
                menuItem.BeginGroup = true;
        }
        void AddCommand(System.Type propertyType, string suffix, string source = DesignViewModelPropertySource.Expression)
        {
            // The property is created with an Expression source and no expression text.
            var builder = new DesignViewModelPropertyBuilder(propertyType, md.GetNextPropertyName(rp?.Name + suffix, true))
            {
                Source = source,
                Expression = null
            };
            md.AddProperty(builder);
        }
    }
    public bool CanAddExpression() => UnitDesigner.ActiveModel != null;
    [UIGroup(nameof(EditGroup))]
    [UICommand(UIKey.Control | UIKey.D, Order = 70), UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.ContentCopy))]
    public void Duplicate() => UnitDesigner.Duplicate(UnitDesigner.ActiveElement);
    public bool CanDuplicate() => UnitDesigner.ActiveElement != null;
    [UIGroup(nameof(EditGroup))]
    [UICommand("Elements", UICommandSection.Default | UICommandSection.Toolbar, Order = 80), UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.Remove), UIPlatformIconAccent.Danger)]
    public void Remove() => UnitDesigner.Remove(UnitDesigner.ActiveElement);
    /// <summary>
    /// Enabled for any selected property, or for any selected element whose model is not the root.
    /// </summary>
    public bool CanRemove() => UnitDesigner.ActiveProperty != null || (UnitDesigner.ActiveElement != null && UnitDesigner.ActiveModel?.IsRoot != true);

    [UIGroup(nameof(LayoutGroup))]
    [UICommand("Elements", UICommandSection.Default | UICommandSection.Toolbar)]
    [UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.Save))]
    public Task SaveModelLayout()
    {
        // Runs the save-layout step on the preview first, then copies Source.StateContainer into a
        // new dictionary stored as Builder.State.
        return UIManager.ExecuteAsync(UnitDesigner.PreviewWindow.Preview, UICommand.Then(UICommand.SaveLayoutState(), () =>
        {
            UnitDesigner.Builder.State = new System.Collections.Generic.Dictionary<string, object>(UnitDesigner.Source.StateContainer);
        }));
    }
    /// <summary>
    /// Layout commands are enabled only while the root model is active and the preview shows a
    /// DesignViewModel.
    /// </summary>
    public bool CanSaveModelLayout() => UnitDesigner.RootModel == UnitDesigner.ActiveModel && UnitDesigner.PreviewWindow.Preview is DesignViewModel;
    [UIGroup(nameof(LayoutGroup))]
    [UICommand("Elements", UICommandSection.Default | UICommandSection.Toolbar)]
    [UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.Clear), UIPlatformIconAccent.Warning)]
    public void ResetModelLayout()
    {
        // Clears the layout in both places: an empty state for the source and a null state on the
        // builder.
        UnitDesigner.Source.StateContainer = new System.Collections.Generic.Dictionary<string, object>();
        UnitDesigner.Builder.State = null;
    }
    public bool CanResetModelLayout() => CanSaveModelLayout();

    public IUICommandResult OnClosing()
    {
        // Prompts only when there are counted changes since the last save; answering runs Save,
        // otherwise nothing is shown.
        return UnitDesigner.SavedVersion != UnitDesigner.Version ? UICommand.Question(Strings.SaveChangesQuestion, UICommand.Action(Save)) : null;
    }
}
