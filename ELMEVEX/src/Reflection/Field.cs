/*
 * Extracts the reflected field, or just the member's name, from a lambda whose body is a single
 * member access, such as () => obj.m_count.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace ELMEVEX.Reflection
{
    /// <summary>
    /// Contains helper methods to get information about <see cref="FieldInfo"/>.
    /// </summary>
    public class Field
    {
        #region Get

        /// <summary>
        /// The casts throw InvalidCastException when the body is not a member access or the member
        /// is not a field, e.g. a method call or a property.
        /// </summary>
        public static FieldInfo Get<T>(Expression<Func<T>> expression)
        {
            return (FieldInfo) ((MemberExpression) expression.Body).Member;
        }

        public static FieldInfo Get<T, R1>(Expression<Func<T, R1>> expression)
        {
            return (FieldInfo) ((MemberExpression) expression.Body).Member;
        }

        /// <summary>
        /// The member argument lets the compiler infer T from an existing value; the lambda alone
        /// determines the result.
        /// </summary>
        public static FieldInfo Get<T, R1>(T member, Expression<Func<T, R1>> expression)
        {
            return (FieldInfo) ((MemberExpression) expression.Body).Member;
        }

        /// <summary>
        /// Works for properties as well as fields, since it reads MemberInfo.Name without casting
        /// to FieldInfo; a body that is not a member access still throws.
        /// </summary>
        public static string Name<T>(Expression<Func<T>> expression)
        {
            return ((MemberExpression) expression.Body).Member.Name;
        }

        public static string Name<T, R1>(Expression<Func<T, R1>> expression)
        {
            return ((MemberExpression) expression.Body).Member.Name;
        }

        public static string Name<T, R1>(T member, Expression<Func<T, R1>> expression)
        {
            return ((MemberExpression) expression.Body).Member.Name;
        }

        #endregion
    }
}
