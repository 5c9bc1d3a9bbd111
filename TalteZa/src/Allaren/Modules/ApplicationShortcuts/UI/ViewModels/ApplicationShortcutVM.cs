/*
 * Backs the card of one shortcut entity. Name, MainMenuGroup and Group write the model through
 * SetValue, while Icon and Color store icon and color names as strings on it. The *CanRead members
 * split the fields by Model.IsPage, so pages show main-menu group, icon and color, and other
 * shortcuts show their shortcut group. The icon lookup and the type descriptor builder are cached
 * per instance, and the lookup is reset whenever Color is set.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;
using Allaren.Data;
using Allaren.Data.Filters;
using Allaren.Modules.ApplicationShortcuts.Data.Entities;
using Allaren.Modules.ApplicationShortcuts.UI.Controllers;
using Allaren.UI.Attributes;
using Allaren.UI.Lookups;
using Allaren.UI.ViewModels;
using Allaren.UI.Windows.Groups;
using Allaren.Utils;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.ApplicationShortcuts.UI.ViewModels
{
    [UIController(typeof(Controllers.ApplicationShortcutController))]
    [UIView(StartupActiveMember = nameof(Name))]
    public class ApplicationShortcutVM : LogicEntityVM<ApplicationShortcut>, ICustomTypeDescriptorProvider
    {
        private AppIconsLookup _iconsLookup;
        private UIColor? _color;
        private TypeDescriptorBuilder _builder;

        [Obsolete("Initalize using AllarenAsyncClassFactory", true)]
        public ApplicationShortcutVM()
        {
        }

        /// <summary>
        /// Address is hidden and always null on the card.
        /// </summary>
        [DisplayName("Adres")]
        [UIBrowsable(false)]
        public override string Address => null;


        [DisplayName("Nazwa")]
        [Required]
        [UILayout(41)]
        public string Name
        {
            get => Model.Name;
            set => SetValue(nameof(Name), () => Model.Name, v => Model.Name = v, value);
        }

        [DisplayName("Grupa")]
        [UILayout(46)]
        [AllarenUIDictionary(AllarenDictionaryType.MainManuGroup)]
        public AllarenAppWindowsGroupsTypes? MainMenuGroup
        {
            get => Model.MainMenuGroupId;
            set => SetValue(nameof(MainMenuGroup), () => Model.MainMenuGroupId, v => Model.MainMenuGroupId = v, value);
        }

        /// <summary>
        /// MainMenuGroup and Group never show together: the main-menu group is read for pages, the
        /// shortcut group for all other shortcuts.
        /// </summary>
        public bool MainMenuGroupCanRead => Model.IsPage;

        [DisplayName("Grupa")]
        [UILayout(52)]
        [AllarenUIListLookup(AllarenListType.ApplicationShortcutsGroups)]
        public int? Group
        {
            get => Model.GroupId;
            set => SetValue(nameof(Group), () => Model.GroupId, v => Model.GroupId = v, value);
        }

        public bool GroupCanRead => !Model.IsPage;

        [DisplayName("Ikona")]
        [UILayout(57)]
        [Allaren.UI.Attributes.VendoUILookup(nameof(IconsLookup))]
        public object Icon
        {
            get => AppIcons.GetIcon(Model.IconName);
            // The icon is kept by its string form; null clears IconName.
            set => Model.IconName = value == null ? null : value.ToString();
        }

        public bool IconCanRead => Model.IsPage;

        /// <summary>
        /// Built lazily with the color current at first use; the Color setter drops it so the next
        /// read rebuilds it in the new color.
        /// </summary>
        public AppIconsLookup IconsLookup => _iconsLookup ?? (_iconsLookup = new AppIconsLookup(Color));

        [UICommand("Icon", UICommandSection.Edit, 62,
            IconMethod = nameof(IconPreviewCommandIcon),
            DisplayNameMethod = nameof(IconPreviewDisplayName))]
        public Task IconPreviewCommand()
        {
            if (Icon == null)
                return Task.CompletedTask;

            return UIManager.ShowWindowAsync(new IconPreviewVM(Icon, Color), new UIWindowOptions { ModelessMode = true, Backdrop = true });
        }
        public object IconPreviewCommandIcon()
        {
            if (Icon == null)
                return null;

            if (!Color.HasValue)
                return Icon;

            return new UIIconWithColor(Icon, Color.Value);
        }
        public IUICommandStatus CanIconPreviewCommand()
        {
            return UICommandStatus.CreateAbsolute(Icon != null);
        }
        public string IconPreviewDisplayName()
        {
            return Icon?.ToString() ?? string.Empty;
        }

        [DisplayName("Kolor")]
        [UILayout(82)]
        [UIColorPicker]
        public UIColor? Color
        {
            // ColorName is parsed back to a UIColor through TryParseDefault; the setter writes the
            // color's string form, or null for no color.
            get => AllarenDataHelper.TryParseDefault<UIColor>(Model.ColorName);
            set
            {
                Model.ColorName = value.HasValue ? value.ToString() : null;
                _iconsLookup = null;
            }
        }

        /// <summary>
        /// Color is offered only for pages and only on the web or WinForms platforms.
        /// </summary>
        public bool ColorCanRead => Model.IsPage && (AllarenAppPlatform.Current.IsWeb || AllarenAppPlatform.Current.PlatformType == AllarenAppPlatformTypes.WinForms);

        /// <summary>
        /// A shortcut with no name shows the translated "Nowy skrót" text.
        /// </summary>
        public override string ToString() => DataHelper.FirstNotNullOrEmpty(Name, NetTranslationsHelper._TX("Nowy skrót"));

        /// <summary>
        /// The builder is made on the first call only; on mobile platforms the Color property is
        /// removed from it then, so every descriptor created later also lacks it.
        /// </summary>
        public ITypeDescriptor GetTypeDescriptor()
        {
            if (_builder != null)
                return _builder.Create();

            _builder = new TypeDescriptorBuilder(GetType());
            if (AllarenAppPlatform.Current.IsMobile)
            {
                var color = _builder.Properties.FirstOrDefault(x => x.Name == nameof(Color));
                _builder.Properties.Remove(color);
            }

            return _builder.Create();
        }
    }
}
