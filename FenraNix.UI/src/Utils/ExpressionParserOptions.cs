using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace FenraNix.UI.Utils
{
    /// <summary>
    /// What an expression parsed by ExpressionParser may use: the lambda's parameters, the types whose static members it may call,
    /// the result type, and a hook that resolves member names (columns) before reflection does.
    /// </summary>
    public class ExpressionParserOptions
    {
        /// <summary>
        /// Types whose static members (and names) the expression may use, besides the built-in ones (Math, string, DateTime, ...).
        /// </summary>
        public ICollection<Type> IncludedTypes { get; } = new List<Type>();
        /// <summary>
        /// The parameters of the lambda, in order.
        /// </summary>
        public IList<(Type Type, string Name)> Parameters { get; } = new List<(Type Type, string Name)>();
        /// <summary>
        /// A name that is no parameter is looked up as a member of the first parameter ("this").
        /// </summary>
        public bool UseFirstParameterAsThis { get; set; }
        /// <summary>
        /// The type the lambda returns (null: the type of the expression).
        /// </summary>
        public Type ResultType { get; set; }
        /// <summary>
        /// Resolves a member access; null lets reflection resolve it.
        /// </summary>
        public Func<IExpressionParserMemberResolverContext, Expression> CustomPropertyResolver { get; set; }
    }
}
