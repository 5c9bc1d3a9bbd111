/*
 * Supplies a read-only property value by running SQL through executor delegates given at
 * construction, either a synchronous or an asynchronous pair of scalar and table executors.
 * CreateAccessors parses the expression into a query and argument items, then installs a getter
 * built by UseCache or UseCacheWithArguments around ExecuteSql. From the property's type info,
 * ExecuteSql decides whether to return a converted scalar, a list of first-column values, the raw
 * DataTable, or view models that CopyDataRecordToModel builds from rows. The designer side edits
 * the SQL text stored in Context.Expression.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.Collections.ObjectModel;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.Design.Sources.Properties;
using FenraNix.Utils;

namespace FenraNix.UI.Design.Sources
{
    internal class SqlSource : DesignPropertySource
    {
        /// <summary>
        /// Chooses which executor pair is called; only the pair given to the chosen constructor is
        /// set, and the other stays null.
        /// </summary>
        private readonly bool _isAsync;

        private readonly Func<string, object?[], object?> _scalarExecutor;
        private readonly Func<string, object?[], Task<object?>> _scalarAsyncExecutor;

        private readonly Func<string, object?[], DataTable> _queryExecutor;
        private readonly Func<string, object?[], Task<DataTable>> _queryAsyncExecutor;


        public override bool IsReadOnly
            => true;

        public SqlSource(Func<string, object?[], object?> scalarExecutor, Func<string, object?[], DataTable> queryExecutor)
        {
            _scalarExecutor = scalarExecutor;
            _queryExecutor = queryExecutor;
        }
        public SqlSource(Func<string, object?[], Task<object?>> scalarAsyncExecutor, Func<string, object?[], Task<DataTable>> queryAsyncExecutor)
        {
            _isAsync = true;
            _scalarAsyncExecutor = scalarAsyncExecutor;
            _queryAsyncExecutor = queryAsyncExecutor;
        }

        public override bool CreateAccessors(IDesignPropertyAccessorBuilderContext context)
        {
            // The expression is parsed as a macro into a query format and argument items; if
            // parsing fails, no getter is set and false is returned.
            if (ParseMacroExpression(context, context.Expression) is (var format, var items))
            {
                var propertyType = context.TypeInfo;
                // Without items the query runs as written; with items, the argument values
                // received by the wrapper are passed on to the executors.
                context.Getter = items.Count == 0
                    ? UseCache(context, c => ExecuteSql(propertyType, c, format))
                    : UseCacheWithArguments(context, items, (cd, args) => ExecuteSql(propertyType, cd, format, args));

                return true;
            }

            return false;
        }

        /// <summary>
        /// Both views edit Context.Expression directly; editor mode gets the full multiline SQL
        /// editor.
        /// </summary>
        public override object? CreateDesignViewModel(IDesignPropertySourceBuilderContext context, bool editorMode)
            => editorMode
                ? new FullSourceDesignerViewModel(context)
                : new SourceDesignerViewModel(context);

        private class SourceDesignerViewModel
        {
            private IDesignPropertySourceBuilderContext Context { get; }

            /// <summary>
            /// Text is limited to 100 * 1024 = 102,400 characters, the same limit the full editor
            /// uses.
            /// </summary>
            [UILayout(204)]
            [UILabel(false)]
            [UIString(UIStringType.Tsql, MaximumLength = 100 * 1024)]
            public virtual string? Sql { get => Context.Expression; set => Context.Expression = value; }

            public SourceDesignerViewModel(IDesignPropertySourceBuilderContext context)
                => Context = context;
        }
        private class FullSourceDesignerViewModel : SourceDesignerViewModel
        {
            [UILayout(217, RowSizeMode = SizeMode.Percent)]
            [UILabel(false)]
            [UIControlSetting(nameof(UIString.ShowBorder), false)]
            [UIString(UIStringType.MultiLine, CodeSyntax = "sql", MaximumLength = 100 * 1024)]
            public override string Sql { get => base.Sql!; set => base.Sql = value; }

            public FullSourceDesignerViewModel(IDesignPropertySourceBuilderContext context)
                : base(context)
            {
            }
        }





        /// <summary>
        /// Shapes the result from the type info: primitive or string items give a scalar or a list,
        /// no item model gives the raw DataTable, and an item model gives one view model or a
        /// collection. In async mode the scalar, list, table and single-model cases return a Task.
        /// </summary>
        private object? ExecuteSql(DesignViewModelTypeInfo propertyType, DesignViewModelData data, string query, params object?[] arguments)
        {
            var knownType = propertyType.ItemType;
            if (knownType != null && (knownType.IsValueType || knownType == typeof(string)))
            {
                // Nullable item types are widened before conversion, e.g. int becomes int?.
                if (propertyType.IsNullable)
                    knownType = typeof(Nullable<>).MakeGenericType(knownType);

                if (!propertyType.IsCollection)
                {
                    async Task<object?> ReadScalarAsync()
                    {
                        var scalar = await _scalarAsyncExecutor(query, arguments).ConfigureAwait(false);
                        return scalar.TryChangeTypeDefault(knownType);
                    }
                    object? Scalar()
                    {
                        var scalar = _scalarExecutor(query, arguments);
                        return scalar.TryChangeTypeDefault(knownType);
                    }

                    // Only the selected executor is called; in async mode the getter's value is
                    // the Task itself.
                    return _isAsync ? ReadScalarAsync() : Scalar();
                }
                else
                {
                    async Task<object?> ReadScalarTableAsync()
                    {
                        var scalarTable = await _queryAsyncExecutor(query, arguments).ConfigureAwait(false);
                        return ParseScalarTable(scalarTable);
                    }
                    object? ReadScalarTable()
                    {
                        var scalarTable = _queryExecutor(query, arguments);
                        return ParseScalarTable(scalarTable);
                    }
                    // Takes the first column of each row, converted to the item type; a null table
                    // gives an empty list, e.g. rows 3 and 5 give a List<int> of 3 and 5.
                    object? ParseScalarTable(DataTable? scalarTable)
                    {
                        var lst = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(knownType))!;

                        if (scalarTable == null)
                            return lst;

                        for (var i = 0; i < scalarTable.Rows.Count; i++)
                        {
                            var value = scalarTable.Rows[i].ItemArray[0];
                            value = value.TryChangeTypeDefault(knownType);
                            lst.Add(value);
                        }

                        return lst;
                    }

                    return _isAsync ? ReadScalarTableAsync() : ReadScalarTable();
                }
                }
            else if (propertyType.ItemModelName == null)
            {
                // With neither a known item type nor an item model, the DataTable or its Task is
                // returned unchanged.
                return _isAsync
                    ? (object?)_queryAsyncExecutor(query, arguments)
                    : (object?)_queryExecutor(query, arguments);
            }
            else
            {
                // A new data context for the named model is built on each execution and linked to
                // the caller's context, so rows become new model data.
                var modelSource = new DesignViewModelSource();
                var modelDefinition = data.Context.GetModel(propertyType.ItemModelName);
                var modelDataContext = new DesignViewModelDataContext(data.Context.ViewUnit, modelDefinition, modelSource, data.Context);

                if (!propertyType.IsCollection)
                {
                    async Task<DesignViewModel?> ReadAsync()
                    {
                        var result = await _queryAsyncExecutor(query, arguments).ConfigureAwait(false);
                        return Read(result);
                    }
                    DesignViewModel? Sync()
                    {
                        var result = _queryExecutor(query, arguments);
                        return Read(result);
                    }
                    // A null or empty result gives null; otherwise only the first row is copied.
                    DesignViewModel? Read(DataTable? result)
                    {
                        if (result == null || result.Rows.Count == 0) // NULL lub empty set - NULL
                            return null;

                        return CopyDataRecordToModel(modelDataContext, result, null, true);
                    }

                    return _isAsync ? ReadAsync() : Sync();
                }
                else
                {
                    // The collection is returned at once and filled by Execute, whose task is
                    // stored in PrepareTask; in sync mode Execute reaches no await, so it finishes
                    // before the assignment.
                    var items = new DesignViewModelCollection(modelDataContext);

                    items.PrepareTask = Execute();
                    async Task Execute()
                    {
                        DataTable? result;

                        if (_isAsync)
                            result = await _queryAsyncExecutor(query, arguments).ConfigureAwait(false);
                        else
                            result = _queryExecutor(query, arguments);

                        // Rows are copied only when the table has at least one row; a null table
                        // leaves the collection empty.
                        if (result?.Rows.Count > 0)
                            CopyDataRecordToModel(modelDataContext, result, items, false);
                    }

                    return items;
                }
            }
        }
        /// <summary>
        /// Maps each column to a model property by column name once, then builds a view model for
        /// each row, e.g. columns Id and Extra on a model with only Id set Id and skip Extra;
        /// properties without a setter are skipped too.
        /// </summary>
        private static DesignViewModel? CopyDataRecordToModel(DesignViewModelDataContext context, DataTable result, ICollection<DesignViewModel>? items, bool single)
        {
            var properties = result.Columns.Cast<DataColumn>().Select(x => context.TryGetProperty(x.ColumnName)).ToList();

            for (var i = 0; i < result.Rows.Count; i++)
            {
                var item = result.Rows[i];
                var model = new DesignViewModelData(context);

                for (var j = 0; j < properties.Count; j++)
                    if (properties[j] is var ps && ps != null && ps.Setter is { } setter)
                        setter.Invoke(model, item.ItemArray[j]);

                var viewModel = new DesignViewModel(model);
                // In single mode the first row's view model is returned; otherwise every row is
                // added to items, which must then be non-null, and null is returned.
                if (single)
                    return viewModel;

                items!.Add(viewModel);
            }

            return null;
        }
    }
}
