/*
 * Wraps one page of a record view so its content is built lazily by a provider delegate. A
 * LoadingViewModel stands in for the page while the provider is slow or after it fails. Each
 * finished view is passed to the owning RecordVM before it is stored. Actions requested through
 * Execute before the view exists are chained and run once it arrives. Initialize, which view
 * creation also triggers, may show the placeholder and refreshes the owner, while InitializeAsync
 * awaits the provider directly without touching the UI.
 */
using System;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Data.Entities.Core;
using Allaren.Framework;
using Allaren.UI.Annotations;
using Allaren.UI.ViewModels.Core;
using Allaren.Utils;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// The UI framework calls OnViewCreating when the view is created, which starts the full
    /// (non-partial) initialization.
    /// </summary>
    [UIViewEvents(OnViewCreating = nameof(OnViewCreating))]
    public class RecordPageInfoVM<T> where T : class, ILogicEntity, new()
    {
        private object _view;
        /// <summary>
        /// Actions queued by Execute before the page existed; after they run once, this is reset to
        /// null.
        /// </summary>
        private Func<object, Task> _delayExecute;

        private Func<Task<object>> ViewProvider { get; }
        private Func<bool> ViewCanReadProvider { get; }
        public string Name { get; }
        
        public object Icon { get; set; }
        public string Group { get; set; }
        public string Display { get; set; }
        /// <summary>
        /// With no predicate supplied, the page is always readable.
        /// </summary>
        public bool CanRead => ViewCanReadProvider == null || ViewCanReadProvider();
        public bool LoadOnStart { get; set; }

        public RecordVM<T> Owner { get; internal set; }

        /// <summary>
        /// Null while _view holds the placeholder, so a pending or failed load counts as not
        /// initialized and a later call retries.
        /// </summary>
        public object Page => _view is LoadingViewModel ? null : _view;
        public bool Initialized => Page != null;

        [UILayout(30)]
        public object View => _view;

        public RecordPageInfoVM(string name, Func<object> viewProvider, Func<bool> viewCanReadProvider = null)
        {
            AllarenGuard.ArgumentNotNullOrEmpty(name, nameof(name));
            AllarenGuard.ArgumentNotNull(viewProvider, nameof(viewProvider));

            this.Name = name;
            // A synchronous provider is wrapped in a completed task so both constructors feed the
            // same async path.
            this.ViewProvider = () => Task.FromResult(viewProvider());
            this.ViewCanReadProvider = viewCanReadProvider;
        }
        public RecordPageInfoVM(string name, Func<Task<object>> viewProvider, Func<bool> viewCanReadProvider = null)
        {
            AllarenGuard.ArgumentNotNullOrEmpty(name, nameof(name));
            AllarenGuard.ArgumentNotNull(viewProvider, nameof(viewProvider));

            this.Name = name;
            this.ViewProvider = viewProvider;
            this.ViewCanReadProvider = viewCanReadProvider;
        }

        public Task OnViewCreating()
        {
            return Initialize();
        }

        public Task Initialize() { return Initialize(false); }
        public Task InitializeAsync() { return Initialize(true); }
        private async Task Initialize(bool partialInit)
        {
            if (this.Initialized)
                return;

            // A retry from the reload button clears the error left by the previous attempt.
            if (_view is LoadingViewModel lvm)
                lvm.Exception = null;

            try
            {
                // The partial path shows no placeholder, does not check for a null view and never
                // refreshes the owner.
                if (partialInit)
                {
                    var view = await ViewProvider();
                    this.Owner.OnPageCreatedInternal(view);

                    _view = view;

                    if (_delayExecute != null)
                    {
                        await _delayExecute(_view);
                        _delayExecute = null;
                    }
                }
                else
                {
                    // Waits at most 350 ms: a provider finishing in 100 ms goes straight to the
                    // real view, while one taking 2 s shows the placeholder until it completes.
                    var initTask = AllarenTaskManager.Run(ViewProvider);

                    await Task.WhenAny(Task.Delay(350), initTask);
                    Object view;
                    if (initTask.IsCompleted)
                        view = initTask.Result;
                    else
                    {
                        // The placeholder's reload button re-enters the full Initialize.
                        _view = new LoadingViewModel { ReloadButtonAction = Initialize };
                        UIManager.Refresh(this.Owner);
                        view = await initTask;
                    }

                    if (view == null)
                        throw new Exception("Page provider returns null.");

                    // The owner is notified before _view is assigned, so Initialized is still
                    // false during that call.
                    this.Owner.OnPageCreatedInternal(view);

                    _view = view;

                    // Queued actions run before the refresh, so the owner is redrawn with their
                    // effects applied.
                    if (_delayExecute != null)
                    {
                        await _delayExecute(_view);
                        _delayExecute = null;
                    }

                    UIManager.Refresh(this.Owner);
                }
            }
            catch (Exception ex)
            {
                // Reuses an existing placeholder or creates one, so the error is shown alongside
                // the reload button.
                if (!(_view is LoadingViewModel lvm2))
                    _view = lvm2 = new LoadingViewModel { ReloadButtonAction = Initialize };
                lvm2.Exception = ex;

                if (!partialInit)
                    UIManager.Refresh(this.Owner);
            }
        }

        public async Task Execute(Func<object, Task> action)
        {
            AllarenGuard.ArgumentNotNull(action, nameof(action));

            if (Initialized)
                await action(View);
            else
            {
                var previous = _delayExecute;
                // With A queued and then B, the stored delegate awaits A and then B on the same
                // view, keeping call order.
                _delayExecute = previous == null ? action : async v => { await previous(v); await action(v); };
            }
        }

        public override string ToString()
        {
            return this.Display;
        }
    }
}
