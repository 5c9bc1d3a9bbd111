using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace ELMEVEX.Utils
{
    /// <summary>
    /// Properties by name or by lambda expression, their values, and compiled accessors.
    /// </summary>
    public static class PropertyUtils
    {
        /// <inheritdoc cref="TypeUtils.GetProperty(Type, string, bool, bool)"/>
        public static PropertyInfo GetProperty(Type type, string name, bool isStatic, bool nonPublic)
        {
            return TypeUtils.GetProperty(type, name, isStatic, nonPublic);
        }

        /// <summary>
        /// The property that a lambda such as <c>x =&gt; x.Name</c> or <c>() =&gt; obj.Name</c> reads.
        /// </summary>
        public static PropertyInfo GetProperty(LambdaExpression expression)
        {
            return GetMemberExpression(expression).Member as PropertyInfo
                   ?? throw new ArgumentException("Expression does not read a property.", nameof(expression));
        }

        /// <summary>
        /// The member access at the end of a lambda's body (a boxing or cast around it is skipped).
        /// </summary>
        public static MemberExpression GetMemberExpression(LambdaExpression expression)
        {
            Guard.ArgumentNotNull(expression, nameof(expression));

            var body = expression.Body;
            while (body is UnaryExpression unary && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
                body = unary.Operand;

            return body as MemberExpression
                   ?? throw new ArgumentException("Expression is not a member access.", nameof(expression));
        }

        /// <summary>
        /// The name of the member that a lambda reads.
        /// </summary>
        public static string GetMemberExpressionName(LambdaExpression expression)
        {
            return GetMemberExpression(expression).Member.Name;
        }

        /// <summary>
        /// The value of a static property of <paramref name="type"/>.
        /// </summary>
        public static object GetValue(Type type, string propertyName, bool nonPublic)
        {
            var property = TypeUtils.GetProperty(type, propertyName, true, nonPublic)
                           ?? throw new MissingMemberException(type?.FullName, propertyName);
            return property.GetValue(null, null);
        }

        /// <summary>
        /// The value of an instance property of <paramref name="obj"/>.
        /// </summary>
        public static object GetValue(object obj, string propertyName, bool nonPublic)
        {
            Guard.ArgumentNotNull(obj, nameof(obj));

            var property = TypeUtils.GetProperty(obj.GetType(), propertyName, false, nonPublic)
                           ?? throw new MissingMemberException(obj.GetType().FullName, propertyName);
            return property.GetValue(obj, null);
        }

        public static Func<object, object> BuildGetAccessor(PropertyInfo propertyInfo)
        {
            return BuildGetAccessor<object>(propertyInfo);
        }

        /// <summary>
        /// Compiles a getter taking the instance as object (ignored for a static property).
        /// </summary>
        public static Func<object, T> BuildGetAccessor<T>(PropertyInfo propertyInfo)
        {
            Guard.ArgumentNotNull(propertyInfo, nameof(propertyInfo));

            var getter = propertyInfo.GetGetMethod(true) ?? throw new ArgumentException("Property has no getter.", nameof(propertyInfo));
            var obj = Expression.Parameter(typeof(object), "obj");
            Expression instance = getter.IsStatic ? null : Expression.Convert(obj, propertyInfo.DeclaringType);
            Expression body = Expression.Property(instance, propertyInfo);
            if (body.Type != typeof(T))
                body = Expression.Convert(body, typeof(T));
            return Expression.Lambda<Func<object, T>>(body, obj).Compile();
        }

        public static Action<object, object> BuildSetAccessor(PropertyInfo propertyInfo)
        {
            return BuildSetAccessor<object>(propertyInfo);
        }

        /// <summary>
        /// Compiles a setter taking the instance as object (ignored for a static property).
        /// </summary>
        public static Action<object, T> BuildSetAccessor<T>(PropertyInfo propertyInfo)
        {
            Guard.ArgumentNotNull(propertyInfo, nameof(propertyInfo));

            var setter = propertyInfo.GetSetMethod(true) ?? throw new ArgumentException("Property has no setter.", nameof(propertyInfo));
            var obj = Expression.Parameter(typeof(object), "obj");
            var value = Expression.Parameter(typeof(T), "value");
            Expression instance = setter.IsStatic ? null : Expression.Convert(obj, propertyInfo.DeclaringType);
            Expression converted = propertyInfo.PropertyType == typeof(T) ? (Expression)value : Expression.Convert(value, propertyInfo.PropertyType);
            var body = Expression.Call(instance, setter, converted);
            return Expression.Lambda<Action<object, T>>(body, obj, value).Compile();
        }
    }
}
