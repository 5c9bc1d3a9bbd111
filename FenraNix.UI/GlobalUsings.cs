// The one place of this project for global usings and aliases that join names.
// The shared utilities (Guard, TypeUtils, DataHelper, ...) live in 010, namespace ELMEVEX.Utils.
global using ELMEVEX.Utils;

// The newer 003 files use the design models with no using line.
global using FenraNix.UI.Design.Models;

// 003/004 use these classes of 007 (the older release) under their old or new names.
global using IconItem = ELMEVEX.Drawing.IconItem;
global using FontIconSet = ELMEVEX.Drawing.FontIconSet;
global using IconInstance = ELMEVEX.Drawing.IconInstance;
global using IconManager = ELMEVEX.Drawing.IconManager;
global using UIResourceImage = ELMEVEX.Drawing.ResourceImage;
global using UIIconWithColor = ELMEVEX.Drawing.IconWithColor;
global using UIStreamImage = ELMEVEX.Drawing.StreamImage;
global using UIColor = ELMEVEX.UI.StyleColor;
global using UIColors = ELMEVEX.UI.StyleColors;
global using GridLength = ELMEVEX.UI.GridLength;
global using GridUnitType = ELMEVEX.UI.GridUnitType;
global using UIActionCallback = ELMEVEX.UI.UIActionCallback;
global using UIEditorAttribute = ELMEVEX.UI.Attributes.UIEditorAttribute;
global using UIStaticAttribute = ELMEVEX.UI.Attributes.UIStaticAttribute;

// 007 uses these classes of 003/004 (the newer release), some under their old names.
global using FontIconItem = FenraNix.UI.Drawing.FontIconItem;
global using IImageProvider = FenraNix.UI.Drawing.IImageProvider;
global using EmptyImageProvider = FenraNix.UI.Drawing.EmptyImageProvider;
global using FontWeight = FenraNix.UI.UIFontWeight;
global using StyleFont = FenraNix.UI.UIFont;
global using HorizontalAlignment = FenraNix.UI.UIAlignment;
global using UIAlignment = FenraNix.UI.UIAlignment;
global using IUICommand = FenraNix.UI.IUICommand;
global using IUICommandStatus = FenraNix.UI.IUICommandStatus;
global using IUICommandUnavailableReason = FenraNix.UI.IUICommandUnavailableReason;
global using UICommandStatus = FenraNix.UI.UICommandStatus;
global using LocalizedString = FenraNix.UI.LocalizedString;
global using ExecutionPlan = FenraNix.UI.Threading.ExecutionPlan;
global using ExecutionStepOptions = FenraNix.UI.Threading.ExecutionStepOptions;
global using IExceptionHandler = FenraNix.UI.IExceptionHandler;
global using IMessageHandler = FenraNix.UI.IMessageHandler;
global using IDisplayProvider = FenraNix.UI.Components.IDisplayProvider;
global using ILinkProvider = FenraNix.UI.Components.ILinkProvider;
global using IDataMemberDescriptor = FenraNix.UI.ComponentModel.IPropertyDescriptor;
global using DelegateDataMemberDescriptor = FenraNix.UI.ComponentModel.DelegatePropertyDescriptor;
global using UIActionBehavior = FenraNix.UI.Annotations.UICommandBehavior;
global using UIDataTypeAttribute = FenraNix.UI.Annotations.UIDataTypeAttribute;
global using UIStringType = FenraNix.UI.Annotations.UIStringType;
global using UIStringAlignment = FenraNix.UI.Annotations.UIStringAlignment;
global using UIStaticType = FenraNix.UI.Annotations.UIStaticType;
global using UIPlatformUtils = FenraNix.UI.UIPlatformUtils;
global using UIColorModification = ELMEVEX.UI.StyleColorModification;
global using UIImageSource = FenraNix.UI.UIImageSource;
global using UIActionResult = FenraNix.UI.UIBackgroundActionResult;
