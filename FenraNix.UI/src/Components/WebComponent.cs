using System;
using System.Threading.Tasks;

namespace FenraNix.UI.Components
{
    /// <summary>
    /// The model of a web view: the page source, the object its scripts call, and scripts waiting to run in it.
    /// </summary>
    public class WebComponent
    {
        private string _source;
        private object _scriptObject;

        public event EventHandler SourceChanged;
        public event EventHandler ScriptObjectChanged;
        public event EventHandler InjectScriptRequested;

        public string Source
        {
            get => _source;
            set
            {
                if (_source == value) return;
                _source = value;
                SourceChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public object ScriptObject
        {
            get => _scriptObject;
            set
            {
                if (_scriptObject == value) return;
                _scriptObject = value;
                ScriptObjectChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public string PendingScript { get; set; }

        /// <summary>
        /// Queues a script for the web view and asks the view to run it.
        /// </summary>
        public void InjectScript(string script)
        {
            if (string.IsNullOrEmpty(script))
                return;

            PendingScript = string.IsNullOrEmpty(PendingScript) ? script : PendingScript + ";\n" + script;
            InjectScriptRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called when the page of the web view is loaded.
        /// </summary>
        public virtual Task OnLoadedAsync() => Task.CompletedTask;
        /// <summary>
        /// Called when the page of the web view is destroyed.
        /// </summary>
        public virtual Task OnDestroyedAsync() => Task.CompletedTask;
    }
}
