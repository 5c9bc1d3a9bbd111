// The one place of this project for global usings and aliases that join names (BRIEF.md).
// The shared utilities (Guard, TypeUtils, DataHelper, ...) live in 010, namespace ELMEVEX.Utils.
global using ELMEVEX.Utils;

// 009 names the app's resource ids (Resource.Layout.Splash/Toolbar/Tabs, Resource.Id.toolbar): on a device the app's
// Resource class holds them all; here it is 013's TalteZa.XamAndroid.Resource (ahead of Xamarin.Forms.Platform.Android's).
global using Resource = TalteZa.XamAndroid.Resource;
