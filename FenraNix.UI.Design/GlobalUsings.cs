// The one place of this project for global usings and aliases that join names.
// The shared utilities (Guard, TypeUtils, DataHelper, ...) live in 010, namespace ELMEVEX.Utils.
global using ELMEVEX.Utils;

// Classes of FenraNix.UI that stand under their older (007) names, joined as FenraNix.UI's own GlobalUsings.cs does.
global using UIColor = ELMEVEX.UI.StyleColor;
global using UIColors = ELMEVEX.UI.StyleColors;
global using UIStaticAttribute = ELMEVEX.UI.Attributes.UIStaticAttribute;

// The designer's sources name SizeMode without FenraNix.UI.Annotations.
global using SizeMode = FenraNix.UI.Annotations.SizeMode;
