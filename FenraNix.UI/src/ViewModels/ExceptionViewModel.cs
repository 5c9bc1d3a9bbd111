/*
 * Builds a window that reports an unhandled exception: a title naming the product, the messages of
 * every exception in the chain, a detailed stack trace section, system information, and optional
 * object browsers for the exception and a context object. Each text section is computed on first
 * read and then cached in a private field. GetAllExceptions flattens nested and aggregated
 * exceptions, and both the message text and the stack trace text enumerate its result. The copy
 * and save commands share one combined report made of the stack trace and system information
 * texts. ExceptionHandler must be assigned before Title or SystemInformation is read, since both
 * call into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using FenraNix.UI.Annotations;
using FenraNix.UI.Platform.Resources;
using FenraNix.UI.Services;
using FenraNix.Utils;

namespace FenraNix.UI.ViewModels
{
    [UIView(HideGroupBorder = true)]
    [UIWindow(UIWindowType.Window)]
    [UIWindowLayout(LayoutType = UILayoutEngineType.DockLayout)]
    internal class ExceptionViewModel
    {
        public object Context { get; }
        public Exception Exception { get; }
        public DefaultExceptionHandler ExceptionHandler { get; set; }
        public bool AllowObjectBrowser { get; set; }
        public bool AllowCustomExceptionProperties { get; set; }

        [UIInject]
        public UIPlatform Platform { get; set; }
        /// <summary>
        /// Captured once at construction, so the report's time lines and the saved file name all
        /// refer to the same moment, however late they are read.
        /// </summary>
        private readonly DateTime _dateTime = DateTime.Now;


        [UIGroup, UILayout(33)] public string GeneralGroup => Strings.ExceptionViewModel_GeneralGroup;
        [UIGroup, UILayout(36)] public string StackTraceGroup => Strings.ExceptionViewModel_StackTraceGroup;
        [UIGroup, UILayout(39)] public string SystemInformationGroup => Strings.ExceptionViewModel_SystemInformationGroup;
        [UIGroup, UILayout(42)] public string ExceptionBrowserGroup => Strings.ExceptionViewModel_ExceptionBrowserGroup;
        /// <summary>
        /// Follows AllowObjectBrowser, which is the same condition under which ExceptionBrowser
        /// returns a browser instead of null.
        /// </summary>
        public bool ExceptionBrowserGroupCanRead => AllowObjectBrowser;
        [UIGroup, UILayout(46)] public string ContextBrowserGroup => Strings.ExceptionViewModel_ContextBrowserGroup;
        public bool ContextBrowserGroupCanRead => AllowObjectBrowser && Context != null;


        [UIGroup("GeneralGroup", true), UILayout(1, 0, ColumnSpan = 2)]
        public string GeneralErrorGroup => Strings.ExceptionViewModel_GeneralErrorGroup;


        [UIGroup("GeneralGroup"), UILayout(0, 0, ColumnSizeMode = SizeMode.FitToContent), UIImage(64)]
        public object Icon { get; }
        [UIDisplay(typeof(Strings), nameof(Strings.ExceptionViewModel_Title)), UIGroup("GeneralGroup"), UILayout(0, 1), UIText]
        public string Title => _title ?? (_title = GetTitleMessage());
        [UIDisplay(typeof(Strings), nameof(Strings.ExceptionViewModel_Message)), UIGroup("GeneralErrorGroup"), UILabel(false), UIString(UIStringType.Multiline, MinimumLineCount = 20)]
        public string Message => _message ?? (_message = GetMessageString());
        [UIDisplay(typeof(Strings), nameof(Strings.ExceptionViewModel_StackTrace)), UIGroup("StackTraceGroup"), UILabel(false), UIString(UIStringType.Multiline, MinimumLineCount = 20)]
        public string StackTrace => _stackTrace ?? (_stackTrace = GetStackTraceString());
        [UIDisplay(typeof(Strings), nameof(Strings.ExceptionViewModel_SystemInformation)), UIGroup("SystemInformationGroup"), UILabel(false), UIString(UIStringType.Multiline, MinimumLineCount = 20)]
        public string SystemInformation => _systemInformation ?? (_systemInformation = GetSystemInformation());


        [UIDisplay(typeof(Strings), nameof(Strings.ExceptionViewModel_Exception)), UIGroup("ExceptionBrowserGroup"), UILayout(83, RowSizeMode = SizeMode.Fill)]
        public ObjectBrowserViewModel ExceptionBrowser => AllowObjectBrowser ? _exceptionBrowser ?? (_exceptionBrowser = new ObjectBrowserViewModel { Source = Exception }) : null;
        [UIDisplay(typeof(Strings), nameof(Strings.ExceptionViewModel_Context)), UIGroup("ContextBrowserGroup"), UILayout(88, RowSizeMode = SizeMode.Fill)]
        public ObjectBrowserViewModel ContextBrowser => AllowObjectBrowser && Context != null ? _contextBrowser ?? (_contextBrowser = new ObjectBrowserViewModel { Source = Context }) : null;


        private string _title;
        private string _message;
        private string _stackTrace;
        private string _systemInformation;
        private ObjectBrowserViewModel _exceptionBrowser;
        private ObjectBrowserViewModel _contextBrowser;


        public ExceptionViewModel(object context, Exception exception)
        {
            Icon = UIPlatformIcons.Error;
            Context = context;
            Exception = exception;
        }


        [UIDisplay(typeof(Strings), nameof(Strings.ExceptionViewModel_CopyToClipboard)), UICommand(UICommandSection.BottomRightControls, UIKey.Default, 100)]
        public IUICommandResult CopyToClipboard()
        {
            // Platform is injected; when no clipboard service is registered, the user gets an
            // error message instead of an exception.
            var clipboardService = Platform.GetService<IClipboardService>();
            if (clipboardService == null)
                return UICommand.Message(UIMessageType.Error, "IClipboardService not registered.");

            try
            {
                clipboardService.SetText(GetFullExceptionInfoString());
                // A null result means success with nothing further shown; if SetText throws, the
                // failure is reported with its own message.
                return null;
            }
            catch (Exception exc)
            {
                return UICommand.Message(UIMessageType.Error, exc.Message);
            }
        }
        [UIDisplay(typeof(Strings), nameof(Strings.ExceptionViewModel_SaveToFile)), UICommand(UICommandSection.BottomRightControls, UIKey.Default, 119)]
        public IUICommandResult SaveToFile()
        {
            // Names the file after the construction time and uses hyphens in the time part, so the
            // name contains no colons.
            string fileName = string.Format("{0:yyyy-MM-dd HH-mm-ss}.log", _dateTime);
            // Passes GetFullExceptionInfoString as a delegate rather than its result, leaving it
            // to the file source to produce the text.
            return UICommand.FileSave(UIFileSource.CreateFromString(fileName, GetFullExceptionInfoString));
        }
        [UISupportedOn(UIPlatformKind.Desktop | UIPlatformKind.Web)]
        public void Ok()
        { }

        private string GetTitleMessage()
        {
            var result = new StringBuilder();
            // ExceptionHandler must already be set here, or the call throws
            // NullReferenceException.
            result.AppendFormat("{0} has encountered a problem.\nWe are sorry for the inconvenience.\n\nWe have created an error report that you can send to help us fix bugs.", ExceptionHandler.GetProductName());
            return result.ToString();
        }
        private string GetMessageString()
        {
            var result = new StringBuilder();
            // Entries come innermost-first because GetAllExceptions reverses its walk. Messages
            // are separated by a blank line, e.g. an outer and an inner exception give "inner", an
            // empty line, then "outer".
            foreach (var exc in GetAllExceptions())
            {
                if (result.Length > 0)
                    result.AppendLine();

                result.AppendLine($"{exc.Item1.Message}");
            }
            return result.ToString();
        }
        private string GetStackTraceString()
        {
            var result = new StringBuilder();

            foreach (var exc in GetAllExceptions())
            {
                var exception = exc.Item1;
                var type = exception.GetType();
                if (result.Length > 0)
                    result.AppendLine();

                // The header line has the form "<path>. <full type name>: <message>", where the
                // path is the position string that GetAllExceptions assigned to this exception.
                result.Append(exc.Item2).Append(". ").Append(MemberUtils.GetFullGenericName(type)).Append(": ").Append(exception.Message).AppendLine();

                // Link
                if (!string.IsNullOrEmpty(exception.HelpLink))
                    result.AppendFormatLine("   Help Link: {0}", exception.HelpLink);

                // Custom Properties
                if (AllowCustomExceptionProperties)
                    foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    {
                        // The try wraps each property, so a getter that throws only drops that
                        // property from the output.
                        try
                        {
                            // IsAssignableFrom(typeof(Exception)) is true for Exception itself and
                            // its bases, so properties declared there (Message, StackTrace and so
                            // on) are skipped and only those added by derived exception types
                            // remain. The type code test keeps codes from Boolean upward in the
                            // TypeCode enum, which leaves out Empty, Object and DBNull.
                            if (property.DeclaringType?.IsAssignableFrom(typeof(Exception)) == false && DataHelper.GetTypeCode(property.PropertyType) >= TypeCode.Boolean)
                            {
                                var value = property.GetValue(exception, null);
                                if (value == null)
                                    continue;

                                var str = value.ToString()?.Trim();
                                if (string.IsNullOrEmpty(str))
                                    continue;

                                // Values longer than 10000 characters are cut to that length
                                // before the lines are split.
                                if (str.Length > 10000)
                                    str = str.Substring(0, 10000);

                                // Keeps the first line as it is and indents each following line by
                                // six spaces, so a multi-line value stays aligned under the
                                // property's three-space prefix.
                                var strArr = str.Split('\n');
                                str = DataHelper.JoinWithoutNullOrEmpty("\n", strArr[0], string.Join("\n", strArr.Skip(1).Select(x => "      " + x)));

                                result.AppendFormatLine("   {0}: {1}", property.Name, str);
                            }
                        }
                        catch { }
                    }

                // An exception that was never thrown has no stack trace, so only its header and
                // properties are written.
                if (!string.IsNullOrEmpty(exception.StackTrace))
                {
                    result.Append(exception.StackTrace);
                    result.AppendLine();
                }
            }

            return result.ToString();
        }
        private string GetSystemInformation()
        {
            var result = new StringBuilder();
            // Both time lines use the construction time, first as local time and then converted to
            // UTC.
            result.AppendFormatLine("Data Time: {0}", _dateTime);
            result.AppendFormatLine("Data Time UTC: {0}", _dateTime.ToUniversalTime());
            result.AppendLine();

            // Trimmed so that each block ends with its own line break followed by exactly one
            // blank line.
            result.AppendLine(ExceptionHandler.GetSystemInformation().Trim());
            result.AppendLine();

            result.AppendLine(ExceptionHandler.GetAssembliesInformation().Trim());
            result.AppendLine();

            return result.ToString();
        }
        private string GetFullExceptionInfoString()
        {
            var result = new StringBuilder();
            // The line break separates the stack trace text from the system information in the
            // combined report.
            result.AppendLine(GetStackTraceString());
            result.Append(GetSystemInformation());
            return result.ToString();
        }

        /// <summary>
        /// Reverses the depth-first walk so the innermost exceptions are listed first, e.g. outer A
        /// with inner B is produced as A, B and returned as B, A.
        /// </summary>
        private IEnumerable<Tuple<Exception, string>> GetAllExceptions()
        {
            return GetAllExceptions(Exception, string.Empty, 0).Reverse();
        }
        /// <summary>
        /// Yields each exception with a path made from the parent's path and the exception's index
        /// joined by '.'. A chain of InnerException links stays on one level with rising indexes,
        /// while an AggregateException opens a new level under its own path.
        /// </summary>
        private IEnumerable<Tuple<Exception, string>> GetAllExceptions(Exception exception, string prefix, int index)
        {
            while (true)
            {
                var path = DataHelper.JoinWithoutNullOrEmpty(".", prefix, index.ToString());
                yield return Tuple.Create(exception, path);

                if (exception is AggregateException aggregateException)
                {
                    // Inner exceptions are numbered from 0 under this entry's path and visited in
                    // reverse: with inners X and Y, Y gets index 0 and X gets 1, and after the
                    // final Reverse the subtree of X comes out first.
                    index = 0;
                    foreach (var innerException in aggregateException.InnerExceptions.Reverse())
                        foreach (var innerResult in GetAllExceptions(innerException, path, index++))
                            yield return innerResult;

                    // Stops here instead of following InnerException, which for an
                    // AggregateException is the first of InnerExceptions and has already been
                    // visited.
                    break;
                }
                if (exception.InnerException == null)
                    break;
                exception = exception.InnerException;
                // A plain inner exception continues the same numbering level: outer A gets index 0
                // and inner B gets index 1 under the same prefix.
                index++;
            }
        }

        public override string ToString() => Strings.ApplicationException;
    }
}
