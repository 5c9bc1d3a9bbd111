/*
 * Builds a link result from a template whose brace-delimited macros name dot-separated property
 * paths. ExecuteAsync resolves each path with get, first on the call's arguments and then on the
 * model of the owning controller context. A single failing macro clears a shared flag, and then no
 * link is produced. Owner must be set before execution, and only the argument-taking ExecuteAsync
 * is supported.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;
using FenraNix.Utils;

namespace FenraNix.UI
{
    internal class LinkCommand : IUIAsyncCommandWithResult, IUIMenuItemWithOwner
    {
        /// <summary>
        /// Template text that may hold macros such as {Customer.Id} or {Note ?? default}.
        /// </summary>
        private readonly string _link;

        public string Caption { get; init; } = "Link";
        public object? Icon => null;
        public UIColor Color => UIColor.Default;
        public IUICommandStatus Status => UICommandStatus.Available;
        public object? Owner { get; set; }

        public LinkCommand(string link)
        {
            _link = link;
        }

        public Task<IUICommandResult?> ExecuteAsync(object? arguments)
        {
            var result = _link;
            IUICommandResult? command = null;

            // A null or whitespace link skips macro resolution, and the task completes with a null
            // result.
            if (!string.IsNullOrWhiteSpace(result))
            {
                // Captured by the resolver lambda. Any one failing macro sets it false and
                // discards the whole link, even when the other macros resolved.
                var ok = true;
                result = result.ResolveMacro('{', '}',
                    macro =>
                    {
                        // A trailing "?? default" lets a macro resolve to null without failing,
                        // and any other text after "??" fails the link. A "??" at index 0 is not
                        // treated as a marker. Example: "Name ?? default" becomes the path "Name"
                        // with null allowed, while "Name ?? x" fails.
                        var indexOfBarBar = macro.IndexOf("??", StringComparison.Ordinal);
                        var hasBarBar = false;
                        if (indexOfBarBar > 0)
                        {
                            if (macro.Substring(indexOfBarBar + 2).Trim() != "default")
                            {
                                ok = false;
                                return null;
                            }

                            hasBarBar = true;
                            macro = macro.Substring(0, indexOfBarBar).Trim();
                        }

                        // The model is required for every macro, even one the arguments could
                        // answer. An owner that is not a controller context, or one with a null
                        // model, fails the link.
                        var model = ((Owner as UIControllerCommandContext)?.Model);
                        if (model is null)
                        {
                            ok = false;
                            return null;
                        }

                        object? value;
                        // Arguments take precedence: a path found there wins even when its value
                        // is null. The model is consulted only when the path is missing on the
                        // arguments or passes through a null.
                        if (arguments is not null && get(macro, arguments, out value))
                        {
                            if (value is null && !hasBarBar)
                                ok = false;
                            return value?.ToString();
                        }
                        if (get(macro, model, out value))
                        {
                            if (value is null && !hasBarBar)
                                ok = false;
                            return value?.ToString();
                        }

                        // The path resolves on neither object, and "?? default" does not cover
                        // this case.
                        ok = false;
                        return null;
                    });

                if (ok)
                    command = UICommand.Link(result);
            }

            return Task.FromResult(command);
        }

        /// <summary>
        /// Both parameterless entry points throw NotSupportedException, so callers must use
        /// ExecuteAsync(arguments).
        /// </summary>
        void IUICommand.Execute() => throw new NotSupportedException();
        Task IUIAsyncCommand.ExecuteAsync() => throw new NotSupportedException();

        /// <summary>
        /// Walks root one segment at a time. Returns false when a segment names no property or an
        /// intermediate value is null. True means the whole path exists, though the final value may
        /// be null. Example: "Customer.Name" on a root whose Customer is null returns false, while
        /// "Customer" alone returns true with value null.
        /// </summary>
        internal static bool get(string macro, object root, out object? value)
        {
            value = null;
            var values = macro.Split('.');
            var current = root;
            foreach (var propertyNameToken in values)
            {
                if (current is null)
                    return false;

                // Segments are trimmed, so "A . B" looks up "A" and then "B".
                var propertyName = propertyNameToken.Trim();
                // An object that supplies its own type descriptor is matched by exact,
                // case-sensitive name among that descriptor's properties. Any other object goes
                // through TypeUtils.GetProperty.
                if (current is ICustomTypeDescriptorProvider provider)
                {
                    var cpd = provider.GetTypeDescriptor().Properties.FirstOrDefault(x => x.Name == propertyName);
                    if (cpd is null)
                        return false;

                    value = cpd.Getter(current);
                }
                else
                {
                    var property = TypeUtils.GetProperty(current, propertyName, true);
                    if (property is null)
                        return false;

                    value = property.GetValue(current);
                }

                current = value;
            }
            return true;
        }
    }
}
