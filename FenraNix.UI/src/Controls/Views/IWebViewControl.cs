/*
 * Web view contract with a string Source and its UIWebSourceType, a base URL, a resource filter,
 * an untyped script object, a navigation switch, load and destroy events, and InjectScript taking
 * script text.
 */
using System;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;

namespace FenraNix.UI.Controls.Views
{
    public interface IWebViewControl : IVisualControl
    {
        event EventHandler<UIEventArgs> ContentLoaded;
        event EventHandler<UIEventArgs> ContentDestroyed;

        UIWebSourceType SourceType { get; set; }
        string Source { get; set; }
        string BaseUrl { get; set; }
        WebComponentResourceFilter ResourceFilter { get; set; }
        object ScriptObject { get; set; }
        bool AllowNavigation { get; set; }

        void InjectScript(string script);
    }
}
