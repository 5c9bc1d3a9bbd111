/*
 * Turns an exception into a dialog for the user. HandleExceptionAsync unwraps the exception to the
 * one worth showing and builds an optional help-link command and an optional details command. If
 * neither command exists it shows a plain message; otherwise it opens an exception box window
 * offering both. The details command later opens an exception view wired back to this handler,
 * whose protected internal methods supply system, assembly and product text. Every step is virtual
 * so subclasses can replace it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using FenraNix.UI.Platform.Resources;
using FenraNix.UI.ViewModels;
using FenraNix.Utils;

namespace FenraNix.UI
{
    public class DefaultExceptionHandler : IExceptionHandler
    {
        /// <summary>
        /// True only when an entry assembly exists and carries DebuggableAttribute; a null entry
        /// assembly yields false. AllowCustomExceptionProperties uses the same test.
        /// </summary>
        protected virtual bool AllowObjectBrowser => Assembly.GetEntryAssembly()?.GetCustomAttribute<DebuggableAttribute>() != null;
        protected virtual bool AllowCustomExceptionProperties => Assembly.GetEntryAssembly()?.GetCustomAttribute<DebuggableAttribute>() != null;

        Task IExceptionHandler.HandleExceptionAsync(UIAppContext appContext, object context, Exception exception)
        {
            try
            {
                // Exception
                var importantException = this.GetImportantException(exception);

                // Help command
                IUICommandResult showHelpCommand;
                var showHelpLocalTitle = Strings.Help;
                // The out title replaces Strings.Help only when it is non-empty, via
                // FirstNotNullOrEmpty. The default help command always sets it to null, so
                // Strings.Help stays.
                showHelpCommand = this.CreateShowExceptionHelpCommand(appContext, context, importantException, out var showHelpTitle);

                // Custom local title result have priority
                showHelpLocalTitle = DataHelper.FirstNotNullOrEmpty(showHelpTitle, showHelpLocalTitle);

                // Details command
                var showDetailsCommand = this.HasExceptionDetails(importantException) ? this.CreateShowExceptionDetailsCommand(appContext, context, exception) : null;

                // Nothing to do
                if (showHelpCommand == null && showDetailsCommand == null)
                {
                    // Reached when there is neither a help link nor details. For example, a
                    // WarningException without HelpLink gets no details command and no link, so it
                    // ends here.
                    var message = UIMessage.CreateFromException(importantException);
                    return appContext.ShowMessageAsync(context, message);
                }

                // Title 
                var title = this.GetExceptionTitle(importantException);

                // Show exception box
                return this.ShowExceptionAsync(appContext, context, title, importantException.Message, showDetailsCommand, showHelpCommand, showHelpLocalTitle);
            }
            catch (Exception ex)
            {
                // If building the dialog throws, one error message combining the original and the
                // new failure text goes to the current app context. Without a current context a
                // completed task is returned, so callers never await null.
                return (UIAppContext.Current?.ShowMessageAsync(null, new UIMessage(UIMessageType.Error, $"{exception?.Message} Exception occurred while creating exception details dialog. {ex.Message}".Trim()))) ?? Task.CompletedTask;
            }
        }

        protected virtual Task ShowExceptionAsync(UIAppContext appContext, object context, string title, string message, IUICommandResult showDetailsCommand, IUICommandResult showHelpCommand, string showHelpTitle)
        {
            var viewModel = new ExceptionBoxViewModel()
            {
                Title = title,
                Message = message,
                ShowDetailsCommand = showDetailsCommand,
                ShowHelpCommand = showHelpCommand,
                ShowHelpTitle = showHelpTitle
            };

            return UIManager.ShowWindowAsync(viewModel);
        }

        protected virtual Exception GetImportantException(Exception exception)
        {
            // Strips any depth of reflection wrappers. For example, TargetInvocationException
            // around TargetInvocationException around IOException yields the IOException.
            while (exception is TargetInvocationException && exception.InnerException != null)
                exception = exception.InnerException;

            // Only a single-inner AggregateException from mscorlib is unwrapped, and only one
            // level. Aggregates with several inner exceptions are shown whole.
            if (exception is AggregateException ae && ae.InnerExceptions.Count == 1 && ae.Source == "mscorlib")
                exception = ae.InnerExceptions[0];

            return exception;
        }
        protected virtual string GetExceptionTitle(Exception exception)
        {
            // Warnings get the warning title, and HasExceptionDetails denies them a details view.
            return exception is WarningException ? Strings.Warning : Strings.ApplicationException;
        }

        protected virtual bool HasExceptionDetails(Exception exception)
        {
            return !(exception is WarningException);
        }

        protected virtual IUICommandResult CreateShowExceptionHelpCommand(UIAppContext appContext, object context, Exception exception, out string showHelpTitle)
        {
            showHelpTitle = null;

            var helpLink = exception.HelpLink;
            // A null HelpLink yields no help command, but an empty string still produces a link.
            return helpLink != null ? UICommand.Link(helpLink) : null;
        }
        /// <summary>
        /// HandleExceptionAsync passes the original, unwrapped exception here. The details view
        /// therefore sees the full chain, while the title, message and help use the unwrapped one.
        /// </summary>
        protected virtual IUICommandResult CreateShowExceptionDetailsCommand(UIAppContext appContext, object context, Exception exception)
        {
            // The view model is built when the action runs, not when the box opens, so both debug
            // flags are read at click time.
            return new UIAction(() =>
            {
                var viewModel = new ExceptionViewModel(context, exception)
                {
                    ExceptionHandler = this,
                    AllowObjectBrowser = this.AllowObjectBrowser,
                    AllowCustomExceptionProperties = this.AllowCustomExceptionProperties
                };

                return UICommand.ShowWindow(viewModel);
            });
        }

        protected internal virtual string GetSystemInformation()
        {
            var builder = new StringBuilder();

            builder.AppendFormatLine("System: {0}", DefaultExceptionHandler.GetOsFullName());
            builder.AppendFormatLine("Environment: {0}", Environment.Version.ToString());
            builder.AppendFormatLine("UI Culture Installed: {0}", DefaultExceptionHandler.GetInstalledUICulture());
            builder.AppendFormatLine("UI Culture: {0}", CultureInfo.CurrentUICulture.DisplayName);
            builder.AppendFormatLine("Culture: {0}", CultureInfo.CurrentCulture.DisplayName);

            return builder.ToString();
        }
        protected internal virtual string GetAssembliesInformation()
        {
            var sb = new StringBuilder();

            var entryAssebmly = Assembly.GetEntryAssembly();
            if (entryAssebmly != null)
            {
                var entryAssebmlyName = entryAssebmly.FullName;
                {
                    var i = entryAssebmlyName?.IndexOf(", PublicKeyToken", StringComparison.OrdinalIgnoreCase);
                    if (i > 0) entryAssebmlyName = entryAssebmlyName.Substring(0, i.Value);
                }

                sb.AppendLine("Entry assembly:");
                sb.AppendLine(entryAssebmlyName);
                sb.AppendLine();
            }

            sb.AppendLine("Loaded assemblies:");
            // Sorting by full name keeps the list order stable between reports.
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().OrderBy(x => x.FullName))
            {
                var assemblyName = assembly.FullName;

                var i = assemblyName?.IndexOf(", PublicKeyToken", StringComparison.OrdinalIgnoreCase);
                if (i > 0) assemblyName = assemblyName.Substring(0, i.Value);

                sb.AppendLine(assemblyName);
            }

            return sb.ToString();
        }
        protected internal virtual string GetProductName()
        {
            try
            {
                // Falls back to "Program" when there is no entry assembly, when the product is
                // empty, or when reading it throws.
                var assebmly = Assembly.GetEntryAssembly();
                if (assebmly != null)
                    return DataHelper.FirstNotNullOrEmpty(AssemblyUtils.GetProduct(assebmly), "Program");
            }
            catch
            {
                // ignored
            }

            return "Program";
        }
        private static string GetOsFullName()
        {
            var name = Environment.OSVersion.VersionString;

            var sp = Environment.OSVersion.ServicePack;
            // The service pack is appended only when the version string does not already mention
            // "service" past its first character; a match at index 0 still appends.
            if (!string.IsNullOrEmpty(sp) && name.IndexOf("service", StringComparison.OrdinalIgnoreCase) <= 0)
                name = name + ", service pack: " + sp;

            return name;
        }
        private static CultureInfo GetInstalledUICulture()
        {
            return CultureInfo.InstalledUICulture;
        }
    }
}
