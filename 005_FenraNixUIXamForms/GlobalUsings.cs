// The one place of this project for global usings and aliases that join names (BRIEF.md).
// The shared utilities (Guard, TypeUtils, DataHelper, ...) live in 010, namespace ELMEVEX.Utils.
global using ELMEVEX.Utils;

// 005 and 008 use these classes of 007 (the older release, built into FenraNix.UI) under their new names.
global using UIColor = ELMEVEX.UI.StyleColor;
global using UIColors = ELMEVEX.UI.StyleColors;
global using UIIconSize = ELMEVEX.Drawing.IconSize;
global using GridLength = ELMEVEX.UI.GridLength;
global using GridUnitType = ELMEVEX.UI.GridUnitType;

// 005 uses these classes of 008 (the older Forms layer, in this project) with no using line.
global using XamFormsPlatformType = ELMEVEX.UI.XamForms.XamFormsPlatformType;
global using IControlWithTouchGestures = ELMEVEX.UI.XamForms.Utils.IControlWithTouchGestures;
global using XamMaterialTheme = ELMEVEX.UI.XamForms.Styles.XamMaterialTheme;
