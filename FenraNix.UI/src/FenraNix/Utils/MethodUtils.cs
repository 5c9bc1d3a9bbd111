using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace FenraNix.Utils
{
    /// <summary>
    /// Methods base utils
    /// </summary>
    internal static class MethodUtils
    {
        /// <summary>
        /// Get method using reflection.
        /// </summary>
        /// <param name="type">Type woth method</param>
        /// <param name="methodName">Method name</param>
        /// <param name="isStatic">Static Method</param>
        /// <param name="nonPublic">Include non public methods</param>
        public static MethodInfo Get(Type type, string methodName, bool isStatic, bool nonPublic)
        {
            Guard.ArgumentNotNull(type, nameof(type));
            Guard.ArgumentNotNullOrEmpty(methodName, nameof(methodName));

            while (type != null && type != typeof(object))
            {
                var ti = type.GetTypeInfo();
                var m = ti.GetDeclaredMethod(methodName);
                if (m != null && isStatic == m.IsStatic && (nonPublic || m.IsPublic))
                    return m;

                type = ti.BaseType;
            }

            return null;
        }
        /// <summary>
        /// Get method using reflection.
        /// </summary>
        /// <param name="type">Type woth method</param>
        /// <param name="methodName">Method name</param>
        /// <param name="isStatic">Static Method</param>
        /// <param name="nonPublic">Include non public methods</param>
        public static MethodInfo Get(Type type, string methodName, bool isStatic, bool nonPublic, Type returnType, Type[] argumentsTypes)
        {
            Guard.ArgumentNotNull(type, nameof(type));
            Guard.ArgumentNotNullOrEmpty(methodName, nameof(methodName));

            while (type != null && type != typeof(object))
            {
                var ti = type.GetTypeInfo();
                var m = ti.GetDeclaredMethods(methodName).FirstOrDefault(mi => isStatic == mi.IsStatic && (nonPublic || mi.IsPublic) && mi.ReturnType == returnType && mi.GetParameters().Select(x => x.ParameterType).SequenceEqual(argumentsTypes));
                if (m != null)
                    return m;

                type = ti.BaseType;
            }

            return null;
        }

        /// <summary>
        /// Based on method builds delegete that parameters are "object" for method arguments and "object" for returning type.
        /// </summary>
        public static Delegate BuildDelegate(MethodInfo method)
        {
            // Handle method overrides
            for (var rm = method.GetRuntimeBaseDefinition(); rm != null && rm != method; method = rm, rm = rm.GetRuntimeBaseDefinition()) { }

            // Invoke
            var parameters = method.GetParameters();

            var prms = new List<ParameterExpression>();
            var args = new Expression[parameters.Length];
            foreach (var p in parameters)
            {
                var prm = Expression.Parameter(typeof(object), p.Name);
                args[prms.Count] = p.ParameterType == prm.Type ? prm : Expression.Convert(prm, p.ParameterType);
                prms.Add(prm);
            }
            Expression body;
            if (method.IsStatic)
                body = Expression.Call(method, args);
            else
            {
                var prm = Expression.Parameter(typeof(object), "__o");
                body = Expression.Call(Expression.Convert(prm, method.DeclaringType ?? throw new InvalidOperationException()), method, args);
                prms.Insert(0, prm);
            }

            var expression = Expression.Lambda(body, prms);
            return expression.Compile();
        }
    }
}
