// The one place of this project for global usings and aliases that join names (BRIEF.md).
// The shared utilities (Guard, TypeUtils, DataHelper, ...) live in 010, namespace ELMEVEX.Utils.
global using ELMEVEX.Utils;

// 005 and 008 use these classes of 007 (the older release, built into FenraNix.UI) under their new names.
global using UIColor = ELMEVEX.UI.StyleColor;
global using UIColors = ELMEVEX.UI.StyleColors;
global using UIIconSize = ELMEVEX.Drawing.IconSize;

// 005 uses these classes of 008 (the older Forms layer, in this project) with no using line.
global using XamFormsPlatformType = ELMEVEX.UI.XamForms.XamFormsPlatformType;
global using IControlWithTouchGestures = ELMEVEX.UI.XamForms.Utils.IControlWithTouchGestures;
global using XamMaterialTheme = ELMEVEX.UI.XamForms.Styles.XamMaterialTheme;

// 008 names the 003 core's classes by their older names.
global using IControlLayout = FenraNix.UI.Controls.IControlVisualController;

// 008's editors derive from 005's entry/editor and use 005's label.
global using EntryControl = FenraNix.UI.XamForms.Controls.Editors.EntryControl;
global using EditorControl = FenraNix.UI.XamForms.Controls.Editors.EditorControl;
global using LabelControl = FenraNix.UI.XamForms.Controls.Common.LabelControl;
global using XamFormsControlInfo = FenraNix.UI.XamForms.Controls.XamFormsControlInfo;
global using XamFormsControlManager = FenraNix.UI.XamForms.Controls.XamFormsControlManager;
global using XamFormsControlFactory = FenraNix.UI.XamForms.Controls.XamFormsControlFactory;
global using XamFormsTypesConverter = FenraNix.UI.XamForms.XamFormsTypesConverter;
global using XamFormsPlatform = FenraNix.UI.XamForms.XamFormsPlatform;
global using ContentPageControl = FenraNix.UI.XamForms.Controls.Panels.ContentPageControl;
global using XamFormsViewBuilder = ELMEVEX.UI.XamForms.Design.XamFormsViewGenerator;
global using XamFormsViewResolver = FenraNix.UI.XamForms.Design.XamFormsViewResolver;
global using XamFormsViewModelResolver = FenraNix.UI.XamForms.Design.XamFormsViewModelResolver;
global using IUIViewResolver = FenraNix.UI.Design.UIViewResolver;
global using IUIViewModelResolver = FenraNix.UI.Design.UIViewModelResolver;
global using UIViewGenerator = FenraNix.UI.Design.UIViewBuilder;
global using UIPlatform = FenraNix.UI.UIPlatform;
global using UIManager = FenraNix.UI.UIManager;
global using UIStyleManager = FenraNix.UI.Styles.UIStyleManager;
global using UICommandStatus = FenraNix.UI.UICommandStatus;
global using ILinkResolver = FenraNix.UI.ILinkResolver;
global using IImageProvider = FenraNix.UI.Drawing.IImageProvider;
global using IDynamicViewContainer = FenraNix.UI.Controls.IContainerControl;
global using IDynamicViewManager = FenraNix.UI.Runtime.IDynamicViewManager;
global using DynamicViewManager = FenraNix.UI.Runtime.DynamicViewManager;
global using UIViewDataContext = FenraNix.UI.UIModelContext;
global using UIAlignment = FenraNix.UI.UIAlignment;

// 005's control factory, view resolver and app context use these controls of 008 (built here).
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

// 005 uses these drawing classes of 007 under their new names (as FenraNix.UI does).
global using IconItem = ELMEVEX.Drawing.IconItem;
global using IconSizeSerachMode = ELMEVEX.Drawing.IconSizeSerachMode;
global using UIResourceImage = ELMEVEX.Drawing.ResourceImage;
global using UIIconWithColor = ELMEVEX.Drawing.IconWithColor;
global using UIStreamImage = ELMEVEX.Drawing.StreamImage;
