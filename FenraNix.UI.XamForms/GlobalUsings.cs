// The one place of this project for global usings and aliases that join names.
// The shared utilities (Guard, TypeUtils, DataHelper, ...) live in 010, namespace ELMEVEX.Utils.
global using ELMEVEX.Utils;

// 005 and 008 use these classes of 007 (the older release, built into FenraNix.UI) under their new names
// (as FenraNix.UI's own GlobalUsings.cs joins them).
global using UIColor = ELMEVEX.UI.StyleColor;
global using UIColors = ELMEVEX.UI.StyleColors;
global using UIIconSize = ELMEVEX.Drawing.IconSize;
global using IconItem = ELMEVEX.Drawing.IconItem;
global using IconSizeSerachMode = ELMEVEX.Drawing.IconSizeSerachMode;
global using UIResourceImage = ELMEVEX.Drawing.ResourceImage;
global using UIIconWithColor = ELMEVEX.Drawing.IconWithColor;
global using UIStreamImage = ELMEVEX.Drawing.StreamImage;

// 008 names the classes of the FenraNix core (003/004) by their older names, or from ELMEVEX.UI namespaces.
global using IControlLayout = FenraNix.UI.Controls.IControlVisualController;
global using IDynamicViewContainer = FenraNix.UI.Controls.IContainerControl;
global using IDynamicViewManager = FenraNix.UI.Runtime.IDynamicViewManager;
global using DynamicViewManager = FenraNix.UI.Runtime.DynamicViewManager;
global using UIViewDataContext = FenraNix.UI.UIModelContext;
global using UIViewGenerator = FenraNix.UI.Design.UIViewBuilder;
global using IUIViewResolver = FenraNix.UI.Design.UIViewResolver;
global using IUIViewModelResolver = FenraNix.UI.Design.UIViewModelResolver;
global using UIPlatform = FenraNix.UI.UIPlatform;
global using UIManager = FenraNix.UI.UIManager;
global using UIStyleManager = FenraNix.UI.Styles.UIStyleManager;
global using UICommandStatus = FenraNix.UI.UICommandStatus;
global using UIAlignment = FenraNix.UI.UIAlignment;
global using ILinkResolver = FenraNix.UI.ILinkResolver;
global using IImageProvider = FenraNix.UI.Drawing.IImageProvider;

// 008 uses these classes of 005 (the copies built; 008's own copies are out of the build, see the csproj).
global using XamFormsPlatform = FenraNix.UI.XamForms.XamFormsPlatform;
global using XamFormsTypesConverter = FenraNix.UI.XamForms.XamFormsTypesConverter;
global using XamFormsControlInfo = FenraNix.UI.XamForms.Controls.XamFormsControlInfo;
global using XamFormsViewResolver = FenraNix.UI.XamForms.Design.XamFormsViewResolver;
global using XamFormsViewModelResolver = FenraNix.UI.XamForms.Design.XamFormsViewModelResolver;
global using ContentPageControl = FenraNix.UI.XamForms.Controls.Panels.ContentPageControl;
global using EntryControl = FenraNix.UI.XamForms.Controls.Editors.EntryControl;
global using EditorControl = FenraNix.UI.XamForms.Controls.Editors.EditorControl;
global using LabelControl = FenraNix.UI.XamForms.Controls.Common.LabelControl;

// 005 uses these classes of 008 with no using line (its control factory, view resolver, platform and app context).
global using XamFormsPlatformType = ELMEVEX.UI.XamForms.XamFormsPlatformType;
global using IControlWithTouchGestures = ELMEVEX.UI.XamForms.Utils.IControlWithTouchGestures;
global using XamMaterialTheme = ELMEVEX.UI.XamForms.Styles.XamMaterialTheme;
global using XamFormsViewBuilder = ELMEVEX.UI.XamForms.Design.XamFormsViewGenerator;
global using PlaceholderControl = ELMEVEX.UI.XamForms.Controls.Common.PlaceholderControl;
global using StaticControl = ELMEVEX.UI.XamForms.Controls.Common.StaticControl;
global using SearchBarControl = ELMEVEX.UI.XamForms.Controls.Common.SearchBarControl;
global using TextEditControl = ELMEVEX.UI.XamForms.Controls.Editors.TextEditControl;
global using TextAreaEditControl = ELMEVEX.UI.XamForms.Controls.Editors.TextAreaEditControl;
global using CheckEditControl = ELMEVEX.UI.XamForms.Controls.Editors.CheckEditControl;
global using SwitchEditControl = ELMEVEX.UI.XamForms.Controls.Editors.SwitchEditControl;
global using TimeSpanEditControl = ELMEVEX.UI.XamForms.Controls.Editors.TimeSpanEditControl;
global using ComboBoxEditControl = ELMEVEX.UI.XamForms.Controls.Editors.ComboBoxEditControl;
global using NavigationPageControl = ELMEVEX.UI.XamForms.Controls.Panels.NavigationPageControl;
