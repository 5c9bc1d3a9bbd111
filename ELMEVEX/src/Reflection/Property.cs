/*
 * Resolves PropertyInfo objects, names and dotted paths from lambdas, and reads or writes
 * properties by name or along a lambda's member chain. The chain helpers share GetChainInner,
 * which walks the body from the last member back to the root and returns a stack that pops root
 * first. SafeGetValue and SafeSetValue follow that order and stop quietly at a null link. Single
 * lookups, named value access and compiled accessors go to PropertyUtils. Property<T> and
 * Property<T, R> only fix type arguments on the same internal helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using ELMEVEX.Utils;

namespace ELMEVEX.Reflection
{
	public class Property
	{
		public static PropertyInfo Get(Type type, string name, bool isStatis, bool nonPublic)
		{
			return PropertyUtils.GetProperty(type, name, isStatis, nonPublic);
		}

		public static PropertyInfo Get<R>(Expression<Func<R>> expression)
		{
			return GetInner(expression);
		}

		public static PropertyInfo Get<T, R>(Expression<Func<T, R>> expression)
		{
			return GetInner(expression);
		}

		public static PropertyInfo Get<T, R>(T member, Expression<Func<T, R>> expression)
		{
			return GetInner(expression);
		}

		internal static PropertyInfo GetInner(LambdaExpression expression)
		{
			return PropertyUtils.GetProperty(expression);
		}

		private static IEnumerable<PropertyInfo> GetChain<R>(Expression<Func<R>> expression)
		{
			return GetChainInner(expression);
		}

		private static IEnumerable<PropertyInfo> GetChain<T, R>(Expression<Func<T, R>> expression)
		{
			return GetChainInner(expression);
		}

		private static IEnumerable<PropertyInfo> GetChain<T, R>(T member, Expression<Func<T, R>> expression)
		{
			return GetChainInner(expression);
		}

		/// <summary>
		/// For x =&gt; x.A.B.C, C is pushed first, then B, then A, so popping yields A, B, C. The
		/// walk stops at the first node that is neither a member access nor a cast around one, or
		/// whose member is not a property. For () =&gt; local.A.B, the captured closure field ends
		/// it, so only A and B are kept. The outermost member must be a property, because its cast
		/// is unchecked.
		/// </summary>
		internal static Stack<PropertyInfo> GetChainInner(LambdaExpression expression)
		{
			Stack<PropertyInfo> stack = new Stack<PropertyInfo>();
			MemberExpression memberExpression = PropertyUtils.GetMemberExpression(expression);
			stack.Push((PropertyInfo)memberExpression.Member);
			while (memberExpression.Expression != null)
			{
				switch (memberExpression.Expression.NodeType)
				{
				// A cast such as ((Base)x.A).B is looked through to the member access it wraps; a
				// cast over anything else ends the walk.
				case ExpressionType.ConvertChecked:
				case ExpressionType.Convert:
				{
					if (memberExpression.Expression is UnaryExpression unaryExpression)
					{
						memberExpression = unaryExpression.Operand as MemberExpression;
					}
					break;
				}
				default:
					memberExpression = (memberExpression.Expression as MemberExpression);
					break;
				}
				if (memberExpression == null || !(memberExpression.Member is PropertyInfo))
				{
					break;
				}
				stack.Push((PropertyInfo)memberExpression.Member);
			}
			return stack;
		}

		public static string Name<T>(Expression<Func<T>> expression)
		{
			return NameInner(expression);
		}

		public static string Name<T, R>(Expression<Func<T, R>> expression)
		{
			return NameInner(expression);
		}

		public static string Name<T, R>(T member, Expression<Func<T, R>> expression)
		{
			return NameInner(expression);
		}

		internal static string NameInner(LambdaExpression expression)
		{
			return PropertyUtils.GetMemberExpressionName(expression);
		}

		public static string ChainName<T>(Expression<Func<T>> expression)
		{
			return ChainNameInner(expression);
		}

		public static string ChainName<T, R>(Expression<Func<T, R>> expression)
		{
			return ChainNameInner(expression);
		}

		public static string ChainName<T, R>(T member, Expression<Func<T, R>> expression)
		{
			return ChainNameInner(expression);
		}

		/// <summary>
		/// Enumerating a Stack goes in pop order, so x =&gt; x.A.B.C gives "A.B.C".
		/// </summary>
		internal static string ChainNameInner(LambdaExpression expression)
		{
			StringBuilder stringBuilder = new StringBuilder(32);
			foreach (PropertyInfo item in GetChainInner(expression))
			{
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append('.');
				}
				stringBuilder.Append(item.Name);
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Reads each property of the chain in turn, starting from member. A null member or any
		/// null link returns defaultValue: for x =&gt; x.A.B with x.A null, B is never read.
		/// </summary>
		public static R SafeGetValue<T, R>(T member, Expression<Func<T, R>> expression, R defaultValue = default(R))
		{
			if (member == null)
			{
				return defaultValue;
			}
			object target = member;
			foreach (PropertyInfo item in GetChainInner(expression))
			{
				target = item.GetValue(target, null);
				if (target == null)
				{
					return defaultValue;
				}
			}
			return (R)target;
		}

		/// <summary>
		/// Reads every link but the last to reach the object that owns the final property, then
		/// sets that property: for x =&gt; x.A.B, A is read from member and B is set on the result.
		/// A null member or null link makes the call do nothing, and the caller gets no signal.
		/// </summary>
		public static void SafeSetValue<T, R>(T member, Expression<Func<T, R>> expression, R value)
		{
			if (member != null)
			{
				object obj = member;
				Stack<PropertyInfo> stack = GetChainInner(expression);
				while (stack.Count > 1)
				{
					obj = stack.Pop().GetValue(obj, null);
					if (obj == null)
					{
						break;
					}
				}
				if (obj != null)
				{
					stack.Pop().SetValue(obj, value, null);
				}
			}
		}

		public static object GetValue(Type type, string propertyName, bool nonPublic)
		{
			return PropertyUtils.GetValue(type, propertyName, nonPublic);
		}

		public static object GetValue(object obj, string propertyName, bool nonPublic)
		{
			return PropertyUtils.GetValue(obj, propertyName, nonPublic);
		}

		public static object GetDefaultValue(Type type, string propertyName, bool nonPublic)
		{
			Guard.ArgumentNotNull(type, "type");
			Guard.ArgumentNotNull(propertyName, "propertyName");
			return GetDefaultValueInner(null, type, propertyName, nonPublic);
		}

		public static object GetDefaultValue(object obj, string propertyName, bool nonPublic)
		{
			Guard.ArgumentNotNull(obj, "obj");
			Guard.ArgumentNotNull(propertyName, "propertyName");
			return GetDefaultValueInner(obj, obj.GetType(), propertyName, nonPublic);
		}

		/// <summary>
		/// Never reads the property's current value; it returns the default of the declared type,
		/// such as 0 for int. It returns null for reference types or when no property is found. A
		/// null obj selects a static lookup.
		/// </summary>
		private static object GetDefaultValueInner(object obj, Type type, string propertyName, bool nonPublic)
		{
			PropertyInfo property = Get(type, propertyName, obj == null, nonPublic);
			if (property == null || !property.PropertyType.GetTypeInfo().IsValueType)
			{
				return null;
			}
			return Activator.CreateInstance(property.PropertyType);
		}

		public static bool SetValue(Type type, string propertyName, bool nonPublic, object value)
		{
			Guard.ArgumentNotNull(type, "type");
			Guard.ArgumentNotNullOrEmpty(propertyName, "propertyName");
			return SetValueInner(null, type, propertyName, nonPublic, value);
		}

		public static bool SetValue(object obj, string propertyName, bool nonPublic, object value)
		{
			Guard.ArgumentNotNull(obj, "obj");
			Guard.ArgumentNotNullOrEmpty(propertyName, "propertyName");
			return SetValueInner(obj, obj.GetType(), propertyName, nonPublic, value);
		}

		/// <summary>
		/// A null obj selects a static property. Returns false only when the lookup finds nothing;
		/// an exception from SetValue itself is not caught.
		/// </summary>
		private static bool SetValueInner(object obj, Type type, string propertyName, bool nonPublic, object value)
		{
			PropertyInfo property = Get(type, propertyName, obj == null, nonPublic);
			if (property != null)
			{
				property.SetValue(obj, value, null);
				return true;
			}
			return false;
		}

		public static Func<object, object> BuildGetAccessor(PropertyInfo propertyInfo)
		{
			return PropertyUtils.BuildGetAccessor(propertyInfo);
		}

		public static Func<object, T> BuildGetAccessor<T>(PropertyInfo propertyInfo)
		{
			return PropertyUtils.BuildGetAccessor<T>(propertyInfo);
		}

		public static Action<object, object> BuildSetAccessor(PropertyInfo propertyInfo)
		{
			return PropertyUtils.BuildSetAccessor(propertyInfo);
		}

		public static Action<object, T> BuildSetAccessor<T>(PropertyInfo propertyInfo)
		{
			return PropertyUtils.BuildSetAccessor<T>(propertyInfo);
		}

		/// <summary>
		/// Only special-name methods, such as get_ and set_ accessors, are compared with the getter
		/// and setter of each property on the declaring type. Any other method, or an accessor with
		/// no matching property, gives null.
		/// </summary>
		public static PropertyInfo GetMethodProperty(MethodBase propertyMethod)
		{
			Guard.ArgumentNotNull(propertyMethod, "propertyMethod");
			if (propertyMethod.IsSpecialName)
			{
				return TypeUtils.GetProperties(propertyMethod.DeclaringType).FirstOrDefault((PropertyInfo p) => p.GetMethod == propertyMethod || p.SetMethod == propertyMethod);
			}
			return null;
		}
	}
	/// <summary>
	/// Fixes T, so in Property&lt;T&gt;.Name(x =&gt; x.P) only R is inferred from the lambda.
	/// </summary>
	public class Property<T>
	{
		public static PropertyInfo Get<R>(Expression<Func<T, R>> expression)
		{
			return Property.GetInner(expression);
		}

		public static string Name<R>(Expression<Func<T, R>> expression)
		{
			return Property.NameInner(expression);
		}

		public static string ChainName<R>(Expression<Func<T, R>> expression)
		{
			return Property.ChainNameInner(expression);
		}
	}
	/// <summary>
	/// Fixes both type arguments and forwards to the same internal helpers as Property.
	/// </summary>
	public class Property<T, R>
	{
		public static PropertyInfo Get(Expression<Func<T, R>> expression)
		{
			return Property.GetInner(expression);
		}

		public static string Name(Expression<Func<T, R>> expression)
		{
			return Property.NameInner(expression);
		}

		public static string ChainName(Expression<Func<T, R>> expression)
		{
			return Property.ChainNameInner(expression);
		}
	}
}
