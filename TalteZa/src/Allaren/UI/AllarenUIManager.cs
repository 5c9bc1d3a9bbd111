/*
 * A static facade over UIManager for the app's UI work: posting actions to the UI thread, running
 * work in a progress window or behind a loading indicator, showing dialogs and select dialogs,
 * messages, exceptions and confirmations. The Task-returning forms pass straight to UIManager, and
 * the async void forms await them. Those forms then hand the outcome to callbacks through
 * CallBackAsync, which posts onSuccess or onError back through UIManager.PostAsync. Dialog forms
 * return their model, or the focused row, only when the window closed with a true result, and null
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Components;
using Allaren.ComponentModel;
using Allaren.Data;
using Allaren.UI.Lookups;
using Allaren.UI.ViewModels;
using Allaren.Utils;


namespace Allaren.UI
{
    public static class AllarenUIManager
    {
        #region Fields

        private static readonly Semaphore s_quickApiActionSemaphore = new Semaphore(1, 1);
        private static readonly Semaphore s_actionLoadingSemaphore = new Semaphore(1, 1);

        #endregion

        #region Model facade

        /// <summary>
        /// Returns UIManager's task so the caller can await the action and observe its failure,
        /// unlike the fire-and-forget Post forms below.
        /// </summary>
        public static Task PostAsync(object context, Action action)
        {
            return UIManager.PostAsync(context, action);
        }
        public static async void Post(object context, Action action)
        {
            // The catch keeps a failed post from escaping this async void method, where no caller
            // could observe it.
            try
            {
                await UIManager.PostAsync(context, action);
            }
            catch(Exception)
            {
                // Nie udało sie wyświetlić błędu
            }
        }
        public static async void Post(object context, int millisecondsDelay, Action action)
        {
            try
            {
                // Both argument checks throw inside the try, so, like a posting failure, they end
                // in the catch and the caller gets no exception.
                if(millisecondsDelay < 0)
                    throw new ArgumentOutOfRangeException(nameof(millisecondsDelay));
                if(action is null)
                    throw new ArgumentNullException(nameof(action));

                // A zero delay posts at once; after a real delay ConfigureAwait(false) lets the
                // wait end off the UI thread, and PostAsync brings the action back to it.
                if(millisecondsDelay > 0)
                    await Task.Delay(millisecondsDelay).ConfigureAwait(false);

                await UIManager.PostAsync(context, action);
            }
            catch(Exception)
            {
                // Nie udało sie wyświetlić błędu
            }
        }

        public static async Task<T> ShowActionLoadingAsync<T>(object context, Func<Task<T>> action) where T : class
        {
            // The lambda below fills this variable. If the progress reports no exception, the
            // value is returned as it stands, and it stays null when the lambda never assigned it.
            T result = null;

            // The cast picks the token-taking Create overload. The token is not passed to the
            // action, so the action cannot be cancelled through it.
            var r = await UIManager.ShowProgressAsync(context, UIBackgroundAction.Create("", (Func<CancellationToken, Task>)(async ct => result = await action())));
            if(r.Exception != null)
                throw r.Exception;

            return result;
        }

        public static Task<UIBackgroundActionResult> ShowProgressWindowAsync(object context, Action action)
        {
            // Action and UIBackgroundAction are unrelated types, so this cast relies on a
            // conversion that UIBackgroundAction defines.
            return ShowProgressWindowAsync(context, (UIBackgroundAction)action);
        }
        public static Task<UIBackgroundActionResult> ShowProgressWindowAsync(object context, string title, Action action)
        {
            return ShowProgressWindowAsync(context, UIBackgroundAction.Create(title, action));
        }
        public static Task<UIBackgroundActionResult> ShowProgressWindowAsync(object context, FenraNix.UI.Threading.ExecutionPlan plan)
        {
            return ShowProgressWindowAsync(context, (UIBackgroundAction)plan);
        }
        public static Task<UIBackgroundActionResult> ShowProgressWindowAsync(object context, string title, Func<Task> asyncAction)
        {
            AllarenGuard.ArgumentNotNull(asyncAction, nameof(asyncAction));

            // The async work becomes a one-step plan; a null title becomes "", and the step's
            // cancellation token is ignored.
            var plan = new FenraNix.UI.Threading.ExecutionPlan();
            plan.Steps.AddAsync(title ?? "", (Func<CancellationToken, Task>)(ct => asyncAction()), new FenraNix.UI.Threading.ExecutionStepOptions());
            return ShowProgressWindowAsync(context, plan);
        }
        public static Task<UIBackgroundActionResult> ShowProgressWindowAsync(object context, UIBackgroundAction action)
        {
            // All ShowProgressWindowAsync overloads end here.
            return UIManager.ShowProgressAsync(context, action);
        }

        /// <summary>
        /// Runs <paramref name="onWorking"/> in the progress window (titled <paramref name="title"/>), then calls back on the UI
        /// thread: <paramref name="onFinished"/> when it succeeded, <paramref name="onError"/> with its exception when it failed.
        /// </summary>
        public static async void ShowProgressWindow(object context, string title, Action onWorking = null, Action onFinished = null, Action<Exception> onError = null, bool cancelable = false)
        {
            // A null title becomes "" and a null onWorking becomes a no-op, so the window still
            // runs and the callbacks still fire.
            var result = await ShowProgressWindowAsync(context, title ?? "", onWorking ?? (() => { }));
            await CallBackAsync(context, result, onFinished, onError);
        }

        /// <summary>Runs the plan in the progress window, then calls back on the UI thread (see the other form).</summary>
        public static async void ShowProgressWindow(object context, FenraNix.UI.Threading.ExecutionPlan plan, Action onSuccess = null, Action<Exception> onFail = null, bool cancelable = false)
        {
            var result = await ShowProgressWindowAsync(context, plan);
            await CallBackAsync(context, result, onSuccess, onFail);
        }

        /// <summary>Runs the plan in the progress window and hands its result to <paramref name="callback"/> on the UI thread.</summary>
        public static async void ShowProgressWindow(object context, FenraNix.UI.Threading.ExecutionPlan plan, Action<UIBackgroundActionResult> callback)
        {
            // The callback gets the result whatever the outcome; without a callback the result is
            // dropped.
            var result = await ShowProgressWindowAsync(context, plan);
            if (callback != null)
                await UIManager.PostAsync(context, () => callback(result));
        }

        /// <summary>
        /// result?.Result != true covers a null result, a false one and a null Result. For example,
        /// Result false with no Exception makes onError receive a new OperationCanceledException.
        /// </summary>
        private static Task CallBackAsync(object context, UIBackgroundActionResult result, Action onSuccess, Action<Exception> onError)
        {
            // onSuccess only when the work succeeded; UIManager.ShowProgressAsync has shown a failure's error, onError gets it
            // (a cancelled work's as the OperationCanceledException its callers look for)
            if (result?.Result != true)
                return onError != null ? UIManager.PostAsync(context, () => onError(result?.Exception ?? new OperationCanceledException())) : Task.CompletedTask;
            // Returning Task.CompletedTask when no callback is given lets callers await this
            // method without special cases.
            return onSuccess != null ? UIManager.PostAsync(context, onSuccess) : Task.CompletedTask;
        }

        public static async Task<bool?> ShowWindowAsync(object model)
        {
            // Context object po stronie klienta powinno łapać model
            return (await UIManager.ShowWindowAsync(model).ConfigureAwait(false)).Result;
        }

        /// <summary>
        /// A list view model not yet in select mode has its enter actions cleared and is switched
        /// to select mode before the window shows. The caller gets the model back only when the
        /// window's result is true.
        /// </summary>
        public static async Task<T> ShowSelectDialogAsync<T>(T model, object controller) where T : class
        {
            if(model is ListVM vm && !vm.IsSelectMode)
            {
                vm.EnterAction = null;
                vm.EnterActionWithUIResult = null;
                await vm.SetIsSelectMode(true);
            }

            var status = (await UIManager.ShowWindowAsync(new FenraNix.UI.UIModelContext(model, controller))).Result;
            return status is true ? model : null;
        }
        public static async Task<T> ShowSelectDialogAsync<T>(SelectDisplayVM<T> model) where T : DisplayVM
        {
            var status = (await UIManager.ShowWindowAsync(model)).Result;
            // The selected item is the row that has focus when the dialog closes with true.
            return status is true ? model.FocusedRow : null;
        }
        public static async Task<T?> ShowSelectDialogAsync<T>() where T : struct, Enum
        {
            var lookup = (await ShowSelectDialogAsync(new EnumDictionaryVM(typeof(T)), null))?.FocusedItem;
            // The result is null when the dialog is cancelled, when the focused item is not a
            // DisplayVM, or when its Key is not a T.
            return (lookup as DisplayVM)?.Key is T t
                ? t
                : null;
        }
        public static async Task<IKeyWithDisplayName> ShowSelectDialogAsync(AllarenDictionaryType dictionaryType, DataFilter recordFilters = null)
        {
            // The lookup comes from the dictionary attribute, with the filters set on it. The
            // result below is null unless the selected object is an AllarenDictionaryLookupVM.
            FenraNix.UI.Components.IItemLookup lookup = new Attributes.VendoUIDictionaryAttribute(dictionaryType) { RecordFiltersCore = recordFilters }.GetItemLookup();
            var selected = await ShowSelectDialogAsync<IItemLookup>(lookup, null);
            return (selected as AllarenDictionaryLookupVM)?.ItemsFocused;
        }
        public static async Task<T> ShowSelectDialogAsync<T>(IEnumerable<T> items, Func<T, string> captionSelector = null)
        {
            // Each item gets a fresh Guid key, so equal items or equal captions still map back to
            // the right item. For example, with ["a", "b"], picking the second row looks up its
            // Guid and returns "b".
            var dict = items
                .Select(x => (Guid.NewGuid(), x))
                .ToDictionary(x => x.Item1);

            var vm = new SelectDisplayVM(false, true);
            foreach(var (key, value) in dict)
                vm.Items.Add(new DisplayVM(key, captionSelector is null ? value.Item2.ToString() : captionSelector(value.Item2)));

            var item = await ShowSelectDialogAsync(vm);
            // A cancelled dialog or an unknown key returns default(T).
            if(item is null || !dict.TryGetValue((Guid)item.Key, out var result))
                return default;

            return result.Item2;
        }


        // Show dialog

        public static Task<T> ShowDialogAsync<T>(T model) where T : class
        {
            return ShowDialogAsync(model, null);
        }
        /// <summary>
        /// SavedVersion is read before and after the window. The model comes back when the result
        /// is true or the version grew: with v = 3 and v2 = 4, a window closed without true still
        /// returns the model. When either version is null, v2 &gt; v is false.
        /// </summary>
        public static async Task<T> ShowDialogAsync<T>(T model, object controller = null) where T : class
        {
            var m = model as AllarenBaseVM;
            var v = m?.SavedVersion;

            var context = await UIManager.ShowWindowAsync(new FenraNix.UI.UIModelContext(model, controller)).ConfigureAwait(false);
            var v2 = m?.SavedVersion;
            return context.Result is true || v2 > v ? model : null;
        }
        public static void ShowMainPage(object model, object controller = null)
        {
            // the app's main page, made as at the start: the pages before it go (the app's start page comes in its place later)
            if (Xamarin.Forms.Application.Current is ELMEVEX.UI.XamForms.App.XamApplication app && app.ClearHistory())
                app.Navigate(controller == null ? model : new FenraNix.UI.UIModelContext(model, controller));
            else
                UIManager.ShowWindowAsync(new FenraNix.UI.UIModelContext(model, controller));
        }
        [Obsolete("Replace static call with 'return UICommand.Close(...)'")]
        public static bool Close(object context, bool? result)
        {
            // The close command is started without awaiting; a null result returns false.
            UIManager.ExecuteAsync(context, UICommand.Close(result));
            return result.GetValueOrDefault();
        }


        // Controls

        public static void ShowMessage(object context, UIMessageType type, string message)
        {
            UIManager.ShowMessageAsync(context, type, message, null);
        }
        public static void ShowMessage(object context, DataStateType type, string message)
        {
            // DataStateType.Error and DataStateType.Critical both show as errors, and any unlisted
            // value shows with UIMessageType.None.
            UIManager.ShowMessageAsync(context, type switch
            {
                DataStateType.Success => UIMessageType.Success,
                DataStateType.Information => UIMessageType.Information,
                DataStateType.Warning => UIMessageType.Warning,
                DataStateType.Error or DataStateType.Critical => UIMessageType.Error,
                _ => UIMessageType.None,
            }, message, null);
        }
        public static bool ShowException(object context, Exception ex)
        {
            try
            {
                // The OnlyOnFaulted continuation reads the task's exception so that a failed
                // display does not surface as an unobserved task exception. True only means the
                // display was started; false means starting it threw.
                ShowExceptionAsync(context, ex).ContinueWith(t => { var _ = t.Exception; }, TaskContinuationOptions.OnlyOnFaulted);
                return true;
            }
            catch
            {
                return false;
            }
        }
        public static Task ShowExceptionAsync(object context, Exception ex)
        {
            return UIManager.ShowExceptionAsync(context, ex);
        }
        public static bool TryShowException(object context, Exception ex)
        {
            try
            {
                // This method behaves exactly like ShowException above.
                ShowExceptionAsync(context, ex).ContinueWith(t => { var _ = t.Exception; }, TaskContinuationOptions.OnlyOnFaulted);
                return true;
            }
            catch
            {
                return false;
            }
        }
        public static Task<bool> ShowConfirmation(string message)
        {
            return ShowConfirmationCore(message);
        }

        public static Task<bool> ShowConfirmation(string title, string message)
        {
            // This overload passes its title to the platform, while the message-only form sends a
            // null title through ShowConfirmationCore.
            return AllarenAppPlatformCore.Current.ShowConfirmation(title, message);
        }

        /// <summary>Shows the dialog and hands its result (the model, or null when cancelled) to <paramref name="callback"/> on the UI thread.</summary>
        public static async void ShowDialog<T>(T model, object controller = null, Action<T> callback = null) where T : class
        {
            // The callback receives the model or null, as ShowDialogAsync decides, and it is
            // posted with the model as its context.
            var result = await ShowDialogAsync(model, controller);
            if (callback != null)
                await UIManager.PostAsync(model, () => callback(result));
        }

        /// <summary>Shows the select dialog and hands its result (the dialog's model, or null when cancelled) to <paramref name="callback"/>.</summary>
        public static async void ShowSelectDialog<T>(T model, Action<T> callback) where T : class
        {
            var result = await ShowSelectDialogAsync(model, null);
            if (callback != null)
                await UIManager.PostAsync(model, () => callback(result));
        }

        /// <summary>Runs <paramref name="function"/> with the loading indicator, then calls back on the UI thread.</summary>
        public static async void ShowActionLoading(object context, Action function, Action onFinished = null, Action<Exception> onError = null)
        {
            // The loading indicator runs the work under an empty title, then CallBackAsync picks
            // onFinished or onError.
            var result = await UIManager.ShowProgressAsync(context, UIBackgroundAction.Create("", function));
            await CallBackAsync(context, result, onFinished, onError);
        }

        /// <summary>Runs <paramref name="function"/> with the loading indicator, then hands its value to <paramref name="onFinished"/> on the UI thread.</summary>
        public static void ShowActionLoading<T>(object context, Func<T> function, Action<T> onFinished = null, Action<Exception> onError = null)
        {
            // The wrapper stores the function's value, and onFinished reads it only after success.
            // For example, a function returning 5 leads to onFinished(5), while a failure goes to
            // onError instead.
            T value = default;
            ShowActionLoading(context, () => { value = function(); }, onFinished == null ? null : () => onFinished(value), onError);
        }

        /// <summary>Runs a short API call in the progress window (titled <paramref name="title"/>), then calls back on the UI thread.</summary>
        public static void ShowQuickApiActionProgress(object context, string title, Action function, Action onFinished = null, Action<Exception> onError = null)
        {
            // This delegates to the titled ShowProgressWindow, so a null title or null function is
            // replaced there.
            ShowProgressWindow(context, title, function, onFinished, onError);
        }

        /// <summary>Runs a short API call in the progress window (titled <paramref name="title"/>); an error is shown.</summary>
        public static async Task ShowQuickApiActionProgressAsync(object context, string title, Action function)
        {
            var result = await ShowProgressWindowAsync(context, title ?? "", function);
            // With no callbacks, CallBackAsync completes at once, so the returned task completes
            // normally whether the work succeeded or failed.
            await CallBackAsync(context, result, null, null);
        }
        public static async Task<bool> ShowConfirmationCore(string message)
        {
            // możemy nie mieć przekazać aktualnego modelu w tym miejscu
            return await AllarenAppPlatformCore.Current.ShowConfirmation(null, message);
        }

        #endregion
    }
}
