// Plays Android's part (the package manager): reads the app's AndroidManifest.xml (a plain file beside the host) for the
// package name, the activities and the launcher activity (action MAIN, category LAUNCHER), and finds an activity's class
// by the name the manifest gives, in the app's assemblies beside the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Xml.Linq;

namespace AndroidHost;

internal sealed class AppManifest
{
    private static readonly XNamespace s_android = "http://schemas.android.com/apk/res/android";

    private AppManifest(string path, XDocument document)
    {
        Path = path;
        var manifest = document.Root;
        PackageName = (string)manifest?.Attribute("package");
        var activities = manifest?.Element("application")?.Elements("activity").ToList() ?? new List<XElement>();
        Activities = activities.Select(a => QualifiedName((string)a.Attribute(s_android + "name"))).ToList();
        LauncherActivity = activities
            .Where(a => a.Elements("intent-filter").Any(f =>
                f.Elements("action").Any(x => (string)x.Attribute(s_android + "name") == "android.intent.action.MAIN")
                && f.Elements("category").Any(x => (string)x.Attribute(s_android + "name") == "android.intent.category.LAUNCHER")))
            .Select(a => QualifiedName((string)a.Attribute(s_android + "name")))
            .FirstOrDefault();
        MessagingService = manifest?.Element("application")?.Elements("service")
            .Where(a => a.Elements("intent-filter").Any(f => f.Elements("action").Any(x => (string)x.Attribute(s_android + "name") == "com.google.firebase.MESSAGING_EVENT")))
            .Select(a => QualifiedName((string)a.Attribute(s_android + "name")))
            .FirstOrDefault();
        PhoneStateReceiver = manifest?.Element("application")?.Elements("receiver")
            .Where(a => a.Elements("intent-filter").Any(f => f.Elements("action").Any(x => (string)x.Attribute(s_android + "name") == "android.intent.action.PHONE_STATE")))
            .Select(a => QualifiedName((string)a.Attribute(s_android + "name")))
            .FirstOrDefault();
    }

    public string Path { get; }
    public string PackageName { get; }
    public IReadOnlyList<string> Activities { get; }
    public string LauncherActivity { get; }
    // The service that gets the app's push messages (intent filter com.google.firebase.MESSAGING_EVENT).
    public string MessagingService { get; }
    // The receiver of the phone's call states (intent filter android.intent.action.PHONE_STATE).
    public string PhoneStateReceiver { get; }

    public string ResourcesDirectory => System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Path) ?? ".", "Resources");

    public static AppManifest Load(string path) => new AppManifest(path, XDocument.Load(path));

    // The type an activity name stands for, in the assemblies beside the host (the app and what it references).
    public static Type FindType(string name)
    {
        foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            var type = assembly.GetType(name, false);
            if (type != null)
                return type;
        }
        foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
        {
            Assembly assembly;
            try
            {
                assembly = AssemblyLoadContext.Default.LoadFromAssemblyName(AssemblyName.GetAssemblyName(file));
            }
            catch (Exception e) when (e is BadImageFormatException or FileLoadException or FileNotFoundException)
            {
                continue;
            }
            var type = assembly.GetType(name, false);
            if (type != null)
                return type;
        }
        return null;
    }

    // A name that starts with a dot is relative to the package, as Android reads it.
    private string QualifiedName(string name) => name != null && name.StartsWith('.') ? PackageName + name : name;
}
