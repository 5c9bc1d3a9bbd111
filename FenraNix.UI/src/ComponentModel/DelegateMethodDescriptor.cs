/*
 * Wraps a delegate as a method descriptor. The factory overloads choose the reported return type:
 * void for the Action forms and TResult for the Func forms. The constructor reads parameter names
 * and types from the delegate's method by reflection, and Invoke calls the delegate. Attributes
 * are fixed at construction, and a null list becomes an empty array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenraNix.Utils;

namespace FenraNix.UI.ComponentModel
{
    public class DelegateMethodDescriptor : IMethodDescriptor
    {
        /// <summary>
        /// The wrapped delegate; its Method supplies both the parameter list and the fallback
        /// instance logic used by Invoke.
        /// </summary>
        private readonly Delegate _action;

        /// <summary>
        /// Reports the type that declares the delegate's method, which may differ from the
        /// component passed to Invoke.
        /// </summary>
        public Type ComponentType => _action.Method.DeclaringType!;
        public Type Type { get; }
        public string Name { get; }
        public IList<IParameterDescriptor> Parameters { get; }
        public IList<Attribute> Attributes { get; }

        internal DelegateMethodDescriptor(string memberName, Delegate action, IList<Attribute> attributes)
        {
            _action = action ?? throw new ArgumentNullException(nameof(action));

            Type = typeof(void);
            Name = memberName;
            // Each ParameterInfo is wrapped once here, so an Action<int, string> yields two
            // entries in signature order.
            Parameters = action.Method.GetParameters().Select(x => (IParameterDescriptor)new Parameter(x)).ToArray();
            Attributes = attributes?.ToFastReadOnly() ?? Array.Empty<Attribute>();
        }
        /// <summary>
        /// Used by the Func factories, which pass typeof(TResult) so Type reports the result type
        /// rather than void.
        /// </summary>
        internal DelegateMethodDescriptor(string memberName, Type type, Delegate action, IList<Attribute> attributes)
        {
            _action = action ?? throw new ArgumentNullException(nameof(action));

            Type = type;
            Name = memberName;
            Parameters = action.Method.GetParameters().Select(x => (IParameterDescriptor)new Parameter(x)).ToArray();
            Attributes = attributes?.ToFastReadOnly() ?? Array.Empty<Attribute>();
        }

        public object Invoke(object component, object[] arguments)
        {
            // A plain Action takes no arguments, so it is called directly and both component and
            // arguments are ignored; null is returned, matching a void result.
            if (_action is Action action)
            {
                action();
                return null;
            }

            // Other delegates run through reflection, using the delegate's own target as the
            // instance when it has one and component otherwise; arguments must match Parameters in
            // count and order.
            return _action.Method.Invoke(_action.Target ?? component, arguments);
        }
        /// <summary>
        /// Produces signature-like text from friendly type names: the return type, the name, then
        /// the parameter types separated by commas inside parentheses.
        /// </summary>
        public override string ToString() => TypeUtils.GetFriendlyTypeName(Type) + " " + Name + "(" + String.Join(",", Parameters.Select(x => TypeUtils.GetFriendlyTypeName(x.ParameterType))) + ")";

        public static DelegateMethodDescriptor Create(string memberName, Action action, IList<Attribute> attributes = null) => new(memberName, action, attributes);
        public static DelegateMethodDescriptor Create<TResult>(string memberName, Func<TResult> func, IList<Attribute> attributes = null) => new(memberName, typeof(TResult), func, attributes);
        public static DelegateMethodDescriptor Create<T1>(string memberName, Action<T1> action, IList<Attribute> attributes = null) => new(memberName, action, attributes);
        public static DelegateMethodDescriptor Create<T1, TResult>(string memberName, Func<T1, TResult> func, IList<Attribute> attributes = null) => new(memberName, typeof(TResult), func, attributes);
        public static DelegateMethodDescriptor Create<T1, T2>(string memberName, Action<T1, T2> action, IList<Attribute> attributes = null) => new(memberName, action, attributes);
        public static DelegateMethodDescriptor Create<T1, T2, TResult>(string memberName, Func<T1, T2, TResult> func, IList<Attribute> attributes = null) => new(memberName, typeof(TResult), func, attributes);
        public static DelegateMethodDescriptor Create<T1, T2, T3>(string memberName, Action<T1, T2, T3> action, IList<Attribute> attributes = null) => new(memberName, action, attributes);
        public static DelegateMethodDescriptor Create<T1, T2, T3, TResult>(string memberName, Func<T1, T2, T3, TResult> func, IList<Attribute> attributes = null) => new(memberName, typeof(TResult), func, attributes);

        private class Parameter : IParameterDescriptor
        {
            private readonly ParameterInfo _parameterInfo;

            public string Name => _parameterInfo.Name;
            public Type ParameterType => _parameterInfo.ParameterType;

            public Parameter(ParameterInfo parameterInfo)
            {
                _parameterInfo = parameterInfo;
            }
        }
    }
}
