/*
 * Builds a JavaScript function-call statement from a method name and a list of .NET argument
 * values.
 */
using System;
using System.Globalization;
using System.Text;
using Newtonsoft.Json;

namespace FenraNix.UI.XamForms.Controls.Views
{
    internal static class WebViewControlHelper
    {
        /// <summary>
        /// The JavaScript call of a method with the given arguments: numbers and booleans as literals, others as JSON strings.
        /// </summary>
        public static string MethodCallToJs(string methodName, params object[] args)
        {
            var builder = new StringBuilder();
            builder.Append(methodName);
            builder.Append("(");
            for (var i = 0; i < args.Length; i++)
            {
                var arg = args[i];
                if (i > 0)
                    builder.Append(", ");
                if (arg == null)
                    builder.Append("null");
                else
                {
                    var argTypeCode = Type.GetTypeCode(arg.GetType());
                    // Type codes SByte through Decimal cover every integer and floating type, and
                    // the invariant culture keeps a dot separator, so MethodCallToJs("f", 1.5,
                    // true, null) yields f(1.5, true, null); a char falls outside this range, and
                    // it and any other value are written as invariant text in JSON quotes with
                    // escaping.
                    if ((argTypeCode >= TypeCode.SByte) && (argTypeCode <= TypeCode.Decimal))
                        builder.Append(Convert.ToString(arg, CultureInfo.InvariantCulture));
                    else if (arg is bool)
                        builder.Append(arg.ToString().ToLowerInvariant());
                    else
                        builder.Append(JsonConvert.ToString(Convert.ToString(arg, CultureInfo.InvariantCulture)));
                }
            }
            builder.Append(");");
            return builder.ToString();
        }
    }
}
