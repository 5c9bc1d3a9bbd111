/*
 * Pulls the member out of a lambda whose body is a member access and returns its FieldInfo or
 * name; any other body shape throws InvalidCastException.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace ELMEVEX.Reflection
{
	public class Field<T>
	{
		public static FieldInfo Get<R1>(Expression<Func<T, R1>> expression)
		{
			return (FieldInfo)((MemberExpression)expression.Body).Member;
		}

		public static string Name(Expression<Func<T>> expression)
		{
			return ((MemberExpression)expression.Body).Member.Name;
		}

		public static string Name<R1>(Expression<Func<T, R1>> expression)
		{
			return ((MemberExpression)expression.Body).Member.Name;
		}
	}
}
