using System.Linq.Expressions;

namespace FenraNix.UI.Utils
{
    /// <summary>
    /// A member access met by the expression parser, given to ExpressionParserOptions.CustomPropertyResolver.
    /// </summary>
    public interface IExpressionParserMemberResolverContext
    {
        /// <summary>
        /// The expression whose member is accessed.
        /// </summary>
        Expression Instance { get; }
        /// <summary>
        /// The accessed member's name.
        /// </summary>
        string MemberName { get; }
        /// <summary>
        /// The dotted path from the root name ("this.Customer.Name"); null when the instance is no plain path.
        /// </summary>
        string MemberFullPath { get; }

        /// <summary>
        /// The lambda parameter of the given name.
        /// </summary>
        ParameterExpression GetParameter(string name);
    }
}
