/*
 * Turns expression text into an ExpressionColumnDescriptor. The parser sees a few UI types and
 * three parameters. Member paths beginning with "this." are resolved through a
 * DataSourceColumnResolver into a call to that column's GetValue wrapped in a cast. A visitor then
 * gathers the descriptor constants embedded by those calls as dependencies, and the tree is
 * compiled into the value delegate. Any failure returns null with an error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Utils;
using FenraNix.Utils;

namespace FenraNix.UI.ComponentModel
{
    internal static class ExpressionColumnDescriptorBuilder
    {
        public static IColumnDescriptor TryCreateColumnDescriptor(string name, string displayName, string expression, DataSourceColumnResolver columnResolver) => TryCreateColumnDescriptor(name, displayName, expression, columnResolver, out _);
        public static IColumnDescriptor TryCreateColumnDescriptor(string name, string displayName, string expression, DataSourceColumnResolver columnResolver, out string errorMessage)
        {
            // Parser, compile and constructor exceptions all end as errorMessage with a null
            // result.
            try
            {
                // Parse expression
                var settings = CreateParserOptions(columnResolver);
                if (!ExpressionParser.TryParse(expression, settings, out var expressionNode, out errorMessage))
                    return null;

                var visitorSearch = new UsedColumnDescriptorsVisitor();
                visitorSearch.Visit(expressionNode);

                // An empty display name falls back to the column name.
                displayName = DataHelper.FirstNotNullOrEmpty(displayName, name);
                var getValueDelegate = expressionNode.Compile();
                return new ExpressionColumnDescriptor(expressionNode.ReturnType, name, displayName, expression, getValueDelegate, visitorSearch.UsedDescriptors);
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// The parameter order must match the arguments ExpressionColumnDescriptor.GetValue passes:
        /// this, context, component.
        /// </summary>
        internal static ExpressionParserOptions CreateParserOptions(DataSourceColumnResolver columnResolver)
        {
            return new ExpressionParserOptions
            {
                IncludedTypes =
                {
                    typeof(UIColor),
                    typeof(UIColors),
                    typeof(UIColorNames),
                    typeof(UIAlignment),
                    typeof(UIFont),
                    typeof(UIFontWeight)
                },
                Parameters =
                {
                    (typeof(object), "this"),
                    (typeof(DataSourceContext), "__context"),
                    (typeof(object), "__component")
                },
                UseFirstParameterAsThis = true,
                CustomPropertyResolver = context => TryCreateColumnExpression(context, columnResolver)
            };
        }

        /// <summary>
        /// Sometimes the instance is a CastOrDefault call that this resolver already built around a
        /// constant descriptor's GetValue. In that case the path is rebuilt from that column's
        /// name, so reading Name on a resolved column Customer is looked up as
        /// "this.Customer.Name". After the five-character "this." prefix is stripped, the rest goes
        /// to the resolver, and unknown columns return null.
        /// </summary>
        private static Expression TryCreateColumnExpression(IExpressionParserMemberResolverContext context, DataSourceColumnResolver columnResolver)
        {
            var path = context.MemberFullPath;
            if (context.Instance is MethodCallExpression method
                && method.Method.Name == "CastOrDefault"
                && method.Arguments[0] is MethodCallExpression innerCall && innerCall.Object is ConstantExpression descriptorConstant && descriptorConstant.Value is IColumnDescriptor instanceDescriptor)
            {
                var column = instanceDescriptor.Name;
                path = "this." + column + "." + context.MemberName;
            }

            if (path?.StartsWith("this.") == true)
            {
                var columnName = path.Substring(5);
                var column = columnResolver.GetColumn(columnName);
                if (column is not null)
                {
                    var columnDescriptor = column.Descriptor;

                    // GetValue - return value from nested descriptor
                    const string magicName = "GetValue";
                    var valueType = columnDescriptor.Type;
                    // Non-nullable value types are widened to Nullable<T>, so a missing or
                    // unconvertible value becomes null rather than, say, 0.
                    if (valueType.IsValueType && Nullable.GetUnderlyingType(valueType) == null)
                        valueType = typeof(Nullable<>).MakeGenericType(valueType);

                    var castMethod = typeof(ExpressionColumnDescriptorBuilder).GetMethod("CastOrDefault", BindingFlags.NonPublic | BindingFlags.Static);
                    castMethod = castMethod.MakeGenericMethod(valueType);

                    // GetValue is found by name on the descriptor's runtime type and called on the
                    // descriptor as a constant. That constant is what UsedColumnDescriptorsVisitor
                    // later finds.
                    var getValueMethod = columnDescriptor.GetType().GetMethod(magicName);
                    var getValueExpression = Expression.Call(Expression.Constant(columnDescriptor), getValueMethod, context.GetParameter("__context"), context.GetParameter("__component"));
                    return Expression.Call(null, castMethod, getValueExpression);
                }
            }

            return null;
        }

        /// <summary>
        /// Converts via DataHelper.TryChangeTypeDefault, with default(T) as the fallback.
        /// </summary>
        private static T CastOrDefault<T>(object value) => DataHelper.TryChangeTypeDefault(value, default(T));

        /// <summary>
        /// Adds every IColumnDescriptor constant it meets, so a column referenced twice is listed
        /// twice.
        /// </summary>
        private class UsedColumnDescriptorsVisitor : ExpressionVisitor
        {
            public IList<IColumnDescriptor> UsedDescriptors { get; } = new List<IColumnDescriptor>();

            protected override Expression VisitConstant(ConstantExpression node)
            {
                if (node.Value is IColumnDescriptor descriptor)
                    UsedDescriptors.Add(descriptor);
                return base.VisitConstant(node);
            }
        }
    }
}
