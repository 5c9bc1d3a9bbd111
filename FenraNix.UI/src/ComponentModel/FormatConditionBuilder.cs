/*
 * Turns the condition text of row and cell formats into predicates. Both parsers use the
 * resolver's parser options plus an int "index" parameter and a bool? result type, and the cell
 * parser also adds a "value" parameter typed as the column. Blank text gives a predicate that is
 * always true. A parse failure or a thrown exception returns false with an error message.
 * ValidateCondition uses the cell parser when a column is given and the row parser otherwise.
 */
using System;
using System.Linq.Expressions;
using FenraNix.UI.Utils;
using FenraNix.Utils;

namespace FenraNix.UI.ComponentModel
{
    internal class FormatConditionBuilder
    {
        public static bool ValidateCondition(IColumnDescriptor column, string condition, DataSourceColumnResolver columnResolver, out string errorMessage)
        {
            return column != null ? TryParseCellCondition(column, condition, columnResolver, out _, out errorMessage) : TryParseRowCondition(condition, columnResolver, out _, out errorMessage);
        }


        public static bool TryParseRowCondition(string condition, DataSourceColumnResolver columnResolver, out Func<UIRow, bool> conditionFunc, out string errorMessage)
        {
            errorMessage = null;

            if (string.IsNullOrWhiteSpace(condition))
            {
                conditionFunc = _ => true;
                return true;
            }

            var options = CreateOptions(columnResolver);

            try
            {
                if (ExpressionParser.TryParse(condition, options, out LambdaExpression lambdaExpression, out errorMessage))
                {
                    var func = lambdaExpression.Compile();
                    // The compiled lambda is called through DynamicInvoke with a leading null and
                    // then the context, item and index; a null or false result counts as false.
                    conditionFunc = x => (bool?)func.DynamicInvoke(null, x.Context, x.Item, x.Index) == true;
                    return true;
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

            conditionFunc = null;
            return false;
        }
        public static bool TryParseCellCondition(IColumnDescriptor column, string condition, DataSourceColumnResolver columnResolver, out Func<UICell, bool> conditionFunc, out string errorMessage)
        {
            if (column == null)
                throw new ArgumentNullException(nameof(column));

            errorMessage = null;

            if (string.IsNullOrWhiteSpace(condition))
            {
                conditionFunc = _ => true;
                return true;
            }

            var options = CreateOptions(columnResolver);
            options.Parameters.Add((column.Type, "value"));


            try
            {
                if (ExpressionParser.TryParse(condition, options, out LambdaExpression lambdaExpression, out errorMessage))
                {
                    var columnType = column.Type;
                    // Non-nullable value types are widened so that the converted value can be
                    // null, e.g. an int column is converted to int?.
                    if (column.Type.IsValueType && Nullable.GetUnderlyingType(column.Type) == null)
                        columnType = typeof(Nullable<>).MakeGenericType(column.Type);

                    var func = lambdaExpression.Compile();
                    conditionFunc = x =>
                    {
                        var value = x.Value.TryChangeTypeDefault(columnType);
                        // The cell predicate passes the cell's component and its row's index.
                        return (bool?)func.DynamicInvoke(null, x.Row.Context, x.Component, x.Row.Index, value) == true;
                    };

                    return true;
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

            conditionFunc = null;
            return false;
        }


        private static ExpressionParserOptions CreateOptions(DataSourceColumnResolver columnResolver)
        {
            var options = ExpressionColumnDescriptorBuilder.CreateParserOptions(columnResolver);
            options.Parameters.Add((typeof(int), "index"));
            // A nullable bool result lets a null outcome be read as false by the predicates.
            options.ResultType = typeof(bool?);

            return options;
        }
    }
}
