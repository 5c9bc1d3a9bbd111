/*
 * Keeps a table that maps source names to shared DesignPropertySource instances. The static
 * constructor fills in the built-in sources once. Find looks a name up, while Register and the two
 * RegisterSqlSource overloads add entries afterwards.
 */
using System;
using FenraNix.Utils;

namespace FenraNix.UI.Design.Sources
{
    public static class DesignPropertySourceProvider
    {
        /// <summary>
        /// Keys use the dictionary's default string comparer, so lookups are case-sensitive.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, DesignPropertySource> s_items;
        /// <summary>
        /// Find returns this instance for any name that DesignViewModelPropertySource.IsNone
        /// accepts; such names never reach the table.
        /// </summary>
        private static readonly NoneSource s_none;

        internal static System.Collections.Generic.ICollection<string> SourceNames => s_items.Keys;
        static DesignPropertySourceProvider()
        {
            s_items = new System.Collections.Generic.Dictionary<string, DesignPropertySource>();
            s_none = new NoneSource();

            Register("None", new NoneSource());
            // The constructor flags select markup escaping for FormattedMarkup and single
            // evaluation for OneTimeExpression.
            Register("FormattedString", new FormattedStringSource(false));
            Register("FormattedMarkup", new FormattedStringSource(true));
            Register("Expression", new ExpressionSource(false));
            Register("OneTimeExpression", new ExpressionSource(true));
            Register("Member", new MemberSource(false));
            Register("ModelMember", new MemberSource(true));
            Register("Dictionary", new DictionarySource());

            // Json
            {
                // One instance serves both names.
                var source = new JsonSource();
                Register("Json", source);
                Register("Model", source);
            }

            // Report
            {
                // Type.GetType returns null when the assembly or type cannot be found, so "Report"
                // is registered only when that assembly can be loaded.
                var sourceType = System.Type.GetType("FenraNix.Reports.Design.DesignPropertyReportSource,FenraNix.Reports.Design");
                if (sourceType != null)
                    Register("Report", (DesignPropertySource)Activator.CreateInstance(sourceType));
            }
        }

        public static DesignPropertySource Find(string name) => DesignViewModelPropertySource.IsNone(name) ? s_none : s_items.TryGetValueDefault(name);
        public static void Register(string name, DesignPropertySource source)
        {
            if (string.IsNullOrEmpty(name))
                throw new System.ArgumentException("Value cannot be null or empty.", nameof(name));

            // Dictionary.Add throws ArgumentException on a duplicate name. Registering "Sql" a
            // second time, or reusing a built-in name, therefore fails.
            s_items.Add(name, source);
        }
        /// <summary>
        /// The two overloads accept synchronous or Task-returning executors for scalar and table
        /// queries; both register under "Sql".
        /// </summary>
        public static void RegisterSqlSource(Func<string, object[], object> scalarExecutor, Func<string, object[], System.Data.DataTable> queryExecutor)
        {
            Register("Sql", new SqlSource(scalarExecutor, queryExecutor));
        }
        public static void RegisterSqlSource(Func<string, object[], System.Threading.Tasks.Task<object>> scalarExecutor, Func<string, object[], System.Threading.Tasks.Task<System.Data.DataTable>> queryExecutor)
        {
            Register("Sql", new SqlSource(scalarExecutor, queryExecutor));
        }
    }
}
